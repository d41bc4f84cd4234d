// Stand-in for the native TS core, the multiplexing engine that the wrapper drives. Its state sits
// behind a GCHandle in the native objects. It keeps the ES and the settings, checks them against
// the application type, and writes a plain M2TS: 192-byte source packets holding a PAT, a PMT and
// the VES data as PES. It has no T-STD buffer model and no rate control.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

internal static unsafe class TsCore
{
	static readonly IntPtr versionNumber = Marshal.StringToHGlobalAnsi("TS core stand-in 1.0");

	public static sbyte* GetVersionNumber()
	{
		return (sbyte*)versionNumber;
	}
}

internal unsafe partial class Module
{
	/// <summary>
	/// Bit of the mux flags that puts a PCR on the first ES of each STC sequence.
	/// </summary>
	public const UInt32 MuxFlagPcr = 1;

	class Es
	{
		public ts_comp.codinginfo.CAbstractStreamCodingInfo* Info;
		public UInt16 Pid;
		public string Ves;
		public UInt64 StartPts;
		public UInt32 BufferSize;
	}

	class Sequence
	{
		public Int32 M2tsIndex;
		public List<Es> Streams;
	}

	class Muxer
	{
		public Int32 ApplicationType;
		public Int32 AngleMode;
		public Int32 ConnectionMode;
		public UInt32 Flags;
		public UInt32 RecRate;
		public byte CopyPermission;
		public byte[] CopyControl;
		public byte[] Caption;
		public byte[] SystemUse;
		public string Attached;
		public string Connected;
		public List<Sequence> Sequences = new List<Sequence>();
	}

	class M2ts
	{
		public string Path;
		public ts_comp.CNotice* Notice;
		public UInt32 LogFlag;
	}

	[ThreadStatic]
	static Int32 nativeError;

	[ThreadStatic]
	static IntPtr nativeText;

	/// <summary>
	/// Application type classes, by application type - 1.
	/// </summary>
	static readonly Type[] applicationTypes =
	{
		typeof(ts_comp.applicationtype.CMovieApplication),
		typeof(ts_comp.applicationtype.CTimeBasedSlideShow),
		typeof(ts_comp.applicationtype.CBrowsableSlideShowForMainPath),
		typeof(ts_comp.applicationtype.CBrowsableSlideShowForSubPath),
		typeof(ts_comp.applicationtype.CInteractiveGraphicsMenuForSubPath),
		typeof(ts_comp.applicationtype.CTextSubtitleForSubPath),
		typeof(ts_comp.applicationtype.COneOrMoreEsForSubPath),
	};

	/// <summary>
	/// ES kinds by BD PID block: the names of their Min and Max functions, first and last PID.
	/// </summary>
	static readonly string[] kindNames = { "VideoStreams", "AudioStreams", "PresentationGraphicsStreams", "InteractiveGraphicsStreams", "TextSubtitleStreams", "SecondaryAudioStreams", "SecondaryVideoStreams" };
	static readonly UInt16[] kindFirstPid = { 0x1011, 0x1100, 0x1200, 0x1400, 0x1800, 0x1A00, 0x1B00 };
	static readonly UInt16[] kindLastPid = { 0x1011, 0x111F, 0x121F, 0x141F, 0x1800, 0x1A1F, 0x1B1F };

	static bool Fail(Int32 error, string text)
	{
		nativeError = error;
		Marshal.FreeHGlobal(nativeText);
		nativeText = Marshal.StringToHGlobalAnsi(text);
		return false;
	}

	public static Int32 GetNativeError()
	{
		return nativeError;
	}

	unsafe public static partial sbyte* GetNativeText()
	{
		return (sbyte*)nativeText;
	}

	unsafe public static partial ts_comp.CNotice* ConstructNotice(
		ts_comp.CNotice* self)
	{
		return self;
	}

	unsafe public static partial void DestroyNotice(
		ts_comp.CNotice* self)
	{
	}

	unsafe public static partial ts_comp.CStcSequence* ConstructStcSequence(
		ts_comp.CStcSequence* self)
	{
		return (ts_comp.CStcSequence*)Keep(self, new List<Es>());
	}

	/// <summary>
	/// Adds an ES to the sequence, which owns the coding info from this call on.
	/// </summary>
	public static bool AddEs(ts_comp.CStcSequence* self, ts_comp.codinginfo.CAbstractStreamCodingInfo* info, UInt16 pid, sbyte* ves, sbyte* mui, UInt64 startPts, UInt32 bufferSize)
	{
		List<Es> streams = State<List<Es>>(self);
		string vesName = new string(ves);
		string muiName = new string(mui);
		foreach (Es es in streams)
		{
			if (es.Pid == pid)
			{
				delete(info);
				return Fail(4, "PID 0x" + pid.ToString("X4") + " is already in the STC sequence");
			}
		}
		if (!File.Exists(vesName) || !File.Exists(muiName))
		{
			delete(info);
			return Fail(13, "File not found: " + (File.Exists(vesName) ? muiName : vesName));
		}
		streams.Add(new Es { Info = info, Pid = pid, Ves = vesName, StartPts = startPts, BufferSize = bufferSize });
		return true;
	}

	unsafe public static partial ts_comp.CTsMuxer* InitializeTsMuxer(
		ts_comp.CTsMuxer* self,
		UInt32 maxM2tsCount,
		Int32 applicationType)
	{
		return (ts_comp.CTsMuxer*)Keep(self, new Muxer { ApplicationType = applicationType });
	}

	public static void DestroyTsMuxer(ts_comp.CTsMuxer* self)
	{
		foreach (Sequence sequence in State<Muxer>(self).Sequences)
		{
			foreach (Es es in sequence.Streams)
			{
				delete(es.Info);
			}
		}
		Release(self);
	}

	/// <summary>
	/// Calls the Min or Max function of that name for the muxer's application type.
	/// </summary>
	static UInt32 Limit(Muxer muxer, string name)
	{
		Type self = applicationTypes[muxer.ApplicationType - 1].MakePointerType();
		return (UInt32)typeof(Module).GetMethod(name, new[] { self }).Invoke(null, new object[] { null });
	}

	static int Kind(UInt16 pid)
	{
		for (int kind = 0; kind < kindNames.Length; kind++)
		{
			if (pid >= kindFirstPid[kind] && pid <= kindLastPid[kind])
			{
				return kind;
			}
		}
		return -1;
	}

	static bool IsVideo(UInt16 pid)
	{
		return Kind(pid) == 0 || Kind(pid) == 6;
	}

	/// <summary>
	/// Hands the sequence to the muxer for output m2tsIndex once its ES fit the application type.
	/// </summary>
	public static bool AddStcSequence(ts_comp.CTsMuxer* self, ts_comp.CStcSequence* sequence, Int32 m2tsIndex)
	{
		Muxer muxer = State<Muxer>(self);
		List<Es> streams = State<List<Es>>(sequence);
		for (int kind = 0; kind < kindNames.Length; kind++)
		{
			int count = streams.FindAll(es => Kind(es.Pid) == kind).Count;
			if (count > Limit(muxer, "Max" + kindNames[kind]))
			{
				return Fail(4, "Too many " + kindNames[kind] + " for the application type");
			}
			if (count < Limit(muxer, "Min" + kindNames[kind]))
			{
				return Fail(3, "Too few " + kindNames[kind] + " for the application type");
			}
		}
		muxer.Sequences.Add(new Sequence { M2tsIndex = m2tsIndex, Streams = streams });
		Release(sequence);
		delete(sequence);
		return true;
	}

	public static void SetAngleMode(ts_comp.CTsMuxer* self, Int32 angleMode)
	{
		State<Muxer>(self).AngleMode = angleMode;
	}

	public static void SetConnectionMode(ts_comp.CTsMuxer* self, Int32 connectionMode)
	{
		State<Muxer>(self).ConnectionMode = connectionMode;
	}

	public static UInt32 GetMuxFlags(ts_comp.CTsMuxer* self)
	{
		return State<Muxer>(self).Flags;
	}

	public static void SetMuxFlags(ts_comp.CTsMuxer* self, UInt32 flags)
	{
		State<Muxer>(self).Flags = flags;
	}

	public static void SetCopyPermissionIndicator(ts_comp.CTsMuxer* self, byte permission)
	{
		State<Muxer>(self).CopyPermission = permission;
	}

	public static void SetCopyControlParameter(ts_comp.CTsMuxer* self, ts_comp.CM2TS.HdmvCopyControlParameter* parameter)
	{
		byte[] copyControl = State<Muxer>(self).CopyControl = new byte[sizeof(ts_comp.CM2TS.HdmvCopyControlParameter)];
		fixed (byte* kept = copyControl)
		{
			AssignCopyControlParameter((ts_comp.CM2TS.HdmvCopyControlParameter*)kept, parameter);
		}
	}

	public static void SetCaptionParameter(ts_comp.CTsMuxer* self, ts_comp.CM2TS.CaptionParameter* parameter)
	{
		State<Muxer>(self).Caption = Copy((byte*)parameter, (UInt32)sizeof(ts_comp.CM2TS.CaptionParameter));
	}

	public static void SetSystemUseDescriptor(ts_comp.CTsMuxer* self, byte* data, UInt32 length)
	{
		State<Muxer>(self).SystemUse = Copy(data, length);
	}

	static byte[] Copy(byte* data, UInt32 length)
	{
		byte[] copy = new byte[length];
		Marshal.Copy((IntPtr)data, copy, 0, (int)length);
		return copy;
	}

	public static bool AttachM2ts(ts_comp.CTsMuxer* self, sbyte* name, UInt32 recRate)
	{
		Muxer muxer = State<Muxer>(self);
		if (recRate > Limit(muxer, "MaxTSRate"))
		{
			return Fail(14, "The rate " + recRate + " is above the application type's " + Limit(muxer, "MaxTSRate"));
		}
		muxer.Attached = new string(name);
		muxer.RecRate = recRate;
		return true;
	}

	public static bool ConnectM2ts(ts_comp.CTsMuxer* self, sbyte* name)
	{
		string connected = new string(name);
		if (!File.Exists(connected))
		{
			return Fail(13, "File not found: " + connected);
		}
		State<Muxer>(self).Connected = connected;
		return true;
	}

	unsafe public static partial ts_comp.CM2TS* ConstructM2TS(
		ts_comp.CM2TS* self,
		sbyte* outputPath,
		ts_comp.CNotice* notice,
		UInt32 logFlag)
	{
		return (ts_comp.CM2TS*)Keep(self, new M2ts { Path = new string(outputPath), Notice = notice, LogFlag = logFlag });
	}

	unsafe public static partial void DestroyM2TS(
		ts_comp.CM2TS* self)
	{
		Release(self);
	}

	/// <summary>
	/// Writes output m2tsIndex: for each of its STC sequences a PAT, a PMT and the VES data as PES,
	/// one PES of each ES in turn, reporting progress to the notice after each PES.
	/// </summary>
	public static bool Mux(ts_comp.CTsMuxer* self, ts_comp.CM2TS* m2ts, Int32 m2tsIndex, Int32 mediaType, UInt32 outputBufferSize, UInt32 intermediateBufferSize)
	{
		Muxer muxer = State<Muxer>(self);
		M2ts output = State<M2ts>(m2ts);
		List<Sequence> sequences = muxer.Sequences.FindAll(sequence => sequence.M2tsIndex == m2tsIndex);
		if (sequences.Count == 0)
		{
			return Fail(8, "There is no STC sequence for output " + m2tsIndex);
		}
		UInt32 rate = muxer.RecRate != 0 ? muxer.RecRate : Limit(muxer, "MaxTSRate");
		List<string> log = new List<string>
		{
			"application type: " + muxer.ApplicationType,
			"media type: " + mediaType,
			"angle mode: " + muxer.AngleMode,
			"connection mode: " + muxer.ConnectionMode,
			"mux flags: 0x" + muxer.Flags.ToString("X"),
			"rate: " + rate,
			"attached: " + muxer.Attached,
			"connected: " + muxer.Connected,
			"output buffer size: " + outputBufferSize,
			"intermediate buffer size: " + intermediateBufferSize,
		};
		try
		{
			UInt64 start = 0;
			if (muxer.Connected != null && muxer.ConnectionMode == 6)
			{
				start = LastArrivalTime(muxer.Connected) + 188UL * 27000000 / rate;
			}
			Int64 total = 0;
			Int64 written = 0;
			foreach (Sequence sequence in sequences)
			{
				foreach (Es es in sequence.Streams)
				{
					total += new FileInfo(es.Ves).Length;
				}
			}
			using (FileStream file = new FileStream(output.Path, FileMode.Create, FileAccess.Write))
			{
				Writer writer = new Writer { File = file, Start = start, Rate = rate, CopyPermission = muxer.CopyPermission };
				foreach (Sequence sequence in sequences)
				{
					UInt16 pcrPid = (muxer.Flags & MuxFlagPcr) != 0 ? sequence.Streams[0].Pid : (UInt16)0x1FFF;
					writer.Write(0x0000, Section(0x00, new List<byte> { 0x00, 0x01, 0xC1, 0x00, 0x00, 0x00, 0x01, 0xE1, 0x00 }), false);
					writer.Write(0x0100, Pmt(muxer, sequence, pcrPid), false);
					List<FileStream> files = new List<FileStream>();
					try
					{
						foreach (Es es in sequence.Streams)
						{
							files.Add(File.OpenRead(es.Ves));
						}
						int[] pesCount = new int[files.Count];
						for (bool more = true; more; )
						{
							more = false;
							for (int i = 0; i < files.Count; i++)
							{
								Es es = sequence.Streams[i];
								byte[] chunk = new byte[es.BufferSize != 0 ? es.BufferSize : 6144];
								int length = files[i].Read(chunk, 0, chunk.Length);
								if (length == 0)
								{
									continue;
								}
								more = true;
								writer.Write(es.Pid, Pes(es, chunk, length, pesCount[i]++ == 0), es.Pid == pcrPid);
								written += length;
								SetProgressStatus((TS_Wapper.CProgress*)output.Notice, (UInt32)written, (UInt32)Math.Max(total, 1), (Int32)MuxBase.MuxStatus.MUX_STATUS_RUNNING);
							}
						}
						for (int i = 0; i < files.Count; i++)
						{
							Es es = sequence.Streams[i];
							log.Add("ES PID 0x" + es.Pid.ToString("X4") + " stream type 0x" + GetStreamType(es.Info).ToString("X2") + " bytes " + files[i].Length + " PES " + pesCount[i]);
						}
					}
					finally
					{
						files.ForEach(opened => opened.Dispose());
					}
				}
			}
			if ((output.LogFlag & (UInt32)TS_Wapper.TSWRAP_LOG.TSWRAP_LOG_GENERAL) != 0)
			{
				File.WriteAllLines(output.Path + ".log", log);
			}
		}
		catch (IOException e)
		{
			return Fail(6, e.Message);
		}
		return true;
	}

	/// <summary>
	/// The 30-bit arrival time in the header of a file's last source packet.
	/// </summary>
	static UInt64 LastArrivalTime(string name)
	{
		using (FileStream file = File.OpenRead(name))
		{
			byte[] header = new byte[4];
			file.Seek(-192, SeekOrigin.End);
			file.Read(header, 0, 4);
			return (UInt64)(header[0] << 24 | header[1] << 16 | header[2] << 8 | header[3]) & 0x3FFFFFFF;
		}
	}

	static byte[] Pmt(Muxer muxer, Sequence sequence, UInt16 pcrPid)
	{
		List<byte> programInfo = new List<byte>();
		Descriptor(programInfo, 0x88, muxer.CopyControl);
		Descriptor(programInfo, 0x89, muxer.SystemUse);
		List<byte> body = new List<byte> { 0x00, 0x01, 0xC1, 0x00, 0x00, (byte)(0xE0 | pcrPid >> 8), (byte)pcrPid };
		DescriptorLoop(body, programInfo);
		foreach (Es es in sequence.Streams)
		{
			List<byte> esInfo = new List<byte>();
			if (IsVideo(es.Pid))
			{
				Descriptor(esInfo, 0x86, muxer.Caption);
			}
			body.AddRange(new[] { GetStreamType(es.Info), (byte)(0xE0 | es.Pid >> 8), (byte)es.Pid });
			DescriptorLoop(body, esInfo);
		}
		return Section(0x02, body);
	}

	static void Descriptor(List<byte> to, byte tag, byte[] data)
	{
		if (data != null)
		{
			to.Add(tag);
			to.Add((byte)data.Length);
			to.AddRange(data);
		}
	}

	static void DescriptorLoop(List<byte> to, List<byte> descriptors)
	{
		to.Add((byte)(0xF0 | descriptors.Count >> 8));
		to.Add((byte)descriptors.Count);
		to.AddRange(descriptors);
	}

	/// <summary>
	/// A PSI section after its pointer field: table id, section length, the body that starts at the
	/// table id extension, and the CRC-32/MPEG-2.
	/// </summary>
	static byte[] Section(byte tableId, List<byte> body)
	{
		body.InsertRange(0, new byte[] { 0x00, tableId, 0x00, 0x00 });
		body[2] = (byte)(0xB0 | body.Count >> 8);
		body[3] = (byte)body.Count;
		UInt32 crc = 0xFFFFFFFF;
		for (int i = 1; i < body.Count; i++)
		{
			crc ^= (UInt32)body[i] << 24;
			for (int bit = 0; bit < 8; bit++)
			{
				crc = (crc & 0x80000000) != 0 ? crc << 1 ^ 0x04C11DB7 : crc << 1;
			}
		}
		body.AddRange(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
		return body.ToArray();
	}

	/// <summary>
	/// A PES of length bytes of chunk; the first of an ES carries the PTS, StartPts in 90 kHz.
	/// </summary>
	static byte[] Pes(Es es, byte[] chunk, int length, bool first)
	{
		int headerData = first ? 5 : 0;
		int pesLength = 3 + headerData + length;
		byte[] pes = new byte[6 + pesLength];
		pes[2] = 0x01;
		pes[3] = (byte)(IsVideo(es.Pid) ? 0xE0 : 0xBD);
		pes[4] = (byte)(pesLength > 0xFFFF ? 0 : pesLength >> 8);
		pes[5] = (byte)(pesLength > 0xFFFF ? 0 : pesLength);
		pes[6] = 0x80;
		if (first)
		{
			UInt64 pts = es.StartPts / 300;
			pes[7] = 0x80;
			pes[8] = 5;
			pes[9] = (byte)(0x21 | pts >> 29 & 0x0E);
			pes[10] = (byte)(pts >> 22);
			pes[11] = (byte)(pts >> 14 | 1);
			pes[12] = (byte)(pts >> 7);
			pes[13] = (byte)(pts << 1 | 1);
		}
		Buffer.BlockCopy(chunk, 0, pes, 9 + headerData, length);
		return pes;
	}

	/// <summary>
	/// Cuts data into 192-byte source packets: the copy permission indicator and the 30-bit arrival
	/// time, then a TS packet with adaptation-field stuffing and, where asked, a PCR.
	/// </summary>
	class Writer
	{
		public Stream File;
		public UInt64 Start;
		public UInt32 Rate;
		public byte CopyPermission;
		UInt64 count;
		readonly Dictionary<UInt16, int> continuity = new Dictionary<UInt16, int>();

		public void Write(UInt16 pid, byte[] data, bool pcr)
		{
			int position = 0;
			do
			{
				UInt64 arrival = Start + count++ * 188 * 27000000 / Rate;
				bool first = position == 0;
				int payload = Math.Min(data.Length - position, first && pcr ? 176 : 184);
				int adaptation = 184 - payload;
				byte[] packet = new byte[192];
				UInt32 header = (UInt32)CopyPermission << 30 | (UInt32)arrival & 0x3FFFFFFF;
				packet[0] = (byte)(header >> 24);
				packet[1] = (byte)(header >> 16);
				packet[2] = (byte)(header >> 8);
				packet[3] = (byte)header;
				packet[4] = 0x47;
				packet[5] = (byte)((first ? 0x40 : 0) | pid >> 8 & 0x1F);
				packet[6] = (byte)pid;
				continuity.TryGetValue(pid, out int counter);
				continuity[pid] = (counter + 1) & 0x0F;
				packet[7] = (byte)((adaptation > 0 ? 0x30 : 0x10) | counter);
				if (adaptation > 0)
				{
					packet[8] = (byte)(adaptation - 1);
				}
				if (adaptation > 1)
				{
					for (int i = 10; i < 8 + adaptation; i++)
					{
						packet[i] = 0xFF;
					}
				}
				if (first && pcr)
				{
					UInt64 pcrBase = arrival / 300;
					UInt64 pcrExtension = arrival % 300;
					packet[9] = 0x10;
					packet[10] = (byte)(pcrBase >> 25);
					packet[11] = (byte)(pcrBase >> 17);
					packet[12] = (byte)(pcrBase >> 9);
					packet[13] = (byte)(pcrBase >> 1);
					packet[14] = (byte)(pcrBase << 7 | 0x7E | pcrExtension >> 8);
					packet[15] = (byte)pcrExtension;
				}
				Buffer.BlockCopy(data, position, packet, 8 + adaptation, payload);
				position += payload;
				File.Write(packet, 0, packet.Length);
			}
			while (position < data.Length);
		}
	}
}
