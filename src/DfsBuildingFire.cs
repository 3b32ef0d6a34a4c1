/*
 * Behavior tree action that makes the DefenseBuilding on this GameObject fire on every tick and
 * reports Success without checking the outcome.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("DefenseBuilding")]
public class DfsBuildingFire : Action
{
    private DefenseBuilding dfsBuilding;
	public DfsBuildingFire()
	{

	}
    public override void OnAwake()
    {
		dfsBuilding = gameObject.GetComponent<DefenseBuilding>();
    }

    public override TaskStatus OnUpdate()
    {
		dfsBuilding.Fire();
		return TaskStatus.Success;
    }
}
