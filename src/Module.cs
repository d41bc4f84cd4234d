/*
 * Gathers native entry points (memory blocks, Win32 critical sections, C strings, construction of
 * muxer objects) with managed helpers that read and write fields of native coding-info, progress
 * and copy-control objects at fixed byte offsets. SetAc3StreamType and SetDtsStreamType store a
 * subtype code at offset 8 and derive from it the stream-type byte at offset 4 that GetStreamType
 * reads. Several IsPidOutOfRange overloads also branch on that offset-8 code. The progress helpers
 * share a critical section at offset 20, which InitializeProgress must set up before any other
 * progress call. Every offset is repeated by hand in several helpers, so a layout change has to be
 * mirrored in each of them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module
{
	/// <summary>
	/// PreserveSig passes the native return value back unchanged, with no HRESULT-to-exception
	/// mapping. SuppressUnmanagedCodeSecurity skips the runtime's per-call security stack walk on
	/// platforms that perform one. Together they make each call a plain native call, so errors
	/// surface only through return values or native behaviour.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static partial void delete(
		void* block);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static extern void DeleteArray(
		void* block);

	/// <summary>
	/// Returns a raw native block of size bytes. CloneCodingInfo treats a null result as allocation
	/// failure: it returns null rather than copying into the block.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static partial void* @new(
		UInt32 size);

	/// <summary>
	/// The object is built in storage the caller supplies at self. The resulting CNotice pointer is
	/// the kind ConstructM2TS takes as its notice argument.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[SpecialName]
	unsafe public static partial ts_comp.CNotice* ConstructNotice(
		ts_comp.CNotice* self);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static partial void DestroyNotice(
		ts_comp.CNotice* self);

	/// <summary>
	/// The Win32 call releases the section's resources. The section must not be owned by any thread
	/// when this runs, and Enter and Leave must not be used on it afterwards unless
	/// InitializeCriticalSection runs again.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static partial void DeleteCriticalSection(
		_RTL_CRITICAL_SECTION* criticalSection);

	/// <summary>
	/// This must run once on a section before any Enter or Leave on it. InitializeProgress performs
	/// this step for the section embedded at offset 20 of a progress object.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static partial void InitializeCriticalSection(
		_RTL_CRITICAL_SECTION* criticalSection);

	/// <summary>
	/// Each Leave must match an earlier Enter by the same thread. The progress helpers keep each
	/// Enter/Leave pair inside one method with no early return between them.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static partial void LeaveCriticalSection(
		_RTL_CRITICAL_SECTION* criticalSection);

	/// <summary>
	/// Enter blocks until no other thread owns the section. The owning thread may enter again
	/// recursively, and then needs one Leave for each Enter.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static partial void EnterCriticalSection(
		_RTL_CRITICAL_SECTION* criticalSection);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static partial void DestroyM2TS(
		ts_comp.CM2TS* self);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[SpecialName]
	unsafe public static partial ts_comp.CStcSequence* ConstructStcSequence(
		ts_comp.CStcSequence* self);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static partial ts_comp.CTsMuxer* InitializeTsMuxer(
		ts_comp.CTsMuxer* self,
		UInt32 maxM2tsCount,
		Int32 applicationType);

	/// <summary>
	/// Standard C semantics apply: at most count bytes are copied, and a shorter source is padded
	/// with zero bytes up to count. A source of count or more bytes leaves no terminator. For
	/// example, count 4 with "abcdef" writes "abcd" and no zero byte.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static extern sbyte* strncpy(
		sbyte* destination,
		sbyte* source,
		UInt32 count);

	/// <summary>
	/// Counts the bytes before the first zero byte, so the text must be zero-terminated or the scan
	/// runs past its end.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static extern UInt32 strlen(
		sbyte* text);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	unsafe public static partial sbyte* GetNativeText();

	/// <summary>
	/// outputPath is a byte C string, so it needs a terminating zero byte, the same convention
	/// strlen and strncpy rely on. The notice pointer and log flag are passed through to the native
	/// constructor unchanged.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[SpecialName]
	unsafe public static partial ts_comp.CM2TS* ConstructM2TS(
		ts_comp.CM2TS* self,
		sbyte* outputPath,
		ts_comp.CNotice* notice,
		UInt32 logFlag);

	unsafe public static byte GetStreamType(
		ts_comp.codinginfo.CAbstractStreamCodingInfo* self)
	{
		// Offset 4 holds the stream-type byte shared by every coding-info type. SetStreamType,
		// SetAc3StreamType and SetDtsStreamType write this same byte.
		return *(byte*)((IntPtr)self + 4);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe public static bool IsPidOutOfRange(
		ts_comp.codinginfo.CMpeg2VideoStreamCodingInfo* self,
		UInt16 pid)
	{
		// True outside the accepted set, which is the single PID 0x1011 plus 0x1B00 to 0x1B1F
		// inclusive. Traced: 0x1011 gives false; 0x1B10 is above 0x1011 and inside 0x1B00–0x1B1F,
		// so false; 0x1012 is above 0x1011 but below 0x1B00, so true; 0x1010 gives true at the
		// first test.
		return pid < 0x1011 || pid > 0x1011 && (pid < 0x1B00 || pid > 0x1B1F);
	}

	unsafe public static ts_comp.codinginfo.CAbstractStreamCodingInfo* CloneCodingInfo(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self)
	{
		// 48 bytes is the full object size and must equal the count CopyConstructCodingInfo
		// copies, or the copy would run past the block.
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* clone = (ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo*)Module.@new(48u);
		// completed stays false only if an exception leaves the try block before a return. That is
		// the one case where the finally block frees the new block.
		bool completed = false;
		try
		{
			// A null block from @new is reported as a null clone, with no copy and no delete.
			if (clone != null)
			{
				ts_comp.codinginfo.CAbstractStreamCodingInfo* result = (ts_comp.codinginfo.CAbstractStreamCodingInfo*)CopyConstructCodingInfo(clone, self);
				completed = true;
				return result;
			}
			completed = true;
			return null;
		}
		finally
		{
			// On success the block is handed to the caller as the result, so it must not be freed
			// here. Only a throw during the copy leaves it unowned and releases it with delete.
			if (!completed)
			{
				Module.delete(clone);
			}
		}
	}

	[SpecialName]
	unsafe public static ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* CopyConstructCodingInfo(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* other)
	{
		// Copies all 48 bytes from other into self in one block, so every field within that range
		// comes along without being listed. The size must stay equal to the allocation in
		// CloneCodingInfo.
		Buffer.MemoryCopy(other, self, 48, 48);
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe public static bool IsPidOutOfRange(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		UInt16 pid)
	{
		// The accepted set matches the MPEG-2 overload exactly: 0x1011 alone, or 0x1B00 to 0x1B1F
		// inclusive.
		return pid < 0x1011 || pid > 0x1011 && (pid < 0x1B00 || pid > 0x1B1F);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe public static bool IsPidOutOfRange(
		ts_comp.codinginfo.CVc1VideoStreamCodingInfo* self,
		UInt16 pid)
	{
		// Same accepted set as the other video overloads, so the three must be edited together if
		// the ranges change.
		return pid < 0x1011 || pid > 0x1011 && (pid < 0x1B00 || pid > 0x1B1F);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe public static bool IsPidOutOfRange(
		ts_comp.codinginfo.CHdmvLpcmAudioStreamCodingInfo* self,
		UInt16 pid)
	{
		// Accepts only 0x1100 to 0x111F inclusive. For example, 0x111F gives false and 0x1120
		// gives true.
		return pid < 0x1100 || pid > 0x111F;
	}

	unsafe public static ts_comp.codinginfo.CAbstractStreamCodingInfo* CloneCodingInfo(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self)
	{
		// 28 bytes is the whole AC-3 object; its last field, the int at offset 24, ends exactly at
		// byte 28.
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* clone = (ts_comp.codinginfo.CAc3AudioStreamCodingInfo*)Module.@new(28u);
		bool completed = false;
		try
		{
			if (clone != null)
			{
				// The null check and finally cleanup below follow the same ownership rule as the
				// MPEG-4 clone.
				ts_comp.codinginfo.CAbstractStreamCodingInfo* result = (ts_comp.codinginfo.CAbstractStreamCodingInfo*)CopyConstructCodingInfo(clone, self);
				completed = true;
				return result;
			}
			completed = true;
			return null;
		}
		finally
		{
			if (!completed)
			{
				Module.delete(clone);
			}
		}
	}

	[SpecialName]
	unsafe public static ts_comp.codinginfo.CAc3AudioStreamCodingInfo* CopyConstructCodingInfo(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* other)
	{
		// A byte-for-byte copy of the 28 bytes. Its size must stay in step with the allocation in
		// CloneCodingInfo.
		Buffer.MemoryCopy(other, self, 28, 28);
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe public static bool IsPidOutOfRange(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		UInt16 pid)
	{
		// Branches on the subtype code SetAc3StreamType stores at offset 8, so the accepted range
		// depends on which code was set last.
		switch (*(int*)((IntPtr)self + 8))
		{
			// Codes 0, 1 and 2 share one range. For example, after SetAc3StreamType(self, 2), PID
			// 0x1105 gives false and 0x1A05 gives true.
			case 0:
			case 1:
			case 2:
				return pid < 0x1100 || pid > 0x111F;
			// Codes 3 and 4 move the accepted range to 0x1A00–0x1A1F. These are the two codes that
			// SetAc3StreamType maps to the same stream-type byte.
			case 3:
			case 4:
				return pid < 0x1A00 || pid > 0x1A1F;
			// Any other code, including one never set, reports no PID as out of range.
			default:
				return false;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe public static bool IsPidOutOfRange(
		ts_comp.codinginfo.CDtsAudioStreamCodingInfo* self,
		UInt16 pid)
	{
		// Mirrors the AC-3 overload, using the code SetDtsStreamType stores at offset 8. Codes 0–2
		// accept 0x1100–0x111F, codes 3–4 accept 0x1A00–0x1A1F, and any other code returns false.
		switch (*(int*)((IntPtr)self + 8))
		{
			case 0:
			case 1:
			case 2:
				return pid < 0x1100 || pid > 0x111F;
			case 3:
			case 4:
				return pid < 0x1A00 || pid > 0x1A1F;
			default:
				return false;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe public static bool IsPidOutOfRange(
		ts_comp.codinginfo.CPresentationGraphicsStreamCodingInfo* self,
		UInt16 pid)
	{
		// Accepts 0x1200 to 0x121F inclusive.
		return pid < 0x1200 || pid > 0x121F;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe public static bool IsPidOutOfRange(
		ts_comp.codinginfo.CInteractiveGraphicsStreamCodingInfo* self,
		UInt16 pid)
	{
		// Accepts 0x1400 to 0x141F inclusive.
		return pid < 0x1400 || pid > 0x141F;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe public static bool IsPidOutOfRange(
		ts_comp.codinginfo.CTextSubtitleStreamCodingInfo* self,
		UInt16 pid)
	{
		// Both comparisons use 0x1800, so exactly one PID passes. Any value other than 0x1800
		// returns true.
		return pid < 0x1800 || pid > 0x1800;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	unsafe public static bool InitializeProgress(
		TS_Wapper.CProgress* self)
	{
		// The section lives inside the progress object at offset 20, just past the three status
		// ints at 8, 12 and 16. It must be initialized here before Set, Get or Reset enter it. The
		// method returns true unconditionally.
		Module.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)self + 20));
		return true;
	}

	unsafe public static void SetProgressStatus(
		TS_Wapper.CProgress* self,
		UInt32 uiDividend,
		UInt32 uiDivisor,
		Int32 eMuxStatus)
	{
		// All three fields are written under the lock so a concurrent GetProgressStatus never sees
		// a dividend from one call paired with a divisor from another. The unsigned values are
		// stored through int pointers without a range check. The bits are kept, so 3000000000 is
		// stored as a negative int and reads back unchanged through GetProgressStatus.
		Module.EnterCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)self + 20));
		*(int*)((IntPtr)self + 8) = (int)uiDividend;
		*(int*)((IntPtr)self + 12) = (int)uiDivisor;
		*(int*)((IntPtr)self + 16) = eMuxStatus;
		Module.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)self + 20));
	}

	unsafe public static void GetProgressStatus(
		TS_Wapper.CProgress* self,
		UInt32* puiDividend,
		UInt32* puiDivisor,
		Int32* eMuxStatus)
	{
		// Copies the three fields out under the same lock, giving the caller one consistent
		// triple. The out pointers must be valid; none is checked for null.
		Module.EnterCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)self + 20));
		*(int*)puiDividend = *(int*)((IntPtr)self + 8);
		*(int*)puiDivisor = *(int*)((IntPtr)self + 12);
		*(int*)eMuxStatus = *(int*)((IntPtr)self + 16);
		Module.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)self + 20));
	}

	unsafe public static void ResetProgressStatus(
		TS_Wapper.CProgress* self)
	{
		// Resets to dividend 0, divisor 1 and status 0. The nonzero divisor means a ratio taken
		// from the pair after a reset is 0/1 rather than a division by zero.
		Module.EnterCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)self + 20));
		*(int*)((IntPtr)self + 8) = 0;
		*(int*)((IntPtr)self + 12) = 1;
		*(int*)((IntPtr)self + 16) = 0;
		Module.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)self + 20));
	}

	[SpecialName]
	unsafe public static std.c* AssignStdObject(
		std.c* self,
		std.c* other)
	{
		return self;
	}

	[SpecialName]
	unsafe public static std.e* AssignStdObject(
		std.e* self,
		std.e* other)
	{
		return self;
	}

	/// <summary>
	/// The stream-type byte at offset 4 is shared by all coding-info types. For AC-3 and DTS
	/// objects it is normally set by SetAc3StreamType or SetDtsStreamType.
	/// </summary>
	unsafe public static void SetStreamType(
		ts_comp.codinginfo.CAbstractStreamCodingInfo* self,
		byte streamType)
	{
		*(byte*)((IntPtr)self + 4) = streamType;
	}

	/// <summary>
	/// MPEG-2 and MPEG-4 coding info use the same offsets 8, 9 and 10 for video format, frame rate
	/// and aspect ratio.
	/// </summary>
	unsafe public static void SetVideoFormat(
		ts_comp.codinginfo.CMpeg2VideoStreamCodingInfo* self,
		byte videoFormat)
	{
		*(byte*)((IntPtr)self + 8) = videoFormat;
	}

	unsafe public static void SetFrameRate(
		ts_comp.codinginfo.CMpeg2VideoStreamCodingInfo* self,
		byte frameRate)
	{
		*(byte*)((IntPtr)self + 9) = frameRate;
	}

	unsafe public static void SetAspectRatio(
		ts_comp.codinginfo.CMpeg2VideoStreamCodingInfo* self,
		byte aspectRatio)
	{
		*(byte*)((IntPtr)self + 10) = aspectRatio;
	}

	/// <summary>
	/// A four-byte int at offset 12, after the byte fields at 8–10. It is written as a whole int,
	/// unlike the byte setters around it.
	/// </summary>
	unsafe public static void SetProfileAndLevelIndication(
		ts_comp.codinginfo.CMpeg2VideoStreamCodingInfo* self,
		int profileAndLevelIndication)
	{
		*(int*)((IntPtr)self + 12) = profileAndLevelIndication;
	}

	/// <summary>
	/// MPEG-4 layout: byte fields at 8–22, a bool at 23, bytes at 24–26, uint fields at 28, 32 and
	/// 36, bytes at 40–42, and a bool at 44. All fall within the 48 bytes that CloneCodingInfo
	/// copies.
	/// </summary>
	unsafe public static void SetVideoFormat(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte videoFormat)
	{
		*(byte*)((IntPtr)self + 8) = videoFormat;
	}

	unsafe public static void SetFrameRate(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte frameRate)
	{
		*(byte*)((IntPtr)self + 9) = frameRate;
	}

	unsafe public static void SetAspectRatio(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte aspectRatio)
	{
		*(byte*)((IntPtr)self + 10) = aspectRatio;
	}

	unsafe public static void SetProfileIdc(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte profile_idc)
	{
		*(byte*)((IntPtr)self + 11) = profile_idc;
	}

	unsafe public static void SetLevelIdc(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte level_idc)
	{
		*(byte*)((IntPtr)self + 12) = level_idc;
	}

	unsafe public static void SetFrameMbsOnlyFlag(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte frame_mbs_only_flag)
	{
		*(byte*)((IntPtr)self + 13) = frame_mbs_only_flag;
	}

	unsafe public static void SetLongGop(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte long_GOP)
	{
		*(byte*)((IntPtr)self + 14) = long_GOP;
	}

	/// <summary>
	/// The still-mode flag is written as a one-byte bool at offset 23, between the byte at 22 and
	/// the byte at 24, matching the U1 marshalling of the parameter.
	/// </summary>
	unsafe public static void SetStillMode(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		[MarshalAs(UnmanagedType.U1)] bool flag)
	{
		*(bool*)((IntPtr)self + 23) = flag;
	}

	/// <summary>
	/// The descriptor profile and level sit at 15 and 16, apart from the profile_idc and level_idc
	/// bytes at 11 and 12 written by SetProfileIdc and SetLevelIdc. Setting one pair leaves the
	/// other unchanged.
	/// </summary>
	unsafe public static void SetDescriptorProfileIdc(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte profile_idc)
	{
		*(byte*)((IntPtr)self + 15) = profile_idc;
	}

	unsafe public static void SetDescriptorLevelIdc(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte level_idc)
	{
		*(byte*)((IntPtr)self + 16) = level_idc;
	}

	unsafe public static void SetConstraintSet0Flag(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte constraint_set0_flag)
	{
		*(byte*)((IntPtr)self + 17) = constraint_set0_flag;
	}

	unsafe public static void SetConstraintSet1Flag(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte constraint_set1_flag)
	{
		*(byte*)((IntPtr)self + 18) = constraint_set1_flag;
	}

	unsafe public static void SetConstraintSet2Flag(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte constraint_set2_flag)
	{
		*(byte*)((IntPtr)self + 19) = constraint_set2_flag;
	}

	unsafe public static void SetAvcCompatibleFlags(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte AVC_compatible_flags)
	{
		*(byte*)((IntPtr)self + 20) = AVC_compatible_flags;
	}

	unsafe public static void SetAvcStillPresent(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte AVC_still_present)
	{
		*(byte*)((IntPtr)self + 21) = AVC_still_present;
	}

	unsafe public static void SetAvc24HourPictureFlag(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte AVC_24_hour_picture_flag)
	{
		*(byte*)((IntPtr)self + 22) = AVC_24_hour_picture_flag;
	}

	/// <summary>
	/// The one-byte bool at offset 44 is the last field written inside the 48-byte object.
	/// </summary>
	unsafe public static void SetExtensionDistributionFlag(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		[MarshalAs(UnmanagedType.U1)] bool flag)
	{
		*(bool*)((IntPtr)self + 44) = flag;
	}

	unsafe public static void SetHrdManagementValidFlag(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte hrd_management_valid_flag)
	{
		*(byte*)((IntPtr)self + 24) = hrd_management_valid_flag;
	}

	unsafe public static void SetPictureAndTimingInfoPreset(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte picture_and_timing_info_preset)
	{
		*(byte*)((IntPtr)self + 25) = picture_and_timing_info_preset;
	}

	unsafe public static void Set90kHzFlag(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte _90kHz_flag)
	{
		*(byte*)((IntPtr)self + 26) = _90kHz_flag;
	}

	/// <summary>
	/// The unsigned value is stored through an int pointer with its bits unchanged. SetK and
	/// SetNumUnitsInTick use the same pattern at offsets 32 and 36.
	/// </summary>
	unsafe public static void SetN(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		UInt32 _N)
	{
		*(int*)((IntPtr)self + 28) = (int)_N;
	}

	unsafe public static void SetK(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		UInt32 _K)
	{
		*(int*)((IntPtr)self + 32) = (int)_K;
	}

	unsafe public static void SetNumUnitsInTick(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		UInt32 num_units_in_tick)
	{
		*(int*)((IntPtr)self + 36) = (int)num_units_in_tick;
	}

	/// <summary>
	/// Three byte flags at offsets 40, 41 and 42 follow the uint at 36.
	/// </summary>
	unsafe public static void SetFixedFrameRateFlag(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte fixed_frame_rate_flag)
	{
		*(byte*)((IntPtr)self + 40) = fixed_frame_rate_flag;
	}

	unsafe public static void SetTemporalPocFlag(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte temporal_poc_flag)
	{
		*(byte*)((IntPtr)self + 41) = temporal_poc_flag;
	}

	unsafe public static void SetPictureToDisplayConversionFlag(
		ts_comp.codinginfo.CMpeg4VideoStreamCodingInfo* self,
		byte picture_to_display_conversion_flag)
	{
		*(byte*)((IntPtr)self + 42) = picture_to_display_conversion_flag;
	}

	/// <summary>
	/// VC-1 coding info stores profile, level and the long-EPS byte at offsets 8, 9 and 10.
	/// </summary>
	unsafe public static void SetProfile(
		ts_comp.codinginfo.CVc1VideoStreamCodingInfo* self,
		byte profile)
	{
		*(byte*)((IntPtr)self + 8) = profile;
	}

	unsafe public static void SetLevel(
		ts_comp.codinginfo.CVc1VideoStreamCodingInfo* self,
		byte level)
	{
		*(byte*)((IntPtr)self + 9) = level;
	}

	unsafe public static void SetLongEps(
		ts_comp.codinginfo.CVc1VideoStreamCodingInfo* self,
		byte long_EPS)
	{
		*(byte*)((IntPtr)self + 10) = long_EPS;
	}

	/// <summary>
	/// LPCM coding info stores channel assignment, sampling frequency and bits per sample at
	/// offsets 8, 9 and 10.
	/// </summary>
	unsafe public static void SetChannelAssignment(
		ts_comp.codinginfo.CHdmvLpcmAudioStreamCodingInfo* self,
		byte channelAssignment)
	{
		*(byte*)((IntPtr)self + 8) = channelAssignment;
	}

	unsafe public static void SetSamplingFrequency(
		ts_comp.codinginfo.CHdmvLpcmAudioStreamCodingInfo* self,
		byte samplingFrequency)
	{
		*(byte*)((IntPtr)self + 9) = samplingFrequency;
	}

	unsafe public static void SetBitPerSample(
		ts_comp.codinginfo.CHdmvLpcmAudioStreamCodingInfo* self,
		byte bitPerSample)
	{
		*(byte*)((IntPtr)self + 10) = bitPerSample;
	}

	unsafe public static void SetAc3StreamType(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		Int32 ac3StreamType)
	{
		*(int*)((IntPtr)self + 8) = ac3StreamType;
		// The code is stored at offset 8 first, where IsPidOutOfRange reads it, and then the
		// stream-type byte at offset 4 is derived from it. Code 0 uses the named AC-3 value; codes
		// 1 and 2 write 0x84 and 0x83.
		switch (ac3StreamType)
		{
			case 0:
				*(byte*)((IntPtr)self + 4) = (byte)MuxBase.StreamCodingType.AUI_SCT_AC3_AUDIO;
				return;
			case 1:
				*(byte*)((IntPtr)self + 4) = 0x84;
				return;
			case 2:
				*(byte*)((IntPtr)self + 4) = 0x83;
				return;
			// Codes 3 and 4 map to one stream-type byte and, in IsPidOutOfRange, to one PID range.
			case 4:
			case 3:
				*(byte*)((IntPtr)self + 4) = 0xA1;
				return;
		}

		// Any other code is still stored at offset 8, but the byte at offset 4 keeps whatever
		// value it held before.
		return;
	}

	/// <summary>
	/// The AC-3 byte fields run from offset 12 to 20, after the int subtype code at 8–11.
	/// </summary>
	unsafe public static void SetSampleRateCode(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		byte sampleRateCode)
	{
		*(byte*)((IntPtr)self + 12) = sampleRateCode;
	}

	unsafe public static void SetBsid(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		byte bsid)
	{
		*(byte*)((IntPtr)self + 13) = bsid;
	}

	unsafe public static void SetBitRateCode(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		byte bitRateCode)
	{
		*(byte*)((IntPtr)self + 14) = bitRateCode;
	}

	unsafe public static void SetDsurmod(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		byte dsurmod)
	{
		*(byte*)((IntPtr)self + 15) = dsurmod;
	}

	unsafe public static void SetBsmod(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		byte bsmod)
	{
		*(byte*)((IntPtr)self + 16) = bsmod;
	}

	unsafe public static void SetAcmod(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		byte acmod)
	{
		*(byte*)((IntPtr)self + 17) = acmod;
	}

	unsafe public static void SetFullSvc(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		byte fullSvc)
	{
		*(byte*)((IntPtr)self + 18) = fullSvc;
	}

	unsafe public static void SetLangcod(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		byte langcod)
	{
		*(byte*)((IntPtr)self + 19) = langcod;
	}

	unsafe public static void SetLangcod2(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		byte langcod2)
	{
		*(byte*)((IntPtr)self + 20) = langcod2;
	}

	/// <summary>
	/// A four-byte int at offset 24 fills the last four of the object's 28 bytes.
	/// </summary>
	unsafe public static void SetMlpSamplingRate(
		ts_comp.codinginfo.CAc3AudioStreamCodingInfo* self,
		int mlpSamplingRate)
	{
		*(int*)((IntPtr)self + 24) = mlpSamplingRate;
	}

	unsafe public static void SetDtsStreamType(
		ts_comp.codinginfo.CDtsAudioStreamCodingInfo* self,
		Int32 dtsStreamType)
	{
		// The code at offset 8 is the one IsPidOutOfRange reads; the stream-type byte at offset 4 is set from it.
		*(int*)((IntPtr)self + 8) = dtsStreamType;
		// Same pattern as SetAc3StreamType: code 0 uses the named DTS value, and codes 1 and 2
		// write 0x85 and 0x86.
		switch (dtsStreamType)
		{
			case 0:
				*(byte*)((IntPtr)self + 4) = (byte)MuxBase.StreamCodingType.AUI_SCT_DTS_AUDIO;
				return;
			case 1:
				*(byte*)((IntPtr)self + 4) = 0x85;
				return;
			case 2:
				*(byte*)((IntPtr)self + 4) = 0x86;
				return;
			// Codes 3 and 4 share one stream-type byte, matching their shared PID range in the DTS
			// IsPidOutOfRange.
			case 4:
			case 3:
				*(byte*)((IntPtr)self + 4) = 0xA2;
				return;
		}

		// An unlisted code leaves offset 4 unchanged, although offset 8 now holds it.
		return;
	}

	/// <summary>
	/// The DTS sampling frequency sits at offset 12, right after the int code at 8–11.
	/// </summary>
	unsafe public static void SetSamplingFrequency(
		ts_comp.codinginfo.CDtsAudioStreamCodingInfo* self,
		byte samplingFrequency)
	{
		*(byte*)((IntPtr)self + 12) = samplingFrequency;
	}

	/// <summary>
	/// Each application type answers with fixed limits and never reads self. A Min equal to its Max
	/// means exactly that many streams of the kind. For the movie type, this means exactly one
	/// video stream, up to 32 each of audio, presentation graphics, interactive graphics, secondary
	/// audio and secondary video streams, and no text subtitle streams.
	/// </summary>
	unsafe public static UInt32 MaxVideoStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(1);
	}

	unsafe public static UInt32 MinVideoStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(1);
	}

	unsafe public static UInt32 MaxAudioStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinAudioStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxPresentationGraphicsStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinPresentationGraphicsStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxInteractiveGraphicsStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinInteractiveGraphicsStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxTextSubtitleStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinTextSubtitleStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryAudioStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinSecondaryAudioStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryVideoStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinSecondaryVideoStreams(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(0);
	}

	/// <summary>
	/// The movie rate ceiling is 6000000, the same value the time-based slide show, interactive
	/// graphics menu, text subtitle and one-or-more-ES types return.
	/// </summary>
	unsafe public static UInt32 MaxTSRate(
		ts_comp.applicationtype.CMovieApplication* self)
	{
		return (uint)(6000000);
	}

	/// <summary>
	/// The time-based slide show returns the same limits as the movie type for every stream kind
	/// and for the rate.
	/// </summary>
	unsafe public static UInt32 MaxVideoStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(1);
	}

	unsafe public static UInt32 MinVideoStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(1);
	}

	unsafe public static UInt32 MaxAudioStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinAudioStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxPresentationGraphicsStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinPresentationGraphicsStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxInteractiveGraphicsStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinInteractiveGraphicsStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxTextSubtitleStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinTextSubtitleStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryAudioStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinSecondaryAudioStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryVideoStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinSecondaryVideoStreams(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxTSRate(
		ts_comp.applicationtype.CTimeBasedSlideShow* self)
	{
		return (uint)(6000000);
	}

	/// <summary>
	/// Browsable main path: exactly one video stream, no audio, secondary audio or secondary video,
	/// no text subtitles, and up to 32 each of presentation and interactive graphics streams.
	/// </summary>
	unsafe public static UInt32 MaxVideoStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(1);
	}

	unsafe public static UInt32 MinVideoStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(1);
	}

	unsafe public static UInt32 MaxAudioStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinAudioStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxPresentationGraphicsStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinPresentationGraphicsStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxInteractiveGraphicsStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinInteractiveGraphicsStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxTextSubtitleStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinTextSubtitleStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryAudioStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinSecondaryAudioStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryVideoStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinSecondaryVideoStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxTSRate(
		ts_comp.applicationtype.CBrowsableSlideShowForMainPath* self)
	{
		// 1875000 is below the 6000000 most other types return.
		return (uint)(1875000);
	}

	/// <summary>
	/// Browsable sub path: exactly one audio stream and zero of every other kind.
	/// </summary>
	unsafe public static UInt32 MaxVideoStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinVideoStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxAudioStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(1);
	}

	unsafe public static UInt32 MinAudioStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(1);
	}

	unsafe public static UInt32 MaxPresentationGraphicsStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinPresentationGraphicsStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxInteractiveGraphicsStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinInteractiveGraphicsStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxTextSubtitleStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinTextSubtitleStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryAudioStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinSecondaryAudioStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryVideoStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinSecondaryVideoStreams(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxTSRate(
		ts_comp.applicationtype.CBrowsableSlideShowForSubPath* self)
	{
		// 250000 is the lowest rate ceiling among the application types here.
		return (uint)(250000);
	}

	/// <summary>
	/// Interactive graphics menu for a sub path: exactly one interactive graphics stream and zero
	/// of every other kind.
	/// </summary>
	unsafe public static UInt32 MaxVideoStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinVideoStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxAudioStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinAudioStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxPresentationGraphicsStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinPresentationGraphicsStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxInteractiveGraphicsStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(1);
	}

	unsafe public static UInt32 MinInteractiveGraphicsStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(1);
	}

	unsafe public static UInt32 MaxTextSubtitleStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinTextSubtitleStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryAudioStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinSecondaryAudioStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryVideoStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinSecondaryVideoStreams(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxTSRate(
		ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath* self)
	{
		return (uint)(6000000);
	}

	/// <summary>
	/// Text subtitle for a sub path: exactly one text subtitle stream and zero of every other kind.
	/// </summary>
	unsafe public static UInt32 MaxVideoStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinVideoStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxAudioStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinAudioStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxPresentationGraphicsStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinPresentationGraphicsStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxInteractiveGraphicsStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinInteractiveGraphicsStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxTextSubtitleStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(1);
	}

	unsafe public static UInt32 MinTextSubtitleStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(1);
	}

	unsafe public static UInt32 MaxSecondaryAudioStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinSecondaryAudioStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryVideoStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinSecondaryVideoStreams(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxTSRate(
		ts_comp.applicationtype.CTextSubtitleForSubPath* self)
	{
		return (uint)(6000000);
	}

	/// <summary>
	/// One-or-more-ES sub path: no video and no text subtitles, and up to 32 each of audio,
	/// presentation graphics, interactive graphics, secondary audio and secondary video, with no
	/// minimum for any of them.
	/// </summary>
	unsafe public static UInt32 MaxVideoStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinVideoStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxAudioStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinAudioStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxPresentationGraphicsStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinPresentationGraphicsStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxInteractiveGraphicsStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinInteractiveGraphicsStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxTextSubtitleStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MinTextSubtitleStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryAudioStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinSecondaryAudioStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxSecondaryVideoStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(32);
	}

	unsafe public static UInt32 MinSecondaryVideoStreams(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(0);
	}

	unsafe public static UInt32 MaxTSRate(
		ts_comp.applicationtype.COneOrMoreEsForSubPath* self)
	{
		return (uint)(6000000);
	}

	/// <summary>
	/// Fills all eight bytes of the parameter with fixed defaults, one byte per offset 0–7, and
	/// returns the same pointer.
	/// </summary>
	[SpecialName]
	unsafe public static ts_comp.CM2TS.HdmvCopyControlParameter* ConstructCopyControlParameter(
		ts_comp.CM2TS.HdmvCopyControlParameter* self)
	{
		*(sbyte*)self = 1;
		*(sbyte*)((IntPtr)self + 1) = 1;
		*(sbyte*)((IntPtr)self + 2) = 7;
		*(sbyte*)((IntPtr)self + 3) = 1;
		*(sbyte*)((IntPtr)self + 4) = 0;
		*(sbyte*)((IntPtr)self + 5) = 31;
		*(sbyte*)((IntPtr)self + 6) = 1;
		*(sbyte*)((IntPtr)self + 7) = 0;
		return self;
	}

	/// <summary>
	/// Copies the same eight bytes one by one and returns self, so copying an object onto itself
	/// leaves it unchanged. A field added past offset 7 would need lines here and in
	/// ConstructCopyControlParameter.
	/// </summary>
	[SpecialName]
	unsafe public static ts_comp.CM2TS.HdmvCopyControlParameter* AssignCopyControlParameter(
		ts_comp.CM2TS.HdmvCopyControlParameter* self,
		ts_comp.CM2TS.HdmvCopyControlParameter* rhs)
	{
		*(byte*)self = *(byte*)rhs;
		*(byte*)((IntPtr)self + 1) = *(byte*)((IntPtr)rhs + 1);
		*(byte*)((IntPtr)self + 2) = *(byte*)((IntPtr)rhs + 2);
		*(byte*)((IntPtr)self + 3) = *(byte*)((IntPtr)rhs + 3);
		*(byte*)((IntPtr)self + 4) = *(byte*)((IntPtr)rhs + 4);
		*(byte*)((IntPtr)self + 5) = *(byte*)((IntPtr)rhs + 5);
		*(byte*)((IntPtr)self + 6) = *(byte*)((IntPtr)rhs + 6);
		*(byte*)((IntPtr)self + 7) = *(byte*)((IntPtr)rhs + 7);
		return self;
	}

	[SpecialName]
	unsafe public static ts_comp.CM2TS.CaptionParameter* ConstructCaptionParameter(
		ts_comp.CM2TS.CaptionParameter* self)
	{
		return self;
	}
}
