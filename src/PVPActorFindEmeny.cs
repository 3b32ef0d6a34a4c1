/*
 * Behavior Designer action that looks for an enemy only when the PVPActor has no selected target
 * and the local timer has run out. It returns Success only when FindEmeny reports a find; every
 * other path returns Failure.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

// 坦克玩家角色寻找一个敌人目标
public class PVPActorFindEmeny : Action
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
        if (actor.GetSelectTarget() == null)
        {
            // checkTime is never set again in this class, so from its initial 0 the search runs on
            // every tick that has no target.
            if (checkTime <= 0)
            {
                // 寻找敌人
                bool ret = actor.FindEmeny();

                // 有目标
                if (ret)
                {
                    return TaskStatus.Success;
                }
                else
                {
                    // 无目标
                    return TaskStatus.Failure;
                }

            }
            else
            {
                checkTime -= RealTime.deltaTime;
                return TaskStatus.Failure;
            }
        }
        else
        {
            // The timer counts down even while a target is held, and this path always fails, so a
            // later node handles the existing target.
            checkTime -= RealTime.deltaTime;
            return TaskStatus.Failure;
        }
    }
}
