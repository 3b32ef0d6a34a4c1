/*
 * Shows the screen for a player without an army group: a creation form and a browsable group list,
 * switched by activating one of two child objects. List requests go out through
 * GameServerNetProcess, and the reply, command 352, makes UpdateProtocol swap to the list.
 * GroupCreateRequest validates locally before it sends, and command 359 hands over to the group
 * information screen once partyDetailInfo has an id.
 */
using UnityEngine;

public class CreateArmyGroup : MonoBehaviour, ISystemInterfaceUI
{
    string systemName = null;
    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }
    public GameObject GroupInforMatObj;
    public GameObject groupInfor;

    public GameObject createGroupOBj;
    public GameObject groupListObj;

    public UILabel createGroupNeed;
    public UILabel createLevel;
    public UIInput groupName;
    public UIInput groupContractionNameInput;
    public UILabel groupCost;
    public UILabel groupLevel;

    public UIAnchor anchor;
    public UIToggle toggle;
    public UIToggle groupToggle;
    public UILabel hint2;
    public UIToggle needConfine;
    // Use this for initialization
    void Start()
    {
        // Registers for protocol replies, sets the input placeholders and anchors the UI to the
        // NGUI root.
        ProtocolMessage.GetInstance().Register(gameObject, new UpdateProtocol(UpdateProtocol));
        Common.AdjustScreenAspect(transform);
        systemName = GameLangrage.GetCharactor("586");
        groupContractionNameInput.defaultText = GameLangrage.GetCharactor("1033");
        groupName.defaultText = GameLangrage.GetCharactor("581");
      anchor.container = NGUITools.GetRoot(gameObject);
        anchor.ChangeAnchor();
    }

    /// <summary>
    /// 发送军团列表
    /// </summary>
    public void SendGroupList()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Sends the request with no connect overlay and no check of the list's state.
        GameServerNetProcess.GetInstance().SendPartyListRequest(Game.GetInstance().Pid);
    }
    /// <summary>
    /// 显示军团列表
    /// </summary>
    public void ShowGroupList()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 
        // Requests only while the list is hidden; the reply arrives as command 352, and
        // ShowGroupList2 does the switch.
        if (!groupListObj.activeSelf)
        {
            Common.ShowConnectUI(true,false);
            GameServerNetProcess.GetInstance().SendPartyListRequest(Game.GetInstance().Pid);
        }
    }
    /// <summary>
    /// 显示军团列表2
    /// </summary>
    public void ShowGroupList2()
    {
        createGroupOBj.SetActive(false);
        groupListObj.SetActive(true);
        groupListObj.GetComponent<GroupList>().Refresh();
    }
    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        // Puts the form back in its initial state: toggles cleared, the form shown over the list,
        // cost and level requirements copied from ArmyGroupData, inputs emptied and the first
        // toggle selected.
        toggle.CancelSelect();
        groupToggle.CancelSelect();
        needConfine.CancelSelect();
        createGroupOBj.SetActive(true);
        groupListObj.SetActive(false);
        createGroupNeed.text = GameLangrage.GetCharactor("582") + ":";
        createLevel.text = GameLangrage.GetCharactor("583") + ":";
        groupCost.text = ArmyGroupData.GetInstance().GroupCost.ToString();
        groupLevel.text = ArmyGroupData.GetInstance().Level.ToString();
        groupName.value = string.Empty;
        groupContractionNameInput.value = string.Empty;
        toggle.value = true;
    }

    /// <summary>
    /// Switches back to the form without clearing the inputs, unlike Refresh.
    /// </summary>
    public void ShowCreateGroup()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        createGroupOBj.SetActive(true);
        groupListObj.SetActive(false);
        createGroupNeed.text = GameLangrage.GetCharactor("582") + ":";
        createLevel.text = GameLangrage.GetCharactor("583") + ":";
        groupCost.text = ArmyGroupData.GetInstance().GroupCost.ToString();
        groupLevel.text = ArmyGroupData.GetInstance().Level.ToString();
        needConfine.CancelSelect();
    }
    /// <summary>
    /// 军团创建请求
    /// </summary>
    public void GroupCreateRequest()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Checks run in order: Diamond covers GroupCost, the player's level meets the required
        // level, the name is 2 to 15 characters long and the short name has at least 3; the first
        // failure shows a message and stops, e.g. a 1-character and a 16-character name give the
        // same message.
        if (GameData.GetInstance().Diamond >= ArmyGroupData.GetInstance().GroupCost)
        {
            if (GameData.GetInstance().Level >= ArmyGroupData.GetInstance().Level)
            {
                string groupNameValue = groupName.value;
                if (groupNameValue.Length <= 15)
                {
                    if (groupNameValue.Length < 2)
                    {
                        Message.ShowMessage(GameLangrage.GetCharactor("584"));
                        return;
                    }
                }
                else
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("584"));
                    return;
                }
                if (groupContractionNameInput.value.Length < 3)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("1034"));
                    return;
                }
                // The needConfine toggle value is sent as the last argument, and the two middle
                // arguments are passed as null.
                bool IsConfine = needConfine.value;
                Common.ShowConnectUI(true,false);

                GameServerNetProcess.GetInstance().SendCreatePartyRequest(groupNameValue, null, null,groupContractionNameInput.value, IsConfine);

            }
            else {
                Message.ShowMessage(GameLangrage.GetCharactor("333") + " : " + ArmyGroupData.GetInstance().Level);
            }
        }
        else {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
        }
    }
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int cmd = para.CMD;
        switch (cmd)
        {
            case 352:
                ShowGroupList2();
                break;
            case 359:
                // Command 359 leaves this screen only when partyDetailInfo now has an id and this
                // screen is active, then opens the information tab of GroupConAchor.
                if (ArmyGroupData.GetInstance().partyDetailInfo.id != null && this.gameObject.activeSelf)
                {
                    this.gameObject.SetActive(false);
                    GroupInforMatObj.SetActive(true);
                    GroupInforMatObj.GetComponent<GroupConAchor>().ShowGroupInformation();
                }
                break;
        }
    }
}
