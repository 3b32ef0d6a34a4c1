/*
 * Behavior Designer action that decides whether a PVPAutomtaticGun may attack its selected target.
 * During cooldown it keeps turning toward the target and stays Running. Puppets defer to
 * PuppetCanAttack. Other tanks must be within range, and CanAttack must pass.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

// 坦克自动发射炮类型（THAAD)的角色攻击条件控制脚本，作用：角色攻击对象时，根据条件判断是否进入普通攻击
public class PVPAutometaicTankAttackCondition : Action
{
    // 脚本控制的对象
    private PVPAutomtaticGun tank;

    // 攻击距离
    private float attDis;

    // 在脚本加载后初始化对象
    public override void OnAwake()
    {
        tank = gameObject.GetComponent<PVPAutomtaticGun>();
    }

    // 在每一帧判断条件
    public override TaskStatus OnUpdate()
    {
        // 获取攻击目标对象
        Transform targetTransform = tank.GetSelectTarget();

        if (targetTransform != null)
        {
            // 攻击冷却
            if (tank.InCD())
            {
                // Aiming continues during cooldown, so the gun is already lined up when the
                // cooldown ends.
                if (!tank.isTargetInFiringArc())
                {
                    tank.MoveTurretAndGun();
                }

                return TaskStatus.Running;
            }

            // 达到待机状态
            if (tank.Puppet)
            {
                if (tank.PuppetCanAttack())
                {
                    return TaskStatus.Success;
                }

                return TaskStatus.Failure;
            }

            // 攻击目标传送
            float targetDistance = Common.GetTargetPointDistanceSqr(transform, targetTransform.position);

            // 大于最大攻击距离
            if (targetDistance > Mathf.Pow(tank.armyData.distance, 2))
            {
                return TaskStatus.Failure;
            }

            // 判断是否可以攻击
            // 判断是否命中位置
            if (tank.CanAttack(targetTransform, true))
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
        else
        {
            // 没有攻击目标退出
            return TaskStatus.Failure;
        }
    }
}
