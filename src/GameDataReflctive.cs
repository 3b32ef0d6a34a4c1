/*
 * Carries the data of one game notice through IMessageReflectiveParaInterface: a command number
 * plus integer fields and one string field that a sender fills before passing the object on. Every
 * property is a plain get/set over its private field, with no checks or side effects.
 */
using CSProtoData;
using ProtoBuf;
using UnityEngine;

public class GameDataReflctive : IMessageReflectiveParaInterface
{
    private int cmd;
    private int count;
    private int rewardID;
    private int replaceType;
    private int itemiD;
    private int timeupType;
    private int timeupID;
    /// <summary>
    /// The int fields start at zero and unitSID starts as null until the matching property is set.
    /// </summary>
    private string unitSID;

    #region getter and setter

    public int CMD
    {
        set { cmd = value; }
        get { return cmd; }
    }

    public int Count
    {
        set { count = value; }
        get { return count; }
    }

    public int ItemID
    {
        get { return this.itemiD; }
        set { this.itemiD = value; }
    }

    public int RewardID
    {
        get { return this.rewardID; }
        set { this.rewardID = value; }
    }

    public int ReplaceType
    {
        get { return this.replaceType; }
        set { this.replaceType = value; }
    }

    public int TimeupType
    {
        get { return this.timeupType; }
        set { this.timeupType = value; }
    }

    public int TimeupID
    {
        get { return this.timeupID; }
        set { this.timeupID = value; }
    }
    public string UnitSID
    {
        get { return unitSID; }
        set { unitSID = value; }
    }

    #endregion
}
