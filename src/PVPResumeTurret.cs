/*
 * Behavior tree action that calls ResumeTurret on this GameObject's PVPTank on every update and
 * always reports Success.
 */
using UnityEngine;

public class PVPResumeTurret : BehaviorDesigner.Runtime.Tasks.Action {
	private PVPTank tank;
	
	public override void OnAwake()
	{
		tank = gameObject.GetComponent<PVPTank>();
	}
	
	public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
	{
		tank.ResumeTurret();
		return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
	}
}
