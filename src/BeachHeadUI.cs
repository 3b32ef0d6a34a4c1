/*
 * Runs the beach-head mode lobby panel. It shows the chosen difficulty, the units offered at that
 * difficulty and the rule text, and it runs an exchange panel where units are unlocked against the
 * mode score held in BeachHeadData. Awake loads the unlock table so that Start can build one
 * UnlockArmyItem row per table entry. Start also registers for server messages, so a
 * unit-activation reply refreshes those rows. OpenUI rebuilds the difficulty label and unit icons
 * each time the panel opens. Fight and MakeTeam first check the selected PVP line-up, then go to
 * the line-up anchor, the battle anchor or the PVP hall.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 海滩登陆模式
/// </summary>
public class BeachHeadUI : MonoBehaviour,ISystemInterfaceUI
{
    string systemName;

    public UITexture BKTexture;
    public UILabel diffLabel;
    public UILabel ruleLabel;

    public List<UISprite> items;
    public List<GameObject> exchangeItems;
    public GameObject exchangeContainer;
    public TweenScale ts;
    public GameObject UnShowExchangePanelBtn;

    /// <summary>
    /// Unlock table rows, loaded once in Awake. Entry i is paired with exchangeItems[i], so
    /// exchangeItems needs at least as many entries as this list.
    /// </summary>
    List<UnlockTableData> unlockTableDatas;

    void Awake()
    {
        // Loaded in Awake because CreateUnlockItems in Start reads it, and Unity runs Awake before
        // Start.
        unlockTableDatas = Table.GetUnitUnLockTableData();
    }

    // Use this for initialization
	void Start () 
    {
        Common.AdjustScreenAspect(transform);
        systemName = GameLangrage.GetCharactor("734");
        SetBKTextureAspect();
        SetRuleText();

        // Each exchange row is built once here; its locked or unlocked state is set later by
        // CheckExchangeItems, each time the panel is shown.
        CreateUnlockItems();
        UIEventListener.Get(UnShowExchangePanelBtn).onClick = UnShowExchangePanel;
        // From here on, server messages for this object reach UpdateProtocol; only the
        // unit-activation reply is handled there.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
	}

    public string SystemName
    {
        get
        {
            return systemName;
        }
        set
        {
            systemName = value;
        }
    }

    /// <summary>
    /// For ratios up to 2, the Screen.height and Screen.width factors cancel out. The height
    /// becomes about 720 divided by Common.GetScreenAspect(), rounded up, and the width about 1280.
    /// For example, a returned value of 1.25 gives a height of about 576. Ratios above 2 get a
    /// fixed 1280 by 720.
    /// </summary>
    void SetBKTextureAspect()
    {
        float screenAspect = Common.GetScreenAspect();

        if ((float)Screen.width / (float)Screen.height < 1.5f)
        {
            BKTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / screenAspect);
            BKTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        else if ((float)Screen.width / (float)Screen.height >= 1.5f
            && (float)Screen.width / (float)Screen.height <= 2f)
        {
            BKTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / screenAspect);
            BKTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        else
        {
            BKTexture.height = 720;
            BKTexture.width = 1280;
        }

    }

    /// <summary>
    /// The difficulty is read from BeachHeadData, where the PVPCrowdModelUI difficulty buttons set
    /// it before this panel opens. Values 1 and 2 each select their own name; any other value falls
    /// through to the third name.
    /// </summary>
    public void OpenUI()
    {
        int level = BeachHeadData.GetInstance().Diff;
        int index = BeachHeadData.GetInstance().Score;

        if(level == 1)
        {
            diffLabel.text = string.Format(GameLangrage.GetCharactor("717"),
                 GameLangrage.GetCharactor("691"));
        }
        else if(level == 2)
        {
            diffLabel.text = string.Format(GameLangrage.GetCharactor("717"),
                 GameLangrage.GetCharactor("692"));
        }
        else
        {
            diffLabel.text = string.Format(GameLangrage.GetCharactor("717"),
                 GameLangrage.GetCharactor("693"));
        }

        // A list of unit IDs for this difficulty. An empty string leaves every icon hidden.
        string unitIDs = Table.GetPVPCrowdTableItems(level);

        // Every icon is hidden and Tips is cleared first, so icons from a previous opening do not
        // linger when the new list is shorter.
        for (int i = 0; i < items.Count; ++i)
        {
            items[i].gameObject.SetActive(false);
        }
        Tips.GetInstance().Clear();
        if(unitIDs != string.Empty)
        {
            List<int> ids = Common.GetListIntData(unitIDs);
            Debug.Log(ids.Count);
            if (ids != null)
            {
                // ids[i] fills items[i], so items needs a slot for every listed ID. An ID whose
                // lookup yields ID 0 leaves its slot hidden. Each shown icon's game object is
                // renamed to the item ID, and that name is what Tips registers.
                for (int i = 0; i < ids.Count; ++i)
                {
                    ItemInfo info = new ItemInfo();
                    Table.GetItemInfo(ids[i], out info);

                    if (info.ID != 0)
                    {
                        items[i].spriteName = info.Icon.ToString();
                        items[i].gameObject.name = info.ID.ToString();
                        items[i].gameObject.SetActive(true);
                        Tips.GetInstance().Register(items[i].gameObject.name);
                    }
                }
            }
        }
    }

    void SetRuleText()
    {
        string rule = GameLangrage.GetCharactor("739") + "\n"
            + GameLangrage.GetCharactor("740") + "\n"
            + GameLangrage.GetCharactor("741") + "\n"
            + GameLangrage.GetCharactor("742") + "\n"
            + GameLangrage.GetCharactor("743");
        ruleLabel.text = rule.Replace("\n","\n");
    }

    NatureItem GetNature(int unitID)
    {
        NatureItem item = new NatureItem();
        Table.GetNatureTableInfo(unitID, out item);
        return item;
    }

    /// <summary>
    /// Sets every exchange row from BeachHeadData. An ID already in exchangedUnitIDList shows as
    /// exchanged (true, true). Otherwise, a score at or above the row's unlockScore enables
    /// unlocking (false, true), and anything lower is masked (false, false). Example: Score 300
    /// against unlockScore 250 for an unexchanged unit gives (false, true).
    /// </summary>
    void CheckExchangeItems()
    {
        for (int i = 0; i < unlockTableDatas.Count; ++i)
        {
            if (BeachHeadData.GetInstance().exchangedUnitIDList.Contains(unlockTableDatas[i].ID))
            {
                exchangeItems[i].GetComponent<UnlockArmyItem>().UpdateItem(true,true);
            }
            else if (BeachHeadData.GetInstance().Score >= unlockTableDatas[i].unlockScore)
            {
                exchangeItems[i].GetComponent<UnlockArmyItem>().UpdateItem(false,true);
            }
            else
            {
                exchangeItems[i].GetComponent<UnlockArmyItem>().UpdateItem(false,false);
            }
        }
    }

    void CreateUnlockItems()
    {
        for (int i = 0; i < unlockTableDatas.Count; ++i)
        {
            exchangeItems[i].GetComponent<UnlockArmyItem>().CreateItem(
                unlockTableDatas[i].ID,
                unlockTableDatas[i].unlockScore);
        }
    }

    /// <summary>
    /// Row states are refreshed before the container appears, so score changes since the last
    /// opening are shown.
    /// </summary>
    public void ShowExchangePanel()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        CheckExchangeItems();
        exchangeContainer.SetActive(true);
    }

    public void UnShowExchangePanel(GameObject OBJ)
    {
        // The scale tween is rewound and re-enabled so that it replays from its start the next
        // time the container is shown.
        ts.ResetToBeginning();
        ts.enabled = true;
        exchangeContainer.SetActive(false);
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            // This is the reply to the activation request sent by UnlockArmyItem.unLock; all rows
            // are re-evaluated against the updated BeachHeadData.
            case ProtocolCode.MULTIDEFENCEACTIVATEUNIT_S_CODE:
                CheckExchangeItems();
                break;
        }
    }

    /// <summary>
    /// Stops with a message while PVPCenterData reports a room of the player's own. It then
    /// classifies the selected line-up. noArmyAnchor stays true only when no entry is non-empty,
    /// which includes an empty list. haveEmptyCableStation turns false as soon as any entry is
    /// empty. Example: {"12", "", "7"} leaves both false, so the two-choice box is shown.
    /// </summary>
    public void Fight()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }

        //检测阵型中是否已经填入成员
        List<string> data = ArmyListData.GetInstance().GetSelectedPVPArmyList();
        bool noArmyAnchor = true;
        bool haveEmptyCableStation = true;

        for (int i = 0; i < data.Count; ++i)
        {
            if (data[i] != string.Empty)
            {
                noArmyAnchor = false;
            }
            else if (data[i] == string.Empty)
            {
                haveEmptyCableStation = false;
            }
        }

        if (noArmyAnchor)
        {
            // Callbacks are passed as method names plus this gameObject, so OpenLineUpAnchor,
            // FightLevel and OpenPVPHall must keep exactly these names.
            MessageBox.GetInstance().ShowMessageBox(
                MessageBoxType.ENTERCANCEL,
                GameObject.Find("UICamera"),
                "OpenLineUpAnchor",
                gameObject,
                GameLangrage.GetCharactor("1372"),
                null, string.Empty, GameLangrage.GetCharactor("1374"), string.Empty);
            return;
        }
        else if (!haveEmptyCableStation)
        {
            MessageBox.GetInstance().ShowMessageBoxFunc(
                GameObject.Find("UICamera"), "OpenLineUpAnchor", "FightLevel", gameObject,
                GameLangrage.GetCharactor("1374"),
                GameLangrage.GetCharactor("157"),
                 GameLangrage.GetCharactor("1373"));

        }
        else
        {
            FightLevel();
        }
    }

    public void FightLevel()
    {
        MainUI.GetInstance().mainScene.OpenPVPBeachHeadAnchor();
    }

    public void OpenLineUpAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        MainUI.GetInstance().mainScene.ShowPVPLineUpAnchor();
    }

    /// <summary>
    /// Same line-up check as Fight, but without the own-room check. A full line-up, or the second
    /// choice in the box, leads to OpenPVPHall instead of the battle.
    /// </summary>
    public void MakeTeam()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        //检测阵型中是否已经填入成员
        List<string> data = ArmyListData.GetInstance().GetSelectedPVPArmyList();
        bool noArmyAnchor = true;
        bool haveEmptyCableStation = true;

        for (int i = 0; i < data.Count; ++i)
        {
            if (data[i] != string.Empty)
            {
                noArmyAnchor = false;
            }
            else if (data[i] == string.Empty)
            {
                haveEmptyCableStation = false;
            }
        }

        if (noArmyAnchor)
        {
            MessageBox.GetInstance().ShowMessageBox(
                MessageBoxType.ENTERCANCEL,
                GameObject.Find("UICamera"),
                "OpenLineUpAnchor",
                gameObject,
                GameLangrage.GetCharactor("1372"),
                null, string.Empty, GameLangrage.GetCharactor("1374"), string.Empty);
            return;
        }
        else if (!haveEmptyCableStation)
        {
            MessageBox.GetInstance().ShowMessageBoxFunc(
                GameObject.Find("UICamera"), "OpenLineUpAnchor", "OpenPVPHall", gameObject,
                GameLangrage.GetCharactor("1374"),
                GameLangrage.GetCharactor("1472"),
                 GameLangrage.GetCharactor("1373"));

        }
        else
        {
            OpenPVPHall();
        }
    }

    /// <summary>
    /// The hall type and difficulty are stored before either branch runs. When no room list is
    /// cached yet, a hall-info request is sent instead of opening the PVP center panel directly.
    /// </summary>
    void OpenPVPHall()
    {
        PVPCenterData.GetInstance().SetHallType(
            (int)PVPType.BEACHHEAD, BeachHeadData.GetInstance().Diff);

        if (PVPCenterData.GetInstance().roomInfos == null)
        {
            GameServerNetProcess.GetInstance().SendHallInfoRequest(
                0, (int)PVPCenterHallType.BEAUTIFULCOUNTRY);
        }
        else
        {
            MainUI.GetInstance().mainScene.ShowPVPCenterAnchor(
                (int)PVPType.BEACHHEAD, BeachHeadData.GetInstance().Diff);
        }
    }

	// Update is called once per frame
	void Update () 
    {
		
	}
}
