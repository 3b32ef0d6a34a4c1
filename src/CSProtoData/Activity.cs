// Protobuf messages of the game protocol: activities, recharge, rebates, gifts, lottery, VIP and notices.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    /// <summary>
    /// Each class here is a protobuf-net contract; the ProtoMember numbers are the wire tags, so
    /// each must stay fixed and unique within its class, or a peer built against the same layout
    /// decodes values into the wrong members. Field names never go on the wire.
    /// </summary>
    [ProtoContract]
    public class ActivityAllInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class ActivityAllInfoResponse
    {
        /// <summary>
        /// The initializer means a response with no entries yields an empty list, not null;
        /// protobuf-net appends decoded entries to the list it finds.
        /// </summary>
        [ProtoMember(1)] public List<ActivityTagDetail> allInfos = new List<ActivityTagDetail>();
        [ProtoMember(2)] public string info;
        /// <summary>
        /// success and info have no explicit default, so an omitted success reads as false and an
        /// omitted info as null, as in the other responses here.
        /// </summary>
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class ActivityBuyCZRequest
    {
        [ProtoMember(1)] public string pid;
        [ProtoMember(2)] public int tag;
    }

    [ProtoContract]
    public class ActivityBuyCZResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        /// <summary>
        /// tag sits at 3 here but at 2 in ActivityBuyCZRequest, since info and success sort before
        /// it; the two classes cannot share a layout.
        /// </summary>
        [ProtoMember(3)] public int tag;
    }

    /// <summary>
    /// Any field the sender leaves out reads as 0, false or null, so readers cannot tell an unset
    /// field from one sent as zero; protobuf-net does not write such default values either.
    /// </summary>
    [ProtoContract]
    public class ActivityInfo
    {
        [ProtoMember(1)] public long cardEndTime;
        [ProtoMember(2)] public long cardLastRecvTime;
        /// <summary>
        /// card_type comes after cardEndTime and cardLastRecvTime because ordinal order puts '_'
        /// (95) after the capitals 'E' (69) and 'L' (76).
        /// </summary>
        [ProtoMember(3)] public int card_type;
        [ProtoMember(4)] public int collect_cnt;
        [ProtoMember(5)] public int collect_id;
        [ProtoMember(6)] public int consumeDiamond;
        [ProtoMember(7)] public string content;
        [ProtoMember(8)] public int day;
        [ProtoMember(9)] public long endTime;
        [ProtoMember(10)] public int fanliK;
        [ProtoMember(11)] public int id;
        [ProtoMember(12)] public int level;
        [ProtoMember(13)] public int now_collect;
        [ProtoMember(14)] public int now_consumeDiamond;
        [ProtoMember(15)] public int power;
        [ProtoMember(16)] public int price;
        [ProtoMember(17)] public int product_id;
        [ProtoMember(18)] public bool received;
        [ProtoMember(19)] public int rechargeDiamond;
        [ProtoMember(20)] public bool recharged;
        /// <summary>
        /// reward has no initializer, so it is null whenever the sender omits it and must be
        /// checked before use.
        /// </summary>
        [ProtoMember(21)] public RewardInfo reward;
        [ProtoMember(22)] public long startTime;
        [ProtoMember(23)] public int times;
        [ProtoMember(24)] public string title;
        /// <summary>
        /// Because tags follow name order, adding a member such as 'total' and renumbering to keep
        /// that order would move twentyFourRecvTime, unitId and vip off 25-27 and break decoding
        /// against any peer still using the old numbers.
        /// </summary>
        [ProtoMember(25)] public long twentyFourRecvTime;
        [ProtoMember(26)] public int unitId;
        [ProtoMember(27)] public int vip;
    }

    [ProtoContract]
    public class ActivityInfoRequest
    {
        [ProtoMember(1)] public int tag;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class ActivityInfoResponse
    {
        /// <summary>
        /// detail is a single nested message that is null when absent, unlike the initialized list
        /// in ActivityAllInfoResponse.
        /// </summary>
        [ProtoMember(1)] public ActivityTagDetail detail;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class ActivityListRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class ActivityListResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public int now_maxPower;
        [ProtoMember(3)] public bool success;
        /// <summary>
        /// tagInfos is tag 4 because 't' sorts after the 's' of success.
        /// </summary>
        [ProtoMember(4)] public List<ActivityTagInfo> tagInfos = new List<ActivityTagInfo>();
    }

    [ProtoContract]
    public class ActivityTagInfo
    {
        [ProtoMember(1)] public string desc;
        [ProtoMember(2)] public int diamond;
        /// <summary>
        /// start_time and end_time are strings here, while ActivityInfo carries startTime and
        /// endTime as longs; turning either into the other type would change the wire type and make
        /// the field unreadable to the peer.
        /// </summary>
        [ProtoMember(3)] public string end_time;
        [ProtoMember(4)] public int label;
        [ProtoMember(5)] public string start_time;
        [ProtoMember(6)] public int tag;
        [ProtoMember(7)] public int type;
        [ProtoMember(8)] public int vip;
    }

    [ProtoContract]
    public class BulletinRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class BulletinResponse
    {
        [ProtoMember(1)] public List<BulletinInfo> bulletins = new List<BulletinInfo>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class BuyGiftRequest
    {
        /// <summary>
        /// product_id is a length-delimited string here but a varint int in ActivityInfo; the same
        /// name does not make the two fields interchangeable.
        /// </summary>
        [ProtoMember(1)] public string product_id;
    }

    [ProtoContract]
    public class BuyGiftResponse
    {
        /// <summary>
        /// gift and reward are both nested messages and either may be null.
        /// </summary>
        [ProtoMember(1)] public LimitGiftInfo gift;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public string product_id;
        [ProtoMember(4)] public RewardInfo reward;
        [ProtoMember(5)] public bool success;
    }

    [ProtoContract]
    public class CollectChangeNotify
    {
        [ProtoMember(1)] public int count;
        [ProtoMember(2)] public int id;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class DiamondConsumeNotify
    {
        /// <summary>
        /// With a single int field, a message whose diamond is 0 writes no bytes and still decodes
        /// to diamond 0.
        /// </summary>
        [ProtoMember(1)] public int diamond;
    }

    [ProtoContract]
    public class GetLotteryInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GetLotteryInfoResponse
    {
        /// <summary>
        /// These five values reappear in LotteryResponse under tags 2, 3, 5, 6 and 7 rather than
        /// 1-5, because diamond and gold sort in among them there; copying between the two must go
        /// by member, not by tag.
        /// </summary>
        [ProtoMember(1)] public int diamondBaseNumb;
        [ProtoMember(2)] public long diamondFreeNextTime;
        [ProtoMember(3)] public int goldBaseNumb;
        [ProtoMember(4)] public long goldFreeNextTime;
        [ProtoMember(5)] public int goldFreeNumb;
        [ProtoMember(6)] public string info;
        [ProtoMember(7)] public bool success;
    }

    [ProtoContract]
    public class GetOnlineRewardInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GetOnlineRewardInfoResponse
    {
        [ProtoMember(1)] public long recvTime;
        [ProtoMember(2)] public RewardInfo reward;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GetVIPGiftRequest
    {
        [ProtoMember(1)] public int vip;
    }

    [ProtoContract]
    public class GetVIPGiftResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public RewardInfo rewardInfo;
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public int vip;
    }

    [ProtoContract]
    public class LimitGiftInfo
    {
        /// <summary>
        /// item_cnt with item_id and res_cnt with res_type are separate repeated fields; nothing in
        /// the message keeps their lengths equal, so code that walks a pair together must bound it
        /// by both counts.
        /// </summary>
        [ProtoMember(1)] public int cnt;
        [ProtoMember(2)] public int func;
        [ProtoMember(3)] public int id;
        [ProtoMember(4)] public int index;
        [ProtoMember(5)] public List<int> item_cnt = new List<int>();
        [ProtoMember(6)] public List<int> item_id = new List<int>();
        [ProtoMember(7)] public int pic_type;
        [ProtoMember(8)] public int position;
        [ProtoMember(9)] public List<int> res_cnt = new List<int>();
        [ProtoMember(10)] public List<int> res_type = new List<int>();
        [ProtoMember(11)] public long time;
        [ProtoMember(12)] public int type;
    }

    [ProtoContract]
    public class LimitGiftRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class LimitGiftResponse
    {
        [ProtoMember(1)] public List<LimitGiftInfo> giftInfos = new List<LimitGiftInfo>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class LotteryRequest
    {
        /// <summary>
        /// method and mode come back in LotteryResponse at tags 9 and 10.
        /// </summary>
        [ProtoMember(1)] public int method;
        [ProtoMember(2)] public int mode;
    }

    [ProtoContract]
    public class LotteryResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public int diamondBaseNumb;
        [ProtoMember(3)] public long diamondFreeNextTime;
        [ProtoMember(4)] public int gold;
        [ProtoMember(5)] public int goldBaseNumb;
        [ProtoMember(6)] public long goldFreeNextTime;
        [ProtoMember(7)] public int goldFreeNumb;
        [ProtoMember(8)] public string info;
        [ProtoMember(9)] public int method;
        [ProtoMember(10)] public int mode;
        [ProtoMember(11)] public RewardInfo rewardInfo;
        [ProtoMember(12)] public bool success;
    }

    [ProtoContract]
    public class NoticeArg
    {
        /// <summary>
        /// value is always a string on the wire, whatever number type holds.
        /// </summary>
        [ProtoMember(1)] public int type;
        [ProtoMember(2)] public string value;
    }

    [ProtoContract]
    public class NoticeNotify
    {
        /// <summary>
        /// Args is tag 1 and content tag 2 because ordinal order puts capital 'A' (65) before
        /// lowercase 'c' (99); AimReward in QiRiInfoResponse gets tag 1 ahead of actually_day the
        /// same way.
        /// </summary>
        [ProtoMember(1)] public List<NoticeArg> Args = new List<NoticeArg>();
        [ProtoMember(2)] public string content;
        [ProtoMember(3)] public int id;
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public int type;
    }

    [ProtoContract]
    public class QiRiInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class QiRiInfoResponse
    {
        [ProtoMember(1)] public List<QiRiWalfareInfo> AimReward = new List<QiRiWalfareInfo>();
        [ProtoMember(2)] public int actually_day;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public bool joined;
        /// <summary>
        /// AimReward and lists are both lists of QiRiWalfareInfo and both start empty rather than
        /// null.
        /// </summary>
        [ProtoMember(5)] public List<QiRiWalfareInfo> lists = new List<QiRiWalfareInfo>();
        [ProtoMember(6)] public bool success;
    }

    [ProtoContract]
    public class RebateInfo
    {
        [ProtoMember(1)] public string end_time;
        [ProtoMember(2)] public int id;
        [ProtoMember(3)] public List<int> item_cnt = new List<int>();
        [ProtoMember(4)] public List<int> item_id = new List<int>();
        /// <summary>
        /// p is a float and so a fixed 32-bit value on the wire, while re and times are varints;
        /// changing p to double or int would change its wire type.
        /// </summary>
        [ProtoMember(5)] public float p;
        [ProtoMember(6)] public int re;
        [ProtoMember(7)] public List<int> res_cnt = new List<int>();
        [ProtoMember(8)] public List<int> res_type = new List<int>();
        [ProtoMember(9)] public string start_time;
        [ProtoMember(10)] public int times;
    }

    [ProtoContract]
    public class RebateInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class RebateInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<RebateInfo> list = new List<RebateInfo>();
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class RebateNotify
    {
        [ProtoMember(1)] public int cnt;
        [ProtoMember(2)] public int id;
    }

    [ProtoContract]
    public class ReceiveActivityRewardRequest
    {
        /// <summary>
        /// These three fields and tags match ReceiveRewardRequest exactly; protobuf bytes carry no
        /// type name, so a payload of one decodes as the other and only the message type chosen by
        /// the receiver tells them apart.
        /// </summary>
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int tag;
        [ProtoMember(3)] public int type;
    }

    [ProtoContract]
    public class ReceiveActivityRewardResponse
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public RewardInfo reward;
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public int tag;
        [ProtoMember(6)] public int type;
    }

    [ProtoContract]
    public class ReceiveAimRewardRequest
    {
        [ProtoMember(1)] public int id;
    }

    [ProtoContract]
    public class ReceiveAimRewardResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public RewardInfo reward;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class ReceiveRewardRequest
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int tag;
        [ProtoMember(3)] public int type;
    }

    [ProtoContract]
    public class ReceiveRewardResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public int id;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public RewardInfo reward;
        [ProtoMember(5)] public bool success;
        [ProtoMember(6)] public int tag;
        [ProtoMember(7)] public int type;
    }

    [ProtoContract]
    public class ReceiveWalfareRequest
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class ReceiveWalfareResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public int id;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public RewardInfo reward;
        [ProtoMember(5)] public bool success;
        [ProtoMember(6)] public int times;
        [ProtoMember(7)] public int type;
    }

    [ProtoContract]
    public class RechargeAllRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class RechargeAllResponse
    {
        [ProtoMember(1)] public List<RechargeTagDetail> details = new List<RechargeTagDetail>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class RechargeInfo
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int recharge_times;
    }

    [ProtoContract]
    public class RechargeInfoRequest
    {
        /// <summary>
        /// The only field is named id where most requests here use pid; only tag 1 travels, so the
        /// name makes no difference to the encoding.
        /// </summary>
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class RechargeInfoResponse
    {
        [ProtoMember(1)] public string info;
        /// <summary>
        /// rechargeDiamond is a float, fixed 32-bit on the wire, while ActivityInfo.rechargeDiamond
        /// is a varint int.
        /// </summary>
        [ProtoMember(2)] public float rechargeDiamond;
        [ProtoMember(3)] public List<RechargeInfo> rechargeInfos = new List<RechargeInfo>();
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class RechargeResponse
    {
        [ProtoMember(1)] public int cnt;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class RechargeTagDetail
    {
        /// <summary>
        /// Both lists start empty, so a detail may carry activities, gifts, both or neither without
        /// null checks on the lists themselves.
        /// </summary>
        [ProtoMember(1)] public List<ActivityInfo> activities = new List<ActivityInfo>();
        [ProtoMember(2)] public List<LimitGiftInfo> gifts = new List<LimitGiftInfo>();
        [ProtoMember(3)] public int tag;
        [ProtoMember(4)] public int type;
    }

    [ProtoContract]
    public class RecvOnlineRewardRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class RecvOnlineRewardResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public long nextRecvTime;
        /// <summary>
        /// nextReward and reward are both RewardInfo and each is null when omitted.
        /// </summary>
        [ProtoMember(3)] public RewardInfo nextReward;
        [ProtoMember(4)] public RewardInfo reward;
        [ProtoMember(5)] public bool success;
    }

    [ProtoContract]
    public class RemainTimeNotify
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
        [ProtoMember(4)] public int times;
    }

    [ProtoContract]
    public class TimesUpNotify
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int lv;
        [ProtoMember(3)] public int type;
        [ProtoMember(4)] public string unitid;
    }

    [ProtoContract]
    public class VIPInfoChangedNotify
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public int newVipExp;
        /// <summary>
        /// newVipExp comes before newVipLv because 'E' (69) sorts before 'L' (76).
        /// </summary>
        [ProtoMember(3)] public int newVipLv;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class VIPInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class VIPInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public int nextLvExp;
        /// <summary>
        /// receivedGifts is a plain list; nothing here prevents the same int appearing twice.
        /// </summary>
        [ProtoMember(3)] public List<int> receivedGifts = new List<int>();
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public int vipExp;
        /// <summary>
        /// vipLevel is tag 6 here because vipExp and success sort before it, while the level in
        /// VIPInfoChangedNotify sits at tag 3.
        /// </summary>
        [ProtoMember(6)] public int vipLevel;
    }
}
