/*
 * Bullet ties one projectile's scene object to its flight state, and BulletManager keeps the live
 * Bullets and advances them each frame. CreateBullet takes shells and artillery shells from fixed
 * pools in ring order, clones a new object per rocket and uses an empty object for fire;
 * CreateFlySkillEffect registers an effect made by the caller. Each Update first drops Bullets
 * flagged canDestory, then casts a ray one frame's step ahead of each: a hit leads to direct
 * damage through HurtCalculate, area damage through Bomb, or a SkillSystem hit, and a miss either
 * finishes the projectile at its target or moves it by Bullet.Update. Pooled objects are
 * deactivated instead of destroyed so they can be handed out again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Destroy in DestoryBullet resolves to UnityEngine.Object.Destroy through this base class.
/// </summary>
public class Bullet : Object
{
	public BULLETTYPE bulletType;                               //炮弹类型
	public GameObject fireTarget;								//攻击目标
	public GameObject bulletEffect;								//炮弹对象
	public bool canDestory;										//能否销毁
	/// <summary>
	/// Left at Vector3.zero until CalcuNextPosition finds no blocking hit; Bullet.Update does not
	/// move the object while it is zero.
	/// </summary>
	public Vector3 nextPosition;								//下一步位置
	public Vector3 targetPosition; 								//目标位置
	/// <summary>
	/// Spawn-to-target distance taken at construction; a FIRE projectile is dropped once it is
	/// farther away than this.
	/// </summary>
	public float distanceToTarget;								//距离目标的距离
	public bool isSkill;										//是否是技能
	public int skillID;											//技能ID
	public string skillEffectName;								//技能的动作类型名字
	public float skillSpeed;									//技能的飞行速度
	public string pid;											//用作同步的player ID
	/// <summary>
	/// Passed unchanged to HurtCalculate with every damage entry.
	/// </summary>
	public int fireTime;										//开火时间
	/// <summary>
	/// True for objects made per shot (rockets, fire), which are destroyed; false for pooled shells
	/// and skill effects, which are only deactivated.
	/// </summary>
	public bool canDestoryEffect;								//能否销毁特效

	public Bullet( GameObject ft,GameObject be,BULLETTYPE bt,Vector3 targetPos)
	{
		fireTarget = ft;
		bulletEffect = be;
		bulletType = bt;
		nextPosition = Vector3.zero;
		targetPosition = targetPos;
		// be must not be null, since its position is read here.
		distanceToTarget = Vector3.Distance(be.transform.position,targetPos);
	}

	public void DestoryBullet()
	{
		// The flag makes the manager's next Update remove this Bullet from its list.
		canDestory = true;
		//销毁炮弹对象
		if ( canDestoryEffect == true)
		{
			Destroy(bulletEffect);
		}else{
			bulletEffect.SetActive(false);
			// Dropping the reference makes a later CalcuNextPosition on this Bullet flag it for
			// removal instead of moving the object.
			bulletEffect = null;
		}
	}

	
	public void Update()
	{
		if ( nextPosition.Equals(Vector3.zero) == false)
		{
			if ( bulletType.Equals(BULLETTYPE.ARTILLERY) || bulletType.Equals(BULLETTYPE.RMB))
			{
				bulletEffect.transform.LookAt(targetPosition);
				// Mathf.Clamp(0,-15,15) evaluates to 0, so the added rotation is the identity and
				// the object simply faces the target.
				bulletEffect.transform.rotation = bulletEffect.transform.rotation * Quaternion.Euler(Mathf.Clamp(0,-15,15),0,0);
				bulletEffect.transform.position = nextPosition;
				
			}else{
				bulletEffect.transform.position = nextPosition;
			}
		}
	}
}

public class BulletManager : MonoBehaviour 
{

	/// <summary>
	/// Units per second; a frame's step is speed times deltaTime, e.g. 60 at 0.02 s gives a 1.2
	/// unit ray and move.
	/// </summary>
	private const float bulletSpeed = 60.0f; 						//炮弹速度
	private const float RMBSpeed = 25.0f; 							//火箭弹速度
	/// <summary>
	/// Resource paths handed to ResourceLoadManage.CloneResource.
	/// </summary>
	private const string ArtilleryName = "Art/Prefab/Effect/artillery"; 	//榴弹炮弹
	private const string BulletName = "Art/Prefab/Effect/Bullet2"; 			//坦克炮弹
	private const string RMBName = "Art/Prefab/Effect/huojiantong_dandao"; 	//火箭弹
	private static BulletManager bulletManager;
	/// <summary>
	/// Live projectiles; flagged entries are removed only at the start of Update.
	/// </summary>
	private List<Bullet> bulletList;
	private List<GameObject> bullets;								//存放炮弹对象
	private List<GameObject> artillerys;							//存放榴弹炮弹对象
	/// <summary>
	/// Ring index into bullets, wrapping from 59 to 0.
	/// </summary>
	private int bulletIndex;										//下一个炮弹的索引
	/// <summary>
	/// Ring index into artillerys, wrapping from 9 to 0.
	/// </summary>
	private int artilleryIndex;										//下一个榴弹炮弹索引
	private int rmbIndex;											//下一个火箭弹索引

	/// <summary>
	/// Selects the fifth argument of every AddDamageCalculate call made here.
	/// </summary>
	public bool useServerID;										//是否通过服务器ID来判断优势
	/// <summary>
	/// 注意顺序，因为在脚本初始化的时候，如果先调用Start或是Awake,这样的话里面用到的变量还没有初始化，会报错
	/// </summary>

	private int LAYERTANK;
	/// <summary>
	/// Layer numbers are cached in Awake for CheckHitBack and Update.
	/// </summary>
	private int LAYERSTATICEMENY;
	private int LAYERUNIT;

	public static BulletManager GetInstance()
	{
		return bulletManager;
	}

	void Awake()
	{
		bulletList = new List<Bullet>();
		bullets = new List<GameObject>();
		artillerys = new List<GameObject>();
		bulletManager = this;

		LAYERTANK = LayerMask.NameToLayer("Tank");
		LAYERSTATICEMENY = LayerMask.NameToLayer("StaticEmeny");
		LAYERUNIT = LayerMask.NameToLayer("Unit");
	}

	
	//创建60个炮弹
	private void CreateBullet()
	{

		for (int i = 0;i < 60;i ++)
		{
			// Shells are parked at (1000,1000,1000) and left active until fired.
			GameObject go = (GameObject)(ResourceLoadManage.GetInstance().CloneResource(BulletName,Vector3.one * 1000.0f,Quaternion.identity));
			if ( go != null)
			{
				go.name = "bullet " + i.ToString();
				go.transform.localRotation = Quaternion.Euler(90.0f,0.0f,0.0f);
				bullets.Add(go);
			}
		}

		for (int i = 0;i < 10;i ++)
		{

			// Artillery shells stay inactive until CreateBullet hands them out.
			GameObject go = (GameObject)(ResourceLoadManage.GetInstance().CloneResource(ArtilleryName,Vector3.zero,Quaternion.identity));
			if ( go != null)
			{
				go.name = "Artillery " + i.ToString();
				artillerys.Add(go);
				go.SetActive(false);
			}
		}
	}

//	// Use this for initialization
	void Start () 
	{
		// The pools are filled here, so the public CreateBullet must not run before Start or it
		// indexes empty lists.
		CreateBullet();
	}
	
	public void CreateBullet(BULLETTYPE bulletType,GameObject fireTarget,Vector3 pos,Quaternion rotate,Vector3 targetPos,int fireTime) 
	{
		if ( bulletType.Equals(BULLETTYPE.ARTILLERY))
		{
			// The pool is a ring: the eleventh shot reuses the first object even if it is still
			// flying, and the older Bullet driving that object is retired.
			if ( artillerys[artilleryIndex] != null)
			{
				// Retiring first stops the older Bullet from steering the same object this frame;
				// the retired one is removed at the next Update.
				RetireBulletsUsing(artillerys[artilleryIndex]);
				Bullet bullet = new Bullet(fireTarget,artillerys[artilleryIndex],bulletType,targetPos);
				bullet.canDestoryEffect = false;
				bullet.fireTime = fireTime;
				bullet.bulletEffect.transform.position = pos;
				bullet.bulletEffect.transform.rotation = rotate;
				bullet.bulletEffect.SetActive(true);
				bulletList.Add(bullet);
				bullet.isSkill = false;
				artilleryIndex ++;
				if (artilleryIndex >= 10)
				{
					artilleryIndex = 0;
				}
			}
		}else if (bulletType.Equals(BULLETTYPE.BULLET))
		{
			if ( bullets[bulletIndex] != null)
			{
				RetireBulletsUsing(bullets[bulletIndex]);
				Bullet bullet = new Bullet(fireTarget,bullets[bulletIndex],bulletType,targetPos);
				bullet.canDestoryEffect = false;
				bullet.bulletEffect.transform.position = pos;
				bullet.bulletEffect.transform.rotation = rotate;
				// Tilting 90 degrees about local x puts the shell's up axis, which its ray and
				// motion use, along the forward of the given rotation.
				bullet.bulletEffect.transform.Rotate(Vector3.right,90.0f);
				bullet.bulletEffect.SetActive(true);
				bullet.fireTime = fireTime;
				bullet.isSkill = false;
				bulletList.Add(bullet);
				bulletIndex ++;
				if (bulletIndex >= 60)
				{
					bulletIndex = 0; 
				}
			}
		}else if (bulletType.Equals(BULLETTYPE.RMB))
		{
			// Rockets are cloned per shot at the firing position and destroyed when they end.
			GameObject go = (GameObject)(ResourceLoadManage.GetInstance().CloneResource(RMBName,pos,rotate));
			if ( go != null)
			{
				Bullet bullet = new Bullet(fireTarget,go,bulletType,targetPos);
				bullet.canDestoryEffect = true;
				bullet.isSkill = false;
				bullet.fireTime = fireTime;
				bulletList.Add(bullet);
			}
		}else if ( bulletType.Equals(BULLETTYPE.FIRE))
		{
			// Fire has no visible object here; the empty object only carries position and
			// direction and is destroyed when the projectile ends.
			GameObject go = new GameObject("fireEffect");
			go.transform.position = pos;
			go.transform.rotation = rotate;
			Bullet bullet = new Bullet(fireTarget,go,bulletType,targetPos);
			bullet.canDestoryEffect = true;
			bullet.isSkill = false;
			bullet.fireTime = fireTime;
			bulletList.Add(bullet);
		}
	}

	/// <summary>
	/// Flags every live Bullet that drives this object, so a pooled object is never moved by two
	/// Bullets at once.
	/// </summary>
	private void RetireBulletsUsing(GameObject effect)
	{
		for (int i = 0; i < bulletList.Count; i++)
		{
			if (bulletList[i].bulletEffect == effect)
			{
				bulletList[i].canDestory = true;
			}
		}
	}

	public void CreateFlySkillEffect(BULLETTYPE bulletType,GameObject skillEffect,Vector3 targetPos,int skillID,string skillEffectName,float moveSpeed,string pid)
	{
		if ( skillEffect != null)
		{
			// A skill has no shooter, so fireTarget is null and the side checks in
			// CalcuNextPosition skip units that are not NPCs.
			Bullet bullet = new Bullet(null,skillEffect,bulletType,targetPos);
			bullet.canDestoryEffect = false;
			bullet.isSkill = true;
			bullet.skillID = skillID;
			bullet.skillEffectName = skillEffectName;
			bullet.skillSpeed = moveSpeed;
			bullet.pid = pid;
			bulletList.Add(bullet);
		}	
	}


	/// <summary>
	/// 用射线检测碰撞,计算出下一步的位置，同时返回碰撞的物体
	/// </summary>
	/// <returns>碰撞的物体.</returns>
	/// <param name="bullet">Bullet.</param>
	private GameObject CalcuNextPosition(Bullet bullet,out Vector3 hitPos,out Vector3 hitNormal)
	{
		// Both outs start at zero; shell hits on the Unit layer return without a point, so hitPos
		// stays zero for them.
		hitPos = Vector3.zero;
		hitNormal = Vector3.zero;
		float nexstep = 0.0f;
		// RMB uses RMBSpeed and SKILL its own speed; every other type, ARTILLERY and FIRE
		// included, uses bulletSpeed.
		if ( bullet.bulletType.Equals(BULLETTYPE.RMB))
		{
			nexstep = RMBSpeed * Time.deltaTime;
		}else if ( bullet.bulletType.Equals(BULLETTYPE.SKILL))
		{
			nexstep = bullet.skillSpeed * Time.deltaTime;
		}else
		{
			nexstep = bulletSpeed * Time.deltaTime;
		}
		Ray ray;
		//处理炮弹飞行碰撞
		if ( bullet.bulletEffect != null)
		{
			if (bullet.bulletType.Equals(BULLETTYPE.BULLET))
			{
				// Shells travel along transform.up because of the tilt applied when they were
				// fired; all others travel along forward.
				ray = new Ray(bullet.bulletEffect.transform.position,bullet.bulletEffect.transform.up);
			}else{
				ray = new Ray(bullet.bulletEffect.transform.position,bullet.bulletEffect.transform.forward);
			}
		}else
		{
			// The object is gone, so the Bullet is flagged and removed on the next Update.
			bullet.canDestory = true;
			return null;
		}

		int LAYERTERRIAN = LayerMask.NameToLayer("Terrain");
		int LAYERTANK = LayerMask.NameToLayer("Tank");
		int LAYEROBSTACLE = LayerMask.NameToLayer("Obstacle");
		int LAYERBLOCK = LayerMask.NameToLayer("Block");
		int LAYERWATER = LayerMask.NameToLayer("Water");
		int LAYERSTATICEMENY = LayerMask.NameToLayer("StaticEmeny");
		int LAYERUNIT = LayerMask.NameToLayer("Unit");
		// The ray covers exactly one frame's step; hits are checked in array order, which
		// RaycastAll does not sort by distance, and the first that qualifies wins.
		RaycastHit[] hitList = Physics.RaycastAll(ray,nexstep,1<<LAYERTERRIAN|1<<LAYERTANK|1<<LAYEROBSTACLE|1<<LAYERBLOCK|1<<LAYERWATER|1<<LAYERSTATICEMENY | 1 << LAYERUNIT);
		for ( int i = 0;i < hitList.Length;i++)
		{
			RaycastHit hit = hitList[i];
			// Terrain, Water and Obstacle tags stop every type of projectile.
			if ( hit.collider.tag == "Terrain" || hit.collider.tag == "Water")
			{
				hitPos = hit.point;
				hitNormal = hit.normal;
				return hit.collider.gameObject;
			}else if (hit.collider.tag == "Obstacle")
			{
				hitPos = hit.point;
				hitNormal = hit.normal;
				return hit.collider.gameObject;
			}
			else if (hit.collider.tag == "AttackBlock"){
				// Fire passes through AttackBlock colliders and keeps checking later hits.
				if ( bullet.bulletType.Equals(BULLETTYPE.FIRE))
				{
					continue;
				}
				hitPos = hit.point;
				hitNormal = hit.normal;
				return hit.collider.gameObject;
			}
			else if ( hit.collider.gameObject.layer == LAYERTANK || hit.collider.gameObject.layer == LAYERSTATICEMENY)
			{
				// NPC colliders on these layers are always hit; other colliders are hit only if
				// their tag differs from the shooter's, with Friend and Player treated as one
				// side.
				if ( hit.collider.gameObject.CompareTag("NPC"))
				{
					hitPos = hit.point;
					hitNormal = hit.normal;
					return hit.collider.gameObject;
				}

				//如果未和友军碰撞
				if ( bullet.fireTarget != null && bullet.fireTarget.tag != hit.collider.tag )
				{
					if ( bullet.fireTarget.CompareTag("Friend") && hit.collider.CompareTag("Player"))
					{
						continue;
					}
					if ( bullet.fireTarget.CompareTag("Player") && hit.collider.CompareTag("Friend"))
					{
						continue;
					}
					hitPos = hit.point;
					hitNormal = hit.normal;
					return hit.collider.gameObject;
				}
			}else if (hit.collider.gameObject.layer == LAYERUNIT )
			{
				///判断子弹类型
				///如果碰到的是步兵
				if ( hit.collider.gameObject.CompareTag("NPC"))
				{
					// Shells return an NPC unit without a hit point; other types record the point
					// for the explosion or skill.
					if ( bullet.bulletType.Equals(BULLETTYPE.BULLET))
					{
						return hit.collider.gameObject;
					}else{
						hitPos = hit.point;
						return hit.collider.gameObject;
					}
				}else{
					if ( bullet.fireTarget != null)
					{
						//如果友军不能打敌军，或敌军不能打友军，则不做碰撞检测
						if ( bullet.fireTarget.tag != hit.collider.tag )
						{
							if ( bullet.fireTarget.CompareTag("Friend") && hit.collider.CompareTag("Player"))
							{
								continue;
							}
							if ( bullet.fireTarget.CompareTag("Player") && hit.collider.CompareTag("Friend"))
							{
								continue;
							}
							if ( bullet.bulletType.Equals(BULLETTYPE.BULLET))
							{
								return hit.collider.gameObject;
							}else{
								hitPos = hit.point;
								return hit.collider.gameObject;
							}
						}
					}
				}
			}
		}
		if ( bullet.bulletEffect != null)
		{
			if (bullet.bulletType.Equals(BULLETTYPE.BULLET))
			{
				// Set only when nothing blocked the ray, so the object never steps past a collider
				// it reached this frame.
				bullet.nextPosition = bullet.bulletEffect.transform.position + bullet.bulletEffect.transform.up * nexstep;
			}else{
				bullet.nextPosition = bullet.bulletEffect.transform.position + bullet.bulletEffect.transform.forward * nexstep;
			}
		}
		
		return null;
	}

	/// <summary>
	/// 根据几率判断是否暴击
	/// </summary>
	/// <returns><c>true</c>, if baoji was calcued, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	private bool CalcuBaoji(ArmyData data)
	{
		// crit holds a fraction: crit 0.25 gives 25, and Random.Range(1,100) returns 1 to 99, so
		// rolls 1 to 25 crit, 25 of 99 outcomes; crit 1.0 always crits.
		float baoji = float.Parse(Common.Decrypt(data.crit,Game.GetInstance().key,Game.GetInstance().IV));
		int RandomData = Mathf.CeilToInt(baoji * 100.0f);
		int Prob = UnityEngine.Random.Range(1,100);
		if ( Prob <= RandomData)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 涉及到毁灭性打击的生成爆炸
	/// </summary>
	/// <param name="hitPos">Hit position.</param>
	private void MakeExplosiion(Vector3 hitPos,Bullet bullet)
	{
		// No splash without a shooter, and NPC shooters do no splash damage.
		if ( bullet.fireTarget != null)
		{
			if ( bullet.fireTarget.CompareTag("NPC"))
			{
				return;
			}
			// Units in the shooter's radius r are grouped by Common.GetUnitGroup; each gets damage
			// type 2 with its group's size, and one crit roll covers them all.
			List<GameObject> unitList = Bomb.GetInstance().Explosion(hitPos,bullet.fireTarget.GetComponent<ArmyData>().r,bullet.fireTarget.tag);
			Hashtable emenyArmyGroups = Common.GetUnitGroup(unitList);
			unitList.Clear();
			//计算出伤害值
			bool isBaoji = CalcuBaoji(bullet.fireTarget.GetComponent<ArmyData>());
			foreach ( DictionaryEntry entry in emenyArmyGroups)
			{
				List<GameObject> emenyList = (List<GameObject>)entry.Value;
				//计算出伤害值
				for ( int j = 0;j < emenyList.Count;j ++)
				{
					if (useServerID)
					{
						HurtCalculate.GetInstance().AddDamageCalculate(bullet.fireTarget,emenyList[j],2,emenyList.Count,true,isBaoji,bullet.fireTime,false);
					}else{
						HurtCalculate.GetInstance().AddDamageCalculate(bullet.fireTarget,emenyList[j],2,emenyList.Count,false,isBaoji,bullet.fireTime,false);
					}
					
				}
			}
		}
	}

	//检测是否是击退检测
	private bool CheckHitBack(GameObject hitOBJ,Vector3 hitpos)
	{
		// Only Tank-layer targets can be knocked back; an angle over 150 degrees between their
		// facing and the direction to the hit means a hit within 30 degrees of straight behind,
		// e.g. 180 gives true and a side hit at 90 gives false.
		if ( hitOBJ.layer == LAYERTANK)
		{
			Vector2 vec1 = new Vector2(hitOBJ.transform.forward.x,hitOBJ.transform.forward.z);

			//比较的matrix矩阵为纯二维的
			float v = Vector2.Angle(vec1,new Vector2(hitpos.x,hitpos.z) - new Vector2(hitOBJ.transform.position.x,hitOBJ.transform.position.z));
			if ( v > 150.0f)
			{
				return true;
			}

		}
		return false;
	}

	
	//	// Update is called once per frame
	void Update () 
	{
		// Removing first means Bullets ended last frame, or retired by pool reuse, are not
		// advanced again.
		bulletList.RemoveAll( delegate(Bullet a) {
			return a.canDestory == true;
		});
		for ( int i = 0;i < bulletList.Count; i ++)
		{
			Bullet bullet = bulletList[i];
			Vector3 hitPos = Vector3.zero;
			Vector3 hitNormal = Vector3.zero;
			GameObject hitOBJ =  CalcuNextPosition(bullet,out hitPos,out hitNormal);
			//飞行途中发生碰撞
			if ( hitOBJ != null)
			{
				if ( bullet.bulletType.Equals(BULLETTYPE.BULLET))
				{
					// The hit effect shows for any shell hit, but damage applies only on the unit
					// layers.
					Bomb.GetInstance().ShowBulletHitEffect(hitOBJ,hitPos,hitNormal);
					if (  hitOBJ.layer == LAYERTANK || hitOBJ.layer == LAYERUNIT || hitOBJ.layer == LAYERSTATICEMENY)
					{
						//如果被击中的碰撞体是NPC单位
						if ( hitOBJ.CompareTag("NPC"))
						{
							// Shells and fire hitting an NPC, or fired by an NPC, end without
							// damage.
							bullet.DestoryBullet();
							continue;
						}
						//如果射击者是NPC
						if ( bullet.fireTarget.CompareTag("NPC"))
						{
							bullet.DestoryBullet();
							continue;
						}
						// Direct hit: damage type 1 on a single target, with its own crit roll and
						// hit-back check.
						bool isBaoji = CalcuBaoji(bullet.fireTarget.GetComponent<ArmyData>());
						bool isHitBack = CheckHitBack(hitOBJ,hitPos);
						if (useServerID)
						{
							HurtCalculate.GetInstance().AddDamageCalculate(bullet.fireTarget,hitOBJ,1,1,true,isBaoji,bullet.fireTime,isHitBack);
						}else{
							HurtCalculate.GetInstance().AddDamageCalculate(bullet.fireTarget,hitOBJ,1,1,false,isBaoji,bullet.fireTime,isHitBack);
						}
					}
				}else if ( bullet.bulletType.Equals(BULLETTYPE.FIRE))
				{
					// Fire shows no hit effect and otherwise deals damage like a shell.
					if (  hitOBJ.layer == LAYERTANK || hitOBJ.layer == LAYERUNIT || hitOBJ.layer == LAYERSTATICEMENY)
					{
						//如果被击中的碰撞体是NPC单位
						if ( hitOBJ.CompareTag("NPC"))
						{
							bullet.DestoryBullet();
							continue;
						}
						//如果射击者是NPC
						if ( bullet.fireTarget.CompareTag("NPC"))
						{
							bullet.DestoryBullet();
							continue;
						}
						bool isBaoji = CalcuBaoji(bullet.fireTarget.GetComponent<ArmyData>());
						bool isHitBack = CheckHitBack(hitOBJ,hitPos);
						if (useServerID)
						{
							HurtCalculate.GetInstance().AddDamageCalculate(bullet.fireTarget,hitOBJ,1,1,true,isBaoji,bullet.fireTime,isHitBack);
						}else{
							HurtCalculate.GetInstance().AddDamageCalculate(bullet.fireTarget,hitOBJ,1,1,false,isBaoji,bullet.fireTime,isHitBack);
						}
					}
				}
				else if ( bullet.bulletType.Equals(BULLETTYPE.SKILL))
				{
					///如果和地形发生碰撞
					if ( hitOBJ.tag.Equals("Obstacle")|| hitOBJ.tag.Equals("Water"))
					{
						// Obstacle or Water ends the skill with false and a zero point; any other
						// hit passes true with the hit point.
						Bomb.GetInstance().ShowOtherHitEffect(hitOBJ,hitPos,hitNormal);
						///传入False，则客户端收到此消息则不产生任何效果
						SkillSystem.GetInstence().SkillHit(bullet.skillID,bullet.skillEffectName,false,Vector3.zero,bullet.pid);
					}
					///和别的任何物体发生碰撞，则产生伤害(检测伤害是对一个区域内的物体）
					else{
						///传入true,让客户端产生相应的伤害
						SkillSystem.GetInstence().SkillHit(bullet.skillID,bullet.skillEffectName,true,hitPos,bullet.pid);
					}
				}else
				{
					// ARTILLERY, RMB and any type not handled above: terrain, AttackBlock or
					// Unit-layer hits cause an area explosion, Tank or StaticEmeny hits deal type
					// 2 damage to that target, and Obstacle or Water hits show the effect only.
					Bomb.GetInstance().ShowOtherHitEffect(hitOBJ,hitPos,hitNormal);
					///和一些地形或是建筑碰撞，则立刻开始毁灭性打击
					if ( hitOBJ.tag == "Terrain" || hitOBJ.tag == "AttackBlock" || hitOBJ.layer == LAYERUNIT)
					{
						MakeExplosiion(hitPos,bullet);
					}else if (  hitOBJ.layer == LAYERTANK || hitOBJ.layer == LAYERSTATICEMENY)
					{
						//如果被击中的碰撞体是NPC单位
						if ( hitOBJ.CompareTag("NPC"))
						{
							bullet.DestoryBullet();
							continue;
						}
						//如果射击者是NPC
						if ( bullet.fireTarget.CompareTag("NPC"))
						{
							bullet.DestoryBullet();
							continue;
						}
						bool isBaoji = CalcuBaoji(bullet.fireTarget.GetComponent<ArmyData>());
						bool isHitBack = CheckHitBack(hitOBJ,hitPos);
						//对命中的单位造成伤害
						if (useServerID)
						{
							HurtCalculate.GetInstance().AddDamageCalculate(bullet.fireTarget,hitOBJ,2,1,true,isBaoji,bullet.fireTime,isHitBack);
						}else{
							HurtCalculate.GetInstance().AddDamageCalculate(bullet.fireTarget,hitOBJ,2,1,false,isBaoji,bullet.fireTime,isHitBack);
						}
					}
				}
				///销毁炮弹，这里的destory是把当前对象设置为不可用
				bullet.DestoryBullet();
			}else{
				///如果在飞行途中没有发生碰撞，判断是否已经到达最大飞行距离的地方
				float sqrDistance;
				if ( bullet.bulletType.Equals(BULLETTYPE.SKILL))
				{
					///如果是技能效果，则飞行到目的点
					sqrDistance = (bullet.targetPosition - bullet.bulletEffect.transform.position).sqrMagnitude;
					//如果到达目标位置
					float skillStep = bullet.skillSpeed * Time.deltaTime;
					// Arrives within about 0.32 units or within one frame's step, e.g. speed 20 at
					// 0.05 s gives a 1 unit step, so it lands instead of overshooting.
					if ( sqrDistance < 0.1f || sqrDistance <= skillStep * skillStep)
					{
						SkillSystem.GetInstence().SkillHit(bullet.skillID,bullet.skillEffectName,true,bullet.targetPosition,bullet.pid);
						bullet.DestoryBullet();
					}
					else{
						bullet.Update();
					}
				}else if ( ! bullet.bulletType.Equals(BULLETTYPE.BULLET) && ! bullet.bulletType.Equals(BULLETTYPE.FIRE))
				{
					
					// Artillery and rockets explode on reaching within 1 unit of the target point;
					// shells fly until they hit something, and fire until it has passed its target.
					if ( (bullet.targetPosition - bullet.bulletEffect.transform.position).sqrMagnitude < 1.0f)
					{
						// The effect is placed on the terrain surface under the target, while the
						// explosion damage is centred on targetPosition itself.
						Vector3 hitPos1 = Common.GetTerrainSurfacePoint(bullet.targetPosition);
						Bomb.GetInstance().ShowOtherHitEffect(bullet.fireTarget,hitPos1,Vector3.up);
						MakeExplosiion(bullet.targetPosition,bullet);
						bullet.DestoryBullet();
					}else{
						bullet.Update();
					}
				}else if ( bullet.bulletType.Equals(BULLETTYPE.FIRE) && Vector3.Distance(bullet.bulletEffect.transform.position,bullet.targetPosition) > bullet.distanceToTarget)
				{
					// A miss is gone once it is farther from the target than it was when fired.
					bullet.DestoryBullet();
				}else{
					// The move uses the nextPosition this frame's ray check just computed.
					bullet.Update();
				}
			}
		}
	}
}
