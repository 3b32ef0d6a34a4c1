/*
 * Keeps rescue-mode state for the client in a lazily created singleton fed by protobuf responses.
 * On success, the handlers update the stored friend list, diamonds or remaining count and then
 * raise a CrowdCooperationDataReflctive notice through ProtocolMessage. A successful start
 * response is instead kept in startRescueResponse before loading moves on to the next scene. On
 * failure, each handler shows the error code text in a message box. Diff, RestTime, AllTime and
 * SelectFriendPid are plain values set by callers, and Init clears the selected friend.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CSProtoData;
public class CrowdCooperationDataReflctive : IMessageReflectiveParaInterface
{
    private int cmd = 0;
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
}
public class CrowdCooperationData
{
    private static CrowdCooperationData crowdCooperationData = null;
    /// <summary>
    /// Last successful start response, stored just before the loading scene is entered.
    /// </summary>
    public StartRescueResponse startRescueResponse = null;
    //0.简单,1.普通,2.困难
    private int diff = 0;
    private int restTime = 0;
    private int allTime = 0;
    /// <summary>
    /// Friend pids from the most recent successful friends response; HasUsed searches this list.
    /// </summary>
    private List<string> friendsPidList = null;
    private string selectFriendPid = null;
    private CrowdCooperationDataReflctive crowdCooperationDataReflctive = null;
    private CrowdCooperationData()
    {
        crowdCooperationDataReflctive = new CrowdCooperationDataReflctive();
        friendsPidList = new List<string>();
    }
    public static CrowdCooperationData GetInstance()
    {
        if (crowdCooperationData == null)
        {
            crowdCooperationData = new CrowdCooperationData();
        }
        return crowdCooperationData;
    }
     /// <summary>
     /// Resets the selected friend to an empty string, not null.
     /// </summary>
     public void Init()
    {
        selectFriendPid = string.Empty;    
 
    }
    public int Diff
    {
        get
        {
            return diff;
        }
        set
        {
            diff = value;
        }
    }
    public int RestTime
    {
        get
        {
            return restTime;
        }
        set
        {
            restTime = value;
        }
    }
    public int AllTime
    {
        get
        {
            return allTime;
        }
        set
        {
            allTime = value;
        }
    }
    public string SelectFriendPid
    {
        get
        {
            return selectFriendPid;
        }
        set
        {
            selectFriendPid = value;
        }
    }
    /// <summary>
    /// Linear, ordinal string comparison against friendsPidList that returns true on the first
    /// exact match.
    /// </summary>
    public bool HasUsed(string pid)
    {
        for (int i = 0; i < friendsPidList.Count; i++)
        {
            if (friendsPidList[i].Equals(pid))
            {
                return true;
            }
        }
        return false;
    }
    public void SetGetRescueFriendsResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        GetRescueFriendsResponse msg = ProtoBuf.Serializer.Deserialize<GetRescueFriendsResponse>(stream);
        if (msg.success == true)
        {
            // A null friends field keeps the old list; otherwise the list is replaced, not merged.
            if (msg.friends != null)
            {
                friendsPidList.Clear();
                friendsPidList.AddRange(msg.friends);
            }
            crowdCooperationDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(crowdCooperationDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(msg.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    public void SetStartRescueResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        StartRescueResponse msg = ProtoBuf.Serializer.Deserialize<StartRescueResponse>(stream);
        if (msg.success == true)
        {
            // The response is stored and nextSceneName is set before LoadLevel switches to
            // LoadingScene.
            startRescueResponse = msg;
            Game.GetInstance().nextSceneName = "jingong24";
            Application.LoadLevel("LoadingScene");
        }
        else
        {
            string info = Table.GetErrorCodeTableData(msg.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    /// <summary>
    /// On success, sets the player's diamond count to the server value and notifies listeners. The
    /// connecting UI is not hidden in this handler.
    /// </summary>
    public void SetBuyRescueResponse(int cmd, System.IO.MemoryStream msg)
    {
        BuyRescueResponse res = ProtoBuf.Serializer.Deserialize<BuyRescueResponse>(msg);
        if (res.success == true)
        {
            GameData.GetInstance().Diamond = res.diamond;
            crowdCooperationDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(crowdCooperationDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(res.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    public void SetSweepRescueResponse(int cmd, System.IO.MemoryStream msg)
    {
        Common.ShowConnectUI(false, false);
        SweepRescueResponse res = ProtoBuf.Serializer.Deserialize<SweepRescueResponse>(msg);
        if (res.success == true)
        {

            // Hands the sweep reward to the main scene and drops the remaining count by one (3
            // becomes 2). It then sends a resource request, and only after that notifies
            // listeners.
            MainUI.GetInstance().mainScene.SetRewardData(res.reward);
            RestTime -= 1;
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            crowdCooperationDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(crowdCooperationDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(res.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
}
