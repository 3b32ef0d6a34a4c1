/*
 * Automatic gun variant of PVPAutoFightTank that aims by turning its whole body in yaw and then
 * tilting the gun in pitch. isTargetInFiringArc uses the same angles to decide when a shot lines
 * up. SendFire and SetNetFire work as in the base class, but report or apply the gun's rotation
 * and also snap the body rotation. The aim methods read selectAttackTarget directly, so callers
 * must have a selected target first.
 */
using UnityEngine;

// 战斗AI坦克模块
public class PVPAutomtaticGun : PVPAutoFightTank
{
    // 角色高度偏移
    private const float actorOffsetHeight = 0.96f;

    // 初始化
    public override void Start()
    {
        base.Start();
    }

	// 更新数据
	public override void Update()
    {
        base.Update();
    }

    // 炮塔瞄准方位
    public override void MoveTurretAndGun()
    {
        Vector3 targetDir = selectAttackTarget.transform.position - transform.position;
        Vector3 forwardDir = transform.InverseTransformDirection(targetDir);
        // Atan2 of the local x and z gives a signed bearing: a target at local (1, 0, 1) is at 45°
        // to the right, and one straight ahead is at 0°.
        float turretAngle = Mathf.Atan2(forwardDir.x, forwardDir.z) * Mathf.Rad2Deg;
        // Half the bearing is scaled by turretRotationForce, clamped to ±45, then scaled by frame
        // time: 45° with a force of 2 gives 45, so about 0.9° at 0.02 s per frame.
        float rotationAngle = Mathf.Clamp((turretAngle / 2) * turretRotationForce, -45, 45) * Time.deltaTime;

        // Nonzero steps are raised to at least 0.5° in magnitude, so a small remaining error still
        // closes quickly.
        if (rotationAngle > 0)
        {
            if (rotationAngle < 0.5f)
            {
                rotationAngle = 0.5f;
            }
        }
        else
        {
            if (rotationAngle > -0.5f)
            {
                rotationAngle = -0.5f;
            }
        }


        // The whole object turns about its own up axis; a separate turret part is not rotated.
        transform.Rotate(Vector3.up, rotationAngle, Space.Self);


        // The gun is pitched only once the bearing is within 3°, so elevation follows horizontal
        // alignment.
        if (Mathf.Abs(turretAngle) < 3f)
        {
            Vector3 targetDir2 = selectAttackTarget.transform.position - gun.transform.position;
            Vector3 forwardDir2 = gun.transform.InverseTransformDirection(targetDir2);
            // The angle from local up minus 90 gives the signed pitch error: 0 when the target is
            // level with the barrel, up to 90 when it is straight below.
            float gunAngle = Vector3.Angle(Vector3.up, forwardDir2) - 90;
            float gunAngle2 = Mathf.Clamp((gunAngle / 2) * barrelRotationForce, -45, 45) * Time.deltaTime;

            gun.transform.Rotate(Vector3.right, gunAngle2, Space.Self);

            Vector3 pos = gun.transform.localEulerAngles;
            Vector3 localEuler = gun.transform.localEulerAngles;

            // localEulerAngles.x runs from 0 to 360, so values below 180 are capped at
            // barrelMinRotation and values above 180 at barrelMaxRotation; for example, with
            // barrelMinRotation 10, an x of 15 becomes 10.
            if (localEuler.x > barrelMinRotation && gun.transform.localEulerAngles.x < 180)
            {
                pos.x = barrelMinRotation;
            }
            else if (localEuler.x < barrelMaxRotation && gun.transform.localEulerAngles.x > 180)
            {
                pos.x = barrelMaxRotation;
            }

            gun.transform.localEulerAngles = pos;
        }
    }

    // 目标炮口瞄准
    public override bool isTargetInFiringArc()
    {
        Vector3 targetDir = selectAttackTarget.transform.position - transform.position;
        Vector3 forwardDir = transform.InverseTransformDirection(targetDir);
        float turretAngle = Mathf.Atan2(forwardDir.x, forwardDir.z) * Mathf.Rad2Deg;

        // The firing arc needs the bearing within 3°; for unit type 1 that alone is enough,
        // otherwise the barrel pitch must also be within 2°.
        if (Mathf.Abs(turretAngle) < 3f)
        {
            int unitType = Common.GetUnitType(selectAttackTarget);
            if (unitType == 1)
            {
                return true;
            }
            else
            {
                // 判断炮口的方位
                Vector3 targetDir2 = selectAttackTarget.transform.position - gun.transform.position;
                Vector3 forwardDir2 = gun.transform.InverseTransformDirection(targetDir2);
                float gunAngle = Vector3.Angle(Vector3.up, forwardDir2) - 90;

                if (Mathf.Abs(gunAngle) < 2f)
                {
                    return true;
                }
            }
        }

        return false;
    }

    // 发送射击消息
    public override void SendFire()
    {
        if (selectAttackTarget != null)
        {
            ArmyData targetArmyData = selectAttackTarget.GetComponent<ArmyData>();

            if (targetArmyData.isDie)
            {
                // Unlike the base class, the gun's local rotation is sent, not the turret's.
                PVPSystem.GetInstance().SendAttackOperate(gameObject, "Null", string.Empty, gun.localRotation);
            }
            else
            {
                PVPSystem.GetInstance().SendAttackOperate(gameObject, selectAttackTarget.name, targetArmyData.serverID, gun.localRotation);
            }
        }
    }

    // 网络发送射击消息
    public override void SetNetFire(Vector3 pos, string targetID, Quaternion quat, Quaternion turrQuat)
    {
        // 清除移动路径
        wayPoints.Clear();

        // "Null" clears the selection and resets the arrow, without firing.
        if (targetID == "Null")
        {
            selectAttackTarget = null;

            if (arrow != null)
            {
                arrow.Reset();
            }

            return;
        }

        // 设置正确的目标
        if (selectAttackTarget == null)
        {
            GameObject go = PVPSystem.GetInstance().GetArmy(targetID);

            if (go != null)
            {
                selectAttackTarget = go.transform;
            }
            else
            {
                return;
            }
        }
        else
        {
            if (!selectAttackTarget.name.Equals(targetID))
            {
                GameObject go = PVPSystem.GetInstance().GetArmy(targetID);

                if (go != null)
                {
                    selectAttackTarget = go.transform;
                }
                else
                {
                    return;
                }
            }
        }

        // 瞬移检测
        float dis = Vector3.Distance(pos, transform.position);
        // The same 4-unit snap distance as the base constant, written as a literal.
        if (dis > 4)
        {
            transform.position = pos;
        }

        // Here the body rotation is also snapped to quat, because the body does the yaw aiming;
        // both snaps apply only when the angle differs by at least 10° and the target is outside
        // the firing arc.
        float offset = Quaternion.Angle(quat, transform.rotation);
        if (Mathf.Abs(offset) >= 10.0f && !isTargetInFiringArc())
        {
            transform.rotation = quat;
        }

        offset = Quaternion.Angle(turrQuat, gun.localRotation);
        if (Mathf.Abs(offset) >= 10.0f && !isTargetInFiringArc())
        {
            gun.localRotation = turrQuat;
        }

        // The shot plays locally only when cooldown allows it.
        if (!inCD)
        {
            // 攻击
            Fire();
        }
    }
}
