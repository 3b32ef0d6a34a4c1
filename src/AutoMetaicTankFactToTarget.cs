/*
 * Behavior tree check on the AutomtaticGun component that succeeds while its target lies in the
 * firing arc and fails otherwise; it does not turn the gun.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Automatic")]
public class AutoMetaicTankFactToTarget : Action {
    private AutomtaticGun tank;
	public AutoMetaicTankFactToTarget()
	{

	} 

    public override void OnAwake()
    {
        tank = gameObject.GetComponent<AutomtaticGun>();
    }

    public override TaskStatus OnUpdate()
    {
        if (tank.isTargetInFiringArc())
            return TaskStatus.Success;
        else
            return TaskStatus.Failure;
    }
}
