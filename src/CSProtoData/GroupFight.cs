// Protobuf messages of the game protocol: guild war (GVG) map, armies, resource points and guild buildings.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    [ProtoContract]
    public class ArmyBackRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class ArmyBackResponse
    {
        /// <summary>
        /// ArmyInfo is also nested in GVGArmyChangeNotify and GVGSpeedUpResponse, and it is the
        /// element type of QueryArmiesByPointResponse.armies. Its tags are shared by all four
        /// messages.
        /// </summary>
        [ProtoMember(1)] public ArmyInfo army;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class ArmyDetailRequest
    {
        [ProtoMember(1)] public string id;
    }

    /// <summary>
    /// This response carries only data fields, with no success or info. It has no status flag of
    /// its own to report a failed lookup.
    /// </summary>
    [ProtoContract]
    public class ArmyDetailResponse
    {
        [ProtoMember(1)] public string guildShortName;
        [ProtoMember(2)] public string icon;
        [ProtoMember(3)] public string id;
        [ProtoMember(4)] public string name;
        [ProtoMember(5)] public int totalPowerPoint;
        /// <summary>
        /// Despite its name, unitIds holds whole GVGUnitInfo messages, each nested under tag 6. It
        /// does not hold plain ids.
        /// </summary>
        [ProtoMember(6)] public List<GVGUnitInfo> unitIds = new List<GVGUnitInfo>();
    }

    [ProtoContract]
    public class ArmyInfo
    {
        /// <summary>
        /// arriveTime and startTime are both int64 varints. Any travel time between them is left to
        /// the receiver to compute from the two.
        /// </summary>
        [ProtoMember(1)] public long arriveTime;
        [ProtoMember(2)] public int fightPoint;
        [ProtoMember(3)] public string gid;
        [ProtoMember(4)] public string name;
        [ProtoMember(5)] public string origin;
        [ProtoMember(6)] public string pid;
        /// <summary>
        /// position is a float, sent as fixed 4 bytes whenever it is non-zero. A value of 0.0 is
        /// omitted and reads back as 0.
        /// </summary>
        [ProtoMember(7)] public float position;
        [ProtoMember(8)] public bool speedUp;
        [ProtoMember(9)] public long startTime;
        /// <summary>
        /// state is a plain int32. No enum is declared in this file, so the set of allowed values
        /// is not checked during deserialization.
        /// </summary>
        [ProtoMember(10)] public int state;
        [ProtoMember(11)] public string target;
    }

    /// <summary>
    /// ArmyOperate nests V3 values at tags 6, 7, 8, 11 and 14. path repeats V3 and keeps the order
    /// its points were added. A null pos, rot, targetPos or turrRot is simply left out.
    /// </summary>
    [ProtoContract]
    public class ArmyOperate
    {
        [ProtoMember(1)] public string animName;
        [ProtoMember(2)] public string armyID;
        /// <summary>
        /// Each id in groupIDList is its own tag-3 field. The list is empty rather than null when
        /// none are sent.
        /// </summary>
        [ProtoMember(3)] public List<string> groupIDList = new List<string>();
        [ProtoMember(4)] public bool needMove;
        [ProtoMember(5)] public int operate;
        [ProtoMember(6)] public List<V3> path = new List<V3>();
        [ProtoMember(7)] public V3 pos;
        [ProtoMember(8)] public V3 rot;
        [ProtoMember(9)] public string serverID;
        [ProtoMember(10)] public string targetID;
        [ProtoMember(11)] public V3 targetPos;
        [ProtoMember(12)] public string targetServerID;
        /// <summary>
        /// time is an int64. A value of 0 is omitted and reads back as 0.
        /// </summary>
        [ProtoMember(13)] public long time;
        [ProtoMember(14)] public V3 turrRot;
    }

    [ProtoContract]
    public class CityPointInfo
    {
        [ProtoMember(1)] public long endTime;
        [ProtoMember(2)] public string gid;
        [ProtoMember(3)] public int glory;
        [ProtoMember(4)] public int lv;
        [ProtoMember(5)] public string name;
        [ProtoMember(6)] public string positionId;
        [ProtoMember(7)] public string shortName;
        /// <summary>
        /// CityPointInfo is the element type of GVGMapResponse.cities and the payload of
        /// GVGGuildChangeNotify.guildInfo. Changing its tags affects both messages.
        /// </summary>
        [ProtoMember(8)] public int state;
    }

    [ProtoContract]
    public class GVGArmyChangeNotify
    {
        [ProtoMember(1)] public ArmyInfo armyInfo;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GVGBattleHistoriesRequest
    {
        [ProtoMember(1)] public string gid;
    }

    [ProtoContract]
    public class GVGBattleHistoriesResponse
    {
        [ProtoMember(1)] public List<GVGBattleInfo> histories = new List<GVGBattleInfo>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GVGBattleHistoyFullInfoRequest
    {
        [ProtoMember(1)] public string battleId;
    }

    [ProtoContract]
    public class GVGBattleHistoyFullInfoResponse
    {
        [ProtoMember(1)] public string attackerGid;
        [ProtoMember(2)] public string attackerName;
        [ProtoMember(3)] public string defenderId;
        /// <summary>
        /// The resource counts feat, glory, gold, iron, metal and supply are each int32. Any count
        /// that is zero is not written, so a battle with no gains encodes only its non-zero fields.
        /// </summary>
        [ProtoMember(4)] public int feat;
        [ProtoMember(5)] public int glory;
        [ProtoMember(6)] public int gold;
        [ProtoMember(7)] public int iron;
        /// <summary>
        /// itemsGuild and itemsPersonal share the element type GVGItemInfo. The separate tags 8 and
        /// 9 are what keep the two lists apart on the wire.
        /// </summary>
        [ProtoMember(8)] public List<GVGItemInfo> itemsGuild = new List<GVGItemInfo>();
        [ProtoMember(9)] public List<GVGItemInfo> itemsPersonal = new List<GVGItemInfo>();
        [ProtoMember(10)] public int metal;
        [ProtoMember(11)] public int supply;
        [ProtoMember(12)] public long time;
        [ProtoMember(13)] public bool win;
    }

    [ProtoContract]
    public class GVGBattleInfo
    {
        [ProtoMember(1)] public string attackerGid;
        [ProtoMember(2)] public string attackerName;
        [ProtoMember(3)] public string battleId;
        [ProtoMember(4)] public string defenderId;
        [ProtoMember(5)] public long time;
        [ProtoMember(6)] public bool win;
    }

    [ProtoContract]
    public class GVGBattleOverNotify
    {
        /// <summary>
        /// GVGBattleInfo is nested here and is also the element type of
        /// GVGBattleHistoriesResponse.histories. Both messages depend on its tags.
        /// </summary>
        [ProtoMember(1)] public GVGBattleInfo battleInfo;
        [ProtoMember(2)] public int feat;
        [ProtoMember(3)] public int guildGlory;
        [ProtoMember(4)] public string info;
        [ProtoMember(5)] public int metal;
        [ProtoMember(6)] public bool success;
    }

    [ProtoContract]
    public class GVGDonateRequest
    {
        [ProtoMember(1)] public int type;
        /// <summary>
        /// useDiamond = false is omitted. A donation of type 0 without diamonds therefore encodes
        /// as an empty message.
        /// </summary>
        [ProtoMember(2)] public bool useDiamond;
    }

    [ProtoContract]
    public class GVGDonateResponse
    {
        [ProtoMember(1)] public int addExp;
        [ProtoMember(2)] public int cityCurExp;
        [ProtoMember(3)] public int cityLv;
        [ProtoMember(4)] public int cityTotalExp;
        [ProtoMember(5)] public int curExp;
        [ProtoMember(6)] public int diamond;
        [ProtoMember(7)] public string info;
        [ProtoMember(8)] public bool isUseDiamond;
        [ProtoMember(9)] public int lv;
        [ProtoMember(10)] public int metal;
        /// <summary>
        /// prop, propAdd, propNext and propTotal are 4-byte fixed floats. Zero values are skipped.
        /// </summary>
        [ProtoMember(11)] public float prop;
        [ProtoMember(12)] public float propAdd;
        [ProtoMember(13)] public float propNext;
        [ProtoMember(14)] public float propTotal;
        [ProtoMember(15)] public bool success;
        [ProtoMember(16)] public int totalExp;
        [ProtoMember(17)] public int type;
    }

    [ProtoContract]
    public class GVGEnrollRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GVGEnrollResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    [ProtoContract]
    public class GVGFightRequest
    {
        [ProtoMember(1)] public string destPositionId;
        [ProtoMember(2)] public bool speedUp;
    }

    [ProtoContract]
    public class GVGFightResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    [ProtoContract]
    public class GVGGarrisonRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GVGGarrisonResponse
    {
        /// <summary>
        /// Many names here also appear in GuildBuildingInfoResponse, but under other tags. For
        /// example, atk is tag 1 here and tag 2 there, because HP sorts first there. The two
        /// responses cannot be parsed as each other.
        /// </summary>
        [ProtoMember(1)] public int atk;
        [ProtoMember(2)] public int atkAdd;
        [ProtoMember(3)] public long cdTime;
        [ProtoMember(4)] public float crit;
        [ProtoMember(5)] public float critAdd;
        [ProtoMember(6)] public int curGarrison;
        [ProtoMember(7)] public int def;
        [ProtoMember(8)] public int defAdd;
        [ProtoMember(9)] public bool garrison;
        [ProtoMember(10)] public string info;
        [ProtoMember(11)] public float robLimit;
        [ProtoMember(12)] public bool success;
        [ProtoMember(13)] public int totalGarrison;
    }

    [ProtoContract]
    public class GVGGuildChangeNotify
    {
        [ProtoMember(1)] public CityPointInfo guildInfo;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GVGGuildMembersRequest
    {
        [ProtoMember(1)] public string gid;
    }

    [ProtoContract]
    public class GVGGuildMembersResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<GuildMemberInfo> members = new List<GuildMemberInfo>();
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GVGInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GVGInfoResponse
    {
        [ProtoMember(1)] public long endTime;
        [ProtoMember(2)] public long enrollEndTime;
        [ProtoMember(3)] public long enrollStartTime;
        [ProtoMember(4)] public string info;
        [ProtoMember(5)] public string ip;
        /// <summary>
        /// port is an int32 varint. A value of 0 is omitted and reads back as 0.
        /// </summary>
        [ProtoMember(6)] public int port;
        [ProtoMember(7)] public long startTime;
        [ProtoMember(8)] public int state;
        [ProtoMember(9)] public bool success;
        /// <summary>
        /// token is an ordinary string field, tag 10. It is carried alongside ip and port with no
        /// encoding of its own.
        /// </summary>
        [ProtoMember(10)] public string token;
    }

    [ProtoContract]
    public class GVGItemInfo
    {
        [ProtoMember(1)] public int cnt;
        [ProtoMember(2)] public int id;
    }

    [ProtoContract]
    public class GVGLoginRequest
    {
        [ProtoMember(1)] public string pid;
        /// <summary>
        /// pid and token are both plain strings. Either one left null is not sent and reads back as
        /// null.
        /// </summary>
        [ProtoMember(2)] public string token;
    }

    [ProtoContract]
    public class GVGLoginResponse
    {
        [ProtoMember(1)] public int feat;
        [ProtoMember(2)] public bool garrisoning;
        [ProtoMember(3)] public int guildGlory;
        [ProtoMember(4)] public string info;
        [ProtoMember(5)] public bool marching;
        [ProtoMember(6)] public int metal;
        [ProtoMember(7)] public bool success;
    }

    [ProtoContract]
    public class GVGMapRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GVGMapResponse
    {
        [ProtoMember(1)] public List<CityPointInfo> cities = new List<CityPointInfo>();
        [ProtoMember(2)] public string info;
        /// <summary>
        /// cities and resPoint are independent repeated fields. Each one is empty rather than null
        /// when the map reply carries none.
        /// </summary>
        [ProtoMember(3)] public List<ResPointInfo> resPoint = new List<ResPointInfo>();
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class GVGResPointNotify
    {
        [ProtoMember(1)] public string info;
        /// <summary>
        /// mpInfo is a nested ResPointInfo. state sits beside it as a separate int32, so a notify
        /// can carry a state even when mpInfo is null.
        /// </summary>
        [ProtoMember(2)] public ResPointInfo mpInfo;
        [ProtoMember(3)] public int state;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class GVGRestFinishRequest
    {
        [ProtoMember(1)] public string unitId;
    }

    [ProtoContract]
    public class GVGRestFinishResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        /// <summary>
        /// unit is a nested GVGUnitInfo, the same type that GVGRestResponse returns. Both replies
        /// therefore decode the unit identically.
        /// </summary>
        [ProtoMember(3)] public GVGUnitInfo unit;
    }

    [ProtoContract]
    public class GVGRestRequest
    {
        [ProtoMember(1)] public string unitId;
    }

    [ProtoContract]
    public class GVGRestResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        [ProtoMember(3)] public GVGUnitInfo unit;
    }

    [ProtoContract]
    public class GVGSetTeamRequest
    {
        [ProtoMember(1)] public string uid;
    }

    [ProtoContract]
    public class GVGSetTeamResponse
    {
        [ProtoMember(1)] public string info;
        /// <summary>
        /// selected = false is omitted. A deselect reply carries only uid and any info.
        /// </summary>
        [ProtoMember(2)] public bool selected;
        [ProtoMember(3)] public bool success;
        [ProtoMember(4)] public string uid;
    }

    [ProtoContract]
    public class GVGSpeedUpRequest
    {
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class GVGSpeedUpResponse
    {
        [ProtoMember(1)] public ArmyInfo armyInfo;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GVGUnitInfo
    {
        [ProtoMember(1)] public bool dead;
        [ProtoMember(2)] public string id;
        [ProtoMember(3)] public int power;
        [ProtoMember(4)] public long restEndTime;
        [ProtoMember(5)] public long restStartTime;
        [ProtoMember(6)] public bool resting;
        [ProtoMember(7)] public bool selected;
        /// <summary>
        /// GVGUnitInfo holds both a string id (tag 2) and an int32 unitId (tag 8). They are
        /// separate fields, and setting one does not set the other.
        /// </summary>
        [ProtoMember(8)] public int unitId;
    }

    /// <summary>
    /// Classes here are declared in ordinal name order as well, so GetGuildDetailInfoRequest
    /// follows GVGUnitInfo because 'V' precedes 'e'. Class order has no effect on the wire.
    /// </summary>
    [ProtoContract]
    public class GetGuildDetailInfoRequest
    {
        [ProtoMember(1)] public string gid;
    }

    [ProtoContract]
    public class GetGuildDetailInfoResponse
    {
        [ProtoMember(1)] public int attackGuildCnt;
        [ProtoMember(2)] public int attackResPointCnt;
        [ProtoMember(3)] public int cityLv;
        [ProtoMember(4)] public int curRank;
        [ProtoMember(5)] public int defendLose;
        [ProtoMember(6)] public int defendWin;
        [ProtoMember(7)] public int destoryGuildCnt;
        [ProtoMember(8)] public string gid;
        [ProtoMember(9)] public int glory;
        [ProtoMember(10)] public int guildLv;
        [ProtoMember(11)] public int maxRank;
        [ProtoMember(12)] public int playerCnt;
    }

    [ProtoContract]
    public class GuildBuildingInfo
    {
        [ProtoMember(1)] public int diamondModeAddFeat;
        [ProtoMember(2)] public int donateSubDiamond;
        [ProtoMember(3)] public int donateSubMetal;
        [ProtoMember(4)] public int exp;
        [ProtoMember(5)] public int fixSubDiamond;
        [ProtoMember(6)] public int fixSubMetal;
        [ProtoMember(7)] public int lv;
        [ProtoMember(8)] public int maxExp;
        [ProtoMember(9)] public int metalModeAddFeat;
        [ProtoMember(10)] public float prop;
        [ProtoMember(11)] public float propNext;
        [ProtoMember(12)] public int type;
    }

    [ProtoContract]
    public class GuildBuildingInfoRequest
    {
        [ProtoMember(1)] public string gid;
    }

    [ProtoContract]
    public class GuildBuildingInfoResponse
    {
        /// <summary>
        /// HP takes tag 1 ahead of atk because ordinal order ranks uppercase letters before
        /// lowercase ones. The same rule puts HP first in GuildDetailResponse.
        /// </summary>
        [ProtoMember(1)] public int HP;
        [ProtoMember(2)] public int atk;
        [ProtoMember(3)] public int atkAdd;
        /// <summary>
        /// Each GuildBuildingInfo is nested under tag 4. Its own type field is the only thing in
        /// the message that tells one building from another.
        /// </summary>
        [ProtoMember(4)] public List<GuildBuildingInfo> buildings = new List<GuildBuildingInfo>();
        [ProtoMember(5)] public long cdTime;
        [ProtoMember(6)] public float crit;
        [ProtoMember(7)] public float critAdd;
        [ProtoMember(8)] public int curGarrison;
        [ProtoMember(9)] public int def;
        [ProtoMember(10)] public int defAdd;
        [ProtoMember(11)] public int maxHP;
        [ProtoMember(12)] public int maxHPAdd;
        [ProtoMember(13)] public float robLimit;
        [ProtoMember(14)] public int totalGarrison;
    }

    [ProtoContract]
    public class GuildCityFixRequest
    {
        [ProtoMember(1)] public bool useDiamond;
    }

    [ProtoContract]
    public class GuildCityFixResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public int feat;
        [ProtoMember(3)] public int hp;
        [ProtoMember(4)] public string info;
        [ProtoMember(5)] public int metal;
        [ProtoMember(6)] public bool success;
        [ProtoMember(7)] public bool useDiamond;
    }

    [ProtoContract]
    public class GuildDetailRequest
    {
        [ProtoMember(1)] public string gid;
    }

    [ProtoContract]
    public class GuildDetailResponse
    {
        [ProtoMember(1)] public int HP;
        [ProtoMember(2)] public int atk;
        [ProtoMember(3)] public int cityLv;
        [ProtoMember(4)] public float crit;
        [ProtoMember(5)] public int def;
        [ProtoMember(6)] public string gid;
        [ProtoMember(7)] public int glory;
        [ProtoMember(8)] public string info;
        /// <summary>
        /// items is an unpacked repeated int32, so each value is written under its own tag 9.
        /// </summary>
        [ProtoMember(9)] public List<int> items = new List<int>();
        [ProtoMember(10)] public string leaderIcon;
        [ProtoMember(11)] public string leaderName;
        [ProtoMember(12)] public int maxHP;
        [ProtoMember(13)] public int state;
        [ProtoMember(14)] public bool success;
    }

    [ProtoContract]
    public class GuildMessageInfo
    {
        [ProtoMember(1)] public string msg;
        [ProtoMember(2)] public string sendGid;
        [ProtoMember(3)] public long sendTime;
        [ProtoMember(4)] public string senderIcon;
        [ProtoMember(5)] public string senderName;
    }

    [ProtoContract]
    public class GuildMessageNotify
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public GuildMessageInfo msg;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GuildMessageRequest
    {
        [ProtoMember(1)] public string gid;
    }

    [ProtoContract]
    public class GuildMessageResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<GuildMessageInfo> msgs = new List<GuildMessageInfo>();
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GuildRankInfo
    {
        [ProtoMember(1)] public string gid;
        [ProtoMember(2)] public int glory;
        [ProtoMember(3)] public string name;
        [ProtoMember(4)] public int rank;
        [ProtoMember(5)] public string shortName;
    }

    [ProtoContract]
    public class GuildRankRequest
    {
        /// <summary>
        /// nothing is the only field. Leaving it null sends an empty message that still decodes to
        /// a GuildRankRequest.
        /// </summary>
        [ProtoMember(1)] public string nothing;
    }

    [ProtoContract]
    public class GuildRankResponse
    {
        /// <summary>
        /// This response carries only the ranking list, with no status fields. An empty ranking
        /// decodes as an empty list.
        /// </summary>
        [ProtoMember(1)] public List<GuildRankInfo> rankinglist = new List<GuildRankInfo>();
    }

    [ProtoContract]
    public class PlayerDetailRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class PlayerDetailResponse
    {
        [ProtoMember(1)] public bool garrisoning;
        [ProtoMember(2)] public bool marching;
        [ProtoMember(3)] public int metal;
        /// <summary>
        /// units is created by its initializer, so a player with no units decodes to an empty list.
        /// metal 0 and both flags false are all left off the wire.
        /// </summary>
        [ProtoMember(4)] public List<GVGUnitInfo> units = new List<GVGUnitInfo>();
    }

    [ProtoContract]
    public class QueryArmiesByPointRequest
    {
        [ProtoMember(1)] public string pointId;
    }

    [ProtoContract]
    public class QueryArmiesByPointResponse
    {
        [ProtoMember(1)] public List<ArmyInfo> armies = new List<ArmyInfo>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class ResPointInfo
    {
        [ProtoMember(1)] public bool battling;
        [ProtoMember(2)] public int hp;
        /// <summary>
        /// itemIds is an unpacked repeated int32 that keeps its order. hp, resCnt and the other
        /// counts are omitted when they are zero.
        /// </summary>
        [ProtoMember(3)] public List<int> itemIds = new List<int>();
        [ProtoMember(4)] public int monsterId;
        [ProtoMember(5)] public string pointId;
        [ProtoMember(6)] public int resCnt;
        [ProtoMember(7)] public int resType;
    }

    [ProtoContract]
    public class ResPointRequest
    {
        [ProtoMember(1)] public string pointId;
    }

    [ProtoContract]
    public class ResPointResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public ResPointInfo resPointInfo;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class SendGuildMessageRequest
    {
        [ProtoMember(1)] public string gid;
        /// <summary>
        /// gid and msg are independent strings. A request with a null msg still sends gid alone.
        /// </summary>
        [ProtoMember(2)] public string msg;
    }

    [ProtoContract]
    public class SendGuildMessageResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }
}
