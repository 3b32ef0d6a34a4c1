/*
 * Holds the player's side as one Army tree and exposes it through a static instance set in Awake.
 * Most public methods forward to that Army, or pick the Actor or Tank component by
 * ArmyData.armyType: 1 selects Actor and any other value selects Tank. Enemies are gathered per
 * field ID in emenyFieldList and pushed into the army by AttachEmenyList. An optional Field,
 * attached by AddField, takes over deciding when the fight is over. Die ties these together: it
 * updates the tree, re-picks leaders, moves the camera off a dead followed unit and, by level and
 * PVP type, removes groups, records dead server IDs and reports the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Apex.Steering.Behaviours;

public class ActorManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake with no check, so the last ActorManager to wake wins, and GetInstance
	/// returns null until one has woken.
	/// </summary>
	private static ActorManager actorManager;

	public StrongPointManager strongPointManager;

	private bool isOver;

	/// <summary>
	/// Root of the unit tree: groups and their members are inserted under it by ID, and nearly
	/// every query or command goes through it.
	/// </summary>
	private Army actorList;
	private GameObject actorField;
	private Field field;
	private FightCamera fCamera;
	private GameObject actorGroup;
	/// <summary>
	/// Name of the unit the camera is following; an empty string means no follow. Die compares a
	/// dead unit's name against it.
	/// </summary>
	private string followObjName = string.Empty;

	/// <summary>
	/// Maps a field ID to a table of enemy GameObjects keyed by object name, so adding another
	/// object with the same name replaces the earlier entry.
	/// </summary>
	private Dictionary<string, Hashtable> emenyFieldList;

	private Hashtable unitResList;

	/// <summary>
	/// Server IDs of PVP groups that were wiped out; AddDeadUnitSID keeps duplicates and empty
	/// strings out of it.
	/// </summary>
	private List<string> deadUnitSIDList;

	public static ActorManager GetInstance()
	{
		return actorManager;
	}

	void Awake()
	{
		actorManager = this;

		GameObject g = GameObject.Find("ActorGroup");

		actorList = new Army("ActorGroup", null, g, 0, true);

		emenyFieldList = new Dictionary<string, Hashtable>();

		strongPointManager = new StrongPointManager();

		isOver = false;
		field = null;

		deadUnitSIDList = new List<string>();

		// Lets global mute and volume changes for clip audio reach every unit in actorList.
		// AudioManager must already exist when this Awake runs.
		AudioManager.GetInstance().ResigerMuteFunc(new AudioManager.SetMute(SetMute), AudioManager.AudioType.AUDIOCLIP);
		AudioManager.GetInstance().RegisterVolumeFunc(new AudioManager.SetVolume(SetVolume), AudioManager.AudioType.AUDIOCLIP);
	}

	public bool HasArmy(string ID)
	{
		return actorList.HasArmy(ID);
	}

	public void AddStrongPontPos(string sID, Vector3 pos)
	{
		strongPointManager.AddStrongPoint(sID, pos);
	}

	public void OccupyStrongPoint(string sID, bool bOccupy)
	{
		strongPointManager.Occupy(sID, bOccupy);
	}

	public Vector3 GetStrongPointPoint()
	{
		return strongPointManager.GetNextStrongPointPos();
	}

	public bool HasStrongPoint()
	{
		return strongPointManager.HasStrongPoint();
	}

	public void ClearStrongPointManager()
	{
		strongPointManager.Clear();
	}

	/// <summary>
	/// The first enemy for a field creates that field's table; later enemies are added to the
	/// existing table.
	/// </summary>
	public void AddFieldEmeny(string fieldID, GameObject emeny)
	{
		if(emenyFieldList.ContainsKey(fieldID))
		{
			Hashtable h = emenyFieldList[fieldID];
			
			h[emeny.name] = emeny;
		}
		else
		{
			Hashtable h = new Hashtable();
			
			h[emeny.name] = emeny;
			
			emenyFieldList[fieldID] = h;
		}
	}

	public void DeleteFieldEmeny(string fieldID, string name)
	{
		if(fieldID != null && emenyFieldList.ContainsKey(fieldID))
		{
			Hashtable h = emenyFieldList[fieldID];

			if(h.ContainsKey(name))
			{
				h.Remove(name);
			}

			// Drops the field once its last enemy is gone, so AttachEmenyList never picks a field
			// with an empty table.
			if(h.Count <= 0)
			{
				emenyFieldList.Remove(fieldID);
			}
		}
	}

	public void AttachEmenyList()
	{
		// Replaces the army's type-1 enemy list rather than appending to it.
		actorList.ClearEmeny(1);

		if(emenyFieldList.Count > 0)
		{
			foreach(KeyValuePair<string, Hashtable> data in emenyFieldList)
			{
				Hashtable h = data.Value;

				foreach(DictionaryEntry dir in h)
				{
					GameObject emeny = (GameObject)dir.Value;

					actorList.AddEmeny(emeny, 1);
				}

				// Stops after the first field the dictionary enumerates, so with fields "A" and
				// "B" both holding enemies only one field's enemies are attached.
				break;
			}
		}
	}

	public List<GameObject> GetActorList()
	{
		return actorList.GetFightArmyUnitList();
	}

	/// <summary>
	/// With isLeaf set, the fighting-army list is rebuilt at once. Otherwise the new unit joins
	/// that list only when ReGetFightArmyList next runs, for example through CheckLeader.
	/// </summary>
	public void AddActor(string pID, string ID, GameObject actorOBJ, int type, bool isLeaf = false)
	{
		actorList.Insert(ID, pID, actorOBJ, type);

		if(isLeaf)
			actorList.ReGetFightArmyList();
	}

	/// <summary>
	/// The object is stored even when it has no Field component, so ClearField can still destroy
	/// it. Only a present Field copies its data into actorList.
	/// </summary>
	public void AddField(GameObject fieldOBJ)
	{
		actorField = fieldOBJ;

		field = actorField.GetComponent<Field>();

		if(field != null)
		{
			field.CopyTo(actorList);
		}
	}

	public Field GetField()
	{
		return field;
	}

	public void ClearField()
	{
		// Does nothing when no field object was attached.
		if(actorField != null)
		{
			field = null;

			GameObject.Destroy(actorField);

			actorField = null;
		}
	}

	public void ClearEmenyField()
	{
		foreach(KeyValuePair<string, Hashtable> data in emenyFieldList)
		{
			Hashtable h = data.Value;
			
			h.Clear();
		}

		emenyFieldList.Clear();

		if(actorList != null)
		{
			actorList.ClearEmeny(1);
		}
	}

	public void AutoFight(bool active)
	{
		actorList.SetAutoFight(active);
	}
	
	/// <summary>
	/// With a field attached, the field's IsOver decides. Otherwise the fight is over once the root
	/// army is marked dead.
	/// </summary>
	public bool Over()
	{
		if(field != null)
		{
			return field.IsOver();
		}

		return actorList.die;
	}

	public void StopAI()
	{
		actorList.SetActive(false);
	}
	
	public void StartAI()
	{
		actorList.SetActive(true);
	}

	public Vector3[] GetActorGroupPosition()
	{
		return actorList.GetActorGroupPosition();
	}

	public bool HasArmyType(int type)
	{
		return actorList.HasArmyType(type);
	}

	public void ShowAllSelectDecal(int type = 1)
	{
		actorList.ShowAllSelectDecal(type);
	}

	public void ShowSelectDecal(int armyType, int type = 1)
	{
		actorList.ShowSelectDecal(armyType, type);
	}

	public void ShowSelectDecal(bool show, string groupID = "", int type = 1)
	{
		actorList.ShowSelectDecal(show, groupID, type);
	}

	public void SetNeedMove(bool needMove, string groupID = "", int type = 1)
	{
		actorList.SetNeedMove(needMove, groupID, type);
	}

	public void SetNeedMove(bool needMove, GameObject army)
	{
		ArmyData armyData = army.GetComponent<ArmyData>();
		
		// armyType 1 routes to Actor and any other value to Tank; SetAttackTarget and
		// CantChangeTarget split the same way.
		if(armyData.armyType == 1)
		{
			army.GetComponent<Actor>().SetNeedMove(needMove);
		}
		else
		{
			army.GetComponent<Tank>().SetNeedMove(needMove);
		}
	}

	public void SetNeedMove(bool needMove, List<string> groupIDList, int type = 1)
	{
		for(int i = 0; i < groupIDList.Count; ++i)
		{
			SetNeedMove(needMove, groupIDList[i], type);
		}
	}

	public void SetAttackTarget(Transform target, GameObject army)
	{
		ArmyData armyData = army.GetComponent<ArmyData>();
		
		if(armyData.armyType == 1)
		{
			army.GetComponent<Actor>().SetSelectTarget(target);
		}
		else
		{
			army.GetComponent<Tank>().SetSelectTarget(target);
		}
	}

	//选择攻击目标时设置士兵的移动点
	public void MoveToTarget(Vector3 pos, Dictionary<string, List<GameObject>> armyList)
	{
		Vector3 firstMovePos = pos;

		foreach(KeyValuePair<string, List<GameObject>> kv in armyList)
		{
			int idx = 0;

			// The first member stands in for the whole group when choosing its type and facing
			// direction.
			GameObject army = kv.Value[0];

			// pos is overwritten for each group, so each group's crowd position is derived from
			// the previous group's result, with idx always 0.
			pos = MainUI.GetInstance().fightUI.GetCrowdMovePos(idx, pos);
			
			ArmyData armyData = army.GetComponent<ArmyData>();
			
			if(armyData.armyType == 1)
			{
				int soliderCount = kv.Value.Count;

				// Each soldier gets its own slot around pos, oriented by the lead unit's forward.
				// The slot goes both to the Actor and to its steering behaviour.
				Vector3[] movePosList = Common.GetSoliderMovePos(pos, soliderCount, army.transform.forward);

				for(int i = 0; i < soliderCount; ++i)
				{
					GameObject soliderOBJ = kv.Value[i];

					soliderOBJ.GetComponent<Actor>().SetTargetMovePos(movePosList[i]);

					soliderOBJ.GetComponent<CustemBehaviour>().SetMovePos(movePosList[i], false);
				}
			}
			else
			{
				// A tank that cannot reach pos is sent to the reachable point FindCanMovePos
				// returns. A Vector3.zero result is treated as no point found, and the tank is
				// then given no new move order.
				if(!army.GetComponent<Tank>().GetCustemBehaviour().CanMove(pos))
				{
					Vector3 canMovePos = army.GetComponent<Tank>().GetCustemBehaviour().FindCanMovePos(pos, false);
					
					if(canMovePos != Vector3.zero)
					{
						pos = canMovePos;

						army.GetComponent<Tank>().SetTargetMovePos(pos);
						
						army.GetComponent<CustemBehaviour>().SetMovePos(pos, false);
					}
				}
				else
				{
					army.GetComponent<Tank>().SetTargetMovePos(pos);
					
					army.GetComponent<CustemBehaviour>().SetMovePos(pos, false);
				}
			}
		}
	}

	public void CantChangeTarget(bool canChange, GameObject army)
	{
		ArmyData armyData = army.GetComponent<ArmyData>();

		if(armyData.armyType == 1)
		{
			army.GetComponent<Actor>().SetCanFindEmeny(canChange);
		}
		else
		{
			// The flag is inverted here: Actor receives canChange as given, while Tank receives
			// its negation.
			army.GetComponent<Tank>().SetCantChangeTarget(!canChange);
		}
	}

	public void SetAttackTarget(Transform target, string groupID = "", int type = 1, bool isSend = false)
	{
		// For PVP (type 2) with isSend set, the order is sent through PVPSystem instead of being
		// applied locally. A null target is sent as the name "Null" with an empty server ID.
		if(type == 2 && isSend)
		{
			List<string> groupIDList = new List<string>();

			groupIDList.Add(groupID);

			if(target == null)
			{
				PVPSystem.GetInstance().SendAttackTargetOperator(null, "Null", string.Empty, groupIDList);
			}
			else
			{
				PVPSystem.GetInstance().SendAttackTargetOperator(null, target.name, target.gameObject.GetComponent<ArmyData>().serverID, groupIDList);
			}
		}
		else
		{
			actorList.SetAttackTarget(target, groupID, type);
		}
	}

	public void SetAttackTarget(Transform target, List<string> groupIDList, int type = 1, bool isSend = false)
	{
		if(type == 2 && isSend)
		{
			if(target == null)
			{
				PVPSystem.GetInstance().SendAttackTargetOperator(null, "Null", string.Empty, groupIDList);
			}
			else
			{
				PVPSystem.GetInstance().SendAttackTargetOperator(null, target.name, target.gameObject.GetComponent<ArmyData>().serverID, groupIDList);
			}
		}
		else
		{
			for(int i = 0; i < groupIDList.Count; ++i)
			{
				actorList.SetAttackTarget(target, groupIDList[i], type);
			}
		}
	}

	public void ChangeMind(string groupID)
	{
		actorList.ChangeMind(groupID);
	}

	public void CantChangeTarget(bool canChange, string groupID = "", int type = 1)
	{
		actorList.CantChangeTarget(canChange, groupID, type);
	}

	public void CantChangeTarget(bool canChange, List<string> groupIDList, int type = 1)
	{
		for(int i = 0; i < groupIDList.Count; ++i)
		{
			CantChangeTarget(canChange, groupIDList[i], type);
		}
	}

	public void MoveToTarget(Vector3 target, bool needNavigate, string groupID = "", int type = 1)
	{
		actorList.MoveToTarget(target, needNavigate, groupID, type);
	}

	public void MoveToTarget(Vector3 pos, bool moveToTarget, List<string> groupIDList, int type = 1)
	{
		for(int i = 0; i < groupIDList.Count; ++i)
		{
			MoveToTarget(pos, moveToTarget, groupIDList[i], type);
		}
	}

	public void MoveToTarget(Transform target, bool moveToTarget, string groupID = "", int type = 1)
	{
		actorList.MoveToTarget(target, moveToTarget, groupID, type);
	}
	
	public void MoveToTarget(Transform target, bool moveToTarget, List<string> groupIDList, int type = 1)
	{
		for(int i = 0; i < groupIDList.Count; ++i)
		{
			MoveToTarget(target, moveToTarget, groupIDList[i], type);
		}
	}

	public bool IsDie(string ID)
	{
		return actorList.IsDie(ID);
	}

	public void RemoveGroup(string armyID)
	{
		// Removes a whole group. It is first removed from PVP tracking, then its ID is dropped
		// from the beach-head born list when the PVP type is 2, or from the 1v1 challenge list
		// otherwise, and finally the group is cleared. armyID must parse as an integer.
		Army a = actorList.GetArmy(armyID);
		if(a != null)
		{
			PVPSystem.GetInstance().RemovePvPArmy(a);

			if(PVPData.GetInstance().GetPVPType() == 2)
			{
				PVPBeachHead.GetInstance().RemoveBornArmyIDList(int.Parse(armyID));
			}
			else
			{
				PVPChallenge1v1.GetInstance().RemoveBornArmyIDList(int.Parse(armyID));
			}

			a.ClearArmy(armyID);
		}
	}

	public void RemoveGroup(string armyID, out int pvpScore)
	{
		// Unlike the other overload, the ID names a unit, and its parent group is what gets
		// removed.
		Army a = actorList.GetArmy(armyID);

		// pvpScore stays 0 except in a PVP challenge, where it takes the unit's pvpDecScore.
		pvpScore = 0;

		if(a != null)
		{
			if(FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVEPATA))
			{
				DiDangQianXian.GetInstance().RemoveBornArmyIDList(int.Parse(a.parentArmy.armyID));
			}
			else if(FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVP))
			{
				PVPSystem.GetInstance().RemovePvPArmy(a.parentArmy);
				
				if(PVPSystem.GetInstance().pvpType.Equals(PVPSystem.PVPType.PVPCHELLENGE))
				{
					PVPChallenge1v1.GetInstance().RemoveBornArmyIDList(int.Parse(a.parentArmy.armyID));
					pvpScore = a.armyOBJ.GetComponent<ArmyData>().pvpDecScore;
				}
			}

			a.parentArmy.ClearArmy(a.parentArmy.armyID);
		}
	}

	private void AddDeadUnitSID(string sid)
	{
		if(!deadUnitSIDList.Contains(sid) && sid != string.Empty)
		{
			deadUnitSIDList.Add(sid);
		}
	}

	public List<string> GetDeadUnitSIDList()
	{
		return deadUnitSIDList;
	}

	public void Die(string name, int type = 1)
	{
		// Order matters here. The unit is marked dead and the tree's death state is recomputed
		// before leaders are re-chosen, and the camera moves before any early return below.
		actorList.Die(name);

		actorList.CheckDie();

		CheckLeader(type);

		if(followObjName != string.Empty && followObjName.Equals(name))
		{
			CameraFollow(fCamera, actorGroup, true);
		}

		if(FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVEPATA))
		{
			Army a = actorList.GetArmy(name);

			ArmyData data = a.armyOBJ.GetComponent<ArmyData>();

			// In this level type the fight is lost when the dead unit's id is a caption ID or only
			// one army is left alive; Over is then not checked.
			if(DiDangQianXian.GetInstance().IsCaptionID(data.id) || actorList.GetAliveArmyCount() == 1)
			{
				DiDangQianXian.GetInstance().PlayCaptionDestoryEffect();

				FightLevel.GetInstance().FightRes(false);

				return;
			}
		}
		else if(FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVP))
		{
			Army army = actorList.GetArmy(name);
			
			if(PVPSystem.GetInstance().pvpType.Equals(PVPSystem.PVPType.PVPCHELLENGE))
			{
				int decScore = 0;

				// Only when the whole parent group is dead does this record its server ID, remove
				// the group and apply the score change to the local player. A single loss only
				// removes that leaf from PVP tracking.
				if(army.parentArmy.die)
				{
					ArmyData armyData = army.armyOBJ.GetComponent<ArmyData>();

					AddDeadUnitSID(armyData.serverID);

					RemoveGroup(army.armyID, out decScore);
						
					PVPChallenge1v1.GetInstance().ChangeScore(decScore, Game.GetInstance().Pid);
				}
				else
				{
					PVPSystem.GetInstance().RemovePVPArmyLeaf(army);
				}

				// The challenge and cooperate branches both return early, so neither reaches the
				// ActorOver check below.
				return;
			}
			else if(PVPSystem.GetInstance().pvpType.Equals(PVPSystem.PVPType.PVPCOOPERATE))
			{
				if(army.parentArmy.die)
				{
					ArmyData armyData = army.armyOBJ.GetComponent<ArmyData>();

					AddDeadUnitSID(armyData.serverID);

					RemoveGroup(army.parentArmy.armyID);
				}
				else
				{
					PVPSystem.GetInstance().RemovePVPArmyLeaf(army);
				}

				return;
			}
		}

		// Reached for other level types and for PVP types other than challenge and cooperate.
		if(Over())
		{
			FightLevel.GetInstance().ActorOver();
		}
	}

	public void Relive(string name)
	{
		actorList.Relive(name);
	}

	public void DeleteAllEnemy()
	{
		actorList.DeleteAllEnemy();
	}

	public void DeleteEmeny(GameObject emeny, int type = 1)
	{
		// Removes the enemy from the army and, when a field is attached, from the field too.
		actorList.DeleteEnemy(emeny, type);

		if(field != null)
		{
			field.DeleteEmeny(emeny);
		}
	}

	public void CheckLeader(int type = 1)
	{
		// Rebuilds the fight list first, so leaders are chosen only from current members.
		actorList.ReGetFightArmyList();
		actorList.ChangeLeader(type);
	}

	public void SetMute(bool bMute)
	{
		actorList.Mute(bMute, MainUI.GetInstance().fightUI.fightMode);
	}

	public void SetVolume(float volume)
	{
		actorList.SetVolume(volume, MainUI.GetInstance().fightUI.fightMode);
	}
	
	public List<string> GetOnFightArmyServerIDList()
	{
		return actorList.GetOnFightArmyServerIDList();
	}
	
	public List<bool> GetOnFightArmyDeadList()
	{
		return actorList.GetOnFightArmyDeadList();
	}
	
	public void StopAudio(int type = 1)
	{
		actorList.StopAudio(type);
	}

	/// <summary>
	/// Sums currentHP over every member of the group; an unknown ID gives 0.
	/// </summary>
	public int GetArmyHp(string ID)
	{
		Army a = actorList.GetArmy(ID);

		int hp = 0;

		if(a != null)
		{
			foreach(DictionaryEntry d in a.armyList)
			{
				ArmyData army = ((Army)d.Value).armyOBJ.GetComponent<ArmyData>();

				hp += army.currentHP;
			}
		}
		
		return hp;		
	}

	public Army GetArmy(string groupID)
	{
		Army a = actorList.GetArmy(groupID);
		
		if(a != null)
		{
			return a;
		}
		
		return null;
	}

	public List<Army> GetFightArmyList()
	{
		return actorList.GetFightArmys();
	}

	/// <summary>
	/// Returns null when the army has no fight list. Every army ID must parse as an integer.
	/// </summary>
	public List<int> GetFightArmyUnitIDList()
	{
		List<Army> afl = actorList.GetFightArmys();

		if(afl != null)
		{
			List<int> ids = new List<int>();

			for(int i = 0; i < afl.Count; ++i)
			{
				ids.Add(int.Parse(afl[i].armyID));
			}

			return ids;
		}

		return null;
	}

	/// <summary>
	/// Builds one snapshot per fighting group for PVP sync. Each group gets tid from its ID and one
	/// entry per member with hp and name; living members also carry pose, next move, target, path
	/// and buffs.
	/// </summary>
	public List<CSProtoData.PVPBattleUnitInfo> GetArmyUnitsInfo()
	{
		List<Army> afl = actorList.GetFightArmys();
		
		if(afl != null)
		{
			List<CSProtoData.PVPBattleUnitInfo> uis = new List<CSProtoData.PVPBattleUnitInfo>();
			
			for(int i = 0; i < afl.Count; ++i)
			{
				CSProtoData.PVPBattleUnitInfo ui = new CSProtoData.PVPBattleUnitInfo();

				Army army = afl[i];

				ui.tid = int.Parse(army.armyID);

				ui.gos = new List<CSProtoData.PVPBattleUnitGameObject>();

				foreach(DictionaryEntry d in army.armyList)
				{
					ArmyData armyData = ((Army)d.Value).armyOBJ.GetComponent<ArmyData>();
					if(armyData != null)
					{
						// Each member overwrites sid, so the group ends up with the last member's
						// serverID.
						ui.sid = armyData.serverID;
					}

					CSProtoData.PVPBattleUnitGameObject go = new CSProtoData.PVPBattleUnitGameObject();

					go.hp = armyData.hp;

					go.name = armyData.name;

					Debug.Log(go.name);

					// Members with hp 0 or less are sent with only hp and name.
					if(go.hp > 0)
					{
						if(army.armyType == 1)
						{
							PVPActor actor = ((Army)d.Value).armyOBJ.GetComponent<PVPActor>();
							
							go.name = actor.name;
							
							go.cdTime = actor.CDTime;
							
							go.currAnimName = actor.currentAnimName;

							go.currFireTimes = actor.fireTimes;

							go.inFiring = actor.inFiring;

							go.needMove = actor.NeedMove;

							Vector3 nextMove = actor.GetNextMovePoint();

							// A zero next move point is treated as having no next move and is left
							// out.
							if(!nextMove.Equals(Vector3.zero))
							{
								go.nextMovePos = new CSProtoData.V3();
								
								go.nextMovePos.x = actor.nextMovePoint.x;
								go.nextMovePos.y = actor.nextMovePoint.y;
								go.nextMovePos.z = actor.nextMovePoint.z;
							}
							
							go.pos = new CSProtoData.V3();

							go.pos.x = ((Army)d.Value).armyOBJ.transform.position.x;
							go.pos.y = ((Army)d.Value).armyOBJ.transform.position.y;
							go.pos.z = ((Army)d.Value).armyOBJ.transform.position.z;

							go.quat = new CSProtoData.Quaternion();

							go.quat.x = ((Army)d.Value).armyOBJ.transform.rotation.x;
							go.quat.y = ((Army)d.Value).armyOBJ.transform.rotation.y;
							go.quat.z = ((Army)d.Value).armyOBJ.transform.rotation.z;
							go.quat.w = ((Army)d.Value).armyOBJ.transform.rotation.w;

							if(actor.GetSelectTarget() != null)
							{
								go.targetID = actor.GetSelectTarget().name;
							}
							else
							{
								// A null targetID means the unit has no selected target.
								go.targetID = null;
							}

							List<Vector3> wayPoints = actor.GetWayPoints();

							if(wayPoints != null)
							{
								go.movePath = new List<CSProtoData.V3>();

								foreach(Vector3 point in wayPoints)
								{
									CSProtoData.V3 pos = new CSProtoData.V3();
									pos.x = point.x;
									pos.y = point.y;
									pos.z = point.z;
									go.movePath.Add(pos);
								}
							}
							
							if(armyData.bufferList != null)
							{
								go.buffs = new List<CSProtoData.PVPBuff>();

								for(int j = 0; j < armyData.bufferList.Count; ++j)
								{
									CSProtoData.PVPBuff buff = new CSProtoData.PVPBuff();
									buff.bufferID = armyData.bufferList[j].bufferID;
									buff.bufferPid = armyData.bufferList[j].bufferPID;
									buff.bufferRestTime = armyData.bufferList[j].GetRestTime();
									buff.bufferSkillID = armyData.bufferList[j].bufferSkillID;
									buff.needBind = armyData.bufferList[j].needBindEffect;

									go.buffs.Add(buff);
								}
							}
						}
						else
						{
							PVPAutoFightTank tank = ((Army)d.Value).armyOBJ.GetComponent<PVPAutoFightTank>();
							
							go.cdTime = tank.CDTime;
							
							go.needMove = tank.NeedMove;
							
							go.name = tank.name;

							Vector3 nextMove = tank.GetNextMovePoint();
							
							if(!nextMove.Equals(Vector3.zero))
							{
								go.nextMovePos = new CSProtoData.V3();
								
								go.nextMovePos.x = tank.nextMovePoint.x;
								go.nextMovePos.y = tank.nextMovePoint.y;
								go.nextMovePos.z = tank.nextMovePoint.z;
							}

							go.pos = new CSProtoData.V3();
							
							go.pos.x = ((Army)d.Value).armyOBJ.transform.position.x;
							go.pos.y = ((Army)d.Value).armyOBJ.transform.position.y;
							go.pos.z = ((Army)d.Value).armyOBJ.transform.position.z;

							go.quat = new CSProtoData.Quaternion();
							
							go.quat.x = ((Army)d.Value).armyOBJ.transform.rotation.x;
							go.quat.y = ((Army)d.Value).armyOBJ.transform.rotation.y;
							go.quat.z = ((Army)d.Value).armyOBJ.transform.rotation.z;
							go.quat.w = ((Army)d.Value).armyOBJ.transform.rotation.w;

							// Only subArmyType values 1 to 3 carry a separate turret rotation.
							if(armyData.subArmyType >= 1 && armyData.subArmyType <= 3)
							{
								go.turrelQuat = new CSProtoData.Quaternion();

								Quaternion turretQuat = tank.GetTunrtRotation();

								go.turrelQuat.x = turretQuat.x;
								go.turrelQuat.y = turretQuat.y;
								go.turrelQuat.z = turretQuat.z;
								go.turrelQuat.w = turretQuat.w;
							}
							
							if(tank.GetSelectTarget() != null)
							{
								go.targetID = tank.GetSelectTarget().name;
							}
							else
							{
								go.targetID = null;
							}

							List<Vector3> wayPoints = tank.GetWayPoints();
							
							if(wayPoints != null)
							{
								go.movePath = new List<CSProtoData.V3>();
								
								foreach(Vector3 point in wayPoints)
								{
									CSProtoData.V3 pos = new CSProtoData.V3();
									pos.x = point.x;
									pos.y = point.y;
									pos.z = point.z;
									go.movePath.Add(pos);
								}
							}

							if(armyData.bufferList != null)
							{
								go.buffs = new List<CSProtoData.PVPBuff>();
								
								for(int j = 0; j < armyData.bufferList.Count; ++j)
								{
									CSProtoData.PVPBuff buff = new CSProtoData.PVPBuff();
									buff.bufferID = armyData.bufferList[j].bufferID;
									buff.bufferPid = armyData.bufferList[j].bufferPID;
									buff.bufferRestTime = armyData.bufferList[j].GetRestTime();
									buff.bufferSkillID = armyData.bufferList[j].bufferSkillID;
									buff.needBind = armyData.bufferList[j].needBindEffect;
									
									go.buffs.Add(buff);
								}
							}
						}
					}

					ui.gos.Add(go);

					Debug.Log(ui.gos.Count);
				}

				uis.Add(ui);

			}

			return uis;
		}

		return null;
	}

	/// <summary>
	/// Follows the first live unit found while walking the children of each group under
	/// gActorGroup, skipping any group whose name contains "Field". The camera, group and unit name
	/// are stored so Die can call this again when the followed unit dies. If no unit is alive,
	/// nothing changes.
	/// </summary>
	public void CameraFollow(FightCamera camera, GameObject gActorGroup, bool follow)
	{
		if(follow)
		{
			for(int i = 0; i < gActorGroup.transform.childCount; ++i)
			{
				GameObject objGroup = gActorGroup.transform.GetChild(i).gameObject;

				if(objGroup.name.Contains("Field"))
					continue;
				
				for(int j = 0; j < objGroup.transform.childCount; ++j)
				{
					GameObject g = objGroup.transform.GetChild(j).gameObject;
					
					ArmyData d = g.GetComponent<ArmyData>();
					
					if(d == null || d.IsDie())
					{
						continue;
					}
					
					camera.Follow(g);

					followObjName = g.name;
					actorGroup = gActorGroup;
					fCamera = camera;
					
					return;
				}
			}
		}
		else
		{
			camera.EndFollow();
			// Clearing the name stops Die from re-targeting the camera.
			followObjName = string.Empty;
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
