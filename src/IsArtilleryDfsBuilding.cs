/*
 * Behavior tree conditional that succeeds only when the DefenseBuilding on this GameObject has
 * type ARTILLERY and fails for every other building type, so the tree can branch on building kind.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Tank")]
public class IsArtilleryDfsBuilding : Conditional {
    private DefenseBuilding dfBuilding;
    public IsArtilleryDfsBuilding()
    {

    }

    public override void OnAwake()
    {
        dfBuilding = gameObject.GetComponent<DefenseBuilding>();
    }

    public override TaskStatus OnUpdate()
    {
        DefenseBuilding.DefenseBuildingType type = dfBuilding.DBType;
        if (type.Equals(DefenseBuilding.DefenseBuildingType.ARTILLERY))
            return TaskStatus.Success;
        return TaskStatus.Failure;
    }
}
