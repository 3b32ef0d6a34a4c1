/*
 * Keeps one in-memory copy of the recharge screen's tabs, built from protobuf replies and read by
 * the UI. SetRechargeData rebuilds the tab list from a full reply. SetReceiveRewardResponse and
 * SetBuyGiftResponse patch that list after claims and purchases, converting server messages into
 * local RechargeTagDetail, ActivitInfo and GiftsItem objects on the way. After a successful
 * change, the one shared rechargeDataReflctive object is filled with a command code and passed to
 * ProtocolMessage.Notice, so listeners read their data from that same instance. On a failed reply,
 * the error code is mapped through Table and shown in a message box, and the cached list is left
 * as it was.
 */
using UnityEngine;
using CSProtoData;
using System;
using ProtoBuf;
using System.IO;
using System.Collections.Generic;

public class RechargeData
{
    /// <summary>
    /// Lazily created by GetInstance; every handler and query below works on this one instance, so
    /// the tab list and the payload persist across replies.
    /// </summary>
    private static RechargeData rechargeData;
    /// <summary>
    /// One payload object is reused for every notice. Each send overwrites its fields (CMD, Tag,
    /// TYPE, ID, IsShow) instead of building a new object, so a listener that keeps the reference
    /// sees later values.
    /// </summary>
    public RechargeDataReflctive rechargeDataReflctive = null;
    /// <summary>
    /// Local copy of the server's tabs, each with a tag, a type and optional activity and gift
    /// lists. SetRechargeData rebuilds it, and the claim and purchase handlers edit it in place.
    /// </summary>
    private List<RechargeTagDetail> rechargeTagDetailList = null;
    private bool isNeedUpdate = false;
    public bool IsNeedUpdate
    {
        get { return isNeedUpdate; }
        set { isNeedUpdate = value; }
    }
    /// <summary>
    /// Set only by SetReceiveRewardResponse, when a tag-5 claim matched a stored activity. It is
    /// reset to false on each successful claim reply and read by RemoveFirsty.
    /// </summary>
    private bool isCollected;
    public bool IsCollected
    {
        get { return this.isCollected; }
    }
    private RechargeData()
    {
        rechargeTagDetailList = new List<RechargeTagDetail>();
        rechargeDataReflctive = new RechargeDataReflctive();
    }
    public static RechargeData GetInstance()
    {
        if (rechargeData == null)
        {
            rechargeData = new RechargeData();
        }
        return rechargeData;
    }
    /// <summary>
    /// 充值界面信息返回，初始化和刷新
    /// </summary>
    public void SetRechargeData(int cmd, MemoryStream stream)
    {
        // Hides the connecting indicator before anything else, so it is cleared on both the
        // success path and the error path.
        Common.ShowConnectUI(false, false);
        RechargeAllResponse rechargeData = Serializer.Deserialize<RechargeAllResponse>(stream);
        // The whole reply is turned into JSON only for the debug log.
        string testInfo = LitJson.JsonMapper.ToJson(rechargeData);
        Debug.Log(testInfo);
        if (rechargeData.success)
        {
                    // When the reply carries no details, the previous list is kept unchanged, but
                    // the notices below are still sent.
                    if (rechargeData.details != null)
                    {
                        if (rechargeTagDetailList.Count > 0)
                        {
                            //如果不为空则清空再进行复制，防止出现信息重复出现
                            rechargeTagDetailList.Clear();
                        }
                        for (int index = 0; index < rechargeData.details.Count; index++)
                        {
                            // Each server tab is converted and appended in reply order, so
                            // Getgifts later returns the first tab with a given tag.
                            SetRechargeDetail(rechargeData.details[index]);
                        }
                    }
            rechargeDataReflctive.CMD = cmd;
            // Listeners get this full-data notice first. CheckChongZhiHongDian then overwrites CMD
            // on the same object and sends the month-card notice.
            ProtocolMessage.GetInstance().Notice(rechargeDataReflctive);
            CheckChongZhiHongDian();
        }
        else
        {
            // The failure info is looked up in the error-code table and shown in a closing message
            // box; the cached list is not touched.
            string str3 = Table.GetErrorCodeTableData(rechargeData.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str3, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
       
    }
    /// <summary>
    /// 领取首次充值返回
    /// </summary>
    public void SetReceiveRewardResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ReceiveRewardResponse receiveRewardResponse = Serializer.Deserialize<ReceiveRewardResponse>(stream);
        string testInfo = LitJson.JsonMapper.ToJson(receiveRewardResponse);
        Debug.Log(testInfo);
        if (receiveRewardResponse.success)
        {
            if (receiveRewardResponse.reward != null)
            {
                MainUI.GetInstance().mainScene.SetRewardData(receiveRewardResponse.reward);
            }
            // Cleared before matching, so a true left over from an earlier tag-5 claim cannot let
            // RemoveFirsty drop the tag-5 tab after an unrelated claim.
            isCollected = false;
            GameData.GetInstance().Diamond = receiveRewardResponse.diamond;
            // Each branch finds the claimed activity by the reply's type and id and marks it
            // received. Tag values other than 5, 2 and 4 change no activity, but the payload is
            // still filled and the notice still sent.
            if (receiveRewardResponse.tag == 5)
            {
                
                // Only the inner loop breaks here, unlike the tag 2 and 4 branches, so every tab
                // with the matching type is scanned.
                for (int index = 0; index < rechargeTagDetailList.Count; index++)
                {
                    if (rechargeTagDetailList[index].type == receiveRewardResponse.type)
                    {
                        for (int i = 0; i < rechargeTagDetailList[index].activities.Count; i++)
                        {
                            if (rechargeTagDetailList[index].activities[i].id == receiveRewardResponse.id)
                            {
                                rechargeTagDetailList[index].activities[i].received = true;
                                isCollected = true;
                                break;
                            }
                        }
                    }
                }
            }
            else if (receiveRewardResponse.tag == 2)
            {
                for (int index = 0; index < rechargeTagDetailList.Count; index++)
                {
                    if (rechargeTagDetailList[index].type == receiveRewardResponse.type)
                    {
                        for (int i = 0; i < rechargeTagDetailList[index].activities.Count; i++)
                        {
                            if (rechargeTagDetailList[index].activities[i].id == receiveRewardResponse.id)
                            {
                                // Stores 1000 times the server clock value, matching the division
                                // by 1000 in ChecekMonthCard. Right after a claim the difference
                                // is zero whole days, so the card reads as not claimable until a
                                // full day passes.
                                long longTime = ClockTimerManager.GetInstance().GetCurrentServerTime() * 1000;
                                rechargeTagDetailList[index].activities[i].received = true;
                                rechargeTagDetailList[index].activities[i].cardLastRecvTime = longTime;
                                break;
                            }
                        }
                        // Stops after the first tab whose type matches, even if no activity in
                        // that tab has the claimed id.
                        break;
                    }
                }
            }
            else if (receiveRewardResponse.tag == 4)
            {
                for (int index = 0; index < rechargeTagDetailList.Count; index++)
                {
                    if (rechargeTagDetailList[index].type == receiveRewardResponse.type)
                    {
                        for (int i = 0; i < rechargeTagDetailList[index].activities.Count; i++)
                        {
                            if (rechargeTagDetailList[index].activities[i].id == receiveRewardResponse.id)
                            {
                                rechargeTagDetailList[index].activities[i].received = true;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            // Tag, TYPE and ID are copied into the shared payload so listeners can tell which
            // activity was claimed.
            rechargeDataReflctive.CMD = cmd;
            rechargeDataReflctive.Tag = receiveRewardResponse.tag;
            rechargeDataReflctive.TYPE = receiveRewardResponse.type;
            rechargeDataReflctive.ID = receiveRewardResponse.id;
            ProtocolMessage.GetInstance().Notice(rechargeDataReflctive);
        }
        else
        {
            string str3 = Table.GetErrorCodeTableData(receiveRewardResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str3, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    /// <summary>
    /// 限时礼包购买
    /// </summary>
    public void SetBuyGiftResponse(int cmd,MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        BuyGiftResponse buyGiftResponse = Serializer.Deserialize<BuyGiftResponse>(stream);
        if (buyGiftResponse.success)
        {
            // Shows the localized message with key 434 and hands the bought reward to the main
            // scene.
            Message.ShowMessage(GameLangrage.GetCharactor("434"));
            MainUI.GetInstance().mainScene.SetRewardData(buyGiftResponse.reward);
            // With no gift in the reply, no list entry is changed and no notice is sent.
            if (buyGiftResponse.gift != null)
            {
                // The gift in the reply is compared with the bought product through the string
                // form of its id. If they differ, the bought gift is replaced by the returned one;
                // if they match, the bought gift is only removed.
                if(!buyGiftResponse.product_id.Equals(buyGiftResponse.gift.id.ToString()))
                {
                    for (int index = 0; index < rechargeTagDetailList.Count; index++)
                    {
                        if (rechargeTagDetailList[index].gifts!=null)
                        {
                            bool hadGift = false;
                            int length = rechargeTagDetailList[index].gifts.Count;
                            for (int i = 0; i < length; i++)
                            {
                                if (rechargeTagDetailList[index].gifts[i].id.ToString().Equals(buyGiftResponse.product_id))
                                {
                                    hadGift = true;
                                    Debug.Log("1 ;" + rechargeTagDetailList[index].gifts.Count);
                                    // Only entries whose buyTiems is zero or more are removed.
                                    // Example: bought gift 101 with buyTiems 3 and reply gift 102
                                    // gives 101 removed and 102 appended to the same tab; with
                                    // buyTiems -1, 101 stays and 102 is added beside it.
                                    if (rechargeTagDetailList[index].gifts[i].buyTiems >=0)
                                    {
                                        rechargeTagDetailList[index].gifts.RemoveAt(i);
                                    }
                                    Debug.Log( rechargeTagDetailList[index].gifts.Count);
                                    // RemoveAt shifts later entries, and this break leaves the
                                    // loop before the stale length could be reached.
                                    break;
                                }
                            }
                            // A converted copy is built for every tab that has a gift list, but it
                            // is kept only where hadGift is true.
                            GiftsItem giftItemInfo = new GiftsItem();
                            SetGiftInfo(buyGiftResponse.gift, giftItemInfo);
                            // The new gift is appended only to a tab that held the bought gift.
                            if (hadGift)
                                rechargeTagDetailList[index].gifts.Add(giftItemInfo);
                            
                        }
                    }
                }
                else
                {
                    for (int index = 0; index < rechargeTagDetailList.Count; index++)
                    {
                        if (rechargeTagDetailList[index].gifts != null)
                        {
                            int length = rechargeTagDetailList[index].gifts.Count;
                            for (int i = 0; i < length; i++)
                            {
                                // Same search as above. The matching entry is removed from every
                                // tab that lists the product, not only the first such tab.
                                if (rechargeTagDetailList[index].gifts[i].id.ToString().Equals(buyGiftResponse.product_id))
                                {
                                    if (rechargeTagDetailList[index].gifts[i].buyTiems >= 0)
                                    {
                                        rechargeTagDetailList[index].gifts.RemoveAt(i);
                                    }

                                    break;
                                }
                            }

                        }
                    }
                }
                rechargeDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(rechargeDataReflctive);
            }
        }
        else
        {
            string str3 = Table.GetErrorCodeTableData(buyGiftResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str3, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    /// <summary>
    /// Converts one server tab and appends it to the list. A null activity or gift list in the
    /// reply leaves the local list unassigned here, which is why GetActivityInfo and CheckFirstyPay
    /// test for null.
    /// </summary>
    private void SetRechargeDetail(CSProtoData.RechargeTagDetail recharteDateil)
    {
        RechargeTagDetail reDetail = new RechargeTagDetail();
        reDetail.tag = recharteDateil.tag;
        reDetail.type = recharteDateil.type;
        if (recharteDateil.activities != null)
        {
            reDetail.activities = new List<ActivitInfo>();
            for (int index = 0; index < recharteDateil.activities.Count; index++)
            {
                ActivitInfo actInfo = new ActivitInfo();
                SetActInfo(recharteDateil.activities[index], actInfo);
                reDetail.activities.Add(actInfo);
            }
        }
        if (recharteDateil.gifts !=null)
        {
            reDetail.gifts = new List<GiftsItem>();
            for (int index = 0; index < recharteDateil.gifts.Count; index++)
            {
                GiftsItem giftItemInfo = new GiftsItem(); 
                SetGiftInfo(recharteDateil.gifts[index],giftItemInfo);
                reDetail.gifts.Add(giftItemInfo);
            }
        }
        rechargeTagDetailList.Add(reDetail);
    }
    /// <summary>
    /// Returns the first tab whose tag equals recharTag, or null when none does; CheckFirstyPay
    /// asks for tag 5 and ChecekMonthCard for tag 2.
    /// </summary>
    public RechargeTagDetail Getgifts(int recharTag)
    {
      return  rechargeTagDetailList.Find(rechar=>rechar.tag == recharTag);
        
    }
    /// <summary>
    /// 领取首冲
    /// </summary>
    public ActivitInfo GetActivityInfo(int type, int id)
    {
        // Returns the stored ActivitInfo object itself, so changes the caller makes go straight
        // into the cache. Tabs without an activity list are skipped, and the result is null when
        // no tab of that type holds the id.
        for (int index = 0; index < rechargeTagDetailList.Count; index++)
        {
            if (rechargeTagDetailList[index].type == type && rechargeTagDetailList[index].activities!=null)
            {
                for (int i = 0; i < rechargeTagDetailList[index].activities.Count; i++)
                {
                    if (rechargeTagDetailList[index].activities[i].id == id)
                    {
                        return rechargeTagDetailList[index].activities[i];
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Hands out the live list. A later SetRechargeData clears and refills this same instance, and
    /// RemoveFirsty removes from it.
    /// </summary>
    public List<RechargeTagDetail> GetrechargeList()
    {
        return rechargeTagDetailList;
    }
    /// <summary>
    /// Maps index to level, cnt to buyTiems and func to funcType. With a null giftInfo, itemInfo is
    /// left exactly as it was passed in.
    /// </summary>
    private void SetGiftInfo(LimitGiftInfo giftInfo,GiftsItem itemInfo)
    {
        if (giftInfo!=null)
        {
            itemInfo.id = giftInfo.id;
            itemInfo.level = giftInfo.index;
            itemInfo.type = giftInfo.type;
            itemInfo.time = giftInfo.time;
            itemInfo.buyTiems = giftInfo.cnt;
            itemInfo.funcType = giftInfo.func;
            // item_cnt is copied under the item_id check, and AddRange throws on a null
            // collection, so item_cnt must be present whenever item_id is. In the same way,
            // res_cnt depends on res_type.
            if (giftInfo.item_id!=null)
            {
                itemInfo.itemid = new List<int>();
                itemInfo.item_cnt = new List<int>();
                itemInfo.itemid.AddRange(giftInfo.item_id);
                itemInfo.item_cnt.AddRange(giftInfo.item_cnt);

            }
            if (giftInfo.res_type != null)
            {
                itemInfo.res_type = new List<int>();
                itemInfo.res_cnt = new List<int>();
                itemInfo.res_type.AddRange(giftInfo.res_type);
                itemInfo.res_cnt.AddRange(giftInfo.res_cnt);

            }
            itemInfo.position = giftInfo.position;
            itemInfo.pic_type = giftInfo.pic_type;
        }
    }
    /// <summary>
    /// actInfoR is read without a null check. Several fields are renamed on the way, for example
    /// rechargeDiamond to countDiomon, power to fightPower and times to backTimes.
    /// </summary>
    private void SetActInfo(CSProtoData.ActivityInfo actInfoR,ActivitInfo infoact)
    {
        infoact.id = actInfoR.id;
        infoact.startTime = actInfoR.startTime;
        infoact.endTime = actInfoR.endTime;
        infoact.level = actInfoR.level;
        infoact.day = actInfoR.day;
        infoact.vip = actInfoR.vip;
        infoact.title = actInfoR.title;
        infoact.content = actInfoR.content;
        infoact.received = actInfoR.received;
        infoact.recharged = actInfoR.recharged;
        infoact.fanliK = actInfoR.fanliK;
        infoact.unitId = actInfoR.unitId;
        infoact.cardEndTime = actInfoR.cardEndTime;
        infoact.cardLastRecvTime = actInfoR.cardLastRecvTime;
        infoact.countDiomon = actInfoR.rechargeDiamond;
        infoact.consumeDimon = actInfoR.consumeDiamond;
        infoact.nowDimon = actInfoR.now_consumeDiamond;
        infoact.fightPower = actInfoR.power;
        infoact.collect_id = actInfoR.collect_id;
        infoact.collect_cnt = actInfoR.collect_cnt;
        infoact.cardType = actInfoR.card_type;
        infoact.product_id = actInfoR.product_id;
        infoact.twentyFourRecvTime = actInfoR.twentyFourRecvTime;
        infoact.price = actInfoR.price;
        infoact.backTimes = actInfoR.times;
        // infoact.reward and its resItems list are not created here; they are written to as found
        // on infoact. items gets a fresh list only when the reply has at least one item.
        if (actInfoR.reward != null)
        {
            if (actInfoR.reward.items != null && actInfoR.reward.items.Count > 0)
            {
                infoact.reward.items = new List<RewardItem>();
                for (int m = 0; m < actInfoR.reward.items.Count; m++)
                {
                    RewardItem rewItem = new RewardItem();
                    ItemInfo itemInfo = new ItemInfo();
                    // The out argument replaces the ItemInfo created above. Only the item name
                    // comes from the local table; the other fields come from the reply.
                    Table.GetItemInfo(actInfoR.reward.items[m].id, out itemInfo);
                    rewItem.id = actInfoR.reward.items[m].id;
                    rewItem.name = itemInfo.ItemName;
                    rewItem.type = actInfoR.reward.items[m].type;
                    rewItem.quality = actInfoR.reward.items[m].quality;
                    rewItem.icon = actInfoR.reward.items[m].icon;
                    rewItem.count = actInfoR.reward.items[m].count;
                    infoact.reward.items.Add(rewItem);
                }
            }
            if (actInfoR.reward.res!=null &&actInfoR.reward.res.Count >0)
            {
                for (int i = 0; i < actInfoR.reward.res.Count; i++)
                {
                    MailResItem mailreItem = new MailResItem();
                    mailreItem.type = actInfoR.reward.res[i].type;
                    mailreItem.count = actInfoR.reward.res[i].count;
                    infoact.reward.resItems.Add(mailreItem);
                }
            }
        }
    }
    public void CheckChongZhiHongDian()
    {
        // Sends the month-card result as IsShow under the fixed command code 10042, which leaves
        // CMD at that value on the shared payload.
        bool monC = ChecekMonthCard();
        rechargeDataReflctive.IsShow = monC;
        rechargeDataReflctive.CMD = 10042;
        ProtocolMessage.GetInstance().Notice(rechargeDataReflctive);
    }
    /// <summary>
    /// 检测充值TAB上第一个显示的标签
    /// </summary>
    public int CheckFirstyShowAnchor()
    {
        // Returns 5 when CheckFirstyPay is true; otherwise 2 when ChecekMonthCard finds no
        // claimable card; otherwise 0. Example: first activity already received and one card
        // claimable gives 0.
        int freeLe = 0;
        bool fir = CheckFirstyPay();
        if (fir)
        {
            freeLe = 5;
            return freeLe;
        }
        bool monC = ChecekMonthCard();
        if (!monC)
        {
            freeLe = 2;
            return freeLe;
        }
        return freeLe;
    }
    /// <summary>
    /// 判断第一次充值是否充值
    /// </summary>
    private bool CheckFirstyPay()
    {
        // True when the tag-5 tab has activities and either ChongZhiData has no orders or the
        // first activity is not yet received. False when that tab is missing or empty. Example:
        // two orders and activities[0].received set gives false.
        RechargeTagDetail tagDetail = Getgifts(5);
        bool hasActivity = false;
        if (tagDetail != null && tagDetail.activities != null && tagDetail.activities.Count > 0)
        {
            if (ChongZhiData.GetInstance().orderInfoList != null && ChongZhiData.GetInstance().orderInfoList.Count > 0)
            {
                if (tagDetail.activities[0].received)
                {
                    hasActivity = false;
                }
                else
                {
                    hasActivity = true;
                }
            }
            else
            {
                hasActivity = true;
            }
        }
        return hasActivity;
    }
    /// <summary>
    /// 检查月卡可领取状态
    /// </summary>
    public bool ChecekMonthCard()
    {
        RechargeTagDetail tagDetail = Getgifts(2);
        bool hasActivity = false;
        // Server time is compared against stored times divided by 1000, the reverse of the
        // multiplication in SetReceiveRewardResponse.
        long servertime = ClockTimerManager.GetInstance().GetCurrentServerTime();
        DateTime datetimer = ActivityData.GetInstance().ConvertLongDateTime(servertime);
        // activities is read without a null check, so a tag-2 tab must carry an activity list.
        if (tagDetail != null && tagDetail.activities.Count > 0)
        {
            for (int index = 0; index < tagDetail.activities.Count; index++)
            {
                DateTime dateRecv = ActivityData.GetInstance().ConvertLongDateTime(tagDetail.activities[index].cardLastRecvTime/1000);
                // TimeSpan.Days counts whole elapsed days and truncates. Example: a last claim 30
                // hours ago gives 1 and counts as claimable; one 20 hours ago gives 0 and does
                // not.
                int days = (datetimer - dateRecv).Days;
                if (servertime < tagDetail.activities[index].cardEndTime/1000)
                {
                    if (days>0)
                    {
                        hasActivity = true;
                    }
                    else
                    {
                        hasActivity = false;

                    }
                }
                else
                {
                    hasActivity = false;
                }
                // Stops at the first claimable card. When none is claimable, the result is false
                // from the last card checked.
                if (hasActivity)
                {
                    break;
                }
            }
           
        }
        return hasActivity;
    }
    /// <summary>
    /// Removes the first tag-5 tab only if the latest successful claim reply marked a tag-5
    /// activity. It must run before another claim reply resets IsCollected.
    /// </summary>
    public void RemoveFirsty()
    {
        if (IsCollected)
        {
            int index = -1;
            index = rechargeTagDetailList.FindIndex(rechare => rechare.tag == 5);
            if (index >= 0)
            {
                rechargeTagDetailList.RemoveAt(index);
            }
        }
    }
}
