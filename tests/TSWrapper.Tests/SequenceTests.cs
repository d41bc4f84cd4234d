/*
 * Exercises call order and run control. Create comes only after setup, GetProgress and M2TS only
 * once a run exists, and Clean between jobs. Pause, Resume and Termination act on a run while it
 * writes its output. Long runs start through StartLongRun and are watched through the output file
 * size, which must stop growing while paused or after termination.
 */
using System.IO;
using System.Threading;
using MuxBase;
using MuxCommon;
using TS_Wapper;
using Xunit;

namespace TSWrapper.Tests
{
	public class SequenceTests
	{
		[Fact]
		public void CreateOnNewWrapperIsRefused()
		{
			MuxStatusCode? heard = null;
			// The delegate keeps the last code it receives, so the test can see the refusal
			// reported as well as thrown.
			CTSWrapper wrapper = new CTSWrapper((code, message) => heard = code, null);

			MuxApplicationException ex = Assert.Throws<MuxApplicationException>(() => wrapper.Create());

			Assert.Equal(MuxStatusCode.MUX_ERROR_TS_SEQUENCE, ex.StatusCode);
			Assert.Equal(MuxStatusCode.MUX_ERROR_TS_SEQUENCE, heard);
		}

		[Fact]
		public void PauseResumeAndTerminationWithNoRunSucceed()
		{
			CTSWrapper wrapper = new CTSWrapper(null, null);

			// With no run in progress each call still returns true.
			Assert.True(wrapper.Pause());
			Assert.True(wrapper.Resume());
			Assert.True(wrapper.Termination(100));
		}

		[Fact]
		public void CallsOutOfOrderAreRefusedAndCleanStartsANewJob()
		{
			using (Job job = new Job())
			{
				uint dividend = 0, divisor = 0;
				MuxStatus status = MuxStatus.MUX_STATUS_IDLE;
				M2TSPram m2ts = new M2TSPram { TSPathName = job.PathOf("out.m2ts") };
				// Before Create there is no run, so progress and M2TS queries are sequence errors.
				Assert.Equal(MuxStatusCode.MUX_ERROR_TS_SEQUENCE, Assert.Throws<MuxApplicationException>(() => job.Wrapper.GetProgress(ref dividend, ref divisor, ref status)).StatusCode);
				Assert.Equal(MuxStatusCode.MUX_ERROR_TS_SEQUENCE, Assert.Throws<MuxApplicationException>(() => job.Wrapper.M2TS(ref m2ts)).StatusCode);
				job.Add(Job.Avc(), 0x1011);
				job.Mux();
				Assert.Equal(MuxStatusCode.MUX_ERROR_TS_SEQUENCE, Assert.Throws<MuxApplicationException>(() => job.Wrapper.Create()).StatusCode);

				// After Clean, SetApplicationType and Add are accepted again; the 300-byte result
				// proves the second run used the new ES.
				job.Wrapper.Clean();
				job.Wrapper.SetApplicationType(MuxAppType.MUX_APP_TYPE_MOVIE);
				job.Add(Job.Avc(), 0x1011, 300);

				Assert.Equal(300, Job.PesData(Job.Payloads(job.Mux())[0x1011]).Length);
			}
		}

		/// <summary>
		/// Starts a run of two ES of 16 MB and waits until it has written something.
		/// </summary>
		static string StartLongRun(Job job)
		{
			// 16 << 20 is 16777216 bytes per ES, enough that the run is still writing when the
			// caller pauses or terminates it.
			job.Add(Job.Avc(), 0x1011, 16 << 20);
			job.Add(Job.Ac3(), 0x1100, 16 << 20);
			string output = job.Declare("out.m2ts");
			job.Attach();
			job.Wrapper.Create();
			uint dividend = 0, divisor = 0;
			MuxStatus status = MuxStatus.MUX_STATUS_IDLE;
			// Loops until GetProgress reports a nonzero dividend, meaning output has started.
			while (dividend == 0)
			{
				job.Wrapper.GetProgress(ref dividend, ref divisor, ref status);
			}
			return output;
		}

		[Fact]
		public void PauseHoldsTheRunUntilResume()
		{
			using (Job job = new Job())
			{
				string output = StartLongRun(job);

				Assert.True(job.Wrapper.Pause());
				// The first sleep lets writes already under way finish before sampling; the second
				// gives the file time to grow if the pause failed.
				Thread.Sleep(100);
				long paused = new FileInfo(output).Length;
				Thread.Sleep(300);

				Assert.Equal(paused, new FileInfo(output).Length);
				Assert.True(job.Wrapper.Resume());
				Assert.Equal(MuxStatus.MUX_STATUS_COMPLETE, job.Wait());
				Assert.True(paused < new FileInfo(output).Length);
			}
		}

		[Fact]
		public void TerminationStopsARunningJob()
		{
			using (Job job = new Job())
			{
				string output = StartLongRun(job);

				// Clean is refused while the run is active, so Termination has to come first.
				Assert.Equal(MuxStatusCode.MUX_ERROR_TS_SEQUENCE, Assert.Throws<MuxApplicationException>(() => job.Wrapper.Clean()).StatusCode);
				Assert.True(job.Wrapper.Termination(0));
				long stopped = new FileInfo(output).Length;
				Thread.Sleep(300);

				Assert.Equal(stopped, new FileInfo(output).Length);
				// 32 << 20 is the two 16 MB inputs combined; an output below that shows the run
				// stopped early.
				Assert.True(stopped < 32 << 20);
				uint dividend = 0, divisor = 0;
				MuxStatus status = MuxStatus.MUX_STATUS_IDLE;
				Assert.Throws<MuxApplicationException>(() => job.Wrapper.GetProgress(ref dividend, ref divisor, ref status));
			}
		}

		[Fact]
		public void FailureDuringTheRunReachesTheErrorDelegate()
		{
			using (Job job = new Job())
			{
				AddEsPramMpeg4Video avc = job.Add(Job.Avc(), 0x1011);
				job.Declare("out.m2ts");
				job.Attach();
				// The VES file is removed after Add and Attach accepted it, so the failure appears
				// only during Run.
				File.Delete(avc.VesFileName);

				Assert.Equal(MuxStatus.MUX_STATUS_ERROR, job.Run());
				Assert.Equal(MuxStatusCode.MUX_ERROR_TS_COMMON, Assert.Single(job.Heard));
			}
		}
	}
}
