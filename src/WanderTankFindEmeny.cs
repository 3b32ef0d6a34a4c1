/*
 * Behavior tree action that runs FindEmeny on the WanderTank component, held in a Tank field,
 * succeeding when it returns true and failing otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("WanderTank")]
public class WanderTankFindEmeny : Action
{
    private Tank tank;

	public WanderTankFindEmeny()
	{

	}

    public override void OnAwake()
    {
        tank = gameObject.GetComponent<WanderTank>();
    }

    public override TaskStatus OnUpdate()
    {
		if (tank.FindEmeny())
			return TaskStatus.Success;
		else
			return TaskStatus.Failure;
    }
}
