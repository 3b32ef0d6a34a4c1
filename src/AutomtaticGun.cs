/*
 * A gun built on AutoFightTank that aims by yawing its whole body toward selectAttackTarget. Once
 * roughly facing the target, it pitches the gun within the barrel limits, and isTargetInFiringArc
 * reports when both are aligned.
 */
using UnityEngine;

public class AutomtaticGun : AutoFightTank {
	private const float actorOffsetHeight=0.96f;
	#region  inherit
	public override void Start () {
		base.Start();
	}
	public override void Update(){
		base.Update();
	}
	#endregion
	#region override interface
	public override void MoveTurretAndGun()
	{
		Vector3 attackPos=selectAttackTarget.transform.position-transform.position;
		Vector3 relativeAttackPos=transform.InverseTransformDirection(attackPos);
		// 57.29578 converts radians to degrees, giving the signed yaw to the target, positive to
		// the right.
		float angle = 57.29578F*Mathf.Atan2(relativeAttackPos.x, relativeAttackPos.z);
		// Example: angle 20 with turretRotationForce 2 gives 20, under the 45 clamp; times a
		// deltaTime of 0.016 gives 0.32, which is raised to the 0.5 minimum step.
		float turn = Mathf.Clamp(angle/2.0F*turretRotationForce,-45,45)*Time.deltaTime;
		if(turn>0){
			if(turn<0.5){
				turn=0.5f;
			}
		}else{
			if(turn>(-0.5)){
				turn=-0.5f;
			}
		}
		transform.Rotate(Vector3.up, turn,Space.World);
		if(Mathf.Abs(angle)<3)
		{
			Vector3 targetPos=selectAttackTarget.transform.position-gun.transform.position;
			Vector3 relativePos = gun.transform.InverseTransformDirection(targetPos);
			float barrelAngle = Vector3.Angle(Vector3.up, relativePos) - 90;
			float barrel = Mathf.Clamp(barrelAngle/2.0F*barrelRotationForce,-45,45)*Time.deltaTime;
			gun.transform.Rotate(Vector3.right,barrel,Space.Self);
			Vector3 targetLocalEulerAngles=gun.transform.localEulerAngles;
			// localEulerAngles.x reads 0 to 360. Values between barrelMinRotation and 180 are set
			// to barrelMinRotation, and values between 180 and barrelMaxRotation are set to
			// barrelMaxRotation.
			if(gun.transform.localEulerAngles.x>barrelMinRotation&&gun.transform.localEulerAngles.x<180){
				targetLocalEulerAngles.x=barrelMinRotation;
			}else if(gun.transform.localEulerAngles.x<barrelMaxRotation&&gun.transform.localEulerAngles.x>180){
				targetLocalEulerAngles.x=barrelMaxRotation;
			}
			gun.transform.localEulerAngles=targetLocalEulerAngles;
		}
	}

	public bool NeedMoveTouch(float dis){
		int actorType=Common.GetUnitType(selectAttackTarget);
		Vector3 selectLook=selectAttackTarget.position;
		if(actorType==1){
			// Units of type 1 are aimed at a point 0.96 higher.
			selectLook+=new Vector3(0,actorOffsetHeight,0);
		}
		// Keeps forward's horizontal part with the height gap as y, so the angle measures the
		// target's elevation; e.g. forward (0,0,1) and a gap of 1 give 45 degrees.
		Vector3 targetAttackPos=new Vector3(transform.forward.x,selectLook.y-transform.position.y,transform.forward.z);
		float angle=Vector3.Angle(transform.forward,targetAttackPos);
		// A dis of exactly 64, or of 16 and below, never requires moving.
		if(dis>64){
			if(angle>30){
				return true;
			}
		}else if(dis>16&&dis<64){
			if(angle>45){
				return true;
			}
		}
		return false;
	}

	public override bool	isTargetInFiringArc() {
		Vector3 targetVector=selectAttackTarget.transform.position-transform.position;
		Vector3 targetMovePos=transform.InverseTransformDirection(targetVector);
		float targetAngle=57.29578F*Mathf.Atan2(targetMovePos.x,targetMovePos.z);
		if(Mathf.Abs(targetAngle)<3f){
			int actorType=Common.GetUnitType(selectAttackTarget);
			// Type 1 targets skip the barrel pitch check.
			if(actorType==1){
				return true;
			}
			Vector3 targetPos=selectAttackTarget.transform.position-gun.transform.position;
			Vector3 relativePos=gun.transform.InverseTransformDirection(targetPos);
			float barrelAngle=Vector3.Angle(Vector3.up,relativePos)-90;
			if(Mathf.Abs(barrelAngle)<2){
				return true;
			}
		}
		return false;
	}
	#endregion

}
