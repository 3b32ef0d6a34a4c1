/*
 * Behavior Designer action that calls Fire on the PVPActor on every tick and always returns
 * Success.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

// 坦克玩家角色攻击
public class PVPActorFire : Action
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
        actor.Fire();

        return TaskStatus.Success;
    }
}
