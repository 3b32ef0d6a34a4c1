using UnityEngine;

/// <summary>
/// Static defence (artillery piece or blockhouse) on a battle map. It fights like an auto-fight
/// tank that never drives: its behaviour tree finds, aims at and fires on enemies inside its
/// attack arc.
/// </summary>
public class DefenseBuilding : AutoFightTank
{
    public enum DefenseBuildingType
    {
        NULL,
        ARTILLERY,
        BLOCKHOUSE
    }

    public DefenseBuildingType DBType;

    /// <summary>
    /// Full width of the firing arc around the building's forward direction, in degrees.
    /// </summary>
    public float attackAngle = 360f;

    private float lastFireTime = -1000f;

    public bool InAttackAngle()
    {
        Transform target = GetSelectTarget();
        if (target == null || attackAngle >= 360f)
        {
            return target != null;
        }
        Vector3 dir = target.position - transform.position;
        dir.y = 0;
        return Vector3.Angle(transform.forward, dir) <= attackAngle / 2f;
    }

    public override void Fire()
    {
        base.Fire();
        lastFireTime = Time.time;
    }

    /// <summary>
    /// True while the burst started by the last Fire is still running.
    /// </summary>
    public bool IsFiring()
    {
        return armyData != null && Time.time - lastFireTime < armyData.attackContinueTime;
    }

    public void ResumeGun()
    {
        ResumeTurret();
    }
}
