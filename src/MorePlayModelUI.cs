/*
 * Drives a menu panel with three activities, each offering easy, hard and excellent buttons inside
 * a selector container that the Show methods open one at a time. Every difficulty handler checks
 * three things in order: whether the player is in a PVP room, a level gate from the function-open
 * table, and the remaining attempts. It then sends a server request, opens another anchor, or, for
 * the gold variants, swaps the main container for a detail container and stores type and
 * difficulty on TransportData. TransformFight validates the selected army and reaches FightLevel,
 * which sends those stored values. Counters are filled in OpenUI and refreshed by the protocol
 * callback registered in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class MorePlayModelUI : MonoBehaviour, ISystemInterfaceUI 
{
    private const int MAXTIMES = 3;
    private const int NeedOil = 6;

    public UITexture BKTexture;   

    // 运送英雄
    #region
    // 金币运送按钮.
    public UILabel goldTransformNameLabel;
    public UILabel goldTransformHintLabel;
    public UILabel goldRestTimeLabel;
    public UIButton goldBKBtn;
    public BoxCollider goldCollider;
    public GameObject goldSelectBtnContainer;
    // 群蚁援救按钮.
    public UILabel crowdCooperationAwardHintLabel; //群蚁援救提示.
    public UILabel crowdCooperationRestTimeLabel;
    public UIButton crowdCooperationBKBtn;
    public BoxCollider crowdCooperationCollider;
    public GameObject crowdCooperationSelectBtnContainer;

    // 周常按钮.
    public UILabel zhouChangNameLabel;//周常副本名称Label.
    public UILabel zhouChangAwardHintLabel;//周常副本提示label.
    public UIButton zhouChangBKBtn;
    public BoxCollider zhouChangCollider;
    public GameObject zhouChangSelectBtnContainer;

    // 保卫运送容器.
    public GameObject contentContainer;
    public GameObject mainContainer;
    public UILabel ruleLabel;
    public UILabel awardLabel;
    public UILabel titleLabel;

    // 规则按钮.
    public GameObject transportRuleTexture;
    public TweenScale transportRuleTS;

    #endregion 

    // 挑战.
    #region
    public UILabel crowdCooperationChallengeText;
    public UILabel goldTransformChallengeText;
    public UILabel zhouChangChallengeText;

    public UILabel crowdCooperationChallengeLabel;
    public UILabel goldTransformChallengeLabel;
    public UILabel zhouChangChallengeLabel;

    public UILabel crowdCooperationChallengePrice;
    public UILabel goldTransformChallengePrice;

    public GameObject addCrowdCooperationChallenge;
    public GameObject addGoldTransformChallenge;

    public GameObject resCrowdCooperation;
    public GameObject resGoldTransform;
    #endregion

    public UILabel fightCountLabel;

    private BoxCollider addCrowdCooperationCollider;
    private BoxCollider addGoldTransformCollider;

    private UISprite addCrowdCooperationSprite;
    private UISprite addGoldTransformSprite;

    /// <summary>
    /// 群蚁援救表数据.
    /// </summary>
    private Dictionary<int, DataTableData> crowdCooperationDict;
    /// <summary>
    /// 金币运送表数据.
    /// </summary>
    private Dictionary<int, DataTableData> goldTransformDict;
    
    /// <summary>
    /// 系统名字, 英雄运送, 保卫运送.
    /// </summary>
    private string systemName;
    private int crowdCooperationPrice;
    private int goldTransformPrice;
    private int nextVipLevel;

    /// <summary>
    /// Caches the BoxCollider and UISprite of each add-challenge object and loads two tables once;
    /// Awake runs before Start, so these are set before any button handler can run.
    /// </summary>
    private void Awake()
    {
        this.addCrowdCooperationCollider = addCrowdCooperationChallenge.GetComponent<BoxCollider>();
        this.addGoldTransformCollider = addGoldTransformChallenge.GetComponent<BoxCollider>();

        this.addCrowdCooperationSprite = addCrowdCooperationChallenge.GetComponent<UISprite>();
        this.addGoldTransformSprite = addGoldTransformChallenge.GetComponent<UISprite>();

        crowdCooperationDict = Table.GetDataTableData2(7);
        goldTransformDict = Table.GetDataTableData2(8);
    }

    // Use this for initialization
    void Start()
    {
        // 设置缩放.
        Common.AdjustScreenAspect(this.transform);
        // Start sets the default SystemName; the public setter can replace it afterwards.
        this.systemName = GameLangrage.GetCharactor("669");   // 英雄运送.
        SetBKTextureAspect ();

        crowdCooperationChallengeText.text = GameLangrage.GetCharactor("382") + ":";
        goldTransformChallengeText.text = GameLangrage.GetCharactor("382") + ":";
        zhouChangChallengeText.text = GameLangrage.GetCharactor("382") + ":";

        crowdCooperationAwardHintLabel.text = string.Format(GameLangrage.GetCharactor("660"), GameLangrage.GetCharactor("49"), GameLangrage.GetCharactor("50"), string.Empty);
        crowdCooperationBKBtn.useColor = false;
        goldTransformNameLabel.text = GameLangrage.GetCharactor("930");
        goldTransformHintLabel.text = string.Format(GameLangrage.GetCharactor("667"), GameLangrage.GetCharactor("143"));
        goldBKBtn.useColor = false;
        zhouChangNameLabel.text = GameLangrage.GetCharactor("1346");
        zhouChangAwardHintLabel.text = string.Format(GameLangrage.GetCharactor("667"), GameLangrage.GetCharactor("1350"));
        zhouChangBKBtn.useColor = false;

        // Registration ties UpdateProtocol to incoming protocol messages for this object;
        // fightCountLabel and zhouChangChallengeLabel are otherwise set only when OpenUI runs.
        ProtocolMessage.GetInstance().Register(this.gameObject, new UpdateProtocol(this.UpdateProtocol));

        SetRuleText();
    }

    public string SystemName { get { return this.systemName; } set { this.systemName = value; } }

    /// <summary>
    /// Sizes the background texture from the screen aspect reported by Common.
    /// </summary>
    private void SetBKTextureAspect()
    {
        float screenAspect = Common.GetScreenAspect();
        // Multiplying and then dividing by Screen.height cancel out, so the height comes to about
        // 720 / screenAspect, e.g. 600 for an aspect of 1.2, and the width likewise comes to 1280
        // on any screen.
        this.BKTexture.height = Mathf.CeilToInt((720f / (float)Screen.height) * (float)Screen.height / screenAspect);
        this.BKTexture.width = Mathf.CeilToInt((1280f / (float)Screen.width) * (float)Screen.width);
    }

    #region 按钮事件
    // 金币运送
    public void ShowGoldSelectBtnContainer()
    {
        // Only one selector is open at a time: this one is shown and the other two hidden, its own
        // collider is disabled so its button can't be clicked again, and the other two buttons get
        // their colliders back with their colours refreshed.
        this.goldSelectBtnContainer.SetActive(true);
        this.crowdCooperationSelectBtnContainer.SetActive(false);
        this.zhouChangSelectBtnContainer.SetActive(false);
        this.goldCollider.enabled = false;
        this.crowdCooperationCollider.enabled = true;
        this.zhouChangCollider.enabled = true;
        this.crowdCooperationBKBtn.UpdateColor(true, true);
        this.zhouChangBKBtn.UpdateColor(true, true);
    }

    // 群蚁援救
    public void ShowCrowdCooperationSelectBtnContainer()
    {
        // Same pattern as the gold selector, with the crowdCooperation container as the open one.
        this.crowdCooperationSelectBtnContainer.SetActive(true);
        this.goldSelectBtnContainer.SetActive(false);
        this.zhouChangSelectBtnContainer.SetActive(false);
        this.crowdCooperationCollider.enabled = false;
        this.goldCollider.enabled = true;
        this.zhouChangCollider.enabled = true;
        this.goldBKBtn.UpdateColor(true, true);
        this.zhouChangBKBtn.UpdateColor(true, true);
    }

    // 周常副本
    public void ShowZhouChangSelectBtnContainer()
    {
        // Same pattern again, with the zhouChang container open and the other two buttons
        // re-enabled.
        this.crowdCooperationSelectBtnContainer.SetActive(false);
        this.goldSelectBtnContainer.SetActive(false);
        this.zhouChangSelectBtnContainer.SetActive(true);
        this.crowdCooperationCollider.enabled = true;
        this.goldCollider.enabled = true;
        this.zhouChangCollider.enabled = false;
        this.goldBKBtn.UpdateColor(true, true);
        this.crowdCooperationBKBtn.UpdateColor(true, true);
    }

    // 打开英雄界面
    public void OpenUI()
    {
        // Resets all three selectors to closed with clickable buttons, so the panel always opens
        // on the plain list whatever was open before.
        this.crowdCooperationSelectBtnContainer.SetActive(false);
        this.crowdCooperationCollider.enabled = true;
        this.crowdCooperationBKBtn.UpdateColor(true, true);

        this.goldSelectBtnContainer.SetActive(false);
        this.goldCollider.enabled = true;
        this.goldBKBtn.UpdateColor(true, true);

        this.zhouChangSelectBtnContainer.SetActive(false);
        this.zhouChangCollider.enabled = true;
        this.zhouChangBKBtn.UpdateColor(true, true);

        // The rest-time labels are cleared and the counters refilled from the shared data
        // singletons each time the panel opens.
        crowdCooperationRestTimeLabel.text = string.Empty;
        goldRestTimeLabel.text = string.Empty;
        this.SetChallengeTimes();
        // Shows TransportData's remaining and total counts through template "1362"; UpdateProtocol
        // rewrites the label the same way for command 625.
        this.fightCountLabel.text = string.Format(GameLangrage.GetCharactor("1362"), TransportData.GetInstance().RestTime, TransportData.GetInstance().AllTime);
    }

    private void SetChallengeTimes()
    {
        this.UpdateCrowdCooperationTimes();
        this.UpdateGoldTransformTimes();

        // The denominator is fixed at 1, so the label reads "1/1" or "0/1"; UpdateProtocol
        // rewrites it identically for command 910.
        this.zhouChangChallengeLabel.text = string.Format("{0}/1", ZhouChangData.GetInstance().FightCount);
    }

    private void UpdateCrowdCooperationTimes()
    {
        // Shown as remaining/total, e.g. 2 remaining of 3 gives "2/3".
        int safeCount = CrowdCooperationData.GetInstance().RestTime;
        this.crowdCooperationChallengeLabel.text = string.Format("{0}/{1}", safeCount, CrowdCooperationData.GetInstance().AllTime); 
    }

    private void UpdateGoldTransformTimes()
    {
        this.goldTransformChallengeLabel.text = string.Format("{0}/{1}", TransportData.GetInstance().RestTime, TransportData.GetInstance().AllTime); 
    }

    #region 难度选择事件

    // 群蚁援救简单
    public void OpencrowdCooperationEasy()
    {
        // 播放确认按钮音效.
        AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
        // 判断是否在房间.
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }
        // The level gate reads function-open entry 19 (20 and 21 in the harder handlers); a player
        // below that level gets template "560" filled with the required level, and nothing is
        // sent.
        int funcTable = Table.GetFuncOpenTableData(19);
        if (GameData.GetInstance().Level < funcTable)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), funcTable));
            return;
        }
        // Zero or negative remaining attempts stop here, so Diff is written only when a request is
        // actually about to be sent.
        if (CrowdCooperationData.GetInstance().RestTime <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
            return ;
        }
        // Diff is stored on the shared singleton before the request goes out; the hard and
        // excellent handlers differ in the value (2, 3), the level entry, and in not calling
        // ShowConnectUI.
        CrowdCooperationData.GetInstance().Diff = 1;
        Common.ShowConnectUI();
        GameServerNetProcess.GetInstance().SendGetRescueFriendsRequest();
    }

    // 群蚁援救困难
    public void OpencrowdCooperationHard()
    {
        // 播放确认按钮音效.
        AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
        // 判断是否在房间.
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }
        int funcTable = Table.GetFuncOpenTableData(20);
        if (GameData.GetInstance().Level < funcTable)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), funcTable));
            return;
        }
        if (CrowdCooperationData.GetInstance().RestTime <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
            return ;
        }
        CrowdCooperationData.GetInstance().Diff = 2;
        GameServerNetProcess.GetInstance().SendGetRescueFriendsRequest();
    }

    // 群蚁援救卓越
    public void OpencrowdCooperationExcellent()
    {
        // 播放确认按钮音效.
        AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
        // 判断是否在房间.
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }
        int funcTable = Table.GetFuncOpenTableData(21);
        if (GameData.GetInstance().Level < funcTable)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), funcTable));
            return;
        }
        if (CrowdCooperationData.GetInstance().RestTime <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
            return ;
        }
        CrowdCooperationData.GetInstance().Diff = 3;
        GameServerNetProcess.GetInstance().SendGetRescueFriendsRequest();
    }

    // 金币运送简单
    public void OpenGoldEasy()
    {
        // 播放确认按钮音效.
        AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
        // 判断是否在房间.
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }
        int funcTable = Table.GetFuncOpenTableData(14);
        if (GameData.GetInstance().Level < funcTable)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), funcTable));
            return;
        }
        if (TransportData.GetInstance().RestTime <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
            return ;
        }
        // Passing all checks swaps the main list for the detail container, with the reward count
        // read from the transform table for this type and difficulty.
        this.mainContainer.SetActive(false);
        this.contentContainer.SetActive(true);
        int count = Table.GetTransformTableResCount(Game.GOLD, 1);
        SetContentData(1, count);
        // type and diff are only stored here; FightLevel later sends exactly these values, so easy
        // leads to difficulty 1, hard to 2 and excellent to 3.
        TransportData.GetInstance().type = Game.GOLD;
        TransportData.GetInstance().diff = 1;
        // Registering CloseContentContainer lets the scene's back action restore the main
        // container.
        MainUI.GetInstance().mainScene.RegisterBackFunc(CloseContentContainer);
    }

    // 开启金币运送困难
    public void OpenGoldHard()
    {
        // 播放确认按钮音效.
        AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
        // 判断是否在房间.
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }
        int funcTable = Table.GetFuncOpenTableData(15);
        if (GameData.GetInstance().Level < funcTable)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), funcTable));
            return;
        }
        if (TransportData.GetInstance().RestTime <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
            return ;
        }
        this.mainContainer.SetActive(false);
        this.contentContainer.SetActive(true);
        // Same flow as the easy handler, with level entry 15 and difficulty 2.
        int count = Table.GetTransformTableResCount(4, 2);
        SetContentData(1, count);
        TransportData.GetInstance().type = Game.GOLD;
        TransportData.GetInstance().diff = 2;
        MainUI.GetInstance().mainScene.RegisterBackFunc(CloseContentContainer);
    }

    // 开启金币运送卓越
    public void OpenGoldExcellent()
    {
        // 播放确认按钮音效.
        AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
        // 判断是否在房间.
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }
        int funcTable = Table.GetFuncOpenTableData(16);
        if (GameData.GetInstance().Level < funcTable)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), funcTable));
            return;
        }
        if (TransportData.GetInstance().RestTime <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
            return;
        }
        this.mainContainer.SetActive(false);
        this.contentContainer.SetActive(true);
        int count = Table.GetTransformTableResCount(4, 3);
        SetContentData(1, count);
        TransportData.GetInstance().type = Game.GOLD;
        TransportData.GetInstance().diff = 3;
        MainUI.GetInstance().mainScene.RegisterBackFunc(CloseContentContainer);
    }

    // 周常副本简单
    public void OpenZhouChangEasy()
    {
        // 播放确认按钮音效.
        AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
        // 判断是否在房间.
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }
        // Unlike the other two activities, these handlers check ZhouChangData.FightCount and, on
        // success, open the ZhouChang anchor instead of sending a request from here.
        int funcTable = Table.GetFuncOpenTableData(27);
        if (GameData.GetInstance().Level < funcTable)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), funcTable));
            return;
        }
        if (ZhouChangData.GetInstance().FightCount <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
            return;
        }
        ZhouChangData.GetInstance().Difficult = 1;
        MainUI.GetInstance().mainScene.ShowZhouChangAnchor();
    }

    // 周常副本困难
    public void OpenZhouChangHard()
    {
        // 播放确认按钮音效.
        AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
        // 判断是否在房间.
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }
        int funcTable = Table.GetFuncOpenTableData(28);
        if (GameData.GetInstance().Level < funcTable)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), funcTable));
            return;
        }
        if (ZhouChangData.GetInstance().FightCount <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
            return;
        }
        ZhouChangData.GetInstance().Difficult = 2;
        MainUI.GetInstance().mainScene.ShowZhouChangAnchor();
    }

    // 周常副本卓越
    public void OpenZhouChangExcellent()
    {
        // 播放确认按钮音效.
        AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
        // 判断是否在房间.
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }
        int funcTable = Table.GetFuncOpenTableData(29);
        if (GameData.GetInstance().Level < funcTable)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), funcTable));
            return;
        }
        if (ZhouChangData.GetInstance().FightCount <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
            return;
        }
        ZhouChangData.GetInstance().Difficult = 3;
        MainUI.GetInstance().mainScene.ShowZhouChangAnchor();
    }
    #endregion    

    /// <summary>
    /// Only type 1 fills the labels, and every caller here passes 1; any other type would leave the
    /// title and award labels as they were.
    /// </summary>
    private void SetContentData(int type, int resCount)
    {
        if (type == 1)
        {
            this.titleLabel.text = GameLangrage.GetCharactor("143") + GameLangrage.GetCharactor("666");
            // The award line wraps the localized caption and the count in NGUI colour tags, so a
            // count of 5 shows the number 5 in the second colour.
            this.awardLabel.text = string.Format("[B3B3B3]{0}: [FDD946]{1}", GameLangrage.GetCharactor("694"), resCount.ToString());
        }
    }

    /// <summary>
    /// Back action registered by the gold handlers; it reverses their container swap.
    /// </summary>
    private void CloseContentContainer()
    {
        mainContainer.SetActive(true);
        contentContainer.SetActive(false);
    }

    // 挑战倍数事件
    public void TransformFight()
    {
        // 播放确认按钮音效.
        AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
        CheckArmyFightNumber();
    }

    private void CheckArmyFightNumber()
    {
        List<string> armyList = ArmyListData.GetInstance().GetSelectedArmyList();
        bool haveArmy = true;
        bool severLow = false;
        bool suggestFight = true;
        bool level6 = false;
        Common.GetArmyFightNumberInfo(out severLow, out suggestFight, out level6);
        // haveArmy starts true and turns false at the first non-empty entry, so only a list whose
        // entries are all empty, or an empty list, shows message "337" and stops.
        for (int i = 0; i < armyList.Count; i++)
        {
            if (armyList[i] != string.Empty)
            {
                haveArmy = false;
                break;
            }
        }
        if (haveArmy)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("337"));
            return;
        }
        // The three flags from GetArmyFightNumberInfo are tested in priority order suggestFight,
        // severLow, level6; FightLevel runs at once only when all three are false.
        if (suggestFight)
        {
            // The method-name strings passed with this.gameObject match ShowCampBuildingUI and
            // FightLevel in this class, so renaming either method means changing these strings
            // too; the suggestFight box offers only ShowCampBuildingUI.
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "ShowCampBuildingUI", this.gameObject, GameLangrage.GetCharactor("410"), null, string.Empty, GameLangrage.GetCharactor("407"), string.Empty, SpeckalMessageBoxType.NULL);
        }
        else if (severLow)
        {
            MessageBox.GetInstance().ShowMessageBoxFunc(GameObject.Find("UICamera"), "ShowCampBuildingUI", "FightLevel", this.gameObject, GameLangrage.GetCharactor("407"), GameLangrage.GetCharactor("408"), GameLangrage.GetCharactor("409"));
        }
        else if (level6)
        {
            MessageBox.GetInstance().ShowMessageBoxFunc(GameObject.Find("UICamera"), "ShowCampBuildingUI", "FightLevel", this.gameObject, GameLangrage.GetCharactor("407"), GameLangrage.GetCharactor("408"), GameLangrage.GetCharactor("914"));
        }
        else
            FightLevel();
    }

    // 进入战斗
    public void FightLevel()
    {
        // Sends the TransportData type and diff last stored by an OpenGold handler; if none has
        // run, whatever values the singleton already holds are sent.
        Game.SetOpenPanel(Game.OpenPanelType.TransformPanel);
        Common.ShowConnectUI();
        GameServerNetProcess.GetInstance().SendStartTransportRequest(TransportData.GetInstance().type, TransportData.GetInstance().diff);
    }

    #endregion

    public void ShowCampBuildingUI()
    {
        // Hides this whole panel before the scene shows the rest anchor.
        this.gameObject.SetActive(false);
        MainUI.GetInstance().mainScene.ShowRestAnchor();
    }

    private void SetRuleText()
    {
        // The four rule lines are joined with newlines into one label.
        string ruleText = GameLangrage.GetCharactor("697") + "\n" + GameLangrage.GetCharactor("698") + "\n" + GameLangrage.GetCharactor("699") + "\n"
            + GameLangrage.GetCharactor("700");
        ruleLabel.text = ruleText.Replace("\n", "\n");
    }

    // 点击规则按钮.
    public void ShowTransportRule()
    {
        transportRuleTexture.SetActive(true);
    }
    // 不显示规则.
    public void UnShowTransportRule()
    {
        // Rewinding and re-enabling the tween before hiding leaves it at its starting scale, ready
        // to play when the rule texture is shown again.
        transportRuleTS.ResetToBeginning();
        transportRuleTS.enabled = true;
        transportRuleTexture.SetActive(false);
    }

	private void JumpToVip()
    {
        MainUI.GetInstance().mainScene.ShowVipAnchor2(this.nextVipLevel);
    }

    public void CloseGold()
    {
        // Re-enables the background button and hides its selector; the colliders changed by the
        // Show methods stay as they are until OpenUI or another Show method resets them.
        this.goldBKBtn.isEnabled = true;
        this.goldSelectBtnContainer.SetActive(false);
    }

    public void CloseCrowd()
    {
        this.crowdCooperationBKBtn.isEnabled = true;
        this.crowdCooperationSelectBtnContainer.SetActive(false);
    }

    public void CloseZhouChang()
    {
        this.zhouChangBKBtn.isEnabled = true;
        this.zhouChangSelectBtnContainer.SetActive(false);
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // Commands other than 625 and 910 are ignored.
        switch (para.CMD)
        {
            case 625:
                {
                    this.fightCountLabel.text = string.Format(GameLangrage.GetCharactor("1362"), TransportData.GetInstance().RestTime, TransportData.GetInstance().AllTime);
                }break;
            case 910:
                {
                    this.zhouChangChallengeLabel.text = string.Format("{0}/1", ZhouChangData.GetInstance().FightCount);
                }break;
        }
    }
    /// <summary>
    /// 扫荡.
    /// </summary>
    public void SaoDang()
    {
        // The VIP gate is fixed at 5 and passed to template "1363"; past it, only a positive
        // TransportData remaining count shows the connect UI and sends the sweep request.
        if (GameData.GetInstance().VipLevel < 5)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1363"), 5));
            return;
        }
        if (TransportData.GetInstance().RestTime <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
        }
        else
        {
            Common.ShowConnectUI();
            GameServerNetProcess.GetInstance().SendSweepTransportRequest();
        }
    }
}
