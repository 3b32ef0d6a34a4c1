using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hall view 2 of the PVP centre: the player's own room with its members (the owner may kick or
/// hand over), the password switch, and the box for inviting friends, guild mates or
/// recommended players.
/// </summary>
public class HallInTheRoom : MonoBehaviour
{
    private const string INVITEITEMPATH = "Art/UI/PVPCenter/PVPInviteMember";

    public UIGrid memberGrid;
    public UILabel modeLabel;
    public UIToggle roomPwdToggle;
    public GameObject startBtn;
    public GameObject inviteObject;
    public UIGrid inviteGrid;
    public UIScrollView inviteScrollView;

    public bool isShow { get; private set; }

    private List<RoomMember> memberList = new List<RoomMember>();
    private List<GameObject> inviteList = new List<GameObject>();
    private Dictionary<GameObject, string> invitePids = new Dictionary<GameObject, string>();

    /// <summary>
    /// Collects the member slots of the room view.
    /// </summary>
    public void SetEvents()
    {
        memberList.Clear();
        for (int i = 0; i < memberGrid.transform.childCount; i++)
        {
            RoomMember member = memberGrid.transform.GetChild(i).GetComponent<RoomMember>();
            if (member != null)
            {
                memberList.Add(member);
            }
        }
    }

    public void ShowObject(bool show)
    {
        isShow = show;
        gameObject.SetActive(show);
        if (!show)
        {
            SetInviteObject(false);
        }
    }

    public void SetData(bool pwdChecked)
    {
        SetRoomCustomInput(pwdChecked);
        UpdateRoom();
    }

    public void SetRoomCustomInput(bool check)
    {
        roomPwdToggle.value = check;
    }

    /// <summary>
    /// Fills the member slots from the player's room; only the owner sees the member controls and
    /// the start button.
    /// </summary>
    public void UpdateRoom()
    {
        RoomInfo room = PVPCenterData.GetInstance().myRoom;
        if (room == null)
        {
            return;
        }
        modeLabel.text = PVPCenterData.GetInstance().GetModeInfo(room.type, room.diff).name;
        bool isOwner = false;
        for (int i = 0; i < room.members.Count; i++)
        {
            if (room.members[i].owner && room.members[i].pid == Game.GetInstance().Pid)
            {
                isOwner = true;
            }
        }
        for (int i = 0; i < memberList.Count; i++)
        {
            if (i < room.members.Count)
            {
                memberList[i].SetData(room.members[i]);
                memberList[i].Show();
                memberList[i].ShowCtrObject(isOwner && room.members[i].pid != Game.GetInstance().Pid);
            }
            else
            {
                memberList[i].Hide();
                memberList[i].ShowCtrObject(false);
            }
        }
        startBtn.SetActive(isOwner);
    }

    public void SetInviteObject(bool show)
    {
        inviteObject.SetActive(show);
    }

    /// <summary>
    /// Lists the candidates of one invite list (type as in InvitedMemberType); a row's button
    /// sends the invitation, and candidates already invited keep it disabled.
    /// </summary>
    public IEnumerator UpdateMembers(List<MemberInfo> infos, int type)
    {
        SetInviteObject(true);
        while (inviteList.Count < infos.Count)
        {
            GameObject item = ResourceLoadManage.GetInstance().CloneResource(INVITEITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (item == null)
            {
                break;
            }
            item.transform.parent = inviteGrid.transform;
            Common.ObjectReSet(item);
            UIEventListener.Get(GetInviteBtn(item)).onClick = OnInvite;
            inviteList.Add(item);
        }
        for (int i = 0; i < inviteList.Count; i++)
        {
            bool show = i < infos.Count;
            inviteList[i].SetActive(show);
            if (show)
            {
                inviteList[i].name = infos[i].pid;
                invitePids[GetInviteBtn(inviteList[i])] = infos[i].pid;
                inviteList[i].GetComponent<RoomMember>().SetData(infos[i]);
                SetInvited(inviteList[i], infos[i].invited);
            }
        }
        yield return null;
        inviteGrid.Reposition();
        inviteScrollView.ResetPosition(true);
    }

    /// <summary>
    /// The server accepted an invitation to pid.
    /// </summary>
    public void SetMember(string pid)
    {
        for (int i = 0; i < inviteList.Count; i++)
        {
            if (inviteList[i].name == pid)
            {
                SetInvited(inviteList[i], true);
            }
        }
    }

    private void OnInvite(GameObject btn)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        GameServerNetProcess.GetInstance().SendInviteMemberRequest(invitePids[btn]);
    }

    private void SetInvited(GameObject item, bool invited)
    {
        GetInviteBtn(item).GetComponent<UIButton>().isEnabled = !invited;
    }

    private GameObject GetInviteBtn(GameObject item)
    {
        return Common.GetChild(item.transform, "InviteBtn").gameObject;
    }
}
