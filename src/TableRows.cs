using System.Collections.Generic;

// Rows read from the data tables by Table.

/// <summary>Row of the level table; a LevelID of 0 means not found.</summary>
public struct LevelTableRecord
{
    public int LevelID;
    public int LevelType;
    public int SectionID;
    public string SectionName;
    public string LevelName;
    public string LevelDesc;
    public string LevelIcon;
    public string MiniMapName;
    public int PlayerLevel;
    public int OilCost;
    public int FightCount;
    public int NeedForce;
    public int exp;
    public int AwardGold;
    public int AwardItemId;
    public int OverTime;
    public int TwoStarTime;
    public int ThreeStarTime;
    public int NeedSaoDangPoint;
    public int ForeLevelID;
    public string SceneResFileName;
    public string SceneFightInfoFielName;
    public string SceneName;
    public string ItemIDList;
}

/// <summary>Star rewards of a chapter: stars needed and diamonds given, per tier.</summary>
public class ChapterAward
{
    public int awardStar1;
    public int awardStar2;
    public int awardStar3;
    public int awardNumber1;
    public int awardNumber2;
    public int awardNumber3;
}

/// <summary>A function that opens at a player level.</summary>
public class OpenFuncInfo
{
    public string name;
    public string desc;
    public int lv;
}

/// <summary>One line of a level's story dialogue.</summary>
public class Plot
{
    public int taskID;
    public string iconName;
    public string npcIcon;
    public string npcName;
    public string Text;
    public bool isMine;
}

/// <summary>One step of the new-player guide.</summary>
public class Guide
{
    public int level;
    public string parentName;
    public string name;
    public string audioClipName;
    public string grideText;
    public bool inFight;
    public bool needSave;
    public string mapOBJName;
    public float progress;
    public float logID;
    public string logText;
    public string offset;
    public int jumpType;
    public float jumpProgress;
    public int fingerType;
    public int headPos;
}

/// <summary>Row of the main or daily task table; a taskID of 0 means not found.</summary>
public class TaskItemData
{
    public int taskID;
    public string taskName;
    public string taskDesc;
    public string iconName;
    public int finishStepNumber;
    public string taskJumpType;
    public int esp;
    public int gold;
    public int dim;
    public int supply;
    public int iron;
    public int oil;
    public int activeValue;
    public string rewardItemList;
    public string rewardItemNumberList;
}

/// <summary>A function unlocked at a VIP level.</summary>
public class VipOpenRecord
{
    public int vipLevel;
    public int funcType;
}

/// <summary>Row of the ladder (TianTi) rank table.</summary>
public class TianTiTableItem
{
    public int rankID;
    public string rankName;
    public int rankLevel;
    public string icon;
    public int rankExp;
    public float rankNumber;
    public int reaOverDecreaseExp;
    public int fightAwardID;
    public int fightWinAwardID;
    public int reasonAwardID;
    public string reasonAwardShowIDList;
    public string reasonAwardShowNumberList;
}

/// <summary>Score that unlocks a unit.</summary>
public class UnlockTableData
{
    public int ID;
    public int unlockScore;
}

/// <summary>Row of the legion-war resource point table.</summary>
public class ResPointTableRecord
{
    public string name;
    public int level;
    public int allHp;
    public int resID;
    public int allResCount;
    public string icon;
    public string modelName;
}

/// <summary>Weekly battle (ZhouChang) setup of a day and difficulty.</summary>
public class ZhouChangeTableData
{
    public List<int> canFightArmyTypelist;
    public List<int> itemIDList;
    public List<int> itemCountList;
}

/// <summary>Row of the recharge table: one purchasable product.</summary>
public class ChongZhiTableItemData
{
    public int ID;
    public int type;
    public string name;
    public float price;
    public int goods;
    public int firstPresentCount;
    public string desc1;
    public int presentCount;
    public string desc2;
    public string symbol;
    public string orderID;
    public string icon;
    public string size;
    public string currencyType;
}

/// <summary>Row of the month-card table.</summary>
public class RechargeCard
{
    public int id;
    public int tag;
    public int card_type;
    public int overlay;
    public int[] res_type;
    public int[] res_cnt;
    public int[] item_id;
    public int[] item_cnt;
    public int day;
    public int product_id;
}
