/*
 * Succeeds when the actor has a next move point, with Vector3.zero meaning none, and fails
 * otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Actor")]
public class ActorMovePoints : Conditional
{
    private Actor actor;
	public ActorMovePoints()
	{

	}

    public override void OnAwake()
    {
		actor = gameObject.GetComponent<Actor>();
    }

    public override TaskStatus OnUpdate()
    {
        if (!actor.GetNextMovePoint().Equals(Vector3.zero))
        {
            // While the actor cannot move, the task stays Running instead of failing.
            if (!actor.CanMove())
                return TaskStatus.Running;
            string anim = actor.GetCurrentAnimname();
            // Run starts only when it is not already playing, so the animation is not restarted
            // each tick.
            if(!anim.Equals("Run"))
                actor.PlayRun();
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
