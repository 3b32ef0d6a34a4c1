/*
 * Behavior tree check that succeeds while the DefenseBuilding's target is inside its firing arc
 * and fails otherwise, without moving the turret itself.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("DefenseBuilding")]
public class DfsFaceToTarget : Action {
    private DefenseBuilding dfsBuilding;
	public DfsFaceToTarget()
	{

	}
    public override void OnAwake()
    {
		dfsBuilding =gameObject.GetComponent<DefenseBuilding>();
    }

    public override TaskStatus OnUpdate()
    {
		if (dfsBuilding.isTargetInFiringArc())
			return TaskStatus.Success;
		else
			return TaskStatus.Failure;
    }
}
