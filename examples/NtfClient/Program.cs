/*
 * Runs a console demo of the notification service. It hosts the service in-process at a local
 * net.tcp address and connects a duplex channel whose callbacks go to ConsoleCallbackHandler. It
 * then subscribes, broadcasts each command-line argument and waits for them to be printed. Finally
 * it lists the messages the service reports as stored.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using Dorlevel.Framework.NtfService.Contracts;
using Dorlevel.Framework.NtfService.Contracts.DTO;
using Dorlevel.Framework.NtfService.Contracts.Types;

namespace Dorlevel.Framework.NtfClient
{
	public class ConsoleCallbackHandler : NtfCallbackHandlerBase
	{
		public int Received = 0;

		protected override void DoSetMessage(NtfMessage message)
		{
			Console.WriteLine("Received {0} from {1}: {2}", message.MsgType, message.SenderTag, message.Message);
			// Main polls this count to know when every broadcast has come back.
			this.Received++;
		}
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			string address = "net.tcp://localhost:8733/NNtfService";
			NtfService.NtfService.Open(address);
			ConsoleCallbackHandler handler = new ConsoleCallbackHandler();
			INNtfService service = DuplexChannelFactory<INNtfService>.CreateChannel(handler, new NetTcpBinding(SecurityMode.None), new EndpointAddress(address));
			// The subscriber id "42" matches the sender and user id 42 used below; the out value
			// gives the handler its alive timeout before Enable.
			service.Subscribe("42", out int clientValidationTimeoutSecs);
			handler.ClientValidationTimeoutSecs = clientValidationTimeoutSecs;
			handler.Enable();
			foreach (string text in args)
			{
				service.BroadCast(text, "NtfClient", 42, true);
			}
			// SpinUntil gives false after 10000 ms; the result is ignored, so the listing runs
			// even if some echoes never arrived.
			SpinWait.SpinUntil(() => handler.Received == args.Length, 10000);
			foreach (NtfMessagesDTO stored in service.GetMessages(42, new List<string>()))
			{
				Console.WriteLine("Stored {0} at {1}: {2}", stored.Id, stored.OperationDT, stored.MessageContent.Message);
			}
		}
	}
}
