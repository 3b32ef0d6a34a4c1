/*
 * Plain client-side records for activities and the seven-day welfare lists, plus two ProtoBuf
 * contracts for the server's replies. ActivityDataInfo holds one tag's state with its ActivitInfo
 * entries and carries most fields of ActivityTagDetail. QiRIWaleInfo likewise follows
 * QiRiWalfareInfo. Several names differ between the pairs (reveived and received, replenishTime
 * and replenishedTime), so values cannot be matched by name alone. ActDataReflective implements
 * the message parameter interface that protocol listeners such as Combine receive and tell apart
 * by CMD.
 */
using System.Collections.Generic;
using ProtoBuf;

/// <summary>One entry (goal, gift, card) of an activity, copied from the server's ActivityInfo.</summary>
public class ActivitInfo
{
    public int id;
    public long startTime;
    public long endTime;
    public int level;
    public int day;
    public int vip;
    public string title;
    public string content;
    public bool received;
    public bool recharged;
    public int fanliK;
    public int unitId;
    public long cardEndTime;
    public long cardLastRecvTime;
    public int countDiomon;
    public int consumeDimon;
    public int nowDimon;
    public int fightPower;
    public int collect_id;
    public int collect_cnt;
    public int now_collect;
    public int cardType;
    public int product_id;
    public long twentyFourRecvTime;
    public int price;
    public int backTimes;
    /// <summary>
    /// Starts as an empty RewardInfo rather than null, so an entry without a reward can still be
    /// read without a null check.
    /// </summary>
    public RewardInfo reward = new RewardInfo();
}

/// <summary>The state of one activity tag and its entries.</summary>
public class ActivityDataInfo
{
    public int tag;
    public int type;
    public long lastRecvDay;
    public bool boughtCZ;
    public int popup;
    public int actually_day;
    public int seven_day;
    public int replenishTime;
    public int now_replenishTime;
    /// <summary>
    /// Never null on a fresh object; a tag with no entries has an empty list.
    /// </summary>
    public List<ActivitInfo> activities = new List<ActivitInfo>();
}

/// <summary>An activity tab, copied from the server's ActivityTagInfo.</summary>
public class ActivityTagInfo
{
    public int type;
    public int tag;
    public int label;
    public int vip;
    public int diamond;
    public string descContent;
    public string start_time;
    public string end_time;
}

/// <summary>A seven-day welfare or aim entry, copied from QiRiWalfareInfo.</summary>
public class QiRIWaleInfo
{
    public int id;
    public int type;
    public int day;
    public bool reveived;
    public int product_id;
    public int mission_type;
    public int jump;
    public int process;
    public int now_process;
    public int diamond;
    public int discount;
    public int value;
    public string desc;
    public int buyLimet;
    public RewardInfo reward = new RewardInfo();
}

/// <summary>Notice of the activity data (replies, red points, tag and entry that changed).</summary>
public class ActDataReflective : IMessageReflectiveParaInterface
{
    public int CMD { get; set; }
    public int TYPE { get; set; }
    public int Tag { get; set; }
    public int ID { get; set; }
    public bool IsShow { get; set; }
}

/// <summary>Server detail of one activity tag (ActivityInfoResponse.detail).</summary>
[ProtoContract]
public class ActivityTagDetail
{
    /// <summary>
    /// The ProtoMember numbers are wire tags, and here they run in alphabetical order of the field
    /// names. A new field needs a new, unused number, because renumbering would misread server
    /// messages. protobuf-net leaves this uninitialised list null when a message carries no
    /// activities.
    /// </summary>
    [ProtoMember(1)] public List<CSProtoData.ActivityInfo> activities;
    [ProtoMember(2)] public int actually_day;
    [ProtoMember(3)] public bool boughtCZ;
    [ProtoMember(4)] public long lastRecvDay;
    [ProtoMember(5)] public int now_signTime;
    [ProtoMember(6)] public int popup;
    [ProtoMember(7)] public int replenishedTime;
    [ProtoMember(8)] public int seven_day;
    [ProtoMember(9)] public int tag;
    [ProtoMember(10)] public int type;
}

/// <summary>Server entry of the seven-day welfare and aim lists.</summary>
[ProtoContract]
public class QiRiWalfareInfo
{
    [ProtoMember(1)] public int day;
    [ProtoMember(2)] public string desc;
    [ProtoMember(3)] public int diamond;
    [ProtoMember(4)] public int discount;
    [ProtoMember(5)] public int id;
    [ProtoMember(6)] public int jump;
    [ProtoMember(7)] public int mission_type;
    [ProtoMember(8)] public int now_process;
    [ProtoMember(9)] public int process;
    [ProtoMember(10)] public int product_id;
    [ProtoMember(11)] public bool received;
    /// <summary>
    /// Unlike QiRIWaleInfo.reward, this has no initializer, so it stays null when the message
    /// carries no reward.
    /// </summary>
    [ProtoMember(12)] public CSProtoData.RewardInfo reward;
    /// <summary>
    /// times has no matching field in QiRIWaleInfo.
    /// </summary>
    [ProtoMember(13)] public int times;
    [ProtoMember(14)] public int type;
    [ProtoMember(15)] public int value;
}
