/*
 * Behavior tree check that succeeds while the Tank's selected target is in its firing arc and
 * fails otherwise; it does not aim.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Tank")]
public class FaceToTarget : Action
{
    private Tank tank;

	public FaceToTarget()
	{

	} 

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<Tank>();
    }

    public override TaskStatus OnUpdate()
    {
		if (tank.isTargetInFiringArc())
			return TaskStatus.Success;
		else
			return TaskStatus.Failure;
    }
}
