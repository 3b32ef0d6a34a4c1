/*
 * Turns the actor toward its selected target and maps the int that FaceToSelectTarget returns to a
 * status: 1 is Success, 0 is Running, and any other value is Failure.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Actor")]
public class ActorFaceTarget : Action
{
    private Actor actor;
	public ActorFaceTarget()
	{

	}

    public override void OnAwake()
    {
        actor = gameObject.GetComponent<Actor>();
    }

    public override TaskStatus OnUpdate()
    {
        int status = actor.FaceToSelectTarget();
        // A set detect position overrides the facing result and fails the task.
        if (!actor.DetectPos.Equals(UnityEngine.Vector3.zero))
            return TaskStatus.Failure;
        if (status == 1)
            return TaskStatus.Success;
        else if (status == 0)
            return TaskStatus.Running;
        return TaskStatus.Failure;
    }
}
