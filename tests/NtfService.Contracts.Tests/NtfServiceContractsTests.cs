/*
 * xUnit tests for the callback handler base. The first, with no server, checks that
 * CheckAliveExpired stays silent while IsAlive keeps being called and fires once calls stop. The
 * second hosts the service on port 8734, sends a secure non-ASCII user message and a group
 * message, then checks delivery and storage.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Dorlevel.Framework.NtfService.Contracts.DTO;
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
			// Five calls 500 ms apart span about 2.5 s against a 1 s timeout, so the test expects
			// each IsAlive call to restart the countdown; after the loop, silence must raise the
			// event within 10 s.
			for (int i = 0; i < 5; i++)
			{
				Thread.Sleep(500);
				handler.IsAlive();
			}
			Assert.False(expired.IsSet);
			Assert.True(expired.Wait(10000));
		}

		[Fact]
		public void SecureUserMessageArrivesOverWcfAndIsStored()
		{
			string address = "net.tcp://localhost:8734/NNtfService";
			NtfService.Open(address);
			Handler handler = new Handler();
			INNtfService service = DuplexChannelFactory<INNtfService>.CreateChannel(handler, new NetTcpBinding(SecurityMode.None), new EndpointAddress(address));
			// Subscribing as "7" lets the user message addressed to "7" reach this handler.
			service.Subscribe("7", out _);
			service.SendToUser("Grüße, мир", "tests", 1, "7", true);
			service.SendToGroup("group text", "tests", 1, "staff");
			Assert.True(handler.Received.Wait(10000));
			// Received is set on the first callback, and the message compared here is the secure
			// user text, so non-ASCII characters must survive the round trip unchanged.
			Assert.Equal("Grüße, мир", handler.Message.Message);
			// User 7 with group "staff" is expected to match both stored messages, compared in
			// send order.
			List<NtfMessagesDTO> stored = service.GetMessages(7, new List<string> { "staff" });
			Assert.Equal(new[] { "Grüße, мир", "group text" }, stored.Select(m => m.MessageContent.Message));
		}
	}
}
