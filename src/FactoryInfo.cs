using ProtoBuf;

/// <summary>The player's state of one science.</summary>
[ProtoContract]
public class ScienceInfo
{
    [ProtoMember(1)] public bool dev;
    [ProtoMember(2)] public long devEndTime;
    [ProtoMember(3)] public int level;
    [ProtoMember(4)] public bool open;
    [ProtoMember(5)] public int tid;
}

/// <summary>A logistic-base factory: level, workers, stored output, upgrade state.</summary>
[ProtoContract]
public class FactoryInfo
{
    [ProtoMember(1)] public long buildEndTime;
    [ProtoMember(2)] public bool building;
    [ProtoMember(3)] public int lv;
    [ProtoMember(4)] public int res_cnt;
    [ProtoMember(5)] public int type;
    [ProtoMember(6)] public int workerCnt;
}
