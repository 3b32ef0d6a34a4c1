/*
 * Decides whether the WanderTank may attack its selected target, with no range check here. During
 * cooldown the task stays Running while the turret turns toward a target outside the firing arc.
 * After cooldown, CanAttack with false decides the result.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


[TaskCategory("WanderTank")]
public class WanderTankAttackCondition : Action
{
    private WanderTank tank;

	public WanderTankAttackCondition()
	{

	} 

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<WanderTank>();
    }

    public override TaskStatus OnUpdate()
    {
		Transform target = tank.GetSelectTarget();
		if (target != null)
		{			
			if(tank.InCD())
			{
				if (!tank.isTargetInFiringArc())
				{
					tank.MoveTurretAndGun();
				}
				return TaskStatus.Running;
			}
			else if (tank.CanAttack(target,false))
				return TaskStatus.Success;
			else
			{
				return TaskStatus.Failure;
			}
		}
		return TaskStatus.Failure;
    }
}
