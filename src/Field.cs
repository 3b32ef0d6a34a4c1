/*
 * Tracks opposing units inside a stronghold's trigger sphere and shows or hides the stronghold's
 * army to match. OnTriggerEnter and OnTriggerExit filter by tag: a zone tagged "Emeny" counts
 * "Player" and "Friend" units, and any other zone counts "Emeny" units. Each counted unit goes
 * into both emenyGroup and the Army. The army is shown while the list holds at least one unit and
 * hidden once it empties, and trigger handling stops when IsOver reports the army dead.
 */
using UnityEngine;
using System.Collections.Generic;

public class Field : MonoBehaviour {
	//攻击半径
	public float outRadius = 0;
	//临接区半径
	public float interRadius = 0;
	//中心点
	Vector3 pos;
	//军队编制
	public Army army;
	//军队中包含敌人
	public List<GameObject> emenyGroup;
	//据点id
	public string fieldID;
	//数字触发器
	public NumberTrigger numberTrigger;
	//是否可摧毁
	public bool cantRemoveField;
	//临接区
	GameObject interField;

	void Awake(){
		// The child's SphereCollider carries the inner radius and this object's own collider the
		// outer one, as set in SetRedius.
		interField = Common.GetChild(transform,"InterField",false).gameObject;
		emenyGroup = new List<GameObject>();
	}

	//初始化编制
	public void InitArmy(){
		army = new Army(gameObject.name, null, gameObject,0,true);
	}

	void Start () {
	
	}

	//返回军队编制
	public Army GetArmy(){
		return army;
	}
	void Update () {
	
	}

	//设置据点隐藏显示
	public void SetActive(bool active){
		if(!tag.Equals("Emeny")){
			Field playerField = ActorManager.GetInstance().GetField();
			// A player-side zone toggles its army only when it is not the field the player
			// currently holds; with no held field nothing changes.
			if(playerField!=null&&!fieldID.Equals(playerField.fieldID) ){
				army.SetActive(active);
			}
		}else{
			army.SetActive(active);
		}
	}

	//设置半径
	public void SetRedius(float r1, float r2){
		//校验两个半径
		if(r2 >= r1){
			// Colliders are 20% larger than the stored radii: r1 = 10 gives an inner collider of
			// 12 while interRadius stays 10. If r2 < r1 the whole call is ignored.
			interField.GetComponent<SphereCollider>().radius = r1*1.2f;
			GetComponent<SphereCollider>().radius = r2*1.2f;
			interRadius = r1;
			outRadius = r2;
		}
	}
	
	//设置据点ID
	public void SetFieldID(string ID){
		fieldID = ID;
	}

	//添加节点中的敌人
	public void AddEnemy(GameObject enemy){
		// Duplicates are ignored, and nothing is recorded until InitArmy has created the army.
		if( !emenyGroup.Contains(enemy) &&  army != null){
			army.AddEmeny (enemy, 1);
			emenyGroup.Add(enemy);
		}
	}

	//删除节点中的敌人
	public void DeleteEmeny(GameObject enemy){
		if(emenyGroup.Contains(enemy)){
			emenyGroup.Remove(enemy);
		}
		army.DeleteEnemy (enemy, 1);
	}

	//判断是否在该据点内
	public bool PointInTheField(Vector3 pos) {
		// Squared distances avoid a square root; a point exactly on the boundary counts as
		// outside, e.g. interRadius 5 at distance 5 gives 25 >= 25.
		float dis = (transform.position - pos).sqrMagnitude;
		if(dis >= Mathf.Pow(interRadius,2)){
			return false;
		}
		return true;
	}

	//当敌人或玩家进入特定区域内后,该据点显示
	void OnTriggerEnter(Collider collider){
		if(!IsOver() ){
			GameObject go = collider.gameObject;
			if( go != null) {
				if(tag.Equals("Emeny")){
					//加入敌人
					if(go.tag.Equals("Player") || go.tag.Equals("Friend")){
						AddEnemy(go);
					}
				}else{
					if(go.tag.Equals("Emeny")){
						AddEnemy(go);
					}
				}
				if(emenyGroup.Count >= 1){
					SetActive(true);
				}
			}
		} 
	}

	//当敌人或玩家离开特定区域后,该据点隐藏
	void OnTriggerExit(Collider collider){
		if(!IsOver()){
			GameObject go = collider.gameObject;
			if( go != null){
				if(tag.Equals("Emeny")){
					if(go.tag.Equals("Player") || go.tag.Equals("Friend")){
						DeleteEmeny(go);
					}
				}else{
					if(go.tag.Equals("Emeny")){
						DeleteEmeny(go);
					}
				}
			}
			if(emenyGroup.Count <= 0){
				SetActive(false);
			}
		}
	}
	
	//成员死亡以后调用,更新军队状态
	public void MemberDie(string name ){
		if( army != null){
			army.Die(name);
			army.CheckDie();
		}
	}

	//防御状态是否已死亡
	public bool IsOver(){
		if(army != null)
			return army.die;
		return false;
	}

	/**
	 * 创建编制中的成员
	 * */
	public void CreateMember(GameObject memberOBj, string pID, string ID, int type,bool isLeaf){
		army.Insert(ID, pID, memberOBj, type);
		if( isLeaf)
		{
			army.ReGetFightArmyList();
		}
	}

	//复制据点编制
	public void CopyTo(Army otherArmy){
		// No copy is made: the field then shares the caller's Army instance.
		army.ClearArmy();
		army = otherArmy;
	}

	/**
	 * 清空节点内的信息
	 * */
	public void Clear(){
		army.ClearArmy();
	}

	//停止该据点的AI,用于玩家进入建筑物防守状态
	public void StopAI(){
		army.SetActive(false);
	}

	// Wakes the zone again as OnTriggerEnter would, if opposing units are still inside it.
	public void StartAI(){
		if(emenyGroup.Count >= 1){
			SetActive(true);
		}
	}

	//防御据点死亡
	public void Die() {
		if(numberTrigger!=null){
			numberTrigger.AddNumber();
		}
	}
}
