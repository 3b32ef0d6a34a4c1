// Protobuf messages of the game protocol: army group (party) membership, donations, science and board.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    /// <summary>
    /// ApplyInfo carries two string ids, id at tag 2 and pid at tag 6, and a time at tag 8 as a
    /// 64-bit long. online at tag 5 sorts ahead of pid because 'o' precedes 'p', and pid sorts
    /// ahead of power because 'i' precedes 'o'.
    /// </summary>
    [ProtoContract]
    public class ApplyInfo
    {
        [ProtoMember(1)] public int camp;
        [ProtoMember(2)] public string id;
        [ProtoMember(3)] public int level;
        [ProtoMember(4)] public string nickname;
        [ProtoMember(5)] public bool online;
        [ProtoMember(6)] public string pid;
        [ProtoMember(7)] public int power;
        [ProtoMember(8)] public long time;
        [ProtoMember(9)] public int vip;
    }

    [ProtoContract]
    public class ApplyListRequest
    {
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class ApplyListResponse
    {
        [ProtoMember(1)] public List<ApplyInfo> applies = new List<ApplyInfo>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class ApplyPartyRequest
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string name;
    }

    [ProtoContract]
    public class ApplyPartyResponse
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    /// <summary>
    /// contri at tag 1 sorts before cost at tag 2 because, after the shared 'co', 'n' precedes 's'.
    /// </summary>
    [ProtoContract]
    public class ContriItemInfo
    {
        [ProtoMember(1)] public int contri;
        [ProtoMember(2)] public int cost;
        [ProtoMember(3)] public int exp_party;
        [ProtoMember(4)] public int id;
        [ProtoMember(5)] public string name;
        [ProtoMember(6)] public int type;
    }

    /// <summary>
    /// ContriLogInfo is both listed in PartyContriResponse.logs and sent alone in
    /// PayPartyResponse.log. Its time is a 64-bit long.
    /// </summary>
    [ProtoContract]
    public class ContriLogInfo
    {
        [ProtoMember(1)] public int contri;
        [ProtoMember(2)] public string nickname;
        [ProtoMember(3)] public string pid;
        [ProtoMember(4)] public long time;
    }

    /// <summary>
    /// check is a bool at tag 1, so false and absent decode alike. shortName at tag 5 sorts after
    /// note because 's' follows 'n'.
    /// </summary>
    [ProtoContract]
    public class CreatePartyRequest
    {
        [ProtoMember(1)] public bool check;
        [ProtoMember(2)] public string icon;
        [ProtoMember(3)] public string name;
        [ProtoMember(4)] public string note;
        [ProtoMember(5)] public string shortName;
    }

    [ProtoContract]
    public class CreatePartyResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public PartyInfo party;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class DestroyPartyRequest
    {
        [ProtoMember(1)] public string pid;
    }

    /// <summary>
    /// DestroyPartyResponse, LeavePartyResponse and TalkOnBBSResponse all reduce to info at tag 1
    /// and success at tag 2. Their bytes are the same as those of the bare replies in the mail and
    /// level messages.
    /// </summary>
    [ProtoContract]
    public class DestroyPartyResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    [ProtoContract]
    public class LeavePartyRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class LeavePartyResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    [ProtoContract]
    public class MemberListRequest
    {
        [ProtoMember(1)] public string id;
    }

    [ProtoContract]
    public class MemberListResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<PartyMemberInfo> members = new List<PartyMemberInfo>();
        [ProtoMember(3)] public bool success;
    }

    /// <summary>
    /// ModifyPartyResponse returns the same icon, name, note and party fields, but adding info and
    /// success shifts their tags. name is tag 2 here and tag 3 there, note is 3 and 4, and party is
    /// 4 and 5, while icon stays at 1.
    /// </summary>
    [ProtoContract]
    public class ModifyPartyRequest
    {
        [ProtoMember(1)] public string icon;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public string note;
        [ProtoMember(4)] public string party;
    }

    [ProtoContract]
    public class ModifyPartyResponse
    {
        [ProtoMember(1)] public string icon;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public string name;
        [ProtoMember(4)] public string note;
        [ProtoMember(5)] public string party;
        [ProtoMember(6)] public bool success;
    }

    [ProtoContract]
    public class PartyBBSRequest
    {
        [ProtoMember(1)] public string party;
    }

    /// <summary>
    /// wordsList comes last at tag 3 because 'w' sorts after 'i' and 's'. It decodes as an empty
    /// list when absent.
    /// </summary>
    [ProtoContract]
    public class PartyBBSResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        [ProtoMember(3)] public List<PartyWordsInfo> wordsList = new List<PartyWordsInfo>();
    }

    [ProtoContract]
    public class PartyContriRequest
    {
        [ProtoMember(1)] public string pid;
    }

    /// <summary>
    /// PartyContriResponse sends ContriItemInfo entries as contries, log entries as logs, and cur
    /// and max as ints. Both lists decode empty when absent.
    /// </summary>
    [ProtoContract]
    public class PartyContriResponse
    {
        [ProtoMember(1)] public List<ContriItemInfo> contries = new List<ContriItemInfo>();
        [ProtoMember(2)] public int cur;
        [ProtoMember(3)] public string info;
        [ProtoMember(4)] public List<ContriLogInfo> logs = new List<ContriLogInfo>();
        [ProtoMember(5)] public int max;
        [ProtoMember(6)] public string pid;
        [ProtoMember(7)] public bool success;
    }

    [ProtoContract]
    public class PartyDetailRequest
    {
        [ProtoMember(1)] public string id;
    }

    /// <summary>
    /// PartyDetailResponse carries the party as pi, a nested PartyInfo that is null when absent,
    /// alongside a members list that decodes empty.
    /// </summary>
    [ProtoContract]
    public class PartyDetailResponse
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public List<PartyMemberInfo> members = new List<PartyMemberInfo>();
        [ProtoMember(4)] public PartyInfo pi;
        [ProtoMember(5)] public bool success;
    }

    [ProtoContract]
    public class PartyListRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class PartyListResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<PartyInfo> parties = new List<PartyInfo>();
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class PartyScienceListRequest
    {
        [ProtoMember(1)] public string party;
    }

    [ProtoContract]
    public class PartyScienceListResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<PartyScienceInfo> sciences = new List<PartyScienceInfo>();
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class PayPartyRequest
    {
        [ProtoMember(1)] public int contri;
    }

    /// <summary>
    /// PayPartyResponse returns an int cur, a single log entry and a RewardInfo. log and rewardInfo
    /// are each null when absent.
    /// </summary>
    [ProtoContract]
    public class PayPartyResponse
    {
        [ProtoMember(1)] public int cur;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public ContriLogInfo log;
        [ProtoMember(4)] public RewardInfo rewardInfo;
        [ProtoMember(5)] public bool success;
    }

    /// <summary>
    /// action, and career in the response, are plain ints whose values the contract does not
    /// restrict. pid is a string at tag 2 in the request and at tag 3 in the reply.
    /// </summary>
    [ProtoContract]
    public class PersonnelRequest
    {
        [ProtoMember(1)] public int action;
        [ProtoMember(2)] public string pid;
    }

    [ProtoContract]
    public class PersonnelResponse
    {
        [ProtoMember(1)] public int career;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public string pid;
        [ProtoMember(4)] public bool success;
    }

    /// <summary>
    /// pass is at tag 2 in the request and at tag 3 in ProcessApplyResponse, with id at tag 1 in
    /// both.
    /// </summary>
    [ProtoContract]
    public class ProcessApplyRequest
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public bool pass;
    }

    [ProtoContract]
    public class ProcessApplyResponse
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool pass;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class TalkOnBBSRequest
    {
        [ProtoMember(1)] public string message;
    }

    [ProtoContract]
    public class TalkOnBBSResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }
}
