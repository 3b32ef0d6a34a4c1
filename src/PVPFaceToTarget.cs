/*
 * Behavior tree action that succeeds when this GameObject's PVPTank has its target in the firing
 * arc and fails otherwise; it rotates nothing.
 */
using UnityEngine;

public class PVPFaceToTarget : BehaviorDesigner.Runtime.Tasks.Action {
	private PVPTank tank;
	
	public override void OnAwake()
	{
		tank = gameObject.GetComponent<PVPTank>();
	}
	
	public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
	{
		if( tank.isTargetInFiringArc() )
		{
			return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
		}
		else
		{
			return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
		}
	}
}
