/*
 * Builds protobuf response and notify objects filled with fixed sample data, serializes each one
 * into a MemoryStream, and passes that stream with a fixed protocol number to the matching
 * PVPCenterData setter. Update ties some of these senders to keyboard keys. The others are public
 * for callers to invoke. The objects do not depend on each other, so the methods can be called in
 * any order.
 */
using UnityEngine;
using ProtoBuf;
using CSProtoData;
using System.IO;
using System.Collections.Generic;

public class ProtocolTest : MonoBehaviour
{
    private static ProtocolTest _instance;
    public ProtocolTest()
    {

    }
    /// <summary>
    /// Returns the instance cached in _instance and creates one with new on the first call. No
    /// other code in this class assigns the field, so a component Unity attaches is not the one
    /// returned here.
    /// </summary>
    public static ProtocolTest GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ProtocolTest();
        }
        return _instance;
    }

    /// <summary>
    /// Checks keys in a fixed order and acts on the first one pressed this frame. Space sends the
    /// guide-done request with 20f, and keys 1 to 4 start the sample senders.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            GameServerNetProcess.GetInstance().SendGuideDoneRequest(20f);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Key 1 asks for 30 members with type 0, while key 2 asks for 5 members with type 1.
            SendRecommendationListRequest(0, 30);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SendRecommendationListRequest(1, 5);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            SendReplyInvitationResponse();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            SendInviteMemberNotify();
        }
    }

    /// <summary>
    /// Serializes into a scratch stream and then copies its bytes into a new stream at position 0,
    /// so a reader can consume it from the start without seeking back.
    /// </summary>
    MemoryStream Serializer<T>(T data)
    {
        MemoryStream stream = new MemoryStream();
        ProtoBuf.Serializer.Serialize(stream, data);
        return new MemoryStream(stream.ToArray());
    }
    
    public void HallInfoRequest(int type, int diff = 1)
    {
        HallInfoResponse response = new HallInfoResponse();
        response.success = true;
        response.rooms = new List<RoomInfo>();
        List<MemberInfo> members = new List<MemberInfo>();
        // Icons run from touxiang1 to touxiang3, while the name suffix starts at index 0.
        for (int j = 0; j < 3; j++)
        {
            MemberInfo info1 = new MemberInfo();
            info1.icon = "touxiang" + (j + 1);
            info1.name = "玩家" + j;
            members.Add(info1);

        }
        for (int i = 0; i < 6; i++)
        {
            RoomInfo info = new RoomInfo();
            info.roomId = i.ToString();
            info.password = "0123";
            // All six rooms point to this one list, so every room serializes the same three
            // members.
            info.members = members;
            info.diff = diff;
            // Odd indices get type 1 and even indices get type 2, so rooms 0, 2 and 4 are type 2.
            if (i % 2 != 0)
            {
                info.type = 1;
            }
            else
            {
                info.type = 2;
            }
            response.rooms.Add(info);
        }
        MemoryStream stream = Serializer(response);
        PVPCenterData.GetInstance().SetHallInfoResponse(1301, stream);
    }

    public void SendCreateRoomRequest(int type, int diff)
    {
        CreateRoomResponse response = new CreateRoomResponse();
        response.roomId = "1" ; 
        response.type = type;
        response.diff = diff;
        response.success = true; 
        MemoryStream stream = Serializer(response);
        PVPCenterData.GetInstance().SetCreateRoomResponse(1302, stream);
    }

    public void SendRoomMemberChangeNotify(int op)
    {
        RoomMemberChangeNotify response = new RoomMemberChangeNotify();
        MemberInfo member = new MemberInfo();
        member.pid = "10f10" ; 
        member.icon = "touxiang5";
        member.level = 100 ; 
        member.name = "Test1010";
        member.power = 99998 ; 
        member.vip = 12 ; 
        member.owner = false ; 
        response.op = op ; 
        response.member = member ; 
        response.success = true ; 
        MemoryStream stream = Serializer(response); 
        PVPCenterData.GetInstance().SetRoomMemberChangeNotify(1312, stream);
    }

    public void SendKickOutRoomRequest(string pid)
    {
        KickOutRoomResponse response = new KickOutRoomResponse();
        response.pid = pid;
        response.success = true;
        // Each sender uses its own fixed protocol number, held in a short here.
        short pro = 1306;
        MemoryStream stream = Serializer(response);
        PVPCenterData.GetInstance().SetKickOutRoomResponse(pro, stream);
    }

    public void SendChangeRoomOwnerRequest(string pid)
    {
        ChangeRoomOwnerResponse response = new ChangeRoomOwnerResponse();
        response.pid = pid;
        response.success = true;
        short pro = 1307;
        MemoryStream stream = Serializer(response);
        PVPCenterData.GetInstance().SetChangeRoomOwnerResponse(pro, stream);
    }

    public void SendRecommendationListRequest(int type, int number)
    {
        RecommendationListResponse response = new RecommendationListResponse();
        response.members = new List<MemberInfo>();
        // Builds number members with pids 10000f0, 10000f1 and so on, and power starting at 500
        // and rising by one each. Zero or a negative count gives an empty list.
        for (int i = 0; i < number; i++)
        {
            MemberInfo info = new MemberInfo();
            info.name = "玩家" + i;
            info.vip = 8;
            info.level = 50;
            info.power = 500 + i;
            info.pid = string.Format("10000f{0}", i);
            // Even indices are marked invited; with number 5, members 0, 2 and 4 are invited.
            if(i % 2 == 0)
            {
                info.invited = true; 
            }
            else
            {
                info.invited = false;
            }
            response.members.Add(info);
        }
        response.type = type;
        response.success = true;
        short pro = 1311;
        MemoryStream stream = Serializer(response);
        PVPCenterData.GetInstance().SetRecommendationListResponse(pro, stream);
    }

    public void SendReplyInvitationResponse()
    {
        ReplyInvitationResponse response = new ReplyInvitationResponse();
        response.success = true;
        List<MemberInfo> members = new List<MemberInfo>();
        for (int j = 0; j < 3; j++)
        {
            MemberInfo info = new MemberInfo();
            info.icon = "touxiang" + (j + 1);
            info.name = "玩家" + j;
            info.vip = 8;
            info.level = 50;
            info.power = 500 + j;
            // Uses the same pid scheme as the recommendation list, so these three members match
            // its first three pids.
            info.pid = string.Format("10000f{0}", j);
            members.Add(info);

        }
        RoomInfo info1 = new RoomInfo();
        info1.roomId = "123456" ; 
        info1.password = "0123";
        info1.diff = 2;
        info1.type = 3;
        info1.members = members;
        response.room = info1;
        short pro = 1310;
        MemoryStream stream = Serializer(response);
        PVPCenterData.GetInstance().SetReplyInvitationResponse(pro, stream);
    }

    public void SendInviteMemberNotify()
    {
        InviteMemberNotify response = new InviteMemberNotify();
        MemberInfo info = new MemberInfo();
        info.pid = "1000f10";
        info.name = "玩家A";
        // One response object is reused ten times, and its fields are overwritten on each pass.
        // This produces ten notifications with roomIds test00 to test09 and types alternating
        // between 2 on even passes and 3 on odd passes.
        for(int i = 0; i < 10; i++)
        {
            if(i % 2 == 0)
            {
                response.type = 2;
            }
            else
            {
                response.type = 3;
            }
            response.diff = 2 ; 
            response.roomId = "test0" + i ; 
            response.member = info ; 
            short pro = 1309; 
            // Serializing inside the loop makes each stream capture the fields as set in that
            // pass, even though the object is shared.
            MemoryStream stream = Serializer(response);
            PVPCenterData.GetInstance().SetInviteMemberNotify(pro, stream);      
        }

    }

}
