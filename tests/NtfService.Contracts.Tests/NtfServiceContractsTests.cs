using System.Threading;
using Dorlevel.Framework.NtfService.Contracts;
using Dorlevel.Framework.NtfService.Contracts.Types;
using Xunit;

namespace Dorlevel.Framework.NtfService.Contracts.Tests
{
    public class NtfServiceContractsTests
    {
        private class Handler : NtfCallbackHandlerBase
        {
            public NtfMessage Message;
            public ManualResetEventSlim Received = new ManualResetEventSlim();

            protected override void DoSetMessage(NtfMessage message)
            {
                this.Message = message;
                this.Received.Set();
            }
        }

        [Fact]
        public void SilenceRaisesCheckAliveExpiredAndIsAlivePutsItOff()
        {
            Handler handler = new Handler { ClientValidationTimeoutSecs = 1 };
            ManualResetEventSlim expired = new ManualResetEventSlim();
            handler.CheckAliveExpired += () => expired.Set();
            handler.Enable();
            for (int i = 0; i < 5; i++)
            {
                Thread.Sleep(500);
                handler.IsAlive();
            }
            Assert.False(expired.IsSet);
            Assert.True(expired.Wait(10000));
        }
    }
}
