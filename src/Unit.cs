using System.Collections.Generic;

/// <summary>
/// One of the player's units (CampData). The fighting stats (number, hp, att, ...) are kept
/// encrypted with Common.Encrypt and read back with Common.Decrypt.
/// </summary>
public class Unit
{
    public string id;
    public int tid;
    public string name;
    public string desc;
    public int level;
    public int exp;
    public int star;
    public int rank;
    public int claz;
    public int nation;
    public int army_type;
    public int type_detail;
    public int defenceType;
    public int count;
    public int army_Count;
    public int power;
    public int exist;
    public int pvpFightPoint;
    public int nationBufferID;
    public byte[] number;
    public byte[] hp;
    public byte[] att;
    public byte[] defence;
    public byte[] crit;
    public byte[] cd;
    public byte[] distance;
    public byte[] r;
    public byte[] rev;
    public byte[] rev_body;
    public byte[] speed;
    public byte[] emergy;
    public float crit_hurt;
    public float hurt_add;
    public float hurt_sub;
    public float hurt_multiple;
    public int critValue;
    public int hurtAddinValue;
    public int hurtReduceValue;
    public float off;
    public int mob;
    public float hp_add;
    public float att_add;
    public float def_add;
    public float hp_growth;
    public float att_growth;
    public float defence_growth;
    public float last_time;
    public int bullet_count;
    public int addhp;
    public int addatk;
    public int adddfs;
    public List<int> skillList;
    public List<EquitInfo> equitInfo;
    public List<int> equipIDList;
}

/// <summary>One equipment slot of a unit.</summary>
public class EquitInfo
{
    public string id;
    public int equipID;
    public int level;
}

/// <summary>Row of the unit resource table: icon and model names by unit id.</summary>
public class UnitRes
{
    public int UnitID;
    public int IconID;
    public string PrefabName;
    public float Scale;
    public string AttRadioName;
    public string MoveRadioName;
    public string DeadModleName;
}

/// <summary>Row of the unit (nature) table, see Table.GetNatureTableInfo.</summary>
public class NatureItem
{
    public int SolderID;
    public string SoliderName;
    public int Type;
    public int Country;
    public int StarWr;
    public int FireBasics;
    public int DefeateBasics;
    public int HealthBasics;
    public float CirtBasics;
    public float CirtHurtBasics;
    public float HurtUp;
    public float HurtLose;
    public int armourType;
    public int Through;
    public int ReloadTime;
    public float AttackDiatance;
    public float HurtRadius;
    public float AttackOffset;
    public int TurretSpeed;
    public int TurningSpeed;
    public float MovingSpeed;
    public int Mobility;
    public float HealthAddition;
    public float AttackAddition;
    public float DefeatAddtion;
    public int BasicAttackGroth;
    public int BasicDefeatGroth;
    public int BasicHealthGroth;
    public int ArmType;
    public int Count;
    public int durability;
    public string Desc;
    public string buildRes;
    public string buildResCount;
    public int buildTime;
    public int fightValue;
    public string groupFightRestResCount;
    public int seckillPrice;
    public string equipIDList;
}

/// <summary>Damage factor of a unit against one army type.</summary>
public class NatureFoe
{
    public int armyType;
    public float value;
}

/// <summary>Cost of raising one equipment slot by a level.</summary>
public class EquipLevelupInfo
{
    public int itemID;
    public int itemNumber;
    public int resCount;
}

/// <summary>What the next unit level costs and gives.</summary>
public class NextLevelInfo
{
    public int nextGold;
    public int nextDiamond;
    public int nextExp;
    public int getExp;
    public int nextAtk;
    public int nextDfs;
    public int nextHp;
}

/// <summary>Stats after an upgrade, from Common.GetUnitUpgradeInfo.</summary>
public class UnitUpgradeInfo
{
    public int atk;
    public int dfs;
    public int hp;
}

/// <summary>Stat bonus of a unit class (flat and percent).</summary>
public class UnitClazPowerData
{
    public int atk;
    public float atk_p;
    public int dfs;
    public float dfs_p;
    public int hp;
    public float hp_p;
}

/// <summary>Monster stats, from the level monster table or a server MonsterInfo.</summary>
public class MonsterAbility
{
    public int MonsterID;
    public string MonsterName;
    public int MonsterType;
    public int SubMonsterType;
    public int Nation;
    public string Desc;
    public int MonsterLevel;
    public int DefType;
    public int level;
    public int defenceType;
    public int hp;
    public int att;
    public int dfs;
    public float BaoJiRate;
    public float BaoJiDamage;
    public float DamageAddin;
    public float DamageSubscribe;
    public float ChuanTouForce;
    public int critValue;
    public int hurtAddinValue;
    public int hurtReduceValue;
    public float CDTime;
    public float Distance;
    public float Redius;
    public float AttOffset;
    public float Rav;
    public float RavBody;
    public float Speed;
    public float energy;
    public int UnitCount;
    public float AttackContinueTime;
    public int AttackTimes;
    public string MonsterPrefabName;
    public string DeadModelName;
    public float scale;
    public string AttRadioName;
    public string MoveRadioName;
    public List<int> skillList;
}

/// <summary>An NPC placed by a level's fight file (JSON).</summary>
public class NPCInfo
{
    public int id;
    public int unitType;
    public string name;
    public string attackTargetName;
    public float posx;
    public float posy;
    public float posz;
    public float quaternionx;
    public float quaterniony;
    public float quaternionz;
    public float quaternionw;
    public float cdtime;
    public float attackcontinueTime;
    public int attackTimes;
}
