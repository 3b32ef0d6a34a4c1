/*
 * Behavior tree conditional that succeeds while GetSelectTarget returns a target for the Tank and
 * fails when it returns null.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Tank")]
public class TankHasAttackTarget : Conditional
{
    private Tank tank;

	public TankHasAttackTarget()
	{

	} 

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<Tank>();
    }

    public override TaskStatus OnUpdate()
    {
		if(tank.GetSelectTarget()!=null)
			return TaskStatus.Success;
		else
			return TaskStatus.Failure;
    }
}
