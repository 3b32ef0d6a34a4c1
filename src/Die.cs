/*
 * Behavior tree guard that succeeds while the ArmyData on this GameObject is alive and fails once
 * IsDie returns true.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("ETC")]
public class Die : Action {
    public enum DieType { DIE = 1 }
    private ArmyData armyData;
	public Die()
	{

	}

    public override void OnAwake()
    {
		armyData = gameObject.GetComponent<ArmyData>();
    }

    public override TaskStatus OnUpdate()
    {
		if (armyData.IsDie())
			return TaskStatus.Failure;
		else
			return TaskStatus.Success;
    }
}
