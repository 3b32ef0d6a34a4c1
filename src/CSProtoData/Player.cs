// Protobuf messages of the game protocol: login, player data, resources, guide and misc requests.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    /// <summary>
    /// protobuf-net serializes each ProtoContract class by its ProtoMember tags, not by field
    /// names, so every tag must match the peer's schema. A field can be renamed without changing
    /// the bytes on the wire, but giving it a new number or type changes them.
    /// </summary>
    [ProtoContract]
    public class AuthRequest
    {
        /// <summary>
        /// A null string is not written at all, so the receiver reads null rather than an empty
        /// string for an unset loginid.
        /// </summary>
        [ProtoMember(1)] public string loginid;
        [ProtoMember(2)] public int serverid;
    }

    [ProtoContract]
    public class AuthResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public string pid;
        /// <summary>
        /// protobuf-net leaves a bool or int out of the stream when it holds its default (false or
        /// 0), and reads it back as that default, so an absent success and a false one look the
        /// same.
        /// </summary>
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class BattleStartNotify
    {
        /// <summary>
        /// A long is written as a varint, so the full 64-bit serverTime survives the trip.
        /// </summary>
        [ProtoMember(1)] public long serverTime;
    }

    [ProtoContract]
    public class BuyResRequest
    {
        [ProtoMember(1)] public int type;
    }

    [ProtoContract]
    public class ChangeCheckRequest
    {
        [ProtoMember(1)] public bool check;
    }

    [ProtoContract]
    public class ChangerCheckResponse
    {
        [ProtoMember(1)] public bool check;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class CheatRequest
    {
        [ProtoMember(1)] public string action;
        [ProtoMember(2)] public string pid;
    }

    [ProtoContract]
    public class CheatResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        [ProtoMember(3)] public int type;
    }

    [ProtoContract]
    public class ClearPlayerRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class ClearPlayerResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    [ProtoContract]
    public class CreatePlayerRequest
    {
        [ProtoMember(1)] public string loginid;
    }

    [ProtoContract]
    public class CreatePlayerResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public string pid;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class ExchangeResRequest
    {
        [ProtoMember(1)] public int itemCnt;
        [ProtoMember(2)] public int itemId;
        [ProtoMember(3)] public int type;
    }

    [ProtoContract]
    public class GetRankingListRequest
    {
        [ProtoMember(1)] public int type;
    }

    [ProtoContract]
    public class GetRankingListResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public int myRank;
        /// <summary>
        /// The initializer makes rankInfos non-null on a new instance; protobuf-net builds the
        /// object through its constructor and appends decoded elements, so an empty ranking arrives
        /// as an empty list rather than null.
        /// </summary>
        [ProtoMember(3)] public List<RankInfo> rankInfos = new List<RankInfo>();
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public int type;
    }

    [ProtoContract]
    public class GuideDoneRequest
    {
        /// <summary>
        /// A float uses the fixed 32-bit wire format, so any value, including a fractional index,
        /// costs four bytes plus the tag and is read back bit for bit.
        /// </summary>
        [ProtoMember(1)] public float gindex;
    }

    [ProtoContract]
    public class GuideDoneResponse
    {
        [ProtoMember(1)] public float gindex;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GuideInfoRequest
    {
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class GuideInfoResponse
    {
        [ProtoMember(1)] public float guide;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class KickOutNotify
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    [ProtoContract]
    public class LogGuideRequest
    {
        [ProtoMember(1)] public string gname;
        [ProtoMember(2)] public int id;
    }

    [ProtoContract]
    public class MaxPowerChangeNotify
    {
        /// <summary>
        /// Power sorts before info because ordinal order compares character codes and capital
        /// letters come first, which is why it holds tag 1.
        /// </summary>
        [ProtoMember(1)] public int Power;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class NewProcessNotify
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public int newProcess;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class Ping
    {
        /// <summary>
        /// Ping sends time as an int and Pong returns it as a long; both are varints, so a value
        /// sent as an int decodes unchanged into a long field.
        /// </summary>
        [ProtoMember(1)] public int time;
    }

    [ProtoContract]
    public class Pong
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        [ProtoMember(3)] public long time;
    }

    [ProtoContract]
    public class RandomNickyNameRequest
    {
        [ProtoMember(1)] public int sex;
    }

    [ProtoContract]
    public class RandomNickyNameResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public string nickyName;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class RefreshTimerRequest
    {
        [ProtoMember(1)] public int type;
    }

    [ProtoContract]
    public class RenameAndIconRequest
    {
        [ProtoMember(1)] public string icon;
        [ProtoMember(2)] public string nickyName;
    }

    [ProtoContract]
    public class ResPurchaseInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class ResRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class ShowPlayerRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class ShowPlayerResponse
    {
        /// <summary>
        /// With ten fields every tag is still at most 15, so each field key fits in one byte; a
        /// sixteenth field would need a two-byte key.
        /// </summary>
        [ProtoMember(1)] public string icon;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool isfriend;
        [ProtoMember(4)] public string legionName;
        [ProtoMember(5)] public int level;
        [ProtoMember(6)] public string name;
        [ProtoMember(7)] public string pid;
        [ProtoMember(8)] public int power;
        [ProtoMember(9)] public bool success;
        [ProtoMember(10)] public int vip;
    }
}
