/*
 * Behavior Designer conditional that returns Success while the PVPActor is in puppet mode and
 * Failure otherwise, so a tree can branch on puppet control.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


// 坦克玩家角色Puppeting
public class PVPActorPuppet : Conditional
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
        // Puppet处理
        if (actor.Puppet)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
