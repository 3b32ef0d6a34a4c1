/*
 * An AI tank that keeps its own enemy list mirrored into attackHit and chooses where to drive. It
 * prefers an in-range attack target, then the nearest listed enemy, then a strong point or the
 * captain's position. Vector3.zero stands for "no position" in targetMovePos, preMovePos and
 * detectPos. OutField keeps defending enemies, and player units in PVE and PVEPATA levels, near
 * their field. It pulls a chase back to the field's edge, or stops the unit when the chase would
 * run too far. Enemies are matched by name when removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
public class AutoFightTank:Tank{
	public List<GameObject> EmenyList;
	public bool needAction;
	
	private static System.Predicate<GameObject> st;
	#region  inherit
	public override void Awake()
	{
		base.Awake();
		needAction=true;
		EmenyList=new List<GameObject>();
	}
	public override void Start () {
		base.Start();
	}
	public override void Update(){
		base.Update();
	}
	public override void ResetArmyData(){
		base.ResetArmyData();
	}
	/// <summary>
	/// While moving, the destination is re-chosen every 2 seconds. Clearing targetMovePos first is
	/// required, because FindNextTargetPosition returns false while a target position is set.
	/// </summary>
	private IEnumerator ResetMovePosition(){
		while(true){
			if(isMoving){
				targetMovePos=Vector3.zero;
				FindNextTargetPosition();
			}			
			yield return new WaitForSeconds(2f);
		}
	}
	#endregion
	public void SetEmenyList(GameObject[] enemyList){
		EmenyList.Clear();
		for(int i=0;i<enemyList.Length;i++){
			EmenyList.Add(enemyList[i]);
		}
	}
	/// <summary>
	/// Duplicates are skipped so attackHit registers each enemy once.
	/// </summary>
	public void AddEnemy(GameObject enemy){
		if(!EmenyList.Contains(enemy)){
			EmenyList.Add(enemy);
			attackHit.AddCanInFieldObject(enemy);
		}
	}
	public void DeleteEnemy(GameObject enemy){
		if(EmenyList.Contains(enemy)){
			EmenyList.Remove(enemy);
		}
		attackHit.DeleteTarget(enemy);
		attackHit.DeleteCanInFieldObject(enemy);
		if(secondAttackTarget!=null&&secondAttackTarget.name.Equals(enemy.name)){
			// Movement stops only for a chase of this target, not for a move toward a detected
			// position.
			if(isMoving&&detectPos.Equals(Vector3.zero)){
				StopMove();
			}
			secondAttackTarget=null;
		}

		if(selectAttackTarget!=null&&selectAttackTarget.name.Equals(enemy.name)){
			selectAttackTarget=null;
			// Releases the target lock so a new target can be chosen.
			cantChangeTarget=false;
			if(arrow!=null){
				arrow.Reset();
			}
		}
	}
	public void ClearEmeny(){
		for(int i=0;i<EmenyList.Count;i++){
			attackHit.DeleteTarget(EmenyList[i]);
			attackHit.DeleteCanInFieldObject(EmenyList[i]);
			if(selectAttackTarget!=null&&selectAttackTarget.name.Equals(EmenyList[i].name)){
				selectAttackTarget=null;
				cantChangeTarget=false;
				if(arrow!=null){
					arrow.Reset();
				}
			}
		}
		EmenyList.Clear();
	}

	private void ReturnBornPos(){
		if(!needAction){
			// Applies only to idle DEFENSE enemies (needAction false) away from their born point;
			// the position check is exact Vector3 equality.
			if(!transform.position.Equals(bornPoint)&&emenyType.Equals(EmenyType.DEFENSE)){
				SetNeedMove(true);
				SetTargetMovePos(bornPoint);
				cb.SetMovePos(bornPoint,false);
			}
		}
	}
	
	public bool NeedAction{
		get{
			return needAction;
		}
		set{
			needAction=value;
		}
	}
	
	public void StrikeBack(GameObject target){
		// Returns fire only when idle: not friendly, no selected target, nothing in the attack
		// field and not moving.
		if(!isFriendArmy&&selectAttackTarget==null&&attackHit.InFieldObject.Count==0&&!isMoving){
			SetSelectTarget(target.transform);
			SetNeedMove(false);
			SetTargetMovePos(target.transform.position);
			cb.SetMovePos(target.transform.position,false);
		}
	}
	
	public bool FindNextTargetPosition()
	{
		if(!targetMovePos.Equals(Vector3.zero)){
			return false;
		}
		
		Vector3 nextAttackPos=Vector3.zero;
		// Retreating units head for the first listed enemy.
		if(armyData.isBack){
			if(EmenyList.Count>0){
				nextAttackPos=EmenyList[0].transform.position;
			}
		}else{
			float minDst=float.PositiveInfinity;
			List<GameObject> attackTargets=attackHit.GetAttackTargetList();
			if(attackTargets.Count>0){
				// Null entries are removed in place from the list attackHit returns, then the
				// first remaining target is chased.
				attackTargets.RemoveAll((GameObject f)=>{return f==null;});
				if(attackTargets.Count>0){
					nextAttackPos=attackTargets[0].transform.position;
					secondAttackTarget=attackTargets[0];
				}
				
			}else {
				for(int i=0;i<EmenyList.Count;i++){
					// Squared distances avoid square roots, e.g. enemies 3 and 5 units away
					// compare as 9 and 25, and the first wins.
					if((EmenyList[i].transform.position-transform.position).sqrMagnitude<minDst){
						minDst=(EmenyList[i].transform.position-transform.position).sqrMagnitude;
						nextAttackPos=EmenyList[i].transform.position;
						secondAttackTarget=EmenyList[i];
					}
				}
			}
			
			
		}
		if(!nextAttackPos.Equals(Vector3.zero)){
			SetNeedMove(true);
			SetTargetMovePos(nextAttackPos);
			cb.SetMovePos(nextAttackPos,false);
			return true;
		}
		else{
			if(armyData.isEmney){
				if(EmenyManager.GetInstance().HasStrongPoint()){
					// Each branch first checks that preMovePos is zero, so += acts as an
					// assignment and a stored fallback is kept.
					if(preMovePos.Equals(Vector3.zero))
					preMovePos+=EmenyManager.GetInstance().GetStrongPointPoint();
				}else if(EmenyManager.GetInstance().Caption!=null
				&&preMovePos.Equals(Vector3.zero)&&emenyType.Equals(EmenyType.ATTACK)){
					preMovePos+=cb.FindCanMovePos(Common.GetTerrainSurfacePoint(EmenyManager.GetInstance().Caption.position),false);
				}
			}else{
				if(!isFriendArmy){
					if(ActorManager.GetInstance().HasStrongPoint()&&preMovePos.Equals(Vector3.zero)){
						preMovePos+=ActorManager.GetInstance().GetStrongPointPoint();
					}
				}else{
					if(FriendActorManager.GetInstance().HasStrongPoint()&&preMovePos.Equals(Vector3.zero)){
						preMovePos+=FriendActorManager.GetInstance().GetStrongPointPoint();
					}
				}
			}
			if(!preMovePos.Equals(Vector3.zero)){
				// Snapped to the terrain surface before moving.
				preMovePos=Common.GetTerrainSurfacePoint(preMovePos);
				SetNeedMove(true);
				SetTargetMovePos(preMovePos);
				cb.SetMovePos(preMovePos,false);
				return true;
			}
		}
		return false;
	}

	public void ExitEmeny(string name)
	{
		if(selectAttackTarget!=null&&selectAttackTarget.name.Equals(name)){
			SetSelectTarget(null);
		}
	}
	
	public bool OutField(){
		bool needCheaked=false;
		if(armyData.isEmney){
			if(emenyType.Equals(EmenyType.DEFENSE)){
				needCheaked=true;
			}
		}else{
			if(FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVE)||FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVEPATA)){
				needCheaked=true;
			}
		}
		
		// Only moving units are checked; an enemy without a fieldID is never held back.
		if(needCheaked&&IsMoving()){
			Field field=null;
			if(armyData.isEmney){
				if(null!=armyData.fieldID){
					field=EmenyManager.GetInstance().GetField(armyData.fieldID);
				}else{
					return false;
				}
			}else{
				field=ActorManager.GetInstance().GetField();
			}
			if(field!=null){
				Vector3 fieldPos=field.gameObject.transform.position;
				float distance=(transform.position-fieldPos).sqrMagnitude;
				// Compares squared distances: with interRadius 10, a unit within 8 units of the
				// centre (64) is free.
				if(distance<Mathf.Pow(field.interRadius-2f,2f)){
					return false;
				}else{
					if(!field.PointInTheField(targetMovePos)){
						Vector3 targePos=Vector3.zero;
						// Retargets to the field edge if the overshoot is short enough; otherwise
						// the unit stops, drops its target and reports true.
						if(CheckFollowEmeny(field.interRadius-2f,targetMovePos,fieldPos,out targePos)){
							SetTargetMovePos(targePos);
							cb.SetMovePos(targePos,false);
							return false;
						}else{
							StopMove();
							selectAttackTarget=null;
							if(arrow!=null){
								arrow.Reset();
							}
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	
	private bool CheckFollowEmeny(float interRedius,Vector3 emenyPos,Vector3 fieldPos,out Vector3 followPos){
		Vector3 emenyVector=emenyPos-fieldPos;
		float emenyLen=emenyVector.magnitude;
		followPos=Vector3.zero;
		// How far the target lies beyond the inner radius; beyond armyData.distance the chase is
		// abandoned.
		float cutLen=emenyLen-interRedius;
		if(cutLen>armyData.distance){
			return false;
		}else{
			// Example: a target 14 units from the centre with radius 8 gives cutLen 6. The target
			// moves 6 units toward the centre, landing 8 units out, then is snapped to terrain.
			Vector3 cutPos=(fieldPos-emenyPos).normalized*cutLen;
			emenyPos+=cutPos;
			followPos=Common.GetTerrainSurfacePoint(emenyPos);
			return true;
		}
	}
}
