/*
 * Manages the friendly army as a single scene-wide instance, set in Awake and handed out by
 * GetInstance. It keeps three kinds of state: the Army tree under the "FriendGroup" object,
 * enemies grouped by field ID, and a StrongPointManager. Most public methods forward to the Army
 * tree, while Die also picks a new leader, handles PVP cleanup and raises allDie once the army
 * reports dead. AttachToActorManager moves every fighting unit over to ActorManager as a player
 * unit. GetArmyUnitsInfo builds a PVP snapshot of each unit's state, grouped by the part of its
 * army ID before the first underscore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CSProtoData;

public class FriendActorManager : MonoBehaviour
{
    /// <summary>
    /// Signature of the callback that Die raises when Over reports the whole friendly army dead.
    /// </summary>
    public delegate void AllDie();

    /// <summary>
    /// Holds the most recent instance assigned in Awake; GetInstance returns null until some Awake
    /// has run.
    /// </summary>
    private static FriendActorManager friendActorManager = null;

    private bool isOver;

    /// <summary>
    /// Root of the friendly army tree; nearly every public method forwards to it, so it must exist
    /// before they are called, which Awake ensures.
    /// </summary>
    private Army actorList;
    private GameObject friendActorGroup;

    /// <summary>
    /// Enemies grouped by field ID, each inner Hashtable keyed by the enemy GameObject's name, so
    /// two enemies with the same name in one field share a single entry.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, Hashtable> emenyFieldList;

    /// <summary>
    /// Raised from Die only when Over is true; while it stays null nothing is raised.
    /// </summary>
    public AllDie allDie = null;
    public StrongPointManager strongPointManager = null;

    private Hashtable unitResList;            //当前部队数据

    public static FriendActorManager GetInstance()
    {
        return friendActorManager;
    }

    /// <summary>
    /// Awake runs before Start, so the instance, army root and field map are ready before Start
    /// registers audio callbacks that use actorList; GameObject.Find returns null when no active
    /// object is named "FriendGroup".
    /// </summary>
    void Awake()
    {
        friendActorManager = this;

        friendActorGroup = GameObject.Find("FriendGroup");
        actorList = new Army("FriendActor", null, friendActorGroup, 0, true);
        emenyFieldList = new System.Collections.Generic.Dictionary<string, Hashtable>();

        isOver = false;

        strongPointManager = new StrongPointManager();
    }

    /// <summary>
    /// Collects the current world position of each fighting unit in list order; an army with no
    /// fighting units gives an empty array.
    /// </summary>
    public Vector3[] GetTransportGroupList()
    {
        List<Vector3> vec3List = new List<Vector3>();
        List<GameObject> fightArmyUnitList = actorList.GetFightArmyUnitList();
        for (int i = 0; i < fightArmyUnitList.Count; i++)
        {
            vec3List.Add(fightArmyUnitList[i].transform.position);
        }
        return vec3List.ToArray();
    }

    public Vector3[] GetFriendGroupList()
    {
        return actorList.GetActorGroupPosition();
    }

    /// <summary>
    /// Clears the actor-type enemy list, then refills it from the stored fields; the break after
    /// the inner loop means only the enemies of the first field the dictionary yields are attached,
    /// so with fields "A" and "B" the units target one field at a time, and with no fields the list
    /// simply stays empty.
    /// </summary>
    public void AttachEmenyList()
    {
        actorList.ClearEmeny(General.TYPE_ACTOR);
        if (emenyFieldList.Count > 0)
        {
            foreach(KeyValuePair<string, Hashtable> kst in emenyFieldList)
            {
                Hashtable hsEmenyList = kst.Value;
                foreach (DictionaryEntry de in hsEmenyList)
                {
                    GameObject gp = de.Value as GameObject;
                    actorList.AddEmeny(gp, General.TYPE_ACTOR);
                }
                break;
            }
        }
    }

    public void AddAttackTarget(GameObject unit)
    {
        actorList.AddEmeny(unit, General.TYPE_ACTOR);
    }

    public void AddStrongPontPos(string sID,Vector3 pos)
    {
        strongPointManager.AddStrongPoint(sID,pos);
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

    /// <summary>
    /// Empties each inner table before dropping the map, then clears the army's actor-type enemy
    /// list so no unit keeps a target taken from any field.
    /// </summary>
    public void ClearEmenyField()
    {
        foreach (KeyValuePair<string, Hashtable> kst in emenyFieldList)
        {
            Hashtable hsEmenyList = kst.Value; 
            hsEmenyList.Clear();
        }
        emenyFieldList.Clear();
        actorList.ClearEmeny(General.TYPE_ACTOR);
    }

    /// <summary>
    /// The field's table is created on first use; a later enemy with an already-stored name in the
    /// same field overwrites that entry instead of adding a second one.
    /// </summary>
    public void AddFieldEmeny(string fieldID, GameObject emeny)
    {
        if (emenyFieldList.ContainsKey(fieldID))
        {
            Hashtable hsEmenyList = emenyFieldList[fieldID];
            hsEmenyList[emeny.name] = emeny;
        }
        else
        {
            Hashtable hsEmenyList = new Hashtable();
            hsEmenyList[emeny.name] = emeny;
            emenyFieldList[fieldID] = hsEmenyList;
        }
    }

    /// <summary>
    /// A null or unknown fieldID does nothing; when the removal leaves the field empty, the field
    /// is dropped and AttachEmenyList retargets the army onto a remaining field, or leaves it with
    /// no actor-type enemies if none remain.
    /// </summary>
    public void DeleteFieldEmeny(string fieldID, string name)
    {
        if (fieldID != null && emenyFieldList.ContainsKey(fieldID))
        {
            Hashtable hsEmenyList = emenyFieldList[fieldID];
            if (hsEmenyList.ContainsKey(name))
            {
                hsEmenyList.Remove(name);
            }
            if (hsEmenyList.Count <= 0)
            {
                emenyFieldList.Remove(fieldID);
                AttachEmenyList();
            }
        }
    }

    /// <summary>
    /// Hands each fighting friendly unit to ActorManager: looks up or creates the group named by
    /// the unit's ArmyData id, changes its per-type flags, retags it "Player", registers it and
    /// reparents it under the group; afterwards this manager's army list is emptied and
    /// ActorManager re-checks its actor leader.
    /// </summary>
    public void AttachToActorManager(Transform actorGroup)
    {
        // Field enemies are cleared first so that units moving to the player side carry no targets
        // from the friendly side.
        ClearEmenyField();

        List<GameObject> fightArmyUnitList = actorList.GetFightArmyUnitList();
        for (int i = 0; i < fightArmyUnitList.Count; i++)
        {
            ArmyData ad = fightArmyUnitList[i].GetComponent<ArmyData>();

            string armyID = ad.id.ToString();
            Army army = ActorManager.GetInstance().GetArmy(armyID.ToString());
            GameObject actorGameObject = null;
            // The first unit with a given id creates the group object under actorGroup and adds
            // one minimap sprite; later units with that id reuse army.armyOBJ.
            if (army == null)
            {
                actorGameObject = new GameObject(armyID);
                ActorManager.GetInstance().AddActor("ActorGroup",armyID, actorGameObject, ad.armyType, false);
                actorGameObject.transform.parent = actorGroup;

                MiniMap.GetInstance().AddActorPosSprite();
            }
            else
            {
                actorGameObject = army.armyOBJ;
            }
            // Actors and tanks get auto fight and isFriendArmy switched off, defense buildings get
            // isFriendArmy set to true, and any other type only receives the tag and the new
            // parent.
            if (ad.armyType == General.TYPE_ACTOR)
            {
                fightArmyUnitList[i].GetComponent<Actor>().AutoFight = false;
                fightArmyUnitList[i].GetComponent<Actor>().isFriendArmy = false;
            }
            else if (ad.armyType == General.TYPE_TANK)
            {
                fightArmyUnitList[i].GetComponent<Tank>().SetAutoFight(false);
                fightArmyUnitList[i].GetComponent<Tank>().isFriendArmy = false;
            }
            else if (ad.armyType == General.TYPE_DEFENSE)
            {
                fightArmyUnitList[i].GetComponent<DefenseBuilding>().isFriendArmy = true;
            }
            
            fightArmyUnitList[i].tag = "Player";
            ActorManager.GetInstance().AddActor(armyID, fightArmyUnitList[i].name, fightArmyUnitList[i],ad.armyType, true);
            fightArmyUnitList[i].transform.parent = actorGameObject.transform;
        }

        // The loop above worked on the list fetched before this clear; clearing and then
        // regathering leaves this manager with the army list emptied.
        actorList.armyList.Clear();
        actorList.ReGetFightArmyList();
        ActorManager.GetInstance().CheckLeader(General.TYPE_ACTOR);
    }

    public List<GameObject> GetActorList()
    {
        return actorList.GetFightArmyUnitList();
    }

    /// <summary>
    /// Only when isLeaf is true is ReGetFightArmyList called right after the insert; otherwise the
    /// fighting list is regathered only by a later call such as CheckLeader.
    /// </summary>
    public void AddActor(string pID, string ID, GameObject actorOBJ, int type, bool isLeaf = false)
    {
        actorList.Insert(ID, pID, actorOBJ, type);
        if (isLeaf)
        {
            actorList.ReGetFightArmyList();
        }
    }

    public void AutoFight(bool active)
    {
        actorList.SetAutoFight(active);
    }

    /// <summary>
    /// Reads the army's die flag, which Die recomputes through CheckDie before testing it.
    /// </summary>
    public bool Over()
    {
        return actorList.die;
    }

    public void SetNeedMove(bool needMove, string groupID = "",int type = General.TYPE_ACTOR)
    {
        actorList.SetNeedMove(needMove,groupID,type);
    }

    public void SetAttackTarget(Transform target, string groupID = "",int type = General.TYPE_ACTOR)
    {
        actorList.SetAttackTarget(target, groupID,type);
    }

    /// <summary>
    /// Applies the single-group overload to each ID in order; an empty list does nothing.
    /// </summary>
    public void SetAttackTarget(Transform target,List<string> groupIDList,int type = General.TYPE_ACTOR)
    {
        for (int i = 0; i < groupIDList.Count; i++)
        {
            SetAttackTarget(target, groupIDList[i], type);
        }
    }

    public void MoveToTarget(Vector3 pos, bool moveToTarget, string groupID = "",int type = General.TYPE_ACTOR)
    {
        actorList.MoveToTarget(pos, moveToTarget, groupID,type);
    }

    public bool IsDie(string ID)
    {
        return actorList.IsDie(ID);
    }

    public void DeleteAllEnemy()
    {
        actorList.DeleteAllEnemy();
    }

    public void DeleteEmeny(GameObject enemy, int type = General.TYPE_ACTOR)
    {
        actorList.DeleteEnemy(enemy,type);
    }

    /// <summary>
    /// The fighting list is regathered before ChangeLeader, so the leader is chosen from the
    /// current units.
    /// </summary>
    public void CheckLeader(int type = General.TYPE_ACTOR)
    {
        actorList.ReGetFightArmyList();
        actorList.ChangeLeader(type);
    }

    /// <summary>
    /// The fight UI's current mode is passed along, so MainUI and its fightUI must exist whenever
    /// AudioManager invokes this or SetVolume.
    /// </summary>
    public void SetMute(bool bMute)
    {
        actorList.Mute(bMute,MainUI.GetInstance().fightUI.fightMode);
    }

    public void SetVolume(float volume)
    {
        actorList.SetVolume(volume, MainUI.GetInstance().fightUI.fightMode);
    }

    /// <summary>
    /// Steps run in this order: mark the unit dead, recompute army death, regather and choose a
    /// leader, do PVP cleanup, then raise allDie.
    /// </summary>
    public void Die(string name, int type = General.TYPE_ACTOR)
    {
        actorList.Die(name);
        actorList.CheckDie();

        CheckLeader(type);

        //PVP 部队死亡 reset 部队状态
        if (FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVP))
        {
            Army leafArmy = actorList.GetArmy(name);
            if (leafArmy != null)
            {
                if(leafArmy.parentArmy.die)
                {
                    RemoveGroup(leafArmy.parentArmy.armyID);
                }
                else
                {
                    PVPSystem.GetInstance().RemovePVPArmyLeaf(leafArmy);
                }
            }
        }

        // allDie is raised from each Die call that finds the army dead.
        if (Over())
        {
            if (allDie != null)
            {
                allDie();
            }
        }
    }

    /// <summary>
    /// Unknown IDs are ignored; a found group is first removed from PVPSystem and only then cleared
    /// from the army.
    /// </summary>
    public void RemoveGroup(string armyID)
    {
        Army leafArmy = actorList.GetArmy(armyID);
        if (leafArmy != null)
        {
            PVPSystem.GetInstance().RemovePvPArmy(leafArmy);
            leafArmy.ClearArmy(armyID);
        }
    }

    /// <summary>
    /// Adds up currentHP from the ArmyData of each child in the group; an unknown ID, or a group
    /// with no children, yields 0.
    /// </summary>
    public int GetArmyHp(string ID)
    {
        Army army = actorList.GetArmy(ID);
        int hp = 0;
        if (army != null) {
            foreach (DictionaryEntry de in army.armyList)
            {
                hp += ((Army)de.Value).armyOBJ.GetComponent<ArmyData>().currentHP;
            }
        }
        return hp;
    }

    public Army GetArmy(string groupID)
    {
        Army army = actorList.GetArmy(groupID);
        if (army != null)
        {
            return army;
        }
        return null;
    }

    /// <summary>
    /// Returns each fighting army's ID as a string, or null when GetFightArmys returns null.
    /// </summary>
    public List<string> GetPVPFightArmyUnitIDList()
    {
        List<Army> pvpFightArmyUnitList = actorList.GetFightArmys();
        if (pvpFightArmyUnitList != null)
        {
            List<string> unitIDList = new List<string>();
            for (int i = 0; i < pvpFightArmyUnitList.Count; i++) 
            {
                unitIDList.Add(pvpFightArmyUnitList[i].armyID);
            }
            return unitIDList;
        }
        return null;
    }

    /// <summary>
    /// Same as the string version but parsed to int; int.Parse throws FormatException for any
    /// armyID that is not a plain integer string.
    /// </summary>
    public List<int> GetFightArmyUnitIDList()
    {
        List<Army> fightArmyUnitList = actorList.GetFightArmys();
        if (fightArmyUnitList != null)
        {
            List<int> unitIDList = new List<int>();
            for (int i = 0; i < fightArmyUnitList.Count; i++)
            {
                unitIDList.Add(int.Parse(fightArmyUnitList[i].armyID));
            }
            return unitIDList;
        }
        return null;
    }

    /// <summary>
    /// Registered in Start, after Awake has created actorList, so the callbacks find it in place.
    /// </summary>
    void Start()
    {
        AudioManager.GetInstance().ResigerMuteFunc(new AudioManager.SetMute(SetMute), AudioManager.AudioType.AUDIOCLIP);
        AudioManager.GetInstance().RegisterVolumeFunc(new AudioManager.SetVolume(SetVolume), AudioManager.AudioType.AUDIOCLIP);
    }

    void Update()
    {
    }

    /// <summary>
    /// Linear search by pid; returns the first match, or null if none has that pid.
    /// </summary>
    private PVPFriendUnitsInfo GetFriendUnitsInfo(List<PVPFriendUnitsInfo> pvpFriendUnitsInfoList,string pid)
    {
        for(int i = 0;i<pvpFriendUnitsInfoList.Count;i++)
        {
            if (pvpFriendUnitsInfoList[i].pid == pid)
            {
                return pvpFriendUnitsInfoList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Regathers the fighting list, then builds one PVPBattleUnitInfo per fighting army, holding
    /// one game-object record per child, and groups these under PVPFriendUnitsInfo entries by pid;
    /// returns null when GetFightArmys returns null.
    /// </summary>
    public List<PVPFriendUnitsInfo> GetArmyUnitsInfo()
    {
        actorList.ReGetFightArmyList();

        List<Army> unitList = actorList.GetFightArmys();
        if (unitList != null)
        {
                List<PVPFriendUnitsInfo> pvpFriendUnitsInfoList = new List<PVPFriendUnitsInfo>();

            for (int i = 0; i < unitList.Count; i++)
            {
                Army unit = unitList[i];

                // The army ID is split at its first underscore: "12_5" gives pid "12" and tid 5;
                // an ID without an underscore makes IndexOf return -1, and Substring then throws.
                string pid = unit.armyID.Substring(0, unit.armyID.IndexOf("_"));
                //先看看列表里面有没有这个pid的元素，有的话取出来，没有就new
                PVPFriendUnitsInfo pvpFriendUnitsInfo = GetFriendUnitsInfo(pvpFriendUnitsInfoList, pid);

                CSProtoData.PVPBattleUnitInfo pvpBattleUnitInfo = new CSProtoData.PVPBattleUnitInfo();

                pvpBattleUnitInfo.tid = int.Parse(unit.armyID.Substring(unit.armyID.IndexOf("_") + 1));
                pvpBattleUnitInfo.gos = new List<CSProtoData.PVPBattleUnitGameObject>();

                // One record per child; when several children have ArmyData, sid ends up as the
                // last child's serverID.
                foreach (DictionaryEntry de in unit.armyList)
                {

                    ArmyData ad = ((Army)de.Value).armyOBJ.GetComponent<ArmyData>();
                    if (ad != null)
                    {
                        pvpBattleUnitInfo.sid = ad.serverID;
                    }

                    PVPBattleUnitGameObject pvpBattleUnitGameObject = new PVPBattleUnitGameObject();

                    pvpBattleUnitGameObject.hp = ad.hp;
                    pvpBattleUnitGameObject.name = ad.gameObject.name;
                    // A child with hp of 0 or less is still added, but carries only hp and name.
                    if (pvpBattleUnitGameObject.hp > 0)
                    {
                        // Actor-type armies are read through PVPActor and any other type through
                        // PVPAutoFightTank, so live children must carry the matching component.
                        if (unit.armyType == General.TYPE_ACTOR)
                        {
                            PVPActor actor = ((Army)de.Value).armyOBJ.GetComponent<PVPActor>();
                            pvpBattleUnitGameObject.name = actor.name;
                            pvpBattleUnitGameObject.cdTime = actor.CDTime;
                            pvpBattleUnitGameObject.currAnimName = actor.currentAnimName;
                            pvpBattleUnitGameObject.currFireTimes = actor.fireTimes;
                            pvpBattleUnitGameObject.inFiring = actor.inFiring;
                            pvpBattleUnitGameObject.needMove = actor.NeedMove;

                            // nextMovePos is left unset when the next move point equals
                            // Vector3.zero.
                            Vector3 nextMovePos = actor.GetNextMovePoint();
                            if (!nextMovePos.Equals(Vector3.zero))
                            {
                                pvpBattleUnitGameObject.nextMovePos = new V3();
                                pvpBattleUnitGameObject.nextMovePos.x = actor.nextMovePoint.x;
                                pvpBattleUnitGameObject.nextMovePos.y = actor.nextMovePoint.y;
                                pvpBattleUnitGameObject.nextMovePos.z = actor.nextMovePoint.z;
                            }

                            pvpBattleUnitGameObject.pos = new V3();
                            pvpBattleUnitGameObject.pos.x = ((Army)de.Value).armyOBJ.transform.position.x;
                            pvpBattleUnitGameObject.pos.y = ((Army)de.Value).armyOBJ.transform.position.y;
                            pvpBattleUnitGameObject.pos.z = ((Army)de.Value).armyOBJ.transform.position.z;


                            pvpBattleUnitGameObject.quat = new CSProtoData.Quaternion();
                            pvpBattleUnitGameObject.quat.x = ((Army)de.Value).armyOBJ.transform.rotation.x;
                            pvpBattleUnitGameObject.quat.y = ((Army)de.Value).armyOBJ.transform.rotation.y;
                            pvpBattleUnitGameObject.quat.z = ((Army)de.Value).armyOBJ.transform.rotation.z;
                            pvpBattleUnitGameObject.quat.w = ((Army)de.Value).armyOBJ.transform.rotation.w;

                            // targetID carries the selected target's name, or null when there is
                            // no target.
                            if (actor.GetSelectTarget() != null)
                            {
                                pvpBattleUnitGameObject.targetID = actor.GetSelectTarget().name;
                            }
                            else
                            {
                                pvpBattleUnitGameObject.targetID = null;
                            }

                            // movePath is filled only when waypoints exist, and buffs only when
                            // bufferList is non-null; otherwise both stay unset.
                            List<Vector3> wayPoints = actor.GetWayPoints();
                            if (wayPoints != null)
                            {
                                pvpBattleUnitGameObject.movePath = new List<V3>();
                                foreach (Vector3 pos in wayPoints)
                                {
                                    V3 v3 = new V3();
                                    v3.x = pos.x;
                                    v3.y = pos.y;
                                    v3.z = pos.z;

                                    pvpBattleUnitGameObject.movePath.Add(v3);
                                }
                            }

                            if (ad.bufferList != null)
                            {
                                pvpBattleUnitGameObject.buffs = new List<PVPBuff>();
                                for (int j = 0; j < ad.bufferList.Count; j++)
                                {
                                    PVPBuff pvpBuff = new PVPBuff();
                                    pvpBuff.bufferID = ad.bufferList[j].bufferID;
                                    pvpBuff.bufferPid = ad.bufferList[j].bufferPID;
                                    pvpBuff.bufferRestTime = ad.bufferList[j].GetRestTime();
                                    pvpBuff.bufferSkillID = ad.bufferList[j].bufferSkillID;
                                    pvpBuff.needBind = ad.bufferList[j].needBindEffect;
                                    pvpBattleUnitGameObject.buffs.Add(pvpBuff);
                                }
                            }
                        }
                        else
                        {
                            PVPAutoFightTank tank = ((Army)de.Value).armyOBJ.GetComponent<PVPAutoFightTank>();
                            pvpBattleUnitGameObject.cdTime = tank.CDTime;
                            pvpBattleUnitGameObject.needMove = tank.NeedMove;
                            Vector3 nextMovePos = tank.GetNextMovePoint();
                            if (!nextMovePos.Equals(Vector3.zero))
                            {
                                pvpBattleUnitGameObject.nextMovePos = new V3();
                                pvpBattleUnitGameObject.nextMovePos.x = tank.nextMovePoint.x;
                                pvpBattleUnitGameObject.nextMovePos.y = tank.nextMovePoint.y;
                                pvpBattleUnitGameObject.nextMovePos.z = tank.nextMovePoint.z;
                            }

                            pvpBattleUnitGameObject.pos = new V3();
                            pvpBattleUnitGameObject.pos.x = ((Army)de.Value).armyOBJ.transform.position.x;
                            pvpBattleUnitGameObject.pos.y = ((Army)de.Value).armyOBJ.transform.position.y;
                            pvpBattleUnitGameObject.pos.z = ((Army)de.Value).armyOBJ.transform.position.z;

                            pvpBattleUnitGameObject.quat = new CSProtoData.Quaternion();
                            pvpBattleUnitGameObject.quat.x = ((Army)de.Value).armyOBJ.transform.rotation.x;
                            pvpBattleUnitGameObject.quat.y = ((Army)de.Value).armyOBJ.transform.rotation.y;
                            pvpBattleUnitGameObject.quat.z = ((Army)de.Value).armyOBJ.transform.rotation.z;
                            pvpBattleUnitGameObject.quat.w = ((Army)de.Value).armyOBJ.transform.rotation.w;

                            // Only subArmyType values 1 to 3 carry a turret rotation; other tanks
                            // send none.
                            if (ad.subArmyType >= 1 && ad.subArmyType <= 3)
                            {
                                pvpBattleUnitGameObject.turrelQuat = new CSProtoData.Quaternion();
                                UnityEngine.Quaternion turretQuat = tank.GetTunrtRotation();
                                pvpBattleUnitGameObject.turrelQuat.x = turretQuat.x;
                                pvpBattleUnitGameObject.turrelQuat.y = turretQuat.y;
                                pvpBattleUnitGameObject.turrelQuat.z = turretQuat.z;
                                pvpBattleUnitGameObject.turrelQuat.w = turretQuat.w;

                            }

                            if (tank.GetSelectTarget() != null)
                            {
                                pvpBattleUnitGameObject.targetID = tank.GetSelectTarget().name;
                            }
                            else
                            {
                                pvpBattleUnitGameObject.targetID = null;
                            }

                            List<Vector3> wayPoints = tank.GetWayPoints();
                            if (wayPoints != null)
                            {
                                pvpBattleUnitGameObject.movePath = new List<V3>();
                                foreach (Vector3 pos in wayPoints)
                                {
                                    V3 v3 = new V3();
                                    v3.x = pos.x;
                                    v3.y = pos.y;
                                    v3.z = pos.z;

                                    pvpBattleUnitGameObject.movePath.Add(v3);
                                }
                            }

                            if (ad.bufferList != null)
                            {
                                pvpBattleUnitGameObject.buffs = new List<PVPBuff>();
                                for (int j = 0; j < ad.bufferList.Count; j++)
                                {
                                    PVPBuff pvpBuff = new PVPBuff();
                                    pvpBuff.bufferID = ad.bufferList[j].bufferID;
                                    pvpBuff.bufferPid = ad.bufferList[j].bufferPID;
                                    pvpBuff.bufferRestTime = ad.bufferList[j].GetRestTime();
                                    pvpBuff.bufferSkillID = ad.bufferList[j].bufferSkillID;
                                    pvpBuff.needBind = ad.bufferList[j].needBindEffect;
                                    pvpBattleUnitGameObject.buffs.Add(pvpBuff);
                                }
                            }
                        }
                    }

                    pvpBattleUnitInfo.gos.Add(pvpBattleUnitGameObject);
                }

                // The first army seen with a pid creates its entry, and later armies with that pid
                // append to it, so the list keeps the order in which each pid first appears.
                if (pvpFriendUnitsInfo != null)
                {
                    pvpFriendUnitsInfo.pvpBattleUnitInfo.Add(pvpBattleUnitInfo);

                }
                else
                {
                    pvpFriendUnitsInfo = new PVPFriendUnitsInfo();
                    pvpFriendUnitsInfo.pid = pid;
                    pvpFriendUnitsInfo.pvpBattleUnitInfo = new List<PVPBattleUnitInfo>();
                    pvpFriendUnitsInfo.pvpBattleUnitInfo.Add(pvpBattleUnitInfo);
                    pvpFriendUnitsInfoList.Add(pvpFriendUnitsInfo);
                }
            }
            return pvpFriendUnitsInfoList;
        }
        return null;
    }
}
