/*
 * Behavior Designer action that checks whether a puppet PVPActor may attack its selected target.
 * It runs the same checks for sync state, range, detection point, obstacle, line of sight and
 * cooldown as the non-puppet condition. It returns Success to start an attack without firing
 * itself, and Failure for any case that is not ready.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

// 坦克玩家角色Puppet攻击条件控制脚本，作用：角色攻击对象时，根据条件判断是否进入普通攻击
public class PVPActorPuppetAttackCondition : Action
{
    // 脚本控制的对象
    private PVPActor actor;

    // 移动检查时间
    private float checkMoveTime;

    // 在脚本加载后初始化对象
    public override void OnStart()
    {
        // The component is fetched in OnStart rather than OnAwake, so it is looked up again each
        // time the task starts.
        actor = gameObject.GetComponent<PVPActor>();
    }

    // 在每一帧判断条件
    public override TaskStatus OnUpdate()
    {
        // 获取攻击目标对象
        Transform targetTransform = actor.GetSelectTarget();

        if (actor.IsSyn)
        {
            return TaskStatus.Failure;
        }


        if (targetTransform != null)
        {
            // 攻击目标传送
            float targetDistance = Common.GetTargetPointDistanceSqr(transform, targetTransform.position);

            // 大于最大攻击距离
            if (targetDistance > Mathf.Pow(actor.armyData.distance, 2))
            {
                return TaskStatus.Failure;
            }

            // 与目标之间是否存在障碍物
            Ray ray;                         //  实例化射线
            RaycastHit hit;                  //  射线碰撞中的碰撞信息

            // 从物体身上发射一条射线
            Vector3 dPos = actor.DetectPos;

            if (!dPos.Equals(Vector3.zero))
            {
                // 存在检测点时退出
                return TaskStatus.Failure;
            }

            if (actor.InObstacle())
            {
                return TaskStatus.Failure;
            }

            ray = new Ray(transform.position, (targetTransform.position - transform.position).normalized);

            if (Physics.Raycast(ray, out hit, Mathf.Sqrt(targetDistance), 1 << LayerMask.NameToLayer("Obstacle")))
            {
                // A blocked line simply fails here; the actor is not sent to a fire point.
                if ((hit.point - transform.position).sqrMagnitude < targetDistance)
                {
                    return TaskStatus.Failure;
                }
            }

            if (actor.InCD())
            {
                // 攻击冷却
                if (actor.currentAnimName == "Run")
                {
                    // 停止移动
                    actor.StopMove();
                }

                return TaskStatus.Failure;
            }

            if (actor.IsFiring())
            {
                // 如果是首发同步过来的，此时不要调用Fire，等pvpcommand设置位置后在调用
                if (actor.startFirstFire)
                {
                    return TaskStatus.Running;
                }

                // Only the fire status is set here; the caller must perform the attack after this
                // Success.
                actor.SetFireStatus();

                // 设置为立即攻击
                return TaskStatus.Success;
            }
            else
            {
                // When the actor is not firing, a running actor is stopped and the task fails
                // rather than waiting, unlike the non-puppet timer.
                if (actor.currentAnimName == "Run")
                {
                    // 停止移动
                    actor.StopMove();
                }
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
