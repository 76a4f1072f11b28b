// Stand-in for the notification server (INNtfService), which this repository does not hold.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Dorlevel.Framework.NtfService.Contracts;
using Dorlevel.Framework.NtfService.Contracts.DTO;

namespace Dorlevel.Framework.NtfService
{
	public class NtfService : INNtfService
	{
		public static int ClientValidationTimeoutSecs = 10;
		private static readonly ConcurrentDictionary<string, INNtfServiceCallback> fSubscribers = new ConcurrentDictionary<string, INNtfServiceCallback>();
		private static readonly List<NtfMessagesDTO> fMessages = new List<NtfMessagesDTO>();
		private static int fLastId = 0;
		private static Timer fAliveTimer;

		public static ServiceHost Open(string address)
		{
			ServiceHost host = new ServiceHost(typeof(NtfService));
			host.AddServiceEndpoint(typeof(INNtfService), new NetTcpBinding(SecurityMode.None), address);
			host.Open();
			int period = ClientValidationTimeoutSecs * 1000;
			fAliveTimer = new Timer(state => Deliver(null, callback => callback.IsAlive()), null, period, period);
			return host;
		}

		private static void Deliver(string clientID, Action<INNtfServiceCallback> call)
		{
			foreach (string id in fSubscribers.Keys.Where(id => clientID == null || id == clientID))
			{
				try
				{
					call(fSubscribers[id]);
				}
				catch (Exception)
				{
					fSubscribers.TryRemove(id, out _);
				}
			}
		}

		private static void Send(string messageBody, string senderApp, int senderSSOID, bool secure, NtfMessageType type, string receiverID, DateTime? expireDatetime)
		{
			NtfMessage message = new NtfMessage { Encrypted = secure, SenderTag = senderApp, SSOUserID = senderSSOID, MsgType = type, ReceiverID = receiverID, Message = messageBody };
			lock (fMessages)
			{
				fMessages.Add(new NtfMessagesDTO { Id = ++fLastId, OperationDT = DateTime.Now, ExpireDT = expireDatetime, MessageContent = message, MessageType = type, ReceiverID = receiverID });
			}
			if (type != NtfMessageType.ToGroup)
			{
				Deliver(receiverID, callback => callback.SetMessage(message));
			}
		}

		public void BroadCast(string messageBody, string senderApp, int senderSSOID, bool secure = false, DateTime? expireDatetime = null)
		{
			Send(messageBody, senderApp, senderSSOID, secure, NtfMessageType.BroadCast, null, expireDatetime);
		}

		public void SendToGroup(string messageBody, string senderApp, int senderSSOID, string groupName, bool secure = false, DateTime? expireDatetime = null)
		{
			Send(messageBody, senderApp, senderSSOID, secure, NtfMessageType.ToGroup, groupName, expireDatetime);
		}

		public void SendToUser(string messageBody, string senderApp, int senderSSOID, string clientID, bool secure = false)
		{
			Send(messageBody, senderApp, senderSSOID, secure, NtfMessageType.ToUser, clientID, null);
		}

		public string Subscribe(string subscriberInfo, out int clientValidationTimeoutSecs)
		{
			fSubscribers[subscriberInfo] = OperationContext.Current.GetCallbackChannel<INNtfServiceCallback>();
			clientValidationTimeoutSecs = ClientValidationTimeoutSecs;
			return subscriberInfo;
		}

		public List<NtfMessagesDTO> GetMessages(int ssoUserID, List<string> userGroups, DateTime? afterDT = null)
		{
			lock (fMessages)
			{
				return fMessages.Where(m => (m.ExpireDT == null || m.ExpireDT > DateTime.Now) && (afterDT == null || m.OperationDT > afterDT)
					&& (m.MessageType == NtfMessageType.BroadCast || (m.MessageType == NtfMessageType.ToGroup ? userGroups.Contains(m.ReceiverID) : m.ReceiverID == ssoUserID.ToString()))).ToList();
			}
		}

		public bool RemoveMessages(List<int> idList, out string error)
		{
			lock (fMessages)
			{
				error = string.Join(", ", idList.Where(id => fMessages.RemoveAll(m => m.Id == id) == 0));
			}
			return error.Length == 0;
		}

		public string Ping()
		{
			return DateTime.Now.ToString();
		}
	}
}
