using System;

namespace TS_Wapper
{
	/// <summary>
	/// Owns the native CProgress that the TS core reports to and GetProgress reads.
	/// </summary>
	internal unsafe class CreateProgress : IDisposable
	{
		public CreateProgress()
		{
			Progress = (CProgress*)Module.@new((uint)sizeof(CProgress));
			Module.ConstructNotice((ts_comp.CNotice*)Progress);
			Module.InitializeProgress(Progress);
			Module.ResetProgressStatus(Progress);
		}

		public CProgress* Progress { get; }

		public void Get(ref uint dividend, ref uint divisor, ref MuxBase.MuxStatus status)
		{
			fixed (uint* pDividend = &dividend, pDivisor = &divisor)
			fixed (MuxBase.MuxStatus* pStatus = &status)
			{
				Module.GetProgressStatus(Progress, pDividend, pDivisor, (int*)pStatus);
			}
		}

		/// <summary>
		/// Sets the status and keeps the dividend and divisor.
		/// </summary>
		public void SetStatus(MuxBase.MuxStatus status)
		{
			uint dividend = 0;
			uint divisor = 0;
			MuxBase.MuxStatus current = status;
			Get(ref dividend, ref divisor, ref current);
			Module.SetProgressStatus(Progress, dividend, divisor, (int)status);
		}

		public void Dispose()
		{
			Module.DeleteCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)Progress + 20));
			Module.DestroyNotice((ts_comp.CNotice*)Progress);
			Module.delete(Progress);
		}
	}
}
