/*
 * Runs the main-line guide panel: the chapter goal with its rewards, and up to ten task rows.
 * Awake clones ten MainGuideItem rows under taskParent and registers UpdateProtocol. Through it,
 * server messages drive a full rebuild, a single row's progress update, or a submitted task.
 * UpdateUI resets the rows and reward cells and fills the goal from task 0 of
 * MainGuideData.Chapter. It shows the resource rewards before the item rewards, then binds each
 * task to the row of the same index. Submitting id 0 claims the goal, and any other id is a task.
 */
using CSProtoData;
using UnityEngine;
using System.Collections.Generic;

public class MainGuideUI : MonoBehaviour
{
	private const string ITEMPATH = "Art/UI/MainGuide/MainGuideItem";
	public  Transform taskParent;
	public UIButton recvBtn;

	public UILabel goalLabel;
	public UIGrid taskGrid;
	public UIGrid rewardGrid;
	public UIScrollView rewardScrollView;
	public UIScrollView taskScrollView;
	public UITexture BKTexture;

	public List<MainGuideReward> rewardList;

	private const int MAXITEMCOUNT = 10;
	
	private List<MainGuideItem> itemList;	
	
	void Awake()
	{
		itemList = new List<MainGuideItem>();
		
		CreateItems();
		ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
	}
	
	void Start () 
	{
		
	}

	private void SetBKTextureAspect()
	{
		float screenAspect = Common.GetScreenAspect();
		// Screen.height cancels out, so the height is 725 divided by the screen aspect and rounded
		// up: an aspect of 1.5 gives 484.
		BKTexture.height = Mathf.CeilToInt(725f / Screen.height * Screen.height / screenAspect);
		BKTexture.width = Mathf.CeilToInt(1285f / Screen.width * Screen.width);
	}

	private void CreateItems()
	{
		for (int i = 0; i < MAXITEMCOUNT; i++)
		{
			GameObject item = ResourceLoadManage.GetInstance().CloneResource(ITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
			item.name = "MainGuideItem" + i;
			item.transform.parent = taskParent;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			
			MainGuideItem mainItem = item.GetComponent<MainGuideItem>();
			itemList.Add(mainItem);
		}
	}
	
	public void UpdateUI()
	{
		if (MainGuideData.Finished) //都完成了
		{
			gameObject.SetActive(false);
			return;
		}

		// A row's Hide only disables its receive button and marks it completed; the row itself
		// stays active.
		for (int i = 0; i < itemList.Count; i++) //隐藏
		{
			if (itemList[i].gameObject.activeSelf)
			{
				itemList[i].Hide();
			}
		}
		
		for (int i = 0; i < rewardList.Count; i++) //隐藏
		{
			if (rewardList[i].gameObject.activeSelf)
			{
				rewardList[i].Hide();
			}
		}
		
		if (MainGuideData.Finished)
		{
			goalLabel.text = "全部完成";
			recvBtn.isEnabled = false;
			return;
		}
		
		List<MainlineInfo> taskList = MainGuideData.GetInstance().Tasks;
		MainGuideTaskItem summaryTask = new MainGuideTaskItem();
		
		summaryTask = MainGuideData.GetTaskItem(MainGuideData.Chapter, 0);
		goalLabel.text = summaryTask.desc;
		
		// The goal's receive button is enabled once MainGuideData.Progress reaches the goal's
		// progress.
		if (MainGuideData.Progress >= summaryTask.progress)
		{
			recvBtn.isEnabled = true;
		}
		else
		{
			recvBtn.isEnabled = false;
		}
		
		int resCount = 0;
		int itemCount = 0;
		
		if (summaryTask.items != null)
		{
			itemCount = summaryTask.items.Count;
		}
		
		if (summaryTask.res != null)
		{
			resCount = summaryTask.res.Count;
		}
		
		// rewardList must hold at least resCount + itemCount cells; resources fill the first cells
		// and items continue after them, e.g. 2 resources and 1 item use cells 0-1 and 2.
		for (int i = 0, icount = resCount + itemCount; i < icount; i++)
		{
			if (i < resCount)
			{
				rewardList[i].SetData(summaryTask.res[i], summaryTask.resCount[i]);
			}
			else
			{
				rewardList[i].SetData(summaryTask.items[i - resCount], summaryTask.itemsCount[i - resCount], true);
			}
			
			rewardList[i].Show();
		}
		
		// Row i shows task i, so there must be no more than MAXITEMCOUNT tasks; unfinished tasks
		// get Show, and finished ones are not re-enabled.
		for (int i = 0; i < taskList.Count; i++)
		{
			itemList[i].SetData(taskList[i], this);
			
			if (!taskList[i].finish)
			{
				itemList[i].Show();
			}
		}
		
		taskGrid.Reposition();
		rewardGrid.Reposition();
		rewardScrollView.ResetPosition();
		taskScrollView.ResetPosition();
	}
	
	public void RecvReward()
	{
		MainGuideTaskItem summaryTask = MainGuideData.GetTaskItem(MainGuideData.Chapter, 0);
		
		// Same threshold as UpdateUI; below it nothing is sent.
		if (MainGuideData.Progress >= summaryTask.progress)//可以领取
		{
			GameServerNetProcess.GetInstance().SendMainlineSubmitRequest(0);
		}
		else
		{
			Debug.Log("未完成");
		}
	}
	
	public void Close()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		Hide();
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	private void UpdateProgress(int id, int progress)
	{
		MainGuideItem item = itemList.Find(delegate (MainGuideItem a) {return a.Id == id;});
		
		if (item != null)
		{
			item.UpdateProgress(progress);
		}
		else
		{
			Debug.Log("未找到");
		}
	}
	
	private void FinishedTask(int id)
	{
		// Id 0 is the chapter goal, so a full rebuild follows, which deactivates the panel once
		// MainGuideData.Finished is set.
		if (id == 0) //都完成了 
		{
			UpdateUI();
		}
		else
		{
			MainGuideItem item = itemList.Find(delegate (MainGuideItem a) {return a.Id == id;});
			
			if (item != null)
			{
				item.Hide();
				taskGrid.Reposition();
			}
			else
			{
				Debug.Log("未找到该任务");
			}
			
			MainGuideTaskItem summaryTask = MainGuideData.GetTaskItem(MainGuideData.Chapter, 0);
			
			// Only enables the goal button; nothing here disables it.
			if (MainGuideData.Progress >= summaryTask.progress)
			{
				recvBtn.isEnabled = true;
			}
		}
	}
	
	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		switch (para.CMD)
		{
		case (int)CSMsgID.MainGuideMsgID:
			UpdateUI();
			break;
		case (int)CSMsgID.MainGuideProgressMsgID:
			UpdateProgress(((MainGuideDataReflctive)para).ID, ((MainGuideDataReflctive)para).Progress);
			break;
		case (int)CSMsgID.MainGuideSubmitMsgID:
			FinishedTask(((MainGuideDataReflctive)para).ID);
			break;
		// These account messages close the panel.
		case (int)CSMsgID.AccountQueryMsgID:
		case (int)CSMsgID.TransformMsgID:
		case (int)CSMsgID.AccountListMsgID:
			Hide();
			break;
		default:
			break;
		}
	}
}
