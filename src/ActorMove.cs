/*
 * Behavior tree action that calls the actor's Move on each tick and reports Success without
 * checking any result.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Actor")]
public class ActorMove : Action
{
    private Actor actor;
	public ActorMove()
	{

	}

    public override void OnAwake()
    {
		actor = gameObject.GetComponent<Actor>();
    }

    public override TaskStatus OnUpdate()
    {
		actor.Move();
		return TaskStatus.Success;
    }
}
