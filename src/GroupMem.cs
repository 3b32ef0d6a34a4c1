/*
 * Shows the current group's members, role counts and management buttons, using a pool of member
 * items cloned from the GroupItemer prefab. Refresh enables buttons from the local player's
 * career, syncs the join-confirmation toggle, fills one item per member in sorted order and names
 * each item after its member id. The three Show*Mem methods re-sort without refreshing: they
 * detach all items and re-attach those matching ids in the new order. Leave and disband go through
 * a confirm message box that calls back by method name. UpdateProtocol handles membership changes
 * and confirmation-flag updates.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GroupMem : MonoBehaviour, ISystemInterfaceUI
{
    private const string MEMPATH = "Art/UI/ArmyGroup/GroupItemer";
    public GameObject applyOBj;
    public UILabel nowOnline;
    public UILabel mager;
    public UILabel magercount;
    public UILabel cmager;
    public UILabel cmagerCount;
    public GameObject hongDian;//有申请时会出现
    public GameObject MGourObj;//返回底部的GROUP对象
    public UIScrollView scroll;
    public UIGrid grid;
    public UIPanel panel;//将要被Resize的UIPanle
    public UIButton applyBtn;
    public UIButton depaBtn;
    public UIButton leveBtn;
    /// <summary>
    /// Pool of member items; each item's GameObject name is the id of the member it shows, or null
    /// after RemoveFromList takes it out.
    /// </summary>
    public List<GameObject> groupMemList = new List<GameObject>();
    public UIToggle carrTog;
    public UIToggle firTog;
    public UIToggle conTog;
    public UIToggle needconfire;

    string systemName;
    /// <summary>
    /// Last confirmation state known from the server, set by Refresh and by protocol 367;
    /// ChangeNowConfie compares the toggle with it so that only a real change is sent.
    /// </summary>
    private bool nowCheck;

    #region ISystemInterfaceUI 成员

    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }

    #endregion
    // Use this for initialization
    void Start()
    {
        Common.AdjustScreenAspect(transform);
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);

    }

    void Awake()
    {
        CreateAllObj();
        systemName = GameLangrage.GetCharactor("599");
    }

    public void CreateAllObj()//创建对象
    {
        List<GroupMemInfo> list = ArmyGroupData.GetInstance().GetGroupMemInfo();
        for (int i = 0; i < list.Count; ++i)
        {
            CreateObj(list[i]);
        }
    }
    public void CreateObj(GroupMemInfo memInfo)//创建对象
    {
        GameObject obj = ResourceLoadManage.GetInstance().CloneResource(MEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
        if (obj != null)
        {
            Common.ObjectReSet(obj);
            obj.transform.parent = grid.transform;
            groupMemList.Add(obj);
            obj.SetActive(false);
        }
    }
    /// <summary>
    /// Only career 4 or more may send, and nothing is sent when the toggle matches nowCheck.
    /// </summary>
    public void ChangeNowConfie()
    {
        bool nowCon = needconfire.value;
        Debug.Log(nowCon + ":" + nowCheck);
        GroupMemInfo menInfo = ArmyGroupData.GetInstance().GetMenInfpartyDetailInfo(Game.GetInstance().Pid);
        if (menInfo.career >= 4)
        {
            if (nowCheck != nowCon)
            {
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendChangeCheckRequest(nowCon);
            }
        }
    }
    public void ResetObj()
    {
        // This local list shadows the field of the same name: this.groupMemList is the item pool,
        // and groupMemList here is the member data.
        List<GroupMemInfo> groupMemList = ArmyGroupData.GetInstance().GetGroupMemInfo();
        // The pool grows to the member count and never shrinks; all items are then hidden and
        // detached until Refresh re-attaches the ones it needs.
        if (groupMemList.Count > this.groupMemList.Count)
        {
            for (int i = this.groupMemList.Count; i < groupMemList.Count; ++i)
            {//创建list Count个
                CreateObj(groupMemList[i]);
            }
        }
        //每个强制初始化
        for (int i = 0; i < this.groupMemList.Count; ++i)
        {
            this.groupMemList[i].SetActive(false);
            this.groupMemList[i].transform.parent = null;
        }
    }

    public void Refresh()
    {
        // The sort toggles are reset with firTog on, which matches the order used below, since
        // Refresh and ShowFirMem both use Sort.SortGroupMemInfoList.
        carrTog.CancelSelect();
        firTog.CancelSelect();
        conTog.CancelSelect();
        firTog.value = true;
        // The red dot is first set from pending applications; the role branches below can still
        // hide it.
        CheckHongDian();
        
        ResetObj();
        needconfire.CancelSelect();
        // needconfire is set from server data and nowCheck is stored alongside it, so the toggle
        // state and the known state start equal.
        bool needconfireN = ArmyGroupData.GetInstance().partyDetailInfo.infoGroup.needConfire;
        needconfire.value = needconfireN;
        nowCheck = needconfireN;
        GroupMemInfo menInfo = ArmyGroupData.GetInstance().GetMenInfpartyDetailInfo(Game.GetInstance().Pid);
        if (menInfo != null)
        {
            // The confirmation toggle is locked by default and unlocked only for career 4 or more.
            needconfire.GetComponent<BoxCollider>().enabled = false;
            // Career 4 or more: apply and disband enabled, leave disabled. Career 2 or 3: leave
            // and apply enabled. Lower: only leave enabled, red dot hidden. With no member info,
            // apply and disband are disabled and the leave button keeps its previous state.
            if (menInfo.career >= 4)
            {
                leveBtn.isEnabled = false;
                applyBtn.isEnabled = true;
                depaBtn.isEnabled = true;
                needconfire.GetComponent<BoxCollider>().enabled = true;
            }
            else if (menInfo.career >= 2)
            {
                leveBtn.isEnabled = true;
                applyBtn.isEnabled = true;
                depaBtn.isEnabled = false;
            }
            else
            {
                hongDian.SetActive(false);
                leveBtn.isEnabled = true;
                applyBtn.isEnabled = false;
                depaBtn.isEnabled = false;
            }
        }
        else
        {
            hongDian.SetActive(false);
            applyBtn.isEnabled = false;
            depaBtn.isEnabled = false;
        }
        CountMember magerCmem = ArmyGroupData.GetInstance().GetMagerCount();
        mager.text = GameLangrage.GetCharactor("578") + ":";//副军团长
        // The maxima 2 and 3 are fixed in the text, so one deputy gives "1/2".
        magercount.text = magerCmem.count + "/" + 2;

        CountMember cmagerCmem = ArmyGroupData.GetInstance().GetCmagerCount();
        cmager.text = GameLangrage.GetCharactor("577") + ":";//精英
        cmagerCount.text = cmagerCmem.count + "/" + 3;


        // The sort's result is read back from infoList, so item i shows the i-th sorted member.
        // Its name becomes the member id used by the Show*Mem and RemoveFromList lookups.
        List<GroupMemInfo> infoList = ArmyGroupData.GetInstance().GetGroupMemInfo();
        Sort.SortGroupMemInfoList(infoList);
        for (int i = 0; i < infoList.Count; ++i)
        {
            GameObject obj = groupMemList[i];
            obj.name = infoList[i].id;
            obj.GetComponent<GroupMemItem>().Refresh(infoList[i]);
            obj.transform.parent = grid.transform;
            obj.SetActive(true);
            obj.transform.localScale = Vector3.one;
        }
        grid.Reposition();
        scroll.ResetPosition();
        Common.SetPanelFillRange(panel, grid, 1, infoList.Count, false);
    }
    public void ShowFirMem()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Items are detached first; re-parenting then appends each matched item as the grid's last
        // child, so attach order becomes display order. Example: sorted ids b, a attach b first.
        // Items whose name matches no current member stay detached.
        for (int i = 0; i < groupMemList.Count; ++i)
        {
            groupMemList[i].transform.parent = null;
        }
        List<GroupMemInfo> infoList = ArmyGroupData.GetInstance().GetGroupMemInfo();
        Sort.SortGroupMemInfoList(infoList);
        for (int i = 0; i < infoList.Count; ++i)
        {
            for (int j = 0; j < groupMemList.Count; ++j)
            {
                if (infoList[i].id.Equals(groupMemList[j].name))
                {
                    groupMemList[j].transform.parent = grid.transform;
                    // IsChange is cleared on each re-attached item, while GroupMemItem.Refresh
                    // sets it back to true.
                    groupMemList[j].GetComponent<GroupMemItem>().IsChange = false;
                    break;
                }
            }
        }
        Common.SetPanelFillRange(panel, grid, 1, infoList.Count, false);
        grid.Reposition();
        scroll.ResetPosition();
    }
    public void CheckHongDian()
    {
        // The dot shows only for a non-null, non-empty application list.
        if (ArmyGroupData.GetInstance().applyGroupInfoList != null)
        {
            if (ArmyGroupData.GetInstance().applyGroupInfoList.Count > 0)
            {
                hongDian.SetActive(true);
            }
            else
            {
                hongDian.SetActive(false);
            }
        }
        else
        {
            hongDian.SetActive(false);
        }
    }
    /// <summary>
    /// Same re-attach scheme as ShowFirMem, ordered by Sort.SortConGroupMemInfoList.
    /// </summary>
    public void ShowContriMem()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        for (int i = 0; i < groupMemList.Count; ++i)
        {
            groupMemList[i].transform.parent = null;
        }
        List<GroupMemInfo> infoList = ArmyGroupData.GetInstance().GetGroupMemInfo();
        Sort.SortConGroupMemInfoList(infoList);
        for (int i = 0; i < infoList.Count; ++i)
        {
            for (int j = 0; j < groupMemList.Count; ++j)
            {
                if (infoList[i].id.Equals(groupMemList[j].name))
                {
                    groupMemList[j].transform.parent = grid.transform;
                    groupMemList[j].GetComponent<GroupMemItem>().IsChange = false;
                    break;
                }
            }
        }
        grid.Reposition();
        scroll.ResetPosition();
        Common.SetPanelFillRange(panel, grid, 1, infoList.Count, false);
    }
    /// <summary>
    /// Same re-attach scheme as ShowFirMem, ordered by Sort.SortCarGroupMemInfoList.
    /// </summary>
    public void ShowCarrerMem()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        for (int i = 0; i < groupMemList.Count; ++i)
        {
            groupMemList[i].transform.parent = null;
        }
        List<GroupMemInfo> infoList = ArmyGroupData.GetInstance().GetGroupMemInfo();
        Sort.SortCarGroupMemInfoList(infoList);
        for (int i = 0; i < infoList.Count; ++i)
        {
            for (int j = 0; j < groupMemList.Count; ++j)
            {
                if (infoList[i].id.Equals(groupMemList[j].name))
                {
                    groupMemList[j].transform.parent = grid.transform;
                    groupMemList[j].GetComponent<GroupMemItem>().IsChange = false;
                    break;
                }
            }
        }
        Common.SetPanelFillRange(panel, grid, 1, infoList.Count, false);
        grid.Reposition();
        scroll.ResetPosition();
    }
    /// <summary>
    /// 显示申请列表
    /// </summary>
    public void ShowApplyList()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // With pending applications, this panel hides and applyOBj opens and refreshes; with none,
        // message 626 is shown and the panel stays.
        if (ArmyGroupData.GetInstance().applyGroupInfoList != null &&
            ArmyGroupData.GetInstance().applyGroupInfoList.Count > 0)
        {
            gameObject.SetActive(false);
            applyOBj.SetActive(true);
            applyOBj.GetComponent<ApplyInfo>().Refresh();
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("626"));
        }

    }
    /// <summary>
    /// 退队
    /// </summary>
    public void LeveMessage()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        string message = GameLangrage.GetCharactor("625");
        // The callback is given as the string "LeaveFromGroup" together with this gameObject, so
        // the string must keep matching the method name.
        MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "LeaveFromGroup", gameObject, message);
    }
    public void LeaveFromGroup()
    {
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendLeavePartyRequest(Game.GetInstance().Pid);
    }
    /// <summary>
    /// 解散当前军团
    /// </summary>
    public void DissGroupMessage()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        string message = GameLangrage.GetCharactor("624");
        // The same callback-by-name rule applies here, for DissGroup.
        MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "DissGroup", gameObject, message);
    }
    public void DissGroup()
    {
        GroupMemInfo menInfo = ArmyGroupData.GetInstance().GetMenInfpartyDetailInfo(Game.GetInstance().Pid);
        // Career is checked again at confirmation, so only career 4 or more sends the destroy
        // request.
        if (menInfo.career >= 4)
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendDestroyPartyRequest(Game.GetInstance().Pid);
        }

    }
    /// <summary>
    /// 更新成员列表
    /// </summary>
    /// <param name="id"></param>
    public void RemoveFromList(string id, int carrerr)
    {
        // The role count labels are refreshed on every membership message, before the row change
        // is applied.
        CountMember magerCmem = ArmyGroupData.GetInstance().GetMagerCount();
        mager.text = GameLangrage.GetCharactor("578") + ":";//副军团长
        magercount.text = magerCmem.count + "/" + 2;

        CountMember cmagerCmem = ArmyGroupData.GetInstance().GetCmagerCount();
        cmager.text = GameLangrage.GetCharactor("577") + ":";//精英
        cmagerCount.text = cmagerCmem.count + "/" + 3;
        // Career 0 removes the member's item: its name is cleared so later id lookups skip it,
        // then it is detached and hidden. Career 4 rebuilds the whole panel. Any other career
        // updates that member's row in place if the member is still in the data.
        if (carrerr == 0)
        {
            for (int i = 0; i < groupMemList.Count; ++i)
            {
                if (groupMemList[i].name.Equals(id))
                {
                    groupMemList[i].name = null;
                    groupMemList[i].transform.parent = null;
                    groupMemList[i].SetActive(false);
                    break;
                }
            }
            // The fill range here comes from the grid's current child count rather than from the
            // member data.
            Common.SetPanelFillRange(panel, grid, 1, (grid.transform.childCount - 1), false);
            grid.Reposition();
            scroll.ResetPosition();
        }
        else if (carrerr == 4)
        {
            Refresh();
        }
        else
        {
            // A member missing from the data leaves the row as it was.
            GroupMemInfo groupMemInfo = ArmyGroupData.GetInstance().GetMenInfpartyDetailInfo(id);
            if (groupMemInfo != null)
            {
                for (int i = 0; i < groupMemList.Count; ++i)
                {
                    if (groupMemList[i].name.Equals(id))
                    {
                        groupMemList[i].GetComponent<GroupMemItem>().Refresh(groupMemInfo);
                        break;
                    }
                }
            }
        }
    }
    public void ShowMainSece()
    {
        MainUI.GetInstance().mainScene.ShowJunTuanAchor2();
    }

    public void GoSendMail()
    {
        GroupMemInfo menInfo = ArmyGroupData.GetInstance().GetMenInfpartyDetailInfo(Game.GetInstance().Pid);
        // Career 3 or more opens the group-wide mail with text 922 prefilled; lower careers get
        // message 923.
        if (menInfo.career >= 3)
        {
            string message = GameLangrage.GetCharactor("922");
            MainUI.GetInstance().mainScene.OpenMailAllAchor(message, true);
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("923"));
        }
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int cmd = para.CMD;
        switch (cmd)
        {
            // Protocols 364 and 360 both return to the create-group view, but only while MGourObj
            // is active.
            case 364://接受加入战队
                {
                    if (MGourObj.activeSelf)
                    {
                        MGourObj.GetComponent<ArmyGroup>().ShowCreateGroupAchor();
                    }
                }
                break;
            case 356://离开战队
                {
                    // The message's ID and Career decide, in RemoveFromList, whether the row is
                    // removed, the panel rebuilt or one row updated.
                    ArmyGroupDataReflctive data = (ArmyGroupDataReflctive)para;
                    int carrer = data.Career;
                    string id = data.ID;
                    RemoveFromList(id, carrer);
                }
                break;
            case 360:
                {
                    if (MGourObj.activeSelf)
                    {
                        MGourObj.GetComponent<ArmyGroup>().ShowCreateGroupAchor();
                    }
                }
                break;
            case 367:
                {
                    // The toggle is set to the new state, with CancelSelect for false, and
                    // nowCheck takes the same value so later comparisons in ChangeNowConfie start
                    // from the server's state.
                    bool nowCon = ((ArmyGroupDataReflctive)para).NowCheck;
                    if (nowCon)
                    {
                        needconfire.value = true;
                    }
                    else
                    {
                        needconfire.CancelSelect();
                    }
                    nowCheck = nowCon;
                }
                break;
        }
    }
}
