using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.VisualC;

namespace TS_Wapper
{
    /// <summary>
    /// Information of ES set to COMP module with CTSWrapper::AddEs method.
	/// Please make set matching information described from bitstream of ES. 
    /// </summary>
	[Serializable]
	public class AddEsPram
	{
		/// <summary>
		/// Coding format. Set AUI_SCT_MPEG2_VIDEO, AUI_SCT_VC1_VIDEO, AUI_SCT_AC3_AUDIO, AUI_SCT_LPCM_AUDIO.
		/// </summary>
		public MuxBase.StreamCodingType StreamType;

		/// <summary>
		/// VES file name
		/// </summary>
		public string VesFileName;

		/// <summary>
		/// MUI file name
		/// </summary>
		public string MuiFileName;

		/// <summary>
		/// PID
		/// </summary>
		public uint Pid;
		
		/// <summary>
		/// PTS (27MHz start value)
		/// </summary>
		public ulong StartPts;
		
		/// <summary>
		/// ES data write buffer (TS packet: min 6,144 bytes max 40,960 bytes)
		/// </summary>
		public uint ESData_RwBufferSize;
	};

	/// <summary>
    /// Information of MPEG-2 Video ES set to COMP module with CTSWrapper::AddEs method
	/// </summary>
	[Serializable]
	public class AddEsPramMpeg2Video : AddEsPram
	{
		/// <summary>
		/// Video format (progressive_sequence)
		/// - AUI_PROGRESSIVE: Progressive
		/// - SPT_INTERLACE: Interlace
		/// </summary>
		public byte VideoFormat;
		
		/// <summary>
		/// Frame rate SCT_MPEG2_VIDEO structure frame_rate_code)
		/// </summary>
		public byte FrameRate;
		
		/// <summary>
		/// Aspect ratio (SCT_MPEG2_VIDEO structure aspect_ratio_code)
		/// </summary>
		public byte AspectRatio;
		
		/// <summary>
		/// Profile & leve setting
		/// </summary>
		public byte ProfileAndLevel;
	};

	/// <summary>
	/// MPEG-4 AVC Video stream information structure (Information of structure passed to CTsMux::AddEs method)
	/// </summary>
	[Serializable]
	public class AddEsPramMpeg4Video : AddEsPram
	{
		/// <summary>
		/// Video format (progressive_sequence)
		/// - AUI_PROGRESSIVE: Progressive
		///	- SPT_INTERLACE: Interlace
		/// </summary>
		public byte VideoFormat;
		
		/// <summary>
		/// Frame rate (SCT_MPEG4_VIDEO structure frame_rate_code)
		/// </summary>
		public byte FrameRate;
		
		/// <summary>
		/// Aspect ratio (SCT_MPEG4_VIDEO structure aspect_ratio_code)
		/// </summary>
		public byte AspectRatio;
		
		/// <summary>
		/// Profile (SCT_MPEG4_VIDEO structure profile)
		/// </summary>
		public byte Profile_idc;
		
		/// <summary>
		/// Level (SCT_MPEG4_VIDEO structure level)
		/// </summary>
		public byte Level_idc;
		
		/// <summary>
		/// Whether there is only frame MB (SCT_MPEG4_VIDEO structure frame_mbs_only_flag)
		/// </summary>
		public bool bFrame_mbs_only_flag;

		/// <summary>
		/// Whether it is long GOP
		/// </summary>
		public bool bLong_GOP;

		/// <summary>
		/// SPS video information structure (AVCVideo in SCT_MPEG4_VIDEO structure)
		/// </summary>
        [Serializable]
        public class tagAVCVideo
		{
			/// <summary>
			/// The SPS fields must match the values coded in the AVC stream itself.
			/// </summary>
			public byte Profile_idc;
			public byte Level_idc;
			public bool Constraint_set0_flag;
			public bool Constraint_set1_flag;
			public bool Constraint_set2_flag;
			public byte AVC_compatible_flags;
			public bool AVC_still_present;
			public bool AVC_24_hour_picture_flag;
        };
		public tagAVCVideo AVCVideo;

		/// <summary>
		/// SPS Timing & hrd information structure (AVCTiming in SPT_MPEG4_VIDEO structure)
		/// </summary>
        [Serializable]
        public class tagAVCTiming
		{
			/// <summary>
			/// Timing values taken from the SPS VUI. They must match the values coded in the
			/// stream.
			/// </summary>
			public bool Hrd_management_valid_flag;
			public bool Picture_and_timing_info_preset;
			public bool _90kHz_flag;
			public uint _N;
			public uint _K;
			public uint Num_units_in_tick;
			public bool Fixed_frame_rate_flag;
			public bool Temporal_poc_flag;
			public bool Picture_to_display_conversion_flag;
        };
		public tagAVCTiming AVCTiming;
	};

	/// <summary>
	/// VC-1 Video stream information structure (Information of structure passed to CTsMux::AddEs method)
	/// </summary>
	[Serializable]
	public class AddEsPramVC1Video : AddEsPram
	{
		/// <summary>
		/// Profile (Value set to SCT_VC1_VIDEO structure profile)
		/// </summary>
		public byte Profile;
		
		/// <summary>
		/// Level (Value set to SCT_VC1_VIDEO structure level)
		/// </summary>
		public byte Level;
		
		/// <summary>
		/// Presence of Endpoint (see 6.4.4.1 Rules)
		/// - 0 : not present
		/// - > 0 : present
		/// </summary>
		public byte long_EPS;
	};

	/// <summary>
	/// AC-3 Audio stream information structure (Information of structure passed to CTsMux::AddEs method)
	/// </summary>
	[Serializable]
	public class AddEsPramAC3Audio : AddEsPram
	{
		/// <summary>
		/// AC-3 format
		/// </summary>
		[Serializable]
		public enum Ac3StreamType         //bitstream type
		{
			/// <summary>
			/// The numeric values are fixed, so new members must be added with new numbers instead
			/// of reordering existing ones.
			/// </summary>
			DD_PRI = 0,
			DDP_PRI = 1,
			DLL_PRI = 2,
			DDP_2ND_LO = 3,
			DDP_2ND_HI = 4,
		};
		public AddEsPramAC3Audio.Ac3StreamType Ac3Type;
		
		/// <summary>
		/// Sampling Rate Code (Value set to SCT_AC3_AUDIO structure sample_rate_code)
		/// 
		/// </summary>
		public byte SampleRateCode;    //sample_rate_code
		
		/// <summary>
		/// Bit Stream ID (Same value as value preset in AC-3 ES)
		/// </summary>
		public byte Bsid;        //bsid
		
		/// <summary>
		/// Bit Rate Code (Value set to SCT_AC3_AUDIO structure bit_rate_code)
		/// </summary>
		public byte BitRateCode; //bit_rate_code
		
		/// <summary>
		/// Surround Mode (Value set to SCT_AC3_AUDIO structure dsurmod)
		/// </summary>
		public byte Dsurmod;
		
		/// <summary>
		/// Main Audio Service/Associated Service (Value set to SCT_AC3_AUDIO structure bsmod)
		/// </summary>
		public byte Bsmod;
		
		/// <summary>
		/// Whether FULL SVC or not (Configure value set to SCT_AC3_AUDIO structure full_svc)
		///  - AUI_NOT_FULL_SVC (All channels existing) 
		///  - AUI_FULL_SVC (Some channels are missing)
		/// </summary>
		public byte FullSvc;
		
		/// <summary>
		/// Audio Coding Mode (Value set to SCT_AC3_AUDIO structure acmod)
		/// </summary>
		public byte Acmod;
		
		/// <summary>
		/// Primary Language Code (Value set to SCT_AC3_AUDIO structure language_code)
		/// </summary>
		public byte LangCode;
		
		/// <summary>
		/// Second Language Code (Value set to SCT_AC3_AUDIO structure language_code_2)
		/// </summary>
		public byte LangCode2;
		/// <summary>
		/// MLP Sampling rate format
		/// </summary>
		[Serializable]
		public enum MlpSamplingRate         //MLP_Sampling rate format
		{
			/// <summary>
			/// MLP_NOT_USED (0) means no MLP sampling rate is given. The other values select a
			/// rate.
			/// </summary>
			MLP_NOT_USED = 0,
			MLP_48KHZ = 1,
			MLP_96KHZ = 2,
			MLP_192KHZ =3,

		};
		public AddEsPramAC3Audio.MlpSamplingRate MlpSamplingRateCode;
	};

	/// <summary>
	/// Liner PCM Audio stream information structure (Information of structure passed to CTsMux::AddEs method)
	/// </summary>
	[Serializable]
	public class AddEsPramLpcmAudio : AddEsPram
	{
		/// <summary>
		/// Channel Assignment (SCT_LPCM_AUDIO structure channel_assignment)
		/// </summary>
		public byte ChannelAssignment;
		
		/// <summary>
		/// Sampling Frequency (SCT_LPCM_AUDIO structure Sampling_frequency)
		/// </summary>
		public byte SamplingFrequency;
		
		/// <summary>
		/// Bit Per Sample (SCT_LPCM_AUDIO structure Sampling_frequency)
		/// </summary>
		public byte BitsPerSample;
	};

	/// <summary>
	/// DTS Audio stream information structure (Information of structure passed to CTsMux::AddEs method)
	/// </summary>
	[Serializable]
	public class AddEsPramDTSAudio : AddEsPram
	{
		/// <summary>
		/// DTS format
		/// </summary>
		[Serializable]
		public enum DtsStreamType         //bitstream type
		{
			/// <summary>
			/// The numeric values are fixed, so new members must be added with new numbers instead
			/// of reordering existing ones.
			/// </summary>
			DTS_PRI = 0,
			DTS_HD_LOSSY_PRI = 1,
			DTS_HD_XLL_PRI = 2,
			DTS_HD_2ND_LO = 3,
			DTS_HD_2ND_HI = 4,
		};
		public AddEsPramDTSAudio.DtsStreamType  DtsType;		//DTS_PRI or DTS_HD_LOSSY_PRI or DTS_HD_XLL_PRI or DTS_HD_2ND_LO or DTS_HD_2ND_HI
		
		/// <summary>
		/// Sampling frequency (SCT_DTS_AUDIO structure SamplingFNo)
		/// </summary>
		public byte SamplingFrequency;
	};

	/// <summary>
	///  BD M2TS option definition structure(Information of structure passed to CTsMux::M2TS method)
	/// </summary>
    [Serializable]
    public struct M2TSPram
	{
		/// <summary>
		/// Output M2TS file name
		/// </summary>
		public string TSPathName;

		/// <summary>
		/// TSwrap log output flag (See TSWRAP_LOG)
		/// TSWRAP_LOG_PACKET or TSWRAP_LOG_GENERAL or TSWRAP_LOG_BUFFER or TSWRAP_LOG_AUI,
		/// </summary>
		public ulong LogFlag;
	};

	/// <summary>
    /// Element of user_data() structure passed to CTsMux::SetCaptionServiceDescriptor method
	/// </summary>
    [Serializable]
    public struct SetCaptionParam
	{
		/// <summary>
		/// ISO 639-2 or 639-3 (NULL terminated 4BYTE)
		/// </summary>
		public byte[] Language;
		
		/// <summary>
		/// 3:CC_EIA_708 / 4:CC_EIA_608
		/// </summary>
		public byte CcType;
		
		/// <summary>	
		/// Indicate line21 field caption data exists. Set field value when cc_type = CC_EIA_608
		///  - 0 : No CaptionData
		/// - 1 : field 1
		/// - 2 : field 2
		/// - 3 : both field 1 and field 2
		/// </summary>
		public byte Line21Field;
		
		/// <summary>
		/// Caption service number. Set when CC_EIA_708 (0V0R1R2R3)
		/// </summary>
		public byte CaptionServiceNumber;
		
		/// <summary>
		/// Easy_reader. Set when CC_EIA_708
		///	- 0 : Easy_reader not used
		/// - 1 : Easy_reader used
		/// </summary>
		public byte EasyReader;
		
		/// <summary>
		/// 3D Wide_aspect_ratio. Set when CC_EIA_708
		///	- 0 : standard 4:3
		/// - 1 : wide format 16:9
		/// </summary>
		public byte WideAspectRatio;
	};

	/// <summary>
	/// M2TS Attach Parameters(Information of structure passed to CTsMux::AttachM2TS method)
	/// </summary>
    [Serializable]
    public struct AttachM2TSParam
	{
		/// <summary>
		/// TS file name
		/// </summary>
		public string TSFileName;
		
		/// <summary>
		/// TS recording rate
		/// </summary>
		public uint ulRecRate;
	};

	/// <summary>
    /// Output log information specification parameter
	/// </summary>
	[Serializable]
	public enum TSWRAP_LOG
	{
		/// <summary>
		/// These are bit flags for M2TSPram.LogFlag and can be combined. Example: AUI | GENERAL = 1
		/// + 4 = 5.
		/// </summary>
		TSWRAP_LOG_AUI = 1 << 0,
		TSWRAP_LOG_BUFFER = 1 << 1, 
		TSWRAP_LOG_GENERAL = 1 << 2,
    	TSWRAP_LOG_PACKET = 1 << 3
    }

	/// <summary>
	/// Angle mode
	/// </summary>
	[Serializable]
	public enum TSWRAP_AngleMode
	{
		/// <summary>
		/// The numeric values are fixed and passed on as they stand, so existing members must not
		/// be renumbered.
		/// </summary>
		TSWRAP_AM_NON_ANGLE                             = 0,
    	TSWRAP_AM_NON_SEAMLESS_ANGLE                    = 1,
    	TSWRAP_AM_SEAMLESS_ANGLE                        = 2,
    	TSWRAP_AM_SEAMLESS_ANGLE_WITH_DIFF_AUDIO        = 3,
		TSWRAP_AM_SEAMLESS_ANGLE_WITH_DIFF_2ND_VIDEO    = 4,
    	TSWRAP_AM_SEAMLESS_ANGLE_WITH_DIFF_AUDIO_2ND_VIDEO = 5,
	}

	public partial class CTSWrapper : MuxBase.CMuxBase, ITSComp
    {
		#region Private Methods

		/// <summary>
		/// Maps a numeric error code from the TS core to a MuxStatusCode. Codes 8 to 14 all fall
		/// into MUX_ERROR_INVALID_INFORMATION. Codes 5, 18 and any code not listed become
		/// MUX_COMMON_ERROR.
		/// </summary>
		private MuxCommon.MuxStatusCode ConvertError(int errorCode)
		{
			// Starts at 0, which is also the value returned for code 19.
			MuxCommon.MuxStatusCode muxError = 0;

			try
			{
				switch (errorCode)
				{
					case 0: // STC_ERR_OUT_OF_MEMORY
						muxError = MuxCommon.MuxStatusCode.MUX_ERROR_OUT_OF_MEMORY;
						break;
					
					case 1:  // STC_ERR_INVALID_AMP_INFO
						muxError = MuxCommon.MuxStatusCode.MUX_ERROR_INVALID_AMP_INFO;
						break;
					
					case 2:  // STC_ERR_COMMON
						muxError = MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL;
						break;
					
					case 3:  // STC_ERR_NO_ES
						muxError = MuxCommon.MuxStatusCode.MUX_ERROR_NO_ES;
						break;
					case 4:  // STC_ERR_ES_INSERT
						muxError = MuxCommon.MuxStatusCode.MUX_ERROR_ES_INSERT_FAIL;
						break;
					
					case 6:  // CTS_ERR_COMMON
						muxError = MuxCommon.MuxStatusCode.MUX_ERROR_TS_COMMON;
						break;
					
					case 7:  // CTS_ERR_NOT_INITIALIZED
						muxError = MuxCommon.MuxStatusCode.MUX_ERROR_NOT_INITIALIZED;
						break;
					
					case 8:  // CTS_ERR_NO_ES
					case 9:  // CTS_ERR_VID_ES_SIZE
					case 10: // CTS_ERR_AUD_ES_SIZE
					case 11: // CTS_ERR_DATA_ES_SIZE
					case 12: // CTS_ERR_CREATE_THREAD
					case 13: // CTS_ERR_NOT_EXIST_FILE
					case 14: // CTS_ERR_NOT_MATCHING_RATE
						muxError = MuxCommon.MuxStatusCode.MUX_ERROR_INVALID_INFORMATION;
						break;
					
					case 15: // CTS_ERR_MATCHING_EACH_TIME
						muxError = MuxCommon.MuxStatusCode.MUX_ERROR_MATCHING_EACH_TIME;
						break;

					case 16: // CTS_ERR_PROGRAM_SCRIPT_TIMEOUT
						muxError = MuxCommon.MuxStatusCode.MUX_ERROR_PROGRAM_SCRIPT_TIMEOUT;
						break;
					
					case 17: // CTS_ERR_VID_ES_INSERT
						muxError = MuxCommon.MuxStatusCode.MUX_ERROR_TS_VID_ES_INSERT;
						break;

					case 19: // CTS_ERR_PRGSIZE_BUFFER
						muxError = 0;
						break;
					
					case 5:
					case 18: // CTS_ERR_OUT_OF_MEMORY
					default:
						muxError = MuxCommon.MuxStatusCode.MUX_COMMON_ERROR;
						break;
				}
			}
			catch (Exception ex)
			{
				// MuxApplicationException is rethrown unchanged so a status set by ThrowMuxErr is
				// not wrapped again. Any other exception is reported as a TS internal error. The
				// same pattern is used in every public method below.
				if (ex.GetType() == typeof(MuxBase.MuxApplicationException))
				{
					throw;
				}
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
				muxError = MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL;
			}
			return (muxError);
		}

		/// <summary>
		/// Sets or clears the bits of setflag in Muxflags. Any fp other than FLAG_SET or FLAG_RESET
		/// leaves Muxflags unchanged. Example: with Muxflags 0x5, setting 0x2 gives 0x7, and
		/// resetting 0x4 gives 0x1.
		/// </summary>
		private void SetFlagParam(ref uint Muxflags, MuxBase.FLAG_PARAM fp, uint setflag)
		{
			if (fp == MuxBase.FLAG_PARAM.FLAG_SET)
			{
				Muxflags = Muxflags | setflag;
			}
			else if (fp == MuxBase.FLAG_PARAM.FLAG_RESET)
			{
				Muxflags = Muxflags & ~setflag;
			}
		}

		/// <summary>
		/// Copies the ANSI form of strSrc into pchDst and zero-fills the rest of the iMaxLen bytes.
		/// It returns the byte count including the terminator when the whole string fits, and 0
		/// when it was cut short. With a null pchDst it only returns the size needed. Example:
		/// "abc" with iMaxLen 8 writes "abc" plus five zero bytes and returns 4. With iMaxLen 3 it
		/// writes "ab" plus a terminator and returns 0.
		/// </summary>
		private unsafe int Str2Char(string strSrc, sbyte* pchDst, int iMaxLen)
		{
			try
			{
				int result;
				// The string is converted to the system ANSI code page, so the length counted
				// below is in bytes, not chars.
				IntPtr ansiString = Marshal.StringToHGlobalAnsi(strSrc);
				sbyte* source = (sbyte*)ansiString.ToPointer();

				int length = 0;
				while (source[length] != 0)
				{
					length++;
				}

				if (pchDst != null)
				{
					for (int i = 0; i < iMaxLen; i++)
					{
						pchDst[i] = (i < length) ? source[i] : (sbyte)0;
					}

					// The string fits only if there is room for at least one terminator byte after
					// it, so iMaxLen must be strictly greater than length.
					if (iMaxLen > length)
					{
						result = length + 1;
					}
					else
					{
						// When truncated, the last byte is forced to zero so the destination
						// always stays null-terminated.
						pchDst[iMaxLen - 1] = 0;
						result = 0;
					}
				}
				else
				{
					// Size query: the caller can allocate this many bytes and call again.
					result = length + 1;
				}

				Marshal.FreeHGlobal(ansiString);
				return result;
			}
			catch (Exception ex)
			{
				if (ex.GetType() == typeof(MuxBase.MuxApplicationException))
				{
					throw;
				}
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
				return -1;
			}
		}
        #endregion

		#region Public Methods
        
        /// <summary>
		/// Constructor of MG-COMP module with TSWrapper
        /// </summary>
        /// <param name="pED">[in] Pass if it defines What process to do when receiving the 
		/// ErrorNotice message from the module.
		/// If you define no process, pass Null value.</param>
		/// <param name="pWD">[in] Pass if it defines What process to do when receiving the 
		/// WarningNotice  message from the module.
		/// If you define no process, pass Null value.</param>
		public CTSWrapper(MuxBase.ErrorDelegate pED, MuxBase.WarningDelegate pWD)
			: base(pED, pWD)
		{
			Initialize();
		}
		
        #region Abstract functions of CMuxBase class.

        /// <param name="driveType">@see MuxBase::MUX_DRIVE_TYPE</param>
        /// <returns>true:Success false:Error</returns>
        /// <remarks>
        /// In test environment, It used to set an IO speed. Since this is the driver speed now,
        /// it is relate under HDD or HDVD.
        /// You should call this method before Create.
        /// </remarks>
		[return: MarshalAs( UnmanagedType.U1 )]
        public override bool SetDriveType(MuxBase.MuxDriveType driveType)
		{
			// Only HDVD selects media type 1. Every other drive type falls back to 0.
			if (driveType == MuxBase.MuxDriveType.MUX_DRIVE_TYPE_HDVD)
			{
				mediaType = 1;
			}
			else
			{
				mediaType = 0;
			}
			return true;
		}

        /// <param name="outPutBufferSize">[in] In the intermediate output buffer size (4-byte boundary size) </param>
        /// <param name="intermediatefileBufferSize">[in] I / O buffer size of TS memory (4-byte boundary size) </param>
        /// <returns>true:Success false:Error</returns>
        /// <remarks>
        /// You can set the a hard disk write buffer size.
        /// It calls it before calling CTSWrapper::Create method. 
        /// It uses the default size, if you do not configure the buffer size information. 
        /// </remarks>
		[return: MarshalAs( UnmanagedType.U1 )]
        public override bool SetBufferSize(UInt32 outPutBufferSize, UInt32 intermediatefileBufferSize)
		{
			// The sizes are only stored here and used when Create runs, so calling this after
			// Create has no effect on the run already started. Clean resets both to 0.
			outPutRwBufferSize = outPutBufferSize;
			intermediatefileRwBufferSize = intermediatefileBufferSize;
			return true;
		}

        /// <summary>
		/// Execute M2TS expansion processing
        /// </summary>
        /// <remarks>
		/// A thread is generated and MUX processing is executed.
		/// </remarks>
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        public override bool Create()
		{
			try
			{
				// The checks run in a fixed order. A running thread is refused first, then a
				// missing M2TS call, then a first run with nothing attached, then a second Create.
				if (procThread != null && procThread.IsAlive)
				{
					ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_SEQUENCE, "The Mux function under processing is not completed");
					return false;
				}
				// Clean sets currentExecIndex to -1, so Create is refused until M2TS has been
				// called after the last Clean.
				if (currentExecIndex < 0)
				{
					ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_SEQUENCE, "Not call M2TS function yet");
					return false;
				}
				if (currentExecIndex == 0 && !alreadyAttached)
				{
					ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_SEQUENCE, "There is no attached M2TS.");
					return false;
				}
				if (createDone == true)
				{
					ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_SEQUENCE, "The Create function was already performed");
					return false;
				}

				// currentExecIndex is zero-based, so the number of runs is one more. Example: an
				// index of 2 gives 3 runs.
				totalCreateCount = currentExecIndex + 1;
				progress?.Dispose();
				progress = new CreateProgress();
				// Progress may be queried from this point on, while the worker thread runs.
				canGetProgress = true;
				procThread = new Thread(new ThreadStart(ProcThreadMain));
				procThread.Name = "TS Create Thread";
				// Create returns as soon as the thread starts. Errors found later are reported
				// from ProcThreadMain, not through this return value.
				procThread.Start();
			}
			catch (Exception ex)
			{
				if (ex.GetType() == typeof(MuxBase.MuxApplicationException))
				{
					throw;
				}
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
				return false;
			}
			return true;
		}

		/// <returns>Version number of TSWrapper module(Null terminated string)</returns>
		public override unsafe string GetTSCoreVersionNumber()
		{
			return new string(TsCore.GetVersionNumber());
		}

        #endregion

        #region ITSComp Members

        /// <summary>
        /// COMP module TS initialization. 
		/// You should call this method before CTsWrapper::SetBufferSize calling.
        /// </summary>
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        public override bool Initialize()
		{
			try
			{
				// This gives room for 100 output file names. Each Initialize replaces the array,
				// so earlier names are discarded.
				m2tsFileName = new String[100];
				m2tsLogFlag = new ulong[m2tsFileName.Length];
				// Initialize then relies on Clean to reset counters and flags and free native
				// objects. Its result is the result of Clean.
				return Clean();
			}
			catch (Exception ex)
			{
				if (ex.GetType() == typeof(MuxBase.MuxApplicationException))
				{
					throw;
				}
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
				return false;
			}
		}

        /// <summary>
		/// Continue processing any temporarily stopped Create function
        /// </summary>
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        public override bool Resume()
		{
			try
			{
				// doPause keeps Resume and Pause paired. Resume acts only on a thread that this
				// wrapper suspended, and Pause never suspends twice.
				if (procThread != null && procThread.IsAlive && doPause)
				{
					procThread.Resume();
					doPause = false;
				}
			}
			catch (Exception ex)
			{
				if (ex.GetType() == typeof(MuxBase.MuxApplicationException))
				{
					throw;
				}
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Temporarily stop any Create function under processing
		/// </summary>
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        public override bool Pause()
		{
			try
			{
				// Pause is skipped when the thread is already paused or has ended. It then reports
				// success without doing anything.
				if (procThread != null && procThread.IsAlive && !doPause)
				{
					procThread.Suspend();
					doPause = true;
				}
			}
			catch (Exception ex)
			{
				if (ex.GetType() == typeof(MuxBase.MuxApplicationException))
				{
					throw;
				}
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
				return false;
			}
			return true;
		}

        /// <summary>
        /// Forced stopping of mux process 
        /// </summary>
        /// <param name="millisecondsTimeout">[in] Time to stand by until forced stop (msec)
        /// Infinite is -1.</param>
        /// <remarks>
        /// It shuts down a thread created in Create immediately, if other processes can not be 
        /// completed by the time with specified. Next time mux process was called in a Create method,
        /// it creates a new thread again.
        /// </remarks>
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        public override bool Termination(int millisecondsTimeout)
		{
			// The order matters. A suspended thread can never reach the end of Join, so it is
			// resumed first. Otherwise every call with a paused thread would wait out the whole
			// timeout and then abort.
			try
			{
				if (procThread != null && procThread.IsAlive)
				{
					if (doPause)
					{
						procThread.Resume();
						doPause = false;
					}
					// A timeout of -1 waits without limit. Abort is used only when the thread has
					// not ended in time.
					if (!procThread.Join(millisecondsTimeout))
					{
						procThread.Abort();
						// The native objects are freed below, so the thread must have ended first.
						procThread.Join();
					}
					// The field is cleared so that the next Create sees no live thread and starts
					// a new one.
					procThread = null;
				}
				// Native objects are freed even when no thread was running, so Termination also
				// works as a cleanup after a finished run.
				FreeObject();
			}
			catch (Exception ex)
			{
				if (ex.GetType() == typeof(MuxBase.MuxApplicationException))
				{
					throw;
				}
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
				return false;
			}
			return true;
		}

        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        public override unsafe bool Clean()
		{
			try
			{
				// The worker thread of Create uses the counters and the native objects reset below,
				// so a run is refused as in Create. Termination stops one.
				if (procThread != null && procThread.IsAlive)
				{
					ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_SEQUENCE, "The Mux function under processing is not completed");
					return false;
				}
				completedNoticeCount = 0;
				// -1 marks that M2TS has not been called yet. Create checks for this value.
				currentExecIndex = -1;
				totalCreateCount = 0;
                createIndex = 0;
				stcSequence = null;
				addStcSequenceDone = false;
                // Clearing createDone allows Create to run again after Clean.
                createDone = false;

				outPutRwBufferSize = 0;
				intermediatefileRwBufferSize = 0;

				// The result reflects whether the native objects could be freed.
				return FreeObject();
			}
			catch (Exception ex)
			{
				if (ex.GetType() == typeof(MuxBase.MuxApplicationException))
				{
					throw;
				}
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
				return false;
			}
		}

        #endregion

        #endregion

		#region Private Data

		Thread procThread;

		/// <summary>
		/// Native muxer owned by this wrapper. FreeObject releases it, and Clean and Termination
		/// both call FreeObject.
		/// </summary>
		unsafe ts_comp.CTsMuxer* tsMuxer;

		M2tsConverter cm2ts;
		
		String[] m2tsFileName;
		
		/// <summary>
		/// Clean sets this to null together with addStcSequenceDone, so both are reset at the same
		/// time.
		/// </summary>
		unsafe ts_comp.CStcSequence* stcSequence;

		CreateProgress             progress;
		
		Int32                      totalCreateCount = 0;
		
		Int32                      createIndex = 0;

		Int32                      completedNoticeCount = 0;
		
		/// <summary>
		/// Index of the last M2TS output prepared. Create runs indices 0 up to this value.
		/// </summary>
		Int32                      currentExecIndex = 0;
		
		Boolean                    createDone = false;
		
		Boolean                    canGetProgress = false;
		
		/// <summary>
		/// This is true only while this wrapper holds the worker thread suspended.
		/// </summary>
		Boolean                    doPause = false;
		
		Boolean                    addStcSequenceDone = false;
		
		/// <summary>
		/// A first run (index 0) needs an attached M2TS before Create is allowed.
		/// </summary>
		Boolean                    alreadyAttached = false;
		
		Int32                      mediaType;
		
		uint                       outPutRwBufferSize = 0;
		
		uint                       intermediatefileRwBufferSize = 0;
		
		#endregion
	};
          
	/// <summary>
	/// MPEG-TS Multiplex COMP. Interface for Controller.
	/// </summary>
	/// <remarks> 
	/// COMP for MPEG2-TS. Generates MPEG2-TS or M2TS format streams using streams of 
	/// various coding methods as input. 
	/// (AVC, MPEG-2 VIDEO, VC1, MPEG1 L2, AC-3, LPCM. etc.). Performs multiplexing function of 
	/// plural streams, which is in an input. There is a need to input PTS by 90 KHz accuracy 
	/// upon input of access unit for each stream. 
	///
	/// This COMP creates program streams based on the information of elementary streams 
	/// input from CTSWrapper::AddEs method only. 
	/// 
	/// COMP type : MT COMP(Multithread COMP), Parallel type COMP
    /// </remarks>
    public interface ITSComp : MuxBase.IMuxComp
    {
		// **********  Interface provided for the users of multiplex function. **********

        /// <summary>
        /// Adding of ES 
        /// </summary>
        /// <param name="pADDES_STRUCT">[in] Information of elementary stream @see AddEsPram, 
        /// (AddEsPramMpeg2Video, AddEsPramMpeg4Video, AddEsPramVC1Video, AddEsPramAC3Audio, 
        /// AddEsPramLpcmAudio, AddEsPramDtsAudio) */</param>
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool AddEs(AddEsPram pADDES_STRUCT);

        /// <summary>
        /// Addition according to information of ES passed by CTSWrapper::AddEs
        /// </summary>
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool AddStcSequence();

        /// <summary>
        /// Setting of operational determining rule 
        /// </summary>
        /// <param name="uiPermission">[in] Specifies copy of Copy_permission_indicator of 
        /// AVC Extension descriptor (0 to 3)
        /// 0 : Copy without limitation (Value : 0x00)
        /// 1 : The first copy only(The recorded stream can not be duplication) (Value : 0x01)
        /// 2 : No copy (Value : 0x10)
        /// 3 : Non-duplicable(never copies) (Value : 0x11)
        /// </param>
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool SetCopyPermissionIndicator(byte uiPermission);

		/// <summary>
		/// M2TS expansion processing. 
		/// There is a need to call CTSWrapper::AddEs method before calling.
		/// </summary>
		/// <param name="pM2TSPram">[in] Contents of Method passed to M2TS M2TSPram structure</param>
		/// <seealso cref="CTSWrapper::AddEs"/>
		/// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool M2TS(ref M2TSPram pM2TSPram);

        /// <summary>
        /// Application Type setting of TS file 
        /// What management information in BD is specified in Application Type setting
        /// : AUI_BDAV_TS (BD-RE application_type = 2), AUI_BDMV_TS (BDROM/BDRE application_type = 3) 
        /// </summary>
        /// <param name="applicationType">[in] Type of application ( see MuxBase::MuxAppType ) </param>
        /// <remarks>
		/// You should use this method with AUI_BDMV_TS, if you want TS file to use a STC sequence.
		/// </remarks>
		/// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool SetApplicationType(MuxBase.MuxAppType applicationType);

		/// <summary>
		/// Information setting of BD association 
		/// </summary>
		/// <param name="pAttachM2TSParam">[in] AttachM2TSParam structure which stored input TS file information.</param>
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool AttachM2ts(ref AttachM2TSParam pAttachM2TSParam);
		
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool ConnectM2ts(string TSFileName);
		
        /// <param name="DriveType">[in] @see MUX_DRIVE_TYPE</param>
        /// <returns>true:Success false:Error</returns>
        /// <remarks>
        /// In test environment, It used to set an IO speed. Since this is the driver speed now,
        /// it is relate under HDD or HDVD.
        /// You should call this method before Create.
        /// </remarks>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool SetDriveType(MuxBase.MuxDriveType DriveType);
		
        /// <param name="OutPutRwBufferSize">[in] In the intermediate output buffer size (4-byte boundary size)</param>
        /// <param name="IntermediatefileRwBufferSize">[in] I / O buffer size of TS memory (4-byte boundary size)</param>
        /// <returns>true:Success false:Error</returns>
        /// <remarks>
        /// You can set the a hard disk write buffer size.
        /// It calls it before calling CTSWrapper::Create method. 
        /// It uses the default size, if you do not configure the buffer size information. 
        /// </remarks>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool SetBufferSize(uint OutPutRwBufferSize, uint IntermediatefileRwBufferSize);

        /// <param name="angleMode">[in] @see TSWRAP_AngleMode</param>
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool SetAngleMode(TSWRAP_AngleMode angleMode);
        
        /// <param name="connectionMode">[in] @see MuxBase::SEAMLESSCONNECT</param>
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool SetConnectionMode(MuxBase.MuxConnectionMode connectionMode);

		/// <summary>
		/// Creates stream according to the conditions which are defined by this module's interface.
		/// </summary>
		/// <remarks>
		/// For VC/VC-1, this function analyzes the input clip, 
		/// for MPEG-2, clip information is passed from the input source selector.
		/// </remarks>
        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool Create();
		
		/// <summary>
		/// Setting of Caption service descriptors. 
		/// Each user data unit specifies ccCount user_data() and saves caption service information per data.
		/// </summary>
		/// <param name="pSetCaptionParam">[in] SetCaptionParam structure which saves caption service 
		/// information for every user_data.</param>
		/// <returns>true:Success false:Error</returns>
		/// <seealso cref="TS_Wapper.SetCaptionParam"/>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool SetCaptionServiceDescriptor(ref SetCaptionParam pSetCaptionParam);

        /// <returns>true:Success false:Error</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
        bool Clean();

		/// <returns>Version number of TSWrapper module(Null terminated string)</returns>
		string GetTSCoreVersionNumber();

		/// <summary>
		/// Setting of System Use descriptor 
		/// </summary>
		/// <param name="SystemUseDescriptor">[in] System use descriptor( see MuxBase:: BDSystemUseDescriptor )</param>
		void SetBDSystemUseDescriptor( MuxBase.BDSystemUseDescriptor SystemUseDescriptor );
              
		/// <summary>
		/// Basic MUX option setting. 
		/// Do not usually need to call.
		/// </summary>
		/// <param name="CControlDescrptor">[in] Contents of HDMV_CopyControl_descriptor 
		/// ( see MuxBase::HdmvCopyControlDescriptor )</param>
		void SetHdmvCopyControlDescriptor( MuxBase.HdmvCopyControlDescriptor CControlDescrptor );

		/// <see cref="MuxBase::MuxOptionFlags"/>
		void SetMuxOption( MuxBase.MuxOptionFlags optionFlags );

    }

}
