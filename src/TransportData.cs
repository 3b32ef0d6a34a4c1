/*
 * Keeps transport-mode state in one lazily created shared instance and handles four server
 * replies, each deserialized from a protobuf stream with ProtoBuf's Serializer. On success, the
 * info reply stores the remaining and total counts and notifies listeners through ProtocolMessage.
 * The start reply is kept and LoadingScene is loaded. The end reply updates fight counts, shows a
 * win or lose panel and re-requests player and resource data. The sweep reply applies rewards,
 * lowers the remaining count and notifies. Each failure maps the error code to text and shows a
 * close-type message box on the UICamera object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

/// <summary>
/// Carries the command id of the reply that triggered a notice, so a listener receiving it through
/// ProtocolMessage can tell which reply arrived.
/// </summary>
public class TransportDataReflctive : IMessageReflectiveParaInterface
{
    private int cmd;

    public int CMD
    {
        get { return cmd; }
        set { cmd = value; }
    }

    public TransportDataReflctive()
    {
    }
}

public class TransportData
{
    private static TransportData transportData;

    private TransportData()
    {
        // One reflective object is made here and reused for every notice; its CMD is overwritten
        // just before each Notice call.
        transportDataReflctive = new TransportDataReflctive();
    }

    public static TransportData GetInstance()
    {
        if (transportData == null)
        {
            transportData = new TransportData();
        }
        return transportData;
    }

    private TransportDataReflctive transportDataReflctive;

    /// <summary>
    /// Remaining count from the last info reply, lowered locally by one after each successful
    /// sweep; e.g. the server reports 3, and two sweeps leave 1 until the next info reply.
    /// </summary>
    private int restTime;
    public int RestTime
    {
        get { return restTime; }
        set { restTime = value; }
    }

    private int allTime;
    public int AllTime
    {
        get { return allTime; }
        set { allTime = value; }
    }

    public void SetGetTransportInfoResponse(int cmd, MemoryStream stream)
    {
        // The connecting indicator is hidden before parsing, so it is dismissed whether the reply
        // succeeded or failed.
        Common.ShowConnectUI(false);
        CSProtoData.GetTransportInfoResponse info = Serializer.Deserialize<CSProtoData.GetTransportInfoResponse>(stream);

        if (info.success)
        {
            RestTime = info.remainTimes;
            AllTime = info.totalTimes;
            // CMD is set before Notice so listeners see this reply's command id rather than the
            // previous one.
            transportDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(transportDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(info.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Holds the last successful start reply; it stays on the shared instance across the scene load
    /// that follows. The type and diff fields are not read or written in this class.
    /// </summary>
    public CSProtoData.StartTransportResponse startTransportResponse;
    public int type;
    public int diff;
    public void SetStartTransportResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.StartTransportResponse info = Serializer.Deserialize<CSProtoData.StartTransportResponse>(stream);

        if (info.success)
        {
            startTransportResponse = info;
            // The target scene name is stored on Game before Unity's Application.LoadLevel
            // switches to LoadingScene.
            Game.GetInstance().nextSceneName = "battle_yunshu02";
            Application.LoadLevel("LoadingScene");
        }
        else
        {
            string str = Table.GetErrorCodeTableData(info.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    public void SetEndTransportResponse(int cmd, MemoryStream stream)
    {
        CSProtoData.EndTransportResponse info = Serializer.Deserialize<CSProtoData.EndTransportResponse>(stream);

        if (info.success)
        {
            // units may be absent from the reply; this check and the one below keep both the fight
            // count update and the dead-unit scan from running on null.
            if (info.units != null)
            {
                MainUI.GetInstance().fightUI.DecreaseFightCount(info.units);
            }

            if (info.win)
            {
                // Collects template ids of units flagged dead, mapping each unitId through
                // CampData; e.g. units A dead and B alive give a list holding only A's id, which
                // goes to the win panel with the rewards.
                List<int> fightTIDList = new List<int>();
                if (info.units != null)
                {
                    for (int i = 0; i < info.units.Count; i++)
                    {
                        if (info.units[i].dead)
                        {
                            fightTIDList.Add(CampData.GetInstance().GetTID(info.units[i].unitId));
                        }
                    }
                }

                MainUI.GetInstance().fightUI.ShowFightWinPanel(info.rewardInfo, 3, string.Empty, fightTIDList);
            }
            else
            {
                MainUI.GetInstance().fightUI.ShowFightFallPanel(string.Empty);
            }
            // Runs after both win and loss, so player info and resources are re-requested either
            // way.
            GameServerNetProcess.GetInstance().SendPGInfoRequest(Game.GetInstance().Pid);
            GameServerNetProcess.GetInstance().SendResRequestMessage();
        }
        else
        {
            string str = Table.GetErrorCodeTableData(info.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    public void SetSweepTransportResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);

        CSProtoData.SweepTransportResponse info = Serializer.Deserialize<CSProtoData.SweepTransportResponse>(stream);

        if (info.success)
        {
            MainUI.GetInstance().mainScene.SetRewardData(info.rewardInfo);

            // Only the local count changes; no new info request is sent, while resources are
            // re-requested below.
            RestTime--;
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            transportDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(transportDataReflctive);
        }
        else
        {
            // The raw code is logged before it is mapped to message text.
            Debug.Log(info.info);
            string str = Table.GetErrorCodeTableData(info.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
}
