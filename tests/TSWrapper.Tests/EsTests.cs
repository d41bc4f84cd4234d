/*
 * Checks how CTSWrapper, driven through the Job helper, accepts or refuses elementary streams and
 * calls by application type, PID and call order. Each case builds a Job and adds streams with Add.
 * It then either muxes and reads back the PMT and PES payloads, or expects a
 * MuxApplicationException whose StatusCode names the refusal. Job.Heard holds the status codes the
 * job recorded, so some tests check that a refusal is both thrown and reported once. Tests that
 * bypass Job use a bare CTSWrapper with null delegates to see how it behaves before
 * SetApplicationType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MuxBase;
using MuxCommon;
using TS_Wapper;
using Xunit;

namespace TSWrapper.Tests
{
	public class EsTests
	{
		/// <summary>
		/// Movie hosts the video rows; SubPath hosts the audio and graphics rows, and the PID
		/// refusal theory uses it for every row.
		/// </summary>
		const MuxAppType Movie = MuxAppType.MUX_APP_TYPE_MOVIE;
		const MuxAppType SubPath = MuxAppType.MUX_APP_TYPE_ONE_OR_MORE_ES_SUB_PATH;

		/// <summary>
		/// Sets both StreamType and DtsType, because the DTS variants share one StreamCodingType
		/// and only DtsType picks the expected PID block and PMT stream type.
		/// </summary>
		static AddEsPramDTSAudio Dts(AddEsPramDTSAudio.DtsStreamType type)
		{
			return new AddEsPramDTSAudio { StreamType = StreamCodingType.AUI_SCT_DTS_AUDIO, DtsType = type };
		}

		static AddEsPram Plain(StreamCodingType type)
		{
			return new AddEsPram { StreamType = type };
		}

		/// <summary>
		/// Each row is application type, ES parameters, PID and the stream_type expected in the
		/// PMT. Primary audio variants climb 0x1100, 0x1101, 0x1102, while secondary audio sits in
		/// the 0x1A00 block with one stream type per codec: DDP_2ND_LO at 0x1A00 and DDP_2ND_HI at
		/// 0x1A01 both give 0xA1, and the DTS pair at 0x1A00 and 0x1A1F both give 0xA2.
		/// </summary>
		public static IEnumerable<object[]> CodingTypes()
		{
			AddEsPramMpeg4Video avc = Job.Avc();
			// Fills the optional AVCVideo and AVCTiming blocks on top of Job.Avc(), so muxing is
			// also checked with them set.
			avc.AVCVideo = new AddEsPramMpeg4Video.tagAVCVideo { Profile_idc = 100 };
			avc.AVCTiming = new AddEsPramMpeg4Video.tagAVCTiming { Num_units_in_tick = 1001 };
			yield return new object[] { Movie, new AddEsPramMpeg2Video { StreamType = StreamCodingType.AUI_SCT_MPEG2_VIDEO }, 0x1011, 0x02 };
			yield return new object[] { Movie, avc, 0x1011, 0x1B };
			yield return new object[] { Movie, new AddEsPramVC1Video { StreamType = StreamCodingType.AUI_SCT_VC1_VIDEO }, 0x1011, 0xEA };
			yield return new object[] { SubPath, new AddEsPramLpcmAudio { StreamType = StreamCodingType.AUI_SCT_LPCM_AUDIO }, 0x1100, 0x80 };
			yield return new object[] { SubPath, Job.Ac3(AddEsPramAC3Audio.Ac3StreamType.DD_PRI), 0x1100, 0x81 };
			yield return new object[] { SubPath, Job.Ac3(AddEsPramAC3Audio.Ac3StreamType.DDP_PRI), 0x1101, 0x84 };
			yield return new object[] { SubPath, Job.Ac3(AddEsPramAC3Audio.Ac3StreamType.DLL_PRI), 0x1102, 0x83 };
			yield return new object[] { SubPath, Job.Ac3(AddEsPramAC3Audio.Ac3StreamType.DDP_2ND_LO), 0x1A00, 0xA1 };
			yield return new object[] { SubPath, Job.Ac3(AddEsPramAC3Audio.Ac3StreamType.DDP_2ND_HI), 0x1A01, 0xA1 };
			yield return new object[] { SubPath, Dts(AddEsPramDTSAudio.DtsStreamType.DTS_PRI), 0x1100, 0x82 };
			yield return new object[] { SubPath, Dts(AddEsPramDTSAudio.DtsStreamType.DTS_HD_LOSSY_PRI), 0x1101, 0x85 };
			yield return new object[] { SubPath, Dts(AddEsPramDTSAudio.DtsStreamType.DTS_HD_XLL_PRI), 0x1102, 0x86 };
			yield return new object[] { SubPath, Dts(AddEsPramDTSAudio.DtsStreamType.DTS_HD_2ND_LO), 0x1A00, 0xA2 };
			yield return new object[] { SubPath, Dts(AddEsPramDTSAudio.DtsStreamType.DTS_HD_2ND_HI), 0x1A1F, 0xA2 };
			yield return new object[] { SubPath, Plain(StreamCodingType.AUI_SCT_PG), 0x1200, 0x90 };
			yield return new object[] { SubPath, Plain(StreamCodingType.AUI_SCT_IG), 0x1400, 0x91 };
			yield return new object[] { MuxAppType.MUX_APP_TYPE_TEXT_SUBTITLE_SUB_PATH, Plain(StreamCodingType.AUI_SCT_TEXT_SUBTITLE), 0x1800, 0x92 };
		}

		[Theory]
		[MemberData(nameof(CodingTypes))]
		public void EachCodingTypeIsMuxedWithItsStreamType(MuxAppType applicationType, AddEsPram param, int pid, int streamType)
		{
			using (Job job = new Job(applicationType))
			{
				job.Add(param, (uint)pid);

				byte[] m2ts = job.Mux();

				// Item1 of the PmtStreams entry is the stream_type byte; the second assert checks
				// the ES bytes survive PES wrapping unchanged.
				Assert.Equal(streamType, Job.PmtStreams(Job.Pmt(m2ts))[pid].Item1);
				Assert.Equal(File.ReadAllBytes(param.VesFileName), Job.PesData(Job.Payloads(m2ts)[pid]));
			}
		}

		/// <summary>
		/// Each row puts a type just outside the PIDs CodingTypes accepts for it: MPEG-2 at 0x1012
		/// and VC-1 at 0x1010 beside 0x1011, primary DLL at the secondary 0x1A00, secondary DDP at
		/// the primary 0x1100, and PG and IG swapped onto each other's blocks.
		/// </summary>
		public static IEnumerable<object[]> PidsOutOfRange()
		{
			yield return new object[] { new AddEsPramMpeg2Video { StreamType = StreamCodingType.AUI_SCT_MPEG2_VIDEO }, 0x1012 };
			yield return new object[] { Job.Avc(), 0x1B20 };
			yield return new object[] { new AddEsPramVC1Video { StreamType = StreamCodingType.AUI_SCT_VC1_VIDEO }, 0x1010 };
			yield return new object[] { new AddEsPramLpcmAudio { StreamType = StreamCodingType.AUI_SCT_LPCM_AUDIO }, 0x1120 };
			yield return new object[] { Job.Ac3(AddEsPramAC3Audio.Ac3StreamType.DLL_PRI), 0x1A00 };
			yield return new object[] { Job.Ac3(AddEsPramAC3Audio.Ac3StreamType.DDP_2ND_HI), 0x1100 };
			yield return new object[] { Dts(AddEsPramDTSAudio.DtsStreamType.DTS_PRI), 0x1A00 };
			yield return new object[] { Dts(AddEsPramDTSAudio.DtsStreamType.DTS_HD_2ND_LO), 0x111F };
			yield return new object[] { Plain(StreamCodingType.AUI_SCT_PG), 0x1400 };
			yield return new object[] { Plain(StreamCodingType.AUI_SCT_IG), 0x1200 };
			yield return new object[] { Plain(StreamCodingType.AUI_SCT_TEXT_SUBTITLE), 0x1801 };
			// 0x11011 is wider than the 13-bit PID field, whose largest value is 0x1FFF, so no
			// type can accept it.
			yield return new object[] { Job.Avc(), 0x11011 };
		}

		[Theory]
		[MemberData(nameof(PidsOutOfRange))]
		public void PidOutsideTheTypesBlockIsRefused(AddEsPram param, int pid)
		{
			using (Job job = new Job(SubPath))
			{
				MuxApplicationException ex = Assert.Throws<MuxApplicationException>(() => job.Add(param, (uint)pid));

				Assert.Equal(MuxStatusCode.MUX_ERROR_INVALID_INFORMATION, ex.StatusCode);
				// Assert.Single proves the refusal was reported exactly once.
				Assert.Equal(MuxStatusCode.MUX_ERROR_INVALID_INFORMATION, Assert.Single(job.Heard));
			}
		}

		[Fact]
		public void MovieWithVideoAndTwoAc3Succeeds()
		{
			using (Job job = new Job())
			{
				job.Add(Job.Avc(), 0x1011);
				job.Add(Job.Ac3(), 0x1100);
				job.Add(Job.Ac3(), 0x1101);

				// One video and two AC-3 streams on consecutive primary PIDs form a valid movie
				// sequence; an empty Heard shows nothing was reported either.
				Assert.True(job.Wrapper.AddStcSequence());
				Assert.Empty(job.Heard);
			}
		}

		[Fact]
		public void EsCountsAreCheckedAgainstTheApplicationType()
		{
			// The browsable slide show main path type refuses first with no ES (MUX_ERROR_NO_ES)
			// and then with an AVC plus AC-3 set (MUX_ERROR_ES_INSERT_FAIL).
			using (Job job = new Job(MuxAppType.MUX_APP_TYPE_BROWSABLE_SLIDE_SHOW_MAIN_PATH))
			{
				Assert.Equal(MuxStatusCode.MUX_ERROR_NO_ES, Assert.Throws<MuxApplicationException>(() => job.Wrapper.AddStcSequence()).StatusCode);
				job.Add(Job.Avc(), 0x1011);
				job.Add(Job.Ac3(), 0x1100);
				Assert.Equal(MuxStatusCode.MUX_ERROR_ES_INSERT_FAIL, Assert.Throws<MuxApplicationException>(() => job.Wrapper.AddStcSequence()).StatusCode);
			}
			using (Job job = new Job())
			{
				// A movie holding only AC-3 is still refused with MUX_ERROR_NO_ES, so audio alone
				// does not satisfy the movie type.
				job.Add(Job.Ac3(), 0x1100);
				Assert.Equal(MuxStatusCode.MUX_ERROR_NO_ES, Assert.Throws<MuxApplicationException>(() => job.Wrapper.AddStcSequence()).StatusCode);
			}
		}

		[Fact]
		public void SecondEsOnTheSamePidIsRefused()
		{
			using (Job job = new Job())
			{
				job.Add(Job.Ac3(), 0x1100);

				// A duplicate on the same PID is refused at Add itself, before any AddStcSequence.
				MuxApplicationException ex = Assert.Throws<MuxApplicationException>(() => job.Add(Job.Ac3(), 0x1100));

				Assert.Equal(MuxStatusCode.MUX_ERROR_ES_INSERT_FAIL, ex.StatusCode);
			}
		}

		[Fact]
		public void CallsThatNeedTheMuxerAreRefusedBeforeSetApplicationType()
		{
			// With null delegates and no SetApplicationType, every call below must throw
			// MUX_ERROR_NOT_INITIALIZED whatever its arguments.
			CTSWrapper wrapper = new CTSWrapper(null, null);
			AttachM2TSParam attach = new AttachM2TSParam { TSFileName = "out.m2ts", ulRecRate = 1 };
			Action[] calls =
			{
				() => wrapper.AddStcSequence(),
				() => wrapper.AttachM2ts(ref attach),
				() => wrapper.SetAngleMode(TSWRAP_AngleMode.TSWRAP_AM_NON_ANGLE),
				() => wrapper.SetMuxOption(new MuxOptionFlags { Pcr = FLAG_PARAM.FLAG_SET }),
			};

			foreach (Action call in calls)
			{
				Assert.Equal(MuxStatusCode.MUX_ERROR_NOT_INITIALIZED, Assert.Throws<MuxApplicationException>(call).StatusCode);
			}
		}

		[Fact]
		public void SecondSetApplicationTypeIsRefusedUntilClean()
		{
			using (Job job = new Job())
			{
				// Job's constructor has already set an application type, so a second call is a
				// sequence error until Clean resets the wrapper.
				Assert.Equal(MuxStatusCode.MUX_ERROR_TS_SEQUENCE, Assert.Throws<MuxApplicationException>(() => job.Wrapper.SetApplicationType(SubPath)).StatusCode);
				job.Wrapper.Clean();
				Assert.True(job.Wrapper.SetApplicationType(SubPath));
			}
		}

		[Fact]
		public void MissingFilesAndRatesAboveTheTypesMaximumAreRefused()
		{
			using (Job job = new Job(MuxAppType.MUX_APP_TYPE_BROWSABLE_SLIDE_SHOW_SUB_PATH))
			{
				// 250001 is one above the largest rate this type accepts; the same attach succeeds
				// once the rate is lowered to 250000.
				AttachM2TSParam attach = new AttachM2TSParam { TSFileName = job.PathOf("out.m2ts"), ulRecRate = 250001 };
				AddEsPramAC3Audio ac3 = Job.Ac3();
				ac3.VesFileName = job.PathOf("missing.ves");
				ac3.MuiFileName = job.PathOf("missing.mui");
				ac3.Pid = 0x1100;
				// Covers the over-limit rate, an ES whose VES and MUI files do not exist, an
				// absent connected file and a 300-character name.
				Action[] calls =
				{
					() => job.Wrapper.AttachM2ts(ref attach),
					() => job.Wrapper.AddEs(ac3),
					() => job.Wrapper.ConnectM2ts(job.PathOf("missing.m2ts")),
					() => job.Wrapper.ConnectM2ts(new string('a', 300)),
				};

				foreach (Action call in calls)
				{
					Assert.Equal(MuxStatusCode.MUX_ERROR_INVALID_INFORMATION, Assert.Throws<MuxApplicationException>(call).StatusCode);
				}
				attach.ulRecRate = 250000;
				Assert.True(job.Wrapper.AttachM2ts(ref attach));
			}
		}

		[Fact]
		public void CoreVersionIsReported()
		{
			// Works on a wrapper with no application type, unlike the calls refused above.
			Assert.NotEmpty(new CTSWrapper(null, null).GetTSCoreVersionNumber());
		}
	}
}
