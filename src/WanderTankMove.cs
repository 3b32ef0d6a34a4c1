/*
 * Behavior tree action that calls the WanderTank's Move on every tick and reports Success without
 * any check.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("WanderTank")]
public class WanderTankMove : Action
{
    private WanderTank tank;

	public WanderTankMove()
	{

	} 

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<WanderTank>();
    }

    public override TaskStatus OnUpdate()
    {
		tank.Move();
		return TaskStatus.Success;
    }
}
