// Protobuf messages of the game protocol: mail box requests, replies and notifies.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    /// <summary>
    /// CancelCollectRequest, CollectMailRequest, ReadMailRequest and MailListRequest each hold only
    /// a string id at tag 1, and the two collect replies are likewise identical. The bytes alone
    /// therefore never show which of these messages was sent.
    /// </summary>
    [ProtoContract]
    public class CancelCollectRequest
    {
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class CancelCollectResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public string mid;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class CollectMailRequest
    {
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class CollectMailResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public string mid;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class DeleteMailRequest
    {
        /// <summary>
        /// mids is a repeated string field that decodes empty rather than null. DeleteMailResponse
        /// returns its own mids list at tag 2.
        /// </summary>
        [ProtoMember(1)] public List<string> mids = new List<string>();
    }

    [ProtoContract]
    public class DeleteMailResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<string> mids = new List<string>();
        [ProtoMember(3)] public bool success;
    }

    /// <summary>
    /// Mail holds its attachment as a nested RewardInfo, null when absent, and its time as a 64-bit
    /// long rather than an int. mailArgs takes tag 8 ahead of mailType at tag 9 because ordinal
    /// order puts 'A' (65) before 'T' (84). Likewise, id at tag 6 precedes isPartyMail at tag 7
    /// since 'd' sorts before 's'.
    /// </summary>
    [ProtoContract]
    public class Mail
    {
        [ProtoMember(1)] public RewardInfo attachment;
        [ProtoMember(2)] public bool collected;
        [ProtoMember(3)] public string content;
        [ProtoMember(4)] public string from;
        [ProtoMember(5)] public string icon;
        [ProtoMember(6)] public string id;
        [ProtoMember(7)] public bool isPartyMail;
        [ProtoMember(8)] public List<string> mailArgs = new List<string>();
        [ProtoMember(9)] public int mailType;
        [ProtoMember(10)] public string partyName;
        [ProtoMember(11)] public bool readed;
        [ProtoMember(12)] public long time;
        [ProtoMember(13)] public string title;
    }

    [ProtoContract]
    public class MailListRequest
    {
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class MailListResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<Mail> mails = new List<Mail>();
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class MassMailRequest
    {
        [ProtoMember(1)] public string content;
        [ProtoMember(2)] public string id;
        [ProtoMember(3)] public string title;
    }

    [ProtoContract]
    public class MassMailResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    /// <summary>
    /// NewMailNotify wraps a single Mail at tag 2, which is null when absent.
    /// </summary>
    [ProtoContract]
    public class NewMailNotify
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public Mail mail;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class ReadMailRequest
    {
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class ReadMailResponse
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool readed;
        [ProtoMember(4)] public bool success;
    }

    /// <summary>
    /// SendMailRequest names the receiver by the string recvName, while MassMailRequest has an id
    /// in its place. Both replies contain only info and success.
    /// </summary>
    [ProtoContract]
    public class SendMailRequest
    {
        [ProtoMember(1)] public string content;
        [ProtoMember(2)] public string recvName;
        [ProtoMember(3)] public string title;
    }

    [ProtoContract]
    public class SendMailResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    /// <summary>
    /// allTake at tag 1 and id at tag 2 are sent together. TakeAttachmentResponse returns a string
    /// list named mails and a success flag, with no info field.
    /// </summary>
    [ProtoContract]
    public class TakeAttachmentRequest
    {
        [ProtoMember(1)] public bool allTake;
        [ProtoMember(2)] public string id;
    }

    [ProtoContract]
    public class TakeAttachmentResponse
    {
        [ProtoMember(1)] public List<string> mails = new List<string>();
        [ProtoMember(2)] public bool success;
    }
}
