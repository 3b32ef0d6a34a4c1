/*
 * Shows a panel of usable items for one of two jobs: turning items into a resource (the
 * USEMILITARY and USEIRON kinds) or cutting down a running timer (the other kinds). One SetData
 * overload fills the resource view and the other fills the timer view and starts a polling
 * coroutine. Both build the item cells through UpdateItemList and wire each cell's callbacks back
 * to SendBuyAndUseItem and ShowMultiItemPanel. Server replies arrive through UpdateProtocol, which
 * refreshes counts and timers or closes the panel. A sub-panel lets the player pick how many of
 * one item to use, and Min, Max and ChangeNumber keep the chosen count, slider and summary text in
 * step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UseItemAnchor : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel namelable;
    public GameObject speedUPContainer;
    public GameObject resUseContainer;
    public UILabel timeLable;
    public UIProgressBar timeProgressBar;
    public UISprite resIconSprite;
    public UILabel countLabel;
    public UIScrollView scrollView;
    public UIGrid grid;
    public UISprite UITexture;
    public UILabel requestLabel;
    public UISprite multiItemIconSprite;
    public UILabel multiItemNameLabel;
    public UILabel useCountLabel;
    public UIProgressBar multiItemProgressBar;
    public UILabel multiTotalLabel;
    public GameObject multiItemUsePanelOBJ;

    private const string ItemPath = "Art/UI/Item/CommonItem";
    /// <summary>
    /// Item cells cloned into the grid. UpdateItemList appends to this list, and only Close and
    /// DealWithLogisticBaseSpeedup destroy the cells and clear it.
    /// </summary>
    private List<GameObject> itemList;
    /// <summary>
    /// Resource amount the player needs. Zero means there is no target, so only the current amount
    /// is shown.
    /// </summary>
    private int needResCount;
    private UseItemType useItemType;
    /// <summary>
    /// Elapsed and total seconds of the tracked timer. UpdateAnchorTime refreshes them on every
    /// poll, and the multi-use panel reads them to get the remaining time.
    /// </summary>
    private long elapseTime;
    private long allTime;
    /// <summary>
    /// Target id for the timer kinds. Its string form is the GameTimerManager key, and it is sent
    /// with speed-up requests.
    /// </summary>
    private int ID;
    /// <summary>
    /// Count chosen in the multi-use panel, kept between 1 and multiItemCount by Min, Max and
    /// ChangeNumber.
    /// </summary>
    private int currSelectItemCount;
    private int multiItemCount;
    private int requestTime;
    /// <summary>
    /// Seconds between timer polls in UpdateAnchorTime.
    /// </summary>
    private const float UpdateTime = 0.3f;
    private int useMultiItemID;

    /// <summary>
    /// SCIENCE, ARMYUNLOCK, BASE and BUILD use the timer view, while USEIRON and USEMILITARY use
    /// the resource view.
    /// </summary>
    public enum UseItemType
    {
        SCIENCE = 0,
        ARMYUNLOCK,
        BASE,
        USEIRON,
        USEMILITARY,
        BUILD,
    }

    private void Awake()
    {
        // Created in Awake so that Close and UpdateUI can loop over it even before any cell
        // exists.
        itemList = new List<GameObject>();
    }

    // Use this for initialization
    void Start()
    {
        // Sends protocol messages for this game object to UpdateProtocol, which is how server
        // replies to the panel's requests come back here.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);

        Common.AdjustScreenAspect(transform);
        SetBKTextureAspect();
    }

    /// <summary>
    /// Resource-view setup. needCount defaults to 0, which shows the player's amount without a
    /// target.
    /// </summary>
    public void SetData(UseItemType type, int needCount = 0)
    {
        titleLabel.text = GameLangrage.GetCharactor("864");
        resUseContainer.SetActive(true);
        speedUPContainer.SetActive(false);
        useItemType = type;
        needResCount = needCount;
        // With no target only the current amount is shown. Otherwise it reads current/needed, with
        // the current part in red (ff0000) when it is below the target; for example, 800 against
        // 1,000 shows a red "800" and then "/1,000".
        if (type.Equals(UseItemType.USEMILITARY))
        {
            resIconSprite.spriteName = "junxu";
            if (needCount == 0)
            {
                countLabel.text = GameData.GetInstance().Military.ToString("N0");
            }
            else
            {
                if (GameData.GetInstance().Military < needCount)
                {
                    countLabel.text = "[ff0000]" + GetDecimalCount(GameData.GetInstance().Military) + "[ffffff]/" + GetDecimalCount(needCount);
                }
                else
                {
                    countLabel.text = "[ffffff]" + GetDecimalCount(GameData.GetInstance().Military) + "/" + GetDecimalCount(needCount);
                }
            }
        }
        else if (type.Equals(UseItemType.USEIRON))
        {
            resIconSprite.spriteName = "gangtie";
            if (needCount == 0)
            {
                countLabel.text = GameData.GetInstance().Iron.ToString("N0");
            }
            else
            {
                if (GameData.GetInstance().Iron < needCount)
                {
                    countLabel.text = "[ff0000]" + GetDecimalCount(GameData.GetInstance().Iron) + "[ffffff]/" + GetDecimalCount(needCount);
                }
                else
                {
                    countLabel.text = "[ffffff]" + GetDecimalCount(GameData.GetInstance().Iron) + "/" + GetDecimalCount(needCount);
                }
            }
        }
        // The time bar is not used in this view, so it is simply left full.
        timeProgressBar.value = 1f;

        UpdateItemList(type);
    }

    /// <summary>
    /// N0 adds group separators and drops decimals, so 12345 becomes "12,345" under an English
    /// culture.
    /// </summary>
    private string GetDecimalCount(int number)
    {
        return number.ToString("N0");
    }

    /// <summary>
    /// 更新物品列表
    /// </summary>
    private void UpdateItemList(UseItemType type)
    {
        // Each resource kind reads its own item group from Table (2 or 3), and every timer kind
        // shares group 1.
        List<ItemInfo> infoList = null;
        if (type.Equals(UseItemType.USEMILITARY))
        {
            infoList = Table.GetItemIDList(2);
        }
        else if (type.Equals(UseItemType.USEIRON))
        {
            infoList = Table.GetItemIDList(3);
        }
        else
        {
            infoList = Table.GetItemIDList(1);
        }
        for (int i = 0; i < infoList.Count; i++)
        {
            // Items the player holds show their held count. Items the player lacks fall back to
            // the table entry with a count of 0, so every item in the group still gets a cell.
            Item itemInfo = ItemData.GetInstance().GetItem(infoList[i].ID);
            GameObject item = ResourceLoadManage.GetInstance().CloneResource(ItemPath, Vector3.zero, Quaternion.identity) as GameObject;
            if (item != null)
            {
                // The cell is parented first and then its local scale is reset to one, so it takes
                // the grid's scale.
                item.transform.parent = grid.gameObject.transform;
                item.transform.localScale = Vector3.one;
                if (itemInfo != null)
                {
                    item.GetComponent<CommonItems>().SetData(itemInfo.itemInfo, itemInfo.Count);
                }
                else
                {
                    item.GetComponent<CommonItems>().SetData(infoList[i], 0);
                }
                item.GetComponent<CommonItems>().sendBuyAndUseItem = SendBuyAndUseItem;
                item.GetComponent<CommonItems>().showMultiItemPanel = ShowMultiItemPanel;

                // Each cell's object name is its item id.
                item.gameObject.name = infoList[i].ID.ToString();
                itemList.Add(item);
            }
        }

        // The layout runs once after all cells are added, and the scroll view then returns to its
        // start.
        grid.Reposition();
        scrollView.ResetPosition(true);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(UseItemType type, int id, string name, long allSecond, long elapseSecond)
    {
        // Timer-view setup. A kind that matches none of the branches below keeps the previous
        // title and name text.
        useItemType = type;
        resUseContainer.SetActive(false);
        speedUPContainer.SetActive(true);
        if (type.Equals(UseItemType.SCIENCE))
        {
            titleLabel.text = GameLangrage.GetCharactor("861");
            namelable.text = string.Format(GameLangrage.GetCharactor("865"), name);
        }
        else if (type.Equals(UseItemType.ARMYUNLOCK))
        {
            titleLabel.text = GameLangrage.GetCharactor("862");
            namelable.text = string.Format(GameLangrage.GetCharactor("866"), name);
        }
        else if (type.Equals(UseItemType.BASE))
        {
            titleLabel.text = GameLangrage.GetCharactor("863");
            namelable.text = string.Format(GameLangrage.GetCharactor("867"), name);
        }
        else if (type.Equals(UseItemType.BUILD))
        {
            titleLabel.text = GameLangrage.GetCharactor("905");
            namelable.text = string.Format(GameLangrage.GetCharactor("906"), name);
        }
        // Fraction done: for example, 300 of 1200 seconds gives a bar at 0.25 and a label showing
        // 900 seconds left.
        timeProgressBar.value = (float)elapseSecond / (float)allSecond;
        elapseTime = elapseSecond;
        allTime = allSecond;
        timeLable.text = Common.GetTimeFormat(allSecond - elapseSecond, true);
        ID = id;
        UpdateItemList(type);
        // Started by name so that StopCoroutine("UpdateAnchorTime") in Close and the handlers can
        // stop it.
        StartCoroutine("UpdateAnchorTime");
    }

    /// <summary>
    /// 更新锚点时间
    /// </summary>
    private IEnumerator UpdateAnchorTime()
    {
        // The loop stops only when the coroutine is stopped by name or the object is deactivated.
        while (true)
        {
            yield return new WaitForSeconds(UpdateTime);

            // Reads the timer stored under ID into the fields. A total of 0 means no timer exists
            // under that key, so the panel closes.
            GameTimerManager.GetInstance().GetTimerInfo(ID.ToString(), ref allTime, ref elapseTime);
            if (allTime != 0)
            {
                timeProgressBar.value = (float)elapseTime / (float)allTime;
                timeLable.text = Common.GetTimeFormat(allTime - elapseTime, true);

                // Only the timer kinds refresh an open multi-use panel here, because their
                // remaining time shrinks on each poll.
                if (multiItemUsePanelOBJ.activeSelf)
                {
                    if (!useItemType.Equals(UseItemType.USEMILITARY) && !useItemType.Equals(UseItemType.USEIRON))
                    {
                        CalculateMutiItemInfo();
                    }
                }
                // Once the elapsed time reaches the total, the timer is done and the panel closes
                // itself.
                if (elapseTime >= allTime)
                {
                    Close();
                }
            }
            else
            {
                Close();
            }
        }
    }

    /// <summary>
    /// 设置底图大小
    /// </summary>
    private void SetBKTextureAspect()
    {
        // The height works out to 720 divided by the screen aspect value from Common, and the
        // width to 1280, each rounded up; for example, an aspect value of 1.2 gives a height of
        // 600.
        float screenAspect = Common.GetScreenAspect();

        if (((float)Screen.width / (float)Screen.height) < 1.5f)
        {
            UITexture.height = Mathf.CeilToInt((720f / Screen.height) * Screen.height / screenAspect);
            UITexture.width = Mathf.CeilToInt((1280f / Screen.width) * Screen.width);
        }
        else
        {
            UITexture.height = Mathf.CeilToInt((720f / Screen.height) * Screen.height / screenAspect);
            UITexture.width = Mathf.CeilToInt((1280f / Screen.width) * Screen.width);
        }
    }

    public void Close()
    {
        // Plays the cancel sound through the source handed in by SetAudioEffectSource.
        AudioManager.GetInstance().PlayCancel(audioSource);

        // Stops polling before the cells are destroyed, then hides the sub-panel and the panel
        // itself, leaving itemList empty for the next SetData.
        StopCoroutine("UpdateAnchorTime");
        for (int i = 0; i < itemList.Count; i++)
        {
            Destroy(itemList[i]);
        }
        itemList.Clear();
        scrollView.ResetPosition(true);
        multiItemUsePanelOBJ.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resource-view refresh after an item count changes. It redraws the count label using the same
    /// rules as SetData.
    /// </summary>
    public void UpdateUI(int itemID)
    {
        if (useItemType.Equals(UseItemType.USEMILITARY))
        {
            if (needResCount == 0)
            {
                countLabel.text = GameData.GetInstance().Military.ToString("N0");
            }
            else
            {
                if (GameData.GetInstance().Military < needResCount)
                {
                    countLabel.text = "[ff0000]" + GetDecimalCount(GameData.GetInstance().Military) + "[ffffff]/" + GetDecimalCount(needResCount);
                }
                else
                {
                    countLabel.text = "[ffffff]" + GetDecimalCount(GameData.GetInstance().Military) + "/" + GetDecimalCount(needResCount);
                }
            }
        }
        else if (useItemType.Equals(UseItemType.USEIRON))
        {
            if (needResCount == 0)
            {
                countLabel.text = GameData.GetInstance().Iron.ToString("N0");
            }
            else
            {
                if (GameData.GetInstance().Iron < needResCount)
                {
                    countLabel.text = "[ff0000]" + GetDecimalCount(GameData.GetInstance().Iron) + "[ffffff]/" + GetDecimalCount(needResCount);
                }
                else
                {
                    countLabel.text = "[ffffff]" + GetDecimalCount(GameData.GetInstance().Iron) + "/" + GetDecimalCount(needResCount);
                }
            }
        }
        // Every cell gets the changed item id and updates its own count.
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].GetComponent<CommonItems>().UpdateCount(itemID);
        }
    }

    /// <summary>
    /// Timer-view refresh with the given timer values. It updates the label, the cell counts and
    /// the bar.
    /// </summary>
    public void UpdateUI(int itemID, long allSecond, long elapseSecond)
    {
        timeLable.text = Common.GetTimeFormat(allSecond - elapseSecond, true);
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].GetComponent<CommonItems>().UpdateCount(itemID);
        }
        timeProgressBar.value = (float)elapseSecond / (float)allSecond;
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // Each case casts para to the reflective type that goes with its command.
        switch (para.CMD)
        {
            case GameCommand.COMMAND_BAG_UPDATEITEMCOUNT:
                UpdateUI(((GameDataReflctive)para).ItemID);
                break;
            case GameCommand.COMMAND_TIMEUP:
                DealWithTimesupNotify(para);
                break;
            case GameCommand.COMMAND_LOGISTICS_BASE_IPDATE_SPEEDUP:
                DealWithLogisticBaseSpeedup(para);
                break;
            case GameCommand.COMMAND_SCIENCE_SPEEDUP:
                int tmpitemID = ((ScienceReflctive)para).UseitemID;
                Common.ShowItemUseSucessMsg(tmpitemID);
                // If the research is not yet finished, the timer is re-read under the reply's item
                // id. These locals shadow the fields, so the coroutine's own timer values are left
                // untouched.
                if (ScienceData.GetInstance().IsFinshedByDio == false)
                {
                    long allTime = 0;
                    long elapseTime = 0;
                    int key = ((ScienceReflctive)para).itemID;
                    GameTimerManager.GetInstance().GetTimerInfo(key.ToString(), ref allTime, ref elapseTime);
                    UpdateUI(tmpitemID, allTime, elapseTime);
                }
                else
                {
                    Close();
                }
                break;
        }
    }

    private void DealWithUnitBuildSpdUp(IMessageReflectiveParaInterface para)
    {
        // A FightCount of 99 or more refreshes the timer under the unit's tid. Anything lower
        // stops polling and hides the panel without destroying the cells.
        if (((CampDataReflctive)para).FightCount >= 99)
        {
            long allTime = 0;
            long elapseTime = 0;
            GameTimerManager.GetInstance().GetTimerInfo(((CampDataReflctive)para).UnitTid.ToString(), ref allTime, ref elapseTime);
            UpdateUI(((CampDataReflctive)para).buildUnitSpdUpResponse.itemId, allTime, elapseTime);
        }
        else
        {
            StopCoroutine("UpdateAnchorTime");
            this.gameObject.SetActive(false);
        }
    }

    private void DealWithTimesupNotify(IMessageReflectiveParaInterface para)
    {
        // Resource views have no timer, so they ignore time-up notices.
        if (useItemType != UseItemType.USEIRON && useItemType != UseItemType.USEMILITARY)
        {
            // For unit-build timers the notice carries the unit's SID, so the unit is looked up
            // and its tid is compared with ID. Other timers compare TimeupID directly.
            if (((GameDataReflctive)para).TimeupType == UnitPFTType.UNIT_BUILD_ID)
            {
                Unit info = CampData.GetInstance().GetUnitInfo2(((GameDataReflctive)para).UnitSID);
                if (ID == info.tid)
                {
                    Close();
                }
            }
            else
            {
                if (ID == ((GameDataReflctive)para).TimeupID)
                {
                    Close();
                }
            }
        }
    }

    private void DealWithLogisticBaseSpeedup(IMessageReflectiveParaInterface para)
    {
        // While the factory is still building, the view refreshes under its type key. Otherwise
        // polling stops, the cells are destroyed and the panel hides without playing a sound.
        if (((LogisticBaseDataReflctive)para).buildSpdUpResponse.factoryInfo.building)
        {
            long allTime = 0;
            long elapseTime = 0;
            GameTimerManager.GetInstance().GetTimerInfo(((LogisticBaseDataReflctive)para).buildSpdUpResponse.factoryInfo.type.ToString(), ref elapseTime, ref allTime);
            UpdateUI(((LogisticBaseDataReflctive)para).buildSpdUpResponse.itemId, elapseTime, allTime);
        }
        else
        {
            StopCoroutine("UpdateAnchorTime");
            for (int i = 0; i < itemList.Count; i++)
            {
                Destroy(itemList[i]);
            }
            itemList.Clear();
            this.gameObject.SetActive(false);
        }
    }

    public void SendBuyAndUseItem(int itemID, int count)
    {
        // Shows the connection indicator before the request goes out.
        Common.ShowConnectUI(true, false);
        // Resource kinds send an exchange request for their resource. Timer kinds send a speed-up
        // for ID, except BUILD, which first looks up the unit by ID and sends that unit's id.
        if (useItemType.Equals(UseItemType.USEMILITARY))
        {
            GameServerNetProcess.GetInstance().SendExchangeResRequest(Game.JUNXU, itemID, count);
        }
        else if (useItemType.Equals(UseItemType.USEIRON))
        {
            GameServerNetProcess.GetInstance().SendExchangeResRequest(Game.IRON, itemID, count);
        }
        else if (useItemType.Equals(UseItemType.SCIENCE))
        {
            GameServerNetProcess.GetInstance().SendScienceSpdUpRequest(ID, itemID, count);
        }
        else if (useItemType.Equals(UseItemType.BASE))
        {
            GameServerNetProcess.GetInstance().SendRefreshFactoryRequest(ID, itemID, count);
        }
        else if (useItemType.Equals(UseItemType.BUILD))
        {
            Unit unit = CampData.GetInstance().GetUnitInfo(ID.ToString());
            GameServerNetProcess.GetInstance().SendBuildUnitSpdUpRequest(unit.id, itemID, count);
        }
    }

    /// <summary>
    /// value is the amount one item gives: a resource amount or a number of seconds. It is
    /// multiplied by the chosen count to preview the result.
    /// </summary>
    private void UpdateMultiPanel(int value)
    {
        if (useItemType.Equals(UseItemType.USEMILITARY))
        {
            // For example, holding 500 with a target of 1,000 and an item that gives 100, a count
            // of 3 gives 800. That is not above the target, so it shows in red with the "898" text
            // for a total of 300.
            int current = GameData.GetInstance().Military + value * currSelectItemCount;
            
            if(current <= needResCount)
            {
                requestLabel.text = "[ff0000]" + GetDecimalCount(current) + "[ffffff]/" + GetDecimalCount(needResCount);
                multiTotalLabel.text = string.Format(GameLangrage.GetCharactor("898"), value * currSelectItemCount);
            }
            else
            {
                requestLabel.text = "[ffffff]" + GetDecimalCount(current) + "/" + GetDecimalCount(needResCount);
                multiTotalLabel.text = string.Format(GameLangrage.GetCharactor("899"), value * currSelectItemCount);
            }
        }
        else if (useItemType.Equals(UseItemType.USEIRON))
        {
            int current = GameData.GetInstance().Iron + value * currSelectItemCount;

            if (current <= needResCount)
            {
                requestLabel.text = "[ff0000]" + GetDecimalCount(current) + "[ffffff]/" + GetDecimalCount(needResCount);
                multiTotalLabel.text = string.Format(GameLangrage.GetCharactor("898"), value * currSelectItemCount);
            }
            else
            {
                requestLabel.text = "[ffffff]" + GetDecimalCount(current) + "/" + GetDecimalCount(needResCount);
                multiTotalLabel.text = string.Format(GameLangrage.GetCharactor("899"), value * currSelectItemCount);
            }
        }
        else 
        {
            // Remaining seconds after use. For example, 3600 left and 900 per item with a count of
            // 3 gives 900, so the "900" and "902" texts are shown. A negative result means the
            // items more than cover the timer, so the "901" and "903" texts are shown instead.
            requestTime = (int)(allTime - elapseTime) - value * currSelectItemCount;
            if (requestTime >= 0)
            {
                requestLabel.text = string.Format(GameLangrage.GetCharactor("900"), Common.GetTimeFormat(requestTime, true));
                multiTotalLabel.text = string.Format(GameLangrage.GetCharactor("902"), Common.GetTimeFormat(value * currSelectItemCount, true));
            }
            else
            {
                requestLabel.text = GameLangrage.GetCharactor("901");
                multiTotalLabel.text = string.Format(GameLangrage.GetCharactor("903"), Common.GetTimeFormat(value * currSelectItemCount, true));
            }
        }
    }

    public void ShowMultiItemPanel(int itemID)
    {
        // Nothing opens for an item the player does not hold.
        Item itemInfo = ItemData.GetInstance().GetItem(itemID);
        if (itemInfo != null)
        {
            multiItemIconSprite.spriteName = itemInfo.itemInfo.Icon.ToString();
            multiItemNameLabel.text = itemInfo.itemInfo.ItemName;
            useMultiItemID = itemInfo.ItemID;

            // The chosen count always starts at 1.
            currSelectItemCount = 1;
            if (useItemType.Equals(UseItemType.USEMILITARY) || useItemType.Equals(UseItemType.USEIRON))
            {
                // Resource kinds may use up to every held copy.
                multiItemCount = itemInfo.Count;
                useCountLabel.text = string.Format("[FFC93B]1[ffffff]/{0}", multiItemCount);
                UpdateMultiPanel(itemInfo.itemInfo.GetNumber);
                
            }
            else
            {
                int res = (int)(allTime - elapseTime);
                int seconds = (int)Common.GetSeconds(itemInfo.itemInfo.reduceTime);

                // For timer kinds the cap is the number of items needed to cover the remaining
                // time plus one, limited to the held count. For example, 3600 seconds left at 900
                // per item gives 5, and holding 3 lowers it to 3.
                multiItemCount = res / seconds + 1;

                if (multiItemCount > itemInfo.Count)
                {
                    multiItemCount = itemInfo.Count;
                }
                useCountLabel.text = string.Format("[FFC93B]1[ffffff]/{0}", multiItemCount);
                UpdateMultiPanel(seconds);
            }
            // Puts the slider at the position that matches a count of 1.
            multiItemProgressBar.value = (float)1 / multiItemCount;
            multiItemUsePanelOBJ.SetActive(true);
        }
    }

    /// <summary>
    /// Resets the selection to one item and moves the slider to match.
    /// </summary>
    public void Min()
    {
        useCountLabel.text = string.Format("[FFC93B]1[ffffff]/{0}", multiItemCount);
        currSelectItemCount = 1;
        multiItemProgressBar.value = (float)1 / multiItemCount;
        CalculateMutiItemInfo();
    }

    /// <summary>
    /// Selects the whole cap with the slider at its end.
    /// </summary>
    public void Max()
    {
        useCountLabel.text = string.Format("[FFC93B]{0}[ffffff]/{1}", multiItemCount, multiItemCount);
        currSelectItemCount = multiItemCount;
        multiItemProgressBar.value = 1;
        CalculateMutiItemInfo();
    }

    /// <summary>
    /// Maps the slider back to a count. For example, with a cap of 5, a value of 0.5 gives 3, and
    /// the starting value of 0.2 gives 1.8, which floors to 1.
    /// </summary>
    public void ChangeNumber()
    {
        float afterValue = Mathf.Lerp(1, multiItemCount, multiItemProgressBar.value);
        currSelectItemCount = Mathf.FloorToInt(afterValue);
        useCountLabel.text = string.Format("[FFC93B]{0}[ffffff]/{1}", currSelectItemCount, multiItemCount);
        CalculateMutiItemInfo();
    }

    /// <summary>
    /// Re-reads the selected item so the per-item amount passed to UpdateMultiPanel is current.
    /// </summary>
    private void CalculateMutiItemInfo()
    {
        Item itemInfo = ItemData.GetInstance().GetItem(useMultiItemID);
        if (useItemType.Equals(UseItemType.USEMILITARY) || useItemType.Equals(UseItemType.USEIRON))
        {
            UpdateMultiPanel(itemInfo.itemInfo.GetNumber);
        }
        else
        {
            int seconds = (int)Common.GetSeconds(itemInfo.itemInfo.reduceTime);
            UpdateMultiPanel(seconds);
        }
    }


    /// <summary>
    /// Source that the cancel and confirm sounds play through, set from outside by
    /// SetAudioEffectSource.
    /// </summary>
    private AudioSource audioSource;
    public void SetAudioEffectSource(AudioSource audioSource)
    {
        this.audioSource = audioSource;
    }

    /// <summary>
    /// Closes only the sub-panel with the confirm sound and sends nothing.
    /// </summary>
    public void CloseMultiUseItemPanel()
    {
        AudioManager.GetInstance().PlayConfirm(audioSource);
        multiItemUsePanelOBJ.SetActive(false);
    }

    /// <summary>
    /// Sends the chosen count of the selected item through the same request routing the cells use,
    /// then closes the sub-panel.
    /// </summary>
    public void MultiUseItem()
    {
        AudioManager.GetInstance().PlayConfirm(audioSource);
        SendBuyAndUseItem(useMultiItemID, currSelectItemCount);
        multiItemUsePanelOBJ.SetActive(false);
    }
}
