/*
 * Drives a shop panel with four currency tabs and a diamond tab. Each Show… entry selects a toggle
 * through ResetBtn, fills the currency label and pushes the sorted ShopData list for one shop key
 * into FirNItem slots. The currency tabs reuse the fixed itemList slots. The diamond tab draws
 * from dimonItemLis, a pool grown on demand from a prefab and parked under tempObj between uses.
 * nowType is the shared state that UpdateItem, UpdateRefreshItem and SendRefresh read to know
 * which list to touch; apart from its initializer it is set only by ResetBtn. Server messages
 * arrive through UpdateProtocol, registered in Start, and countdown labels are redrawn once a
 * second by coroutines and by Update.
 */
using System;

using System.Collections.Generic;

using UnityEngine;



public class NewShopAnchor : MonoBehaviour, ISystemInterfaceUI
{
    private const string ItemPath = "Art/UI/Shop/ShopNItem";


    public GameObject showObj;

    public GameObject DimonshopObj;

    public GameObject shopObj;

    public GameObject tempObj;

    public UIToggle ZAHUOBtn;

    public UIToggle JINGJIBtn;

    public UIToggle TIAOZHANBtn;

    public UIToggle GROUPBtn;

    public UITexture uitexture;

    public UILabel timeLabel;

    public UILabel dimonLabel;

    public UILabel costLabel;

    public UISprite costIcon;

    public UILabel dimonTimelabel;

    public UIScrollView uiscroll;

    public UIGrid grid;

    public UIPanel uipanel;

    /// <summary>
    /// Seconds accumulated since the diamond countdown label was last redrawn; Update sets it back
    /// to zero after each redraw.
    /// </summary>
    private float elapseTime;

    /// <summary>
    /// Becomes true the first time ShowDimonShopAnchor runs. Nothing in this class sets it back, so
    /// the diamond countdown keeps ticking after that tab has been opened once.
    /// </summary>
    private bool isCanShow;

    private string systemName;

    /// <summary>
    /// Tab currently shown. Its numeric value also serves as the shop key in UpdateRefreshItem and
    /// SendRefresh.
    /// </summary>
    private ShopNType nowType = ShopNType.TIAOZHAN;

    /// <summary>
    /// Slots for the currency tabs. Nothing in this class adds to this list, so it must already
    /// hold at least as many FirNItem objects as the longest list shown, or the indexing below runs
    /// past it.
    /// </summary>
    public List<GameObject> itemList = new List<GameObject>();

    /// <summary>
    /// Pool for the diamond tab, grown by CreateObj and never shrunk. Unused entries sit under
    /// tempObj and shown ones under grid.
    /// </summary>
    public List<GameObject> dimonItemLis = new List<GameObject>();

    private bool IsCanShow
    {
        get
        {
            return isCanShow;
        }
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

    private void Start()
    {
        Common.AdjustScreenAspect(base.transform);
        // Registers UpdateProtocol against this gameObject so that shop protocol messages reach
        // the panel.
        ProtocolMessage.GetInstance().Register(base.gameObject, UpdateProtocol);
        SetBKTextureAspect();
        systemName = GameLangrage.GetCharactor("37");
        Common.AdjustTextureColor(uitexture, 0.7f);
    }

    private void Update()
    {
        if (IsCanShow)
        {
            // Accumulates unscaled RealTime.deltaTime and redraws the diamond countdown once a
            // second has passed. Any overshoot is dropped because elapseTime is reset to zero
            // rather than reduced by one.
            if ((double)elapseTime >= 1.0)
            {
                ShowDimonRefreshTime();
                elapseTime = 0f;
            }
            else
            {
                elapseTime += RealTime.deltaTime;
            }
        }
    }

    private void SetBKTextureAspect()
    {
        float screenAspect = Common.GetScreenAspect();
        // Below an aspect of 2, both branches give the same size: the Screen factors cancel up to
        // float rounding, so height is ceil(720 / screenAspect) and width is 1280. For example, a
        // screenAspect of 0.9 gives 800 by 1280. Wider screens get a fixed 720 by 1280.
        if ((float)Screen.width / (float)Screen.height < 1.5f)
        {
            uitexture.height = Mathf.CeilToInt(720f / (float)Screen.height * (float)Screen.height / screenAspect);
            uitexture.width = Mathf.CeilToInt(1280f / (float)Screen.width * (float)Screen.width);
            return;
        }
        if ((float)Screen.width / (float)Screen.height >= 1.5f && (float)Screen.width / (float)Screen.height <= 2f)
        {
            uitexture.height = Mathf.CeilToInt(720f / (float)Screen.height * (float)Screen.height / screenAspect);
            uitexture.width = Mathf.CeilToInt(1280f / (float)Screen.width * (float)Screen.width);
            return;
        }
        uitexture.height = 720;
        uitexture.width = 1280;
    }

    public void CreateObj()
    {
        // Clones the item prefab and parks it under tempObj; a failed load adds nothing to the
        // pool.
        GameObject gameObject = ResourceLoadManage.GetInstance().CloneResource("Art/UI/Shop/ShopNItem", Vector3.zero, Quaternion.identity) as GameObject;
        if (gameObject != null)
        {
            Common.ObjectReSet(gameObject);
            gameObject.transform.parent = tempObj.transform;
            gameObject.transform.localScale = Vector3.one;
            dimonItemLis.Add(gameObject);
        }
    }

    public void RestObj(int count)
    {
        // Every pooled item is first moved back under tempObj, so the grid holds only what the
        // caller reattaches. The pool is then topped up to count; for example, count 7 with 4
        // pooled creates 3 more. A smaller count leaves the extras parked, not destroyed.
        for (int i = 0; i < dimonItemLis.Count; i++)
        {
            dimonItemLis[i].transform.parent = tempObj.transform;
        }
        if (count > dimonItemLis.Count)
        {
            int num = count - dimonItemLis.Count;
            for (int j = 0; j < num; j++)
            {
                CreateObj();
            }
        }
    }

    public void ShowNAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // ShowAnchor already opens the JINJI tab and sets the same two objects, so this entry only
        // adds the confirm sound.
        ShowAnchor();
        DimonshopObj.SetActive(value: false);
        shopObj.SetActive(value: true);
    }

    public void ShowNJinjiAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        DimonshopObj.SetActive(value: false);
        shopObj.SetActive(value: true);
        ShowItemJingJiAnchor();
    }

    public void ShowNTiaoZhanAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        DimonshopObj.SetActive(value: false);
        shopObj.SetActive(value: true);
        ShowItemTiaozhanAnchor();
    }

    public void ShowNGroupAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        DimonshopObj.SetActive(value: false);
        shopObj.SetActive(value: true);
        ShowItemGroupAnchor();
    }

    public void ShowShopDimonAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        shopObj.SetActive(value: false);
        DimonshopObj.SetActive(value: true);
        ShowDimonShopAnchor();
    }

    /// <summary>
    /// Opens the regular shop on the JINJI tab without playing a sound.
    /// </summary>
    public void ShowAnchor()
    {
        DimonshopObj.SetActive(value: false);
        shopObj.SetActive(value: true);
        ShowItemJingJiAnchor();
    }

    /// <summary>
    /// Shows shop list 3, priced in Tobacco, in the fixed slots.
    /// </summary>
    public void ShowItemJingJiAnchor()
    {
        ResetBtn(ShopNType.JINJI);
        costIcon.spriteName = "xiangyan";
        costLabel.text = GameData.GetInstance().Tobacco.ToString("N0");
        int diomnPrice = Table.GetDiomnPrice();
        dimonLabel.text = diomnPrice.ToString();
        // Coroutines are started and stopped by name, so these strings must match the iterator
        // method names. Both countdowns write timeLabel, so UpateZaRefreshTime is stopped while
        // the shop countdown runs.
        StartCoroutine("UpdateReflashTime");
        StopCoroutine("UpateZaRefreshTime");
        List<ShopDataItem> allList = ShopData.GetInstance().GetAllList(3);
        List<ShopDataItem> list = Sort.SortFirShopItems(allList);
        if (allList == null)
        {
            return;
        }
        // Each slot's name becomes the shop entry id, which UpdateItem later matches to refresh a
        // single slot.
        for (int i = 0; i < list.Count; i++)
        {
            itemList[i].name = list[i].id.ToString();
            // The icon child is renamed to the item id so Tips can register it by that name. Once
            // renamed, it no longer matches "Icon", so later passes look it up through the name
            // FirNItem.ItemId gives.
            Transform transform = Common.GetChild(itemList[i].transform, "Icon");
            if (transform != null)
            {
                transform.name = list[i].item_id.ToString();
            }
            else
            {
                transform = Common.GetChild(itemList[i].transform, itemList[i].GetComponent<FirNItem>().ItemId.ToString());
                transform.name = list[i].item_id.ToString();
            }
            Tips.GetInstance().Register(transform.name);
            itemList[i].GetComponent<FirNItem>().ShowItem(list[i]);
        }
    }

    /// <summary>
    /// Same flow as ShowItemJingJiAnchor, with shop list 2 and the Token balance.
    /// </summary>
    public void ShowItemTiaozhanAnchor()
    {
        ResetBtn(ShopNType.TIAOZHAN);
        costIcon.spriteName = "gouipai";
        costLabel.text = GameData.GetInstance().Token.ToString("N0");
        int diomnPrice = Table.GetDiomnPrice();
        dimonLabel.text = diomnPrice.ToString();
        StartCoroutine("UpdateReflashTime");
        StopCoroutine("UpateZaRefreshTime");
        List<ShopDataItem> allList = ShopData.GetInstance().GetAllList(2);
        List<ShopDataItem> list = Sort.SortFirShopItems(allList);
        if (allList == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            itemList[i].name = list[i].id.ToString();
            Transform transform = Common.GetChild(itemList[i].transform, "Icon");
            if (transform != null)
            {
                transform.name = list[i].item_id.ToString();
            }
            else
            {
                transform = Common.GetChild(itemList[i].transform, itemList[i].GetComponent<FirNItem>().ItemId.ToString());
                transform.name = list[i].item_id.ToString();
            }
            Tips.GetInstance().Register(transform.name);
            itemList[i].GetComponent<FirNItem>().ShowItem(list[i]);
        }
    }

    /// <summary>
    /// Same flow as ShowItemJingJiAnchor, with shop list 4 and the GroupMoney balance.
    /// </summary>
    public void ShowItemGroupAnchor()
    {
        ResetBtn(ShopNType.GROUP);
        costIcon.spriteName = "juntuanbi";
        costLabel.text = GameData.GetInstance().GroupMoney.ToString("N0");
        int diomnPrice = Table.GetDiomnPrice();
        dimonLabel.text = diomnPrice.ToString();
        StartCoroutine("UpdateReflashTime");
        StopCoroutine("UpateZaRefreshTime");
        List<ShopDataItem> allList = ShopData.GetInstance().GetAllList(4);
        List<ShopDataItem> list = Sort.SortFirShopItems(allList);
        if (allList == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            itemList[i].name = list[i].id.ToString();
            Transform transform = Common.GetChild(itemList[i].transform, "Icon");
            if (transform != null)
            {
                transform.name = list[i].item_id.ToString();
            }
            else
            {
                transform = Common.GetChild(itemList[i].transform, itemList[i].GetComponent<FirNItem>().ItemId.ToString());
                transform.name = list[i].item_id.ToString();
            }
            Tips.GetInstance().Register(transform.name);
            itemList[i].GetComponent<FirNItem>().ShowItem(list[i]);
        }
    }

    /// <summary>
    /// Shows shop list 5 in pooled items laid out in grid, and lets Update start the diamond
    /// countdown by setting isCanShow.
    /// </summary>
    public void ShowDimonShopAnchor()
    {
        isCanShow = true;
        ResetBtn(ShopNType.DIMON);
        List<ShopDataItem> allList = ShopData.GetInstance().GetAllList(5);
        List<ShopDataItem> list = Sort.SortFirShopItems(allList);
        // Resizes the pool and empties it out of the grid before the items are reattached below.
        RestObj(list.Count);
        if (allList == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            dimonItemLis[i].name = list[i].id.ToString();
            Transform transform = Common.GetChild(dimonItemLis[i].transform, "Icon");
            if (transform != null)
            {
                transform.name = list[i].item_id.ToString();
            }
            else
            {
                transform = Common.GetChild(dimonItemLis[i].transform, dimonItemLis[i].GetComponent<FirNItem>().ItemId.ToString());
                transform.name = list[i].item_id.ToString();
            }
            // Each shown item is reattached under grid; parked extras stay under tempObj and out
            // of the layout.
            dimonItemLis[i].transform.localScale = Vector3.one;
            dimonItemLis[i].transform.parent = grid.transform;
            Tips.GetInstance().Register(transform.name);
            dimonItemLis[i].GetComponent<FirNItem>().ShowItem(list[i]);
        }
        // Row count for the panel fill, in groups of three: (n-1)/3 truncated, then 1 if that is
        // zero or less, otherwise plus one. So 3 items give 1 row, 4 give 2, 7 give 3, and 0 gives
        // 1.
        int num = (allList.Count - 1) / 3;
        if (num <= 0)
        {
            num = 1;
        }
        else
        {
            num++;
        }
        // The grid is laid out and the scroll view reset before the panel range is set from the
        // item count and the row count.
        grid.Reposition();
        uiscroll.ResetPosition();
        Common.SetPanelFillRange(uipanel, grid, allList.Count, num);
    }

    /// <summary>
    /// Records the tab in nowType, clears all four toggles, then selects one. DIMON and ZAHUO both
    /// select ZAHUOBtn, and a value with no case leaves all four cleared.
    /// </summary>
    private void ResetBtn(ShopNType shopType)
    {
        nowType = shopType;
        ZAHUOBtn.CancelSelect();
        JINGJIBtn.CancelSelect();
        TIAOZHANBtn.CancelSelect();
        GROUPBtn.CancelSelect();
        switch (shopType)
        {
            case ShopNType.JINJI:
                JINGJIBtn.value = true;
                break;
            case ShopNType.DIMON:
                ZAHUOBtn.value = true;
                break;
            case ShopNType.GROUP:
                GROUPBtn.value = true;
                break;
            case ShopNType.TIAOZHAN:
                TIAOZHANBtn.value = true;
                break;
            case ShopNType.ZAHUO:
                ZAHUOBtn.value = true;
                break;
        }
    }

    /// <summary>
    /// Refreshes one slot after a single-entry update. For a currency tab it first redraws the
    /// balance label, then finds the slot whose name equals the shop id and redraws it from
    /// ShopData. Only the first match is updated; an unknown id or a missing entry changes nothing.
    /// </summary>
    public void UpdateItem(int itemId)
    {
        if (nowType != ShopNType.DIMON)
        {
            if (nowType == ShopNType.GROUP)
            {
                costLabel.text = GameData.GetInstance().GroupMoney.ToString("N0");
            }
            else if (nowType == ShopNType.JINJI)
            {
                costLabel.text = GameData.GetInstance().Tobacco.ToString("N0");
            }
            else if (nowType == ShopNType.TIAOZHAN)
            {
                costLabel.text = GameData.GetInstance().Token.ToString("N0");
            }
            for (int i = 0; i < itemList.Count; i++)
            {
                if (!itemList[i].name.Equals(itemId.ToString()))
                {
                    continue;
                }
                ShopDataItem item = ShopData.GetInstance().GetItem(itemId);
                if (item != null)
                {
                    itemList[i].GetComponent<FirNItem>().ShowItem(item);
                }
                break;
            }
            return;
        }
        // The diamond tab matches against the pooled items instead and leaves costLabel alone.
        for (int j = 0; j < dimonItemLis.Count; j++)
        {
            if (!dimonItemLis[j].name.Equals(itemId.ToString()))
            {
                continue;
            }
            ShopDataItem item2 = ShopData.GetInstance().GetItem(itemId);
            if (item2 != null)
            {
                dimonItemLis[j].GetComponent<FirNItem>().ShowItem(item2);
            }
            break;
        }
    }

    /// <summary>
    /// Shows the current refresh price. If Diamond is at least the price, it asks for confirmation,
    /// naming SendRefresh on this gameObject as the confirm target; otherwise it opens the top-up
    /// box. A balance equal to the price counts as enough.
    /// </summary>
    public void RefreshItem()
    {
        int diomnPrice = Table.GetDiomnPrice();
        dimonLabel.text = diomnPrice.ToString();
        if (GameData.GetInstance().Diamond >= diomnPrice)
        {
            string desc = string.Format(GameLangrage.GetCharactor("1018"), diomnPrice);
            MessageBox.GetInstance().ShowImageMsgBox(GameObject.Find("UICamera"), "SendRefresh", base.gameObject, GameLangrage.GetCharactor("452"), desc);
        }
        else
        {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
        }
    }

    /// <summary>
    /// For currency tabs, the list is fetched again with nowType's numeric value as the shop key
    /// and pushed into the same slots. The diamond tab is rebuilt through ShowDimonShopAnchor.
    /// </summary>
    public void UpdateRefreshItem()
    {
        if (nowType != ShopNType.DIMON)
        {
            List<ShopDataItem> allList = ShopData.GetInstance().GetAllList((int)nowType);
            List<ShopDataItem> list = Sort.SortFirShopItems(allList);
            if (allList == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                itemList[i].name = list[i].id.ToString();
                Transform transform = Common.GetChild(itemList[i].transform, "Icon");
                if (transform != null)
                {
                    transform.name = list[i].item_id.ToString();
                }
                else
                {
                    transform = Common.GetChild(itemList[i].transform, itemList[i].GetComponent<FirNItem>().ItemId.ToString());
                    transform.name = list[i].item_id.ToString();
                }
                Tips.GetInstance().Register(transform.name);
                itemList[i].GetComponent<FirNItem>().ShowItem(list[i]);
            }
        }
        else
        {
            ShowDimonShopAnchor();
        }
    }

    /// <summary>
    /// Flags ShopData as refreshing, shows the connect UI and sends the refresh request keyed by
    /// the current tab.
    /// </summary>
    public void SendRefresh()
    {
        ShopData.GetInstance().IsRefresh = true;
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendMallShopRefreshRequestRequest((int)nowType);
    }

    /// <summary>
    /// Waits one second, then once per second shows the seconds left until
    /// ShopData.nextRefreshTime, measured against server time. It loops until stopped by name.
    /// </summary>
    private System.Collections.IEnumerator UpdateReflashTime()
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            long nowServerTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
            long nextRefreshTime = ShopData.GetInstance().nextRefreshTime;
            ShowTime(nextRefreshTime - nowServerTime);
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Same loop, but the value from GetNextDayTimeClock is passed to ShowTime as the remaining
    /// seconds.
    /// </summary>
    private System.Collections.IEnumerator UpateZaRefreshTime()
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            long timeNext = ShopData.GetInstance().GetNextDayTimeClock();
            ShowTime(timeNext);
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Formats seconds as hh:mm:ss, clamping negatives to zero. For example, 3725 splits into 1 h,
    /// 2 min and 5 s and shows 01:02:05. Hours are not wrapped, so 100 hours or more print three
    /// digits.
    /// </summary>
    private void ShowTime(long time)
    {
        if (time < 0L)
        {
            time = 0L;
        }
        long num = time / 3600;
        long num2 = (time - num * 3600) / 60;
        long num3 = time - num * 3600 - num2 * 60;
        string text = string.Empty;
        string text2 = string.Empty;
        string text3 = string.Empty;
        if (num == 0L)
        {
            text = "00";
        }
        else if (num < 10)
        {
            text = "0" + num;
        }
        else
        {
            text = num.ToString();
        }
        if (num2 == 0L)
        {
            text2 = "00";
        }
        else if (num2 < 10)
        {
            text2 = "0" + num2;
        }
        else
        {
            text2 = num2.ToString();
        }
        if (num3 == 0L)
        {
            text3 = "00";
        }
        else if (num3 < 10)
        {
            text3 = "0" + num3;
        }
        else
        {
            text3 = num3.ToString();
        }
        timeLabel.text = text + ":" + text2 + ":" + text3;
    }

    /// <summary>
    /// Same hh:mm:ss formatting as ShowTime, applied to GetDimonRefreshTime and written to
    /// dimonTimelabel.
    /// </summary>
    private void ShowDimonRefreshTime()
    {
        long time = 0L;
        time = ShopData.GetInstance().GetDimonRefreshTime();
        if (time < 0L)
        {
            time = 0L;
        }
        long num = time / 3600;
        long num2 = (time - num * 3600) / 60;
        long num3 = time - num * 3600 - num2 * 60;
        string text = string.Empty;
        string text2 = string.Empty;
        string text3 = string.Empty;
        if (num == 0L)
        {
            text = "00";
        }
        else if (num < 10)
        {
            text = "0" + num;
        }
        else
        {
            text = num.ToString();
        }
        if (num2 == 0L)
        {
            text2 = "00";
        }
        else if (num2 < 10)
        {
            text2 = "0" + num2;
        }
        else
        {
            text2 = num2.ToString();
        }
        if (num3 == 0L)
        {
            text3 = "00";
        }
        else if (num3 < 10)
        {
            text3 = "0" + num3;
        }
        else
        {
            text3 = num3.ToString();
        }
        dimonTimelabel.text = text + ":" + text2 + ":" + text3;
    }

    /// <summary>
    /// Dispatches shop messages: 137 rebuilds the current list, and 131 carries one shop id in
    /// ShopDataReflctive.ID to refresh a single slot.
    /// </summary>
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            case 137:
                UpdateRefreshItem();
                break;
            case 131:
                {
                    int iD = ((ShopDataReflctive)para).ID;
                    UpdateItem(iD);
                    break;
                }
            case 130:
                // 130 rebuilds only when ShopData has flagged ZeroUpdateTime and this panel is
                // active. Clearing the flag first means one rebuild per flag.
                if (ShopData.GetInstance().ZeroUpdateTime && base.gameObject.activeSelf)
                {
                    ShopData.GetInstance().ZeroUpdateTime = false;
                    UpdateRefreshItem();
                }
                break;
        }
    }
}
