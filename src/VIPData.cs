/*
 * Keeps one shared copy of the VIP level table, answers lookups on it, and applies server VIP
 * messages to the shared game state. The constructor loads the table rows and sorts them by level,
 * then fills fixed lists of reset prices and reset-count thresholds; every lookup scans that
 * sorted list. Each of the three message handlers deserializes a protobuf stream and, on success,
 * copies the fields into GameData. It then raises a notice carrying the incoming command through
 * one reusable reflective object. On failure it shows the error-table text in a close-only message
 * box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CSProtoData;
using ProtoBuf;
using LitJson;
using UnityEngine;
public class VIPData
{
    /// <summary>
    /// Values are the codes stored in each row's descContentList; GetVIPInfoValue searches for the
    /// int of the requested member, so changing a number changes which entry is read.
    /// </summary>
    public enum VIPInfoType
    {
        NULL = 0,
        DUOQI = 4,      //夺旗倍数
        XUEDI = 5,      //学地倍数
        TRANSPORT = 6,  //运输倍数
        SCIENCESERIAL = 7,//研究队列
        SCIENCETIME = 8, //研究时间
    }
    private static VIPData vIPData;
    /// <summary>
    /// Sorted by ascending vipLevel in the constructor; lookups and GetNextVipLevel rely on that
    /// order.
    /// </summary>
    public List<VIPTableItem> vipInfoList;
    /// <summary>
    /// Indexed by reset count: GetResetPrice(0) and (1) give 50, (2) through (4) give 100.
    /// </summary>
    public List<int> resetLevelPrice;//vip等级金豆刷新额度
    /// <summary>
    /// Must stay in ascending vipLevel order because GetTotalResetTimes returns on the first match.
    /// </summary>
    public List<VipOpenRecord> vipResetLevelTimesList;//vip重置等级次数
    public int Max_VipLevel { get; private set; }
    /// <summary>
    /// Reused for every notice; CMD is overwritten with the current command just before each Notice
    /// call.
    /// </summary>
    private VipDataReflctive vipDataReflctive;
    private VIPData()
    {
        vipInfoList = new List<VIPTableItem>();
        vipDataReflctive = new VipDataReflctive();
        Table.GetVIPDescTableInfo(ref vipInfoList);
        vipInfoList.Sort(delegate(VIPTableItem itemA, VIPTableItem itemB)
        {
            return itemA.vipLevel.CompareTo(itemB.vipLevel);
        });
        // Needs at least one table row; with an empty list this index is -1 and throws.
        Max_VipLevel = vipInfoList[vipInfoList.Count - 1].vipLevel;
        //VIP处理
        resetLevelPrice = new List<int>();
        resetLevelPrice.Add(50);
        resetLevelPrice.Add(50);
        resetLevelPrice.Add(100);
        resetLevelPrice.Add(100);
        resetLevelPrice.Add(100);

        vipResetLevelTimesList = new List<VipOpenRecord>();
        {
            VipOpenRecord record = new VipOpenRecord();
            record.vipLevel = 0;
            record.funcType = 1;
            vipResetLevelTimesList.Add(record);
        }
        {
            VipOpenRecord record = new VipOpenRecord();
            record.vipLevel = 3;
            record.funcType = 3;
            vipResetLevelTimesList.Add(record);
        }
        {
            VipOpenRecord record = new VipOpenRecord();
            record.vipLevel = 8;
            record.funcType = 5;
            vipResetLevelTimesList.Add(record);
        }
    }
    public static VIPData GetInstance()
    {
        if (vIPData == null)
        {
            vIPData = new VIPData();
        }
        return vIPData;
    }
    /// <summary>
    ///  根据VIP等级获取对应的VIP等级相关信息
    /// </summary>
    public VIPTableItem GetVIPInfo(int vipLevel)
    {
        // Linear scan; returns null when no row has that level, so callers must check.
        for (int i = 0; i < vipInfoList.Count; i++)
        {
            if (vipInfoList[i].vipLevel == vipLevel)
            {
                return vipInfoList[i];
            }
        }
        return null;
    }
    public int GetTotalResetTimes()
    {
        // Returns funcType of the first threshold at or above the player's level: level 0 gives 1,
        // levels 1 to 3 give 3, levels 4 to 8 give 5, and above 8 nothing matches, so 0 is
        // returned.
        for (int i = 0; i < vipResetLevelTimesList.Count; i++)
        {
            if (GameData.GetInstance().VipLevel <= vipResetLevelTimesList[i].vipLevel)
            {
                return vipResetLevelTimesList[i].funcType;
            }
        }
        return 0;
    }
    public int GetResetPrice(int count)
    {
        // count must be 0 to 4; any other value throws ArgumentOutOfRangeException.
        return resetLevelPrice[count];
    }
    public int GetVIPItemScience(int viplevel)
    {
        int scienceNumb = 0;
        if (vipInfoList != null)
        {
            for (int i = 0; i < vipInfoList.Count; i++)
            {
                if (vipInfoList[i].vipLevel == viplevel)
                {
                    // descContentList and valueList are parallel, so the value for a code sits at
                    // the same index. Returns 0 when the level or the code is absent; both loops
                    // stop at the first match.
                    for (int j = 0; j < vipInfoList[i].descContentList.Count; j++)
                    {
                        if (vipInfoList[i].descContentList[j] == 9)
                        {
                            scienceNumb = vipInfoList[i].valueList[j];
                            break;
                        }
                    }
                    break;
                }
            }
        }
        return scienceNumb;
    }
    /// <summary>
    /// 获得VipInfoResponse信息
    /// </summary>
    public void SetVipInfo(int cmd, MemoryStream stream)
    {
        VIPInfoResponse response = ProtoBuf.Serializer.Deserialize<VIPInfoResponse>(stream);
        if (response.success)
        {
            GameData.GetInstance().VipLevel = response.vipLevel;
            GameData.GetInstance().VipExp = response.vipExp;
            GameData.GetInstance().NextLvExp = response.nextLvExp;
            // A null gift list becomes an empty one, so GetVIPGift can append to ReceivedGifts.
            if (response.receivedGifts == null)
            {
                GameData.GetInstance().ReceivedGifts = new List<int>();
            }
            else
            {
                GameData.GetInstance().ReceivedGifts = response.receivedGifts;
            }
            vipDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(vipDataReflctive);
        }
        else
        {
            // response.info is an error code turned into display text through the error table;
            // GameData stays unchanged on failure.
            string strInfo = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), String.Empty, null, strInfo, null, String.Empty, String.Empty, String.Empty);
        }
    }
    /// <summary>
    /// VIPINFOCHANGENOTIFY
    /// </summary>
    public void SetVipInfoChanged(int cmd, MemoryStream stream)
    {
        VIPInfoChangedNotify response = ProtoBuf.Serializer.Deserialize<VIPInfoChangedNotify>(stream);
        string info = JsonMapper.ToJson(response);
        if (response.success)
        {
            // Compared before the assignment below; comparing after it would always see equal
            // levels and never send the change request.
            if (GameData.GetInstance().VipLevel != response.newVipLv)
            {
                GameServerNetProcess.GetInstance().SendVIPChangeRequest();
            }
            GameData.GetInstance().VipLevel = response.newVipLv;
            GameData.GetInstance().VipExp = response.newVipExp;
            // Reads the first value of the row at list position newVipLv. With rows for levels 1
            // through Count and no gaps, that position holds level newVipLv+1 (newVipLv 3 reads
            // the level 4 row), and a level equal to Count is the top, which gets 0.
            if (GameData.GetInstance().VipLevel == vipInfoList.Count)
            {
                GameData.GetInstance().NextLvExp = 0;
            }
            else
            {
                GameData.GetInstance().NextLvExp = vipInfoList[response.newVipLv].valueList[0];
            }
            // Only a positive value overwrites the research division total, so a level without
            // that entry keeps the previous total.
            int scienceValue = GetVIPItemScience(GameData.GetInstance().VipLevel);
            if (scienceValue > 0)
            {
                ScienceData.GetInstance().totalDivs = scienceValue;
            }
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            GameServerNetProcess.GetInstance().SendResPruchaseInfoRequest();
            vipDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(vipDataReflctive);
        }
        else
        {
            string strInfo = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), String.Empty, null, strInfo, null, String.Empty, String.Empty, String.Empty);
        }
    }
    public void GetVIPGift(int cmd, MemoryStream stream)
    {
        GetVIPGiftResponse response = ProtoBuf.Serializer.Deserialize<GetVIPGiftResponse>(stream);
        string info = JsonMapper.ToJson(response);
        Debug.Log(info);
        if (response.success)
        {
            // Exp is added to the current total, while Diamond is replaced by the server's value.
            GameData.GetInstance().EXP += response.rewardInfo.exp;
            // Relies on ReceivedGifts being non-null, which SetVipInfo ensures once it has run.
            GameData.GetInstance().ReceivedGifts.Add(response.vip);
            GameData.GetInstance().Diamond = response.diamond;
            MainUI.GetInstance().mainScene.SetRewardData(response.rewardInfo);
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            vipDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(vipDataReflctive);
        }
        else
        {
            string strInfo = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), String.Empty, null, strInfo, null, String.Empty, String.Empty, String.Empty);
        }
    }
    /// <summary>
    /// 根据VIP等级和VIP优惠类型提供带对应的信息
    /// </summary>
    public int GetVIPInfoValue(int vipLevel, VIPInfoType type)
    {
        int index = -1;
        // Returns -1 when the level has no row, when type is NULL, or when the row lacks the code;
        // callers cannot tell these apart. Each case looks for the member's int (TRANSPORT looks
        // for 6) and returns the value at the same index in valueList.
        index = vipInfoList.FindIndex(item => item.vipLevel == vipLevel);
       
        if (index >= 0)
        { 
            int descIndex = -1;
            switch (type)
            {
                case VIPInfoType.DUOQI:
                    {
                        descIndex = vipInfoList[index].descContentList.FindIndex(a => a == (int)VIPInfoType.DUOQI);
                        if (descIndex >= 0)
                        {
                            return vipInfoList[index].valueList[descIndex];
                        }
                    }
                    break;
                case VIPInfoType.XUEDI:
                    {
                        descIndex = vipInfoList[index].descContentList.FindIndex(a => a == (int)VIPInfoType.XUEDI);
                        if (descIndex >= 0)
                        {
                            return vipInfoList[index].valueList[descIndex];
                        }
                    }
                    break;
                case VIPInfoType.TRANSPORT:
                    {
                        descIndex = vipInfoList[index].descContentList.FindIndex(a => a == (int)VIPInfoType.TRANSPORT);
                        if (descIndex >= 0)
                        {
                            return vipInfoList[index].valueList[descIndex];
                        }
                    }
                    break;
                case VIPInfoType.SCIENCESERIAL:
                    {
                        descIndex = vipInfoList[index].descContentList.FindIndex(a => a == (int)VIPInfoType.SCIENCESERIAL);
                        if (descIndex >= 0)
                        {
                            return vipInfoList[index].valueList[descIndex];
                        }
                    }
                    break;
                case VIPInfoType.SCIENCETIME:
                    {
                        descIndex = vipInfoList[index].descContentList.FindIndex(a => a == (int)VIPInfoType.SCIENCETIME);
                        if (descIndex >= 0)
                        {
                            return vipInfoList[index].valueList[descIndex];
                        }
                    }
                    break;
            }
        }
        return -1;
    }
    /// <summary>
    /// Finds the lowest level above the player's whose value for type is strictly greater than the
    /// current one, or -1. Example: level 2 has 3, level 3 has 3, level 4 has 5, so 4 is returned.
    /// A current level lacking the entry yields -1, so the first higher level having it qualifies.
    /// </summary>
    public int GetNextVipLevel(VIPInfoType type)
    {
        int nextvalue = -1;
        int curvalue = GetVIPInfoValue(GameData.GetInstance().VipLevel, type);

        // The last probe is level Count; a level with no row gives -1 and never counts as higher.
        for (int i = GameData.GetInstance().VipLevel; i < vipInfoList.Count; i++)
        {
            nextvalue = GetVIPInfoValue(i + 1, type);
            if (nextvalue > curvalue)
            {
                return (i+1);
            }
        }
        return -1;
    }
}
