/*
 * Succeeds when the AutoFightTank has a next move point, with Vector3.zero meaning none, and is
 * not outside its field; otherwise it fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Tank")]
public class MovePoints : Action
{
    private AutoFightTank tank;
	public MovePoints()
	{

	} 

    public override void OnAwake()
    {
        tank = gameObject.GetComponent<AutoFightTank>();
    }

    public override TaskStatus OnUpdate()
    {
		if(!tank.GetNextMovePoint().Equals(Vector3.zero) && !tank.OutField())
			return TaskStatus.Success;
		else
			return TaskStatus.Failure;
    }
}
