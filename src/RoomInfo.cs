using System.Collections.Generic;
using ProtoBuf;

/// <summary>A multi-player battle room in the PVP hall.</summary>
[ProtoContract]
public class RoomInfo
{
    [ProtoMember(1)] public int diff;
    [ProtoMember(2)] public List<MemberInfo> members;
    [ProtoMember(3)] public string password;
    [ProtoMember(4)] public string roomId;
    [ProtoMember(5)] public int type;
}

/// <summary>A player in a room or in an invite list.</summary>
[ProtoContract]
public class MemberInfo
{
    [ProtoMember(1)] public string icon;
    [ProtoMember(2)] public bool invited;
    [ProtoMember(3)] public int level;
    [ProtoMember(4)] public string name;
    [ProtoMember(5)] public bool owner;
    [ProtoMember(6)] public string pid;
    [ProtoMember(7)] public int power;
    [ProtoMember(8)] public int vip;
}

