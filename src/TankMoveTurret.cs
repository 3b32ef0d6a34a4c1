/*
 * Behavior tree action that turns the Tank's turret and gun through MoveTurretAndGun each tick and
 * always succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Tank")]
public class TankMoveTurret : Action {
    private Tank tank;

	public TankMoveTurret()
	{

	}

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<Tank>();
    }

    public override TaskStatus OnUpdate()
    {
		tank.MoveTurretAndGun();
		return TaskStatus.Success;
    }
}
