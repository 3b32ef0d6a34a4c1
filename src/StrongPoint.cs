/*
 * Tracks which side's units stand inside a spherical control area and turns that into a capture
 * progress shown as a bar, plus an optional hint label, placed over the point in UI space. Start
 * sets up state, the first Update creates the UI objects and then does one physics scan, and
 * trigger enter and exit events keep the unit list current from then on. CheckTakenUnit turns the
 * list into takeType, which UpdateTakenStatus reads every frame to fill or drain progress, and
 * LateUpdate redraws the bar. In PVP mode, entering and leaving units are reported to the server,
 * and SetOwnGroup and ResetData apply the server's ownership instead of local capture.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 战斗中控制区块控件.
/// </summary>
public class StrongPoint : MonoBehaviour {
	/// <summary>
	/// Height of the UI space that screen pixels are scaled into.
	/// </summary>
	private const float fixedHieght = 720f;

	//进度条预设名
	private const string progressBarSpriteName = "Art/UI/Fight/StrongPointBar";
	private const string UpperText = "Art/UI/Fight/TaskHint";
	//控点经过多长时间可以被占领
	public float progressTime = 0.0f;
	//控制区块被激活类型 1:玩家阵营 2:敌对阵营 3:玩家和敌对阵营 0:啥也没有
	public int takeType = 0;
	//控制区块内单位数组
	public Hashtable strongPointArmyList = null; 

	//控制区块是否被激活 主要表示当前进度条显示情况
	public bool isTaken = false; 
	//控制区块被哪一方进占
	public int takenType = 0;
	//控制区块正在被谁争夺占领
	public int isTakingType = 0;
	//进度条坐标
	public Transform ProgressBarPos = null;
	public Transform uiCamera = null;

	//范围半径
	public float fieldRadius = 3f;
	//控制区块ID
	public int StrongPointID;
	//倒计时触发器
	public NumberTrigger numberTrigger;
	//影子
	public Transform fieldShaodw;
	//碰撞
	public SphereCollider colliderRadius;

	public Transform UpperTextPosition;
	public bool DrawUpperText;
	public string ShowHitText;

	public string fieldName;
	private float halfScreenWidth;
	private float halfScreenHeight;
	private float uiScale;
	//当前区块占领进度
	public float currProgressTime = 0f;
	//进度条对象
	private GameObject progressBarSprite = null;
	//底下图片
	private UISprite barSprite = null;
	//进度文字
	private UILabel progressLabel = null;

	private GameObject UpperSprite;

	private StrongPointReflctive strongPointReflctive;
	
	private bool firstUpdat;

	public bool isPVP;
	public int pvpStrongPointID;
	private int initTakenType;
	private bool initArmyList;

	private void Start() {
		//单位数组初始化
		strongPointArmyList = new Hashtable();
		ProgressBarPos = Common.GetChild(transform, "ProgressBarPos");
		uiCamera = GameObject.Find("UICamera").transform;

		// For example, a 1920x1080 screen gives uiScale 0.667 and halfScreenWidth 640, so UI
		// positions run from -640..640 by -360..360.
		uiScale = fixedHieght / Screen.height;
		halfScreenHeight = 360;
		halfScreenWidth = Screen.width * uiScale / 2;
		//初始化进度为0
		currProgressTime = 0;

		// The shadow is scaled to four times the radius, the same way SetRedius does it.
		fieldShaodw.localScale = new Vector3(fieldRadius * 4, fieldRadius * 4, fieldRadius * 4);
		colliderRadius.radius = fieldRadius;
		// Records the owner at startup so that retaking the point by that same side does not count
		// on the number trigger.
		initTakenType = takenType;
		strongPointReflctive = new StrongPointReflctive();

		// ShowHitText starts as a language key and is replaced by its translated text once.
		if(ShowHitText != string.Empty)
		{
			ShowHitText = Table.GetLanguageText(ShowHitText);
		}
	}

	private void CreateUpperText()
	{
		UpperSprite = ResourceLoadManage.GetInstance().CloneResource(UpperText, Vector3.zero, Quaternion.identity) as GameObject;

		UpperTextPosition = Common.GetChild(transform, "UpperText");
		GameObject textTips = Common.GetChild(UpperSprite.transform, "Text").gameObject;

		textTips.GetComponent<UILabel>().text = ShowHitText;

		if(UpperSprite != null)
		{
			// The label is parented under the UI camera so it can be placed with localPosition in
			// the scaled UI space.
			UpperSprite.transform.parent = uiCamera;
			UpperSprite.transform.localScale = Vector3.one;

			UpdateUpperText();
			
			UpperSprite.SetActive(true);
		}
	}

	private void Update() {
		// The UI objects are created on the first frame rather than in Start. CheckTakenUnit
		// writes to the bar, so the bar must exist before the first CheckUnit call below.
		if(!firstUpdat)
		{
			if(DrawUpperText)
			{
				CreateUpperText();
			}
			CreateProgressBar();
			firstUpdat = true;
		}
		
		UpdateTakenStatus();
	
		// The unit list is filled once by a physics scan. Until then initArmyList is false, so
		// OnTriggerEnter ignores units, because the scan picks them up anyway.
		if(!initArmyList)
		{
			CheckUnit();
			initArmyList = true;
		}
	}

	private void LateUpdate()
	{
		// This only repositions and refills once the first Update has created the UI objects.
		if(firstUpdat)
		{
			UpdateProgressBar();
			if(DrawUpperText)
			{
				UpdateUpperText();
			}
		}
	}

	/// <summary>
	/// 更新区块进度.
	/// </summary>
	private void UpdateProgressBar() {
			// Gives the fraction of the capture done. For example, progressTime 3 and
			// currProgressTime 1.5 give 0.5, which is drawn as "50%".
			float num = Mathf.InverseLerp(0f, progressTime, currProgressTime);
			num = Mathf.Clamp01(num);

			if(barSprite != null)
			{

				// While both sides are inside (3), the fill and text stay frozen, but the bar
				// still follows the point on screen.
				if(takeType != 3)
				{
				barSprite.fillAmount = num;
				progressLabel.text = (Mathf.FloorToInt(100f * num)).ToString() + "%";
				}

				UpdatePosition();
			}
	}
	
	/// <summary>
	/// 生成ICON图片.
	/// </summary>
	private void CreateProgressBar() {		
		progressBarSprite = ResourceLoadManage.GetInstance().CloneResource(progressBarSpriteName, Vector3.zero, Quaternion.identity) as GameObject;

		if(progressBarSprite != null) {
			progressBarSprite.transform.parent = uiCamera;
			progressBarSprite.transform.localScale = Vector3.one;

			barSprite = progressBarSprite.GetComponent<UISprite>();
			progressLabel = progressBarSprite.transform.GetChild(1).gameObject.GetComponent<UILabel>();

			// A point marked as taken in the inspector starts with a full bar, green for the
			// player side (1) and red otherwise.
			if(isTaken) {
				progressLabel.text = "100%";
				barSprite.fillAmount = 1.0f;

				if(takenType == 1) {
					barSprite.color = new Color(0.474f, 1, 0.219f);
				}
				else {
					barSprite.color = new Color(1, 0.219f, 0.219f);
				}

			progressBarSprite.SetActive(true);
			}
			else {
				progressLabel.text = "0%";
				progressBarSprite.SetActive(false);
			}

			UpdatePosition();
		}
	}

	/// <summary>
	/// 更新控制点状态
	/// </summary>
	private void UpdateTakenStatus() {

		//如果控制点是可占领的
		if(takeType == 1 || takeType == 2) {
			//如果当前控制点已被占领，且进入的是另一方阵营，则逐渐减少占领进度
			if(isTaken) {
				//不是同一阵营
				if(takenType != takeType) {
					// Only a side other than the owner drains progress. An empty point (0) or a
					// contested one (3) never reaches this branch.
					currProgressTime -= Time.deltaTime;
					
					if(currProgressTime <= 0) {
						currProgressTime = 0;

						// In PVP, progress only clamps at zero, and ownership waits for
						// SetOwnGroup or ResetData.
						if(!isPVP){

							isTaken = false;

							if(!MainUI.GetInstance().fightUI.testFightUI)
							{
								// The notice is sent before takenType is cleared, so it still
								// carries the side that just lost the point.
								strongPointReflctive.CMD = 10007;
								strongPointReflctive.content.isTaken = isTaken;
								strongPointReflctive.content.takenType = takenType;
								ProtocolMessage.GetInstance().Notice(strongPointReflctive);
							}
							takenType = 0;
						
							// After the reset the bar takes the colour of the side now capturing,
							// and because isTaken is false the next frame starts filling from 0.
							if(takeType == 1) {
								barSprite.color = new Color(0.474f, 1, 0.219f);
								barSprite.fillAmount = 0;
								progressLabel.text = "0%";
							}
							else {
								barSprite.color = new Color(1, 0.219f, 0.219f);
								barSprite.fillAmount = 0;
								progressLabel.text = "0%";
							}
						}
					}
				}

			}
			//如果当前没有控制 则把时间增加到最大值（例如3秒）
			else {
				// The point is unowned and held by exactly one side, so progress rises until it
				// reaches progressTime.
				currProgressTime += Time.deltaTime;

				if(currProgressTime >= progressTime) {
					currProgressTime = progressTime;

					if(!isPVP){
						isTaken = true;
						takenType = takeType;

						if(!MainUI.GetInstance().fightUI.testFightUI)
						{
							strongPointReflctive.CMD = 10007;
							strongPointReflctive.content.isTaken = isTaken;
							strongPointReflctive.content.takenType = takenType;
							ProtocolMessage.GetInstance().Notice(strongPointReflctive);
						}

						if(numberTrigger != null) {
							// With no starting owner, every capture adds to the trigger. Otherwise
							// only a capture by the side that did not start with the point adds to
							// it.
							if(initTakenType != 0)
							{
								if(initTakenType != takenType)
								{
									numberTrigger.AddNumber();

								}
							}
							else
								numberTrigger.AddNumber();
						}
						
						// On capture, the named field's marker is removed from the minimap.
						if(fieldName != null)
						{
							Field field = EmenyManager.GetInstance().GetField(fieldName);

							if(field != null)
								MiniMap.GetInstance().ClearFieldPosition(field.gameObject.name);
						}
					}
				}
			}
		}
	}

	private void UpdateUpperText()
	{
		// Converts the world anchor to screen pixels, scales it into UI units and shifts it so the
		// centre of the screen is the origin.
		Vector3 iconScreenPos = Camera.main.WorldToScreenPoint(UpperTextPosition.position) * uiScale;
		
		iconScreenPos.x -= halfScreenWidth;
		iconScreenPos.y -= halfScreenHeight;
		
		iconScreenPos.z = 0;

		if(DrawUpperText)
		{
			UpperSprite.transform.localPosition = iconScreenPos;
		}
	}
	private void UpdatePosition() {
		Vector3 iconScreenPos = Camera.main.WorldToScreenPoint(ProgressBarPos.position) * uiScale;
		iconScreenPos.x -= halfScreenWidth;
		iconScreenPos.y -= halfScreenHeight;
		
		iconScreenPos.z = 0;
		
		progressBarSprite.transform.localPosition = iconScreenPos;
	}
	
	/// <summary>
	/// 检查控制区内阵营
	/// </summary>
	private void CheckTakenUnit() {
		// Entries whose GameObject has been destroyed compare equal to null and are skipped. Tags
		// other than these three count for neither side.
		bool findeEmyme = false;
		bool findePlayer = false;

		//确定当前区域内是哪一点阵营进入了控点
		foreach(DictionaryEntry pair in strongPointArmyList) {
			GameObject unit = (GameObject) pair.Value;

			if(unit != null) {
				if(unit.CompareTag("Player") || unit.CompareTag("Friend")) {
					findePlayer = true;
				}
				else if(unit.CompareTag("Emeny")) {
					findeEmyme = true;
				}
			}
		}
		
		if(findePlayer && !findeEmyme) {
			takeType = 1;
		}
		else if(findeEmyme && !findePlayer) {
			takeType = 2;
		}
		else if(findeEmyme && findePlayer) {
			takeType = 3;
		}
		else {
			takeType = 0;
		}

		//如果已经被占领
		if(isTaken) {
			//未进入其他阵营
			if(takeType == 0) {
				// An owned point left empty snaps back to full progress.
				currProgressTime = progressTime;
				isTakingType = 0; 
			}
			//进入其他阵营
			else if(takeType != 3) {
				//如果进入的阵营和先前被占领的阵营不一样 则进度条重置
				if(takeType != isTakingType) {
					// A new single side entering an owned point restarts from full, so draining
					// always begins at progressTime. A contested point (3) keeps its current
					// progress and isTakingType.
					currProgressTime = progressTime;
					isTakingType = takeType;
				}
			}
		}
		else {
			if(takeType == 0) {
				// An unowned point left empty loses all progress and hides its bar.
				currProgressTime = 0;
				isTakingType = 0;
				progressBarSprite.SetActive(false);
			}
			else if(takeType != 3) {
				// A new single side starts capturing from 0 with its own colour. The same side
				// coming back keeps its progress.
				if(takeType != isTakingType) {
					currProgressTime = 0;
					isTakingType = takeType;
					barSprite.fillAmount = 0;
					progressBarSprite.SetActive(true);

					progressLabel.text = "0%";

					if(takeType == 1) {
						barSprite.color = new Color(0.474f, 1, 0.219f);
					}
					else {
						barSprite.color = new Color(1, 0.219f, 0.219f);
					}
				}
			}
		}
	}

	/// <summary>
	/// 检查控制区内阵营
	/// </summary>
	public void CheckUnit() {
		// The scan covers units on the Unit, Tank and StaticEmeny layers.
		Collider[] cols = Physics.OverlapSphere(transform.position, fieldRadius, (1 << LayerMask.NameToLayer("Unit")) | (1 << LayerMask.NameToLayer("Tank")) | (1 << LayerMask.NameToLayer("StaticEmeny")));

		//更新数组字典
		strongPointArmyList.Clear();

		for(int i=0; i<cols.Length; i++) {
			// The list is keyed by GameObject name, so two units with the same name count as one
			// entry.
			if(!strongPointArmyList.ContainsKey(cols[i].gameObject.name)) {
				strongPointArmyList.Add(cols[i].gameObject.name, cols[i].gameObject);
			}
		}

		CheckTakenUnit();
	}
	
	/// <summary>
	/// region进入物体.
	/// </summary>
	/// <param name="collider">Collider.</param>
	private void OnTriggerEnter(Collider collider) {

		if(!initArmyList)
		{
			return;
		}

		if(!strongPointArmyList.ContainsKey(collider.gameObject.name))
		{
			strongPointArmyList.Add(collider.gameObject.name, collider.gameObject);

			if(!isPVP)
			{
				CheckTakenUnit();
			}
			else
			{
					// In PVP, an entry is reported to the server instead of being judged locally.
					GameServerNetProcess.GetInstance().SendC2BEnterFlagArea(collider.gameObject.name, pvpStrongPointID);
			}
	
		}
	}

	/// <summary>
	/// region退出物体.
	/// </summary>
	/// <param name="collider">Collider.</param>
	private void OnTriggerExit(Collider collider) {

		if(!isPVP)
		{
			// Outside PVP, leaving the area is handled the same way as a removal through UnitDie.
			UnitDie(collider.gameObject.name);
		}
		else
		{
			if(strongPointArmyList.ContainsKey(collider.gameObject.name))
			{
					strongPointArmyList.Remove(collider.gameObject.name);
					GameServerNetProcess.GetInstance().SendC2BExitFlagArea(collider.gameObject.name, pvpStrongPointID);

			}
		}
	}

	/// <summary>
	/// Removes a unit by name and, outside PVP, works out takeType again. Because it is public, a
	/// unit can be removed without a trigger exit.
	/// </summary>
	public void UnitDie(string name)
	{
		if(strongPointArmyList != null)
		{
			if(strongPointArmyList.ContainsKey(name))
			
				strongPointArmyList.Remove(name);

			if(!isPVP)
			{
				CheckTakenUnit();
			}
		}
	}

	/// <summary>
	/// Resizes the shadow and the collider. The unit list is not scanned again here.
	/// </summary>
	public void SetRedius(float radius)
	{
		fieldRadius = radius;
		
		fieldShaodw.localScale = new Vector3(fieldRadius * 4, fieldRadius * 4, fieldRadius *4);
		GetComponent<SphereCollider>().radius = radius;
	}

	/// <summary>
	/// Destroys the UI objects this point cloned.
	/// </summary>
	public void Clear()
	{
		strongPointArmyList.Clear();
		Destroy(progressBarSprite);
		if(DrawUpperText)
			Destroy(UpperSprite);
	}
	public void SetNumberTrigger(NumberTrigger nrTrigger)
	{
		numberTrigger = nrTrigger;
	}

	/// <summary>
	/// Applies ownership from the server. A group matching the local PVPSystem group becomes 1 and
	/// any other group becomes 2, and either way the bar is shown full.
	/// </summary>
	public void SetOwnGroup(int ownGroup)
	{
		if(ownGroup > 0)
		{
			isTaken = true;

			if(PVPSystem.GetInstance().SelfGroup == ownGroup)
			{
				takenType = 1;
			}
			else
			{
				takenType = 2;
			}
			
			currProgressTime = progressTime;
			progressBarSprite.SetActive(true);
			barSprite.fillAmount = 1.0f;
			progressLabel.text = "100%";
			
			if(takenType == 1) {
				barSprite.color = new Color(0.474f, 1, 0.219f);
			}
			else {
				barSprite.color = new Color(1, 0.219f, 0.219f);
			}
		}
		else
		{
			isTaken = false;
			takenType = 0;
			isTakingType = 0;
			
			Debug.Log("no group");
			// With no owner, the area is scanned again at once so local takeType matches the units
			// actually present.
			NeedUpdateStatus();		//解决网络延迟所造成的区块位置重复判断
		}
	}

	//解决网络延迟所造成的区块位置重复判断
	public IEnumerator UpdateStatus()
	{
		// This must be started as a coroutine. It waits 0.2 seconds before scanning the area
		// again.
		yield return new WaitForSeconds(0.2f);
		CheckUnit();
	}

	public void NeedUpdateStatus()
	{
		CheckUnit();
	}

	/// <summary>
	/// progress is a percentage. For example, 40 with progressTime 5 sets currProgressTime to 2. A
	/// value in between leaves the bar colour and isTakingType as they are.
	/// </summary>
	public void ResetData(int progress,int ownGroup)
	{

		if(ownGroup > 0)
		{
			isTaken = true;

			if(PVPSystem.GetInstance().SelfGroup == ownGroup)
			{
				takenType = 1;
			}
			else
			{
				takenType = 2;
			}

		}
		else
		{
			isTaken = false;
			takenType = 0;
		}

		if(progress >= 100)
		{
			isTakingType = 0;
			currProgressTime = progressTime;
			
			if(takenType == 1) {
				barSprite.color = new Color(0.474f, 1, 0.219f);
			}
			else {
				barSprite.color = new Color(1, 0.219f, 0.219f);
			}

			barSprite.fillAmount = 1.0f;
			progressLabel.text = "100%";
			progressBarSprite.SetActive(true);
		}
		else if(progress <= 0)
		{
			isTakingType = 0;
			currProgressTime = 0;
			barSprite.fillAmount = 0;
			progressLabel.text = "0%";
			progressBarSprite.SetActive(false);
		}
		else
		{
			currProgressTime = Mathf.Lerp(0f, progressTime, progress / 100.0f);
		}

		// The closing scan works out takeType again from the units actually inside, so the next
		// Update fills or drains from the restored value.
		CheckUnit();

	}
}
