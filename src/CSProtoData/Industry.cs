// Protobuf messages of the game protocol: logistic base factories and workers.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    [ProtoContract]
    public class AllotWorkerRequest
    {
        [ProtoMember(1)] public int type;
        /// <summary>
        /// type and workerCnt are int32 varints. workerCnt 0 is not written, so the request then
        /// carries type alone, or nothing at all if type is also 0.
        /// </summary>
        [ProtoMember(2)] public int workerCnt;
    }

    [ProtoContract]
    public class AllotWorkerResponse
    {
        /// <summary>
        /// factoryInfo is a nested message. If it is null it is omitted, leaving only the worker
        /// counts and status.
        /// </summary>
        [ProtoMember(1)] public FactoryInfo factoryInfo;
        [ProtoMember(2)] public int idleWorkers;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public bool success;
        /// <summary>
        /// idleWorkers and totalWorkers are both sent, so the receiver gets each count directly
        /// instead of deriving one from the other.
        /// </summary>
        [ProtoMember(5)] public int totalWorkers;
    }

    [ProtoContract]
    public class BuildSpdUpRequest
    {
        /// <summary>
        /// itemCnt and itemId are separate int32 fields. An item count of 0 is omitted and reads
        /// back as 0.
        /// </summary>
        [ProtoMember(1)] public int itemCnt;
        [ProtoMember(2)] public int itemId;
        [ProtoMember(3)] public int type;
    }

    [ProtoContract]
    public class BuildSpdUpResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public FactoryInfo factoryInfo;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public int itemCnt;
        [ProtoMember(5)] public int itemId;
        [ProtoMember(6)] public bool success;
    }

    [ProtoContract]
    public class BuyWorkerRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class BuyWorkerResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public int idleWorkers;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public int totalWorkers;
    }

    [ProtoContract]
    public class CancelBuildRequest
    {
        [ProtoMember(1)] public int type;
    }

    /// <summary>
    /// This reply carries only factoryInfo and info, with no success flag. A receiver cannot read a
    /// boolean status from it.
    /// </summary>
    [ProtoContract]
    public class CancelBuildResponse
    {
        [ProtoMember(1)] public FactoryInfo factoryInfo;
        [ProtoMember(2)] public string info;
    }

    [ProtoContract]
    public class FactoryRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GetIndustryInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GetIndustryInfoResponse
    {
        /// <summary>
        /// curNumb and maxNumb are independent int32 fields. Nothing in the encoding keeps curNumb
        /// at or below maxNumb.
        /// </summary>
        [ProtoMember(1)] public int curNumb;
        [ProtoMember(2)] public List<FactoryInfo> factories = new List<FactoryInfo>();
        [ProtoMember(3)] public int idleWorkers;
        [ProtoMember(4)] public string info;
        [ProtoMember(5)] public int maxNumb;
        [ProtoMember(6)] public long nextTime;
        [ProtoMember(7)] public bool success;
        [ProtoMember(8)] public int totalWorkers;
    }

    [ProtoContract]
    public class RecvFactoryResRequest
    {
        /// <summary>
        /// type is the only field, so a request for type 0 is an empty message.
        /// </summary>
        [ProtoMember(1)] public int type;
    }

    [ProtoContract]
    public class RecvFactoryResResponse
    {
        [ProtoMember(1)] public int cnt;
        [ProtoMember(2)] public int curNumb;
        [ProtoMember(3)] public int facResCnt;
        [ProtoMember(4)] public string info;
        [ProtoMember(5)] public int maxNumb;
        [ProtoMember(6)] public long nextTime;
        [ProtoMember(7)] public bool success;
        [ProtoMember(8)] public int type;
    }

    /// <summary>
    /// With no members, this request always encodes to zero bytes. A field added later would take
    /// tag 1.
    /// </summary>
    [ProtoContract]
    public class ResetWorkerRequest
    {
    }

    [ProtoContract]
    public class ResetWorkerResponse
    {
        [ProtoMember(1)] public int diamond;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class StartBuildRequest
    {
        /// <summary>
        /// immediately = false is the default and is omitted. A normal build request then carries
        /// only type.
        /// </summary>
        [ProtoMember(1)] public bool immediately;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class StartBuildResponse
    {
        /// <summary>
        /// StartBuildResponse repeats immediately so the reply states which mode it answers. Since
        /// false is omitted, a normal-mode reply omits the flag.
        /// </summary>
        [ProtoMember(1)] public FactoryInfo factoryInfo;
        [ProtoMember(2)] public bool immediately;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public bool success;
    }
}
