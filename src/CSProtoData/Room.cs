// Protobuf messages of the game protocol: PVP hall rooms, matching, ladder and beachhead (multi defence) battles.
// Fields are declared in ordinal order of their names and numbered 1, 2, 3 ... in that order.
using System.Collections.Generic;
using ProtoBuf;

namespace CSProtoData
{
    [ProtoContract]
    public class BattleEndNotify
    {
        /// <summary>
        /// BattleEndNotify wraps a single BattleResultInfo; a null resultInfo gives an empty
        /// message and arrives as null.
        /// </summary>
        [ProtoMember(1)] public BattleResultInfo resultInfo;
    }

    [ProtoContract]
    public class BattleHostNotify
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class BattlePlayerInfo
    {
        [ProtoMember(1)] public string icon;
        [ProtoMember(2)] public int level;
        [ProtoMember(3)] public string name;
        [ProtoMember(4)] public string pid;
        /// <summary>
        /// BattlePlayerInfo is used by both MatchSuccessNotify and MultiPlayerBattleResponse, so a
        /// change to its tags changes both messages.
        /// </summary>
        [ProtoMember(5)] public List<SkillInfo> skills = new List<SkillInfo>();
    }

    [ProtoContract]
    public class BattleResultInfo
    {
        /// <summary>
        /// deadUnits is a list of strings kept in send order; reason is an int whose values these
        /// messages do not define.
        /// </summary>
        [ProtoMember(1)] public List<string> deadUnits = new List<string>();
        [ProtoMember(2)] public int reason;
        [ProtoMember(3)] public RewardInfo rewardInfo;
        [ProtoMember(4)] public bool win;
    }

    /// <summary>
    /// ChangeRoomOwnerRequest, InviteMemberRequest and KickOutRoomRequest each send one pid at tag
    /// 1, and their responses return a pid at tag 2, between info and success.
    /// </summary>
    [ProtoContract]
    public class ChangeRoomOwnerRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class ChangeRoomOwnerResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public string pid;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class CheckMyRoomInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class CheckMyRoomInfoResponse
    {
        [ProtoMember(1)] public string info;
        /// <summary>
        /// The embedded RoomInfo also comes back from EnterRoomResponse, QuickEnterRoomResponse and
        /// ReplyInvitationResponse, and HallInfoResponse carries a list of it, so a change to
        /// RoomInfo affects all of them.
        /// </summary>
        [ProtoMember(2)] public RoomInfo room;
        [ProtoMember(3)] public bool success;
    }

    /// <summary>
    /// CreateRoomRequest, HallInfoRequest and QuickEnterRoomRequest all send diff at tag 1 and type
    /// at tag 2, so they encode the same for the same values; MatchRequest sends the same pair
    /// under the names difficult and type.
    /// </summary>
    [ProtoContract]
    public class CreateRoomRequest
    {
        [ProtoMember(1)] public int diff;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class CreateRoomResponse
    {
        [ProtoMember(1)] public int diff;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public string roomId;
        [ProtoMember(4)] public bool success;
        [ProtoMember(5)] public int type;
    }

    [ProtoContract]
    public class EnterRoomRequest
    {
        /// <summary>
        /// password sorts before roomId and so holds tag 1; a null password is simply not written.
        /// </summary>
        [ProtoMember(1)] public string password;
        [ProtoMember(2)] public string roomId;
    }

    [ProtoContract]
    public class EnterRoomResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public RoomInfo room;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class ExitRoomRequest
    {
        [ProtoMember(1)] public string roomId;
    }

    [ProtoContract]
    public class ExitRoomResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public string roomId;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GetLadderHistoryRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GetLadderHistoryResponse
    {
        [ProtoMember(1)] public List<LadderBattleInfo> battles = new List<LadderBattleInfo>();
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class GetLadderInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GetMultiDefenceInfoRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class GetMultiDefenceInfoResponse
    {
        [ProtoMember(1)] public string info;
        /// <summary>
        /// ownedUnits is an unpacked list of ints with one tag per element; score and success
        /// follow at tags 3 and 4.
        /// </summary>
        [ProtoMember(2)] public List<int> ownedUnits = new List<int>();
        [ProtoMember(3)] public int score;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class HallInfoRequest
    {
        [ProtoMember(1)] public int diff;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class HallInfoResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<RoomInfo> rooms = new List<RoomInfo>();
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class InviteMemberNotify
    {
        /// <summary>
        /// InviteMemberNotify sends roomId together with diff, type and an embedded MemberInfo in
        /// one message, and ReplyInvitationRequest answers with a roomId string.
        /// </summary>
        [ProtoMember(1)] public int diff;
        [ProtoMember(2)] public MemberInfo member;
        [ProtoMember(3)] public string roomId;
        [ProtoMember(4)] public int type;
    }

    [ProtoContract]
    public class InviteMemberRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class InviteMemberResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public string pid;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class KickOutRoomRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class KickOutRoomResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public string pid;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class LadderBattleOverNotify
    {
        [ProtoMember(1)] public string info;
        /// <summary>
        /// players is a list of embedded LadderPlayerBattleInfo messages, each written as its own
        /// length-prefixed entry, in list order.
        /// </summary>
        [ProtoMember(2)] public List<LadderPlayerBattleInfo> players = new List<LadderPlayerBattleInfo>();
        [ProtoMember(3)] public RewardInfo rewardInfo;
        [ProtoMember(4)] public bool success;
    }

    /// <summary>
    /// MatchBattleConfirmRequest and MatchCancelRequest each carry only a pid, and their responses
    /// carry only info and success.
    /// </summary>
    [ProtoContract]
    public class MatchBattleConfirmRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class MatchBattleConfirmResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    [ProtoContract]
    public class MatchBattleLoadingNotify
    {
        [ProtoMember(1)] public string pid;
        /// <summary>
        /// MatchBattleLoadingRequest sends only progress, and this notify adds the pid; progress is
        /// a plain int with no range check in either message.
        /// </summary>
        [ProtoMember(2)] public int progress;
    }

    [ProtoContract]
    public class MatchBattleLoadingRequest
    {
        [ProtoMember(1)] public int progress;
    }

    [ProtoContract]
    public class MatchCancelRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class MatchCancelResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    [ProtoContract]
    public class MatchRequest
    {
        [ProtoMember(1)] public int difficult;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class MatchResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
    }

    [ProtoContract]
    public class MatchStartLoadingNotify
    {
        [ProtoMember(1)] public string info;
        /// <summary>
        /// randomSeed is an int, so a negative seed is still carried but encodes as a ten-byte
        /// varint, because int uses the default two's-complement format.
        /// </summary>
        [ProtoMember(2)] public int randomSeed;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class MatchSuccessNotify
    {
        /// <summary>
        /// conv is a uint, so values above int.MaxValue are carried without sign problems; ip, port
        /// and token come in the same message as the player list.
        /// </summary>
        [ProtoMember(1)] public uint conv;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public string ip;
        [ProtoMember(4)] public List<BattlePlayerInfo> playerInfos = new List<BattlePlayerInfo>();
        [ProtoMember(5)] public int port;
        [ProtoMember(6)] public bool success;
        [ProtoMember(7)] public string token;
        [ProtoMember(8)] public int type;
    }

    [ProtoContract]
    public class MultiDefenceActivateUnitRequest
    {
        [ProtoMember(1)] public int unitId;
    }

    [ProtoContract]
    public class MultiDefenceActivateUnitResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public bool success;
        [ProtoMember(3)] public int unitId;
    }

    [ProtoContract]
    public class MultiDefenceBattleOverNotify
    {
        /// <summary>
        /// Unlike most responses, this notify has no success and info pair; it carries only the
        /// players and win.
        /// </summary>
        [ProtoMember(1)] public List<MultiDefencePlayerInfo> players = new List<MultiDefencePlayerInfo>();
        [ProtoMember(2)] public bool win;
    }

    [ProtoContract]
    public class MultiDefenceBuyCreatePointRequest
    {
        [ProtoMember(1)] public int buyPoint;
    }

    [ProtoContract]
    public class MultiDefenceBuyCreatePointResponse
    {
        [ProtoMember(1)] public int createPoint;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class MultiDefenceEnemyCreatedNotify
    {
        /// <summary>
        /// monsters starts empty; an empty list writes nothing and the receiver gets an empty list.
        /// </summary>
        [ProtoMember(1)] public List<BattleMonsterInfo> monsters = new List<BattleMonsterInfo>();
    }

    [ProtoContract]
    public class MultiDefenceEnemyWaveNotify
    {
        [ProtoMember(1)] public int wave;
    }

    [ProtoContract]
    public class MultiDefenceReadyRequest
    {
        [ProtoMember(1)] public string pid;
    }

    [ProtoContract]
    public class MultiDefenceScoreChangeNotify
    {
        /// <summary>
        /// MultiDefenceScoreChangeNotify pairs one pid with one score, so each notify reports a
        /// single player.
        /// </summary>
        [ProtoMember(1)] public string pid;
        [ProtoMember(2)] public int score;
    }

    [ProtoContract]
    public class MultiPlayerBattleRequest
    {
        /// <summary>
        /// MultiPlayerBattleRequest carries a single string named nothing; when it is left null,
        /// the message writes zero bytes.
        /// </summary>
        [ProtoMember(1)] public string nothing;
    }

    [ProtoContract]
    public class MultiPlayerBattleResponse
    {
        /// <summary>
        /// This response uses the same tags 2 to 8 as MatchSuccessNotify (info, ip, playerInfos,
        /// port, success, token, type), so the two differ only at tag 1: an int diff here against a
        /// uint conv there.
        /// </summary>
        [ProtoMember(1)] public int diff;
        [ProtoMember(2)] public string info;
        [ProtoMember(3)] public string ip;
        [ProtoMember(4)] public List<BattlePlayerInfo> playerInfos = new List<BattlePlayerInfo>();
        [ProtoMember(5)] public int port;
        [ProtoMember(6)] public bool success;
        [ProtoMember(7)] public string token;
        [ProtoMember(8)] public int type;
    }

    [ProtoContract]
    public class PVPNotify
    {
        [ProtoMember(1)] public string name;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class QuickEnterRoomRequest
    {
        [ProtoMember(1)] public int diff;
        [ProtoMember(2)] public int type;
    }

    [ProtoContract]
    public class QuickEnterRoomResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public RoomInfo room;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class RecommendationListRequest
    {
        [ProtoMember(1)] public int type;
    }

    [ProtoContract]
    public class RecommendationListResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public List<MemberInfo> members = new List<MemberInfo>();
        [ProtoMember(3)] public bool success;
        [ProtoMember(4)] public int type;
    }

    [ProtoContract]
    public class ReplyInvitationRequest
    {
        /// <summary>
        /// op is an int whose values these messages do not define; RoomMemberChangeNotify also has
        /// an int op, at tag 3.
        /// </summary>
        [ProtoMember(1)] public int op;
        [ProtoMember(2)] public string roomId;
    }

    [ProtoContract]
    public class ReplyInvitationResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public RoomInfo room;
        [ProtoMember(3)] public bool success;
    }

    [ProtoContract]
    public class RoomMemberChangeNotify
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public MemberInfo member;
        [ProtoMember(3)] public int op;
        [ProtoMember(4)] public bool success;
    }

    [ProtoContract]
    public class SetRoomPasswordRequest
    {
        /// <summary>
        /// The request sends password at tag 1, and the response returns a password at tag 2, after
        /// info.
        /// </summary>
        [ProtoMember(1)] public string password;
    }

    [ProtoContract]
    public class SetRoomPasswordResponse
    {
        [ProtoMember(1)] public string info;
        [ProtoMember(2)] public string password;
        [ProtoMember(3)] public bool success;
    }
}
