/*
 * Drives the DuoQi screen: the player's rank, power and remaining attempts, a set of opponent
 * slots, score chests, a ranking list, a rules panel of rank rewards and a battle history panel.
 * Most button handlers play a confirm sound, show the connect overlay and send a request through
 * GameServerNetProcess. The reply arrives in UpdateProtocol, registered in Start, which switches
 * on the command number and redraws from DuoQiData, RankData or the reply object. SetData redraws
 * everything from cached data, and Update polls the fight cooldown every frame. Awake loads the
 * purchase price table and clones the ranking rows before Start runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class DuoQiUI : MonoBehaviour,ISystemInterfaceUI 
{
    /// <summary>
    /// Sprite names swapped onto mList entries: UnOpenBoxStr for a chest below the player's score,
    /// OpenedBoxStr for a chest already claimed.
    /// </summary>
    private const string UnOpenBoxStr = "baoxiang03";
    private const string OpenedBoxStr = "baoxiang01";
    /// <summary>
    /// Resource paths cloned through ResourceLoadManage: reward rows for the rules panel, history
    /// rows for the fight list, and ranking rows.
    /// </summary>
    private const string DuoqiAwardItem = "Art/UI/Award/DuoQiAwardItem";
    private const string DuoqiFightResItem = "Art/UI/Award/DuoQiFightResItem";
    private const string DuoqiRankItem = "Art/UI/Rank/DuoQiRankItem";
    /// <summary>
    /// Number of ranking rows cloned in CreatItem and filled in SetDuoQiRank.
    /// </summary>
    private const int MAX_RANKITEM = 10;
    /// <summary>
    /// Fallback purchase limit, used when the VIP lookup returns -1.
    /// </summary>
    private const int MAX_TIMES = 5;

    public UISprite myProtraitIcon;
    public UILabel rankLabel;
    public UILabel fightValueLabel;
    public UILabel fightLable;
    public UILabel fightNumberLabel;
    public UILabel priceLabel;
    public UISprite addNumberSprite;
    public BoxCollider addNumberCollider;
    public UIAnchor anchor;
    public UITexture BKTexture;

    public GameObject ruleAnchor;
    public List<GameObject> duoqiAwardItemList;
    public UIScrollView ruleScrollView;
    public UIGrid ruleGrid;
    public Transform ruleGridTrans;
    public UISprite ruleBK;
    public TweenScale RuleTS;
    public GameObject closeRuleAnchorBtn;

    public GameObject fightListAnchor;
    public UISprite fightListBK;
    public List<GameObject> fightlistItemList;
    public UIScrollView fightlistScrollView;
    public UIGrid fightlistGrid;
    public UIPanel fightlistPanel;
    public Transform fightlistGridTrans;
    public TweenScale fightListTS;
    public GameObject closefightListAnchorBtn;

    public GameObject buyFightNumberBtn;
    public GameObject resObject;
    public GameObject resetTimeOBJ;
    public GameObject reflashOBJ;
    public UILabel resetTimePriceLabel;
    public UILabel resetTimeLabel;
    public List<GameObject> OppoItems = new List<GameObject>();
    public UIGrid grid;
    public UIScrollView scrollView;
    public Transform rankParent;
 
    /// <summary>
    /// Parallel lists indexed by chest position: nrList holds the score labels, mList the chest
    /// sprites, bList the claim buttons and hList the track segments between chests.
    /// UpdateFightedContainer renames each claim button's GameObject to its chest id.
    /// </summary>
    public List<UILabel> nrList = new List<UILabel>();
    public List<UISprite> mList = new List<UISprite>();
    public List<UISprite> bList = new List<UISprite>();
    public List<UISprite> hList = new List<UISprite>();
    /// <summary>
    /// Built on the first ranking reply from the grid's children, then reused on later replies.
    /// </summary>
    private List<DuoQiRankItem> duoqiRankList;
    private string systemName;
    /// <summary>
    /// Diamond cost of the next attempt purchase, set by UpdatePrice and checked by
    /// FuncAddFightTimes.
    /// </summary>
    private int price = 0;
    /// <summary>
    /// Rank from the latest opponents reply. ShowRank compares it with the cached ranking's myRank
    /// to decide whether to fetch again.
    /// </summary>
    private int myRank = 0;
    /// <summary>
    /// Price rows keyed by purchase number. UpdatePrice reads key BuyTimes + 1.
    /// </summary>
    private Dictionary<int, DataTableData> dataTableDict;
    
    #region ResourceLoad
    void Awake()
    {
        dataTableDict = new Dictionary<int, DataTableData>();
        dataTableDict = Table.GetDataTableData2(2);
        // Clones the ranking rows now, so they exist before any ranking reply reaches
        // SetDuoQiRank.
        CreatItem();
    }
    #endregion

    #region MonoBehaviour
    // Use this for initialization
    void Start() 
    {
        // Routes server replies for this object into UpdateProtocol. Without this, no reply would
        // redraw the screen.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);

        Common.AdjustScreenAspect(transform);

        resetTimeLabel.text = string.Empty;
        fightLable.text = GameLangrage.GetCharactor("382") + ":";
        UpdateFightValue();
        systemName = GameLangrage.GetCharactor("663");

        SetBKTextureAspect();
        // Anchors to the NGUI root of this object's hierarchy and applies it at once.
        anchor.container = NGUITools.GetRoot(this.gameObject);
        anchor.ChangeAnchor();

        for (int i = 0; i < bList.Count; i++)
        {
            // Every chest claim button calls GetAward, which reads the button's name as the chest
            // id.
            UIEventListener.Get(bList[i].gameObject).onClick = GetAward;
        }

        // Starts empty, so the first ShowRule requests the rank rewards instead of opening an
        // empty panel.
        duoqiAwardItemList = new List<GameObject>();

        // The cooldown reset price shown is the Count of the first row returned for these table
        // arguments.
        List<DataTableData> dataMax = Table.GetDataTableData(18, 2);
        resetTimePriceLabel.text = dataMax[0].Count.ToString();

        UIEventListener.Get(closeRuleAnchorBtn).onClick = CloseQuoQiRuleAnchor;
        UIEventListener.Get(closefightListAnchorBtn).onClick = CloseFightListAnchor;
        UIEventListener.Get(buyFightNumberBtn).onClick = AddFightNumber;
    }

    void OnEnable()
    {
        // Scrolls the ranking list back to its start each time the screen is shown.
        scrollView.ResetPosition(true);
    }
    #endregion

    #region Data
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
    #endregion
    
    #region Logic
    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();
        // 720f / Screen.height * Screen.height comes to 720 up to float rounding. The height is
        // therefore 720 / aspect rounded up, and the width is 1280. For example, an aspect of 1.2
        // gives 600 x 1280. The rule and fight list backgrounds copy this size.
        BKTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / aspect);
        BKTexture.width = Mathf.CeilToInt(1280f / Screen.width *Screen.width);
        ruleBK.width =BKTexture.width;
        ruleBK.height =BKTexture.height;
        fightListBK.width = BKTexture.width;
        fightListBK.height = BKTexture.height;
    }

   private void UpdateFightValue()
    {
        int value = MainUI.GetInstance().mainScene.GetFightNumber();
        // The bracketed hex code is an NGUI colour tag that colours the power value.
        fightValueLabel.text = GameLangrage.GetCharactor("98") + ": [FBFF00]" + value.ToString();
    }

    void Update()
    {
        // Polled every frame so the cooldown countdown stays current and is cleared once it
        // expires.
        UpdateResetTime();
    }
    #endregion

    #region UIEvent
    /// <summary>
    /// 战斗列表按钮
    /// </summary>
    public void ShowFightList()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        Common.ShowConnectUI(true, false);
        // Reply 145 fills and opens the history panel through SetFightListAnchorData.
        GameServerNetProcess.GetInstance().SendGrabFlagBattleHistoryRequest();
    }

    /// <summary>
    /// 排行榜按钮
    /// </summary>
    public void ShowRank()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Uses the cached ranking only if it exists and its myRank equals the rank from the latest
        // opponents reply. Otherwise it requests the list, and reply 151 refreshes the rows
        // through SetDuoQiRank without opening the rank anchor.
        Rank rank = RankData.GetInstance().GetRank(RankType.DUOQI);
        if (rank == null)
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendGetRankingListRequest((int)RankType.DUOQI);
        }
        else
        {
            if (rank.myRank != myRank)
            {
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendGetRankingListRequest((int)RankType.DUOQI);
                return;
            }
            MainUI.GetInstance().mainScene.ShowRankAnchor(RankType.DUOQI);
        }
    }

    /// <summary>
    /// 描述按钮
    /// </summary>
    public void ShowRule()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Rewards are requested once. Reply 149 builds the items and opens the panel, and later
        // clicks reopen it straight away.
        if (duoqiAwardItemList.Count == 0)
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendGrabFlagRankRewardRequest();
            return;
        }

        ruleAnchor.SetActive(true);
        RuleTS.enabled = true;
        ruleScrollView.ResetPosition(true);
    }

    /// <summary>
    /// 刷新按钮
    /// </summary>
    public void ReflashFighter()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        Common.ShowConnectUI(true, false);
        // Reply 142 redraws the opponent slots through UpdateFightInfo.
        GameServerNetProcess.GetInstance().SendGrabFlagAdversariesRequest();
    }

    /// <summary>
    /// 购买次数
    /// </summary>
    public void AddFightNumber(GameObject obj)
    {
        // The limit at the highest VIP level decides whether any purchase is possible at all. -1
        // falls back to MAX_TIMES.
        int maxValue = VIPData.GetInstance().GetVIPInfoValue(VIPData.GetInstance().Max_VipLevel, VIPData.VIPInfoType.DUOQI);
        maxValue = maxValue != -1 ? maxValue : MAX_TIMES;
        if ((maxValue - DuoQiData.GetInstance().BuyTimes) > 0)
        {
            
            // The current VIP level's allowance, with -1 treated as 0.
            int value = VIPData.GetInstance().GetVIPInfoValue(GameData.GetInstance().VipLevel, VIPData.VIPInfoType.DUOQI);
            if (value == -1)
            {
                value = 0;
            }

            // If the current level still allows more purchases, only message 1021 is shown. If the
            // current level is used up but a higher level allows more, a box offers the next VIP
            // level and its allowance. Example: highest limit 10, current allowance 2, bought 3:
            // 10 - 3 > 0 and 2 - 3 <= 0, so the box is shown.
            if ((value - DuoQiData.GetInstance().BuyTimes) > 0)
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1021"));
                return;
            }
            else
            {
                int nextVipLevel = VIPData.GetInstance().GetNextVipLevel(VIPData.VIPInfoType.DUOQI);
                string content = string.Format(GameLangrage.GetCharactor("1007"), nextVipLevel, VIPData.GetInstance().GetVIPInfoValue(nextVipLevel, VIPData.VIPInfoType.DUOQI));
                // The box is given the method name "EnterVip" and this GameObject.
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL,
                                                        GameObject.Find("UICamera"),
                                                        "EnterVip", this.gameObject, content, null);
            }
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1021"));
        }
        
    }
    /// <summary>
    /// Compares diamonds with the price from UpdatePrice. If they are short, it shows the recharge
    /// box; otherwise it sends the buy request, and reply 141 redraws the count and the next price.
    /// </summary>
    private void FuncAddFightTimes()
    {
        if (GameData.GetInstance().Diamond < price)
        {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
        }
        else
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendBuyGrabFlagChallengeTimesRequest();
        }
    }

    /// <summary>
    /// 跳转VIP界面
    /// </summary>
    private void EnterVip()
    {
        int nextVipLv = VIPData.GetInstance().GetNextVipLevel(VIPData.VIPInfoType.DUOQI);
        // A next VIP level of 0 or below means none is available, so message 263 is shown instead
        // of the VIP anchor.
        if (nextVipLv > 0)
        {
            MainUI.GetInstance().mainScene.ShowVipAnchor2(nextVipLv);
        }
        else
        {
            Debug.Log("Current VIPLevel is Null");
            Message.ShowMessage(GameLangrage.GetCharactor("263"));
        }
    }


    /// <summary>
    /// 打开上阵页面
    /// </summary>
    public void OpenLineupAnthor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // The main camera is enabled only when ShowLineUp2 reports success.
        if (MainUI.GetInstance().mainScene.ShowLineUp2())
        {
            MainUI.GetInstance().mainScene.EnableMainCamera(true);
        }
    }
    #endregion
    
    #region ProtocolMessage
    public void UpdateProtocol(IMessageReflectiveParaInterface para) 
    {
        // Each command number picks one redraw. Replies 148 and 151 carry their data in the
        // parameter object, cast to the reply type for that command. The others read state already
        // stored in DuoQiData.
        switch (para.CMD) 
        {
            case 141:
                UpdateDuoqiNumber();
                break;
            case 142:
                UpdateFightInfo();
                break;
            case 145:
                SetFightListAnchorData(DuoQiData.GetInstance().grabFlagBattleHistoryResponse);
                break;
            case 148:
                UpdeteBox(((DuoQiDataReflctive)para).RewardID);
                break;
            case 149:
                SetRuleAnchorData(DuoQiData.GetInstance().grabFlagRankRewardResponse);
                break;
            case 151:
                SetDuoQiRank(((RankDataReflctive)para).Type);
                break;
            case 153:
                // Reply 153 follows a cooldown reset request and returns to the refresh button.
                ShowResetTime(false);
                break;
        }
    }
    #endregion

    #region NetRespond
    /// <summary>
    /// Switches between the cooldown view (timer and reset price) and the refresh button. Hiding
    /// the cooldown also clears the timer text.
    /// </summary>
    private void ShowResetTime(bool show)
    {
        if (show)
        {
            resetTimeOBJ.SetActive(true);
            reflashOBJ.SetActive(false);
            resetTimePriceLabel.gameObject.SetActive(true);
        }
        else
        {
            resetTimeOBJ.SetActive(false);
            reflashOBJ.SetActive(true);
            resetTimePriceLabel.gameObject.SetActive(false);
            resetTimeLabel.text = string.Empty;
        }
    }

    private void UpdatePrice()
    {
        // The price is for the next purchase. After 2 purchases it reads row 3. If the table has
        // no such row, price and label keep their earlier values.
        int buyTime = DuoQiData.GetInstance().BuyTimes + 1;
        if (dataTableDict.ContainsKey(buyTime))
        {
            priceLabel.text = dataTableDict[buyTime].Count.ToString();
            price = dataTableDict[buyTime].Count;
        }
    }

    private void UpdateResetTime()
    {
        // NextFightTime is in server milliseconds, and 0 means no cooldown. Once the time has
        // passed, it is zeroed so later frames skip all work.
        long nextFightTime = DuoQiData.GetInstance().NextFightTime;
        if (nextFightTime > 0)
        {
            long curTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
            if (curTime > nextFightTime)
            {
                DuoQiData.GetInstance().NextFightTime = 0;
                ShowResetTime(false);
            }
            else
            {
                // Remaining whole seconds. For example, 90,500 ms left shows as 90.
                long distanceTime = (nextFightTime - curTime) / 1000;
                resetTimeLabel.text = String.Format(GameLangrage.GetCharactor("1207"), Common.GetTimeFormat(distanceTime));
                ShowResetTime(true);
            }
        }
    }

    private void UpdateDuoqiNumber()
    {

        // The denominator is the current VIP level's allowance, or MAX_TIMES if that is -1. Three
        // attempts left under a cap of 5 reads "3/5".
        int maxValue = VIPData.GetInstance().GetVIPInfoValue(GameData.GetInstance().VipLevel, VIPData.VIPInfoType.DUOQI);
        maxValue = maxValue != -1 ? maxValue : MAX_TIMES;

        int attemptsLeft = GameData.GetInstance().DuoQiNumber;
        fightNumberLabel.text = string.Format("{0}/{1}", attemptsLeft, maxValue);

        // While attempts remain, the add button is dimmed and its collider is off. At zero it
        // turns white and becomes clickable.
        if (attemptsLeft > 0)
        {
            addNumberSprite.color = Color.black;
            addNumberCollider.enabled = false;
        }
        else 
        {
            addNumberSprite.color = Color.white;
            addNumberCollider.enabled = true;
        }

        UpdatePrice();
    }

    /// <summary>
    /// Redraws every section from cached data. The cooldown is touched only when one is set, so a
    /// zero NextFightTime leaves the current view as it is.
    /// </summary>
    public void SetData()
    {
        UpdateFightInfo();
        UpdateDuoqiNumber();
        UpdateFightedContainer();
        UpdateFightValue();

        if (DuoQiData.GetInstance().NextFightTime > 0)
        {
            UpdateResetTime();
        }

        myProtraitIcon.spriteName = GameData.GetInstance().IconName;
    }

    private void UpdateFightInfo()
    {
        // Every slot is hidden first, so slots past the new opponent count stay hidden. Adversary
        // i fills OppoItems[i], so OppoItems needs at least as many entries as the reply holds.
        for (int i = 0; i < OppoItems.Count; i++)
        {
            OppoItems[i].SetActive(false);
        }

        if (DuoQiData.GetInstance().grabFlagAdversariesResponse.adversaries != null)
        {
            for (int i = 0; i < DuoQiData.GetInstance().grabFlagAdversariesResponse.adversaries.Count; i++)
            {
                OppoItems[i].GetComponent<OppoItem>().SetData(DuoQiData.GetInstance().grabFlagAdversariesResponse.adversaries[i].pid,
                                                              DuoQiData.GetInstance().grabFlagAdversariesResponse.adversaries[i].level,
                                                              DuoQiData.GetInstance().grabFlagAdversariesResponse.adversaries[i].name,
                                                              DuoQiData.GetInstance().grabFlagAdversariesResponse.adversaries[i].rank,
                                                              DuoQiData.GetInstance().grabFlagAdversariesResponse.adversaries[i].power,
                                                              DuoQiData.GetInstance().grabFlagAdversariesResponse.adversaries[i].icon);
                OppoItems[i].SetActive(true);
            }
        }

        rankLabel.text = GameLangrage.GetCharactor("464") + ": [3BE6FF]" + DuoQiData.GetInstance().grabFlagAdversariesResponse.currentRank.ToString();
        // Kept for ShowRank's comparison with the cached ranking.
        myRank = DuoQiData.GetInstance().grabFlagAdversariesResponse.currentRank;
    }

    /// <summary>
    /// Finds the claim button whose name, as set by UpdateFightedContainer, parses to rewardID. It
    /// marks that chest opened, hides its button and stops at the first match. int.Parse needs
    /// every name it reaches to be numeric.
    /// </summary>
    private void UpdeteBox(int rewardID)
    {
        for (int i = 0; i < bList.Count; i++)
        {
            if (int.Parse(bList[i].name).Equals(rewardID))
            {
                mList[i].spriteName = OpenedBoxStr;
                bList[i].gameObject.SetActive(false);
                break;
            }
        }
    }

    private void UpdateFightedContainer()
    {
        // Each chest falls into one of three states. If claimed, it gets the opened sprite and a
        // hidden button. If its score is reached, its button is shown and the sprite is left as it
        // is. Otherwise it gets the unopened sprite and a hidden button.
        int myscore = (int)GameData.GetInstance().FightDuoQiNumber;
        int reachedBoxCount = 0;

        for (int i = 0; i < DuoQiData.GetInstance().boxOpenList.Count; i++)
        {
            UILabel cLabel = nrList[i];
            cLabel.text = (DuoQiData.GetInstance().boxOpenList[i]).score.ToString();
            if ((DuoQiData.GetInstance().boxOpenList[i]).open)
            {
                mList[i].spriteName = OpenedBoxStr;
                bList[i].gameObject.SetActive(false);
                reachedBoxCount++;
            }
            else if (myscore >= DuoQiData.GetInstance().boxOpenList[i].score)
            {
                bList[i].gameObject.SetActive(true);
                reachedBoxCount++;
            }
            else
            {
                mList[i].spriteName = UnOpenBoxStr;
                bList[i].gameObject.SetActive(false);
            }
            UISprite bItem = bList[i];
            // The button is named with the chest id, which GetAward and UpdeteBox parse back.
            bItem.name = (DuoQiData.GetInstance().boxOpenList[i]).id.ToString();
        }

        // Every segment goes dark first, so only the ones chosen below are lit.
        for (int i = 0; i < hList.Count; i++)
        {
            hList[i].color = Color.black;
        }

        // reachedBoxCount counts chests that are reached or opened. The track segments between chests light up
        // to reachedBoxCount - 1, so 2 reached chests light the first segment. A count of 1, or more than 5,
        // lights none.
        if (reachedBoxCount == 2)
        {
            hList[0].color = Color.white;

        }
        else if (reachedBoxCount == 3)
        {
            hList[0].color = Color.white;
            hList[1].color = Color.white;

        }
        else if (reachedBoxCount == 4)
        {
            hList[0].color = Color.white;
            hList[1].color = Color.white;
            hList[2].color = Color.white;

        }
        else if (reachedBoxCount == 5)
        {
            hList[0].color = Color.white;
            hList[1].color = Color.white;
            hList[2].color = Color.white;
            hList[3].color = Color.white;
        }
    }


    /// <summary>
    /// 领取奖励
    /// </summary>
    public void GetAward(GameObject chestButton)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        Common.ShowConnectUI(true, false);
        // Reply 148 carries the claimed id back to UpdeteBox.
        GameServerNetProcess.GetInstance().SendReceiveGrabFlagScoreRewardRequest(int.Parse(chestButton.name));
    }

    /// <summary>
    /// 关闭夺旗规则Anchor
    /// </summary>
    public void CloseQuoQiRuleAnchor(GameObject Obj)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Rewinding the tween makes the panel replay its scale animation the next time it opens.
        RuleTS.ResetToBeginning();
        ruleAnchor.SetActive(false);
    }

    private void SetRuleAnchorData(CSProtoData.GrabFlagRankRewardResponse grabFlagRankRewardResponse)
    {
        Tips.GetInstance().Clear();
        // The first reply clones one reward item per entry under ruleGridTrans. A null clone is
        // skipped, so the list can end up shorter. Later replies reuse the items by index. The
        // last entry gets the extra true flag.
        if (duoqiAwardItemList.Count == 0)
        {
            for (int i = 0; i < grabFlagRankRewardResponse.rewardInfos.Count; i++)
            {
                GameObject duoqiAwardItem = ResourceLoadManage.GetInstance().CloneResource(
                            DuoqiAwardItem, Vector3.zero, Quaternion.identity) as GameObject;
                if (duoqiAwardItem != null)
                {
                    duoqiAwardItem.transform.parent = ruleGridTrans;
                    duoqiAwardItem.transform.localScale = Vector3.one;
                    if (i == grabFlagRankRewardResponse.rewardInfos.Count - 1)
                    {
                        duoqiAwardItem.GetComponent<DuoQiAwardItem>().SetData(grabFlagRankRewardResponse.rewardInfos[i].rank_area,
                                                                              grabFlagRankRewardResponse.rewardInfos[i].items_id,
                                                                              grabFlagRankRewardResponse.rewardInfos[i].items_cnt, true);
                    }
                    else 
                    {
                        duoqiAwardItem.GetComponent<DuoQiAwardItem>().SetData(grabFlagRankRewardResponse.rewardInfos[i].rank_area,
                                                                              grabFlagRankRewardResponse.rewardInfos[i].items_id,
                                                                              grabFlagRankRewardResponse.rewardInfos[i].items_cnt);
                    }
                    duoqiAwardItemList.Add(duoqiAwardItem);
                }
            }
        }
        else
        {
            for (int i = 0; i < grabFlagRankRewardResponse.rewardInfos.Count; i++)
            {
                if(i == grabFlagRankRewardResponse.rewardInfos.Count - 1)
                {
                    duoqiAwardItemList[i].GetComponent<DuoQiAwardItem>().SetData(grabFlagRankRewardResponse.rewardInfos[i].rank_area,
                                                                                 grabFlagRankRewardResponse.rewardInfos[i].items_id,
                                                                                 grabFlagRankRewardResponse.rewardInfos[i].items_cnt, true);
                }
                else
                {
                    duoqiAwardItemList[i].GetComponent<DuoQiAwardItem>().SetData(grabFlagRankRewardResponse.rewardInfos[i].rank_area,
                                                                                 grabFlagRankRewardResponse.rewardInfos[i].items_id,
                                                                                 grabFlagRankRewardResponse.rewardInfos[i].items_cnt);
                }
            }
        }

        ruleAnchor.SetActive(true);
        RuleTS.enabled = true;
        // The grid is repositioned after items are added, then the scroll view is reset to the
        // top.
        ruleGrid.Reposition();
        ruleScrollView.ResetPosition(true);
    }

    private void SetFightListAnchorData(CSProtoData.GrabFlagBattleHistoryResponse grabFlagBattleHistoryResponse)
    {
        // Every history item is hidden first. Existing items are refilled for as many entries as
        // they can hold, and any left unused stay hidden.
        for (int i = 0; i < fightlistItemList.Count; i++)
        {
            fightlistItemList[i].SetActive(false);
        }
        if (grabFlagBattleHistoryResponse.histories != null)
        {
            int index = 0;
            for (; index < fightlistItemList.Count; index++)
            {
                if (index < grabFlagBattleHistoryResponse.histories.Count)
                {
                    fightlistItemList[index].GetComponent<DuoQiResItem>().SetData(grabFlagBattleHistoryResponse.histories[index].adversaryPid,
                                                                                  grabFlagBattleHistoryResponse.histories[index].icon,
                                                                                  grabFlagBattleHistoryResponse.histories[index].adversaryName,
                                                                                  grabFlagBattleHistoryResponse.histories[index].battleTime,
                                                                                  grabFlagBattleHistoryResponse.histories[index].power,
                                                                                  grabFlagBattleHistoryResponse.histories[index].battleResult,
                                                                                  grabFlagBattleHistoryResponse.histories[index].rankChange);
                    fightlistItemList[index].SetActive(true);
                }
            }

            // The index carries on from the reuse loop, so only the entries beyond the pool are
            // cloned. They are added to the pool for later replies. Example: a pool of 3 and 5
            // entries reuses 3 and clones 2.
            for (; index < grabFlagBattleHistoryResponse.histories.Count; index++)
            {
                GameObject duoqiFightResItem = ResourceLoadManage.GetInstance().CloneResource(
                            DuoqiFightResItem, Vector3.zero, Quaternion.identity) as GameObject;
                if (duoqiFightResItem != null)
                {
                    duoqiFightResItem.transform.parent = fightlistGridTrans;
                    duoqiFightResItem.transform.localScale = Vector3.one;
                    duoqiFightResItem.GetComponent<DuoQiResItem>().SetData(grabFlagBattleHistoryResponse.histories[index].adversaryPid,
                                                                            grabFlagBattleHistoryResponse.histories[index].icon,
                                                                           grabFlagBattleHistoryResponse.histories[index].adversaryName,
                                                                           grabFlagBattleHistoryResponse.histories[index].battleTime,
                                                                           grabFlagBattleHistoryResponse.histories[index].power,
                                                                           grabFlagBattleHistoryResponse.histories[index].battleResult,
                                                                           grabFlagBattleHistoryResponse.histories[index].rankChange);
                    fightlistItemList.Add(duoqiFightResItem);
                }
            }
        }

        // Passes the item count for 5 or fewer items. Above that, the last argument is fixed at 4.
        if (fightlistItemList.Count <= 5)
        {
            Common.SetPanelFillRange(fightlistPanel, fightlistGrid, 1, fightlistItemList.Count);
        }
        else
        {
            Common.SetPanelFillRange(fightlistPanel, fightlistGrid, 1, 4);
        }

        fightListAnchor.SetActive(true);
        fightListTS.enabled = true;
        fightlistGrid.Reposition();
        fightlistScrollView.ResetPosition(true);
    }

    /// <summary>
    /// 关闭夺旗据点Anchor
    /// </summary>
    public void CloseFightListAnchor(GameObject Obj)
    {
        // The tween is rewound as with the rules panel, but no confirm sound is played here.
        fightListTS.ResetToBeginning();
        fightListAnchor.SetActive(false);
    }

    public void ResetTime()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // The diamond check parses priceLabel's text. Reply 153 hides the cooldown.
        if (GameData.GetInstance().Diamond >= int.Parse(priceLabel.text))
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendFlagCDResetRequest();
        }
        else
        {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
        }
    }
    #endregion

    #region RankItem
    /// <summary>
    /// Clears RankData's IsShow flag and clones MAX_RANKITEM rows under rankParent at zero position
    /// and unit scale. It then fills them from the cache when the cached myRank matches myRank, or
    /// otherwise requests the ranking.
    /// </summary>
    private void CreatItem()
    {
        Rank rank = RankData.GetInstance().GetRank(RankType.DUOQI);
        RankData.GetInstance().IsShow = false;
        for (int i = 0; i < MAX_RANKITEM; i++)
        {
            GameObject rankItem = ResourceLoadManage.GetInstance().CloneResource(DuoqiRankItem, Vector3.zero, Quaternion.identity) as GameObject;
            rankItem.transform.parent = rankParent;
            rankItem.transform.localPosition = Vector3.zero;
            rankItem.transform.localScale = Vector3.one;

        }
        if (rank != null && rank.myRank == myRank)
        {
            SetDuoQiRank((int)RankType.DUOQI);
        }
        else
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendGetRankingListRequest((int)RankType.DUOQI);
        }
        grid.Reposition();
        scrollView.ResetPosition(true);
    }
    private void SetDuoQiRank(int type)
    {
        // Replies for other rank types are ignored. The first call collects the components of the
        // grid's first MAX_RANKITEM children, and later calls reuse them. rankDataList needs at
        // least MAX_RANKITEM entries.
        if (type == (int)RankType.DUOQI)
        {
            Rank rank = RankData.GetInstance().GetRank(RankType.DUOQI);
            List<Rank.RanksData> rankDataList = rank.GetRankDataList();

            if (duoqiRankList == null)
            {
                duoqiRankList = new List<DuoQiRankItem>();
                for (int i = 0; i < MAX_RANKITEM; i++)
                {
                    GameObject rankItemObject = grid.transform.GetChild(i).gameObject;
                    DuoQiRankItem ri = rankItemObject.GetComponent<DuoQiRankItem>();
                    ri.SetData(rankDataList[i]);
                    duoqiRankList.Add(ri);
                }
            }
            else
            {
                for (int i = 0; i < MAX_RANKITEM; i++)
                {
                    duoqiRankList[i].SetData(rankDataList[i]);
                }
            }
        }
    }
    #endregion
}
