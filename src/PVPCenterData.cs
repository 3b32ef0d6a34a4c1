/*
 * Holds the client-side state of the PVP room lobby and turns each server reply into state changes
 * plus a UI notice. Each handler deserializes its protobuf message from the stream. On success,
 * most handlers update the room list, the player's own room, the recommendation lists or the
 * received invites, then write the command and any payload into one shared PVPCenterDataReflctive
 * and pass it to ProtocolMessage.Notice. Handlers that check a success flag show the error-table
 * text for the reply's info in a message box when it fails. The same payload object is reused for
 * every notice, so any field a handler does not set keeps the value of an earlier notice.
 */
using UnityEngine;
using System.Collections.Generic;
using CSProtoData;
using System.IO;
using System;

/// <summary>
/// 反射类
/// </summary>
public class PVPCenterDataReflctive : IMessageReflectiveParaInterface
{
    /// <summary>
    /// Set on every notice to the command of the reply being handled, so it tells which handler
    /// sent the notice; the other fields are only overwritten by handlers that need them and
    /// otherwise keep older values.
    /// </summary>
    private int cmd;
    private int type;
    private int diff;
    private int mType;
    private string roomId;
    private string pwd;
    private string pid;

    public PVPCenterDataReflctive()
    {
    }

    public int CMD
    {
        set { cmd = value; }
        get { return cmd; }
    }

    public int Type
    {
        set { type = value; }
        get { return type; }
    }

    public int Diff
    {
        set { diff = value; }
        get { return diff; }
    }

    public string RoomId
    {
        set { roomId = value; }
        get { return roomId; }
    }

    public string Pwd
    {
        set { pwd = value; }
        get { return pwd; }
    }

    /// <summary>
    /// Carries the recommendation-list type from SetRecommendationListResponse, or the mType
    /// argument of Notice.
    /// </summary>
    public int MemberType
    {
        set { mType = value; }
        get { return mType; }
    }

    /// <summary>
    /// Carries the pid just flagged as invited by SetInviteMemberResponse; Notice does not reset
    /// it.
    /// </summary>
    public string Pid
    {
        set { pid = value; }
        get { return pid; }
    }
}

public class PVPCenterData
{
    /// <summary>
    /// Created lazily by GetInstance on first use; the private constructor keeps it the only
    /// instance.
    /// </summary>
    private static PVPCenterData pvpCenterData;
    /// <summary>
    /// One reusable notice payload shared by every handler and by Notice.
    /// </summary>
    private PVPCenterDataReflctive pvpCenterDataReflctive;

    /// <summary>
    /// Hall listing from the last successful hall reply; null until then and again after Clear,
    /// which GetRoomsInfo reports by returning null.
    /// </summary>
    public List<RoomInfo> roomInfos { get; private set; }
    /// <summary>
    /// Recommended players per list type, filled by SetRecommendationListResponse and set back to
    /// null when a room is created or entered or an invite reply brings a room.
    /// </summary>
    public Dictionary<int, List<MemberInfo>> invitedMembers;
    /// <summary>
    /// Built once by GetModeInfos; GetModeInfo relies on it holding four entries at indexes 0 to 3
    /// in insertion order.
    /// </summary>
    private List<PVPModeInfo> modeInfos;
    /// <summary>
    /// Cache for MinMode, filled on first read.
    /// </summary>
    private PVPModeInfo _minMode;
    /// <summary>
    /// Invites received from other players, held at ten or fewer by AddInvitedMessages; null until
    /// the first invite or a GetInvitedMessageInfos call.
    /// </summary>
    private List<InviteMessage> invitedMessageInfos;

    private PVPCenterData()
    {
        pvpCenterDataReflctive = new PVPCenterDataReflctive();
    }

    public static PVPCenterData GetInstance()
    {
        if (pvpCenterData == null)
        {
            pvpCenterData = new PVPCenterData();
        }
        return pvpCenterData;
    }

    /// <summary>
    /// Maps a type and diff to one of the four built-in modes: type 2 with diff 1, 2 or 3 picks
    /// index 1, 2 or 3, and every other pair falls back to index 0; for example (2, 3) gives the
    /// fourth entry and (3, 1) the first.
    /// </summary>
    public PVPModeInfo GetModeInfo(int type, int diff)
    {
        if (modeInfos == null)
            GetModeInfos();

        if (type == 2 && diff == 1)
            return GetModeInfos()[1];
        else if (type == 2 && diff == 2)
            return GetModeInfos()[2];
        else if (type == 2 && diff == 3)
            return GetModeInfos()[3];
        else
            return GetModeInfos()[0];
    }

    public List<PVPModeInfo> GetModeInfos()
    {
        // The list is made on the first call and reused afterwards, so the entries keep the order
        // that GetModeInfo's indexes depend on.
        if (modeInfos == null)
        {
            modeInfos = new List<PVPModeInfo>();
            PVPModeInfo info1 = new PVPModeInfo(18, 3, 2, 0);
            PVPModeInfo info2 = new PVPModeInfo(22, 2, 4, 1);
            PVPModeInfo info3 = new PVPModeInfo(23, 2, 4, 2);
            PVPModeInfo info4 = new PVPModeInfo(24, 2, 4, 3);
            modeInfos.Add(info1);
            modeInfos.Add(info2);
            modeInfos.Add(info3);
            modeInfos.Add(info4);
        }
        return modeInfos;
    }

    public PVPModeInfo MinMode
    {
        get
        {
            if (_minMode == null)
            {
                List<PVPModeInfo> infos = GetModeInfos();
                PVPModeInfo min = infos[0];
                // Keeps the entry with the smallest level; because the test is <=, a tie goes to
                // the later entry. The result is cached, so it is worked out only once.
                for (int i = 0; i < infos.Count; i++)
                {
                    if (infos[i].level <= min.level)
                        min = infos[i];
                }
                _minMode = min;
            }
            return _minMode;
        }
    }

    public bool IsOpen
    {
        get
        {
            // Open once the player's level reaches the lowest mode level; an equal level counts as
            // open.
            return GameData.GetInstance().Level >= MinMode.level;
        }
    }

    /// <summary>
    /// Returns null before any hall reply, otherwise a new list, possibly empty, of the rooms of
    /// that type.
    /// </summary>
    public List<RoomInfo> GetRoomsInfo(int type)
    {
        if (roomInfos == null)
        {
            return null;
        }
        return roomInfos.FindAll(delegate(RoomInfo a) { return a.type == type; });
    }

    /// <summary>
    /// Like the one-argument form, but both type and diff must match.
    /// </summary>
    public List<RoomInfo> GetRoomsInfo(int type, int diff)
    {
        if (roomInfos == null)
        {
            return null;
        }
        return roomInfos.FindAll(delegate(RoomInfo info) { return info.type == type && info.diff == diff; });
    }

    /// <summary>
    /// Hall selection set by SetHallType; the hall reply copies whatever was last set here into its
    /// notice.
    /// </summary>
    public int Type { get; set; }

    public int Diff { get; set; }

    /// <summary>
    /// The room the local player is in, or null when outside one; set by create, enter, quick
    /// enter, invite reply and room check, and cleared by exit, by removal of the local player and
    /// by Clear.
    /// </summary>
    public RoomInfo myRoom { get; set; }

    /// <summary>
    /// True whenever myRoom is set; it reads the singleton, which is this same instance.
    /// </summary>
    public bool CheckMyRoom()
    {
        if (PVPCenterData.GetInstance().myRoom != null)
        {
            return true;
        }
        return false;
    }

    public List<InviteMessage> InvitedMessagesInfos
    {
        get { return invitedMessageInfos; }
    }

    /// <summary>
    /// Builds a MemberInfo from plain values; used to add the local player as owner after creating
    /// a room.
    /// </summary>
    public MemberInfo SetMember(string icon, int level, string pid, string name, int power, int vip, bool owner)
    {
        MemberInfo mem = new MemberInfo();
        mem.icon = icon;
        mem.level = level;
        mem.pid = pid;
        mem.name = name;
        mem.power = power;
        mem.vip = vip;
        mem.owner = owner;
        return mem;
    }

    public void SetHallInfoResponse(int cmd, MemoryStream stream)
    {
        HallInfoResponse res = ProtoBuf.Serializer.Deserialize<HallInfoResponse>(stream);
        if (res.success)
        {
            // A null room list is stored as empty, so after the first good reply GetRoomsInfo no
            // longer returns null.
            if (res.rooms == null)
                roomInfos = new List<RoomInfo>();
            else
                roomInfos = res.rooms;
            pvpCenterDataReflctive.Type = Type;
            pvpCenterDataReflctive.Diff = Diff;
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            // Failure path shared by the handlers below: the reply's info is looked up in the
            // error-code table, and the text is shown in a close-only message box under the
            // UICamera object.
            string str = Table.GetErrorCodeTableData(res.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    /// <summary>
    /// 创建成功后,添加自己为队长
    /// </summary>
    public void SetCreateRoomResponse(int cmd, MemoryStream stream)
    {
        CreateRoomResponse res = ProtoBuf.Serializer.Deserialize<CreateRoomResponse>(stream);
        if (res.success)
        {
            // The room is built locally from the reply, with the local player as its single member
            // and owner and with a fight value summed by GetFightValue.
            myRoom = new RoomInfo();
            myRoom.type = res.type;
            myRoom.diff = res.diff;
            myRoom.roomId = res.roomId;
            List<MemberInfo> mems = new List<MemberInfo>();
            MemberInfo mem = SetMember(GameData.GetInstance().IconName, GameData.GetInstance().Level, Game.GetInstance().Pid, GameData.GetInstance().NickName, GetFightValue(), GameData.GetInstance().VipLevel, true);
            mems.Add(mem);
            myRoom.members = mems;
            // Recommendation lists from before are dropped; SetRecommendationListResponse rebuilds
            // the dictionary when the next list arrives.
            invitedMembers = null;
            pvpCenterDataReflctive.Type = res.type;
            pvpCenterDataReflctive.Diff = res.diff;
            pvpCenterDataReflctive.RoomId = res.roomId;
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(res.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    public void SetRoomPasswordResponse(int cmd, MemoryStream stream)
    {
        SetRoomPasswordResponse res = ProtoBuf.Serializer.Deserialize<SetRoomPasswordResponse>(stream);
        if (res.success)
        {
            // Needs myRoom to be set, because it is dereferenced without a check; the new password
            // also goes into the notice.
            myRoom.password = res.password;
            pvpCenterDataReflctive.Pwd = res.password;
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(res.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    public void SetEnterRoomResponse(int cmd, MemoryStream stream)
    {
        EnterRoomResponse res = ProtoBuf.Serializer.Deserialize<EnterRoomResponse>(stream);
        if (res.success)
        {
            // The server's room replaces the local one whole, and the old recommendation lists are
            // dropped as after a create.
            myRoom = res.room;
            invitedMembers = null;
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(res.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    public void SetExitRoomResponse(int cmd, MemoryStream stream)
    {
        ExitRoomResponse exitRoomResponse = ProtoBuf.Serializer.Deserialize<ExitRoomResponse>(stream);
        if (exitRoomResponse.success)
        {
            // roomInfos may not be loaded; if the room is not in the list, Find gives null and
            // Remove of null simply returns false.
            if (roomInfos != null)
            {
                RoomInfo roomInfo = roomInfos.Find(delegate(RoomInfo a) { return a.roomId.Equals(exitRoomResponse.roomId); });
                roomInfos.Remove(roomInfo);
            }
            // Leaving clears myRoom even when the room was not found in roomInfos.
            myRoom = null;
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            Debug.Log(exitRoomResponse.info);
            string str = Table.GetErrorCodeTableData(exitRoomResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    public void SetKickOutRoomResponse(int cmd, MemoryStream stream)
    {
        KickOutRoomResponse  kickOutRoomResponse = ProtoBuf.Serializer.Deserialize<KickOutRoomResponse>(stream);
        if (kickOutRoomResponse.success)
        {
            if (myRoom != null)
            {
                // When no pid matches, Find gives null and Remove returns false, so the list stays
                // unchanged but the notice still fires.
                MemberInfo mem = myRoom.members.Find(delegate(MemberInfo a) { return a.pid.Equals(kickOutRoomResponse.pid); });
                myRoom.members.Remove(mem);
            }
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(kickOutRoomResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    public void SetChangeRoomOwnerResponse(int cmd, MemoryStream stream)
    {
        ChangeRoomOwnerResponse changeRoomOwnerResponse = ProtoBuf.Serializer.Deserialize<ChangeRoomOwnerResponse>(stream);
        if (changeRoomOwnerResponse.success)
        {

        }
        else
        {
            string str = Table.GetErrorCodeTableData(changeRoomOwnerResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    /// <summary>
    /// Applies a member change pushed by the server: op 1 adds, op 2 removes and op 3 moves the
    /// owner role; any other op changes nothing but still sends the notice.
    /// </summary>
    public void SetRoomMemberChangeNotify(int cmd, MemoryStream stream)
    {
        RoomMemberChangeNotify roomMemberChangeNotify = ProtoBuf.Serializer.Deserialize<RoomMemberChangeNotify>(stream);
        if (roomMemberChangeNotify.success)
        {
            if (roomMemberChangeNotify.op == 1)//添加
            {
                // Needs myRoom to be set; the member is appended, so the owner stays first.
                myRoom.members.Add(roomMemberChangeNotify.member);
            }
            else if (roomMemberChangeNotify.op == 2)//删除
            {
                MemberInfo mem = myRoom.members.Find(delegate(MemberInfo a) { return a.pid.Equals(roomMemberChangeNotify.member.pid); });
                if (mem != null)
                {
                    // When the removed member is the local player, the whole room is dropped
                    // rather than one entry.
                    if (mem.pid.Equals(Game.GetInstance().Pid))
                    {
                        myRoom = null;
                    }
                    else
                    {
                        // Ownership passes to the member at index 1, which expects the owner at
                        // index 0 as op 3 arranges. With [A(owner), B, C] and A removed, B becomes
                        // owner and the list is [B, C].
                        if (mem.owner)
                        {
                            myRoom.members[1].owner = true;
                        }
                        myRoom.members.Remove(mem);
                    }
                }
                else
                {
                    Debug.Log("未找到该玩家");
                }
            }
            else if (roomMemberChangeNotify.op == 3)//交换队长与成员
            {
                MemberInfo mem = myRoom.members.Find(delegate(MemberInfo a) { return a.owner == true; });
                int index = -1;
                index = myRoom.members.FindIndex(delegate(MemberInfo a) { return a.pid.Equals(roomMemberChangeNotify.member.pid); });
                // If either the current owner or the named member is missing, the method returns
                // here, so no notice is sent.
                if (mem == null || index < 0)
                {
                    Debug.Log("未找到该玩家");
                    return;
                }
                MemberInfo mem1 = mem;
                MemberInfo mem2 = myRoom.members[index];
                mem1.owner = false;
                mem2.owner = true;
                // The new owner goes to slot 0 and the old owner to the new owner's former slot;
                // with [A(owner), B, C] and C named, the result is [C(owner), B, A].
                myRoom.members[0] = mem2;
                myRoom.members[index] = mem1;
            }
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(roomMemberChangeNotify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    public void SetInviteMemberResponse(int cmd, MemoryStream stream)
    {
        InviteMemberResponse inviteMemberResponse = ProtoBuf.Serializer.Deserialize<InviteMemberResponse>(stream);
        if (inviteMemberResponse.success)
        {
            // Scans the lists stored under types 0, 1 and 2 and flags the pid in each one that
            // holds it, so a player in several lists is marked in all of them. invitedMembers must
            // already exist, as SetRecommendationListResponse makes it.
            for (int i = 0; i < 3; i++)
            {
                if (invitedMembers.ContainsKey(i))
                {
                    MemberInfo mInfo = invitedMembers[i].Find(delegate(MemberInfo a) { return a.pid.Equals(inviteMemberResponse.pid); });
                    if (mInfo != null)
                        mInfo.invited = true;
                }

            }
            pvpCenterDataReflctive.Pid = inviteMemberResponse.pid;
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            Debug.Log(inviteMemberResponse.info);
            string str = Table.GetErrorCodeTableData(inviteMemberResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    /// <summary>
    /// Has no success flag: every push becomes an InviteMessage, and a type/diff pair outside the
    /// table takes the name of the first mode through GetModeInfo's fallback.
    /// </summary>
    public void SetInviteMemberNotify(int cmd, MemoryStream stream)
    {
        InviteMemberNotify inviteMemberNotify = ProtoBuf.Serializer.Deserialize<InviteMemberNotify>(stream);
        Debug.Log("收到邀请");
        InviteMessage invite = new InviteMessage();
        invite.roomId = inviteMemberNotify.roomId;
        invite.type = inviteMemberNotify.type;
        invite.diff = inviteMemberNotify.diff;
        invite.member = inviteMemberNotify.member;
        invite.modeName = GetModeInfo(inviteMemberNotify.type, inviteMemberNotify.diff).name;
        AddInvitedMessages(invite);

        pvpCenterDataReflctive.CMD = cmd;
        ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
    }

    public void SetReplyInvitationResponse(int cmd, MemoryStream stream)
    {
        ReplyInvitationResponse replyInvitationResposne = ProtoBuf.Serializer.Deserialize<ReplyInvitationResponse>(stream);
        if (replyInvitationResposne.success)
        {
            // Only a reply that carries a room clears the recommendations and drops the matching
            // invite. myRoom is assigned either way, so a reply without a room leaves it null.
            if (replyInvitationResposne.room != null)
            {
                invitedMembers = null;
                RemoveInvitedMessage(replyInvitationResposne.room.roomId);
            }
            myRoom = replyInvitationResposne.room;
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(replyInvitationResposne.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    public void SetRecommendationListResponse(int cmd, MemoryStream stream)
    {
        RecommendationListResponse recommendationListResponse = ProtoBuf.Serializer.Deserialize<RecommendationListResponse>(stream);
        if (recommendationListResponse.success)
        {
            // The dictionary is made here on demand after a create, an enter or a reply has set it
            // to null.
            if (invitedMembers == null)
                invitedMembers = new Dictionary<int, List<MemberInfo>>();

            if (recommendationListResponse.members == null)
            {
                // A repeated type replaces the earlier list until the lists are cleared, for
                // example by create, enter or a reply.
                invitedMembers[recommendationListResponse.type] = new List<MemberInfo>();
            }
            else
            {
                invitedMembers[recommendationListResponse.type] = recommendationListResponse.members;
            }
            pvpCenterDataReflctive.MemberType = recommendationListResponse.type;
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(recommendationListResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    public void SetMultiPlayerBattleResponse(int cmd, MemoryStream stream)
    {
        MultiPlayerBattleResponse multi = ProtoBuf.Serializer.Deserialize<MultiPlayerBattleResponse>(stream);
        if (multi.success)
        {
            Debug.Log(multi.type);
            Debug.Log(multi.diff);
            Debug.Log(multi.ip);
            Debug.Log(multi.port);
            // The reply is copied into a MatchSuccessNotify kept by PVPData. Then the battle
            // socket is opened and the confirm request is sent. The port is cast to ushort, so a
            // value outside 0 to 65535 wraps.
            MatchSuccessNotify succeedInfo = new MatchSuccessNotify();
            succeedInfo.type = multi.type;
            succeedInfo.ip = multi.ip;
            succeedInfo.port = multi.port;
            succeedInfo.token = multi.token;
            succeedInfo.playerInfos = multi.playerInfos;
            PVPData.GetInstance().matchSuccessNotify = succeedInfo;
            GameServerNetProcess.GetInstance().OpenBattleSocket(multi.token, (uint)multi.type, multi.ip, (ushort)multi.port);
            GameServerNetProcess.GetInstance().SendMatchBattleConfirmRequest();
            // Types 2 and 3 choose the next scene and the PVP type; any other type leaves both as
            // they were.
            if (multi.type == 2)//滩头阵
            {
                Game.GetInstance().nextSceneName = "PVP_dazuozhan";
                PVPData.GetInstance().SetPVPType(PVPData.PVPTYPE.BEACHHEAD);
            }
            else if (multi.type == 3)//单人多旗
            {
                Game.GetInstance().nextSceneName = "duoqi01";
                PVPData.GetInstance().SetPVPType(PVPData.PVPTYPE.SINGLENORMAL);
            }
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(multi.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    public void SetQuickEnterRoomResponse(int cmd, MemoryStream stream)
    {
        QuickEnterRoomResponse quickEnterRoomResponse = ProtoBuf.Serializer.Deserialize<QuickEnterRoomResponse>(stream);
        if (quickEnterRoomResponse.success)
        {
            // Unlike SetEnterRoomResponse, this keeps the current recommendation lists.
            myRoom = quickEnterRoomResponse.room;
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(quickEnterRoomResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    public void SetCheckMyRoomInfoResponse(int cmd, MemoryStream stream)
    {
        CheckMyRoomInfoResponse checkMyRoomInfoResponse = ProtoBuf.Serializer.Deserialize<CheckMyRoomInfoResponse>(stream);
        if (checkMyRoomInfoResponse.success)
        {
            // The server's view replaces myRoom outright and may set it to null.
            myRoom = checkMyRoomInfoResponse.room;
            pvpCenterDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(checkMyRoomInfoResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }

    /// <summary>
    /// diff defaults to 1 when only the type is given.
    /// </summary>
    public void SetHallType(int type, int diff = 1)
    {
        Type = type;
        Diff = diff;
    }

    /// <summary>
    /// Creates the list on demand, unlike the InvitedMessagesInfos property, which returns null
    /// until the first invite.
    /// </summary>
    public List<InviteMessage> GetInvitedMessageInfos()
    {
        if (invitedMessageInfos == null)
            invitedMessageInfos = new List<InviteMessage>();
        return invitedMessageInfos;
    }

    public void AddInvitedMessages(InviteMessage msg)
    {
        if (invitedMessageInfos == null)
        {
            invitedMessageInfos = new List<InviteMessage>();
        }
        // When the list already holds ten invites, the entry at index 0, the oldest, is dropped
        // before the add: a count of 10 gives one pass of the loop, leaving 9, and the add brings
        // it back to 10.
        if (invitedMessageInfos.Count > 9)
        {
            for (int i = 0; i < (invitedMessageInfos.Count - 9); i++)
            {
                invitedMessageInfos.RemoveAt(i);
            }
        }
        invitedMessageInfos.Add(msg);
    }

    public void RemoveInvitedMessage(string roomId)
    {
        if (invitedMessageInfos == null)
            return;
        // Removes only the first invite for that room; the Equals call needs every stored invite
        // to have a non-null roomId.
        InviteMessage message = invitedMessageInfos.Find(delegate(InviteMessage a) { return a.roomId.Equals(roomId); });
        if (message != null)
        {
            invitedMessageInfos.Remove(message);
        }
    }

    private int GetFightValue()
    {
        // Sums the power of each selected unit and skips empty slots; for example, slots ["a", "",
        // "b"] with powers 120 and 80 give 200.
        List<string> arms = ArmyListData.GetInstance().GetSelectedArmyList();
        int power = 0;
        for (int i = 0; i < arms.Count; i++)
        {
            if (!arms[i].Equals(string.Empty))
            {
                Unit unit = CampData.GetInstance().GetUnitInfo2(arms[i]);
                power += unit.power;
            }
        }
        return power;
    }

    /// <summary>
    /// Sends a notice without a server reply, overwriting six fields with the arguments or their
    /// defaults (type 1, diff 1, mType 0); Pid keeps its last value.
    /// </summary>
    public void Notice(int cmd, int type = 1, int diff = 1, int mType = 0, string roomId = "", string pwd = "")
    {
        pvpCenterDataReflctive.CMD = cmd;
        pvpCenterDataReflctive.Type = type;
        pvpCenterDataReflctive.Diff = diff;
        pvpCenterDataReflctive.MemberType = mType;
        pvpCenterDataReflctive.RoomId = roomId;
        pvpCenterDataReflctive.Pwd = pwd;
        ProtocolMessage.GetInstance().Notice(pvpCenterDataReflctive);
    }

    /// <summary>
    /// Resets room and invite state; mode data, the MinMode cache and the hall Type and Diff are
    /// kept.
    /// </summary>
    public void Clear()
    {
        roomInfos = null;
        myRoom = null;
        invitedMembers = null;
        invitedMessageInfos = null;
    }
}
