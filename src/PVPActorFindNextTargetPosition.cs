/*
 * Behavior Designer action that asks the PVPActor for its next move position and returns Success
 * only when FindNextTargetPosition reports that one was set.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

// 坦克玩家角色找下一个目标
public class PVPActorFindNextTargetPosition : Action
{
    // 控制的角色
    private PVPActor actor;

    // 检查时间
    private float checkTime;

    // 在脚本加载后初始化
    public override void OnAwake()
    {
        actor = gameObject.GetComponent<PVPActor>();
    }

    // 在每一帧判断条件
    public override TaskStatus OnUpdate()
    {
        // checkTime is not assigned in this class, so at its initial 0 this branch runs on every
        // tick, and any rate limit has to come from FindNextTargetPosition itself.
        if (checkTime <= 0)
        {
            // 找下一个行动位置
            bool ret = actor.FindNextTargetPosition();

            // 有目标
            if (ret)
            {
                return TaskStatus.Success;
            }
            // 无目标
            return TaskStatus.Failure;
        }
        else
        {
            checkTime -= RealTime.deltaTime;
            return TaskStatus.Failure;
        }
    }
}
