// Protobuf messages of the game protocol: items, rewards, resources and the mall.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    /// <summary>
    /// When reward is absent from the bytes it stays null after decoding, because only the list
    /// fields of these messages have initializers. Reading reward.items without a null check can
    /// therefore throw.
    /// </summary>
    [ProtoContract]
    public class BuyBoxResponse
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public int remain;
        [ProtoMember(4)] public RewardInfo reward;
        [ProtoMember(5)] public bool success;
    }

    /// <summary>
    /// The reply BuyItemResponse repeats id and type, but type sits at tag 2 here and at tag 6
    /// there. Each class numbers its own sorted names, so a field's tag must always be read from
    /// its own class.
    /// </summary>
    [ProtoContract]
    public class BuyItemRequest
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class BuyItemResponse
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public int remain;
        [ProtoMember(4)] public int res_type;
        [ProtoMember(5)] public bool success;
        [ProtoMember(6)] public int type;
    }

    [ProtoContract]
    public class ItemAmountChangedNotify
    {
        [ProtoMember(1)] public string info;
        /// <summary>
        /// The initializer means decoding never leaves this null. protobuf-net adds each decoded
        /// ItemInfo to the existing list, so a notify with no items yields an empty list.
        /// </summary>
        [ProtoMember(2)] public List<ItemInfo> items = new List<ItemInfo>();
        [ProtoMember(3)] public bool success;
    }

    /// <summary>
    /// ItemInfo carries two identifiers of different types: id as a string at tag 3 and tid as an
    /// int at tag 10. The string id has the same type as the id of MergeItemRequest,
    /// SellItemRequest and UseItemRequest.
    /// </summary>
    [ProtoContract]
    public class ItemInfo
    {
        [ProtoMember(1)] public string desc;
        [ProtoMember(2)] public int icon;
        [ProtoMember(3)] public string id;
        [ProtoMember(4)] public int lap;
        [ProtoMember(5)] public string name;
        [ProtoMember(6)] public int overlap;
        [ProtoMember(7)] public int price;
        [ProtoMember(8)] public int quality;
        [ProtoMember(9)] public int synthCost;
        [ProtoMember(10)] public int tid;
        [ProtoMember(11)] public int type;
        /// <summary>
        /// A false value and an absent field decode alike, so the reader cannot tell whether
        /// useable was sent.
        /// </summary>
        [ProtoMember(12)] public bool useable;
    }

    /// <summary>
    /// Here id is an int, unlike the string id of ItemInfo, so one cannot be passed for the other
    /// without a conversion.
    /// </summary>
    [ProtoContract]
    public class ItemRandomInfoRequest
    {
        [ProtoMember(1)] public int id;
    }

    [ProtoContract]
    public class MallInfoRequest
    {
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class MallInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<MallShopInfo> items = new List<MallShopInfo>();
        [ProtoMember(3)] public bool success;
    }

    /// <summary>
    /// MallShopInfo is shared by MallInfoResponse.items and MallShopRefreshResponse.shops, so
    /// changing its fields changes the shape of both replies. In ordinal name order, id at tag 2
    /// precedes item_id at tag 3 because 'd' sorts before 't'.
    /// </summary>
    [ProtoContract]
    public class MallShopInfo
    {
        [ProtoMember(1)] public int count;
        [ProtoMember(2)] public int id;
        [ProtoMember(3)] public int item_id;
        [ProtoMember(4)] public int limit_cnt;
        [ProtoMember(5)] public int res_cnt;
        [ProtoMember(6)] public int res_type;
        [ProtoMember(7)] public int type;
    }

    [ProtoContract]
    public class MallShopRefreshRequest
    {
        [ProtoMember(1)] public string pid;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class MallShopRefreshResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<MallShopInfo> shops = new List<MallShopInfo>();
        [ProtoMember(3)] public bool success;
        [ProtoMember(4)] public int type;
    }

    [ProtoContract]
    public class MergeItemRequest
    {
        [ProtoMember(1)] public bool all;
        [ProtoMember(2)] public string id;
    }

    [ProtoContract]
    public class MergeItemResponse
    {
        [ProtoMember(1)] public int gold;
        [ProtoMember(2)] public string id;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public int mergedItemCount;
        [ProtoMember(5)] public int mergedItemId;
        [ProtoMember(6)] public int remain;
        [ProtoMember(7)] public bool success;
    }

    [ProtoContract]
    public class PkgInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class PkgInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<ItemInfo> items = new List<ItemInfo>();
        [ProtoMember(3)] public bool success;
    }

    /// <summary>
    /// ResInfo pairs a type with a count. RewardInfo.res holds a list of them, so one reward can
    /// hold several such entries.
    /// </summary>
    [ProtoContract]
    public class ResInfo
    {
        [ProtoMember(1)] public int count;
        [ProtoMember(2)] public int type;
    }

    /// <summary>
    /// RewardInfo is embedded by many replies, among them BuyBoxResponse, UseItemResponse, the
    /// level and quest replies, Mail.attachment and PayPartyResponse. A change to its tags
    /// therefore alters all of them at once. Each of its three lists decodes as empty rather than
    /// null.
    /// </summary>
    [ProtoContract]
    public class RewardInfo
    {
        [ProtoMember(1)] public int exp;
        [ProtoMember(2)] public List<RewardItem> items = new List<RewardItem>();
        [ProtoMember(3)] public List<ResInfo> res = new List<ResInfo>();
        [ProtoMember(4)] public List<UnitInfo> units = new List<UnitInfo>();
    }

    [ProtoContract]
    public class RewardItem
    {
        [ProtoMember(1)] public int count;
        [ProtoMember(2)] public int icon;
        [ProtoMember(3)] public int id;
        [ProtoMember(4)] public string name;
        [ProtoMember(5)] public int quality;
        [ProtoMember(6)] public int type;
    }

    [ProtoContract]
    public class SellItemRequest
    {
        [ProtoMember(1)] public int count;
        [ProtoMember(2)] public string id;
    }

    [ProtoContract]
    public class SellItemResponse
    {
        [ProtoMember(1)] public int gold;
        [ProtoMember(2)] public string id;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public int remain;
        [ProtoMember(5)] public bool success;
    }

    [ProtoContract]
    public class UseItemRequest
    {
        [ProtoMember(1)] public int cnt;
        [ProtoMember(2)] public string id;
    }

    /// <summary>
    /// rewardInfo at tag 4 and unitInfo at tag 6 are independent nested messages, each null when
    /// absent, so a reader has to check both.
    /// </summary>
    [ProtoContract]
    public class UseItemResponse
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public int lap;
        [ProtoMember(4)] public RewardInfo rewardInfo;
        [ProtoMember(5)] public bool success;
        [ProtoMember(6)] public UnitInfo unitInfo;
    }
}
