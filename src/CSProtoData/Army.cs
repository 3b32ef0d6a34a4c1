// Protobuf messages of the game protocol: units, teams, equipment and skills.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    /// <summary>
    /// immediately defaults to false, and protobuf-net writes nothing for false, so only a true
    /// value adds bytes.
    /// </summary>
    [ProtoContract]
    public class BuildUnitRequest
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public bool immediately;
    }

    [ProtoContract]
    public class BuildUnitResponse
    {
        /// <summary>
        /// endTime, gold, iron, number and supply each read as 0 when omitted, so a zero and an
        /// absent value look the same to the reader.
        /// </summary>
        [ProtoMember(1)] public long endTime;
        [ProtoMember(2)] public int gold;
        [ProtoMember(3)] public string id;
        [ProtoMember(4)] public string info;
        [ProtoMember(5)] public int iron;
        [ProtoMember(6)] public int number;
        [ProtoMember(7)] public bool success;
        [ProtoMember(8)] public int supply;
    }

    [ProtoContract]
    public class BuildUnitSpdUpRequest
    {
        /// <summary>
        /// itemCnt sorts before itemId because 'C' (67) precedes 'I' (73), so the count is tag 1
        /// and the id tag 2; BuildUnitSpdUpResponse keeps the same order at tags 4 and 5.
        /// </summary>
        [ProtoMember(1)] public int itemCnt;
        [ProtoMember(2)] public int itemId;
        /// <summary>
        /// unitId is a string here and in BuildUnitSpdUpResponse but an int in UnlockUnitRequest
        /// and UnlockUnitResponse; the same name has two wire types.
        /// </summary>
        [ProtoMember(3)] public string unitId;
    }

    [ProtoContract]
    public class BuildUnitSpdUpResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public long endTime;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public int itemCnt;
        [ProtoMember(5)] public int itemId;
        [ProtoMember(6)] public bool success;
        [ProtoMember(7)] public string unitId;
    }

    [ProtoContract]
    public class CarrySkillRequest
    {
        /// <summary>
        /// A request with carry false encodes only sid, since false is the default and is not
        /// written.
        /// </summary>
        [ProtoMember(1)] public bool carry;
        [ProtoMember(2)] public int sid;
    }

    [ProtoContract]
    public class CarrySkillResponse
    {
        [ProtoMember(1)] public bool carry;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public int sid;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class ClazupUnitRequest
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public bool useItem;
    }

    [ProtoContract]
    public class ClazupUnitResponse
    {
        [ProtoMember(1)] public int count;
        [ProtoMember(2)] public int gold;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public int itemId;
        [ProtoMember(5)] public bool success;
        /// <summary>
        /// unitInfo is a nested UnitInfo with no initializer and is null when omitted; the same
        /// holds in the other responses that carry one.
        /// </summary>
        [ProtoMember(6)] public UnitInfo unitInfo;
    }

    /// <summary>
    /// equipId is an int while id is a string; the string fields id and unitid of
    /// LevelupEquipRequest match id's type, not equipId's.
    /// </summary>
    [ProtoContract]
    public class EquipInfo
    {
        [ProtoMember(1)] public int equipId;
        [ProtoMember(2)] public string id;
        [ProtoMember(3)] public int level;
    }

    [ProtoContract]
    public class GetTeamInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GetTeamInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        /// <summary>
        /// Each TeamPlaceInfo only wraps one UnitInfo, so every entry of team needs a null check on
        /// its unitInfo.
        /// </summary>
        [ProtoMember(3)] public List<TeamPlaceInfo> team = new List<TeamPlaceInfo>();
    }

    [ProtoContract]
    public class LevelupEquipRequest
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public bool multy;
        /// <summary>
        /// multy is a bool and reads as false when omitted.
        /// </summary>
        [ProtoMember(3)] public string unitid;
    }

    [ProtoContract]
    public class LevelupEquipResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public int gold;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public int iron;
        /// <summary>
        /// items starts empty, so a response with no item changes still gives a list to loop over.
        /// </summary>
        [ProtoMember(5)] public List<RewardItem> items = new List<RewardItem>();
        [ProtoMember(6)] public bool success;
        [ProtoMember(7)] public int supply;
        [ProtoMember(8)] public UnitInfo unitInfo;
    }

    [ProtoContract]
    public class LevelupUnitRequest
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class LevelupUnitResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public int gold;
        [ProtoMember(3)] public string id;
        [ProtoMember(4)] public string info;
        [ProtoMember(5)] public bool success;
        [ProtoMember(6)] public UnitInfo unitInfo;
    }

    [ProtoContract]
    public class ReclaimUnitRequest
    {
        [ProtoMember(1)] public string id;
        /// <summary>
        /// sure reads as false when omitted, which is also what a request with sure false encodes
        /// to.
        /// </summary>
        [ProtoMember(2)] public bool sure;
    }

    [ProtoContract]
    public class ReclaimUnitResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public RewardInfo rewardInfo;
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public UnitInfo unitInfo;
    }

    [ProtoContract]
    public class SetCurrentTeamRequest
    {
        /// <summary>
        /// tid is a string here, while UnitInfo.tid and PVPBattleUnitInfo.tid are ints; values
        /// cannot pass between them without conversion.
        /// </summary>
        [ProtoMember(1)] public string tid;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class SetCurrentTeamResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        [ProtoMember(3)] public string tid;
        [ProtoMember(4)] public int type;
    }

    [ProtoContract]
    public class SkillInfo
    {
        [ProtoMember(1)] public bool carry;
        [ProtoMember(2)] public int lv;
        /// <summary>
        /// sid is an int here as in CarrySkillRequest and SkillLevelUpRequest, though its tag is 3
        /// here, 2 in CarrySkillRequest and 1 in SkillLevelUpRequest.
        /// </summary>
        [ProtoMember(3)] public int sid;
    }

    [ProtoContract]
    public class SkillLevelUpRequest
    {
        [ProtoMember(1)] public int sid;
    }

    [ProtoContract]
    public class SkillLevelUpResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<RewardItem> items = new List<RewardItem>();
        [ProtoMember(3)] public int lv;
        /// <summary>
        /// items holds RewardItem and ress holds ResInfo, both starting empty; ress is tag 4
        /// because 'r' sorts between the 'l' of lv and the 's' of sid.
        /// </summary>
        [ProtoMember(4)] public List<ResInfo> ress = new List<ResInfo>();
        [ProtoMember(5)] public int sid;
        [ProtoMember(6)] public bool success;
    }

    [ProtoContract]
    public class SkillsInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class SkillsInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<SkillInfo> skills = new List<SkillInfo>();
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class TeamInfo
    {
        /// <summary>
        /// bps is a repeated string written in list order, so the order of entries survives a round
        /// trip; selected reads as false when omitted.
        /// </summary>
        [ProtoMember(1)] public List<string> bps = new List<string>();
        [ProtoMember(2)] public string id;
        [ProtoMember(3)] public bool selected;
    }

    [ProtoContract]
    public class TeamPlaceInfo
    {
        [ProtoMember(1)] public UnitInfo unitInfo;
    }

    [ProtoContract]
    public class TeamRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class TeamResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        /// <summary>
        /// teams10 is tag 3 and teams5 tag 4 because ordinal order compares '1' (49) with '5' (53)
        /// character by character, not the numbers as values.
        /// </summary>
        [ProtoMember(3)] public List<TeamInfo> teams10 = new List<TeamInfo>();
        [ProtoMember(4)] public List<TeamInfo> teams5 = new List<TeamInfo>();
    }

    [ProtoContract]
    public class TeamSettingRequest
    {
        [ProtoMember(1)] public TeamInfo team;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class TeamSettingResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    /// <summary>
    /// Its 51 members are numbered by name order, so a tag says nothing about a stat's meaning; for
    /// example def_add is 12 and defence 13 because '_' (95) sorts before 'e' (101).
    /// </summary>
    [ProtoContract]
    public class UnitInfo
    {
        [ProtoMember(1)] public int armor;
        [ProtoMember(2)] public int att;
        [ProtoMember(3)] public float att_add;
        /// <summary>
        /// A name that is a prefix of another sorts first: att 2, att_add 3, att_growth 4, and
        /// likewise crit, hurt_add, hurt_sub and rev ahead of their longer forms.
        /// </summary>
        [ProtoMember(4)] public float att_growth;
        [ProtoMember(5)] public int bullet_count;
        [ProtoMember(6)] public float cd;
        [ProtoMember(7)] public int claz;
        [ProtoMember(8)] public int count;
        [ProtoMember(9)] public float crit;
        [ProtoMember(10)] public float crit_hurt;
        [ProtoMember(11)] public int crit_v;
        [ProtoMember(12)] public float def_add;
        [ProtoMember(13)] public int defence;
        [ProtoMember(14)] public float defence_growth;
        [ProtoMember(15)] public string desc;
        [ProtoMember(16)] public float distance;
        [ProtoMember(17)] public int energy;
        /// <summary>
        /// equips starts empty, like unitSkills, which holds plain ints rather than SkillInfo
        /// messages.
        /// </summary>
        [ProtoMember(18)] public List<EquipInfo> equips = new List<EquipInfo>();
        [ProtoMember(19)] public int exist;
        [ProtoMember(20)] public int exp;
        [ProtoMember(21)] public int hp;
        [ProtoMember(22)] public float hp_add;
        [ProtoMember(23)] public float hp_growth;
        [ProtoMember(24)] public float hurt_add;
        [ProtoMember(25)] public int hurt_add_v;
        [ProtoMember(26)] public float hurt_multiple;
        [ProtoMember(27)] public float hurt_sub;
        [ProtoMember(28)] public int hurt_sub_v;
        [ProtoMember(29)] public string id;
        [ProtoMember(30)] public float last_time;
        [ProtoMember(31)] public int level;
        [ProtoMember(32)] public int mob;
        [ProtoMember(33)] public string name;
        [ProtoMember(34)] public int nation;
        [ProtoMember(35)] public int number;
        [ProtoMember(36)] public float off;
        [ProtoMember(37)] public int power;
        /// <summary>
        /// prepareEndTime precedes preparing because 'E' (69) sorts before 'i' (105).
        /// </summary>
        [ProtoMember(38)] public long prepareEndTime;
        [ProtoMember(39)] public bool preparing;
        [ProtoMember(40)] public int pvp_dec_score;
        [ProtoMember(41)] public int pvp_point;
        /// <summary>
        /// r is a prefix of rank and so takes 42 ahead of it.
        /// </summary>
        [ProtoMember(42)] public float r;
        [ProtoMember(43)] public int rank;
        [ProtoMember(44)] public float rev;
        [ProtoMember(45)] public float rev_body;
        [ProtoMember(46)] public float speed;
        [ProtoMember(47)] public int star;
        [ProtoMember(48)] public int tid;
        [ProtoMember(49)] public int type;
        [ProtoMember(50)] public int type_detail;
        [ProtoMember(51)] public List<int> unitSkills = new List<int>();
    }

    [ProtoContract]
    public class UnitInfoRequest
    {
        [ProtoMember(1)] public int claz;
        [ProtoMember(2)] public string id;
        /// <summary>
        /// claz, id and level take tags 1-3 here, while the same names sit at 7, 29 and 31 in
        /// UnitInfo, so a UnitInfo payload does not give the same values when read as this request.
        /// </summary>
        [ProtoMember(3)] public int level;
    }

    [ProtoContract]
    public class UnitListRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class UnitListResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        /// <summary>
        /// units starts empty; an empty list and an omitted one decode the same.
        /// </summary>
        [ProtoMember(3)] public List<UnitInfo> units = new List<UnitInfo>();
    }

    [ProtoContract]
    public class UnlockUnitRequest
    {
        [ProtoMember(1)] public int unitId;
    }

    [ProtoContract]
    public class UnlockUnitResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public int itemCnt;
        [ProtoMember(3)] public int itemId;
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public int unitId;
        [ProtoMember(6)] public UnitInfo unitInfo;
    }
}
