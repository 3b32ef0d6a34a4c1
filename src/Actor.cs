/*
 * A Unity component that drives one soldier unit. It handles target search, movement along queued
 * waypoints with obstacle avoidance, timed fire bursts followed by a cooldown, animation and audio
 * state, selection visuals and death. Several members share state: currentAnimName is a string
 * state key, and targetMovePos, nextMovePoint and detectPos use Vector3.zero to mean "no point".
 * Firing runs in this order: Fire picks a shooting stance and sets inFiring, then StartFire sets
 * startFirstFire, then Update calls Shoot at even intervals until attackTimes shots are done and
 * the cooldown starts. FindEmeny and FindNextTargetPosition are limited to one run per second by
 * timers that Update counts down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//公共类
public class Actor : MonoBehaviour {

    //移动目标点列表
    public Queue<Vector3> wayPoints;

    //军队数据
    public ArmyData armyData;

    //下一个目标移动点
    public Vector3 nextMovePoint;

    //敌方兵种类型
    public enum EmenyType
    {
        NONE,
        ATTACK,
        DEFENSE,
        WANDER,
        BACK
    };
    /// <summary>
    /// Read by MoveToFirePoint, which only acts for NONE, and by FindEmeny, where DEFENSE units
    /// never pick targets outside their attack distance.
    /// </summary>
    public EmenyType emenyType;

    //攻击姿势编号
    public int attackTypeNumber;

    //死亡模型名
    private const string deadModelPath = "Art/Prefab/Soliders/DieSoliders/";
    /// <summary>
    /// Set by SetDestoryModelName as deadModelPath plus a name. ShowDestoryModel clones it for any
    /// death type other than DIE.
    /// </summary>
    public string destoryModelName;

    //士兵瞄准高度偏移
    private const float actorOffsetHeight = 0.96f;

    //选择特效时间
    private const float selectEffectTime = 0.4f;

    //旋转时间系数
    private const float rotateSpeed = 0.1f;

    //查找敌人间隔
    private const float findEmneyDeltaTime = 1f;

    //查找下一个移动位置间隔
    private const float findNextMovePositionDeltaTime = 1f;

    //绕开障碍物
    public DetectUnit detectUnit;

    //是否是自主战斗状态
    public bool autoFight;

    //攻击时锁定的敌人
    public Transform selectAttackTarget;

    //目标移动点
    public Vector3 targetMovePos;

    //检测位置
    public Vector3 detectPos;

    //敌方兵种列表
    public List<GameObject> EmenyList;

    //开火次数
    public int fireTimes;

    //开火声音
    public string attackAudioName;
    /// <summary>
    /// PlayAudio only loads the clip while audioSource has none, so a new name set after the first
    /// play is not loaded while a clip is already assigned.
    /// </summary>
    public string AttackAudioName
    {
        get { return attackAudioName; }
        set
        {
            attackAudioName = value;
        }
    }

    //是否是战友
    public bool isFriendArmy;

    //战士模型
    public GameObject Body;

    //是否在CD中
    public bool inCD;

    ///<summary>
    ///军队动画
    ///<summary>
    public string currentAnimName;
    //显示选择框
    public void ShowSelectDecal(bool show)
    {
        // Each part is null-checked. The arrow only exists after SetSelectTarget has created it,
        // and it is toggled only for non-enemy units.
        if (selectDecal1 != null)
            selectDecal1.SetActive(show);
        if (selectDecal2 != null)
            selectDecal2.SetActive(show);
        if (arrow != null && !armyData.isEmney)
        {
            arrow.ShowArrow(show);
        }
    }
    //选择框
    private GameObject selectDecal1;
    private GameObject selectDecal2;

    /// <summary>
    /// Resource path cloned by CreateArrow the first time SetSelectTarget runs.
    /// </summary>
    private const string arrowPath = "Art/Prefab/Effect/arrow";

    //是否在开火状态
    public bool inFiring;

    /// <summary>
    /// 上一次第一次开火的状态
    /// </summary>
	public bool startFirstFire;

    /// <summary>
    /// 开火位置
    /// </summary>
    protected Transform fireAttack;

    /// <summary>
    /// 离地高度
    /// </summary>
    private float height;

    /// <summary>
    /// 是否需要移动
    /// </summary>
    protected bool needMove;

    /// <summary>
    /// 是否需要动作状态
    /// </summary>
    private bool needAction;

    /// <summary>
    /// 开火时间
    /// </summary>
    private float firingTime;

    /// <summary>
    /// 攻击hit对象
    /// </summary>
    protected Hit attackHit;

    /// <summary>
    /// 火圈
    /// </summary>
    private Transform huo;

    ///<summary>
    ///攻击hit对象
    ///<summary>
    protected SphereCollider hit;

    /// <summary>
    /// 出生位置点
    /// </summary>
    protected Vector3 bornPoint;

    /// <summary>
    /// cd时间
    /// </summary>
    protected float cdTime;

    /// <summary>
    /// 播放声音
    /// </summary>
    private AudioSource audioSource;

    /// <summary>
    /// 发射间隔
    /// </summary>
    private float deltaFireTime;

    /// <summary>
    /// 攻战类型
    /// </summary>
    private int shootType;

    /// <summary>
    /// 发射到下一个点只执行一次
    /// </summary>
    protected bool moveNextPointOnce;

    //军队动画
    protected ActorAmination actorAmination;

    //队长
    protected GameObject groupLeader;

    //上一次移动位置
    protected Vector3 preMovePos;

    /// <summary>
    /// Reset to 0 by StartSelectEffect, so a call during a running pulse restarts the pulse timing
    /// instead of starting a second coroutine.
    /// </summary>
    private float currShowSelectEffectTime;
    private bool isShowSelectEffect;
    /// <summary>
    /// Gate for FindEmeny. SetWayPoints clears it for ordered moves, and arrival, getting stuck, or
    /// losing the target set it again.
    /// </summary>
    public bool canFindEmney = true;

    /// <summary>
    /// Renderer.material gives this renderer its own material instance, so the _Power pulse changes
    /// only this unit's body.
    /// </summary>
    private Material bodyMaterial;

    //选中的特效
    protected GameObject fireEffect;

    //移动行为
    private Apex.Steering.Behaviours.CustemBehaviour cb;

    #region 生命周期
    /// <summary>
    /// Resolves child objects by name ("Hit", "Torus001", "Torus002", "Body") and sibling
    /// components. Fields filled here must exist before ResetArmyData sets hit.radius.
    /// </summary>
    void Awake()
    {
        currentAnimName = "Idle";

        groupLeader = null;
        selectAttackTarget = null;
        moveNextPointOnce = false;

        wayPoints = new Queue<Vector3>();
        detectPos = Vector3.zero;

        // Upper bound for GetRandomAttackType. Random.Range with ints excludes the maximum, so 2
        // gives a stance of 1 or 2.
        attackTypeNumber = 2;

        inFiring = false;

        startFirstFire = false;

        deltaFireTime = 0;

        fireTimes = 0;

        // The SphereCollider radius is set in ResetArmyData from armyData.distance. The Hit
        // component on the same child supplies the target lists used throughout.
        hit = Common.GetChild(transform, "Hit",false).gameObject.GetComponent<SphereCollider>();

        attackHit = Common.GetChild(transform,"Hit",false).gameObject.GetComponent<Hit>();

        EmenyList = new List<GameObject>();

        selectDecal1 = Common.GetChild(transform,"Torus001",false).gameObject;
        selectDecal2 = Common.GetChild(transform, "Torus002", false).gameObject;

        audioSource = GetComponent<AudioSource>();

        Body = Common.GetChild(this.transform, "Body", false).gameObject;
        bodyMaterial = Body.gameObject.GetComponent<SkinnedMeshRenderer>().material;
        actorAmination = GetComponent<ActorAmination>();
    }

	 /// <summary>
	 /// Resolves parts that may be optional (muzzle, SlightLight effect, Huo fire ring) and the
	 /// DetectUnit used for avoidance. It also wires the steering behaviour callback and starts the
	 /// stuck-detection loop.
	 /// </summary>
	 void Start () 
     {
         //实际目标落脚点
         targetMovePos = Vector3.zero;

         fireAttack = Common.GetChild(transform,"FireAttack",false);
         Transform slightTransform = Common.GetChild(transform,"SlightLight",false);
         if (slightTransform != null)
         {
             fireEffect = slightTransform.gameObject;
         }
         detectUnit = Common.GetChild(transform, "DetectUnit", false).gameObject.GetComponent<DetectUnit>();

         huo = Common.GetChild(transform, "Huo", false);
         // Local y of the child named like this object. CanAttack uses it to raise its
         // line-of-sight ray off the ground.
         height = Common.GetChild(transform,gameObject.name,false).localPosition.y;

         cb = GetComponent<Apex.Steering.Behaviours.CustemBehaviour>();
         // Lets the steering behaviour toggle whether Move snaps the unit exactly onto each
         // reached waypoint.
         cb.setSteadInCantPos = SetSteadInCantPos;

         // CheckNoMove loops forever. It starts here and runs until the object is disabled or
         // destroyed.
         StartCoroutine(CheckNoMove());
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
    /// Read in Move when a waypoint is reached: when true, the unit is placed exactly on
    /// nextMovePoint.
    /// </summary>
    private bool steadInCanMovePos = false;
    public void SetSteadInCantPos(bool enable)
    {
        steadInCanMovePos = enable;
    }

    /// <summary>
    /// Leadership is decided by comparing GameObject names, not references, so any unit whose name
    /// equals the leader's counts as leader.
    /// </summary>
    public bool IsLeader()
    {
        if (groupLeader != null && groupLeader.name.Equals(gameObject.name))
        {
            return true;
        }
        return false;
    }

    private float elapseRotateTime;
    private Quaternion startRotate;
    private Quaternion targetRotate;
    /// <summary>
    /// Guards RoateActor so only one rotation coroutine runs at a time.
    /// </summary>
    private bool needRotate = false;

    /// <summary>
    /// Countdown for FindEmeny. FindEmeny sets it to findEmneyDeltaTime (1 s) and Update lowers it
    /// each frame. currentFNMPTime does the same for the two next-position searches, which set it
    /// to 1.
    /// </summary>
    private float currentFETime;
    private float currentFNMPTime;

    /// <summary>
    /// Created lazily in SetSelectTarget. Every other use null-checks it, except in FindEmeny after
    /// SetSelectTarget, where it must exist.
    /// </summary>
    private Arrow arrow;
    private bool isMoveing = false;

    //碰撞中改变意图
    public void ChangeMind()
    {
        // Only interrupts an active move: it clears all movement state, plays the warning pose and
        // allows target search again.
        if (isMoveing)
        {
            StopMove();
            canFindEmney = true;
        }
    }
    //开始显示选择效果
    public void StartSelectEffect()
    {
        // The pulse coroutine is started only when none is running. Otherwise only the shared
        // timer is rewound.
        currShowSelectEffectTime = 0;
        if (!isShowSelectEffect)
        {
            isShowSelectEffect = true;
            //显示特效
            StartCoroutine(ShowSelectEffect());
        }
    }

    //选择状态特效
    IEnumerator ShowSelectEffect()
    {
        //减去0.4s时间显示选择特效
        float startPower = bodyMaterial.GetFloat("_Power");
        // The pulse lasts selectEffectTime (0.4 s). For the first 0.2 s _Power rises from its
        // starting value to double, then falls back. Example with startPower 1: at 0.1 s p=0.5
        // gives 1.5; at 0.3 s p=(0.3-0.2)/0.2=0.5 gives 2→1 at half, so also 1.5.
        while (currShowSelectEffectTime <= selectEffectTime)
        {
            float p = 0;
            if (currShowSelectEffectTime < 0.2f)
            {
                p = Mathf.InverseLerp(0, 0.2f, currShowSelectEffectTime);
                float valeu = Mathf.Lerp(startPower, startPower * 2, p);
                bodyMaterial.SetFloat("_Power", valeu);
            }
            else
            {
                p = Mathf.InverseLerp(0.2f, selectEffectTime, currShowSelectEffectTime);
                float valeu = Mathf.Lerp(startPower * 2, startPower, p);
                bodyMaterial.SetFloat("_Power", valeu);
            }
            currShowSelectEffectTime += Time.deltaTime;
            yield return new WaitForSeconds(RealTime.deltaTime);
        }
        // Clearing the flag lets the next StartSelectEffect launch a fresh pulse.
        currShowSelectEffectTime = 0;
        isShowSelectEffect = false;
    }

    /// <summary>
    /// 是否处于障碍物中
    /// </summary>
    /// <returns></returns>
    public bool InObstacle()
    {
        // Casts straight down from y=50 above the unit for 100 units, against the Obstacle layer
        // only. Any obstacle collider between y=50 and y=-50 under the unit's x/z gives true.
        int layerMask = 1 << LayerMask.NameToLayer("Obstacle");
        Vector3 dir = Vector3.down;
        Vector3 origin;
        RaycastHit hitInfo;
        Vector3 pos = transform.position;
        origin = new Vector3(pos.x, 50, transform.position.z);
        if (Physics.Raycast(origin, dir, out hitInfo, 100, layerMask))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 重置军队数据
    /// </summary>
    public void ResetArmyData()
    {
        // Must run after Awake, because it writes hit.radius. firingTime becomes the whole burst
        // duration that Update spreads the shots over.
        armyData = GetComponent<ArmyData>();
        firingTime = armyData.attackContinueTime;
        deltaFireTime = 0;
        // Enemies switch to auto-fight, whose setter also clears queued waypoints, and get a
        // search sphere of distance×1.42. Other units get distance×2.5. Example: distance 10 gives
        // radius 14.2 versus 25.
        if (armyData.isEmney)
        {
            AutoFight = true;
            hit.radius = armyData.distance * 1.42f;
        }
        else
        {
            hit.radius = armyData.distance * 2.5f;
        }
    }

    /// <summary>
    /// Every 2 s, a leader that has a pending target drops it and re-picks one. targetMovePos must
    /// be cleared first, because FindNextTargetPosition returns false while it is set.
    /// </summary>
    private IEnumerator ResetMovePosition()
    {
        while (true)
        {
            if (IsLeader() && !targetMovePos.Equals(Vector3.zero))
            {
                targetMovePos = Vector3.zero;
                isMoveing = false;
                FindNextTargetPosition();
            }
             yield return new WaitForSeconds(2);
        }
    }

    /// <summary>
    /// 关闭范围效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator StopSlightEffect()
    {
        // Hides the muzzle effect 0.1 s after a burst ends, so the last shot's effect stays
        // visible briefly.
        yield return new WaitForSeconds(0.1f);
        ShowFireEffect(false);
    }

    /// <summary>
    /// Does nothing when attackAudioName is empty. With play=false it simply stops the source.
    /// </summary>
    public void PlayAudio(bool loop,bool play)
    {
        if (attackAudioName != string.Empty)
        {
            AudioClip audioClip = audioSource.clip;
            if (play)
            {
                // The loop flag is applied only when the clip is first loaded. Later calls just
                // resume the existing clip if it is not playing.
                if (audioClip == null)
                {
                    audioClip = AudioManager.GetInstance().GetAudioClip(attackAudioName);
                    audioSource.clip = audioClip;
                    audioSource.loop = loop;
                    audioSource.Play();
                }
                else if(!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
            else
            {
                audioSource.Stop();
            }
        }      
    }

	/// <summary>
    /// 更新
    /// </summary>
    ///
	void Update () 
    {
        //冷却时间为零
        if (inCD)
        {
            // cdTime is set to armyData.cd when a burst ends. Fire animations started by
            // CheckSFire/CheckDFire are blocked while inCD is true.
            cdTime -= Time.deltaTime;
            if(cdTime <= 0)
            {
                inCD = false;
            }
        }
        
         //战斗中
        if (inFiring)
        {
            //开火次数已经达到最大值
            if (fireTimes >= armyData.attackTimes)
            {
                // End of a burst: all shots are fired, so hide the effect after a short delay,
                // start the cooldown and reset the counters. Example: attackTimes 5 and
                // attackContinueTime 1 give shots at 0, 0.2, 0.4, 0.6 and 0.8 s; the frame after
                // the fifth shot reaches this branch.
                StartCoroutine(StopSlightEffect());
                inFiring = false;

                //进入cd
                inCD = true;
                cdTime = armyData.cd;

                fireTimes = 0;
                deltaFireTime = 0;

                startFirstFire = false;

                //关闭火圈
                if (huo != null)
                {
                    huo.gameObject.SetActive(false);
                }

                // Only looping clips are stopped here, so a one-shot clip finishes naturally.
                if (audioSource.loop)
                {
                    PlayAudio(false,false);
                }
            }
            else if (startFirstFire)
            {
                //开火间隔
                deltaFireTime -= Time.deltaTime;
                // deltaFireTime starts at 0, so the first Shoot happens on the first frame after
                // StartFire.
                if(deltaFireTime <= 0)
                {
                    Shoot();
                    // Even spacing: with firingTime 1 and attackTimes 5, the next shot comes 0.2 s
                    // later.
                    deltaFireTime = firingTime / armyData.attackTimes;
                    // Clearing the next waypoint stops Move from stepping the unit while it
                    // shoots.
                    nextMovePoint = Vector3.zero;
                }
            }
        }

         //更新目标时间
        if(currentFETime > 0)
        {
            // Both timers only count down to just below zero. The search methods re-arm them.
            currentFETime -= Time.deltaTime;
        }

        if(currentFNMPTime > 0)
        {
            currentFNMPTime -= Time.deltaTime;
        }
	}

    /// <summary>
    /// 返回军队动画名称
    /// </summary>
    /// <returns></returns>
    public string GetCurrentAnimname()
    {
        return currentAnimName;
    }

    public void SetWarningAMName()
    {
        currentAnimName = "Warning";
    }

    /// <summary>
    /// Running also stops any attack audio. PlayRunWarning, PlayWarning, PlayFireWarning and
    /// PlayDie do the same.
    /// </summary>
    public void PlayRun()
    {
        actorAmination.PlayRun(false);
        currentAnimName = "Run"; 
        
        PlayAudio(false,false);
    }

    public void PlayIdle()
    {
        actorAmination.PlayIdle();
        currentAnimName = "Idle"; 
    }

    public void PlayWarning()
    {
        actorAmination.PlayWarning(); 
        currentAnimName = "Warning";
        PlayAudio(false,false);
    }

    public void PlayRunWarning()
    {
        actorAmination.RunWarning();
        currentAnimName = "Warning";
        PlayAudio(false, false);
    }

    public void PlayFireWarning()
    {
        actorAmination.PlayWarning();
        currentAnimName = "Warning";
        PlayAudio(false, false);
    }

    public void PlayDie()
    {
        actorAmination.PlayDie();
        currentAnimName = "Die";
        PlayAudio(false,false);
    }

    public void PlayEndingSShoot()
    {
        actorAmination.PlayEndSShoot();
        currentAnimName = "EndingSShoot";
    }

    public void PlayEndingDShoot()
    {
        actorAmination.PlayEndDShoot();
        currentAnimName = "EndingDShoot";
    }


    /// <summary>
    /// 获取随机攻击类型
    /// </summary>
    private void GetRandomAttackType()
    {
        // A stance is chosen only when shootType is 0. StopFire resets it, so a unit keeps the
        // same stance across bursts until firing is stopped.
        if (shootType == 0)
        {
            if(armyData.subArmyType == 10 || armyData.subArmyType == 8)   //火球
            {
                shootType = 1;
            }
            else
            {
                // With the default attackTypeNumber of 2 this yields 1 (stand) or 2 (down).
                // PlayAttack only reacts to those two values.
                shootType = Random.Range(1, attackTypeNumber + 1);
            }
        }
    }

    public bool IsFiring()
    {
        return inFiring;
    }

    /// <summary>
    /// 显示攻击效果
    /// </summary>
    /// <param name="bShow"></param>
    private void ShowFireEffect(bool bShow)
    {
        if(fireEffect != null)
        {
            fireEffect.SetActive(bShow);
        }
    }

    /// <summary>
    /// 开始开火
    /// </summary>
    public void StartFire()
    {
        // Has effect only after Fire has set inFiring. Setting startFirstFire is what lets Update
        // begin calling Shoot.
        if (inFiring)
        {
            startFirstFire = true;
            if (armyData.subArmyType == 10 && huo != null)
            {
                huo.gameObject.SetActive(true);
            }
            // Subtypes 7 to 10 get looping audio, which Update stops when the burst ends. All
            // others play once.
            if (armyData.subArmyType >= 7 && armyData.subArmyType <= 10)
            {
                PlayAudio(true, true);
            }
            else
            {
                PlayAudio(false, true);
            }
        }
    }

    /// <summary>
    /// 发射子弹
    /// </summary>
    public void Shoot()
    {
        // Subtype 9 shows the muzzle effect and fires an RMB bullet. Subtype 10 fires a FIRE
        // bullet without the effect. Every other subtype fires a BULLET with possible aim scatter.
        if (armyData.subArmyType == 9)
        {
            ShowFireEffect(true);
            if (selectAttackTarget != null)
            {
                BulletManager.GetInstance().CreateBullet(BULLETTYPE.RMB, gameObject, fireAttack.transform.position, fireAttack.transform.rotation, selectAttackTarget.position, fireTimes);
            }
        }
        else if (armyData.subArmyType == 10)
        {
            if (selectAttackTarget != null)
            {
                BulletManager.GetInstance().CreateBullet(BULLETTYPE.FIRE, gameObject, fireAttack.transform.position, fireAttack.transform.rotation, selectAttackTarget.position, fireTimes);
            }
        }
        else
        {
            ShowFireEffect(true);
            if (selectAttackTarget != null)
            {
                ArmyData targetData = selectAttackTarget.GetComponent<ArmyData>();
                Vector3 targetPos = selectAttackTarget.position;
                //随机偏移射击
                bool deviate = Random.Range(1, 10) < 4;
                Quaternion bulletRotation = Quaternion.identity;
                // Random.Range(1, 10) returns an int from 1 to 9, so values 1 to 3 (one shot in
                // three) rotate the aim by up to ±4° around the vertical axis.
                if (deviate)
                {
                    float offsetAngle = Random.Range(-4f, 4f);
                    Vector3 dir = targetPos - fireAttack.transform.position;
                    dir = Quaternion.AngleAxis(offsetAngle, Vector3.up) * dir;
                    bulletRotation = Quaternion.LookRotation(dir);
                }
                else
                {
                    // Paratrooper-type targets are aimed actorOffsetHeight (0.96) above their
                    // pivot. The target position passed to CreateBullet stays unraised.
                    if (targetData.armyType == (int)ArmyBigType.ParatrooperType)  //士兵
                    {
                        targetPos.y = targetPos.y + actorOffsetHeight;
                    }
                    Vector3 dir = targetPos - fireAttack.transform.position;
                    bulletRotation = Quaternion.LookRotation(dir);
                }
                // The muzzle rotation is not used for normal bullets; bulletRotation carries the
                // scatter or the raised aim.
                BulletManager.GetInstance().CreateBullet(BULLETTYPE.BULLET, gameObject, fireAttack.transform.position, bulletRotation, selectAttackTarget.position, fireTimes);
            }
        }
        // Counted even when there is no target, so a burst still reaches attackTimes and ends.
        fireTimes++;
    }

    /// <summary>
    /// 攻击
    /// </summary>
	public void Fire()
    {
        // Skipped while a shooting animation is already active. Otherwise movement state is always
        // cleared at the end, whether firing starts or not.
        if (currentAnimName != "StandShoot" && currentAnimName != "DownShoot")//在运动状态下开火
        {
             if (selectAttackTarget != null)
            {
                // NPC-tagged units skip the death check on the target and always play the target
                // audio.
                if (CompareTag("NPC"))   //NPC
                {
                    GetRandomAttackType();
                    PlayAttack(shootType);
                    inFiring = true;
                    MainUI.GetInstance().fightUI.PlayAttackTargetAudio();
                }
                else
                {
                    ArmyData target = selectAttackTarget.GetComponent<ArmyData>();
                    if (target != null)
                    {
                        if (target.isDie)    //该目标已死亡
                        {
                            selectAttackTarget = null;
                            //清理
                            if (arrow != null)
                            {
                                arrow.Reset();
                            }
                        }
                        else
                        {
                            GetRandomAttackType();
                            PlayAttack(shootType);
                            inFiring = true;
                            if (!target.isEmney)
                            {
                                MainUI.GetInstance().fightUI.PlayAttackTargetAudio();
                            }
                        }
                    }  
                }         
            }
            // Drops queued waypoints and move targets so Move stops stepping the unit once it
            // decides to fire.
            wayPoints.Clear();
            targetMovePos = Vector3.zero;
            nextMovePoint = Vector3.zero;
            isMoveing = false;
        }
	}

    /// <summary>
    /// 检查战争状态
    /// </summary>
    public void CheckWarning2()
    {
        if (!inFiring)
        {
            PlayFireWarning();
        }
    }

    /// <summary>
    /// 检查战争状态
    /// </summary>
    public void CheckWarning()
    {
        // Picks the closing animation that matches the stance used: stance 1 ends standing, any
        // other value ends crouched.
        if (!inFiring)
        {
            if (shootType == 1)
            {
                PlayEndingSShoot();//射击状态（ing)->战斗状态（after）
            }
            else
            {
                PlayEndingDShoot();
            }      
        }
    }

    public void CheckSFire()
    {
        // Marks the state as Warning2 and, while the burst continues and no cooldown runs, starts
        // the stand-shoot animation again. CheckDFire does the same for the down stance.
        currentAnimName = "Warning2";
        actorAmination.ClearWarning();
        if (inFiring && !InCD())
        {
            actorAmination.PlayStandShoot();
        }      
    }

    public void CheckDFire()
    {
        currentAnimName = "Warning2";
        actorAmination.ClearWarning();
        if (inFiring && !InCD())
        {
            actorAmination.PlayDownShoot();
        }
    }

    private void TurnToTarget()
    {
        if (selectAttackTarget != null)
        {
            Vector3 dir = (selectAttackTarget.position - transform.position).normalized;
            dir.y = 0;
            transform.rotation = Quaternion.LookRotation(dir);
        }
    }

    /// <summary>
    /// Maps stance 1 to standing (subtype 10 uses the immediate variant) and 2 to crouching. Any
    /// other value leaves the animation and currentAnimName unchanged.
    /// </summary>
    public void PlayAttack(int shootType)
    {
        if (shootType == 1)
        {
            if (armyData.subArmyType == 10)   //瞬间提高发射频率
            {
                actorAmination.PlayStandShootImmediately();
            }
            else
            {
                actorAmination.PlayStandShoot();
            }
            currentAnimName = "StandShoot";
        }
        else if (shootType == 2)
        {
            actorAmination.PlayDownShoot();
            currentAnimName = "DownShoot";
        }
    }

    /// <summary>
    /// Write-only. It sets the upper bound used the next time GetRandomAttackType picks a stance.
    /// </summary>
    public int AttackTypeNumber
    {
        set 
        {
            attackTypeNumber = value;
        }
    }

    public float FiringTime
    {
        get
        {
            return firingTime;
        }
        set
        {
            firingTime = value;
        }
    }

    public float DeltaFireTime
    {
        get
        {
            return deltaFireTime;
        }
        set
        {
            deltaFireTime = value;
        }
    }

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

    /// <summary>
    /// Ignored while already running. SetNeedMove and SetTargetMovePos both clear firing state
    /// before the steering behaviour gets the destination.
    /// </summary>
    public void MoveToSelectTarget()
    {
        if (selectAttackTarget != null && !currentAnimName.Equals("Run"))
        {
            PlayRun();
            SetNeedMove(false);
            SetTargetMovePos(selectAttackTarget.transform.position);
            cb.SetMovePos(selectAttackTarget.transform.position, false);
            detectPos = Vector3.zero;
            isMoveing = true;
        }
    }

    /// <summary>
    /// Looks for a walkable point on the circle around the target at the current distance. v3 is
    /// rotated again each try by a growing step, so candidates lie at 10°, 21°, 33°… from the
    /// starting bearing. Each is projected onto the terrain.
    /// </summary>
    public void MoveToFirePoint()
    {
        if (selectAttackTarget != null && emenyType.Equals(EmenyType.NONE) && !currentAnimName.Equals("Run"))
        {
            bool anyPoint = false;
            float angle = 10;
            Vector3 targetPoint = Vector3.zero;

            Vector3 v3 = this.transform.position - selectAttackTarget.position;
            float radio = v3.magnitude;
            v3 = v3.normalized;

            // The loop ends either on a walkable point or when the step reaches 360. After 350
            // failed tries the method returns without moving.
            while (!anyPoint)
            {
                v3 = Quaternion.AngleAxis(angle, Vector3.up) * v3;
                targetPoint = Common.GetTerrainSurfacePoint(selectAttackTarget.position + v3 * radio);

                if (cb.CanMove(targetPoint))
                {
                    anyPoint = true;
                    break;
                }
                else
                {
                    angle += 1;
                    // Giving up leaves all movement and animation state untouched.
                    if (angle >= 360)
                    {
                        return;
                    }
                }
            }

            PlayRun();
            SetNeedMove(false);
            SetTargetMovePos(targetPoint);
            cb.SetMovePos(targetPoint, false);
            detectPos = Vector3.zero;
            isMoveing = true;
        }
    }


    /// <summary>
    /// Goes idle only when there is no target, no move destination and nothing inside the Hit
    /// field, and only if not already idle. Target search is also re-enabled.
    /// </summary>
    public void Await()
    {
        if (selectAttackTarget == null && targetMovePos.Equals(Vector3.zero) && attackHit.InFieldObject.Count <= 0 && !currentAnimName.Equals("Idle"))
        {
            canFindEmney = true;
            PlayIdle();
        }       
    }

    public void FightToWarning()
    {
        if (!currentAnimName.Equals("Idle"))
        {
            PlayFireWarning();
        }
    }

    /// <summary>
    /// A unit that is itself the leader (compared by name) shows its blood bar and upper text.
    /// </summary>
    public void SetLeader(GameObject leader)
    {
        groupLeader = leader;
        if (gameObject.name.Equals(leader.name))
        {
            armyData.ShowBloodBar(true);
            armyData.ShowArmyUpperText(true);
        }
    }

    /// <summary>
    /// Every 0.1 s: a running unit whose position has not changed since the last check is treated
    /// as stuck. It drops its destination, plays the run-warning pose and may search again.
    /// </summary>
    private IEnumerator CheckNoMove()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (currentAnimName.Equals("Run"))
            {
                // preMovePos is zero outside the Run state. FindNextTargetPosition uses that zero
                // as its condition for leaders heading to a strong point.
                if (preMovePos.Equals(transform.position))
                {
                    PlayRunWarning();
                    preMovePos = Vector3.zero;
                    canFindEmney = true;
                    targetMovePos = Vector3.zero;
                    isMoveing = false;
                }
                else
                {
                    preMovePos = transform.position;
                }
            }
            else if (currentAnimName.Equals("Warning"))
            {
                // In Warning, search is re-enabled and an avoid point is dropped once no waypoint
                // remains.
                if (!canFindEmney)
                {
                    canFindEmney = true;
                }
                if (nextMovePoint.Equals(Vector3.zero) && !detectPos.Equals(Vector3.zero))
                {
                    detectPos = Vector3.zero;
                }
            }
            else
            {
                preMovePos = Vector3.zero;
            }
        }
    }

    public void EnableBehieve()
    {
        this.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = true;
    }

    public void DisableBehieve()
    {
        this.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
    }

    public bool CanMove()
    {
        return true;
    }
    /// <summary>
    /// Only accepts a new avoid point when none is pending, so repeated hits during one detour are
    /// ignored.
    /// </summary>
    public void HitUnit(Vector3 pos)
    {
        if (detectPos.Equals(Vector3.zero))
        {
            SetAvoidPosition(pos);
        }
    }

    /// <summary>
    /// Projects the point onto the terrain. If that is not walkable, the steering behaviour is
    /// asked for a walkable point near the original position.
    /// </summary>
    public void SetAvoidPosition(Vector3 pos)
    {
        detectPos = pos;
        detectPos = Common.GetTerrainSurfacePoint(detectPos);
        if (!cb.CanMove(detectPos))
        {
            detectPos = cb.FindCanMovePos(pos,false);
        }

        // Zero means no walkable point was found. A found point is used only within 3 units: it
        // becomes the next waypoint, firing is cleared and detection turns on. A farther point is
        // discarded.
        if (!detectPos.Equals(Vector3.zero))
        {
            if(Vector3.Distance(transform.position,detectPos) < 3)
            {
                nextMovePoint = detectPos;
                ClearFire();
                detectUnit.NeedDeteck(true);
            }
            else
            {
                detectPos = Vector3.zero;
            }
        }
    }

    public Vector3 DetectPos
    {
        get
        {
            return detectPos;
        }
    }

    /// <summary>
    /// Movement is delegated to the manager matching the unit's side, keyed by the army id as a
    /// string.
    /// </summary>
    private void SetNextTargetPosition(Vector3 pos)
    {
        if (armyData.isEmney)
        {
            EmenyManager.GetInstance().SetNeedMove(false, armyData.id.ToString(), 1);
            EmenyManager.GetInstance().MoveToTarget(pos, false, armyData.id.ToString(), 1);
        }
        else if (isFriendArmy)
        {
            FriendActorManager.GetInstance().SetNeedMove(false, armyData.id.ToString(), 1);
            FriendActorManager.GetInstance().MoveToTarget(pos, false, armyData.id.ToString(), 1);
        }
        else
        {
            ActorManager.GetInstance().SetNeedMove(false, armyData.id.ToString(), 1);
            ActorManager.GetInstance().MoveToTarget(pos, false, armyData.id.ToString(), 1);
        }
    }

    /// <summary>
    /// Enemy-only search. Among EmenyList entries within the field's outer radius of the field
    /// centre, the nearest one to the centre becomes the move target. The comparison uses squared
    /// distances, so outRadius 20 means s under 400.
    /// </summary>
    public bool FindFieldEmenyPosition()
    {
        if (!targetMovePos.Equals(Vector3.zero) || currentFNMPTime > 0)
        {
            return false;
        }
        // The one-second throttle is armed before searching, so it applies even when no target is
        // found.
        currentFNMPTime = 1;

        float tempDistance = float.PositiveInfinity;
        Transform inFieldObject = null;
        Field field = null;
        if (armyData.isEmney && armyData.fieldID != string.Empty)
        {
            field = EmenyManager.GetInstance().GetField(armyData.fieldID);
        }

        if (field != null)
        {
            for (int i = 0; i < EmenyList.Count; i++)
            {
                float s = (field.transform.position - EmenyList[i].transform.position).sqrMagnitude;
                // An entry qualifies only inside the outer radius and closer than the best entry
                // so far.
                if (Mathf.Pow(field.outRadius, 2) > s && s < tempDistance)
                {
                    tempDistance = s;
                    inFieldObject = EmenyList[i].transform;
                }
            }
        }

        if (inFieldObject != null)
        {
            SetNeedMove(false);
            SetTargetMovePos(inFieldObject.transform.position);
            cb.SetMovePos(inFieldObject.transform.position, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 寻找下一个目标位置
    /// </summary>
    public bool FindNextTargetPosition()
    {
        // Returns false while a destination is set or during the one-second throttle. It returns
        // true only after a move was started.
        if (!targetMovePos.Equals(Vector3.zero) || currentFNMPTime > 0)
        {
            return false;
        }
       
        Transform fieldTarget = null;

        // Units with isBack take the first EmenyList entry without arming the throttle.
        if (armyData.isBack)
        {
            if (EmenyList.Count > 0)
            {
                fieldTarget = EmenyList[0].transform;
            }
        }
        else 
        {
            currentFNMPTime = 1;
            float tempDistance = float.PositiveInfinity;
            List<GameObject> emenys = attackHit.GetAttackTargetList();
            if (emenys.Count > 0)
            {
                emenys.RemoveAll(f => f == null);
                if (emenys.Count > 0)
                {
                    fieldTarget = emenys[0].transform;
                    secondAttackTarget = emenys[0];
                }      
            }
            else
            {
                // tempDistance is never lowered, so the first entry with any finite distance is
                // taken and the loop breaks there.
                for (int i = 0; i < EmenyList.Count; i++)
                {
                    if ((EmenyList[i].transform.position - transform.position).sqrMagnitude < tempDistance)
                    {
                        fieldTarget = EmenyList[i].transform;
                        secondAttackTarget = EmenyList[i];
                        break;
                    }
                }
            }
        }

        if (fieldTarget != null)
        {
            // A leader moves its whole group through the side's manager. Any other unit steers
            // itself to the target.
            if (IsLeader())
            {
                SetNextTargetPosition(fieldTarget.transform.position);
            }
            else
            {
                SetNeedMove(false);
                SetTargetMovePos(fieldTarget.transform.position);
                cb.SetMovePos(fieldTarget.transform.position, false);
            }
            return true;
        }
        else
        {
            // With no target, only a leader looks for a place to advance. point starts at zero, so
            // += acts as assignment. Each source is used only while preMovePos is zero, that is,
            // while not currently running.
            if (IsLeader())
            {
                //没有目标，找寻前进攻击点
                Vector3 point = Vector3.zero;
                if (armyData.isEmney)
                {
                    if (EmenyManager.GetInstance().HasStrongPoint())
                    {
                        if (preMovePos.Equals(Vector3.zero))
                        {
                            point += EmenyManager.GetInstance().GetStrongPointPoint();
                        }
                    }
                    else
                    {
                        if (EmenyManager.GetInstance().Caption != null && preMovePos.Equals(Vector3.zero))
                        {
                            point += cb.FindCanMovePos(Common.GetTerrainSurfacePoint(EmenyManager.GetInstance().Caption.position),false);
                        }
                    }
                }
                else if (!isFriendArmy)
                {
                    if (ActorManager.GetInstance().HasStrongPoint() && preMovePos.Equals(Vector3.zero))
                    {
                        point += ActorManager.GetInstance().GetStrongPointPoint();
                    }
                }
                else
                {
                    if (FriendActorManager.GetInstance().HasStrongPoint() && preMovePos.Equals(Vector3.zero))
                    {
                        point += FriendActorManager.GetInstance().GetStrongPointPoint();
                    }
                }

                // A zero point means no source applied, so the method falls through and returns
                // false.
                if (!point.Equals(Vector3.zero))
                {
                    point = Common.GetTerrainSurfacePoint(point);
                    
                    SetNextTargetPosition(point);
                    return true;
                }
            }
        } 
        return false;
    }

    /// <summary>
    /// 增加敌人
    /// </summary>
    /// <param name="emeny"></param>
    public void AddEmney(GameObject emeny)
    {
        // Duplicates are ignored. Each new enemy is also registered with the Hit component.
        if (!EmenyList.Contains(emeny))
        {
            EmenyList.Add(emeny);
            attackHit.AddCanInFieldObject(emeny);
        }
    }

    /// <summary>
    /// 删除敌人
    /// </summary>
    /// <param name="enemy"></param>
    public void DeleteEmeny(GameObject enemy)
    {
        // Removes the enemy from this unit's list and from the Hit lists. Tracked targets are
        // matched by GameObject name rather than by reference.
        if (EmenyList.Contains(enemy))
        {
            EmenyList.Remove(enemy);
        }

        attackHit.DeleteTarget(enemy);
        attackHit.DeleteCanInFieldObject(enemy);

        //二级攻击和锁定中的敌人
        if (secondAttackTarget != null && secondAttackTarget.name.Equals(enemy.name))
        {
            // A detour toward the removed secondary target is abandoned only if the unit is
            // actually walking a waypoint.
            if (!nextMovePoint.Equals(Vector3.zero))
            {
                StopMove();
            }
            secondAttackTarget = null;
        }
        // Losing the locked target ends any burst and re-enables target search.
        if (selectAttackTarget != null && selectAttackTarget.name.Equals(enemy.name))
        {
            selectAttackTarget = null;
            if (arrow != null)
            {
                arrow.Reset();
            }
            StopFire();
            if (!nextMovePoint.Equals(Vector3.zero))
            {
                nextMovePoint = Vector3.zero;
            }
            canFindEmney = true;
        }
    }

    /// <summary>
    /// 清理所有敌人对象
    /// </summary>
    public void ClearEmeny()
    {
        // Same clean-up as DeleteEmeny for every listed enemy, but secondAttackTarget and movement
        // are left alone.
        for (int i = 0; i < EmenyList.Count; i++)
        {
            attackHit.DeleteTarget(EmenyList[i]);
            attackHit.DeleteCanInFieldObject(EmenyList[i]);

            if (selectAttackTarget != null && selectAttackTarget.name.Equals(EmenyList[i].name))
            {
                selectAttackTarget = null;
                if (arrow != null)
                {
                    arrow.Reset();
                }
                StopFire();
            }
        }

        EmenyList.Clear();
    }

    public void SetEmenyType(EmenyType eType)
    {
        emenyType = eType;
    }

    /// <summary>
    /// Clears every kind of pending destination and plays the warning pose. Firing state is not
    /// touched.
    /// </summary>
    public void StopMove()
    {
        wayPoints.Clear();
        targetMovePos = Vector3.zero;
        nextMovePoint = Vector3.zero;
        detectPos = Vector3.zero;
        isMoveing = false;

        PlayWarning();
    }

    /// <summary>
    /// Only acts during a burst. Resetting shootType to 0 makes the next Fire pick a new stance.
    /// </summary>
    public void StopFire()
    {
        if (inFiring)
        {
            PlayFireWarning();
            ClearFire();
            PlayAudio(false,false);
            shootType = 0;
        }
    }

    /// <summary>
    /// Resets the burst counters and the fire ring unconditionally. It does not start a cooldown or
    /// stop audio.
    /// </summary>
    public void ClearFire()
    {
        inFiring = false;
        ShowFireEffect(false);
        fireTimes = 0;
        deltaFireTime = 0;
        startFirstFire = false;

        if (huo != null)
        {
            huo.gameObject.SetActive(false);
        }
    }

    public bool InCD()
    {
        return inCD;
    }

    public void SetEnemyMaterial()
    {
        Body.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_IsEnemy", 1);
    }

    public void SetAttackHitUseCanInField()
    {
        attackHit.NEEDCANUSEINFIELDOBJECT = true;
    }

    /// <summary>
    /// The arrow is created even for enemies or a null target, but it is pointed at the target only
    /// for non-enemy units.
    /// </summary>
    public void SetSelectTarget(Transform target)
    {
        selectAttackTarget = target;
        if (arrow == null)
        {
            CreateArrow();
        }
        if (target != null && !armyData.isEmney)
        {
            arrow.SetTarget(selectAttackTarget.gameObject);
        }
    }

    /// <summary>
    /// The cloned arrow is parented at the unit's local origin, so it follows the unit.
    /// </summary>
    private void CreateArrow()
    {
        GameObject armyArrow = ResourceLoadManage.GetInstance().CloneResource(arrowPath, Vector3.zero, Quaternion.identity) as GameObject;
        armyArrow.transform.parent = transform;
        armyArrow.transform.localPosition = Vector3.zero;
        arrow = armyArrow.GetComponent<Arrow>();
        arrow.IsActor = true;
    }

    public Transform GetSelectTarget()
    {
        return selectAttackTarget;
    }

    public bool HasWayPoints()
    {
        return wayPoints.Count > 0 ? true : false;
    }

    public void SetCanFindEmeny(bool canFind)
    {
        canFindEmney = canFind;
    }

    //队长寻路并记录整个路径的点
    public void SetWayPoints(Vector3[] vecs)
    {
        // Ignored for dead units. The path is cleaned, each point is projected onto the terrain
        // and queued, and the first point is dequeued at once as the active waypoint.
        if (!armyData.isDie)
        {
            wayPoints.Clear();
            //处理路点
            List<Vector3> t = DealWithWayPoints(vecs);

            for (int i = 0; i < t.Count; i++)
            {
                wayPoints.Enqueue(Common.GetTerrainSurfacePoint(t[i]));
            }

            //设置下一个点
            nextMovePoint = GetNextPoint();
            
            SetRotateInfo(nextMovePoint);

            // For an ordered move, the locked target is dropped and target search stays off until
            // arrival or stuck detection turns it back on.
            if (needMove)
            {
                selectAttackTarget = null;
                canFindEmney = false;
                if (arrow != null)
                {
                    arrow.Reset();
                }
            }

            detectUnit.NeedDeteck(true);
            isMoveing = true;
        }
    }

    private GameObject secondAttackTarget;
    public List<Vector3> DealWithWayPoints(Vector3[] vecs)
    {
        List<Vector3> temVec = new List<Vector3>();
        // vecs must hold at least one element. A single non-zero point is returned as it is; a
        // single zero point goes through the general path below.
        if (vecs.Length < 2 && vecs[0] != Vector3.zero)
        {
            temVec.Add(vecs[0]);
            return temVec;
        }

        Vector3 temp = vecs[0];

        // The first point is dropped when the unit is already within 1 unit of it (squared
        // distance 1).
        if (Vector3.SqrMagnitude(transform.position - temp) > 1)
        {
            temVec.Add(temp);
        }

        for (int i = 1; i < vecs.Length; i ++)
        {
            if (i == vecs.Length - 1)
            {
                if (vecs.Length == 2)
                {
                    temVec.Add(vecs[1]);
                }
                else
                {
                    temVec.Add(vecs[i]);
                }
            }
            else
            {
                // Middle points within 1 unit of the last kept point are skipped; the last point
                // is always kept. Example: unit at origin, path (0.5,0,0),(1.2,0,0),(5,0,0) gives
                // [(5,0,0)], because the first is too close and the second is 0.7 from it.
                if ((vecs[i] - temp).magnitude < 1)
                {
                    continue;
                }
                temp = vecs[i];
                temVec.Add(temp);
            }
        }
       
        return temVec;
    }

    //设置贪婪模式下的最终目标位置
    public void SetTargetMovePos(Vector3 pos)
    {
        // Setting a destination cancels any pending avoid point and any burst.
        targetMovePos = pos;

        detectPos = Vector3.zero;

        StopFire();
    }

    public void SetNeedMove(bool move)
    {
        needMove = move;
        ClearFire();
    }

    /// <summary>
    /// Every assignment clears queued waypoints, even when the value is unchanged.
    /// </summary>
    public bool AutoFight
    {
        get 
        {
            return autoFight;
        }
        set
        {
            autoFight = value;
            wayPoints.Clear();
        }
    }

    /// <summary>
    /// 战争状态
    /// </summary>
    public void SetFireStatus()
    {
        // Moves a running or idle unit into the warning pose and drops its move destination.
        if (currentAnimName.Equals("Run") || currentAnimName.Equals("Idle"))
        {
            PlayWarning();
        }
        if (targetMovePos != Vector3.zero)
        {
            targetMovePos = Vector3.zero;
            isMoveing = false;
        }
    }


    /// <summary>
    /// 剩余的路径点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetNextPoint()
    {
        // Zero signals an empty queue; Move treats it as the end of the path.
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
    /// <summary>
    /// 更新当前位置的目标点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetNextMovePoint()
    {
        return nextMovePoint;
    }
    //是否有阻挡
    public bool CanAttack(Transform target)
    {
        // Blocked only when an Obstacle-layer hit lies nearer than the target. The ray starts at
        // the unit's height. It aims at the same height for player units and at the pivot for
        // others, and reaches only armyData.distance, so targets beyond that range count as not
        // blocked.
        int type = Common.GetUnitType(target);
        float dis = 0;

        Vector3 pos = transform.position + new Vector3(0, height, 0);
        Vector3 nextTargetPos = target.position;
        if (type == (int)UnitType.PLAYER)
        {
            dis = Common.GetTargetPointDistanceSqr(transform, target.position, height, height);
            nextTargetPos += new Vector3(0, height, 0);
        }
        else
        {
            dis = Common.GetTargetPointDistanceSqr(transform, target.position, height, 0);
        }

        Ray myRay = new Ray(pos, (nextTargetPos - pos).normalized);
        RaycastHit hit;
        // Compares squared lengths: the helper's squared distance to the target against the
        // squared distance to the hit point.
        if(Physics.Raycast(myRay,out hit, armyData.distance,1 << LayerMask.NameToLayer("Obstacle")))
        {
            if((hit.point - pos).sqrMagnitude < dis)
            {
                return false;
            }
            return true;
        }

        return true;
    }

    /// <summary>
    /// 查询周边的敌人
    /// </summary>
    public bool FindEmeny()
    {
        //发现敌方后停止移动，如果已经发现的敌人死亡的情况下也要重新查找移动
        if (canFindEmney && currentFETime <= 0)
        {
            // Each search drops the previous target first, so a dead or lost target never lingers.
            selectAttackTarget = null;

            if (arrow != null)
            {
                arrow.Reset();
            }

            //降低查询频率-1秒
            currentFETime = findEmneyDeltaTime;

            List<GameObject> emenys = attackHit.GetAttackTargetList();
            emenys.RemoveAll(a => a == null);
            List<GameObject> outDisEmenys = null;
            foreach (var item in emenys)
            {
                if (item != null)
                {
                    //最近距离以上的加入另一个列表中
                    float dis = (transform.position - item.transform.position).sqrMagnitude;
                    // Targets beyond attack distance (compared squared) are set aside for chasing.
                    // A target in range must be at least 1 unit away and in line of sight to be
                    // chosen.
                    if (dis > Mathf.Pow(armyData.distance, 2))
                    {
                        if (outDisEmenys == null)
                        {
                            outDisEmenys = new List<GameObject>();
                        }
                        outDisEmenys.Add(item);
                    }
                    else if (dis >= 1 && CanAttack(item.transform))
                    {
                        // The first in-range, visible target wins. A running unit is redirected
                        // onto it.
                        SetSelectTarget(item.transform);
                        if (currentAnimName.Equals("Run"))
                        {
                            SetNeedMove(false);
                            SetTargetMovePos(selectAttackTarget.transform.position);
                            cb.SetMovePos(selectAttackTarget.transform.position,false);
                        }
                        if (!armyData.isEmney)
                        {
                            arrow.SetTarget(selectAttackTarget.gameObject);
                        }
                        break;
                    }
                }
            }

            // DEFENSE units never chase. Other units lock the first out-of-range target and move
            // toward it, then return at once.
            if (selectAttackTarget == null && !emenyType.Equals(EmenyType.DEFENSE) && outDisEmenys != null)
            {
                foreach (var item in outDisEmenys)
                {
                    SetSelectTarget(item.transform);
                    if (!armyData.isEmney && arrow != null)
                    {
                        arrow.SetTarget(selectAttackTarget.gameObject);
                    }
                    if (currentAnimName.Equals("Run"))
                    {
                        SetNeedMove(false);
                        SetTargetMovePos(selectAttackTarget.transform.position);
                        cb.SetMovePos(selectAttackTarget.transform.position, false);
                    }
                    else
                    {
                        MoveToSelectTarget();
                    }
                    outDisEmenys.Clear();
                    return true;
                }
            }

            if (outDisEmenys != null)
            {
                outDisEmenys.Clear();
            }

            // An in-range target resets burst state so Fire can start a fresh burst. Returning
            // true tells the caller a target was found.
            if (selectAttackTarget != null)
            {
                ClearFire();
                return true;
            }
        }    
        return false;
    }

    /// <summary>
    /// Matching is by name, like DeleteEmeny.
    /// </summary>
    public void ClearTarget(Transform target)
    {
        if (selectAttackTarget != null && selectAttackTarget.name.Equals(target.name))
        {
            selectAttackTarget = null;
            if (arrow != null)
            {
                arrow.Reset();
            }
        }
    }

    /// <summary>
    /// 调整自己面向 目标位置
    /// </summary>
    public void FaceToFireTarget()
    {
        // Converts the direction to local space, so atan2(x, z) is the signed yaw needed. Example:
        // local (1,0,1) gives 45°. The turn is applied in one step.
        if (selectAttackTarget != null)
        {
            Vector3 relativePos = (selectAttackTarget.transform.position - transform.position);

            Vector3 relative = transform.InverseTransformDirection(relativePos);
            float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;

            transform.Rotate(Vector3.up, angle, Space.Self);
        }
    }

    /// <summary>
    /// 调整自己面向 目标位置
    /// </summary>
    /// <returns>
    /// 调整后返回1，以便于设置调整后的动画移动
    /// </returns>
    public int FaceToSelectTarget()
    {
        // Returns 1 once aimed (within ±3° for paratrooper targets, ±5° otherwise), 0 after a
        // partial turn, and -1 when there is no target or it has no ArmyData.
        if (selectAttackTarget != null)
        {
            Vector3 relativePos = (selectAttackTarget.transform.position - transform.position);

            Vector3 relative = transform.InverseTransformDirection(relativePos);
            float angle = Mathf.Rad2Deg * Mathf.Atan2(relative.x, relative.z);

            ArmyData targetAD = selectAttackTarget.gameObject.GetComponent<ArmyData>();
            if (targetAD != null)
            {
                if (targetAD.armyType == (int)ArmyBigType.ParatrooperType)  //士兵
                {
                    if (angle > -3 && angle < 3)
                    {
                        return 1;
                    }
                }
                else
                {
                    if (angle > -5 && angle < 5)
                    {
                        return 1;
                    }
                }

                // Step = half the angle ×25×deltaTime, clamped to ±45° with at least 0.5°
                // magnitude. Example: 40° at deltaTime 0.02 gives 10°; 4° gives 1°.
                float low = Mathf.Clamp((angle / 2) * 25 * Time.deltaTime, -45, 45);
                if (low > 0)
                {
                    if (low < 0.5f)
                    {
                        low = 0.5f;
                    }
                }
                else
                {
                    if (low > -0.5f)
                    {
                        low = -0.5f;
                    }
                }
                transform.Rotate(Vector3.up, low, Space.Self);

                return 0;
            }
        }

        return -1;
    }


    /// <summary>
    /// Turn time is angle/360×0.1 s, so 180° gets 0.05 s. Time advances a fixed 0.033 per frame, so
    /// that turn finishes in two frames whatever the frame rate. It tracks nextMovePoint live, not
    /// targetRotate.
    /// </summary>
    public IEnumerator RoateActor()
    {
        elapseRotateTime = 0;
        float angle = Quaternion.Angle(startRotate, targetRotate);
        // startRotate and targetRotate are used only to size this duration.
        float time = angle / 360 * rotateSpeed;
        while (needRotate)
        {
            elapseRotateTime += 0.033f;  //每帧增加时间
            float p = Mathf.InverseLerp(0, time, elapseRotateTime);

            Quaternion Q = Quaternion.LookRotation(nextMovePoint - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, Q, p);
            if (elapseRotateTime >= time)
            {
                needRotate = false;
            }
            yield return 1;
        }
    }

    /// <summary>
    /// Flattens the point to the unit's height, so the turn is around the vertical axis only. A
    /// point at the unit's own position is ignored.
    /// </summary>
    public void SetRotateInfo(Vector3 pos)
    {
        startRotate = transform.rotation;

        pos.y = transform.position.y;

        if (!pos.Equals(transform.position))
        {
            targetRotate = Quaternion.LookRotation(pos - transform.position);

            // While a turn is running, later calls only update the stored rotations; the running
            // coroutine keeps its duration and follows the new nextMovePoint.
            if (!needRotate)
            {
                needRotate = true;
                StartCoroutine(RoateActor());
            }
        }
    }

    /// <summary>
    /// Steps the unit one frame toward nextMovePoint, advancing through the queue, avoid points and
    /// the final destination. A zero nextMovePoint with a destination set does nothing here.
    /// </summary>
    public void Move()
	{
        if (!nextMovePoint.Equals(Vector3.zero))
        {
            float dis = Common.GetTargetPointDistanceSqr(transform, nextMovePoint, 0, 0);
            
            // Arrival uses squared distance, so rotateSpeed 0.1 means within about 0.32 units.
            if (dis < rotateSpeed)
            {
                //位置对齐
                if (steadInCanMovePos)
                {
                    transform.position = nextMovePoint;
                }

                //如果是目标点，找到下一个目标点
                if (!detectPos.Equals(Vector3.zero) && detectPos.Equals(nextMovePoint))
                {
                    // Reaching an avoid point either hands the saved destination to the steering
                    // behaviour or, with none, ends movement and re-enables search.
                    detectPos = Vector3.zero;
                    if (!targetMovePos.Equals(Vector3.zero))
                    {
                        wayPoints.Clear();
                        //导航到预设置的点
                        cb.SetMovePos(targetMovePos, false);

                        detectUnit.NeedDeteck(false);
                        nextMovePoint = Vector3.zero;
                    }
                    else
                    {
                        canFindEmney = true;
                        detectUnit.NeedDeteck(false);
                        isMoveing = false;
                    }
                    return;
                }

                // When the queue is empty but the destination is still more than 1 unit away, the
                // steering behaviour takes over for the rest.
                nextMovePoint = GetNextPoint();
                if (nextMovePoint.Equals(Vector3.zero) && !targetMovePos.Equals(Vector3.zero) && Vector3.Distance(targetMovePos, transform.position) > 1)
                {
                    cb.SetMovePos(targetMovePos,false);
                    return;
                }
                if (!nextMovePoint.Equals(Vector3.zero))
                {
                    SetRotateInfo(nextMovePoint);
                }
            }

            if(!nextMovePoint.Equals(Vector3.zero))
            {
                // A detour direction from DetectUnit is followed at half speed and then consumed.
                // Its point becomes the new avoid point; this branch does not snap to terrain.
                if (detectUnit.Dir != Vector3.zero)
                {
                    Quaternion Q = Quaternion.LookRotation(detectUnit.Dir - transform.position);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Q, 5 * Time.deltaTime);
                    transform.position += transform.forward * Time.deltaTime * armyData.speed * 0.5f;
                    SetAvoidPosition(Common.GetTerrainSurfacePoint(detectUnit.Dir));
                    detectUnit.Dir = Vector3.zero;
                }
                else
                {
                    // Normal step at full speed, then snapped onto the terrain surface.
                    Quaternion Q = Quaternion.LookRotation(nextMovePoint - transform.position);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Q, 5 * Time.deltaTime);
                    transform.position +=  transform.forward * Time.deltaTime * armyData.speed;
                    transform.position = Common.GetTerrainSurfacePoint(transform.position);
                }

                if (!currentAnimName.Equals("Run"))
                {
                    PlayRun();  
                    isMoveing = true;
                }

                actorAmination.NeedAnimRun();
            }
            else
            {
                // The path ran out, so the destination is cleared and the unit may search again.
                targetMovePos = Vector3.zero;
                canFindEmney = true;
                detectUnit.NeedDeteck(false);
                isMoveing = false;
            }
        }
        else if (targetMovePos.Equals(Vector3.zero))
        {
            // Nothing queued and no destination: reset to a searchable, non-moving state.
            nextMovePoint = Vector3.zero;
            canFindEmney = true;
            detectUnit.NeedDeteck(false);
            isMoveing = false;
        }
	}

    /// <summary>
    /// Stored as a full resource path for ShowDestoryModel.
    /// </summary>
    public void SetDestoryModelName(string name)
    {
        destoryModelName = deadModelPath + name;
    }

    /// <summary>
    /// The spawned wreck removes itself through DestoryObject after 25 s.
    /// </summary>
    private void ShowDestoryModel()
    {
        GameObject pfDestory = ResourceLoadManage.GetInstance().CloneResource(destoryModelName, transform.position, Quaternion.identity) as GameObject;
        if (pfDestory != null)
        {
            DestoryObject des = pfDestory.AddComponent<DestoryObject>();
            des.destoryTime = 25;
        }
    }

    /// <summary>
    /// Waits 25 s, sinks the body about 1 unit over one second, then deactivates the object.
    /// </summary>
    private IEnumerator UnShowDieActor()
    {
        yield return new WaitForSeconds(25);
        float time = 0;
        //下降一米消失
        while (time < 1)
        {
            transform.Translate(Vector3.down * 1 * Time.deltaTime);
            time += Time.deltaTime;
            yield return 1;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A normal death keeps the body visible: it plays the animation, disables the AI and collider,
    /// then sinks. Any other type swaps in the wreck model and hides the unit at once.
    /// </summary>
    public void Die(int dieType)
    {
        ShowFireEffect(false);
        if (dieType == (int)global::Die.DieType.DIE)
        {
            PlayDie();
            DisableBehieve();
            GetComponent<BoxCollider>().enabled = false;
            StartCoroutine(UnShowDieActor());
        }
        else
        {
            ShowDestoryModel();
            DisableBehieve();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 离开战斗区域
    /// </summary>
    /// <returns></returns>
    public bool OutField()
    { 
        // Only in PVE and PVEPATA levels. Player units use the player field and enemies use their
        // assigned field.
        Field field = null;

        if (FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVE) || FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVEPATA))
        {
            if (!armyData.isEmney)
            {
                field = ActorManager.GetInstance().GetField();
            }
            else if (armyData.fieldID != string.Empty)
            {
                field = EmenyManager.GetInstance().GetField(armyData.fieldID);
            }

            if (field != null)
            {
                Vector3 c = field.gameObject.transform.position;
                // Predicts next frame's position, one speed step ahead along the facing.
                Vector3 foreward = transform.position + transform.forward * armyData.speed * Time.deltaTime;
                float s = (foreward - c).sqrMagnitude;
                // Near the edge when the squared distance reaches (interRadius−1)². Example:
                // interRadius 30 gives 841. Only then is a destination outside the field
                // cancelled.
                if (s >= Mathf.Pow(field.interRadius - 1, 2))//快要出界
                {
                    if (!field.PointInTheField(targetMovePos))
                    {
                        StopMove();
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }

        }
        return false;
    }

    /// <summary>
    /// Counter-attack for idle, non-friend units that have no target and nothing in their field.
    /// Player units also pass the attacker to their Army.
    /// </summary>
    public void StrikeBack(GameObject target)
    {
        if (!isFriendArmy && selectAttackTarget == null && currentAnimName.Equals("Idle") && attackHit.InFieldObject.Count <= 0)
        {
            selectAttackTarget = target.transform;
            MoveToSelectTarget();
            if (!armyData.isEmney)
            {
                if (arrow != null)
                {
                    arrow.SetTarget(selectAttackTarget.gameObject);
                }
                Army friendArmy = ActorManager.GetInstance().GetArmy((armyData.id).ToString());
                friendArmy.AddAttackTarget(target);
            }        
        }
    }

    /// <summary>
    /// Adds the target to the Hit component's target list unless it is already the locked target or
    /// already in the list.
    /// </summary>
    public void AddAttackTarget(GameObject target)
    {
        if (target != null && selectAttackTarget != target.transform)
        {
            List<GameObject> loaderTargets = attackHit.GetAttackTargetList();
            loaderTargets.RemoveAll(a => a == null);
            if (!loaderTargets.Contains(target))
            {
                loaderTargets.Add(target);
            }
        }    
    }

    /// <summary>
    /// Only Player-tagged units register, and only when an AutoFightManager instance exists.
    /// </summary>
    public void SetAutoFight()
    {
        if (tag.Equals("Player") && AutoFightManager.GetInstance() != null)
        {
            AutoFightManager.GetInstance().AddArmy(gameObject);
        }
    }
    #endregion
}
