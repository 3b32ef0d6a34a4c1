/*
 * Behavior tree action that runs the DefenseBuilding's enemy search on every tick, succeeding when
 * FindEmeny returns true and failing when it returns false.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("DefenseBuilding")]
public class DfsFindEmeny : Action {
    private DefenseBuilding dfsBuilding;
	public DfsFindEmeny()
	{

	}

    public override void OnAwake()
    {
        dfsBuilding = gameObject.GetComponent<DefenseBuilding>();
    }

    public override TaskStatus OnUpdate()
    {
		bool emeny = dfsBuilding.FindEmeny();
		if (emeny)
			return TaskStatus.Success;
		else
			return TaskStatus.Failure;
    }
}
