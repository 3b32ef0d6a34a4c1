/*
 * Keeps the client's copy of in-game activity state in one lazily created instance, filled from
 * protobuf messages the server sends. Each Set…Response or Set…Notify handler reads a stream and
 * branches on the message's success flag. On success it copies fields into activityList (tag
 * headers), activityDataInfoDic (per-type details) or the two QiRi lists. It then sends a notice
 * through ProtocolMessage, using one shared ActDataReflective whose CMD, TYPE, Tag, ID and IsShow
 * fields describe the change. On failure it shows the error-table text for the message's info
 * code. Red-dot checks compare the stored lists with the server clock, player level, VIP level,
 * fight power and recharge totals, and CheckHongDianAll combines them into a single flag. Server
 * timestamps are treated as milliseconds and divided by 1000 before being compared with server
 * time in seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CSProtoData;
using LitJson;
using ProtoBuf;
using UnityEngine;

/// <summary>
/// Handlers for the server messages and red-dot logic for the activity screens. All state lives on
/// the single instance returned by GetInstance, apart from the static twentyFourRecvTime.
/// </summary>
public class ActivityData
{
    /// <summary>
    /// Tag headers from the latest successful activity list response. SetActivityData clears and
    /// rebuilds this list, keeping the server's order. GetTagList and GetButnList return filtered
    /// views of it.
    /// </summary>
    public List<ActivityTagInfo> activityList;
    /// <summary>
    /// The single instance. SetActivityData reaches activityList through this static field rather
    /// than through this, so it needs GetInstance to have run first.
    /// </summary>
    public static ActivityData activityData;
    /// <summary>
    /// Despite the name, this is a list with one detail entry per activity type. Lookups go by type
    /// (CheckType, GetLoadShowList) or by tag. SetActivityAllInfoResponse replaces the whole list,
    /// and SetActivityInfoResponse updates or appends a single entry.
    /// </summary>
    public List<ActivityDataInfo> activityDataInfoDic;
    private bool canSendShow = true;

    /// <summary>
    /// Entries added with marker 1 from the QiRi lists field. They are matched by id plus task
    /// type. Actually_day is used as the id when looking up the current day's tasks.
    /// </summary>
    public List<QiRIWaleInfo> qiriWalfareLists;
    /// <summary>
    /// Entries added from the QiRi AimReward field. They are matched by id alone, and Actually_day
    /// serves as the id for the current day's aim reward.
    /// </summary>
    public List<QiRIWaleInfo> AimRewardLists;
    /// <summary>
    /// One object reused for every notice this class sends. Fields that one handler sets stay on it
    /// until another handler overwrites them. For example, Tag and TYPE from
    /// SetActivityInfoResponse are still present when SetChongZhiDate later sends a notice that
    /// sets only CMD.
    /// </summary>
    private ActDataReflective actDataReflective;
    private bool btnChange;
    private bool canShow;
    private bool firsPayShow;
    private bool isActivityAnchorDown;
    /// <summary>
    /// Set from each successful QiRi info response. CheckAllQiri and SetActuallAmin use it as the
    /// id of the current day's entries.
    /// </summary>
    private int actually_day;
    private bool joinedGroup;
    private string playerPid = string.Empty;
    /// <summary>
    /// The player's maximum power as reported by the server, taken from the list response or from
    /// MaxPowerChangeNotify. CheckFightPower compares it with each activity's threshold.
    /// </summary>
    private int fightPower;

    /// <summary>
    /// Stored in seconds (the server value divided by 1000). It is -1 until set, and SetActInfo
    /// resets it to -1 when a type 15 detail arrives with no activities. SetActInfo writes the
    /// field directly, while CheckCanGetHourAward goes through the private setter.
    /// </summary>
    private static long twentyFourRecvTime = -1;
    /// <summary>
    /// Creates every list empty so that handlers can call Clear and Add without null checks. Only
    /// GetInstance calls this constructor.
    /// </summary>
    private ActivityData()
    {
        this.actDataReflective = new ActDataReflective();
        this.activityList = new System.Collections.Generic.List<ActivityTagInfo>();
        this.activityDataInfoDic = new System.Collections.Generic.List<ActivityDataInfo>();
        this.qiriWalfareLists = new System.Collections.Generic.List<QiRIWaleInfo>();
        this.AimRewardLists = new System.Collections.Generic.List<QiRIWaleInfo>();
    
    }
    /// <summary>
    /// Builds the instance on the first call and returns the same object afterwards. Nothing here
    /// resets it, so its state lasts as long as the static field does.
    /// </summary>
    public static ActivityData GetInstance()
    {
        if (activityData == null)
        {
            activityData = new ActivityData();
        }
        return activityData;
    }

    public bool BtnChange
    {
        get { return this.btnChange; }
        set { this.btnChange = value; }
    }

    public bool CanShow
    {
        get { return this.canShow; }
        set { this.canShow = value; }
    }

    public bool CanSendShow
    {
        get { return canSendShow; }
        set { this.canSendShow = value; }
    }

    private string PlyaerPid
    {
        get { return this.playerPid; }
    }

    public bool FirstPayShow
    {
        get { return this.firsPayShow; }
        set { this.firsPayShow = value; }
    }

    /// <summary>
    /// 获取或设置
    /// </summary>
    /// 
    public bool IsActivityAnchorDown
    {
        get { return isActivityAnchorDown; }
        set { this.isActivityAnchorDown = value; }
    }

    public int Actually_day
    {
        get { return this.actually_day; }
        set { this.actually_day = value; }
    }

    public bool JoinedGroup
    {
        get { return this.joinedGroup; }
        set { this.joinedGroup = value; }
    }

    public int FightPower
    {
        get { return this.fightPower; }
        set { this.fightPower = value; }
    }

    /// <summary>
    /// Readable from anywhere, but writable only inside this class.
    /// </summary>
    public static long TwentyFourRecvTime
    {
        get { return ActivityData.twentyFourRecvTime; }
        private set { ActivityData.twentyFourRecvTime = value; }
    }

    /// <summary>
    /// 用于第一次登陆或者第二天首次登陆时向服务器请求数据
    /// </summary>
    public void SendNewdayRequest()
    {
        // Only sends the three requests and changes no state here. The replies arrive later
        // through the network layer and are applied by the Set… handlers.
        GameServerNetProcess.GetInstance().SendRechargeAllRequest();
        GameServerNetProcess.GetInstance().SendActivityListRequest();
        GameServerNetProcess.GetInstance().SendQiRiInfoRequest();
    }

    /// <summary>
    /// Deserializes the stream and hands the result to SetChongZhiDate, so callers that already
    /// hold a RechargeResponse can use the same logic.
    /// </summary>
    public void SetChongZhiDate2(int cmd, MemoryStream stream)
    {
        RechargeResponse recharge = ProtoBuf.Serializer.Deserialize<RechargeResponse>(stream);
        this.SetChongZhiDate(cmd, recharge);
    }
    
    public void SetChongZhiDate(int cmd, RechargeResponse rechargeResponse)
    {
        // After a successful recharge it asks the server to refresh recharge info, the recharge
        // totals and all activity details. It also raises the cached Diamond count right away.
        // Example: Diamond 100 with cnt 60 becomes 160 before any refreshed reply arrives.
        if (rechargeResponse.success)
        {
            GameServerNetProcess.GetInstance().SendRechargeInfoRequest();
            GameServerNetProcess.GetInstance().SendRechargeAllRequest();
            GameServerNetProcess.GetInstance().SendActivityAllInfoRequest();
            GameData.GetInstance().Diamond =GameData.GetInstance().Diamond+ rechargeResponse.cnt;
            // Only CMD is set before the notice, so TYPE, Tag and ID keep whatever values earlier
            // handlers left on the shared object.
            this.actDataReflective.CMD = cmd;
          ProtocolMessage.GetInstance().Notice(this.actDataReflective);
        }
        else
        {
            // Failure path used by every handler in this class. The response's info code is looked
            // up in the error table and shown in a close-only message box attached to the UICamera
            // object.
            string content = Table.GetErrorCodeTableData(rechargeResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);   
        }
    }

    public void ShowContinuteLoad()
    {
        // Sends a notice with CMD 10031 and TYPE 1 and changes no data. TYPE stays 1 on the shared
        // object for later notices that do not set it.
        actDataReflective.CMD = 10031;
        actDataReflective.TYPE = 1;
        ProtocolMessage.GetInstance().Notice(actDataReflective);
    }

    public  void SetActivityData(int cmd, MemoryStream stream)
    {  
        // Hides the connecting indicator before reading the reply, and does so on both success and
        // failure.
        Common.ShowConnectUI(false, false);
        ActivityListResponse actInfoSevData = ProtoBuf.Serializer.Deserialize<ActivityListResponse>(stream);
        // Writes the whole response to the Unity log as JSON before checking success.
        string jsonStrings = LitJson.JsonMapper.ToJson(actInfoSevData);
        Debug.Log(jsonStrings);
        if (actInfoSevData.success)
        {
            // Clears the list only on success, so a failed reply leaves the previous tags in
            // place.
            ActivityData.activityData.activityList.Clear();
            this.FightPower = actInfoSevData.now_maxPower;
            if (actInfoSevData.tagInfos != null)
            {
                for (int j = 0; j < actInfoSevData.tagInfos.Count; j++)
                {
                    ActivityTagInfo actInfo = new ActivityTagInfo();
                    SetTag(actInfoSevData.tagInfos[j], actInfo);
                    activityList.Add(actInfo);

                    #region 是否屏蔽签到请求
                    // Every tag except type 14 triggers its own detail request, one request per
                    // tag in list order. Type 14 gets its red dot from the QiRi lists through
                    // CheckAllQiri instead.
                    if (actInfoSevData.tagInfos[j].type != 14)
                    {
                        GameServerNetProcess.GetInstance().SendActivityInfoRequest(actInfoSevData.tagInfos[j].type,
                            actInfoSevData.tagInfos[j].tag);
                    }
                    #endregion
                }
            }
            // The notice is sent once all tags are added. The detail requests sent above may still
            // be waiting for their replies at this point.
            this.actDataReflective.CMD = cmd;

            ProtocolMessage.GetInstance().Notice(this.actDataReflective);
        }
        else
        {
            string content = Table.GetErrorCodeTableData(actInfoSevData.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);
        }
    }

    public void SetMaxPowerChangeNotify(int cmd, MemoryStream stream)
    {    

        // Logs the notify as JSON, stores the new power on success and reruns every red-dot check.
        // That rerun is how type 11 activities pick up the change. No notice with this cmd is
        // sent, only the 10019 notice from CheckHongDianAll.
        MaxPowerChangeNotify activityMaxchange = ProtoBuf.Serializer.Deserialize<MaxPowerChangeNotify>(stream);
        string jsonStrings = LitJson.JsonMapper.ToJson(activityMaxchange);
        Debug.Log(jsonStrings);
        if (activityMaxchange.success)
        {
            this.FightPower = activityMaxchange.Power;
            CheckHongDianAll();
        }
        else
        {
            string content = Table.GetErrorCodeTableData(activityMaxchange.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Copies one server tag header into the client type, field by field.
    /// </summary>
    private void SetTag(CSProtoData.ActivityTagInfo CSInfo, ActivityTagInfo info)
    {
        info.type = CSInfo.type;
        info.label = CSInfo.label;
        info.tag = CSInfo.tag;
        info.vip = CSInfo.vip;
        info.diamond = CSInfo.diamond;
        if (CSInfo.desc != null)
        {
            // Turns each real newline character into the two characters backslash and n. For
            // example, "a", newline, "b" becomes a\nb as plain text. A null desc is copied as
            // null, because calling Replace on it would throw.
            info.descContent = CSInfo.desc.Replace("\n", @"\n");
        }
        else
        {
            info.descContent = CSInfo.desc;
        }
        info.start_time = CSInfo.start_time;
        info.end_time = CSInfo.end_time;
    }

    public void SetConsumDimon(int cmd,MemoryStream stream)
    { 
        // The notify carries a running total of diamonds consumed, not a delta. The overload below
        // writes that total into the type 10 activities, and then the red dots are rechecked.
        DiamondConsumeNotify diamondConsumeResponse = ProtoBuf.Serializer.Deserialize<DiamondConsumeNotify>(stream);
        this.SetConsumDimon(diamondConsumeResponse.diamond);
        CheckHongDianAll();
    }

    public  void SetActivityInfoResponse(int cmd, MemoryStream stream)
    {    
        // Works as an upsert by activity type. CheckType finds any existing entry and SetActInfo
        // overwrites it in place, replacing its activities. Otherwise a new entry is appended. The
        // notice carries cmd, tag and type so that listeners can tell which activity changed.
        Common.ShowConnectUI(false, false);
        ActivityInfoResponse actInfoSevData = ProtoBuf.Serializer.Deserialize<ActivityInfoResponse>(stream);
        if (actInfoSevData.success)
        {
            int index = CheckType((int)actInfoSevData.detail.type);
            if (index >= 0)
            {
                SetActInfo(actInfoSevData.detail, activityDataInfoDic[index]);
            }
            else
            {
                ActivityDataInfo infotemp = new ActivityDataInfo();
                SetActInfo(actInfoSevData.detail, infotemp);
                this.activityDataInfoDic.Add(infotemp);
            }

            this.actDataReflective.CMD = cmd;
            this.actDataReflective.Tag = actInfoSevData.detail.tag;
            actDataReflective.TYPE = (int)actInfoSevData.detail.type;
            ProtocolMessage.GetInstance().Notice(this.actDataReflective);
            // Red dots are rechecked only after the notice, so listeners see the new data before
            // the combined 10019 notice follows.
            CheckHongDianAll();
            // A type 5 reply schedules the oil-window clocks again, and a type 15 reply reruns the
            // hour-award check. Both run after the data is stored because both read it back
            // through GetLoadShowList.
            if (actInfoSevData.detail.type == 5)
            {
                CheckGetOilTime();
            }
            else if (actInfoSevData.detail.type == 15)
            {
                CheckCanGetHourAward();
            }
        }
        else
        {
            string content = Table.GetErrorCodeTableData(actInfoSevData.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);
        }
    }
    public void SetQiRiInfoResponse(int cmd, MemoryStream stream)
    {   
        QiRiInfoResponse qiriResponse = ProtoBuf.Serializer.Deserialize<QiRiInfoResponse>(stream);
        if (qiriResponse.success)
        {
            // Both lists are rebuilt from scratch on success. A failed reply leaves them and
            // Actually_day unchanged.
            if (this.qiriWalfareLists.Count > 0)
            {
                this.qiriWalfareLists.Clear();
            }
            this.AimRewardLists.Clear();
            this.Actually_day = qiriResponse.actually_day;
            this.JoinedGroup = qiriResponse.joined;
            // Marker 1 sends entries to qiriWalfareLists and marker 2 sends them to
            // AimRewardLists. A null list in the response simply adds nothing.
            if (qiriResponse.lists != null)
            {
                for (int i = 0; i < qiriResponse.lists.Count; i++)
                {
                    SetQiRiWalfareInfo(qiriResponse.lists[i], 1);
                }
            }
            if (qiriResponse.AimReward != null)
            {
                for (int i = 0; i < qiriResponse.AimReward.Count; i++)
                {
                    SetQiRiWalfareInfo(qiriResponse.AimReward[i], 2);
                }
            }
      
        }
        else
        {
            string content = Table.GetErrorCodeTableData(qiriResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);
        }
    }

    public void SetReceiveWalfareResponse(int cmd, MemoryStream stream)
    {

        Common.ShowConnectUI(false, false);
        ReceiveWalfareResponse qiriResponse = ProtoBuf.Serializer.Deserialize<ReceiveWalfareResponse>(stream);
        if (qiriResponse.success)
        {
            // Unlike SetChongZhiDate, which adds to Diamond, this handler sets Diamond to the
            // absolute value the server sends.
            GameData.GetInstance().Diamond = qiriResponse.diamond;
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            if (qiriResponse.reward != null)
            {
                MainUI.GetInstance().mainScene.SetRewardData(qiriResponse.reward);
            }
            // Marks the claimed entry received and stores the server's remaining count in
            // buyLimet, then notifies and rechecks red dots.
            SetQIriItemFinish(qiriResponse.id, qiriResponse.type, qiriResponse.times);
            this.actDataReflective.CMD = cmd;
          ProtocolMessage.GetInstance().Notice(this.actDataReflective);
            this.CheckHongDianAll();
        }
        else
        {
            string content = Table.GetErrorCodeTableData(qiriResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Maps one server QiRi entry into the client type. Reward items get their display name from
    /// the item table, keyed by item id. A fresh items list is created only when the server sends
    /// at least one item. Resource rewards are appended to info.reward.resItems, so a new
    /// QiRIWaleInfo must already hold that list.
    /// </summary>
    private void SetQiRiWalfareInfo(QiRiWalfareInfo qiRiInfo, int type)
    {
        QiRIWaleInfo info = new QiRIWaleInfo();
        info.id = qiRiInfo.id;
        info.day = qiRiInfo.day;
        info.reveived = qiRiInfo.received;
        info.product_id = qiRiInfo.product_id;
        info.mission_type = qiRiInfo.mission_type;
        info.jump = qiRiInfo.jump;
        info.process = qiRiInfo.process;
        info.diamond = qiRiInfo.diamond;
        info.discount = qiRiInfo.discount;
        info.desc = qiRiInfo.desc;
        info.type = qiRiInfo.type;
        info.value = qiRiInfo.value;
        info.now_process = qiRiInfo.now_process;
        info.buyLimet = qiRiInfo.times;
        if (qiRiInfo.reward != null)
        {
            if (qiRiInfo.reward.items != null && qiRiInfo.reward.items.Count > 0)
            {
                info.reward.items = new List<RewardItem>();
                for (int i = 0; i < qiRiInfo.reward.items.Count; i++)
                {
                    RewardItem rewardItem = new RewardItem();
                    ItemInfo itemInfo = new ItemInfo();
                    Table.GetItemInfo(qiRiInfo.reward.items[i].id, out itemInfo);
                    rewardItem.id = qiRiInfo.reward.items[i].id;
                    rewardItem.name = itemInfo.ItemName;
                    rewardItem.type = qiRiInfo.reward.items[i].type;
                    rewardItem.quality = qiRiInfo.reward.items[i].quality;
                    rewardItem.icon = qiRiInfo.reward.items[i].icon;
                    rewardItem.count = qiRiInfo.reward.items[i].count;
                    info.reward.items.Add(rewardItem);
                }
            }
            if (qiRiInfo.reward.res != null && qiRiInfo.reward.res.Count > 0)
            {
                for (int i = 0; i < qiRiInfo.reward.res.Count; i++)
                {
                    MailResItem mailResItem = new MailResItem();
                    mailResItem.type = qiRiInfo.reward.res[i].type;
                    mailResItem.count = qiRiInfo.reward.res[i].count;
                    info.reward.resItems.Add(mailResItem);
                }
            }
        }
            // Any marker other than 1 goes to AimRewardLists. The callers in this class pass only
            // 1 or 2.
            if (type==1)
            {
                qiriWalfareLists.Add(info);
            }
            else
            {
                AimRewardLists.Add(info);
            }
    }

    /// <summary>
    /// Returns false as soon as any activity is received. It returns true for a null info or an
    /// empty list. Example: with three activities of which the second is received, the result is
    /// false.
    /// </summary>
    public  bool CheckFirstRedSprite(ActivityDataInfo info)
    {
        bool result = true;
        if (info!=null)
        {
            for (int i = 0; i < info.activities.Count; i++)
            {
                if (info.activities[i].received)
                {
                    return false;
                }
            }
        }
        return result;
    }



    public bool CheckFirstRedSprite() 
    {
        // Reads the type 2 entry. Because GetLoadShowList sorts it in place, activities[0] is the
        // first one after that sort.
        ActivityDataInfo activity = GetLoadShowList(2);
        bool result = false;
        // No type 2 activities gives false. With activities but no orders in ChongZhiData the
        // result is true. With orders, the result is true only while the first activity is
        // unclaimed.
        if (activity!=null&&activity.activities!=null&&activity.activities.Count>0)
        {
            if (ChongZhiData.GetInstance().orderInfoList!=null&& ChongZhiData.GetInstance().orderInfoList.Count>0)
            {
                if (activity.activities[0].received)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }
        }

        return result;
    }
    /// <summary>
    /// Scans the whole list without stopping early, so it returns the index of the last matching
    /// entry, or -1 if none matches. Example: types [1, 5, 5] searched for 5 gives 2.
    /// </summary>
    private int CheckType(int typeI)
    {
        int index = -1;
        if (activityDataInfoDic!=null)
        {
            for (int i = 0; i < activityDataInfoDic.Count; i++)
            {
                if (activityDataInfoDic[i].type==typeI)
                {
                    index = i;
                }
            }
        }
        return index;
    }

    public void SetReceiveActivityRewardResponse(int cmd, MemoryStream stream)
    {       
        Common.ShowConnectUI(false, false);
        ReceiveActivityRewardResponse actInfoSevData = ProtoBuf.Serializer.Deserialize<ReceiveActivityRewardResponse>(stream);
        if (actInfoSevData.success)
        {

            // Shows the reward and asks for a resource refresh before updating the local entry for
            // this activity type.
            MainUI.GetInstance().mainScene.SetRewardData(actInfoSevData.reward);
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            int id = actInfoSevData.id;
         int index=   CheckType(actInfoSevData.type);
           // Server time is in seconds and is multiplied by 1000 here, matching the millisecond
           // values the server sends in lastRecvDay and cardLastRecvTime.
           long nowlong1 = ClockTimerManager.GetInstance().GetCurrentServerTime()*1000L;
           // Stamping lastRecvDay with the current time makes CheckLoadRed and CheckSevenDay
           // return false for the rest of that local day.
           activityDataInfoDic[index].lastRecvDay = nowlong1;
            // now_replenishTime counts claims. replenishTime grows only from the second claim
            // onward: going from 0 to 1 leaves it alone, and going from 1 to 2 raises it by one.
            activityDataInfoDic[index].now_replenishTime++;
            if (activityDataInfoDic[index].now_replenishTime >1)
            {
                activityDataInfoDic[index].replenishTime++;
            }
            // Marks only the first activity whose id matches. Type 12 also records the claim time
            // and raises seven_day, which CheckMonthBouns reads through cardLastRecvTime.
            for (int i = 0; i < activityDataInfoDic[index].activities.Count; i++)
            {
                if (activityDataInfoDic[index].activities[i].id == id)
                {
                    activityDataInfoDic[index].activities[i].received = true;
                    if (actInfoSevData.type ==12)
                    {
                        activityDataInfoDic[index].activities[i].cardLastRecvTime = nowlong1;
                        activityDataInfoDic[index].seven_day++;
                    }
                    break;
                }
            }
            this.actDataReflective.CMD = cmd;
            actDataReflective.TYPE = actInfoSevData.type;
            actDataReflective.Tag = actInfoSevData.tag;
            actDataReflective.ID = actInfoSevData.id;
            ProtocolMessage.GetInstance().Notice(this.actDataReflective);
            this.CheckHongDianAll();
            // Only type 5 reschedules its clocks here. Type 15 is not rechecked by this handler.
            if (actInfoSevData.type == 5)
            {
                CheckGetOilTime();
            }
        }
        else
        {
            string content = Table.GetErrorCodeTableData(actInfoSevData.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);
        }
    }

    public void SetActivityAllInfoResponse(int cmd,MemoryStream stream)
    { 
        Common.ShowConnectUI(false, false);
        ActivityAllInfoResponse recieArray = ProtoBuf.Serializer.Deserialize<ActivityAllInfoResponse>(stream);
        if (recieArray.success)
        {
            // When allInfos is null, the existing entries are kept and only the red dots are
            // rechecked.
            if (recieArray.allInfos != null)
            {
                if (activityDataInfoDic.Count>0)
                {
                    activityDataInfoDic.Clear();
                }
                // Once the list is cleared, CheckType can only find entries added earlier in this
                // same loop. If a type repeats, the later copy overwrites the earlier entry.
                // Example: types [3, 5, 3] give two entries, and the type 3 entry holds the third
                // item.
                for (int i = 0; i < recieArray.allInfos.Count; i++)
                {
                    int index = CheckType((int)recieArray.allInfos[i].type);
                    if (index >=0)
                    {
                        SetActInfo(recieArray.allInfos[i], activityDataInfoDic[index]);
                    }
                    else
                    {
                        ActivityDataInfo infotemp = new ActivityDataInfo();
                        SetActInfo(recieArray.allInfos[i], infotemp);
                        this.activityDataInfoDic.Add(infotemp);
                    }
                }
            }
            CheckHongDianAll();
        }
        else
        {
            string content = Table.GetErrorCodeTableData(recieArray.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);
        }
    }

    public void SetActivityBuyCZResponse(int cmd,MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ActivityBuyCZResponse actInfoSevData = ProtoBuf.Serializer.Deserialize<ActivityBuyCZResponse>(stream);
        if (actInfoSevData.success)
        {
            // Subtracts a fixed 998 from the cached Diamond instead of taking a balance from the
            // response. It then shows language entry 434.
            GameData.GetInstance().Diamond = GameData.GetInstance().Diamond- 998;
            Message.ShowMessage(GameLangrage.GetCharactor("434"));
            // Flags only the first entry with this tag. CheckGrowUpPlane shows nothing until
            // boughtCZ is true. This handler does not recheck red dots.
            for (int i = 0; i < activityDataInfoDic.Count; i++)
            {
                if (activityDataInfoDic[i].tag == actInfoSevData.tag)
                {
                    activityDataInfoDic[i].boughtCZ = true;
                    break;
                }
            }
            this.actDataReflective.CMD = cmd;
            actDataReflective.Tag = actInfoSevData.tag;
                ProtocolMessage.GetInstance().Notice(this.actDataReflective);
        }
        else
        {
            string content = Table.GetErrorCodeTableData(actInfoSevData.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);
        }
    }

    public void SetNewProcessNotify(int cmd, MemoryStream stream)
    {          
        NewProcessNotify newprocessNodify = ProtoBuf.Serializer.Deserialize<NewProcessNotify>(stream);
        string jsonStrings = LitJson.JsonMapper.ToJson(newprocessNodify);
        Debug.Log(jsonStrings);
        if (newprocessNodify.success)
        {
            // The new progress is written only to task-type 2 entries with this id. CheckAllQiri
            // compares now_process with process for that task type.
            SetQiRiItemProcess(newprocessNodify.id, 2, newprocessNodify.newProcess);
            this.actDataReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(this.actDataReflective);
        }
        else
        {
            string content = Table.GetErrorCodeTableData(newprocessNodify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);
        }
    }

    public void SetRemainTimeNotify(int cmd, MemoryStream stream)
    {     
        RemainTimeNotify remianTimeNotify = ProtoBuf.Serializer.Deserialize<RemainTimeNotify>(stream);
        string jsonStrings = LitJson.JsonMapper.ToJson(remianTimeNotify);
        Debug.Log(jsonStrings);
        if (remianTimeNotify.success)
        {
            // Calls the private overload below, which differs only in its parameters. It updates
            // buyLimet on matching task-type 4 entries.
            SetRemainTimeNotify(remianTimeNotify.id, remianTimeNotify.times);
            this.actDataReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(this.actDataReflective);
        }
        else
        {
            string content = Table.GetErrorCodeTableData(remianTimeNotify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);
        }
    }

    public  void SetReceiveAimRewardResponse(int cmd, MemoryStream stream)
    {     
        Common.ShowConnectUI(false, false);
        ReceiveAimRewardResponse aimReceive = ProtoBuf.Serializer.Deserialize<ReceiveAimRewardResponse>(stream);
        string jsonStrings = LitJson.JsonMapper.ToJson(aimReceive);
        Debug.Log(jsonStrings);
        if (aimReceive.success)
        {
            // The aim entry marked received is chosen by Actually_day, not by any field in the
            // response. Diamond is then set to the server's absolute value.
            this.SetActuallAmin();
            MainUI.GetInstance().mainScene.SetRewardData(aimReceive.reward);
            GameData.GetInstance().Diamond = aimReceive.diamond;
            this.actDataReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(this.actDataReflective);
            this.CheckHongDianAll();
        }
        else
        {
            string content = Table.GetErrorCodeTableData(aimReceive.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);
        }
    }
    /// <summary>
    /// Has no break, so every aim entry whose id equals Actually_day is marked received.
    /// </summary>
    private void SetActuallAmin()
    {
        for (int i = 0; i < this.AimRewardLists.Count; i++)
        {
            if (this.AimRewardLists[i].id == Actually_day)
            {
                this.AimRewardLists[i].reveived = true;
            }
        }

    }

    public void SetCollectChangeNotify(int cmd, MemoryStream stream)
    {      
        Common.ShowConnectUI(false, false);
        CollectChangeNotify collectResponse = ProtoBuf.Serializer.Deserialize<CollectChangeNotify>(stream);
        string jsonStrings = LitJson.JsonMapper.ToJson(collectResponse);
        Debug.Log(jsonStrings);
        if (collectResponse.success)
        {
            // Calls the private overload, which stores the new count that CheckShouji compares
            // with collect_cnt.
            SetCollectChangeNotify(collectResponse.id, collectResponse.count);
            this.actDataReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(this.actDataReflective);
        }
        else
        {
            string content = Table.GetErrorCodeTableData(collectResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, content, null, string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Only the first type 13 entry is examined. The outer loop stops after it even when no
    /// activity id matched.
    /// </summary>
    private void SetCollectChangeNotify(int id, int count)
    {
        for (int i = 0; i < activityDataInfoDic.Count; i++)
        {
            if (activityDataInfoDic[i].type == 13)
            {
                if (activityDataInfoDic[i].activities != null)
                {
                    for (int j = 0; j < activityDataInfoDic[i].activities.Count; j++)
                    {
                        if (activityDataInfoDic[i].activities[j].id == id)
                        {
                            activityDataInfoDic[i].activities[j].now_collect = count;
                            break;
                        }
                    }
                }
                break;
            }
        }
    }

    private void SetRemainTimeNotify(int id,int times)
    {
        // Checks every entry and updates all that match, not just the first.
        for (int i = 0; i < this.qiriWalfareLists.Count; i++)
        {
            if (this.qiriWalfareLists[i].id == id&&this.qiriWalfareLists[i].type==4)
            {
                this.qiriWalfareLists[i].buyLimet = times;
            }
        }
    }

    /// <summary>
    /// 显示数据，根据相同的type确定加载那部分的数据
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public ActivityDataInfo GetLoadShowList(int type)
    {
        // On a miss it returns a new, unstored ActivityDataInfo, so callers never get null. On a
        // hit, the sorted list is written back into the stored entry, which changes the order seen
        // by every later reader.
        ActivityDataInfo infoAct = new ActivityDataInfo();
        for (int i = 0; i < activityDataInfoDic.Count; i++)
        {
            if (activityDataInfoDic[i].type==type)
            {
                infoAct = activityDataInfoDic[i];break;
            }
        }
        infoAct.activities = Sort.SortActivitInfo(infoAct.activities);
        return infoAct;
    }

    public List<ActivityTagInfo> GetTagList()
    {
        // Keeps every tag except types 2, 8 and 15. The final sort makes the returned order
        // independent of the order the filter loop visited them in.
        List<ActivityTagInfo> list = Sort.SortActivityTagInfo(activityList);
        List<ActivityTagInfo> tagListSecond = new List<ActivityTagInfo>();
        for (int i = 0; i < list.Count; i++)
        {
            if (activityList[i].type!=2&&activityList[i].type!=8&&activityList[i].type!=15)
            {
                tagListSecond.Add(activityList[i]);
            }
        }

        tagListSecond = Sort.SortActivityTagInfo(tagListSecond);
        return tagListSecond;
    }

    public ActivitInfo GetActivityDataInfo(int type,int id,out long lastTime)
    {
        // On a miss the caller gets a new ActivitInfo and lastTime 0. On a hit, lastTime is the
        // entry's lastRecvDay in milliseconds.
        ActivitInfo infoAct = new ActivitInfo();
        lastTime = 0;
        for (int i = 0; i < activityDataInfoDic.Count; i++)
        {
            if (activityDataInfoDic[i].activities != null && activityDataInfoDic[i].activities.Count > 0)
            {
                // Matches only on the first activity of each entry and ignores type. Entries with
                // no activities are skipped.
                if (activityDataInfoDic[i].activities[0].id== id)
                {
                    infoAct = activityDataInfoDic[i].activities[0];
                    lastTime = activityDataInfoDic[i].lastRecvDay;
                    break;
                }
            }
        }

        return infoAct;
    }

    public ActivityDataInfo GetActivityDataInfo(int tagAct)
    {
        // Matches on tag. On a miss it returns a new, unstored entry rather than null.
        ActivityDataInfo infoAct = new ActivityDataInfo();
        for (int i = 0; i < activityDataInfoDic.Count; i++)
        {
            if (activityDataInfoDic[i].tag == tagAct)
            {
                infoAct = activityDataInfoDic[i];
                break;
            }
        }
        return infoAct;
    }

    public ActivitInfo GetActivityInfo(int type,int id)
    {
        ActivitInfo infoAct = new ActivitInfo();
        for (int i = 0; i < activityDataInfoDic.Count; i++)
        {
            // Only the first entry of the requested type is searched. The break after it means a
            // type with an id missing from that entry returns a new, empty ActivitInfo.
            if (activityDataInfoDic[i].type==type)
            {
                if (activityDataInfoDic[i].activities != null&& activityDataInfoDic[i].activities.Count>0)
                {
                    for (int j = 0; j < activityDataInfoDic[i].activities.Count; j++)
                    {
                        if (activityDataInfoDic[i].activities[j].id.Equals(id))
                        {
                            infoAct = activityDataInfoDic[i].activities[j];
                            break;
                        }
                    }
                }
                break;
            }
        }
        return infoAct;
    }
    
    private void SetActInfo(ActivityTagDetail actInfoR,ActivityDataInfo info)
    {
        // Overwrites the header fields in place, so any caller already holding this entry sees the
        // new values. The server's replenishedTime and now_signTime feed replenishTime and
        // now_replenishTime.
        info.type = actInfoR.type;
        info.lastRecvDay = actInfoR.lastRecvDay;
        info.tag = actInfoR.tag;
        info.boughtCZ = actInfoR.boughtCZ;
        info.popup = actInfoR.popup;
        info.actually_day = actInfoR.actually_day;
        info.seven_day = actInfoR.seven_day;
        info.replenishTime = actInfoR.replenishedTime;
        info.now_replenishTime = actInfoR.now_signTime;
        // Existing activities are removed before the new ones are added, so a repeated detail
        // reply replaces the list rather than growing it.
        if (info.activities != null)
        {
            info.activities.Clear();
        }
        // For type 15 the first activity's twentyFourRecvTime is stored in seconds. Example: 90000
        // ms becomes 90. An empty activity list stores -1.
        if (info.type == 15)
        {
            if (actInfoR.activities.Count > 0)
            {
                twentyFourRecvTime = actInfoR.activities[0].twentyFourRecvTime/1000;
            }
            else
            {
                twentyFourRecvTime = -1;
            }
        }

        if (actInfoR.activities != null)
        {
            for (int i = 0; i < actInfoR.activities.Count; i++)
            {
                // Several fields are renamed on copy: rechargeDiamond to countDiomon,
                // consumeDiamond to consumeDimon, now_consumeDiamond to nowDimon, power to
                // fightPower, card_type to cardType and times to backTimes. The red-dot checks
                // read the new names.
                ActivitInfo itemvar = new ActivitInfo();
                itemvar.id = actInfoR.activities[i].id;
                itemvar.startTime = actInfoR.activities[i].startTime;
                itemvar.endTime = actInfoR.activities[i].endTime;
                itemvar.level = actInfoR.activities[i].level;
                itemvar.day = actInfoR.activities[i].day;
                itemvar.vip = actInfoR.activities[i].vip;
                itemvar.title = actInfoR.activities[i].title;
                itemvar.content = actInfoR.activities[i].content;
                itemvar.received = actInfoR.activities[i].received;
                itemvar.recharged = actInfoR.activities[i].recharged;
                itemvar.fanliK = actInfoR.activities[i].fanliK;
                itemvar.unitId = actInfoR.activities[i].unitId;
                itemvar.cardEndTime = actInfoR.activities[i].cardEndTime;
                itemvar.cardLastRecvTime = actInfoR.activities[i].cardLastRecvTime;
                itemvar.countDiomon = actInfoR.activities[i].rechargeDiamond;
                itemvar.consumeDimon = actInfoR.activities[i].consumeDiamond;
                itemvar.nowDimon = actInfoR.activities[i].now_consumeDiamond;
                itemvar.fightPower = actInfoR.activities[i].power;
                itemvar.collect_id = actInfoR.activities[i].collect_id;
                itemvar.collect_cnt = actInfoR.activities[i].collect_cnt;
                itemvar.now_collect = actInfoR.activities[i].now_collect;
                itemvar.cardType = actInfoR.activities[i].card_type;
                itemvar.product_id = actInfoR.activities[i].product_id;
                itemvar.twentyFourRecvTime = actInfoR.activities[i].twentyFourRecvTime;
                itemvar.price = actInfoR.activities[i].price;
                itemvar.backTimes = actInfoR.activities[i].times;
                // Rewards are built the same way as in SetQiRiWalfareInfo: item names come from
                // the item table, and resources are appended to the existing resItems list.
                if (actInfoR.activities[i].reward != null)
                {
                    if (actInfoR.activities[i].reward.items != null && actInfoR.activities[i].reward.items.Count > 0)
                    {
                        itemvar.reward.items=new List<RewardItem>();
                        for (int j = 0; j < actInfoR.activities[i].reward.items.Count; j++)
                        {
                            RewardItem rewardItem = new RewardItem();
                            ItemInfo itemInfo = new ItemInfo();
                            Table.GetItemInfo(actInfoR.activities[i].reward.items[j].id, out itemInfo);
                            rewardItem.id = actInfoR.activities[i].reward.items[j].id;
                            rewardItem.name = itemInfo.ItemName;
                            rewardItem.type = actInfoR.activities[i].reward.items[j].type;
                            rewardItem.quality = actInfoR.activities[i].reward.items[j].quality;
                            rewardItem.icon = actInfoR.activities[i].reward.items[j].icon;
                            rewardItem.count = actInfoR.activities[i].reward.items[j].count;
                            itemvar.reward.items.Add(rewardItem);
                        }
                    }
                    if (actInfoR.activities[i].reward.res != null && actInfoR.activities[i].reward.res.Count > 0)
                    {
                        for (int j = 0; j < actInfoR.activities[i].reward.res.Count; j++)
                        {
                            MailResItem mailResItem = new MailResItem();
                            mailResItem.type = actInfoR.activities[i].reward.res[j].type;
                            mailResItem.count = actInfoR.activities[i].reward.res[j].count;
                            itemvar.reward.resItems.Add(mailResItem);
                        }
                    }
                }
                // Relies on info.activities being non-null, which holds for entries created with
                // new ActivityDataInfo in this class.
                info.activities.Add(itemvar);
            }
        }
    }

    public void SetConsumDimon(int nowConsumDimon)
    {
        // Writes the same running total into every activity of the first type 10 entry whose list
        // is non-null. The break sits inside the non-null branch, so an entry with a null list
        // lets the search go on.
        for (int i = 0; i < this.activityDataInfoDic.Count; i++)
        {
            if (this.activityDataInfoDic[i].type == 10)
            {
                if (activityDataInfoDic[i].activities != null)
                {
                    for (int j = 0; j < this.activityDataInfoDic[i].activities.Count; j++)
                    {
                        this.activityDataInfoDic[i].activities[j].nowDimon = nowConsumDimon;
                    }
                    break;
                }
            }
        }
    }

    public bool CheckSpriteRed(int tag,int type)
    {
        // Finds the entry by tag and stops at the first match. For types 1 to 10 and 12 it
        // dispatches on the type argument, but for 11, 13 and 14 it tests the entry's own type.
        // Example: a type 11 entry queried with type 11 reaches CheckFightPower, but the same
        // entry queried with 3 runs CheckGreatOn. Type 2 and unknown types give false.
        bool showReded=false;
        if (activityDataInfoDic!=null)
        {
            for (int i = 0; i < this.activityDataInfoDic.Count; i++)
            {
                if (this.activityDataInfoDic[i].tag==tag)
                {
                    if (type==1)
                    {
                        //连续登陆
                       showReded =this.CheckLoadRed(this.activityDataInfoDic[i]);
                    }
                    else if (type==2)
                    {
                        //首冲
                    }
                    else if (type==3)
                    {
                        //领取 ——等级礼包
                        showReded = this.CheckGreatOn(this.activityDataInfoDic[i]);
                    }
                    else if (type==4)
                    {
                        //每日充值
                        showReded = this.CheckPayRed(this.activityDataInfoDic[i]);
                    }
                    else if (type== 5)
                    {
                        //领取汽油
                        showReded = this.CheckGetOil(this.activityDataInfoDic[i]);
                    }
                    else if (type==6)
                    {
                        //成长基金
                        showReded = this.CheckGrowUpPlane(this.activityDataInfoDic[i]);
                    }
                    else if (type==12)
                    {
                        showReded =this.CheckMonthBouns(this.activityDataInfoDic[i]);
                    }
                    else if (type==8)
                    {
                        showReded = this.CheckSevenDay(this.activityDataInfoDic[i]);
                    }
                    else if (type==9)
                    {
                        showReded = this.CheckPayCount(this.activityDataInfoDic[i]);
                    }
                    else if (type==10)
                    {
                        showReded = this.CheckConsumDimonCount(this.activityDataInfoDic[i]);
                    }
                    else if (activityDataInfoDic[i].type==11)
                    {
                        showReded = this.CheckFightPower(this.activityDataInfoDic[i]);
                    }
                    else if (activityDataInfoDic[i].type==13)
                    {
                        showReded = this.CheckShouji(this.activityDataInfoDic[i]);
                    }
                    else if (activityDataInfoDic[i].type==14)
                    {
                        showReded = this.CheckAllQiri();
                    }
                    break;
                }
            }
        }
        return showReded;
    }

    /// <summary>
    /// 检查红点-收集活动
    /// </summary>
    public bool CheckShouji(ActivityDataInfo info)
    {
        // A collection activity needs a red dot once now_collect reaches collect_cnt and it is
        // unclaimed. Example: collect_cnt 5 with now_collect 5 gives true. A null info gives
        // false, but a non-null info needs a non-null activities list.
        if (info != null)
        {
            for (int i = 0; i < info.activities.Count; i++)
            {
                if (info.activities[i].collect_cnt<= info.activities[i].now_collect&&!info.activities[i].received)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 检查消费钻石活动是否有显示红点
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool CheckConsumDimonCount(ActivityDataInfo info)
    {
        // Uses a greater-or-equal test. Example: consumeDimon 1000 with nowDimon 1000 and not
        // received gives true. A null info or no activities gives false.
        if (info!=null)
        {
            if (info.activities!=null&&info.activities.Count>0)
            {
                for (int i = 0; i < info.activities.Count; i++)
                {
                    if (info.activities[i].nowDimon>=info.activities[i].consumeDimon&&info.activities[i].received == false)
                    {
                        return true;
                    }
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        return false;
    }

    public bool CheckPayCount(ActivityDataInfo info)
    {
        if (info != null)
        {
            if (info.activities != null && info.activities.Count > 0)
            {
                // A recharge total of zero or less rules out every tier without checking it.
                if (ChongZhiData.GetInstance().rechargeDiamond>0)
                {
                    for (int i = 0; i < info.activities.Count; i++)
                    {
                        // The comparison is strict. Example: with countDiomon 500, a recharge
                        // total of 500 gives no red dot, while 501 does.
                        if (ChongZhiData.GetInstance().rechargeDiamond > info.activities[i].countDiomon && info.activities[i].received == false)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        return false;
    }


    public bool CheckFightPower(ActivityDataInfo info)
    {
        if (info != null)
        {
            if (info.activities != null && info.activities.Count > 0)
            {
                // Also strict, like CheckPayCount. FightPower 0 or less gives false, and equal
                // power gives no red dot.
                if (this.FightPower > 0)
                {
                    for (int i = 0; i < info.activities.Count; i++)
                    {
                        if (this.FightPower > info.activities[i].fightPower && info.activities[i].received == false)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        return false;
    }

    public bool CheckSevenDay(ActivityDataInfo info)
    {
        bool result = false;
        // Both times are converted to local DateTime from seconds. lastRecvDay is in milliseconds,
        // so it is divided by 1000 first.
        long chae=ClockTimerManager.GetInstance().GetCurrentServerTime();
        DateTime nowTime = ConvertLongDateTime(chae);
        if (info!=null)
        {
            if (info.activities!=null)
            {
                long recavTime = info.lastRecvDay/1000;
                DateTime lastTime = ConvertLongDateTime(recavTime);
                // Compares year, month and day separately. The result is false only when each part
                // of now is at most the same part of the last claim, as on the same day. Otherwise
                // it is true. A null info or null activities gives false.
                if (nowTime.Year<= lastTime.Year&&nowTime.Month<=lastTime.Month&&nowTime.Day<=lastTime.Day)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
        }
     
        return result;
    }

    public QiRIWaleInfo GetNewSeveDayTask(int days,int task)
    {
        // Returns the stored entry itself, so callers can change it. On a miss it returns a new
        // QiRIWaleInfo, which means the null checks in CheckAllQiri never fire and a missing task
        // is judged by a default object.
        QiRIWaleInfo info = new QiRIWaleInfo();
        for (int i = 0; i < this.qiriWalfareLists.Count; i++)
        {
            if (this.qiriWalfareLists[i].id == days && this.qiriWalfareLists[i].type == task)
            {
                info = this.qiriWalfareLists[i];
                return this.qiriWalfareLists[i];
            }
        }
        return info;
    }

    public QiRIWaleInfo GetAminritem(int id)
    {
        QiRIWaleInfo info = new QiRIWaleInfo();
        // Has no break, so when ids repeat the last matching entry wins. On a miss it returns a
        // new object.
        for (int i = 0; i < this.AimRewardLists.Count; i++)
        {
            if (this.AimRewardLists[i].id == id)
            {
                info = this.AimRewardLists[i];
            }
        }
        return info;
    }

    public bool CanGetAiminItem(int id)
    {
        // True when any aim entry with this id is still unclaimed.
        for (int i = 0; i < this.AimRewardLists.Count; i++)
        {
            if (this.AimRewardLists[i].id == id && !this.AimRewardLists[i].reveived)
            {
                return true;
            }
        }
        return false;
    }


    public void SetQIriItemFinish(int id, int task,int times)
    {
        // Updates only the first match, storing the remaining count from the server and marking it
        // received.
        for (int i = 0; i < this.qiriWalfareLists.Count; i++)
        {
            if (this.qiriWalfareLists[i].id == id && this.qiriWalfareLists[i].type == task)
            {
                this.qiriWalfareLists[i].buyLimet = times;
                this.qiriWalfareLists[i].reveived = true;
                break;
            }
        }
    }

    public void SetQiRiItemProcess(int id, int task)
    {
        // Adds one to every matching entry's progress. The overload below sets the server's value
        // instead.
        for (int i = 0; i < this.qiriWalfareLists.Count; i++)
        {
            if (this.qiriWalfareLists[i].id == id && this.qiriWalfareLists[i].type == task)
            {
                this.qiriWalfareLists[i].now_process++;
            }
        }
    }

    public void SetQiRiItemProcess(int id, int task,int newProcess)
    {
        for (int i = 0; i < this.qiriWalfareLists.Count; i++)
        {
            if (this.qiriWalfareLists[i].id == id && this.qiriWalfareLists[i].type == task)
            {
                this.qiriWalfareLists[i].now_process = newProcess;
            }
        }
    }

    private bool CheckMonthBouns(ActivityDataInfo info)
    {
        bool result = false;
        long nowulong=ClockTimerManager.GetInstance().GetCurrentServerTime();
        DateTime nowTime = ConvertLongDateTime(nowulong);
        // Needs a non-null activities list when info is non-null. The loop stops at the first card
        // that qualifies.
        if (info!=null&&info.activities.Count>0)
        {
            for (int i = 0; i < info.activities.Count; i++)
            {
                DateTime timeTemp1 = ConvertLongDateTime(info.activities[i].cardLastRecvTime/1000);
                // The truncated count of whole 24-hour periods since the last claim, not calendar
                // days. Example: 30 hours gives 1.25, truncated to 1, so the result is true. 20
                // hours gives 0, so it is false.
                int dayes = (int)(nowTime - timeTemp1).TotalDays;
                // A card that has ended (now at or after cardEndTime in seconds) never shows a red
                // dot, whatever its claim time.
                if (nowulong < (info.activities[i].cardEndTime/1000))
                {
                    if (dayes>0)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
                if (result)
                {
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 检查红点-成长计划
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    private bool CheckGrowUpPlane(ActivityDataInfo info)
    {
        // Every condition must hold: the fund was bought (set by SetActivityBuyCZResponse or the
        // server), VipLevel is at least 3, and some unclaimed activity has a level at or below the
        // player's level.
        bool result = false;
        if (info!=null)
        {
            if (info.boughtCZ)
            {
                if (GameData.GetInstance().VipLevel >= 3)
                {
                    if (info.activities != null)
                    {
                        for (int i = 0; i < info.activities.Count; i++)
                        {
                            if (GameData.GetInstance().Level >=
                                info.activities[i].level && !info.activities[i].received)
                            {
                                result = true;
                                break;
                            }
                        } 
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// 用于每天汽油活动开始之前的倒计时发送
    /// </summary>
    public void CheckGetOilTime()
    {
        // Reads the first two type 5 activities after sorting, so it needs at least two. Each
        // window's start and end are reduced to a local time of day. Clocks are then created that
        // call CheckGetOil(long) at the boundaries still ahead today, plus tomorrow's first
        // window.
        ActivityDataInfo info = GetLoadShowList(5);
        if (info != null)
        {
            long currentTime = ClockTimerManager.GetInstance().GetCurrentServerTime();//当前服务器时间
            System.DateTime nowTime = ConvertLongDateTime(currentTime);
            System.DateTime activity1Start = ConvertLongDateTime(info.activities[0].startTime/1000);
            System.DateTime activity1End = ConvertLongDateTime(info.activities[0].endTime/1000);
            System.DateTime activity2Start = ConvertLongDateTime(info.activities[1].startTime / 1000);
            System.DateTime activity2End = ConvertLongDateTime(info.activities[1].endTime / 1000);
            // The branch depends on the current hour. Before the first start hour it schedules
            // both of today's windows and tomorrow's first. Before the second start hour it
            // schedules today's second window and tomorrow's first. Otherwise it schedules only
            // tomorrow's first.
            if (nowTime.Hour<activity1Start.Hour)
            {
                // Offsets are seconds of day from now. Example: now 08:00:00 (28800) with a start
                // of 12:00:00 (43200) gives timeOne 14400. CreateClock receives both the absolute
                // time (currentTime plus offset) and the offset itself.
                long timeOne = (activity1Start.Hour * 3600 + activity1Start.Minute * 60 + activity1Start.Second) -
                               (nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second);
                ClockTimerManager.GetInstance().CreateClock(currentTime + timeOne, false, CheckGetOil,timeOne, "CheckGetOil"); 
                long receiveTimeOne = (activity1End.Hour * 3600 + activity1End.Minute * 60 + activity1End.Second) -
                                      (nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second);
                ClockTimerManager.GetInstance().CreateClock(receiveTimeOne + currentTime, false, CheckGetOil, receiveTimeOne, "RemvoeGetOil");

                long timeSecond = (activity2Start.Hour * 3600 + activity2Start.Minute * 60 + activity1Start.Second) -
                               (nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second);
                ClockTimerManager.GetInstance().CreateClock(currentTime + timeSecond, false, CheckGetOil, timeSecond, "CheckGetOil1");
                long receiveTimeSecond = (activity2End.Hour * 3600 + activity2End.Minute * 60 + activity1End.Second) -
                                      (nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second);
                ClockTimerManager.GetInstance().CreateClock(currentTime + receiveTimeSecond, false, CheckGetOil, receiveTimeSecond, "RemvoeGetOil1");

                // The next-day offset is the rest of today plus the start hour. Only the hour is
                // added, so that time's minutes and seconds are dropped. Example: now 28800 with a
                // start hour of 12 gives 86400 - 28800 + 43200 = 100800.
                long timeTwo = (86400 - (nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second)) + activity1Start.Hour * 3600;
                ClockTimerManager.GetInstance().CreateClock(timeTwo + currentTime, false, CheckGetOil, timeTwo, "CheckGetOil2");
                long receiveTimeTwo = (86400-(nowTime.Hour*3600+nowTime.Minute*60+nowTime.Second))+activity1End.Hour*3600;
                ClockTimerManager.GetInstance().CreateClock(currentTime+receiveTimeTwo, false, CheckGetOil, receiveTimeTwo, "RemvoeOil2"); 
            }
            else if (nowTime.Hour<activity2Start.Hour)
            {
                long activityTime1 = (activity2Start.Hour * 3600 + activity2Start.Minute * 60 + activity1Start.Second) -
                               (nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second);
                ClockTimerManager.GetInstance().CreateClock(currentTime + activityTime1, false, CheckGetOil, activityTime1, "CheckGetOil1");
                long receiveTime1 = (activity2End.Hour * 3600 + activity2End.Minute * 60 + activity1End.Second) -
                                      (nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second);
                ClockTimerManager.GetInstance().CreateClock(currentTime + receiveTime1, false, CheckGetOil, receiveTime1, "RemvoeGetOil1");
                long timeTwo = (86400 - (nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second)) + activity1Start.Hour * 3600;
                ClockTimerManager.GetInstance().CreateClock(currentTime + timeTwo, false, CheckGetOil, timeTwo, "CheckGetOil2");
                long receiveTimeTwo = (86400 - (nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second)) + activity1End.Hour * 3600;
                ClockTimerManager.GetInstance().CreateClock(currentTime + receiveTimeTwo, false, CheckGetOil, receiveTimeTwo, "RemvoeOil2"); 
            }
            else
            {
                long timeTwo = (86400 - (nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second)) + activity1Start.Hour * 3600;
                ClockTimerManager.GetInstance().CreateClock(currentTime + timeTwo, false, CheckGetOil, timeTwo, "CheckGetOil2");
                long receiveTimeTwo = (86400 - (nowTime.Hour * 3600 + nowTime.Minute * 60 + nowTime.Second)) + activity1End.Hour * 3600;
                ClockTimerManager.GetInstance().CreateClock(currentTime + receiveTimeTwo, false, CheckGetOil, receiveTimeTwo, "RemvoeOil2"); 
            }
        }
    }

    private void CheckGetOil(long ticket)
    {
        // Callback for the oil clocks. It sends the 10019 notice only when the check is true, so a
        // clock that fires after a window has closed sends nothing and does not clear the dot.
        ActivityDataInfo info = GetLoadShowList(5);
        bool show = CheckGetOil(info);
        if (show)
        {
            actDataReflective.IsShow = show;
            actDataReflective.CMD = 10019;
            ProtocolMessage.GetInstance().Notice(actDataReflective);
        }
    }

    /// <summary>
    /// 检查红点 - 汽油领取
    /// </summary>
    /// <returns></returns>
    private bool CheckGetOil(ActivityDataInfo info)
    {
        // Sorts the entry's activities in place before checking. The result is true while now lies
        // strictly between an unclaimed activity's start and end, both in seconds. Example: start
        // 1000000 ms and end 4000000 ms give a window of 1000 to 4000, so a server time of 2000 is
        // inside it.
        bool result = false;
        info.activities = Sort.SortActivitInfo(info.activities);
        if (info != null)
        {
            long nowRecord = ClockTimerManager.GetInstance().GetCurrentServerTime();
            for (int i = 0; i < info.activities.Count; i++)
            {
                if (nowRecord>info.activities[i].startTime / 1000 && nowRecord< info.activities[i].endTime / 1000 && !info.activities[i].received)
                {
                    return true;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// 检查红点-等级礼包
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    private bool CheckGreatOn(ActivityDataInfo info)
    {
        // True when any unclaimed activity's required level is at or below the player's level. A
        // null info or null list gives false.
        bool result = false;
        if (info != null)
        {
            if (info.activities != null)
            {
                for (int i = 0; i < info.activities.Count; i++)
                {
                    if (GameData.GetInstance().Level >=
                        info.activities[i].level && !info.activities[i].received)
                    {
                        result = true;
                        break;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 检查红点-首充
    /// </summary>
    /// <returns></returns>
    private bool CheckPayRed(ActivityDataInfo info)
    {
        // index is today's local date packed as year*10000 + month*100 + day. It is compared
        // directly with startTime when endTime is 0, and with endTime otherwise, with no division
        // by 1000. An activity shows a red dot when today is strictly past that value and it is
        // recharged but unclaimed.
        bool result = false;
        int index = this.GetNowTimeTOInt();
        if (info!=null)
        {
            if (info.activities != null)
            {
                for (int i = 0; i < info.activities.Count; i++)
                {
                    if (info.activities[i].endTime == 0)
                    {
                        if (index > info.activities[i].startTime)
                        {
                            if (info.activities[i].recharged && !info.activities[i].received)
                            {
                                result = true;
                                break;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (index > info.activities[i].endTime)
                        {
                            if (info.activities[i].recharged && !info.activities[i].received)
                            {
                                result = true;
                                break;
                            }
                        }
                        else
                        {
                          
                        }
                    }

                }
            }
        }
        return result;
    }

    /// <summary>
    /// 检查红点-连续登陆
    /// </summary>
    /// <returns></returns>
    private bool CheckLoadRed(ActivityDataInfo info)
    {
        // True when the last claim, from lastRecvDay in milliseconds, fell on a different local
        // calendar day than the current server time. A lastRecvDay of 0 maps to the epoch day, so
        // it also gives true.
        bool result = false;
        long chae = ClockTimerManager.GetInstance().GetCurrentServerTime();
        DateTime nowTime = ConvertLongDateTime(chae);
        if (info!=null)
        {
            if (info.activities!=null)
            {
                long recavTime = info.lastRecvDay/1000;
                DateTime lastTime = ConvertLongDateTime(recavTime);
                if (nowTime.Year==lastTime.Year&&nowTime.Month==lastTime.Month&&nowTime.Day==lastTime.Day)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 七天礼包红点检查
    /// </summary>
    /// <returns></returns>
    public bool CheckAllQiri()
    {
        // Checks the current day in order. Task 1 unclaimed gives true. Task 2 unclaimed with
        // now_process at least process gives true, for example process 3 and now_process 3. If
        // tasks 1 to 4 are all claimed, the day's aim reward decides. Any other case is false.
        QiRIWaleInfo firstInfo = GetNewSeveDayTask(this.Actually_day, 1);
        if (firstInfo != null && !firstInfo.reveived)
        {
            return true;
        }
        QiRIWaleInfo secondInfo = GetNewSeveDayTask(this.Actually_day, 2);
        if (secondInfo != null && secondInfo.now_process>=secondInfo.process && !secondInfo.reveived)
        {
            return true;
        }
        QiRIWaleInfo threeInfo = GetNewSeveDayTask(this.Actually_day, 3);
        QiRIWaleInfo fourInfo = GetNewSeveDayTask(this.Actually_day, 4);
        if (firstInfo.reveived && secondInfo.reveived && threeInfo.reveived && fourInfo.reveived)
        {
            bool aim = CanGetAiminItem(this.Actually_day);
            if (aim)
            {
                return true;
            }
        }
        return false;
    }

    public void CheckHongDianAll(out int outTag)
    {
        // The same dispatch as CheckHongDianAll(), but this version reports the tag of the first
        // entry whose check is true (or -1) and sends no notice. Types 2 and 4, and types without
        // a branch, leave showRed unchanged. It is always false at that point, because the loop
        // stops on the first true.
        bool showRed = false;
        outTag = -1;
        for (int i = 0; i < activityDataInfoDic.Count; i++)
        {
            if (activityDataInfoDic[i].type == 1)
            {
                //连续登陆
               showRed =this.CheckLoadRed(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 2)
            {
                //首冲
            }
            else if (activityDataInfoDic[i].type == 3)
            {
                //领取 ——等级礼包
                showRed = CheckGreatOn(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type==4)
            {
                //每日充值
            }
            else if (activityDataInfoDic[i].type== 5)
            {
                //领取汽油
                showRed = CheckGetOil(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type== 6)
            {
                //成长基金
                showRed = CheckGrowUpPlane(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 12)
            {
                showRed =CheckMonthBouns(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 8)
            {
                showRed =CheckSevenDay(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type==9)
            {
               showRed = CheckPayCount(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type==10)
            {
                showRed =CheckConsumDimonCount(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type== 11)
            {
                showRed = CheckFightPower(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type== 13)
            {
                showRed = CheckShouji(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type==14)
            {
                showRed = CheckAllQiri();
            }
            if (showRed)
            {
                outTag = activityDataInfoDic[i].tag;
                break;
            }
        }
    }


    public void CheckHongDianAll()
    {
        // Runs every red-dot check in list order, stops at the first true and always sends a 10019
        // notice with the result. Type 4 is left out here, although CheckSpriteRed does check it.
        // The type 5 check sorts that entry's activities in place as a side effect.
        bool showRed = false;
        for (int i = 0; i < activityDataInfoDic.Count; i++)
        {
            if (activityDataInfoDic[i].type == 1)
            {
                //连续登陆
                showRed = this.CheckLoadRed(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 2)
            {
                //首冲
            }
            else if (activityDataInfoDic[i].type == 3)
            {
                //领取 ——等级礼包
                showRed = CheckGreatOn(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 4)
            {
                //每日充值
            }
            else if (activityDataInfoDic[i].type == 5)
            {
                //领取汽油
                showRed = CheckGetOil(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 6)
            {
                //成长基金
                showRed = CheckGrowUpPlane(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 12)
            {
                showRed = CheckMonthBouns(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 8)
            {
                showRed = CheckSevenDay(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 9)
            {
                showRed = CheckPayCount(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 10)
            {
                showRed = CheckConsumDimonCount(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 11)
            {
                showRed = CheckFightPower(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 13)
            {
                showRed = CheckShouji(activityDataInfoDic[i]);
            }
            else if (activityDataInfoDic[i].type == 14)
            {
             
                showRed = CheckAllQiri();
            }
            if (showRed)
            {
                break;
            }
        }
        actDataReflective.IsShow = showRed;
        actDataReflective.CMD = 10019;
        ProtocolMessage.GetInstance().Notice(actDataReflective);
    }

    public void GetReceiveDayandno(out int getDay,out int ReceiveDay)
    {
        // ReceiveDay counts the claimed type 1 activities. getDay is the day of the first activity
        // after the sort inside GetLoadShowList. Both stay 0 when there are no activities.
        getDay = 0;
        ReceiveDay = 0;
        ActivityDataInfo infoAct = this.GetLoadShowList(1);
        if (infoAct.activities!=null&&infoAct.activities.Count>0)
        {
            for (int i = 0; i < infoAct.activities.Count; i++)
            {
                if (infoAct.activities[i].received)
                {
                    ReceiveDay = ReceiveDay + 1;
                }
            }
        getDay = infoAct.activities[0].day; 
        }
    }

    public int GetTagFirst()
    {
        // Returns the tag of the first detail entry whose popup is 1, in list order, or -1 if
        // there is none.
        int firstTag = -1;
        for (int i = 0; i < activityDataInfoDic.Count; i++)
        {
            if (activityDataInfoDic[i].popup ==1)
            {
                firstTag = activityDataInfoDic[i].tag;
                break;
            }
        }
        return firstTag;
    }

    public int GetTagType(int tag)
    {
        // Maps a tag to its type using the tag headers, not the detail entries. It returns -1 when
        // the tag is unknown.
        int type = -1;
        for (int i = 0; i < activityList.Count; i++)
        {
            if (activityList[i].tag == tag)
            {
                type = activityList[i].type;
                break;
            }
        }
        return type;
    }

    public int GetTagByType(int type)
    {
        // The reverse lookup. It returns the first tag header of the given type, or -1.
        int tag = -1;
        for (int i = 0; i < activityList.Count; i++)
        {
            if (activityList[i].type == type)
            {
                tag = activityList[i].tag;
                break;
            }
            
        }

        return tag;
    }

    public int GetAlreadyGet(ActivityDataInfo infoAct)
    {
        // Counts claimed activities. A null info gives 0, but a non-null info needs a non-null
        // activities list.
        int count = 0;
        if (infoAct != null)
        {
            for (int i = 0; i < infoAct.activities.Count; i++)
            {
                if (infoAct.activities[i].received)
                {
                    count++;
                }
            }
        }
        return count;
    }

    public ActivityTagInfo GetActivityTagInfo()
    {
        // Returns the first type 1 tag header, or a new unstored header when there is none.
        ActivityTagInfo tagFirst = new ActivityTagInfo();
        for (int i = 0; i < activityList.Count; i++)
        {
            if (activityList[i].type ==1)
            {
                tagFirst = activityList[i];
                break;
            }
        }
        return tagFirst;
    }

    public ActivityTagInfo GetActTagType(int type)
    {
        // Despite the parameter name, this matches the argument against each header's tag.
        ActivityTagInfo tag = new ActivityTagInfo();
        for (int i = 0; i < activityList.Count; i++)
        {
            if (type==activityList[i].tag)
            {
                tag = activityList[i];
                break;
            }
        }
        return tag;
    }

    public ActivityTagInfo  GetActTypeTagInfo(int type)
    {
        // Matches on type and returns the first header found, or a new unstored one.
        ActivityTagInfo tag = new ActivityTagInfo();
        for (int i = 0; i < activityList.Count; i++)
        {
            if (type==activityList[i].type)
            {
                tag = activityList[i];
                break;
            }
        }
        return tag;
    }

    public List<ActivityTagInfo> GetButnList()
    {
        // Uses the same filter as GetTagList, dropping types 2, 8 and 15, but keeps the server's
        // order and does not sort.
        List<ActivityTagInfo> actTagInfoList = new List<ActivityTagInfo>();
        for (int i = 0; i < activityList.Count; i++)
        {
            if (activityList[i].type != 2 && activityList[i].type != 8&&activityList[i].type!=15)
            {
                actTagInfoList.Add(activityList[i]);
            }
        }
        return actTagInfoList;
    }

    public void CheckCanGetHourAward()
    {    
            // Always ends with a 10043 notice. IsShow is false when there are no type 15
            // activities. When an unclaimed activity's time has passed, it also stores the first
            // activity's twentyFourRecvTime in seconds.
            ActivityDataInfo tempInfo = GetLoadShowList(15);
            if (tempInfo.activities != null &&tempInfo.activities.Count >0)
            {
                for (int i = 0; i < tempInfo.activities.Count; i++)
                {
                    if (!tempInfo.activities[i].received)
                    {
                        long currentTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
                        // Compares server seconds with endTime divided by 1000, like the other
                        // time checks. The value from the last loop pass decides IsShow.
                        if (currentTime>tempInfo.activities[0].endTime / 1000)
                        {
                            ActivityData.TwentyFourRecvTime = tempInfo.activities[0].twentyFourRecvTime/1000;
                            actDataReflective.IsShow = true;
                        }
                        else
                        {
                            actDataReflective.IsShow = false;
                        }
                    }
                    else
                    {
                        actDataReflective.IsShow = false;
                    }
                }
            }
            else
            {
                actDataReflective.IsShow = false;
            }
        
        actDataReflective.CMD = 10043;
        ProtocolMessage.GetInstance().Notice(actDataReflective);
    }

    public bool CheckHourAWard()
    {
        // True when any type 15 activity is unclaimed, ignoring its times. Otherwise false.
        ActivityDataInfo tempInfo = GetLoadShowList(15);
        if (tempInfo.activities != null && tempInfo.activities.Count > 0)
        {
            for (int i = 0; i < tempInfo.activities.Count; i++)
            {
                if (!tempInfo.activities[i].received)
                {
                    return true;
                }
            }
        }
        else
        {
            return false;
        }
        return false;
    }

    public int GetFirstNoSign()
    {
        // Returns the id of the first unclaimed type 1 activity in sorted order, or -1 when every
        // activity is claimed.
        int result = -1;
        ActivityDataInfo dataInfo = this.GetLoadShowList(1);
        if (dataInfo!=null)
        {
            List<ActivitInfo> actList = Sort.SortActivitInfo(dataInfo.activities);
            for (int i = 0; i < actList.Count; i++)
            {
                if (!actList[i].received)
                {
                    result = actList[i].id;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 根据类型，显示不同行头像
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
    /// <param name="spriteID"></param>
    public void GetResType(int type, out int id, out int spriteID)
    {
        // Maps each type n from 1 to 12 to spriteID 13000 + n and id 41990000 + n. Example: type 7
        // gives 13007 and 41990007. Any other type leaves both values at -1.
        id = -1;
        spriteID = -1;
        if (type == 1)
        {

            spriteID = 13001;
            id = 41990001;
        }
        else if (type == 2)
        {
            spriteID = 13002;
            id = 41990002;
        }
        else if (type == 3)
        {

            spriteID = 13003;
            id = 41990003;
        }
        else if (type == 4)
        {
            spriteID = 13004;
            id = 41990004;
        }
        else if (type == 5)
        {
            spriteID = 13005; id = 41990005;
        }
        else if (type == 6)
        {
            spriteID = 13006;
            id = 41990006;
        }
        else if (type == 7)
        {
            spriteID = 13007;
            id = 41990007;
        }
        else if (type == 8)
        {
            spriteID = 13008;
            id = 41990008;
        }
        else if (type == 9)
        {

            spriteID = 13009;
            id = 41990009;
        }
        else if (type == 10)
        {
            spriteID = 13010;
            id = 41990010;
        }
        else if (type == 11)
        {
            spriteID = 13011;
            id = 41990011;
        }
        else if (type == 12)
        {
            spriteID = 13012;
            id = 41990012;
        }
    }

    public int GetNowTimeTOInt()
    {
        // Packs the local date of the current server time into one integer. Example: month 3 and
        // day 9 add 309 to year*10000, so later dates always give larger values.
        int index = -1;
        long chae = ClockTimerManager.GetInstance().GetCurrentServerTime();
        DateTime nowTime = ConvertLongDateTime(chae);
        int year = nowTime.Year;
        int month = nowTime.Month;
        int day = nowTime.Day;
       index = year*10000 + month*100 + day;
        return index;
    }

    /// <summary>
    /// 方法一：
    /// 普通的时间转换
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public DateTime ConvertLongDateTime(long d)
    {
        // Treats d as Unix seconds. Appending seven zeros to its decimal text multiplies it by
        // 10^7, giving 100-nanosecond ticks. Example: d = 90 gives 900000000 ticks, which is 90
        // seconds. The epoch is converted to local time first, so the result and every Hour or Day
        // read from it are local.
        DateTime time = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long lTime = long.Parse(d + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime dtResult = time.Add(toNow);
        return dtResult;
    }
}
