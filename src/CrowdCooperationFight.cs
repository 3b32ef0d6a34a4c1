/*
 * Runs a cooperative rescue fight: at Start it hands the caption transform to EmenyManager and
 * marks it on the minimap, StartBorn enables the one of three spawners that matches
 * CrowdCooperationData's difficulty, and CreateFriendArmy spawns the allied teams from the
 * start-rescue response. FightRes sends the end request with the fighting units' ids and dead
 * list; SetEndRescueResponse reads the server reply, stops the same spawner and shows the win or
 * loss panel, or an error box when the reply reports failure.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrowdCooperationFight : MonoBehaviour {
	
	private static CrowdCooperationFight crowdCooperationFight;

	public Transform caption;

	/// <summary>
	/// Diff 1 selects bornUnit1, 2 selects bornUnit2 and any other value selects bornUnit3.
	/// </summary>
	public BornUnit bornUnit1;
	public BornUnit bornUnit2;
	public BornUnit bornUnit3;

	/// <summary>
	/// One spawn point per team that has units, taken in order, so it needs at least that many
	/// entries.
	/// </summary>
	public List<Transform> friendArmyBornPosList;

	private bool sendEndingMsg;                      //是否发起结束副本的消息

	public static CrowdCooperationFight GetInstance()
	{
		return crowdCooperationFight;
	}

	void Awake()
	{
		crowdCooperationFight = this;
	}

	void Start()
	{
		EmenyManager.GetInstance().Caption = caption;
		MiniMap.GetInstance().DrawFriendFieldPosition(caption.position);
	}

//	// Update is called once per frame
	void Update () {
	}


	//向服务器报告战斗胜利与否
	public void FightRes(bool win)
	{
		// The server ids and dead list come from the units ActorManager has in this fight.
		GameServerNetProcess.GetInstance().SendEndRescueRequest(win,ActorManager.GetInstance().GetOnFightArmyServerIDList(),ActorManager.GetInstance().GetOnFightArmyDeadList());
	}


	//互助战开启
	public void StartBorn()
	{
		if ( CrowdCooperationData.GetInstance().Diff == 1)
		{
			bornUnit1.SetCanBorn(true);
		}else if ( CrowdCooperationData.GetInstance().Diff == 2)
		{
			bornUnit2.SetCanBorn(true);
		}else{
			bornUnit3.SetCanBorn(true);
		}
	}

	//互助战关闭
	private void EndBorn()
	{
		// Reads Diff again rather than remembering StartBorn's choice, so it must be unchanged for
		// the same spawner to stop.
		if ( CrowdCooperationData.GetInstance().Diff == 1)
		{
			bornUnit1.SetCanBorn(false);
		}else if ( CrowdCooperationData.GetInstance().Diff == 2)
		{
			bornUnit2.SetCanBorn(false);
		}else
		{
			bornUnit3.SetCanBorn(false);
		}
	}

	//创建互助战我军

	public void CreateFriendArmy()
	{
		
		if ( CrowdCooperationData.GetInstance().startRescueResponse.friendTeam != null)
		{
			// Counts only teams with units, so teams A, null, B use spawn points 0 and 1.
			int index = 0;
			for ( int i = 0;i < CrowdCooperationData.GetInstance().startRescueResponse.friendTeam.Count;i ++)
			{
				///如果该方的单位群不为null
				if ( CrowdCooperationData.GetInstance().startRescueResponse.friendTeam[i].unitInfo != null)
				{
					Vector3 pos = friendArmyBornPosList[index].position;
					Quaternion rotate = friendArmyBornPosList[index].rotation;
					List<GameObject> tankList = MainUI.GetInstance().fightUI.BornCrowdCoopFriendArmy(pos,rotate,CrowdCooperationData.GetInstance().startRescueResponse.friendTeam[i].unitInfo);
					for ( int j = 0;j < tankList.Count;j ++)
					{
						// Each spawned tank is registered with the friend manager under an empty
						// string.
						MainUI.GetInstance().fightUI.AddActorToFriendManager(tankList[j],string.Empty);
					}
					index ++;
				}
			}

		
		}
		
	}

	public void SetEndRescueResponse(int cmd,System.IO.MemoryStream stream)
	{
		CSProtoData.EndRescueResponse data  = ProtoBuf.Serializer.Deserialize<CSProtoData.EndRescueResponse>(stream);
		
		///停止出生怪物
		EndBorn();
		//玩家战斗胜负条件都达成了
		if ( data.success == true)
		{
			//通过层级数删除掉多余的单位
			if ( data.units != null)
			{
				MainUI.GetInstance().fightUI.DecreaseFightCount(data.units);	
			}
			
			//战斗失败列表
			List<int> deadList = new List<int>();
			if ( data.units != null)
			{
				// The dead list holds the TIDs that CampData maps from the server unit ids.
				for ( int i = 0;i < data.units.Count;i ++)
				{
					if ( data.units[i].dead == true)
					{
						deadList.Add(CampData.GetInstance().GetTID(data.units[i].unitId));
					}
				}
			}
	
			if ( data.win == true)
			{
				MainUI.GetInstance().fightUI.ShowFightWinPanel(data.reward,3,string.Empty,deadList);
			}else{
				MainUI.GetInstance().fightUI.ShowFightFallPanel(string.Empty);
			}
	
			// After either panel, player info and resources are requested again.
			GameServerNetProcess.GetInstance().SendPGInfoRequest(Game.GetInstance().Pid);
			GameServerNetProcess.GetInstance().SendResRequestMessage();
		}else{
			
			// On failure only the error text for data.info is shown; no panel opens and nothing is
			// re-requested.
			string str = Table.GetErrorCodeTableData(data.info);
			MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE,GameObject.Find("UICamera"),string.Empty,null,str);
		}
	}

	//觉醒新城战中添加新的镜头拉近
	public void AddCaptionIntoMoveCamera(FightTask task)
	{
		// Adds the caption object as a camera move point of the given task.
		task.AddCameraMovePoint(caption.gameObject);
	}
}
