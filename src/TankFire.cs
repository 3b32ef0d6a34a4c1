/*
 * Behavior tree action that makes the Tank on this GameObject fire every tick and always reports
 * Success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Tank")]
public class TankFire : Action
{
    private Tank tank;

	public TankFire()
	{

	} 

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<Tank>();
    }

    public override TaskStatus OnUpdate()
    {
		tank.Fire();
		return TaskStatus.Success;
    }
}
