/*
 * Holds the player's weekly battle state in one shared instance and updates it from four server
 * response handlers. The info handler replaces day, fight count, rank, score, battle days and the
 * received-box list. The start handler keeps the battle token and day, then requests the loading
 * scene with the next scene name set. The end handler shows the win or loss panel and refreshes
 * score and battle days, and the box handler appends one box id. Each handler first hides the
 * connect UI; the info and box handlers then notify through Game's shared reflective object.
 */
using System;
using System.Collections.Generic;
using CSProtoData;
using System.IO;
using UnityEngine;
public class ZhouChangData
{
    private static ZhouChangData zhouChangData;
    /// <summary>
    /// Each holds the latest response of its kind and is replaced on every call of its handler.
    /// </summary>
    public RecvWeekBoxResponse recvWeekBoxResponse = null;
    public WeekBattleEndResponse getWeekBattleEndResponse = null;
    public WeekBattleStartResponse getWeekBattleStartResponse = null;

    /// <summary>
    /// Only set from outside; no handler here changes it.
    /// </summary>
    private int difficult;

    public int Difficult
    {
        get { return difficult; }
        set { difficult = value; }
    }

    /// <summary>
    /// Set only by a successful battle start response.
    /// </summary>
    private string token;

    public string Token
    {
        get { return token; }
    }

    private int dayNumber;

    public int DayNumber
    {
        get { return dayNumber; }
    }

    private int fightCount;

    public int FightCount
    {
        get { return fightCount; }
    }

    private int score;

    public int Score
    {
        get { return score; }
    }

    private int rank;

    public int Rank
    {
        get { return rank; }
    }

    private int battleDays;

    public int BattleDays
    {
        get { return battleDays; }
    }
    private List<int> recvBoxIDList;

    public List<int> RecvBoxIDList
    {
        get { return recvBoxIDList; }
    }
    private ZhouChangData()
    {
        recvBoxIDList = new List<int>();
    }
    public static ZhouChangData GetInstance()
    {
        if (zhouChangData == null)
        {
            zhouChangData = new ZhouChangData();
        }
        return zhouChangData;
    }
    public void SetQuestPointRewardResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        GetWeekInfoResponse response = ProtoBuf.Serializer.Deserialize<GetWeekInfoResponse>(stream);
        if (response.success)
        {
            dayNumber = response.day;
            fightCount = response.numb;
            rank = response.rank;
            score = response.score;
            battleDays = response.battleDays;
            Debug.Log(fightCount);
            // Cleared before refilling so the list mirrors the server's; a null box list leaves it
            // empty.
            recvBoxIDList.Clear();
            if (response.recevedBoxes != null)
            {
                recvBoxIDList.AddRange(response.recevedBoxes);
            }
            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string strInfo = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), String.Empty, null, strInfo, null, String.Empty, String.Empty, String.Empty);
        }
    }
    public void SetWeekBattleStartResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        getWeekBattleStartResponse = ProtoBuf.Serializer.Deserialize<WeekBattleStartResponse>(stream);
        if (getWeekBattleStartResponse.success)
        {
            token = getWeekBattleStartResponse.token;
            dayNumber = getWeekBattleStartResponse.day;
            // The next scene name is stored on Game before the loading scene is requested.
            Game.GetInstance().nextSceneName = "qiangdian";
            Application.LoadLevel("LoadingScene");
        }
        else
        {
            string strInfo = Table.GetErrorCodeTableData(getWeekBattleStartResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), String.Empty, null, strInfo, null, String.Empty, String.Empty, String.Empty);
        }
    }
    public void SetWeekBattleEndResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        // This handler has no success branch; the win flag alone picks the panel.
        getWeekBattleEndResponse = ProtoBuf.Serializer.Deserialize<WeekBattleEndResponse>(stream);
        Debug.Log(getWeekBattleEndResponse.score);
        if (getWeekBattleEndResponse.units != null)
        {
            MainUI.GetInstance().fightUI.DecreaseFightCount(getWeekBattleEndResponse.units);
        }
        // Collects template ids, through CampData.GetTID, of units marked dead; only the win panel
        // receives the list.
        List<int> dummies = new List<int>();
        if (getWeekBattleEndResponse.units != null)
        {
            for (int i = 0; i < getWeekBattleEndResponse.units.Count; i++)
            {
                if (getWeekBattleEndResponse.units[i].dead)
                    dummies.Add(CampData.GetInstance().GetTID(getWeekBattleEndResponse.units[i].unitId));
            }
        }

        if (getWeekBattleEndResponse.win)
        {
            MainUI.GetInstance().fightUI.ShowFightWinPanel(getWeekBattleEndResponse.reward, 3, string.Format(GameLangrage.GetCharactor("675"), getWeekBattleEndResponse.score), dummies);
        }
        else
        {
            MainUI.GetInstance().fightUI.ShowFightFallPanel(string.Empty);
        }
        // Score and battle days are stored after the panels and refresh requests; the win text
        // already read score straight from the response.
        GameServerNetProcess.GetInstance().SendPGInfoRequest(Game.GetInstance().Pid);
        GameServerNetProcess.GetInstance().SendResRequestMessage();
        score = getWeekBattleEndResponse.score;
        battleDays = getWeekBattleEndResponse.battleDays;
    }
    public void SetRecvWeekBoxResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        recvWeekBoxResponse = ProtoBuf.Serializer.Deserialize<RecvWeekBoxResponse>(stream);
        // Appends without checking for duplicates, so a repeated id is stored twice.
        recvBoxIDList.Add(recvWeekBoxResponse.id);
        GameServerNetProcess.GetInstance().SendResRequestMessage();
        MainUI.GetInstance().mainScene.SetRewardData(recvWeekBoxResponse.reward);

        Game.GetInstance().gameReflective.CMD = cmd;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }
}
