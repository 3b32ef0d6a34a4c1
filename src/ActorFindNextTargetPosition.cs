/*
 * Behavior tree action that asks the actor for its next target position each tick, succeeding when
 * FindNextTargetPosition returns true and failing otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Actor")]
public class ActorFindNextTargetPosition : Action
{
    private Actor actor;
	public ActorFindNextTargetPosition()
	{

	}

    public override void OnAwake()
    {
		actor = gameObject.GetComponent<Actor>();
    }

    public override TaskStatus OnUpdate()
    {
		bool isFind = actor.FindNextTargetPosition();
		return isFind ? TaskStatus.Success : TaskStatus.Failure;
    }
}
