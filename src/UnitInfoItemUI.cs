/*
 * Drives one row of a unit list. The row shows a unit's level, its fight count out of a fixed
 * maximum of 99, and the gold, material and time needed to rebuild that count. While a build runs
 * it shows progress instead. SetInfo fills the row from the nature table and the caller's values,
 * and must run after the TID setter, since every table, resource and timer lookup is keyed by tID.
 * UpdateBuildPriceLable and Build repeat the same cost math from the stored fightCount; Build
 * checks stock before sending the build request with sID. While isBuilding is set, Update polls
 * the shared game timer about once a second.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitInfoItemUI : MonoBehaviour {

    public UILabel levelLabel;//等级
    public GameObject calzSpriteOBJ;
    public UISprite calzSpirte;
    public UILabel calz;
    public UILabel fightCountLabel;

    public UISprite armySpirte;//士兵图标
    public UISprite needMoneySprite;//金钱图标
    public UILabel needMoneyCount;//需要钱
    public UISprite matSprite;//兵团材料图标
    public UILabel needResCount;//兵团材料
    public UILabel armyNameLabel;//兵团名字
    public UILabel pointDescLabel;//部署标题
    public GameObject buildBtn;//建造按钮
    public GameObject onLineSprite;
    public GameObject armyinfo;//士兵信息
    
    public GameObject speedUpBtn;//加速按钮
    public UIProgressBar buildProgressBar;//建造进度条
    public UILabel buildTimeLabel;//建造时间
    public UILabel attackReduceLabel;//攻击减少描述
    public UISprite downSprite;//箭头状态

    public GameObject oddOBJ;
    public GameObject evenOBJ;
    public List<GameObject> oddSpriteOBJList;
    public List<GameObject> evenSpriteOBJList;

    public UILabel needTextLabel;

    private string sID;//服务器ID
    private int tID;
    private int resType;//兵种类型
    private int fightCount;//当前战力
    /// <summary>
    /// Fixed cap shown after the slash, and the base of the step count used for every cost and
    /// time; nothing in this class changes it.
    /// </summary>
    private int maxFightCount = 99;//最大战斗力
    private string armyName;//兵团名

    /// <summary>
    /// Set only by SetInfo. It switches SetFightCount to its in-build layout, and makes Update and
    /// UpdateBuildPriceLable read the timer instead of the computed build time.
    /// </summary>
    private bool isBuilding;//正在建造
    /// <summary>
    /// Seconds gathered since the last timer poll in Update; reset to zero after each poll.
    /// </summary>
    private float elapseTime;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (isBuilding)
        {
            // Throttles the timer lookup to roughly once per second. deltaTime adds up until it
            // reaches 1, then the poll runs and the counter restarts from 0, so any overshoot past
            // 1 is dropped.
            if (elapseTime >= 1.0f)
            {
                long maxTime = 0;
                long currTime = 0;
                // Both values start at 0 and are filled by ref from the timer registered under tID
                // as text.
                GameTimerManager.GetInstance().GetTimerInfo(tID.ToString(), ref maxTime, ref currTime);

                // Progress is elapsed time over total: currTime 30 of maxTime 120 gives 0.25, and
                // the label shows the 90 that remain.
                buildProgressBar.value = (float)currTime / (float)maxTime;
                buildTimeLabel.text = Common.GetTimeFormat(maxTime - currTime,true);

                elapseTime = 0.0f;
            }
            else
            {
                elapseTime += RealTime.deltaTime;
            }
        }
    }

    public string SID
    {
        set { sID = value; }
        get { return sID; }
    }

    public int TID
    {
        set { tID = value; }
        get { return tID; }
    }

    /// <summary>
    /// Write-only. It stores the count and writes plain label text, without the colour, warning or
    /// button layout that SetFightCount applies.
    /// </summary>
    public int FightCount
    {
        set 
        {
            fightCount = value;
            fightCountLabel.text = fightCount.ToString() + "/" + maxFightCount.ToString();
        }
    }

    /// <summary>
    /// Picks the colour, warning and buttons from the count. While building, it shows a fixed
    /// in-build notice and the speed-up button. Otherwise there are three bands: above 54 is cyan
    /// with no warning; 28 to 54 is orange with 20 in string 908; 27 or below is red with 50. For
    /// example, 40 falls in the middle band and shows arrow sprite ztai01.
    /// </summary>
    private void SetFightCount(int count)
    {
        fightCount = count;
        if (isBuilding)
        {
            attackReduceLabel.gameObject.SetActive(true);
            attackReduceLabel.text = GameLangrage.GetCharactor("913");
            downSprite.gameObject.SetActive(false);
            speedUpBtn.SetActive(true);
            buildBtn.SetActive(false);
           
            fightCountLabel.text = "[87fff5]" + (fightCount).ToString() + "[ffffff]/" + maxFightCount.ToString();
        }
        else
        {
            if (count > 54)//<=99 >54
            {
                // This band hides attackReduceLabel and downSprite, so a warning from a lower count
                // does not stay on screen.
                fightCountLabel.text = "[87fff5]" + (fightCount).ToString() + "[ffffff]/" + maxFightCount.ToString();
                attackReduceLabel.gameObject.SetActive(false);
                downSprite.gameObject.SetActive(false);
            }
            else if (fightCount > 27 && fightCount <= 54)
            {
                fightCountLabel.text = "[fc8424]" + (fightCount).ToString() + "[ffffff]/" + maxFightCount.ToString();
                attackReduceLabel.text = string.Format(GameLangrage.GetCharactor("908"), "[FFC359]", 20);

                downSprite.spriteName = "ztai01";

                attackReduceLabel.gameObject.SetActive(true);
                downSprite.gameObject.SetActive(true);
            }
            else
            {
                // Reached for 27 and below, including zero and negative counts.
                fightCountLabel.text = "[ff0000]" + (fightCount).ToString() + "[ffffff]/" + maxFightCount.ToString();
                attackReduceLabel.text = string.Format(GameLangrage.GetCharactor("908"), "[FF2B2B]", 50);
                attackReduceLabel.gameObject.SetActive(true);

                downSprite.spriteName = "ztai02";
                downSprite.gameObject.SetActive(true);
            }

            
            // All three idle bands end here, so the speed-up button is hidden and the build button
            // shown whatever the band.
            speedUpBtn.SetActive(false);
            buildBtn.SetActive(true);
        }
    }

    /// <summary>
    /// isBuilding is stored before SetFightCount runs, so the fight count layout and the time label
    /// both follow the building flag passed in here. The online marker follows onLine, and the calz
    /// group shows only for a positive number.
    /// </summary>
    public void SetInfo(int level, int currFightCount, int calzNumber,bool onLine ,bool building)
    {
        UnitRes resItem = ResourceLoadManage.GetInstance().GetUnitRes(tID);
        NatureItem natureItem = new NatureItem();
        isBuilding = building;
        Table.GetNatureTableInfo(tID, out natureItem);

        if (onLine)
        {
            onLineSprite.SetActive(true);
        }
        else
        {
            onLineSprite.SetActive(false);
        }

        SetFightCount(currFightCount);
        fightCountLabel.gameObject.SetActive(true);
        pointDescLabel.gameObject.SetActive(true);

        // Nature type 1 picks heading 499; any other type picks 498.
        if (natureItem.Type == 1)
            pointDescLabel.text = GameLangrage.GetCharactor("499");
        else
            pointDescLabel.text = GameLangrage.GetCharactor("498");

        if (calzNumber > 0)
        {
            calzSpriteOBJ.SetActive(true);
            calz.text = calzNumber.ToString();
        }
        else
        {
            calzSpriteOBJ.SetActive(false);
        }
        // Number of whole 9-point steps missing from the maximum. A count of 40 gives (99 - 40) /
        // 9 = 6; a full 99 gives 0, so both cost and time come out as zero.
        int resCount = (maxFightCount - currFightCount) / 9;//消耗次数
        needTextLabel.text = GameLangrage.GetCharactor("840");

        // The two parsed lists are parallel: entry i of the counts is the per-step amount of the
        // resource whose id is entry i of buildRes.
        List<int> resList = Common.GetListIntData(natureItem.buildRes);
        List<int> resCountList = Common.GetListIntData(natureItem.buildResCount);
        // When idle, the label shows the full rebuild time, steps times the per-step buildTime.
        // When building, the bar is shown and the label shows the timer's remaining time.
        if (!building)
            buildTimeLabel.text = Common.GetTimeFormat(resCount * natureItem.buildTime, true);
        else
        {
            buildProgressBar.gameObject.SetActive(true);

            long maxTime = 0;
            long currTime = 0;
            GameTimerManager.GetInstance().GetTimerInfo(tID.ToString(), ref maxTime, ref currTime);

            buildProgressBar.value = (float)currTime / (float)maxTime;
            buildTimeLabel.text = Common.GetTimeFormat(maxTime - currTime,true);
        }
        for (int i = 0; i < resList.Count; i++)
        {
            int reduceCount = resCount * resCountList[i];
            // The ArmType discount fraction is taken off the raw cost and the result rounds up.
            // With 7 steps of 10 and a 0.25 discount, 70 * 0.75 = 52.5 becomes 53.
            reduceCount = Mathf.CeilToInt((reduceCount * (1 - Common.GetRestResPrecent(natureItem.ArmType))));

            // Gold goes to the money label. Supply and iron share the single material label and
            // sprite, so when both are listed the later entry in resList wins. Text turns red when
            // the player's stock is below the cost.
            if (resList[i] == Game.GOLD)
            {
                if (GameData.GetInstance().Gold < reduceCount)
                {
                    needMoneyCount.text = "[ff0000]" + reduceCount.ToString();
                }
                else
                {
                    needMoneyCount.text = "[ffffff]" + reduceCount.ToString();
                }
            }
            else if (resList[i] == Game.JUNXU)
            {
                matSprite.spriteName = "junxu";
                if (GameData.GetInstance().Military < reduceCount)
                {
                    needResCount.text = "[ff0000]" + reduceCount.ToString();
                }
                else
                {
                    needResCount.text = "[ffffff]" + reduceCount.ToString();
                }
            }
            else if (resList[i] == Game.IRON)
            {
                matSprite.spriteName = "gangtie";
                if (GameData.GetInstance().Iron < reduceCount)
                {
                    needResCount.text = "[ff0000]" + reduceCount.ToString();
                }
                else
                {
                    needResCount.text = "[ffffff]" + reduceCount.ToString();
                }
            }
        }
        needResCount.gameObject.SetActive(true);
        matSprite.gameObject.SetActive(true);
        levelLabel.text = Common.GetLVString() + level.ToString();
        if (!resItem.Equals(0))
    		armySpirte.spriteName = resItem.IconID.ToString();

        // An odd star count uses the odd group and an even count the even group, switching on the
        // first StarWr entries of its list. This method only switches stars on, never off.
        if (natureItem.StarWr % 2 == 1)
        {
            oddOBJ.SetActive(true);
            for (int i = 0; i < natureItem.StarWr; i++)
            {
                oddSpriteOBJList[i].SetActive(true);
            }
        }
        else
        {
            evenOBJ.SetActive(true);
            for (int i = 0; i < natureItem.StarWr; i++)
            {
                evenSpriteOBJList[i].SetActive(true);
            }
        }
        // Kept for SpeedUp, which passes the name to the use-item panel.
        armyName = natureItem.SoliderName;
        armyNameLabel.text = natureItem.SoliderName;
        // Clicking the info area opens the nature panel for this tID through ShowInfo.
        UIEventListener.Get(armyinfo).onClick = this.ShowInfo;
    }

    /// <summary>
    /// Redraws cost and time from the stored fightCount, with the same ArmType reduction as SetInfo.
    /// </summary>
    public void UpdateBuildPriceLable()
    {
        NatureItem natureItem = new NatureItem();
        Table.GetNatureTableInfo(tID, out natureItem);

        // Uses the stored fightCount, so a count set through the FightCount setter is priced here
        // without calling SetInfo again.
        int resCount = (maxFightCount - fightCount) / 9;//消耗次数

        List<int> resList = Common.GetListIntData(natureItem.buildRes);
     

        List<int> resCountList = Common.GetListIntData(natureItem.buildResCount);
        for (int i = 0; i < resList.Count; i++)
        {
            int reduceCount = resCount * resCountList[i];
            reduceCount = Mathf.CeilToInt((reduceCount * (1 - Common.GetRestResPrecent(natureItem.ArmType))));
            if (resList[i] == Game.GOLD)
            {
                if (GameData.GetInstance().Gold < reduceCount)
                {
                    needMoneyCount.text = "[ff0000]" + reduceCount.ToString();
                }
                else
                {
                    needMoneyCount.text = "[ffffff]" + reduceCount.ToString();
                }
            }
            else if (resList[i] == Game.JUNXU)
            {
                matSprite.spriteName = "junxu";
                if (GameData.GetInstance().Military < reduceCount)
                {
                    needResCount.text = "[ff0000]" + reduceCount.ToString();
                }
                else
                {
                    needResCount.text = "[ffffff]" + reduceCount.ToString();
                }
            }
            else if (resList[i] == Game.IRON)
            {
                matSprite.spriteName = "gangtie";
                if (GameData.GetInstance().Iron < reduceCount)
                {
                    needResCount.text = "[ff0000]" + reduceCount.ToString();
                }
                else
                {
                    needResCount.text = "[ffffff]" + reduceCount.ToString();
                }
            }
        }

        // Reads the isBuilding flag last set by SetInfo rather than taking it as a parameter.
        if (!isBuilding)
            buildTimeLabel.text = Common.GetTimeFormat(resCount * natureItem.buildTime, true);
        else
        {
            buildProgressBar.gameObject.SetActive(true);

            long maxTime = 0;
            long currTime = 0;
            GameTimerManager.GetInstance().GetTimerInfo(tID.ToString(), ref maxTime, ref currTime);

            buildProgressBar.value = (float)currTime / (float)maxTime;
            buildTimeLabel.text = Common.GetTimeFormat(maxTime - currTime,true);
        }
    }

    /// <summary>
    /// Checks each required resource against stock in resList order and stops at the first
    /// shortfall. A gold shortfall opens the buy-gold box. A supply or iron shortfall first records
    /// the needed amount in GameData.UseResCount, then opens its own box. Only when every check
    /// passes does it show the connecting UI and send the build request for sID.
    /// </summary>
    public void Build()
    {
        NatureItem natureItem = new NatureItem();
        Table.GetNatureTableInfo(tID, out natureItem);

        // Same step count as the display. The cost here carries the same ArmType reduction as SetInfo.
        int resCount = (maxFightCount - fightCount) / 9;//消耗次数

        List<int> resList = Common.GetListIntData(natureItem.buildRes);
        
        List<int> resCountList = Common.GetListIntData(natureItem.buildResCount);
        for (int i = 0; i < resList.Count; i++)
        {
            int reduceCount = resCount * resCountList[i];
            reduceCount = Mathf.CeilToInt((reduceCount * (1 - Common.GetRestResPrecent(natureItem.ArmType))));
            if (resList[i] == Game.GOLD)
            {
                if (GameData.GetInstance().Gold < reduceCount)
                {
                    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD);
                    return;
                }
            }
            else if (resList[i] == Game.JUNXU)
            {
                if (GameData.GetInstance().Military < reduceCount)
                {
                    GameData.UseResCount = reduceCount;
                    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.SUPPLY);
                    return;
                }
            }
            else if (resList[i] == Game.IRON)
            {
                if (GameData.GetInstance().Iron < reduceCount)
                {
                    GameData.UseResCount=reduceCount;
                    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.IRON);
                    return;
                }
            }
        }

        Common.ShowConnectUI(true);
        GameServerNetProcess.GetInstance().SendBuildMessage(sID);
    }

    public void ShowInfo(GameObject obj)
    {
        NatureInfo.GetInstance().ShowNature(tID);
    }

    /// <summary>
    /// Opens the use-item panel as a build speed-up, passing tID, the name stored by SetInfo, and
    /// the current timer totals read the same way Update reads them.
    /// </summary>
    public void SpeedUp()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        MainUI.GetInstance().mainScene.ShowUseItemAnchor();
        long maxTime = 0;
        long currTime = 0;
        GameTimerManager.GetInstance().GetTimerInfo(tID.ToString(), ref maxTime, ref currTime);
        MainUI.GetInstance().mainScene.useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.BUILD, tID, armyName, maxTime, currTime);
    }
}
