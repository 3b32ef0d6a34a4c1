using System.Collections.Generic;

/// <summary>What a won battle gave, shown by FightWin.</summary>
public struct FightResInfo
{
    public struct ItemInfo
    {
        public int itemID;
        public string name;
        public string iconName;
        public int count;
    }

    public string lName;
    public int StarCount;
    public int Exp;
    public int gold;
    public int iron;
    public int supply;
    public int xiangyan;
    public int token;

    private List<ItemInfo> items;
    /// <summary>Created on first use, so a FightResInfo made with default can be added to.</summary>
    public List<ItemInfo> itemList
    {
        get { if (items == null) items = new List<ItemInfo>(); return items; }
        set { items = value; }
    }
}

/// <summary>What a won tower (PaTa) floor gave, shown by PataFightWin.</summary>
public struct PataFightResInfo
{
    public struct ItemInfo
    {
        public int itemID;
        public string iconName;
        public int count;
    }

    public int StarCount;
    public int GoupaiCount;
    public int iron;
    public int supply;
    public List<ItemInfo> itemList;
}
