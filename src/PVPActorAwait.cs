/*
 * Behavior Designer action that, unless the PVPActor is in cooldown, calls PuppetAwait for puppet
 * actors or Await for the others, and returns Success on every tick either way.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

// 坦克玩家角色待机
public class PVPActorAwait : Action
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
        if (actor.Puppet)
        {
            if (!actor.InCD())
            {
                actor.PuppetAwait();
            }
        }
        else
        {
            if (!actor.InCD())
            {
                actor.Await();
            }
        }
        
        return TaskStatus.Success;
    }
}
