using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Enemy tank that patrols a closed loop of wander points, fighting whatever it meets on the way.
/// The behaviour tree drives it through the Tank members; this class only feeds the next patrol
/// point whenever the way-point queue runs dry.
/// </summary>
public class WanderTank : AutoFightTank
{
    private List<Vector3> wanderPoints = new List<Vector3>();
    private int wanderIndex;

    public void SetWanderPoints(List<Vector3> points)
    {
        wanderPoints.Clear();
        if (points != null)
        {
            wanderPoints.AddRange(points);
        }
        wanderIndex = 0;
        nextMovePoint = GetNextPoint();
    }

    public override Vector3 GetNextPoint()
    {
        if (wanderPoints.Count == 0 || (wayPoints != null && wayPoints.Count > 0))
        {
            return wayPoints == null ? Vector3.zero : base.GetNextPoint();
        }
        Vector3 point = wanderPoints[wanderIndex];
        wanderIndex = (wanderIndex + 1) % wanderPoints.Count;
        return point;
    }
}
