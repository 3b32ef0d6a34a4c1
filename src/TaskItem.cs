/*
 * Fills one row of the task list from a Task and its table entry: icon, name, progress or finished
 * state, up to two reward icons, and an active-value label. SetInfo collects rewards into resList,
 * shows the first two, then clears the list. It also stores the task's id, sID, type, jump type
 * and step count. SetProcess and SetFinish update the row later. The two buttons either submit the
 * finished task or jump to where it is done.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskItem : MonoBehaviour
{
	/// <summary>
	/// A reward icon to show: id becomes the icon object's name and tip key, sID is the sprite
	/// name, and number is the shown count text.
	/// </summary>
	private struct Res
	{
		public int id;

		public string sID;

		public string number;
	}

	public UISprite taskImage;

	public UILabel taskName;

	public UILabel taskProgress;

	public UILabel qianwangLabel;

	public UILabel rewardLabel;

	public UISprite item1Sprite;

	public UILabel item1Count;

	public UISprite item2Sprite;

	public UILabel item2Count;

	public GameObject getAwardBtn;

	public GameObject processBtn;

	public GameObject item1;

	public GameObject item2;

	public UILabel activeValueLabel;

	private int nID;

	private string sID;

	private int type;

	private string jumpType;

	/// <summary>
	/// Step total used by SetProcess; it stays 0 until SetInfo runs on a task whose table entry has
	/// a nonzero taskID.
	/// </summary>
	private int max;

	/// <summary>
	/// Rewards gathered during one SetInfo call, in display order.
	/// </summary>
	private List<TaskItem.Res> resList = new List<TaskItem.Res>();

	private void Start()
	{
		this.UpdateLanguageText();
		// Click handlers are bound once per row, and the data they send is whatever the latest
		// SetInfo stored.
		UIEventListener.Get(this.getAwardBtn).onClick = new UIEventListener.VoidDelegate(this.GetReward);
		UIEventListener.Get(this.processBtn).onClick = new UIEventListener.VoidDelegate(this.RuningTask);
	}

	private void Update()
	{
	}

	public int ID
	{
		get
		{
			return this.nID;
		}
	}

	public void UpdateLanguageText()
	{
		this.qianwangLabel.text = GameLangrage.GetCharactor("228");
		this.rewardLabel.text = GameLangrage.GetCharactor("225");
	}

	public void SetProcess(int curr)
	{
		// Shows progress against max and switches to the finished state once it is reached. With
		// max 10, a progress of 7 shows "7/10", and 10 or more shows the finished text and the
		// reward button.
		this.taskProgress.text = curr.ToString() + "/" + this.max.ToString();
		if (curr >= this.max)
		{
			this.SetFinish();
		}
	}

	public void SetFinish()
	{
		this.taskProgress.text = GameLangrage.GetCharactor("229");
		this.getAwardBtn.SetActive(true);
		this.processBtn.SetActive(false);
	}

	public void SetInfo(Task task)
	{
		this.nID = task.ID;
		// The row's GameObject is named after the task id.
		base.gameObject.name = this.nID.ToString();
		this.UpdateLanguageText();
		TaskItemData taskData = Table.GetTaskData(task.ID, task.taskType);
		this.taskImage.spriteName = taskData.iconName;
		this.taskName.text = taskData.taskName + ":" + taskData.taskDesc;
		// A table entry with taskID 0 leaves only the icon and name set; progress, rewards,
		// buttons and stored fields keep their earlier values.
		if (taskData.taskID != 0)
		{
			if (task.finish)
			{
				this.taskProgress.text = GameLangrage.GetCharactor("229");
				this.getAwardBtn.SetActive(true);
				this.processBtn.SetActive(false);
			}
			else
			{
				this.taskProgress.text = task.process.ToString() + "/" + task.allStepNumber.ToString();
				this.getAwardBtn.SetActive(false);
				this.processBtn.SetActive(true);
			}
			if (taskData.gold > 0)
			{
				TaskItem.Res item = default(TaskItem.Res);
				// Resources are given ids offset by ItemData.RESITEMID, so tips can look them up
				// like items. They are added in the order gold, diamond, iron, supply, oil, exp.
				item.id = ItemData.RESITEMID + Game.GOLD;
				item.sID = "13004";
				item.number = "x" + Common.GetNumberText(taskData.gold, true, false);
				this.resList.Add(item);
			}
			if (taskData.dim > 0)
			{
				TaskItem.Res item2 = default(TaskItem.Res);
				item2.id = ItemData.RESITEMID + Game.DIAMOND;
				item2.sID = "13003";
				item2.number = "x" + Common.GetNumberText(taskData.dim, true, false);
				this.resList.Add(item2);
			}
			if (taskData.iron > 0)
			{
				TaskItem.Res item3 = default(TaskItem.Res);
				item3.id = ItemData.RESITEMID + Game.IRON;
				item3.sID = "13002";
				item3.number = "x" + Common.GetNumberText(taskData.iron, true, false);
				this.resList.Add(item3);
			}
			if (taskData.supply > 0)
			{
				TaskItem.Res item4 = default(TaskItem.Res);
				item4.id = ItemData.RESITEMID + Game.JUNXU;
				item4.sID = "13001";
				item4.number = "x" + Common.GetNumberText(taskData.supply, true, false);
				this.resList.Add(item4);
			}
			if (taskData.oil > 0)
			{
				TaskItem.Res item5 = default(TaskItem.Res);
				item5.id = ItemData.RESITEMID + Game.OIL;
				item5.sID = "13005";
				item5.number = "x" + Common.GetNumberText(taskData.oil, true, false);
				this.resList.Add(item5);
			}
			if (taskData.esp > 0)
			{
				TaskItem.Res item6 = default(TaskItem.Res);
				item6.id = ItemData.RESITEMID + Game.EXP;
				item6.sID = "13000";
				item6.number = "x" + Common.GetNumberText(taskData.esp, true, false);
				this.resList.Add(item6);
			}
			List<int> rewardIdList = Common.GetListIntData(taskData.rewardItemList);
			if (rewardIdList != null)
			{
				List<int> rewardNumberList = Common.GetListIntData(taskData.rewardItemNumberList);
				if (rewardNumberList != null)
				{
					for (int i = 0; i < rewardIdList.Count; i++)
					{
						TaskItem.Res item7 = default(TaskItem.Res);
						item7.id = rewardIdList[i];
						ItemInfo itemInfo;
						Table.GetItemInfo(rewardIdList[i], out itemInfo);
						item7.sID = itemInfo.Icon.ToString();
						// Reward ids and counts are matched by position; an id with no matching
						// count shows "x0".
						if (rewardNumberList.Count > i)
						{
							item7.number = "x" + rewardNumberList[i].ToString();
						}
						else
						{
							item7.number = "x0";
						}
						this.resList.Add(item7);
					}
				}
			}
			this.item1.SetActive(false);
			this.item2.SetActive(false);
			// Only the first two rewards get icons. For a task with gold and two items, the row
			// shows gold and the first item.
			for (int j = 0; j < this.resList.Count; j++)
			{
				switch (j)
				{
				case 0:
					this.item1Sprite.spriteName = this.resList[j].sID;
					this.item1Count.text = this.resList[j].number;
					this.item1.SetActive(true);
					this.item1.name = this.resList[j].id.ToString();
					Tips.GetInstance().Register(this.item1.name);
					break;
				case 1:
					this.item2Sprite.spriteName = this.resList[j].sID;
					this.item2Count.text = this.resList[j].number;
					this.item2.SetActive(true);
					this.item2.name = this.resList[j].id.ToString();
					Tips.GetInstance().Register(this.item2.name);
					break;
				}
			}
			this.nID = task.ID;
			this.sID = task.sID;
			this.type = task.taskType;
			this.jumpType = taskData.taskJumpType;
			// Progress denominator for later SetProcess calls.
			this.max = task.allStepNumber;
			if (task.activeValue > 0)
			{
				this.activeValueLabel.text = string.Format(GameLangrage.GetCharactor("1168"), task.activeValue);
				this.activeValueLabel.gameObject.SetActive(true);
			}
			else
			{
				this.activeValueLabel.gameObject.SetActive(false);
			}
			base.gameObject.name = this.nID.ToString();
			// resList is cleared at the end so a later SetInfo on the same row starts from an
			// empty list.
			this.resList.Clear();
		}
	}

	public void GetReward(GameObject obj)
	{
		AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
		Common.ShowConnectUI(true, false);
		// The connect overlay is shown while the submit request for this task's sID and type is
		// pending.
		GameServerNetProcess.GetInstance().SendQuestSubmitRequest(this.sID, this.type);
	}

	public void RuningTask(GameObject obj)
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		// Opens the panel named by the table's jump type.
		MainUI.GetInstance().mainScene.OpenTaskPanelUI(this.jumpType, false, 0);
	}
}
