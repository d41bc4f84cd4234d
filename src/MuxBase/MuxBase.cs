using System;

namespace MuxBase
{
	/// <summary>
	/// Receives the status code and text of an error before the module throws it.
	/// </summary>
	public delegate void ErrorDelegate(MuxCommon.MuxStatusCode statusCode, string message);

	/// <summary>
	/// Receives the status code and text of a warning.
	/// </summary>
	public delegate void WarningDelegate(MuxCommon.MuxStatusCode statusCode, string message);

	/// <summary>
	/// The exception a mux module throws, with the status code that the error delegate received.
	/// </summary>
	public class MuxApplicationException : ApplicationException
	{
		public MuxApplicationException(MuxCommon.MuxStatusCode statusCode, string message)
			: base(message)
		{
			StatusCode = statusCode;
		}

		public MuxCommon.MuxStatusCode StatusCode { get; }
	}

	/// <summary>
	/// Control interface shared by the mux modules.
	/// </summary>
	public interface IMuxComp
	{
		bool Initialize();

		bool Resume();

		bool Pause();

		bool Termination(int millisecondsTimeout);

		bool GetProgress(ref uint puiDividend, ref uint puiDivisor, ref MuxStatus eMuxStatus);
	}

	/// <summary>
	/// Base of the mux modules: keeps the delegates and reports errors through them.
	/// </summary>
	public abstract class CMuxBase : IMuxComp
	{
		protected readonly ErrorDelegate errorDelegate;

		protected readonly WarningDelegate warningDelegate;

		protected CMuxBase(ErrorDelegate pED, WarningDelegate pWD)
		{
			errorDelegate = pED;
			warningDelegate = pWD;
		}

		/// <summary>
		/// Calls the error delegate when one was given, then throws MuxApplicationException.
		/// </summary>
		protected void ThrowMuxErr(MuxCommon.MuxStatusCode statusCode, string message)
		{
			errorDelegate?.Invoke(statusCode, message);
			throw new MuxApplicationException(statusCode, message);
		}

		public abstract bool Initialize();

		public abstract bool Resume();

		public abstract bool Pause();

		public abstract bool Termination(int millisecondsTimeout);

		public abstract bool GetProgress(ref uint puiDividend, ref uint puiDivisor, ref MuxStatus eMuxStatus);

		public abstract bool SetDriveType(MuxDriveType driveType);

		public abstract bool SetBufferSize(UInt32 outPutBufferSize, UInt32 intermediatefileBufferSize);

		public abstract bool Create();

		public abstract bool Clean();

		public abstract string GetTSCoreVersionNumber();
	}

	/// <summary>
	/// BD stream_coding_type values.
	/// </summary>
	public enum StreamCodingType
	{
		AUI_SCT_MPEG2_VIDEO = 0x02,
		AUI_SCT_MPEG4_VIDEO = 0x1B,
		AUI_SCT_VC1_VIDEO = 0xEA,
		AUI_SCT_LPCM_AUDIO = 0x80,
		AUI_SCT_AC3_AUDIO = 0x81,
		AUI_SCT_DTS_AUDIO = 0x82,
		AUI_SCT_PG = 0x90,
		AUI_SCT_IG = 0x91,
		AUI_SCT_TEXT_SUBTITLE = 0x92,
	}

	/// <summary>
	/// BD application_type values.
	/// </summary>
	public enum MuxAppType
	{
		MUX_APP_TYPE_MOVIE = 1,
		MUX_APP_TYPE_TIME_BASED_SLIDE_SHOW = 2,
		MUX_APP_TYPE_BROWSABLE_SLIDE_SHOW_MAIN_PATH = 3,
		MUX_APP_TYPE_BROWSABLE_SLIDE_SHOW_SUB_PATH = 4,
		MUX_APP_TYPE_IG_MENU_SUB_PATH = 5,
		MUX_APP_TYPE_TEXT_SUBTITLE_SUB_PATH = 6,
		MUX_APP_TYPE_ONE_OR_MORE_ES_SUB_PATH = 7,
	}

	public enum MuxDriveType
	{
		MUX_DRIVE_TYPE_HDD = 0,
		MUX_DRIVE_TYPE_HDVD = 1,
	}

	/// <summary>
	/// BD connection_condition values.
	/// </summary>
	public enum MuxConnectionMode
	{
		MUX_CONNECTION_NON_SEAMLESS = 1,
		MUX_CONNECTION_SEAMLESS_NEW_ATC = 5,
		MUX_CONNECTION_SEAMLESS = 6,
	}

	public enum FLAG_PARAM
	{
		FLAG_NONE,
		FLAG_SET,
		FLAG_RESET,
	}

	public enum MuxStatus
	{
		MUX_STATUS_IDLE = 0,
		MUX_STATUS_RUNNING,
		MUX_STATUS_COMPLETE,
		MUX_STATUS_ERROR,
	}

	/// <summary>
	/// Options of the multiplexing; FLAG_NONE leaves an option as it is.
	/// </summary>
	public struct MuxOptionFlags
	{
		/// <summary>
		/// PCR in the first packet of each PES of the first ES.
		/// </summary>
		public FLAG_PARAM Pcr;
	}

	/// <summary>
	/// The eight bytes of the HDMV copy control parameter, in its order.
	/// </summary>
	public struct HdmvCopyControlDescriptor
	{
		public byte Byte0;
		public byte Byte1;
		public byte Byte2;
		public byte Byte3;
		public byte Byte4;
		public byte Byte5;
		public byte Byte6;
		public byte Byte7;
	}

	public struct BDSystemUseDescriptor
	{
		public byte[] Data;
	}
}
