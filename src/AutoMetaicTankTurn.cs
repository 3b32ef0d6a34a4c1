/*
 * Behavior tree action that moves the AutomtaticGun's turret and gun once per tick and always
 * succeeds, leaving aim checks to other tasks.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Automatic")]
public class AutoMetaicTankTurn : Action {
    private AutomtaticGun tank;
	public AutoMetaicTankTurn()
	{

	}

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<AutomtaticGun>();
    }

    public override TaskStatus OnUpdate()
    {
		tank.MoveTurretAndGun();
		return TaskStatus.Success;
    }
}
