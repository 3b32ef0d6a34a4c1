/*
 * Behavior Designer action that advances the actor's fire sequence while it has a selected target.
 * It returns Running during cooldown or the first shot, Success otherwise, and Failure with no
 * target.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class ActorNPCFireContidion : Action {
	private Actor actor;
	
	public override void OnAwake()
	{
		actor = gameObject.GetComponent<Actor>();
	}
	
	public override TaskStatus OnUpdate()
	{
		if(actor.selectAttackTarget != null)
		{
			if(actor.InCD())
			{
				actor.SetFireStatus();
				
				return TaskStatus.Running;
			}
			else if(actor.IsFiring())
			{
				// The task stays Running during the first shot, then refreshes the fire status and
				// completes.
				if(actor.startFirstFire == true)
				{
					return TaskStatus.Running;
				}
				else
				{
					actor.SetFireStatus();
					
					return TaskStatus.Success;
				}
			}
			
			// Look at the first target.
			gameObject.transform.LookAt(actor.selectAttackTarget);
			
			// The fire warning plays only while a shooting animation is current.
			if(actor.currentAnimName == "StandShoot" || actor.currentAnimName == "DownShoot")
			{
				actor.PlayFireWarning();
			}
			
			return TaskStatus.Success;
		}
		
		return TaskStatus.Failure;
	}
}
