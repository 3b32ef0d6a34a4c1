using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Supply truck of the escort battle. It drives along pathPoints while the convoy runs and tells
/// TransformFight when it arrives or is destroyed.
/// </summary>
public class Transport : MonoBehaviour
{
    public List<Transform> pathPoints;
    public float speed = 3f;

    private int pointIndex;
    private bool running;
    private bool isDie;
    private bool reached;

    public bool IsDie { get { return isDie; } }
    public bool Reached { get { return reached; } }

    public void Run(bool run)
    {
        running = run && !isDie && !reached;
    }

    /// <summary>
    /// ArmyData may report the same death more than once; only the first call counts.
    /// </summary>
    public void Die()
    {
        if (isDie)
        {
            return;
        }
        isDie = true;
        running = false;
        Bomb.GetInstance().ShowTankDestoryEffect(transform.position);
        TransformFight.GetInstance().TruckOver();
    }

    void Update()
    {
        if (!running || pathPoints == null)
        {
            return;
        }
        if (pointIndex >= pathPoints.Count)
        {
            running = false;
            reached = true;
            TransformFight.GetInstance().TruckOver();
            return;
        }
        Vector3 target = pathPoints[pointIndex].position;
        Vector3 dir = target - transform.position;
        float step = speed * Time.deltaTime;
        if (dir.magnitude <= step)
        {
            transform.position = target;
            pointIndex++;
        }
        else
        {
            transform.LookAt(target);
            transform.position = Common.GetTerrainSurfacePoint(transform.position + dir.normalized * step);
        }
    }
}
