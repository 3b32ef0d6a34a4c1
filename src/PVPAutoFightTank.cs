/*
 * Combat AI tank that keeps a list of enemies in step with the attackHit component and picks where
 * to move next. Enemies are added, removed or cleared here, and dropping the selected target sends
 * a "Null" target to PVPSystem for non-puppets. FindNextTargetPosition, rate-limited by a timer
 * that Update counts down, moves toward the selected target when it is out of range, or asks the
 * server to target the first candidate. An enemy-side non-puppet with no candidate moves toward
 * the Caption or a strong point instead. SendFire reports shots to PVPSystem, and SetNetFire
 * applies shots coming from the network.
 */
using System.Collections.Generic;
using UnityEngine;

// 战斗AI坦克模块
public class PVPAutoFightTank : PVPTank
{
    // 寻找范围内是否存在最近点的距离阈值
    private const float MaxFindStrongPointDistance = 4;

    // 找下个行动坐标间隔时间
    private const float findNextMovePositionDeltaTime = 1.0f;

    // 敌人列表
    public List<GameObject> EmenyList;

    // 需要行动
    public bool needAction;

    // 找目标行动坐标的时间变量
    protected float currentFNMPTime;

    // 初始化
    public override void Awake()
    {
        base.Awake();

        needAction = true;

        EmenyList = new List<GameObject>();
    }

    // 初始化
    public override void Start()
    {
        base.Start();
    }



    // 更新数据
    public override void Update()
    {
        base.Update();

		// The timer is reduced only while it is positive, so it can end slightly below 0 and then
		// stops changing.
		if (currentFNMPTime > 0)
		{
			currentFNMPTime -= Time.deltaTime;
		}
    }
		

    // 设置敌人列表数据
    public void SetEnemyList(GameObject[] enemyList)
    {
        // The list is replaced wholesale, and attackHit is not updated here, unlike AddEnemy.
        EmenyList.Clear();

        for (int i = 0; i < enemyList.Length; ++i)
        {
            EmenyList.Add(enemyList[i]);
        }
    }

    // 增加敌人
    public void AddEnemy(GameObject emeny)
    {
        // Contains keeps entries unique, so attackHit registers each object only once.
        if (!EmenyList.Contains(emeny))
        {           
            EmenyList.Add(emeny);
            attackHit.AddCanInFieldObject(emeny);
        }
    }

    // 删除全部敌人
    public void DeleteAllEnemy()
    {
        EmenyList.Clear();

        attackHit.ClearTarget();

        // The target lock and the selection are reset locally; no message is sent to PVPSystem
        // here.
        cantChangeTarget = false;
        selectAttackTarget = null;
    }

    // 删除敌人
    public void DeleteEnemy(GameObject enemy)
    {
        if (EmenyList.Contains(enemy))
        {
            EmenyList.Remove(enemy);
        }

        // attackHit cleanup runs even when the enemy was not in the list.
        attackHit.DeleteTarget(enemy);
        attackHit.DeleteCanInFieldObject(enemy);

        // Targets are matched by name, so a different object with the same name also counts;
        // selectAttackTarget itself is left set, and only the server is told "Null".
        if (selectAttackTarget != null && selectAttackTarget.name.Equals(enemy.name))
        {
            cantChangeTarget = false;

            if (!Puppet)
            {
                PVPSystem.GetInstance().SendAttackTargetOperator(gameObject, "Null", string.Empty);
            }
        }
    }

    // 清除敌人
    public void ClearEmeny()
    {
        // Stops broadcasting after the first match; attackHit cleanup still runs for every entry
        // before the list is cleared.
        bool targetCleared = false;
        for (int i = 0; i < EmenyList.Count; i++)
        {
            attackHit.DeleteTarget(EmenyList[i]);
            attackHit.DeleteCanInFieldObject(EmenyList[i]);

            if (!targetCleared && selectAttackTarget != null && selectAttackTarget.name.Equals(EmenyList[i].name))
            {
                if (!Puppet)
                {
                    PVPSystem.GetInstance().SendAttackTargetOperator(gameObject, "Null", string.Empty);
                }
                
                cantChangeTarget = false;
                targetCleared = true;
            }
        }

        // The list is cleared after the loop, so every entry is removed from attackHit first.
        EmenyList.Clear();
    }

    // 需要行动
    public bool NeedAction
    {
        get
        {
            return needAction;
        }
        set
        {
            needAction = value;
        }
    }

    // 退出敌人AI (died or exit)
    public void ExitEmeny(string name)
    {
        // Only the server is told about the drop; the local selection and cantChangeTarget stay as
        // they are.
        if (selectAttackTarget != null && selectAttackTarget.name.Equals(name))
        {
            if (!Puppet)
            {
                PVPSystem.GetInstance().SendAttackTargetOperator(gameObject, "Null", string.Empty);
            }
        }
    }

    // 找下一个行动坐标
    public bool FindNextTargetPosition()
    {
		// No search happens while a move target is already set or while the timer is still
		// running.
		if (!targetMovePos.Equals(Vector3.zero) || currentFNMPTime > 0)
		{
			return false;
		}

		// The timer is reset before the search, so a search that finds nothing also waits a full
		// second before the next try.
		currentFNMPTime = findNextMovePositionDeltaTime;

        Vector3 pos = Vector3.zero;

        if (selectAttackTarget != null)
        {
            // 攻击目标传送
            float targetDistance = Common.GetTargetPointDistanceSqr(transform, selectAttackTarget.position);

            // 大于最大攻击距离
            if (targetDistance > Mathf.Pow(armyData.distance, 2))
            {
                // 设置位置
                pos = selectAttackTarget.position;
            }
            else
            {
                // 无行动
                return false;
            }
        }
        else
        {
            // 找一个 攻击目标  后找一个移动点
            List<GameObject> emenyTargetList = attackHit.GetAttackTargetList();
            if (emenyTargetList.Count > 0)
            {
                // Destroyed objects compare equal to null in Unity, so they are dropped before the
                // first entry is used.
                emenyTargetList.RemoveAll(f => f == null);

                if (emenyTargetList.Count > 0)
                {
                    // 目标ID
                    ArmyData targetArmyData = emenyTargetList[0].GetComponent<ArmyData>();
                    // Only a target request is sent; selectAttackTarget is not set here, and the
                    // tank moves toward the candidate's current position.
                    PVPSystem.GetInstance().SendAttackTargetOperator(gameObject, emenyTargetList[0].name, targetArmyData.serverID);

                    // 攻击目标传送
                    pos = emenyTargetList[0].transform.position;
                }
            }
        }

        // Vector3.zero is the "nothing found" marker for pos in this method.
        if (!pos.Equals(Vector3.zero))
        {
            

            // 设置行动坐标
            SetNeedMove(false);
            // All three paths that set a position use the same order: clear the move flag, store
            // the target position, then pass it to cb.
            SetTargetMovePos(pos);

            cb.SetMovePos(pos, false);

            return true;
        }
        else
        {
            // 判断摄像机距离 以及最近的据点
            if (armyData.isEmney && !isPuppet)
            {
                if (EmenyManager.GetInstance().Caption != null)
                {
                    // The Caption position is dropped onto the terrain before cb looks for a
                    // reachable spot, and the result is projected onto the terrain again.
                    pos = cb.FindCanMovePos(Common.GetTerrainSurfacePoint(EmenyManager.GetInstance().Caption.position));

                    if (!pos.Equals(Vector3.zero))
                    {
                        pos = Common.GetTerrainSurfacePoint(pos);

                        // 设置行动坐标
                        SetNeedMove(false);
                        SetTargetMovePos(pos);
                        cb.SetMovePos(pos, false);
                        return true;
                    }
                }
                else if (EmenyManager.GetInstance().HasStrongPoint())
                {
                    Vector3 strongPos = EmenyManager.GetInstance().GetStrongPointPoint();

                    // A strong point within 4 units is treated as already reached, so the method
                    // returns false.
                    if (Vector3.Distance(strongPos, transform.position) > MaxFindStrongPointDistance)
                    {
                                                // 周围范围内攻击目标
                        pos = EmenyManager.GetInstance().GetStrongPointPoint();

                        // 设置行动坐标
                        SetNeedMove(false);
                        SetTargetMovePos(pos);
                        cb.SetMovePos(pos, false);
                        return true;
                    }
                }
            }
        }

        return false;
    }

	// 得到炮塔角度
	public Quaternion GetTunrtRotation()
	{
		return tunrt.localRotation;
	}

	// 发送射击消息
	public virtual void SendFire()
	{
        // With no selected target, nothing is sent; a dead target is reported as "Null" with an
        // empty server ID.
        if (selectAttackTarget != null)
        {
            ArmyData targetArmyData = selectAttackTarget.GetComponent<ArmyData>();

            if (targetArmyData.isDie)
            {
                PVPSystem.GetInstance().SendAttackOperate(gameObject, "Null", string.Empty, tunrt.localRotation);
            }
            else
            {
                PVPSystem.GetInstance().SendAttackOperate(gameObject, selectAttackTarget.name, targetArmyData.serverID, tunrt.localRotation);
            }
        }
	}

    // 网络发送射击消息
    public virtual void SetNetFire(Vector3 pos, string targetID, Quaternion quat, Quaternion turrQuat)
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
        // Example: a reported position 5 units away snaps the tank there; at 3 units the local
        // position is kept.
        if (dis > MaxFindStrongPointDistance)
        {
            transform.position = pos;
        }

        // The turret is snapped to the sent rotation only when it is off by at least 10° and the
        // target is not in the firing arc.
        float offset = Quaternion.Angle(turrQuat, tunrt.localRotation);
        if (Mathf.Abs(offset) >= 10.0f && !isTargetInFiringArc())
        {
            tunrt.localRotation = turrQuat;
        }

        // The shot plays locally only when cooldown allows it.
        if (!inCD)
        {
            // 攻击
            Fire();
        }
    }
}
