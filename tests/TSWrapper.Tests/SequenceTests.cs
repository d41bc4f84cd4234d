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
			CTSWrapper wrapper = new CTSWrapper((code, message) => heard = code, null);

			MuxApplicationException ex = Assert.Throws<MuxApplicationException>(() => wrapper.Create());

			Assert.Equal(MuxStatusCode.MUX_ERROR_TS_SEQUENCE, ex.StatusCode);
			Assert.Equal(MuxStatusCode.MUX_ERROR_TS_SEQUENCE, heard);
		}

		[Fact]
		public void PauseResumeAndTerminationWithNoRunSucceed()
		{
			CTSWrapper wrapper = new CTSWrapper(null, null);

			Assert.True(wrapper.Pause());
			Assert.True(wrapper.Resume());
			Assert.True(wrapper.Termination(100));
		}
	}
}
