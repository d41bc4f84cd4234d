/*
 * Runs one mux from the command line. It checks for five arguments and sets up the wrapper with
 * delegates that print errors and warnings. It then adds one video ES on PID 0x1011 and one AC-3
 * ES on PID 0x1100, declares and attaches the output, starts Create and polls progress every 100
 * ms. It exits with 0 on completion, 1 on a mux error and 2 on bad usage.
 */
using System;
using System.Threading;
using MuxBase;
using TS_Wapper;

namespace MuxExample
{
	/// <summary>
	/// Muxes an AVC video ES and an AC-3 audio ES into one M2TS file.
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			if (args.Length != 5)
			{
				Console.Error.WriteLine("usage: MuxExample OUT.m2ts VIDEO.ves VIDEO.mui AUDIO.ves AUDIO.mui");
				return 2;
			}
			CTSWrapper wrapper = new CTSWrapper(
				(code, message) => Console.Error.WriteLine("error " + code + ": " + message),
				(code, message) => Console.Error.WriteLine("warning " + code + ": " + message));
			try
			{
				wrapper.SetApplicationType(MuxAppType.MUX_APP_TYPE_MOVIE);
				wrapper.AddEs(new AddEsPramMpeg4Video { StreamType = StreamCodingType.AUI_SCT_MPEG4_VIDEO, VesFileName = args[1], MuiFileName = args[2], Pid = 0x1011 });
				wrapper.AddEs(new AddEsPramAC3Audio { StreamType = StreamCodingType.AUI_SCT_AC3_AUDIO, VesFileName = args[3], MuiFileName = args[4], Pid = 0x1100 });
				// Must come after the AddEs calls and before M2TS, which refuses to declare an
				// output until a sequence has been handed over.
				wrapper.AddStcSequence();
				M2TSPram m2ts = new M2TSPram { TSPathName = args[0] };
				wrapper.M2TS(ref m2ts);
				AttachM2TSParam attach = new AttachM2TSParam { TSFileName = args[0], ulRecRate = 6000000 };
				wrapper.AttachM2ts(ref attach);
				wrapper.Create();
				uint dividend = 0, divisor = 0;
				MuxStatus status = MuxStatus.MUX_STATUS_IDLE;
				while (status != MuxStatus.MUX_STATUS_COMPLETE && status != MuxStatus.MUX_STATUS_ERROR)
				{
					Thread.Sleep(100);
					wrapper.GetProgress(ref dividend, ref divisor, ref status);
					Console.WriteLine(status + " " + dividend + "/" + divisor);
				}
				return status == MuxStatus.MUX_STATUS_COMPLETE ? 0 : 1;
			}
			catch (MuxApplicationException)
			{
				// The error delegate has printed the error.
				return 1;
			}
		}
	}
}
