using Network;
using Xunit;

namespace Game.Tests
{
    // The rules the client's network layer applies to every reply.
    public class NetworkRulesTests
    {
        [Fact]
        public void ResultCodesMapToStatusCodesAndUnknownOnesToUnknownError()
        {
            Assert.Equal(StatusCode.Success, StatusCodeUtil.Change(0));
            Assert.Equal(StatusCode.SESSION_ERROR, StatusCodeUtil.Change(3));
            Assert.Equal(StatusCode.UNKNOWN_ERROR, StatusCodeUtil.Change(987654));
        }
    }
}
