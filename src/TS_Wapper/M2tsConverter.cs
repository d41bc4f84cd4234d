/*
 * Owns one native CM2TS. The constructor allocates and constructs it from the output path, the
 * progress notice and the log flag, Mux writes it from a muxer, and Dispose destroys and then
 * frees it.
 */
using System;

namespace TS_Wapper
{
	/// <summary>
	/// Owns the native CM2TS of the output being written.
	/// </summary>
	internal unsafe class M2tsConverter : IDisposable
	{
		private readonly ts_comp.CM2TS* m2ts;

		public M2tsConverter(sbyte* outputPath, CreateProgress progress, uint logFlag)
		{
			m2ts = Module.ConstructM2TS((ts_comp.CM2TS*)Module.@new((uint)sizeof(ts_comp.CM2TS)), outputPath, (ts_comp.CNotice*)progress.Progress, logFlag);
		}

		public bool Mux(ts_comp.CTsMuxer* tsMuxer, int m2tsIndex, int mediaType, uint outputBufferSize, uint intermediateBufferSize)
		{
			return Module.Mux(tsMuxer, m2ts, m2tsIndex, mediaType, outputBufferSize, intermediateBufferSize);
		}

		public void Dispose()
		{
			Module.DestroyM2TS(m2ts);
			Module.delete(m2ts);
		}
	}
}
