/*
 * Behavior tree action that calls the Tank's Move on every tick and always reports Success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Tank")]
public class TankMove : Action
{
    private Tank tank;

	public TankMove()
	{

	}

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<Tank>();
    }

    public override TaskStatus OnUpdate()
    {
		tank.Move();
		return TaskStatus.Success;
    }
}
