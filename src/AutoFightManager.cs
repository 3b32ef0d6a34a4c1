/*
 * Drives automatic combat for whatever armies are registered in the current frame. Once per second
 * a coroutine drops null or dead armies. If auto fight is on, a task has started and armies
 * remain, it picks a destination from the level type and task type, then orders the armies there
 * through ActorManager. Destinations come from EmenyManager, the "EndingField" object, FightLevel
 * strong points or the live truck position. The army list is emptied in LateUpdate, so an army is
 * driven only if AddArmy was called for it earlier in the same frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AutoFightManager:MonoBehaviour {
	/// <summary>
	/// Set in Awake and returned by GetInstance; the last instance to wake replaces any earlier
	/// one.
	/// </summary>
	private static AutoFightManager autoFightNumber;
	private bool canAutoFight;
	private List<GameObject> fightArmyList;
	/// <summary>
	/// Rebuilt by CollectActor as armies grouped under their ArmyData.id as a string key, then
	/// handed to MoveToTarget.
	/// </summary>
	private Dictionary<string,List<GameObject>> autoFightActorlist;
	private Vector3 reachPosition;
	private bool isTaskStart;
	private Vector3 navigationPoint;
	public static AutoFightManager GetInstance(){
		return autoFightNumber;
	}
	public bool AutoFight{
		get{return canAutoFight;}
	}
	/// <summary>
	/// Toggles rather than sets; switching off also drops every registered army.
	/// </summary>
	public void SetAutoFight(){
		canAutoFight=!canAutoFight;
		if(!canAutoFight){	
			fightArmyList.Clear();
		}
	}
	/// <summary>
	/// Ignored while auto fight is off, and an army already in the list is not added twice.
	/// </summary>
	public void AddArmy(GameObject army){
		if(!fightArmyList.Contains(army)&&canAutoFight){
			fightArmyList.Add(army);
		}
	}
	public void Remove(GameObject army){
		fightArmyList.Remove(army);
	}

	void Awake(){
		autoFightNumber=this;
		canAutoFight=false;
		fightArmyList=new List<GameObject>();
		autoFightActorlist=new Dictionary<string, List<GameObject>>();
		isTaskStart=false;
		navigationPoint=Vector3.zero;
	}
	void Start(){
		// Hooks the task callbacks so isTaskStart follows the level's task; the loop stays idle
		// until TaskStart runs.
		FightLevel.GetInstance().taskStartFunc=TaskStart;
		FightLevel.GetInstance().taskOverFunc=TaskOver;
		StartCoroutine(AutoFighting());
	}
	private IEnumerator AutoFighting(){
		
		while(true){
			fightArmyList.RemoveAll(RemoveFightArmy);
			if(isTaskStart&&canAutoFight&&fightArmyList.Count>0){
				if(FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVE)||FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.ZHOUCHANG)){
					switch(FightLevel.GetInstance().task.taskType){
						case FightTask.TaskType.SelfAttack:	
						case FightTask.TaskType.DestoryUnit:
						case FightTask.TaskType.LeadFriendFight:
						case FightTask.TaskType.FollowFriendFight:
						case FightTask.TaskType.RescueFriendBack:
							AttackEnemy();
							break;
						case FightTask.TaskType.RescueFriend:
						case FightTask.TaskType.ControlUnitReachField:
							// When no enemy is found, these tasks fall back to heading for the
							// level's end field.
							if(!AttackEnemy()){
								ReachTaskTargetPoint();
							}
							break;
						case FightTask.TaskType.SelfGetStrongPoint:
							OvercomeStringPoint();
							break;
						case FightTask.TaskType.SelfDefense:
							DefenseStringPoint();
							break;
						case FightTask.TaskType.EmenyReachField:
							ReachTaskTargetPoint();
							break;
					}
				}else if(FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.CROWDCOOPERATION)){
					AttackDefenseEnemy();
				}else if(FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVEPATA)){
					AttackEnemy();
				}else if(FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.YUNSHU)){
					// Transport levels follow the truck only when no enemy is available; a zero
					// position means no truck is alive.
					if(!AttackEnemy()){
						Vector3 truckPos=TransformFight.GetInstance().GetAliveTruckPosition();
						if(truckPos!=Vector3.zero){
							TrackObject(truckPos);
						}
					}
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}
	private void SetFireTarget(GameObject targret){
		CollectActor();
		for(int i=0;i<fightArmyList.Count;i++){
			ActorManager.GetInstance().SetNeedMove(false,fightArmyList[i]);
			ActorManager.GetInstance().SetAttackTarget(targret.transform,fightArmyList[i]);
			ActorManager.GetInstance().CantChangeTarget(true,fightArmyList[i]);
		}
		ActorManager.GetInstance().MoveToTarget(targret.transform.position,autoFightActorlist);
	}
	private bool CanRemove(GameObject obj){
		// Armies closer than 4 units to the destination count as arrived and get no new order.
		if(Vector3.Distance(obj.transform.position,reachPosition)<4){
			return true;
		}
		return false;
	}
	private void SetReachPosition(Vector3 pos){
		reachPosition=pos;
		// reachPosition must be set first because CanRemove reads it; arrived armies leave this
		// frame's list.
		fightArmyList.RemoveAll(CanRemove);
		CollectActor();
		for(int i=0;i<fightArmyList.Count;i++){
			ActorManager.GetInstance().SetNeedMove(false,fightArmyList[i]);
			ActorManager.GetInstance().CantChangeTarget(true,fightArmyList[i]);
		}		
		ActorManager.GetInstance().MoveToTarget(pos,autoFightActorlist);
	}
	
	private void CollectActor(){
		// Example: armies with ids 5, 5 and 7 give {"5": [a, b], "7": [c]}.
		autoFightActorlist.Clear();
		for(int i=0;i<fightArmyList.Count;i++){
			ArmyData actorData=fightArmyList[i].GetComponent<ArmyData>();
			if(autoFightActorlist.ContainsKey(actorData.id.ToString())){
				autoFightActorlist[actorData.id.ToString()].Add(fightArmyList[i]);
			}else{
				autoFightActorlist.Add(actorData.id.ToString(),new List<GameObject>());
				autoFightActorlist[actorData.id.ToString()].Add(fightArmyList[i]);
			}
		}
	}
	private bool AttackEnemy(){
		GameObject emeny=EmenyManager.GetInstance().GetAutoFightEnemy();
		if(emeny!=null){
			SetReachPosition(emeny.transform.position);
			return true;
		}
		return false;
	}
	private bool AttackDefenseEnemy(){
		GameObject emeny=EmenyManager.GetInstance().GetDefenseEnemy();
		if(emeny!=null){
			SetReachPosition(emeny.transform.position);
			return true;
		}
		return false;
	}
	private void ReachTaskTargetPoint(){
		GameObject overPoint=GameObject.Find("EndingField");	
		if(overPoint!=null){
			SetReachPosition(overPoint.transform.position);
		}
	}
	private void OvercomeStringPoint(){
		if(FightLevel.GetInstance().StrongPointList.Count>0){
			for(int i=0;i<FightLevel.GetInstance().StrongPointList.Count;i++){
				StrongPoint point=FightLevel.GetInstance().StrongPointList[i];
				// Targets the first strong point in list order whose takenType is not 1.
				if(point.takenType!=1){
					SetReachPosition(point.transform.position);
					break;
				}
			}
		}
	}
	private void DefenseStringPoint(){
		if(FightLevel.GetInstance().StrongPointList.Count>0){
			for(int i=0;i<FightLevel.GetInstance().StrongPointList.Count;i++){
				StrongPoint point=FightLevel.GetInstance().StrongPointList[i];
				// Always the first strong point; the loop exits after one pass.
				SetReachPosition(point.transform.position);
				break;
			}
		}
	}
	private void TrackObject(Vector3 pos){
		// Reissues orders only after the truck moves more than 4 units from the last point, e.g. a
		// move from (0,0,0) to (3,0,0) sends nothing.
		if(Vector3.Distance(navigationPoint,pos)>4){
			navigationPoint=pos;
			SetReachPosition(navigationPoint);
		}
	}
	public void TaskStart(){
		isTaskStart=true;
	}
	public void TaskOver(){
		isTaskStart=false;
	}
	private bool RemoveFightArmy(GameObject army){
		if(army==null)return true;
		ArmyData data=army.GetComponent<ArmyData>();
		if(data.isDie)return true;
		return false;
	}
	private void LateUpdate(){
		// A coroutine waiting on WaitForSeconds resumes before LateUpdate, so the loop sees armies
		// added earlier in the frame, and each frame starts empty.
		fightArmyList.Clear();
	}
}
