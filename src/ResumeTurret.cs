/*
 * Behavior tree action that calls the Tank's ResumeTurret on each tick and always reports Success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Tank")]
public class ResumeTurret : Action
{
    private Tank tank;

	public ResumeTurret()
	{

	}

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<Tank>();
    }
    public override TaskStatus OnUpdate()
    {
		tank.ResumeTurret();
		return TaskStatus.Success;
    }
}
