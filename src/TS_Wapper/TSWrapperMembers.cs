/*
 * Implements the managed calls that feed the native TS core, in an order each call checks.
 * SetApplicationType makes the muxer, AddEs collects ES into stcSequence, AddStcSequence hands
 * that sequence over for output currentExecIndex + 1, and M2TS then names that output. One or more
 * AddEs and AddStcSequence rounds therefore come before each M2TS. ProcThreadMain later writes
 * each named output with its own M2tsConverter and reports through progress, and FreeObject
 * releases the native objects. Each public method rethrows a MuxApplicationException as it is and
 * passes any other exception to ThrowMuxErr as MUX_ERROR_TS_INTERNAL.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace TS_Wapper
{
	public partial class CTSWrapper
	{
		#region Private Methods

		/// <summary>
		/// Reports the TS core's last failure through ThrowMuxErr.
		/// </summary>
		private unsafe void ThrowCoreErr()
		{
			// new string(sbyte*) reads the core's text up to its first zero byte, and ConvertError
			// turns the core's error number into a MuxStatusCode before both go to ThrowMuxErr.
			ThrowMuxErr(ConvertError(Module.GetNativeError()), new string(Module.GetNativeText()));
		}

		/// <summary>
		/// Refuses a call that needs the muxer before SetApplicationType made it.
		/// </summary>
		private unsafe void CheckMuxer()
		{
			// AddEs and M2TS skip this check, because AddEs only builds stcSequence and M2TS only
			// fills the name arrays. Every call that passes tsMuxer to the core checks it first.
			if (tsMuxer == null)
			{
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_NOT_INITIALIZED, "SetApplicationType is not called yet");
			}
		}

		/// <summary>
		/// Converts a file name into the 260-byte buffer name for the TS core.
		/// </summary>
		private unsafe void FileName2Char(string fileName, sbyte* name)
		{
			// The limit of 260 matches the stackalloc sbyte[260] buffers every caller passes in. A
			// zero result from Str2Char is taken to mean the name does not fit.
			if (Str2Char(fileName, name, 260) == 0)
			{
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_INVALID_INFORMATION, "The file name is too long: " + fileName);
			}
		}

		/// <summary>
		/// Allocates a zero-filled coding info of type T; codingInfo is the same object.
		/// </summary>
		private static unsafe T* NewCodingInfo<T>(out ts_comp.codinginfo.CAbstractStreamCodingInfo* codingInfo) where T : unmanaged
		{
			// The block is sized by the Size declared on T and no constructor runs, so any field
			// the AddEs setters skip keeps its initial contents.
			T* info = (T*)Module.@new((uint)sizeof(T));
			// SetStreamType and Module.AddEs take this same address viewed as the base type, while
			// the typed pointer goes to the type's own setters.
			codingInfo = (ts_comp.codinginfo.CAbstractStreamCodingInfo*)info;
			return info;
		}

		/// <summary>
		/// Worker thread of Create: writes every output declared with M2TS, in order.
		/// </summary>
		private unsafe void ProcThreadMain()
		{
			try
			{
				try
				{
					// One 260-byte name buffer serves every output, since FileName2Char rewrites
					// it before each converter is built.
					sbyte* name = stackalloc sbyte[260];
					for (createIndex = 0; createIndex < totalCreateCount; createIndex++)
					{
						FileName2Char(m2tsFileName[createIndex], name);
						// The converter sits in the cm2ts field while it runs, so FreeObject can
						// still dispose it if Mux throws instead of returning.
						cm2ts = new M2tsConverter(name, progress, (uint)m2tsLogFlag[createIndex]);
						// createIndex is the output index that AddStcSequence passed as
						// currentExecIndex + 1 for the sequences added before the M2TS call that
						// stored m2tsFileName[createIndex].
						bool muxed = cm2ts.Mux(tsMuxer, createIndex, mediaType, outPutRwBufferSize, intermediatefileRwBufferSize);
						// Disposed before the result is checked, so the native CM2TS is destroyed
						// even when Mux returned false. Clearing cm2ts next keeps FreeObject from
						// disposing it a second time.
						cm2ts.Dispose();
						cm2ts = null;
						if (!muxed)
						{
							ThrowCoreErr();
						}
						// Counted only after an output succeeds. createDone and
						// MUX_STATUS_COMPLETE follow only when all totalCreateCount outputs have
						// succeeded.
						completedNoticeCount++;
					}
					createDone = true;
					progress.SetStatus(MuxBase.MuxStatus.MUX_STATUS_COMPLETE);
				}
				catch (Exception ex) when (!(ex is MuxBase.MuxApplicationException || ex is ThreadAbortException))
				{
					// The filter lets MuxApplicationException and ThreadAbortException pass
					// untouched, and any other exception is reported here as
					// MUX_ERROR_TS_INTERNAL. A ThreadAbortException leaves both catches, so an
					// aborted worker sets no final status.
					ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
				}
			}
			catch (MuxBase.MuxApplicationException)
			{
				// The error delegate has heard of the failure; the progress tells the caller.
				progress.SetStatus(MuxBase.MuxStatus.MUX_STATUS_ERROR);
			}
		}

		/// <summary>
		/// Frees the converter, the muxer and the progress.
		/// </summary>
		private unsafe bool FreeObject()
		{
			try
			{
				// The converter is freed first because it was built with progress.Progress as its
				// notice and writes from the muxer, so both must outlive it.
				if (cm2ts != null)
				{
					cm2ts.Dispose();
					cm2ts = null;
				}
				if (tsMuxer != null)
				{
					Module.DestroyTsMuxer(tsMuxer);
					Module.delete(tsMuxer);
					tsMuxer = null;
				}
				if (progress != null)
				{
					progress.Dispose();
					progress = null;
				}
				// GetProgress checks this flag before touching progress, which is null from here
				// on.
				canGetProgress = false;
			}
			catch (Exception ex)
			{
				// This is an exact-type test, here and in every public method, so a class derived
				// from MuxApplicationException is re-reported as MUX_ERROR_TS_INTERNAL rather than
				// rethrown.
				if (ex.GetType() == typeof(MuxBase.MuxApplicationException))
				{
					throw;
				}
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
				return false;
			}
			return true;
		}

		#endregion

		#region ITSComp Members

		/// <summary>
		/// Adds an ES to the STC sequence being built; AddStcSequence hands the sequence over.
		/// </summary>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool AddEs(AddEsPram pADDES_STRUCT)
		{
			try
			{
				// Both names are converted first, so a name too long for 260 bytes fails before
				// any coding info is allocated.
				sbyte* ves = stackalloc sbyte[260];
				sbyte* mui = stackalloc sbyte[260];
				FileName2Char(pADDES_STRUCT.VesFileName, ves);
				FileName2Char(pADDES_STRUCT.MuiFileName, mui);
				// The cast keeps only the low 16 bits, so the range test below uses the full Pid.
				// For example, 0x11011 becomes 0x1011 here but is still refused as above 0xFFFF.
				UInt16 pid = (UInt16)pADDES_STRUCT.Pid;
				bool pidOutOfRange;
				ts_comp.codinginfo.CAbstractStreamCodingInfo* codingInfo;
				switch (pADDES_STRUCT.StreamType)
				{
					case MuxBase.StreamCodingType.AUI_SCT_MPEG2_VIDEO:
					{
						// Each case casts to the parameter class that its StreamType names. A
						// mismatch throws InvalidCastException before anything is allocated and is
						// reported as MUX_ERROR_TS_INTERNAL.
						AddEsPramMpeg2Video param = (AddEsPramMpeg2Video)pADDES_STRUCT;
						ts_comp.codinginfo.CMpeg2VideoStreamCodingInfo* info = NewCodingInfo<ts_comp.codinginfo.CMpeg2VideoStreamCodingInfo>(out codingInfo);
						Module.SetStreamType(codingInfo, (byte)param.StreamType);
						Module.SetVideoFormat(info, param.VideoFormat);
						Module.SetFrameRate(info, param.FrameRate);
						Module.SetAspectRatio(info, param.AspectRatio);
						Module.SetProfileAndLevelIndication(info, param.ProfileAndLevel);
						pidOutOfRange = Module.IsPidOutOfRange(info, pid);
						break;
					}
					case MuxBase.StreamCodingType.AUI_SCT_MPEG4_VIDEO:
					{
						AddEsPramMpeg4Video param = (AddEsPramMpeg4Video)pADDES_STRUCT;
						ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* info = NewCodingInfo<ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo>(out codingInfo);
						Module.SetStreamType(codingInfo, (byte)param.StreamType);
						Module.SetVideoFormat(info, param.VideoFormat);
						Module.SetFrameRate(info, param.FrameRate);
						Module.SetAspectRatio(info, param.AspectRatio);
						Module.SetProfileIdc(info, param.Profile_idc);
						Module.SetLevelIdc(info, param.Level_idc);
						// Convert.ToByte turns each bool flag into 1 or 0 for the core.
						Module.SetFrameMbsOnlyFlag(info, Convert.ToByte(param.bFrame_mbs_only_flag));
						Module.SetLongGop(info, Convert.ToByte(param.bLong_GOP));
						// When AVCVideo or AVCTiming is null, the matching setters are skipped and
						// those fields keep their initial contents.
						if (param.AVCVideo != null)
						{
							Module.SetDescriptorProfileIdc(info, param.AVCVideo.Profile_idc);
							Module.SetDescriptorLevelIdc(info, param.AVCVideo.Level_idc);
							Module.SetConstraintSet0Flag(info, Convert.ToByte(param.AVCVideo.Constraint_set0_flag));
							Module.SetConstraintSet1Flag(info, Convert.ToByte(param.AVCVideo.Constraint_set1_flag));
							Module.SetConstraintSet2Flag(info, Convert.ToByte(param.AVCVideo.Constraint_set2_flag));
							Module.SetAvcCompatibleFlags(info, param.AVCVideo.AVC_compatible_flags);
							Module.SetAvcStillPresent(info, Convert.ToByte(param.AVCVideo.AVC_still_present));
							Module.SetAvc24HourPictureFlag(info, Convert.ToByte(param.AVCVideo.AVC_24_hour_picture_flag));
						}
						if (param.AVCTiming != null)
						{
							Module.SetHrdManagementValidFlag(info, Convert.ToByte(param.AVCTiming.Hrd_management_valid_flag));
							Module.SetPictureAndTimingInfoPreset(info, Convert.ToByte(param.AVCTiming.Picture_and_timing_info_preset));
							Module.Set90kHzFlag(info, Convert.ToByte(param.AVCTiming._90kHz_flag));
							Module.SetN(info, param.AVCTiming._N);
							Module.SetK(info, param.AVCTiming._K);
							Module.SetNumUnitsInTick(info, param.AVCTiming.Num_units_in_tick);
							Module.SetFixedFrameRateFlag(info, Convert.ToByte(param.AVCTiming.Fixed_frame_rate_flag));
							Module.SetTemporalPocFlag(info, Convert.ToByte(param.AVCTiming.Temporal_poc_flag));
							Module.SetPictureToDisplayConversionFlag(info, Convert.ToByte(param.AVCTiming.Picture_to_display_conversion_flag));
						}
						pidOutOfRange = Module.IsPidOutOfRange(info, pid);
						break;
					}
					case MuxBase.StreamCodingType.AUI_SCT_VC1_VIDEO:
					{
						AddEsPramVC1Video param = (AddEsPramVC1Video)pADDES_STRUCT;
						ts_comp.codinginfo.CVc1VideoStreamCodingInfo* info = NewCodingInfo<ts_comp.codinginfo.CVc1VideoStreamCodingInfo>(out codingInfo);
						Module.SetStreamType(codingInfo, (byte)param.StreamType);
						Module.SetProfile(info, param.Profile);
						Module.SetLevel(info, param.Level);
						Module.SetLongEps(info, param.long_EPS);
						pidOutOfRange = Module.IsPidOutOfRange(info, pid);
						break;
					}
					case MuxBase.StreamCodingType.AUI_SCT_LPCM_AUDIO:
					{
						AddEsPramLpcmAudio param = (AddEsPramLpcmAudio)pADDES_STRUCT;
						ts_comp.codinginfo.CHdmvLpcmAudioStreamCodingInfo* info = NewCodingInfo<ts_comp.codinginfo.CHdmvLpcmAudioStreamCodingInfo>(out codingInfo);
						Module.SetStreamType(codingInfo, (byte)param.StreamType);
						Module.SetChannelAssignment(info, param.ChannelAssignment);
						Module.SetSamplingFrequency(info, param.SamplingFrequency);
						Module.SetBitPerSample(info, param.BitsPerSample);
						pidOutOfRange = Module.IsPidOutOfRange(info, pid);
						break;
					}
					case MuxBase.StreamCodingType.AUI_SCT_AC3_AUDIO:
					{
						AddEsPramAC3Audio param = (AddEsPramAC3Audio)pADDES_STRUCT;
						ts_comp.codinginfo.CAc3AudioStreamCodingInfo* info = NewCodingInfo<ts_comp.codinginfo.CAc3AudioStreamCodingInfo>(out codingInfo);
						Module.SetAc3StreamType(info, (int)param.Ac3Type);
						Module.SetSampleRateCode(info, param.SampleRateCode);
						Module.SetBsid(info, param.Bsid);
						Module.SetBitRateCode(info, param.BitRateCode);
						Module.SetDsurmod(info, param.Dsurmod);
						Module.SetBsmod(info, param.Bsmod);
						Module.SetFullSvc(info, param.FullSvc);
						Module.SetAcmod(info, param.Acmod);
						Module.SetLangcod(info, param.LangCode);
						Module.SetLangcod2(info, param.LangCode2);
						Module.SetMlpSamplingRate(info, (int)param.MlpSamplingRateCode);
						pidOutOfRange = Module.IsPidOutOfRange(info, pid);
						break;
					}
					case MuxBase.StreamCodingType.AUI_SCT_DTS_AUDIO:
					{
						AddEsPramDTSAudio param = (AddEsPramDTSAudio)pADDES_STRUCT;
						ts_comp.codinginfo.CDtsAudioStreamCodingInfo* info = NewCodingInfo<ts_comp.codinginfo.CDtsAudioStreamCodingInfo>(out codingInfo);
						Module.SetDtsStreamType(info, (int)param.DtsType);
						Module.SetSamplingFrequency(info, param.SamplingFrequency);
						pidOutOfRange = Module.IsPidOutOfRange(info, pid);
						break;
					}
					// Graphics and text subtitle ES carry nothing but their stream type, so the
					// base AddEsPram is read without a cast.
					case MuxBase.StreamCodingType.AUI_SCT_PG:
					{
						ts_comp.codinginfo.CPresentationGraphicsStreamCodingInfo* info = NewCodingInfo<ts_comp.codinginfo.CPresentationGraphicsStreamCodingInfo>(out codingInfo);
						Module.SetStreamType(codingInfo, (byte)pADDES_STRUCT.StreamType);
						pidOutOfRange = Module.IsPidOutOfRange(info, pid);
						break;
					}
					case MuxBase.StreamCodingType.AUI_SCT_IG:
					{
						ts_comp.codinginfo.CInteractiveGraphicsStreamCodingInfo* info = NewCodingInfo<ts_comp.codinginfo.CInteractiveGraphicsStreamCodingInfo>(out codingInfo);
						Module.SetStreamType(codingInfo, (byte)pADDES_STRUCT.StreamType);
						pidOutOfRange = Module.IsPidOutOfRange(info, pid);
						break;
					}
					case MuxBase.StreamCodingType.AUI_SCT_TEXT_SUBTITLE:
					{
						ts_comp.codinginfo.CTextSubtitleStreamCodingInfo* info = NewCodingInfo<ts_comp.codinginfo.CTextSubtitleStreamCodingInfo>(out codingInfo);
						Module.SetStreamType(codingInfo, (byte)pADDES_STRUCT.StreamType);
						pidOutOfRange = Module.IsPidOutOfRange(info, pid);
						break;
					}
					// Nothing has been allocated on this path, so there is nothing to free.
					default:
						ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_INVALID_INFORMATION, "Unknown stream type " + pADDES_STRUCT.StreamType);
						return false;
				}
				// IsPidOutOfRange judges the PID against the coding info's type, and the second
				// test catches values that the UInt16 cast cut down.
				if (pidOutOfRange || pADDES_STRUCT.Pid > UInt16.MaxValue)
				{
					// Freed here because no sequence holds the coding info yet.
					Module.delete(codingInfo);
					ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_INVALID_INFORMATION, "The PID 0x" + pADDES_STRUCT.Pid.ToString("X") + " is out of range for " + pADDES_STRUCT.StreamType);
				}
				// The sequence is made for the first ES after a handover, so AddEs needs no muxer,
				// and stcSequence gathers ES until AddStcSequence takes it.
				if (stcSequence == null)
				{
					stcSequence = Module.ConstructStcSequence((ts_comp.CStcSequence*)Module.@new((uint)sizeof(ts_comp.CStcSequence)));
				}
				// StartPts and the ES buffer size go to the core as given. A refusal is reported
				// with the core's own code and text.
				if (!Module.AddEs(stcSequence, codingInfo, pid, ves, mui, pADDES_STRUCT.StartPts, pADDES_STRUCT.ESData_RwBufferSize))
				{
					ThrowCoreErr();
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
		/// Hands the ES added since the last call to the muxer, for the next output.
		/// </summary>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool AddStcSequence()
		{
			try
			{
				CheckMuxer();
				if (stcSequence == null)
				{
					ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_NO_ES, "No ES was added");
				}
				// The sequence is tagged with the index the next M2TS call will fill,
				// currentExecIndex + 1, so its ES end up in the file that M2TS names.
				if (!Module.AddStcSequence(tsMuxer, stcSequence, currentExecIndex + 1))
				{
					ThrowCoreErr();
				}
				// Cleared only after the core has accepted the sequence. On failure stcSequence
				// stays, still holding the ES added so far.
				stcSequence = null;
				// This lets M2TS declare an output. Several AddStcSequence calls before one M2TS
				// all tag the same index, so that output gets several STC sequences.
				addStcSequenceDone = true;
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

		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool SetCopyPermissionIndicator(byte uiPermission)
		{
			try
			{
				CheckMuxer();
				Module.SetCopyPermissionIndicator(tsMuxer, uiPermission);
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
		/// Declares the next output file; the last AddStcSequence belongs to it.
		/// </summary>
		[return: MarshalAs( UnmanagedType.U1 )]
		public bool M2TS(ref M2TSPram pM2TSPram)
		{
			try
			{
				if (!addStcSequenceDone)
				{
					ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_SEQUENCE, "Not call AddStcSequence function yet");
				}
				// The index about to be filled must be below m2tsFileName.Length, so with a length
				// of 4 an index of 4 is refused. m2tsLogFlag is written at the same index and must
				// be at least as long.
				if (currentExecIndex + 1 >= m2tsFileName.Length)
				{
					ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_SEQUENCE, "No more M2TS files can be declared");
				}
				// After this step currentExecIndex equals the index that AddStcSequence tagged the
				// waiting sequences with.
				currentExecIndex++;
				m2tsFileName[currentExecIndex] = pM2TSPram.TSPathName;
				m2tsLogFlag[currentExecIndex] = pM2TSPram.LogFlag;
				// Reset so that the next output needs its own AddStcSequence first.
				addStcSequenceDone = false;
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
		/// Makes the muxer for the application type; Clean frees it.
		/// </summary>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool SetApplicationType(MuxBase.MuxAppType applicationType)
		{
			try
			{
				// A second call is refused while a muxer exists, and FreeObject sets tsMuxer back
				// to null.
				if (tsMuxer != null)
				{
					ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_SEQUENCE, "The application type is already set");
				}
				// The muxer is given m2tsFileName.Length as its output count, the same bound that
				// M2TS enforces.
				tsMuxer = Module.InitializeTsMuxer((ts_comp.CTsMuxer*)Module.@new((uint)sizeof(ts_comp.CTsMuxer)), (uint)m2tsFileName.Length, (int)applicationType);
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

		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool AttachM2ts(ref AttachM2TSParam pAttachM2TSParam)
		{
			try
			{
				CheckMuxer();
				sbyte* name = stackalloc sbyte[260];
				FileName2Char(pAttachM2TSParam.TSFileName, name);
				if (!Module.AttachM2ts(tsMuxer, name, pAttachM2TSParam.ulRecRate))
				{
					ThrowCoreErr();
				}
				// Set only once the core has accepted the file and the rate.
				alreadyAttached = true;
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

		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool ConnectM2ts(string TSFileName)
		{
			try
			{
				CheckMuxer();
				sbyte* name = stackalloc sbyte[260];
				FileName2Char(TSFileName, name);
				if (!Module.ConnectM2ts(tsMuxer, name))
				{
					ThrowCoreErr();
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

		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool SetAngleMode(TSWRAP_AngleMode angleMode)
		{
			try
			{
				CheckMuxer();
				Module.SetAngleMode(tsMuxer, (int)angleMode);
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

		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool SetConnectionMode(MuxBase.MuxConnectionMode connectionMode)
		{
			try
			{
				CheckMuxer();
				Module.SetConnectionMode(tsMuxer, (int)connectionMode);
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

		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool SetCaptionServiceDescriptor(ref SetCaptionParam pSetCaptionParam)
		{
			try
			{
				CheckMuxer();
				ts_comp.CM2TS.CaptionParameter caption = new ts_comp.CM2TS.CaptionParameter();
				Module.ConstructCaptionParameter(&caption);
				// At most four language bytes are copied, fewer if Language is shorter. A 3-byte
				// Language fills Language[0] to [2] and leaves [3] as ConstructCaptionParameter
				// set it. A null Language throws and is reported as MUX_ERROR_TS_INTERNAL.
				for (int i = 0; i < 4 && i < pSetCaptionParam.Language.Length; i++)
				{
					caption.Language[i] = pSetCaptionParam.Language[i];
				}
				caption.CcType = pSetCaptionParam.CcType;
				caption.Line21Field = pSetCaptionParam.Line21Field;
				caption.CaptionServiceNumber = pSetCaptionParam.CaptionServiceNumber;
				caption.EasyReader = pSetCaptionParam.EasyReader;
				caption.WideAspectRatio = pSetCaptionParam.WideAspectRatio;
				// caption lives on this stack frame, so the pointer handed over is valid only for
				// the length of this call.
				Module.SetCaptionParameter(tsMuxer, &caption);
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
		/// Unlike the bool setters, this returns nothing, so a failure shows only through
		/// ThrowMuxErr.
		/// </summary>
		public unsafe void SetBDSystemUseDescriptor(MuxBase.BDSystemUseDescriptor SystemUseDescriptor)
		{
			try
			{
				CheckMuxer();
				// fixed pins Data for the call. An empty array passes a null pointer with length
				// 0, while a null Data also gives a null pointer and then a NullReferenceException
				// on Data.Length, reported as MUX_ERROR_TS_INTERNAL.
				fixed (byte* data = SystemUseDescriptor.Data)
				{
					Module.SetSystemUseDescriptor(tsMuxer, data, (uint)SystemUseDescriptor.Data.Length);
				}
			}
			catch (Exception ex)
			{
				if (ex.GetType() == typeof(MuxBase.MuxApplicationException))
				{
					throw;
				}
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
			}
		}

		public unsafe void SetHdmvCopyControlDescriptor(MuxBase.HdmvCopyControlDescriptor CControlDescrptor)
		{
			try
			{
				CheckMuxer();
				ts_comp.CM2TS.HdmvCopyControlParameter parameter;
				// The eight writes fill the 8-byte Size declared for HdmvCopyControlParameter.
				// Since &parameter is what is handed on, the returned pointer is taken to address
				// parameter itself.
				byte* bytes = (byte*)Module.ConstructCopyControlParameter(&parameter);
				bytes[0] = CControlDescrptor.Byte0;
				bytes[1] = CControlDescrptor.Byte1;
				bytes[2] = CControlDescrptor.Byte2;
				bytes[3] = CControlDescrptor.Byte3;
				bytes[4] = CControlDescrptor.Byte4;
				bytes[5] = CControlDescrptor.Byte5;
				bytes[6] = CControlDescrptor.Byte6;
				bytes[7] = CControlDescrptor.Byte7;
				Module.SetCopyControlParameter(tsMuxer, &parameter);
			}
			catch (Exception ex)
			{
				if (ex.GetType() == typeof(MuxBase.MuxApplicationException))
				{
					throw;
				}
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
			}
		}

		public unsafe void SetMuxOption(MuxBase.MuxOptionFlags optionFlags)
		{
			try
			{
				CheckMuxer();
				// The current flags are read first so that SetFlagParam applies optionFlags.Pcr to
				// them with Module.MuxFlagPcr. The result then replaces them whole, so other bits
				// are carried over as read.
				uint muxFlags = Module.GetMuxFlags(tsMuxer);
				SetFlagParam(ref muxFlags, optionFlags.Pcr, Module.MuxFlagPcr);
				Module.SetMuxFlags(tsMuxer, muxFlags);
			}
			catch (Exception ex)
			{
				if (ex.GetType() == typeof(MuxBase.MuxApplicationException))
				{
					throw;
				}
				ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_INTERNAL, ex.Message);
			}
		}

		/// <summary>
		/// Progress of the outputs that Create is writing.
		/// </summary>
		[return: MarshalAs( UnmanagedType.U1 )]
		public override bool GetProgress(ref uint puiDividend, ref uint puiDivisor, ref MuxBase.MuxStatus eMuxStatus)
		{
			try
			{
				// FreeObject clears this flag along with progress, so this check keeps
				// progress.Get from running on a released progress.
				if (!canGetProgress)
				{
					ThrowMuxErr(MuxCommon.MuxStatusCode.MUX_ERROR_TS_SEQUENCE, "Not call Create function yet");
				}
				progress.Get(ref puiDividend, ref puiDivisor, ref eMuxStatus);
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

		#endregion

		#region Private Data

		/// <summary>
		/// LogFlag of each output, beside its name in m2tsFileName.
		/// </summary>
		ulong[] m2tsLogFlag;

		#endregion
	}
}
