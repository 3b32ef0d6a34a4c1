/*
 * Shows one army unit in the group fight troop list: decrypted stats, an online toggle, and a dead
 * or healing state with its heal cost and countdown. SetData first hides every optional widget,
 * then turns on those that match the unit's state and whether a fight is running. UpdateItem
 * reloads the unit from GroupFightData by its stored ID. Rest, FinishRest and Online check the
 * player's gold, resources or diamonds against values SetData saved, then send the matching
 * request behind the connect UI. Update ends the healing view locally once the heal end time
 * passes.
 */
using UnityEngine;
using CSProtoData;
using System.Collections.Generic;

public class GroupFightArmyItem : MonoBehaviour {

	public UILabel hpLabel;
	public UILabel atkLabel;
	public UILabel dfsLabel;
	public UILabel critLabel;
	public UILabel goldLabel;
	public UILabel resLabel;
	public UISprite resSprite;
	
	public GameObject restOBJ;
	public UILabel nameLabel;
	public UISprite headSprite;
	public GameObject deadLabelOBJ;
	public GameObject armyInfoOBJ;
	public GameObject restBtnOBJ;
	public GameObject finishRestBtnOBJ;
	public UIProgressBar resTimeProgressBar;
	public UILabel restTimeLabel;

	public UIToggle onlineToggle;
	public GameObject statusOBJ;
	public UILabel statusLabel;

	/// <summary>
	/// endRestTime is a server time in milliseconds and allRestTime a length in seconds; an
	/// endRestTime of 0 stops the countdown.
	/// </summary>
	private long endRestTime;
	private long allRestTime;
	private string ID;
	private int goldCount;
	private int resCount;
	private int resType;
	private int finishPrice;

	void Start () 
	{	
	}
	
	void Update () 
	{
		if(endRestTime>0)
		{
			long remainEndRestTime=(endRestTime-GroupFightData.GetInstance().CurrServerMiliTime)/1000;
			if(remainEndRestTime<=0)
			{
				resTimeProgressBar.gameObject.SetActive(false);
				endRestTime=0;

				finishRestBtnOBJ.SetActive(false);
				onlineToggle.gameObject.SetActive(true);
				statusOBJ.SetActive(false);
				headSprite.color=Color.white;
				restOBJ.SetActive(false);
			}
			else
			{
				restTimeLabel.text=Common.GetTimeFormat(remainEndRestTime);
				// This is the fraction of the heal still left, e.g. 150 of 600 seconds gives 0.25.
				resTimeProgressBar.value=(float)remainEndRestTime/(float)allRestTime;
			}
		}
	}

	public string GetID()
	{
		return ID;
	}

	public void UpdateItem()
	{
		List<TroopArmyInfo> troopArmyList=GroupFightData.GetInstance().GetTroopArmyInfoList();
		for(int i=0;i<troopArmyList.Count;i++)
		{
			// If no unit matches, the item is left unchanged.
			if(troopArmyList[i].ID==ID)
			{
				SetData(troopArmyList[i]);
				break;
			}
		}
	}
	
	public void SetData(TroopArmyInfo armyInfo)
	{
		Unit unitInfo=CampData.GetInstance().GetUnitInfo2(armyInfo.ID);
		ID=armyInfo.ID;

		// Stats are stored encrypted; each is decrypted to text and parsed, and int.Parse or
		// float.Parse throws if the text is not a number.
		int att=int.Parse(Common.Decrypt(unitInfo.att,Game.GetInstance().key,Game.GetInstance().IV));
		int dfs=int.Parse(Common.Decrypt(unitInfo.defence,Game.GetInstance().key,Game.GetInstance().IV));
		float crit=float.Parse(Common.Decrypt(unitInfo.crit,Game.GetInstance().key,Game.GetInstance().IV));
		int hp=int.Parse(Common.Decrypt(unitInfo.hp,Game.GetInstance().key,Game.GetInstance().IV));
		// A dead unit shows 0 HP while its attack and defence still show their values.
		if(armyInfo.isdead)
		{
			hpLabel.text=string.Format("[EAA470]{0}[ffffff]{1}",GameLangrage.GetCharactor("79"),0);
		}
		else
		{			
			hpLabel.text=string.Format("[EAA470]{0}[ffffff]{1}",GameLangrage.GetCharactor("79"),hp.ToString("N0"));
		}
		atkLabel.text=string.Format("[EAA470]{0}[ffffff]{1}",GameLangrage.GetCharactor("80"),att.ToString("N0"));
		dfsLabel.text=string.Format("[EAA470]{0}[ffffff]{1}",GameLangrage.GetCharactor("81"),dfs.ToString("N0"));
		critLabel.text=string.Format("[EAA470]{0}：[ffffff]{1}%",GameLangrage.GetCharactor("305"),crit*100);

		nameLabel.text=unitInfo.name;

		finishPrice=armyInfo.seckillDiamond;

		resTimeProgressBar.gameObject.SetActive(false);
		finishRestBtnOBJ.SetActive(false);
		statusOBJ.SetActive(false);
		restOBJ.SetActive(false);
		restBtnOBJ.SetActive(false);
		deadLabelOBJ.SetActive(false);

		UnitRes unitresInfo=ResourceLoadManage.GetInstance().GetUnitRes(unitInfo.tid);
		Common.SetDeadUnit(armyInfoOBJ,unitInfo.star,unitresInfo);

		onlineToggle.value=armyInfo.online;
		onlineToggle.gameObject.GetComponent<BoxCollider>().enabled=true;
		// During a fight the toggle stays visible but its collider is off, so the online state
		// cannot be changed; online units also get a status line.
		if(GroupFightData.GetInstance().IsFighting)
		{
			if(armyInfo.online)
			{
				statusOBJ.SetActive(true);
				statusLabel.text=GameLangrage.GetCharactor("969");
			}
			onlineToggle.gameObject.GetComponent<BoxCollider>().enabled=false;
		}
		onlineToggle.gameObject.SetActive(true);

		if(armyInfo.isdead || armyInfo.isHealing)
		{
			restOBJ.SetActive(true);
			onlineToggle.gameObject.SetActive(false);
			// healResIDs and healResCounts are read by the same index. Gold fills goldCount. Any
			// other id sets resCount, but the sprite, label and resType change only for JUNXU or
			// IRON. Fields not set here keep their values from an earlier call.
			if(armyInfo.healResIDs!=null)
			{
				for(int i=0;i<armyInfo.healResIDs.Count;i++)
				{
					if(armyInfo.healResIDs[i]==Game.GOLD)
					{
						goldLabel.text=armyInfo.healResCounts[i].ToString("N0");
						goldCount=armyInfo.healResCounts[i];
					}
					else
					{
						if(armyInfo.healResIDs[i]==Game.JUNXU)
						{
							resSprite.spriteName="junxu";
							resLabel.text=armyInfo.healResCounts[i].ToString("N0");
							resType=Game.JUNXU;
						}
						else if(armyInfo.healResIDs[i]==Game.IRON)
						{
							resSprite.spriteName="gangtie";
							resLabel.text=armyInfo.healResCounts[i].ToString("N0");
							resType=Game.IRON;
						}
						resCount=armyInfo.healResCounts[i];

					}
				}
			}

			if(armyInfo.isdead)
			{
				headSprite.color=Color.black;
				deadLabelOBJ.SetActive(true);

				// Outside a fight a dead unit can always be sent to rest, but during one only
				// while it is offline.
				if(GroupFightData.GetInstance().IsFighting)
				{
					if(!armyInfo.online)
					{
						restBtnOBJ.SetActive(true);
					}
				}
				else
				{
					restBtnOBJ.SetActive(true);
				}
			}
			else if(armyInfo.isHealing)
			{
				deadLabelOBJ.SetActive(false);
				statusOBJ.SetActive(true);
				statusLabel.text=GameLangrage.GetCharactor("970");
				resTimeProgressBar.gameObject.SetActive(true);
				
				endRestTime=armyInfo.healEndTime;
				// allRestTime is the full heal length in seconds, e.g. a start and end 600,000 ms
				// apart give 600.
				allRestTime=(armyInfo.healEndTime-armyInfo.healStartTime)/1000;
				long remainTime=(armyInfo.healEndTime-GroupFightData.GetInstance().CurrServerMiliTime)/1000;
				
				restTimeLabel.text=Common.GetTimeFormat(remainTime);
				resTimeProgressBar.value=(float)remainTime/(float)allRestTime;
				
				finishRestBtnOBJ.SetActive(true);
			}
		}
		else
		{
			headSprite.color=Color.white;
		}
	}
	
	public void FinishRest()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().groupFightSceneUI.audioEffectSource);
		// Without enough diamonds, a special message box of type CHONGZHI opens. Otherwise a
		// confirm box calls SendSeckillMsg on this object by name.
		if(GameData.GetInstance().Diamond<finishPrice)
		{
			MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI,0);
		}
		else
		{
			MessageBox.GetInstance().ShowImageMsgBox(GameObject.Find("UICamera"),
			                                         "SendSeckillMsg",gameObject,GameLangrage.GetCharactor("1027"),
			                                         string.Format(GameLangrage.GetCharactor("1054"),finishPrice));
		}
	}
	
	public void SendSeckillMsg()
	{
		Common.ShowConnectUI(true);
		GameServerNetProcess.GetInstance().SendGVGRestFinishRequest(ID);
	}
	
	public void Rest()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().groupFightSceneUI.audioEffectSource);
		// Gold is checked first, then only the one resource type stored in resType. The first
		// shortage opens its box and returns before any request is sent.
		if(GameData.GetInstance().Gold<goldCount)
		{
			MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD,0);
			return;
		}

		if(resType==Game.JUNXU)
		{
			if(GameData.GetInstance().Military < resCount)
			{
				MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.SUPPLY,0);
				return;
			}
		}
		else if(resType==Game.IRON)
		{
			if(GameData.GetInstance().Iron < resCount)
			{
				MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.IRON,0);
				return;
			}
		}

		Common.ShowConnectUI(true);
		GameServerNetProcess.GetInstance().SendGVGRestRequest(ID);
	}

	public void Online()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().groupFightSceneUI.audioEffectSource);
		Common.ShowConnectUI(true);
		GameServerNetProcess.GetInstance().SendGVGSetTeamRequest(ID);
	}
}
