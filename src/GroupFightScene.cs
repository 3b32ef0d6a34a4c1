/*
 * Drives the group-battle map scene: it loads the scene, spawns base and resource point models,
 * and keeps a fixed pool of tank models that stand for fight units. Network and data calls from
 * elsewhere go through the static instance to create, move, reorient and remove units, while two
 * endless coroutines make some firing units shoot each second and redraw the attack arrows for the
 * selected base or resource point every three seconds. Unit models move between an idle list and a
 * work list, so a model is shown only while it sits in the work list or is the player's own model.
 * Position data is 2D, and its x and y become world x and z at a fixed height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GroupFightScene : MonoBehaviour {

	/// <summary>
	/// Scene asset name passed to Common.LoadSceneModel in Start.
	/// </summary>
	private const string SceneFileName = "juntuan";

    public Camera uiCamera;

    /// <summary>
    /// Assigned in the inspector. The shown code never reads them.
    /// </summary>
    public Transform p0;
    public Transform p1;
    public Transform p2;
    public Transform p3;

    public FightCamera fightCamera;

	/// <summary>
	/// Parent transform for every tank model and every arrow clone.
	/// </summary>
	public Transform fightUnitManager;
	public Transform resPointManager;
	public Transform groupBaseManger;

    /// <summary>
    /// Resource point objects now in use. RemoveResPointOBJ and Clear move them into
    /// idleResPointOBJlist, and UpdateResPoint takes them back out by name.
    /// </summary>
    private List<GameObject> resPointOBJList;
    private List<GameObject> groupBaseOBJList;
    private List<GameObject> idleResPointOBJlist;

    /// <summary>
    /// Pooled non-player unit models waiting to be used. CreateFightUnit takes from the head and
    /// the removal methods append to the tail.
    /// </summary>
    private LinkedList<FightUnitData> idleFightUnitArmyList;
    /// <summary>
    /// Models now bound to a FightUnit. Every node here has a non-null fightUnit, because
    /// UpdateFightUnitPosition, CheckArmyFire and the PID searches dereference it without a check.
    /// </summary>
    private LinkedList<FightUnitData> workFightUnitArmyList;

    /// <summary>
    /// Arrow objects reused by index in both DrawLine overloads. The list only grows, and arrows
    /// not needed on a redraw are hidden.
    /// </summary>
    private List<GameObject> arrowList;

    private const string FightUnitName = "Bigmap_Tank";
    private const string ArrowPath = "Art/Prefab/Effect/gfarrow";
	/// <summary>
	/// Size of the tank pool built in CreateFightUnitModel. The DrawFightUnitArmy overloads also
	/// use it as the total number of units to show.
	/// </summary>
	private int MaxArmyCount = 100;


    private Vector2 touchPositon;
	private Vector2 touchPosition2;
	private int fingerID;
	private Vector2 oldPosition1;
	private Vector2 oldPosition2;
    private float moveSensitivity = 1.35f;
    private bool touchMove = false;
	private bool loadingOver = false;
	private float fingleDis = 0;
	/// <summary>
	/// World Y used for every unit model position and LookAt target, so units turn only around the
	/// vertical axis.
	/// </summary>
	private float height = 2.77f;
	private bool zoom = false;

    /// <summary>
    /// The local player's own unit, kept apart from the pool. Its model is created once in
    /// CreateFightUnitModel and only shown or hidden afterwards.
    /// </summary>
    private FightUnitData myUnit;

	private static GroupFightScene groupFightScene;

    /// <summary>
    /// Pairs a server-side unit record with the scene object that shows it. fightUnit is null while
    /// the model is idle.
    /// </summary>
    public class FightUnitData
    {
        public FightUnit fightUnit;
        public GameObject unitModel;
    }

    /// <summary>
    /// Sets the static instance and builds every collection before any Start runs, because Start
    /// and outside callers use these lists at once.
    /// </summary>
    void Awake()
    {
        groupFightScene = this;
		ProtocolMessage.GetInstance().Reset();

        idleFightUnitArmyList = new LinkedList<FightUnitData>();
        workFightUnitArmyList = new LinkedList<FightUnitData>();

        resPointOBJList = new List<GameObject>();
        groupBaseOBJList = new List<GameObject>();
        idleResPointOBJlist = new List<GameObject>();

        arrowList = new List<GameObject>();
        myUnit = new FightUnitData();
    }

    /// <summary>
    /// Returns the instance from the last Awake. It stays null until then.
    /// </summary>
    public static GroupFightScene GetInstance()
    {
        return groupFightScene;
    }

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
        // Loads the scene geometry on a coroutine, so the model pool below is built before that
        // load finishes.
        StartCoroutine(Common.LoadSceneModel(SceneFileName, false));

        // The UI calls LoadingOver when loading ends, and that is where the map objects get
        // spawned.
        MainUI.GetInstance().groupFightSceneUI.loadingOver = LoadingOver;
        // An empty selection means no base or point has been chosen yet, so the login and map data
        // are requested from the server.
        if (GroupFightData.GetInstance().CurrSelectID == string.Empty)
        {      
            GameServerNetProcess.GetInstance().SendGVGLoginRequest();
            GameServerNetProcess.GetInstance().SendGVGMapRequest();
        }

        SetFightCameraPosition(new Vector3(1016f, 0, 532f));     
        // The pool must exist before the coroutines and network handlers call CreateFightUnit, or
        // no unit can be shown.
        CreateFightUnitModel();

        StartCoroutine(CheckArmyFire());
        StartCoroutine(ReDrawLine());
    }

    /// <summary>
    /// Each second it fires the player's unit if it qualifies, then walks the work list and fires
    /// at most three units whose status is 2 and whose GroupFightTank is out of cooldown. Each unit
    /// that fires moves to the tail, so on the next pass the units that did not fire are reached
    /// first.
    /// </summary>
    IEnumerator CheckArmyFire           /// 增加开火判断，根据自身开火保证，双方阵型必定有一组开火，大地图
        ()
    {
        while(true)
        {
            int idx = 0;
            // The player's unit is checked first and does not count toward the per-pass limit.
            if(myUnit.fightUnit!=null && myUnit.fightUnit.status == 2 && !myUnit.unitModel.GetComponent<GroupFightTank>().InCD)
            {
                myUnit.unitModel.GetComponent<GroupFightTank>().Fire();
            }
            LinkedListNode<FightUnitData> node = workFightUnitArmyList.First;
            while (node!=null)
            {
                if(node.Value.fightUnit.status==2)
                {
                    if (!node.Value.unitModel.GetComponent<GroupFightTank>().InCD)
                    {
                        node.Value.unitModel.GetComponent<GroupFightTank>().Fire();
                        // Moving the node to the tail breaks node.Next, so the next node to visit
                        // is found from a neighbour taken before the move.
                        LinkedListNode<FightUnitData> temp = null;
                        if (node.Previous!=null)
                        {                            
                            // The previous node stays in place, so its Next after the move is the
                            // node that used to follow the fired one. If the fired node was
                            // already last, that Next is the same node again, and on its next
                            // visit it is skipped because it is now in cooldown.
                            temp = node.Previous;
                            workFightUnitArmyList.Remove(node);
                            workFightUnitArmyList.AddLast(node);
                            node = temp.Next;
                        }
                        else if (node.Next!=null)
                        {                          
                            // At the head, the old next node is kept directly, because the head
                            // has no predecessor to anchor on.
                            temp = node.Next;
                            workFightUnitArmyList.Remove(node);
                            workFightUnitArmyList.AddLast(node);
                            node = temp;                        
                        }
                        else
                        {
                            // A single node has nowhere to move to, so the pass ends after it
                            // fires.
                            break;
                        }                     
                        idx++;
                    }
                    else
                    {
                        node = node.Next;
                    }
                }
                else
                {
                    node = node.Next;
                }
                // idx goes up only on a fire, so the pass stops after the third fire. With 10
                // ready units, units 4 to 10 wait for the next second.
                if(idx>2)
                {
                    break;
                }
            }
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// Every three seconds it redraws the arrows for the selected ID. The ID is looked up first as
    /// a resource point and then as a group base, and an ID that matches neither draws nothing.
    /// </summary>
    IEnumerator ReDrawLine()
    {
        while (true)
        {
            string ID = GroupFightData.GetInstance().CurrSelectID;
            if (ID != string.Empty)
            {
                ResPointInfo resPointInfo = GroupFightData.GetInstance().GetResPointInfo(ID);
                if (resPointInfo != null)
                {                   
                    DrawLine(resPointInfo, resPointInfo.resPointFightGraph);
                }
                else
                {
                    GroupBaseInfo groupBaseInfo = GroupFightData.GetInstance().GetGroupBaseinfo(ID);
                    if (groupBaseInfo != null)
                    {
                        DrawLine(groupBaseInfo, groupBaseInfo.groupFightGraph);
                    }                                     
                }
            }
            yield return new WaitForSeconds(3);
        }
    }

    /// <summary>
    /// The player's own unit is only hidden. Any other PID is unlinked from the work list, cleared
    /// and returned to the idle pool, and the search stops at the first match. A PID not in the
    /// work list changes nothing.
    /// </summary>
    public void RemoveFightUnit(string pid)
    {
        if (pid.Equals(Game.GetInstance().Pid))
        {
            myUnit.fightUnit = null;
            myUnit.unitModel.GetComponent<GroupFightTank>().ClearName();
            myUnit.unitModel.SetActive(false);
        }
        else
        {
            LinkedListNode<FightUnitData> node = workFightUnitArmyList.First;
            while (node != null)
            {
                if (node.Value.fightUnit.PID.Equals(pid))
                {
                    LinkedListNode<FightUnitData> temp = null;
                    LinkedListNode<FightUnitData> delNodeTemp = node;
                    // Same neighbour handling as in CheckArmyFire, so that node.Next at the end of
                    // the loop still points into the list after the removal.
                    if (node.Previous != null)
                    {
                        temp = node.Previous;
                        workFightUnitArmyList.Remove(node);
                        node = temp.Next;
                    }
                    else if (node.Next != null)
                    {
                        temp = node.Next;
                        workFightUnitArmyList.Remove(node);
                        node = temp;
                    }
                    else
                    {
                        // For a single node, node is not changed here and the break below ends the
                        // loop.
                        workFightUnitArmyList.Remove(node);
                    }

                    // delNodeTemp keeps the removed node after node has been moved to a neighbour,
                    // so the reset and pool return apply to the right unit.
                    delNodeTemp.Value.fightUnit = null;
                    delNodeTemp.Value.unitModel.GetComponent<GroupFightTank>().ClearName();
                    delNodeTemp.Value.unitModel.SetActive(false);
                    // AddLast accepts the node because Remove has already detached it from the
                    // work list.
                    idleFightUnitArmyList.AddLast(delNodeTemp);
                    break;
                }
                node = node.Next;
            }
        }
    }

    /// <summary>
    /// Sends every work unit back to the idle pool and hides the player's unit. The models stay
    /// alive for reuse.
    /// </summary>
    public void ClearWorkFightUnitList()
    {
        LinkedListNode<FightUnitData> node = workFightUnitArmyList.First;

        while (node != null)
        {         
            node.Value.fightUnit = null;
            node.Value.unitModel.GetComponent<GroupFightTank>().ClearName();
            node.Value.unitModel.SetActive(false);
            LinkedListNode<FightUnitData> temp = node.Next;      
            // The loop always runs from the head, so RemoveFirst removes exactly the current node.
            // temp is taken first because removal clears node.Next.
            workFightUnitArmyList.RemoveFirst();
            idleFightUnitArmyList.AddLast(node);
            node = temp;
        }
        workFightUnitArmyList.Clear();

        myUnit.fightUnit = null;
        // Checked because this can run before CreateFightUnitModel has built the player's model.
        if (myUnit.unitModel != null)
        {
            myUnit.unitModel.GetComponent<GroupFightTank>().ClearName();
            myUnit.unitModel.SetActive(false);
        }
        workFightUnitArmyList.Clear();
    }

    /// <summary>
    /// The player's unit always uses its own model. Any other unit takes the head of the idle pool,
    /// and if all MaxArmyCount models are in use the unit is not drawn. A call with a PID already
    /// in the work list takes a second model, because no duplicate check is made.
    /// </summary>
    public void CreateFightUnit(FightUnit fightUnit)
    {
        if (fightUnit.PID.Equals(Game.GetInstance().Pid))
        {
            myUnit.fightUnit = fightUnit;
            // currPos.y becomes world Z, and the model faces targetPos at the same height.
            myUnit.unitModel.transform.position = new Vector3(fightUnit.currPos.x, height, fightUnit.currPos.y);
            myUnit.unitModel.transform.LookAt(new Vector3(fightUnit.targetPos.x, height, fightUnit.targetPos.y));
            myUnit.unitModel.GetComponent<GroupFightTank>().PID = fightUnit.PID;
            myUnit.unitModel.GetComponent<GroupFightTank>().SetName(fightUnit.groupName, fightUnit.armyName);
            myUnit.unitModel.SetActive(true);
        }
        else
        {
            // With an empty pool the call returns without showing the unit.
            if (idleFightUnitArmyList.Count > 0)
            {
                LinkedListNode<FightUnitData> temp2 = idleFightUnitArmyList.First;
                temp2.Value.fightUnit = fightUnit;
                temp2.Value.unitModel.transform.position = new Vector3(fightUnit.currPos.x, height, fightUnit.currPos.y);
                temp2.Value.unitModel.transform.LookAt(new Vector3(fightUnit.targetPos.x, height, fightUnit.targetPos.y));
                temp2.Value.unitModel.SetActive(true);
                temp2.Value.unitModel.GetComponent<GroupFightTank>().PID = fightUnit.PID;
                temp2.Value.unitModel.GetComponent<GroupFightTank>().SetName(fightUnit.groupName, fightUnit.armyName);
                idleFightUnitArmyList.RemoveFirst();
                workFightUnitArmyList.AddLast(temp2);
            }
        }
    }

    /// <summary>
    /// All positions are refreshed from their data first, then the model with the updated unit's
    /// PID is turned toward its new target. Every work node with that PID is turned, not only the
    /// first one.
    /// </summary>
    public void UpdateFightUnit(FightUnit fightUnit)
    {
        UpdateFightUnitPosition();

        if (fightUnit.PID.Equals(Game.GetInstance().Pid))
        {
            if (myUnit.unitModel != null)
            {
                myUnit.unitModel.transform.LookAt(new Vector3(fightUnit.targetPos.x, height, fightUnit.targetPos.y));
            }
        }
        else
        {
            LinkedListNode<FightUnitData> node = workFightUnitArmyList.First;
            while (node != null)
            {
                if (node.Value.fightUnit.PID.Equals(fightUnit.PID))
                {
                    node.Value.unitModel.transform.LookAt(new Vector3(fightUnit.targetPos.x, height, fightUnit.targetPos.y));
                }    
                node = node.Next;
            }
        }
    }

    /// <summary>
    /// Draws the line.
    /// </summary>
    /// <param name="groupBaseInfo">Group base info.</param>
    /// <param name="graph">Graph.</param>
    public void DrawLine(GroupBaseInfo groupBaseInfo, GroupFightGraph graph)
    {
        // Slot index into arrowList shared by the three loops below, so arrows are numbered across
        // all three kinds. For example, 2 attacked points, 1 attacked group and 3 attackers use
        // slots 0 to 5.
        int arrowIndex = 0;

        // Every pooled arrow is hidden first, so arrows from the previous drawing that are not
        // reused here stay hidden.
        for (int i = 0; i < arrowList.Count; i++)
        {
            arrowList[i].SetActive(false);
        }

        // Arrows for resource points this base attacks start at the base and point at each point's
        // model.
        for (int i = 0; i < graph.attackResPointInfoList.Count; i++)
        {
            if(arrowList.Count > arrowIndex)
            {
                Vector3 tempPos = groupBaseInfo.model.transform.position;
                // Arrows are drawn at a fixed height of 0.5 instead of the model's height.
                tempPos.y = 0.5f;
                arrowList[arrowIndex].transform.position = tempPos;
                GroupFightArrow groupFightArrow = arrowList[arrowIndex].GetComponent<GroupFightArrow>();
                ResPointInfo resPointInfo = GroupFightData.GetInstance().GetResPointInfo(graph.attackResPointInfoList[i].resPintID);
                groupFightArrow.SetTarget(resPointInfo.model);

                arrowList[arrowIndex].SetActive(true);
                arrowIndex++;
            }
            else
            {
                // When the pool runs out, a new arrow is cloned and kept. Here it is set up only
                // when the base model exists, but it is added and counted either way, so slot
                // numbers stay in step.
                GameObject temp = ResourceLoadManage.GetInstance().CloneResource(ArrowPath, Vector3.zero, Quaternion.identity) as GameObject;
                temp.transform.parent = fightUnitManager;  
            
                if(groupBaseInfo.model!=null)
                {
                    Vector3 tempPos = groupBaseInfo.model.transform.position;
                    tempPos.y = 0.5f;
                    temp.transform.position = tempPos;
                    ResPointInfo resPointInfo = GroupFightData.GetInstance().GetResPointInfo(graph.attackResPointInfoList[i].resPintID);
                    GroupFightArrow groupFightArrow = temp.GetComponent<GroupFightArrow>();
                    groupFightArrow.SetTarget(resPointInfo.model);
                }           
                arrowList.Add(temp);
                arrowIndex++;
            }        
        }

        // Arrows for other groups this base attacks run from this base to each target base.
        for (int i = 0; i < graph.attackOtherGroupInfoList.Count; i++)
        {
            if (arrowList.Count > arrowIndex)
            {
                Vector3 tempPos = groupBaseInfo.model.transform.position;
                tempPos.y = 0.5f;
                arrowList[arrowIndex].transform.position = tempPos;
                GroupFightArrow groupFightArrow = arrowList[arrowIndex].GetComponent<GroupFightArrow>();
                GroupBaseInfo targetGroupBaseInfo = GroupFightData.GetInstance().GetGroupBaseinfo(graph.attackOtherGroupInfoList[i].groupID);
                groupFightArrow.SetTarget(targetGroupBaseInfo.model);

                arrowList[arrowIndex].SetActive(true);
                arrowIndex++;
            }
            else
            {
                GameObject temp = ResourceLoadManage.GetInstance().CloneResource(ArrowPath, Vector3.zero, Quaternion.identity) as GameObject;
                temp.transform.parent = fightUnitManager;
                Vector3 tempPos = groupBaseInfo.model.transform.position;
                tempPos.y = 0.5f;
                temp.transform.position = tempPos;
                GroupBaseInfo targetGroupBaseInfo = GroupFightData.GetInstance().GetGroupBaseinfo(graph.attackOtherGroupInfoList[i].groupID);
                GroupFightArrow groupFightArrow = temp.GetComponent<GroupFightArrow>();
                groupFightArrow.SetTarget(targetGroupBaseInfo.model);

                arrowList.Add(temp);
                arrowIndex++;
            }
        }

        // The detack list is drawn in reverse: each arrow starts at that group's base and points
        // at this base.
        for (int i = 0; i < graph.detackGroupInfoList.Count; i++)
        {
            if (arrowList.Count > arrowIndex)
            {
                GroupBaseInfo targetGroupBaseInfo = GroupFightData.GetInstance().GetGroupBaseinfo(graph.detackGroupInfoList[i].groupID);
                Vector3 tempPos = targetGroupBaseInfo.model.transform.position;
                tempPos.y = 0.5f;
                arrowList[arrowIndex].transform.position = tempPos;
                GroupFightArrow groupFightArrow = arrowList[arrowIndex].GetComponent<GroupFightArrow>();
                groupFightArrow.SetTarget(groupBaseInfo.model);

                arrowList[arrowIndex].SetActive(true);
                arrowIndex++;
            }
            else
            {
                GameObject temp = ResourceLoadManage.GetInstance().CloneResource(ArrowPath, Vector3.zero, Quaternion.identity) as GameObject;
                temp.transform.parent = fightUnitManager;
                GroupBaseInfo targetGroupBaseInfo = GroupFightData.GetInstance().GetGroupBaseinfo(graph.detackGroupInfoList[i].groupID);
                if (targetGroupBaseInfo.model != null)
                {
                    Vector3 tempPos = targetGroupBaseInfo.model.transform.position;
                    tempPos.y = 0.5f;
                    temp.transform.position = tempPos;
                    GroupFightArrow groupFightArrow = temp.GetComponent<GroupFightArrow>();
                    groupFightArrow.SetTarget(groupBaseInfo.model);
                }
                arrowList.Add(temp);
                arrowIndex++;
            }
        }
    }

    /// <summary>
    /// One arrow per fighting group, from each group's base to this resource point. It reuses pool
    /// slots by index and clones arrows past the end of the pool.
    /// </summary>
    public void DrawLine(ResPointInfo resPointInfo, ResPointFightGraph graph)
    {
        int arrowSize = graph.fightGroupInfoList.Count;
        for (int i = 0; i < arrowList.Count; i++)
        {
            arrowList[i].SetActive(false);
        }

        for (int i = 0; i < arrowSize; i++)
        {
            GroupBaseInfo groupBaseInfo = GroupFightData.GetInstance().GetGroupBaseinfo(graph.fightGroupInfoList[i].groupID);

            if (arrowList.Count > i)
            {
                // The reuse branch reads groupBaseInfo.model without a null check, unlike the
                // clone branch below.
                Vector3 tempPos = groupBaseInfo.model.transform.position;
                tempPos.y = 0.5f;
                arrowList[i].transform.position = tempPos;
                GroupFightArrow groupFightArrow = arrowList[i].GetComponent<GroupFightArrow>();
                groupFightArrow.SetTarget(resPointInfo.model);

                arrowList[i].SetActive(true);
            }
            else
            {
                GameObject temp = ResourceLoadManage.GetInstance().CloneResource(ArrowPath, Vector3.zero, Quaternion.identity) as GameObject;
                temp.transform.parent = fightUnitManager;      

                if(groupBaseInfo.model !=null)
                {
                    Vector3 tempPos = groupBaseInfo.model.transform.position;
                    tempPos.y = 0.5f;
                    temp.transform.position = tempPos;
                    GroupFightArrow groupFightArrow = temp.GetComponent<GroupFightArrow>();
                    groupFightArrow.SetTarget(resPointInfo.model);
                }
                arrowList.Add(temp);
            }        
        }      
    }

	/// <summary>
	/// Draws the fight unit army.
	/// </summary>
	/// <param name="graph">Graph.</param>
	public void DrawFightUnitArmy(GroupFightGraph graph)
	{
		// Chooses which units to show for a group base, within MaxArmyCount models. If the base is
		// under attack, each attacker gets an equal share split between units with status 2 and
		// units with status 1 or 3, and leftover capacity goes to this base's own attacking units.
		// If it is not under attack, up to 25 plus 25 of its own attacking units are shown.
		int attackSize = graph.detackGroupInfoList.Count;

		if (attackSize > 0)
		{
			// Integer share per attacker, with no remainder spread: with 3 attackers, 100/3 = 33,
			// so 99 slots are planned here.
			int armyCount = MaxArmyCount / attackSize;
			List<int> eachArmyCountList = new List<int>();

			for (int i = 0; i < attackSize; i++)
			{
				eachArmyCountList.Add(armyCount);
			}

			// Always true here, because attackSize is above 0 and the list holds one entry per
			// attacker.
			if (eachArmyCountList.Count > 0)
			{
				int countTmp = eachArmyCountList[0];
				int idleCount = 0;
				int walkCount = 0;

				if (countTmp == 1)
				{
					idleCount = 1;
					walkCount = 0;
				}
				else
				{
					// The odd unit goes to the status-2 group. A share of 33 gives idleCount 17
					// and walkCount 16.
					idleCount = countTmp / 2 + countTmp % 2;
					walkCount = countTmp / 2;
				}

				// Counts units actually created for attackers, so the capacity left for this
				// base's own units can be worked out.
				int idlePointCount = 0;
				
				for (int j = 0; j < attackSize; j++)
				{
					List<string> fightUnitPidList = GetFightUnitPidList(graph.detackGroupInfoList[j].fightUnitPIDList);
					List<string> walkUnitPidList = GetWalkUnitPidList(graph.detackGroupInfoList[j].fightUnitPIDList);

					int attackFierCount = 0;

					for (int k = 0; k < idleCount; k++)
					{
						if (fightUnitPidList.Count > k)
						{
							string pid = fightUnitPidList[k];
							CreateFightUnit(GroupFightData.GetInstance().GetFightUnit(pid));
							attackFierCount++;
							idlePointCount++;
						}
					}
					
					// Status-2 slots left unfilled pass to the walk quota. walkCount is not reset
					// between attackers, so each attacker's walk quota includes the shortfalls of
					// earlier ones: with 17 planned and only 5 firing units, the next walk quota
					// is 16 + 12 = 28.
					walkCount = walkCount + (idleCount - attackFierCount);    
					
					for (int k = 0; k < walkCount; k++)
					{
						if (walkUnitPidList.Count > k)
						{
							string pid = walkUnitPidList[k];                               
							CreateFightUnit(GroupFightData.GetInstance().GetFightUnit(pid));
							idlePointCount++;
						}
					}
				}

				// Example: with attackers placing 60 units, 40 are left, split into 20 status-2
				// and 20 walk slots from this base's attacks on points and groups.
				int idleArmyCount = MaxArmyCount - idlePointCount;

				if (idleArmyCount > 0)
				{
					List<string> idlePidList = new List<string>();

					for (int t = 0; t < graph.attackResPointInfoList.Count; t++)
					{
						idlePidList.AddRange(graph.attackResPointInfoList[t].fightUnitPIDList);
					}
					for (int t = 0; t < graph.attackOtherGroupInfoList.Count; t++)
					{
						idlePidList.AddRange(graph.attackOtherGroupInfoList[t].fightUnitPIDList);
					}

					List<string> fightUnitPidList = GetFightUnitPidList(idlePidList);
					List<string> walkUnitPidList = GetWalkUnitPidList(idlePidList);

					// Same split as above: the odd unit goes to the status-2 group, so 41 left
					// gives 21 and 20.
					if (idleArmyCount == 1)
					{
						idleCount = 1;
						walkCount = 0;
					}
					else
					{
						idleCount = idleArmyCount / 2 + idleArmyCount % 2;
						walkCount = idleArmyCount / 2;
					}

					int idleAttackFierCount = 0;

					for (int i = 0; i < idleCount; i++)
					{
						if (fightUnitPidList.Count > i)
						{
							string pid = fightUnitPidList[i];

							CreateFightUnit(GroupFightData.GetInstance().GetFightUnit(pid));
							idleAttackFierCount++;
						}
					}

					walkCount = walkCount + (idleCount - idleAttackFierCount); 

					for (int i = 0; i < walkCount; i++)
					{
						if (walkUnitPidList.Count > i)
						{
							string pid = walkUnitPidList[i];
							CreateFightUnit(GroupFightData.GetInstance().GetFightUnit(pid));
						}
					}
				}
			}
		}
		else
		{
			// No attackers: this base's own units from both attack lists are gathered, and up to
			// 25 with status 2 and 25 others are shown. Status-2 slots left empty add to the walk
			// limit.
			List<string> pidList = new List<string>();

			for (int t = 0; t < graph.attackResPointInfoList.Count; t++)
			{
				pidList.AddRange(graph.attackResPointInfoList[t].fightUnitPIDList);
			}
			for (int t = 0; t < graph.attackOtherGroupInfoList.Count; t++)
			{
				pidList.AddRange(graph.attackOtherGroupInfoList[t].fightUnitPIDList);
			}

			List<string> fightUnitPidList = GetFightUnitPidList(pidList);
			List<string> walkUnitPidList = GetWalkUnitPidList(pidList);

			// A fixed half-and-half split of 50. That total is within the pool size of 100.
			int idleCount = 25;
			int walkCount = 25;

			int attackFierCount = 0;

			for (int i = 0; i < idleCount; i++)
			{
				if (fightUnitPidList.Count > i)
				{
					string pid = fightUnitPidList[i];          
					CreateFightUnit(GroupFightData.GetInstance().GetFightUnit(pid));
					attackFierCount++;
				}
			}
           
			walkCount = walkCount + (idleCount - attackFierCount);             
            for (int i = 0; i < walkCount; i++)
			{
				if (walkUnitPidList.Count > i)
				{
					string pid = walkUnitPidList[i];						
					CreateFightUnit(GroupFightData.GetInstance().GetFightUnit(pid));
				}
			}
		}
    }

	/// <summary>
	/// Keeps the PIDs whose unit exists in GroupFightData and has status 2, in input order. Unknown
	/// PIDs are skipped, and duplicates in the input stay duplicated.
	/// </summary>
	public List<string> GetFightUnitPidList(List<string> pidList)
	{
		List<string> tempList = new List<string>();

        for (int i = 0; i<pidList.Count;i++)
        {
            FightUnit fightUnit = GroupFightData.GetInstance().GetFightUnit(pidList[i]);
			
            if(fightUnit!=null)
            {
                if(fightUnit.status == 2)
                {
                    tempList.Add(fightUnit.PID);
                }
            }
        }

		return tempList;
	}

	/// <summary>
	/// Same filter as GetFightUnitPidList but keeps status 1 or 3, so the two lists never share a
	/// unit.
	/// </summary>
	private List<string> GetWalkUnitPidList(List<string> pidList)
	{
		List<string> tempList = new List<string>();
		
		for (int i = 0; i<pidList.Count;i++)
		{
            FightUnit fightUnit = GroupFightData.GetInstance().GetFightUnit(pidList[i]);
			
            if(fightUnit!=null)
            {
                if(fightUnit.status == 1 || fightUnit.status == 3)
                {
                    tempList.Add(fightUnit.PID);
                }
            }
		}
		
		return tempList;
	}

	/// <summary>
	/// Draws the fight unit army.
	/// </summary>
	/// <param name="graph">Graph.</param>
	public void DrawFightUnitArmy(ResPointFightGraph graph)
	{
     // Splits MaxArmyCount across the groups fighting at a resource point. The remainder goes one
     // each to the first groups, so 3 groups get 34, 33 and 33.
     int attackSize = graph.fightGroupInfoList.Count;
		
		if (attackSize > 0)
		{
			int armyCount = MaxArmyCount / attackSize;
			int surplus = MaxArmyCount % attackSize;
			List<int> eachArmyCountList = new List<int>();
			
			for (int i = 0; i < attackSize; i++)
			{
				eachArmyCountList.Add(armyCount);
			}
			
			for (int i = 0; i < surplus; i++)
			{
				eachArmyCountList[i] = eachArmyCountList[i] + 1;
			}
			
			for (int i = 0; i < attackSize; i++)
			{
				List<string> fightUnitPidList = GetFightUnitPidList(graph.fightGroupInfoList[i].fightUnitPIDList);
				List<string> walkUnitPidList = GetWalkUnitPidList(graph.fightGroupInfoList[i].fightUnitPIDList);
			
				if (eachArmyCountList[i] > 0)
				{
					// Each share is halved and the odd unit goes to the status-2 side: 33 gives
					// idle 17 and walk 16, and 34 gives 17 and 17.
					int countTmp = eachArmyCountList[i] / 2;
					int idleCount = countTmp;
					int walkCount = countTmp;

					if (eachArmyCountList[i] % 2 == 1)
					{
						idleCount++;
					}
					
					// If a group has too few status-2 units, the shortfall goes to the walk side:
					// 10 firing units against 17 makes walkCount 16 + 7 = 23. Otherwise, if there
					// are too few walkers, their shortfall goes to the status-2 side. Only one
					// side is ever adjusted.
					if (fightUnitPidList.Count <= idleCount)
					{
						int tmp = idleCount - fightUnitPidList.Count;
						walkCount = walkCount + tmp;
					}
					else if (walkUnitPidList.Count <= walkCount)
					{
						int tmp = walkCount - walkUnitPidList.Count;
						idleCount = idleCount + tmp;
					}
					
					for (int j = 0; j < idleCount; j++)
					{
						if (fightUnitPidList.Count > j)
						{
							string pid = fightUnitPidList[j];          
							CreateFightUnit(GroupFightData.GetInstance().GetFightUnit(pid));
						}
					}
					
					for (int j = 0; j < walkCount; j++)
					{
						if (walkUnitPidList.Count > j)
						{
							string pid = walkUnitPidList[j];						
							CreateFightUnit(GroupFightData.GetInstance().GetFightUnit(pid));
						}
					}
				}
			}
		}
    }
	
	/// <summary>
	/// Draws the new fight unit.
	/// </summary>
	/// <param name="pid">Pid.</param>
	public void DrawNewFightUnit(string pid)
	{
		CreateFightUnit(GroupFightData.GetInstance().GetFightUnit(pid));
	}
    
    /// <summary>
    /// Moves the player's model and every work-list model to its unit's current position. Runs
    /// every LateUpdate and also inside UpdateFightUnit.
    /// </summary>
    private void UpdateFightUnitPosition()
    {
        if (myUnit.fightUnit!=null)
        {      
            myUnit.unitModel.transform.position = new Vector3(myUnit.fightUnit.currPos.x, height, myUnit.fightUnit.currPos.y);
        }

		LinkedListNode<FightUnitData> node = workFightUnitArmyList.First;

		while (node != null)
		{         
			node.Value.unitModel.transform.position = new Vector3(node.Value.fightUnit.currPos.x, height, node.Value.fightUnit.currPos.y);
			node = node.Next;
		}
    }

    /// <summary>
    /// Builds one model for the player and MaxArmyCount pooled models, all inactive under
    /// fightUnitManager. A failed clone in the loop is skipped, so the pool can end up smaller than
    /// 100.
    /// </summary>
    public void CreateFightUnitModel()
    {
        // The player's model is not null-checked, unlike the pool clones below.
        GameObject temp2 = ResourceLoadManage.GetInstance().CloneResource2(FightUnitName, Vector3.zero, Quaternion.identity) as GameObject;
        myUnit.unitModel = temp2;
		myUnit.unitModel.transform.parent = fightUnitManager;
		myUnit.unitModel.SetActive(false);

        for (int i = 0; i < MaxArmyCount; i++)
        {
            GameObject temp = ResourceLoadManage.GetInstance().CloneResource2(FightUnitName, Vector3.zero, Quaternion.identity) as GameObject;
            if (temp != null)
            {
                temp.transform.parent = fightUnitManager;
                temp.SetActive(false);
                FightUnitData fightUnitData = new FightUnitData();
                fightUnitData.fightUnit = null;
                fightUnitData.unitModel = temp;
                idleFightUnitArmyList.AddLast(fightUnitData);
            }
        }
    }

	/// <summary>
	/// Sets the fight camera position.
	/// </summary>
	/// <param name="pos">Position.</param>
    public void SetFightCameraPosition(Vector3 pos)
    {
        // Sets the camera's spawn point. Start uses a fixed map coordinate.
        fightCamera.BornPoint = pos;
    }

	/// <summary>
	/// Lates the update.
	/// </summary>
	void LateUpdate () 
	{
        // Runs after every Update, so models follow the latest data-driven positions each frame.
        UpdateFightUnitPosition();
    }

	/// <summary>
	/// Shows the game object.
	/// </summary>
	/// <param name="obj">Object.</param>
    private void ShowGameObject(Transform obj)
    {
       
        // Each child of obj is active only while its position passes
        // GroupFightData.IsPointInViewPort against Camera.main.
        for (int i = 0; i < obj.childCount; i++)
        {         
            if (!GroupFightData.IsPointInViewPort(obj.GetChild(i).position, Camera.main))
            {
                obj.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                obj.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

	/// <summary>
	/// Loadings the over.
	/// </summary>
    public void LoadingOver()
	{
		// Called through the UI hook from Start, after the scene load ends.
		loadingOver = true;
		fightCamera.IsGroupFightScene = true;
        fightCamera.minDistance = 80;

        // An empty selection means the first entry: the map is spawned, the player's base is
        // selected, and its guild, battle history and armies at its position are requested. A
        // later entry instead re-spawns the map, shows the player's base and points the camera at
        // it.
        if(GroupFightData.GetInstance().CurrSelectID == string.Empty)
        {
            GetInstance().ShowMap();
            GroupFightData.GetInstance().CurrSelectID = GroupFightData.GetInstance().OwnGroupBaseinfo.ID;
            GameServerNetProcess.GetInstance().SendGuildMessageRequest(GroupFightData.GetInstance().OwnGroupBaseinfo.ID);
            GameServerNetProcess.GetInstance().SendGVGBattleHistoriesRequest(GroupFightData.GetInstance().OwnGroupBaseinfo.ID);
            GameServerNetProcess.GetInstance().SendQueryArmiesByPointRequest(GroupFightData.GetInstance().OwnGroupBaseinfo.posID);
        }       
        else
        {
            ShowMap();
            GroupFightData.GetInstance().ShowOwnGroupBase();
            LookTargetPos(GroupFightData.GetInstance().OwnGroupBaseinfo.pos);
        }
    }   

	/// <summary>
	/// Creates the group base.
	/// </summary>
	/// <returns>The group base.</returns>
    public IEnumerator CreateGroupBase()
    {
        // Spawns one base per frame. yield return 1 waits a frame, so the bases appear over
        // several frames instead of stalling one.
        List<GroupBaseInfo> groupBaseInfoList = GroupFightData.GetInstance().GetGroupBaseInfoList();
        for (int i = 0; i < groupBaseInfoList.Count; i++)
        {
            // Bases are placed on the terrain surface below their 2D position, then lifted by 3
            // units.
            Vector3 pos = Common.GetTerrainSurfacePoint(new Vector3(groupBaseInfoList[i].pos.x, 0, groupBaseInfoList[i].pos.y));
            pos.y = pos.y + 3f;

            GameObject groupBaseOBJ = ResourceLoadManage.GetInstance().CloneResource2(groupBaseInfoList[i].modelName, pos, Quaternion.identity) as GameObject;
            groupBaseOBJ.transform.parent = groupBaseManger;
            groupBaseInfoList[i].model = groupBaseOBJ;
            groupBaseInfoList[i].model.transform.position = pos;

            // Lightmap index and scale-offset come from GetLightMapInfo by model name, so the
            // instantiated mesh gets the baked lighting for that model.
            BigmapLightMapInfo lightMapInfo = GroupFightData.GetInstance().GetLightMapInfo(groupBaseInfoList[i].modelName);
            groupBaseOBJ.GetComponent<Renderer>().lightmapIndex = lightMapInfo.index;
            groupBaseOBJ.GetComponent<Renderer>().lightmapScaleOffset = lightMapInfo.lightMapInfo;
            // GroupBase gets only the ID, so it reads its other data by that ID. UpdateGroupBase
            // sends the same call again to refresh it.
            groupBaseOBJ.GetComponent<GroupBase>().SetData(groupBaseInfoList[i].ID);

            groupBaseOBJ.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            groupBaseOBJList.Add(groupBaseOBJ);

            yield return 1;
        }      
    }

    public void UpdateGroupBase(GroupBaseInfo groupBaseInfo)
    {
        if (groupBaseInfo.model!=null)
        {
            groupBaseInfo.model.GetComponent<GroupBase>().SetData(groupBaseInfo.ID);
        }
    }

    /// <summary>
    /// Places one resource point per frame through UpdateResPoint.
    /// </summary>
    public IEnumerator CreateResPoint()
    {
        List<ResPointInfo> resPointInfoList = GroupFightData.GetInstance().GetResPointInfoList();
	
        for (int i = 0; i < resPointInfoList.Count; i++)
        {
            ResPointInfo resPointInfo = resPointInfoList[i];
            // resPointInfo is a local copy of the list element, so a ref that reassigns it cannot
            // change what the list holds. Setting members such as model is what the rest of the
            // code relies on.
            UpdateResPoint(ref resPointInfo);           
            yield return 1;
        }
	}

    /// <summary>
    /// Finds the first live object whose ResPoint ID matches, resets it and moves it to the idle
    /// pool for reuse. It returns at once if the info has no model.
    /// </summary>
    public void RemoveResPointOBJ(ResPointInfo resPointInfo)
    {
        if (resPointInfo.model != null)
        {
            for (int i = 0; i < resPointOBJList.Count; i++)
            {
                if (resPointOBJList[i].GetComponent<ResPoint>().ID == resPointInfo.ID)
                {
                    resPointOBJList[i].GetComponent<ResPoint>().Reset();
                    idleResPointOBJlist.Add(resPointOBJList[i]);
                    // RemoveAt comes after the Add, and the loop stops at once, so the index shift
                    // never skips an item.
                    resPointOBJList.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public void UpdateResPointFight(ResPointInfo resPointInfo)
    {     
        if(resPointInfo.model !=null)
        {
            resPointInfo.model.GetComponent<ResPoint>().SetData(resPointInfo.ID, resPointInfo.level, resPointInfo.name, resPointInfo.isFighted);
        }
    }

    /// <summary>
    /// Binds a resource point to a scene object, reusing an idle object with the same model name if
    /// there is one and otherwise cloning a new one.
    /// </summary>
    public void UpdateResPoint(ref ResPointInfo resPointInfo)
    {
        PointPos pointPos = GroupFightData.GetInstance().GetResPointPos(resPointInfo.posID);
        Vector3 pos = Common.GetTerrainSurfacePoint(new Vector3(pointPos.pos.x, 0, pointPos.pos.y));
        // Points sit 4.15 above the terrain surface.
        pos.y = pos.y + 4.15f;

        for (int i = 0; i < idleResPointOBJlist.Count; i++)
        {
            // Matching works because new clones are renamed to modelName below, so only objects of
            // the same model type are reused. A reused object keeps its parent and lightmap from
            // when it was created.
            if (idleResPointOBJlist[i].name==resPointInfo.modelName)
            {             
                resPointInfo.model = idleResPointOBJlist[i];
                resPointInfo.model.transform.position = pos;
                idleResPointOBJlist[i].GetComponent<ResPoint>().SetData(resPointInfo.ID, resPointInfo.level, resPointInfo.name, resPointInfo.isFighted);
                idleResPointOBJlist[i].SetActive(true);
                resPointOBJList.Add(idleResPointOBJlist[i]);
                idleResPointOBJlist.RemoveAt(i);
                return;
            }
        }

        GameObject resPointOBJ = ResourceLoadManage.GetInstance().CloneResource2(resPointInfo.modelName, pos, Quaternion.identity) as GameObject;

        // The name is set before the lightmap lookup, which reads it, and before any later reuse
        // by name.
        resPointOBJ.name = resPointInfo.modelName;

        resPointInfo.model = resPointOBJ;

        resPointInfo.model.transform.parent = resPointManager;

        BigmapLightMapInfo lightMapInfo = GroupFightData.GetInstance().GetLightMapInfo(resPointOBJ.name);
        resPointOBJ.GetComponent<Renderer>().lightmapIndex = lightMapInfo.index;
        resPointOBJ.GetComponent<Renderer>().lightmapScaleOffset = lightMapInfo.lightMapInfo;
        resPointInfo.model.transform.position = pos;
        resPointOBJ.GetComponent<ResPoint>().SetData(resPointInfo.ID, resPointInfo.level, resPointInfo.name, resPointInfo.isFighted);
        resPointOBJList.Add(resPointOBJ);

    }

	/// <summary>
	/// Looks the target position.
	/// </summary>
	/// <param name="pos">Position.</param>
	public void LookTargetPos(Vector2 pos)
	{
	    // Map y becomes world Z, and the camera looks at ground level (Y = 0).
	    fightCamera.LookAt = new Vector3(pos.x, 0, pos.y);
	}

    /// <summary>
    /// Plaies the explode audio.
    /// </summary>
    public void PlayExplodeAudio()
    {
        fightCamera.PlayAudio("Explode");
    }

	/// <summary>
	/// Shows the map.
	/// </summary>
    public void ShowMap()
    {
		// Both coroutines run at the same time, spawning one point and one base per frame.
		StartCoroutine(CreateResPoint());
		StartCoroutine(CreateGroupBase());
    }

    /// <summary>
    /// Sends every live resource point back to the idle pool and hides all arrows. Bases and unit
    /// models are not touched.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < resPointOBJList.Count; i++)
        {
            resPointOBJList[i].GetComponent<ResPoint>().Reset();
            idleResPointOBJlist.Add(resPointOBJList[i]);
        }
        resPointOBJList.Clear();

        for (int i = 0; i < arrowList.Count; i++)
        {
            arrowList[i].SetActive(false);
        }	
    }
}
