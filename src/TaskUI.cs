/*
 * Lists main and daily tasks in two scrolling grids, one TaskItem row per Task, and shows daily
 * active-value reward boxes. ReflashUI syncs rows from TaskData, updates the boxes, shows the
 * panel and picks a tab. UpdateProtocol then applies server changes: progress, removal, new tasks
 * and box state. It re-lays out only the tab shown. selectSolt records that tab and decides which
 * grid Reflash refreshes. The OpenBox methods request the reward for each box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskUI : MonoBehaviour, ISystemInterfaceUI
{
	private const string ITEMPATH = "Art/UI/Task/TaskItem";

	private List<GameObject> mainTaskItemList = new List<GameObject>();

	private List<GameObject> dayTaskItemList = new List<GameObject>();

	/// <summary>
	/// Shown tab: -1 before any is chosen, 0 for main tasks, 1 for daily tasks.
	/// </summary>
	private int selectSolt = -1;

	private string systemName;

	/// <summary>
	/// Active-value thresholds for the five boxes, 40 to 200 in steps of 40. They are index-matched
	/// with questPointRewards and the three image lists.
	/// </summary>
	private int[] openBoxValue = new int[5];

	public UITexture bkTexture;

	public UIGrid grid;

	public UIScrollView scrollView;

	public UIToggle mainTaskToggle;

	public UIToggle dayTaskToggle;

	public UIAnchor anchor;

	public GameObject dayTaskAnchorOBJ;

	public GameObject chengjiuAnchorOBJ;

	public UILabel activeValueLabel;

	public UILabel refreshLabel;

	public List<GameObject> unOpenImage;

	public List<GameObject> openImage;

	public List<GameObject> openedImage;

	public UIProgressBar activeProgressBar;

	public UIGrid dayTaskGrid;

	public UIScrollView dayTaskscrollView;

	public UIPanel chengjiuPanel;

	public UIPanel daytaskPanel;

	public string SystemName
	{
		get
		{
			return this.systemName;
		}
		set
		{
			this.systemName = value;
		}
	}

	private void Awake()
	{
		this.SystemName = GameLangrage.GetCharactor("36");
		this.bkTexture.mainTexture = MainScene.RT;
		ProtocolMessage.GetInstance().Register(base.gameObject, new UpdateProtocol(this.UpdateProtocol));
		this.SetBKTextureAspect();
		this.openBoxValue[0] = 40;
		this.openBoxValue[1] = 80;
		this.openBoxValue[2] = 120;
		this.openBoxValue[3] = 160;
		this.openBoxValue[4] = 200;
		Common.AdjustTextureColor(this.bkTexture, 0.7f);
	}

	private void Start()
	{
		Common.AdjustScreenAspect(base.transform);
		this.anchor.container = NGUITools.GetRoot(base.gameObject);
		this.anchor.ChangeAnchor();
	}

	private void SetBKTextureAspect()
	{
		float screenAspect = Common.GetScreenAspect();
		// The Screen.height factors cancel, so height is 720 divided by Common.GetScreenAspect,
		// for example 720 / 1.5 = 480. Width comes out at about 1280.
		this.bkTexture.height = Mathf.CeilToInt(720f / (float)Screen.height * (float)Screen.height / screenAspect);
		this.bkTexture.width = Mathf.CeilToInt(1280f / (float)Screen.width * (float)Screen.width);
	}

	private void UpdateTaskInfo()
	{
		// Existing rows are reused by index, and task counts beyond the current rows are cloned
		// through InsertTaskItem.
		for (int i = 0; i < TaskData.GetInstance().mainTaskList.Count; i++)
		{
			if (i < this.mainTaskItemList.Count)
			{
				this.mainTaskItemList[i].GetComponent<TaskItem>().SetInfo(TaskData.GetInstance().mainTaskList[i]);
			}
			else
			{
				this.InsertTaskItem(TaskData.GetInstance().mainTaskList[i]);
			}
		}
		for (int i = 0; i < TaskData.GetInstance().dayTaskList.Count; i++)
		{
			if (i < this.dayTaskItemList.Count)
			{
				this.dayTaskItemList[i].GetComponent<TaskItem>().SetInfo(TaskData.GetInstance().dayTaskList[i]);
			}
			else
			{
				this.InsertTaskItem(TaskData.GetInstance().dayTaskList[i]);
			}
		}
	}

	private void InsertTaskItem(Task task)
	{
		GameObject gameObject = ResourceLoadManage.GetInstance().CloneResource(TaskUI.ITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
		if (gameObject != null)
		{
			gameObject.GetComponent<TaskItem>().SetInfo(task);
			// Task type 0 goes to the main grid and type 1 to the daily grid. Each row's scale is
			// set to one after being parented.
			if (task.taskType == 0)
			{
				gameObject.transform.parent = this.grid.transform;
				this.mainTaskItemList.Add(gameObject);
			}
			else if (task.taskType == 1)
			{
				gameObject.transform.parent = this.dayTaskGrid.transform;
				this.dayTaskItemList.Add(gameObject);
			}
			gameObject.transform.localScale = Vector3.one;
		}
	}

	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		// Server commands handled: 0x6f updates progress, 0x70 removes a task and refreshes the
		// boxes, 0x71 adds a task, and 0x73 refreshes the boxes only.
		switch (para.CMD)
		{
		case 0x6f:
			this.ChangeTaskProcess(((TaskDataReflctive)para).ID, ((TaskDataReflctive)para).Type, ((TaskDataReflctive)para).Progress);
			break;
		case 0x70:
			this.RemoveTaskItem(((TaskDataReflctive)para).ID, ((TaskDataReflctive)para).Type);
			this.UpdateBox();
			break;
		case 0x71:
		{
			Task task = TaskData.GetInstance().GetTask(((TaskDataReflctive)para).ID, (TaskData.TASKTYPE)((TaskDataReflctive)para).Type);
			if (task != null)
			{
				this.InsertTaskItem(task);
				// The grid is re-laid out only if the new task belongs to the tab on screen.
				if (task.taskType == this.selectSolt)
				{
					this.Reflash((TaskData.TASKTYPE)this.selectSolt);
				}
			}
			break;
		}
		case 0x73:
			this.UpdateBox();
			break;
		}
	}

	private void ChangeTaskProcess(int id, int type, int process)
	{
		TaskData.TASKTYPE taskType = (TaskData.TASKTYPE)type;
		switch (taskType)
		{
		case TaskData.TASKTYPE.MAINTASK:
			// Only the first row with a matching id is updated. SetProcess switches it to finished
			// once progress reaches its step total.
			for (int i = 0; i < this.mainTaskItemList.Count; i++)
			{
				if (this.mainTaskItemList[i].GetComponent<TaskItem>().ID.Equals(id))
				{
					this.mainTaskItemList[i].GetComponent<TaskItem>().SetProcess(process);
					break;
				}
			}
			if (this.selectSolt == 0)
			{
				this.Reflash(TaskData.TASKTYPE.MAINTASK);
			}
			break;
		case TaskData.TASKTYPE.DAYTASK:
			for (int i = 0; i < this.dayTaskItemList.Count; i++)
			{
				if (this.dayTaskItemList[i].GetComponent<TaskItem>().ID.Equals(id))
				{
					this.dayTaskItemList[i].GetComponent<TaskItem>().SetProcess(process);
					break;
				}
			}
			if (this.selectSolt == 1)
			{
				this.Reflash(TaskData.TASKTYPE.DAYTASK);
			}
			break;
		}
	}

	private void RemoveTaskItem(int id, int type)
	{
		GameObject gameObject = null;
		TaskData.TASKTYPE taskType = (TaskData.TASKTYPE)type;
		switch (taskType)
		{
		case TaskData.TASKTYPE.MAINTASK:
			for (int i = 0; i < this.mainTaskItemList.Count; i++)
			{
				if (this.mainTaskItemList[i].GetComponent<TaskItem>().ID.Equals(id))
				{
					gameObject = this.mainTaskItemList[i];
					this.mainTaskItemList.RemoveAt(i);
					break;
				}
			}
			break;
		case TaskData.TASKTYPE.DAYTASK:
			for (int i = 0; i < this.dayTaskItemList.Count; i++)
			{
				if (this.dayTaskItemList[i].GetComponent<TaskItem>().ID.Equals(id))
				{
					gameObject = this.dayTaskItemList[i];
					this.dayTaskItemList.RemoveAt(i);
					break;
				}
			}
			break;
		}
		if (gameObject != null)
		{
			// DestroyImmediate takes the row out of the grid at once, so the Reflash right after
			// lays out and counts only the rows that remain.
			UnityEngine.Object.DestroyImmediate(gameObject);
			gameObject = null;
			this.Reflash((TaskData.TASKTYPE)type);
		}
	}

	public void ShowMainTask()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		// Choosing the tab already shown still plays the sound, but it skips the re-layout and
		// scroll reset.
		if (this.selectSolt == 0)
		{
			return;
		}
		this.selectSolt = 0;
		this.Reflash(TaskData.TASKTYPE.MAINTASK);
	}

	public void ShowDayTask()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		if (this.selectSolt == 1)
		{
			return;
		}
		this.selectSolt = 1;
		this.Reflash(TaskData.TASKTYPE.DAYTASK);
	}

	public void Reflash(TaskData.TASKTYPE type)
	{
		switch (type)
		{
		case TaskData.TASKTYPE.MAINTASK:
			this.chengjiuAnchorOBJ.SetActive(true);
			this.dayTaskAnchorOBJ.SetActive(false);
			// The panel's fill range is set from the row count before the grid is repositioned and
			// the scroll view reset.
			Common.SetPanelFillRange(this.chengjiuPanel, this.grid, 1, this.mainTaskItemList.Count, false);
			this.grid.Reposition();
			this.scrollView.ResetPosition(true);
			break;
		case TaskData.TASKTYPE.DAYTASK:
			this.chengjiuAnchorOBJ.SetActive(false);
			this.dayTaskAnchorOBJ.SetActive(true);
			Common.SetPanelFillRange(this.daytaskPanel, this.dayTaskGrid, 1, this.dayTaskItemList.Count, false);
			this.dayTaskGrid.Reposition();
			this.dayTaskscrollView.ResetPosition(true);
			this.UpdateBox();
			break;
		}
	}

	public void UpdateBox()
	{
		this.activeValueLabel.text = string.Format(GameLangrage.GetCharactor("1168"), TaskData.GetInstance().ActiveValue);
		this.refreshLabel.text = "[FFD62B]24:00[-] " + GameLangrage.GetCharactor("452");
		// The bar is full at 200, the last threshold. An active value of 90 gives 0.45, opens the
		// boxes for 40 and 80, and keeps the rest closed.
		this.activeProgressBar.value = (float)TaskData.GetInstance().ActiveValue / 200f;
		for (int i = 0; i < TaskData.GetInstance().questPointRewards.Count; i++)
		{
			// A box already received shows as opened whatever the active value; otherwise its
			// state follows the threshold.
			if (TaskData.GetInstance().questPointRewards[i].recved)
			{
				this.unOpenImage[i].SetActive(false);
				this.openImage[i].SetActive(false);
				this.openedImage[i].SetActive(true);
			}
			else if (TaskData.GetInstance().ActiveValue >= this.openBoxValue[i])
			{
				this.unOpenImage[i].SetActive(false);
				this.openImage[i].SetActive(true);
				this.openedImage[i].SetActive(false);
			}
			else
			{
				this.unOpenImage[i].SetActive(true);
				this.openImage[i].SetActive(false);
				this.openedImage[i].SetActive(false);
				// Only closed boxes are renamed to their reward item id and registered for tips.
				this.unOpenImage[i].name = TaskData.GetInstance().questPointRewards[i].itemId.ToString();
				Tips.GetInstance().Register(this.unOpenImage[i].name);
			}
		}
	}

	public void OpenBox1()
	{
		Common.ShowConnectUI(true, false);
		// Each OpenBox method requests the reward at its own index, 0 to 4, and shows the connect
		// overlay while waiting.
		GameServerNetProcess.GetInstance().SendQuestPointRewardRequest(TaskData.GetInstance().questPointRewards[0].id);
	}

	public void OpenBox2()
	{
		Common.ShowConnectUI(true, false);
		GameServerNetProcess.GetInstance().SendQuestPointRewardRequest(TaskData.GetInstance().questPointRewards[1].id);
	}

	public void OpenBox3()
	{
		Common.ShowConnectUI(true, false);
		GameServerNetProcess.GetInstance().SendQuestPointRewardRequest(TaskData.GetInstance().questPointRewards[2].id);
	}

	public void OpenBox4()
	{
		Common.ShowConnectUI(true, false);
		GameServerNetProcess.GetInstance().SendQuestPointRewardRequest(TaskData.GetInstance().questPointRewards[3].id);
	}

	public void OpenBox5()
	{
		Common.ShowConnectUI(true, false);
		GameServerNetProcess.GetInstance().SendQuestPointRewardRequest(TaskData.GetInstance().questPointRewards[4].id);
	}

	private int GetFinishTaskType()
	{
		// Returns 1 if any main task is finished, else 2 if any daily task is, else -1; main tasks
		// are checked first.
		for (int i = 0; i < TaskData.GetInstance().mainTaskList.Count; i++)
		{
			Task task = TaskData.GetInstance().mainTaskList[i];
			if (task.finish)
			{
				return 1;
			}
		}
		for (int i = 0; i < TaskData.GetInstance().dayTaskList.Count; i++)
		{
			Task task = TaskData.GetInstance().dayTaskList[i];
			if (task.finish)
			{
				return 2;
			}
		}
		return -1;
	}

	private IEnumerator OpenReflash(int openType = 1)
	{
		int finishTaskType = 0;
		// openType 1 opens the main tab unless only daily tasks are finished. Other values keep
		// the current tab, and none is refreshed while selectSolt is still -1.
		if (openType == 1)
		{
			finishTaskType = this.GetFinishTaskType();
			if (finishTaskType == -1 || finishTaskType == 1)
			{
				this.Reflash(TaskData.TASKTYPE.MAINTASK);
				this.dayTaskToggle.value = false;
				this.mainTaskToggle.value = true;
			}
			else
			{
				this.Reflash(TaskData.TASKTYPE.DAYTASK);
				this.dayTaskToggle.value = true;
				this.mainTaskToggle.value = false;
			}
		}
		else if (this.selectSolt == 0)
		{
			this.Reflash(TaskData.TASKTYPE.MAINTASK);
			this.dayTaskToggle.value = false;
			this.mainTaskToggle.value = true;
		}
		else if (this.selectSolt == 1)
		{
			this.Reflash(TaskData.TASKTYPE.DAYTASK);
			this.dayTaskToggle.value = true;
			this.mainTaskToggle.value = false;
		}
		MainUI.GetInstance().mainScene.EnableMainCamera(false);
		yield return new WaitForSeconds(0.2f);
		// selectSolt is assigned only after the 0.2 s wait, to match the tab chosen above.
		if (openType == 1)
		{
			if (finishTaskType == -1 || finishTaskType == 1)
			{
				this.selectSolt = 0;
			}
			else
			{
				this.selectSolt = 1;
			}
		}
		else if (this.selectSolt == 0)
		{
			this.selectSolt = 0;
		}
		else if (this.selectSolt == 1)
		{
			this.selectSolt = 1;
		}
		yield break;
	}

	public void ReflashUI(int openType = 1)
	{
		this.UpdateTaskInfo();
		this.UpdateBox();
		// The object is activated before StartCoroutine, since Unity cannot start a coroutine on
		// an inactive GameObject.
		base.gameObject.SetActive(true);
		base.StartCoroutine(this.OpenReflash(openType));
	}
}
