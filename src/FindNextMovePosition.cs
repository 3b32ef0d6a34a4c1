/*
 * Behavior tree action that asks the AutoFightTank for its next target position each tick,
 * succeeding when FindNextTargetPosition returns true and failing otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Tank")]
public class FindNextMovePosition : Action
{
    private AutoFightTank tank;

	public FindNextMovePosition()
	{

	} 

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<AutoFightTank>();
    }

    public override TaskStatus OnUpdate()
    {
		if (tank.FindNextTargetPosition())
			return TaskStatus.Success;
		else
			return TaskStatus.Failure;
    }
}
