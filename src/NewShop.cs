/*
 * A Unity shop window with three tabs. One is a general item grid filled from ShopData categories
 * 1, 2 and 3. One is a box tab. One is a first-charge tab with a refresh countdown, a free-refresh
 * counter and currency totals. General items are drawn on pooled prefab clones in shopObjItemList.
 * Before each fill, the pooled clones are parked under ConObj, and then as many as needed are
 * moved into shopGrid. Start registers UpdateProtocol for server messages, which re-draws single
 * items, shows box-open results, or rebuilds the first-charge tab after a refresh. A refresh
 * request only sets ShopData.IsRefresh. The rebuild happens when the first-charge list message
 * arrives and sees that flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CSProtoData;
using UnityEngine;

public class NewShop : MonoBehaviour, ISystemInterfaceUI
{
    private string systemName;
    private const string itemPath = "Art/UI/Shop/ShopNItem";
    public UIScrollView shopScrollView;
    public UIGrid shopGrid;
    public UIPanel panel;
    public UIToggle hotSellBtn;
    public UIToggle discountBtn;
    public UIToggle goBaoxBtn;
    public UIToggle priceBtn;
    public UIToggle firShopBtn;
    //所有道具
    public GameObject contanierOBj;
    /// <summary>
    /// Parking parent for pooled item clones that are not currently shown in shopGrid; ResetItem
    /// and CreateItem both put clones here.
    /// </summary>
    public GameObject ConObj;
    //宝箱
    public GameObject boxcontanierOBj;
    //首页
    public GameObject fircontanierOBj;
    public GameObject openBoxObj;
    public GameObject resObj;
    public GameObject noItemsObj;
    public GameObject goupaiObj;
    public GameObject xiangyanObj;
    public GameObject xunzhangObj;

    public UILabel goupaiInfoLabel;
    public UILabel xiangyanInfoLabel;
    public UILabel xunzhangInfoLabel;
    public UILabel goupaiLabel;
    public UILabel xiangyanLabel;
    public UILabel xunzhangLabel;
    public UILabel timeLabel;
    public UILabel dimonLabel;
    public GameObject dimonObj;
    public UILabel refreshLabel;
    public UITexture uitexture;
    private int typeShop = 1;
    /// <summary>
    /// Pool of general item clones, grown by CreateItem and never shrunk. Entry i draws the i-th
    /// entry of the current list, and the grid's children are always the first childCount entries
    /// of this list.
    /// </summary>
    private List<GameObject> shopObjItemList = new List<GameObject>();
    /// <summary>
    /// Current tab. UpdateItem uses it to pick which object list to search; every tab other than
    /// FIRSHOP searches the pooled list.
    /// </summary>
    private ShopNItemType shopnType;
    /// <summary>
    /// Box entries are not created here. The name of each GameObject is passed to
    /// ShopBoxItem.ShowItem as its id and is matched against ids from the server.
    /// </summary>
    public List<GameObject> boxObjItemList = new List<GameObject>();
    /// <summary>
    /// Fixed first-charge entries. ClickFirShopItem indexes this list once per first-charge item,
    /// so it needs at least as many entries as ShopData.GetFirList returns.
    /// </summary>
    public List<GameObject> firObjItemList = new List<GameObject>();
    private void Start()
    {
        this.shopnType = ShopNItemType.ALL;
        Common.AdjustScreenAspect(base.transform);
        // Registration makes UpdateProtocol receive SC_SYNC_SHOP, SC_OPEN_REFRESHK_BOX and
        // CS_GET_FIRST_CHARGE_LIST messages for as long as this object exists.
        ProtocolMessage.GetInstance().Register(base.gameObject, new UpdateProtocol(this.UpdateProtocol));
        this.SetBKTextureAspect();
        this.systemName = GameLangrage.GetCharactor("37");
        Common.AdjustTextureColor(this.uitexture,0.7f);
    }
    public string SystemName
    {
        get
        {
            return this.systemName;
        }
        set
        {
            this.systemName = value;
        }
    }
    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();

        // Algebraically the height reduces to 720 / aspect, for example 600 for an aspect of 1.2.
        // The width likewise reduces to about 1280, whatever the screen size.
        this.uitexture.height = Mathf.CeilToInt(720f / (float)Screen.height * (float)Screen.height / aspect);
        this.uitexture.width = Mathf.CeilToInt(1280f / (float)Screen.width * (float)Screen.width);
    }
    /// <summary>
    /// 点击热卖按钮
    /// </summary>
    public void CliceHotSellShop()
    {
        // The hot-sell button opens the box tab. This differs from ClickBaoxItem only in playing
        // no confirm sound.
        ShowBoxItem();
    }
    /// <summary>
    /// 点击所有道具按钮
    /// </summary>
    public void ClickAllItem()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        this.contanierOBj.SetActive(true);
        this.fircontanierOBj.SetActive(false);
        this.boxcontanierOBj.SetActive(false);
        shopnType = ShopNItemType.ALL;
        // Category 1 fills the tab that ResetBtn marks on hotSellBtn.
        List<ShopDataItem> allItems = ShopData.GetInstance().GetAllList(1);
        Sort.SortFirShopItems(allItems);
        // Parks every clone currently in the grid and grows the pool to at least allItems.Count.
        // It must run before the loop, which indexes the pool up to that count.
        ResetItem(allItems.Count, shopGrid.transform.childCount);
        ResetBtn(shopnType);
        if (allItems.Count>0)
        {
            this.noItemsObj.SetActive(false);
            for (int i = 0; i < allItems.Count; i++)
            {
                ShopItemN shopItem = this.shopObjItemList[i].GetComponent<ShopItemN>();
                this.shopObjItemList[i].transform.parent = this.shopGrid.transform;
                // The GameObject is named with the shop id so that UpdateItem can later find it by
                // name. The Icon child is renamed to the item_id, which is the key registered with
                // Tips, and ResetItem renames it back to "Icon".
                shopObjItemList[i].name = allItems[i].id.ToString();
                Common.ObjectReSet(shopObjItemList[i]);
                Transform iconObj = Common.GetChild(shopObjItemList[i].transform, "Icon", false);
                if (iconObj != null)
                {
                    iconObj.name = allItems[i].item_id.ToString();
                }
                shopItem.ShowItem(allItems[i]);
                Tips.GetInstance().Register(iconObj.name);
            }
            // Rows of three: counts 1–3 give (0..2)/3 = 0, so roll is 1. A count of 4 gives 1,
            // raised to 2. A count of 7 gives 2, raised to 3. For any non-empty list this equals
            // count / 3 rounded up.
            int roll = (allItems.Count - 1) / 3;
            if (roll <= 0)
                roll = 1;
            else
                roll += 1;
            
            Common.SetPanelFillRange(this.panel, this.shopGrid, allItems.Count, roll);
            // Scroll position is reset before the grid lays out the newly parented children.
            this.shopScrollView.ResetPosition();
            this.shopGrid.Reposition();
        }
        else
        {
            // Nothing has to be hidden here, because ResetItem already moved every clone out of
            // the grid.
            this.noItemsObj.SetActive(true);
        }
    }
    /// <summary>
    /// 重置按钮选中
    /// </summary>
    /// <param name="shopType"></param>
    private void ResetBtn(ShopNItemType shopType)
    {
        this.hotSellBtn.CancelSelect();
        this.discountBtn.CancelSelect();
        this.goBaoxBtn.CancelSelect();
        this.priceBtn.CancelSelect();
        this.firShopBtn.CancelSelect();
        switch(shopType)
        {
            case ShopNItemType.ALL:
                this.hotSellBtn.value = true;
                break;
            case ShopNItemType.DICSELL:
                this.discountBtn.value = true;
                break;
            case ShopNItemType.BAOXI:
                this.goBaoxBtn.value = true;
                break;
            case ShopNItemType.PRICE:
                this.priceBtn.value = true;
                break;
            case ShopNItemType.FIRSHOP:
                this.firShopBtn.value = true;
                break;
        }
    }
    /// <summary>
    /// 点击折扣道具
    /// </summary>
    public void ClickDisItem()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        this.contanierOBj.SetActive(true);
        this.fircontanierOBj.SetActive(false);
        this.boxcontanierOBj.SetActive(false);

        shopnType = ShopNItemType.DICSELL;
        // Category 2 is the discount list. The fill steps match ClickAllItem, except that the Tips
        // registration happens only when an Icon child is found.
        List<ShopDataItem> shopList = ShopData.GetInstance().GetAllList(2);
        Sort.SortFirShopItems(shopList);
        ResetItem(shopList.Count, shopGrid.transform.childCount);
        ResetBtn(shopnType);
        if (shopList.Count > 0)
        {
            this.noItemsObj.SetActive(false);
            for (int i = 0; i < shopList.Count; i++)
            {
                ShopItemN shopItem = shopObjItemList[i].GetComponent<ShopItemN>();
                shopObjItemList[i].transform.parent = this.shopGrid.transform;
                Common.ObjectReSet(shopObjItemList[i]);
                shopObjItemList[i].name = shopList[i].id.ToString();
                Transform iconObj = Common.GetChild(shopObjItemList[i].transform, "Icon", false);
                if (iconObj != null)
                {
                    iconObj.name = shopList[i].item_id.ToString();
                    Tips.GetInstance().Register(iconObj.name);
                }
                shopItem.ShowItem(shopList[i]);
            }
            int roll = (shopList.Count - 1) / 3;
            if (roll <= 0)
                roll = 1;
            else
                roll += 1;
            Common.SetPanelFillRange(this.panel, this.shopGrid, shopList.Count, roll);
            this.shopScrollView.ResetPosition();
            this.shopGrid.Reposition();
        }
        else
        {
            this.noItemsObj.SetActive(true);
        }
    }
    /// <summary>
    /// 显示宝箱道具
    /// </summary>
    public void ShowBoxItem()
    {
        this.contanierOBj.SetActive(false);
        this.fircontanierOBj.SetActive(false);
        this.boxcontanierOBj.SetActive(true);
        this.noItemsObj.SetActive(false);
        shopnType = ShopNItemType.BAOXI;
        ResetBtn(shopnType);

        for (int i = 0; i < boxObjItemList.Count; i++)
        {
            boxObjItemList[i].GetComponent<ShopBoxItem>().ShowItem(this.boxObjItemList[i].name);
        }
    }
    /// <summary>
    /// 点击宝箱道具
    /// </summary>
    public void ClickBaoxItem()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        this.contanierOBj.SetActive(false);
        this.fircontanierOBj.SetActive(false);
        this.boxcontanierOBj.SetActive(true);
        this.noItemsObj.SetActive(false);
        shopnType = ShopNItemType.BAOXI;
        ResetBtn(shopnType);

        for (int i = 0; i < boxObjItemList.Count; i++)
        {
            boxObjItemList[i].GetComponent<ShopBoxItem>().ShowItem(this.boxObjItemList[i].name);
        }
    }
    /// <summary>
    /// 点击价格道具
    /// </summary>
    public void ClickPriceItem()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        this.contanierOBj.SetActive(true);
        this.fircontanierOBj.SetActive(false);
        this.boxcontanierOBj.SetActive(false);
        shopnType = ShopNItemType.PRICE;
        // Category 3 fills the price tab with the same pool-and-grid steps as the other general
        // tabs.
        List<ShopDataItem> shopList = ShopData.GetInstance().GetAllList(3);
        Sort.SortFirShopItems(shopList);
        ResetItem(shopList.Count, shopGrid.transform.childCount);
        ResetBtn(shopnType);
        if (shopList.Count > 0)
        {
            this.noItemsObj.SetActive(false);
            for (int i = 0; i < shopList.Count; i++)
            {
                ShopItemN shopItem = shopObjItemList[i].GetComponent<ShopItemN>();
                shopObjItemList[i].transform.parent = shopGrid.transform;
                Common.ObjectReSet(shopObjItemList[i]);
                shopObjItemList[i].name = shopList[i].id.ToString();
                Transform iconObj = Common.GetChild(shopObjItemList[i].transform, "Icon", false);
                if (iconObj != null)
                {
                    iconObj.name = shopList[i].item_id.ToString();
                }
                shopItem.ShowItem(shopList[i]);
                Tips.GetInstance().Register(iconObj.name);
            }
            int roll = (shopList.Count - 1) / 3;
            if (roll <= 0)
                roll = 1;
            else
                roll += 1;
            Common.SetPanelFillRange(this.panel, this.shopGrid, shopList.Count, roll);
            this.shopScrollView.ResetPosition();
            this.shopGrid.Reposition();
        }
        else
        {
            this.noItemsObj.SetActive(true);
        }
    }
    /// <summary>
    /// 点击首充道具
    /// </summary>
    public void ClickFirShopItem()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        this.contanierOBj.SetActive(false);
        this.fircontanierOBj.SetActive(true);
        this.boxcontanierOBj.SetActive(false);
        List<ShopDataItem> firChargeShopList = ShopData.GetInstance().GetFirList();
        Sort.SortFirShopItems(firChargeShopList);
        this.shopnType = ShopNItemType.FIRSHOP;
        this.ResetBtn(shopnType);
        if (firChargeShopList.Count > 0)
        {
            noItemsObj.SetActive(false);
            for (int i = 0; i < firChargeShopList.Count; i++)
            {
                firObjItemList[i].name = firChargeShopList[i].id.ToString();
                // An earlier call may have renamed the Icon child to an item_id. In that case the
                // child is found again under the name of FirNItem.ItemId and renamed to the new
                // item_id.
                Transform iconObj = Common.GetChild(firObjItemList[i].transform, "Icon", false);
                if(iconObj!=  null)
                {
                    iconObj.name = firChargeShopList[i].item_id.ToString();
                }
                else
                {
                    iconObj = Common.GetChild(firObjItemList[i].transform, firObjItemList[i].GetComponent<FirNItem>().ItemId.ToString(), false);
                    iconObj.name = firChargeShopList[i].item_id.ToString();
                }
                Tips.GetInstance().Register(iconObj.name);
                firObjItemList[i].GetComponent<FirNItem>().ShowItem(firChargeShopList[i]);
            }
        }else
        {
            // With no first-charge items, the container is hidden as well and only the empty
            // notice shows.
            this.fircontanierOBj.SetActive(false);
            this.noItemsObj.SetActive(true);
        }
        
        // "N0" gives group separators and no decimals, for example 12345 becomes "12,345" under an
        // English culture.
        this.goupaiLabel.text = GameData.GetInstance().Token.ToString("N0");
        this.xiangyanLabel.text = GameData.GetInstance().Tobacco.ToString("N0");
        this.xunzhangLabel.text = GameData.GetInstance().GroupMoney.ToString("N0");
        StartCoroutine(UpdateReflashTime());
        // While free refreshes remain, localized text 1014 is shown with the remaining and maximum
        // counts. Otherwise the diamond price from Table.GetDiomnPrice is shown next to dimonObj.
        if(ShopData.GetInstance().RefreshTimes>0)
        {
            this.dimonObj.SetActive(false);
            refreshLabel.text = string.Format(GameLangrage.GetCharactor("1014"), ShopData.GetInstance().RefreshTimes, ShopData.GetInstance().MaxFreeRefreshTimes);
        }
        else
        {
            this.dimonObj.SetActive(true);
            this.refreshLabel.text = string.Empty;
            int resultDimon = Table.GetDiomnPrice();
            this.dimonLabel.text = resultDimon.ToString();
        }
    }
    /// <summary>
    /// 显示沟牌产出描述
    /// </summary>
    public void ShowGouPaiFrom()
    {
        if(!this.goupaiObj.activeSelf)
        {
            this.goupaiObj.SetActive(true);
            string s = Table.GetResFrom(41990009);
            this.goupaiInfoLabel.text = s;
        }
        else
        {
            this.goupaiObj.SetActive(false);
        }
    }
    /// <summary>
    /// 显示香烟产出
    /// </summary>
    public void ShowXiangYan()
    {
        if(!this.xiangyanObj.activeSelf)
        {
            this.xiangyanObj.SetActive(true);
            string s = Table.GetResFrom(41990011);
            this.xiangyanInfoLabel.text = s;
        }
        else
        {
            this.xiangyanObj.SetActive(false);
        }
    }
    /// <summary>
    /// 显示勋章产出
    /// </summary>
    public void ShowXunzhang()
    {
        if(!this.xunzhangObj.activeSelf)
        {
            this.xunzhangObj.SetActive(true);
            string s = Table.GetResFrom(41990012);
            this.xunzhangInfoLabel.text = s;
        }
        else
        {
            this.xunzhangObj.SetActive(false);
        }
    }
    /// <summary>
    /// 重置道具
    /// </summary>
    public void ResetItem(int count, int gridCount)
    {
        for (int i = 0; i < gridCount; i++)
        {
            this.shopObjItemList[i].transform.parent = ConObj.transform;
            Transform icon = Common.GetChild(this.shopObjItemList[i].transform, this.shopObjItemList[i].GetComponent<ShopItemN>().ItemId.ToString(), true);
            if (icon != null)
            {
                icon.name = "Icon";
            }
        }
        if (this.shopObjItemList.Count < count)
        {
            int dValue = count - this.shopObjItemList.Count;
            for (int i = 0; i < dValue; i++)
            {
                CreateItem();
            }
        }
    }
    /// <summary>
    /// 动态创建道具
    /// </summary>
    public void CreateItem()
    {
        GameObject tmp = ResourceLoadManage.GetInstance().CloneResource("Art/UI/Shop/ShopNItem", Vector3.zero, Quaternion.identity) as GameObject;
        Common.ObjectReSet(tmp);
        tmp.transform.localPosition = Vector3.zero;
        tmp.transform.localScale = Vector3.one;
        tmp.transform.parent = ConObj.gameObject.transform;
        this.shopObjItemList.Add(tmp);
    }
    /// <summary>
    /// Waits one second, then updates the countdown once a second for as long as the coroutine
    /// runs. The difference is treated as seconds by ShowTime.
    /// </summary>
    private IEnumerator UpdateReflashTime()
    {
        yield return new WaitForSeconds(1.0f);
        while(true)
        {
            long serverTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
            long reflashTime = ShopData.GetInstance().nextRefreshTime;
            this.ShowTime(reflashTime - serverTime);
            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// 显示时间
    /// </summary>
    private void ShowTime(long time)
    {
        // Times already past are shown as 00：00：00.
        if(time<0)
        {
            time = 0;
        }
        long fen, miao,shi;
        // For example, 3725 gives 1 hour, 2 minutes and 5 seconds, shown as "01：02：05". Hours are
        // not capped, so 100000 gives "27：46：40".
        shi = time / 3600;
        fen = (time - shi * 3600) / 60;
        miao = time - shi * 3600 - fen * 60;
        string shiString = string.Empty;
        string fenString = string.Empty;
        string miaoString = string.Empty;
        if (shi == 0)
            shiString = "00";
        else if (shi < 10)
            shiString = "0" + shi.ToString();
        else
            shiString = shi.ToString();
        if (fen == 0)
            fenString = "00";
        else if (fen < 10)
            fenString = "0" + fen.ToString();
        else
            fenString = fen.ToString();
        if (miao == 0)
            miaoString = "00";
        else if (miao < 10)
            miaoString = "0" + miao.ToString();
        else
            miaoString = miao.ToString();
        // The parts are joined with the full-width colon character.
        this.timeLabel.text = shiString + "：" + fenString + "：" + miaoString;
    }
    /// <summary>
    /// 更新道具
    /// </summary>
    public void UpdateItem(int id)
    {
        if(this.shopnType == ShopNItemType.FIRSHOP)
        {
            for (int i = 0; i < firObjItemList.Count; i++)
            {
                if (firObjItemList[i].name.Equals(id.ToString()))
                {
                    ShopDataItem updateItem = ShopData.GetInstance().GetFirItem(id);
                    this.firObjItemList[i].GetComponent<FirNItem>().ShowItem(updateItem);
                    break;
                }
            }
            // Repeats the counter and price logic of ClickFirShopItem, since a purchase or refresh
            // can change the free refresh count and the currency totals.
            if (ShopData.GetInstance().RefreshTimes > 0)
            {
                this.dimonObj.SetActive(false);
                refreshLabel.text = string.Format(GameLangrage.GetCharactor("1014"), ShopData.GetInstance().RefreshTimes, ShopData.GetInstance().MaxFreeRefreshTimes);
            }
            else
            {
                this.dimonObj.SetActive(true);
                this.refreshLabel.text = string.Empty;
                int resultDimon = Table.GetDiomnPrice();
                this.dimonLabel.text = resultDimon.ToString();
            }
            this.goupaiLabel.text = GameData.GetInstance().Token.ToString("N0");
            this.xiangyanLabel.text = GameData.GetInstance().Tobacco.ToString("N0");
            this.xunzhangLabel.text = GameData.GetInstance().GroupMoney.ToString("N0");
        }
        else
        {
            for (int i = 0; i < shopObjItemList.Count; i++)
            {
                if (shopObjItemList[i].name.Equals(id.ToString()))
                {
                    ShopDataItem updateItem = ShopData.GetInstance().GetItem(id);
                    shopObjItemList[i].GetComponent<ShopItemN>().ShowItem(updateItem);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// When free refreshes remain, this only sets IsRefresh and shows the connect UI. The rebuild
    /// happens in UpdateProtocol when the first-charge list arrives. A paid refresh first asks for
    /// confirmation if the player's Diamond is at least the price, and otherwise opens the recharge
    /// box.
    /// </summary>
    public void RefreshFirShop()
    {
        if(ShopData.GetInstance().RefreshTimes > 0)
        {
            ShopData.GetInstance().IsRefresh = true;
            Common.ShowConnectUI(true, false);
        }
        else
        {
            int resultDimon = Table.GetDiomnPrice();
            if (GameData.GetInstance().Diamond >= resultDimon)
            {
                string str3 = string.Format(GameLangrage.GetCharactor("1018"), resultDimon.ToString());
                // The confirmation calls back by the method name "SendRefresh" on this GameObject.
                MessageBox.GetInstance().ShowImageMsgBox(GameObject.Find("UICamera"), "SendRefresh", base.gameObject, GameLangrage.GetCharactor("452"), str3, SpeckalMessageBoxType.NULL);
            }
            else
            {
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
            }
        }
        
    }
    /// <summary>
    /// Invoked by name from the confirmation box, so the name must match the string passed in
    /// RefreshFirShop. It does the same as a free refresh.
    /// </summary>
    public void SendRefresh()
    {
        ShopData.GetInstance().IsRefresh = true;
        Common.ShowConnectUI(true, false);
    }
    /// <summary>
    /// 显示宝箱结果
    /// </summary>
    /// <param name="rewardInfo"></param>
    /// <param name="id"></param>
    private void ShowOpenBoxReward(CSProtoData.RewardInfo rewardInfo, int id)
    {
        this.openBoxObj.SetActive(true);
        for (int i = 0; i < this.boxObjItemList.Count; i++)
        {
            if (this.boxObjItemList[i].name.Equals(id.ToString()))
            {
                this.boxObjItemList[i].GetComponent<ShopBoxItem>().ShowItem(id.ToString());                
                break;
            }
        }
    }
    /// <summary>
    /// Casts para to ShopDataReflctive for the sync and box-open messages. The first-charge list
    /// message rebuilds the tab only when a refresh was requested here, and the flag is cleared
    /// after the rebuild.
    /// </summary>
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int currentCMD = para.CMD;
        switch (currentCMD)
        {
            case (int)CSDefine.CSProtocol.SC_SYNC_SHOP://更新商城数据
                int shopId = ((ShopDataReflctive)para).ID;
                this.UpdateItem(shopId);
                break;
            case (int)CSDefine.CSProtocol.SC_OPEN_REFRESHK_BOX://打开宝箱结果返回
                CSProtoData.RewardInfo rewardInfo = ((ShopDataReflctive)para).Rewardinfo;
                int openShopId = ((ShopDataReflctive)para).ID;
                this.ShowOpenBoxReward(rewardInfo, openShopId);
                break;
            case (int)CSDefine.CSProtocol.CS_GET_FIRST_CHARGE_LIST:
                if(ShopData.GetInstance().IsRefresh)
                {
                    this.ClickFirShopItem();
                    ShopData.GetInstance().IsRefresh = false;
                }
                break;
        }
    }
}
