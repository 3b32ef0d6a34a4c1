/*
 * Defines two protobuf-net contracts, a leaderboard row and a notice, whose fields are matched on
 * the wire by their ProtoMember numbers, not by name.
 */
using ProtoBuf;

/// <summary>A row of a leaderboard.</summary>
[ProtoContract]
public class RankInfo
{
    [ProtoMember(1)] public string icon;
    [ProtoMember(2)] public string legionName;
    [ProtoMember(3)] public int level;
    [ProtoMember(4)] public string name;
    [ProtoMember(5)] public string pid;
    [ProtoMember(6)] public int power;
    /// <summary>
    /// rank is sent as a field rather than derived from list position.
    /// </summary>
    [ProtoMember(7)] public int rank;
    [ProtoMember(8)] public int score;
}

/// <summary>A notice of the notice board.</summary>
[ProtoContract]
public class BulletinInfo
{
    [ProtoMember(1)] public string context;
    [ProtoMember(2)] public int id;
    [ProtoMember(3)] public string tag;
    [ProtoMember(4)] public string title;
    [ProtoMember(5)] public int type;
}
