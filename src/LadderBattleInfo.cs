using System.Collections.Generic;
using ProtoBuf;

// Battle data carried by the PVP, beachhead and tower messages.

/// <summary>A past ladder (TianTi) battle of the player.</summary>
[ProtoContract]
public class LadderBattleInfo
{
    [ProtoMember(1)] public long battleOverTime;
    [ProtoMember(2)] public string enemyIcon;
    [ProtoMember(3)] public int enemyLadderScoreAfter;
    [ProtoMember(4)] public int enemyLadderScoreBefore;
    [ProtoMember(5)] public int enemyLevel;
    [ProtoMember(6)] public string enemyName;
    [ProtoMember(7)] public string enemySerName;
    [ProtoMember(8)] public int enemyVIP;
    [ProtoMember(9)] public int myLadderScoreAfter;
    [ProtoMember(10)] public int myLadderScoreBefore;
    [ProtoMember(11)] public int myLevel;
    [ProtoMember(12)] public string mySerName;
    [ProtoMember(13)] public int myVIP;
    [ProtoMember(14)] public bool win;
}

/// <summary>One side of a finished ladder battle.</summary>
[ProtoContract]
public class LadderPlayerBattleInfo
{
    [ProtoMember(1)] public int deltaScore;
    [ProtoMember(2)] public string icon;
    [ProtoMember(3)] public int ladderScore;
    [ProtoMember(4)] public int level;
    [ProtoMember(5)] public int militaryRank;
    [ProtoMember(6)] public string name;
    [ProtoMember(7)] public string pid;
    [ProtoMember(8)] public string serName;
    [ProtoMember(9)] public List<int> units;
    [ProtoMember(10)] public int vip;
    [ProtoMember(11)] public bool win;
}

/// <summary>A player's result of a beachhead (multi defence) battle.</summary>
[ProtoContract]
public class MultiDefencePlayerInfo
{
    [ProtoMember(1)] public List<string> deadUnits;
    [ProtoMember(2)] public string icon;
    [ProtoMember(3)] public int lv;
    [ProtoMember(4)] public string name;
    [ProtoMember(5)] public string pid;
    [ProtoMember(6)] public int recvScore;
    [ProtoMember(7)] public CSProtoData.RewardInfo reward;
    [ProtoMember(8)] public string serName;
    [ProtoMember(9)] public int vip;
}

/// <summary>A player's units, pushed to the battle server to rebuild a battle after a reset.</summary>
[ProtoContract]
public class PVPPlayerInfo
{
    [ProtoMember(1)] public string pid;
    [ProtoMember(2)] public List<CSProtoData.PVPBattleUnitInfo> units;
}

/// <summary>A unit's state reported at the end of a battle.</summary>
[ProtoContract]
public class FightUnitInfo
{
    [ProtoMember(1)] public bool dead;
    [ProtoMember(2)] public int remainNumber;
    [ProtoMember(3)] public string unitId;
}

/// <summary>A wave of the tower (PaTa) battle: its commander, monsters and token reward.</summary>
[ProtoContract]
public class ResistWaveInfo
{
    [ProtoMember(1)] public int command;
    [ProtoMember(2)] public int defence;
    [ProtoMember(3)] public int hp;
    [ProtoMember(4)] public List<CSProtoData.MonsterInfo> monsters;
    [ProtoMember(5)] public int token;
    [ProtoMember(6)] public int wid;
}
