/*
 * Behavior tree action that makes the WanderTank fire on every tick and always reports Success,
 * whatever the shot's outcome.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("WanderTank")]
public class WanderTankFire : Action
{
    private WanderTank tank;
	public WanderTankFire()
	{

	}

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<WanderTank>();
    }

    public override TaskStatus OnUpdate()
    {
		tank.Fire();
		return TaskStatus.Success;
    }
}
