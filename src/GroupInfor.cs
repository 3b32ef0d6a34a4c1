/*
 * Shows a group's details (name, leader, level, experience bar, member count, id and note) and
 * sends either a note edit or a new group's creation to the server. Refresh(string) fills
 * placeholder values for a group about to be created and stores the name that Name returns.
 * Refresh(PartyDetailInfo) fills real values, and it unlocks note editing only for members whose
 * career is 4 or more. SendInfor picks modify or create from the state of
 * ArmyGroupData.partyDetailInfo. UpdateProtocol re-runs the detailed refresh when protocol 359 or
 * 363 arrives while this object is active.
 */
using System;
using UnityEngine;

public class GroupInfor : MonoBehaviour, ISystemInterfaceUI
{
    public UILabel nameLabel;
    public UILabel groupZ;
    public UILabel Leve;
    public UILabel count;
    public UILabel groupID;
    public UIInput inputLabel;
    public UIProgressBar proBar;
    public UILabel textZongzhi;
    public UILabel expLabel;
    public UILabel groupNameLabel;
    public UILabel groupLeaderLabel;
    public UILabel groupLevelLabel;
    public UILabel groupMemNumberLabel;
    public UILabel groupDeclarationLabel;
    public BoxCollider inputCollider;
    public UIButton SaveInfor;
    string systemName;
    /// <summary>
    /// Group name set only by Refresh(string) and exposed through Name; SendInfor's create branches
    /// send it as the new group's name.
    /// </summary>
    string nameGroup;
    #region ISystemInterfaceUI 成员

    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }

    public string Name
    {
        get { return nameGroup; }
    }

    #endregion

    // Use this for initialization
    void Start()
    {
        // Registering in Start ties UpdateProtocol to protocol messages for this gameObject; only
        // after this do the 359/363 updates reach this panel.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
        Common.AdjustScreenAspect(transform);
        // Each heading is a localized string with a full-width colon appended; the leader heading
        // uses key 568.
        groupNameLabel.text = GameLangrage.GetCharactor("567") + "：";
        groupLeaderLabel.text = GameLangrage.GetCharactor("568") + "：";
        groupLevelLabel.text = GameLangrage.GetCharactor("630") + "：";
        groupMemNumberLabel.text = GameLangrage.GetCharactor("832") + "：";
        groupDeclarationLabel.text = GameLangrage.GetCharactor("831") + "：";
    }

    void Awake()
    {
        // Awake runs before Start, so SystemName is already set by the time Start and later code
        // run.
        systemName = GameLangrage.GetCharactor("597");
    }
    void Update()
    {

    }
    /// <summary>
    /// Prepares the panel for a group that does not exist yet: level Lv1, empty bar, zero members,
    /// blank id and experience, and the current player's nickname as leader.
    /// </summary>
    public void Refresh(string name)
    {
        // Editing is re-enabled here because the detailed Refresh may have disabled it for a
        // low-career viewer.
        inputLabel.GetComponent<UIInput>().enabled = true;
        nameGroup = name;
        nameLabel.text = name;
        groupZ.text = GameData.GetInstance().NickName;
        Leve.text = "Lv1";
        proBar.value = 0;
        count.text = "0";
        groupID.text = string.Empty;
        expLabel.text = string.Empty;
        // The note starts as the localized text 634, which SendInfor's modify branch strips out
        // before it decides whether the note is empty.
        inputLabel.value = GameLangrage.GetCharactor("634");
    }
    /// <summary>
    /// Fills the panel from server data; UpdateProtocol calls it only when partyDetailInfo and its
    /// id are non-null.
    /// </summary>
    public void Refresh(PartyDetailInfo groupInfo)
    {
        groupZ.text = groupInfo.infoGroup.leaderName;
        // Only a non-empty abbreviation changes nameLabel, giving e.g. "[AB] Name"; otherwise the
        // label keeps its previous text.
        if (groupInfo.infoGroup.contractionName != string.Empty)
        {
            nameLabel.text = "[" + groupInfo.infoGroup.contractionName + "] " + groupInfo.infoGroup.name;
        }
        Leve.text = Common.GetLVString() + groupInfo.infoGroup.level.ToString();

        // Casting both to float keeps the fraction: exp 30 and next_exp 120 give 0.25 on the bar.
        // With next_exp 0 the float division yields Infinity or NaN instead of throwing.
        float tempExp = (float)groupInfo.infoGroup.exp / (float)groupInfo.infoGroup.next_exp;
        proBar.value = tempExp;
        count.text = groupInfo.infoGroup.count.ToString()
            + "/" + groupInfo.infoGroup.maxCount.ToString();
        //根据渠道显示Id
        if (Game.GAME_CHANNELID == Game.BANSHU_ID)
        {
            // For the channel equal to Game.BANSHU_ID, a fixed string is shown in place of the
            // real group id.
            groupID.text = "11222";
        }
        else
        {
            groupID.text = groupInfo.infoGroup.id.ToString();
        } 
        expLabel.text = groupInfo.infoGroup.exp.ToString() + "/" + groupInfo.infoGroup.next_exp.ToString();
        GroupMemInfo menInfo = ArmyGroupData.GetInstance().GetMenInfpartyDetailInfo(Game.GetInstance().Pid);
        // Career 4 or more unlocks the note input, its collider and the save button; any lower
        // career disables all three, so the note is read-only.
        if (menInfo.career >= 4)
        {
            inputLabel.GetComponent<UIInput>().enabled = true;
            SaveInfor.gameObject.SetActive(true);
            inputCollider.enabled = true;
        }
        else
        {
            inputLabel.GetComponent<UIInput>().enabled = false;
            SaveInfor.gameObject.SetActive(false);
            inputCollider.enabled = false;
        }
        // A null note falls back to the same localized text 634 that serves as the placeholder.
        if (groupInfo.infoGroup.note != null)
        {
            textZongzhi.text = groupInfo.infoGroup.note;
        }
        else
        {
            textZongzhi.text = GameLangrage.GetCharactor("634");
        }
    }
    /// <summary>
    /// Chooses the request from ArmyGroupData.partyDetailInfo: with a non-null id, the existing
    /// group's note is modified; with a null id or no detail info, a create request is sent. Every
    /// sending path first shows the connect UI, and every rejected input shows message 585.
    /// </summary>
    public void SendInfor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (ArmyGroupData.GetInstance().partyDetailInfo != null)
        {
            if (ArmyGroupData.GetInstance().partyDetailInfo.id != null)
            {
                // An unchanged note sends nothing and shows message 585.
                if (!inputLabel.value.Equals(ArmyGroupData.GetInstance().partyDetailInfo.infoGroup.note))
                {
                    string rs = inputLabel.value;
                    string str = GameLangrage.GetCharactor("634");
                    // Spaces and the placeholder text are removed only to test for content; the
                    // unstripped input is what gets sent. Example: input "  " leaves "", so
                    // message 585 is shown.
                    string result = rs.Replace(" ", string.Empty);
                    string resultEnd = result.Replace(str, string.Empty);

                    if (!resultEnd.Equals(string.Empty))
                    {
                        //进度条
                        Common.ShowConnectUI(true, false);
                        GameServerNetProcess.GetInstance().SendModifyPartyRequest(ArmyGroupData.GetInstance().partyDetailInfo.id
                            , ArmyGroupData.GetInstance().partyDetailInfo.infoGroup.name,
                            string.Empty,
                            inputLabel.value);
                        // The input is cleared right after the modify request is sent.
                        inputLabel.value = null;//重置
                    }
                    else
                        Message.ShowMessage(GameLangrage.GetCharactor("585"));
                }
                else
                    Message.ShowMessage(GameLangrage.GetCharactor("585"));
            }
            else
            {
                // Create path with detail info present but no id: the input must be non-empty and
                // at most 50 characters. The confirmation flag comes from
                // partyDetailInfo.infoGroup, while the abbreviation comes from CreateGroupInfo.
                if (!inputLabel.value.Equals(string.Empty) &&
                     inputLabel.value.Length <= 50)
                {
                    Common.ShowConnectUI(true, false);
                    GameServerNetProcess.GetInstance().SendCreatePartyRequest(Name, null, inputLabel.value,
                        ArmyGroupData.GetInstance().CreateGroupInfo.contractionName, 
                        ArmyGroupData.GetInstance().partyDetailInfo.infoGroup.needConfire);
                }
                else
                    Message.ShowMessage(GameLangrage.GetCharactor("585"));
            }
        }
        else
        {
            // The same rule applies when there is no detail info at all: the input must be
            // non-empty and at most 50 characters.
            if (!inputLabel.value.Equals(string.Empty) && 
                inputLabel.value.Length <= 50)
            {
                Common.ShowConnectUI(true, false);
                // This branch runs only when partyDetailInfo is null, so the last argument is
                // read from CreateGroupInfo.
                GameServerNetProcess.GetInstance().SendCreatePartyRequest(Name, null, inputLabel.value,
                    ArmyGroupData.GetInstance().CreateGroupInfo.contractionName,
                    ArmyGroupData.GetInstance().CreateGroupInfo.needConfire);
            }
            else
                Message.ShowMessage(GameLangrage.GetCharactor("585"));
        }
    }

    /// <summary>
    /// Both commands handled here do the same thing: while the panel is active and detail info with
    /// an id exists, they call the detailed Refresh; an inactive panel ignores the update.
    /// </summary>
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int cmd = para.CMD;
        switch (cmd)
        {
            case 359:
                {
                    if (gameObject.activeSelf)
                    {
                        PartyDetailInfo info = ArmyGroupData.GetInstance().partyDetailInfo;
                        if (info != null)
                        {
                            if (info.id != null)
                            {
                                Refresh(info);
                            }
                        }
                    }
                }
                break;
            case 363:
                {
                    if (gameObject.activeSelf)
                    {
                        PartyDetailInfo partyDetailInfo = ArmyGroupData.GetInstance().partyDetailInfo;
                        if (partyDetailInfo != null)
                        {
                            if (partyDetailInfo.id != null)
                            {
                                Refresh(partyDetailInfo);
                            }
                        }
                    }
                }
                break;
        }
    }

}
