/*
 * Fails while the Tank is in cooldown. Otherwise, if it has a selectAttackTarget, it rotates the
 * whole GameObject to look at that target and succeeds; if not, it fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Tank")]
public class TankNPCFightContidion : Action
{
    private Tank tank;
	public TankNPCFightContidion()
	{

	}

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<Tank>();
    }

    public override TaskStatus OnUpdate()
    {
		if (tank.InCD())
			return TaskStatus.Failure;
		if (tank.selectAttackTarget!=null)
        {
			gameObject.transform.LookAt(tank.selectAttackTarget);
			return TaskStatus.Success;
        }
		return TaskStatus.Failure;
    }
}
