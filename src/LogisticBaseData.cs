/*
 * Keeps the client's copy of the logistic base in one lazily created instance: worker counts, the
 * resource-collection counters and a list of factories, all filled in from protobuf replies. Most
 * handlers follow one pattern: deserialize the reply from the stream, and on success overwrite the
 * local fields and replace the matching FactoryInfo entry. They then start, retime or remove a
 * build timer keyed by the factory type string, and post the shared logisticBaseDataReflctive with
 * the reply's cmd through ProtocolMessage. Otherwise they look up the error text for proto.info
 * and show it in a close-only message box. CheckRedPoint follows worker and counter changes and
 * the passing of the next-collection time, and posts whether the red point should show.
 */
using System;
using System.Collections.Generic;
using CSProtoData;
using ProtoBuf;
using UnityEngine;

public class LogisticBaseData
{
    public const int MaxWorkerCount = 10;
    /// <summary>
    /// Total and unassigned workers as last reported by the server; only SetResetWorkerResponse
    /// changes them locally, by setting idle back to total.
    /// </summary>
    private int workerCount;
    private int idleWorkerCount;
    private float elapseSecond;
    private const float CheckResinterval = 30f;
    private bool canCheckRes;
    //接收资源次数上限
    private int maxTimer;
    //剩余接收资源次数
    private int currTimer;
    //下一次收取资源时间
    private long nextGetRewardTime;
    /// <summary>
    /// Entries are looked up by type; replacing one removes it and appends the new one, so an
    /// updated factory moves to the end and list order is not stable.
    /// </summary>
    public List<FactoryInfo> factoryInfoList; 
    /// <summary>
    /// One object is reused for every notice, so a response field the current handler does not set
    /// still holds whatever an earlier reply put there.
    /// </summary>
    private LogisticBaseDataReflctive logisticBaseDataReflctive;
    private LogisiticBaseRedpointReflective logisiticBaseRedpointReflective;
    /// <summary>
    /// Private, so the only instance is the one GetInstance creates.
    /// </summary>
    private LogisticBaseData()
    {
        factoryInfoList = new List<FactoryInfo>();
        logisticBaseDataReflctive = new LogisticBaseDataReflctive();
        logisiticBaseRedpointReflective = new LogisiticBaseRedpointReflective();
    }

    private static LogisticBaseData logisticBaseData;
    /// <summary>
    /// Creates the instance on first call and returns that same object afterwards; Update and
    /// CheckRedPoint read state through it.
    /// </summary>
    public static LogisticBaseData GetInstance()
    {
        if (null == logisticBaseData)
        {
            logisticBaseData = new LogisticBaseData();
        }
        return logisticBaseData;
    }

    public int WorkerCount
    {
        get { return workerCount; }
        set { workerCount = value; }
    }

    public int IdleWorkerCount
    {
        get { return idleWorkerCount; }
        set { idleWorkerCount = value; }
    }

    public int MaxTimer
    {
        get { return maxTimer; }
        set { maxTimer = value; }
    }

    public int CurrTimer
    {
        get { return currTimer; }
        set { currTimer = value; }
    }

    public long NextGetRewardTime
    {
        get { return nextGetRewardTime; }
        set { nextGetRewardTime = value; }
    }
    /// <summary>
    /// Full load of the base state, replacing the worker counts, collection counters and factory
    /// list wholesale, and then running the red point check.
    /// </summary>
    public void SetIndustryInfoResponse(int cmd, System.IO.MemoryStream stream)
    {
        GetIndustryInfoResponse proto = Serializer.Deserialize<GetIndustryInfoResponse>(stream);
        if (null != proto)
        {
            if (proto.success)
            {
                //初始化人口数
                WorkerCount = proto.totalWorkers;
                //初始化空闲人口数
                IdleWorkerCount = proto.idleWorkers;
                nextGetRewardTime = proto.nextTime;
                maxTimer = (int)proto.maxNumb;
                currTimer = (int)proto.curNumb;
                NextGetRewardTime = proto.nextTime;
                //初始化工厂信息
                factoryInfoList.Clear();
                // The list is cleared just before this, so a repeated info reply replaces the
                // entries instead of adding duplicates.
                factoryInfoList.AddRange(proto.factories);

                // Factories still under construction get a timer named by their type string, using
                // their end time and the table duration for that type and level, with
                // SendRefreshTimerRequest as the callback.
                for (int x = 0; x < factoryInfoList.Count; ++x)
                {
                    if (factoryInfoList[x].building)
                    {
                        LogisticBaseTableItem e = Table.GetLogisticTableData(factoryInfoList[x].type, factoryInfoList[x].lv);
                        GameTimerManager.GetInstance().AddGameTimer(factoryInfoList[x].type.ToString(),
                            factoryInfoList[x].buildEndTime, Common.GetSeconds(e.time), SendRefreshTimerRequest);
                    }
                }
                CheckRedPoint();
            }
            else
            {
                string langrage = Table.GetErrorCodeTableData(proto.info);
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, langrage, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
            }
        }
    }
    /// <summary>
    /// Gets the factory information.根据ID查询工厂
    /// </summary>
    /// <returns>The factory information.</returns>
    /// <param name="type">Type.</param>
    public FactoryInfo GetFactoryInfo(int type)
    {
        // Matches on type; List.Find returns null when no entry has that type.
        return factoryInfoList.Find(a => a.type == type);
    }


    /// <summary>
    /// The id argument is compared with FactoryInfo.type; the entry is marked finished at the given
    /// level and its end time set to 0.
    /// </summary>
    public void SetTimesUp(int id, int lv)
    {
        FactoryInfo factoryInfo = GetFactoryInfo(id);

        factoryInfo.lv = (int)lv;
        factoryInfo.building = false;
        factoryInfo.buildEndTime = 0;
    }

    public void SetStartBuildResponse(int cmd, System.IO.MemoryStream stream)
    {
        // Hides the connecting indicator before parsing, so it is closed whether the reply
        // succeeds or fails.
        Common.ShowConnectUI(false, false);
        StartBuildResponse proto = Serializer.Deserialize<StartBuildResponse>(stream);
        if (null != proto)
        {
            if (proto.success)
            {
                // Requests fresh resource data from the server before the local factory entry is
                // updated.
                GameServerNetProcess.GetInstance().SendResRequestMessage();
                //修改相应类型工厂信息
                factoryInfoList.RemoveAt(factoryInfoList.FindIndex(a => a.type == proto.factoryInfo.type));
                factoryInfoList.Add(proto.factoryInfo);

                // A timed build registers a timer under the type string; an immediate one shows
                // the done message built from format string 874, with one of two name strings
                // picked by whether the type is Game.JUNXU, and the new level.
                if (!proto.immediately)
                {
                    LogisticBaseTableItem e = Table.GetLogisticTableData(proto.factoryInfo.type, proto.factoryInfo.lv);
                    GameTimerManager.GetInstance().AddGameTimer(proto.factoryInfo.type.ToString(),
                        proto.factoryInfo.buildEndTime, Common.GetSeconds(e.time), SendRefreshTimerRequest);
                }
                else
                {
                    if (proto.factoryInfo.type == Game.JUNXU)
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("874"), GameLangrage.GetCharactor("51"), proto.factoryInfo.lv));
                    }
                    else
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("874"), GameLangrage.GetCharactor("52"), proto.factoryInfo.lv));
                    }
                }
                // CMD and the reply are set on the shared payload before Notice, so listeners read
                // the current reply.
                logisticBaseDataReflctive.CMD = cmd;
                logisticBaseDataReflctive.startBuildResponse = proto;
                ProtocolMessage.GetInstance().Notice(logisticBaseDataReflctive);

            }
            else
            {
                string langrage = Table.GetErrorCodeTableData(proto.info);
                Debug.Log(proto.info);
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, langrage, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
            }

        }
    }

    /// <summary>
    /// A successful reply replaces the factory entry and drops its build timer.
    /// </summary>
    public void SetCancelBuildRequest(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        CancelBuildResponse proto = Serializer.Deserialize<CancelBuildResponse>(stream);
        // Success here means the reply and its factoryInfo are both present; the reply's success
        // flag is not read.
        if (null != proto && null != proto.factoryInfo)
        {
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            //修改相应类型工厂信息
            factoryInfoList.RemoveAt(factoryInfoList.FindIndex(a => a.type == proto.factoryInfo.type));
            factoryInfoList.Add(proto.factoryInfo);
            // Uses the same type-string key that AddGameTimer used, so this removes that factory's
            // build timer.
            GameTimerManager.GetInstance().RemoveGameTimer(proto.factoryInfo.type.ToString());
            logisticBaseDataReflctive.CMD = cmd;
            logisticBaseDataReflctive.cancelBuildResponse = proto;
            ProtocolMessage.GetInstance().Notice(logisticBaseDataReflctive);

        }
        else
        {
            string langrage = Table.GetErrorCodeTableData(proto.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, langrage, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    public void SetBuildSpdUpResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        BuildSpdUpResponse proto = Serializer.Deserialize<BuildSpdUpResponse>(stream);
        if (null != proto)
        {
            if (proto.success)
            {
                // Updates the stock of the item used, by id, to the count the server returns.
                ItemData.GetInstance().UpdateItemTyID(proto.itemId, proto.itemCnt);
                //修改相应类型工厂信息
                factoryInfoList.RemoveAt(factoryInfoList.FindIndex(a => a.type == proto.factoryInfo.type));
                factoryInfoList.Add(proto.factoryInfo);

                // A factory that is no longer building finished during the speed-up, so its timer
                // is removed and the level message is shown. One still building has its timer's
                // end moved to the new buildEndTime; ChangeEndTime takes the duration before the
                // end time, the reverse of AddGameTimer.
                if (!proto.factoryInfo.building)
                {
                    GameTimerManager.GetInstance().RemoveGameTimer(proto.factoryInfo.type.ToString());
                    //设置提升提示
                    if (proto.factoryInfo.type == Game.JUNXU)
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("874"), GameLangrage.GetCharactor("51"), proto.factoryInfo.lv));
                    }
                    else
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("874"), GameLangrage.GetCharactor("52"), proto.factoryInfo.lv));
                    }
                }
                else
                {
                    LogisticBaseTableItem e = Table.GetLogisticTableData(proto.factoryInfo.type, proto.factoryInfo.lv);
                    GameTimerManager.GetInstance().ChangeEndTime(proto.factoryInfo.type.ToString(),
                        Common.GetSeconds(e.time), proto.factoryInfo.buildEndTime);
                }

                ItemInfo itemInfo = new ItemInfo();
                // Looks up the item by id to put its name into message 907.
                Table.GetItemInfo(proto.itemId, out itemInfo);
                Message.ShowMessage(string.Format(GameLangrage.GetCharactor("907"), itemInfo.ItemName));
                // Diamonds are set to the server's total, not reduced locally.
                GameData.GetInstance().Diamond = proto.diamond;
                logisticBaseDataReflctive.CMD = cmd;
                logisticBaseDataReflctive.buildSpdUpResponse = proto;
                ProtocolMessage.GetInstance().Notice(logisticBaseDataReflctive);

            }
            else
            {
                string langrage = Table.GetErrorCodeTableData(proto.info);
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, langrage, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
            }
        }
    }

    /// <summary>
    /// Only counts and diamonds change; no reply field is set on the shared payload before Notice.
    /// </summary>
    public void BuyWorkerResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        BuyWorkerResponse proto = Serializer.Deserialize<BuyWorkerResponse>(stream);
        if (null != proto)
        {
            if (proto.success)
            {
                WorkerCount = proto.totalWorkers;
                IdleWorkerCount = proto.idleWorkers;
                GameData.GetInstance().Diamond = proto.diamond;
                logisticBaseDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(logisticBaseDataReflctive);
                // Run after the counts change, since idle workers above zero can turn the red
                // point on.
                CheckRedPoint();
            }
            else
            {
                string langrage = Table.GetErrorCodeTableData(proto.info);
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, langrage, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
            }

        }
    }

    public void SetAllotWorkerResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        AllotWorkerResponse proto = Serializer.Deserialize<AllotWorkerResponse>(stream);
        if (null != proto)
        {
            if (proto.success)
            {
                WorkerCount = proto.totalWorkers;
                IdleWorkerCount = proto.idleWorkers;
                // Worker assignment comes back as a whole new FactoryInfo for that type, swapped
                // in the same way as after a build.
                factoryInfoList.RemoveAt(factoryInfoList.FindIndex(a => a.type == proto.factoryInfo.type));
                factoryInfoList.Add(proto.factoryInfo);
                logisticBaseDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(logisticBaseDataReflctive);
                CheckRedPoint();
            }
            else
            {
                string langrage = Table.GetErrorCodeTableData(proto.info);
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, langrage, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
            }
        }
    }

    /// <summary>
    /// Stores the factory's remaining stock and adds the collected amount to the player's totals.
    /// If proto.type is Game.IRON the amount goes to Iron, and any other type goes to Military; for
    /// example cnt 50 with Iron at 200 gives Iron 250.
    /// </summary>
    public void SetRecvFactoryResResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        RecvFactoryResResponse proto = Serializer.Deserialize<RecvFactoryResResponse>(stream);
        if (proto.success)
        {
            //更新工厂资源存储
            for (int x = 0; x < factoryInfoList.Count; ++x)
            {
                if (factoryInfoList[x].type == proto.type)
                {
                    factoryInfoList[x].res_cnt = proto.facResCnt;
                    if (proto.type == Game.IRON)
                    {
                        GameData.GetInstance().Iron = proto.cnt + GameData.GetInstance().Iron;
                    }
                    else
                    {
                        GameData.GetInstance().Military = proto.cnt + GameData.GetInstance().Military;
                    }
                    // Stops at the first entry of that type, so at most one factory is updated.
                    break;
                }
            }
            MaxTimer = (int)proto.maxNumb;
            currTimer = (int)proto.curNumb;
            nextGetRewardTime = proto.nextTime;

            // The old clock is removed before a new one is created under the same name, so only
            // one clock waits for the next collection time and calls CheckNextRecvBaseResTime.
            ClockTimerManager.GetInstance().RemoveClock("CheckNextRecvBaseResTime");
            ClockTimerManager.GetInstance().CreateClock(nextGetRewardTime, false, CheckNextRecvBaseResTime, 5L, "CheckNextRecvBaseResTime");

            CheckRedPoint();
            logisticBaseDataReflctive.CMD = cmd;
            logisticBaseDataReflctive.recvFactoryResResponse = proto;
            ProtocolMessage.GetInstance().Notice(logisticBaseDataReflctive);
        }
        else
        {
            string langrage = Table.GetErrorCodeTableData(proto.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, langrage, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Clock callback; ignores its argument and only re-runs the red point check.
    /// </summary>
    private void CheckNextRecvBaseResTime(long ticket)
    {
        CheckRedPoint();
    }

    public void SetResetWorkerResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ResetWorkerResponse proto = Serializer.Deserialize<ResetWorkerResponse>(stream);
        if (proto.success)
        {
            //减少宝石数
            GameData.GetInstance().Diamond = proto.diamond;

            //重置空余工兵
            IdleWorkerCount = WorkerCount;
            //将工厂工兵归0
            for (int x = 0; x < factoryInfoList.Count; ++x)
            {                
                factoryInfoList[x].workerCnt = 0;
            }
            logisticBaseDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(logisticBaseDataReflctive);
        }
        else
        {
            string langrage = Table.GetErrorCodeTableData(proto.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, langrage, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }
    }

    /// <summary>
    /// Callback for build timers; asks the server for a timer refresh and changes no local state.
    /// </summary>
    public void SendRefreshTimerRequest()
    {
        GameServerNetProcess.GetInstance().SendRefreshTimerRequest(3);
    }

    /// <summary>
    /// Clear and Init only set canCheckRes; the factory list and counters are left as they are.
    /// </summary>
    public void Clear()
    {
        canCheckRes = false;
    }

    public void Init()
    {
        canCheckRes = true;
    }

    /// <summary>
    /// Server time is in milliseconds, so NextGetRewardTime is compared in the same units; for
    /// example, with NextGetRewardTime 1000 and server time 1001 it is set to 0 and the check runs.
    /// Setting it to 0 marks collection as ready for CheckRedPoint and keeps this branch from
    /// firing again until a new time arrives.
    /// </summary>
    public void Update()
    {
        if (GetInstance().NextGetRewardTime > 0)
        {
            long curServerTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
            if (curServerTime > GetInstance().NextGetRewardTime)
            {
                GetInstance().NextGetRewardTime = 0;
                CheckRedPoint();
            }
        }
    }

    /// <summary>
    /// Always posts exactly one notice with CMD 10024. IsShow is true only when the player's level
    /// reaches the table limit and either no next-collection time is pending with collections left,
    /// or some worker is idle. For example, time 0, currTimer 2, level 10 and limit 8 gives true,
    /// while level 5 gives false.
    /// </summary>
    public void CheckRedPoint()
    {
        int levelLimit = Table.GetFuncOpenTableData(25);

        if ((GetInstance().NextGetRewardTime == 0 && currTimer>0) || idleWorkerCount > 0)
        {
            if (GameData.GetInstance().Level >= levelLimit)
            {
                logisiticBaseRedpointReflective.CMD = 10024;
                logisiticBaseRedpointReflective.IsShow = true;
                ProtocolMessage.GetInstance().Notice(logisiticBaseRedpointReflective);
                return;
            }
        }
        logisiticBaseRedpointReflective.CMD = 10024;
        logisiticBaseRedpointReflective.IsShow = false;
        ProtocolMessage.GetInstance().Notice(logisiticBaseRedpointReflective);
    }
}
