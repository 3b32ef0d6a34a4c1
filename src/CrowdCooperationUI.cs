/*
 * Panel for the friend rescue mode: it shows the difficulty, reward icons, runs left and a list of
 * friends who can still be picked. SetData, called from OpenUI, rebuilds all of these from
 * CrowdCooperationData and the tables, reusing pooled friend rows. A friend selection arrives
 * through the ProtocolMessage registration and is forwarded to every row. Fight checks the
 * selected friend, runs left and army state, SaoDang checks VIP level and runs left, and each then
 * shows the connecting overlay and sends a start or sweep request.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrowdCooperationUI : MonoBehaviour, ISystemInterfaceUI
{
    private const int NeedOil = 6;
    private const string FieldFriendItem = "Art/UI/Firends/FieldFriendItem";

    public UITexture BKTexture;
    public UILabel diffLable;
    public UILabel ruleLabel;
    public List<UISprite> items;
    public UIPanel fieldFriendItemsPanel;
    public UIGrid fieldFriendItemsGrid;
    public UIScrollView fieldFriendItemsScrollView;
    public UILabel fightCountLabel;

    private string systemName;
    /// <summary>
    /// Pool of friend row objects; it only grows, and unused rows are hidden.
    /// </summary>
    private List<GameObject> fieldFriendItems;

    void Awake()
    {
        fieldFriendItems = new List<GameObject>();
    }

    void Start()
    {
        Common.AdjustScreenAspect(transform);
        systemName = GameLangrage.GetCharactor("712");//"群侠救援";
        // Registers UpdateProtocol so selection and rescue-info signals reach this panel.
        ProtocolMessage.GetInstance().Register(this.gameObject, UpdateProtocol);

        SetBKTextureAspect();

        //设置规则文本
        SetRuleText();
    }

    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }


    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();

        BKTexture.height = Mathf.CeilToInt(ConstValue.ART_ASPECTHEIGHT / (float)Screen.height * Screen.height / aspect);
        BKTexture.width = Mathf.CeilToInt(ConstValue.ART_ASPECTWIDTH / (float)Screen.width * Screen.width);
    }

    void Update () {
    }

    public void Fight()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // An empty SelectFriendPid means no friend is chosen; that check comes before the
        // runs-left check.
        if (CrowdCooperationData.GetInstance().SelectFriendPid.Equals(string.Empty))
        {
            Message.ShowMessage(GameLangrage.GetCharactor("724"));
        }
        else if (CrowdCooperationData.GetInstance().RestTime <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
        }
        else
        {
            CheckArmyFightNumber();
        }
    }

    private void SetRuleText()
    {
        string rule = string.Concat(GameLangrage.GetCharactor("713"), "\n", // "1.遇到好友求救时4秒内出现群侠；\n"
                                    GameLangrage.GetCharactor("714"), "\n", // "2.告诉好友1小时CD时间并连续作战5场；\n"
                                    GameLangrage.GetCharactor("715"), "\n", // "3.告诉好友30分钟CD时间并连续作战7场；\n"
                                    GameLangrage.GetCharactor("716")); // "4.告诉好友10分钟CD时间并连续作战9场。\n";
        ruleLabel.text = rule.Replace("\n", "\n");
    }

    /// <summary>
    /// 检测部队参战数量
    /// </summary>
    private void CheckArmyFightNumber()
    {
        // Each entry is an army slot; an empty string marks an unused slot.
        List<string> armyCamp = ArmyListData.GetInstance().GetSelectedArmyList();

        bool isNull = true;

        bool isBroken = false;
        bool isArmyNumberOK = true;
        bool isArmyHpOK = false;

        // The flags come from Common and are tested below in a fixed order: empty camp, then
        // isArmyNumberOK, then isBroken, then isArmyHpOK; the first that applies shows its prompt
        // and returns.
        Common.GetArmyFightNumberInfo(out isBroken, out isArmyNumberOK, out isArmyHpOK);

        //部队为空判断
        for (int i = 0; i < armyCamp.Count; i++)
        {
            if (armyCamp[i] != string.Empty)
            {
                isNull = false;
                break;
            }
        }

        if (isNull)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("337")); // "至少一支部队上阵才能开战";
            return;
        }

        // When this flag is true a confirm box opens that names only ShowCampBuildingUI on this
        // game object.
        if (isArmyNumberOK)
        {
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"),
                                                                                "ShowCampBuildingUI", gameObject,
                                                                                GameLangrage.GetCharactor("410"), // "部队数量不足五支是否继续",
                                                                                null, string.Empty,
                                                                                GameLangrage.GetCharactor("407"), // "提示"
                                                                                string.Empty, SpeckalMessageBoxType.NULL);
            return;
        }

        if (isBroken)
        {
            // This box names both ShowCampBuildingUI and FightLevel on this game object.
            MessageBox.GetInstance().ShowMessageBoxFunc(GameObject.Find("UICamera"), "ShowCampBuildingUI", "FightLevel", gameObject,
                                            GameLangrage.GetCharactor("407"),  // "提示"
                                            GameLangrage.GetCharactor("408"),  // "你的战斗单位部分损坏急需维修尽量等待充足，现在出战可能损失较大是否继续"
                                            GameLangrage.GetCharactor("409")); // "继续出战"
            return;
        }

        if (isArmyHpOK)
        {
            MessageBox.GetInstance().ShowMessageBoxFunc(GameObject.Find("UICamera"), "ShowCampBuildingUI", "FightLevel", gameObject,
                                            GameLangrage.GetCharactor("407"),  // "提示"
                                            GameLangrage.GetCharactor("408"),  // "你的战斗单位部分损坏急需维修尽量等待充足，现在出战可能损失较大是否继续"
                                            GameLangrage.GetCharactor("914")); // "继续出战"
            return;
        }
        // All checks passed: the open-panel state is set before the overlay and request, the same
        // steps FightLevel performs.
        Game.SetOpenPanel(Game.OpenPanelType.CrowdCooperation);//设置现在的状态
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendStartRescueRequest();
    }

    /// <summary>
    /// Sends the start request without re-running the army checks; the message boxes above name
    /// this method.
    /// </summary>
    public void FightLevel()
    {
        Game.SetOpenPanel(Game.OpenPanelType.CrowdCooperation);//设置现在的状态
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendStartRescueRequest();
    }
    public void ShowCampBuildingUI()
    {
        // Hides this panel and opens the rest anchor in the main scene.
        gameObject.SetActive(false);
        MainUI.GetInstance().mainScene.ShowRestAnchor();
    }

    public void SetData(int diff)
    {
        // Difficulty 1 and 2 pick their own label text; any other value, including 0 or negatives,
        // uses the third.
        if (diff == 1)
            diffLable.text = string.Format(GameLangrage.GetCharactor("717"), GameLangrage.GetCharactor("691"));
        else if (diff == 2)
            diffLable.text = string.Format(GameLangrage.GetCharactor("717"), GameLangrage.GetCharactor("692"));
        else
            diffLable.text = string.Format(GameLangrage.GetCharactor("717"), GameLangrage.GetCharactor("693"));
        string rewards = Table.GetCrowdCooperationTableItems(diff);

        // All reward slots are hidden and tooltip registrations cleared first so slots from an
        // earlier difficulty do not linger.
        for (int i = 0; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
        Tips.GetInstance().Clear();

        if (rewards != string.Empty)
        {
            List<int> rewardIds = Common.GetListIntData(rewards);
            
            if (rewardIds != null)
            {
                // Reward i goes to slot items[i], so the table entry must list no more ids than
                // there are slots; an id whose lookup gives ID 0 leaves its slot hidden, e.g. if
                // the second id has no item, slots 0 and 2 show and slot 1 stays hidden.
                for (int i = 0; i < rewardIds.Count; i++)
                {
                    ItemInfo item;
                    Table.GetItemInfo(rewardIds[i], out item);
                    if (item.ID != 0)
                    {
                        items[i].spriteName = item.Icon.ToString();
                        items[i].gameObject.name = item.ID.ToString();
                        items[i].gameObject.SetActive(true);
                        // Tooltips are registered by the slot's object name, which was just set to
                        // the item id.
                        Tips.GetInstance().Register(items[i].gameObject.name);
                    }
                }
            }
        }
        CheckFriendList();

        // The format takes runs left and total runs, the same text UpdateProtocol refreshes.
        fightCountLabel.text = string.Format(GameLangrage.GetCharactor("1362"), CrowdCooperationData.GetInstance().RestTime, CrowdCooperationData.GetInstance().AllTime);
    }

    public void OpenUI()
    {
        SetData(CrowdCooperationData.GetInstance().Diff);
    }

    private void CreateFieldFriendItem(FriendsDateItem frienddataItem)
    {
        GameObject FieldFriendItemSource = ResourceLoadManage.GetInstance().CloneResource(CrowdCooperationUI.FieldFriendItem, Vector3.zero, Quaternion.identity) as GameObject;
        // If the clone fails, the friend gets no row and the pool does not grow.
        if (FieldFriendItemSource != null)
        {
            // Parented to the grid so the next Reposition lays it out with the others.
            FieldFriendItemSource.transform.parent = fieldFriendItemsGrid.gameObject.transform;
            //设置item属性
            Common.ObjectReSet(FieldFriendItemSource);
            FieldFriendItemSource.GetComponent<FieldFriendItem>().SetData(frienddataItem);
            fieldFriendItems.Add(FieldFriendItemSource);
        }
    }
    private void CheckFriendList()
    {
        List<FriendsDateItem> list = FriendsData.GetInstance().GetFriendsList();
        int i = 0;
        // Hide every pooled row; only rows for friends not yet used are shown again below.
        for (i = 0; i < fieldFriendItems.Count; i++)
        {
            fieldFriendItems[i].SetActive(false);
        }
        int j = 0;
        // j counts shown friends: pooled rows are reused in order and a new row is created once
        // the pool runs out, e.g. a pool of 3 and 5 eligible friends reuses 3 and creates 2,
        // leaving a pool of 5.
        for (i = 0; i < list.Count; i++)
        {
			if(!CrowdCooperationData.GetInstance().HasUsed(list[i].id))
			{
	            if (j < fieldFriendItems.Count)
	            {
	                fieldFriendItems[j].GetComponent<FieldFriendItem>().SetData(list[i]);
	                fieldFriendItems[j].SetActive(true);
	            }
	            else
	            {
	                CreateFieldFriendItem(list[i]);
	            }
	            j++;
			}
        }

        fieldFriendItemsGrid.Reposition();
        fieldFriendItemsScrollView.ResetPosition(true);

        // The test counts all pooled rows, hidden ones included.
        if (fieldFriendItems.Count < 4)
        {
            Common.SetPanelFillRange(fieldFriendItemsPanel, fieldFriendItemsGrid, 1, fieldFriendItems.Count, false);
        }
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            case (int)ProtocolMessage.FieldFriendItemSignal.FieldFriendItemSignal_Select:
                {
                    for (int i = 0; i < fieldFriendItems.Count; i++)
                    {
                        // The signal's PID is passed to every row's Selected; the cast assumes
                        // this signal carries a FieldFriendItemReflctive.
                        fieldFriendItems[i].GetComponent<FieldFriendItem>().Selected(((FieldFriendItemReflctive)para).PID);
                    }
                }
                break;
            case (int)ProtocolMessage.ProtocolSignal.ProtocolSignal_RECV_RescueFriendInfo:
                // A rescue-info reply only refreshes the runs-left label.
                fightCountLabel.text = string.Format(GameLangrage.GetCharactor("1362"), CrowdCooperationData.GetInstance().RestTime, CrowdCooperationData.GetInstance().AllTime);
                break;
        }
    }

    public void SaoDang()
    {
        // Sweeping needs VIP level 6 or more, then at least one run left; the 6 is also inserted
        // into the prompt text.
        if (GameData.GetInstance().VipLevel < 6)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1363"), 6));
        }
        else if (CrowdCooperationData.GetInstance().RestTime <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
        }
        else
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendSweepRescueRequest();
        }
    }
}
