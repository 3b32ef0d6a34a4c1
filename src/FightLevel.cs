/*
 * Holds the running level's type, current task, plots and monster stats, and routes end-of-fight
 * events to the handler for each level type. The instance registers itself as a static singleton
 * in Awake. EmenyOver and ActorOver dispatch on levelType, and TaskOver steps through tasks,
 * counting currentTaskNumber up to taskCount before reporting the final result through FightRes.
 * The isOver flag latches after each outcome, so repeated TaskOver calls are ignored until
 * FightTask.StartTask clears it through IsOver. Monster stats are kept by id in
 * MonsterAbilityList, filled in Start from server responses or, in test mode, from the local
 * table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightLevel : MonoBehaviour {
	/*****static vars*/
	//关卡类型: 1 PVE 2竞技场 3 推图 4 新手 5 运兵(AI 军团战 战备) 6 联合出击 7 演武场 8 军队突进
	public enum LevelType{PVE=1,PVEPATA=2, PVP=3,NEWPLAYER=4,YUNSHU=5,CROWDCOOPERATION=6,STADIUM=7, ZHOUCHANG=8}
	/// <summary>
	/// Set by the most recent Awake; GetInstance returns null before any instance has woken.
	/// </summary>
	private static FightLevel fightLevel;
	public LevelType levelType;

	/*****other vars*/
	//消耗技能点的技能列表
	public List<int> useSkillList;
	//关卡任务,为了完善关卡功能
	public FightTask task;
	//所有的任务通过以后,关卡结束
	public int taskCount;
	//当前任务数
	int currentTaskNumber = 1;
	//玩家占领据点列表
	public List<StrongPoint> StrongPointList;
	//战斗参与者列表
	List<string> onFightSIDList = new List<string>();
	//action参与者列表
	List<bool> deadList = new List<bool>();
	//任务执行过程中播放的剧情列表
	List<Plot> PlotList;
	bool isOver = false;
	//当前关卡参与战斗兵种的技能列表
	public Hashtable MonsterAbilityList;

	public delegate void TaskOverFunc();
	public TaskOverFunc taskOverFunc;
	public delegate void TaskStartFunc();
	public TaskStartFunc taskStartFunc;

	void Awake(){
		fightLevel = this;
		useSkillList = new List<int>();
		PlotList = new List<Plot>();
		taskOverFunc = null;
		taskStartFunc = null;
		MonsterAbilityList = new Hashtable();
	}

	public static FightLevel GetInstance(){
		return fightLevel;
	}

	/// <summary>
	/// Write-only; TaskOver reads the backing field directly.
	/// </summary>
	public bool IsOver{ set{isOver = value;}}

	/// <summary>
	/// 设置关卡任务
	/// </summary>
	/// <param name="fightTask">Fight task.</param>
	public void SetTask(FightTask fightTask){
		task = fightTask;
	}
	
	/// <summary>
	/// 开始任务
	/// </summary>
	public void StartTask(){
		// SetTask must have been called first.
		task.StartTask();
		if(taskStartFunc!=null){
			taskStartFunc();
		}
	}

	/// <summary>
	/// 开始任务
	/// </summary>
	public void StartSection(){
		// Only fires the start delegate; the task itself is not started.
		if(taskStartFunc!=null){
			taskStartFunc();
		}
	}

	/// <summary>
	/// 任务一轮结束
	/// </summary>
	public void SectionOver(){
		if(taskOverFunc!=null){
			taskOverFunc();
		}
	}
	
	/// <summary>
	/// 获取关卡中的剧情
	/// </summary>
	public void GetLevelPlots(int levelID){
		// The old list is emptied before being replaced, so any other holder of it sees no plots.
		PlotList.Clear();
		PlotList = Table.GetPlot(levelID);
	}
	
	/// <summary>
	/// 获取任务的剧情
	/// </summary>
	/// <returns>The task plots.</returns>
	public List<Plot> GetTaskPlots(int taskID){
		List<Plot> TaskPlots = new List<Plot>();
		// Keeps the order of the level's plot list; an unknown taskID returns an empty list.
		for(int i=0;i<PlotList.Count;++i){
			if(PlotList[i].taskID == taskID){
				TaskPlots.Add(PlotList[i]);
			}
		}
		return TaskPlots;
	}

	/// <summary>
	/// 设置任务的数量
	/// </summary>
	public void SetTaskCount(int count){
		taskCount = count;
	}
	private void SetMonsterAbilityList(){
		// In test mode the table loaded in Start is kept. Level types other than PVE,
		// CROWDCOOPERATION and ZHOUCHANG keep whatever the table already holds.
		if(!MainUI.GetInstance().fightUI.testFightUI){
			if(levelType.Equals(LevelType.PVE)){
				SetMonsterAbilityList(LevelData.GetInstance().fbMonsterInfoResponse.monster);
			}else if(levelType.Equals(LevelType.CROWDCOOPERATION)){
				SetMonsterAbilityList(CrowdCooperationData.GetInstance().startRescueResponse.monster);
			}else if(levelType.Equals(LevelType.ZHOUCHANG)){
				SetMonsterAbilityList(ZhouChangData.GetInstance().getWeekBattleStartResponse.monsters);
			}
		}
	}
	void Start () {
		if(MainUI.GetInstance().fightUI.testFightUI){
			MonsterAbilityList = Table.GetMonsterAbility();
		}
		SetMonsterAbilityList();
	}

	public void AddStrongPoint(StrongPoint stringPoint){
		if(StrongPointList == null){
			StrongPointList = new List<StrongPoint>();
		}
		StrongPointList.Add(stringPoint);
	}

	public void UnitDie(GameObject target, bool isEmeny = false){
		// The list exists only after AddStrongPoint has run; each strong point is told the dead
		// unit's name.
		for(int i=0;i<this.StrongPointList.Count;++i){
			this.StrongPointList[i].UnitDie(target.name);
		}
	}
	
	public MonsterAbility GetMonsterInfo(int id){
		if(levelType.Equals(LevelType.ZHOUCHANG)){
			// Weekly battles remap the id by day and difficulty; a result of 0 means no mapping,
			// so the original id is looked up.
			int nextID = Table.GetActualID(id, ZhouChangData.GetInstance().DayNumber, ZhouChangData.GetInstance().Difficult);
			if(nextID!=0){
				id = nextID;
			}
		}
		if(MonsterAbilityList.ContainsKey(id)){
			return (MonsterAbility)MonsterAbilityList[id];
		}
		// An unknown id yields a blank entry with MonsterID 0 instead of null.
		MonsterAbility monsterAbility = new MonsterAbility();
		monsterAbility.MonsterID = 0;
		return monsterAbility;
	}
	
	public void AddUseSkillID(int id){
		useSkillList.Add(id);
	}
	
	public void SetMonsterAbility(CSProtoData.MonsterInfo monsterInfo){
		// The first info for an id wins; later duplicates are skipped.
		if(!MonsterAbilityList.ContainsKey(monsterInfo.id)){
			MonsterAbility monsterAbility = new MonsterAbility();
			monsterAbility.MonsterID = monsterInfo.id;
			monsterAbility.MonsterName = Table.GetLanguageText(monsterInfo.name,false);
			monsterAbility.MonsterType = monsterInfo.type;
			monsterAbility.SubMonsterType = monsterInfo.type_detail;
			monsterAbility.Nation = monsterInfo.nation;
			monsterAbility.Desc = monsterInfo.desc;
			monsterAbility.hp = monsterInfo.hp;
			monsterAbility.att = monsterInfo.att;
			monsterAbility.dfs = monsterInfo.defence;
			monsterAbility.BaoJiRate = monsterInfo.crit;
			monsterAbility.BaoJiDamage = monsterInfo.crit_hurt;
			monsterAbility.DamageAddin = monsterInfo.hurt_add;
			monsterAbility.DamageSubscribe = monsterInfo.hurt_sub;
			monsterAbility.ChuanTouForce = monsterInfo.hurt_multiple;
			monsterAbility.CDTime = monsterInfo.cd;
			monsterAbility.Distance = monsterInfo.distance;
			monsterAbility.Redius = monsterInfo.r;
			monsterAbility.AttOffset = monsterInfo.off;
			monsterAbility.Rav = monsterInfo.rev;
			monsterAbility.RavBody = monsterInfo.rev_body;
			monsterAbility.Speed = monsterInfo.speed;
			monsterAbility.UnitCount = monsterInfo.count;
			monsterAbility.AttackContinueTime = monsterInfo.last_time;
			monsterAbility.AttackTimes = monsterInfo.bullet_count;
			monsterAbility.scale = monsterInfo.scale;
			monsterAbility.AttRadioName = monsterInfo.att_effect;
			monsterAbility.MoveRadioName = monsterInfo.move_effect;			
			monsterAbility.DeadModelName = monsterInfo.die_model;
			monsterAbility.MonsterPrefabName = monsterInfo.model;
			monsterAbility.energy = monsterInfo.energy;
			monsterAbility.hurtAddinValue = monsterInfo.hurt_add_v;
			monsterAbility.hurtReduceValue = monsterInfo.hurt_sub_v;
			monsterAbility.critValue = monsterInfo.crit_v;
			monsterAbility.defenceType = monsterInfo.armor;
			monsterAbility.level = monsterInfo.lv;
			// The skill list is never null, only empty when the server sent none.
			monsterAbility.skillList = new List<int>();
			if(monsterInfo.unitSkills!=null){
				monsterAbility.skillList.AddRange(monsterInfo.unitSkills);
			}
			MonsterAbilityList.Add(monsterAbility.MonsterID,monsterAbility);
		}
	}
	
	/// <summary>
	/// Merges into the table, unlike SetMonsterAbilityList, which clears it first.
	/// </summary>
	public void AddMonsterAbilityList(List<CSProtoData.MonsterInfo> monsterInfoList){
		for(int i=0;i<monsterInfoList.Count;++i){
			CSProtoData.MonsterInfo monsterInfo = monsterInfoList[i];
			SetMonsterAbility(monsterInfo);
		}
	}
	
	public void SetMonsterAbilityList(List<CSProtoData.MonsterInfo> monsterInfoList){
		MonsterAbilityList.Clear();
		for(int i=0;i<monsterInfoList.Count;++i){
			CSProtoData.MonsterInfo monsterInfo = monsterInfoList[i];
			SetMonsterAbility(monsterInfo);
		}
	}
	
	void Update () {
	
	}
	
	public void SetLevelType(LevelType lt){
		levelType = lt;
	}
	
	/// <summary>
	/// 关卡结果
	/// </summary>
	/// <param name="win">If set to <c>true</c> win.</param>
	public void FightRes(bool win){
		if(levelType.Equals(LevelType.PVE)){
			// PVE shows the connecting UI and reports the result with the fighting armies' server
			// ids and dead flags. PVP and YUNSHU have no branch here.
			Common.ShowConnectUI(true,false);
			GameServerNetProcess.GetInstance().SendFBFightResultRequest(LevelData.GetInstance().GetFID(), win,ActorManager.GetInstance().GetOnFightArmyServerIDList(),ActorManager.GetInstance().GetOnFightArmyDeadList());
		}else if(levelType.Equals(LevelType.PVEPATA)){
			DiDangQianXian.GetInstance().FightRes();
		}else if(levelType.Equals(LevelType.NEWPLAYER)){
			GameServerNetProcess.GetInstance().SendGuideDoneRequest(1.0f);
		}else if(levelType.Equals(LevelType.STADIUM)){
			Stadium.GetInstance().FightRes(win);
		}else if(levelType.Equals(LevelType.CROWDCOOPERATION)){
			if(!win){
				Message.ShowMessage(GameLangrage.GetCharactor("726"));
			}
			CrowdCooperationFight.GetInstance().FightRes(win);
		}else if(levelType.Equals(LevelType.ZHOUCHANG)){
			ZhouChangFight.GetInstance().FightRes(win);
		}
	}
	
	/// <summary>
	/// 敌人全部死亡
	/// </summary>
	public void EmenyOver(){
		if( levelType.Equals(LevelType.PVE) || levelType.Equals(LevelType.ZHOUCHANG) ){
			// The task may start another spawn wave instead of finishing; see
			// FightTask.EmenyAllDead.
			task.EmenyAllDead();
		}else if( levelType.Equals(LevelType.PVEPATA)){
			DiDangQianXian.GetInstance().EndingRound();
			// Skills used in the finished round are forgotten.
			if(useSkillList.Count>0){
				useSkillList.Clear();
			}
		}else if( levelType.Equals(LevelType.STADIUM)){
			Stadium.GetInstance().FightRes(true);
		}else if( levelType.Equals(LevelType.YUNSHU) ){
			TransformFight.GetInstance().Run();
		}
	}

	/// <summary>
	/// 玩家全部死亡
	/// </summary>
	public void ActorOver(){
		if( levelType.Equals(LevelType.PVE)){
			// Only PVE goes through the task flow; other types report their result directly, and
			// NEWPLAYER and PVP do nothing.
			TaskOver(false);
		}else if( levelType.Equals(LevelType.STADIUM)){
			Stadium.GetInstance().FightRes(false);
		}else if( levelType.Equals(LevelType.YUNSHU) ){
			TransformFight.GetInstance().ReachNumber();
		}else if(levelType.Equals(LevelType.CROWDCOOPERATION)){
			CrowdCooperationFight.GetInstance().FightRes(false);
		}else if( levelType.Equals(LevelType.PVEPATA)){
			DiDangQianXian.GetInstance().FightRes();
		}else if(levelType.Equals(LevelType.ZHOUCHANG)){
			ZhouChangFight.GetInstance().FightRes(false);
		}
	}

	/// <summary>
	/// 重置一个关卡
	/// </summary>
	public void Reset(){
		// Clears managers, the minimap and damage state; isOver, currentTaskNumber and the task
		// are left as they are.
		ActorManager.GetInstance().ClearField();
		ActorManager.GetInstance().ClearEmenyField();
		FriendActorManager.GetInstance().ClearEmenyField();
		FriendActorManager.GetInstance().allDie = null;
		EmenyManager.GetInstance().Clear();
		EmenyManager.GetInstance().ClearStrongPointManager();
		ActorManager.GetInstance().ClearStrongPointManager();
		MiniMap.GetInstance().ClearEmenyPosSprite();
		MiniMap.GetInstance().ClearFieldPosition();
		HurtCalculate.GetInstance().Clear();
	}
	
	/// <summary>
	/// 下一任务
	/// </summary>
	/// <returns>The task.</returns>
	IEnumerator NextTask(){
		// WaitForSeconds runs on scaled time, so the two-second pause stretches if Time.timeScale
		// is below 1.
		yield return new WaitForSeconds(2f);
		MainUI.GetInstance().fightUI.NextTask();
	}

	/// <summary>
	/// 任务结束
	/// </summary>
	public void TaskOver(bool win){
		if(isOver){
			return;
		}
		// Fires on every call that passes the latch, win or loss, before the outcome is handled.
		if(taskOverFunc!=null){
			taskOverFunc();
		}
		if(!win){
			// In test mode a loss only shows a message and leaves isOver unset.
			if(MainUI.GetInstance().fightUI.testFightUI){
				Message.ShowMessage(GameLangrage.GetCharactor("361"));
			}else{
				FightRes(false);
				isOver = true;
			}
		}else{
			Message.ShowMessage(GameLangrage.GetCharactor("360"));
			task.enabled = false;
			// With taskCount 3, the first two wins raise currentTaskNumber to 2 and then 3 and
			// queue NextTask; the third win finds 3 >= 3 and reports the level result, except in
			// test mode.
			if(currentTaskNumber >= taskCount){
				if(!MainUI.GetInstance().fightUI.testFightUI){
					FightRes(true);
					isOver = true;
				}
			}else{
				currentTaskNumber++;
				StartCoroutine(NextTask());
				// The latch is set between tasks too; the next task's StartTask clears it.
				isOver = true;
			}
		}
	}
}
