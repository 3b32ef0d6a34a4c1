/*
 * Tracks main-line guide tasks for the current chapter from server messages. The constructor loads
 * the task table into a static section-to-id dictionary. Each response handler deserializes a
 * protobuf message, updates the task list and the static Chapter, Progress and Finished values,
 * then broadcasts the shared reflective object with the command number. A failed response instead
 * shows the text for its code from the error-code table in a close-only message box. Submitting
 * with a current id of 0 marks the chapter finished and sends a fresh main-line request.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using CSProtoData;
using ProtoBuf;

/// <summary>
/// One task row from the table, looked up by section and id through GetTaskItem.
/// </summary>
public class MainGuideTaskItem
{
    public int section;
    public int id;
    public string desc;
    public int type;
    public int levelId;
    public int progress;
    public int jump;

    //奖励
    public int exp;
    public System.Collections.Generic.List<int> res;
    public System.Collections.Generic.List<int> resCount;
    public System.Collections.Generic.List<int> items;
    public System.Collections.Generic.List<int> itemsCount;
}

/// <summary>
/// Payload broadcast to listeners; one instance is reused for every notice, so ID and Progress keep
/// their last values when a handler sets only CMD.
/// </summary>
public class MainGuideDataReflctive : IMessageReflectiveParaInterface
{
    private int cmd;
    private int id;
    private int progress;

    public MainGuideDataReflctive()
    {

    }

	#region IMessageReflectiveParaInterface implementation
	public int CMD {
        get {
            return cmd;
        }
        set {
            cmd = value;
        }
    }
    #endregion

    public int ID
    {
        get { return id; }
        set { id = value; }
    }

    public int Progress
    {
        get { return progress; }
        set { progress = value; }
    }
}

public class MainGuideData
{
    private MainGuideData()
    {
        reflctive = new MainGuideDataReflctive();
        taskDict = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, MainGuideTaskItem>>();
		infos = new System.Collections.Generic.List<CSProtoData.MainlineInfo>();

		// taskDict is filled only here, so GetInstance must have run before the static GetTaskItem
		// is called.
		Table.GetMainGuideTask(ref taskDict);
    }

    private static MainGuideData _instance;
    private MainGuideDataReflctive reflctive;

    #region SetMainlineResponse
    /// <summary>
    /// The outer key is the section, which the handlers pass as Chapter; the inner key is the task
    /// id.
    /// </summary>
    private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, MainGuideTaskItem>> taskDict ;

    private System.Collections.Generic.List<CSProtoData.MainlineInfo> infos;

    public System.Collections.Generic.List<CSProtoData.MainlineInfo> Tasks
    {
        get { return infos; }
        private set { infos = value; }
    }

    public static int Chapter {get;private set;}

    public static int Progress { get; private set; }

    public static bool Finished { get; private set; }

    public MainGuideDataReflctive Reflctive
    {
        get { return reflctive; }
        private set { reflctive = value; }
    }
    #endregion

    public static MainGuideData GetInstance()
    {
        if (_instance == null)
        {
            _instance = new MainGuideData();
        }
        return _instance;
    }

    /// <summary>
    /// 查找任务详情
    /// </summary>
    public static MainGuideTaskItem GetTaskItem(int section, int id)
    {
        // Throws KeyNotFoundException if either the section or the id is absent.
        return taskDict[section][id];
    }

    public bool HasNextSection(int section)
    {
        // True when the table has the following section; for example, section 2 gives true only if
        // key 3 exists.
        if (taskDict.ContainsKey(section + 1))
            return true;
        else
            return false;
    }

    //获取主线信息回应
    public void SetMainlineResponse(int cmd,System.IO.MemoryStream stream)
    {
        MainlineResponse mainlineResponse = Serializer.Deserialize<MainlineResponse>(stream);
        if (mainlineResponse.success)
        {
            Chapter = mainlineResponse.chapter;
            Finished = mainlineResponse.finished;

            Tasks = mainlineResponse.infos;
            // Progress is recounted from scratch: with four tasks of which two are finished, it
            // ends at 2.
            Progress = 0;
            MainGuideTaskItem item = new MainGuideTaskItem();
            if (Tasks != null)
            {
                for (int i = 0; i < Tasks.Count; i++)
                {
                    // Every task id must exist in the Chapter's table, since the dictionary lookup
                    // throws otherwise.
                    item = GetTaskItem(Chapter, Tasks[i].id);
                    if (Tasks[i].finish)
                    {
                        Progress++;
                    }
                }
            }
            reflctive.CMD = cmd;
            // Only CMD is set here, so listeners see ID and Progress left over from earlier
            // notices.
            ProtocolMessage.GetInstance().Notice(reflctive);
        }
        else
        {
            // The response's info code selects the error text shown to the player.
            string message = Table.GetErrorCodeTableData(mainlineResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, message);
        }
    }

    /// <summary>
    /// 主线任务进度变更通知
    /// </summary>
    public void SetMainlineProgressChangeNotify(int cmd,System.IO.MemoryStream stream)
    {
        MainlineProgressChangeNotify mainlineProgressChangeNotify = Serializer.Deserialize<MainlineProgressChangeNotify>(stream);
        if (mainlineProgressChangeNotify.success)
        {
            // The notified id must be in Tasks; Find returns null otherwise and the next line
            // throws.
            MainlineInfo info = Tasks.Find((MainlineInfo a) => { return a.id == mainlineProgressChangeNotify.mainlineId; });
            info.progress = mainlineProgressChangeNotify.progress;
			reflctive.ID = mainlineProgressChangeNotify.mainlineId;
			reflctive.Progress = mainlineProgressChangeNotify.progress;
			reflctive.CMD = cmd;
			ProtocolMessage.GetInstance().Notice(reflctive);
        }
        else
        {
            string message = Table.GetErrorCodeTableData(mainlineProgressChangeNotify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, message);
        }
    }

    public void SetMainlineSubmitResponse(int cmd, System.IO.MemoryStream stream)
    {
        MainlineSubmitResponse mainlineSubmitResponse = Serializer.Deserialize<MainlineSubmitResponse>(stream);

        if (mainlineSubmitResponse.success)
        {
            // A curId of 0 marks the chapter as complete; any other value names the task just
            // submitted.
            if(mainlineSubmitResponse.curId == 0)
            {
                Finished = true;
                GameServerNetProcess.GetInstance().SendMainlineRequest();//此处如果完成章节了重新获取主线
            }
            else
            {
                MainlineInfo info = Tasks.Find((MainlineInfo a) => { return a.id == mainlineSubmitResponse.curId; });
                info.finish = true;
                Progress++;
            }

            // The reward panel is fed only when both the reward and its item list are present.
            if(mainlineSubmitResponse.reward != null && mainlineSubmitResponse.reward.items != null)
            {
                MainUI.GetInstance().mainScene.SetRewardData(mainlineSubmitResponse.reward);
            }
            // Resources are re-requested on every successful submit, whichever branch ran.
            GameServerNetProcess.GetInstance().SendResRequestMessage();

            // ID carries 0 after a chapter completion and the submitted task id otherwise.
            reflctive.ID = mainlineSubmitResponse.curId;
            reflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(reflctive);
        }
        else
        {
            string message = Table.GetErrorCodeTableData(mainlineSubmitResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, message);
        }
    }
}
