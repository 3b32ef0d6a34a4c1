/*
 * Plain data holders for quests: Task is one quest entry that TaskData builds and updates from
 * server messages, and TaskDataReflctive is the shared payload TaskData passes to
 * ProtocolMessage.Notice.
 */
using UnityEngine;

public class Task
{
    // Fields
    public string sID;
    /// <summary>
    /// ID is the qid used for table lookups, while sID above is the server's id string that
    /// progress and submit messages match on.
    /// </summary>
    public int ID;
    public int taskType;
    public bool finish;
    public int process;
    public int allStepNumber;
    public int activeValue;
}

public class TaskDataReflctive : IMessageReflectiveParaInterface
{
    // Fields
    private int cmd;
    private int id;
    private int type;
    private int progress;
    private bool showRedPoint;

    // Properties
    public int CMD
    {
        get
        {
            return this.cmd;
        }
        set
        {
            this.cmd = value;
        }
    }

    public int ID
    {
        get
        {
            return this.id;
        }
        set
        {
            this.id = value;
        }
    }

    public int Type
    {
        get
        {
            return this.type;
        }
        set
        {
            this.type = value;
        }
    }

    public int Progress
    {
        get
        {
            return this.progress;
        }
        set
        {
            this.progress = value;
        }
    }

    public bool ShowRedPoint
    {
        get
        {
            return this.showRedPoint;
        }
        set
        {
            this.showRedPoint = value;
        }
    }
}
