/*
 * Behavior Designer action that decides, on each tick, whether the PVPActor on the same GameObject
 * may attack its selected target, and drives the attack when it can. It fails when the actor is
 * synced, when there is no target or the target is out of range, when a detection point is set,
 * when the actor is inside an obstacle, or when cooldown is active. It also fails when an obstacle
 * blocks the line to the target, and in that case it first asks the actor to move to a fire point.
 * While the actor is firing it faces the target, fires and keeps Running; otherwise it returns
 * Success at most once every half second.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

// 坦克玩家角色攻击条件控制脚本，作用：角色攻击对象时，根据条件判断是否进入普通攻击
public class PVPActorAttackConditionript : Action
{
    // 脚本控制的对象
    private PVPActor actor;
    // 检查时间
    private float checkTime;
    // 移动检查时间
    private float checkMoveTime;

    // 在脚本加载后初始化对象
    public override void OnAwake()
    {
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

        // 移动检查时间
        checkMoveTime -= RealTime.deltaTime;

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

            // The ray starts at the actor's pivot and points at the target's pivot; the Raycast
            // below limits it to the real distance, the square root of the squared value.
            ray = new Ray(transform.position, (targetTransform.position - transform.position).normalized);

            // The mask 1 << layer index means only colliders on the layer named "Obstacle" can
            // stop the ray.
            if (Physics.Raycast(ray, out hit, Mathf.Sqrt(targetDistance), 1 << LayerMask.NameToLayer("Obstacle")))
            {
                // The hit counts only when it is strictly nearer than the target, so a blocker
                // lying exactly at the target's distance does not cancel the attack.
                if ((hit.point - transform.position).sqrMagnitude < targetDistance)
                {
                    // A blocked line does not just fail: the actor is sent toward a fire point
                    // first, so a later tick can retry from a clear spot.
                    actor.MoveToFirePoint();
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
                // When startFirstFire is set, this branch keeps Running without calling
                // SetFireStatus or Fire.
                if (actor.startFirstFire)
                {
                    return TaskStatus.Running;
                }

                actor.SetFireStatus();

                // 攻击状态转向目标
                actor.FaceToFireTarget();

                // 攻击
                actor.Fire();

                return TaskStatus.Running;
            }
            else
            {
                // Outside the firing state, a shooting animation triggers the fire warning, and a
                // running animation is stopped so the actor holds position.
                if (actor.currentAnimName == "StandShoot" || actor.currentAnimName == "DownShoot")
                {
                    actor.PlayFireWarning();
                }
                else if (actor.currentAnimName == "Run")
                {
                    // 停止移动
                    actor.StopMove();
                }

                // 有目标，不在攻击范围内 0.5s检查一次
                if (checkTime <= 0)
                {
                    checkTime = 0.5f;
                    return TaskStatus.Success;
                }
                else
                {
                    checkTime -= RealTime.deltaTime;
                    return TaskStatus.Running;
                }
            }
        }
        else
        {
            // 没有攻击目标退出
            return TaskStatus.Failure;
        }
    }
}
