/*
 * Carries one stored notification record across the service boundary: its id, operation and expiry
 * times, message content, type and receiver. The data contract serializes the private fields
 * directly, and the setters are internal, so only this assembly can fill a record in.
 */
using System;
using System.Runtime.Serialization;

namespace Dorlevel.Framework.NtfService.Contracts.DTO
{
	[DataContract]
	public class NtfMessagesDTO
	{
		[DataMember] private int fId = 0;
		/// <summary>
		/// The nullable fields start as null, so a record built without them carries no time or
		/// type rather than a default value.
		/// </summary>
		[DataMember] private DateTime? fOperationDT = null;
		[DataMember] private DateTime? fExpireDT = null;
		/// <summary>
		/// The content's own Encrypted flag decides how its text is read back.
		/// </summary>
		[DataMember] private NtfMessage fMessageContent = null;
		[DataMember] private NtfMessageType? fMessageType = null;
		[DataMember] private String fReceiverID = null;

		public int Id
		{
			get { return fId; }
			internal set { fId = value; }
		}

		public DateTime? OperationDT
		{
			get { return this.fOperationDT; }
			internal set { fOperationDT = value; }
		}

		public DateTime? ExpireDT
		{
			get { return this.fExpireDT; }
			internal set { fExpireDT = value; }
		}

		public NtfMessage MessageContent
		{
			get { return this.fMessageContent; }
			internal set { fMessageContent = value; }

		}

		public NtfMessageType? MessageType
		{
			get { return this.fMessageType; }
			internal set { fMessageType = value; }
		}
		public String ReceiverID
		{
			get { return this.fReceiverID; }
			internal set { fReceiverID = value; }
		}
	}
}
