/*
 * Behavior tree action that calls the actor's SetFireStatus on each tick and always reports
 * Success, whatever that call does.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Actor")]
public class ActorRunWarning : Action
{
    private Actor actor;
	public ActorRunWarning()
	{

	}

    public override void OnAwake()
    {
		actor = gameObject.GetComponent<Actor>();
    }

    public override TaskStatus OnUpdate()
    {
		actor.SetFireStatus();
		return TaskStatus.Success;
    }
}
