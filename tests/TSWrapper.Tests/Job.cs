using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MuxBase;
using MuxCommon;
using TS_Wapper;

namespace TSWrapper.Tests
{
	/// <summary>
	/// A CTSWrapper used as a caller uses it, with its ES files in a folder of its own.
	/// </summary>
	internal sealed class Job : IDisposable
	{
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "tswrapper-" + Guid.NewGuid().ToString("N"));
		public readonly List<MuxStatusCode> Heard = new List<MuxStatusCode>();
		public readonly CTSWrapper Wrapper;
		int files;

		public Job(MuxAppType applicationType = MuxAppType.MUX_APP_TYPE_MOVIE)
		{
			Directory.CreateDirectory(Dir);
			Wrapper = new CTSWrapper((code, message) => Heard.Add(code), null);
			Wrapper.SetApplicationType(applicationType);
		}

		public string PathOf(string name)
		{
			return Path.Combine(Dir, name);
		}

		/// <summary>
		/// Writes a VES of random bytes and an empty MUI, and adds them as the ES of param.
		/// </summary>
		public T Add<T>(T param, uint pid, int size = 5000) where T : AddEsPram
		{
			byte[] data = new byte[size];
			new Random((int)pid).NextBytes(data);
			param.Pid = pid;
			param.VesFileName = PathOf(++files + ".ves");
			param.MuiFileName = PathOf(files + ".mui");
			File.WriteAllBytes(param.VesFileName, data);
			File.WriteAllBytes(param.MuiFileName, new byte[0]);
			Wrapper.AddEs(param);
			return param;
		}

		/// <summary>
		/// AddStcSequence and M2TS for the output name.
		/// </summary>
		public string Declare(string name, ulong logFlag = 0)
		{
			Wrapper.AddStcSequence();
			M2TSPram m2ts = new M2TSPram { TSPathName = PathOf(name), LogFlag = logFlag };
			Wrapper.M2TS(ref m2ts);
			return m2ts.TSPathName;
		}

		public void Attach(uint rate = 6000000)
		{
			AttachM2TSParam attach = new AttachM2TSParam { TSFileName = PathOf("out.m2ts"), ulRecRate = rate };
			Wrapper.AttachM2ts(ref attach);
		}

		/// <summary>
		/// Create, then waits for the run to end.
		/// </summary>
		public MuxStatus Run()
		{
			Wrapper.Create();
			return Wait();
		}

		/// <summary>
		/// Polls the progress until the run ends; returns the final status.
		/// </summary>
		public MuxStatus Wait()
		{
			uint dividend = 0, divisor = 0;
			MuxStatus status = MuxStatus.MUX_STATUS_IDLE;
			for (int i = 0; i < 3000 && status != MuxStatus.MUX_STATUS_COMPLETE && status != MuxStatus.MUX_STATUS_ERROR; i++)
			{
				Thread.Sleep(10);
				Wrapper.GetProgress(ref dividend, ref divisor, ref status);
			}
			return status;
		}

		/// <summary>
		/// One output with the ES added so far, at the rate given.
		/// </summary>
		public byte[] Mux(uint rate = 6000000)
		{
			string output = Declare("out.m2ts");
			Attach(rate);
			if (Run() != MuxStatus.MUX_STATUS_COMPLETE)
			{
				throw new InvalidOperationException("The run did not complete: " + string.Join(", ", Heard));
			}
			return File.ReadAllBytes(output);
		}

		public void Dispose()
		{
			Wrapper.Termination(-1);
			Directory.Delete(Dir, true);
		}

		public static AddEsPramMpeg4Video Avc()
		{
			return new AddEsPramMpeg4Video { StreamType = StreamCodingType.AUI_SCT_MPEG4_VIDEO };
		}

		public static AddEsPramAC3Audio Ac3(AddEsPramAC3Audio.Ac3StreamType type = AddEsPramAC3Audio.Ac3StreamType.DD_PRI)
		{
			return new AddEsPramAC3Audio { StreamType = StreamCodingType.AUI_SCT_AC3_AUDIO, Ac3Type = type };
		}

		/// <summary>
		/// The TS payloads of each PID, joined in packet order.
		/// </summary>
		public static Dictionary<int, List<byte>> Payloads(byte[] m2ts)
		{
			Dictionary<int, List<byte>> payloads = new Dictionary<int, List<byte>>();
			for (int offset = 0; offset < m2ts.Length; offset += 192)
			{
				int pid = (m2ts[offset + 5] & 0x1F) << 8 | m2ts[offset + 6];
				int start = offset + 8 + ((m2ts[offset + 7] & 0x20) != 0 ? m2ts[offset + 8] + 1 : 0);
				if (!payloads.ContainsKey(pid))
				{
					payloads[pid] = new List<byte>();
				}
				payloads[pid].AddRange(new ArraySegment<byte>(m2ts, start, offset + 192 - start));
			}
			return payloads;
		}

		/// <summary>
		/// The data of the PES in a PID's payload, joined.
		/// </summary>
		public static byte[] PesData(List<byte> pes)
		{
			List<byte> data = new List<byte>();
			for (int offset = 0; offset < pes.Count; offset += 6 + (pes[offset + 4] << 8 | pes[offset + 5]))
			{
				int start = offset + 9 + pes[offset + 8];
				data.AddRange(pes.GetRange(start, offset + 6 + (pes[offset + 4] << 8 | pes[offset + 5]) - start));
			}
			return data.ToArray();
		}

		/// <summary>
		/// CRC-32/MPEG-2 of a section with its CRC: 0 when the CRC is right.
		/// </summary>
		public static uint Crc(List<byte> section)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte value in section)
			{
				crc ^= (uint)value << 24;
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (crc & 0x80000000) != 0 ? crc << 1 ^ 0x04C11DB7 : crc << 1;
				}
			}
			return crc;
		}

		/// <summary>
		/// The arrival time in the header of source packet n.
		/// </summary>
		public static uint ArrivalTime(byte[] m2ts, int n)
		{
			return (uint)(m2ts[n * 192] << 24 | m2ts[n * 192 + 1] << 16 | m2ts[n * 192 + 2] << 8 | m2ts[n * 192 + 3]) & 0x3FFFFFFF;
		}

		/// <summary>
		/// The first PMT section (PID 0x0100), from its table id on.
		/// </summary>
		public static List<byte> Pmt(byte[] m2ts)
		{
			List<byte> psi = Payloads(m2ts)[0x0100];
			return psi.GetRange(1, 3 + ((psi[2] & 0x0F) << 8 | psi[3]));
		}

		/// <summary>
		/// The stream type and ES descriptors of each PID listed in a PMT section.
		/// </summary>
		public static Dictionary<int, Tuple<byte, List<byte>>> PmtStreams(List<byte> pmt)
		{
			Dictionary<int, Tuple<byte, List<byte>>> streams = new Dictionary<int, Tuple<byte, List<byte>>>();
			int offset = 12 + ((pmt[10] & 0x0F) << 8 | pmt[11]);
			while (offset < pmt.Count - 4)
			{
				int length = (pmt[offset + 3] & 0x0F) << 8 | pmt[offset + 4];
				streams[(pmt[offset + 1] & 0x1F) << 8 | pmt[offset + 2]] = Tuple.Create(pmt[offset], pmt.GetRange(offset + 5, length));
				offset += 5 + length;
			}
			return streams;
		}
	}
}
