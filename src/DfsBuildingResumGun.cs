/*
 * Behavior tree action that calls ResumeGun on the DefenseBuilding component each tick and always
 * reports Success, whatever state the gun is in.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("DefenseBuilding")]
public class DfsBuildingResumGun : Action {
    private DefenseBuilding dfsBuilding;
	public DfsBuildingResumGun()
	{

	}

    public override void OnAwake()
    {
		dfsBuilding = gameObject.GetComponent<DefenseBuilding>();
    }

    public override TaskStatus OnUpdate()
    {
		dfsBuilding.ResumeGun();
		return TaskStatus.Success;
    }
}
