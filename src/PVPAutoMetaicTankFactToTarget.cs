/*
 * Behavior Designer action that returns Success when the PVPAutomtaticGun reports its target in
 * the firing arc, and Failure otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

// 坦克角色炮塔方位到目标
public class PVPAutoMetaicTankFactToTarget : Action
{
    // 脚本控制的对象
    private PVPAutomtaticGun tank;

    // 在脚本加载后初始化对象
    public override void OnAwake()
    {
        tank = gameObject.GetComponent<PVPAutomtaticGun>();
    }

    // 在每一帧判断条件
    public override TaskStatus OnUpdate()
    {
        if (tank.isTargetInFiringArc())
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
