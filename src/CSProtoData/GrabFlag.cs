// Protobuf messages of the game protocol: flag-grab arena (challenge, score, history, rank rewards).
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    [ProtoContract]
    public class BuyGrabFlagChallengeTimesRequest
    {
        /// <summary>
        /// Like most requests in this file, this one carries only pid. If pid is null, the request
        /// encodes to zero bytes.
        /// </summary>
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class BuyGrabFlagChallengeTimesResponse
    {
        [ProtoMember(1)] public int buyTimes;
        [ProtoMember(2)] public string info;
        /// <summary>
        /// remainChallengeTimes and buyTimes are separate int32 fields. The receiver gets both
        /// values as sent, and nothing in this message derives one from the other.
        /// </summary>
        [ProtoMember(3)] public int remainChallengeTimes;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class FlagCDResetRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class FlagCDResetResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public long nextTime;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GrabFlagAdversariesRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GrabFlagAdversariesResponse
    {
        /// <summary>
        /// The initializer gives an empty list when no adversaries are sent. Entries keep the order
        /// the sender added them.
        /// </summary>
        [ProtoMember(1)] public List<GrabFlagAdversaryInfo> adversaries = new List<GrabFlagAdversaryInfo>();
        [ProtoMember(2)] public int buyTimes;
        [ProtoMember(3)] public int currentRank;
        [ProtoMember(4)] public string info;
        [ProtoMember(5)] public int remainChallengTimes;
        [ProtoMember(6)] public long score;
        [ProtoMember(7)] public bool success;
    }

    [ProtoContract]
    public class GrabFlagAdversaryInfo
    {
        [ProtoMember(1)] public string icon;
        [ProtoMember(2)] public int level;
        [ProtoMember(3)] public string name;
        [ProtoMember(4)] public string pid;
        [ProtoMember(5)] public int power;
        [ProtoMember(6)] public int rank;
    }

    [ProtoContract]
    public class GrabFlagBattleChallengeOverRequest
    {
        [ProtoMember(1)] public string battleId;
        /// <summary>
        /// Each FightUnitInfo is written as a nested message under tag 2. An empty list writes
        /// nothing.
        /// </summary>
        [ProtoMember(2)] public List<FightUnitInfo> units = new List<FightUnitInfo>();
        [ProtoMember(3)] public bool win;
    }

    [ProtoContract]
    public class GrabFlagBattleChallengeOverResponse
    {
        [ProtoMember(1)] public int currentRank;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public long nextTime;
        /// <summary>
        /// orginalRank sits before remainChallengeTimes because ordinal order puts 'o' ahead of
        /// 'r'. No rank difference is sent here, so a receiver has to subtract currentRank from
        /// orginalRank itself.
        /// </summary>
        [ProtoMember(4)] public int orginalRank;
        [ProtoMember(5)] public int remainChallengeTimes;
        /// <summary>
        /// reward is a nested message. If reward is null it is omitted, and it reads back as null.
        /// </summary>
        [ProtoMember(6)] public RewardInfo reward;
        [ProtoMember(7)] public long score;
        [ProtoMember(8)] public bool success;
        [ProtoMember(9)] public bool win;
    }

    [ProtoContract]
    public class GrabFlagBattleChallengeRequest
    {
        [ProtoMember(1)] public string adversaryPid;
    }

    [ProtoContract]
    public class GrabFlagBattleChallengeResponse
    {
        [ProtoMember(1)] public List<UnitInfo> adversaryUnits = new List<UnitInfo>();
        [ProtoMember(2)] public string battleId;
        [ProtoMember(3)] public string enemyName;
        [ProtoMember(4)] public string info;
        [ProtoMember(5)] public bool success;
    }

    [ProtoContract]
    public class GrabFlagBattleHistoryRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GrabFlagBattleHistoryResponse
    {
        [ProtoMember(1)] public List<GrabFlagHistoryInfo> histories = new List<GrabFlagHistoryInfo>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GrabFlagHistoryInfo
    {
        [ProtoMember(1)] public string adversaryName;
        [ProtoMember(2)] public string adversaryPid;
        [ProtoMember(3)] public int battleResult;
        [ProtoMember(4)] public long battleTime;
        [ProtoMember(5)] public string icon;
        [ProtoMember(6)] public int power;
        /// <summary>
        /// rankChange is an int32 varint with no zigzag step. A value of −1 therefore takes ten
        /// bytes on the wire, while a value of 3 takes one byte.
        /// </summary>
        [ProtoMember(7)] public int rankChange;
    }

    [ProtoContract]
    public class GrabFlagRankRewardInfo
    {
        /// <summary>
        /// These three lists are independent repeated fields, written unpacked: each value carries
        /// its own tag. The encoding keeps each list's own order but records no link between
        /// items_cnt[i], items_id[i] and rank_area[i]. Any pairing by index depends on the sender
        /// keeping the three lengths equal.
        /// </summary>
        [ProtoMember(1)] public List<int> items_cnt = new List<int>();
        [ProtoMember(2)] public List<int> items_id = new List<int>();
        [ProtoMember(3)] public List<int> rank_area = new List<int>();
    }

    [ProtoContract]
    public class GrabFlagRankRewardRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GrabFlagRankRewardResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<GrabFlagRankRewardInfo> rewardInfos = new List<GrabFlagRankRewardInfo>();
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GrabFlagScoreInfo
    {
        [ProtoMember(1)] public int id;
        /// <summary>
        /// received = false is omitted. A GrabFlagScoreInfo that has not been received and has
        /// score 0 encodes as id alone.
        /// </summary>
        [ProtoMember(2)] public bool received;
        [ProtoMember(3)] public int score;
    }

    [ProtoContract]
    public class GrabFlagScoreRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GrabFlagScoreResponse
    {
        [ProtoMember(1)] public string info;
        /// <summary>
        /// nextTime and score are int64 varints. score here is a long, while
        /// GrabFlagScoreInfo.score is an int32 under its own tag.
        /// </summary>
        [ProtoMember(2)] public long nextTime;
        [ProtoMember(3)] public long score;
        [ProtoMember(4)] public List<GrabFlagScoreInfo> scoreInfos = new List<GrabFlagScoreInfo>();
        [ProtoMember(5)] public bool success;
    }

    [ProtoContract]
    public class ReceiveGrabFlagScoreRewardRequest
    {
        /// <summary>
        /// Zero is the default and is not written. A request for rewardId 0 goes out as an empty
        /// message, and it still reads back as 0.
        /// </summary>
        [ProtoMember(1)] public int rewardId;
    }

    [ProtoContract]
    public class ReceiveGrabFlagScoreRewardResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public int rewardId;
        [ProtoMember(3)] public RewardInfo rewardInfo;
        [ProtoMember(4)] public bool success;
    }
}
