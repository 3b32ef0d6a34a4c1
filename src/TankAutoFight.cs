/*
 * Conditional that switches the Tank into auto fight on each tick and then always reports Failure.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Tank")]
public class TankAutoFight : Conditional
{
    private Tank tank;
	public TankAutoFight()
	{

	}

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<Tank>();
    }

    public override TaskStatus OnUpdate()
    {
        tank.SetAutoFight();
		return TaskStatus.Failure;
    }
}
