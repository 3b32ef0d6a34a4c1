/*
 * Holds the client's mall state as a lazily created singleton: shop offers, first-shop offers,
 * limited gifts and rebates, each rebuilt or trimmed by a Set... handler from a protobuf response.
 * Successful purchases write the server's remaining balance into GameData according to the
 * resource type and lower the per-offer limits; failures show error-code text in a message box.
 * Most handlers then publish the shared shopDataReflctive through ProtocolMessage after setting
 * CMD and the relevant id. A clock named BattleMacket, created by RegisterRefreshTimeClock, calls
 * GetBattleMarketInfo when it is due. That call sets ZeroUpdateTime and requests mall info again,
 * so the following SetDate notifies listeners and schedules the next refresh four hours ahead.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ShopData
{
    private ShopData()
    {
        // Every list exists from construction, so the handlers can call Count, Clear and Add on
        // them without null checks.
        this.shopDataReflctive = new ShopDataReflctive();
        this.shopDataList = new List<ShopDataItem>();
        this.boxDataList = new List<BoxDataItem>();
        this.firShopList = new List<ShopDataItem>();
        this.giftsList = new List<GiftsItem>();
        this.rebateInfoList = new List<RebateInfo>();
    }

    public delegate void ChangeBuyBack(int id);

    public delegate void CreatshopList();

    public delegate void CreatVipshopList();

    public delegate void ShowGeftItemMore(int itemid);

    public delegate void ShowshopList();

    // Fields
    public const int maxFreeRefreshTimes = 3;
    /// <summary>
    /// Main offer list, grouped by shopType: SetDate replaces all of it, and
    /// SetMallShopRefreshResponse swaps out one type.
    /// </summary>
    public List<ShopDataItem> shopDataList;
    public List<BoxDataItem> boxDataList;
    /// <summary>
    /// Filled only by AddFirShopData; GetFirList hands out this live list.
    /// </summary>
    public List<ShopDataItem> firShopList;
    private List<GiftsItem> giftsList;
    private List<RebateInfo> rebateInfoList;
    public ShowGeftItemMore showGeftItem;
    public ShowshopList showShop;
    public CreatshopList createShopList;
    public CreatVipshopList createVIpShopList;
    public ChangeBuyBack changeBuuBack;
    /// <summary>
    /// Exposed through RefreshTimes; no method in this class changes it.
    /// </summary>
    private int refreshTtimes;
    /// <summary>
    /// Absolute server time in seconds of the next scheduled mall refresh, recomputed by every
    /// RegisterRefreshTimeClock call even when the clock already exists.
    /// </summary>
    public long nextRefreshTime;
    private bool isRefresh;
    /// <summary>
    /// Read by SetBuyBoxResponse to choose between using a key item and taking the diamond balance;
    /// reset to false once a key has been used.
    /// </summary>
    private bool isOpenByKye;
    /// <summary>
    /// When true, SetDate notifies listeners and GetnextRefreshSecond uses the fixed four-hour
    /// interval; set by GetBattleMarketInfo and SendUpdateSHopItem.
    /// </summary>
    private bool zeroUpdateTime;
    public ShopDataReflctive shopDataReflctive;
    private static ShopData shopData;

    // Properties
    public int MaxFreeRefreshTimes
    {
        get
        {
            return maxFreeRefreshTimes;
        }
    }

    public int RefreshTimes
    {
        get
        {
            return this.refreshTtimes;
        }
        set
        {
            this.refreshTtimes = value;
        }
    }

    public bool IsRefresh
    {
        get
        {
            return this.isRefresh;
        }
        set
        {
            this.isRefresh = value;
        }
    }

    public bool IsOpenByKye
    {
        get
        {
            return this.isOpenByKye;
        }
        set
        {
            this.isOpenByKye = value;
        }
    }

    public bool ZeroUpdateTime
    {
        get
        {
            return this.zeroUpdateTime;
        }
        set
        {
            this.zeroUpdateTime = value;
        }
    }

    // Methods
    public static ShopData GetInstance()
    {
        // Lazy creation: the constructor runs only on first access.
        if (shopData == null)
        {
            shopData = new ShopData();
        }
        return shopData;
    }

    public void SetDate(int cmd, MemoryStream stream)
    {
        // Called before parsing so that it runs on both the success and the failure path.
        Common.ShowConnectUI(false, false);
        CSProtoData.MallInfoResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.MallInfoResponse>(stream);
        // The whole response is serialized to JSON and logged before success is checked.
        string json = LitJson.JsonMapper.ToJson(response);
        Debug.Log(json);
        if (response.success)
        {
            // A null items field leaves the old list untouched, while a present one, even if
            // empty, replaces it completely.
            if (response.items != null)
            {
                if (this.shopDataList.Count > 0)
                {
                    this.shopDataList.Clear();
                }
                int num2 = 0;
                while (num2 < response.items.Count)
                {
                    this.AddShopData(response.items[num2]);
                    num2++;
                }
            }
            // The refresh clock is registered on every successful load, but listeners get a notice
            // only when ZeroUpdateTime is set.
            this.RegisterRefreshTimeClock();
            if (this.ZeroUpdateTime)
            {
                this.shopDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(this.shopDataReflctive);
            }
        }
        else
        {
            string ErrorCodeTableData = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), "", null, ErrorCodeTableData, null, "", "", "", SpeckalMessageBoxType.NULL);
        }
    }

    public void SetBuyItemResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        CSProtoData.BuyItemResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.BuyItemResponse>(stream);
        if (response.success)
        {
            // res_type selects which balance takes the server's remain value: 3 diamond, 4 gold, 9
            // token, 11 tobacco, 12 group money; any other type leaves the balances unchanged.
            if (response.res_type == 3)
            {
                GameData.GetInstance().Diamond = response.remain;
            }
            else if (response.res_type == 4)
            {
                GameData.GetInstance().Gold = response.remain;
            }
            else if (response.res_type == 9)
            {
                GameData.GetInstance().Token = response.remain;
            }
            else if (response.res_type == 11)
            {
                GameData.GetInstance().Tobacco = response.remain;
            }
            else if (response.res_type == 12)
            {
                GameData.GetInstance().GroupMoney = response.remain;
            }
            // GetItem returns a copy, or a blank item when the id is unknown, so the message is
            // built from that copy; ReduceTimes then lowers the limit on the stored entry.
            ShopDataItem Item = GetItem(response.id);
            if (Item != null)
            {
                ItemInfo itemInfo;
                Table.GetItemInfo(Item.item_id, out itemInfo);
                string str2 = GameLangrage.GetCharactor("434") + " " + itemInfo.ItemName + " x" + Item.count.ToString();
                Message.ShowMessage(str2);
            }
            this.ReduceTimes(response.id, response.type);
            this.shopDataReflctive.ID = response.id;
            this.shopDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(this.shopDataReflctive);
        }
        else
        {
            string ErrorCodeTableData = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), "", null, ErrorCodeTableData, null, "", "", "", SpeckalMessageBoxType.NULL);
        }
    }

    public void SetRes(int id, int remain)
    {
        // Uses the same balance mapping as a purchase but only for types 9, 11 and 12, chosen by
        // the res_type of the first first-shop offer with this id; when no offer matches, nothing
        // changes.
        int num = 0;
        while (num < firShopList.Count)
        {
            if (firShopList[num].id == id)
            {
                if (firShopList[num].res_type == 9)
                {
                    GameData.GetInstance().Token = remain;
                }
                else if (firShopList[num].res_type == 11)
                {
                    GameData.GetInstance().Tobacco = remain;
                }
                else if (firShopList[num].res_type == 12)
                {
                    GameData.GetInstance().GroupMoney = remain;
                }
                break;
            }
            num++;
        }
    }

    public void SetBuyBoxResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        CSProtoData.BuyBoxResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.BuyBoxResponse>(stream);
        if (response.success)
        {
            // When opened with a key, the item named by the box's keyId loses one unit if any are
            // held, and the flag is cleared so the next box is paid from the diamond balance in
            // remain.
            if (this.IsOpenByKye)
            {
                BoxDataItem openBoxItem = GetOpenBoxItem(response.id.ToString());
                Item tobaccoItem = ItemData.GetInstance().GetServerIDItem(openBoxItem.keyId);
                if (tobaccoItem.Count > 0)
                {
                    ItemData.GetInstance().UpdateItemTyID(openBoxItem.keyId, tobaccoItem.Count - 1);
                }
                this.IsOpenByKye = false;
            }
            else
            {
                GameData.GetInstance().Diamond = response.remain;
            }
            // Balances are requested from the server again after either kind of opening, and the
            // reward travels on the notice.
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            this.shopDataReflctive.ID = response.id;
            this.shopDataReflctive.Rewardinfo = response.reward;
            this.shopDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(this.shopDataReflctive);
        }
        else
        {
            string ErrorCodeTableData = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), "", null, ErrorCodeTableData, null, "", "", "", SpeckalMessageBoxType.NULL);
        }
    }

    public void SetLimitGiftResponse(int cmd, MemoryStream stream)
    {
        // Unlike the purchase handlers, this one makes no connect-UI call and sends no notice; a
        // non-null giftInfos list replaces giftsList.
        CSProtoData.LimitGiftResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.LimitGiftResponse>(stream);
        if (response.success)
        {
            if (response.giftInfos != null)
            {
                if (this.giftsList.Count > 0)
                {
                    this.giftsList.Clear();
                }
                int num2 = 0;
                while (num2 < response.giftInfos.Count)
                {
                    this.SetGiftInfo(response.giftInfos[num2]);
                    num2++;
                }
            }
        }
        else
        {
            string ErrorCodeTableData = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), "", null, ErrorCodeTableData, null, "", "", "", SpeckalMessageBoxType.NULL);
        }
    }

    public void SetRebateInfoResponse(int cmd, MemoryStream stream)
    {
        CSProtoData.RebateInfoResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.RebateInfoResponse>(stream);
        if (response.success)
        {
            // The list is cleared on every successful response, so a response with a null list
            // leaves it empty.
            if (this.rebateInfoList.Count > 0)
            {
                this.rebateInfoList.Clear();
            }
            if (response.list != null)
            {
                int num2 = 0;
                while (num2 < response.list.Count)
                {
                    this.SetRebateItem(response.list[num2]);
                    num2++;
                }
            }
        }
        else
        {
            string ErrorCodeTableData = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), "", null, ErrorCodeTableData, null, "", "", "", SpeckalMessageBoxType.NULL);
        }
    }

    public void SetRebateNotify(int cmd, MemoryStream stream)
    {
        CSProtoData.RebateNotify response = ProtoBuf.Serializer.Deserialize<CSProtoData.RebateNotify>(stream);
        // An entry is dropped only when its id matches and the remaining cnt is 0 or less; the
        // notice goes out in every case, including when id is 0 or less.
        if (response.id > 0)
        {
            int num = 0;
            while (num < this.rebateInfoList.Count)
            {
                if ((this.rebateInfoList[num].id == response.id) && (response.cnt <= 0))
                {
                    this.rebateInfoList.RemoveAt(num);
                    break;
                }
                num++;
            }
        }
        this.shopDataReflctive.CMD = cmd;
        ProtocolMessage.GetInstance().Notice(this.shopDataReflctive);
    }

    private void SetRebateItem(CSProtoData.RebateInfo info)
    {
        // A null info adds nothing. Each repeated field is copied into a new list, so the stored
        // entry does not share the message's lists, and a null field leaves that member
        // unassigned; p is stored as per.
        if (info != null)
        {
            RebateInfo item = new RebateInfo();
            item.id = info.id;
            if (info.item_id != null)
            {
                item.item_id = new List<int>();
                item.item_id.AddRange(info.item_id);
            }
            if (info.item_cnt != null)
            {
                item.item_cnt = new List<int>();
                item.item_cnt.AddRange(info.item_cnt);
            }
            if (info.res_type != null)
            {
                item.res_type = new List<int>();
                item.res_type.AddRange(info.res_type);
            }
            if (info.res_cnt != null)
            {
                item.res_cnt = new List<int>();
                item.res_cnt.AddRange(info.res_cnt);
            }
            item.start_time = info.start_time;
            item.end_time = info.end_time;
            item.re = info.re;
            item.per = info.p;
            item.times = info.times;
            this.rebateInfoList.Add(item);
        }
    }

    public void SetBuyGiftResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        CSProtoData.BuyGiftResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.BuyGiftResponse>(stream);
        if (response.success)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("434"));
            // The clock named by the product id is removed if one exists.
            if (ClockTimerManager.GetInstance().HasClock(response.product_id))
            {
                ClockTimerManager.GetInstance().RemoveClock(response.product_id);
            }
            // When the response carries a gift with a different id, the bought entry is dropped if
            // its buyTiems is 0 or more and the returned gift is appended: product "101" with gift
            // id 102 turns entry 101 into 102. A returned gift with the same id leaves the list as
            // it is, and no gift at all only drops the entry.
            if (response.gift != null)
            {
                if (!response.product_id.Equals(response.gift.id.ToString()))
                {
                    int num2 = 0;
                    while (num2 < this.giftsList.Count)
                    {
                        if (this.giftsList[num2].id.ToString().Equals(response.product_id))
                        {
                            if (this.giftsList[num2].buyTiems >= 0)
                            {
                                this.giftsList.RemoveAt(num2);
                            }
                            break;
                        }
                        num2++;
                    }
                    this.SetGiftInfo(response.gift);
                }
            }
            else
            {
                int num3 = 0;
                while (num3 < this.giftsList.Count)
                {
                    if (this.giftsList[num3].id.ToString().Equals(response.product_id))
                    {
                        if (this.giftsList[num3].buyTiems >= 0)
                        {
                            this.giftsList.RemoveAt(num3);
                        }
                        break;
                    }
                    num3++;
                }
            }
            this.shopDataReflctive.ItemId = response.product_id;
            this.shopDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(this.shopDataReflctive);
        }
        else
        {
            string ErrorCodeTableData = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), "", null, ErrorCodeTableData, null, "", "", "", SpeckalMessageBoxType.NULL);
        }
    }

    private void SetGiftInfo(CSProtoData.LimitGiftInfo giftInfo)
    {
        // A null giftInfo adds nothing; otherwise the repeated fields are appended to the new
        // item's own lists and the item goes to the end of giftsList.
        GiftsItem item = new GiftsItem();
        if (giftInfo != null)
        {
            item.id = giftInfo.id;
            item.level = giftInfo.index;
            item.type = giftInfo.type;
            item.time = giftInfo.time;
            item.buyTiems = giftInfo.cnt;
            item.funcType = giftInfo.func;
            item.itemid.AddRange(giftInfo.item_id);
            item.item_cnt.AddRange(giftInfo.item_cnt);
            item.res_type.AddRange(giftInfo.res_type);
            item.res_cnt.AddRange(giftInfo.res_cnt);
            item.position = giftInfo.position;
            this.giftsList.Add(item);
        }
    }

    private void GetBattleMarketInfo(long count)
    {
        // Callback of the BattleMacket clock; its argument is ignored. Setting both flags makes
        // the coming SetDate notify listeners and schedule the next refresh four hours away, and
        // lets SetMallShopRefreshResponse show errors.
        this.isRefresh = true;
        this.ZeroUpdateTime = true;
        GameServerNetProcess.GetInstance().SendMallInfoRequest();
    }

    private long GetnextRefreshSecond()
    {
        // Returns an absolute server time in seconds. With ZeroUpdateTime set it is now plus
        // 14400; otherwise it aims at the next hour divisible by four. Example at 13:20:30: hour %
        // 4 is 1, so 2*3600 + 40*60 + 30 = 9630 seconds, which lands at 16:01:00.
        long num = 0L;
        long cureentTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
        if (this.ZeroUpdateTime)
        {
            num = 14400L + cureentTime;
        }
        else
        {
            System.DateTime time2 = ActivityData.GetInstance().ConvertLongDateTime(cureentTime);
            int num3 = (4 - (time2.Hour % 4)) - 1;
            int num4 = 60 - time2.Minute;
            int num5 = 60 - time2.Second;
            num = ((((num3 * 3600) + (num4 * 60)) + num5) + cureentTime);
        }
        return num;
    }

    public void SetMallShopRefreshResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        CSProtoData.MallShopRefreshResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.MallShopRefreshResponse>(stream);
        string json = LitJson.JsonMapper.ToJson(response);
        Debug.Log(json);
        if (response.success)
        {
            // The refresh cost is subtracted on the client using the table's diamond price, not
            // read as a balance from the response.
            int diomnPrice = Table.GetDiomnPrice();
            GameData.GetInstance().Diamond = GameData.GetInstance().Diamond - diomnPrice;
            // Walks the list backwards so removing an entry does not shift the entries still to be
            // checked; only offers of the refreshed type are removed before the new ones are
            // added.
            int num3 = this.shopDataList.Count;
            while (num3 > 0)
            {
                if (this.shopDataList[num3 - 1].shopType == response.type)
                {
                    this.shopDataList.Remove(this.shopDataList[num3 - 1]);
                }
                num3--;
            }
            int num = 0;
            while (num < response.shops.Count)
            {
                this.AddShopData(response.shops[num]);
                num++;
            }
            this.RegisterRefreshTimeClock();
            this.shopDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(this.shopDataReflctive);
        }
        else if (this.IsRefresh)
        {
            // Errors are shown only while IsRefresh is set; otherwise a failed refresh changes
            // nothing and shows nothing.
            string ErrorCodeTableData = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), "", null, ErrorCodeTableData, null, "", "", "", SpeckalMessageBoxType.NULL);
        }
    }

    private void RegisterRefreshTimeClock()
    {
        // nextRefreshTime is recomputed each time, but the clock is created only when none named
        // BattleMacket exists, so an existing clock keeps the due time it was created with.
        this.nextRefreshTime = this.GetnextRefreshSecond();
        if (!ClockTimerManager.GetInstance().HasClock("BattleMacket"))
        {
            ClockTimerManager.GetInstance().CreateClock(this.nextRefreshTime, false, new ClockItem.changeData(this.GetBattleMarketInfo), 0x61a8L, "BattleMacket");
        }
    }

    public long GetNextDayTimeClock()
    {
        // Counts the current server milliseconds from a fixed base date to get a calendar time
        // without time-zone conversion, moves to the start of the following day and returns the
        // gap in seconds plus 2. Example: at 23:00:00 the gap is 3600 s, so 3602 is returned;
        // fractions of a second are dropped by the long division.
        double currentMiliTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
        System.DateTime date = new System.DateTime(0x7b2, 1, 1);
        date = date.AddMilliseconds(currentMiliTime);
        date = date.AddDays(1.0);
        System.DateTime nextDay = new System.DateTime(date.Year, date.Month, date.Day);
        System.TimeSpan span = nextDay.Subtract(new System.DateTime(0x7b2, 1, 1));
        return (((long)(span.TotalMilliseconds - currentMiliTime)) / 1000L) + 2L;
    }

    private void ReduceTimes(int id, int type)
    {
        // Lowers limit_count of the first offer with this id; a negative count is left as it is,
        // and an unknown id changes nothing.
        for (int i = 0; i < this.shopDataList.Count; i++)
        {
            if (this.shopDataList[i].id == id)
            {
                if (this.shopDataList[i].limit_count < 0)
                {
                    return;
                }
                this.shopDataList[i].limit_count--;
                return;
            }
        }
    }

    public ShopDataItem GetItem(int itemId)
    {
        // Returns a field-by-field copy made by SetShopDataItem, so edits to the result do not
        // reach shopDataList; an unknown id returns a blank item, not null.
        ShopDataItem item = new ShopDataItem();
        for (int i = 0; i < this.shopDataList.Count; i++)
        {
            if (this.shopDataList[i].id == itemId)
            {
                item = this.SetShopDataItem(this.shopDataList[i]);
                break;
            }
        }
        return item;
    }

    public ShopDataItem GetFirItem(int itemId)
    {
        // Same lookup and copy as GetItem, over firShopList.
        ShopDataItem item = new ShopDataItem();
        for (int i = 0; i < this.firShopList.Count; i++)
        {
            if (this.firShopList[i].id == itemId)
            {
                item = this.SetShopDataItem(this.firShopList[i]);
                break;
            }
        }
        return item;
    }

    /// <summary>
    /// Adds to firShopList in the same way AddShopData adds to shopDataList.
    /// </summary>
    public void AddFirShopData(CSProtoData.MallShopInfo itemInfoTemp)
    {
        ShopDataItem item = new ShopDataItem();
        item.id = itemInfoTemp.id;
        item.shopType = itemInfoTemp.type;
        item.item_id = itemInfoTemp.item_id;
        item.count = itemInfoTemp.count;
        item.res_cnt = itemInfoTemp.res_cnt;
        item.res_type = itemInfoTemp.res_type;
        item.limit_count = itemInfoTemp.limit_cnt;
        this.firShopList.Add(item);
    }

    public void AddShopData(CSProtoData.MallShopInfo itemInfoTemp)
    {
        // Copies the message fields into a new entry; limit_cnt becomes limit_count, which
        // ReduceTimes lowers after each purchase.
        ShopDataItem item = new ShopDataItem();
        item.id = itemInfoTemp.id;
        item.shopType = itemInfoTemp.type;
        item.item_id = itemInfoTemp.item_id;
        item.count = itemInfoTemp.count;
        item.res_cnt = itemInfoTemp.res_cnt;
        item.res_type = itemInfoTemp.res_type;
        item.limit_count = itemInfoTemp.limit_cnt;
        this.shopDataList.Add(item);
    }

    public ShopDataItem SetShopDataItem(ShopDataItem item)
    {
        // Builds and returns a new item with the seven fields copied, leaving the argument
        // unchanged; GetItem, GetFirItem and the type lists rely on this copy.
        ShopDataItem item2 = new ShopDataItem();
        item2.id = item.id;
        item2.shopType = item.shopType;
        item2.item_id = item.item_id;
        item2.count = item.count;
        item2.res_cnt = item.res_cnt;
        item2.res_type = item.res_type;
        item2.limit_count = item.limit_count;
        return item2;
    }

    public List<ShopDataItem> GetTypeSellList(int type, int shopType)
    {
        List<ShopDataItem> list = new List<ShopDataItem>();
        return list;
    }

    public List<ShopDataItem> GetBaoxList()
    {
        // Copies of the offers with shopType 2; GetPriceList and GetCostList do the same for types
        // 3 and 4.
        List<ShopDataItem> list = new List<ShopDataItem>();
        for (int i = 0; i < this.shopDataList.Count; i++)
        {
            if (this.shopDataList[i].shopType == 2)
            {
                ShopDataItem item = this.SetShopDataItem(this.shopDataList[i]);
                list.Add(item);
            }
        }
        return list;
    }

    public List<ShopDataItem> GetPriceList()
    {
        List<ShopDataItem> list = new List<ShopDataItem>();
        for (int i = 0; i < this.shopDataList.Count; i++)
        {
            if (this.shopDataList[i].shopType == 3)
            {
                ShopDataItem item = this.SetShopDataItem(this.shopDataList[i]);
                list.Add(item);
            }
        }
        return list;
    }

    public List<ShopDataItem> GetCostList()
    {
        List<ShopDataItem> list = new List<ShopDataItem>();
        for (int i = 0; i < this.shopDataList.Count; i++)
        {
            if (this.shopDataList[i].shopType == 4)
            {
                ShopDataItem item = this.SetShopDataItem(this.shopDataList[i]);
                list.Add(item);
            }
        }
        return list;
    }

    public BoxDataItem GetOpenBoxItem(string name)
    {
        // Compares the box ids in their string form and returns the stored entry, or a blank one
        // when none matches.
        BoxDataItem item = new BoxDataItem();
        for (int i = 0; i < this.boxDataList.Count; i++)
        {
            if (name.Equals(this.boxDataList[i].boxId.ToString()))
            {
                return this.boxDataList[i];
            }
        }
        return item;
    }

    public List<ShopDataItem> GetFirList()
    {
        // Hands out the live firShopList, whereas GetGiftList and GetRebateInfoList return copies
        // of their lists.
        List<ShopDataItem> list = new List<ShopDataItem>();
        if (this.firShopList != null)
        {
            list = this.firShopList;
        }
        return list;
    }

    public List<GiftsItem> GetGiftList()
    {
        List<GiftsItem> list = new List<GiftsItem>();
        list.AddRange(this.giftsList);
        return list;
    }

    public List<RebateInfo> GetRebateInfoList()
    {
        List<RebateInfo> list = new List<RebateInfo>();
        list.AddRange(this.rebateInfoList);
        return list;
    }

    public GiftsItem GetGifts(int id)
    {
        GiftsItem item = new GiftsItem();
        for (int i = 0; i < this.giftsList.Count; i++)
        {
            if (this.giftsList[i].id == id)
            {
                return this.giftsList[i];
            }
        }
        return item;
    }

    public List<ShopDataItem> GetAllList(int type)
    {
        // Returns the stored entries of one type, not copies, and stops at six unless type is 5:
        // ten type-1 offers yield the first six in list order.
        List<ShopDataItem> list = new List<ShopDataItem>();
        for (int i = 0; i < this.shopDataList.Count; i++)
        {
            if (this.shopDataList[i].shopType == type)
            {
                list.Add(this.shopDataList[i]);
                if ((list.Count >= 6) && (type != 5))
                {
                    break;
                }
            }
        }
        return list;
    }

    public bool CheckKinItem(int itemId)
    {
        for (int i = 0; i < this.giftsList.Count; i++)
        {
            if (this.giftsList[i].id == itemId)
            {
                return true;
            }
        }
        return false;
    }

    public void RegisterUpdateItem(int itemId)
    {
        // Only ids held in giftsList get a clock: it is named by the id, due 120 seconds from now
        // and calls CheckItem, and listeners are also notified at once.
        if (this.CheckKinItem(itemId))
        {
            long currentServerTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
            long endTime = currentServerTime + 120L;
            ClockTimerManager.GetInstance().CreateClock(endTime, false, new ClockItem.changeData(this.CheckItem), 120L, itemId.ToString());
            this.SetShopKingItem();
        }
    }

    private void CheckItem(long stemp)
    {
        this.SetShopKingItem();
    }

    public void SetShopKingItem()
    {
        // Sends the shared reflective object under the fixed command 10037; CheckItem calls this
        // again when the gift clock fires.
        this.shopDataReflctive.CMD = 10037;
        ProtocolMessage.GetInstance().Notice(this.shopDataReflctive);
    }

    public long GetDimonRefreshTime()
    {
        // Seconds from now until the next midnight of the time that ActivityData's conversion
        // returns: 22:30:00 gives 5400.
        long cureentTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
        System.DateTime time2 = ActivityData.GetInstance().ConvertLongDateTime(cureentTime);
        System.DateTime time3 = time2.AddDays(1.0);
        System.DateTime time4 = new System.DateTime(time3.Year, time3.Month, time3.Day);
        return ((long)(time4 - time2).TotalSeconds);
    }

    public void SendUpdateSHopItem(long nextTime)
    {
        // nextTime is ignored; setting ZeroUpdateTime makes the resulting SetDate notify listeners
        // and schedule the next refresh four hours later.
        this.ZeroUpdateTime = true;
        GameServerNetProcess.GetInstance().SendMallInfoRequest();
    }
}
