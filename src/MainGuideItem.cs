/*
 * Shows one main-line guide task row and sends the player on to the screen that advances it.
 * SetData looks the task definition up by MainGuideData.Chapter and the server's task id. It keeps
 * the task's id, jump target and progress goal, and shows the receive button once progress reaches
 * the goal, or the jump button before that. UpdateProgress repeats that toggle for later progress
 * updates. Show and Hide here do not change visibility: they relabel the receive button and enable
 * or disable it. GoToSystem dispatches on jump, checking level gates where needed and hiding the
 * owning MainGuideUI for most targets.
 */
using CSProtoData;
using UnityEngine;

public class MainGuideItem : MonoBehaviour 
{
	public GameObject recvBtn;
	public GameObject jumpBtn;
	
	public UILabel descLabel;
	public UILabel expLabel;
	public UILabel recvLabel;
	
	/// <summary>
	/// Owning panel, set by SetData; GoToSystem calls its Hide, so SetData must run first.
	/// </summary>
	private MainGuideUI mainGuideUI;
	private UIButton recvBtn1;

	private int id;
	private int jump;
	
	private int curProgress;
	private int maxProgress;
	
	void Awake()
	{
		// Cached here because Show and Hide toggle isEnabled on it.
		recvBtn1 = recvBtn.GetComponent<UIButton>();
	}

	void Start () 
	{
		
	}

	public int Id
	{
		get {return id;}
	}

	/// <summary>
	/// Clears only id and jump; the progress values and the owner stay.
	/// </summary>
	public void Reset()
	{
		id = 0;
		jump = 0;
	}

	public void SetData(MainlineInfo info, MainGuideUI mainGuideUI)
	{		
		MainGuideTaskItem taskItem = MainGuideData.GetTaskItem(MainGuideData.Chapter, info.id);

		id = taskItem.id;
		jump = taskItem.jump;
		curProgress = info.progress;
		maxProgress = taskItem.progress;

		this.mainGuideUI = mainGuideUI;

		// Reaching or passing the goal swaps the jump button for the receive button.
		if (info.progress >= maxProgress)
		{
			recvBtn.SetActive(true);
			jumpBtn.SetActive(false);
		}
		else
		{
			recvBtn.SetActive(false);
			jumpBtn.SetActive(true);
		}

		string str = " ({0}/{1})";
		// The display clamps progress at the goal: 7 against a goal of 5 shows " (5/5)", while 3
		// shows " (3/5)".
		int progress = info.progress >= taskItem.progress ? taskItem.progress : info.progress;
		descLabel.text = taskItem.desc + string.Format(str, progress, taskItem.progress);
		expLabel.text = "x" + taskItem.exp.ToString();
	}

	/// <summary>
	/// Only toggles the buttons; descLabel keeps the count written by SetData.
	/// </summary>
	public void UpdateProgress(int progress)
	{
		curProgress = progress;

		if (progress >= maxProgress)
		{
			recvBtn.SetActive(true);
			jumpBtn.SetActive(false);
		}
		else
		{
			recvBtn.SetActive(false);
			jumpBtn.SetActive(true);
		}
	}

	public void SendMainlineSubmit()
	{
		// Submits the stored task id; MainGuideUI.RecvReward submits id 0 for the chapter goal.
		GameServerNetProcess.GetInstance().SendMainlineSubmitRequest(id);
	}

	/// <summary>
	/// Level-gated targets compare the player's level with a function-open table entry and, when it
	/// is too low, show text 560 with the required level and leave the panel open. Targets 4 and 18
	/// send a server request behind the connecting UI instead of opening a screen and do not hide
	/// the panel; 8, 9 and 15 do nothing.
	/// </summary>
	public void GoToSystem() 
	{
		if (jump == 1)//任务
		{
			MainUI.GetInstance().mainScene.OpenTaskPanelUI("[1]", false, 0);
			mainGuideUI.Hide();
		}
		else if (jump == 2) //副本
		{
			MainUI.GetInstance().mainScene.ShowFight(LevelData.GetInstance().GetMaxSection(2), 2);
			mainGuideUI.Hide();
		}
		else if (jump == 3)//训练场
		{
			MainUI.GetInstance().mainScene.ShowCamp();
			mainGuideUI.Hide();
		}
		else if (jump == 4)//作战
		{
			int Level = Table.GetFuncOpenTableData(5);
			if (GameData.GetInstance().Level < Level)
			{
				Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), Level));
			}
			else
			{
				Common.ShowConnectUI(true, false);
				GameServerNetProcess.GetInstance().SendResistInfoRequest();
			}
		}
		else if (jump == 5)//黄金界面
		{
			MainUI.GetInstance().mainScene.OpenBuyGoldAnchor();
			mainGuideUI.Hide();
		}
		else if (jump == 6)//石油界面
		{
			MainUI.GetInstance().mainScene.OpenBuyOilAnchor();
			mainGuideUI.Hide();
		}
		else if (jump == 7)//商店界面
		{
			MainUI.GetInstance().mainScene.ShowShopAnchor(null);
			mainGuideUI.Hide();
		}
		else if (jump == 8 || jump == 9) // 竞技场
		{
		}
		else if (jump == 10) 
		{
			MainUI.GetInstance().mainScene.ShowDepotAnchor();
			mainGuideUI.Hide();
		}
		else if (jump == 11)
		{
			MainUI.GetInstance().mainScene.ShowLineup();
			mainGuideUI.Hide();
		}
		else if (jump == 12)
		{
			MainUI.GetInstance().mainScene.OpenTaskAnchor();
			mainGuideUI.Hide();
		}
		else if (jump == 13)
		{
			MainUI.GetInstance().mainScene.ShowFriendsAnchor(null);
			mainGuideUI.Hide();
		}
		else if (jump == 14)
		{
			MainUI.GetInstance().mainScene.ShowFactory();
			mainGuideUI.Hide();
		}
		else if (jump == 15) //移兵
		{

		}
		else if (jump == 16)
		{
			MainUI.GetInstance().mainScene.ShowSceneBase();
			mainGuideUI.Hide();
		}
		else if (jump == 17)//军团
		{
			int Level = Table.GetFuncOpenTableData(7);
			if (GameData.GetInstance().Level < Level)
			{
				Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), Level));
			}
			else
			{
				MainUI.GetInstance().mainScene.ShowJunTuanAchor();
				mainGuideUI.Hide();
			}
		}
		else if (jump == 18)//据点战
		{
			int Level = Table.GetFuncOpenTableData(6);
			if (GameData.GetInstance().Level < Level)
			{
				Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), Level));
			}
			else
			{
				Common.ShowConnectUI(true, false);
				GameServerNetProcess.GetInstance().SendGrabFlagAdversariesRequest();
			}
		}
		else if (jump == 19)//悬赏令
		{
			int Level = Table.GetFuncOpenTableData(14);
			if (GameData.GetInstance().Level < Level)
			{
				Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), Level));
			}
			else
			{
				MainUI.GetInstance().mainScene.OpenMorePlayModelAnchor();
				mainGuideUI.Hide();
			}
		}
		else if (jump == 20) //神秘云层
		{
			int Level = Table.GetFuncOpenTableData(19);
			if (GameData.GetInstance().Level < Level)
			{
				Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), Level));
				return;
			}
			MainUI.GetInstance().mainScene.OpenMorePlayModelAnchor();
			mainGuideUI.Hide();
		}
		else if (jump == 21)//领军争霸
		{
			int Level = Table.GetFuncOpenTableData(22);
			if (GameData.GetInstance().Level < Level)
			{
				Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), Level));
			}
			else
			{
				MainUI.GetInstance().mainScene.ShowPVPCrowdModelAnchor();
				mainGuideUI.Hide();
			}
		}
		else if (jump == 22)//单挑
		{
			int Level = Table.GetFuncOpenTableData(18);
			if (GameData.GetInstance().Level < Level)
			{
				Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), Level));
			}
			else
			{
				MainUI.GetInstance().mainScene.OpenSingleChallengeAnchor();
				mainGuideUI.Hide();
			}
		}
		else if (jump == 23)//天梯
		{
			int Level = Table.GetFuncOpenTableData(17);
			if (GameData.GetInstance().Level < Level)
			{
				Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), Level));
			}
			else
			{
				MainUI.GetInstance().mainScene.OpenTianTiAnchor();
				mainGuideUI.Hide();
			}
		}
		else if (jump == 24)//争霸赛
		{
            // Requires party details that have an id; without them, text 1035 is shown.
            if (ArmyGroupData.GetInstance().partyDetailInfo != null && ArmyGroupData.GetInstance().partyDetailInfo.id != null)
			{
                long clientCurTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
                long endTime = GroupFightData.GetInstance().endTime;

                // Once the server time in milliseconds is past GroupFightData.endTime, text 1098
                // is shown and the level check is not reached.
                if (clientCurTime > endTime)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("1098"));
                }
                else
                {
                    // Uses the same function-open entry as target 17.
                    int Level = Table.GetFuncOpenTableData(7);
                    if (GameData.GetInstance().Level < Level)
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), Level));
                    }
                    else
                    {
                        MainUI.GetInstance().mainScene.OpenJunTuanScene();
                        mainGuideUI.Hide();
                    }
                }
			}
			else
			{
                Message.ShowMessage(GameLangrage.GetCharactor("1035"));
				return;
			}
		}
		else if (jump == 25)//神秘WorldBOSS活动
		{
			int Level = Table.GetFuncOpenTableData(27);
			if (GameData.GetInstance().Level < Level)
			{
				Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), Level));
				return;
			}
			MainUI.GetInstance().mainScene.OpenMorePlayModelAnchor();
			mainGuideUI.Hide();
		}
	}
	
	/// <summary>
	/// Labels the receive button with text 1108 and enables it; the row's visibility is not
	/// touched.
	/// </summary>
	public void Show()
	{
		recvLabel.text = GameLangrage.GetCharactor("1108");//领取
		recvBtn1.isEnabled = true;
	}
	
	/// <summary>
	/// Labels it with text 608 and disables it; MainGuideUI calls this both when clearing rows and
	/// when a task is submitted.
	/// </summary>
	public void Hide()
	{
		recvLabel.text = GameLangrage.GetCharactor("608");//已完成
		recvBtn1.isEnabled = false;
	}
}
