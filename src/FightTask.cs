/*
 * Describes one task of a level: its type, win and fail condition lists, and an optional
 * NumberTrigger and TaskTick. The counter, timer and friend-death callbacks each scan the
 * condition lists and call FightLevel.TaskOver with a win or a loss. For time and number events,
 * win conditions are checked first, so a task listing the event under both counts it as a win.
 * StartTask hides the UI and plays the task's plots. StartTaskCondition walks the camera through
 * cameraMovePointList in a coroutine, which then calls it again with the list empty to start the
 * timer, spawning and the delayed SetTaskInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//用于构造关卡所需的各个条件
public class FightTask : MonoBehaviour {
	/// <summary>
	/// 胜利条件: 2胜利按照时间
	/// </summary>
	public enum WinCondition{ EmenyAllDead = 1,TimeOver=2,ReachNumber=3}
	
	/// <summary>
	/// 失败条件 3失败按照时间.
	/// </summary>
	public enum FailCondition{ SelfAllDead = 1,FriendAllDead=2,TimeOver=3,ReachNumber=4}

	/// <summary>
	/// 任务类型: 1自行攻打 2自行占领据点 3防守据点 4摧毁建筑物 5运送兵种到达据点 6带着友军突围 7率领友军进攻 8随行友军进攻 9操控兵种到达据点 10.护送友方到达据点
	/// </summary>
	public enum TaskType{SelfAttack = 1,SelfGetStrongPoint=2,SelfDefense=3, DestoryUnit=4, EmenyReachField=5,RescueFriend=6,LeadFriendFight=7,FollowFriendFight=8,ControlUnitReachField=9,RescueFriendBack=10};
	
	/// <summary>
	/// 任务时,敌人的动作: 1进攻 2防守 3后退
	/// </summary>
	public enum TaskEmenyType{Attack = 1,Defense=2,Back=3}

	/// <summary>
	/// 任务描述
	/// 任务剧情描述
	/// 任务的类型
	/// 胜利条件
	/// 失败条件
	/// 数字触发器,用来计数,计数达到特定值表示胜利或失败
	/// 任务计时器,当时间到了特定值表示任务完成
	/// 是否需要出兵
	/// 是友军是否需要加入到敌人军队中
	/// 任务时,敌人的动作
	/// 任务ID
	/// 是否显示数字
	/// 攻打据点的表现镜头
	/// </summary>
	public string taskDesc;
	public string taskDesc2;
	public TaskType taskType;
	//胜利条件: 2胜利按照时间 3达到某个数
	public List<WinCondition> winConditionList;
	//失败条件 2友军死完 3失败按照时间 4达到某个数(玩家失败)
	public List<FailCondition> failConditionList;

	/// <summary>
	/// Its reachNumber and addNumberFunc callbacks are wired in Start or SetNumberTrigger.
	/// </summary>
	public NumberTrigger numberTrigger;

	public TaskTick taskTick;
	
	public bool needBornUnit = false;
	public bool friendNeedAttachActor = false;
	//任务时,敌人的动作
	public TaskEmenyType taskEmenyType;
	//任务ID
	public int taskID;
	public bool showNumber = false;
	//攻打据点的表现镜头
	public List<GameObject> cameraMovePointList;
	
	/// <summary>
	/// 添加镜头行走的点
	/// </summary>
	/// <param name="point">Point.</param>
	public void AddCameraMovePoint(GameObject point){
		// Created on first use.
		if(cameraMovePointList==null){
			cameraMovePointList = new List<GameObject>();
		}
		cameraMovePointList.Add(point);
	}
	/// <summary>
	/// 数字达到
	/// </summary>
	public void ReachNumber(){
		GameObject actorGroup = GameObject.Find("ActorGroup");
		for(int i=0;i<this.winConditionList.Count;++i){
			if(this.winConditionList[i].Equals(WinCondition.ReachNumber)){
				// Rescued friends are attached under ActorGroup before the win is reported.
				if(this.taskType.Equals(TaskType.RescueFriend) && friendNeedAttachActor ){
					FriendActorManager.GetInstance().AttachToActorManager(actorGroup.transform);
				}
				FightLevel.GetInstance().TaskOver(true);
				return;
			}
		}
		for(int i=0;i<this.failConditionList.Count;++i){
			if(this.failConditionList[i].Equals(FailCondition.ReachNumber)){
				FightLevel.GetInstance().TaskOver(false);
				return;
			}
		}
	}

	/// <summary>
	/// 设置任务的时候,敌人的动作 
	/// </summary>
	public void SetTaskEmenyType(TaskEmenyType type){
		taskEmenyType = type;
	}
	/// <summary>
	/// 时间到
	/// </summary>
	public void TimeOver(){
		// Same order as ReachNumber: a time-based win takes precedence over a time-based loss.
		for(int i=0;i<this.winConditionList.Count;++i){
			if(this.winConditionList[i].Equals(WinCondition.TimeOver)){
				FightLevel.GetInstance().TaskOver(true);
				return;
			}
		}
		for(int i=0;i<this.failConditionList.Count;++i){
			if(this.failConditionList[i].Equals(FailCondition.TimeOver)){
				FightLevel.GetInstance().TaskOver(false);
				return;
			}
		}
	}
	/// <summary>
	/// 任务中敌人全部死亡,并且不需要继续出兵
	/// </summary>
	public void EmenyAllDead(){
		// When spawning is enabled and NextBorn returns true, the task continues and no condition
		// is checked; fail conditions are never checked here.
		if(needBornUnit && BornUnitManager.GetInstance().NextBorn()){
			return;
		}
		for(int i=0;i<this.winConditionList.Count;++i){
			if(this.winConditionList[i].Equals(WinCondition.EmenyAllDead)){
				if(this.taskType.Equals(TaskType.RescueFriend) && friendNeedAttachActor ){
					GameObject actorGroup = GameObject.Find("ActorGroup");
					FriendActorManager.GetInstance().AttachToActorManager(actorGroup.transform);
				}
				FightLevel.GetInstance().TaskOver(true);
				return;
			}
		}
	}
	/// <summary>
	/// 友军全部死亡回调函数
	/// </summary>
	public void FriendAllDead(){
		// A loss is reported only if FriendAllDead is a listed fail condition.
		for(int i=0;i<this.failConditionList.Count;++i){
			if(this.failConditionList[i].Equals(FailCondition.FriendAllDead)){
				FightLevel.GetInstance().TaskOver(false);
				return;
			}
		}
	}
	/// <summary>
	/// 根据类型返回任务条件完成
	/// </summary>
	/// <returns>任务条件结果 1 成功条件 2失败条件</returns>
	public List<int> GetWinOrFailConditionList(int type){
		// Type 1 selects win conditions, any other value fail conditions; e.g. [EmenyAllDead,
		// TimeOver] gives [1, 2].
		List<int> list = new List<int>();
		if(type == 1){
			for(int i=0;i<winConditionList.Count;++i){
				list.Add((int)winConditionList[i]);
			}
		}else{
			for(int i=0;i<failConditionList.Count;++i){
				list.Add((int)failConditionList[i]);
			}
		}
		return list;
	}
	/// <summary>
	/// 更新任务界面
	/// </summary>
	public void AddNumber(){
		MainUI.GetInstance().fightUI.UpdateTaskDesc();
	}
	
	void Start () {
		// Skipped when a handler is already attached, e.g. by SetNumberTrigger, so ReachNumber
		// does not run twice per event.
		if(numberTrigger!=null && numberTrigger.reachNumber==null){
			numberTrigger.reachNumber +=   ReachNumber;
			numberTrigger.addNumberFunc += AddNumber;
		}
		if(taskTick!=null && taskTick.timeOver==null){
			taskTick.timeOver +=  TimeOver;
		}
		// Drops the previous task's handler before subscribing, and subscribes only when friend
		// deaths can fail this task; failConditionList must exist by now.
		FriendActorManager.GetInstance().allDie = null;
		if( failConditionList.Contains(FailCondition.FriendAllDead) ){			
			FriendActorManager.GetInstance().allDie += FriendAllDead;
		}
		if(FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.NEWPLAYER)){
			// New-player levels hold language keys here, translated once at start.
			taskDesc = GameLangrage.GetCharactor(taskDesc);
			taskDesc2 = GameLangrage.GetCharactor(taskDesc2);
		}
	}
	
	/// <summary>
	/// 设置任务计时器
	/// </summary>
	public void SetTaskTick(TaskTick ttick){
		taskTick = ttick;
		// Subscribes without the null check used in Start.
		taskTick.timeOver += TimeOver;
	}
	
	/// <summary>
	/// 获取数字计数器配置的数值
	/// </summary>
	public int GetNumberTriggerValue(){
		// A destroyed or missing trigger tests false, giving 0.
		if(numberTrigger){
			return numberTrigger.Number;
		}else{
			return 0;
		}
	}

	/// <summary>
	/// 获取当前的数值
	/// </summary>
	public int GetNumberTriggerCurrValue(){
		if(numberTrigger){
			return numberTrigger.GetCurrentValue();
		}else{
			return 0;
		}
	}

	/// <summary>
	/// 设置任务数字计数器
	/// </summary>
	public void SetNumberTrigger(NumberTrigger nrTrigger){
		numberTrigger = nrTrigger;
		numberTrigger.reachNumber +=   ReachNumber;
		numberTrigger.addNumberFunc += AddNumber;
	}

	/// <summary>
	/// 添加任务的成功条件
	/// </summary>
	public void AddWinCondition(int condition){
		if(winConditionList==null){
			winConditionList = new List<WinCondition>();
		}
		// The int is cast without range checking; e.g. 3 becomes ReachNumber.
		winConditionList.Add((WinCondition)condition);
	}
	
	/// <summary>
	/// 添加任务的失败条件
	/// </summary>
	public void AddFailCondition(int condition){
		if(failConditionList==null){
			failConditionList = new List<FailCondition>();
		}
		failConditionList.Add((FailCondition)condition);
	}
	
	/// <summary>
	/// 开始任务剧情
	/// </summary>
	public void StartTaskPlot(){
		MainUI.GetInstance().fightUI.SetPlots(FightLevel.GetInstance().GetTaskPlots(this.taskID));
		MainUI.GetInstance().fightUI.NextPlot();
		// Slower camera following during the plot; StartTaskCondition raises it to 20 when play
		// begins.
		MainUI.GetInstance().fightUI.fightCamera.moveDampening = 5;
	}

	/// <summary>
	/// 开始移动摄像机
	/// </summary>
	/// <returns>The camera move.</returns>
	IEnumerator StartCameraMove(){
		Vector3 cameraPos = MainUI.GetInstance().fightUI.GetFightCameraPosition();
		// Each point is shown for CameraStayTime through Common.WaitForRealSeconds before the
		// camera returns to where it started.
		for(int i=0;i<cameraMovePointList.Count;++i){
			MainUI.GetInstance().fightUI.LookAt(cameraMovePointList[i]);
			yield return StartCoroutine(Common.WaitForRealSeconds(CameraStayTime));
		}
		MainUI.GetInstance().fightUI.LookAt(cameraPos);
		// Clearing the list makes the following StartTaskCondition call take the start branch
		// instead of looping.
		cameraMovePointList.Clear();
		StartTaskCondition();
	}
	private const float CameraStayTime = 2f;
	public void StartTaskCondition(){
		bool isNotMove = false;
		if(cameraMovePointList!=null){
			if(cameraMovePointList.Count>0){
				StartCoroutine(StartCameraMove());
			}else{
				isNotMove = true;
			}
		}else{
			isNotMove = true;
		}
		if(isNotMove){
			Message.ShowMessage(GameLangrage.GetCharactor("359"));
			// Restores normal time scale for play.
			Time.timeScale = 1;
			MainUI.GetInstance().fightUI.ShowUIControlPanel(false);
			MainUI.GetInstance().fightUI.fightCamera.moveDampening = 20;		
			MainUI.GetInstance().fightUI.ShowNewPlayerSectionImage();
			// The timer and spawning start only if configured.
			if(taskTick!=null){
				taskTick.StartTime();
			}
			if(needBornUnit){
				BornUnitManager.GetInstance().StartBorn();
			}
			// SetTaskInfo waits one second of scaled time before applying type-specific setup.
			StartCoroutine(SetTaskInfo());
		}
	}
	
	/// <summary>
	/// 开始任务
	/// </summary>
	public void StartTask(){
		// UI input is disabled while the task's plots play.
		MainUI.GetInstance().fightUI.EnableUI(false);
		StartTaskPlot();
		// Reopens FightLevel.TaskOver, which latches after each outcome.
		FightLevel.GetInstance().IsOver = false;
	}
	
	IEnumerator SetTaskInfo(){		
		yield return new WaitForSeconds(1);
		// Reads the level's current task rather than this one; for RescueFriendBack the friends
		// target EndingField if it exists.
		if(FightLevel.GetInstance().task.taskType.Equals(TaskType.RescueFriendBack)){
			GameObject endingField = GameObject.Find("EndingField");
			if(endingField!=null){
				FriendActorManager.GetInstance().AddAttackTarget(endingField);
			}
		}
		if(FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.CROWDCOOPERATION)){
			// Cooperation levels start their own spawning here.
			CrowdCooperationFight.GetInstance().StartBorn();
		}
	}
}
