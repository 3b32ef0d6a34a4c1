// Protobuf messages of the game protocol: campaign levels (FB), resist waves, week battles, mainline and quests.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    /// <summary>
    /// FBFightRequest and FBFightResponse have the same tags and types as other id-only requests
    /// and info/success replies in the protocol. The bytes alone therefore do not tell these
    /// messages apart, and the receiver must know the type from outside the payload.
    /// </summary>
    [ProtoContract]
    public class FBFightRequest
    {
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class FBFightResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    /// <summary>
    /// units is a list of FightUnitInfo, the same type that FBFightResultResponse,
    /// WeekBattleEndRequest and WeekBattleEndResponse carry. It decodes empty, not null, when no
    /// units are sent.
    /// </summary>
    [ProtoContract]
    public class FBFightResultRequest
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public List<FightUnitInfo> units = new List<FightUnitInfo>();
        [ProtoMember(3)] public bool win;
    }

    /// <summary>
    /// Ordinal sorting puts star at tag 3 ahead of success at tag 4, because 't' (116) precedes 'u'
    /// (117).
    /// </summary>
    [ProtoContract]
    public class FBFightResultResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public RewardInfo reward;
        [ProtoMember(3)] public int star;
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public List<FightUnitInfo> units = new List<FightUnitInfo>();
        [ProtoMember(6)] public bool win;
    }

    /// <summary>
    /// The request selects the reward by section and type. FBGetStarRewardResponse returns section
    /// and type again at tags 4 and 6, together with receiveds as a list of ints.
    /// </summary>
    [ProtoContract]
    public class FBGetStarRewardRequest
    {
        [ProtoMember(1)] public int reward;
        [ProtoMember(2)] public int section;
        [ProtoMember(3)] public int type;
    }

    [ProtoContract]
    public class FBGetStarRewardResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public string info;
        /// <summary>
        /// A List&lt;int&gt; without IsPacked is written unpacked by protobuf-net, with one tag and
        /// one varint per element. Three values therefore cost three key bytes plus their varints.
        /// </summary>
        [ProtoMember(3)] public List<int> receiveds = new List<int>();
        [ProtoMember(4)] public int section;
        [ProtoMember(5)] public bool success;
        [ProtoMember(6)] public int type;
    }

    /// <summary>
    /// FBInfo holds an int id at tag 4 and a string fid at tag 2. FBResetRequest sends a string
    /// fid, while FBInfoRequest, FBFightRequest and FBWipeRequest send a string id.
    /// </summary>
    [ProtoContract]
    public class FBInfo
    {
        [ProtoMember(1)] public int exp;
        [ProtoMember(2)] public string fid;
        [ProtoMember(3)] public int gold;
        [ProtoMember(4)] public int id;
        [ProtoMember(5)] public string map_fighting;
        [ProtoMember(6)] public string map_file_name;
        [ProtoMember(7)] public string map_res_name;
        [ProtoMember(8)] public bool open;
        /// <summary>
        /// remainBuyTimes takes tag 9 ahead of remainTimes at tag 10 because ordinal order ranks
        /// uppercase 'B' (66) below 'T' (84). Inserting a new name that sorts between them would
        /// renumber every later field and break decoding against a peer still using the old tags.
        /// </summary>
        [ProtoMember(9)] public int remainBuyTimes;
        [ProtoMember(10)] public int remainTimes;
        [ProtoMember(11)] public int resetRemainNumb;
        [ProtoMember(12)] public int star;
    }

    [ProtoContract]
    public class FBInfoRequest
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public int section;
        [ProtoMember(3)] public int type;
    }

    [ProtoContract]
    public class FBInfoResponse
    {
        /// <summary>
        /// Apart from tag 1, which is a list of FBInfo here and an int diamond in
        /// FBGetStarRewardResponse, both replies put info, receiveds, section, success and type at
        /// tags 2 to 6.
        /// </summary>
        [ProtoMember(1)] public List<FBInfo> fbs = new List<FBInfo>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public List<int> receiveds = new List<int>();
        [ProtoMember(4)] public int section;
        [ProtoMember(5)] public bool success;
        [ProtoMember(6)] public int type;
    }

    [ProtoContract]
    public class FBMonsterInfoRequest
    {
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class FBMonsterInfoResponse
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public List<MonsterInfo> monster = new List<MonsterInfo>();
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class FBResetRequest
    {
        [ProtoMember(1)] public string fid;
    }

    /// <summary>
    /// diamond and remainNumb are ints. Like every zero value here, a diamond of 0 decodes the same
    /// as one never sent.
    /// </summary>
    [ProtoContract]
    public class FBResetResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public int fight_times;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public int remainNumb;
        [ProtoMember(5)] public bool success;
    }

    [ProtoContract]
    public class FBSectionInfo
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public bool open;
        [ProtoMember(4)] public int type;
    }

    [ProtoContract]
    public class FBWipeRequest
    {
        [ProtoMember(1)] public int count;
        [ProtoMember(2)] public string id;
    }

    /// <summary>
    /// FBWipeResponse returns one RewardInfo per entry in rewards, with count as a separate int.
    /// Nothing in the contract ties count to the list length.
    /// </summary>
    [ProtoContract]
    public class FBWipeResponse
    {
        [ProtoMember(1)] public int count;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public List<RewardInfo> rewards = new List<RewardInfo>();
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class GetPatternInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GetPatternInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<PatternInfo> infos = new List<PatternInfo>();
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GetWeekInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    /// <summary>
    /// GetWeekInfoResponse keeps the name recevedBoxes as written. It is an unpacked int list at
    /// tag 6; code refers to it by that name, while the wire carries only the tag.
    /// </summary>
    [ProtoContract]
    public class GetWeekInfoResponse
    {
        [ProtoMember(1)] public int battleDays;
        [ProtoMember(2)] public int day;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public int numb;
        [ProtoMember(5)] public int rank;
        [ProtoMember(6)] public List<int> recevedBoxes = new List<int>();
        [ProtoMember(7)] public int score;
        [ProtoMember(8)] public bool success;
    }

    [ProtoContract]
    public class MainlineInfo
    {
        [ProtoMember(1)] public bool finish;
        [ProtoMember(2)] public int id;
        [ProtoMember(3)] public int progress;
    }

    [ProtoContract]
    public class MainlineProgressChangeNotify
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public int mainlineId;
        [ProtoMember(3)] public int progress;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class MainlineRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class MainlineResponse
    {
        [ProtoMember(1)] public int chapter;
        [ProtoMember(2)] public bool finished;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public List<MainlineInfo> infos = new List<MainlineInfo>();
        [ProtoMember(5)] public bool success;
    }

    [ProtoContract]
    public class MainlineSubmitRequest
    {
        [ProtoMember(1)] public int id;
    }

    [ProtoContract]
    public class MainlineSubmitResponse
    {
        [ProtoMember(1)] public int curId;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public RewardInfo reward;
        [ProtoMember(4)] public bool success;
    }

    /// <summary>
    /// MonsterInfo has 36 fields, so tags 16 to 36, from hurt_add onward, take two-byte keys
    /// instead of one. Its floats are fixed 32-bit values and its ints are varints, and a negative
    /// int is written in ten bytes.
    /// </summary>
    [ProtoContract]
    public class MonsterInfo
    {
        [ProtoMember(1)] public int armor;
        [ProtoMember(2)] public int att;
        [ProtoMember(3)] public string att_effect;
        [ProtoMember(4)] public int bullet_count;
        [ProtoMember(5)] public float cd;
        [ProtoMember(6)] public int count;
        /// <summary>
        /// crit, crit_hurt and crit_v take tags 7, 8 and 9. A name sorts before any longer name
        /// that starts with it, and '_h' precedes '_v'.
        /// </summary>
        [ProtoMember(7)] public float crit;
        [ProtoMember(8)] public float crit_hurt;
        [ProtoMember(9)] public int crit_v;
        [ProtoMember(10)] public int defence;
        [ProtoMember(11)] public string desc;
        [ProtoMember(12)] public string die_model;
        [ProtoMember(13)] public float distance;
        [ProtoMember(14)] public float energy;
        [ProtoMember(15)] public int hp;
        [ProtoMember(16)] public float hurt_add;
        [ProtoMember(17)] public int hurt_add_v;
        [ProtoMember(18)] public float hurt_multiple;
        [ProtoMember(19)] public float hurt_sub;
        [ProtoMember(20)] public int hurt_sub_v;
        [ProtoMember(21)] public int id;
        [ProtoMember(22)] public float last_time;
        [ProtoMember(23)] public int lv;
        [ProtoMember(24)] public string model;
        [ProtoMember(25)] public string move_effect;
        [ProtoMember(26)] public string name;
        [ProtoMember(27)] public int nation;
        [ProtoMember(28)] public float off;
        [ProtoMember(29)] public float r;
        [ProtoMember(30)] public float rev;
        [ProtoMember(31)] public float rev_body;
        [ProtoMember(32)] public float scale;
        [ProtoMember(33)] public float speed;
        [ProtoMember(34)] public int type;
        [ProtoMember(35)] public int type_detail;
        /// <summary>
        /// unitSkills decodes empty when absent. It takes the last tag because 'u' sorts after
        /// every other initial letter in this class.
        /// </summary>
        [ProtoMember(36)] public List<int> unitSkills = new List<int>();
    }

    [ProtoContract]
    public class PatternInfo
    {
        [ProtoMember(1)] public int remainTimes;
        [ProtoMember(2)] public int totalTimes;
        [ProtoMember(3)] public int type;
    }

    /// <summary>
    /// QuestAccepted and QuestProgressChanged have identical fields and tags: info at 1, questInfo
    /// at 2 and success at 3. A payload of one decodes as the other, so which one is meant must
    /// come from outside the bytes.
    /// </summary>
    [ProtoContract]
    public class QuestAccepted
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public QuestInfo questInfo;
        [ProtoMember(3)] public bool success;
    }

    /// <summary>
    /// QuestInfo carries a string id at tag 1 and an int qid at tag 3. QuestSubmitRequest sends a
    /// string id, which matches the first of these.
    /// </summary>
    [ProtoContract]
    public class QuestInfo
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public int progress;
        [ProtoMember(3)] public int qid;
        [ProtoMember(4)] public int questType;
    }

    [ProtoContract]
    public class QuestInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class QuestInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public int questPoint;
        [ProtoMember(3)] public List<QuestPointRewardInfo> questPointRewards = new List<QuestPointRewardInfo>();
        [ProtoMember(4)] public List<QuestInfo> quests = new List<QuestInfo>();
        [ProtoMember(5)] public bool success;
    }

    [ProtoContract]
    public class QuestPointRewardInfo
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int itemId;
        [ProtoMember(3)] public bool recved;
    }

    [ProtoContract]
    public class QuestPointRewardRequest
    {
        [ProtoMember(1)] public int rewardid;
    }

    [ProtoContract]
    public class QuestPointRewardResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public RewardInfo reward;
        [ProtoMember(3)] public int rewardid;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class QuestProgressChanged
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public QuestInfo questInfo;
        [ProtoMember(3)] public bool success;
    }

    /// <summary>
    /// The request's questType at tag 2 appears in QuestSubmitResponse as type at tag 5, under a
    /// different name and tag.
    /// </summary>
    [ProtoContract]
    public class QuestSubmitRequest
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public int questType;
    }

    [ProtoContract]
    public class QuestSubmitResponse
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public int questPoint;
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public int type;
    }

    [ProtoContract]
    public class RecvResistBoxRequest
    {
        [ProtoMember(1)] public int id;
    }

    [ProtoContract]
    public class RecvResistBoxResponse
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public RewardInfo rewardInfo;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class RecvWeekBoxRequest
    {
        [ProtoMember(1)] public int id;
    }

    /// <summary>
    /// RecvWeekBoxResponse has only id and reward, with no info or success field, unlike most
    /// replies here. A reward that was not sent decodes as null.
    /// </summary>
    [ProtoContract]
    public class RecvWeekBoxResponse
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public RewardInfo reward;
    }

    /// <summary>
    /// The result request sends wid as an int, and the reply gives token as an int. In the week
    /// battle, by contrast, token is a string in both WeekBattleStartResponse and
    /// WeekBattleEndRequest.
    /// </summary>
    [ProtoContract]
    public class ResistFightResultRequest
    {
        [ProtoMember(1)] public int wid;
        [ProtoMember(2)] public bool win;
    }

    [ProtoContract]
    public class ResistFightResultResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        [ProtoMember(3)] public int token;
        /// <summary>
        /// wave is a nested ResistWaveInfo and is null after decoding when absent, as it is in
        /// StartResistResponse at tag 3.
        /// </summary>
        [ProtoMember(4)] public ResistWaveInfo wave;
        [ProtoMember(5)] public bool win;
    }

    [ProtoContract]
    public class ResistInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class ResistInfoResponse
    {
        [ProtoMember(1)] public int best;
        [ProtoMember(2)] public int current;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public List<int> recvBoxes = new List<int>();
        [ProtoMember(5)] public int resetNumb;
        [ProtoMember(6)] public bool success;
    }

    [ProtoContract]
    public class ResistResetRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class ResistResetResponse
    {
        [ProtoMember(1)] public int current;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public int resetNumb;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class ResistSweepRequest
    {
        [ProtoMember(1)] public int mode;
    }

    [ProtoContract]
    public class ResistSweepResponse
    {
        [ProtoMember(1)] public int current;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
        [ProtoMember(4)] public int token;
    }

    [ProtoContract]
    public class SectionInfoRequest
    {
        [ProtoMember(1)] public string id;
    }

    /// <summary>
    /// sections holds FBSectionInfo entries, each with an int id, unlike the string id of
    /// SectionInfoRequest.
    /// </summary>
    [ProtoContract]
    public class SectionInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<FBSectionInfo> sections = new List<FBSectionInfo>();
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class StartResistRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class StartResistResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        [ProtoMember(3)] public ResistWaveInfo wave;
    }

    [ProtoContract]
    public class WeekBattleEndRequest
    {
        [ProtoMember(1)] public string token;
        [ProtoMember(2)] public List<FightUnitInfo> units = new List<FightUnitInfo>();
        [ProtoMember(3)] public bool win;
    }

    /// <summary>
    /// WeekBattleEndResponse has no success or info field, so its outcome is carried only by win,
    /// score and battleDays. reward is null when not sent.
    /// </summary>
    [ProtoContract]
    public class WeekBattleEndResponse
    {
        [ProtoMember(1)] public int battleDays;
        [ProtoMember(2)] public RewardInfo reward;
        [ProtoMember(3)] public int score;
        [ProtoMember(4)] public List<FightUnitInfo> units = new List<FightUnitInfo>();
        [ProtoMember(5)] public bool win;
    }

    [ProtoContract]
    public class WeekBattleStartRequest
    {
        [ProtoMember(1)] public int diff;
        [ProtoMember(2)] public string pid;
    }

    /// <summary>
    /// WeekBattleStartResponse lists monsters with the full MonsterInfo shape. It carries token as
    /// a string at tag 5, the same type that WeekBattleEndRequest sends at tag 1.
    /// </summary>
    [ProtoContract]
    public class WeekBattleStartResponse
    {
        [ProtoMember(1)] public int day;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public List<MonsterInfo> monsters = new List<MonsterInfo>();
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public string token;
    }
}
