/*
 * Behavior tree action that tells the actor on this GameObject to wait and reports Success on
 * every tick.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Actor")]
public class ActorAwait : Action
{
    private Actor actor;
	public ActorAwait()
	{

	}

    public override void OnAwake()
    {
		actor = gameObject.GetComponent<Actor>();
    }

    public override TaskStatus OnUpdate()
    {
		actor.Await();
		return TaskStatus.Success;
    }
}
