/*
 * Drives the panel for two resource factories, Game.JUNXU (drawn through the supply fields) and
 * Game.IRON (drawn through the iron fields), showing their levels, output, worker split, upgrade
 * progress and timed resource collection. Button handlers either open a sub-panel or change local
 * mirrors of the worker counts, then show the connect UI and send a request through
 * GameServerNetProcess. Replies come back through UpdateProtocol, which Start registers, and
 * redraw the affected parts from LogisticBaseData, GameData and GameTimerManager.
 * ShowUpgradeContainerUI records which factory the upgrade panel shows in openUpgradeUIType, and
 * every action on that panel works on that factory. UpdateFactoryInfo caches the per-factory timer
 * seconds that the upgrade panel and SpeedUp read later, so it has to run for a factory before
 * they do.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CSProtoData;

/// <summary>
/// Unity component that also implements ISystemInterfaceUI; its SystemName is set once in Start
/// from a language string.
/// </summary>
public class LogisticBaseUI : MonoBehaviour,ISystemInterfaceUI {
    /// <summary>
    /// Highest factory level: it sets the number of level bars in the info list and locks a
    /// factory's upgrade button once reached.
    /// </summary>
    const int MaxLevel = 20; 
    /// <summary>
    /// Extra production per assigned worker, so 3 workers show 3 * 10 = 30. UpdateWorkerPriceLabel
    /// also compares the total worker count against this value.
    /// </summary>
    const int WorkerAddProduction = 10;
    /// <summary>
    /// Resource paths cloned by OpenLevelInfoContainer: one item bar per level, then one footer
    /// bar.
    /// </summary>
    const string ItemBarPath = "Art/UI/Item/FactoryItemBar";
    const string FootBarPath = "Art/UI/Item/FootBar";
    string systemName;
    /// <summary>
    /// Set by UpdateWorkerPriceLabel from the diamond balance and read by BuyWorker. It starts
    /// true, so a tap before any price refresh sends the request.
    /// </summary>
    bool canBuyWorker = true;
    public string SystemName
    {
        set { systemName = value; }
        get { return systemName; }
    }
    public UILabel supplayLabel;
    public UILabel ironLabel;
    public UILabel supplyLevelLabel;
    public UILabel ironLevelLabel;
    public UILabel supplyHourProductLabel;
    public UILabel ironHourProductLabel;
    public UILabel supplyWorkerAddinLable;
    public UILabel ironWorkerAddinLabel;

    public UILabel idleWorkerLable;
    public UILabel workerLable;
    public UILabel workerPriceLable;
    public GameObject buyWorkerBtnOBJ;

    public UIProgressBar supplyProgressBar;
    public UIProgressBar ironProgressBar;
    public UIProgressBar supplyUpgradeProgressBar;
    public UIProgressBar ironUpgradeProgressBar;

    public UILabel supplyTimeLabel;
    public UILabel ironTimeLabel;
    public UILabel supplyLevelHintLabel;
    public UILabel ironLevelHintLabel;
    public List<UISprite> supplyWorkerList;
    public List<UISprite> ironWorkerList;
    public GameObject supplyUpgradeBtnOBJ;
    public GameObject ironUpgradeBtnOBJ;
    public UISprite supplyUpgradeBtnSprite;
    public UISprite ironUpgradeBtnSprite;
    public UILabel workerAddinHintLabel;
    public GameObject upgradeContainer;
    public UISprite factorySprite;
    public UILabel upgradeTypeNameLabel;
    public UILabel upgradeTimeLabel;
    public UIProgressBar upgradeProgressBar;
    public UILabel upgradeTime;
    public UILabel currentProductLabel;
    public UILabel nextProductLabel;
    public UILabel maxProductLabel;
    public UILabel needResLabel;
    public UISprite resSprite;
    public UILabel immediatelyFinishPriceLabel;
    public GameObject addResBtnOBJ;
    public GameObject needResContainer;
    public GameObject immediatelyFinishBtnOBJ;
    public GameObject upgradeBtnOBJ;
    public GameObject cancelBtnOBJ;
    public GameObject speedUPBtnOBJ;
    public GameObject LevelInfoContainerOBJ;
    public UILabel titleLabel;
    public UILabel contentLabel;
    public UIScrollView factoryInfoScrollView;
    public UIGrid factoryInfoGrid;

    public GameObject addSupplyWorkerBtn;
    public GameObject reduceSupplyWorkerBtn;
    public GameObject addIronWorkerBtn;
    public GameObject reduceIronWorkerBtn;
    public UITexture bkTexture;


    public UILabel resSpriteLabel;

    public UILabel rewardTimeLabel;
    public UILabel resetTimerLabel;
    public GameObject resetWorkderOBJ;
    public UILabel resetWorkerPriceLabel;

    public GameObject getSupplyRewardBtnOBJ;
    public GameObject getIronRewardBtnOBJ;

    /// <summary>
    /// Total and elapsed upgrade seconds for the JUNXU factory. UpdateFactoryInfo fills them by ref
    /// from GameTimerManager while the factory is building and zeroes them otherwise.
    /// ShowUpgradeContainerUI and SpeedUp read them without refreshing.
    /// </summary>
    long supplyAllSeconds;
    long supplyElapseSeconds;

    /// <summary>
    /// Same cached pair for the IRON factory.
    /// </summary>
    long ironAllSeconds;
    long ironElapseSeconds;
    /// <summary>
    /// Local mirrors of the worker split. Add and remove taps change them at once, before the
    /// server answers. OpenUI, UpdateFactoryInfo and DealWithResetWorker reload them from the data.
    /// </summary>
    int supplyWorker = 0;
    int ironWorker = 0;
    int idleWorker = 0;
    float elapseTime;
    /// <summary>
    /// Factory type the upgrade panel last showed; only ShowUpgradeContainerUI sets it. Upgrade,
    /// ImmediatelyFinish, SpeedUp, AddRes and CancelUpgrade all act on it, and it stays 0 until
    /// that panel first opens.
    /// </summary>
    int openUpgradeUIType;

    /// <summary>
    /// Bars of the level-info list: MaxLevel level bars followed by one footer, so the footer is
    /// always the last element. Created in Start, filled on the first OpenLevelInfoContainer call,
    /// reused after that.
    /// </summary>
    List<GameObject> itemBarList;
    void Start () {
        // Registering with ProtocolMessage is what routes server replies to UpdateProtocol.
        // Without it none of the response handlers below ever run.
        Common.AdjustScreenAspect(transform);

        SystemName = GameLangrage.GetCharactor("130") ;
       
        workerAddinHintLabel.text = string.Format(GameLangrage.GetCharactor("876"), WorkerAddProduction); 
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol); 
        // The background shows MainScene.RT and is then sized by SetBKTextureAspect.
        bkTexture.mainTexture = MainScene.RT;
        SetBKTextureAspect();
        // OpenLevelInfoContainer and the info buttons use this list, so they depend on Start
        // having run.
        itemBarList = new List<GameObject>();
    }	
    void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();
        if (((float)Screen.width / (float)Screen.height) < 1.5f) 
        {
            // (720 / H) * H is algebraically 720, so the height comes to ceil(720 / aspect) and
            // the width to 1280. For an aspect of 1.5 the height is 480.
            bkTexture.height = Mathf.CeilToInt(((float)720 / (float)Screen.height) * Screen.height / aspect);
            bkTexture.width = Mathf.CeilToInt(((float)1280 / (float)Screen.width) * Screen.width);
        }
        else
        {
            bkTexture.height = Mathf.CeilToInt(((float)720 / (float)Screen.height) * Screen.height / aspect);
            bkTexture.width = Mathf.CeilToInt(((float)1280 / (float)Screen.width) * Screen.width);

        }
    }
     void Update()
    {
        // NextGetRewardTime is a server time in milliseconds. A value of 0 or less means no
        // collection cooldown is running, and the frame does nothing.
        if (LogisticBaseData.GetInstance().NextGetRewardTime > 0)
        {
           long currTime= ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
           // Once the server clock passes it, the cooldown is cleared in the shared
           // LogisticBaseData so other handlers treat it as over. The collect buttons unlock only
           // while CurrTimer is still above 0.
           if (currTime > LogisticBaseData.GetInstance().NextGetRewardTime)
           {
               LogisticBaseData.GetInstance().NextGetRewardTime = 0;
               rewardTimeLabel.gameObject.SetActive(false);
               if (LogisticBaseData.GetInstance().CurrTimer > 0) 
               {
                   Common.EnableUIButton(getSupplyRewardBtnOBJ, true);
                   Common.EnableUIButton(getIronRewardBtnOBJ, true);
               }
           }
           else
           {
               // Remaining milliseconds become whole seconds by integer division: 90,500 ms left
               // shows as 90 s. This branch only updates the text; OpenUI and DealWithReward
               // decide whether the label is shown.
               long secondes = (LogisticBaseData.GetInstance().NextGetRewardTime - currTime) / 1000;
               rewardTimeLabel.text = string.Format(GameLangrage.GetCharactor("1214"), Common.GetTimeFormat(secondes, false)); 
           }
        }
    }

    /// <summary>
    /// Opens the level list for the JUNXU factory with its current level marked, then rewrites the
    /// footer's Content label. The footer is taken from the end of itemBarList, so
    /// OpenLevelInfoContainer must build or refresh the list first.
    /// </summary>
    public void ShowSupplyInfo()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        titleLabel.text = GameLangrage.GetCharactor("51");
        contentLabel.text = string.Format(GameLangrage.GetCharactor("880"), GameLangrage.GetCharactor("50")); 
        LevelInfoContainerOBJ.SetActive(true);
        FactoryInfo supply = LogisticBaseData.GetInstance().GetFactoryInfo(Game.JUNXU);
        OpenLevelInfoContainer(Game.JUNXU, supply.lv);
        GameObject obj = itemBarList[itemBarList.Count-1];
        Common.GetChild(obj.transform, "Content", false).gameObject.GetComponent<UILabel>().text = string.Format(GameLangrage.GetCharactor("882"), GameLangrage.GetCharactor("50"));
    }
    /// <summary>
    /// Same as ShowSupplyInfo for the IRON factory, using the IRON strings.
    /// </summary>
    public void ShowIronInfo()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        titleLabel.text = GameLangrage.GetCharactor("52");
        contentLabel.text = string.Format(GameLangrage.GetCharactor("880"), GameLangrage.GetCharactor("49")); 
        LevelInfoContainerOBJ.SetActive(true);
        FactoryInfo iron = LogisticBaseData.GetInstance().GetFactoryInfo(Game.IRON);
        OpenLevelInfoContainer(Game.IRON, iron.lv);
        GameObject obj = itemBarList[itemBarList.Count - 1];
        Common.GetChild(obj.transform, "Content", false).gameObject.GetComponent<UILabel>().text = string.Format(GameLangrage.GetCharactor("882"), GameLangrage.GetCharactor("49")); 
    }

    /// <summary>
    /// Sends the local supply worker count as the full allotment for that factory. The reply is
    /// handled in UpdateProtocol.
    /// </summary>
    public void SaveSupplyWorkerChange()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        Common.ShowConnectUI(true);
        
        GameServerNetProcess.GetInstance().SendAllotWorkerRequest(Game.JUNXU, supplyWorker);
    }
    public void SaveIronWorkerChange()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        Common.ShowConnectUI(true);
        GameServerNetProcess.GetInstance().SendAllotWorkerRequest(Game.IRON,ironWorker);
    }

    /// <summary>
    /// Fills the upgrade panel for JUNXU before showing it. The fill also sets openUpgradeUIType.
    /// </summary>
    public void UpgradeSupply()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        ShowUpgradeContainerUI(Game.JUNXU);
        upgradeContainer.SetActive(true);
    }
    public void UpgradeIron()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        ShowUpgradeContainerUI(Game.IRON);
        upgradeContainer.SetActive(true);
    }

    /// <summary>
    /// Moves one idle worker to the JUNXU factory. Counters, labels and sprites change right away,
    /// and the new total is sent after that. The add and remove buttons are re-evaluated only when
    /// the allot reply arrives. With no idle worker, the tap only plays the sound.
    /// </summary>
    public void AddSupplyWorker()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        if (idleWorker > 0)
        {
            idleWorker--;
            supplyWorker++;
            idleWorkerLable.text = string.Format(GameLangrage.GetCharactor("340"), idleWorker);
            supplyWorkerAddinLable.text = string.Format(GameLangrage.GetCharactor("869"), (supplyWorker * WorkerAddProduction)); 
            UpdateWorkerSprite(Game.JUNXU);
            // Once any worker is assigned a reset has something to undo, so the reset button is
            // unlocked here.
            Common.EnableUIButton(resetWorkderOBJ, true);
            Common.ShowConnectUI(true);
            GameServerNetProcess.GetInstance().SendAllotWorkerRequest(Game.JUNXU, supplyWorker);
        }
    }

    /// <summary>
    /// Iron counterpart of AddSupplyWorker: it moves one idle worker, redraws and sends the new
    /// iron total.
    /// </summary>
    public void AddIronWorker()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        if (idleWorker > 0)
        {
            idleWorker--;
            ironWorker++;
            idleWorkerLable.text = string.Format(GameLangrage.GetCharactor("340"), idleWorker);
            ironWorkerAddinLabel.text = string.Format(GameLangrage.GetCharactor("869"), (ironWorker * WorkerAddProduction)); 
            Common.EnableUIButton(resetWorkderOBJ, true);
            UpdateWorkerSprite(Game.IRON);
            Common.ShowConnectUI(true);
            GameServerNetProcess.GetInstance().SendAllotWorkerRequest(Game.IRON, ironWorker);
        }
    }

    /// <summary>
    /// Returns one JUNXU worker to the idle pool and sends the new total. It does nothing when no
    /// worker is assigned, and it leaves the reset button as it is.
    /// </summary>
    public void ReduceSupplyWorker()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        if (supplyWorker > 0)
        {
            supplyWorker--;
            idleWorker++;
            idleWorkerLable.text = string.Format(GameLangrage.GetCharactor("340"), idleWorker);
            supplyWorkerAddinLable.text = string.Format(GameLangrage.GetCharactor("869"), (supplyWorker * WorkerAddProduction)); 
            UpdateWorkerSprite(Game.JUNXU);
            Common.ShowConnectUI(true);
            GameServerNetProcess.GetInstance().SendAllotWorkerRequest(Game.JUNXU, supplyWorker);
        }
    }

    /// <summary>
    /// Iron counterpart of ReduceSupplyWorker.
    /// </summary>
    public void ReduceIronWorker()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        if (ironWorker > 0)
        {
            ironWorker--;
            idleWorker++;
            idleWorkerLable.text = string.Format(GameLangrage.GetCharactor("340"), idleWorker);
            ironWorkerAddinLabel.text = string.Format(GameLangrage.GetCharactor("869"), (ironWorker * WorkerAddProduction)); 
            UpdateWorkerSprite(Game.IRON);
            Common.ShowConnectUI(true);
            GameServerNetProcess.GetInstance().SendAllotWorkerRequest(Game.IRON, ironWorker);
        }
    }


    /// <summary>
    /// 更新按钮状态
    /// </summary>
    private void UpdateWorkerBtn()
    {
        // The add buttons need an idle worker, and each remove button needs at least one worker on
        // its factory. Only the local counters are read, so they must be current before this runs.
        if (idleWorker > 0)
        {
            Common.EnableUIButton(addSupplyWorkerBtn, true);
            Common.EnableUIButton(addIronWorkerBtn, true);
        }
        else
        {
            Common.EnableUIButton(addSupplyWorkerBtn, false);
            Common.EnableUIButton(addIronWorkerBtn, false);
        }
        if (ironWorker > 0)
        {
            Common.EnableUIButton(reduceIronWorkerBtn, true);
        }
        else
        {
            Common.EnableUIButton(reduceIronWorkerBtn, false);
        }
        if (supplyWorker > 0)
        {
            Common.EnableUIButton(reduceSupplyWorkerBtn, true);
        }
        else
        {
            Common.EnableUIButton(reduceSupplyWorkerBtn, false);
        }

    }
    /// <summary>
    /// Shows the factory's res_cnt on its hourly output label with the current culture's group
    /// separators, so 12500 becomes 12,500 in an English culture. Any type other than Game.JUNXU
    /// goes to the iron label.
    /// </summary>
    private void CalculateFactoryProduction(int type, FactoryInfo factoryInfo)
    {
        if (type == Game.JUNXU)
        {
            LogisticBaseTableItem supplyData = Table.GetLogisticTableData(Game.JUNXU, factoryInfo.lv);
            supplyHourProductLabel.text = string.Format(GameLangrage.GetCharactor("1209"), factoryInfo.res_cnt.ToString("N0")); 
        }
        else
        {

            LogisticBaseTableItem ironData = Table.GetLogisticTableData(Game.IRON, factoryInfo.lv);
            ironHourProductLabel.text = string.Format(GameLangrage.GetCharactor("1210"), factoryInfo.res_cnt.ToString("N0")); 
        }
    }

    public void BuyWorker()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        // canBuyWorker reflects the last UpdateWorkerPriceLabel call. When it is false, the
        // special message box opens and no request is sent.
        if (canBuyWorker != false) 
        {
            GameServerNetProcess.GetInstance().SendBuyWorkerRequest(Game.GetInstance().Pid);
        }
        else
        {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI, 0);
        }

    }

    /// <summary>
    /// Only hides the panel; openUpgradeUIType keeps its value.
    /// </summary>
    public void CloseUpgradeContainer()
    {
        upgradeContainer.SetActive(false);
    }

    /// <summary>
    /// Immediate upgrade of the factory in openUpgradeUIType, costed from the table row for its
    /// current level. Only the first resource is checked: against Military for Game.JUNXU and
    /// against Iron for any other type. The row's diamond price is checked after that. The first
    /// check that fails opens a box and returns without sending.
    /// </summary>
    public void ImmediatelyFinish()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        FactoryInfo currInfo =null;
        LogisticBaseTableItem levelUpInfo =null;
        if ( openUpgradeUIType .Equals(Game.JUNXU)) 
        {
            currInfo= LogisticBaseData.GetInstance().GetFactoryInfo(Game.JUNXU);
            levelUpInfo = Table.GetLogisticTableData(Game.JUNXU,currInfo.lv);
        }
        else
        {
            currInfo = LogisticBaseData.GetInstance().GetFactoryInfo(Game.IRON);
            levelUpInfo = Table.GetLogisticTableData(Game.IRON, currInfo.lv);
       
        }
        // levelupResType and levelupResCount are parsed into parallel int lists, and index 0 of
        // each is the pair that gets checked.
        List<int> restype = Common.GetListIntData(levelUpInfo.levelupResType);
        List<int> rescount = Common.GetListIntData(levelUpInfo.levelupResCount);
        if (restype[0] == Game.JUNXU)
        {
            if (rescount[0] > GameData.GetInstance().Military)
            {
                // The required amount is stored in GameData.UseResCount before the box opens.
                GameData.UseResCount = rescount[0];
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.SUPPLY, 0);
                return;
            }
        }
        else
        {
            if (rescount[0] > GameData.GetInstance().Iron)
            {
                GameData.UseResCount = rescount[0];
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.IRON, 0);
                return;
            }
        }

        if (levelUpInfo.price > GameData.GetInstance().Diamond)
        {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI,0);
            return;
        }

        // Only after every check passes does the panel close and the request go out, with the
        // immediate flag set to true.
        Common.ShowConnectUI(true);
        upgradeContainer.SetActive(false);
        GameServerNetProcess.GetInstance().SendStartBuildRequest(openUpgradeUIType, true);
    }

    /// <summary>
    /// Normal upgrade. It runs the same first-resource check as ImmediatelyFinish but has no
    /// diamond check, and it sends the request with the flag set to false.
    /// </summary>
    public void Upgrade()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        FactoryInfo currInfo = null;
        LogisticBaseTableItem levelUpInfo = null;
        if (openUpgradeUIType.Equals(Game.JUNXU))
        {
            currInfo = LogisticBaseData.GetInstance().GetFactoryInfo(Game.JUNXU);
            levelUpInfo = Table.GetLogisticTableData(Game.JUNXU, currInfo.lv);
        }
        else
        {
            currInfo = LogisticBaseData.GetInstance().GetFactoryInfo(Game.IRON);
            levelUpInfo = Table.GetLogisticTableData(Game.IRON, currInfo.lv);

        }
        List<int> restype = Common.GetListIntData(levelUpInfo.levelupResType);
        List<int> rescount = Common.GetListIntData(levelUpInfo.levelupResCount);
        if (restype[0] == Game.JUNXU)
        {
            if (rescount[0] > GameData.GetInstance().Military)
            {
                GameData.UseResCount = rescount[0];
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.SUPPLY, 0);
                return;
            }
        }
        else
        {
            if (rescount[0] > GameData.GetInstance().Iron)
            {
                GameData.UseResCount = rescount[0];
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.IRON, 0);
                return;
            }
        }
        Common.ShowConnectUI(true);
        upgradeContainer.SetActive(false);
        GameServerNetProcess.GetInstance().SendStartBuildRequest(openUpgradeUIType, false);
    }

    /// <summary>
    /// Opens the item-use anchor with the cached total and elapsed seconds of the open factory.
    /// These are the values UpdateFactoryInfo last stored, not a fresh timer read.
    /// </summary>
    public void SpeedUp()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        MainUI.GetInstance().mainScene.ShowUseItemAnchor();
        if (openUpgradeUIType == Game.JUNXU)
        {
            MainUI.GetInstance().mainScene.useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.BASE, openUpgradeUIType, GameLangrage.GetCharactor("51"), supplyAllSeconds, supplyElapseSeconds);
        }
        else
        {
            MainUI.GetInstance().mainScene.useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.BASE, openUpgradeUIType, GameLangrage.GetCharactor("52"), ironAllSeconds, ironElapseSeconds);
        }
    }

    /// <summary>
    /// Asks for confirmation, giving the message box this gameObject and the string
    /// "CancelUpgrade", which matches the method below. Keep the two names in step.
    /// </summary>
    public void Cancel()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "CancelUpgrade", gameObject, GameLangrage.GetCharactor("877"));
    }
    
    /// <summary>
    /// Sends the cancel for openUpgradeUIType. The reply arrives as PB_BUILD_CANCEL_RESPONSE.
    /// </summary>
    public void CancelUpgrade()
    {
        Common.ShowConnectUI(true);
        GameServerNetProcess.GetInstance().SendCancelBuildRequest(openUpgradeUIType);
    }

    /// <summary>
    /// Opens the item-use anchor so the player can cover the first required resource of the current
    /// level's upgrade. It chooses military or iron mode from that resource's type and passes the
    /// required count.
    /// </summary>
    public void AddRes()
    {
        MainUI.GetInstance().mainScene.ShowUseItemAnchor();
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        FactoryInfo currInfo = null;
        LogisticBaseTableItem levelUpInfo = null;
        if (openUpgradeUIType.Equals(Game.JUNXU))
        {
            currInfo = LogisticBaseData.GetInstance().GetFactoryInfo(Game.JUNXU);
            levelUpInfo = Table.GetLogisticTableData(Game.JUNXU, currInfo.lv);
        }
        else
        {
            currInfo = LogisticBaseData.GetInstance().GetFactoryInfo(Game.IRON);
            levelUpInfo = Table.GetLogisticTableData(Game.IRON, currInfo.lv);
        }

        List<int> restype = Common.GetListIntData(levelUpInfo.levelupResType);
        List<int> rescount = Common.GetListIntData(levelUpInfo.levelupResCount);
        if (restype[0] == Game.JUNXU)
        {
            MainUI.GetInstance().mainScene.useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.USEMILITARY,rescount[0]);
        }
        else
        {
            MainUI.GetInstance().mainScene.useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.USEIRON, rescount[0]);
        }

    }

    /// <summary>
    /// Full redraw from the shared data. All worker sprites are blacked out first, because
    /// UpdateFactoryInfo only lights the first workerCnt sprites and never darkens the rest.
    /// </summary>
    public void OpenUI()
    {
        supplayLabel.text = GameData.GetInstance().Military.ToString("N0");
        ironLabel.text = GameData.GetInstance().Iron.ToString("N0");

        for (int i = 0; i < supplyWorkerList.Count; i++)
        {
            supplyWorkerList[i].color = new Color(0, 0, 0);
        }
        for (int i = 0; i < ironWorkerList.Count; i++)
        {
            ironWorkerList[i].color = new Color(0, 0, 0);
        }
      FactoryInfo supply =LogisticBaseData.GetInstance().GetFactoryInfo(Game.JUNXU);
     UpdateFactoryInfo(supply);
      FactoryInfo iron =LogisticBaseData.GetInstance().GetFactoryInfo(Game.IRON);
     UpdateFactoryInfo(iron);  
      idleWorkerLable.text = string.Format(GameLangrage.GetCharactor("340"), LogisticBaseData.GetInstance().IdleWorkerCount);
      workerLable.text = string.Format(GameLangrage.GetCharactor("870"), LogisticBaseData.GetInstance().WorkerCount, WorkerAddProduction); 
      UpdateWorkerPriceLabel();
      // idleWorker is loaded after the price label but before UpdateWorkerBtn, which reads it.
      idleWorker = LogisticBaseData.GetInstance().IdleWorkerCount;
      UpdateWorkerBtn();
      resetTimerLabel.text = string.Format(GameLangrage.GetCharactor("1213"), LogisticBaseData.GetInstance().CurrTimer, LogisticBaseData.GetInstance().MaxTimer); 
      // Both collect buttons start locked. Below, they are unlocked only when no cooldown is set
      // and CurrTimer is above 0.
      Common.EnableUIButton(getSupplyRewardBtnOBJ, false);
      Common.EnableUIButton(getIronRewardBtnOBJ, false);
      if (LogisticBaseData.GetInstance().NextGetRewardTime > 0)
      {
          long currTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
          // A cooldown that has already passed is cleared in the shared data and its label hidden.
          if (currTime > LogisticBaseData.GetInstance().NextGetRewardTime)
          {
              LogisticBaseData.GetInstance().NextGetRewardTime = 0;
              rewardTimeLabel.gameObject.SetActive(false);          
          }
          else
          {
              long secondes = (LogisticBaseData.GetInstance().NextGetRewardTime - currTime) / 1000;
              rewardTimeLabel.text = string.Format(GameLangrage.GetCharactor("1214"), Common.GetTimeFormat(secondes, false));
              rewardTimeLabel.gameObject.SetActive(true);  
          }

          // When no collections remain, the countdown stays hidden even while a cooldown is
          // running.
          if (LogisticBaseData.GetInstance().CurrTimer <= 0)
          {
              rewardTimeLabel.gameObject.SetActive(false);
          }
      }
      else
      {
          rewardTimeLabel.gameObject.SetActive(false);
          if (LogisticBaseData.GetInstance().CurrTimer > 0)
          {
              Common.EnableUIButton(getSupplyRewardBtnOBJ, true);
              Common.EnableUIButton(getIronRewardBtnOBJ, true);
          }
      }

      // The reset button is locked only when every worker is idle, meaning nothing is assigned.
      if (idleWorker == LogisticBaseData.GetInstance().WorkerCount)
      {
          Common.EnableUIButton(resetWorkderOBJ, false);
      }
      else
      {
          Common.EnableUIButton(resetWorkderOBJ, true);
      }

      // Shows the same price that ResetWorkerDistriubte checks the diamond balance against.
      resetWorkerPriceLabel.text = GetResetWorkerPrice().ToString();
    }

    /// <summary>
    /// Price of the next worker: the Count of the first table row, in table order, whose itemID is
    /// greater than WorkerCount. With WorkerCount 3 and rows numbered 1 to 10, the row with itemID
    /// 4 sets the price. If no row qualifies, 300 is returned.
    /// </summary>
    int GetWorkerPrice()
    {
        List<DataTableData> datatable = Table.GetWorkerPrice();
        for (int i = 0; i < datatable.Count; i++)
        {
            if (datatable[i].itemID > LogisticBaseData.GetInstance().WorkerCount)
            {
                return datatable[i].Count; ;
            }
        }
        return 300;
    }

    /// <summary>
    /// Single entry point for server messages, dispatched on CMD; commands not listed are ignored.
    /// </summary>
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int cmd = para.CMD;
        switch (cmd)
        {
            case CSProtoCmd.CmdType.PB_BUILD_UPGRADE_RESPONSE:
                DealWithUpgrade(para);
                break;
            case CSProtoCmd.CmdType.PB_BUILD_CANCEL_RESPONSE:
                DealWithCancelBuilding(para);
                break;
            case CSProtoCmd.CmdType.PB_BUILD_SPDUP_RESPONSE:
                DealWithSpeedUp(para);
                break;
            case CSProtoCmd.CmdType.PB_BUY_WORKER_RESPONSE:
                DealWithBuyWorker(para);
                break;        
            case CSProtoCmd.CmdType.PB_ALLOT_WORKER_RESPONSE:
                // The allot reply only re-evaluates the buttons, because the counts were already
                // changed locally when the request went out.
                UpdateWorkerBtn();
                break;       

            case PB.TIMEUP:
                DealWithTimeUp(para);
                break;

            case CSProtoCmd.CmdType.PB_RECV_FACTORYRES_RESPONSE:
                DealWithReward(para);
                break;
            case CSProtoCmd.CmdType.PB_RESET_WORKER_RESPONSE:
                DealWithResetWorker();
                break;
            // A user-data update refreshes the resource totals and the worker price. If the
            // upgrade panel is open it is redrawn, so its red or white affordability markup
            // follows the new balances.
            case PB.USERDATA:
                supplayLabel.text = GameData.GetInstance().Military.ToString("N0");
                ironLabel.text = GameData.GetInstance().Iron.ToString("N0");
                UpdateWorkerPriceLabel();
                if (upgradeContainer.activeSelf)
                {
                    ShowUpgradeContainerUI(openUpgradeUIType);
                }
                break;
        }
    }

    /// <summary>
    /// Counts the bought worker as idle by incrementing the local mirror instead of reloading
    /// IdleWorkerCount. The total label reads from LogisticBaseData.
    /// </summary>
    private void DealWithBuyWorker(IMessageReflectiveParaInterface para)
    {
        UpdateWorkerPriceLabel();
        idleWorker++;
        idleWorkerLable.text = string.Format(GameLangrage.GetCharactor("340"), idleWorker);
        workerLable.text = string.Format(GameLangrage.GetCharactor("870"), LogisticBaseData.GetInstance().WorkerCount, WorkerAddProduction); 
        UpdateWorkerBtn();
    }
    /// <summary>
    /// Redraws the level, production and timer parts only (changeWorker false), leaving the worker
    /// display as it is.
    /// </summary>
    private void DealWithCancelBuilding(IMessageReflectiveParaInterface para)
    {
        CloseUpgradeContainer();
        UpdateFactoryInfo(((LogisticBaseDataReflctive)para).cancelBuildResponse.factoryInfo, false);
    }
    private void DealWithUpgrade(IMessageReflectiveParaInterface para)
    {
        CloseUpgradeContainer();
        UpdateFactoryInfo(((LogisticBaseDataReflctive)para).startBuildResponse.factoryInfo,false);
        UpdateWorkerPriceLabel();
    }
    /// <summary>
    /// Only TIME_MILITARY_UPGRADE timers are handled, and TimeupID holds the factory type. The
    /// panel closes only if it was showing that factory. The factory is then redrawn from
    /// LogisticBaseData without touching workers.
    /// </summary>
    private void DealWithTimeUp(IMessageReflectiveParaInterface para)
    {
        GameDataReflctive timeupPara = (GameDataReflctive)para;
        if (timeupPara.TimeupType == PB.TIME_MILITARY_UPGRADE)
        {
            if (openUpgradeUIType == timeupPara.TimeupID) 
            {
                CloseUpgradeContainer();
            }
            if (timeupPara.TimeupID == Game.JUNXU)
            {
                FactoryInfo info = LogisticBaseData.GetInstance().GetFactoryInfo(Game.JUNXU);
                UpdateFactoryInfo(info,false);
            }
            else
            {
                FactoryInfo info = LogisticBaseData.GetInstance().GetFactoryInfo(Game.IRON);
                UpdateFactoryInfo(info,false);
            }
        }
    }

    /// <summary>
    /// UpdateFactoryInfo runs first because it refreshes the cached seconds that
    /// ShowUpgradeContainerUI reads next. If the factory is still building, an open panel is
    /// redrawn with the new time; if it has finished, an open panel is closed.
    /// </summary>
    private void DealWithSpeedUp(IMessageReflectiveParaInterface para)
    {
        LogisticBaseDataReflctive logisticPara = (LogisticBaseDataReflctive)para;
        UpdateFactoryInfo(logisticPara.buildSpdUpResponse.factoryInfo,false);
        if (logisticPara.buildSpdUpResponse.factoryInfo.building)
        {
            if (upgradeContainer.activeSelf)
            {
                ShowUpgradeContainerUI(logisticPara.buildSpdUpResponse.factoryInfo.type);
            }
        }
        else
        {
            if (upgradeContainer.activeSelf)
            {
                CloseUpgradeContainer();
            }
        }
    }
    /// <summary>
    /// Redraws one factory's row, chosen by factoryInfo.type; any type other than Game.JUNXU goes
    /// to the iron widgets. The level bar shows lv / 20, so level 7 gives 0.35. With changeWorker
    /// true, it also copies workerCnt into the local mirror and lights that many sprites, which
    /// needs workerCnt to be no larger than the sprite list.
    /// </summary>
    private void UpdateFactoryInfo(FactoryInfo factoryInfo, bool changeWorker = true)
    {
        if (factoryInfo.type == Game.JUNXU)
        {
            supplyLevelLabel.text = string.Format("{0}/20",factoryInfo.lv);
            supplyProgressBar.value = factoryInfo.lv / 20f;
            CalculateFactoryProduction(Game.JUNXU, factoryInfo);
            if (changeWorker)
            {
                supplyWorkerAddinLable.text = string.Format(GameLangrage.GetCharactor("869"), (factoryInfo.workerCnt * WorkerAddProduction)); 
                for (int i = 0; i < factoryInfo.workerCnt; i++)
                {
                    supplyWorkerList[i].color = new Color(1f, 1f, 1f);
                }
                supplyWorker = factoryInfo.workerCnt;
            }
            // At MaxLevel the upgrade button loses its collider and UIButton and its sprite turns
            // black. Nothing in this class enables them again.
            if (factoryInfo.lv >= MaxLevel)
            {
                supplyUpgradeBtnOBJ.GetComponent<BoxCollider>().enabled = false;
                supplyUpgradeBtnOBJ.GetComponent<UIButton>().enabled =false;
                supplyUpgradeBtnSprite.color = new Color(0, 0, 0);
            }
            if (factoryInfo.building)
            {
                // GetTimerInfo fills both fields by ref, keyed by the type as a string. Progress
                // is elapsed divided by total, so 30 of 120 seconds gives 0.25 and the label shows
                // the remaining 90 s. A zero total hides the bar instead, which also avoids
                // dividing by zero.
                GameTimerManager.GetInstance().GetTimerInfo(Game.JUNXU.ToString(), ref supplyAllSeconds, ref supplyElapseSeconds);
                if (supplyAllSeconds != 0)
                {
                    supplyUpgradeProgressBar.value = (float)supplyElapseSeconds / (float)supplyAllSeconds;
	                supplyTimeLabel.text = Common.GetTimeFormat(supplyAllSeconds - supplyElapseSeconds, true);
                    supplyLevelHintLabel.text = string.Format(GameLangrage.GetCharactor("875"),(factoryInfo.lv+1)); 
                    supplyUpgradeProgressBar.gameObject.SetActive(true);
                }
                else
                {
                    supplyUpgradeProgressBar.gameObject.SetActive(false);
                }
            }
            else
            {
                // When the factory is not building, the cached seconds are zeroed so SpeedUp and
                // the upgrade panel see no running timer.
                supplyElapseSeconds = supplyAllSeconds = 0;
                supplyUpgradeProgressBar.gameObject.SetActive(false);
            }

        }
        else
        {
            ironLevelLabel.text = string.Format("{0}/20",factoryInfo.lv);
            ironProgressBar.value = factoryInfo.lv / 20f;
            CalculateFactoryProduction(Game.IRON, factoryInfo);
            if (changeWorker)
            { 
            ironWorkerAddinLabel.text = string.Format(GameLangrage.GetCharactor("869"), (factoryInfo.workerCnt * WorkerAddProduction)); 
            for (int i = 0; i < factoryInfo.workerCnt; i++)
            {
                ironWorkerList[i].color = new Color(1f, 1f, 1f);
            }
            ironWorker = factoryInfo.workerCnt;
            }
            if (factoryInfo.lv >= MaxLevel)
            {
                ironUpgradeBtnOBJ.GetComponent<BoxCollider>().enabled = false;
                ironUpgradeBtnOBJ.GetComponent<UIButton>().enabled = false;
                ironUpgradeBtnSprite.color = new Color(0, 0, 0);
            }

            if (factoryInfo.building)
            {
                // Same timer handling as the JUNXU branch, keyed by Game.IRON as a string.
                GameTimerManager.GetInstance().GetTimerInfo(Game.IRON.ToString(), ref ironAllSeconds, ref ironElapseSeconds);
                if (ironAllSeconds != 0)
                {
                    ironUpgradeProgressBar.value = (float)ironElapseSeconds / (float)ironAllSeconds;
                    ironTimeLabel.text = Common.GetTimeFormat(ironAllSeconds - ironElapseSeconds, true);
                    ironLevelHintLabel.text = string.Format(GameLangrage.GetCharactor("875"), (factoryInfo.lv + 1));
                    ironUpgradeProgressBar.gameObject.SetActive(true);
                }
                else
                {
                    ironUpgradeProgressBar.gameObject.SetActive(false);
                }               
            }
            else
            {
                ironElapseSeconds = ironAllSeconds = 0;
                ironUpgradeProgressBar.gameObject.SetActive(false);
          
            }
        }
    }

    /// <summary>
    /// Blacks out every sprite of the factory, then lights the first N from the local count, so it
    /// works for both adding and removing. N must not exceed the sprite list.
    /// </summary>
    private void UpdateWorkerSprite(int type)
    {
        if (type == Game.JUNXU)
        {
            for (int i = 0; i < supplyWorkerList.Count; i++)
            {
                supplyWorkerList[i].color = new Color(0, 0, 0);
            }
            for (int i = 0; i < supplyWorker; i++)
            {
                supplyWorkerList[i].color = new Color(1f, 1f, 1f);
            }
        }
        else
        {
            for (int i = 0; i < ironWorkerList.Count; i++)
            {
                ironWorkerList[i].color = new Color(0, 0, 0);
            }
            for (int i = 0; i < ironWorker; i++)
            {
                ironWorkerList[i].color = new Color(1f, 1f, 1f);
            }
        }
    }

    /// <summary>
    /// Buying is offered only while WorkerCount is below WorkerAddProduction (10). In that case the
    /// price comes from GetWorkerPrice; if diamonds fall short, it is tinted red with NGUI color
    /// markup and canBuyWorker is cleared. At or above that count the button is locked and a fixed
    /// red 300 is shown.
    /// </summary>
    private void UpdateWorkerPriceLabel()
    {
        if (LogisticBaseData.GetInstance().WorkerCount < WorkerAddProduction)
        {
            int price = GetWorkerPrice();
            if (GameData.GetInstance().Diamond < price)
            {
              workerPriceLable.text ="[ff0000]" +  price.ToString() ;
              canBuyWorker = false;
            }
            else 
            {
              workerPriceLable.text = price.ToString();
              canBuyWorker = true;
            }
            Common.EnableUIButton(buyWorkerBtnOBJ, true);
        }
        else
        {
            workerPriceLable.text = "[ff0000]300";
            Common.EnableUIButton(buyWorkerBtnOBJ, false);
        }
    }

    /// <summary>
    /// Fills the upgrade panel for a type and records that type in openUpgradeUIType, using the
    /// table rows for the current and next level. A building factory shows progress from the cached
    /// timer fields, with cancel and speed-up. An idle factory shows the current row's time and
    /// resource cost, with immediate-finish and upgrade.
    /// </summary>
    private void ShowUpgradeContainerUI(int type)
    {
        FactoryInfo factoryInfo = null;
        LogisticBaseTableItem currData = null;
        LogisticBaseTableItem nextData = null;
        if (type == Game.JUNXU)
        {
            factorySprite.spriteName = "junxujiagongchang";
            upgradeTypeNameLabel.text = GameLangrage.GetCharactor("51"); 
             factoryInfo = LogisticBaseData.GetInstance().GetFactoryInfo(Game.JUNXU);
             currData = Table.GetLogisticTableData(Game.JUNXU, factoryInfo.lv);
             nextData = Table.GetLogisticTableData(Game.JUNXU, factoryInfo.lv + 1);
            resSpriteLabel.text =string.Format(GameLangrage.GetCharactor("880"),GameLangrage.GetCharactor("50"));
            openUpgradeUIType = Game.JUNXU;
        }
        else
        {
            factorySprite.spriteName = "liangangchang";
            upgradeTypeNameLabel.text =GameLangrage.GetCharactor("52"); 
            factoryInfo = LogisticBaseData.GetInstance().GetFactoryInfo(Game.IRON);
            currData = Table.GetLogisticTableData(Game.IRON, factoryInfo.lv);
            nextData = Table.GetLogisticTableData(Game.IRON, factoryInfo.lv + 1);
             openUpgradeUIType = Game.IRON;
             resSpriteLabel.text = string.Format(GameLangrage.GetCharactor("880"), GameLangrage.GetCharactor("49"));
        }

        if (factoryInfo.building)
        {
            upgradeTimeLabel.gameObject.SetActive(false);

            needResContainer.SetActive(false);
            if (openUpgradeUIType == Game.JUNXU)
            {
                upgradeProgressBar.gameObject.SetActive(true);
                // With a zero total the bar keeps its previous value, while the time label still
                // shows total minus elapsed.
                if (supplyAllSeconds != 0)
                {
                    upgradeProgressBar.value = ((float)supplyElapseSeconds / (float)supplyAllSeconds);
                }
                upgradeTime.text = Common.GetTimeFormat(supplyAllSeconds - supplyElapseSeconds, true);
            }
            else
            {
                upgradeProgressBar.gameObject.SetActive(true);
                if (ironAllSeconds != 0)
                {
                    upgradeProgressBar.value = ((float)ironElapseSeconds / (float)ironAllSeconds);
                }
                upgradeTime.text = Common.GetTimeFormat(ironAllSeconds - ironElapseSeconds, true);
            }

            immediatelyFinishBtnOBJ.SetActive(false);
            upgradeBtnOBJ.SetActive(false);
            cancelBtnOBJ.SetActive(true);
            speedUPBtnOBJ.SetActive(true);

            addResBtnOBJ.SetActive(false);
        }
        else
        {
            upgradeTimeLabel.text = Common.GetTimeFormat(currData.time);
             upgradeTimeLabel.gameObject.SetActive(true);
             List<int> resType = Common.GetListIntData(currData.levelupResType);
             List<int> resCount = Common.GetListIntData(currData.levelupResCount);
            upgradeProgressBar.gameObject.SetActive(false);
            // Only the first resource of the cost is shown. When the player holds less than
            // needed, the owned amount turns red and the add-resource button appears.
            if (resType[0] == Game.JUNXU)
            {
                resSprite.spriteName = "junxu";
                if (resCount[0] > GameData.GetInstance().Military)
                {
                    needResLabel.text = "[ff0000]" + GameData.GetInstance().Military.ToString("N0") + "[ffffff]/" + resCount[0].ToString("N0");
                    addResBtnOBJ.SetActive(true);
                }
                else
                {
                    needResLabel.text = "[ffffff]" + GameData.GetInstance().Military.ToString("N0") + "/" + resCount[0].ToString("N0");
                    addResBtnOBJ.SetActive(false);
                }
            }
            else
            {
                resSprite.spriteName = "gangtie";
                if (resCount[0] > GameData.GetInstance().Iron)
                {
                    needResLabel.text = "[ff0000]" + GameData.GetInstance().Iron.ToString("N0") + "[ffffff]/" + resCount[0].ToString("N0");
                    addResBtnOBJ.SetActive(true);
                }
                else
                {
                    needResLabel.text = "[ffffff]" + GameData.GetInstance().Iron.ToString("N0") + "/" + resCount[0].ToString("N0");
                    addResBtnOBJ.SetActive(false);
                }
            }
            needResContainer.SetActive(true);
            // The immediate-finish price turns red when diamonds fall short, but the button stays
            // visible; ImmediatelyFinish does the actual check.
            if (GameData.GetInstance().Diamond < currData.price)
            {
                immediatelyFinishPriceLabel.text = "[ff0000]" + currData.price.ToString("N0");
            }
            else
            {
                immediatelyFinishPriceLabel.text ="[ffffff]"+ currData.price.ToString("N0");
            }
           
            immediatelyFinishBtnOBJ.SetActive(true);
            upgradeBtnOBJ.SetActive(true);
            cancelBtnOBJ.SetActive(false);
            speedUPBtnOBJ.SetActive(false);
        }


        currentProductLabel.text = currData.production.ToString("N0");
        // The next-level figure is that row's production plus its addProduction, while the current
        // figure uses production alone.
        nextProductLabel.text = (nextData.production+nextData.addProduction).ToString("N0");
        maxProductLabel.text = string.Format(GameLangrage.GetCharactor("873"), MaxLevel);
    }

    public void CloseLevelInfoContainer()
    {
        LevelInfoContainerOBJ.SetActive(false);
      
    }
    /// <summary>
    /// Shows one bar for each level from 1 to MaxLevel, with the current level marked. The first
    /// call clones the bars and a footer under the grid and repositions the grid. Later calls
    /// rewrite the first MaxLevel entries in place and only reset the scroll view, which assumes
    /// those entries are level bars.
    /// </summary>
    public void OpenLevelInfoContainer(int type,int currLevel)
    {
        if (itemBarList.Count > 0)
        {
            for (int i = 0; i < MaxLevel; i++)
            {
                LogisticBaseTableItem item = Table.GetLogisticTableData(type, i + 1);
                bool included = currLevel == i + 1 ? true : false;
                itemBarList[i].GetComponent<FactoryItemBar>().SetData(item.level, item.production, included, i + 1);
            }
            factoryInfoScrollView.ResetPosition(true);
        }
        else
        {
            for (int i = 0; i < MaxLevel; i++)
            {
                LogisticBaseTableItem item = Table.GetLogisticTableData(type, i + 1);
                bool included = currLevel == i + 1 ? true : false;

                GameObject obj = ResourceLoadManage.GetInstance().CloneResource(ItemBarPath, Vector3.zero, Quaternion.identity) as GameObject;
                if (obj != null)
                {
                    // Each bar is parented to the grid and given unit scale before its data is
                    // set.
                    obj.transform.parent = factoryInfoGrid.gameObject.transform;
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<FactoryItemBar>().SetData(item.level, item.production, included, i + 1);
                    itemBarList.Add(obj);
                }
            }

            // The footer is added last, which is how ShowSupplyInfo and ShowIronInfo find it as
            // the final list element.
            GameObject bottomObj = ResourceLoadManage.GetInstance().CloneResource(FootBarPath, Vector3.zero, Quaternion.identity) as GameObject;
            bottomObj.transform.parent = factoryInfoGrid.gameObject.transform;
            bottomObj.transform.localScale = Vector3.one;
            itemBarList.Add(bottomObj);
            factoryInfoGrid.Reposition(); 
            factoryInfoScrollView.ResetPosition(true);
        }
     
    }

    /// <summary>
    /// Collecting needs CurrTimer above 0 and no running cooldown (NextGetRewardTime 0 or less).
    /// Otherwise one of two messages appears and no request is sent. This button passes 1 to the
    /// request.
    /// </summary>
    public void GetRewardSupply()
    {
        if (LogisticBaseData.GetInstance().CurrTimer > 0)
        {
            if (LogisticBaseData.GetInstance().NextGetRewardTime <= 0)
            {
                Common.ShowConnectUI(true);
                GameServerNetProcess.GetInstance().SendRecvFactoryResRequest(1);
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1216"));
            }
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1215"));
        }
    }

    /// <summary>
    /// Iron counterpart of GetRewardSupply, passing 2 to the request.
    /// </summary>
    public void GetRewardIron()
    {
        if (LogisticBaseData.GetInstance().CurrTimer > 0)
        {
            if (LogisticBaseData.GetInstance().NextGetRewardTime <= 0)
            {
                Common.ShowConnectUI(true);
                GameServerNetProcess.GetInstance().SendRecvFactoryResRequest(2);
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1216"));
            }
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1215"));
        }
    }

    /// <summary>
    /// Refreshes the production label for the returned type and wraps the collected type and amount
    /// in a one-entry RewardInfo for the main scene's reward display. It then redraws the
    /// remaining-collection counter and the cooldown the same way OpenUI does, leaving both collect
    /// buttons locked.
    /// </summary>
    private void DealWithReward(IMessageReflectiveParaInterface para)
    {
         RecvFactoryResResponse data = ((LogisticBaseDataReflctive)para).recvFactoryResResponse;
         CalculateFactoryProduction(data.type, LogisticBaseData.GetInstance().GetFactoryInfo(data.type));
        // The res list is created here before its single entry is added.
        CSProtoData.RewardInfo rewardInfo = new CSProtoData.RewardInfo();
        ResInfo res = new ResInfo();
        res.type = data.type;
        res.count = data.cnt;
        rewardInfo.res = new List<ResInfo>();
        rewardInfo.res.Add(res);
        MainUI.GetInstance().mainScene.SetRewardData(rewardInfo);

        resetTimerLabel.text = string.Format(GameLangrage.GetCharactor("1213"), LogisticBaseData.GetInstance().CurrTimer, LogisticBaseData.GetInstance().MaxTimer);
        Common.EnableUIButton(getSupplyRewardBtnOBJ, false);
        Common.EnableUIButton(getIronRewardBtnOBJ, false);
        if (LogisticBaseData.GetInstance().NextGetRewardTime > 0)
        {
            long currTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
            if (currTime > LogisticBaseData.GetInstance().NextGetRewardTime)
            {
                LogisticBaseData.GetInstance().NextGetRewardTime = 0;
                rewardTimeLabel.gameObject.SetActive(false);
            }
            else
            {
                long secondes = (LogisticBaseData.GetInstance().NextGetRewardTime - currTime) / 1000;
                rewardTimeLabel.text = string.Format(GameLangrage.GetCharactor("1214"), Common.GetTimeFormat(secondes, false));
                rewardTimeLabel.gameObject.SetActive(true);
            }

            if (LogisticBaseData.GetInstance().CurrTimer <= 0)
            {
                rewardTimeLabel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// After a reset, neither factory has workers assigned. The idle count is reloaded from
    /// LogisticBaseData, and both sprite rows, all labels and all buttons are redrawn.
    /// </summary>
    private void DealWithResetWorker()
    {
        Common.EnableUIButton(resetWorkderOBJ, false);

        supplyWorker = 0;
        ironWorker = 0;
        idleWorker = LogisticBaseData.GetInstance().IdleWorkerCount;
        idleWorkerLable.text = string.Format(GameLangrage.GetCharactor("340"), idleWorker);
        supplyWorkerAddinLable.text = string.Format(GameLangrage.GetCharactor("869"), (supplyWorker * WorkerAddProduction)); 
        ironWorkerAddinLabel.text = string.Format(GameLangrage.GetCharactor("869"), (ironWorker * WorkerAddProduction)); 
        workerLable.text = string.Format(GameLangrage.GetCharactor("870"), LogisticBaseData.GetInstance().WorkerCount, WorkerAddProduction); 
        UpdateWorkerSprite(Game.JUNXU);
        UpdateWorkerSprite(Game.IRON);
        UpdateWorkerBtn();
    }

    /// <summary>
    /// Checks the diamond balance against the reset price before sending; if it falls short, the
    /// special message box opens instead.
    /// </summary>
    public void ResetWorkerDistriubte()
    {
        if (GameData.GetInstance().Diamond >= GetResetWorkerPrice())
        {
            Common.ShowConnectUI(true);
            GameServerNetProcess.GetInstance().SendRecvFactoryResRequest();
        }
        else
        {
           MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI, 0);
        }
    }

    /// <summary>
    /// Reset price: the Count of the first row returned by this table lookup.
    /// </summary>
    int GetResetWorkerPrice()
    {
        List<DataTableData> datatable = Table.GetDataTableData(19, 1);
        return datatable[0].Count;
    }

    }
