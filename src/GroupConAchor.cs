/*
 * Hosts the army group screen's tabs: information, members, contribution, science and messages,
 * plus an apply panel, each a child object. Most tabs open in two steps: a Show or Send method
 * hides the other panels and, when the target panel is hidden, shows the connect overlay and sends
 * a request; the reply command reaching UpdateProtocol then calls the matching method that
 * activates the panel and refreshes it. typeAchor records which tab was last opened. Start
 * registers the handler, hides one toggle on one channel and anchors the screen to the NGUI root.
 */
using UnityEngine;

public class GroupConAchor : MonoBehaviour,ISystemInterfaceUI {
    string systemName = null;
    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }

    public GameObject mainObj;
    public UIAnchor anchor;
    //Anchor对象
    public GameObject inforGOBj;
    public GameObject firObj;
    public GameObject memberListObj;
    public GameObject groupContriObj;
    public GameObject groupShopObj;
    public GameObject groupSciencObj;
    public GameObject messageObj;
    public GameObject applyObj;
    //Toggle按钮
    public UIToggle inforTogBtn;
    public UIToggle frieTogBtn;
    public UIToggle memTogBtn;
    public UIToggle gouContriTogBtn;
    public UIToggle scienceTogBtn;
    public UIToggle messTogBtn;

    /// <summary>
    /// Set by each tab switch; no method in this class reads it.
    /// </summary>
    OpenAchorType typeAchor = OpenAchorType.INFOR;
    public enum OpenAchorType
    {
        INFOR,
        MEMBER,
        CONTRIBUTE,
        SCIENCE,
        MESSAGE
    }
    // Use this for initialization
    void Start () {
        ProtocolMessage.GetInstance().Register(gameObject, new UpdateProtocol(UpdateProtocol));
        // On the channel that matches BANSHU_ID the frieTogBtn toggle is hidden.
        if(Game.GAME_CHANNELID == Game.BANSHU_ID)
        {
            frieTogBtn.gameObject.SetActive(false);
        }
        Common.AdjustScreenAspect(transform);
        anchor.container = NGUITools.GetRoot(gameObject);
        anchor.ChangeAnchor();
    }

    void Awake()
    {

    }

    /// <summary>
    /// 显示军团基本信息
    /// </summary>
    public void ShowGroupInformation()
    {
        // The CanShowPanel result only decides a debug log; the reset below runs either way.
        Debug.Log("3");
        if (MainUI.GetInstance().mainScene.CanShowPanel()) {
            Debug.Log("2");
        }
            // Clears every toggle, then shows only the information panel and refreshes it from
            // partyDetailInfo; CreateArmyGroup calls this on command 359.
            inforTogBtn.CancelSelect();
            frieTogBtn.CancelSelect();
            memTogBtn.CancelSelect();
            gouContriTogBtn.CancelSelect();
            scienceTogBtn.CancelSelect();
            messTogBtn.CancelSelect();
            typeAchor = OpenAchorType.INFOR;
            inforGOBj.SetActive(true);
            memberListObj.SetActive(false);
            groupContriObj.SetActive(false);
            groupSciencObj.SetActive(false);
            messageObj.SetActive(false);
            applyObj.SetActive(false);
            inforTogBtn.value = true;
            PartyDetailInfo detailInfo = ArmyGroupData.GetInstance().partyDetailInfo;
            inforGOBj.GetComponent<GroupInfor>().Refresh(detailInfo);
            inforTogBtn.value = true;
    }

    public void ShowGroupInfor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 
        // Unlike ShowGroupInformation, the information panel is refreshed only if it was hidden
        // and partyDetailInfo has an id, so clicking the open tab only resets the toggles and
        // hides the other panels.
        inforTogBtn.CancelSelect();
        frieTogBtn.CancelSelect();
        memTogBtn.CancelSelect();
       gouContriTogBtn.CancelSelect();
        scienceTogBtn.CancelSelect();
        messTogBtn.CancelSelect();
        typeAchor = OpenAchorType.INFOR;
        memberListObj.SetActive(false);
        groupContriObj.SetActive(false);
        groupSciencObj.SetActive(false);
        messageObj.SetActive(false);
        applyObj.SetActive(false);
        inforTogBtn.value = true;
        if (!inforGOBj.activeSelf && ArmyGroupData.GetInstance().partyDetailInfo.id != null) {
            inforGOBj.SetActive(true);
            PartyDetailInfo detailInfo = ArmyGroupData.GetInstance().partyDetailInfo;
            inforGOBj.GetComponent<GroupInfor>().Refresh(detailInfo);
        }
    }

    /// <summary>
    /// 显示军团贡献 发送协议获取数据
    /// </summary>
    public void ShowGroupContrib()
    {
        // The contribution panel itself is not hidden here, so when it is already open no request
        // is sent; otherwise reply 357 opens it through ShowArmyContri.
        if (MainUI.GetInstance().mainScene.CanShowPanel())
        {
            AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
            inforGOBj.SetActive(false);
            memberListObj.SetActive(false);
            groupSciencObj.SetActive(false);
            messageObj.SetActive(false);
            applyObj.SetActive(false);
            if (!groupContriObj.activeSelf)
            {
                Common.ShowConnectUI(true,false);
                GameServerNetProcess.GetInstance().SendPartyContriRequest(Game.GetInstance().Pid);
            }
        }
    }
    /// <summary>
    /// Called on command 357 with no active check, so every such reply refreshes ArmyGroupContrib.
    /// </summary>
    public void ShowArmyContri() {
        typeAchor = OpenAchorType.CONTRIBUTE;
        groupContriObj.SetActive(true);
        groupContriObj.GetComponent<ArmyGroupContrib>().Refresh();
    }

    /// <summary>
    /// 显示军团成员 发送协议获取数据
    /// </summary>
    public void SendGroupMen()
    {
        if (MainUI.GetInstance().mainScene.CanShowPanel())
        {
            AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
            // The flag lets command 353 open the member list; both the member list and the apply
            // list are requested for the current group id.
            ArmyGroupData.GetInstance().IsShowGroupMem = true;
            Common.ShowConnectUI(true,false);
            GameServerNetProcess.GetInstance().SendMemberListRequest(ArmyGroupData.GetInstance().partyDetailInfo.id);
            GameServerNetProcess.GetInstance().SendApplyListRequest(ArmyGroupData.GetInstance().partyDetailInfo.id);
        }
    }
    /// <summary>
    /// The member list is refreshed only when it was hidden.
    /// </summary>
    public void ShowGroupMem()
    {
        inforGOBj.SetActive(false);
        groupContriObj.SetActive(false);
        groupSciencObj.SetActive(false);
        messageObj.SetActive(false);
        applyObj.SetActive(false);
        typeAchor = OpenAchorType.MEMBER;
        if (!memberListObj.activeSelf)
        {
            memberListObj.SetActive(true);
            memberListObj.GetComponent<GroupMem>().Refresh();
        }
    }

    /// <summary>
    /// 显示军团消息 发送协议获取数据
    /// </summary>
    public void ShowMessage()
    {
        // Reply 361 opens the panel through ShowMessInfo if the panel is still hidden.
        if (MainUI.GetInstance().mainScene.CanShowPanel())
        {
            AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
            inforGOBj.SetActive(false);
            memberListObj.SetActive(false);
            groupContriObj.SetActive(false);
            groupSciencObj.SetActive(false);
            applyObj.SetActive(false);
            if (!messageObj.activeSelf)
            {
                Common.ShowConnectUI(true,false);
                GameServerNetProcess.GetInstance().SendPartyBBSRequest(ArmyGroupData.GetInstance().partyDetailInfo.id);
            }
        }
    }
    public void ShowMessInfo()
    {
        typeAchor = OpenAchorType.MESSAGE;
        messageObj.SetActive(true);
        messageObj.GetComponent<MessageInfo>().Refresh();
    }

    /// <summary>
    /// 显示军团科技 发送协议获取数据
    /// </summary>
    public void ShowGroupSciece()
    {
        // Reply 365 opens the panel through ShowGroupScienceA if the panel is still hidden.
        if (MainUI.GetInstance().mainScene.CanShowPanel())
        {
            AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
            inforGOBj.SetActive(false);
            memberListObj.SetActive(false);
            groupContriObj.SetActive(false);
            messageObj.SetActive(false);
            applyObj.SetActive(false);
            if (!groupSciencObj.activeSelf)
            {
                Common.ShowConnectUI(true,false);
                GameServerNetProcess.GetInstance().SendPartyScienceListRequest(ArmyGroupData.GetInstance().partyDetailInfo.id);
            }
        }
    }


    public void ShowGroupScienceA()
    {
        typeAchor = OpenAchorType.SCIENCE;
        groupSciencObj.SetActive(true);
        groupSciencObj.GetComponent<GroupScience>().Refresh();
    }
    /// <summary>
    /// 军团解散的提示
    /// </summary>
    public void ShowGroupFire()
    {
        // Only shows a text message; nothing is sent.
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 
        Message.ShowMessage(GameLangrage.GetCharactor("628"));
    }
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int cmd = para.CMD;
        switch (cmd)
        {
            case 357:
                    ShowArmyContri();
                break;
            case 361:
                if (!messageObj.activeSelf)
                {
                    ShowMessInfo();
                }
                break;
            case 365:
                if (!groupSciencObj.activeSelf)
                {
                    ShowGroupScienceA();
                }
                break;
            case 353:
                // Command 353 needs IsShowGroupMem as well as a hidden panel, so a reply that
                // arrives while the flag is false is ignored here.
                if (!memberListObj.activeSelf && ArmyGroupData.GetInstance().IsShowGroupMem)
                {
                    ShowGroupMem();
                }
                break;
        }
    }
}
