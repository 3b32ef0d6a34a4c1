/*
 * Drives one unit in a networked PVP battle: it moves the unit along queued waypoints, picks and
 * tracks an attack target, fires timed bursts followed by a cooldown, and plays the matching
 * animations, sounds and death effects. Most local decisions (enemy found, target picked, detour,
 * path) are sent as orders through PVPSystem. The SetNet* methods apply received orders, and
 * gliding corrects a position that is more than 3 units off. Update runs the cooldown and burst
 * timers, while Move is not a Unity message and must be called every frame by whatever drives the
 * unit. A zero vector in the move fields means "none", and the currentAnimName string is shared
 * state that gates firing and movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PVPActor : MonoBehaviour
{
	public enum EmenyType
	{
		NONE,
		ATTACK
	}

	private readonly string deadModelPath = "Art/Prefab/Soliders/DieSoliders/";

	private readonly string arrowPath = "Art/Prefab/Effect/arrow";

	/// <summary>
	/// Added to the aim height when shooting at a target whose armyType is 1.
	/// </summary>
	private readonly float actorOffsetHeight = 0.96f;

	/// <summary>
	/// Length in seconds of the body glow pulse: 0.2 s up to double brightness, then back down.
	/// </summary>
	private readonly float selectEffectTime = 0.4f;

	/// <summary>
	/// Also reused as the rotation duration per 360 degrees, the fire-flash delay and the squared
	/// arrival distance in Move.
	/// </summary>
	private readonly float rotateSpeed = 0.1f;

	private readonly float findEmneyDeltaTime = 1f;

	private readonly float findNextMovePositionDeltaTime = 1f;

	/// <summary>
	/// An enemy leader only heads for the strong point when it is farther away than this.
	/// </summary>
	private readonly float MaxFindStrongPointDistance = 4f;

	/// <summary>
	/// Points still to visit. Move and GetNextPoint consume it from the front.
	/// </summary>
	public Queue<Vector3> wayPoints;

	public ArmyData armyData;

	/// <summary>
	/// Point currently walked toward; Vector3.zero means there is no current point.
	/// </summary>
	public Vector3 nextMovePoint;

	public EmenyType emenyType;

	public int attackTypeNumber;

	public string destoryModelName;

	public DetectUnit detectUnit;

	public bool autoFight;

	public Transform selectAttackTarget;

	/// <summary>
	/// Final destination of an own path-finding move; zero when none. Move retries path-finding
	/// toward it when the queue runs out early.
	/// </summary>
	public Vector3 targetMovePos;

	/// <summary>
	/// Detour point set by an avoidance move; Move recognises arrival there and resumes toward
	/// targetMovePos.
	/// </summary>
	public Vector3 detectPos;

	public List<GameObject> EmenyList;

	/// <summary>
	/// Shots fired in the current burst; the burst ends once it reaches armyData.attackTimes.
	/// </summary>
	public int fireTimes;

	public string attackAudioName;

	public bool isFriendArmy;

	public GameObject Body;

	public bool inCD;

	public string currentAnimName;

	public string nextAnimName;

	public bool inFiring;

	/// <summary>
	/// Set by StartFire; until then a firing unit holds its shots.
	/// </summary>
	public bool startFirstFire;

	protected Transform fireAttack;

	protected bool needMove;

	protected Hit attackHit;

	protected SphereCollider hit;

	protected Vector3 bornPoint;

	protected float cdTime;

	protected bool moveNextPointOnce;

	protected ActorAmination actorAmination;

	protected GameObject groupLeader;

	protected GameObject fireEffect;

	protected Vector3 preMovePos;

	private bool needAction;

	private float firingTime;

	private float deltaFireTime;

	private float height;

	private Transform huo;

	private int shootType;

	private GameObject selectDecal1;

	private GameObject selectDecal2;

	private AudioSource audioSource;

	private float currShowSelectEffectTime;

	private bool isShowSelectEffect;

	private Material bodyMaterial;

	private float elapseRotateTime;

	private Quaternion startRotate;

	private Quaternion targetRotate;

	private bool needRotate;

	/// <summary>
	/// Countdown limiting FindEmeny to one search per second.
	/// </summary>
	private float currentFETime;

	/// <summary>
	/// Countdown limiting FindNextTargetPosition to one search per second.
	/// </summary>
	private float currentFNMPTime;

	private Arrow arrow;

	private bool isMoveing;

	/// <summary>
	/// A puppet sends no network orders of its own and, in Move, only follows its queued points.
	/// </summary>
	private bool isPuppet;

	private bool isSyn;

	/// <summary>
	/// Target of the position-correction glide; zero when no glide is running.
	/// </summary>
	private Vector3 synMovePosition = Vector3.zero;

	private Vector3 startSynPosition = Vector3.zero;

	private float synTime;

	private float startPower;

	public bool canFindEmney = true;

	/// <summary>
	/// Counts path-finding retries toward the same targetMovePos in Move.
	/// </summary>
	private int findCount;

	private Vector3 preFindMovePosition = Vector3.zero;

	private Apex.Steering.Behaviours.CustemBehaviour cb;

	private static System.Predicate<GameObject> tf;

	/// <summary>
	/// Child objects are looked up by name and dereferenced at once, so Hit, Torus001, Torus002,
	/// DetectUnit and Body must exist on the prefab.
	/// </summary>
	private void Awake()
	{
		currentAnimName = "Idle";
		groupLeader = null;
		selectAttackTarget = null;
		moveNextPointOnce = false;
		wayPoints = new Queue<Vector3>();
		detectPos = Vector3.zero;
		attackTypeNumber = 2;
		inFiring = false;
		startFirstFire = false;
		deltaFireTime = 0f;
		fireTimes = 0;
		hit = Common.GetChild(base.transform, "Hit").gameObject.GetComponent<SphereCollider>();
		attackHit = Common.GetChild(base.transform, "Hit").gameObject.GetComponent<Hit>();
		EmenyList = new List<GameObject>();
		selectDecal1 = Common.GetChild(base.transform, "Torus001").gameObject;
		selectDecal2 = Common.GetChild(base.transform, "Torus002").gameObject;
		detectUnit = Common.GetChild(base.transform, "DetectUnit").gameObject.GetComponent<DetectUnit>();
		audioSource = GetComponent<AudioSource>();
		Body = Common.GetChild(base.transform, "Body").gameObject;
		// Reading .material gives this renderer its own material, so the glow pulse only changes
		// this unit.
		bodyMaterial = Body.gameObject.GetComponent<SkinnedMeshRenderer>().material;
		actorAmination = GetComponent<ActorAmination>();
	}

	private void Start()
	{
		targetMovePos = Vector3.zero;
		fireAttack = Common.GetChild(base.transform, "FireAttack");
		// SlightLight is optional and null-checked; ShowFireEffect skips it when it is absent.
		Transform child = Common.GetChild(base.transform, "SlightLight");
		if (child != null)
		{
			fireEffect = child.gameObject;
		}
		huo = Common.GetChild(base.transform, "Huo");
		// The local height of the child named after this object becomes the eye height that
		// CanAttack casts from.
		height = Common.GetChild(base.transform, base.gameObject.name).localPosition.y;
		// The baseline glow that the selection pulse starts from and returns to.
		startPower = bodyMaterial.GetFloat("_Power");
		cb = GetComponent<Apex.Steering.Behaviours.CustemBehaviour>();
	}

	public Apex.Steering.Behaviours.CustemBehaviour GetCustemBehaviour()
	{
		return cb;
	}

	public bool Puppet
	{
		get
		{
			return isPuppet;
		}
		set
		{
			isPuppet = value;
		}
	}

	public bool IsSyn
	{
		get
		{
			return isSyn;
		}
	}

	public float CDTime
	{
		get
		{
			return cdTime;
		}
	}

	public void Mute(bool mute)
	{
		audioSource.mute = mute;
	}

	public void SetVolume(float volume)
	{
		audioSource.volume = volume;
	}

	public bool NeedMove
	{
		get
		{
			return needMove;
		}
	}

	/// <summary>
	/// Leadership is decided by name, so two units with the same name would both count as leader.
	/// </summary>
	public bool IsLeader()
	{
		if (groupLeader != null && groupLeader.name.Equals(base.gameObject.name))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resetting the timer while the pulse runs restarts it without starting a second coroutine.
	/// </summary>
	public void StartSelectEffect()
	{
		currShowSelectEffectTime = 0f;
		if (!isShowSelectEffect)
		{
			isShowSelectEffect = true;
			StartCoroutine(ShowSelectEffect());
		}
	}

	/// <summary>
	/// Example with startPower 1: at 0.1 s the power is 1.5, at 0.2 s it is 2, and by 0.4 s it is
	/// back to 1, where the loop ends.
	/// </summary>
	private IEnumerator ShowSelectEffect()
	{
		while (currShowSelectEffectTime <= selectEffectTime)
		{
			float p = 0f;
			if (currShowSelectEffectTime < 0.2f)
			{
				p = Mathf.InverseLerp(0f, 0.2f, currShowSelectEffectTime);
				float value = Mathf.Lerp(startPower, startPower * 2f, p);
				bodyMaterial.SetFloat("_Power", value);
			}
			else
			{
				p = Mathf.InverseLerp(0.2f, selectEffectTime, currShowSelectEffectTime);
				float value = Mathf.Lerp(startPower * 2f, startPower, p);
				bodyMaterial.SetFloat("_Power", value);
			}
			currShowSelectEffectTime += Time.deltaTime;
			yield return new WaitForSeconds(RealTime.deltaTime);
		}
		currShowSelectEffectTime = 0f;
		isShowSelectEffect = false;
	}

	public string AttackAudioName
	{
		get
		{
			return attackAudioName;
		}
		set
		{
			attackAudioName = value;
		}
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
		// Only the player's own units (neither enemy nor friend) have a target arrow.
		if (arrow != null && !armyData.isEmney && !armyData.isFriend)
		{
			arrow.ShowArrow(show);
		}
	}

	/// <summary>
	/// Casts straight down from height 50 over 100 units at the unit's x and z. The result is true
	/// when any Obstacle-layer collider lies in that column.
	/// </summary>
	public bool InObstacle()
	{
		int mask = 1 << LayerMask.NameToLayer("Obstacle");
		Vector3 direction = Vector3.down;
		Vector3 origin = new Vector3(base.transform.position.x, 50f, base.transform.position.z);
		RaycastHit hitInfo;
		if (Physics.Raycast(origin, direction, out hitInfo, 100f, mask))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Must run before firing, because Update and Shoot read armyData. Hit radius example with
	/// distance 5: 10 in challenge mode or for own units, and 7.1 for enemies. On the host, enemies
	/// also switch to auto fight.
	/// </summary>
	public void ResetArmyData()
	{
		armyData = GetComponent<ArmyData>();
		firingTime = (float)armyData.attackContinueTime;
		deltaFireTime = 0f;
		if (PVPSystem.GetInstance().pvpType.Equals(PVPSystem.PVPType.PVPCHELLENGE))
		{
			hit.radius = armyData.distance * 2f;
		}
		else if (armyData.isEmney)
		{
			if (PVPSystem.GetInstance().IsHost)
			{
				AutoFight = true;
			}
			hit.radius = armyData.distance * 1.42f;
		}
		else
		{
			hit.radius = armyData.distance * 2f;
		}
	}

	public bool AutoFight
	{
		get
		{
			return autoFight;
		}
		set
		{
			autoFight = value;
		}
	}

	/// <summary>
	/// Turns the muzzle flash off 0.1 s after the last shot of a burst.
	/// </summary>
	private IEnumerator StopSlightEffect()
	{
		yield return new WaitForSeconds(rotateSpeed);
		ShowFireEffect(false);
	}

	private void ShowFireEffect(bool bShow)
	{
		if (fireEffect != null)
		{
			fireEffect.SetActive(bShow);
		}
	}

	/// <summary>
	/// The cooldown counts down first, so a burst ending this frame starts a full cooldown that
	/// begins ticking on the next frame.
	/// </summary>
	private void Update()
	{
		if (inCD)
		{
			cdTime -= Time.deltaTime;
			if (cdTime <= 0f)
			{
				inCD = false;
			}
		}
		if (inFiring)
		{
			// With attackTimes 0 the burst ends on its first frame, so the interval division below
			// is never reached.
			if (fireTimes >= armyData.attackTimes)
			{
				StartCoroutine(StopSlightEffect());
				inFiring = false;
				inCD = true;
				cdTime = armyData.cd;
				fireTimes = 0;
				deltaFireTime = 0f;
				startFirstFire = false;
				if (huo != null)
				{
					huo.gameObject.SetActive(false);
				}
				if (audioSource.loop)
				{
					PlayAudio(false, false);
				}
			}
			else if (startFirstFire)
			{
				// deltaFireTime starts at 0, so the first shot fires on the first frame after
				// StartFire. Example: attackContinueTime 3 and attackTimes 6 give one shot every
				// 0.5 s, then cooldown.
				deltaFireTime -= Time.deltaTime;
				if (deltaFireTime <= 0f)
				{
					Shoot(fireTimes + 1);
					deltaFireTime = firingTime / (float)armyData.attackTimes;
					nextMovePoint = Vector3.zero;
				}
			}
		}
		if (currentFETime > 0f)
		{
			currentFETime -= Time.deltaTime;
		}
		if (currentFNMPTime > 0f)
		{
			currentFNMPTime -= Time.deltaTime;
		}
	}

	public bool IsFiring()
	{
		return inFiring;
	}

	/// <summary>
	/// Does nothing unless SetNetFire has already set inFiring. Sub-types 7 to 10 get looping
	/// attack audio, others a single play; sub-type 10 also shows the Huo child.
	/// </summary>
	public void StartFire()
	{
		if (inFiring)
		{
			startFirstFire = true;
			if (armyData.subArmyType == 10 && huo != null)
			{
				huo.gameObject.SetActive(true);
			}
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
	/// shootTime is the shot number within the burst. fireTimes increases even when there is no
	/// target, so the burst still ends on schedule.
	/// </summary>
	public void Shoot(int shootTime)
	{
		if (armyData.subArmyType == 9)
		{
			ShowFireEffect(true);
			if (selectAttackTarget != null)
			{
				BulletManager.GetInstance().CreateBullet(BULLETTYPE.RMB, base.gameObject, fireAttack.transform.position, fireAttack.transform.rotation, selectAttackTarget.position, 1);
			}
		}
		else if (armyData.subArmyType == 10)
		{
			if (selectAttackTarget != null)
			{
				BulletManager.GetInstance().CreateBullet(BULLETTYPE.FIRE, base.gameObject, fireAttack.transform.position, fireAttack.transform.rotation, selectAttackTarget.position, shootTime);
			}
		}
		else
		{
			ShowFireEffect(true);
			if (selectAttackTarget != null)
			{
				ArmyData targetData = selectAttackTarget.GetComponent<ArmyData>();
				Vector3 position = selectAttackTarget.position;
				// Random.Range with int bounds returns 1 to 9, so values 1, 2 and 3 make a miss:
				// one shot in three. A miss is turned up to 4 degrees sideways around the vertical
				// axis.
				bool missShot = Random.Range(1, 10) < 4;
				Quaternion rotation = Quaternion.identity;
				if (missShot)
				{
					float angle = Random.Range(-4f, 4f);
					Vector3 direction = position - fireAttack.transform.position;
					direction = Quaternion.AngleAxis(angle, Vector3.up) * direction;
					rotation = Quaternion.LookRotation(direction);
				}
				else
				{
					if (targetData.armyType == 1)
					{
						position.y += actorOffsetHeight;
					}
					Vector3 direction2 = position - fireAttack.transform.position;
					rotation = Quaternion.LookRotation(direction2);
				}
				// The rotation carries the aim; the target's position is passed unchanged.
				BulletManager.GetInstance().CreateBullet(BULLETTYPE.BULLET, base.gameObject, fireAttack.transform.position, rotation, selectAttackTarget.position, shootTime);
			}
		}
		fireTimes++;
	}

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

	public bool InCD()
	{
		return inCD;
	}

	/// <summary>
	/// A cooldown starts only if a burst was running, so calling this on an idle unit does not
	/// block its next attack.
	/// </summary>
	public void ClearFire()
	{
		if (inFiring)
		{
			inCD = true;
			cdTime = armyData.cd;
		}
		inFiring = false;
		ShowFireEffect(false);
		fireTimes = 0;
		deltaFireTime = 0f;
		startFirstFire = false;
		if (huo != null)
		{
			huo.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Every change of move mode cancels any burst, which starts a cooldown if the unit was firing.
	/// </summary>
	public void SetNeedMove(bool move)
	{
		needMove = move;
		ClearFire();
	}

	/// <summary>
	/// Puts a running or idle unit into the warning pose and drops any pending path-finding
	/// destination, so the unit holds still to shoot.
	/// </summary>
	public void SetFireStatus()
	{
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
	/// Thins a path: the first point is kept only if it is more than 1 unit from the unit, middle
	/// points closer than 1 unit to the last kept point are dropped, and the last point is always
	/// kept. Example with the unit at the origin and points x = 0.5, 1, 3, 3.5: the result is 3 and
	/// 3.5. Fewer than 2 points give an empty list.
	/// </summary>
	public List<Vector3> DealWithWayPoints(Vector3[] vecs)
	{
		List<Vector3> list = new List<Vector3>();
		if (vecs.Length < 2)
		{
			return list;
		}
		Vector3 lastPoint = vecs[0];
		if (Vector3.SqrMagnitude(base.transform.position - lastPoint) > 1f)
		{
			list.Add(lastPoint);
		}
		for (int i = 1; i < vecs.Length; i++)
		{
			if (i == vecs.Length - 1)
			{
				if (vecs.Length == 2)
				{
					list.Add(vecs[1]);
				}
				else
				{
					list.Add(vecs[i]);
				}
				continue;
			}
			// lastPoint starts at vecs[0] even when that point was not kept, so spacing is
			// measured from it.
			float magnitude = (vecs[i] - lastPoint).magnitude;
			if (!(magnitude < 1f))
			{
				lastPoint = vecs[i];
				list.Add(lastPoint);
			}
		}
		return list;
	}

	/// <summary>
	/// When needMove is set (a forced move) the attack target is dropped; otherwise the unit keeps
	/// its target while walking.
	/// </summary>
	public void SetTargetMovePos(Vector3 pos)
	{
		targetMovePos = pos;
		detectPos = Vector3.zero;
		StopFire();
		if (needMove)
		{
			selectAttackTarget = null;
		}
	}

	/// <summary>
	/// Unlike ClearFire, this also plays the warning pose, stops audio and clears the shoot type,
	/// so the next burst picks a fresh one.
	/// </summary>
	public void StopFire()
	{
		if (inFiring)
		{
			PlayFireWarning();
			ClearFire();
			PlayAudio(false, false);
			shootType = 0;
		}
	}

	public void SetEmenyType(EmenyType eType)
	{
		emenyType = eType;
	}

	public void SetEnemyMaterial()
	{
		Body.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_IsEnemy", 1f);
	}

	public void SetAttackHitUseCanInField()
	{
		attackHit.NEEDCANUSEINFIELDOBJECT = true;
	}

	/// <summary>
	/// For own units this lazily creates the arrow and cancels the current burst. For enemy and
	/// friend units it only stores the target.
	/// </summary>
	public void SetSelectTarget(Transform target)
	{
		selectAttackTarget = target;
		if (!armyData.isEmney && !armyData.isFriend)
		{
			if (arrow == null)
			{
				CreateArrow();
			}
			if (target != null)
			{
				arrow.SetTarget(selectAttackTarget.gameObject);
			}
			ClearFire();
		}
	}

	private void CreateArrow()
	{
		GameObject arrowObject = ResourceLoadManage.GetInstance().CloneResource(arrowPath, Vector3.zero, Quaternion.identity) as GameObject;
		arrowObject.transform.parent = base.transform;
		arrowObject.transform.localPosition = Vector3.zero;
		arrow = arrowObject.GetComponent<Arrow>();
		arrow.IsActor = true;
	}

	public Transform GetSelectTarget()
	{
		return selectAttackTarget;
	}

	public bool HasWayPoints()
	{
		return wayPoints.Count > 0;
	}

	public void SetCanFindEmeny(bool canFind)
	{
		canFindEmney = canFind;
	}

	public Vector3 GetNextPoint()
	{
		if (wayPoints.Count > 0)
		{
			return wayPoints.Dequeue();
		}
		return Vector3.zero;
	}

	/// <summary>
	/// The target is flattened to the unit's height, so only yaw changes. If the target is the
	/// unit's own position nothing happens. A rotation already running keeps going and just picks
	/// up the new start and target.
	/// </summary>
	public void SetRotateInfo(Vector3 pos)
	{
		startRotate = base.transform.rotation;
		pos.y = base.transform.position.y;
		if (!pos.Equals(base.transform.position))
		{
			targetRotate = Quaternion.LookRotation(pos - base.transform.position);
			if (!needRotate)
			{
				needRotate = true;
				StartCoroutine(RoateActor());
			}
		}
	}

	/// <summary>
	/// Routes a move through the enemy or actor manager by id. Friend armies are not routed.
	/// </summary>
	private void SetNextTargetPosition(Vector3 pos)
	{
		if (armyData.isEmney)
		{
			EmenyManager.GetInstance().SetNeedMove(false, armyData.id.ToString(), 2);
			EmenyManager.GetInstance().MoveToTarget(pos, false, armyData.id.ToString(), 2);
		}
		else if (!isFriendArmy)
		{
			ActorManager.GetInstance().SetNeedMove(false, armyData.id.ToString(), 2);
			ActorManager.GetInstance().MoveToTarget(pos, false, armyData.id.ToString(), 2);
		}
	}

	/// <summary>
	/// Runs only when there is no path-finding destination and the one-second throttle has elapsed.
	/// A target beyond attack range is walked to; a target in range gives false.
	/// </summary>
	public bool FindNextTargetPosition()
	{
		if (!(targetMovePos.Equals(Vector3.zero) && currentFNMPTime <= 0f))
		{
			return false;
		}
		currentFNMPTime = 1f;
		Vector3 movePos = Vector3.zero;
		if (selectAttackTarget != null)
		{
			float targetPointDistanceSqr = Common.GetTargetPointDistanceSqr(base.transform, selectAttackTarget.position, 0f, 0f);
			if (targetPointDistanceSqr > Mathf.Pow(armyData.distance, 2f))
			{
				movePos = selectAttackTarget.position;
			}
			else
			{
				return false;
			}
		}
		else
		{
			List<GameObject> attackTargetList = attackHit.GetAttackTargetList();
			if (attackTargetList.Count > 0)
			{
				// Null entries are removed from the list that attackHit returns. The first
				// remaining entry is announced as the target and walked to.
				attackTargetList.RemoveAll((GameObject f) => f == null);
				if (attackTargetList.Count > 0)
				{
					ArmyData targetData = attackTargetList[0].GetComponent<ArmyData>();
					PVPSystem.GetInstance().SendAttackTargetOperator(base.gameObject, attackTargetList[0].name, targetData.serverID);
					movePos = attackTargetList[0].transform.position;
				}
			}
		}
		if (!movePos.Equals(Vector3.zero))
		{
			SetNeedMove(false);
			SetTargetMovePos(movePos);
			cb.SetMovePos(movePos, false);
			return true;
		}
		// With nothing to chase, a non-puppet enemy leader that has no preMovePos heads for the
		// strong point. It only does so when that point is more than 4 units away, and the point
		// is snapped to the terrain first.
		if (IsLeader())
		{
			Vector3 strongPointMovePos = Vector3.zero;
			if (!isPuppet && armyData.isEmney && EmenyManager.GetInstance().HasStrongPoint() && preMovePos.Equals(Vector3.zero))
			{
				Vector3 strongPointPoint = EmenyManager.GetInstance().GetStrongPointPoint();
				if (Vector3.Distance(base.transform.position, strongPointPoint) > MaxFindStrongPointDistance)
				{
					// Adding to a zero vector just copies the strong point.
					strongPointMovePos += strongPointPoint;
				}
			}
			if (!strongPointMovePos.Equals(Vector3.zero))
			{
				strongPointMovePos = Common.GetTerrainSurfacePoint(strongPointMovePos);
				EmenyManager.GetInstance().MoveToTarget(strongPointMovePos, false, armyData.id.ToString(), 2);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Duplicates are ignored, so each enemy is registered once with the attack hit field.
	/// </summary>
	public void AddEmney(GameObject emeny)
	{
		if (!EmenyList.Contains(emeny))
		{
			EmenyList.Add(emeny);
			attackHit.AddCanInFieldObject(emeny);
		}
	}

	public void DeleteAllEnemy()
	{
		EmenyList.Clear();
		attackHit.ClearTarget();
		selectAttackTarget = null;
		canFindEmney = true;
	}

	/// <summary>
	/// The target is matched by name. When the removed enemy was the current target, a non-puppet
	/// announces "Null" as its target and, if it was mid-move, a zero move order.
	/// </summary>
	public void DeleteEmeny(GameObject enemy)
	{
		if (EmenyList.Contains(enemy))
		{
			EmenyList.Remove(enemy);
		}
		attackHit.DeleteTarget(enemy);
		attackHit.DeleteCanInFieldObject(enemy);
		if (selectAttackTarget != null && selectAttackTarget.name.Equals(enemy.name))
		{
			if (!isPuppet)
			{
				PVPSystem.GetInstance().SendAttackTargetOperator(base.gameObject, "Null", string.Empty);
				if (!nextMovePoint.Equals(Vector3.zero))
				{
					PVPSystem.GetInstance().SendMoveOperator(base.gameObject, Vector3.zero, needMove);
				}
			}
			canFindEmney = true;
		}
	}

	/// <summary>
	/// Same clean-up as DeleteEmeny for every listed enemy, except that no move order is sent.
	/// </summary>
	public void ClearEmeny()
	{
		for (int i = 0; i < EmenyList.Count; i++)
		{
			attackHit.DeleteTarget(EmenyList[i]);
			attackHit.DeleteCanInFieldObject(EmenyList[i]);
			if (selectAttackTarget != null && selectAttackTarget.name.Equals(EmenyList[i].name) && !Puppet)
			{
				PVPSystem.GetInstance().SendAttackTargetOperator(base.gameObject, "Null", string.Empty);
			}
		}
		EmenyList.Clear();
	}

	/// <summary>
	/// Duration is the angle from startRotate to targetRotate as a share of 360 degrees, times 0.1
	/// s. Example: 180 degrees takes 0.05 s, which is two 0.033 s steps. Each step lerps toward the
	/// direction of nextMovePoint rather than toward targetRotate.
	/// </summary>
	public IEnumerator RoateActor()
	{
		elapseRotateTime = 0f;
		while (needRotate)
		{
			elapseRotateTime += 0.033f;
			float angle = Quaternion.Angle(startRotate, targetRotate);
			float time = angle / 360f * rotateSpeed;
			float p = Mathf.InverseLerp(0f, time, elapseRotateTime);
			Quaternion q = Quaternion.LookRotation(nextMovePoint - base.transform.position);
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, q, p);
			if (elapseRotateTime >= time)
			{
				needRotate = false;
			}
			yield return new WaitForSeconds(0.033f);
		}
	}

	private void SetWayPoints(List<Vector3> path)
	{
		wayPoints.Clear();
		for (int i = 0; i < path.Count; i++)
		{
			wayPoints.Enqueue(path[i]);
		}
	}

	/// <summary>
	/// Returns a copy, so callers cannot change the queue; an empty queue gives null.
	/// </summary>
	public List<Vector3> GetWayPoints()
	{
		if (wayPoints.Count > 0)
		{
			Vector3[] array = wayPoints.ToArray();
			List<Vector3> list = new List<Vector3>();
			list.AddRange(array);
			return list;
		}
		return null;
	}

	/// <summary>
	/// Does not fill the local queue. The cleaned, terrain-snapped path is only sent to the
	/// network, and the queue is filled later by SetMovePath. Puppets send nothing.
	/// </summary>
	public void SetWayPoints(Vector3[] vecs)
	{
		List<Vector3> bestPath = DealWithWayPoints(vecs);
		for (int i = 0; i < bestPath.Count; i++)
		{
			bestPath[i] = Common.GetTerrainSurfacePoint(bestPath[i]);
		}
		if (!Puppet)
		{
			PVPSystem.GetInstance().SendMoveOperatePath(base.gameObject, bestPath, needMove);
		}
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
	/// The ray starts at eye height and is aimed at the target, raised to eye height when its unit
	/// type is 1. It is blocked only if an Obstacle-layer hit is nearer than the target. Obstacles
	/// beyond armyData.distance are ignored.
	/// </summary>
	public bool CanAttack(Transform target)
	{
		int unitType = Common.GetUnitType(target);
		float targetPointDistanceSqr = 0f;
		Vector3 start = base.transform.position + new Vector3(0f, height, 0f);
		Vector3 position = target.position;
		if (unitType == 1)
		{
			targetPointDistanceSqr = Common.GetTargetPointDistanceSqr(base.transform, target.position, height, height);
			position += new Vector3(0f, height, 0f);
		}
		else
		{
			targetPointDistanceSqr = Common.GetTargetPointDistanceSqr(base.transform, target.position, height, 0f);
		}
		Ray ray = new Ray(start, (position - start).normalized);
		RaycastHit hitInfo;
		if (Physics.Raycast(ray, out hitInfo, armyData.distance, 1 << LayerMask.NameToLayer("Obstacle")))
		{
			// Both sides are squared distances, so no square root is needed.
			if ((hitInfo.point - start).sqrMagnitude < targetPointDistanceSqr)
			{
				return false;
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// Throttled to once per second. It picks the first target that is in range, at least 1 unit
	/// away and in line of sight. It only sends the attack-target order and does not set
	/// selectAttackTarget itself.
	/// </summary>
	public bool FindEmeny()
	{
		if (canFindEmney && currentFETime <= 0f)
		{
			currentFETime = 1f;
			List<GameObject> attackTargetList = attackHit.GetAttackTargetList();
			foreach (GameObject item in attackTargetList)
			{
				if (!(item != null))
				{
					continue;
				}
				float sqrMagnitude = (base.transform.position - item.transform.position).sqrMagnitude;
				if (!(sqrMagnitude > Mathf.Pow(armyData.distance, 2f)) && sqrMagnitude >= 1f && CanAttack(item.transform))
				{
					ArmyData targetData = item.GetComponent<ArmyData>();
					PVPSystem.GetInstance().SendAttackTargetOperator(base.gameObject, item.name, targetData.serverID);
					return true;
				}
			}
		}
		return false;
	}

	public void ClearTarget(Transform target)
	{
		if (selectAttackTarget != null && selectAttackTarget.name.Equals(target.name) && !Puppet)
		{
			PVPSystem.GetInstance().SendAttackTargetOperator(base.gameObject, "Null", string.Empty);
		}
	}

	public void StopMove()
	{
		wayPoints.Clear();
		targetMovePos = Vector3.zero;
		nextMovePoint = Vector3.zero;
		detectPos = Vector3.zero;
		isMoveing = false;
		PlayWarning();
	}

	public string GetCurrentAnimname()
	{
		return currentAnimName;
	}

	public void SetWarningAMName()
	{
		currentAnimName = "Warning";
	}

	/// <summary>
	/// The currentAnimName strings set by these Play methods are read elsewhere, for example to
	/// skip re-firing while in a shoot animation.
	/// </summary>
	public void PlayRun(bool immediate = false)
	{
		actorAmination.PlayRun(immediate);
		currentAnimName = "Run";
		PlayAudio(false, false);
	}

	public void PlayIdle()
	{
		actorAmination.PlayIdle();
		currentAnimName = "Idle";
	}

	public void PlayRunIdle()
	{
		actorAmination.PlayRunIdle();
		currentAnimName = "Idle";
	}

	public void PlayWarning()
	{
		actorAmination.PlayWarning();
		currentAnimName = "Warning";
		PlayAudio(false, false);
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
		PlayAudio(false, false);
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

	public void SetDestoryModelName(string name)
	{
		destoryModelName = deadModelPath + name;
	}

	/// <summary>
	/// A shoot type that is not 0 stays as chosen until StopFire resets it. Sub-types 8 and 10
	/// always use standing fire (1). Others pick randomly from 1 to attackTypeNumber, because the
	/// int upper bound is exclusive; the default 2 gives 1 or 2.
	/// </summary>
	private void GetRandomAttackType()
	{
		if (shootType == 0)
		{
			if (armyData.subArmyType == 10 || armyData.subArmyType == 8)
			{
				shootType = 1;
			}
			else
			{
				shootType = Random.Range(1, attackTypeNumber + 1);
			}
		}
	}

	/// <summary>
	/// Skipped while a shoot animation is already playing. A dead target is sent as "Null" so
	/// receivers drop it.
	/// </summary>
	public void SendFire()
	{
		if (!(currentAnimName == "StandShoot") && !(currentAnimName == "DownShoot") && selectAttackTarget != null)
		{
			ArmyData targetData = selectAttackTarget.GetComponent<ArmyData>();
			if (targetData.isDie)
			{
				PVPSystem.GetInstance().SendAttackOperate(base.gameObject, "Null", string.Empty, Quaternion.identity);
			}
			else
			{
				PVPSystem.GetInstance().SendAttackOperate(base.gameObject, selectAttackTarget.name, targetData.serverID, Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// The move itself cancels any burst. A forced move (needMove) drops the target. A non-puppet
	/// also stops searching for enemies and resets its arrow until StopMove2 or Await re-enables
	/// searching.
	/// </summary>
	public void SetNextMovePoint(Vector3 pos)
	{
		nextMovePoint = pos;
		SetRotateInfo(nextMovePoint);
		ClearFire();
		if (Puppet)
		{
			if (needMove)
			{
				selectAttackTarget = null;
			}
		}
		else if (needMove)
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

	/// <summary>
	/// When the network position is more than 3 units off, the code estimates where the unit should
	/// be now from speed times the elapsed server milliseconds. Example: speed 4 and 500 ms give 2
	/// units along the line toward path[0], capped at path[0]. Path must be non-empty in that case.
	/// </summary>
	public void SetNetMovePath(Vector3 pos, List<Vector3> path, bool needMove, long startTime)
	{
		float distance = Vector3.Distance(pos, base.transform.position);
		SetNeedMove(needMove);
		if (distance > 3f)
		{
			long currentPVPServerTime = PVPSystem.GetInstance().GetCurrentPVPServerTime();
			long elapsedTime = currentPVPServerTime - startTime;
			float pathDistance = Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(path[0].x, path[0].z));
			float moveDistance = (float)armyData.speed * ((float)elapsedTime / 1000f);
			Vector3 synPosition = Vector3.zero;
			if (moveDistance >= pathDistance)
			{
				synPosition = path[0];
			}
			else
			{
				synPosition = Common.GetTerrainSurfacePoint(pos + (path[0] - pos).normalized * moveDistance);
			}
			// CanSynPosition returns true for every distance, so the glide branch is the one
			// taken.
			if (CanSynPosition(distance))
			{
				synMovePosition = synPosition;
				startSynPosition = base.transform.position;
				synTime = Time.time;
				isSyn = true;
				SetRotateInfo(synMovePosition);
				isMoveing = true;
			}
			else
			{
				base.transform.position = pos;
			}
		}
		// Enqueues the path and immediately makes its first point the current one.
		SetMovePath(path);
	}

	public void SetMovePath(List<Vector3> path)
	{
		SetWayPoints(path);
		SetNextMovePoint(GetNextPoint());
	}

	/// <summary>
	/// A zero movePos means stop. The non-puppet stores movePos as detectPos, so Move can tell when
	/// the avoidance point is reached.
	/// </summary>
	public void SetNetMovePosition(Vector3 pos, Vector3 movePos, bool needMove, long startTime)
	{
		float distance = Vector3.Distance(pos, base.transform.position);
		SetNeedMove(needMove);
		if (!Puppet)
		{
			detectPos = movePos;
		}
		if (!movePos.Equals(Vector3.zero))
		{
			if (distance > 3f)
			{
				long currentPVPServerTime = PVPSystem.GetInstance().GetCurrentPVPServerTime();
				long elapsedTime = currentPVPServerTime - startTime;
				float pathDistance = Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(movePos.x, movePos.z));
				float moveDistance = (float)armyData.speed * ((float)elapsedTime / 1000f);
				Vector3 synPosition = Vector3.zero;
				if (moveDistance >= pathDistance)
				{
					synPosition = movePos;
				}
				else
				{
					synPosition = Common.GetTerrainSurfacePoint(pos + (movePos - pos).normalized * moveDistance);
				}
				if (CanSynPosition(distance))
				{
					// A glide is started only if the estimated position is at least 2 units away,
					// which avoids tiny corrections.
					if (Vector3.Distance(synPosition, base.transform.position) >= 2f)
					{
						synMovePosition = synPosition;
						startSynPosition = base.transform.position;
						synTime = Time.time;
						isSyn = true;
						SetRotateInfo(synMovePosition);
						isMoveing = true;
						nextMovePoint = movePos;
					}
				}
				else
				{
					base.transform.position = synPosition;
				}
			}
		}
		else
		{
			StopMove2();
		}
		// Runs in the stop case as well, setting a zero next point after StopMove2.
		SetNextMovePoint(movePos);
	}

	/// <summary>
	/// "Null" clears the target and stops firing. An unknown id is ignored, and the target is
	/// switched only when the name differs, so repeated orders do not reset the arrow or the burst.
	/// </summary>
	public void SetNetAttackTarget(string targetID)
	{
		if (targetID == "Null")
		{
			selectAttackTarget = null;
			StopFire();
			if (arrow != null)
			{
				arrow.Reset();
			}
			return;
		}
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

	/// <summary>
	/// When the unit is more than 3 units off it glides to pos first and stores the animation in
	/// nextAnimName, which Move plays once the glide ends.
	/// </summary>
	public void SetNetAnimation(Vector3 pos, string name)
	{
		float distance = Vector3.Distance(pos, base.transform.position);
		nextAnimName = string.Empty;
		if (distance > 3f)
		{
			if (CanSynPosition(distance))
			{
				synMovePosition = pos;
				startSynPosition = base.transform.position;
				synTime = Time.time;
				isSyn = true;
				SetRotateInfo(nextMovePoint);
				nextAnimName = name;
				isMoveing = true;
			}
			else
			{
				base.transform.position = pos;
			}
		}
		else
		{
			SetAnimation(name);
		}
	}

	/// <summary>
	/// Only "Run" is acted on; other names are ignored here.
	/// </summary>
	private void SetAnimation(string name, bool immediate = false)
	{
		if (!currentAnimName.Equals(name) && name == "Run")
		{
			PlayRun(immediate);
		}
	}

	/// <summary>
	/// The target is found by id and compared by name, so army names serve as ids. An unknown id
	/// returns early without starting fire.
	/// </summary>
	public void SetNetFire(Vector3 pos, string targetID)
	{
		wayPoints.Clear();
		if (targetID == "Null")
		{
			selectAttackTarget = null;
			if (arrow != null)
			{
				arrow.Reset();
			}
			StopFire();
			return;
		}
		if (selectAttackTarget == null)
		{
			GameObject army = PVPSystem.GetInstance().GetArmy(targetID);
			if (army != null)
			{
				selectAttackTarget = army.transform;
			}
			else
			{
				return;
			}
		}
		else if (!selectAttackTarget.name.Equals(targetID))
		{
			GameObject army2 = PVPSystem.GetInstance().GetArmy(targetID);
			if (army2 != null)
			{
				selectAttackTarget = army2.transform;
			}
			else
			{
				return;
			}
		}
		// Either way, movement state is cleared and inFiring is set; shots wait for StartFire to
		// set startFirstFire.
		float distance = Vector3.Distance(pos, base.transform.position);
		if (distance > 3f)
		{
			if (CanSynPosition(distance))
			{
				synMovePosition = pos;
				startSynPosition = base.transform.position;
				synTime = Time.time;
				isSyn = true;
				SetRotateInfo(nextMovePoint);
				isMoveing = true;
			}
			else
			{
				base.transform.position = pos;
			}
			targetMovePos = Vector3.zero;
			nextMovePoint = Vector3.zero;
			detectPos = Vector3.zero;
			GetRandomAttackType();
			inFiring = true;
		}
		else
		{
			targetMovePos = Vector3.zero;
			nextMovePoint = Vector3.zero;
			detectPos = Vector3.zero;
			isMoveing = false;
			GetRandomAttackType();
			inFiring = true;
		}
	}

	/// <summary>
	/// Every path returns true; a distance of 3 or more also clears isSyn first.
	/// </summary>
	private bool CanSynPosition(float dis)
	{
		if (dis < 3f)
		{
			return true;
		}
		isSyn = false;
		return true;
	}

	/// <summary>
	/// An own unit also plays the UI attack sound.
	/// </summary>
	public void Fire()
	{
		SetFireStatus();
		if (!(currentAnimName == "StandShoot") && !(currentAnimName == "DownShoot"))
		{
			PlayAttack(shootType);
			if (!armyData.isEmney)
			{
				MainUI.GetInstance().fightUI.PlayAttackTargetAudio();
			}
		}
	}

	public void CheckWarning2()
	{
		if (!inFiring)
		{
			PlayFireWarning();
		}
	}

	/// <summary>
	/// When the burst is over, the ending animation matching the shoot type plays: 1 for standing,
	/// anything else for crouched.
	/// </summary>
	public void CheckWarning()
	{
		if (!inFiring)
		{
			if (shootType == 1)
			{
				PlayEndingSShoot();
			}
			else
			{
				PlayEndingDShoot();
			}
		}
	}

	/// <summary>
	/// Keeps shooting in the standing pose only while the burst is live and the cooldown is over.
	/// </summary>
	public void CheckSFire()
	{
		currentAnimName = "Warning";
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
			Vector3 forward = (selectAttackTarget.position - base.transform.position).normalized;
			forward.y = 0f;
			base.transform.rotation = Quaternion.LookRotation(forward);
		}
	}

	/// <summary>
	/// Coming straight from a run (or, for standing fire, sub-type 10) the animation switches
	/// immediately instead of blending. Shoot types other than 1 and 2 play nothing.
	/// </summary>
	public void PlayAttack(int shootType)
	{
		if (shootType == 1)
		{
			if (currentAnimName == "Run")
			{
				actorAmination.PlayStandShootImmediately();
			}
			else if (armyData.subArmyType == 10)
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
			if (currentAnimName == "Run")
			{
				actorAmination.PlayDownShootImmediately();
			}
			else
			{
				actorAmination.PlayDownShoot();
			}
			currentAnimName = "DownShoot";
		}
	}

	/// <summary>
	/// Skipped while already running. It announces the Run animation and walks to where the target
	/// stands now; the target's later movement is not followed.
	/// </summary>
	public void MoveToSelectTarget()
	{
		if (selectAttackTarget != null && !currentAnimName.Equals("Run"))
		{
			PlayRun();
			PVPSystem.GetInstance().SendAnimationOperator(base.gameObject, "Run");
			SetNeedMove(false);
			SetTargetMovePos(selectAttackTarget.transform.position);
			cb.SetMovePos(selectAttackTarget.transform.position, false);
			detectPos = Vector3.zero;
			isMoveing = true;
		}
	}

	/// <summary>
	/// Looks for a walkable point at the same distance from the target by swinging the
	/// target-to-unit direction around the vertical axis. The step grows each try: 10, then 11,
	/// then 12 degrees and so on. It gives up once the step reaches 360, after about 350 tries.
	/// Only units with EmenyType NONE do this.
	/// </summary>
	public void MoveToFirePoint()
	{
		if (!(selectAttackTarget == null) && emenyType.Equals(EmenyType.NONE) && !currentAnimName.Equals("Run"))
		{
			bool found = false;
			float angle = 10f;
			Vector3 firePoint = Vector3.zero;
			Vector3 direction = base.transform.position - selectAttackTarget.position;
			float distance = direction.magnitude;
			direction = direction.normalized;
			while (!found)
			{
				direction = Quaternion.AngleAxis(angle, Vector3.up) * direction;
				firePoint = Common.GetTerrainSurfacePoint(selectAttackTarget.position + direction * distance);
				if (cb.CanMove(firePoint))
				{
					found = true;
					continue;
				}
				angle += 1f;
				if (angle >= 360f)
				{
					return;
				}
			}
			PlayRun();
			PVPSystem.GetInstance().SendAnimationOperator(base.gameObject, "Run");
			SetNeedMove(false);
			SetTargetMovePos(firePoint);
			cb.SetMovePos(firePoint, false);
			detectPos = Vector3.zero;
			isMoveing = true;
		}
	}

	public void PuppetAwait()
	{
		if (!currentAnimName.Equals("Idle"))
		{
			canFindEmney = true;
			PlayIdle();
		}
	}

	/// <summary>
	/// Fully idle only when there is no target, no destination and nothing in the hit field. Enemy
	/// search is re-enabled unless a forced move is in effect. Otherwise the idle animation is
	/// restarted if its name says Idle but the animator is not in idle.
	/// </summary>
	public void Await()
	{
		if (selectAttackTarget == null && targetMovePos.Equals(Vector3.zero) && attackHit.InFieldObject.Count <= 0)
		{
			if (!currentAnimName.Equals("Idle"))
			{
				if (!needMove)
				{
					canFindEmney = true;
				}
				PlayIdle();
				detectPos = Vector3.zero;
			}
			return;
		}
		if (currentAnimName.Equals("Idle") && !actorAmination.CheckIdle())
		{
			PlayIdle();
		}
		detectPos = Vector3.zero;
	}

	public void FightToWarning()
	{
		if (!currentAnimName.Equals("Idle"))
		{
			PlayFireWarning();
		}
	}

	/// <summary>
	/// Only the leader shows the blood bar and upper text.
	/// </summary>
	public void SetLeader(GameObject leader)
	{
		groupLeader = leader;
		if (base.gameObject.name.Equals(leader.name))
		{
			armyData.ShowBloodBar(true);
			armyData.ShowArmyUpperText(true);
		}
	}

	public bool CanMove()
	{
		return true;
	}

	public void HitUnit(Vector3 pos)
	{
		if (!Puppet && detectPos == Vector3.zero)
		{
			SetAvoidPosition(pos);
		}
	}

	/// <summary>
	/// The point is snapped to the terrain and, if it is not walkable, replaced by a walkable one
	/// from the steering behaviour. The move order is sent only when no detour is already active.
	/// </summary>
	public void SetAvoidPosition(Vector3 pos)
	{
		if (!Puppet)
		{
			Vector3 avoidPos = pos;
			avoidPos = Common.GetTerrainSurfacePoint(avoidPos);
			if (!cb.CanMove(avoidPos))
			{
				avoidPos = cb.FindCanMovePos(avoidPos);
			}
			if (detectPos.Equals(Vector3.zero))
			{
				PVPSystem.GetInstance().SendMoveOperator(base.gameObject, avoidPos, needMove);
				detectUnit.NeedDeteck(true);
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
	/// With no attack audio name, nothing plays or stops. The loop flag is applied only when the
	/// clip is first loaded; later calls just resume a stopped source.
	/// </summary>
	public void PlayAudio(bool loop, bool play)
	{
		if (attackAudioName == string.Empty)
		{
			return;
		}
		AudioClip audioClip = audioSource.clip;
		if (play)
		{
			if (audioClip == null)
			{
				audioClip = AudioManager.GetInstance().GetAudioClip(attackAudioName);
				audioSource.clip = audioClip;
				audioSource.loop = loop;
				audioSource.Play();
			}
			else if (!audioSource.isPlaying)
			{
				audioSource.Play();
			}
		}
		else
		{
			audioSource.Stop();
		}
	}

	/// <summary>
	/// The wreck prefab path comes from SetDestoryModelName and is removed after 5 s.
	/// </summary>
	private void ShowDestoryModel()
	{
		Debug.Log(destoryModelName);
		GameObject deadModel = ResourceLoadManage.GetInstance().CloneResource(destoryModelName, base.transform.position, Quaternion.identity) as GameObject;
		if (deadModel != null)
		{
			DestoryObject destoryObject = deadModel.AddComponent<DestoryObject>();
			destoryObject.destoryTime = 5f;
		}
	}

	/// <summary>
	/// Waits 3 s, sinks about 1 unit over 1 s, then deactivates the unit.
	/// </summary>
	private IEnumerator UnShowDieActor()
	{
		yield return new WaitForSeconds(3f);
		float time = 0f;
		while (time < 1f)
		{
			base.transform.Translate(Vector3.down * 1f * Time.deltaTime);
			time += Time.deltaTime;
			yield return 1;
		}
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Restores a unit from a server snapshot. SetNextMovePoint and SetSelectTarget both clear
	/// fire, so inFiring, fireTimes and cdTime are restored after them. A positive cdTime resumes
	/// the cooldown.
	/// </summary>
	public void ResetPVPActorData(CSProtoData.PVPBattleUnitGameObject unitData)
	{
		needMove = unitData.needMove;
		base.transform.position = new Vector3(unitData.pos.x, unitData.pos.y, unitData.pos.z);
		base.transform.rotation = new Quaternion(unitData.quat.x, unitData.quat.y, unitData.quat.z, unitData.quat.w);
		inFiring = false;
		if (unitData.nextMovePos != null)
		{
			SetNextMovePoint(new Vector3(unitData.nextMovePos.x, unitData.nextMovePos.y, unitData.nextMovePos.z));
		}
		if (unitData.movePath != null)
		{
			List<Vector3> list = new List<Vector3>();
			for (int i = 0; i < unitData.movePath.Count; i++)
			{
				Vector3 item = new Vector3(unitData.movePath[i].x, unitData.movePath[i].y, unitData.movePath[i].z);
				list.Add(item);
			}
			SetWayPoints(list);
		}
		if (unitData.targetID == null)
		{
			selectAttackTarget = null;
		}
		else
		{
			GameObject army = PVPSystem.GetInstance().GetArmy(unitData.targetID);
			if (army != null)
			{
				SetSelectTarget(army.transform);
			}
			else
			{
				selectAttackTarget = null;
			}
		}
		inFiring = unitData.inFiring;
		fireTimes = unitData.currFireTimes;
		cdTime = unitData.cdTime;
		if (cdTime > 0f)
		{
			inCD = true;
		}
		// Animation names not listed here play nothing, but the name from the snapshot is still
		// stored below.
		if (unitData.currAnimName.Equals("Idle"))
		{
			PlayIdle();
		}
		else if (unitData.currAnimName.Equals("Warning"))
		{
			PlayWarning();
		}
		else if (unitData.currAnimName.Equals("Warning2"))
		{
			PlayFireWarning();
		}
		else if (unitData.currAnimName.Equals("Die"))
		{
			PlayDie();
		}
		else if (unitData.currAnimName.Equals("StandShoot"))
		{
			actorAmination.PlayStandShootImmediately();
		}
		else if (unitData.currAnimName.Equals("DownShoot"))
		{
			actorAmination.PlayDownShootImmediately();
		}
		else if (unitData.currAnimName.Equals("EndingSShoot"))
		{
			PlayEndingSShoot();
		}
		else if (unitData.currAnimName.Equals("EndingDShoot"))
		{
			PlayEndingDShoot();
		}
		currentAnimName = unitData.currAnimName;
		if (unitData.buffs == null)
		{
			return;
		}
		for (int j = 0; j < unitData.buffs.Count; j++)
		{
			armyData.SetBufferID(unitData.buffs[j].bufferID, unitData.buffs[j].needBind, unitData.buffs[j].bufferSkillID, unitData.buffs[j].bufferPid, unitData.buffs[j].bufferRestTime);
		}
	}

	/// <summary>
	/// Type 1 plays the death animation and sinks the body, with its collider and behaviour tree
	/// off. Any other type swaps in the wreck model and hides the unit at once.
	/// </summary>
	public void Die(int dieType)
	{
		ShowFireEffect(false);
		if (dieType == 1)
		{
			PlayDie();
			GetComponent<BoxCollider>().enabled = false;
			DisableBehieve();
			StartCoroutine(UnShowDieActor());
		}
		else
		{
			ShowDestoryModel();
			DisableBehieve();
			base.gameObject.SetActive(false);
		}
	}

	public void EnableBehieve()
	{
		GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = true;
	}

	public void DisableBehieve()
	{
		GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
	}

	/// <summary>
	/// Snaps the facing onto the target in one step. Atan2 of the local x and z gives the signed
	/// yaw offset in radians, and 57.29578 converts it to degrees.
	/// </summary>
	public void FaceToFireTarget()
	{
		if (selectAttackTarget != null)
		{
			Vector3 direction = selectAttackTarget.transform.position - base.transform.position;
			Vector3 localDirection = base.transform.InverseTransformDirection(direction);
			float targetAngle = 57.29578f * Mathf.Atan2(localDirection.x, localDirection.z);
			base.transform.Rotate(Vector3.up, targetAngle, Space.Self);
		}
	}

	/// <summary>
	/// Returns 1 when facing the target, within 3 degrees for armyType 1 or 5 degrees otherwise.
	/// Returns 0 after turning part of the way and -1 with no target or no ArmyData. Example: 40
	/// degrees off at deltaTime 0.02 turns 40/2*25*0.02 = 10 degrees; the step is clamped to 45 and
	/// is never below 0.5.
	/// </summary>
	public int FaceToSelectTarget()
	{
		if (selectAttackTarget != null)
		{
			Vector3 direction = selectAttackTarget.transform.position - base.transform.position;
			Vector3 localDirection = base.transform.InverseTransformDirection(direction);
			float targetAngle = 57.29578f * Mathf.Atan2(localDirection.x, localDirection.z);
			ArmyData targetData = selectAttackTarget.gameObject.GetComponent<ArmyData>();
			if (targetData != null)
			{
				if (targetData.armyType == 1)
				{
					if (targetAngle > -3f && targetAngle < 3f)
					{
						return 1;
					}
				}
				else if (targetAngle > -5f && targetAngle < 5f)
				{
					return 1;
				}
				float angle = Mathf.Clamp(targetAngle / 2f * 25f * Time.deltaTime, -45f, 45f);
				if (angle > 0f)
				{
					if (angle < 0.5f)
					{
						angle = 0.5f;
					}
				}
				else if (angle > -0.5f)
				{
					angle = -0.5f;
				}
				base.transform.Rotate(Vector3.up, angle, Space.Self);
				return 0;
			}
		}
		return -1;
	}

	/// <summary>
	/// Owned, idle units with nothing in range answer an attacker. The arrow is made if missing and
	/// points at the attacker; selectAttackTarget is set only when the network order echoes back.
	/// </summary>
	public void StrikeBack(GameObject target)
	{
		if (!armyData.isEmney && !armyData.isFriend && selectAttackTarget == null && currentAnimName.Equals("Idle") && attackHit.InFieldObject.Count == 0)
		{
			ArmyData targetData = target.GetComponent<ArmyData>();
			PVPSystem.GetInstance().SendAttackTargetOperator(base.gameObject, target.name, targetData.serverID);
			MoveToSelectTarget();
			if (arrow == null)
			{
				CreateArrow();
			}
			arrow.SetTarget(target);
		}
	}

	/// <summary>
	/// Returns to idle and re-enables enemy search. SetNeedMove(false) here also cancels any burst.
	/// </summary>
	private void StopMove2()
	{
		targetMovePos = Vector3.zero;
		canFindEmney = true;
		detectUnit.NeedDeteck(false);
		isMoveing = false;
		SetNeedMove(false);
		PlayIdle();
	}

	/// <summary>
	/// A correction glide takes priority. It lerps from startSynPosition to synMovePosition over
	/// 0.2 s measured by Time.time, so after 0.1 s the unit is halfway, and it plays any animation
	/// deferred by SetNetAnimation when done.
	/// </summary>
	public void Move()
	{
		if (!synMovePosition.Equals(Vector3.zero))
		{
			float elapsed = Time.time - synTime;
			float t = Mathf.InverseLerp(0f, 0.2f, elapsed);
			base.transform.position = Vector3.Lerp(startSynPosition, synMovePosition, t);
			if (t >= 1f)
			{
				isSyn = false;
				synMovePosition = Vector3.zero;
				startSynPosition = Vector3.zero;
				if (nextAnimName != string.Empty)
				{
					SetAnimation(nextAnimName, true);
					nextAnimName = string.Empty;
				}
			}
		}
		else if (isPuppet)
		{
			if (!nextMovePoint.Equals(Vector3.zero))
			{
				float targetPointDistanceSqr = Common.GetTargetPointDistanceSqr(base.transform, nextMovePoint, 0f, 0f);
				// Arrival is a squared distance below 0.1, the value in rotateSpeed.
				if (targetPointDistanceSqr < rotateSpeed)
				{
					nextMovePoint = GetNextPoint();
				}
				else
				{
					// Movement is along the unit's facing, so heading is kept by starting a
					// rotation whenever it is 30 degrees or more off.
					base.transform.Translate(Vector3.forward * Time.deltaTime * armyData.speed);
					base.transform.position = Common.GetTerrainSurfacePoint(base.transform.position);
					if (!currentAnimName.Equals("Run"))
					{
						PlayRun();
						isMoveing = true;
					}
					actorAmination.NeedAnimRun();
					if (Vector3.Angle(base.transform.forward, (nextMovePoint - base.transform.position).normalized) >= 30f && !needRotate)
					{
						SetRotateInfo(nextMovePoint);
					}
				}
			}
			else
			{
				StopMove2();
			}
		}
		else if (!nextMovePoint.Equals(Vector3.zero))
		{
			float targetPointDistanceSqr2 = Common.GetTargetPointDistanceSqr(base.transform, nextMovePoint, 0f, 0f);
			if (targetPointDistanceSqr2 < rotateSpeed)
			{
				// Reaching the detour point ends the detour. The unit either path-finds again
				// toward targetMovePos or stops.
				if (!detectPos.Equals(Vector3.zero) && detectPos.Equals(nextMovePoint))
				{
					detectPos = Vector3.zero;
					if (!targetMovePos.Equals(Vector3.zero))
					{
						wayPoints.Clear();
						cb.SetMovePos(targetMovePos, false);
						detectUnit.NeedDeteck(false);
						nextMovePoint = Vector3.zero;
					}
					else
					{
						wayPoints.Clear();
						nextMovePoint = Vector3.zero;
						StopMove2();
					}
					return;
				}
				nextMovePoint = GetNextPoint();
				// The queue ran out more than 1 unit short of the destination. The first time,
				// path-finding is requested for this target. Later exhaustions raise findCount,
				// and when findCount reaches 3 the target is dropped and the unit idles.
				if (nextMovePoint.Equals(Vector3.zero) && !targetMovePos.Equals(Vector3.zero) && Vector3.Distance(base.transform.position, targetMovePos) > 1f)
				{
					if (preFindMovePosition.Equals(targetMovePos))
					{
						if (findCount >= 3)
						{
							targetMovePos = Vector3.zero;
							findCount = 0;
							PlayIdle();
						}
						else
						{
							findCount++;
							cb.SetMovePos(targetMovePos, false);
							return;
						}
					}
					else
					{
						preFindMovePosition = targetMovePos;
						cb.SetMovePos(targetMovePos, false);
						findCount = 0;
						return;
					}
				}
			}
			if (!nextMovePoint.Equals(Vector3.zero))
			{
				base.transform.Translate(Vector3.forward * Time.deltaTime * armyData.speed);
				base.transform.position = Common.GetTerrainSurfacePoint(base.transform.position);
				if (!currentAnimName.Equals("Run"))
				{
					PlayRun();
					isMoveing = true;
				}
				actorAmination.NeedAnimRun();
				if (Vector3.Angle(base.transform.forward, (nextMovePoint - base.transform.position).normalized) >= 30f && !needRotate)
				{
					SetRotateInfo(nextMovePoint);
				}
			}
			else
			{
				StopMove2();
			}
		}
		else if (targetMovePos.Equals(Vector3.zero) || Vector3.Distance(targetMovePos, base.transform.position) <= 1f)
		{
			StopMove2();
		}
	}
}
