/*
 * Holds legion data as protobuf-net contracts. Each class is a flat set of public fields that the
 * serializer fills from a reply. Fields are matched by the number in their ProtoMember attribute,
 * not by name or declaration order. None of the classes has behaviour, so every meaning comes from
 * the code that reads the fields.
 */
using System.Collections.Generic;
using ProtoBuf;

// Legion (party) data carried by the legion replies.

/// <summary>A legion in the legion list or detail reply.</summary>
[ProtoContract]
public class PartyInfo
{
    /// <summary>
    /// The tag numbers are the wire identity. Renaming a field is harmless, but changing or reusing
    /// a number makes this side and the sender read different fields.
    /// </summary>
    [ProtoMember(1)] public bool applied;
    [ProtoMember(2)] public bool check;
    [ProtoMember(3)] public int count;
    [ProtoMember(4)] public int exp;
    [ProtoMember(5)] public string icon;
    [ProtoMember(6)] public string id;
    [ProtoMember(7)] public string leaderName;
    [ProtoMember(8)] public int level;
    [ProtoMember(9)] public int max;
    [ProtoMember(10)] public string name;
    [ProtoMember(11)] public int next_exp;
    [ProtoMember(12)] public string note;
    [ProtoMember(13)] public string shortName;
}

/// <summary>A member of the player's legion.</summary>
[ProtoContract]
public class PartyMemberInfo
{
    [ProtoMember(1)] public int camp;
    [ProtoMember(2)] public int career;
    [ProtoMember(3)] public long contri;
    /// <summary>
    /// contri and lastLoginTime are long while the other numbers are int, so a value that does not
    /// fit an int still round-trips here.
    /// </summary>
    [ProtoMember(4)] public string icon;
    [ProtoMember(5)] public string id;
    [ProtoMember(6)] public long lastLoginTime;
    [ProtoMember(7)] public int level;
    [ProtoMember(8)] public string nickname;
    [ProtoMember(9)] public int power;
    [ProtoMember(10)] public int vip;
}

/// <summary>A legion science and the bonuses it gives.</summary>
[ProtoContract]
public class PartyScienceInfo
{
    /// <summary>
    /// A bonus the reply leaves out keeps the field default of 0, so a science without that bonus
    /// reads as adding nothing.
    /// </summary>
    [ProtoMember(1)] public float att_add;
    [ProtoMember(2)] public float building_time;
    [ProtoMember(3)] public float crit;
    [ProtoMember(4)] public float crit_hurt;
    [ProtoMember(5)] public float def_add;
    [ProtoMember(6)] public string desc;
    [ProtoMember(7)] public float gold_main;
    [ProtoMember(8)] public float gold_resist;
    [ProtoMember(9)] public float hp_add;
    [ProtoMember(10)] public float hurt_add;
    [ProtoMember(11)] public float hurt_sub;
    [ProtoMember(12)] public int icon;
    [ProtoMember(13)] public int id;
    [ProtoMember(14)] public float iron_max;
    [ProtoMember(15)] public string name;
    [ProtoMember(16)] public bool open;
    [ProtoMember(17)] public int party_level;
    /// <summary>
    /// A repeated field with no entries writes nothing on the wire, and the field has no
    /// initializer, so readers may see null rather than an empty list.
    /// </summary>
    [ProtoMember(18)] public List<int> scope;
    [ProtoMember(19)] public float speed;
    [ProtoMember(20)] public float supply_max;
    [ProtoMember(21)] public float unit_time;
}

/// <summary>A message on the legion board.</summary>
[ProtoContract]
public class PartyWordsInfo
{
    [ProtoMember(1)] public string icon;
    [ProtoMember(2)] public string id;
    [ProtoMember(3)] public int level;
    [ProtoMember(4)] public string message;
    [ProtoMember(5)] public string nickname;
    [ProtoMember(6)] public string pid;
    /// <summary>
    /// The time is kept as the raw long from the reply; any conversion to a date is left to the
    /// reader.
    /// </summary>
    [ProtoMember(7)] public long time;
    [ProtoMember(8)] public int vip;
}

/// <summary>A legion member in the legion war member list.</summary>
[ProtoContract]
public class GuildMemberInfo
{
    /// <summary>
    /// These fields use numbers 1 to 8 of their own, independent of PartyMemberInfo, because each
    /// contract has its own tag space.
    /// </summary>
    [ProtoMember(1)] public int feat;
    [ProtoMember(2)] public string icon;
    [ProtoMember(3)] public int lv;
    [ProtoMember(4)] public int metal;
    [ProtoMember(5)] public string name;
    [ProtoMember(6)] public int office;
    [ProtoMember(7)] public int power;
    [ProtoMember(8)] public int state;
}

