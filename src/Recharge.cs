using ProtoBuf;

/// <summary>Request that reports a store purchase (receipt code) to the game server.</summary>
[ProtoContract]
public class Recharge
{
    [ProtoMember(1)] public string code;
    [ProtoMember(2)] public string pid;
    [ProtoMember(3)] public int way;
}
