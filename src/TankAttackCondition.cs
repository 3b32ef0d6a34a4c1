/*
 * Decides whether the Tank may attack its selected target. No target, or a squared distance past
 * the squared range, fails. During cooldown the task stays Running while the turret turns toward a
 * target outside the firing arc. After cooldown, CanAttack with true decides the result.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Tank")]
public class TankAttackCondition : Action {
    private Tank tank;
    private float attDis;
	public TankAttackCondition()
	{

	} 

    public override void OnAwake()
    {
        tank = gameObject.GetComponent<Tank>();
    }

    public override TaskStatus OnUpdate()
    {
		Transform target = tank.GetSelectTarget();
		if (target != null)
		{
			float dis = Common.GetTargetPointDistanceSqr(transform, target.position, 0, 0);
			if (dis > Mathf.Pow(tank.armyData.distance, 2))
				return TaskStatus.Failure;
			if(tank.InCD())
			{
				if (!tank.isTargetInFiringArc())
				{
					tank.MoveTurretAndGun();
				}
				return TaskStatus.Running;
			}
			else if (tank.CanAttack(target,true))
				return TaskStatus.Success;
			else
			{
				return TaskStatus.Failure;
			}
		}
		return TaskStatus.Failure;
    }
}
