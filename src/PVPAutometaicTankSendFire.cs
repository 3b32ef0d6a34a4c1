/*
 * Behavior Designer action that calls SendFire on the PVPAutomtaticGun on every tick and always
 * returns Success.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

// 坦克自动发射炮类型的角色发送射击消息
public class PVPAutometaicTankSendFire : Action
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
        // 发送射击消息
        tank.SendFire();

        return TaskStatus.Success;
    }
}
