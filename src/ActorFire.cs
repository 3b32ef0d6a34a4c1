/*
 * Behavior tree action that makes the actor on this GameObject fire on each tick and always
 * succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Actor")]
public class ActorFire : Action {
    private Actor actor;
	public ActorFire()
	{

	}

    public override void OnAwake()
    {
		actor = gameObject.GetComponent<Actor>();
    }

    public override TaskStatus OnUpdate()
    {
		actor.Fire();
		return TaskStatus.Success;
    }
}
