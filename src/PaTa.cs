/*
 * Runs the floor-climbing panel: a scrolling grid of 100 floor items made from the Floor prefab,
 * with a chest on every fifth floor, plus controls to fight, reset and run the two SaoDang modes.
 * UpdateUI receives the best floor, the current floor and the remaining count, and caches them in
 * bestFloor, currFightFloorNumber and fightCount. The button handlers check those cached values
 * before sending a request through GameServerNetProcess. Replies come back through UpdateProtocol,
 * registered in Start, which rewrites the same fields and every floor item. The current floor is
 * kept 0-based and shown plus one.
 */
using System;
using System.Collections.Generic;
using CSProtoData;
using UnityEngine;

public class PaTa : MonoBehaviour, ISystemInterfaceUI
{
    private const string FloorItemPath = "Art/UI/TieBiZhan/Floor";

    public UITexture BKTexture;

    public UILabel bestFloorText;
    public UILabel fightCountText;
    public GameObject bestFloorSprite;
    public UILabel currFloorLabel;

    public UIGrid grid;
    public UIScrollView scrollView;
    public UIScrollBar scrollBar;

    public GameObject ruleOBJ;
    public UILabel ruleTextLabel;

    public UILabel bestFightLevelHintLabel;

    public GameObject saodangAnchorOBJ;
    public UILabel normalSaodangLabel;
    public UILabel masterSaodangLabel;
    public GameObject masterSaoDangBtnOBJ;
    public UIAnchor bottomAnchor;
    public UILabel saodangPriceLabel;

    private string systemName;

    public List<GameObject> rankList;

    /// <summary>
    /// Remaining count, set by UpdateUI or by the reset reply. Fight, SaoDang and ResetFloor all
    /// refuse while it is 0 or below.
    /// </summary>
    private int fightCount;
    private int bestFloor;

    /// <summary>
    /// 0-based current floor. A value of 0 is shown as floor 1 and puts the scroll bar at 0.
    /// </summary>
    private int currFightFloorNumber;

    /// <summary>
    /// Floor items built by the first UpdateUI call. Later calls reuse the same items, so the list
    /// holds 100 entries after the first call.
    /// </summary>
    private List<GameObject> floorList;

    private void Awake()
    {
        // The list is created in Awake rather than Start, so UpdateUI can run before Start has.
        floorList = new List<GameObject>();
    }

	// Use this for initialization
	void Start ()
    {
        Common.AdjustScreenAspect(transform);
	    systemName = GameLangrage.GetCharactor("320");

        SetBKTextureAspect();

        SetRuleText();
        
        // The bottom anchor is tied to this panel's NGUI root before it recomputes its position.
        bottomAnchor.container = NGUITools.GetRoot(gameObject);
        bottomAnchor.ChangeAnchor();

        SetTop3();

        // From here on, server replies with CMD 73, 76 and 77 reach UpdateProtocol below.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
	}

    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }

    // Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Sizes the background against a 1280 by 720 base. For width-to-height ratios up to 2, the
    /// width works out to 1280 and the height to 720 divided by Common.GetScreenAspect, rounded up;
    /// an aspect of 1.0 gives 720. A 1920 by 1080 screen (ratio about 1.78) takes the middle
    /// branch. Ratios above 2 keep exactly 1280 by 720.
    /// </summary>
    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();

        if (((float)Screen.width) / Screen.height < 1.5f)
        {
            BKTexture.height = Mathf.CeilToInt(720.0f / Screen.height * Screen.height / aspect);
            BKTexture.width = Mathf.CeilToInt(1280.0f / Screen.width * Screen.width);
        }
        else if (((float)Screen.width) / Screen.height >= 1.5f && ((float)Screen.width) / Screen.height <= 2f)
        {
            BKTexture.height = Mathf.CeilToInt(720.0f / Screen.height * Screen.height / aspect);
            BKTexture.width = Mathf.CeilToInt(1280.0f / Screen.width * Screen.width);
        }
        else
        {
            BKTexture.height = 720;
            BKTexture.width = 1280;
        }
    }

    void SetRuleText()
    {
        // Four text entries are joined with newlines into one rule text.
        string ruleText = GameLangrage.GetCharactor("391") + "\n" + GameLangrage.GetCharactor("379") + "\n" +
                          GameLangrage.GetCharactor("380") + "\n" + GameLangrage.GetCharactor("381");
        ruleTextLabel.text = ruleText.Replace("\n", "\n");
    }

    /// <summary>
    /// Caches the state the buttons check, then builds or refreshes every floor item and scrolls to
    /// the current floor. currFightNumber is 0-based, so a value of 0 is labelled 1.
    /// </summary>
    public void UpdateUI(int iBest, int currFightNumber, int fightCount, List<int> openBoxList)
    {
        bestFloorText.text = iBest.ToString();
        bestFloor = iBest;
        fightCountText.text = string.Format("{0}: {1}", GameLangrage.GetCharactor("382"), fightCount);
        currFloorLabel.text = string.Format("{0}: {1}", GameLangrage.GetCharactor("1197"), currFightNumber + 1);
        bestFightLevelHintLabel.text = string.Format(GameLangrage.GetCharactor("1202"), iBest);
        currFightFloorNumber = currFightNumber;
            
        this.fightCount = fightCount;
        // Only the first call creates the 100 items; every later call takes the else branch and
        // reuses them.
        if (floorList.Count <= 0)
        {
            int boxNumber = 1;

            for (int i = 0; i < 100; i++)
            {
                GameObject go =
                    ResourceLoadManage.GetInstance().CloneResource(FloorItemPath, Vector3.zero, Quaternion.identity) as
                        GameObject;
                go.transform.parent = grid.gameObject.transform;
                Common.ObjectReSet(go);

                floorList.Add(go);
                int floorNumber = i + 1;
                // Every fifth floor holds a chest, up to chest 20 on floor 100.
                if (floorNumber%5 == 0 && boxNumber <= 20)
                {
                    // The state passed is 3 when the chest number is in openBoxList. It is 2 when
                    // the best floor has reached this floor but the chest is not listed or the
                    // list is null, and 1 when the best floor is lower. With iBest 12 and
                    // openBoxList {1}, floor 5 gets 3, floor 10 gets 2 and floor 15 gets 1.
                    if (iBest >= floorNumber)
                    {
                        if (openBoxList != null)
                        {
                            if (openBoxList.Contains(boxNumber))
                            {
                                go.GetComponent<FloorItem>().SetData(i + 1, currFightNumber, true, 3, boxNumber);
                            }
                            else
                            {
                                go.GetComponent<FloorItem>().SetData(i + 1, currFightNumber, true, 2, boxNumber);
                            }
                        }
                        else
                        {
                            go.GetComponent<FloorItem>().SetData(i + 1, currFightNumber, true, 2, boxNumber);
                        }
                    }
                    else
                    {
                        go.GetComponent<FloorItem>().SetData(i + 1, currFightNumber, true, 1, boxNumber);
                    }
                    boxNumber++;
                }
                else
                {
                    // Floors without a chest pass false, state 0 and chest 0.
                    go.GetComponent<FloorItem>().SetData(i + 1, currFightNumber, false, 0, 0);
                }
            }
        }
        else
        {
            int boxNumber = 1;

            // The reuse pass reads each item's own FloorNumber to find chest floors, then applies
            // the same state rules as the first build.
            for (int i = 0; i < floorList.Count; i++)
            {
                int floorNumber = floorList[i].GetComponent<FloorItem>().FloorNumber;
                if (floorNumber % 5 == 0 && boxNumber <= 20)
                {
                    if (iBest >= floorNumber)
                    {
                        if (openBoxList != null)
                        {
                            if (openBoxList.Contains(boxNumber))
                            {
                                floorList[i].GetComponent<FloorItem>().SetData(i + 1, currFightNumber, true, 3, boxNumber);
                            }
                            else
                            {
                                floorList[i].GetComponent<FloorItem>().SetData(i + 1, currFightNumber, true, 2, boxNumber);
                            }
                        }
                        else
                        {
                            floorList[i].GetComponent<FloorItem>().SetData(i + 1, currFightNumber, true, 2, boxNumber);
                        }
                    }
                    else
                    {
                        floorList[i].GetComponent<FloorItem>().SetData(i + 1, currFightNumber, true, 1, boxNumber);
                    }
                    boxNumber++;
                }
                else
                {
                    floorList[i].GetComponent<FloorItem>().SetData(i + 1, currFightNumber, false, 0, 0);
                }
            }
        }

        // The scroll view is reset and the grid laid out before the bar is moved. The bar is then
        // set to the floor over 100, so floor 25 gives 0.25.
        scrollView.ResetPosition(true);
        grid.Reposition();
        float value = currFightNumber/100.0f;
        scrollBar.value = value;
    }

    public void Fight()
    {
        // Checks run in order, and each failing check shows its message and stops. First comes
        // CheckMyRoom, then a count of 0 or below.
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }

        if (fightCount <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("263"));
            return;
        }

        // With selected skill type 2, the panel is recorded and the skill buy anchor opens; this
        // method sends nothing in that case.
        if (SkillData.GetInstance().GetSelectSkillType() == 2)
        {
            // The skill panel's own fight button starts the climb, so it must see this panel.
            Game.SetOpenPanel(Game.OpenPanelType.PataPanel);
            MainUI.GetInstance().mainScene.OpenSkillBuyAnchor();
            return;
        }
        else
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendSkillInfoRequest();
        }

        // Other skill types reach here after the skill info request. The panel is recorded and the
        // start request is sent.
        Game.SetOpenPanel(Game.OpenPanelType.PataPanel);
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendStartResistResponse();
    }

    public void OpenRule()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        ruleOBJ.SetActive(true);
    }

    /// <summary>
    /// Fills the SaoDang dialog from bestFloor. The normal mode covers bestFloor minus 3 floors,
    /// and the master mode covers bestFloor and needs needVipLevel.
    /// </summary>
    void SetSaoDangAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // needVipLevel is the Count of the first row from table 26. The master button is enabled
        // only when VipLevel is at or above it.
        int needVipLevel = Table.GetDataTableData(26, 1)[0].Count;
        normalSaodangLabel.text = string.Format(GameLangrage.GetCharactor("1203"), bestFloor - 3);
        masterSaodangLabel.text = string.Format(GameLangrage.GetCharactor("1204"), bestFloor, needVipLevel);
        List<DataTableData> dbData = Table.GetDataTableData(23, 1);
        // The price is (bestFloor - 3) times the Count of table 23's first row; with bestFloor 20
        // and Count 10 it is 170. NormalSaoDang parses this label back, so it must hold only the
        // integer.
        saodangPriceLabel.text = ((bestFloor - 3)* dbData[0].Count).ToString();
        if (GameData.GetInstance().VipLevel >= needVipLevel)
        {
            Common.EnableUIButton(masterSaoDangBtnOBJ, true);
        }
        else
        {
            Common.EnableUIButton(masterSaoDangBtnOBJ, false);
        }
    }

    public void SaoDang()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Opens the dialog only when the count is positive and bestFloor is above 5. VIP 4 or
        // higher needs currFightFloorNumber below bestFloor; lower VIP needs it below bestFloor -
        // 3. With bestFloor 20, VIP 3 and current floor 17, the check 17 >= 17 shows message 1199.
        if (fightCount > 0)
        {
            if (bestFloor > 5)
            {
                if (GameData.GetInstance().VipLevel >= 4)
                {
                    if (currFightFloorNumber >= bestFloor)
                    {
                        Message.ShowMessage(GameLangrage.GetCharactor("1199"));
                    }
                    else
                    {
                        SetSaoDangAnchor();
                        saodangAnchorOBJ.SetActive(true);
                    }
                }
                else
                {
                    if (currFightFloorNumber >= bestFloor - 3)
                    {
                        Message.ShowMessage(GameLangrage.GetCharactor("1199"));
                    }
                    else
                    {
                        SetSaoDangAnchor();
                        saodangAnchorOBJ.SetActive(true);
                    }
                }
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1198"));
            }
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("263"));
        }
    }

    public void ResetFloor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Needs a positive count and a current floor above 0. The reply arrives as CMD 76.
        if (fightCount > 0)
        {
            if (currFightFloorNumber > 0)
            {
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendResistResetRequest();
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1200"));
            }
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("263"));
        }   
    }

    public void ClsoeRule()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        ruleOBJ.SetActive(false);
    }

    public void NormalSaoDang()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // The price comes from the label written by SetSaoDangAnchor. Without enough gold the
        // buy-gold box opens and nothing is sent; otherwise sweep mode 1 is requested, answered by
        // CMD 73.
        if (GameData.GetInstance().Gold >= int.Parse(saodangPriceLabel.text))
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendResistSweepRequest(1);
        }
        else
        {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD, 0);
        }
    }

    public void MasterSaoDang()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Sweep mode 2 is sent without a gold check here; the VIP gate is the button state set in
        // SetSaoDangAnchor.
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendResistSweepRequest(2);
    }

    public void CloseSaoDang()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        saodangAnchorOBJ.SetActive(false);
    }

    /// <summary>
    /// Fills at most three rows of rankList from the DIKANGQIANXIAN ranking; two entries fill only
    /// rankList[0] and rankList[1]. Labels are matched by child name, and rows past the list's end
    /// are left as they were.
    /// </summary>
    void SetTop3()
    {
        Rank rank = RankData.GetInstance().GetRank(RankType.DIKANGQIANXIAN);
        List<Rank.RanksData> ranks = rank.GetRankDataList();
        int num = ranks.Count < 3 ? ranks.Count : 3;
        for (int i = 0; i < num; i++)
        {
            UILabel[] labels = rankList[i].GetComponentsInChildren<UILabel>();
            for (int j = 0; j < labels.Length; j++)
            {
                if (labels[j].name.Equals("txt_name"))
                {
                    labels[j].text = ranks[i].name;
                }
                else if (labels[j].name.Equals("txt_record"))
                {
                    // The record value gets an NGUI color tag before being formatted into text
                    // 1445.
                    string score = "[F0F000]" + ranks[i].content.ToString();
                    labels[j].text = string.Format(GameLangrage.GetCharactor("1445"), score);
                }
            }
            rankList[i].SetActive(true);
        }
    }


    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // CMD 73 reads resistSweepResponse, 76 reads resistResetResponse and 77 reads
        // recvResistBoxResponse from LevelData. Any other CMD is ignored.
        switch (para.CMD)
        {
            case 73:
                {
                    // The sweep reply closes the dialog and moves the current floor to the
                    // response's current value, both on the label and on every floor item.
                    saodangAnchorOBJ.SetActive(false);
                    currFloorLabel.text = string.Format("{0}: {1}", GameLangrage.GetCharactor("1197"), LevelData.GetInstance().resistSweepResponse.current + 1);
                    currFightFloorNumber = LevelData.GetInstance().resistSweepResponse.current;
                    Debug.Log(currFightFloorNumber);
                    for (int i = 0; i < floorList.Count; i++)
                    {
                        floorList[i].GetComponent<FloorItem>().UpdateData(LevelData.GetInstance().resistSweepResponse.current);
                    }

                    // The reward shown lists the response's token count as GOUPAI, followed by
                    // JUNXU and IRON with count 0.
                    CSProtoData.RewardInfo info = new CSProtoData.RewardInfo();
                    info.res = new List<ResInfo>();
                    ResInfo xx = new ResInfo();
                    xx.type = Game.GOUPAI;
                    xx.count = LevelData.GetInstance().resistSweepResponse.token;
                    ResInfo yy = new ResInfo();
                    yy.type = Game.JUNXU;
                    yy.count = 0;

                    ResInfo zz = new ResInfo();
                    zz.type = Game.IRON;
                    zz.count = 0;

                    scrollBar.value = currFightFloorNumber/100.0f;
                    info.res.Add(xx);
                    info.res.Add(yy);
                    info.res.Add(zz);

                    MainUI.GetInstance().mainScene.SetRewardData(info);
                }
                break;
            case 76:
                {
                    // The reset reply moves the current floor and scroll bar. It also replaces
                    // fightCount with resetNumb, so later checks use the server's count.
                    currFloorLabel.text = string.Format("{0}: {1}", GameLangrage.GetCharactor("1197"), LevelData.GetInstance().resistResetResponse.current + 1);
                    currFightFloorNumber = LevelData.GetInstance().resistResetResponse.current;
                    scrollBar.value = currFightFloorNumber/100.0f;
                    for (int i = 0; i < floorList.Count; i++)
                    {
                        floorList[i].GetComponent<FloorItem>().UpdateData(LevelData.GetInstance().resistResetResponse.current);
                    }
                    fightCountText.text = string.Format("{0}: {1}", GameLangrage.GetCharactor("382"), LevelData.GetInstance().resistResetResponse.resetNumb);
                    fightCount = LevelData.GetInstance().resistResetResponse.resetNumb;
                }
                break;
            case 77:
                {
                    // Every floor item receives the chest id from the reply, and then the reply's
                    // reward info is shown.
                    for (int i = 0; i < floorList.Count; i++)
                    {
                        floorList[i].GetComponent<FloorItem>().SetBox(LevelData.GetInstance().recvResistBoxResponse.id);
                    }
                    MainUI.GetInstance().mainScene.SetRewardData(LevelData.GetInstance().recvResistBoxResponse.rewardInfo);
                }
                break;
        }
    
    }
}
