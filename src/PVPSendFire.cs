/*
 * Behavior tree action that calls SendFire on this GameObject's PVPActor on every update and
 * always reports Success.
 */
using UnityEngine;

public class PVPSendFire : BehaviorDesigner.Runtime.Tasks.Action {
	private PVPActor actor;
	
	public override void OnAwake()
	{
		actor = gameObject.GetComponent<PVPActor>();
	}
	
	public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
	{
		actor.SendFire();
		return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
	}
}
