/*
 * Behavior tree conditional that switches the actor on this GameObject into auto fight and always
 * reports Success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Actor")]
public class ActorAutoFight : Conditional {
    private Actor actor;
	public ActorAutoFight()
	{

	}

    public override void OnAwake()
    {
		actor = gameObject.GetComponent<Actor>();
    }

    public override TaskStatus OnUpdate()
    {
		actor.SetAutoFight();
		return TaskStatus.Success;
    }
}
