/*
 * Holds one notification and its routing data. When Encrypted is true, Message is stored as Base64
 * of the text's bytes and is decoded again on read.
 */
using System;
using System.Runtime.Serialization;
using Dorlevel.Framework.Utils.Extensions;

namespace Dorlevel.Framework.NtfService.Contracts
{
    [DataContract, Serializable]
    public class NtfMessage
    {
        [DataMember] private string fMessage = string.Empty;
        [DataMember] public bool Encrypted = false;
        [DataMember] public String SenderTag = string.Empty;
        [DataMember] public int SSOUserID = 0;
        [DataMember] public NtfMessageType MsgType = NtfMessageType.BroadCast;
        [DataMember] public String ReceiverID = string.Empty;
        public String Message
        {
            // The getter checks the flag at read time. If the flag is flipped after assignment,
            // plain text gets Base64-decoded, or Base64 comes back undecoded.
            get => Encrypted ? Convert.FromBase64String(fMessage).FromByteArrayToString() : fMessage;
            // Set Encrypted before Message, because the setter checks the flag only at the moment
            // of assignment.
            set => fMessage = Encrypted ? Convert.ToBase64String(value.ToByteArray()) : value;
        }
    }
}
