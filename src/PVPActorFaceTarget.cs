/*
 * Behavior Designer action that turns the PVPActor toward its selected target and maps the int
 * that FaceToSelectTarget returns onto a task status.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

// 坦克玩家角色转身到目标
public class PVPActorFaceTarget : Action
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
        // 转身面向目标
        int value = actor.FaceToSelectTarget();
        // The turn is requested before this check, so the actor still rotates on a tick that fails
        // because a detection point is set.
        if (!actor.DetectPos.Equals(Vector3.zero))
        {
            return TaskStatus.Failure;
        }
        // Returned value 1 gives Success, 0 gives Running, and any other value gives Failure.
        if (value == 1)
        {
            return TaskStatus.Success;
        }
        else if (value == 0)
        {
            return TaskStatus.Running;
        }
        return TaskStatus.Failure;
    }
}
