/*
 * Drives one tank unit: following waypoints, steering and throttle, aiming the turret and barrel,
 * picking and firing at targets, audio and the selection and death visuals. Awake and Start cache
 * child transforms, effects and the steering behaviour `cb`, and ResetArmyData then scales forces
 * from the attached ArmyData. SetWayPoints fills the queue and puts its first point in
 * nextMovePoint; each Move call drives toward that point and dequeues the next on arrival.
 * Vector3.zero is the "none" value for nextMovePoint, targetMovePos and detectPos. A nonzero
 * detectPos marks a detour set by TankInFront or findAttackPosition, and while it is set CanAttack
 * and target search stand down. Update counts down the cooldown and deceleration timers that Fire
 * and Move start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tank : MonoBehaviour
{
    /// <summary>
    /// Stored through SetEmenyType; within this class only DEFENSE is checked, in FindEmeny, where
    /// it stops the tank from choosing targets beyond armyData.distance.
    /// </summary>
    public enum EmenyType
    {
        NONE,
        ATTACK,
        DEFENSE,
        WANDER,
        BACK
    }

    public enum TankType
    {
        TANK,
        AUTOMETAICGUN
    }

    // 用单例方式调用特效
    private const string KaiPaoEffect = "Art/Prefab/Effect/paokou";
    private const string deadModelPath = "Art/Prefab/Tank/brokenTank/"; // 坦克销毁模型
    private const string arrowPath = "Art/Prefab/Effect/arrow"; // 箭头
    /// <summary>
    /// Added to a target's height in CanAttack when Common.GetUnitType returns 1, so the
    /// line-of-sight ray aims above that target's pivot instead of at its feet.
    /// </summary>
    private const float actorOffsetHeight = 0.96f;

    // 坦克的一些参数设置
    protected float maxEngineForce = 2.8f;
    protected float accelerationForce = 1f;
    /// <summary>
    /// Per-second drop of engineForce while Move is in its braking/turn-in-place case, with a floor
    /// of 0.5.
    /// </summary>
    protected float brakeForce = 10f;
    /// <summary>
    /// Lerp rate for body rotation in Move's forward case. ResetArmyData multiplies the current
    /// value by rev_body / 30, so calling it more than once compounds the scaling.
    /// </summary>
    protected float rotationForce = 0.8f; // 转向力
    /// <summary>
    /// Rate factor used only by ResumeTurret when swinging the turret back to the hull's forward
    /// direction.
    /// </summary>
    protected float tunrtRotateForce = 0.4f;
    protected float turretRotationForce = 5f; // 炮塔旋转力
    protected float barrelRotationForce = 43.5f; // 炮弹运转力
    /// <summary>
    /// Together with barrelMaxRotation, bounds the barrel's local x angle in MoveTurretAndGun.
    /// Unity reports 0 to 360, so angles under 180 are held at most 20 and angles over 180 at least
    /// 330, which is -30.
    /// </summary>
    protected float barrelMinRotation = 20f;
    protected float barrelMaxRotation = 330f;
    /// <summary>
    /// True once the turret points along the hull. MoveTurretAndGun sets it false, and ResumeTurret
    /// sets it back when within one degree.
    /// </summary>
    protected bool turretResume = true;

    // 坦克的组件组合
    protected Transform tunrt; // 炮塔
    protected Transform gun; // 炮管
    protected Transform hull; // 外壳
    protected PigeonCoopToolkit.Effects.Trails.Trail leftTrack;
    protected PigeonCoopToolkit.Effects.Trails.Trail rightTrack;
    protected Transform fireAttack; // 炮口特效
    /// <summary>
    /// Ramped up or braked each Move call and kept between frames, so speed builds gradually after
    /// a turn.
    /// </summary>
    protected float engineForce; // 实际推力，比如有转弯的时候应该推力小点
    /// <summary>
    /// Derived in Move as maxEngineForce * pitch / 100, so slope adds to or subtracts from the
    /// forward force.
    /// </summary>
    protected float pitchForce; // 坡度引起的力
    protected Rigidbody rigidBody;
    protected bool inCD;
    /// <summary>
    /// Seconds left before firing is allowed again; set from armyData.cd in Fire and counted down
    /// in Update.
    /// </summary>
    protected float cdTime;
    protected bool moveNextPointOnce;
    /// <summary>
    /// Seconds since aiming stopped; ResumeTurret adds it to the lerp factor so the barrel returns
    /// faster the longer the tank is idle.
    /// </summary>
    protected float gunResume;
    protected Apex.WorldGeometry.DynamicObstacle dynamicObstacle;
    /// <summary>
    /// needDecelerate cuts forward speed to 10% for decalerateTime seconds after TankInFront
    /// reports a tank ahead. decelerateDeltaTime spaces those raycast checks at least 0.5 s apart.
    /// </summary>
    protected bool needDecelerate;
    protected float decalerateTime;
    protected float decelerateDeltaTime;
    protected Hit attackHit;
    /// <summary>
    /// The "Hit" child's sphere, whose radius ResetArmyData sets to 2.5 times the attack distance.
    /// </summary>
    protected SphereCollider hit;
    protected Vector3 bornPoint;
    /// <summary>
    /// When true, SetWayPoints drops the current attack target so a manual route is not interrupted
    /// by firing.
    /// </summary>
    protected bool needMove;
    protected string destoryModelName;

    // 坦克的路点组合
    public Queue<Vector3> wayPoints;
    protected Vector3 preMovePos;
    public ArmyData armyData;
    public Vector3 nextMovePoint; // 用来显示预览的
    public EmenyType emenyType;
    public TankType tankType;
    public Vector3 targetMovePos;
    public Transform selectAttackTarget;
    public bool autoFight;
    public bool isMoving;
    public bool cantChangeTarget;
    /// <summary>
    /// Vector3.zero means no detour. While it is nonzero, CanAttack returns false, FindEmeny
    /// returns true without searching, and TankInFront skips its raycast; Move clears it when the
    /// detour point is reached.
    /// </summary>
    public Vector3 detectPos; // 和其他坦克碰撞了这个位置是预先检测的碰撞后的目标点
    protected Arrow arrow;
    protected Apex.Steering.Behaviours.CustemBehaviour cb;
    protected GameObject secondAttackTarget;
    /// <summary>
    /// Set through the callback that Start registers on `cb`. When true, Move uses a tight 0.4
    /// arrival threshold and snaps onto the point; otherwise it uses 4.
    /// </summary>
    protected bool steadInCanMovePos;

    public string moveAudioName;
    public string attackAudioName;

    private GameObject leftTuEffect;
    private GameObject rightTuEffect;
    private GameObject fireEffect;
    private GameObject selectDecal1;
    private GameObject selectDecal2;

    private const float selectEffectTime = 0.4f;

    private AudioSource audioSource;

    private float currShowSelectEffectTime = 0;
    private bool isShowSelectEffect = false;

    public bool isFriendArmy = false;

    /// <summary>
    /// Children named Hit, Torus001, Torus002, turret, gun and hull are looked up here. The Hit
    /// child must carry both a SphereCollider and a Hit component, because ResetArmyData and
    /// FindEmeny use them.
    /// </summary>
    public virtual void Awake()
    {
        wayPoints = new Queue<Vector3>();
        hit = Common.GetChild(transform, "Hit", false).gameObject.GetComponent<SphereCollider>();
        attackHit = Common.GetChild(transform, "Hit", false).gameObject.GetComponent<Hit>();
        selectAttackTarget = null;
        targetMovePos = Vector3.zero;
        moveNextPointOnce = false;
        bornPoint = Vector3.zero;
        destoryModelName = string.Empty;

        selectDecal1 = Common.GetChild(transform, "Torus001", false).gameObject;
        selectDecal2 = Common.GetChild(transform, "Torus002", false).gameObject;

        audioSource = GetComponent<AudioSource>();

        tunrt = Common.GetChild(transform, "turret", false);
        gun = Common.GetChild(transform, "gun", false);
        hull = Common.GetChild(transform, "hull", false);
    }

    /// <summary>
    /// Resetting the timer restarts the pulse. If the coroutine is already running it simply starts
    /// again from zero, so repeated clicks never run two pulses at once.
    /// </summary>
    public void StartSelectEffect()
    {
        currShowSelectEffectTime = 0;
        if (!isShowSelectEffect)
        {
            isShowSelectEffect = true;
            StartCoroutine(ShowSelectEffect());
        }
    }

    // 坦克自从更换命令后判断是否改变
    public void ChangeMind()
    {
        // Only a moving tank is affected: it stops and its target lock is released. A stationary
        // tank keeps its state.
        if (isMoving)
        {
            StopMove();
            SetCantChangeTarget(false);
        }
    }

    public void Mute(bool mute)
    {
        audioSource.mute = mute;
    }

    /// <summary>
    /// Reading .material gives each renderer its own material instance, so only this tank is
    /// tinted. The gun is required here, while the turret and hull are optional.
    /// </summary>
    public void SetEnemyMaterial()
    {
        if (tunrt != null)
        {
            tunrt.gameObject.GetComponent<Renderer>().material.SetFloat("_IsEnemy", 1.0f);
        }
        gun.gameObject.GetComponent<Renderer>().material.SetFloat("_IsEnemy", 1.0f);
        if (hull != null)
        {
            hull.gameObject.GetComponent<Renderer>().material.SetFloat("_IsEnemy", 1.0f);
        }
    }

    public void SetVolume(float volume)
    {
        audioSource.volume = volume;
    }

    /// <summary>
    /// Called lazily from SetSelectTarget on first use and parented at the tank's origin, so the
    /// arrow follows the tank.
    /// </summary>
    private void CreateArrow()
    {
        GameObject arr = ResourceLoadManage.GetInstance().CloneResource(arrowPath, Vector3.zero, Quaternion.identity) as GameObject;
        arr.transform.parent = transform;
        arr.transform.localPosition = Vector3.zero;
        arrow = arr.GetComponent<Arrow>();
    }

    void CheckTankRollover()
    {

    }

    // 选中效果
    private IEnumerator ShowSelectEffect()
    {
        Material hullMaterial = hull.gameObject.GetComponent<MeshRenderer>().material;
        Material gunMaterial = gun.gameObject.GetComponent<MeshRenderer>().material;
        Material tunrtMaterial = null;
        if (tunrt == null)
        {
            tunrtMaterial = null;
        }
        else
        {
            tunrtMaterial = tunrt.gameObject.GetComponent<MeshRenderer>().material;
        }

        while (currShowSelectEffectTime <= selectEffectTime)
        {
            float p = 0;
            if (currShowSelectEffectTime < 0.2f)
            {
                p = Mathf.InverseLerp(0, 0.2f, currShowSelectEffectTime);
                float value = Mathf.Lerp(1.0f, 2.6f, p);
                hullMaterial.SetFloat("_Power", value);
                gunMaterial.SetFloat("_Power", value);
                if (tunrtMaterial != null)
                {
                    tunrtMaterial.SetFloat("_Power", value);
                }
            }
            else
            {
                p = Mathf.InverseLerp(0.2f, selectEffectTime, currShowSelectEffectTime);
                float value = Mathf.Lerp(2.6f, 1.0f, p);
                hullMaterial.SetFloat("_Power", value);
                gunMaterial.SetFloat("_Power", value);
                if (tunrtMaterial != null)
                {
                    tunrtMaterial.SetFloat("_Power", value);
                }
            }

            currShowSelectEffectTime += Time.deltaTime;
            // Each step waits the last frame's duration, so the pulse advances roughly once per
            // frame.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        currShowSelectEffectTime = 0;
        isShowSelectEffect = false;
    }

    /// <summary>
    /// Requires a CustemBehaviour component and registers IsSteadInCanMovePos as its callback. The
    /// muzzle effect is cloned once here and reused by every CreateFireEffect. The current position
    /// becomes the born point.
    /// </summary>
    public virtual void Start()
    {
        fireAttack = Common.GetChild(gun, "FireAttack", false);
        leftTrack = Common.GetChild(transform, "LeftTrack", false).gameObject.GetComponent<PigeonCoopToolkit.Effects.Trails.Trail>();
        rightTrack = Common.GetChild(transform, "RightTrack", false).gameObject.GetComponent<PigeonCoopToolkit.Effects.Trails.Trail>();
        leftTuEffect = Common.GetChild(transform, "lefttu").gameObject;
        rightTuEffect = Common.GetChild(transform, "righttu").gameObject;

        nextMovePoint = Vector3.zero;
        rigidBody = gameObject.GetComponent<Rigidbody>();
        leftTuEffect.SetActive(false);
        rightTuEffect.SetActive(false);
        cb = GetComponent<Apex.Steering.Behaviours.CustemBehaviour>();
        cb.setSteadInCantPos = IsSteadInCanMovePos;

        EmitTrack(false);

        fireEffect = ResourceLoadManage.GetInstance().CloneResource(KaiPaoEffect, Vector3.zero, Quaternion.identity) as GameObject;
        fireEffect.SetActive(false);
        SetBornPoint(transform.position);
        detectPos = Vector3.zero;
    }

    public string MoveAudioName { get { return moveAudioName; } set { moveAudioName = value; } }
    public string AttackAudioName { get { return attackAudioName; } set { attackAudioName = value; } }

    public void SetCantChangeTarget(bool canChange)
    {
        // The argument is stored as given. True locks the current target, making FindEmeny return
        // true without searching until Move finishes a route or Fire clears it.
        cantChangeTarget = canChange;
    }

    public void SetDestoryModelName(string name)
    {
        // Appends the name to the broken-tank prefab folder; ShowDestoryModel clones the result on
        // death.
        destoryModelName = deadModelPath + name;
    }

    /// <summary>
    /// Scales the preset forces by the unit's stats, for example rev_body 60 gives rotationForce
    /// 0.8 * 60 / 30 = 1.6. Sub-types 11 to 13 scale the turret by rev_body; others use rev / 5, so
    /// rev 10 gives 5 * 2 = 10. A distance of 20 gives a detection radius of 50.
    /// </summary>
    public virtual void ResetArmyData()
    {
        armyData = GetComponent<ArmyData>();

        // 坦克参数设置
        rotationForce = armyData.rev_body / 30f * rotationForce;
        if (armyData.subArmyType >= 11 && armyData.subArmyType <= 13)
        {
            turretRotationForce = armyData.rev_body / 30f * turretRotationForce;
        }
        else
        {
            turretRotationForce = armyData.rev / 5f * turretRotationForce;
        }
        maxEngineForce = armyData.speed;
        hit.radius = armyData.distance * 2.5f;
    }

    public void ShowSelectDecal(bool show)
    {
        if (selectDecal1 != null)
        {
            selectDecal1.SetActive(show);
        }
        if (selectDecal2 != null)
        {
            selectDecal2.SetActive(show);
        }
        // The target arrow is shown only for the player's own units, matching SetSelectTarget.
        if (arrow != null && !armyData.isEmney)
        {
            arrow.ShowArrow(show);
        }
    }

    public bool InCD()
    {
        return inCD;
    }

    public void SetBornPoint(Vector3 point)
    {
        bornPoint = point;
    }

    /// <summary>
    /// Whatever the argument, this marks the tank as moving and turns on dust, track trails and the
    /// looping move sound. FindEmeny calls it with false and then turns these off again when it
    /// stops for an in-range target.
    /// </summary>
    public void SetNeedMove(bool move)
    {
        needMove = move;
        isMoving = true;
        if (leftTuEffect != null)
        {
            leftTuEffect.SetActive(true);
        }
        if (rightTuEffect != null)
        {
            rightTuEffect.SetActive(true);
        }
        EmitTrack(true);
        PlayAudio(true, 1);
    }

    public void EnableBehieve()
    {
        GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().EnableBehavior();
    }

    public void DisableBehieve()
    {
        GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
    }

    public void SetAutoFight(bool fight)
    {
        autoFight = fight;
    }

    //处理用户选中的路点数组，用来初始化路点队列的:
    //1、路点集合中的第一个坐标点设置为该坦克的位置
    //2、最后一个单独作为路点集合的最后一个点
    //3、如果中间的点与前一个点的距离小于 1. 则舍弃
    public List<Vector3> DealWithWayPoints(Vector3[] vecs)
    {
        List<Vector3> moveWaypoints = new List<Vector3>();

        if (vecs.Length < 2)
        {
            moveWaypoints.Add(vecs[0]);
            return moveWaypoints;
        }

        //我们将坦克行驶的第一个路点设置为坦克的位置
        Vector3 pos = vecs[0];
        moveWaypoints.Add(pos);

        for (int i = 1; i < vecs.Length; i++)
        {
            if (i == vecs.Length - 1)
            {
                if (vecs.Length == 2)
                {
                    moveWaypoints.Add(vecs[1]);
                }
                else
                {
                    moveWaypoints.Add(vecs[i]);
                }
            }
            else
            {
                // Distance is measured from the last kept point, not the previous input, so a run
                // of closely spaced points collapses until one is 1 unit beyond the last kept
                // point.
                if ((vecs[i] - pos).magnitude < 1f)
                {
                    continue;
                }
                pos = vecs[i];
                moveWaypoints.Add(pos);
            }
        }

        return moveWaypoints;
    }

    public void SetTargetMovePos(Vector3 pos)
    {
        targetMovePos = pos;
    }

    public void SetEmenyType(EmenyType eType)
    {
        emenyType = eType;
    }

    public void SetAttackHitUseCanInField()
    {
        attackHit.NEEDCANUSEINFIELDOBJECT = true;
    }

    /// <summary>
    /// decelerateDeltaTime counts down only while not decelerating. After a tank-ahead hit, the
    /// next check therefore comes about 1.5 s later (1 s slowdown plus 0.5 s); otherwise it comes
    /// after 0.5 s.
    /// </summary>
    public virtual void Update()
    {
        if (inCD)
        {
            cdTime -= Time.deltaTime;
            if (cdTime <= 0)
            {
                inCD = false;
            }
        }

        if (needDecelerate)
        {
            decalerateTime -= Time.deltaTime;
            if (decalerateTime <= 0)
            {
                needDecelerate = false;
            }
        }
        else
        {
            if (decelerateDeltaTime > 0)
            {
                decelerateDeltaTime -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Resets roll to zero only when it lies in the 80–90 or 260–270 bands, so a tank tipped onto
    /// its side is righted. Other roll angles are left unchanged.
    /// </summary>
    public void LateUpdate()
    {
        Vector3 angle = transform.eulerAngles;
        float z = Mathf.Abs(angle.z);
        if ((z > 80 && z <= 90) || (z > 260 && z <= 270))
        {
            transform.eulerAngles = new Vector3(angle.x, angle.y, 0);
        }
    }

    IEnumerator UnShowFireEffect()
    {
        yield return new WaitForSeconds(2.0f);
        fireEffect.SetActive(false);
    }

    /// <summary>
    /// Reparents the shared effect to the muzzle and resets its local transform each shot, then
    /// hides it 2 s later through UnShowFireEffect.
    /// </summary>
    public void CreateFireEffect()
    {
        if (fireEffect != null)
        {
            fireEffect.transform.parent = fireAttack.transform;
            fireEffect.transform.localPosition = Vector3.zero;
            fireEffect.transform.localScale = Vector3.one;
            fireEffect.transform.localRotation = Quaternion.identity;
            fireEffect.SetActive(true);
            StartCoroutine(UnShowFireEffect());
        }
    }

    /// <summary>
    /// A null target is accepted and just clears the selection. The arrow is created even for enemy
    /// units but is pointed only for the player's side.
    /// </summary>
    public void SetSelectTarget(Transform target)
    {
        selectAttackTarget = target;
        if (arrow == null)
        {
            CreateArrow();
        }
        if (!armyData.isEmney && selectAttackTarget != null)
        {
            arrow.SetTarget(selectAttackTarget.gameObject);
        }
    }

    public Transform GetSelectTarget()
    {
        return selectAttackTarget;
    }

    public bool HasWayPoints()
    {
        return wayPoints.Count > 0 ? true : false;
    }

    /// <summary>
    /// Dead tanks ignore new routes. The first processed point goes straight into nextMovePoint.
    /// When vecs[0] is the tank's own position, Move reaches it at once and moves on to the next
    /// point.
    /// </summary>
    public void SetWayPoints(Vector3[] vecs)
    {
        if (armyData.isDie)
        {
            return;
        }
        wayPoints.Clear();
        List<Vector3> waypoints = DealWithWayPoints(vecs);
        //内存在移动是有车辆的拖尾效果，因此投入模拟之前先activate
        EmitTrack(true);
        for (int i = 0; i < waypoints.Count; ++i)
        {
            wayPoints.Enqueue(waypoints[i]);
        }
        nextMovePoint = GetNextPoint();
        if (needMove)
        {
            //如果是绿方手动操作的话，停止坦克的攻击目标
            selectAttackTarget = null;
            if (arrow != null)
            {
                arrow.Reset();
            }
        }
    }

    /// <summary>
    /// Returns Vector3.zero when the queue is empty, which Move treats as the end of the route.
    /// </summary>
    public virtual Vector3 GetNextPoint()
    {
        if (wayPoints.Count > 0)
        {
            return wayPoints.Dequeue();
        }
        return Vector3.zero;
    }

    public void ClearWayPoints()
    {
        wayPoints.Clear();
    }

    public Vector3 GetNextMovePoint()
    {
        return nextMovePoint;
    }

    /// <summary>
    /// Needs a selected target and a turret. Atan2(x, z) in turret space gives the signed yaw: 0
    /// straight ahead and positive to the right. Yaw must be within 3 degrees. Type 1 targets skip
    /// the pitch test. Others also need the barrel pitch, measured as the angle from barrel up
    /// minus 90, within 2 degrees.
    /// </summary>
    public virtual bool isTargetInFiringArc()
    {
        Vector3 dir = selectAttackTarget.transform.position - tunrt.transform.position; // find target direction
        Vector3 localDirVec = tunrt.transform.InverseTransformDirection(dir); // transform vector to local space
        float localAngle = Mathf.Atan2(localDirVec.x, localDirVec.z) * Mathf.Rad2Deg;
        if (Mathf.Abs(localAngle) < 3)
        {
            int type = Common.GetUnitType(selectAttackTarget);
            if (type == 1)
            {
                return true;
            }
            dir = selectAttackTarget.transform.position - gun.transform.position; // find target direction
            localDirVec = gun.transform.InverseTransformDirection(dir); // transform vector to local space
            float localAngleVector = Vector3.Angle(Vector3.up, localDirVec) - 90;
            if (Mathf.Abs(localAngleVector) < 2)
            {
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Called while not aiming. The barrel lerp factor grows by gunResume plus twice deltaTime and
    /// is clamped at 1 by Lerp. The turret turns in proportion to its remaining offset: 90 degrees
    /// at dt 0.02 gives 90 * 0.4 * 0.04 = 1.44 degrees this frame. It stops once within ±1 degree.
    /// </summary>
    public void ResumeTurret()
    {
        if (!turretResume)
        {
            Vector3 tankForward = transform.forward;
            float angle = Common.GetVectorAngle(tunrt.transform.forward, tankForward);
            float r = gunResume + Time.deltaTime * 2f;
            gun.localRotation = Quaternion.Lerp(gun.localRotation, Quaternion.identity, r);
            gunResume += Time.deltaTime;
            if (angle < 1 && angle > -1)
            {
                turretResume = true;
                return;
            }
            tunrt.transform.Rotate(Vector3.up, angle * tunrtRotateForce * Time.deltaTime * 2f);
        }
    }

    /// <summary>
    /// The yaw step is the offset / 2 * turretRotationForce * dt, clamped to ±45 and raised to at
    /// least 0.5 in size. For example 30 * 0.5 * 5 * 0.02 = 1.5 degrees, while a 1-degree offset
    /// gives 0.05, which becomes 0.5.
    /// </summary>
    public virtual void MoveTurretAndGun()
    {
        Vector3 dir = selectAttackTarget.transform.position - tunrt.transform.position; // find target direction
        Vector3 localDirVec = tunrt.transform.InverseTransformDirection(dir); // transform vector to local space
        float localAngle = Mathf.Atan2(localDirVec.x, localDirVec.z) * Mathf.Rad2Deg;
        float locAngle = Mathf.Clamp(localAngle / 2 * turretRotationForce * Time.deltaTime, -45, 45);
        if (locAngle > 0)
        {
            if (locAngle < 0.5f)
            {
                locAngle = 0.5f;
            }
        }
        else
        {
            if (locAngle > -0.5f)
            {
                locAngle = -0.5f;
            }
        }
        tunrt.transform.Rotate(Vector3.up, locAngle, Space.Self);

        // The barrel pitches only once yaw is within 3 degrees. Its step is clamped before the dt
        // scaling: 4 degrees off gives 2 * 43.5 = 87, clamped to 45, times 0.02 = 0.9 degrees.
        if (Mathf.Abs(localAngle) < 3)
        {
            dir = selectAttackTarget.transform.position - gun.transform.position; // find target direction
            localDirVec = gun.transform.InverseTransformDirection(dir); // transform vector to local space
            float localAngleVector = Vector3.Angle(Vector3.up, localDirVec) - 90;
            float locAngleVector = Mathf.Clamp(localAngleVector / 2 * barrelRotationForce, -45, 45) * Time.deltaTime;
            gun.transform.Rotate(Vector3.right, locAngleVector, Space.Self);
            Vector3 angle = gun.transform.localEulerAngles;
            if (gun.transform.localEulerAngles.x > barrelMinRotation)
            {
                if (gun.transform.localEulerAngles.x < 180)
                {
                    angle.x = barrelMinRotation;
                }
            }
            if (gun.transform.localEulerAngles.x < barrelMaxRotation)
            {
                if (gun.transform.localEulerAngles.x > 180)
                {
                    angle.x = barrelMaxRotation;
                }
            }
            gun.transform.localEulerAngles = angle;
        }
        // Marks the turret as off-centre and restarts the return timer so ResumeTurret takes over
        // when aiming stops.
        gunResume = 0;
        turretResume = false;
    }

    /// <summary>
    /// Rocks the whole tank about its right axis: -0.3 degrees per frame for the first 0.1 s, then
    /// +0.3 until past 0.2 s. The exit flag is checked before rotating, so one more frame rotates
    /// after 0.2 s.
    /// </summary>
    public IEnumerator DoStopAnim()
    {
        float fireTime = 0;
        bool needFireAnim = true;
        while (needFireAnim)
        {
            if (fireTime > 0.2f)
            {
                needFireAnim = false;
            }
            if (fireTime < 0.1f)
            {
                transform.Rotate(Vector3.right, -0.29999998f);
            }
            else
            {
                transform.Rotate(Vector3.right, 0.29999998f);
            }
            fireTime += RealTime.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Same recoil rock as DoStopAnim, but with 0.25-degree steps per frame; started by Fire.
    /// </summary>
    public IEnumerator DoFireAnim()
    {
        float fireTime = 0;
        bool needFireAnim = true;
        while (needFireAnim)
        {
            if (fireTime > 0.2f)
            {
                needFireAnim = false;
            }
            if (fireTime < 0.1f)
            {
                transform.Rotate(Vector3.right, -0.25f);
            }
            else
            {
                transform.Rotate(Vector3.right, 0.25f);
            }
            fireTime += RealTime.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Returns true when a target is locked, a detour is in progress, a target already exists or a
    /// new one is chosen, and false only when the search finds nothing.
    /// </summary>
    public bool FindEmeny()
    {
        if (!cantChangeTarget && detectPos.Equals(Vector3.zero))
        {
            if (selectAttackTarget == null)
            {
                List<GameObject> attackTargets = attackHit.GetAttackTargetList();
                // Destroyed objects compare equal to null in Unity, so they are removed before
                // distances are read.
                attackTargets.RemoveAll(a => a == null);
                List<GameObject> secondListTargets = null;
                foreach (GameObject col in attackTargets)
                {
                    if (col != null)
                    {
                        float dis = (transform.position - col.transform.position).sqrMagnitude;
                        // Compares squared distances: with distance 10, a target at 12 has dis 144
                        // > 100 and becomes a fallback candidate rather than an immediate pick.
                        if (dis > Mathf.Pow(armyData.distance, 2))
                        {
                            if (secondListTargets == null)
                            {
                                secondListTargets = new List<GameObject>();
                            }
                            secondListTargets.Add(col.gameObject);
                        }
                        else if (dis >= 1 && CanAttack(col.transform))
                        {
                            SetSelectTarget(col.transform);

                            SetNeedMove(false);
                            SetTargetMovePos(col.transform.position);
                            cb.SetMovePos(col.transform.position, false);

                            //目标箭头
                            if (!armyData.isEmney)
                            {
                                arrow.SetTarget(selectAttackTarget.gameObject);
                            }

                            break;
                        }
                    }
                }
                // Non-defensive tanks take the first out-of-range candidate and return at once.
                // SetNeedMove has set isMoving, so the tank keeps driving toward that target.
                if (selectAttackTarget == null && !emenyType.Equals(EmenyType.DEFENSE) && secondListTargets != null)
                {
                    foreach (GameObject col in secondListTargets)
                    {
                        SetSelectTarget(col.transform);
                        if (!armyData.isEmney)
                        {
                            arrow.SetTarget(selectAttackTarget.gameObject);
                        }
                        SetNeedMove(false);
                        SetTargetMovePos(col.transform.position);
                        cb.SetMovePos(col.transform.position, false);
                        secondListTargets.Clear();

                        return true;
                    }
                }
                if (secondListTargets != null)
                {
                    secondListTargets.Clear();
                }

                // Reached only after an in-range pick. The tank halts: trails, dust and move audio
                // stop, though `cb` was given the target position.
                if (selectAttackTarget != null)
                {
                    isMoving = false;
                    EmitTrack(false);
                    leftTuEffect.SetActive(false);
                    rightTuEffect.SetActive(false);
                    PlayAudio(false, 1);
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }

    public void ClearTarget(Transform target)
    {
        // Matches by GameObject name, so any object sharing the selected target's name clears the
        // selection.
        if (selectAttackTarget != null)
        {
            if (selectAttackTarget.name.Equals(target.name))
            {
                selectAttackTarget = null;
                if (arrow != null)
                {
                    arrow.Reset();
                }
            }
        }
    }

    public bool IsMoving()
    {
        return isMoving;
    }

    /// <summary>
    /// Returns true only for a moving tank ahead within 3.5 units heading within 60 degrees of this
    /// one. A stationary blocker sets a detour in detectPos and nextMovePoint but still returns
    /// false.
    /// </summary>
    public bool TankInFront()
    {
        if (detectPos.Equals(Vector3.zero))
        {
            Ray ray = new Ray(transform.position, transform.forward);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 3.5f, 1 << LayerMask.NameToLayer("Tank")))
            {

                Tank otherTank = hit.collider.gameObject.GetComponent<Tank>();
                if (otherTank != null)
                {
                    //准备发现下一个战车
                    if (otherTank.IsMoving())
                    {
                        float angle = Vector3.Angle(transform.forward, hit.collider.gameObject.transform.forward);
                        if (angle < 60)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (otherTank.selectAttackTarget == null)
                        {
                            float angle = Vector3.Angle(transform.forward, hit.collider.gameObject.transform.forward);
                            if (angle < 90)
                            {
                                // Example: this tank at the origin facing +z with a blocker at
                                // (0,0,3) gives a probe at (0,0,3.5), direction (0,0,1) and detour
                                // (0,0,8.68). The detour lies 5.68 from the blocker on the side of
                                // the probe.
                                Vector3 tankPos = transform.position + transform.forward * 3.5f;
                                tankPos -= hit.collider.gameObject.transform.position;
                                tankPos.Normalize();
                                Vector3 warningTankPos = hit.collider.gameObject.transform.position + tankPos * 5.68f;
                                if (!cb.CanMove(warningTankPos))
                                {
                                    warningTankPos = cb.FindCanMovePos(warningTankPos, false);
                                    if (warningTankPos != Vector3.zero)
                                    {
                                        warningTankPos = Common.GetTerrainSurfacePoint(warningTankPos);
                                        detectPos = warningTankPos;
                                        nextMovePoint = warningTankPos;
                                    }
                                }
                                else
                                {
                                    warningTankPos = Common.GetTerrainSurfacePoint(warningTankPos);
                                    detectPos = warningTankPos;
                                    nextMovePoint = warningTankPos;
                                }
                            }
                        }
                        else
                        {
                            // The blocker is busy attacking, so this tank looks for its own spot
                            // circling the blocker's target at the blocker's distance.
                            findAttackPosition(hit.collider.gameObject.transform, hit.collider.gameObject.GetComponent<Tank>().selectAttackTarget);
                        }
                    }
                }
            }
        }
        return false;
    }

    public bool ObstacleInFront()
    {
        Ray ray = new Ray(transform.position, transform.forward);
        RaycastHit hit;
        // Reports an obstacle only while moving.
        if (Physics.Raycast(ray, out hit, 3.5f, 1 << LayerMask.NameToLayer("Obstacle")) && isMoving)
        {
            return true;
        }
        return false;
    }

    protected void EmitTrack(bool emit)
    {
        if (leftTrack != null)
        {
            leftTrack.Emit = emit;
        }
        if (rightTrack != null)
        {
            rightTrack.Emit = emit;
        }
    }

    /// <summary>
    /// Assigning any value flips autoFight rather than storing it, and clears moveNextPointOnce.
    /// </summary>
    public bool AutoFight
    {
        get
        {
            return autoFight;
        }
        set
        {
            autoFight = !autoFight;
            moveNextPointOnce = false;
        }
    }

    /// <summary>
    /// Clears all three position sentinels but leaves the waypoint queue and audio alone; callers
    /// stop audio themselves.
    /// </summary>
    public void StopMove()
    {
        isMoving = false;
        EmitTrack(false);
        leftTuEffect.SetActive(false);
        rightTuEffect.SetActive(false);
        targetMovePos = Vector3.zero;
        nextMovePoint = Vector3.zero;
        detectPos = Vector3.zero;
    }

    /// <summary>
    /// Checks line of sight only, not range: it is false during a detour, or when an Obstacle-layer
    /// hit within armyData.distance lies nearer than the target. The squared hit distance is
    /// compared with the value from Common.GetTargetPointDistanceSqr. When blocked, it may start a
    /// detour around the current selected target, not the target argument.
    /// </summary>
    public bool CanAttack(Transform target, bool needFindAttPos = true)
    {
        if (!detectPos.Equals(Vector3.zero))
        {
            return false;
        }
        int type = Common.GetUnitType(target);
        float dist = 0;
        Vector3 endPostion = target.position;
        if (type == 1)
        {
            dist = Common.GetTargetPointDistanceSqr(transform, target.position, 0, actorOffsetHeight);
            endPostion += new Vector3(0, actorOffsetHeight, 0);
        }
        else
        {
            dist = Common.GetTargetPointDistanceSqr(transform, target.position);
        }
        Ray ray = new Ray(transform.position, (endPostion - transform.position).normalized);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, armyData.distance, 1 << LayerMask.NameToLayer("Obstacle")))
        {
            if ((hit.point - transform.position).sqrMagnitude < dist)
            {
                if (needFindAttPos && selectAttackTarget != null)
                {
                    findAttackPosition(transform, selectAttackTarget);
                }
                return false;
            }
            return true;
        }
        return true;
    }

    public void IsSteadInCanMovePos(bool enable)
    {
        steadInCanMovePos = enable;
    }

    /// <summary>
    /// Handles one step along the route. Reaching a detour point discards the rest of the route and
    /// hands movement back to `cb` toward targetMovePos. At the route's end, `cb` is re-aimed while
    /// targetMovePos is over 3 away; otherwise the tank stops, unlocks its target and rocks.
    /// </summary>
    public virtual void Move()
    {
        if (!nextMovePoint.Equals(Vector3.zero))
        {
            //计算当前的坦克位置与下一个位置的距离，如果小于一定阈值，则可以认为到达了下一个移动点了，此时获取下一个移动点，如果没有下一个移动点了，则结束移动
            float dist = Common.GetTargetPointDistanceSqr(transform, nextMovePoint, 0, 0);
            if (steadInCanMovePos)
            {
                if (dist < 0.4f)
                {
                    transform.position = nextMovePoint;
                    if (!detectPos.Equals(Vector3.zero))
                    {
                        detectPos = Vector3.zero;
                        cb.SetMovePos(targetMovePos, false);
                        nextMovePoint = Vector3.zero;
                        wayPoints.Clear();
                        return;
                    }
                    nextMovePoint = GetNextPoint();
                }
            }
            else
            {
                if (dist < 4)
                {
                    if (!detectPos.Equals(Vector3.zero))
                    {
                        detectPos = Vector3.zero;
                        cb.SetMovePos(targetMovePos, false);
                        nextMovePoint = Vector3.zero;
                        wayPoints.Clear();
                        return;
                    }
                    nextMovePoint = GetNextPoint();
                }
            }
            if (nextMovePoint.Equals(Vector3.zero) && Vector3.Distance(targetMovePos, transform.position) > 3)
            {
                cb.SetMovePos(targetMovePos, false);
                return;
            }
            if (nextMovePoint.Equals(Vector3.zero))
            {
                StopMove();
                if (cantChangeTarget)
                {
                    cantChangeTarget = false;
                }
                PlayAudio(false, 1);
                StartCoroutine(DoStopAnim());
                return;
            }
            isMoving = true;
            PlayAudio(true, 1);
            // Flattening the point to the tank's height keeps LookRotation and the angle test
            // level on slopes.
            nextMovePoint.y = transform.position.y;
            Quaternion rot = Quaternion.LookRotation(nextMovePoint - transform.position);
            float t = Mathf.Min(rotationForce * Time.deltaTime, 1);
            Vector3 dir = nextMovePoint - transform.position;
            float angleWithNextPos = Vector3.Angle(dir, transform.forward);
            Vector3 backDir = Quaternion.AngleAxis(180, Vector3.up) * transform.forward;

            #region 前后移动改为旋转移动
            float angle = 0;
            int type = 0;
            // Under 60 degrees the tank drives forward (case 1). From 60 to 160 it turns in place
            // while creeping back (case 0). Beyond 160 it reverses (case 2) when dist is under 25,
            // else it turns in place.
            if (angleWithNextPos < 60)
            {
                type = 1;
            }
            else if (angleWithNextPos >= 60 && angleWithNextPos <= 160)
            {
                type = 0;
            }
            else
            {
                if (dist < 25)
                {
                    type = 2;
                }
                else
                {
                    type = 0;
                }
            }
            if (type == 0 || type == 2)
            {
            	angle = Common.GetVectorAngle(transform.forward, dir);
                if (angle > 0)
                {
                    // Turns at rev_body degrees per second, capped so it never overshoots:
                    // rev_body 60 at dt 0.02 gives 1.2 degrees per frame.
                    float frame = armyData.rev_body * Time.deltaTime;
                    if (frame > angle)
                    {
                        frame = angle;
                    }
                    transform.Rotate(Vector3.up, frame);
                }
                else
                {
                    float frame = -armyData.rev_body * Time.deltaTime;
                    if (frame < angle)
                    {
                        frame = angle;
                    }
                    transform.Rotate(Vector3.up, frame);
                }
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, rot, t);
            }
            switch (type)
            {
                //刹车
                case 0:
                    {
                        engineForce -= brakeForce * Time.deltaTime;
                        if (engineForce < 0.5f)
                        {
                            engineForce = 0.5f;
                        }
                        pitchForce = 0;
                        transform.Translate(Vector3.back * Time.deltaTime * (engineForce + pitchForce));
                    }
                    break;
                //正常前进
                case 1:
                    {
                        engineForce += accelerationForce * Time.deltaTime;
                        if (engineForce > maxEngineForce)
                        {
                            engineForce = maxEngineForce;
                        }
                        Vector3 localEulerAngleVec = transform.localEulerAngles;
                        float localEulerAngle = localEulerAngleVec.x;
                        // Unity reports pitch as 0 to 360, so 350 becomes -10, giving pitchForce
                        // 2.8 * -10 / 100 = -0.28 with the default maximum.
                        if (localEulerAngle > 180)
                        {
                            localEulerAngle = -(360 - localEulerAngle);
                        }
                        pitchForce = maxEngineForce * localEulerAngle / 100f;

                        // TankInFront is checked at most every 0.5 s; a hit slows the tank to 10%
                        // speed for 1 s.
                        if (!needDecelerate && decelerateDeltaTime <= 0)
                        {
                            if (TankInFront())
                            {
                                needDecelerate = true;
                                decalerateTime = 1f;
                            }
                            if (ObstacleInFront())
                            {
                            }
                            decelerateDeltaTime = 0.5f;
                        }
                        float force = engineForce + pitchForce;
                        if (force > maxEngineForce)
                        {
                            force = maxEngineForce;
                        }

                        if (needDecelerate)
                        {
                            transform.Translate(Vector3.forward * Time.deltaTime * force * 0.1f);
                        }
                        else
                        {
                            transform.Translate(Vector3.forward * Time.deltaTime * force);
                        }
                    }
                    break;
                //旋转
                case 2:
                    {
                        engineForce += accelerationForce * Time.deltaTime;
                        if (engineForce > maxEngineForce)
                        {
                            engineForce = maxEngineForce;
                        }
                        float localEulerAngle = transform.localEulerAngles.x;
                        if (localEulerAngle > 180)
                        {
                            localEulerAngle = -(360 - localEulerAngle);
                        }
                        pitchForce = maxEngineForce * localEulerAngle / 100f;

                        float force = engineForce + pitchForce;
                        if (force > maxEngineForce)
                        {
                            force = maxEngineForce;
                        }
                        // Moves in world space along the reversed forward vector, since
                        // transform.Translate would use local axes.
                        transform.position += backDir * Time.deltaTime * force;
                    }
                    break;
            }
            #endregion
        }
    }

    /// <summary>
    /// Shows the explosion, silences the tank and stops its behaviour tree. After 0.6 s the wreck
    /// prefab is spawned in place and this object is deactivated.
    /// </summary>
    public void Die()
    {
        Bomb.GetInstance().ShowTankDestoryEffect(transform.position);
        PlayAudio(false, 1);
        DisableBehieve();
        StartCoroutine(ShowDestoryModel());
    }

    IEnumerator ShowDestoryModel()
    {
        yield return new WaitForSeconds(0.6f);
        ResourceLoadManage.GetInstance().CloneResource(destoryModelName, transform.position, transform.localRotation);
        gameObject.SetActive(false);

    }

    public Apex.Steering.Behaviours.CustemBehaviour GetCustemBehaviour()
    {
        return cb;
    }

    /// <summary>
    /// 通过改变一次找出另一个攻击点，改变的方式是绕着攻击目标来改变
    /// </summary>
    bool findAttackPosition(Transform target, Transform attTarget)
    {
        Vector3 dir = target.position - attTarget.position;
        float angle = 20;
        int result = 2;
        int tip = -1;
        while (Mathf.Abs(angle) < 180)
        {
            Vector3 newPos = attTarget.position + Quaternion.AngleAxis(angle, Vector3.up) * dir;
            if (hasTank(newPos))
            {
                result++;
            }
            else if (!cb.CanMove(newPos))
            {
                result++;
            }
            else
            {
                detectPos = newPos;
                nextMovePoint = newPos;
                return true;
            }
            angle = result / 2 * 20f * tip;
            tip *= -1;
        }
        return false;
    }

    /// <summary>
    /// Casts straight down from height 50 for 50 units, so only Tank-layer colliders between
    /// heights 0 and 50 are found.
    /// </summary>
    bool hasTank(Vector3 pos)
    {
        Ray ray = new Ray(new Vector3(pos.x, 50, pos.z), Vector3.down);
        if (Physics.Raycast(ray, 50, 1 << LayerMask.NameToLayer("Tank")))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Type 1 plays the looping move clip and restarts it only when the clip name differs or
    /// playback has stopped, so per-frame calls don't stutter. Any other type plays the attack clip
    /// once, always restarting it. Both share one AudioSource, so firing cuts the move sound.
    /// </summary>
    public void PlayAudio(bool play, int type)
    {
        if (!play)
        {
            audioSource.Stop();
            return;
        }
        AudioClip clip = audioSource.clip;
        if (type == 1)
        {
            // 移动声音
            if (moveAudioName != string.Empty)
            {
                audioSource.loop = true;
                if (clip != null)
                {
                    if (!clip.name.Equals(moveAudioName))
                    {
                        clip = AudioManager.GetInstance().GetAudioClip(moveAudioName);
                        audioSource.clip = clip;
                        audioSource.Play();
                    }
                    else if (!audioSource.isPlaying)
                    {
                        audioSource.Play();
                    }
                }
                else
                {
                    clip = AudioManager.GetInstance().GetAudioClip(moveAudioName);
                    audioSource.clip = clip;
                    if (!audioSource.isPlaying)
                    {
                        audioSource.Play();
                    }
                }
            }
        }
        else
        {
            // 攻击声音
            if (attackAudioName != string.Empty)
            {
                audioSource.loop = false;
                if (clip != null)
                {
                    if (!clip.name.Equals(attackAudioName))
                    {
                        clip = AudioManager.GetInstance().GetAudioClip(attackAudioName);
                        audioSource.clip = clip;
                    }
                }
                else
                {
                    clip = AudioManager.GetInstance().GetAudioClip(attackAudioName);
                    audioSource.clip = clip;
                }
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// Does not check the cooldown itself; callers use InCD. A dead target is dropped without
    /// firing. A live one gets the muzzle effect, a shell aimed at its current position, recoil,
    /// cooldown from armyData.cd and attack audio. In every case the target lock is released and
    /// movement stops.
    /// </summary>
    public virtual void Fire()
    {
        nextMovePoint = Vector3.zero;
        targetMovePos = Vector3.zero;
        if (selectAttackTarget != null)
        {
            ArmyData targetData = selectAttackTarget.GetComponent<ArmyData>();
            if (targetData != null)
            {
                if (targetData.isDie)
                {
                    selectAttackTarget = null;
                    if (arrow != null)
                    {
                        arrow.Reset();
                    }
                }
                else
                {
                    //选中的是敌人的则需要播放攻击音效
                    if (!armyData.isEmney && MainUI.GetInstance().fightUI != null)
                    {
                        MainUI.GetInstance().fightUI.PlayAttackTargetAudio();
                    }
                    //开炮后的炮口特效
                    CreateFireEffect();
                    //生成炮弹
                    BulletManager.GetInstance().CreateBullet(BULLETTYPE.ARTILLERY, gameObject, fireAttack.transform.position,
                        fireAttack.transform.rotation, selectAttackTarget.position, 1);
                    StartCoroutine(DoFireAnim());
                    //cd计时重新开始
                    inCD = true;
                    cdTime = armyData.cd;
                    PlayAudio(true, 2);
                }
            }
        }
        if (cantChangeTarget)
        {
            cantChangeTarget = false;
        }
        if (isMoving)
        {
            StopMove();
        }
    }

    /// <summary>
    /// Registers the tank with AutoFightManager only for objects tagged Player and only when a
    /// manager exists.
    /// </summary>
    public void SetAutoFight()
    {
        if (tag.Equals("Player") && AutoFightManager.GetInstance() != null)
        {
            AutoFightManager.GetInstance().AddArmy(gameObject);
        }
    }
}
