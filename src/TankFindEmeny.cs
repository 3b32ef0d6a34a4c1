/*
 * Runs the AutoFightTank's enemy search, except that a tank of EmenyType DEFENSE whose NeedAction
 * is false fails at once without searching; otherwise FindEmeny's result decides success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Tank")]
public class TankFindEmeny : Action
{
    private AutoFightTank tank;

	public TankFindEmeny()
	{

	} 

    public override void OnAwake()
    {
		tank = gameObject.GetComponent<AutoFightTank>();
    }

    public override TaskStatus OnUpdate()
    {
		if(tank.emenyType.Equals(Tank.EmenyType.DEFENSE) && !tank.NeedAction) return TaskStatus.Failure;
		bool isAttack = tank.FindEmeny();
		
		if (isAttack)
			return TaskStatus.Success;
		else
			return TaskStatus.Failure;
    }
}
