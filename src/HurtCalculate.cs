/*
 * Handles combat damage for the fight scene: it keeps each unit's current HP, encrypted, in a
 * table keyed by ID, and queues damage events for later resolution. Attacks and skills call
 * AddDamageCalculate or AddSkillDamage to enqueue DamageItems. Update then drains up to five items
 * per frame. For attacks it runs CalculateDamage on both units' ArmyData, then either writes the
 * reduced HP back and shows a hurt number, or, in PVP, sends the result through PVPSystem. Results
 * that come back from the server are applied through SetPVPHp. The singleton is set in Awake, so
 * GetInstance returns null before then.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// 伤害计算
/// </summary>
public class HurtCalculate : MonoBehaviour {
	
	/// <summary>
	/// Maximum number of queued damage items resolved per frame in Update; leftovers wait for later
	/// frames.
	/// </summary>
	private const int DeltaDamageCalculate = 5;
	private const float foeDamage = 0.3f;
	private static HurtCalculate hurtCalculate;
	/// <summary>
	/// Unit ID mapped to its current HP, stored as bytes encrypted by Common.Encrypt with the
	/// game's key and IV.
	/// </summary>
	private Hashtable hpTable;
	/// <summary>
	/// Unit ID mapped to an encrypted integer, written and read the same way as hpTable.
	/// </summary>
	private Hashtable resDamage;
	// 伤害计算队列
	private LinkedList<DamageItem> damageCalculateList;
	
	public static HurtCalculate GetInstance(){
		return hurtCalculate;
	}
	void Start () {
	
	}	
	void Awake()
	{
		hurtCalculate = this;
		hpTable = new Hashtable();
		resDamage = new Hashtable();
		damageCalculateList = new LinkedList<DamageItem>();
	}
	/// <summary>
	/// Overwrites any earlier entry for the ID, so this both registers and updates HP.
	/// </summary>
	public void AddHp(string ID, int hp){
		string hpString = hp.ToString();
		byte[] data = Common.Encrypt(hpString, Game.GetInstance().key, Game.GetInstance().IV);
		hpTable[ID] = data;
	}
	public void RemoveHp(string ID){
		if (hpTable.ContainsKey(ID)){
			hpTable.Remove(ID);
		}
	}
	/// <summary>
	/// Unknown IDs read as 0 HP rather than throwing.
	/// </summary>
	public int GetHp(string ID){
		if (hpTable.ContainsKey(ID)){			
			byte[] data = (byte[])hpTable[ID];
			string hpString = Common.Decrypt(data, Game.GetInstance().key, Game.GetInstance().IV);
			int hp = int.Parse(hpString);
			return hp;	
		}
		return 0;
	}
	// Add Res Damage
	public void AddResDamage(string ID, int value){
		string valueString = value.ToString();
		byte[] data = Common.Encrypt(valueString, Game.GetInstance().key, Game.GetInstance().IV);
		resDamage[ID] = data;
	}
	public bool HasResDamange(string ID){
		return resDamage.ContainsKey(ID);
	}
	/// <summary>
	/// Unlike GetHp this has no presence check; HasResDamange reports whether an entry exists.
	/// </summary>
	public int GetResDamage(string ID){
		byte[] data = (byte[])resDamage[ID];
		string dataString = Common.Decrypt(data, Game.GetInstance().key, Game.GetInstance().IV);
		int value = int.Parse(dataString);
		return value;
	}
	/// <summary>
	/// Only the res-damage table and the pending queue are emptied; HP entries stay.
	/// </summary>
	public void Clear(){
		resDamage.Clear();
		damageCalculateList.Clear();
	}
	/**
	 * 伤害计算公式：=(攻击A（必杀率、攻击、必杀伤害系数、伤害加成系数）-防御D（防御、伤害减免系数）)*伤害加成/减免值
	 * 单位A的结算
	 * @return 最终输出伤害
	 */
	public int CalculateDamage(string attID, ArmyData attData, string damgID, ArmyData damgData, bool needCulcuBaoji, bool isBaoji){
		bool bBaoji = false;						// 是否发生必杀
		float att_crit = float.Parse(Common.Decrypt(attData.crit, Game.GetInstance().key, Game.GetInstance().IV));		// 必杀率
		int att_att = int.Parse(Common.Decrypt(attData.att, Game.GetInstance().key, Game.GetInstance().IV));			// 攻击力		
		float crit_hurt = attData.crit_hurt;		// 必杀伤害系数
		float hurt_add = attData.hurt_add;			// 伤害加成系数
		int critValue = attData.critValue;			// 必杀加成值
		int hurtAddinValue = attData.hurtAddinValue;// 减免加成值
		int hurtReduceValue = damgData.hurtReduceValue;
		// Defender level is raised to at least 10 for the crit and coefficient formulas below.
		int dam_level = Mathf.Max(damgData.level, 10);			// 防守方等级
		// Crit bonus from critValue. Example: critValue 10, level 10 gives 35 / (100 + 27.9 +
		// 27.9) ≈ 0.22 added to att_crit. With critValue 0 the bonus is 0.
		att_crit += 3.5f * critValue/(10 * critValue + ((dam_level - 1) * 3.1f + dam_level * dam_level * 0.279f));
		// Attacker buffs add their values per matching property slot; affecttype and
		// addinPropValue are read by the same index j.
		if (attData.bufferList != null){
			for(int index = 0; index < attData.bufferList.Count; index++){
				BufferInfo buf = attData.bufferList[index];
			    for(int j = 0; j < buf.affecttype.Count; j++){
			    	if (buf.affecttype[j] == Common.PropName.CRITRATE){
			    		att_crit += buf.addinPropValue[j];
			    	} else if (buf.affecttype[j] == Common.PropName.ATK){
			    		att_att += Mathf.FloorToInt(buf.addinPropValue[j]);
			    	} else if (buf.affecttype[j] == Common.PropName.CRITHURT){
			    		crit_hurt += buf.addinPropValue[j];
			    	} else if (buf.affecttype[j] == Common.PropName.HURTADDIN){
			    		hurt_add += buf.addinPropValue[j];
			    	}
			    }
			}
		}
		int dam_def = int.Parse(Common.Decrypt(damgData.defence, Game.GetInstance().key, Game.GetInstance().IV));	// 防守方防御力			
		float hurt_sub = damgData.hurt_sub;			// 防守方的伤害减免系数
		// 计算增幅,减幅
		if (damgData.bufferList != null){
			for(int index = 0; index < damgData.bufferList.Count; index++){
				BufferInfo buf = damgData.bufferList[index];
			    for(int j = 0; j < buf.affecttype.Count; j++){
			    	if (buf.affecttype[j] == Common.PropName.DFS){
			    		dam_def += Mathf.FloorToInt(buf.addinPropValue[j]);
			    	} else if (buf.affecttype[j] == Common.PropName.HURTSUB){
			    		hurt_sub += buf.addinPropValue[j];
			    	}
			    }
			}
		}
		// 是否必杀
		if (needCulcuBaoji){
			// Int Random.Range excludes the upper bound, so the roll is 1..99 and any att_crit of
			// 99 or more always crits.
			int baoji = UnityEngine.Random.Range(1, 100);
			if (baoji <= att_crit){
				bBaoji = true;
			}
		} else {
			bBaoji = isBaoji;
		}
		bool applyFightCountScaling = true;
		// Attack scaling by the unit's fightCount applies only to units with a serverID and
		// outside new-player, stadium and PVP levels.
		if (attData.serverID != string.Empty){
			// 除了活动以外都需要进行几率判定 activity 
			if (FightLevel.GetInstance().levelType == FightLevel.LevelType.NEWPLAYER) {
				applyFightCountScaling = false;
			} else if (FightLevel.GetInstance().levelType == FightLevel.LevelType.STADIUM) {
				applyFightCountScaling = false;
			} else if (FightLevel.GetInstance().levelType == FightLevel.LevelType.PVP) {
				applyFightCountScaling = false;
			}
			if (applyFightCountScaling) {
				Unit unit = CampData.GetInstance().GetUnitInfo2(attData.serverID);				
				if (unit.id != "0") {
					UnitInfo unitB = CampBuildingData.GetInstance().GetUnitInfo(unit.tid);
					if (unitB != null) {
						// A fightCount of 27 or less halves attack, 28 to 54 multiplies it by 0.8,
						// and above 54 leaves it unchanged. Example: attack 101 with fightCount 20
						// becomes ceil(50.5) = 51.
						if (unitB.fightCount > 27 && unitB.fightCount <= 54) {
							att_att = Mathf.CeilToInt(att_att * 0.8f);
						} else if (unitB.fightCount <= 27) {
							att_att = Mathf.CeilToInt(att_att * 0.5f);
						}
					}
				}
			}
		}
		float defeat = 0;
		Table.GetUnitDefeatTableData(attData.subArmyType, damgData.defenceType, ref defeat);
		
		float  qibijiaocha = 0;
		float plus = attData.hurtAddinValue - damgData.hurtReduceValue; //气壁差值 
		// A zero difference is forced to 1 so the sign term plus/|plus| below never divides by
		// zero.
		if (plus == 0) 					
			plus = 1;    
		// Signed log of |plus|+1 to base (level*10)^10. Example: level 10 and plus 5 give ln 6 /
		// ln 1e20 ≈ 0.039.
		qibijiaocha = 1 * plus/ Mathf.Abs(plus) * Mathf.Log(Mathf.Abs(plus) * 1 + 1,Mathf.Max(Mathf.Pow(dam_level * 10, 10)));				   // 气壁交叉系数
		// The multiplier is clamped to the range 0.1 to 3.
		float hurtAddinRate = Mathf.Max(Mathf.Min(1 + hurt_add - hurt_sub + qibijiaocha, 3), 0.1f);				    // 伤害加成/减免值
		
		dam_def = Mathf.FloorToInt(defeat * dam_def);					
		// att_att*att_att/(att_att+dam_def) is integer division before the float multiply.
		// Example: attack 100 and defence 50 give 10000/150 = 66, times the rate.
		float att_finalHurt = att_att * att_att / (att_att + dam_def) * hurtAddinRate;
		if (bBaoji){
			att_finalHurt *= crit_hurt;
		}
		// Damage is floored to an int with a minimum of 1, applied after the crit multiplier.
		if (att_finalHurt < 1){
			att_finalHurt = 1;
		}
		int att_damage = Mathf.FloorToInt(att_finalHurt);
		return att_damage;
	}
	/// <summary>
	/// 添加伤害计算
	/// </summary>
	/// <param name='deAtt'>
	/// 被伤害的单位
	/// </param>
	/// <param name='att'>
	/// 造成伤害的单位
	/// </param>
	/// <param name='dmgType'>
	/// 伤害类型: 格蕾(0)、布勒(1)、帕尔(2)、米利亚(3)、默认(4)
	/// </param>
	/// <param name='avgCount'>
	/// 计算时除以的系数
	/// </param>
	/// <param name='useServerID'>
	/// 固定防御方式
	/// </param>
    /// <param name='crit'>
	/// 暴击
    /// </param>
	public void AddDamageCalculate(GameObject att, GameObject deAtt,int dmgType, int avgCount = 1, bool useServerID = false, bool crit = false, int fireTimes = 1, bool bBack = false) {
		if (FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVP)){
			if (PVPSystem.GetInstance().pvpType.Equals(PVPSystem.PVPType.PVPCHELLENGE)){
				if (deAtt.tag == "Emeny") {
					damageCalculateList.AddLast(new DamageItem(att, deAtt, avgCount, useServerID, dmgType, crit, fireTimes, bBack));
				}
			} else {
				if (att.tag == "Player" && deAtt.tag == "Emeny"){			// 地方 --数据上传服务器
					damageCalculateList.AddLast(new DamageItem(att, deAtt, avgCount, useServerID, dmgType, crit, fireTimes, bBack));
				} 
				
				if (PVPSystem.GetInstance().IsHost && att.tag == "Emeny"){	// 地方NPC --服务器计算
					damageCalculateList.AddLast(new DamageItem(att, deAtt, avgCount, useServerID, dmgType, crit, fireTimes, bBack));
				}				
			}
		}
		else {
			damageCalculateList.AddLast(new DamageItem(att, deAtt, avgCount, useServerID, dmgType, crit, fireTimes, bBack));
		}
	}
	/// <summary>
	/// 技能添加伤害
	/// </summary>
	/// <param name="deAtt">De att.</param>
	/// <param name="hp">Damage.</param>
	public void AddSkillDamage(GameObject deAtt, int hp, int aveCount, int skillID, string skillPid){
		// Skill items carry a signed HP delta instead of an attacker; Update adds it directly to
		// HP.
		damageCalculateList.AddLast(new DamageItem(hp, deAtt, aveCount, skillID, skillPid));
	}
	// 设置场景上From服务器数据的hp值
	public void SetPVPHp(GameObject army, int damage, int damageType, int skillID, GameObject attOBJ, bool isBaoji){
		ArmyData ade = army.GetComponent<ArmyData>();
		if (!ade.isDie){
			int hp = GetHp(ade.name);
			if (skillID != 0){
				hp += damage;
				if (hp < 0){
					hp = 0;
				}
				if (hp > ade.hp){
					hp = ade.hp;
				}
				AddHp(ade.name, hp);
				ade.RemainHP(hp, damageType, null, true);
			}
			else {
				hp += damage;	
				if (hp < 0){
					hp = 0;
				}
				if (hp > ade.hp){
					hp = ade.hp;
				}
				AddHp(ade.name, hp);
				ade.RemainHP(hp, damageType, attOBJ, true);			
				MainUI.GetInstance().fightUI.ShowHurtNumber(army.transform.position, damage, isBaoji);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		// Nothing is resolved while the game is paused (timeScale 0).
		if (Time.timeScale > 0){
			// 每帧进行5次运算
			for(int i = 0; i < DeltaDamageCalculate; i++){
				if (damageCalculateList.Count > 0) {
					// Items are processed in FIFO order and always removed and destroyed once
					// handled or skipped. Each skip still uses one of the five per-frame slots.
					DamageItem damageItem = damageCalculateList.First.Value;
					// A non-zero skillHp marks a skill item. Its value is divided by averageCount
					// before use.
					if (damageItem.skillHp != 0) {
						if (damageItem.deAttObj != null) {
							ArmyData ade = damageItem.deAttObj.GetComponent<ArmyData>();
							if (ade.isDie){
								damageCalculateList.RemoveFirst();
								Destroy(damageItem);
								continue;
							}
							int hp = GetHp(ade.name);
							damageItem.skillHp /= damageItem.averageCount;							
							// In PVP, skill damage is not applied locally but sent to the server.
							// NPC skills are sent only by the host, and player skills only by the
							// client whose Pid matches.
							if (FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVP)){
								if (damageItem.skillPid == "npc") {
									// PVP NPC血量
									if (PVPSystem.GetInstance().IsHost) {
										PVPSystem.GetInstance().SendHurtOperator(null, ade.name, ade.serverID, damageItem.skillHp, false, damageItem.skillID, damageItem.damageType, damageItem.fireTimes);
									}
								} else if (damageItem.skillPid == Game.GetInstance().Pid){
									// PVP 玩家血量
									PVPSystem.GetInstance().SendHurtOperator(null, ade.name, ade.serverID, damageItem.skillHp, false, damageItem.skillID, damageItem.damageType, damageItem.fireTimes);
								}
							} else {								
								hp += damageItem.skillHp;
								if (hp < 0){
									hp = 0;
								}
								if (hp > ade.hp){
									hp = ade.hp;
								}
								AddHp(ade.name, hp);
								ade.RemainHP(hp, damageItem.damageType, null, false);
							}
						}
						damageCalculateList.RemoveFirst();
						Destroy(damageItem);
						continue;
					}
					if (damageItem.attObj == null || damageItem.deAttObj == null){
						damageCalculateList.RemoveFirst();
						Destroy(damageItem);
						continue;
					}
					ArmyData atte = damageItem.attObj.GetComponent<ArmyData>();
					ArmyData de = damageItem.deAttObj.GetComponent<ArmyData>();
					if (de == null) {
						damageCalculateList.RemoveFirst();
						Destroy(damageItem);
						continue;
					}
					if (de.isDie){
						damageCalculateList.RemoveFirst();
						Destroy(damageItem);
						continue;
					}
					int damage = 0;
					if (damageItem.useSvrID){
						damage = CalculateDamage(atte.serverID.ToString(), atte, de.serverID.ToString(), de, damageItem.needCulcuBaoji, damageItem.Baoji);
					}
					else {
						damage = CalculateDamage(atte.id.ToString(), atte, de.id.ToString(), de, damageItem.needCulcuBaoji, damageItem.Baoji);
					}
					// Damage is split across the attacker's attackTimes and the item's
					// averageCount. Example: 90 over 3 attacks with averageCount 2 gives 15.
					float avgDamge = (float)damage / (float)(atte.attackTimes * damageItem.averageCount);
					// Back attacks double the share and are flagged as crits for the hurt display
					// and PVP report.
					if (damageItem.isBack){
						avgDamge *= 2f;
						damageItem.Baoji = true;
					}
					damage = Mathf.FloorToInt(avgDamge);
					if (damage < 1){
						damage = 1;
					}
					if (FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVP)){
						// In PVP the damage is sent negated; the server reply is applied later
						// through SetPVPHp.
						PVPSystem.GetInstance().SendHurtOperator(damageItem.attObj, de.name, de.serverID, damage * -1, damageItem.Baoji, 0, damageItem.damageType, damageItem.fireTimes);
					}
					else {
						int hp = GetHp(de.name);
						
						hp -= damage;
						if (hp < 0){
							hp = 0;
						}
						AddHp(de.name, hp);
						de.RemainHP(hp, damageItem.damageType, damageItem.attObj, false);
						MainUI.GetInstance().fightUI.ShowHurtNumber(de.gameObject.transform.position, damage, damageItem.Baoji);
					}
					damageCalculateList.RemoveFirst();
					Destroy(damageItem);
				}
				else {
					break;
				}
			}
		}
	}
}
