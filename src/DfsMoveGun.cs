/*
 * Behavior tree action that turns the DefenseBuilding's turret and gun once per tick through
 * MoveTurretAndGun and always reports Success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("DefenseBuilding")]
public class DfsMoveGun : Action {
    private DefenseBuilding dfsBuilding;
	public DfsMoveGun()
	{

	}
    public override void OnAwake()
    {
        dfsBuilding = gameObject.GetComponent<DefenseBuilding>();
    }

    public override TaskStatus OnUpdate()
    {
        dfsBuilding.MoveTurretAndGun();
        return TaskStatus.Success;
    }
}
