/*
 * Declares value types that match native C++ objects only in size. Each has a fixed Size and no
 * visible fields, so managed code can size an allocation with sizeof and hold the object by
 * pointer, while Module functions alone read and write its contents. CaptionParameter is the one
 * type whose fields the managed side fills itself.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct _RTL_CRITICAL_SECTION
{
}

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct c
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct e
	{
	}
}

namespace TS_Wapper
{
	[StructLayout(LayoutKind.Sequential, Size = 44)]
	[NativeCppClass]
	internal struct CProgress
	{
	}
}

namespace ts_comp
{
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct CNotice
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct CTsMuxer
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct CStcSequence
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct CM2TS
	{
		/// <summary>
		/// Its 8 bytes are exactly what SetHdmvCopyControlDescriptor fills, one descriptor byte
		/// each.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 8)]
		[NativeCppClass]
		internal struct HdmvCopyControlParameter
		{
		}

		/// <summary>
		/// With no Size given, its size follows from its byte fields in sequence: 4 + 5 = 9 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		[NativeCppClass]
		internal unsafe struct CaptionParameter
		{
			/// <summary>
			/// A fixed buffer lies inside the struct, so the four language bytes travel with it
			/// when its address is passed.
			/// </summary>
			public fixed byte Language[4];
			public byte CcType;
			public byte Line21Field;
			public byte CaptionServiceNumber;
			public byte EasyReader;
			public byte WideAspectRatio;
		}
	}
}

namespace ts_comp.codinginfo
{
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct CAbstractStreamCodingInfo
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct CMpeg2VideoStreamCodingInfo
	{
	}

	/// <summary>
	/// NewCodingInfo allocates exactly the Size declared on each coding info type, so these sizes
	/// must equal those of the native classes they match.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 48)]
	[NativeCppClass]
	internal struct CMpeg4VideoStreamCodingInfo
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct CVc1VideoStreamCodingInfo
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct CHdmvLpcmAudioStreamCodingInfo
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 28)]
	[NativeCppClass]
	internal struct CAc3AudioStreamCodingInfo
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct CDtsAudioStreamCodingInfo
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct CPresentationGraphicsStreamCodingInfo
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct CInteractiveGraphicsStreamCodingInfo
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct CTextSubtitleStreamCodingInfo
	{
	}
}

namespace ts_comp.applicationtype
{
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CMovieApplication
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CTimeBasedSlideShow
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CBrowsableSlideShowForMainPath
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CBrowsableSlideShowForSubPath
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CInteractiveGraphicsMenuForSubPath
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct CTextSubtitleForSubPath
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct COneOrMoreEsForSubPath
	{
	}
}
