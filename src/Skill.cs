/*
 * Runs a timed skill built from lists of components: moving spawned objects, random point pickers,
 * visual effects and hits, each scheduled by a time offset from the skill's start. Setup calls
 * such as SetSkillType, SetSkillInfo and SetSkillEffectRadius come first, then the
 * Create*Component calls, then StartSkill. After that, Update must be called every frame; it
 * advances elapseTime and runs the object, point, effect and hit lists in that order, so points
 * picked in a frame are available to fly effects in the same frame. Each component fires once,
 * tracked by its use flag, which StartSkill clears. Hits tied to a fly effect are applied through
 * the MakeHit coroutine instead of the timeline, and once elapseTime passes skillDuration the
 * spawned effects are destroyed and SkillSystem is told to remove or finish the skill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill
{
	public enum SKILLTYPE
	{
		INSTANT,
		NOSTANT,
	}
	
	public enum SKILLAFFECTTYPE
	{
		NONE,
		EMENY,
		SELF,
        FRIEND,
	}
    // add pid, for calculate hurt
    public string pid; 
	 int skillid; 
	SKILLTYPE skillType;
	float skillDuration;
	SKILLAFFECTTYPE[] skillAffectType;
	float skillEffectRedius;
	float skillCDTime;
	/// <summary>
	/// Units the skill acts on: instant skills fill it from a manager list at start, while others
	/// start empty and are filled by explosion searches in the hit code.
	/// </summary>
	List<GameObject> targets;
	Vector3 usePoint;
	bool isPassiveSkill;
	bool affectSelf;
	/// <summary>
	/// True until ActiveOBJ or SetAffectArmyType narrows the targets; only passive skills consult
	/// it in FindSkillTargets.
	/// </summary>
	bool affectAll;
	List<int> affectArmyTypeList;
	float startTime;
	float elapseTime;
	GameObject activeOBJ;
	/// <summary>
	/// Guards StartSkill against restarting a running skill and gates all work in Update.
	/// </summary>
	bool isStart;
	bool canClear;
	/// <summary>
	/// Points picked by the latest due select-point component around usePoint; fly effects consume
	/// them in order through ramdomNumber, one point per fly effect.
	/// </summary>
	List<Vector3> ramdomPoints = new List<Vector3>();
	int ramdomNumber = 0;
	List<GameObjectComponent> gameObjectList = new List<GameObjectComponent>();
	List<EffectsComponent> effectsList = new List<EffectsComponent>();
	List<HitsComponent> hitsList = new List<HitsComponent>();
	List<SelectPointComponent> selectPointList = new List<SelectPointComponent>();
	/// <summary>
	/// Every effect spawned by ShowEffect, kept so ClearSkill can destroy them when the skill ends.
	/// </summary>
	List<GameObject> skillUseGameObjectList = new List<GameObject>();
	string skillUniqueID;

	public Skill(int skillID)
	{
		skillid = skillID;
		usePoint = Vector3.zero;
		// Two slots, the primary affected side and an optional second one, filled by SetSkillInfo.
		skillAffectType = new SKILLAFFECTTYPE[2];
		affectArmyTypeList = new List<int>();
		affectSelf = false;
		affectAll = true;
		effectsList.Clear();
		hitsList.Clear();
	}
	
	public void SetUsePoint(Vector3 pos)
	{
		usePoint = pos;
	}
	
	public SKILLAFFECTTYPE[] GetSkillAffectType()
	{
		return skillAffectType;
	}
	
	public bool IsPassiveSkill
	{
		get { return isPassiveSkill; }
		set { isPassiveSkill = value; }
	}
	
	public string SkillUniqueID
	{
		get { return skillUniqueID; }
		set { skillUniqueID = value; }
	}
	
	public GameObject ActiveOBJ
	{
		set {
			activeOBJ = value;
            // Assigning an active object makes a passive skill target only that object, since
            // affectAll false plus affectSelf true sends FindSkillTargets to add just activeOBJ.
            affectAll = false;
            affectSelf = true;  
		}
	}
	
	public void SetAffectArmyType(string armyList)
	{
		// Types accumulate across calls; passive skills then drop every actor whose subArmyType is
		// not in the list.
		affectArmyTypeList.AddRange(Common.GetListIntData(armyList));
		affectAll = false;
	}
	
	public void SetSkillInfo(int etargetType)
	{
		// Codes map 1 to enemy, 2 to self and 3 to friend; any other value marks both self and
		// friend, and PerformHitsList reads the friend flag through the second slot.
		if(etargetType == 1)
		{
			skillAffectType[0] = SKILLAFFECTTYPE.EMENY;
			skillAffectType[1] = SKILLAFFECTTYPE.NONE;
		}
		else if(etargetType == 2)
		{
			skillAffectType[0] = SKILLAFFECTTYPE.SELF;
			skillAffectType[1] = SKILLAFFECTTYPE.NONE;
		}
		else if(etargetType == 3)
		{
			skillAffectType[0] = SKILLAFFECTTYPE.FRIEND;
			skillAffectType[1] = SKILLAFFECTTYPE.NONE;
		}
		else
		{
			skillAffectType[0] = SKILLAFFECTTYPE.SELF;
			skillAffectType[1] = SKILLAFFECTTYPE.FRIEND;
		}
	}
	
	public void SetSkillEffectRadius(float radius)
	{
		skillEffectRedius = radius;
	}
	
	public void SetSkillType(int type)
	{
		// Only 1 means instant and any other code becomes NOSTANT, so SetSkillType(3) followed by
		// GetSkillType returns 2.
		if(type == 1)
		{
			skillType = SKILLTYPE.INSTANT;
		}
		else
		{
			skillType = SKILLTYPE.NOSTANT;
		}
	}
	
	public void SetSkillDuration(float duration)
	{
		skillDuration = duration;
	}
	
	public int GetSkillType()
	{
		if(skillType.Equals(SKILLTYPE.INSTANT))
		{
			return 1;
		}
		else
		{
			return 2;
		}
	}
	
	/// <summary>
	/// Appends an unused effect whose time is an offset from StartSkill, compared against
	/// elapseTime.
	/// </summary>
	public void CreateEffectsComponent(float time,string name,string effectname,bool startisself,bool isflyeffect,string bindobjectname,Vector3 flydirection,Vector3 reltivetransform,float movespeed,Vector3 bornPoint,float reltivedistance)
	{
		EffectsComponent effectsComponent= new EffectsComponent();
		effectsComponent.time = time;
		effectsComponent.name = name;
		effectsComponent.effectName = effectname;
		effectsComponent.startisself = startisself;
		effectsComponent.isflyeffect = isflyeffect; 
		effectsComponent.bindobjectname = bindobjectname;
		effectsComponent.flydirection = flydirection;
		effectsComponent.reltivetransform = reltivetransform;
		effectsComponent.movespeed = movespeed;
		effectsComponent.bornPoint = bornPoint;
		effectsComponent.reltivedistance = reltivedistance;
		effectsComponent.isuse = false;
		effectsList.Add(effectsComponent);
	}
	
	/// <summary>
	/// A non-empty flyEffectName links the hit to a fly effect for MakeHit; an empty name puts it
	/// on the timeline handled by PerformHitsList.
	/// </summary>
	public void CreateHitsComponent(float time,string hitName,string flyEffectName,float hitRedius,int hitnumber,int hitType,string hitEffectName,string hitEffectSoliderName,int bufferID,int hurtValue,float delaytime,bool bufferEffectNeedBind,string hitAudio)
	{
		HitsComponent hitsComponent = new HitsComponent();
		hitsComponent.time = time;
		hitsComponent.hitname = hitName;
		hitsComponent.flyeffectname = flyEffectName;
		hitsComponent.hitnumber = hitnumber;
		hitsComponent.hitredius = hitRedius;
		hitsComponent.hitType = hitType;
		hitsComponent.hitEffectName = hitEffectName;
		hitsComponent.hitEffectSoliderName = hitEffectSoliderName;
		hitsComponent.bufferID = bufferID;
		hitsComponent.hurtValue = hurtValue;
		hitsComponent.delaytime = delaytime;
		hitsComponent.bufferEffectNeedBind = bufferEffectNeedBind;
		hitsComponent.hitAudio = hitAudio;
		hitsComponent.isuse = false;
		hitsList.Add(hitsComponent);
	}
	
	/// <summary>
	/// With needselectpoint set, startPos and endPos are offsets added to usePoint rather than
	/// world positions.
	/// </summary>
	public void CreateGameObjectComponent(float time,float endtime,Vector3 startPos,Vector3 endPos,string resName,bool needselectpoint)
	{
		GameObjectComponent gameObjctComponent = new GameObjectComponent();
		gameObjctComponent.time = time;
		gameObjctComponent.endtime = endtime;
		gameObjctComponent.startpos = startPos;
		gameObjctComponent.endpos = endPos;
		gameObjctComponent.resname = resName;
		gameObjctComponent.needselectpoint = needselectpoint;
		gameObjctComponent.res = null;
		gameObjctComponent.isuse = false;
		gameObjectList.Add(gameObjctComponent);
	}
		
	public void CreateSelectPointComponent(float time,float subRadius,int number)
	{
		SelectPointComponent selectPointComponent = new SelectPointComponent();
		selectPointComponent.time = time;
		selectPointComponent.number = number;
		selectPointComponent.subRadius = subRadius;
		// The radius is copied when the component is created, so SetSkillEffectRadius must be
		// called first or the component keeps the earlier value.
		selectPointComponent.radius = skillEffectRedius; 
		selectPointComponent.isUse = false;
		selectPointList.Add(selectPointComponent);
	}

	void ResetEffectList()
	{
		// Each element is read, its use flag cleared and the result stored back by index, so the
		// change lands in the list and not only in the local; the other Reset methods follow the
		// same pattern.
		for(int i=0;i<effectsList.Count;i++)
		{
			EffectsComponent effect = effectsList[i];
			effect.isuse = false;
			effectsList[i] = effect;
		}
	}
	
	void ResetHitList()
	{
		for(int i=0;i<hitsList.Count;i++)
		{
			HitsComponent hit = hitsList[i];
			hit.isuse = false;
			hitsList[i] = hit;
		}
	}
	
	void ResetGameObjectList()
	{
		for(int i=0;i<gameObjectList.Count;i++)
		{
			GameObjectComponent gameObjectComponent = gameObjectList[i];
			gameObjectComponent.isuse = false;
			gameObjectList[i] = gameObjectComponent;
		}
	}
	
	void ResetSelectPointList()
	{
		for(int i=0;i<selectPointList.Count;i++)
		{
			SelectPointComponent selectPointComponent = selectPointList[i];
			selectPointComponent.isUse = false;
			selectPointList[i] = selectPointComponent;
		}
	}
	
	void ClearSkill()
	{
		// Destroys every effect ShowEffect spawned; objects from the game object list are not in
		// this list and are destroyed only when their own end time passes.
		for(int i=0;i<skillUseGameObjectList.Count;i++)
		{
			GameObject.Destroy(skillUseGameObjectList[i]);
			skillUseGameObjectList[i] = null;
		}
		targets.Clear();
		skillUseGameObjectList.Clear();
		canClear = true;
	}
	
	public void StartSkill()
{
     // A second call while the skill runs does nothing, so timing and use flags are not reset
     // mid-cast.
     if(!isStart)
     {
          isStart = true;
          startTime = Time.time;
          elapseTime = 0;
          ramdomNumber = 0;
          
          ResetGameObjectList();
          ResetEffectList();
          ResetHitList();
          ResetSelectPointList();
          
          // Instant skills take their targets now; other skills start with an empty list that hits
          // fill later.
          if(skillType.Equals(SKILLTYPE.INSTANT))
          {
          FindSkillTargets();
          }
          else
          {
                  targets  = new List<GameObject>();
          }
      }
}
	
	bool CanRemove(GameObject army)
	{
		// Returns true for units whose subArmyType is not listed, so RemoveAll keeps only listed
		// types: with list {2,5}, a unit of type 3 is removed and one of type 5 kept.
		ArmyData data = army.GetComponent<ArmyData>();
		if(!affectArmyTypeList.Contains(data.subArmyType))
		{
			return true;
		}
		return false;
	}
	
	void FindSkillTargets()
	{
		// A passive skill tied to an active object targets only it; otherwise passive and active
		// skills both take the actor list of the side in the first affect slot, and only passive
		// skills filter by army type.
		if(isPassiveSkill)
		{
			if(affectSelf)
			{
				if(targets == null)
					targets = new List<GameObject>();
				targets.Add(activeOBJ);
			}
			else
			{
				if(skillAffectType[0] == SKILLAFFECTTYPE.SELF)
				{
                    targets = ActorManager.GetInstance().GetActorList();
                }
                else if (skillAffectType[0] == SKILLAFFECTTYPE.FRIEND)
                {
                    targets = FriendActorManager.GetInstance().GetActorList();
                }
                else
				{
					targets = EmenyManager.GetInstance().GetActorList();
				}
				
				if(!affectAll)
				{
					targets.RemoveAll(CanRemove);
				}
			}
		}
		else
		{
			if(skillAffectType[0] == SKILLAFFECTTYPE.SELF)
			{
				targets = ActorManager.GetInstance().GetActorList();
            }
            else if (skillAffectType[0] == SKILLAFFECTTYPE.FRIEND)
            {
                targets = FriendActorManager.GetInstance().GetActorList();
            }
            else
			{
				targets = EmenyManager.GetInstance().GetActorList();
			}
		}
	}

	void PerformGameObjectList()
	{
		for(int i = 0; i < gameObjectList.Count; i++)
		{
			GameObjectComponent gameObjectComponent = gameObjectList[i];
				
			// Phase one covers unused components inside the window from time to endtime: the
			// resource is spawned on first entry, aimed at the end point, then slid along the path
			// each frame.
			if(!gameObjectComponent.isuse)
			{
				if(elapseTime >= gameObjectList[i].time)
				{
					if(elapseTime <= gameObjectList[i].endtime)
					{
						GameObjectComponent activeObject = gameObjectList[i];
						if(activeObject.resname != string.Empty)
						{
							Vector3 startPos = activeObject.startpos;
							Vector3 endPos = activeObject.endpos;
							if(activeObject.needselectpoint)
							{
							 	startPos+=new Vector3(usePoint.x,usePoint.y,usePoint.z);
							 	endPos+=new Vector3(usePoint.x,usePoint.y,usePoint.z);
							}
							if(activeObject.res == null)
							{
								activeObject.res = ResourceLoadManage.GetInstance().CloneResource2(activeObject.resname,startPos,Quaternion.identity) as GameObject;
								if(activeObject.res != null)
								{
									activeObject.res.transform.LookAt(endPos);
								}
							}
							
							if(activeObject.res != null)
							{
								// InverseLerp turns elapsed time into path progress: with time 1,
								// endtime 3 and elapseTime 2 the factor is 0.5, so the object sits
								// halfway between start and end.
								float lerp = Mathf.InverseLerp(activeObject.time,activeObject.endtime,elapseTime);
								activeObject.res.transform.position = Vector3.Lerp(startPos,endPos,lerp);
							}
							gameObjectList[i] = activeObject;
						}
					}
				}
			}
			
			// Phase two: once endtime has passed, the spawned object is destroyed and the
			// component marked used, even when resname was empty and nothing spawned.
			if(!gameObjectList[i].isuse)
			{
				if(elapseTime >= gameObjectList[i].endtime)
				{
					GameObjectComponent expiredObject = gameObjectList[i];
					if(expiredObject.res != null)
					{
						GameObject.Destroy(expiredObject.res);
						expiredObject.res = null;
					}
					expiredObject.isuse = true;
					gameObjectList[i] = expiredObject;
				}
			}
		}
	}
	
	void PerformSelectPointList()
	{
		for(int i = 0; i < selectPointList.Count; i++)
		{
			SelectPointComponent selectPointComponent = selectPointList[i];
			if(!selectPointComponent.isUse)
			{
				if(elapseTime >= selectPointList[i].time)
				{
					// Each due component replaces the whole point list with number fresh points
					// around usePoint; ramdomNumber is not reset here, so fly effects keep
					// indexing from their running count.
					ramdomPoints.Clear();
					for(int n = 0; n < selectPointList[i].number; n++)
					{
						ramdomPoints.Add(Common.CreateRamdomSkillEffectPoint(selectPointList[i].radius,usePoint,selectPointList[i].subRadius));
					}
					SelectPointComponent usedSelectPoint = selectPointList[i];
					usedSelectPoint.isUse = true;
					selectPointList[i] = usedSelectPoint;
				}
			}
		}
	}
	
	void PerformEffectList()
	{
		for(int i = 0;i < effectsList.Count;i++)
		{
			EffectsComponent effect = effectsList[i];
			if(!effect.isuse)
			{
				// A time of zero never passes this test, so such effects never fire on the
				// timeline.
				if(effectsList[i].time != 0)
				{
					if(elapseTime >= effectsList[i].time)
					{
						if(effectsList[i].isflyeffect)
						{
							// Each fly effect reads the point at ramdomNumber and advances it, so
							// select-point components must have produced at least as many points
							// as fly effects fired so far, or the index runs past the list.
							if(effectsList[i].flydirection != Vector3.zero)
							{
								// Spawned offset from the target point by reltivetransform, turned
								// to face it, and handed to BulletManager with the point, skill
								// id, component name, speed and pid.
								GameObject flyEffect = ShowEffect(ramdomPoints[ramdomNumber] + effectsList[i].reltivetransform,effectsList[i].effectName);
								if(flyEffect != null)
								{
									flyEffect.transform.LookAt(ramdomPoints[ramdomNumber]);									
									BulletManager.GetInstance().CreateFlySkillEffect(BULLETTYPE.SKILL,flyEffect,ramdomPoints[ramdomNumber],skillid,effectsList[i].name,effectsList[i].movespeed,pid);
								}
								ramdomNumber++;
							}
							else if(!effectsList[i].bornPoint.Equals(Vector3.zero))
							{
								float reltivedistance = Vector3.Distance(ramdomPoints[ramdomNumber],effectsList[i].bornPoint + effectsList[i].reltivetransform);
								Vector3 postion = effectsList[i].bornPoint; 
								
								// When reltivedistance is positive and the launch position lies
								// farther than that from the point, the spawn is pulled in along
								// the line: a point at the origin, bornPoint plus reltivetransform
								// at (10,0,0) and reltivedistance 4 give distance 10, direction
								// (1,0,0) and a spawn at (4,0,0).
								if(effectsList[i].reltivedistance > 0f && reltivedistance > effectsList[i].reltivedistance)
                                { 
                                    Vector3 dir = (effectsList[i].bornPoint+effectsList[i].reltivetransform-ramdomPoints[ramdomNumber]).normalized;
                                    postion = ramdomPoints[ramdomNumber]+dir * effectsList[i].reltivedistance;
                                 }
 
								GameObject flyEffect = ShowEffect(postion,effectsList[i].effectName);
								if(flyEffect != null)
								{

									flyEffect.transform.LookAt(ramdomPoints[ramdomNumber]);
									BulletManager.GetInstance().CreateFlySkillEffect(BULLETTYPE.SKILL,flyEffect,ramdomPoints[ramdomNumber],skillid,effectsList[i].name,effectsList[i].movespeed,pid);
								}
								ramdomNumber++;
							}
						}
						else
						{
							// Non-fly effects play on each current target, at the named child when
							// bindobjectname is set (a target without that child gets none), or
							// else once at usePoint.
							if(effectsList[i].startisself)
							{
								for(int n = 0;n < targets.Count;n++)
								{
									if(effectsList[i].bindobjectname != string.Empty)
									{
										Transform trans = Common.GetChild(targets[n].transform,effectsList[i].bindobjectname);
										if(trans != null)
										{
											ShowEffect(trans.position,effectsList[i].effectName);
										}
									}
									else
									{
										ShowEffect(targets[n].transform.position,effectsList[i].effectName);
									}
								}
							}
							else
							{
								ShowEffect(usePoint,effectsList[i].effectName);
							}
						}
						
						// Marked used even when neither fly branch spawned anything, so each
						// effect is attempted once per cast.
						EffectsComponent usedEffect = effectsList[i];
						usedEffect.isuse = true;
						effectsList[i] = usedEffect;
					}
				}
			}
		}
	}
	
	void PerformHitsList()
	{
		for(int i = 0; i < hitsList.Count; i++)
		{
			HitsComponent hit = hitsList[i];
			if(!hit.isuse)
			{
				if(hitsList[i].time != 0)
				{
					if(elapseTime >= hitsList[i].time)
					{
						// Only hits without a fly effect name are applied and marked used here;
						// the others stay unused until MakeHit handles them.
						if(hitsList[i].flyeffectname.Equals(string.Empty))
						{
							if(isPassiveSkill)
							{
								if(hitsList[i].hitEffectName != string.Empty)
								{
									ShowEffect(usePoint,hitsList[i].hitEffectName);
								}
								// A passive skill with no targets yet gathers them by an explosion
								// search around usePoint with the hit radius, passing Emeny when
								// the second affect slot is FRIEND and Player otherwise.
								if(targets.Count <= 0)
								{
									if(skillAffectType[1] == SKILLAFFECTTYPE.FRIEND)
									{
										targets = Bomb.GetInstance().SkillExplosion(usePoint,hitsList[i].hitredius,"Emeny");
									}
									else
									{
										targets = Bomb.GetInstance().SkillExplosion(usePoint,hitsList[i].hitredius,"Player");
									}
								}
							}
							else
							{
								if(hitsList[i].hitEffectName != string.Empty)
								{
									for(int n =0;n < targets.Count;n++)
									{
										// When a soldier-specific effect is set, units with
										// armyType 1 get it instead of the general hit effect.
										if(hitsList[i].hitEffectSoliderName != string.Empty)
										{
											ArmyData data = targets[n].GetComponent<ArmyData>();
											if(data != null)
											{
												if(data.armyType == 1)
												{
											      ShowEffect(targets[n].transform.position,hitsList[i].hitEffectSoliderName);
                                                  continue; 
                                                }
											}
										}
										ShowEffect(targets[n].transform.position,hitsList[i].hitEffectName);
									}
								}
							}

							// Targets are grouped by Common.GetUnitGroup, and one running count
							// spans all groups; units whose count is at most hitnumber are
							// affected, so a hitnumber of 2 reaches up to three units in total.
							Hashtable unitGroup = Common.GetUnitGroup(targets);
							
							int hitNumber = 0;
							
							// Type 1 only deals damage; other types deal damage when hurtValue is
							// positive and also apply bufferID through ArmyData.
							if(hitsList[i].hitType == 1)
							{
								foreach(DictionaryEntry entry in unitGroup)
								{
									List<GameObject> unitList = (List<GameObject>)entry.Value;
									for(int j = 0;j < unitList.Count;j++)
									{
										if(hitNumber <= hitsList[i].hitnumber)
										{ 
											HurtCalculate.GetInstance().AddSkillDamage(unitList[j],hitsList[i].hurtValue,1, skillid,pid);
										}
										hitNumber++;
									}
								}
							}
							else
							{
								foreach(DictionaryEntry entry in unitGroup)
								{
									List<GameObject> unitList = (List<GameObject>)entry.Value;
									for(int j = 0;j < unitList.Count;j++)
									{
										if(hitNumber <= hitsList[i].hitnumber)
										{
											if(hitsList[i].hurtValue > 0)
											{																						
												HurtCalculate.GetInstance().AddSkillDamage(unitList[j],hitsList[i].hurtValue,1, skillid,pid);
											}

											ArmyData armyData = unitList[j].GetComponent<ArmyData>();
											if(armyData != null)
											{
												armyData.SetBufferID(hitsList[i].bufferID,hitsList[i].bufferEffectNeedBind, skillid,pid);
											}
										}
										hitNumber++;
									}
								}
							}
							HitsComponent usedHit = hitsList[i];
							usedHit.isuse = true;
							hitsList[i] = usedHit;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Looks the effect name up in the resource table to find the resource to clone at pos,
	/// optionally attaches a one-shot AudioSource playing audioName, and records the object for
	/// ClearSkill; returns null when cloning yields no GameObject.
	/// </summary>
	GameObject ShowEffect(Vector3 pos,string effectName, string audioName="")
	{
        string res=string.Empty; 
        int deleteTime = 0; 
        Table.GetResourceTableInfo(effectName,out res,out deleteTime); 
		GameObject effectObject = ResourceLoadManage.GetInstance().CloneResource(res,pos,Quaternion.identity) as GameObject;
		if(effectObject != null)
		{
			if (audioName != string.Empty)
			{
				AudioSource source = effectObject.AddComponent<AudioSource>();
				source.loop = false;
				source.clip = AudioManager.GetInstance().AddAudioClip(audioName);
				source.Play();
			}
			skillUseGameObjectList.Add(effectObject);
		}
		
		return effectObject;
		
	}
	
	public float GetCDTime()
	{
		return skillCDTime;
	}
	
	/// <summary>
	/// Coroutine that applies the first hit component whose fly effect name matches effectName at
	/// pos; the break at the end limits each call to one component, and the pid and skillID
	/// parameters are used instead of the fields.
	/// </summary>
	public IEnumerator MakeHit(string effectName,bool showHitEffect, Vector3 pos,int skillID,string pid)
	{
        for (int i = 0; i < hitsList.Count; i++)
		{
			if(hitsList[i].flyeffectname.Equals(effectName))
			{
				if(showHitEffect)
				{
					if(hitsList[i].hitEffectName != string.Empty)
					{
						// The hit effect is shown only while the component is unused, raised half
						// a unit above pos.
						if(!hitsList[i].isuse)
						{
							pos.y += 0.5f;
							
							ShowEffect(pos,hitsList[i].hitEffectName, hitsList[i].hitAudio);
						}
					}
				}
				
				if(targets == null)
					targets = new List<GameObject>(); 

				targets.Clear();

				//取地方部队
				int pidType = 0;
				// In PVP the searched side depends on the caster's pid type, with types 0 and 1
				// passing Player and others Emeny; outside PVP only a primary affect of EMENY
				// searches, so other skills leave targets empty and hit nothing.
				if(FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVP))
				{
					pidType = PVPSystem.GetInstance().GetPidType(pid);
					if((pidType == 0 || pidType == 1))//如果是左边的玩家      
					{
						targets = Bomb.GetInstance().SkillExplosion(pos,hitsList[i].hitredius,"Player");
					}
					else
					{
						targets = Bomb.GetInstance().SkillExplosion(pos,hitsList[i].hitredius,"Emeny");
					}
				}
			    else if(skillAffectType[0] == SKILLAFFECTTYPE.EMENY)
				{				
					targets = Bomb.GetInstance().SkillExplosion(pos,hitsList[i].hitredius,"Player");
				}
				
				// Grouping happens before the optional delay, so units that enter the radius
				// during the wait are not hit; the same at-most-hitnumber count applies as in
				// PerformHitsList.
				Hashtable unitGroup = Common.GetUnitGroup(targets);
				int hitNumber = 0;
				
				if(hitsList[i].hitType == 1)
				{
					if(hitsList[i].delaytime > 0)
					{
						yield return new WaitForSeconds(hitsList[i].delaytime);
					}
					foreach(DictionaryEntry entry in unitGroup)
					{
						List<GameObject> unitList = (List<GameObject>)entry.Value;
						for(int j = 0;j < unitList.Count;j++)
						{
							if(hitNumber <= hitsList[i].hitnumber)
							{
								HurtCalculate.GetInstance().AddSkillDamage(unitList[j],hitsList[i].hurtValue,1, skillID,pid); 
							}
							hitNumber++;
						}
					}
				}
				else
				{
					if(hitsList[i].delaytime > 0)
					{
						yield return new WaitForSeconds(hitsList[i].delaytime);
					}
					foreach(DictionaryEntry entry in unitGroup)
					{
						List<GameObject> unitList = (List<GameObject>)entry.Value;
						for(int j = 0;j < unitList.Count;j++)
						{
							if(hitNumber <= hitsList[i].hitnumber)
							{
								if(hitsList[i].hurtValue > 0)
								{																						
									HurtCalculate.GetInstance().AddSkillDamage(unitList[j],hitsList[i].hurtValue,1, skillID,pid); 
								}
								 
								ArmyData armyData = unitList[j].GetComponent<ArmyData>();
								if(armyData != null)
								{
									armyData.SetBufferID(hitsList[i].bufferID,hitsList[i].bufferEffectNeedBind, skillID,pid);
								}
							}
							hitNumber++;
						}
					}
				}
				// The flag is set only after the delay and damage, so a second call for the same
				// effect name during the wait still finds the component unused.
				HitsComponent hitComponent = hitsList[i];
				hitComponent.isuse = true;
				hitsList[i] = hitComponent;
				break;
			}
		}
	}
	
	public int GetSkillID()
	{
		return skillid;
	}

	public void Update()
{
      if(isStart)
       {
           elapseTime +=RealTime.deltaTime;
          // The test is strict, and the frame where elapseTime first exceeds skillDuration ends
          // the skill without running the lists; passive skills are removed from SkillSystem,
          // while others report SkillOver with their id and pid.
          if(elapseTime > skillDuration)
           {
            ClearSkill();
            isStart = false;
            if(isPassiveSkill)
            {
             SkillSystem.GetInstence().RemoveSkill(this);
            }
            else
            {
             SkillSystem.GetInstence().SkillOver(skillid,pid);
            }
            return; 
          }
        PerformGameObjectList();
        
        PerformSelectPointList();
        PerformEffectList();
        PerformHitsList();
   }
}
}
