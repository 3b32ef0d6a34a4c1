/*
 * Behavior Designer action that succeeds when the PVPActor has a next move point or is synced,
 * starting the run animation if it is not already playing; otherwise it fails.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

// 坦克玩家角色移动
public class PVPActorMovePoints : Action
{
    // 脚本控制的对象
    private PVPActor actor;

    // 在脚本加载后初始化对象
    public override void OnAwake()
    {
        actor = gameObject.GetComponent<PVPActor>();
    }

    // 在每一帧判断条件
    public override TaskStatus OnUpdate()
    {
        // Vector3.zero means no move point, so a point at the exact world origin is also treated
        // as none.
        if (!actor.GetNextMovePoint().Equals(Vector3.zero) || actor.IsSyn)
        {
            string animname = actor.GetCurrentAnimname();

            // PlayRun is called only when the animation changes, so a run already playing is not
            // restarted each tick.
            if (!animname.Equals("Run"))
            {
                actor.PlayRun(false);
            }

            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
