// Protobuf messages of the game protocol: science research.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    [ProtoContract]
    public class BuyScienceNumbRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class BuyScienceNumbResponse
    {
        [ProtoMember(1)] public int buyNumb;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
        [ProtoMember(4)] public int totalDevs;
    }

    [ProtoContract]
    public class ScienceDevRequest
    {
        /// <summary>
        /// buy and cancel are separate bools at tags 1 and 2; false is the default and is not
        /// written, so a request with both false sends only id.
        /// </summary>
        [ProtoMember(1)] public bool buy;
        [ProtoMember(2)] public bool cancel;
        [ProtoMember(3)] public int id;
    }

    [ProtoContract]
    public class ScienceDevResponse
    {
        /// <summary>
        /// devEndTime is a long varint, and diamond, gold, iron and supply are ints with their own
        /// tags, so one response carries all four amounts together with the level.
        /// </summary>
        [ProtoMember(1)] public long devEndTime;
        [ProtoMember(2)] public int diamond;
        [ProtoMember(3)] public int gold;
        [ProtoMember(4)] public int id;
        [ProtoMember(5)] public string info;
        [ProtoMember(6)] public int iron;
        [ProtoMember(7)] public int level;
        [ProtoMember(8)] public bool success;
        [ProtoMember(9)] public int supply;
    }

    [ProtoContract]
    public class ScienceInfoRequest
    {
        [ProtoMember(1)] public int id;
    }

    [ProtoContract]
    public class ScienceInfoResponse
    {
        /// <summary>
        /// devs is an unpacked List&lt;int&gt; and sciences is a list of embedded ScienceInfo
        /// messages; both start empty, so a response without entries reads back as empty lists.
        /// </summary>
        [ProtoMember(1)] public List<int> devs = new List<int>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public List<ScienceInfo> sciences = new List<ScienceInfo>();
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public int totalDevs;
    }

    [ProtoContract]
    public class ScienceSpdUpRequest
    {
        /// <summary>
        /// The request names the entry by id and the item by itemId and itemCnt; the response
        /// returns id, itemCnt and itemId along with a new devEndTime.
        /// </summary>
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int itemCnt;
        [ProtoMember(3)] public int itemId;
    }

    [ProtoContract]
    public class ScienceSpdUpResponse
    {
        [ProtoMember(1)] public long devEndTime;
        [ProtoMember(2)] public int diamond;
        [ProtoMember(3)] public int id;
        [ProtoMember(4)] public string info;
        [ProtoMember(5)] public int itemCnt;
        [ProtoMember(6)] public int itemId;
        [ProtoMember(7)] public bool success;
    }
}
