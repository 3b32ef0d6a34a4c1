/*
 * Runs one flag-battle challenge fight, from unit spawning through the result panel.
 * CreatePlayerActor and CreateEnemy place both sides on their spawn points, and StartGame runs a
 * countdown before pointing both AI managers at targetPos and starting them. FightRes sends the
 * result once and waits for the server. UpdateProtocol then calls ShowFightRes, which builds the
 * win or loss panel from the stored reply data. One instance is reachable through the static
 * GetInstance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stadium : MonoBehaviour
{
	/// <summary>
	/// Label for the pre-fight countdown; it needs TweenAlpha and TweenScale components on its
	/// GameObject.
	/// </summary>
	public UILabel fightNumber;

	public List<Transform> actorBornPoslist;

	public List<Transform> enemyBornPosList;

	public Transform targetPos;

	private GameObject uiCamera;

	private bool isStart;

	private bool fightOver;

	/// <summary>
	/// Set in Awake, so GetInstance returns the most recently awakened Stadium, or null before any
	/// has awakened.
	/// </summary>
	private static Stadium stadium;

	private void Awake()
	{
		stadium = this;
		// Looked up by name and passed to the surrender message box in SurrenderGame.
		this.uiCamera = GameObject.Find("UICamera");
	}

	public static Stadium GetInstance()
	{
		return Stadium.stadium;
	}

	private void Start()
	{
		// Registers this object for server messages, so UpdateProtocol receives replies such as
		// the fight-over one.
		ProtocolMessage.GetInstance().Register(base.gameObject, new UpdateProtocol(this.UpdateProtocol));
	}

	public void FightRes(bool win)
	{
		// fightOver is set before the request goes out, so a second end (the flags' score and the
		// last rival unit's death) sends none; the result panel is only shown once the
		// 0x8f reply comes back through UpdateProtocol.
		if (this.fightOver) return;
		this.fightOver = true;
		Common.ShowConnectUI(true, false);
		GameServerNetProcess.GetInstance().SendGrabFlagBattleChallengeOverRequest(win, ActorManager.GetInstance().GetOnFightArmyServerIDList(), ActorManager.GetInstance().GetOnFightArmyDeadList());
	}

	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		int cmd = para.CMD;
		if (cmd == 0x8f)
		{
			this.ShowFightRes();
		}
	}

	/// <summary>
	/// Shows the control panel and waits 0.8 s, then counts down from second to 1, one number per
	/// second. It waits one more second, hides the label and panel, and starts both sides' AI. With
	/// StartGame's 5, the AI starts about 6.8 s after the call. canBuildFriend is not read.
	/// </summary>
	private IEnumerator PlayPrepareAnimation(int second, bool canBuildFriend = true)
	{
		MainUI.GetInstance().fightUI.ShowUIControlPanel(true);
		yield return new WaitForSeconds(0.8f);
		for (int i = second; i > 0; i--)
		{
			this.fightNumber.text = i.ToString();
			// Deactivating, rewinding both tweens, enabling them and reactivating makes each
			// number replay the fade and scale from the start.
			this.fightNumber.gameObject.SetActive(false);
			this.fightNumber.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
			this.fightNumber.gameObject.GetComponent<TweenScale>().ResetToBeginning();
			this.fightNumber.gameObject.GetComponent<TweenAlpha>().enabled = true;
			this.fightNumber.gameObject.GetComponent<TweenScale>().enabled = true;
			this.fightNumber.gameObject.SetActive(true);
			yield return new WaitForSeconds(1f);
		}
		yield return new WaitForSeconds(1f);
		this.fightNumber.gameObject.SetActive(false);
		MainUI.GetInstance().fightUI.ShowUIControlPanel(false);
		// Both managers get targetPos as their strong point before StartAI, so each side's AI has
		// the same goal from its first step.
		EmenyManager.GetInstance().AddStrongPontPos(string.Empty, this.targetPos.position);
		ActorManager.GetInstance().AddStrongPontPos(string.Empty, this.targetPos.position);
		ActorManager.GetInstance().StartAI();
		EmenyManager.GetInstance().StartAI();
		this.isStart = true;
		yield break;
	}

	public void SurrenderGame()
	{
		// Passes this object and the method name Close, so confirming the box leads to Close,
		// which leaves the fight.
		MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, this.uiCamera, "Close", base.gameObject, GameLangrage.GetCharactor("523"), null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
	}

	public void Close()
	{
		// nextSceneName is set before loading so it is already in place when LoadingScene runs.
		Game.GetInstance().nextSceneName = "MainScene2";
		Application.LoadLevel("LoadingScene");
	}

	public void StartGame()
	{
		base.StartCoroutine(this.PlayPrepareAnimation(5, true));
	}

	private void ShowFightRes()
	{
		// Reads the challenge-over reply stored in DuoQiData. A win fills a FightResInfo from the
		// reward, and a loss opens the fall panel.
		if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.win)
		{
			GameServerNetProcess.GetInstance().SendGetRankingListRequest(3);
			FightWin fightWin = MainUI.GetInstance().fightUI.fightWin.gameObject.GetComponent<FightWin>();
			FightResInfo fightResInfo = default(FightResInfo);
			if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward != null)
			{
				fightResInfo.Exp = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.exp;
				if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res != null)
				{
					for (int i = 0; i < DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res.Count; i++)
					{
						// Each resource entry is matched by type to one field. Types other than
						// these four are dropped, and a repeated type keeps its last count.
						if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[i].type == Game.GOLD)
						{
							fightResInfo.gold = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[i].count;
						}
						else if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[i].type == Game.IRON)
						{
							fightResInfo.iron = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[i].count;
						}
						else if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[i].type == Game.JUNXU)
						{
							fightResInfo.supply = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[i].count;
						}
						else if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[i].type == Game.XIANGYAN)
						{
							fightResInfo.xiangyan = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[i].count;
						}
					}
				}
				if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.items != null)
				{
					for (int i = 0; i < DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.items.Count; i++)
					{
						FightResInfo.ItemInfo item = default(FightResInfo.ItemInfo);
						item.iconName = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.items[i].icon.ToString();
						item.count = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.items[i].count;
						item.name = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.items[i].name;
						item.itemID = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.items[i].id;
						fightResInfo.itemList.Add(item);
					}
				}
			}
			// A stadium win always shows three stars and no level name.
			fightResInfo.StarCount = 3;
			fightResInfo.lName = string.Empty;
			// Fight info is set before the panel is activated, and SetInfo runs after activation.
			fightWin.SetFightInfo(fightResInfo);
			MainUI.GetInstance().fightUI.fightWin.gameObject.SetActive(true);
			fightWin.SetInfo();
			// Rank lines are shown only if the opponent for FightPid is found. The opponent gets
			// the original rank and the player gets the current rank.
			CSProtoData.GrabFlagAdversaryInfo challengeInfo = DuoQiData.GetInstance().GetChallengeInfo(DuoQiData.GetInstance().FightPid);
			if (challengeInfo != null)
			{
				fightWin.SetRankInfo(challengeInfo.icon, challengeInfo.name, challengeInfo.level, DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.orginalRank, GameData.GetInstance().IconName, GameData.GetInstance().NickName, GameData.GetInstance().Level, DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.currentRank);
			}
		}
		else
		{
			MainUI.GetInstance().fightUI.fightFall.GetComponent<FightFall>().SetLevelName(string.Empty);
			MainUI.GetInstance().fightUI.fightFall.gameObject.SetActive(true);
		}
		// Sent on both win and loss, after the panel is shown.
		GameServerNetProcess.GetInstance().SendResRequestMessage();
	}

	public void CreatePlayerActor()
	{
		List<string> selectedArmyList = ArmyListData.GetInstance().GetSelectedArmyList();
		int num = 0;
		// num counts only spawned units, so empty slots leave no gaps. For selections "a", "",
		// "b", a spawns at spawn point 0 and b at spawn point 1. actorBornPoslist needs at least
		// as many entries as non-empty selections.
		for (int i = 0; i < selectedArmyList.Count; i++)
		{
			if (!selectedArmyList[i].Equals(string.Empty))
			{
				Unit unitInfo = CampData.GetInstance().GetUnitInfo2(selectedArmyList[i]);
				MainUI.GetInstance().fightUI.CreatePlayerActor(this.actorBornPoslist[num].position, unitInfo.tid, false);
				num++;
			}
		}
	}

	public void CreateEnemy()
	{
		// Enemy placement is handed to fightUI with every spawn point and the adversary units from
		// the challenge reply.
		MainUI.GetInstance().fightUI.CreateStadiumEnemy(this.enemyBornPosList, DuoQiData.GetInstance().grabFlagBattleChallengeResponse.adversaryUnits);
	}
}
