/*
 * Decides whether the actor may attack its selected target, and moves it when it cannot. With no
 * target the task fails; out of range, the actor moves toward the target and the task fails. A set
 * detect position, being in an obstacle or a nonzero detect direction each make it fail, and an
 * Obstacle-layer hit short of the target sends the actor to a fire point. Cooldown, or firing
 * while startFirstFire is set, keeps it Running; otherwise it succeeds, playing a warning matched
 * to the current animation.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Actor")]
public class ActorAttackCondition : Action
{
    private Actor actor;
    public ActorAttackCondition() { }
    public override void OnAwake()
    {
        actor = gameObject.GetComponent<Actor>();
    }

    public override TaskStatus OnUpdate()
    {
        Transform target = actor.GetSelectTarget();
        if (target != null)
        {
            float dis = Common.GetTargetPointDistanceSqr(transform, target.position, 0, 0);
            // With armyData.distance 10, a squared distance above 100 counts as out of range.
            if (dis > Mathf.Pow(actor.armyData.distance, 2))
            {
                actor.MoveToSelectTarget();
                return TaskStatus.Failure;
            }
            Vector3 pos = actor.DetectPos;
            if (!pos.Equals(Vector3.zero))
                return TaskStatus.Failure;
            if (actor.InObstacle())
                return TaskStatus.Failure;
            if (actor.detectUnit.Dir != Vector3.zero)
                return TaskStatus.Failure;
            Ray ray = new Ray(transform.position, (target.position - transform.position).normalized);
            RaycastHit hitInfo;
            // The ray stops at the target's distance, the square root of dis, and tests only the
            // Obstacle layer.
            if (Physics.Raycast(ray, out hitInfo, Mathf.Sqrt(dis), (1 << LayerMask.NameToLayer("Obstacle"))))
            {
                if ((hitInfo.point - transform.position).sqrMagnitude < dis)
                {
                    actor.MoveToFirePoint();
                    return TaskStatus.Failure;
                }
            }
            if (actor.InCD())
            {
                actor.SetFireStatus();
                return TaskStatus.Running;
            }
            if (actor.IsFiring())
            {
                if (actor.startFirstFire)
                    return TaskStatus.Running;
                actor.SetFireStatus();
                return TaskStatus.Success;
            }
            if (actor.currentAnimName == "StandShoot" || actor.currentAnimName == "DownShoot")
            {
                actor.PlayFireWarning();
            }
            else if (actor.currentAnimName == "Run")
                actor.PlayRunWarning();
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
