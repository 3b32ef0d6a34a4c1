// Protobuf messages of the game protocol: rescue (co-op) and transport battles.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    [ProtoContract]
    public class BuyRescueRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class BuyRescueResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    /// <summary>
    /// The class has no members, so protobuf-net writes zero bytes for it.
    /// </summary>
    [ProtoContract]
    public class BuyTransportTimesRequest
    {
    }

    [ProtoContract]
    public class EndRescueRequest
    {
        /// <summary>
        /// battleId has the same name and type as the field StartRescueResponse returns. units and
        /// usedSkills start as empty lists, so code that builds a request can call Add without a
        /// null check.
        /// </summary>
        [ProtoMember(1)] public string battleId;
        [ProtoMember(2)] public List<FightUnitInfo> units = new List<FightUnitInfo>();
        [ProtoMember(3)] public List<string> usedSkills = new List<string>();
        [ProtoMember(4)] public bool win;
    }

    [ProtoContract]
    public class EndRescueResponse
    {
        [ProtoMember(1)] public string info;
        /// <summary>
        /// The reward is an embedded message; when it is null nothing is written and the receiver
        /// gets null, so readers must check it before use.
        /// </summary>
        [ProtoMember(2)] public RewardInfo reward;
        [ProtoMember(3)] public bool success;
        [ProtoMember(4)] public List<FightUnitInfo> units = new List<FightUnitInfo>();
        [ProtoMember(5)] public bool win;
    }

    [ProtoContract]
    public class EndTransportRequest
    {
        /// <summary>
        /// The transport pair names its id battleToken and its reward rewardInfo, while the rescue
        /// pair uses battleId and reward; only the tags travel, so these names matter only to code
        /// that reads the fields.
        /// </summary>
        [ProtoMember(1)] public string battleToken;
        /// <summary>
        /// protobuf-net writes a List&lt;int&gt; unpacked by default, one tag and varint per
        /// element, and keeps element order, so the positions in remainTruckHP line up between
        /// sender and receiver.
        /// </summary>
        [ProtoMember(2)] public List<int> remainTruckHP = new List<int>();
        [ProtoMember(3)] public List<FightUnitInfo> units = new List<FightUnitInfo>();
        [ProtoMember(4)] public bool win;
    }

    [ProtoContract]
    public class EndTransportResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public RewardInfo rewardInfo;
        [ProtoMember(3)] public bool success;
        [ProtoMember(4)] public List<FightUnitInfo> units = new List<FightUnitInfo>();
        [ProtoMember(5)] public bool win;
    }

    [ProtoContract]
    public class GetRescueFriendsRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GetRescueFriendsResponse
    {
        /// <summary>
        /// An empty friends list writes nothing and reads back as the initialized empty list.
        /// </summary>
        [ProtoMember(1)] public List<string> friends = new List<string>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GetTransportInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GetTransportInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public int remainTimes;
        [ProtoMember(3)] public bool success;
        [ProtoMember(4)] public int totalTimes;
    }

    [ProtoContract]
    public class StartRescueRequest
    {
        /// <summary>
        /// Rescue calls this field difficulty and transport calls it difficultDegree; both are ints
        /// at tag 1, so the two requests encode to the same bytes for the same value.
        /// </summary>
        [ProtoMember(1)] public int difficulty;
        [ProtoMember(2)] public string friendId;
    }

    [ProtoContract]
    public class StartRescueResponse
    {
        [ProtoMember(1)] public string battleId;
        [ProtoMember(2)] public List<FriendTeamInfo> friendTeam = new List<FriendTeamInfo>();
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public List<MonsterInfo> monster = new List<MonsterInfo>();
        [ProtoMember(5)] public bool success;
    }

    [ProtoContract]
    public class StartTransportRequest
    {
        [ProtoMember(1)] public int difficultDegree;
    }

    [ProtoContract]
    public class StartTransportResponse
    {
        [ProtoMember(1)] public string battleToken;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class SweepRescueRequest
    {
        [ProtoMember(1)] public int difficulty;
    }

    [ProtoContract]
    public class SweepRescueResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public RewardInfo reward;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class SweepTransportRequest
    {
        [ProtoMember(1)] public int difficultDegree;
    }

    [ProtoContract]
    public class SweepTransportResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public RewardInfo rewardInfo;
        [ProtoMember(3)] public bool success;
    }
}
