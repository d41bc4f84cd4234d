/*
 * Muxes small jobs end to end and decodes the M2TS bytes to check the transport layout the wrapper
 * writes. Each 192-byte source packet is a 4-byte header followed by a 188-byte transport packet
 * that starts with sync byte 0x47. The header's top two bits hold the copy permission indicator
 * and the rest hold an arrival time. Job helpers split the file into per-PID payloads, pull out
 * the PMT and its stream entries, and strip PES headers, so tests can compare them against what
 * was configured.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MuxBase;
using TS_Wapper;
using Xunit;

namespace TSWrapper.Tests
{
	public class OutputTests
	{
		[Fact]
		public void AvcAndAc3AreMuxedIntoSourcePackets()
		{
			using (Job job = new Job())
			{
				AddEsPramMpeg4Video avc = Job.Avc();
				avc.StartPts = 27000000;
				// The third Add argument is the ES size in bytes; sizes such as 7000 come back as
				// exactly that many PES data bytes.
				job.Add(avc, 0x1011, 100000);
				AddEsPramAC3Audio ac3 = job.Add(Job.Ac3(), 0x1100, 20000);

				byte[] m2ts = job.Mux();

				Assert.Equal(0, m2ts.Length % 192);
				Assert.All(Enumerable.Range(0, m2ts.Length / 192), n => Assert.Equal(0x47, m2ts[n * 192 + 4]));
				Dictionary<int, List<byte>> payloads = Job.Payloads(m2ts);
				// Read as program_number 1 and PMT PID 0x100 with its three reserved bits set,
				// hence 0xE1 0x00.
				Assert.Equal(new byte[] { 0x00, 0x01, 0xE1, 0x00 }, payloads[0].GetRange(9, 4));
				List<byte> pmt = Job.Pmt(m2ts);
				// A CRC run over a section including its own stored CRC yields zero when that CRC
				// is correct.
				Assert.Equal(0u, Job.Crc(pmt));
				// PCR_PID is the low 13 bits of PMT bytes 8 and 9; without the PCR option it stays
				// 0x1FFF.
				Assert.Equal(0x1FFF, (pmt[8] & 0x1F) << 8 | pmt[9]);
				Dictionary<int, System.Tuple<byte, List<byte>>> streams = Job.PmtStreams(pmt);
				Assert.Equal(new[] { 0x1011, 0x1100 }, streams.Keys);
				Assert.Equal(0x1B, streams[0x1011].Item1);
				Assert.Equal(0x81, streams[0x1100].Item1);
				Assert.Equal(File.ReadAllBytes(avc.VesFileName), Job.PesData(payloads[0x1011]));
				Assert.Equal(File.ReadAllBytes(ac3.VesFileName), Job.PesData(payloads[0x1100]));
				List<byte> video = payloads[0x1011];
				Assert.Equal(0xE0, video[3]);
				// Rebuilds the 33-bit PTS from bytes 9 to 13, skipping marker bits: StartPts
				// 27000000 at 27 MHz is one second, which is 27000000 / 300 = 90000 at 90 kHz.
				Assert.Equal(90000, (video[9] >> 1 & 7) << 30 | video[10] << 22 | video[11] >> 1 << 15 | video[12] << 7 | video[13] >> 1);
				Assert.Equal(0xBD, payloads[0x1100][3]);
			}
		}

		[Fact]
		public void EachStcSequenceGoesToItsOwnOutput()
		{
			using (Job job = new Job())
			{
				job.Add(Job.Avc(), 0x1011);
				job.Add(Job.Ac3(), 0x1100);
				// Each Declare ends one sequence, so the first file gets 0x1011 and 0x1100 and the
				// second gets 0x1011 and 0x1101.
				string first = job.Declare("first.m2ts");
				job.Add(Job.Avc(), 0x1011, 7000);
				job.Add(Job.Ac3(), 0x1101);
				string second = job.Declare("second.m2ts");

				Assert.Equal(MuxStatus.MUX_STATUS_COMPLETE, job.Run());

				Assert.Equal(new[] { 0x1011, 0x1100 }, Job.PmtStreams(Job.Pmt(File.ReadAllBytes(first))).Keys);
				Assert.Equal(new[] { 0x1011, 0x1101 }, Job.PmtStreams(Job.Pmt(File.ReadAllBytes(second))).Keys);
				Assert.Equal(7000, Job.PesData(Job.Payloads(File.ReadAllBytes(second))[0x1011]).Length);
			}
		}

		[Fact]
		public void HeadersCarryTheCopyPermissionAndArrivalTimesAtTheAttachedRate()
		{
			using (Job job = new Job())
			{
				job.Wrapper.SetCopyPermissionIndicator(2);
				job.Add(Job.Avc(), 0x1011);

				byte[] m2ts = job.Mux(4000000);

				for (int n = 0; n < m2ts.Length / 192; n++)
				{
					Assert.Equal(2, m2ts[n * 192] >> 6);
					// Packet n arrives n*188*27000000/4000000 later, so 1269 for n=1 and 2538 for
					// n=2; 188L keeps this in long because 188*27000000 exceeds int.MaxValue.
					Assert.Equal((uint)(n * 188L * 27000000 / 4000000), Job.ArrivalTime(m2ts, n));
				}
			}
		}

		[Fact]
		public void DescriptorsAndThePcrOptionReachThePmt()
		{
			using (Job job = new Job())
			{
				job.Wrapper.SetHdmvCopyControlDescriptor(new HdmvCopyControlDescriptor { Byte0 = 1, Byte3 = 4, Byte7 = 8 });
				job.Wrapper.SetBDSystemUseDescriptor(new BDSystemUseDescriptor { Data = new byte[] { 9, 10 } });
				SetCaptionParam caption = new SetCaptionParam { Language = new byte[] { (byte)'e', (byte)'n', (byte)'g', 0 }, CcType = 3, WideAspectRatio = 1 };
				job.Wrapper.SetCaptionServiceDescriptor(ref caption);
				job.Wrapper.SetMuxOption(new MuxOptionFlags { Pcr = FLAG_PARAM.FLAG_SET });
				job.Add(Job.Avc(), 0x1011);
				job.Add(Job.Ac3(), 0x1100);

				byte[] m2ts = job.Mux();

				List<byte> pmt = Job.Pmt(m2ts);
				Assert.Equal(0x1011, (pmt[8] & 0x1F) << 8 | pmt[9]);
				// Program info length 0x0E is 14 bytes: tag 0x88, length 8, holding Byte0, Byte3
				// and Byte7 in place; then tag 0x89, length 2, holding data 9, 10.
				Assert.Equal(new byte[] { 0xF0, 0x0E, 0x88, 8, 1, 0, 0, 4, 0, 0, 0, 8, 0x89, 2, 9, 10 }, pmt.GetRange(10, 16));
				Dictionary<int, System.Tuple<byte, List<byte>>> streams = Job.PmtStreams(pmt);
				// Only the video entry carries the caption descriptor: tag 0x86, length 9, four
				// language bytes, CcType 3, three zero bytes, then WideAspectRatio 1.
				Assert.Equal(new byte[] { 0x86, 9, (byte)'e', (byte)'n', (byte)'g', 0, 3, 0, 0, 0, 1 }, streams[0x1011].Item2);
				Assert.Empty(streams[0x1100].Item2);
				// Takes the first source packet on PID 0x1011; byte 9 holds the adaptation field
				// flags, and 0x10 is the PCR flag.
				int n = Enumerable.Range(0, m2ts.Length / 192).First(i => (m2ts[i * 192 + 5] & 0x1F) == 0x10 && m2ts[i * 192 + 6] == 0x11);
				int packet = n * 192;
				Assert.Equal(0x10, m2ts[packet + 9]);
				long pcrBase = (long)m2ts[packet + 10] << 25 | (long)m2ts[packet + 11] << 17 | (long)m2ts[packet + 12] << 9 | (long)m2ts[packet + 13] << 1 | (long)m2ts[packet + 14] >> 7;
				// The PCR value, base times 300 plus the 9-bit extension, must equal the packet's
				// own arrival time.
				Assert.Equal(Job.ArrivalTime(m2ts, n), pcrBase * 300 + ((m2ts[packet + 14] & 1) << 8 | m2ts[packet + 15]));
			}
		}

		[Fact]
		public void SeamlessConnectionContinuesTheConnectedFilesArrivalTimes()
		{
			using (Job earlier = new Job())
			using (Job job = new Job())
			{
				earlier.Add(Job.Avc(), 0x1011);
				byte[] connected = earlier.Mux();
				job.Wrapper.ConnectM2ts(earlier.PathOf("out.m2ts"));
				job.Wrapper.SetConnectionMode(MuxConnectionMode.MUX_CONNECTION_SEAMLESS);
				job.Add(Job.Avc(), 0x1011);

				byte[] m2ts = job.Mux();

				// In seamless mode the new file's arrival times carry on at 846 past the connected
				// file's last packet instead of restarting.
				Assert.Equal(Job.ArrivalTime(connected, connected.Length / 192 - 1) + 846, Job.ArrivalTime(m2ts, 0));
			}
		}

		[Fact]
		public void GeneralLogIsWrittenBesideTheOutput()
		{
			using (Job job = new Job())
			{
				job.Add(Job.Avc(), 0x1011);
				string output = job.Declare("out.m2ts", (ulong)TSWRAP_LOG.TSWRAP_LOG_GENERAL);
				job.Attach();

				Assert.Equal(MuxStatus.MUX_STATUS_COMPLETE, job.Run());

				// The log sits at the output path plus ".log"; a default AVC ES is logged as 5000
				// bytes in one PES.
				string[] log = File.ReadAllLines(output + ".log");
				Assert.Contains("rate: 6000000", log);
				Assert.Contains("ES PID 0x1011 stream type 0x1B bytes 5000 PES 1", log);
			}
		}
	}
}
