// Protobuf messages of the game protocol: friends, oil gifts and chat.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    [ProtoContract]
    public class AddFriendRequest
    {
        /// <summary>
        /// The tag numbers are the wire contract with the peer. Tags follow name order, so
        /// inserting a new field among the existing names would renumber every field after it, and
        /// old and new builds would then misread each other. A new field has to take the next
        /// unused number in its message.
        /// </summary>
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class AddFriendResponse
    {
        /// <summary>
        /// protobuf-net does not write a null string, and an absent string reads back as null. A
        /// receiver should expect info to be null whenever the sender left it unset.
        /// </summary>
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string info;
        /// <summary>
        /// false is the default value and is left out of the encoding. A response that arrives with
        /// no fields at all therefore reads as success false.
        /// </summary>
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class ChatRequest
    {
        [ProtoMember(1)] public string text;
        [ProtoMember(2)] public string to;
        [ProtoMember(3)] public int type;
        /// <summary>
        /// voice is a length-delimited bytes field. A null array writes nothing, so a text-only
        /// chat adds no bytes for it and reads back with voice null.
        /// </summary>
        [ProtoMember(4)] public byte[] voice;
    }

    [ProtoContract]
    public class ChatResponse
    {
        [ProtoMember(1)] public int camp;
        [ProtoMember(2)] public string from;
        [ProtoMember(3)] public string icon;
        [ProtoMember(4)] public string info;
        [ProtoMember(5)] public int level;
        [ProtoMember(6)] public string nickyName;
        [ProtoMember(7)] public string partyName;
        [ProtoMember(8)] public bool success;
        [ProtoMember(9)] public bool targetOnline;
        [ProtoMember(10)] public string text;
        /// <summary>
        /// time is an int64 varint, so small values take few bytes. A negative value takes ten
        /// bytes.
        /// </summary>
        [ProtoMember(11)] public long time;
        [ProtoMember(12)] public int type;
        [ProtoMember(13)] public int vip;
        [ProtoMember(14)] public byte[] voice;
    }

    [ProtoContract]
    public class DelFriendRequest
    {
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class DelFriendResponse
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class FriendAddListRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class FriendAddListResponse
    {
        [ProtoMember(1)] public string info;
        /// <summary>
        /// The list is created in its initializer, so a response with no ps entries still
        /// deserializes to an empty list instead of null. protobuf-net appends each received
        /// FriendInfo to this list in wire order.
        /// </summary>
        [ProtoMember(2)] public List<FriendInfo> ps = new List<FriendInfo>();
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class FriendAddRequestNotify
    {
        [ProtoMember(1)] public FriendInfo friend;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class FriendDelNotify
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public string pid;
        [ProtoMember(3)] public bool success;
    }

    /// <summary>
    /// FriendInfo is nested in FriendAddListResponse, FriendAddRequestNotify, FriendListResponse,
    /// NewFriendNotify and RecommendFriendListResponse. Changing one of its tags changes the
    /// encoding of all five.
    /// </summary>
    [ProtoContract]
    public class FriendInfo
    {
        [ProtoMember(1)] public bool canGetOil;
        [ProtoMember(2)] public bool canGiveOil;
        [ProtoMember(3)] public string icon;
        [ProtoMember(4)] public string id;
        [ProtoMember(5)] public int level;
        [ProtoMember(6)] public string nickyName;
        [ProtoMember(7)] public int power;
        [ProtoMember(8)] public int vip;
    }

    [ProtoContract]
    public class FriendListRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class FriendListResponse
    {
        [ProtoMember(1)] public List<FriendInfo> friends = new List<FriendInfo>();
        [ProtoMember(2)] public string info;
        /// <summary>
        /// Tags are scoped to their own message. maxOilTimes is tag 3 here but tag 4 in
        /// GetOilFromFriendResponse, so the two messages cannot be read as each other.
        /// </summary>
        [ProtoMember(3)] public int maxOilTimes;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class FriendTeamInfo
    {
        /// <summary>
        /// The team's only field is a repeated nested message. An empty team encodes to zero bytes
        /// and reads back as an empty list.
        /// </summary>
        [ProtoMember(1)] public List<UnitInfo> unitInfo = new List<UnitInfo>();
    }

    [ProtoContract]
    public class GetOilFromFriendRequest
    {
        [ProtoMember(1)] public bool all;
        [ProtoMember(2)] public string id;
    }

    [ProtoContract]
    public class GetOilFromFriendResponse
    {
        [ProtoMember(1)] public bool all;
        [ProtoMember(2)] public string id;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public int maxOilTimes;
        [ProtoMember(5)] public int oilRemain;
        [ProtoMember(6)] public int oilTimes;
        [ProtoMember(7)] public bool success;
    }

    [ProtoContract]
    public class GiveOilNotify
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public string pid;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GiveOilToFriendRequest
    {
        [ProtoMember(1)] public bool all;
        [ProtoMember(2)] public string id;
    }

    [ProtoContract]
    public class GiveOilToFriendResponse
    {
        [ProtoMember(1)] public bool all;
        [ProtoMember(2)] public string id;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class NewFriendNotify
    {
        [ProtoMember(1)] public FriendInfo friend;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class ProcessAllFriendAddRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class ProcessAllFriendAddResponse
    {
        /// <summary>
        /// Each string in fs is written as its own tag-1 field. The receiver gets them back in the
        /// order they were added.
        /// </summary>
        [ProtoMember(1)] public List<string> fs = new List<string>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class ProcessFriendAddRequest
    {
        [ProtoMember(1)] public string id;
        /// <summary>
        /// pass = false is the default and is not written. A rejection therefore arrives carrying
        /// only id, and reads back with pass false.
        /// </summary>
        [ProtoMember(2)] public bool pass;
    }

    [ProtoContract]
    public class ProcessFriendAddResponse
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool pass;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class RecommendFriendListRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class RecommendFriendListResponse
    {
        [ProtoMember(1)] public List<FriendInfo> friends = new List<FriendInfo>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }
}
