/*
 * Keeps client-side leaderboards, one Rank per RankType, each with a countdown that marks when it
 * is due for a refresh. RankData.Update ticks every Rank's countdown by RealTime.deltaTime.
 * NeedUpdate reports true for a type that has no Rank yet or whose countdown has reached zero.
 * SetRankingListResponse turns a ranking reply into RanksData rows, creating the Rank on the first
 * reply for its type or refilling it later, which restarts its countdown. It then sends a notice
 * through a shared RankDataReflctive that carries the command and the reply's type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using CSProtoData;

public class Rank
{
    public int myRank = 0;
    public RankType rankType;
    /// <summary>
    /// Countdown length in seconds, 10 * 60 = 600 by default; a new value set through ReflashTime
    /// applies at the next ResetTime, not to a countdown already running.
    /// </summary>
    public float reflashTime = 10 * 60f;
    private List<RanksData> rankList;
    /// <summary>
    /// Seconds left before NeedUpdate reports this rank as stale; it goes negative when Update
    /// keeps running past zero.
    /// </summary>
    private float currReflashTime;

    public float ReflashTime
    {
        set { reflashTime = value; }
    }
    public float CurrentReflashTime
    {
        get { return currReflashTime; }
    }

    public Rank(RankType type)
    {
        rankList = new List<RanksData>();
        rankType = type;
        currReflashTime = reflashTime;
    }

    public void Update()
    {
        // Only moves when RankData.Update is called; for example, 600 seconds of summed deltaTime
        // bring a fresh countdown to 0.
        currReflashTime -= RealTime.deltaTime;
    }

    public void ResetTime()
    {
        currReflashTime = reflashTime;
    }

    /// <summary>
    /// Replaces all rows and restarts the countdown; a null ranks list leaves the rank empty but
    /// still stores myRanks.
    /// </summary>
    public void SetRankData(List<RankInfo> ranks,int myRanks)
    {
        rankList.Clear();
        ResetTime();
        myRank = myRanks;
        if (ranks != null)
        {
            for (int i = 0; i < ranks.Count; i++)
            {
                RanksData tempData = new RanksData();
                tempData.pid = ranks[i].pid;
                // The reply's score is stored as content.
                tempData.content = ranks[i].score;
                tempData.iconName = ranks[i].icon;
                tempData.name = ranks[i].name;
                tempData.ranking = ranks[i].rank;
                tempData.groupName = ranks[i].legionName;
                tempData.level = ranks[i].level;
                tempData.power = ranks[i].power;
                rankList.Add(tempData);
            }
        }
    }

    public List<RanksData> GetRankDataList()
    {
        return rankList;
    }

    public struct RanksData
    {
        public int ranking;
        public string iconName;
        public string name;
        public string groupName;
        public int level;
        public string pid;
        public int content;
        public int power;
    }
}

/// <summary>
/// 反射类
/// </summary>
public class RankDataReflctive : IMessageReflectiveParaInterface
{
    private int cmd;
    private int type;

    public RankDataReflctive()
    {
    }

    public int CMD
    {
        set { cmd = value; }
        get { return cmd; }
    }

    public int Type
    {
        set { type = value; }
        get { return type; }
    }
}

public class RankData
{
    private static RankData rankData;
    /// <summary>
    /// Holds at most one Rank per RankType, since CreateRank is only reached when GetRank finds
    /// none.
    /// </summary>
    private List<Rank> ranksList;
    private RankDataReflctive rankDataReflctive;

    private bool isShow = true;

    public bool IsShow
    {
        get{ return isShow; }
        set{ isShow = value; }
    }
    private RankData()
    {
        ranksList = new List<Rank>();
        rankDataReflctive = new RankDataReflctive();
    }

    public static RankData GetInstance()
    {
        if (rankData == null)
        {
            rankData = new RankData();
        }

        return rankData;
    }

    /// <summary>
    /// Linear search; returns null when no reply of that type has arrived yet.
    /// </summary>
    public Rank GetRank(RankType type)
    {
        for (int i = 0; i < ranksList.Count; i++)
        {
            if ((ranksList[i].rankType).Equals(type))
            {
                return ranksList[i];
            }
        }
        return null;
    }

    public void Update()
    {
        for (int i = 0; i < ranksList.Count; i++)
        {
            ranksList[i].Update();
        }
    }

    private void CreateRank(List<RankInfo> ranks,int myRank, RankType type)
    {
        Rank tempRank = new Rank(type);
        tempRank.SetRankData(ranks, myRank);
        ranksList.Add(tempRank);
    }

    public bool NeedUpdate(RankType type)
    {
        Rank tempRank = GetRank(type);
        if (tempRank == null) return true;
        
        if (tempRank.CurrentReflashTime <= 0)
        {
            return true;
        }
        
        return false;
    }

    public void SetRankingListResponse(int cmd,MemoryStream stream)
    {
        // The connect UI is hidden before parsing, so it goes away on success and failure alike.
        Common.ShowConnectUI(false);
        GetRankingListResponse getRankingListResponse = ProtoBuf.Serializer.Deserialize<GetRankingListResponse>(stream);
        if (getRankingListResponse.success)
        {
            string str = LitJson.JsonMapper.ToJson(getRankingListResponse);
            Debug.Log(str);
            // Types 1 to 5 map to FIGHTVALUE, DIKANGQIANXIAN, DUOQI, UNLOCKSCORE and ZHOUCHANG;
            // any other type stores nothing but still sends the notice.
            if (getRankingListResponse.type == 1)
            {
                Rank tempRank = GetRank(RankType.FIGHTVALUE);
                if (tempRank == null)
                {
                    CreateRank(getRankingListResponse.rankInfos, getRankingListResponse.myRank, RankType.FIGHTVALUE);
                }
                else
                {
                    tempRank.SetRankData(getRankingListResponse.rankInfos, getRankingListResponse.myRank);
                }
            }
            if (getRankingListResponse.type == 2)
            {
                Rank tempRank = GetRank(RankType.DIKANGQIANXIAN);
                if (tempRank == null)
                {
                    CreateRank(getRankingListResponse.rankInfos, getRankingListResponse.myRank, RankType.DIKANGQIANXIAN);
                }
                else
                {
                    tempRank.SetRankData(getRankingListResponse.rankInfos, getRankingListResponse.myRank);
                }
            }
            if (getRankingListResponse.type == 3)
            {
                Rank tempRank = GetRank(RankType.DUOQI);
                if (tempRank == null)
                {
                    CreateRank(getRankingListResponse.rankInfos, getRankingListResponse.myRank, RankType.DUOQI);
                }
                else
                {
                    tempRank.SetRankData(getRankingListResponse.rankInfos, getRankingListResponse.myRank);
                }
            }
            if (getRankingListResponse.type == 4)
            {
                Rank tempRank = GetRank(RankType.UNLOCKSCORE);
                if (tempRank == null)
                {
                    CreateRank(getRankingListResponse.rankInfos, getRankingListResponse.myRank, RankType.UNLOCKSCORE);
                }
                else
                {
                    tempRank.SetRankData(getRankingListResponse.rankInfos, getRankingListResponse.myRank);
                }
            }
            if (getRankingListResponse.type == 5)
            {
                Rank tempRank = GetRank(RankType.ZHOUCHANG);
                if (tempRank == null)
                {
                    CreateRank(getRankingListResponse.rankInfos, getRankingListResponse.myRank, RankType.ZHOUCHANG);
                }
                else
                {
                    tempRank.SetRankData(getRankingListResponse.rankInfos, getRankingListResponse.myRank);
                }
            }

            rankDataReflctive.CMD = cmd;
            rankDataReflctive.Type = getRankingListResponse.type;
            ProtocolMessage.GetInstance().Notice(rankDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(getRankingListResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str);
        }
    }
}
