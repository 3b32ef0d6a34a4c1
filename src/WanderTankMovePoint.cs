/*
 * Succeeds when the WanderTank has a next move point and fails when GetNextMovePoint returns
 * Vector3.zero, which stands for no point.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("WanderTank")]
public class WanderTankMovePoint : Action
{
    private WanderTank tank;

	public WanderTankMovePoint()
	{

	} 

    public override void OnAwake()
    {
        tank = gameObject.GetComponent<WanderTank>();
    }

    public override TaskStatus OnUpdate()
    {
		if (!tank.GetNextMovePoint().Equals(Vector3.zero))
			return TaskStatus.Success;
		else
			return TaskStatus.Failure;
    }
}
