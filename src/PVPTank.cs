/*
 * Drives one tank unit in a PVP battle. It follows queued waypoints, turns its turret and gun
 * toward a chosen target, fires, and plays the matching audio, track and selection effects. Unity
 * calls Awake, Start, Update and LateUpdate, while the movement and aiming methods (Move,
 * MoveTurretAndGun, ResumeTurret, Fire, FindEmeny) are public and are driven from outside; Update
 * itself only runs the cooldown and deceleration timers. A non-puppet tank sends its own move and
 * attack choices to PVPSystem instead of applying them, and the SetNet* and ResetPVPActorData
 * methods apply the positions, paths and targets that arrive. Vector3.zero stands for "no point"
 * in nextMovePoint, targetMovePos, detectPos and synMovePosition, and a non-zero detectPos
 * suspends target search and tank avoidance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Apex.WorldGeometry;
using Apex.Steering.Behaviours;
using BehaviorDesigner.Runtime;

public class PVPTank : MonoBehaviour
{
    public enum EmenyType
    {
        NONE = 0,
        ATTACK = 1,
        DEFENSE = 2,
        WANDER = 3,
        BACK = 4,
    }

    public enum TankType
    {
        TANK = 0,
        AUTOMETAICGUN,
    }

    /// <summary>
    /// Resource path of the muzzle effect; Start clones it once, and CreateFireEffect reparents and
    /// reuses that one instance for every shot.
    /// </summary>
    private const string KaiPaoEffect = "Art/Prefab/Effect/paokou";
    /// <summary>
    /// Prefix that SetDestoryModelName puts before a model name; ShowDestoryModel clones the
    /// resulting path where the tank died.
    /// </summary>
    private const string deadModelPath = "Art/Prefab/Tank/brokenTank/";
    private const string arrowPath = "Art/Prefab/Effect/arrow";
    private const float actorOffsetHeight = 0.96f;
    /// <summary>
    /// Full length in seconds of the selection pulse; ShowSelectEffect brightens over the first 0.2
    /// s and dims over the rest.
    /// </summary>
    private const float selectEffectTime = 0.4f;

    /// <summary>
    /// FIFO of the path points still ahead. GetNextPoint dequeues from it, and the point currently
    /// being driven toward is held in nextMovePoint, not in the queue.
    /// </summary>
    public Queue<Vector3> wayPoints;
    public ArmyData armyData;
    public Vector3 nextMovePoint;
    public EmenyType emenyType;
    public TankType tankType;
    /// <summary>
    /// Final destination of a move order. When the queue runs out more than 3 units short of it,
    /// Move asks cb for a new path to it; Fire and StopMove reset it to zero.
    /// </summary>
    public Vector3 targetMovePos;
    public Transform selectAttackTarget;
    public bool autoFight;
    public bool isMoving;
    /// <summary>
    /// While true, FindEmeny does not pick a new target. SetNextMovePoint sets it for a non-puppet
    /// tank on a needMove order, and Fire and StopMoving clear it.
    /// </summary>
    public bool cantChangeTarget;
    /// <summary>
    /// Single point set by SetNetMovePosition on a non-puppet tank. While non-zero, FindEmeny,
    /// CanAttack and TankInFront all do nothing, and Move clears it on arrival.
    /// </summary>
    public Vector3 detectPos;
    public string moveAudioName;
    public string attackAudioName;
    /// <summary>
    /// Together with armyData.isEmney, decides whether the target arrow is shown; only tanks with
    /// both false get it.
    /// </summary>
    public bool isFriendArmy;

    protected Transform tunrt;
    protected Transform gun;
    protected Transform hull;
    protected PigeonCoopToolkit.Effects.Trails.Trail leftTrack;
    protected PigeonCoopToolkit.Effects.Trails.Trail rightTrack;
    protected Transform fireAttack;
    /// <summary>
    /// Current travel speed inside Moving. It keeps its value between calls, rises by
    /// accelerationForce per second up to maxEngineForce and brakes down to a floor of 0.5.
    /// </summary>
    protected float engineForce;
    protected float pitchForce;
    protected Rigidbody rigidBody;
    /// <summary>
    /// inCD is true while cdTime counts down in Update; Fire sets both, and ResetPVPActorData
    /// restores them from a snapshot.
    /// </summary>
    protected bool inCD;
    protected float cdTime;
    protected bool moveNextPointOnce;
    /// <summary>
    /// Grows by Time.deltaTime on each ResumeTurret call so the gun returns to rest faster over
    /// time; MoveTurretAndGun sets it back to 0.
    /// </summary>
    protected float gunResume;
    protected DynamicObstacle dynamicObstacle;
    /// <summary>
    /// needDecelerate and decalerateTime form a 2-second window started when TankInFront reports a
    /// moving tank ahead; decelerateDeltaTime spaces those checks at least 0.5 s apart.
    /// </summary>
    protected bool needDecelerate;
    protected float decalerateTime;
    protected float decelerateDeltaTime;
    protected Hit attackHit;
    protected SphereCollider hit;
    protected Vector3 bornPoint;
    protected bool needMove;
    protected string destoryModelName;
    protected CustemBehaviour cb;
    /// <summary>
    /// A puppet tank only replays orders: it never sends move or path operations to PVPSystem,
    /// ignores the snapping callback, and on a needMove point keeps cantChangeTarget as it is.
    /// </summary>
    public bool isPuppet;
    protected bool isSyn;
    /// <summary>
    /// Time.time when the current position blend started; Move blends over 0.2 s from this moment.
    /// </summary>
    protected float synTime;
    /// <summary>
    /// Set through the cb callback; when true, Move snaps the tank onto each waypoint it reaches.
    /// </summary>
    protected bool steadInCanMovePos;

    protected float maxEngineForce = 2.8f;
    protected float accelerationForce = 1f;
    protected float brakeForce = 10f;
    protected float rotationForce = 0.8f;
    protected float tunrtRotateForce = 0.4f;
    protected float turretRotationForce = 5f;
    protected float barrelRotationForce = 43.5f;
    protected float barrelMinRotation = 20f;
    protected float barrelMaxRotation = 330f;
    /// <summary>
    /// True when the turret and gun are at rest; MoveTurretAndGun sets it false and ResumeTurret
    /// sets it back once the turret is within 1 degree of the hull's forward.
    /// </summary>
    protected bool turretResume = true;

    /// <summary>
    /// Target and start pose of a network correction. A non-zero synMovePosition makes Move blend
    /// toward it and skip normal driving until the blend ends.
    /// </summary>
    protected Vector3 synMovePosition = Vector3.zero;
    protected Quaternion synQuaterion = Quaternion.identity;
    protected Vector3 startSynPosition = Vector3.zero;
    protected Quaternion startSynQuaternion = Quaternion.identity;
    protected List<Vector3> startSynMovePath = new List<Vector3>();
    
    private GameObject leftTuEffect;
    private GameObject rightTuEffect;
    private GameObject fireEffect;
    private GameObject selectDecal1;
    private GameObject selectDecal2;
    private AudioSource audioSource;
    private float currShowSelectEffectTime;
    private bool isShowSelectEffect;
    protected Arrow arrow;

    /// <summary>
    /// Finds the child parts by name: the "Hit" child supplies both the SphereCollider used as
    /// detection range and the Hit component that lists attack candidates. Because these are set
    /// here, ResetArmyData, SetEnemyMaterial and ShowSelectEffect need Awake to have run.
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
        cb = GetComponent<CustemBehaviour>();

        tunrt = Common.GetChild(transform, "turret", false);
        gun = Common.GetChild(transform, "gun", false);
        hull = Common.GetChild(transform, "hull", false);
    }

    /// <summary>
    /// Resolves parts that Awake does not: the FireAttack muzzle under gun, the two trails, and the
    /// lefttu/righttu effects. It then hides those effects, stops trail emission and records the
    /// spawn position.
    /// </summary>
    public virtual void Start()
    {
        fireAttack = Common.GetChild(gun, "FireAttack", false);
        leftTrack = Common.GetChild(transform, "LeftTrack", false).gameObject.GetComponent<PigeonCoopToolkit.Effects.Trails.Trail>();
        rightTrack = Common.GetChild(transform, "RightTrack", false).gameObject.GetComponent<PigeonCoopToolkit.Effects.Trails.Trail>();
        leftTuEffect = Common.GetChild(transform, "lefttu", false).gameObject;
        rightTuEffect = Common.GetChild(transform, "righttu", false).gameObject;
        rigidBody = gameObject.GetComponent<Rigidbody>();

        leftTuEffect.SetActive(false);
        rightTuEffect.SetActive(false);

        // Hands IsSteadInCanMovePos to cb as its setSteadInCantPos delegate, so cb can switch
        // waypoint snapping in Move on and off.
        cb.setSteadInCantPos = new CustemBehaviour.SetSteadInCantPos(IsSteadInCanMovePos);

        EmitTrack(false);
        
        // Kept inactive until a shot; CreateFireEffect shows it and UnShowFireEffect hides it
        // again.
        fireEffect = ResourceLoadManage.GetInstance().CloneResource(KaiPaoEffect, Vector3.zero, Quaternion.identity) as GameObject;
        fireEffect.SetActive(false);
        SetBornPoint(transform.position);
        detectPos = Vector3.zero;
    }

    public bool Puppet
    {
        set { isPuppet = value; }
        get { return isPuppet; }
    }

    public bool IsSyn
    {
        get { return isSyn; }
    }

    public float CDTime
    {
        get { return cdTime; }
    }

    public bool NeedMove
    {
        get { return needMove; }
    }

    /// <summary>
    /// Counts the fire cooldown down to zero, for example from a cd of 1.5 to 0 after 1.5 seconds,
    /// then clears inCD. The deceleration window runs first; the 0.5 s check spacing counts down
    /// only while no window is active.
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
    /// Runs after other updates and resets the roll to 0 when it is between 80 and 90 or between
    /// 260 and 270 degrees, so a tank tipped onto its side is set upright.
    /// </summary>
    public void LateUpdate()
    {
        Vector3 euler = transform.eulerAngles;

        float z = Mathf.Abs(euler.z);
        if ((z > 80 && z <= 90) || (z > 260 && z <= 270))
        {
            transform.eulerAngles = new Vector3(euler.x, euler.y, 0);
        }
    }

    /// <summary>
    /// Clones the arrow prefab as a child at the tank's local origin; SetSelectTarget calls it
    /// lazily the first time a target is set.
    /// </summary>
    private void CreateArrow()
    {
        GameObject arrowObject = ResourceLoadManage.GetInstance().CloneResource(arrowPath, Vector3.zero, Quaternion.identity) as GameObject;
        arrowObject.transform.parent = transform;
        arrowObject.transform.localPosition = Vector3.zero;
        arrow = arrowObject.GetComponent<Arrow>();
    }

    public void Mute(bool mute)
    {
        audioSource.mute = mute;
    }

    public void SetVolume(float volume)
    {
        audioSource.volume = volume;
    }

    /// <summary>
    /// Restarting sets the timer back to 0. A pulse already running restarts from the beginning
    /// instead of starting a second coroutine.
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

    public void SetEnemyMaterial()
    {
        if (tunrt != null)
            tunrt.gameObject.GetComponent<Renderer>().material.SetFloat("_IsEnemy", 1);
        gun.gameObject.GetComponent<Renderer>().material.SetFloat("_IsEnemy", 1);
        if (hull != null)
            hull.gameObject.GetComponent<Renderer>().material.SetFloat("_IsEnemy", 1);
    }

    /// <summary>
    /// Switches trail emission on both tracks together, skipping any track that was not found.
    /// </summary>
    protected void EmitTrack(bool emit)
    {
        if(leftTrack != null)
            leftTrack.Emit = emit;
        if(rightTrack != null)
            rightTrack.Emit = emit;
    }

    /// <summary>
    /// Applies a full server snapshot. needMove is stored first because SetNextMovePoint reads it,
    /// and the target is resolved after the path because SetNextMovePoint clears selectAttackTarget
    /// on a needMove order, which would otherwise undo it.
    /// </summary>
    public void ResetPVPActorData(CSProtoData.PVPBattleUnitGameObject unitData)
    {
        needMove = unitData.needMove;
        transform.position = new Vector3(unitData.pos.x, unitData.pos.y, unitData.pos.z);
        transform.rotation = new Quaternion(unitData.quat.x, unitData.quat.y, unitData.quat.z, unitData.quat.w);
        // Turret rotation, next point, path, target and buffs are optional in the snapshot; a null
        // field leaves that part of the tank as it is.
        if (unitData.turrelQuat != null)
        {
            tunrt.localRotation = new Quaternion(unitData.turrelQuat.x, unitData.turrelQuat.y, unitData.turrelQuat.z, unitData.turrelQuat.w);
        }
        if (unitData.nextMovePos != null)
        {
            SetNextMovePoint(new Vector3(unitData.nextMovePos.x, unitData.nextMovePos.y, unitData.nextMovePos.z));
        }
        if (unitData.movePath != null)
        {
            // Copies the snapshot's points into Vector3 values and replaces the waypoint queue.
            // Unlike the public overload, this does not go through PVPSystem.
            List<Vector3> tPath = new List<Vector3>();
            for (int i = 0; i < unitData.movePath.Count; ++i)
            {
                Vector3 tPos = new Vector3(unitData.movePath[i].x,unitData.movePath[i].y,unitData.movePath[i].z);
                tPath.Add(tPos);
            }
            SetWayPoints(tPath);
        }
        if (unitData.targetID == null)
        {
            selectAttackTarget = null;
        }
        else
        {
            // A target ID that PVPSystem cannot resolve leaves the tank with no target instead of
            // keeping the old one.
            GameObject targetArmy = PVPSystem.GetInstance().GetArmy(unitData.targetID);
            if (targetArmy != null)
            {
                SetSelectTarget(targetArmy.transform);
            }
            else
            {
                selectAttackTarget = null;
            }
        }
        // Only a positive cdTime sets inCD; a zero or negative value leaves inCD as it was.
        cdTime = unitData.cdTime;
        if (cdTime > 0)
        {
            inCD = true;
        }
        if (unitData.buffs != null)
        {
            for (int i = 0; i < unitData.buffs.Count; ++i)
            {
                armyData.SetBufferID(unitData.buffs[i].bufferID, unitData.buffs[i].needBind, unitData.buffs[i].bufferSkillID,
                    unitData.buffs[i].bufferPid,unitData.buffs[i].bufferRestTime);
            }
        }
    }

    /// <summary>
    /// Pulses the shader float _Power on the hull, gun and, if present, tunrt materials. It rises
    /// from 1 to 2.6 over 0.2 s and falls back to 1 by 0.4 s; at 0.1 s, p = 0.5 gives 1.8.
    /// </summary>
    IEnumerator ShowSelectEffect()
    {
        Material hullMaterial = hull.gameObject.GetComponent<MeshRenderer>().material;
        Material gunMaterial = gun.gameObject.GetComponent<MeshRenderer>().material;
        Material tunrtMaterial = null;
        if (tunrt == null)
            tunrtMaterial = null;
        else
            tunrtMaterial = tunrt.gameObject.GetComponent<MeshRenderer>().material;
        while (currShowSelectEffectTime <= selectEffectTime)
        {
            float p = 0;
            if (currShowSelectEffectTime < 0.2f)
            {
                p = Mathf.InverseLerp(0.0f, 0.2f, currShowSelectEffectTime);
                float tmpE = Mathf.Lerp(1.0f, 2.6f, p);
                hullMaterial.SetFloat("_Power", tmpE);
                gunMaterial.SetFloat("_Power", tmpE);
                if (tunrtMaterial != null)
                {
                    tunrtMaterial.SetFloat("_Power", tmpE);
                }
            }
            else
            {
                p = Mathf.InverseLerp(0.2f, selectEffectTime, currShowSelectEffectTime);

                float tmpE = Mathf.Lerp(2.6f, 1.0f, p);
                hullMaterial.SetFloat("_Power", tmpE);
                gunMaterial.SetFloat("_Power", tmpE);
                if (tunrtMaterial != null)
                {
                    tunrtMaterial.SetFloat("_Power", tmpE);
                }
            }
            currShowSelectEffectTime += Time.deltaTime;
            // Each step adds Time.deltaTime to the elapsed time and waits about that long, so the
            // pulse follows real time rather than a step count.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // Resetting both fields lets the next StartSelectEffect launch a fresh coroutine.
        currShowSelectEffectTime = 0;
        isShowSelectEffect = false;
    }

    public string MoveAudioName
    {
        get { return moveAudioName; }
        set { moveAudioName = value; }
    }

    public string AttackAudioName
    {
        set { attackAudioName = value; }
        get { return attackAudioName; }
    }

    /// <summary>
    /// The value is stored into cantChangeTarget as given, so passing true stops FindEmeny from
    /// choosing targets.
    /// </summary>
    public void SetCantChangeTarget(bool canChange)
    {
        cantChangeTarget = canChange;
    }

    public void SetDestoryModelName(string name)
    {
        destoryModelName = deadModelPath + name;
    }

    /// <summary>
    /// Reads ArmyData and scales the turning and range values from it. rotationForce is multiplied
    /// by rev_body / 30, so a rev_body of 30 keeps 0.8. Sub-types 11 to 13 scale turret turning by
    /// rev_body and the rest by rev / 5. Each call multiplies the current values, so repeated calls
    /// compound the scaling.
    /// </summary>
    public virtual void ResetArmyData()
    {
        armyData = GetComponent<ArmyData>();
        rotationForce = armyData.rev_body / 30 * rotationForce;
        if (armyData.subArmyType >= 11 && armyData.subArmyType <= 13)
        {
            turretRotationForce = armyData.rev_body / 30 * turretRotationForce;
        }
        else
        {
            turretRotationForce = armyData.rev / 5 * turretRotationForce;
        }
        maxEngineForce = armyData.speed;
        // The detection sphere is 2.2 times the attack distance; a distance of 10 gives radius 22.
        // FindEmeny then discards candidates beyond the distance itself.
        hit.radius = armyData.distance * 2.2f;
    }

    /// <summary>
    /// The two torus decals are shown for any tank. The arrow is shown only for the player's own,
    /// non-friend tanks.
    /// </summary>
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
        if (arrow != null && !armyData.isEmney && !isFriendArmy)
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
    /// Besides storing the flag, this always marks the tank as moving and starts the track effects,
    /// trails and looping move audio, even when move is false.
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
        GetComponent<BehaviorTree>().EnableBehavior();
    }

    public void DisableBehieve()
    {
        GetComponent<BehaviorTree>().DisableBehavior(true);
    }

    public void SetAutoFight(bool fight)
    {
        autoFight = fight;
    }

    /// <summary>
    /// Returns the points in their original order. For [a, b, c], a is added first, b in the loop
    /// and c as the last point, giving [a, b, c]; a single point gives a one-element list.
    /// </summary>
    public List<Vector3> DealWithWayPoints(Vector3[] vecs)
    {
        List<Vector3> path = new List<Vector3>();
        if (vecs.Length < 2)//只有一个点，直线移动
        {
            path.Add(vecs[0]);
            return path;
        }
        Vector3 currVector = vecs[0];
        path.Add(currVector);
        for (int i = 1; i < vecs.Length; i++)
        {
            if (i == vecs.Length - 1)
            {
                if (vecs.Length == 2)
                {
                    path.Add(vecs[1]);
                }
                else
                {
                    path.Add(vecs[i]);
                }
            }
            else
            {
                currVector = vecs[i];
                path.Add(currVector);
            }
        }
        return path;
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
    /// Hides the muzzle effect 2 s after a shot. Each shot starts its own timer, so an earlier
    /// timer can hide it less than 2 s after a later shot.
    /// </summary>
    IEnumerator UnShowFireEffect()
    {
        yield return new WaitForSeconds(2.0f);
        fireEffect.SetActive(false);
    }

    /// <summary>
    /// Snaps the shared effect to the FireAttack muzzle, resetting its local position, scale and
    /// rotation, because the gun may have turned since the last shot.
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
    /// Creates the arrow on first use even for enemy tanks, but points it at the target only for
    /// the player's own non-friend tanks. A null target clears selectAttackTarget and leaves the
    /// arrow unchanged.
    /// </summary>
    public void SetSelectTarget(Transform target)
    {
        selectAttackTarget = target;
        if (arrow == null)
        {
            CreateArrow();
        }
        if (!armyData.isEmney && !isFriendArmy && target != null)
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
    /// Returns a copy of the remaining queue in order, so the caller can change the list without
    /// touching the queue. When nothing is queued it returns null, not an empty list.
    /// </summary>
    public List<Vector3> GetWayPoints()
    {
        if (wayPoints.Count > 0)
        {
            Vector3[] ways = wayPoints.ToArray();
            List<Vector3> tmpPath = new List<Vector3>();
            tmpPath.AddRange(ways);
            return tmpPath;
        }
        return null;
    }

    /// <summary>
    /// Replaces the whole queue and starts trail emission. Callers decide whether to dequeue the
    /// first point into nextMovePoint, as SetMovePath does.
    /// </summary>
    private void SetWayPoints(List<Vector3> path)
    {
        wayPoints.Clear();
        EmitTrack(true);

        for (int i = 0; i < path.Count; ++i)
        {
            wayPoints.Enqueue(path[i]);
        }
    }

    public CustemBehaviour GetCustemBehaviour()
    {
        return cb;
    }

    /// <summary>
    /// Does not fill the local queue. It sends the path and needMove to PVPSystem, and a puppet
    /// sends nothing.
    /// </summary>
    public void SetWayPoints(Vector3[] vecs)
    {
        List<Vector3> path = DealWithWayPoints(vecs);
        if (!isPuppet)
        {
            PVPSystem.GetInstance().SendMoveOperatePath(gameObject, path, needMove);
        }
    }

    /// <summary>
    /// Returns Vector3.zero when the queue is empty, which Move treats as the end of the path.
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
    /// Checks readiness to fire. The target must lie within 3 degrees of the turret's forward in
    /// the horizontal plane. Unit type 1 needs nothing more; any other type also needs the gun
    /// pointing within 2 degrees of the target's pitch.
    /// </summary>
    public virtual bool isTargetInFiringArc()
    {
        Vector3 targetDir = selectAttackTarget.transform.position - tunrt.transform.position;
        Vector3 relativeTurretDir = tunrt.transform.InverseTransformDirection(targetDir);

        // Atan2 of the local x and z offsets gives the signed yaw. A target at local (1, 0, 1) is
        // 45 degrees off; one straight ahead is 0.
        float relativeTurretAngle = Mathf.Rad2Deg * Mathf.Atan2(relativeTurretDir.x, relativeTurretDir.z);

        if (Mathf.Abs(relativeTurretAngle) < 3.0f)
        {
            int tType = Common.GetUnitType(selectAttackTarget);
            if (tType == 1)
                return true;
            Vector3 targetGunDir = selectAttackTarget.transform.position - gun.transform.position;
            Vector3 relativeGunDir = gun.transform.InverseTransformDirection(targetGunDir);

            // The angle from the gun's local up to the target is 90 when the target lies in the
            // gun's horizontal plane, so subtracting 90 gives the pitch error.
            float relativeGunAngle = Vector3.Angle(Vector3.up, relativeGunDir) - 90.0f;
            if (Mathf.Abs(relativeGunAngle) < 2.0f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Brings an aimed turret back to the hull's forward. The gun's local rotation moves toward
    /// identity with a factor that grows each frame, and the turret turns by part of the remaining
    /// angle until that angle is within 1 degree. Nothing happens until MoveTurretAndGun has run.
    /// </summary>
    public void ResumeTurret()
    {
        if (!turretResume)
        {
            Vector3 normalDir = transform.forward;
            float relativeTurretAngle = Common.GetVectorAngle(tunrt.transform.forward, normalDir);
            float speed = gunResume + Time.deltaTime * 2;
            gun.localRotation = Quaternion.Lerp(gun.localRotation, Quaternion.identity, speed);
            gunResume += Time.deltaTime;
            if (relativeTurretAngle < 1.0f && relativeTurretAngle > -1.0f)
            {
                turretResume = true;
            }
            else
            {
                tunrt.transform.Rotate(Vector3.up, relativeTurretAngle * tunrtRotateForce * Time.deltaTime * 2);
            }
        }
    }

    /// <summary>
    /// Turns the turret toward selectAttackTarget every call. Once the turret is within 3 degrees,
    /// it also pitches the gun and clamps the gun. It then marks the turret as needing
    /// ResumeTurret. selectAttackTarget must be set.
    /// </summary>
    public virtual void MoveTurretAndGun()
    {
        Vector3 targetDir = selectAttackTarget.transform.position - tunrt.transform.position;
        Vector3 relativeTurretDir = tunrt.transform.InverseTransformDirection(targetDir);

        float relativeTurretAngle = Mathf.Rad2Deg * Mathf.Atan2(relativeTurretDir.x, relativeTurretDir.z);

        // Half the yaw error times turretRotationForce per second, limited to 45 degrees a frame.
        // With force 5 and a 0.02 s frame, a 10-degree error gives 0.5; a 4-degree error gives
        // 0.2, which the step below raises to 0.5.
        float tChange = Mathf.Clamp((relativeTurretAngle / 2) * turretRotationForce * Time.deltaTime, -45.0f, 45.0f);

        // Every step is at least 0.5 degrees, so small errors still close. A step of exactly 0
        // takes the else branch and becomes -0.5.
        if (tChange > 0)
        {
            if (tChange < 0.5f)
                tChange = 0.5f;
        }
        else
        {
            if (tChange > -0.5f)
                tChange = -0.5f;
        }
        tunrt.transform.Rotate(Vector3.up, tChange, Space.Self);
        if (Mathf.Abs(relativeTurretAngle) < 3.0f)
        {
            Vector3 targetGunDir = selectAttackTarget.transform.position - gun.transform.position;
            Vector3 relativeGunDir = gun.transform.InverseTransformDirection(targetGunDir);

            float relativeGunAngle = Vector3.Angle(Vector3.up, relativeGunDir) - 90.0f;
            // The step is limited to 45 before it is scaled by Time.deltaTime. A 1-degree pitch
            // error gives 1 / 2 × 43.5 = 21.75 degrees per second.
            float changeEuler = Mathf.Clamp((relativeGunAngle / 2) * barrelRotationForce, -45.0f, 45.0f) * Time.deltaTime;
            gun.transform.Rotate(Vector3.right, changeEuler, Space.Self);

            // localEulerAngles.x is in 0 to 360, so 20 to 180 is clamped to barrelMinRotation and
            // 180 to 330 to barrelMaxRotation. This leaves the range from -30 to +20 degrees.
            Vector3 tmpEuler = gun.transform.localEulerAngles;
            if (gun.transform.localEulerAngles.x > barrelMinRotation && gun.transform.localEulerAngles.x < 180)
                tmpEuler.x = barrelMinRotation;
            else
            {
                if (gun.transform.localEulerAngles.x < barrelMaxRotation)
                {
                    if (gun.transform.localEulerAngles.x > 180)
                        tmpEuler.x = barrelMaxRotation;
                }
            }
            gun.transform.localEulerAngles = tmpEuler;
                
        }
        gunResume = 0.0f;
        turretResume = false;
    }

    /// <summary>
    /// Rocks the hull about its local x axis: -0.3 degrees each frame until 0.1 s have passed, then
    /// +0.3 each frame, stopping on the first frame after 0.2 s. The step is per frame, so the
    /// total tilt depends on how many frames fall in each phase.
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
                transform.Rotate(Vector3.right, -0.3f);
            }
            else
            {
                transform.Rotate(Vector3.right, 0.3f);
            }
            fireTime += RealTime.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Same rocking as DoStopAnim with 0.25-degree steps; Fire starts it as recoil.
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
    /// Searches only when targets may change, no detectPos is set and no target is held. The first
    /// candidate within armyData.distance, at least 1 unit away and passing CanAttack, is sent to
    /// PVPSystem as the attack target, not set locally.
    /// </summary>
    public bool FindEmeny()
    {
        if (!cantChangeTarget && detectPos.Equals(Vector3.zero) && selectAttackTarget == null)
        {
            List<GameObject> attackList = attackHit.GetAttackTargetList();
            int count = 0;
            
            foreach (GameObject tmpGame in attackList)
            {
                if (tmpGame != null)
                {
                    float dis = (transform.position - tmpGame.transform.position).sqrMagnitude;
                    // Squared distances are compared so no square root is needed; a distance of 8
                    // allows squared offsets up to 64.
                    if (dis > Mathf.Pow(armyData.distance,2))
                    {
                        continue;
                    }
                    // Candidates closer than 1 unit (squared distance under 1) are skipped.
                    if ((transform.position - tmpGame.transform.position).sqrMagnitude >= 1)
                    {
                        if (CanAttack(tmpGame.transform))
                        {
                            ArmyData tmpData = tmpGame.GetComponent<ArmyData>();
                            PVPSystem.GetInstance().SendAttackTargetOperator(gameObject, tmpGame.name,tmpData.serverID);
                            return true;
                        }
                    }
                }
                else
                {
                    // On the first null entry, it removes that entry from attackList at the
                    // current index and ends the scan for this call, returning false.
                    attackList.RemoveAt(count);
                    break;
                }
                ++count;
            }
        }
        return false;
    }

    /// <summary>
    /// Compares by name, so any transform with the current target's name clears it; a null target
    /// argument is only examined when a target is held.
    /// </summary>
    public void ClearTarget(Transform target)
    {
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
    /// Casts 3.5 units forward against the Tank layer. A moving tank heading within 60 degrees of
    /// this tank returns true, and the caller then starts a deceleration window. A stationary tank
    /// with no target gets a move order sent around it, and one with a target starts
    /// findAttackPosition; both of these return false.
    /// </summary>
    public bool TankInFront()
    {
        if (detectPos.Equals(Vector3.zero))
        {
            Ray tmpRay = new Ray(transform.position, transform.forward);

            RaycastHit tmpHit;
            if (Physics.Raycast(tmpRay, out tmpHit, 3.5f, 1 << LayerMask.NameToLayer("Tank")))
            {
                PVPTank tmpData = tmpHit.collider.gameObject.GetComponent<PVPTank>();
                if (tmpData.IsMoving())
                {
                    float angle = Vector3.Angle(transform.forward, tmpHit.collider.gameObject.transform.forward);
                    if (angle < 60f)
                    {
                        return true;
                    }
                }
                else if (tmpHit.collider.gameObject.GetComponent<PVPTank>().selectAttackTarget == null)
                {
                    float angle = Vector3.Angle(transform.forward, tmpHit.collider.gameObject.transform.forward);
                    if (angle < 90)
                    {
                        // Takes the direction from the blocking tank to the spot 3.5 ahead of this
                        // tank, then goes 5.68 units from the blocker along it. That point is put
                        // on the terrain and moved by cb to a reachable spot if needed before it
                        // is sent.
                        Vector3 po = transform.position + transform.forward * 3.5f;
                        po -= tmpHit.collider.gameObject.transform.position;
                        po.Normalize();

                        Vector3 vv = tmpHit.collider.gameObject.transform.position + po * 5.68f;

                        vv = Common.GetTerrainSurfacePoint(vv);
                        if (!cb.CanMove(vv))
                        {
                            vv = cb.FindCanMovePos(vv);
                        }
                        if (!isPuppet)
                        {
                            PVPSystem.GetInstance().SendMoveOperator(gameObject, vv, needMove);
                        }
                    }
                }
                else
                {
                    // Uses the blocking tank's position and target as the circle to search, so
                    // this tank is moved to another angle around that same target.
                    findAttackPosition(tmpHit.collider.gameObject.transform, tmpHit.collider.gameObject.GetComponent<PVPTank>().selectAttackTarget);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Line-of-sight test for the current target. It works like CanAttack but without the detectPos
    /// check and without looking for a new position, and it returns false when no target is held.
    /// </summary>
    public bool PuppetCanAttack()
    {
        if (selectAttackTarget != null)
        {
            float distance = 0.0f;
            int tType = Common.GetUnitType(selectAttackTarget);
            Vector3 tmpTarget = selectAttackTarget.position;

            if (tType == 1)
            {
                distance = Common.GetTargetPointDistanceSqr(transform, selectAttackTarget.position, 0, 0.96f);
                tmpTarget += new Vector3(0.0f, 0.96f, 0.0f);
            }
            else
            {
                distance = Common.GetTargetPointDistanceSqr(transform, selectAttackTarget.position, 0, 0.0f);
            }

            Ray tmpRay = new Ray(transform.position, (tmpTarget - transform.position).normalized);

            RaycastHit tmpHit;
            if (Physics.Raycast(tmpRay, out tmpHit, armyData.distance, 1 << LayerMask.NameToLayer("Obstacle")))
            {
                if ((tmpHit.point - transform.position).sqrMagnitude < distance)
                {
                    return false;
                }
                return true;
            }
            return true;
        }
        return false;
    }


    /// <summary>
    /// Returns false while detectPos is set. Otherwise it casts toward the target, aiming 0.96
    /// higher for unit type 1, against the Obstacle layer up to armyData.distance. The target
    /// counts as blocked only when the hit is nearer than the value from GetTargetPointDistanceSqr.
    /// </summary>
    public bool CanAttack(Transform target,bool needFindAttPos = true)
    {
        if (!detectPos.Equals(Vector3.zero))
        {
            return false;
        }
        int tType = Common.GetUnitType(target);

        float distance = 0.0f;
        Vector3 tmpTarget = target.position;
        if(tType == 1)
        {
            distance = Common.GetTargetPointDistanceSqr(transform, target.position, 0,0.96f);
            tmpTarget += new Vector3(0.0f, 0.96f, 0.0f);
        }
        else
        {
            distance = Common.GetTargetPointDistanceSqr(transform, target.position,0,0.0f);
        }

        Ray tmpRay = new Ray(transform.position, (tmpTarget - transform.position).normalized);

        RaycastHit tmpHit;
        if (Physics.Raycast(tmpRay, out tmpHit, armyData.distance, 1 << LayerMask.NameToLayer("Obstacle")))
        {
            if ((tmpHit.point - transform.position).sqrMagnitude < distance)
            {
                // Repositioning is based on the currently selected target, not the target
                // argument, and is skipped when needFindAttPos is false or no target is held.
                if(needFindAttPos && selectAttackTarget != null)
                    findAttackPosition(transform ,selectAttackTarget);
                return false;
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// Rotates the offset from attTarget to target around attTarget on the vertical axis, so every
    /// candidate keeps the same distance from attTarget. The first candidate free of tanks and
    /// accepted by cb.CanMove is sent as a move order.
    /// </summary>
    private bool findAttackPosition(Transform target, Transform attTarget)
    {
        Vector3 tmpV = target.position - attTarget.position;
        float angle = 20;
        int lv = 2;
        int i = -1;
        while (Mathf.Abs(angle) < 180f)
        {
            Vector3 tmpShow = attTarget.position + (Quaternion.AngleAxis(angle, Vector3.up) * tmpV);
            if (hasTank(tmpShow))
            {
                lv++;
            }
            else if (!cb.CanMove(tmpShow))
            {
                lv++;
            }
            else
            {
                if (!isPuppet)
                {
                    PVPSystem.GetInstance().SendMoveOperator(gameObject, tmpShow, needMove);
                }
                return true;
            }
            // lv rises on each failure and lv/2 is integer division, so the angles tried are 20,
            // -20, 40, -40, 60 and so on up to -160. The loop ends when the angle reaches 180.
            angle = (lv/2) * 20f * i;
            i *= -1;
        }
        return false;
    }

    public bool AutoFight
    {
        get { return autoFight; }
        set 
        {
            autoFight = !autoFight;
            moveNextPointOnce = false; 
        }
    }

    /// <summary>
    /// Resets only the movement state and visuals. StopMoving also releases the target lock, stops
    /// audio and plays the stop rocking; Fire uses this lighter version.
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
    /// Casts straight down from height 50 over the point for 50 units against the Tank layer, so it
    /// only finds tanks between heights 0 and 50.
    /// </summary>
    private bool hasTank(Vector3 pos)
    {
        Ray tmpRay = new Ray(new Vector3(pos.x, 50f, pos.z), Vector3.down);

        if (Physics.Raycast(tmpRay, 50f, 1 << LayerMask.NameToLayer("Tank")))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Plays the explosion, stops audio and disables the behaviour tree at once. The wreck swap is
    /// delayed by the coroutine.
    /// </summary>
    public void Die()
    {
        
        Bomb.GetInstance().ShowTankDestoryEffect(transform.position);
        PlayAudio(false, 1);
        DisableBehieve();
        StartCoroutine(ShowDestoryModel());
    }

    /// <summary>
    /// After 0.6 s, clones the model named by SetDestoryModelName at the tank's pose and
    /// deactivates the tank.
    /// </summary>
    IEnumerator ShowDestoryModel()
    {
        yield return new WaitForSeconds(0.6f);
        ResourceLoadManage.GetInstance().CloneResource(destoryModelName, transform.position, transform.localRotation);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// For movement, a looping clip is restarted only when the clip changes or it is not playing,
    /// so calling this every frame does not restart it. Attack sounds are one-shots and replay on
    /// every call.
    /// </summary>
    public void PlayAudio(bool play,int type)//type:1-移动,2攻击
    {
        if (play)
        {
            // Movement and attack share this one AudioSource. An attack clip replaces the looping
            // move clip, and the next move call sees a different clip name and loads the move clip
            // again.
            AudioClip tAudio = audioSource.clip;
            if (type == 1)//播放移动音效
            {
                if (moveAudioName != string.Empty)
                {
                    audioSource.loop = true;
                    if (tAudio != null)
                    {
                        if (!tAudio.name.Equals(moveAudioName))
                        {
                            tAudio = AudioManager.GetInstance().GetAudioClip(moveAudioName);
                            audioSource.clip = tAudio;
                            audioSource.Play();
                        }
                        else if (!audioSource.isPlaying)
                        {
                            audioSource.Play();
                        }
                    }
                    else
                    {
                        tAudio = AudioManager.GetInstance().GetAudioClip(moveAudioName);
                        audioSource.clip = tAudio;
                        if (!audioSource.isPlaying)
                        {
                            audioSource.Play();
                        }
                    }
                }
            }
            else//播放攻击音效
            {
                if (attackAudioName != string.Empty)
                {
                    audioSource.loop = false;
                    if (tAudio != null)
                    {
                        if (!tAudio.name.Equals(attackAudioName))
                        {
                            tAudio = AudioManager.GetInstance().GetAudioClip(attackAudioName);
                            audioSource.clip = tAudio;
                        }
                    }
                    else
                    {
                        tAudio = AudioManager.GetInstance().GetAudioClip(attackAudioName);
                        audioSource.clip = tAudio;
                    }
                    audioSource.Play();
                }
            }
        }
        else
        {
            audioSource.Stop();
        }
    }

    /// <summary>
    /// Clears the move points, then fires only if the target has ArmyData and is alive. A dead
    /// target is dropped instead. A target without ArmyData is neither fired at nor dropped.
    /// </summary>
    public virtual void Fire()
    {
        nextMovePoint = Vector3.zero;
        targetMovePos = Vector3.zero;
        if (selectAttackTarget != null)
        {
            ArmyData target = selectAttackTarget.GetComponent<ArmyData>();
            if (target != null)
            {
                if (target.isDie)
                {
                    selectAttackTarget = null;
                    if (arrow != null) 
                    {
                        arrow.Reset();
                    }
                }
                else
                {
                    if (!armyData.isEmney)
                    {
                        // The UI attack sound plays only for the player's own tanks.
                        MainUI.GetInstance().fightUI.PlayAttackTargetAudio();
                    }

                    CreateFireEffect();
                    BulletManager.GetInstance().CreateBullet(BULLETTYPE.ARTILLERY, gameObject, fireAttack.transform.position, fireAttack.transform.rotation, selectAttackTarget.position, 1);
                    StartCoroutine(DoFireAnim());
                    inCD = true;
                    // Starts the cooldown from armyData.cd; Update clears inCD once it runs out.
                    cdTime = armyData.cd;

                    PlayAudio(true, 2);
                }
            }
        }
        // Firing releases the target lock and halts any movement.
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
    /// Loads the queue, then takes its first point as nextMovePoint. An empty path gives
    /// Vector3.zero, which Move handles as the end of the path.
    /// </summary>
    public void SetMovePath(List<Vector3> path)
    {
        SetWayPoints(path);
        SetNextMovePoint(GetNextPoint());
    }

    /// <summary>
    /// A needMove order drops the current target for every tank. A non-puppet tank also locks
    /// target changes and resets its arrow. The tank is always marked as moving.
    /// </summary>
    public void SetNextMovePoint(Vector3 pos)
    {
        nextMovePoint = pos;
        if (Puppet)
        {
            if (needMove)
            {
                selectAttackTarget = null;
            }
        }
        else
        {
            if (needMove)
            {
                selectAttackTarget = null;
                cantChangeTarget = true;
                if (arrow != null)
                {
                    arrow.Reset();
                }
            }
        }
        isMoving = true;
    }

    /// <summary>
    /// Full stop used when a path ends: clears the movement state, releases the lock, silences
    /// audio and rocks the hull.
    /// </summary>
    public void StopMoving()
    {
        StopMove();
        if (cantChangeTarget)
        {
            cantChangeTarget = false;
        }
        PlayAudio(false, 1);
        StartCoroutine(DoStopAnim());
    }

    /// <summary>
    /// One step toward nextMovePoint. dis is the value Move gets from GetTargetPointDistanceSqr.
    /// Flattening the point to the tank's height keeps the turn and the angle checks horizontal.
    /// </summary>
    public void Moving(float dis)
    {
        isMoving = true;
        PlayAudio(true, 1);
        
        nextMovePoint.y = transform.position.y;

        Quaternion rotation = Quaternion.LookRotation(nextMovePoint - transform.position);
        float rSpeed = Mathf.Min(rotationForce * Time.deltaTime, 1.0f);
        Vector3 normalDir = (nextMovePoint - transform.position);
        float an = Vector3.Angle(normalDir, transform.forward);
        Vector3 pDir = Quaternion.AngleAxis(180f, Vector3.up) * transform.forward;
        int tMethod = 0;
        // The angle to the point picks the mode. Under 60 degrees, the tank drives forward while
        // turning. From 60 to 160 it turns in place (mode 0). Beyond 160 it backs toward the point
        // when dis is under 25 (mode 2), and otherwise uses mode 0.
        if (an < 60f)
        {
            tMethod = 1;
        }
        else if (an >= 60 && an <= 160)
        {
            tMethod = 0;
        }
        else if (dis < 25)
        {
            tMethod = 2;
        }
        else
        {
            tMethod = 0;
        }
        if (tMethod == 0 || tMethod == 2)
        {
            // Turns by at most rev_body degrees per second and never past the remaining angle.
            // With rev_body 90 and a 0.02 s frame, the step is 1.8 degrees; a 1-degree error turns
            // exactly 1.
            float relativeTurretAngle = Common.GetVectorAngle(transform.forward, normalDir);
            
            if (relativeTurretAngle > 0)
            {
                float speed = armyData.rev_body * Time.deltaTime;
                if (speed > relativeTurretAngle)
                {
                    speed = relativeTurretAngle;
                }
                transform.Rotate(Vector3.up, speed);
            }
            else
            {
                float speed = -armyData.rev_body * Time.deltaTime;
                if (speed < relativeTurretAngle)
                {
                    speed = relativeTurretAngle;
                }
                transform.Rotate(Vector3.up, speed);
            }
        }
        else
        {
            if (Quaternion.Angle(transform.rotation,rotation) < 1.0f)
            {
                transform.rotation = rotation;
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, rSpeed);
            }
        }
        switch (tMethod)
        {
            case 0:
                {
                    // While turning in place, speed brakes toward a floor of 0.5 and the tank
                    // creeps backward at that speed.
                    engineForce -= brakeForce * Time.deltaTime;
                    if (engineForce < 0.5f)
                    {
                        engineForce = 0.5f;
                    }
                    pitchForce = 0;
                    transform.Translate(Vector3.back * Time.deltaTime * (engineForce + pitchForce));
                    break;
                }
            case 1:
                {
                    engineForce += accelerationForce * Time.deltaTime;
                    if (engineForce > maxEngineForce)
                    {
                        engineForce = maxEngineForce;
                    }
                    // Converts the pitch to a signed angle and adds a speed term from it. With
                    // maxEngineForce 2.8 and a pitch of 350 (that is, -10), pitchForce is -0.28,
                    // so full speed becomes 2.52.
                    float eu = transform.localEulerAngles.x;
                    if (eu > 180)
                        eu = -(360 - eu);
                    pitchForce = maxEngineForce * eu / 100;

                    // Checks for a tank ahead at most every 0.5 s while no deceleration window is
                    // open; a hit opens a 2-second window.
                    if (!needDecelerate && decelerateDeltaTime <= 0)
                    {
                        if (TankInFront())
                        {
                            needDecelerate = true;
                            decalerateTime = 2;
                        }
                        decelerateDeltaTime = 0.5f;
                    }
                    transform.Translate(Vector3.forward * Time.deltaTime * (engineForce + pitchForce));
                    break;
                }
            case 2:
                {
                    engineForce += accelerationForce * Time.deltaTime;
                    if (engineForce > maxEngineForce)
                    {
                        engineForce = maxEngineForce;
                    }
                    float eu = transform.localEulerAngles.x;
                    if (eu > 180)
                        eu = -(360 - eu);
                    pitchForce = maxEngineForce * eu / 100;
                    // Mode 2 moves along the reverse of the current forward in world space instead
                    // of using Translate.
                    transform.position += pDir * Time.deltaTime * (engineForce + pitchForce);
                    break;
                }
        }
    }

    /// <summary>
    /// Callback from cb; puppets ignore it, so they never snap onto waypoints.
    /// </summary>
    public void IsSteadInCanMovePos(bool enable)
    {
        if (!isPuppet)
        {
            steadInCanMovePos = enable;
        }
    }

    /// <summary>
    /// Per-frame driver. A pending network correction blends first, and the frame ends there.
    /// Otherwise it advances waypoints, counting one as reached when dis is under 1, and drives
    /// with Moving.
    /// </summary>
    public virtual void Move()
    {
        if (!synMovePosition.Equals(Vector3.zero))
        {
            // Blends over 0.2 s from synTime; 0.1 s in gives the halfway pose. At 1 the correction
            // fields return to zero so normal driving resumes.
            float entrallTime = Time.time - synTime;
            float lerpValue = Mathf.InverseLerp(0, 0.2f, entrallTime);
            transform.position = Vector3.Lerp(startSynPosition, synMovePosition, lerpValue);
            transform.rotation = Quaternion.Lerp(startSynQuaternion, synQuaterion, lerpValue);
            if (lerpValue >= 1.0f)
            {
                isSyn = false;
                synMovePosition = Vector3.zero;
                synQuaterion = Quaternion.identity;
                startSynPosition = Vector3.zero;
                startSynQuaternion = Quaternion.identity;
            }
            return;
        }
        // Puppets just follow the queue and stop when it runs out, never asking for a new path.
        if (isPuppet)
        {
            float dis = 0.0f;
            if (!nextMovePoint.Equals(Vector3.zero))
            {
                dis = Common.GetTargetPointDistanceSqr(transform,nextMovePoint);
                if (dis < 1.0f)
                {
                    nextMovePoint = GetNextPoint();
                    if (nextMovePoint.Equals(Vector3.zero))
                    {
                        StopMoving();
                    }
                }
                else
                {
                    Moving(dis);
                }
            }
            else
            {
                StopMoving();
            }
        }
        else
        {
            if (!nextMovePoint.Equals(Vector3.zero))
            {
                float dis = Common.GetTargetPointDistanceSqr(transform, nextMovePoint);
                if (dis < 1.0f)
                {
                    // Keeps the reached point so the tank can be put back there if it ends up on a
                    // spot cb cannot move on.
                    Vector3 tmpPosition = nextMovePoint;
                    if (steadInCanMovePos)
                        transform.position = nextMovePoint;

                    // Arriving at a single detectPos point ends that move. The tank re-paths to
                    // targetMovePos if there is one, otherwise it stops.
                    if (!detectPos.Equals(Vector3.zero))
                    {
                        detectPos = Vector3.zero;
                        if (!targetMovePos.Equals(Vector3.zero)) 
                        {
                            cb.SetMovePos(targetMovePos, false);
                            wayPoints.Clear();
                        }
                        else
                        {
                            StopMoving();
                        }
                        return;
                    }
                    nextMovePoint = GetNextPoint();
                    if (nextMovePoint.Equals(Vector3.zero))
                    {
                        // The queue ran out; if the destination is still more than 3 units away, a
                        // new path is requested from cb and the old queue is dropped.
                        if (Vector3.Distance(targetMovePos, transform.position) > 3)
                        {
                            if (!cb.CanMove(transform.position))
                            {
                                transform.position = tmpPosition;
                            }
                            cb.SetMovePos(targetMovePos, false);
                            wayPoints.Clear();
                        }
                        else
                        {
                            StopMoving();
                        }
                    }
                }
                else
                {
                    Moving(dis);
                }
            }
            else
            {
                // No current point. The tank re-paths if more than 3 units from targetMovePos and
                // stops otherwise; with targetMovePos at zero this measures the distance to the
                // world origin.
                if (Vector3.Distance(targetMovePos, transform.position) > 3)
                {
                    cb.SetMovePos(targetMovePos, false);
                    wayPoints.Clear();
                }
                else
                {
                    StopMoving();
                }
            }
        }
    }

    /// <summary>
    /// Applies a received path. A position error over 2 units starts a 0.2 s blend toward the
    /// received pose; a smaller error is left alone. The path is loaded afterwards, and SetNeedMove
    /// runs first so SetNextMovePoint sees the new needMove.
    /// </summary>
    public void SetNetMovePath(Vector3 pos, Quaternion quat, List<Vector3> path, bool needMove)
    {
        float dis = Vector3.Distance(pos, transform.position);
        SetNeedMove(needMove);
        if (dis > 2f)
        {
            if (CanSynPosition(dis))
            {
                synQuaterion = quat;
                synMovePosition = pos;

                startSynPosition = transform.position;
                startSynQuaternion = transform.rotation;

                synTime = Time.time;
                isSyn = true;
                isMoving = true;
            }
            else
            {
                transform.position = pos;
            }
        }
        SetMovePath(path);
    }

    /// <summary>
    /// Like SetNetMovePath but for one destination point. A non-puppet tank also stores it as
    /// detectPos, which pauses target search and tank avoidance until it arrives.
    /// </summary>
    public void SetNetMovePosition(Vector3 pos, Quaternion quat,Vector3 movePos, bool needMove)
    {
        float dis = Vector3.Distance(pos, transform.position);
        SetNeedMove(needMove);
        if (dis > 2f)
        {
            if (CanSynPosition(dis))
            {
                synQuaterion = quat;
                synMovePosition = pos;

                startSynPosition = transform.position;
                startSynQuaternion = transform.rotation;

                synTime = Time.time;
                isSyn = true;
                isMoving = true;
            }
            else
            {
                transform.position = pos;
            }
        }
        if (!isPuppet)
        {
            detectPos = movePos;
        }
        SetNextMovePoint(movePos);
    }

    private bool CanSynPosition(float dis)
    {
        if (dis >= 3)
        {
            isSyn = false;
        }
        return true;
    }

    /// <summary>
    /// The literal "Null" clears the target and resets the arrow. An unknown ID changes nothing,
    /// and a target with the same name as the current one is not set again.
    /// </summary>
    public void SetNetAttackTarget(string targetID)
    {
        if (targetID == "Null")
        {
            if (selectAttackTarget != null)
            {
                selectAttackTarget = null;
            }
            if (arrow != null)
            {
                arrow.Reset();
            }
        }
        else
        {
            GameObject army = PVPSystem.GetInstance().GetArmy(targetID);
            if (army != null)
            {
                if (selectAttackTarget == null)
                {
                    SetSelectTarget(army.transform);
                }
                else if (!selectAttackTarget.name.Equals(army.name))
                {
                    SetSelectTarget(army.transform);
                }
            }
        }
    }
}
