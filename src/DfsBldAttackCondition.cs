/*
 * Decides whether the defense building may attack its selected target, with separate paths for
 * artillery and for other types. Both paths fail when there is no target, when the target is
 * beyond range plus 2.5, or when it is outside the attack angle, which also clears the selected
 * target. Artillery keeps turning its gun toward the target during cooldown and stays Running,
 * while other types just stay Running during cooldown or firing. After that, an Obstacle-layer hit
 * closer than the target fails, and every other case succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("DefenseBuilding")]
public class DfsBldAttackCondition : Action {
    private DefenseBuilding dfBuilding;
	public DfsBldAttackCondition()
	{

	}

    public override void OnAwake()
    {
		dfBuilding = gameObject.GetComponent<DefenseBuilding>();
    }

    public override TaskStatus OnUpdate()
    {
		Transform target = dfBuilding.GetSelectTarget();
		if(target!=null)
        {
			float dis = Common.GetTargetPointDistanceSqr(transform, target.position, 0, 0);
			// With distance 10 the limit is 12.5 squared, which is 156.25.
			if(dis>(dfBuilding.armyData.distance+2.5F)*(dfBuilding.armyData.distance+2.5F))
				return TaskStatus.Failure;
			DefenseBuilding.DefenseBuildingType type = dfBuilding.DBType;
			Ray ray = new Ray(transform.position, (target.position - transform.position).normalized);
			RaycastHit info;
			if(type.Equals(DefenseBuilding.DefenseBuildingType.ARTILLERY))
            {
				if (!dfBuilding.InAttackAngle())
				{
					dfBuilding.SetSelectTarget(null);
					return TaskStatus.Failure;
				}
				if (dfBuilding.InCD())
				{
					if(!dfBuilding.isTargetInFiringArc())
                    {
						dfBuilding.MoveTurretAndGun();
                    }					
					return TaskStatus.Running;
				}
				// The ray reaches only armyData.distance, so obstacles beyond that are not tested.
				if (Physics.Raycast(ray, out info, dfBuilding.armyData.distance, (1 << LayerMask.NameToLayer("Obstacle"))))
				{
					Vector3 currectPos = info.point - transform.position;
					if (currectPos.sqrMagnitude < dis)
					{
						return TaskStatus.Failure;
					}
					return TaskStatus.Success;
				}
				return TaskStatus.Success;
			}
			if (!dfBuilding.InAttackAngle())
			{
				dfBuilding.SetSelectTarget(null);
				return TaskStatus.Failure;
			}
			if (dfBuilding.InCD() || dfBuilding.IsFiring())
			{						
				return TaskStatus.Running;
			}		
			if (Physics.Raycast(ray, out info,dfBuilding.armyData.distance, (1 << LayerMask.NameToLayer("Obstacle"))))
			{				
				if((info.point-transform.position).sqrMagnitude<dis)
                {
					return TaskStatus.Failure;
				}
				return TaskStatus.Success;
			}
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
    }
}
