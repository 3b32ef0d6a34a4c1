/*
 * Queues broadcast strings for display, filled from NoticeNotify pushes. Type 0 notices build text
 * from a table template and arguments and go to the back of the queue. Type 1 notices carry ready
 * text and go to the front. Readers check IsEmpty before taking strings with GetFirst.
 */
using System.Collections.Generic;
using System.IO;
using CSProtoData;
using UnityEngine;


//用于传递数据给其他类
public class BroadcastDataReflctive : IMessageReflectiveParaInterface
{
    private int cmd;

    public BroadcastDataReflctive()
    {
    }

    public int CMD
    {
        get { return cmd; }
        set { cmd = value; }
    }
}

public class BroadcastData
{
    private static BroadcastData broadcastData;
    /// <summary>
    /// The front of the list is shown next; InsertFirst jumps the queue, while Insert waits behind
    /// existing items.
    /// </summary>
    private LinkedList<string> broadcastContentList;
    private BroadcastDataReflctive broadcastDataReflctive;

    public BroadcastData()
    {
        broadcastContentList = new LinkedList<string>();
        broadcastDataReflctive = new BroadcastDataReflctive();
    }

    public static BroadcastData GetInstance()
    {
        if (broadcastData == null)
        {
            broadcastData = new BroadcastData();
        }

        return broadcastData;
    }

    public bool IsEmpty()
    {
        return broadcastContentList.Count > 0 ? false : true;
    }

    /// <summary>
    /// Removes and returns the front string. It needs a non-empty list: on an empty LinkedList
    /// First is null, so call IsEmpty first.
    /// </summary>
    public string GetFirst()
    {
        string value = broadcastContentList.First.Value;
        broadcastContentList.RemoveFirst();
        return value;
    }

    public void InsertFirst(string content)
    {
        broadcastContentList.AddFirst(content);
    }

    public void Insert(string content)
    {
        broadcastContentList.AddLast(content);
    }
    
    public void SetNoticeNotify(int cmd, MemoryStream stream)
    {
        var response = ProtoBuf.Serializer.Deserialize<NoticeNotify>(stream);
        if (response.success)
        {
            if(response.type==0)
            {
                string broadcast = Table.GetBroadcastTableData(response.id);
                // Nothing is queued when the template is empty or the notice has no arguments.
                if(response.Args!=null && broadcast!=string.Empty)
                {
                    List<string> valueList = new List<string>();
                    ItemInfo itemInfo = new ItemInfo();
                    for (int i = 0; i < response.Args.Count; i++)
                    {
                        Debug.Log(response.Args[i].type);
                        // Argument type 0 is used as given, and type 1 is an item id replaced by
                        // that item's name. Other types add no value, so later values shift into
                        // earlier placeholders.
                        if (response.Args[i].type==0)
                        {
                            valueList.Add(response.Args[i].value);
                        }
                        else if(response.Args[i].type==1)
                        {
                            Table.GetItemInfo(int.Parse(response.Args[i].value), out itemInfo);
                            valueList.Add(itemInfo.ItemName);
                        }

                    
                    }
                    broadcast = string.Format(broadcast,valueList.ToArray());
                    Insert(broadcast);
                }
            }
            else if(response.type==1)
            {
                if(response.content!=null)
                {
                    InsertFirst(response.content);
                }
                
            }
            // Listeners are notified on every successful notice, even when nothing was queued.
            broadcastDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(broadcastDataReflctive);
        }
    }
}
