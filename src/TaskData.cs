/*
 * Keeps the client's main and daily quest lists and reacts to server quest messages. SetTaskInfo
 * rebuilds both lists from a full quest response. Accept, progress and submit messages then add,
 * update or remove single entries, matched by the server id string sID, and re-sort the touched
 * list with Sort.SortTask. Successful handlers report to listeners through ProtocolMessage using
 * one shared TaskDataReflctive. The accept, progress and submit handlers, and SetTaskInfo when
 * quests arrive, then call CheckRedPoint, and failures show the error-code text in a message box.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;
using ProtoBuf;

public class TaskData
{
    private static TaskData tasklData;

    public List<Task> mainTaskList;//主线任务列表
    public List<Task> dayTaskList;//日常任务列表

    #region 完成任务后判断日常任务是否有新的提示信息
    private bool isChange;

    public bool IsChange
    {
        get { return isChange; }
        set { isChange = value; }
    }
    #endregion

    #region 活跃值
    /// <summary>
    /// Set from questPoint on a full quest response and after a daily quest is submitted.
    /// </summary>
    private int activeValue;

    public int ActiveValue
    {
        get { return activeValue; }
        set { activeValue = value; }
    }
    #endregion
    /// <summary>
    /// Quest-point reward entries, rebuilt in itemId order by SetTaskInfo; recved is set to true
    /// when a reward is claimed.
    /// </summary>
    public List<CSProtoData.QuestPointRewardInfo> questPointRewards;

    /// <summary>
    /// Creates empty lists and the single notice payload that every handler reuses.
    /// </summary>
    private TaskData()
    {
        mainTaskList = new List<Task>();
        dayTaskList = new List<Task>();

        tasklDataReflctive = new TaskDataReflctive();
        questPointRewards = new List<CSProtoData.QuestPointRewardInfo>();
    }

    public static TaskData GetInstance()
    {
        if (tasklData == null)
        {
            tasklData = new TaskData();
        }

        return tasklData;
    }

    /// <summary>
    /// 任务类型
    /// </summary>
    public enum TASKTYPE
    {
        /// <summary>
        /// The values 0 and 1 come from declaration order. The server's questType is cast to this
        /// enum, and ShowTaskAwardItem is passed 0 or 1 to match.
        /// </summary>
        MAINTASK,
        DAYTASK,
    }

    /// <summary>
    /// Shared by every notice, and fields a handler does not set keep their last values. For
    /// example, ShowRedPoint from CheckRedPoint and Progress from a progress change are still set
    /// in later notices.
    /// </summary>
    private TaskDataReflctive tasklDataReflctive;

    /// <summary>
    /// 通过任务ID获取任务
    /// </summary>
    public Task GetTask(int id, TASKTYPE type)
    {
        // Looks up by table ID, not sID, and any type other than MAINTASK searches the daily list.
        // Returns the first match or null.
        if (type.Equals(TASKTYPE.MAINTASK))
        {
            foreach (Task item in mainTaskList)
            {
                if (item.ID.Equals(id))
                {
                    return item;
                }
            }
        }
        else
        {
            foreach (Task item in dayTaskList)
            {
                if (item.ID.Equals(id))
                {
                    return item;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Raises the red point when any quest in either list is finished; the daily list is only
    /// scanned when no main quest is finished.
    /// </summary>
    public void CheckRedPoint()
    {
        bool isApear = false;
        for (int i = 0; i < mainTaskList.Count; i++)
        {
            if (mainTaskList[i].finish)
            {
                isApear = true;
                break;
            }
        }

        if (!isApear)
        {
            for (int i = 0; i < dayTaskList.Count; i++)
            {
                if (dayTaskList[i].finish)
                {
                    isApear = true;
                    break;
                }
            }
        }

        // Nothing is sent until the player level reaches the threshold read from the function-open
        // table for key 26. The notice uses the fixed CMD 10000 rather than a response command.
        if (GameData.GetInstance().Level >= Table.GetFuncOpenTableData(26))
        {
            tasklDataReflctive.CMD = 10000;
            tasklDataReflctive.ShowRedPoint = isApear;
            ProtocolMessage.GetInstance().Notice(tasklDataReflctive);
        }
    }

    /// <summary>
    /// Server time recorded when the last successful full quest response arrived.
    /// </summary>
    private long getTaskMsgTime;

    public long GetTaskMsgTime
    {
        get { return getTaskMsgTime; }
    }

    /// <summary>
    /// When false, SetTaskInfo still updates the lists but sends no list notice; SetTaskInfo does
    /// not reset the flag.
    /// </summary>
    private bool needOpenTaskPanel;

    public bool NeedOpenTaskPanel
    {
        get { return needOpenTaskPanel; }
        set { needOpenTaskPanel = value; }
    }

    /// <summary>
    /// 设置任务的数据
    /// </summary>
    /// <param name="cmd">命令</param>
    /// <param name="stream">通信流</param>
    public void SetTaskInfo(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.QuestInfoResponse info = Serializer.Deserialize<CSProtoData.QuestInfoResponse>(stream);
        // Rewards are cleared before the success check, so a failed response leaves the list
        // empty.
        questPointRewards.Clear();
        if (info.success)
        {
            // Both lists are rebuilt from scratch. When quests is null they stay empty, and
            // neither the red-point check nor the panel notice runs.
            mainTaskList.Clear();
            dayTaskList.Clear();
            //为了任务列表界面显示活跃度
            ActiveValue = info.questPoint;
            questPointRewards.AddRange(info.questPointRewards.OrderBy(x => x.itemId));
            getTaskMsgTime = ClockTimerManager.GetInstance().GetCurrentServerTime();

            if (info.quests != null)
            {
                for (int i = 0; i < info.quests.Count; i++)
                {
                    Task info1 = new Task();
                    info1.sID = info.quests[i].id;
                    info1.ID = info.quests[i].qid;
                    info1.taskType = info.quests[i].questType;
                    info1.process = info.quests[i].progress;
                    info1.finish = false;
                    // A table row whose taskID is 0 means the quest has no table data;
                    // allStepNumber stays 0 and finish stays false until a later progress update
                    // reaches that 0.
                    TaskItemData tableData = Table.GetTaskData(info1.ID, info1.taskType);
                    // activeValue is read from the table row even when that row's taskID is 0.
                    info1.activeValue = tableData.activeValue;
                    if (!tableData.taskID.Equals(0))
                    {
                        // Example: progress 3 with finishStepNumber 3 marks the quest finished,
                        // while progress 2 leaves it open with allStepNumber 3.
                        if (info1.process >= tableData.finishStepNumber)
                        {
                            info1.finish = true;
                        }
                        info1.allStepNumber = tableData.finishStepNumber;
                    }

                    // A questType other than 0 or 1 matches neither enum value, so the quest is
                    // dropped.
                    if (((TASKTYPE)info1.taskType).Equals(TASKTYPE.MAINTASK))
                    {
                        mainTaskList.Add(info1);
                    }
                    else if (((TASKTYPE)info1.taskType).Equals(TASKTYPE.DAYTASK))
                    {
                        dayTaskList.Add(info1);
                    }
                }

                // Sorting happens once, after all quests are added.
                mainTaskList = Sort.SortTask(mainTaskList);
                dayTaskList = Sort.SortTask(dayTaskList);
				CheckRedPoint();
                if (needOpenTaskPanel)
                {
                    tasklDataReflctive.CMD = cmd;
                    ProtocolMessage.GetInstance().Notice(tasklDataReflctive);
                }
            }
        }
        else
        {
            string str = Table.GetErrorCodeTableData(info.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 进度变更响应
    /// </summary>
    public void TaskProcessChange(int cmd, MemoryStream stream)
    {
        CSProtoData.QuestProgressChanged info = Serializer.Deserialize<CSProtoData.QuestProgressChanged>(stream);
        if (info.success)
        {
            if (info.questInfo != null)
            {
                if (((TASKTYPE)info.questInfo.questType).Equals(TASKTYPE.MAINTASK))
                {
                    for (int i = 0; i < mainTaskList.Count; i++)
                    {
                        // Matches the server id string, and only the first match is updated.
                        // finish is never set back to false here, so a lower progress keeps a
                        // finished quest finished.
                        if (mainTaskList[i].sID.Equals(info.questInfo.id))
                        {
                            mainTaskList[i].process = info.questInfo.progress;
                            // Uses >= like the check on load and accept, so a jump past the step
                            // count still counts as done.
                            if (info.questInfo.progress >= mainTaskList[i].allStepNumber)
                            {
                                mainTaskList[i].finish = true;
                            }
                            // The list is re-sorted and the field replaced. The break also stops
                            // the loop from walking the re-sorted list with the old index.
                            mainTaskList = Sort.SortTask(mainTaskList);
                            break;
                        }
                    }
                }
                else if (((TASKTYPE)info.questInfo.questType).Equals(TASKTYPE.DAYTASK))
                {
                    for (int i = 0; i < dayTaskList.Count; i++)
                    {
                        if (dayTaskList[i].sID.Equals(info.questInfo.id))
                        {
                            dayTaskList[i].process = info.questInfo.progress;
                            if (info.questInfo.progress >= dayTaskList[i].allStepNumber)
                            {
                                dayTaskList[i].finish = true;
                            }
                            dayTaskList = Sort.SortTask(dayTaskList);
                            break;
                        }
                    }
                }
            }

            // The notice is only sent when the message carries questInfo.
            if (info.questInfo != null)
            {
                tasklDataReflctive.CMD = cmd;
                tasklDataReflctive.ID = info.questInfo.qid;
                tasklDataReflctive.Type = info.questInfo.questType;
                tasklDataReflctive.Progress = info.questInfo.progress;
                ProtocolMessage.GetInstance().Notice(tasklDataReflctive);
            }
            // Runs even when questInfo is null.
            CheckRedPoint();
        }
        else
        {
            string str = Table.GetErrorCodeTableData(info.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 任务提交响应
    /// </summary>
    public void SetQuestSubmitResponse(int cmd, MemoryStream stream)
    {
        CSProtoData.QuestSubmitResponse info = Serializer.Deserialize<CSProtoData.QuestSubmitResponse>(stream);

        // Stays 0 when no entry matches info.id, and that 0 is what the notice then carries.
        int taskIDInfo = 0;

        Common.ShowConnectUI(false);
        if (info.success)
        {
            if (((TASKTYPE)info.type).Equals(TASKTYPE.MAINTASK))
            {
                for (int i = 0; i < mainTaskList.Count; i++)
                {
                    if (info.id.Equals(mainTaskList[i].sID))
                    {
                        // The reward preview is built from the table before the entry is removed,
                        // while its ID is still at hand.
                        ShowTaskAwardItem(mainTaskList[i].ID, 0);
                        taskIDInfo = mainTaskList[i].ID;
                        mainTaskList.RemoveAt(i);
                        break;
                    }
                }
            }
            else if (((TASKTYPE)info.type).Equals(TASKTYPE.DAYTASK))
            {
                for (int i = 0; i < dayTaskList.Count; i++)
                {
                    if (info.id.Equals(dayTaskList[i].sID))
                    {
                        ShowTaskAwardItem(dayTaskList[i].ID, 1);
                        taskIDInfo = dayTaskList[i].ID;
                        dayTaskList.RemoveAt(i);
                        break;
                    }
                }
                // Only daily submissions update the active value, using the questPoint the server
                // sends.
                ActiveValue = info.questPoint;
            }
            tasklDataReflctive.CMD = cmd;
			tasklDataReflctive.ID = taskIDInfo;
		    tasklDataReflctive.Type = info.type;
		    ProtocolMessage.GetInstance().Notice(tasklDataReflctive);
			CheckRedPoint();
        }
        else
        {
            string str = Table.GetErrorCodeTableData(info.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 接受任务返回
    /// </summary>
    public void SetAcceptTask(int cmd, MemoryStream stream)
    {
        CSProtoData.QuestAccepted info = Serializer.Deserialize<CSProtoData.QuestAccepted>(stream);
        if (info.success)
        {
            // When questInfo is null, nothing changes and no notice or red-point check happens.
            if (info.questInfo != null)
            {
                Task info1 = new Task();
                info1.sID = info.questInfo.id;
                info1.ID = info.questInfo.qid;
                info1.taskType = info.questInfo.questType;
                info1.process = info.questInfo.progress;
                info1.finish = false;
                // The finish rule matches SetTaskInfo, so a quest accepted at or past its step
                // count shows as finished at once.
                TaskItemData tableData = Table.GetTaskData(info1.ID, info1.taskType);
                if (!tableData.taskID.Equals(0))
                {
                    if (info1.process >= tableData.finishStepNumber)
                    {
                        info1.finish = true;
                    }
                    info1.allStepNumber = tableData.finishStepNumber;
                }

                if (((TASKTYPE)info1.taskType).Equals(TASKTYPE.MAINTASK))
                {
                    mainTaskList.Add(info1);
                    mainTaskList = Sort.SortTask(mainTaskList);
                }
                else if (((TASKTYPE)info1.taskType).Equals(TASKTYPE.DAYTASK))
                {
                    dayTaskList.Add(info1);
                    dayTaskList = Sort.SortTask(dayTaskList);
                }
                tasklDataReflctive.CMD = cmd;
                tasklDataReflctive.ID = info.questInfo.qid;
                tasklDataReflctive.Type = info.questInfo.questType;
                ProtocolMessage.GetInstance().Notice(tasklDataReflctive);
                CheckRedPoint();
            }
        }
        else
        {
            string str = Table.GetErrorCodeTableData(info.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    public void SetQuestPointRewardResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        CSProtoData.QuestPointRewardResponse info = Serializer.Deserialize<CSProtoData.QuestPointRewardResponse>(stream);
        if (info.success)
        {
            // Marks only the first reward with the matching id as received. An unknown id changes
            // nothing here, but the rest of the handler still runs.
            for (int i = 0; i < questPointRewards.Count; i++)
            {
                if (questPointRewards[i].id.Equals(info.rewardid))
                {
                    questPointRewards[i].recved = true;
                    break;
                }
            }

            // Asks the server for fresh resource totals, then shows the reward data the server
            // sent rather than table values.
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            MainUI.GetInstance().mainScene.SetRewardData(info.reward);
            tasklDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(tasklDataReflctive);
        }
        else
        {
            string str = Table.GetErrorCodeTableData(info.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 显示任务奖励信息
    /// </summary>
    private void ShowTaskAwardItem(int id, int type)
    {
        // Builds a reward display from the table row for this quest ID and type. Nothing is shown
        // or requested when the row's taskID is 0.
        TaskItemData taskTData = Table.GetTaskData(id, type);
        if (!taskTData.taskID.Equals(0))
        {
            CSProtoData.RewardInfo tInfo = new CSProtoData.RewardInfo();
            tInfo.exp = taskTData.esp;
            tInfo.res = new List<CSProtoData.ResInfo>();

            // Each resource is added only when its amount is above 0, in the order gold, diamond,
            // iron, supply, oil. Example: gold 100, dim 0 and oil 50 give two entries, gold 100
            // then oil 50.
            if (taskTData.gold > 0)
            {
                CSProtoData.ResInfo gold = new CSProtoData.ResInfo();
                gold.type = (int)Game.GOLD;
                gold.count = taskTData.gold;
                tInfo.res.Add(gold);
            }

            if (taskTData.dim > 0)
            {
                CSProtoData.ResInfo dim = new CSProtoData.ResInfo();
                dim.type = (int)Game.DIAMOND;
                dim.count = taskTData.dim;
                tInfo.res.Add(dim);
            }

            if (taskTData.iron > 0)
            {
                CSProtoData.ResInfo iron = new CSProtoData.ResInfo();
                iron.type = (int)Game.IRON;
                iron.count = taskTData.iron;
                tInfo.res.Add(iron);
            }

            if (taskTData.supply > 0)
            {
                CSProtoData.ResInfo supply = new CSProtoData.ResInfo();
                supply.type = (int)Game.JUNXU;
                supply.count = taskTData.supply;
                tInfo.res.Add(supply);
            }

            if (taskTData.oil > 0)
            {
                CSProtoData.ResInfo oil = new CSProtoData.ResInfo();
                oil.type = (int)Game.OIL;
                oil.count = taskTData.oil;
                tInfo.res.Add(oil);
            }
			
			GameServerNetProcess.GetInstance().SendResRequestMessage();

            // Item ids and counts are two lists paired by index, so item i gets count i and the
            // count list needs an entry for every id. When the id list is null, the items list
            // stays empty.
            List<int> itemIDlist = Common.GetListIntData(taskTData.rewardItemList);
            
            tInfo.items = new List<CSProtoData.RewardItem>();
            if (itemIDlist != null)
            {
                List<int> itemNUmberList = Common.GetListIntData(taskTData.rewardItemNumberList);
                for (int i = 0; i < itemIDlist.Count; i++)
                {
                    ItemInfo info = new ItemInfo();
                    Table.GetItemInfo(itemIDlist[i], out info);
                    CSProtoData.RewardItem item = new CSProtoData.RewardItem();
                    item.id = info.ID;
                    item.count = itemNUmberList[i];
                    item.icon = info.Icon;
                    item.name = info.ItemName;
                    item.type = info.Itemtype;
                    item.quality = info.ItemProp;
                    tInfo.items.Add(item);
                }
            }

            MainUI.GetInstance().mainScene.SetRewardData(tInfo);
        }
    }
}
