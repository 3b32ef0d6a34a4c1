/*
 * Decides whether the AutomtaticGun may attack its selected target. No target, or a squared
 * distance beyond the squared range, fails. During cooldown the gun keeps turning toward a target
 * outside its firing arc and the task stays Running. After cooldown, CanAttack with true decides
 * between Success and Failure.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Automatic")]
public class AutometaicTankAttackCondition : Action
{
    private AutomtaticGun tank;
    private float attDis;
    public AutometaicTankAttackCondition()
    {

    }

    public override void OnAwake()
    {
        tank = gameObject.GetComponent<AutomtaticGun>();
    }

    public override TaskStatus OnUpdate()
    {
        Transform target = tank.GetSelectTarget();
        if (target != null)
        {
            float dis = Common.GetTargetPointDistanceSqr(transform, target.position, 0, 0);
            // With armyData.distance 8, a squared distance above 64 is out of range.
            if (dis > Mathf.Pow(tank.armyData.distance, 2))
                return TaskStatus.Failure;
            if (tank.InCD())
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
