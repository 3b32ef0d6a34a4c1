using System.Collections.Generic;
using ProtoBuf;

// Server replies that only GameData reads (resources, rename, purchases of resources, chest contents,
// player attributes, ladder info). As in the other protocol files, fields are declared in ordinal
// order of their names and numbered 1, 2, 3 ... in that order.
namespace CSProtoData
{
    /// <summary>
    /// S2CGETRESRESPONSE: the player's whole state, sent at login and whenever resources must be
    /// read again.
    /// </summary>
    [ProtoContract]
    public class ResResponse
    {
        [ProtoMember(1)] public int camp;
        [ProtoMember(2)] public int diamond;
        [ProtoMember(3)] public int exp;
        [ProtoMember(4)] public int gold;
        [ProtoMember(5)] public int groupMoney;
        [ProtoMember(6)] public string icon;
        [ProtoMember(7)] public string info;
        [ProtoMember(8)] public int iron;
        [ProtoMember(9)] public int level;
        [ProtoMember(10)] public int mainTaskId;
        [ProtoMember(11)] public string nickyName;
        [ProtoMember(12)] public int oil;
        [ProtoMember(13)] public int renameCount;
        [ProtoMember(14)] public int resistMaxWave;
        [ProtoMember(15)] public int sex;
        [ProtoMember(16)] public bool success;
        [ProtoMember(17)] public int supply;
        [ProtoMember(18)] public int tobacco;
        [ProtoMember(19)] public int token;
    }

    /// <summary>
    /// S2CRENAMERESPONSE: icon is set for an icon change, nickyName for a rename.
    /// </summary>
    [ProtoContract]
    public class RenameAndIconResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public string icon;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public string nickyName;
        [ProtoMember(5)] public int renameCount;
        [ProtoMember(6)] public bool success;
    }

    /// <summary>
    /// Today's diamond purchases of one resource type (1 supply, 2 iron, 4 gold, 5 oil).
    /// </summary>
    [ProtoContract]
    public class ResPurchaseInfo
    {
        [ProtoMember(1)] public int cost;
        [ProtoMember(2)] public int count;
        [ProtoMember(3)] public int remainTimes;
        [ProtoMember(4)] public int times;
        [ProtoMember(5)] public int type;
    }

    /// <summary>
    /// S2CPURCHASEINFO
    /// </summary>
    [ProtoContract]
    public class ResPurchaseInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<ResPurchaseInfo> infos = new List<ResPurchaseInfo>();
        [ProtoMember(3)] public bool success;
    }

    /// <summary>
    /// S2CBUYRESPONSE: remain is the new total of the bought resource, purchaseInfo the next
    /// purchase of that type.
    /// </summary>
    [ProtoContract]
    public class BuyResResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public ResPurchaseInfo purchaseInfo;
        [ProtoMember(4)] public int remain;
        [ProtoMember(5)] public bool success;
        [ProtoMember(6)] public int type;
    }

    /// <summary>
    /// S2CEXCHANGERESPONSE: items of itemId turned into the resource type; remain is the new
    /// resource total and itemCnt the items left.
    /// </summary>
    [ProtoContract]
    public class ExchangeResResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public int itemCnt;
        [ProtoMember(4)] public int itemId;
        [ProtoMember(5)] public int remain;
        [ProtoMember(6)] public bool success;
        [ProtoMember(7)] public int type;
    }

    /// <summary>
    /// S2CITEMRANDOMRESPONSE: what a chest item can give. ress/ressCnt and itemIds/itemCnt are
    /// parallel lists; all says whether every entry is given rather than one at random.
    /// </summary>
    [ProtoContract]
    public class ItemRandomInfoResponse
    {
        [ProtoMember(1)] public bool all;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public List<int> itemCnt = new List<int>();
        [ProtoMember(4)] public List<int> itemIds = new List<int>();
        [ProtoMember(5)] public List<int> ress = new List<int>();
        [ProtoMember(6)] public List<int> ressCnt = new List<int>();
        [ProtoMember(7)] public bool success;
    }

    /// <summary>
    /// S2CPLAYERATTRIBUTECHANGENOTIFY: the player's level and experience after a gain.
    /// </summary>
    [ProtoContract]
    public class PlayerAttributeChangeNotify
    {
        [ProtoMember(1)] public int exp;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public int level;
        [ProtoMember(4)] public bool success;
    }

    /// <summary>
    /// S2C_GET_LADDER_INFO_RESPONSE: the player's ladder rank, score and challenges left today.
    /// </summary>
    [ProtoContract]
    public class GetLadderInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public int ladderScore;
        [ProtoMember(3)] public int militaryRank;
        [ProtoMember(4)] public int remainTimes;
        [ProtoMember(5)] public bool success;
    }
}
