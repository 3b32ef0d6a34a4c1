/*
 * Runs one battle scene from loading to result and serves as the hub that other battle scripts
 * reach through MainUI.fightUI. Start loads the scene models; once they are in, InitFightInfo
 * builds the level for the current mode and starts the first task. Tasks then advance through
 * NextTask, and their plots play through SetPlots and NextPlot. Every unit made through
 * CreateGroup or AdoptUnit is recorded in shared maps (unit to group id, unit to side,
 * "side/groupID" to group object). RegisterUnit reads those maps to hand each unit, and each group
 * once, to the manager of its side; units born while the level is being built wait in
 * unregisteredList until their task starts. Taps become move or attack orders for the selected
 * groups, and ShowFightResult turns the server's result reply into the win or defeat panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CSProtoData;

/// <summary>
/// Battle scene controller and HUD, reached through MainUI.fightUI. It loads the scene models,
/// builds the level from its fight info (tasks, strong points, fields, spawn points, units), runs
/// the tasks and their plots, spawns the units of both sides, moves the camera, shows damage
/// numbers and, at the end, the win or defeat panel with ReFight and Close.
/// Unit sides: 1 player, 2 enemy, 3 friend.
/// </summary>
public class FightUI : MonoBehaviour
{
    /// <summary>
    /// Callback that Update invokes every ClockTime seconds for as long as clockEventFunc is set.
    /// </summary>
    public delegate void ClockEventFunc();

    private const string StrongPointPath = "Art/Prefab/Fight/StrongPoint";
    private const string FieldPath = "Art/Prefab/Fight/Field";
    private const string EndingFieldPath = "Art/Prefab/Fight/EndingField";
    private const string HurtNumberPath = "Art/UI/Fight/HurtNumber";
    private const string AttackTargetAudio = "AttackTarget";
    private const string TeamMoveAudio = "TeamMove";
    /// <summary>
    /// Seconds between clock events. The clock is measured with RealTime.deltaTime, so it keeps
    /// counting while Time.timeScale is 0 during plots.
    /// </summary>
    private const float ClockTime = 3f;
    /// <summary>
    /// World units between neighbouring groups in a spawned row, and the ring step used by
    /// GetCrowdMovePos.
    /// </summary>
    private const float GroupSpace = 6f;

    /// <summary>
    /// Offline mode: monsters come from the local tables and no result is sent.
    /// </summary>
    public bool testFightUI;
    /// <summary>
    /// 1 for PVE battles, 2 for the real-time battles (PVP components on the units).
    /// </summary>
    public int fightMode = 1;
    /// <summary>
    /// Fight info (SceneSetting) and model file of a scene that is not a campaign level.
    /// </summary>
    public string fightInfoFileName;
    public string sceneModelName;

    public AudioSource audioSource;
    public AudioSource audioEffectSource;
    public AudioSource armyAudioSource;
    public FightCamera fightCamera;
    public UIProgressBar loadingProgress;
    public GameObject loadingContainer;
    public GameObject uiControlPanel;
    public GameObject fightUIContainer;
    public GameObject newPlayerSectionImage;
    public GameObject fightWin;
    public GameObject fightFall;
    public GameObject tickAnthor;
    public UILabel timeLabel;
    public UILabel taskDescLabel;
    public UILabel winConditionLabel;
    public GameObject plotContainer;
    public UISprite plotIconSprite;
    public UILabel plotNameLabel;
    public UILabel plotTextLabel;
    public YaoGan yaoGan;

    /// <summary>
    /// Army UI item the finger is on (set by the real-time battle screens); a tap then does not
    /// give orders.
    /// </summary>
    public GameObject UIhoverObject;
    /// <summary>
    /// While this is non-null, Update calls it once per ClockTime. Setting it to null stops the
    /// calls but leaves clockTime at whatever it had reached.
    /// </summary>
    public ClockEventFunc clockEventFunc;

    /// <summary>
    /// Born point remembered by SetFightCameraPosition so that CameraResetPosition can return to
    /// it.
    /// </summary>
    private Vector3 fightCameraPosition;
    /// <summary>
    /// Selected group ids in selection order; the last entry is the current one.
    /// AddSelectSoliderGroupID keeps the entries unique.
    /// </summary>
    private List<string> selectSoliderGroupIDList = new List<string>();
    private List<Plot> plotList = new List<Plot>();
    private int plotIndex;
    /// <summary>
    /// Starts at -1 so the first NextTask picks child 0 of TaskManager.
    /// </summary>
    private int taskIndex = -1;
    /// <summary>
    /// One counter shared by strong point names and non-player group ids, so every name or id that
    /// takes a suffix from it gets a different one.
    /// </summary>
    private int groupCount;
    /// <summary>
    /// True only while Common.InitFightLevel and Common.InitNPC run inside InitFightInfo. During
    /// that time BornUnit defers registration instead of registering at once.
    /// </summary>
    private bool creatingLevel;
    private float clockTime;
    /// <summary>
    /// Filled by CreateGroup and AdoptUnit. RegisterUnit ignores any unit that has no entry here.
    /// </summary>
    private Dictionary<GameObject, string> unitGroupList = new Dictionary<GameObject, string>();
    /// <summary>
    /// Keyed "side/groupID", so a player group "101" and an enemy group "101" stay apart, for
    /// example "1/101" and "2/101".
    /// </summary>
    private Dictionary<string, GameObject> groupOBJList = new Dictionary<string, GameObject>();
    private Dictionary<GameObject, int> unitSideList = new Dictionary<GameObject, int>();
    /// <summary>
    /// Level units waiting for their task; NextTask registers the ones found under the task object
    /// it activates.
    /// </summary>
    private List<GameObject> unregisteredList = new List<GameObject>();
    /// <summary>
    /// Group keys already handed to a manager. CreateGroup removes a key when it builds a fresh
    /// group object, so the new object is registered again.
    /// </summary>
    private HashSet<string> registeredGroupList = new HashSet<string>();
    /// <summary>
    /// NPCs by name. A later NPC with the same name replaces the earlier entry.
    /// </summary>
    private Dictionary<string, GameObject> npcList = new Dictionary<string, GameObject>();

    void Awake()
    {
        // Makes this instance the one that other scripts reach through MainUI.fightUI.
        MainUI.GetInstance().fightUI = this;
    }

    void OnDestroy()
    {
        // Clears the reference only if it still points here, so destroying an older instance does
        // not unset a newer one that registered in its own Awake.
        if (MainUI.GetInstance().fightUI == this)
        {
            MainUI.GetInstance().fightUI = null;
        }
    }

    void Start()
    {
        // Undoes a pause (NextPlot sets the scale to 0), so the battle starts running.
        Time.timeScale = 1;
        if (yaoGan != null)
        {
            yaoGan.SetFightUI(this);
        }
        // A campaign level takes its model file from the level table; every other mode uses
        // sceneModelName.
        string modelName = sceneModelName;
        LevelInfo level = GetCampaignLevel();
        if (level != null)
        {
            LevelTableRecord record;
            Table.GetLevelInfo(level.levelID, out record);
            modelName = record.SceneResFileName;
        }
        // When the models are loaded, the coroutine calls InitFightInfo.
        StartCoroutine(Common.LoadSceneModel(modelName, true));
    }

    void Update()
    {
        if (clockEventFunc != null)
        {
            // Unscaled time, so clock events still fire while a plot has paused the battle.
            clockTime += RealTime.deltaTime;
            if (clockTime >= ClockTime)
            {
                // The clock restarts at 0 instead of carrying the overshoot, so the events drift
                // by up to one frame each time.
                clockTime = 0;
                clockEventFunc();
            }
        }
        // Orders are given on release of the button or touch. A release over NGUI
        // (UICamera.hoveredObject) or over an army UI item is skipped, and so is any release when
        // no main camera exists, because GiveOrder casts its ray from Camera.main.
        if (Input.GetMouseButtonUp(0) && UIhoverObject == null && UICamera.hoveredObject == null && Camera.main != null)
        {
            GiveOrder(Input.mousePosition);
        }
    }

    #region level

    /// <summary>
    /// Called by Common.LoadSceneModel when the models are in: builds the level from its fight
    /// info (a campaign level's from the level table), lets the mode's scene script put its units
    /// in, closes the loading screen and starts the first task. Real-time battles are driven by
    /// PVPSystem.
    /// </summary>
    public void InitFightInfo()
    {
        FightLevel fightLevel = FightLevel.GetInstance();
        FightLevel.LevelType levelType = fightLevel.levelType;
        string infoName = fightInfoFileName;
        // levelID stays 0 for every mode except a campaign level. GetLevelPlots and InitFightLevel
        // below receive that 0.
        int levelID = 0;
        LevelInfo level = GetCampaignLevel();
        if (level != null)
        {
            levelID = level.levelID;
            LevelTableRecord record;
            Table.GetLevelInfo(levelID, out record);
            infoName = record.SceneFightInfoFielName;
            MiniMap.GetInstance().SetMiniMap(levelID);
        }
        // The tower mode is built by DiDangQianXian alone. No fight info is read and no plots are
        // fetched for it.
        if (levelType == FightLevel.LevelType.PVEPATA)
        {
            DiDangQianXian.GetInstance().Init();
            DiDangQianXian.GetInstance().StartGame();
        }
        else if (levelType == FightLevel.LevelType.STADIUM)
        {
            Stadium.GetInstance().CreatePlayerActor();
            Stadium.GetInstance().CreateEnemy();
            ActorManager.GetInstance().StopAI();   // both sides wait out the countdown, after which Stadium starts their AI
            EmenyManager.GetInstance().StopAI();
            Stadium.GetInstance().StartGame();
            DuoQi.GetInstance().Init();
            DuoQi.GetInstance().StartGame();   // its countdown lets FindFlag send the groups to the flags
        }
        else if (levelType != FightLevel.LevelType.PVP)
        {
            fightLevel.GetLevelPlots(levelID);
            // Units born inside InitFightLevel and InitNPC are queued, not registered, until
            // NextTask activates their task.
            creatingLevel = true;
            Common.InitFightLevel(infoName, levelID, (int)levelType);
            if (levelType == FightLevel.LevelType.NEWPLAYER)
            {
                // Tutorial NPCs come from a second fight info file, named like the first one with
                // "NPC" appended.
                Common.InitNPC(infoName + "NPC");
            }
            // Cleared before the friend army and any later spawns, so those units join their side
            // at once.
            creatingLevel = false;
            if (levelType == FightLevel.LevelType.CROWDCOOPERATION)
            {
                CrowdCooperationFight.GetInstance().CreateFriendArmy();
            }
        }
        // Every mode except the tower refreshes the mini map here.
        if (levelType != FightLevel.LevelType.PVEPATA)
        {
            MiniMap.GetInstance().UpdateMiniMap();
        }
        loadingProgress.value = 1f;
        loadingContainer.SetActive(false);
        if (audioSource != null)
        {
            audioSource.Play();
        }
        // A level with no tasks is left without a task and without plots.
        if (fightLevel.taskCount > 0)
        {
            NextTask();
        }
    }

    /// <summary>
    /// The campaign level being fought, null in other modes and in the offline test mode.
    /// </summary>
    private LevelInfo GetCampaignLevel()
    {
        // Offline test mode counts as having no campaign level, even when the level type is PVE.
        if (testFightUI || FightLevel.GetInstance().levelType != FightLevel.LevelType.PVE)
        {
            return null;
        }
        return LevelData.GetInstance().GetFightLevelInfo();
    }

    /// <summary>
    /// Starts the next task of TaskManager: its units join their sides, its spawn plan goes to
    /// BornUnitManager and its plot plays.
    /// </summary>
    public void NextTask()
    {
        // Tasks are the children of the scene object TaskManager, in child order. When no task is
        // left, taskIndex still moves on, so every later call also returns here.
        GameObject taskManager = GameObject.Find("TaskManager");
        taskIndex++;
        if (taskManager == null || taskIndex >= taskManager.transform.childCount)
        {
            return;
        }
        GameObject taskOBJ = taskManager.transform.GetChild(taskIndex).gameObject;
        taskOBJ.SetActive(true);
        // Walks the list backwards so RemoveAt does not skip entries. Only units placed anywhere
        // under this task's object are registered now; the rest wait for later tasks.
        for (int i = unregisteredList.Count - 1; i >= 0; i--)
        {
            if (IsChildOf(unregisteredList[i].transform, taskOBJ.transform))
            {
                RegisterUnit(unregisteredList[i]);
                unregisteredList.RemoveAt(i);
            }
        }
        // Only direct children of the task object are checked for a spawn plan.
        for (int i = 0; i < taskOBJ.transform.childCount; i++)
        {
            BornUnitInfo bornUnitInfo = taskOBJ.transform.GetChild(i).GetComponent<BornUnitInfo>();
            if (bornUnitInfo != null)
            {
                bornUnitInfo.SetToManager();
            }
        }
        FightTask task = taskOBJ.GetComponent<FightTask>();
        // SetTask has to run before UpdateTaskDesc, because the label reads FightLevel's current
        // task.
        FightLevel.GetInstance().SetTask(task);
        UpdateTaskDesc();
        FightLevel.GetInstance().StartTask();
    }

    public GameObject CreateTask(int taskType, string taskDesc, string taskDesc2, List<int> winCdn, List<int> failCdn, bool haveNumberTrigger,
        int numberTriggerNumber, bool haveTaskTick, float taskTickTime, bool needBornUnit, bool needFriendNeedAttachActor, int taskEmenyType,
        int taskID, bool showNumber)
    {
        GameObject taskOBJ = new GameObject("Task" + taskID);
        FightTask task = taskOBJ.AddComponent<FightTask>();
        task.taskDesc = taskDesc;
        task.taskDesc2 = taskDesc2;
        // The int arguments are cast straight to the task enums, so the caller's numbers must
        // match the enum values.
        task.taskType = (FightTask.TaskType)taskType;
        // Fresh lists are assigned before the Add calls fill them.
        task.winConditionList = new List<FightTask.WinCondition>();
        task.failConditionList = new List<FightTask.FailCondition>();
        for (int i = 0; i < winCdn.Count; i++)
        {
            task.AddWinCondition(winCdn[i]);
        }
        for (int i = 0; i < failCdn.Count; i++)
        {
            task.AddFailCondition(failCdn[i]);
        }
        // The NumberTrigger and TaskTick components exist only when their flags are set. Otherwise
        // the task's fields keep whatever FightTask gives them.
        if (haveNumberTrigger)
        {
            task.numberTrigger = taskOBJ.AddComponent<NumberTrigger>();
            task.numberTrigger.Number = numberTriggerNumber;
        }
        if (haveTaskTick)
        {
            task.taskTick = taskOBJ.AddComponent<TaskTick>();
            task.taskTick.TicketTime = taskTickTime;
        }
        task.needBornUnit = needBornUnit;
        task.friendNeedAttachActor = needFriendNeedAttachActor;
        task.SetTaskEmenyType((FightTask.TaskEmenyType)taskEmenyType);
        task.taskID = taskID;
        task.showNumber = showNumber;
        return taskOBJ;
    }

    public GameObject CreateStrongPoint(Vector3 position, float fieldRadius, Quaternion rotation, float progressTime, bool isTaken, int takenType,
        NumberTrigger numberTrigger, int strongPointID, bool drawUpperText, string showHitText, string fieldName)
    {
        GameObject pointOBJ = ResourceLoadManage.GetInstance().CloneResource(StrongPointPath, position, rotation) as GameObject;
        // The post-increment names the point from the counter's current value. With groupCount at
        // 3 the point is "StrongPoint3", and the next enemy group gets suffix 4.
        pointOBJ.name = "StrongPoint" + (groupCount++);
        StrongPoint strongPoint = pointOBJ.GetComponent<StrongPoint>();
        strongPoint.fieldRadius = fieldRadius;
        strongPoint.progressTime = progressTime;
        strongPoint.isTaken = isTaken;
        strongPoint.takenType = takenType;
        strongPoint.StrongPointID = strongPointID;
        strongPoint.DrawUpperText = drawUpperText;
        strongPoint.ShowHitText = showHitText;
        strongPoint.fieldName = fieldName;
        if (numberTrigger != null)
        {
            strongPoint.SetNumberTrigger(numberTrigger);
        }
        FightLevel.GetInstance().AddStrongPoint(strongPoint);
        // The three unit managers all learn the point's position, stored under the object's name.
        ActorManager.GetInstance().AddStrongPontPos(pointOBJ.name, position);
        EmenyManager.GetInstance().AddStrongPontPos(pointOBJ.name, position);
        FriendActorManager.GetInstance().AddStrongPontPos(pointOBJ.name, position);
        return pointOBJ;
    }

    public GameObject CreateBornUnitInfo(int boCount)
    {
        GameObject infoOBJ = new GameObject("BornUnitInfo");
        // The spawn plan holds boCount entries. NextTask hands it to the manager through
        // SetToManager.
        infoOBJ.AddComponent<BornUnitInfo>().Init(boCount);
        return infoOBJ;
    }

    public GameObject CreateBornPoint(string name, Vector3 position, Quaternion rotation)
    {
        GameObject pointOBJ = new GameObject(name);
        pointOBJ.transform.position = position;
        pointOBJ.transform.rotation = rotation;
        // An empty object at the given pose, carrying a BornUnit component.
        pointOBJ.AddComponent<BornUnit>();
        return pointOBJ;
    }

    /// <summary>
    /// A defended zone. type 2 is an enemy camp whose units join it when its task starts; type 3
    /// the player's own zone.
    /// </summary>
    public GameObject CreateField(string fieldName, string fieldID, float interRadius, float outRadius, Vector3 position, Quaternion rotation,
        int type, NumberTrigger numberTrigger, bool cantRemoveField)
    {
        GameObject fieldOBJ = ResourceLoadManage.GetInstance().CloneResource(FieldPath, position, rotation) as GameObject;
        fieldOBJ.name = fieldName;
        Field field = fieldOBJ.GetComponent<Field>();
        field.SetFieldID(fieldID);
        field.SetRedius(interRadius, outRadius);
        field.numberTrigger = numberTrigger;
        field.cantRemoveField = cantRemoveField;
        // The field's army is set up before the field is handed to either side.
        field.InitArmy();
        if (type == 2)
        {
            // The "Emeny" tag lets GiveOrder's raycast treat a tap on this camp as an attack
            // order.
            fieldOBJ.tag = "Emeny";
            EmenyManager.GetInstance().CreateEmney(fieldOBJ, true, null, fieldName, fieldName, false, 0);
            MiniMap.GetInstance().DrawEmenyFieldPosition(position, fieldName);
        }
        else
        {
            ActorManager.GetInstance().AddField(fieldOBJ);
            MiniMap.GetInstance().DrawFriendFieldPosition(position);
        }
        return fieldOBJ;
    }

    public GameObject CreateEndingField(Vector3 position, float radius, NumberTrigger numberTrigger, TransformEndingPoint.ReachType reachType,
        bool needDisappear, bool drawMiniMapField, bool drawUpperText, string showHitText)
    {
        GameObject fieldOBJ = ResourceLoadManage.GetInstance().CloneResource(EndingFieldPath, position, Quaternion.identity) as GameObject;
        fieldOBJ.name = "EndingField";
        // The reach area is the SphereCollider's radius.
        fieldOBJ.GetComponent<SphereCollider>().radius = radius;
        TransformEndingPoint endingPoint = fieldOBJ.GetComponent<TransformEndingPoint>();
        endingPoint.reachType = reachType;
        endingPoint.numberTrigger = numberTrigger;
        endingPoint.needDisappear = needDisappear;
        // Only the mini map marker depends on drawMiniMapField; the field itself is made either
        // way.
        if (drawMiniMapField)
        {
            MiniMap.GetInstance().DrawFriendFieldPosition(position);
        }
        return fieldOBJ;
    }

    public void AddDynameObstanceObj(GameObject go)
    {
        // Adds the obstacle only once, so repeated calls on the same object are harmless.
        if (go.GetComponent<Apex.WorldGeometry.DynamicObstacle>() == null)
        {
            go.AddComponent<Apex.WorldGeometry.DynamicObstacle>();
        }
    }

    public void CreateNPC(int id, int unitType, string name, Vector3 position, Quaternion rotation, float cdTime, float attackContinueTime, int attackTimes)
    {
        UnitRes res = ResourceLoadManage.GetInstance().GetUnitRes(id);
        GameObject npc = ResourceLoadManage.GetInstance().CloneResource2(res.PrefabName, position, rotation) as GameObject;
        if (npc == null)
        {
            // A failed clone leaves no entry, so a later SetNPCAttackTarget with this name does
            // nothing.
            return;
        }
        npc.name = name;
        npc.tag = "NPC";
        // The NPC's abilities are filled in before ResetArmyData is sent.
        npc.GetComponent<ArmyData>().SetNPCAbility(unitType, cdTime, attackContinueTime, attackTimes);
        npc.SendMessage("ResetArmyData", SendMessageOptions.DontRequireReceiver);
        npcList[name] = npc;
    }

    public void SetNPCAttackTarget(string name, string targetName)
    {
        GameObject npc;
        // Nothing happens without a target name or for an NPC that is not in npcList.
        if (string.IsNullOrEmpty(targetName) || !npcList.TryGetValue(name, out npc))
        {
            return;
        }
        GameObject target;
        // Other NPCs are looked up first; any other name falls back to a scene search with
        // GameObject.Find.
        if (!npcList.TryGetValue(targetName, out target))
        {
            target = GameObject.Find(targetName);
        }
        if (target != null)
        {
            npc.SendMessage("SetSelectTarget", target.transform, SendMessageOptions.DontRequireReceiver);
        }
    }

    private static bool IsChildOf(Transform child, Transform parent)
    {
        // The walk starts at child itself, so an object counts as its own child.
        for (Transform t = child; t != null; t = t.parent)
        {
            if (t == parent)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region units

    /// <summary>
    /// The player's lineup at the born point, one group per filled slot.
    /// </summary>
    public void CreatePlayerActor(Vector3 position, int levelType, string pid)
    {
        // An empty string marks an empty lineup slot.
        List<string> armyList = ArmyListData.GetInstance().GetSelectedArmyList();
        for (int i = 0; i < armyList.Count; i++)
        {
            Unit unit = armyList[i] == string.Empty ? null : CampData.GetInstance().GetUnitInfo2(armyList[i]);
            if (unit != null)
            {
                // Integer division places the row around the born point by slot index. With 5
                // slots, Count/2 is 2 and the x offsets are -12, -6, 0, 6, 12. With 4 slots they
                // are -12, -6, 0, 6. Empty slots still keep their place in the spacing.
                Vector3 pos = position + new Vector3((i - armyList.Count / 2) * GroupSpace, 0, 0);
                // unit is declared inside the loop, so each delegate captures its own unit.
                List<GameObject> units = CreateGroup(unit.tid, unit.army_Count, pos, Quaternion.identity, 1, delegate(ArmyData ad) { ad.SetArmyData(unit); });
                RegisterGroup(units);
            }
        }
        // The leader check runs once, after every group has been registered.
        ActorManager.GetInstance().CheckLeader(ArmyType.Player);
    }

    /// <summary>
    /// One of the player's units, by unit type (tower and arena deployment).
    /// </summary>
    public void CreatePlayerActor(Vector3 position, int tid, bool isPata)
    {
        Unit unit = CampData.GetInstance().GetUnitInfo(tid.ToString());
        if (unit == null)
        {
            // A unit type the player does not own spawns nothing.
            return;
        }
        List<GameObject> units = CreateGroup(tid, unit.army_Count, position, Quaternion.identity, 1, delegate(ArmyData ad) { ad.SetArmyData(unit); });
        if (isPata)
        {
            // Units deployed in the tower get their material power set to 1.2.
            for (int i = 0; i < units.Count; i++)
            {
                Common.SetArmyMatPower(units[i].transform, 1.2f);
            }
        }
        RegisterGroup(units);
        ActorManager.GetInstance().CheckLeader(ArmyType.Player);
    }

    /// <summary>
    /// Units of a level: side 2 enemy, 3 friend, with their behaviour. While the level is being
    /// built they join their side when their task starts, spawned later they join at once.
    /// </summary>
    public List<GameObject> BornUnit(int id, int type, Vector3 position, Quaternion rotation, FightTask.TaskEmenyType taskEmenyType,
        DefenseBuilding.DefenseBuildingType dbType, bool isWander, List<Vector3> wanderPoints, bool isBack, bool showUpperText, string upperText,
        NumberTrigger numberTrigger, bool needDrawPosSprite, bool isForevar = false)
    {
        MonsterAbility ability = FightLevel.GetInstance().GetMonsterInfo(id);
        // The delegate runs on each cloned unit inside CreateGroup. A UnitCount of 0 or less still
        // spawns one unit.
        List<GameObject> units = CreateGroup(id, Mathf.Max(1, ability.UnitCount), position, rotation, type, delegate(ArmyData ad)
        {
            ad.SetMonsterAbility(ability);
            ad.isBack = isBack;
            ad.isForevar = isForevar;
            ad.needDrawPosSprite = needDrawPosSprite;
            ad.showUpperText = showUpperText;
            if (numberTrigger != null)
            {
                ad.SetNumberTrigger(numberTrigger);
            }
        });
        for (int i = 0; i < units.Count; i++)
        {
            // Behaviour is set after the ArmyData has been filled by the delegate above.
            SetBehaviour(units[i], taskEmenyType, dbType, isWander, wanderPoints);
            if (showUpperText)
            {
                units[i].GetComponent<ArmyData>().CreateArmyUpperText(Table.GetLanguageText(upperText));
            }
        }
        if (creatingLevel)
        {
            unregisteredList.AddRange(units);
        }
        else
        {
            RegisterGroup(units);
        }
        return units;
    }

    public List<GameObject> BornPataGiftArmy(int id, Vector3 position, Quaternion rotation)
    {
        MonsterAbility ability = FightLevel.GetInstance().GetMonsterInfo(id);
        // The gift army is put on side 1 but not registered here. The returned list can be passed
        // to RegisterGroup.
        return CreateGroup(id, Mathf.Max(1, ability.UnitCount), position, rotation, 1, delegate(ArmyData ad) { ad.SetMonsterAbility(ability); });
    }

    public List<GameObject> BornCrowdCoopFriendArmy(Vector3 position, Quaternion rotation, List<CSProtoData.UnitInfo> unitInfoList)
    {
        List<GameObject> units = new List<GameObject>();
        for (int i = 0; i < unitInfoList.Count; i++)
        {
            CSProtoData.UnitInfo info = unitInfoList[i];
            // Offsets are rotated with the spawn rotation, so the row lies across the facing
            // direction. Three entries give offsets of -6, 0 and 6 along the rotated x axis.
            Vector3 pos = position + rotation * new Vector3((i - unitInfoList.Count / 2) * GroupSpace, 0, 0);
            // Friend groups are made and returned without being registered.
            units.AddRange(CreateGroup(info.tid, Mathf.Max(1, info.count), pos, rotation, 3, delegate(ArmyData ad) { ad.SetArmyData(info); }));
        }
        return units;
    }

    public void CreateStadiumEnemy(List<Transform> bornPosList, List<CSProtoData.UnitInfo> unitInfoList)
    {
        // The loop stops at the shorter list, so units without a born point are not spawned.
        for (int i = 0; i < unitInfoList.Count && i < bornPosList.Count; i++)
        {
            CSProtoData.UnitInfo info = unitInfoList[i];
            // a rival's group is known by its unit type (ArmyData.id), as FindFlag orders it; its units' names are not the player's
            List<string> names = new List<string>();
            // Names like "Emeny101_0" keep these units apart from the player's "101_0" units of
            // the same type. Hit points in HurtCalculate are keyed by unit name.
            for (int j = 0; j < Mathf.Max(1, info.count); j++) names.Add("Emeny" + info.tid + "_" + j);
            // groupID is the plain unit type, but on side 2 its key "2/101" differs from the
            // player's "1/101".
            RegisterGroup(CreateGroup(info.tid, Mathf.Max(1, info.count), info.tid.ToString(), names, bornPosList[i].position, bornPosList[i].rotation, 2,
                delegate(ArmyData ad) { ad.SetArmyData(info); }));
        }
        EmenyManager.GetInstance().CheckLeader();
    }

    public void AddActorToActorManager(GameObject unit)
    {
        // AdoptUnit puts the unit in unitGroupList, which RegisterUnit needs; without it
        // RegisterUnit returns without doing anything.
        AdoptUnit(unit, 1);
        RegisterUnit(unit);
    }

    public void AddActorToFriendManager(GameObject unit, string pid)
    {
        if (!string.IsNullOrEmpty(pid))
        {
            // An empty pid leaves the unit's current pid unchanged.
            unit.GetComponent<ArmyData>().pid = pid;
        }
        AdoptUnit(unit, 3);
        RegisterUnit(unit);
    }

    /// <summary>
    /// Puts a unit on a side; a unit of the scene (not built here) becomes a group of its own.
    /// </summary>
    private void AdoptUnit(GameObject unit, int side)
    {
        // A unit already known keeps its group. A new one gets a fresh, unparented group object
        // named after it, for example "Tank1_group" stored under "3/Tank1_group".
        if (!unitGroupList.ContainsKey(unit))
        {
            string groupID = unit.name + "_group";
            groupOBJList[side + "/" + groupID] = new GameObject(groupID);
            unitGroupList[unit] = groupID;
        }
        unitSideList[unit] = side;
        // Every side other than 1 is tagged "Friend" here.
        unit.tag = side == 1 ? "Player" : "Friend";
    }

    /// <summary>
    /// Server unit losses after a battle: each unit keeps the soldier count the server reports.
    /// </summary>
    public void DecreaseFightCount(List<FightUnitInfo> units)
    {
        for (int i = 0; i < units.Count; i++)
        {
            // Each entry sets its unit's count to the remaining number the server reports.
            CampBuildingData.GetInstance().UpdateFightCount(units[i].unitId, units[i].remainNumber);
        }
    }

    private List<GameObject> CreateGroup(int tid, int count, Vector3 position, Quaternion rotation, int side, System.Action<ArmyData> setData)
    {
        // A player's group is known by its unit type (ArmyData.id), as the selection and the units look it up.
        return CreateGroup(tid, count, side == 1 ? tid.ToString() : tid + "_" + (groupCount++), null, position, rotation, side, setData);
    }

    /// <summary>
    /// Clones count models of a unit type around position as group groupID and fills their data.
    /// Units are named names[i], or groupID_i. Player groups sit under ActorGroup as the camera
    /// follow expects. The group joins its side through RegisterGroup.
    /// </summary>
    public List<GameObject> CreateGroup(int tid, int count, string groupID, List<string> names, Vector3 position, Quaternion rotation, int side,
        System.Action<ArmyData> setData)
    {
        UnitRes res = ResourceLoadManage.GetInstance().GetUnitRes(tid);
        // A group id seen before (same unit type of a player again) reuses its group.
        string groupKey = side + "/" + groupID;
        GameObject groupOBJ;
        // A recorded group whose object has been destroyed compares equal to null in Unity, so a
        // new object replaces it.
        if (!groupOBJList.TryGetValue(groupKey, out groupOBJ) || groupOBJ == null)
        {
            groupOBJ = new GameObject(groupID);
            // Player groups sit under ActorGroup only when that scene object exists; other groups
            // stay at the root.
            GameObject actorGroup = side == 1 ? GameObject.Find("ActorGroup") : null;
            if (actorGroup != null)
            {
                groupOBJ.transform.parent = actorGroup.transform;
            }
            groupOBJ.transform.position = position;
            groupOBJList[groupKey] = groupOBJ;
            // A freshly built group object must be registered with its manager again, even if an
            // earlier object with this key was.
            registeredGroupList.Remove(groupKey);
        }
        List<GameObject> units = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            // Units stand on a ring of radius 2 around position. With count 4 they sit at 0, 90,
            // 180 and 270 degrees; a single unit stands on position itself.
            Vector3 offset = count > 1 ? Quaternion.AngleAxis(i * 360f / count, Vector3.up) * Vector3.left * 2f : Vector3.zero;
            // Each spot is dropped onto the terrain surface before cloning.
            GameObject unit = ResourceLoadManage.GetInstance().CloneResource2(res.PrefabName, Common.GetTerrainSurfacePoint(position + offset), rotation) as GameObject;
            if (unit == null)
            {
                // A failed clone is skipped, so the returned list can be shorter than count while
                // names still follow i.
                continue;
            }
            unit.name = names != null && i < names.Count ? names[i] : groupID + "_" + i;
            unit.transform.parent = groupOBJ.transform;
            unit.tag = side == 1 ? "Player" : (side == 2 ? "Emeny" : "Friend");
            ArmyData ad = unit.GetComponent<ArmyData>();
            // The caller's data is filled in before ResetArmyData is sent, and isFriend is set
            // after it, so setData cannot change the side flag.
            setData(ad);
            ad.isFriend = side == 3;
            unit.SendMessage("ResetArmyData", SendMessageOptions.DontRequireReceiver);
            unit.SendMessage("SetDestoryModelName", res.DeadModleName, SendMessageOptions.DontRequireReceiver);
            if (side == 2)
            {
                ad.IsEmney();
            }
            // Hit points are tracked by unit name, so unit names need to be unique across the
            // battle.
            HurtCalculate.GetInstance().AddHp(unit.name, ad.hp);
            ad.CreateBloodBarSprite(side == 3);
            // These entries are what RegisterUnit later reads to find the unit's group and side.
            unitGroupList[unit] = groupID;
            unitSideList[unit] = side;
            units.Add(unit);
        }
        return units;
    }

    private void SetBehaviour(GameObject unit, FightTask.TaskEmenyType taskEmenyType, DefenseBuilding.DefenseBuildingType dbType, bool isWander,
        List<Vector3> wanderPoints)
    {
        // Wandering takes precedence. Otherwise Attack maps to ATTACK, Defense to DEFENSE, and
        // every other task type to BACK.
        Tank.EmenyType tankType = isWander ? Tank.EmenyType.WANDER : (taskEmenyType == FightTask.TaskEmenyType.Attack ? Tank.EmenyType.ATTACK :
            (taskEmenyType == FightTask.TaskEmenyType.Defense ? Tank.EmenyType.DEFENSE : Tank.EmenyType.BACK));
        Tank tank = unit.GetComponent<Tank>();
        if (tank != null)
        {
            tank.SetEmenyType(tankType);
        }
        Actor actor = unit.GetComponent<Actor>();
        if (actor != null)
        {
            // The conversion goes through int, so Actor.EmenyType values have to line up with
            // Tank.EmenyType.
            actor.SetEmenyType((Actor.EmenyType)(int)tankType);
        }
        DefenseBuilding building = unit.GetComponent<DefenseBuilding>();
        if (building != null)
        {
            building.DBType = dbType;
        }
        WanderTank wanderTank = unit.GetComponent<WanderTank>();
        // Wander points are set only for wandering units that have a WanderTank.
        if (wanderTank != null && isWander)
        {
            wanderTank.SetWanderPoints(wanderPoints);
        }
    }

    public void RegisterGroup(List<GameObject> units)
    {
        for (int i = 0; i < units.Count; i++)
        {
            RegisterUnit(units[i]);
        }
    }

    /// <summary>
    /// Puts a unit and, the first time, its group into the army of its side: player, friend, an
    /// enemy camp (when the unit belongs to one), the lasting enemies or the main enemy army.
    /// </summary>
    private void RegisterUnit(GameObject unit)
    {
        string groupID;
        // A unit that CreateGroup or AdoptUnit never recorded is ignored.
        if (!unitGroupList.TryGetValue(unit, out groupID))
        {
            return;
        }
        ArmyData ad = unit.GetComponent<ArmyData>();
        int side = unitSideList[unit];
        string groupKey = side + "/" + groupID;
        GameObject groupOBJ = groupOBJList[groupKey];
        // The first unit of a group also registers the group object under its side's root; every
        // unit is then added under its group.
        bool newGroup = !registeredGroupList.Contains(groupKey);
        registeredGroupList.Add(groupKey);
        if (side == 1)
        {
            // Player groups hang under the root "ActorGroup", and each one adds a marker to the
            // mini map.
            if (newGroup)
            {
                ActorManager.GetInstance().AddActor("ActorGroup", groupID, groupOBJ, ad.armyType, false);
                MiniMap.GetInstance().AddActorPosSprite();
            }
            ActorManager.GetInstance().AddActor(groupID, unit.name, unit, ad.armyType, true);
        }
        else if (side == 3)
        {
            if (newGroup)
            {
                FriendActorManager.GetInstance().AddActor("FriendActor", groupID, groupOBJ, ad.armyType, false);
            }
            FriendActorManager.GetInstance().AddActor(groupID, unit.name, unit, ad.armyType, true);
        }
        else
        {
            // Enemy groups hang under their field's id when the unit belongs to a field, otherwise
            // under "ForevarEmeny" or "Emeny". The root comes from the data of the group's first
            // registered unit.
            bool inField = !string.IsNullOrEmpty(ad.fieldID);
            string rootID = inField ? ad.fieldID : (ad.isForevar ? "ForevarEmeny" : "Emeny");
            if (newGroup)
            {
                EmenyManager.GetInstance().CreateEmney(groupOBJ, false, rootID, groupID, ad.fieldID, inField, ad.armyType, ad.isForevar, false);
                MiniMap.GetInstance().CreateEmenyPosSprite();
            }
            EmenyManager.GetInstance().CreateEmney(unit, false, groupID, unit.name, ad.fieldID, inField, ad.armyType, ad.isForevar, true);
        }
    }

    #endregion

    #region camera, input and sound

    public void SetFightCameraPosition(Vector3 position)
    {
        fightCameraPosition = position;
        // Setting BornPoint places the camera over the point at once, without gliding.
        fightCamera.BornPoint = position;
    }

    public Vector3 GetFightCameraPosition()
    {
        return fightCameraPosition;
    }

    public void CameraResetPosition()
    {
        // The LookAt setter also ends any unit follow.
        fightCamera.LookAt = fightCameraPosition;
    }

    public void LookAt(Vector3 position)
    {
        fightCamera.LookAt = position;
    }

    public void LookAt(GameObject target)
    {
        // Only the target's current position is used, so the camera does not follow the target
        // afterwards.
        fightCamera.LookAt = target.transform.position;
    }

    /// <summary>
    /// Groups formations with several selected groups: a group is placed around the tapped point
    /// by its index among them.
    /// </summary>
    public Vector3 GetCrowdMovePos(int index, Vector3 position)
    {
        // Index 0 goes to the tapped point itself. Higher indexes fill rings of six, 60 degrees
        // apart, and integer division grows the radius by GroupSpace every six indexes. Indexes 1
        // to 6 are at 6 units; index 7 is at 420 degrees, the same direction as index 1, at 12
        // units.
        if (index <= 0)
        {
            return position;
        }
        return position + Quaternion.AngleAxis(index * 60f, Vector3.up) * Vector3.left * (GroupSpace * ((index + 5) / 6));
    }

    /// <summary>
    /// The HUD's select-all button: every group of the player's takes the next order.
    /// </summary>
    public void SelectAllArmy()
    {
        ActorManager.GetInstance().ShowAllSelectDecal(fightMode);
    }

    public void AddSelectSoliderGroupID(string groupID)
    {
        // Removing before adding moves an already selected group to the end, so it becomes the
        // current one without appearing twice.
        selectSoliderGroupIDList.Remove(groupID);
        selectSoliderGroupIDList.Add(groupID);
    }

    /// <summary>
    /// The group selected last, "0" when none is.
    /// </summary>
    public string GetSelectSoliderGroupID()
    {
        return selectSoliderGroupIDList.Count > 0 ? selectSoliderGroupIDList[selectSoliderGroupIDList.Count - 1] : "0";
    }

    /// <summary>
    /// A tap on the ground sends the selected groups there, a tap on an enemy makes them attack.
    /// </summary>
    private void GiveOrder(Vector3 screenPosition)
    {
        // Orders are ignored with nothing selected or while the blocking panel shows.
        if (selectSoliderGroupIDList.Count == 0 || (uiControlPanel != null && uiControlPanel.activeSelf))
        {
            return;
        }
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        // A tap that hits no collider gives no order.
        if (!Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            return;
        }
        // The managers receive a copy of the selection as it stands at the moment of the tap.
        List<string> groups = new List<string>(selectSoliderGroupIDList);
        // Only a collider tagged "Emeny" counts as an attack target; anything else the ray hits is
        // a move destination.
        if (hit.collider.tag == "Emeny")
        {
            ActorManager.GetInstance().SetAttackTarget(hit.collider.transform, groups, fightMode, fightMode == 2);
            PlayAttackTargetAudio();
        }
        else
        {
            ActorManager.GetInstance().MoveToTarget(hit.point, false, groups, fightMode);
            PlayTeamMoveAudio();
        }
    }

    public void PlayAttackTargetAudio()
    {
        PlayPhysicsAudio(AttackTargetAudio);
    }

    public void PlayTeamMoveAudio()
    {
        PlayPhysicsAudio(TeamMoveAudio);
    }

    public void PlayPhysicsAudio(string name)
    {
        // The clip is looked up by name in AudioManager each time it plays.
        audioEffectSource.clip = AudioManager.GetInstance().GetAudioClip(name);
        audioEffectSource.Play();
    }

    #endregion

    #region HUD

    /// <summary>
    /// The blocking panel over the battle (countdowns, plots): orders are ignored while it shows.
    /// </summary>
    public void ShowUIControlPanel(bool onoff)
    {
        uiControlPanel.SetActive(onoff);
    }

    public void EnableUI(bool enable)
    {
        fightUIContainer.SetActive(enable);
    }

    public void ShowNewPlayerSectionImage()
    {
        // The tutorial image shows only in the new-player level and only when it is assigned.
        if (newPlayerSectionImage != null && FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.NEWPLAYER))
        {
            newPlayerSectionImage.SetActive(true);
        }
    }

    public void SetWinConditionText(string text)
    {
        winConditionLabel.text = text;
    }

    /// <summary>
    /// Task line of the HUD, with the counter when the task shows one.
    /// </summary>
    public void UpdateTaskDesc()
    {
        FightTask task = FightLevel.GetInstance().task;
        if (task == null)
        {
            // With no current task the label keeps its old text.
            return;
        }
        string desc = Table.GetLanguageText(task.taskDesc);
        if (task.showNumber)
        {
            // Appends a counter such as " (3/10)", current value first.
            desc += string.Format(" ({0}/{1})", task.GetNumberTriggerCurrValue(), task.GetNumberTriggerValue());
        }
        taskDescLabel.text = desc;
    }

    public void ShowHurtNumber(Vector3 position, int damage, bool isBaoji)
    {
        GameObject uiCamera = GameObject.Find("UICamera");
        GameObject number = ResourceLoadManage.GetInstance().CloneResource(HurtNumberPath, Vector3.zero, Quaternion.identity) as GameObject;
        if (number == null || uiCamera == null || Camera.main == null)
        {
            return;
        }
        number.transform.parent = uiCamera.transform;
        number.transform.localScale = Vector3.one;
        // Screen pixels to the 720-high UI space, centred.
        float uiScale = 720f / Screen.height;
        Vector3 screen = Camera.main.WorldToScreenPoint(position);
        number.transform.localPosition = new Vector3((screen.x - Screen.width / 2f) * uiScale, (screen.y - Screen.height / 2f) * uiScale, 0);
        UILabel label = number.GetComponent<UILabel>();
        label.text = damage.ToString();
        // Critical hits are shown in red, all other hits in white.
        label.color = isBaoji ? Color.red : Color.white;
        number.GetComponent<HurtNumber>().Reset();
        // The number is removed after one second.
        number.AddComponent<DestoryObject>().SetDestoryTime(1f);
    }

    /// <summary>
    /// Plots of the task that is starting; the battle waits while they play.
    /// </summary>
    public void SetPlots(List<Plot> plots)
    {
        plotList = plots;
        // The index restarts at 0, so each new list plays from its first line.
        plotIndex = 0;
    }

    /// <summary>
    /// Shows the next line of the plot (also the dialog's click); after the last one the task's
    /// conditions start.
    /// </summary>
    public void NextPlot()
    {
        // Each call shows one line, pauses the battle and raises the blocking panel; the dialog's
        // click calls it again.
        if (plotIndex < plotList.Count)
        {
            Time.timeScale = 0;
            ShowUIControlPanel(true);
            Plot plot = plotList[plotIndex++];
            plotContainer.SetActive(true);
            plotIconSprite.spriteName = plot.iconName;
            plotNameLabel.text = plot.npcName;
            plotTextLabel.text = plot.Text;
            return;
        }
        plotContainer.SetActive(false);
        EnableUI(true);
        // Once the lines run out, the task's win and fail conditions start.
        if (FightLevel.GetInstance().task != null)
        {
            FightLevel.GetInstance().task.StartTaskCondition();
        }
    }

    /// <summary>
    /// Continue button of a paused battle.
    /// </summary>
    public void ResumeGame(GameObject obj)
    {
        // Lifts the pause set by plots and hides the blocking panel so taps give orders again.
        Time.timeScale = 1;
        ShowUIControlPanel(false);
    }

    #endregion

    #region result

    /// <summary>
    /// Reply to the campaign result (FBFightResultRequest): unit losses, then the win panel with
    /// stars and rewards or the defeat panel; resources and player info are fetched again.
    /// </summary>
    public void ShowFightResult(int cmd, MemoryStream stream)
    {
        // Hides the connecting indicator shown while the request was pending.
        Common.ShowConnectUI(false, false);
        FBFightResultResponse response = ProtoBuf.Serializer.Deserialize<FBFightResultResponse>(stream);
        // A failed reply only shows its error code text; no losses, panel or refresh follow.
        if (!response.success)
        {
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null,
                Table.GetErrorCodeTableData(response.info), null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
            return;
        }
        List<int> deadList = new List<int>();
        if (response.units != null)
        {
            // Unit counts are updated before the dead units are collected, on win and loss alike.
            DecreaseFightCount(response.units);
            for (int i = 0; i < response.units.Count; i++)
            {
                if (response.units[i].dead)
                {
                    // The dead list holds unit types, converted from the server's unit ids.
                    deadList.Add(CampData.GetInstance().GetTID(response.units[i].unitId));
                }
            }
        }
        // Stays empty when no level info is found, and the panels then show an empty name.
        string levelName = string.Empty;
        LevelInfo levelInfo = LevelData.GetInstance().GetFightLevelInfo();
        if (levelInfo != null)
        {
            LevelTableRecord record;
            Table.GetLevelInfo(levelInfo.levelID, out record);
            levelName = record.LevelName;
            // A win can add stars and open the next level, so the chapter's levels are fetched again; the last level of a
            // chapter can open the next chapters, so then the whole chapter list is.
            if (response.win && LevelData.GetInstance().CanGetNextSectionInfo(record.SectionID, record.LevelID, record.LevelType))
            {
                LevelData.GetInstance().ClearLevelInfo();
                GameServerNetProcess.GetInstance().SendSectionInfoRequest();
            }
            else if (response.win)
            {
                GameServerNetProcess.GetInstance().SendFBInfoRequest(record.SectionID, record.LevelType);
            }
        }
        // Stars and rewards go only to the win panel; a loss shows just the level name.
        if (response.win)
        {
            ShowFightWinPanel(response.reward, response.star, levelName, deadList);
        }
        else
        {
            ShowFightFallPanel(levelName);
        }
        // Player info and resources are requested again after every successful reply, win or loss.
        GameServerNetProcess.GetInstance().SendPGInfoRequest(Game.GetInstance().Pid);
        GameServerNetProcess.GetInstance().SendResRequestMessage();
    }

    public void ShowFightWinPanel(CSProtoData.RewardInfo reward, int starCount, string levelName, List<int> deadList)
    {
        FightResInfo info = new FightResInfo();
        info.itemList = new List<FightResInfo.ItemInfo>();
        info.StarCount = starCount;
        info.lName = levelName;
        if (reward != null)
        {
            info.Exp = reward.exp;
            if (reward.res != null)
            {
                for (int i = 0; i < reward.res.Count; i++)
                {
                    // Resource types are matched against the Game constants. Unlisted types are
                    // ignored, and a repeated type keeps its last count.
                    int type = reward.res[i].type;
                    int count = reward.res[i].count;
                    if (type == Game.GOLD)
                    {
                        info.gold = count;
                    }
                    else if (type == Game.IRON)
                    {
                        info.iron = count;
                    }
                    else if (type == Game.JUNXU)
                    {
                        info.supply = count;
                    }
                    else if (type == Game.XIANGYAN)
                    {
                        info.xiangyan = count;
                    }
                }
            }
            if (reward.items != null)
            {
                for (int i = 0; i < reward.items.Count; i++)
                {
                    FightResInfo.ItemInfo item = new FightResInfo.ItemInfo();
                    item.itemID = reward.items[i].id;
                    item.name = reward.items[i].name;
                    // The icon number is turned into a sprite name as text.
                    item.iconName = reward.items[i].icon.ToString();
                    item.count = reward.items[i].count;
                    info.itemList.Add(item);
                }
            }
        }
        // The blocking panel stops taps from giving orders while the result shows.
        ShowUIControlPanel(true);
        fightWin.SetActive(true);
        FightWin win = fightWin.GetComponent<FightWin>();
        // The panel receives its data and dead list before SetInfo builds its view.
        win.SetFightInfo(info);
        win.SetDeadUnitIDList(deadList);
        win.SetInfo();
    }

    public void ShowFightFallPanel(string levelName)
    {
        ShowUIControlPanel(true);
        // The level name is set before the defeat panel becomes active.
        fightFall.GetComponent<FightFall>().SetLevelName(levelName);
        fightFall.SetActive(true);
    }

    /// <summary>
    /// Fights the same campaign level again (the request chain of Level.FightLevel); other modes
    /// go back to the main city.
    /// </summary>
    public void ReFight()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        // Only a PVE campaign outside test mode can be fought again; every other case leaves for
        // the main city.
        if (!FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVE) || testFightUI)
        {
            Close();
            return;
        }
        // Unpauses, marks the level panel to open next, shows the connecting indicator and
        // requests the monster info of the current level's id.
        Time.timeScale = 1;
        Game.SetOpenPanel(Game.OpenPanelType.LevelPanel);
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendFBMonsterInfoRequest(LevelData.GetInstance().GetFID());
    }

    /// <summary>
    /// Leaves the battle for the main city.
    /// </summary>
    public void Close()
    {
        // Reset so the next scene does not start paused.
        Time.timeScale = 1;
        // Only the real-time mode has a battle socket to close.
        if (fightMode == 2)
        {
            GameServerNetProcess.GetInstance().CloseBattleSocket();
        }
        // The main city is stored as the next scene, and then the loading scene is loaded.
        Game.GetInstance().nextSceneName = "MainScene2";
        Application.LoadLevel("LoadingScene");
    }

    #endregion
}
