/// <summary>
/// Row of the item table (Table.GetItemInfo); an ID of 0 means not found. Owned items also carry
/// the server's values (ItemData.InsertItem).
/// </summary>
public struct ItemInfo
{
    public int ID;
    public string ItemName;
    public string ItemDesc;
    public int BagType;
    public int Itemtype;
    public int ItemProp;
    public int Icon;
    public bool CanUse;
    public int ComineItemID;
    public int CombineItemCount;
    public int OverlapNumber;
    public int SellPrice;
    public int price;
    public int costGold;
    public int UseGetId;
    public int GetNumber;
    public string OutputLevel1;
    public string OutputLevel2;
    public string OutputLevel3;
    public string reduceTime;
}

/// <summary>An item in the player's bag.</summary>
public class Item
{
    public string ServerID;
    public int ItemID;
    public int Count;
    public ItemInfo itemInfo;
}

/// <summary>An item shown in a "you got" list.</summary>
public class CommonItem
{
    public int id;
    public string name;
    public int icon;
    public int count;
}

/// <summary>An item of a reward (mail attachment, activity, online reward).</summary>
public struct RewardItem
{
    public int id;
    public string name;
    public int type;
    public int quality;
    public int icon;
    public int count;
}

/// <summary>A resource of a reward: resource type (Game.JUNXU, Game.IRON, ...) and amount.</summary>
public struct MailResItem
{
    public int type;
    public int count;
}

/// <summary>An item given back when a unit is dismissed.</summary>
public class RestitutionItem
{
    public int itemID;
    public int count;
}

/// <summary>Notice of the bag replies (sell, combine, use, count change).</summary>
public class ItemeDataReflctive : IMessageReflectiveParaInterface
{
    public int CMD { get; set; }
    public string ServerID;
    public string MergeID;
}

/// <summary>A bag notice tab.</summary>
public class NoticeItem
{
}
