/*
 * Keeps the client-side state for the flag-grab mode in one lazily created instance and handles
 * that mode's server responses. Each Set handler calls Common.ShowConnectUI(false, false) and then
 * deserializes the stream with protobuf-net. On success it stores the response or copies its
 * counts into GameData; most handlers then stamp the command number on one shared
 * DuoQiDataReflctive and pass it to ProtocolMessage.Notice. On failure the handler only shows the
 * looked-up error text in a close-only message box. SetGrabFlagScroe fills boxOpenList, which the
 * reward-claim handler later marks as opened, and GetChallengeInfo reads what the adversaries
 * handler stored.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using CSProtoData;
public class DuoQiData
{

    /// <summary>
    /// Each response field holds the last successful response of its kind and stays null until that
    /// response first succeeds.
    /// </summary>
    public GrabFlagAdversariesResponse grabFlagAdversariesResponse;
    public GrabFlagRankRewardResponse grabFlagRankRewardResponse;

    public GrabFlagBattleHistoryResponse grabFlagBattleHistoryResponse;
    public GrabFlagBattleChallengeResponse grabFlagBattleChallengeResponse;
    public GrabFlagBattleChallengeOverResponse grabFlagBattleChallengeOverResponse;
    /// <summary>
    /// A single object is reused for every notice, so its fields keep their last values between
    /// notices. RewardID is set only by the reward-claim handler, so listeners should read it only
    /// for that command.
    /// </summary>
    private DuoQiDataReflctive duoQiDataReflctive;
    private string fightPid;//对战id
    private long nextFightTime;
    /// <summary>
    /// Backing field for the single instance; the private constructor leaves GetInstance as the
    /// only way to get one.
    /// </summary>
    private static DuoQiData duoqiData;

    //是否已打开宝箱
    public List<AwardBox> boxOpenList = new List<AwardBox>();

    /// <summary>
    /// 夺旗 数据
    /// </summary>
    private DuoQiData()
    {
        // Created once here and then reused by every handler below.
        duoQiDataReflctive = new DuoQiDataReflctive();
        IsPlay = false;
    }

    /// <summary>
    /// 获取对象
    /// </summary>
    /// <returns></returns>
    public static DuoQiData GetInstance()
    {
        // The instance is created on the first call, and every later call returns that same
        // object.
        if (duoqiData == null)
        {
            duoqiData = new DuoQiData();
        }
        return duoqiData;
    }

    //对战ID
    public string FightPid
    {
        get { return fightPid; }
        set { fightPid = value; }
    }


    //购买夺旗次数
    public int BuyTimes { get; private set;}

    //是否为播放
    public bool IsPlay { get; set; }

    //下次 战斗倒计时
    public long NextFightTime
    {
        get { return nextFightTime; }
        set { nextFightTime = value; }
    }

    /// <summary>
    /// 夺旗好友排行奖励
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void SetGrabFlagRankRewardResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        GrabFlagRankRewardResponse msgRes = Serializer.Deserialize<GrabFlagRankRewardResponse>(stream);
        // On success the response is kept and listeners are told; on failure nothing is stored and
        // no notice is sent.
        if (msgRes.success)
        {
            grabFlagRankRewardResponse = msgRes;
            // The reward list is replaced by its sorted form before the notice, so listeners see
            // the order that Sort.SortGrabFlagRankRewardInfo produces.
            grabFlagRankRewardResponse.rewardInfos=Sort.SortGrabFlagRankRewardInfo(grabFlagRankRewardResponse.rewardInfos);
            duoQiDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(duoQiDataReflctive);
        }
        else
        {
            // The server's info value is used as the key into the error-code table for the text
            // that is shown.
            string strErrorMsg = Table.GetErrorCodeTableData(msgRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, strErrorMsg, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 领取夺旗奖励
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void SetReceiveGrabFlagScoreRewardResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ReceiveGrabFlagScoreRewardResponse msgRes = Serializer.Deserialize<ReceiveGrabFlagScoreRewardResponse>(stream);
        if (msgRes.success)
        {
            duoQiDataReflctive.CMD = cmd;
            duoQiDataReflctive.RewardID = msgRes.rewardId;
            // Asks the server again for resources because the claim changes them; the inline
            // comment names diamonds.
            GameServerNetProcess.GetInstance().SendResRequestMessage();//获取资源,更新钻石
            // AwardBox is a struct, so boxOpenList[i] yields a copy. The copy is changed and then
            // written back; setting .open on the indexer result would not change the list. If no
            // id matches, no box is marked, but the notice is still sent.
            for (int i = 0; i < boxOpenList.Count; i++)
            {
                if (boxOpenList[i].id.Equals(msgRes.rewardId))
                {
                    AwardBox a = boxOpenList[i];
                    a.open = true;
                    boxOpenList[i] = a;
                    break;
                }
            }
            // The reward display is set up before listeners get the notice.
            MainUI.GetInstance().mainScene.SetRewardData(msgRes.rewardInfo);//设置奖励显示
            ProtocolMessage.GetInstance().Notice(duoQiDataReflctive);
        }
        else
        {
            string strErrorMsg = Table.GetErrorCodeTableData(msgRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, strErrorMsg, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    //获得挑战玩家信息
    public GrabFlagAdversaryInfo GetChallengeInfo(string pid)
    {
        // Needs grabFlagAdversariesResponse to be set by a successful
        // SetGrabFlagAdversariesResponse first, because the field is null until then. Returns the
        // first adversary whose pid matches, or null when none matches.
        for (int i = 0; i < grabFlagAdversariesResponse.adversaries.Count; i++)
        {
            if (grabFlagAdversariesResponse.adversaries[i].pid.Equals(pid))
            {
                return grabFlagAdversariesResponse.adversaries[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取前三名对手信息
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void SetGrabFlagAdversariesResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        GrabFlagAdversariesResponse msgRes = Serializer.Deserialize<GrabFlagAdversariesResponse>(stream);

        if (msgRes.success)
        {
            grabFlagAdversariesResponse = msgRes;
            // Copies the remaining challenge count and the score into GameData and keeps the
            // purchase count in BuyTimes, so other screens read them without this response.
            GameData.GetInstance().DuoQiNumber = grabFlagAdversariesResponse.remainChallengTimes;
            GameData.GetInstance().FightDuoQiNumber = grabFlagAdversariesResponse.score;
            BuyTimes = grabFlagAdversariesResponse.buyTimes;
            duoQiDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(duoQiDataReflctive);
        }
        else
        {
            string strErrorMsg = Table.GetErrorCodeTableData(msgRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, strErrorMsg, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 购买旗
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void SetBuyGrabFlagChallengeTimes(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        BuyGrabFlagChallengeTimesResponse msgRes = Serializer.Deserialize<BuyGrabFlagChallengeTimesResponse>(stream);
        if (msgRes.success)
        {
            // A purchase updates the remaining count and the purchase count but leaves the score
            // unchanged.
            GameData.GetInstance().DuoQiNumber = msgRes.remainChallengeTimes;
            BuyTimes = msgRes.buyTimes;
            // Resources are requested again because the purchase spends currency.
            GameServerNetProcess.GetInstance().SendResRequestMessage();//获取资源,更新钻石
            duoQiDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(duoQiDataReflctive);
            
        }
        else
        {
            string strErrorMsg = Table.GetErrorCodeTableData(msgRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, strErrorMsg, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 获得夺旗积分
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void SetGrabFlagScroe(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        GrabFlagScoreResponse msgRes = Serializer.Deserialize<GrabFlagScoreResponse>(stream);
        if (msgRes.success)
        {
            // Unlike the other success paths, this one sends no notice; it only updates the score,
            // the next fight time and the boxes.
            GameData.GetInstance().FightDuoQiNumber = msgRes.score;
            // GetInstance() returns this same object, so this sets this instance's own
            // NextFightTime.
            GetInstance().NextFightTime = msgRes.nextTime;
            // The box list is rebuilt only when scoreInfos is present; if it is null, the old
            // boxes and their open flags stay as they were.
            if(msgRes.scoreInfos!=null)
            {
                boxOpenList.Clear();
                // The infos are sorted before the boxes are built, so the order of boxOpenList
                // follows Sort.SortFlagScore.
                msgRes.scoreInfos=Sort.SortFlagScore(msgRes.scoreInfos);
                for (int i = 0; i < msgRes.scoreInfos.Count; i++)
                {
                    // Each score entry becomes one box, and its received flag becomes the box's
                    // open state.
                    boxOpenList.Add(new AwardBox(msgRes.scoreInfos[i].id,msgRes.scoreInfos[i].received,msgRes.scoreInfos[i].score));
                }
            }
        }
        else
        {
            string strErrorMsg = Table.GetErrorCodeTableData(msgRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, strErrorMsg, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 获得夺旗战斗历史
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void SetGrabFlagBattleHistoryResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        GrabFlagBattleHistoryResponse msgRes = Serializer.Deserialize<GrabFlagBattleHistoryResponse>(stream);
        if (msgRes.success)
        {
            grabFlagBattleHistoryResponse = msgRes;
            duoQiDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(duoQiDataReflctive);
        }
        else
        {
            string strErrorMsg = Table.GetErrorCodeTableData(msgRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, strErrorMsg, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    //挑战夺旗返回
    public void SetGrabFlagBattleChallengeResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        GrabFlagBattleChallengeResponse msgRes = Serializer.Deserialize<GrabFlagBattleChallengeResponse>(stream);
        if (msgRes.success)
        {
            // The response is stored before the scene change, and no notice is sent on this path.
            grabFlagBattleChallengeResponse = msgRes;
            // nextSceneName must be set before LoadLevel so the loading scene knows which scene to
            // go to next.
            Game.GetInstance().nextSceneName = "battle_duizhan";
            Application.LoadLevel("LoadingScene");
        }
        else
        {
            string strErrorMsg = Table.GetErrorCodeTableData(msgRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, strErrorMsg, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 夺旗战斗结果
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void SetGrabFlagBattleChallengeOverResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        GrabFlagBattleChallengeOverResponse msgRes = Serializer.Deserialize<GrabFlagBattleChallengeOverResponse>(stream);
        if (msgRes.success)
        {
            // A finished battle updates the score, the remaining challenges and the next fight
            // time together, and keeps the full result for listeners.
            GameData.GetInstance().FightDuoQiNumber = msgRes.score;
            GameData.GetInstance().DuoQiNumber = msgRes.remainChallengeTimes;
            GetInstance().NextFightTime = msgRes.nextTime;
            grabFlagBattleChallengeOverResponse = msgRes;
            duoQiDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(duoQiDataReflctive);
        }
        else
        {
            string strErrorMsg = Table.GetErrorCodeTableData(msgRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, strErrorMsg, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }


    /// <summary>
    /// 清除夺旗CD
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void SetFlagCDResetResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        FlagCDResetResponse msgRes = Serializer.Deserialize<FlagCDResetResponse>(stream);
        if (msgRes.success)
        {
            // Writes the backing field directly, which has the same effect as setting
            // NextFightTime.
            nextFightTime = msgRes.nextTime;
            // Resources are requested again because the reset spends currency.
            GameServerNetProcess.GetInstance().SendResRequestMessage();//获取资源,更新钻石
            duoQiDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(duoQiDataReflctive);
        }
        else
        {
            string strErrorMsg = Table.GetErrorCodeTableData(msgRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, strErrorMsg, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 宝箱信息
    /// </summary>
    public struct AwardBox
    {
        /// <summary>
        /// This id is what the reward-claim handler compares with rewardId to find the box to mark
        /// opened.
        /// </summary>
        public int id;//ID
        public bool open;//是否打开
        public int score;//需要分数

        /// <summary>
        /// Used by SetGrabFlagScroe with each score info's id, received flag and score, in that
        /// order.
        /// </summary>
        public AwardBox(int sID, bool bOpen, int iScore)
        {
            id = sID;
            open = bOpen;
            score = iScore;
        }
    }
}
