/*
 * Behavior Designer action that steps the PVPAutomtaticGun's aim toward its target once per tick
 * and always returns Success.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

// 坦克角色炮塔转向到目标
public class PVPAutoMetaicTankTurn : Action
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
        // 调整炮口角度
        tank.MoveTurretAndGun();

        return TaskStatus.Success;
    }
}
