/*
 * Holds lottery state for the client in a lazily created singleton. The two handlers decode
 * lottery info and lottery result responses, copy the base counts, next free times and free count
 * into DrawData, and notify listeners through ProtocolMessage using the shared DrawDataReflctive.
 * A result response also updates diamonds and gold and carries mode, method and reward info.
 * HasFree compares the stored free times with the server clock.
 */
using UnityEngine;
using CSProtoData;
public class DataTableData
{
    public int itemID = 0;
    public int resID = 0;
    public int Count = 0;
}
/// <summary>
/// Shared notice payload. Mode, Method and rewardInfo are set only by SetLotteryResponse, so after
/// an info response they still hold the last draw's values.
/// </summary>
public class DrawDataReflctive : IMessageReflectiveParaInterface
{
    public CSProtoData.RewardInfo rewardInfo;
    private int cmd = 0;
    private int mode = 0;
    private int method = 0;
    public int CMD
    {
        get
        {
            return cmd;
        }
        set
        {
            cmd = value;
        }
    }
    public int Mode
    {
        get
        {
            return mode;
        }
        set
        {
            mode = value;
        }
    }
    public int Method
    {
        get
        {
            return method;
        }
        set
        {
            method = value;
        }
    }
}
public class DrawData
{
    private static DrawData drawData = null;
    public DrawDataReflctive drawDataReflctive = null;
    private int nextGoldRewardTime = 0;
    private int nextDiamondRewardTime = 0;
    /// <summary>
    /// Next free-draw times, stored as the server value divided by 1000 and compared with
    /// GetCurrentServerTime in HasFree.
    /// </summary>
    private long nextGoldFreeTime = 0;
    //一次免费抽奖剩余次数
    private int freeTimeCount = 0;
    private long nextDiamondFreeTime = 0;
    private DrawData()
    {
        drawDataReflctive = new DrawDataReflctive();
    }
    public static DrawData GetInstance()
    {
        if (drawData == null)
        {
            drawData = new DrawData();
        }
        return drawData;
    }
    public int NextGoldRewardTime
    {
        get
        {
            return nextGoldRewardTime;
        }
        set
        {
            nextGoldRewardTime = value;
        }
    }
    public int NextDiamondRewardTime
    {
        get
        {
            return nextDiamondRewardTime;
        }
        set
        {
            nextDiamondRewardTime = value;
        }
    }
    public long NextGoldFreeTime
    {
        get
        {
            return nextGoldFreeTime;
        }
        set
        {
            nextGoldFreeTime = value;
        }
    }

    public int FreeTimeCount
    {
        get
        {
            return freeTimeCount;
        }
        set
        {
            freeTimeCount = value;
        }
    }
    public long NextDiamondFreeTime
    {
        get
        {
            return nextDiamondFreeTime;
        }
        set
        {
            nextDiamondFreeTime = value;
        }
    }
    public void SetGetLotteryInfoResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        GetLotteryInfoResponse msg = ProtoBuf.Serializer.Deserialize<GetLotteryInfoResponse>(stream);
        if (msg.success == true)
        {        
                NextGoldRewardTime = msg.goldBaseNumb;
                NextDiamondRewardTime = msg.diamondBaseNumb;
                // The cast to long happens before the integer division, so the remainder is
                // dropped; for example, 1,700,000,123 becomes 1,700,000.
                NextGoldFreeTime = (long)msg.goldFreeNextTime / 1000;
                NextDiamondFreeTime = (long)msg.diamondFreeNextTime / 1000;
                FreeTimeCount = msg.goldFreeNumb;
                drawDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(drawDataReflctive);
           
        }
        else
        {
            string info = Table.GetErrorCodeTableData(msg.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    public void SetLotteryResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        LotteryResponse msg = ProtoBuf.Serializer.Deserialize<LotteryResponse>(stream);
        if (msg.success == true)
        {
            GameData.GetInstance().Diamond = msg.diamond;
            GameData.GetInstance().Gold = msg.gold;
            NextGoldRewardTime = msg.goldBaseNumb;
            NextDiamondRewardTime = msg.diamondBaseNumb;
            NextGoldFreeTime = (long)msg.goldFreeNextTime / 1000;
            NextDiamondFreeTime = (long)msg.diamondFreeNextTime / 1000;
            FreeTimeCount = msg.goldFreeNumb;
            drawDataReflctive.Mode = msg.mode;
            drawDataReflctive.Method = msg.method;
            drawDataReflctive.rewardInfo = msg.rewardInfo;
            drawDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(drawDataReflctive);
            
        }
        else
        {
            string info = Table.GetErrorCodeTableData(msg.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    /// <summary>
    /// Returns true when either the gold or the diamond free time has been reached; for example, a
    /// stored 1,700,000 with a server time of 1,700,050 counts as free. With the initial values of
    /// zero, any non-negative server time also returns true.
    /// </summary>
    public bool HasFree()
    {
        if ((nextGoldFreeTime <= ClockTimerManager.GetInstance().GetCurrentServerTime()) || (nextDiamondFreeTime <= ClockTimerManager.GetInstance().GetCurrentServerTime()))
        {
            return true;
        }
        return false;
    }
}
