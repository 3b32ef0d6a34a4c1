/*
 * Caches the account's score and the list of unit ids already exchanged in the defence activity,
 * filling them from two server responses. Each response hides the connecting UI. On success it
 * updates the cache and notifies listeners with one reused BeachHeadDataReflctive whose CMD is the
 * response command; on failure it shows the error-code text in a message box.
 */
using System.Collections.Generic;
using System.IO;
using CSProtoData;
using LitJson;

//用于传递数据给其他类
public class BeachHeadDataReflctive : IMessageReflectiveParaInterface
{
    /// <summary>
    /// Command of the last response passed to ProtocolMessage.Notice.
    /// </summary>
    private int cmd;

    public BeachHeadDataReflctive()
    {
    }

    public int CMD
    {
        get { return cmd; }
        set { cmd = value; }
    }
}

public class BeachHeadData
{
    private static BeachHeadData beachHeadData;

    /// <summary>
    /// Only read and written through Diff; neither response here sets it.
    /// </summary>
    private int diff;
    private int score;
    /// <summary>
    /// Public and changed in place, so holders of the reference see each update.
    /// </summary>
    public List<int> exchangedUnitIDList;
    private BeachHeadDataReflctive beachHeadDataReflctive;

    private BeachHeadData()
    {
        exchangedUnitIDList = new List<int>();
        beachHeadDataReflctive = new BeachHeadDataReflctive();
    }

    public int Diff
    {
        get { return diff; }
        set { diff = value; }
    }

    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    public static BeachHeadData GetInstance()
    {
        if (beachHeadData == null)
        {
            beachHeadData = new BeachHeadData();
        }

        return beachHeadData;
    }
    /// <summary>
    /// Replaces the whole exchanged list with ownedUnits; a null ownedUnits leaves it empty rather
    /// than keeping old ids.
    /// </summary>
    public void SetGetMultiDefenceInfoResponse(int cmd, MemoryStream stream)
    {
        var response = ProtoBuf.Serializer.Deserialize<GetMultiDefenceInfoResponse>(stream);
        Common.ShowConnectUI(false,false);
        if (response.success)
        {
            Score = response.score;
            exchangedUnitIDList.Clear();
            if (response.ownedUnits != null)
            {
                exchangedUnitIDList.AddRange(response.ownedUnits);
            }
            beachHeadDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(beachHeadDataReflctive);
        }
        else
        {
            string message = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, UnityEngine.GameObject.Find("UICamera"), string.Empty,
                null, message, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    
    /// <summary>
    /// Appends the one newly activated unit id without checking for duplicates, so the list follows
    /// the server's answer as sent.
    /// </summary>
    public void SetMultiDefenceActivateUnitResponse(int cmd, MemoryStream stream)
    {
        var response = ProtoBuf.Serializer.Deserialize<MultiDefenceActivateUnitResponse>(stream);
        Common.ShowConnectUI(false,false);
        if (response.success)
        {
            exchangedUnitIDList.Add(response.unitId);
            beachHeadDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(beachHeadDataReflctive);
        }
        else
        {
            string message = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, UnityEngine.GameObject.Find("UICamera"), string.Empty,
                null, message, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
}
