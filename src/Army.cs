/*
 * Keeps a tree of Army nodes in which leaves wrap single unit GameObjects and inner nodes are
 * groups, and sends commands to the units through their components. Insert, Die, Relive, GetArmy
 * and the ClearArmy overloads walk the tree recursively by string ID, and each node keeps its
 * children in the armyList Hashtable. ReGetFightArmyList fills fightArmyList with the lowest
 * groups that still have a live leaf, and most command methods (mute, volume, decals, targets,
 * movement, enemies) loop over that cached list and its children, so it must be rebuilt before
 * they are used. Each command picks the component from the group's armyType, and an int type of 1
 * selects Actor/Tank while any other value selects PVPActor/PVPTank. CheckDie and ChangeLeader
 * refresh the die flags and per-group leaders that movement relies on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 兵种分组类，用于控制点选组和框选组
/// 为避免与Battlebase里的Group冲突，设计成Army
/// </summary>
public class Army {
	/// <summary>
	/// 士兵兵种类型
	/// </summary>
	const int ARMY_SOLIDER = 1;

	/// <summary>
	/// BATTLE人物类型
	/// </summary>
	const int ARMY_TANK = 2;

	/// <summary>
	/// 静态建筑
	/// </summary>
	const int ARMY_STATIC = 3;

	/// <summary>
	/// 运输船
	/// </summary>
	const int ARMY_TRANSPORT = 4;

	/// <summary>
	/// Key used by every ID lookup in the tree and in the parent's armyList table; the tree code
	/// compares it with Equals or ==, so IDs are matched exactly.
	/// </summary>
	public string armyID;
	//父级ID
	public string parentArmyID;
    
	/// <summary>
	/// 子兵种对象列表
	/// </summary>
	public Hashtable armyList;
    
	/// <summary>
	///当前兵种OBJECT
	/// </summary>
	public GameObject armyOBJ;
    
	/// <summary>
	/// 兵种类型
	/// </summary>
	public int armyType;
	//die
	public bool die;
    
	/// <summary>
	/// 父级的兵种
	/// </summary>
	public Army parentArmy;
    
	/// <summary>
	/// Set by ChangeLeader to the first live child of a group, or null when none is alive;
	/// SetMovePosition, MoveToTarget and GetActorGroupPosition read its GameObject position.
	/// </summary>
	public Army leader;
	
	/// <summary>
	/// A root node keeps its own GameObject in ClearParentArmy and ClearArmy, only matches its
	/// direct children in ClearArmy(string), and counts as zero live units when it has no children.
	/// </summary>
	public bool Root;
	
	/// <summary>
	/// Cache of the group nodes commands are sent to; it stays empty until ReGetFightArmyList runs
	/// and is emptied by ClearParentArmy and the root's ClearArmy.
	/// </summary>
	private List<Army> fightArmyList;
    
	/// <summary>
	/// Builds a node with no children, no parent link, no leader and die false; parentArmy is only
	/// set when the node is created through Insert.
	/// </summary>
	public Army(string ID, string pID, GameObject army, int type, bool root = false) {
		armyID = ID;
		parentArmyID = pID;
		armyOBJ = army;
		armyType = type;		
        parentArmy = null;
		leader = null;
		die = false;
		Root = root;
		fightArmyList = new List<Army>();
        armyList = new Hashtable();
	}
	
	/// <summary>
	/// Collects the GameObjects of the children of each cached fight group that are not flagged
	/// die, in Hashtable order, so the list reflects die flags as of this call.
	/// </summary>
	public List<GameObject> GetFightArmyUnitList() {
		List<GameObject> fList = new List<GameObject>();
		for(int k = 0; k < fightArmyList.Count; k++) {
			Army arr = fightArmyList[k];
			foreach (DictionaryEntry row in arr.armyList) {
				if(!((Army)row.Value).die)
					fList.Add(((Army)row.Value).armyOBJ);
			}
		}
		return fList;
	}
	
	/// <summary>
	/// 清除傀儡分组
	/// </summary>
	public void ClearParentArmy() {
		// Children are handled before this node, so the whole subtree is walked; a non-root group
		// loses its GameObject and its parent and leader links but stays in the tree with its
		// children.
		if(armyList.Count > 0) {
			foreach (DictionaryEntry row in armyList) {
				((Army)row.Value).ClearParentArmy();
			}
			if(!Root) {
		        GameObject.Destroy(armyOBJ);
				armyOBJ = null;
				parentArmy = null;
				leader = null;	
			}
		}
		else{
			// A leaf flagged die has its GameObject destroyed through ClearArmy(), but its entry
			// stays in the parent's armyList table.
			if(die)
				ClearArmy();
		}
		// Cleared at every node visited, so ReGetFightArmyList must run again before any
		// cached-list command.
		fightArmyList.Clear();
	}
    
	/// <summary>
	/// 插入新的SOLIDER军团
	/// </summary>
	/// <param name='ID'>
	/// E g
	/// </param>
	/// <param name='pID'>
	/// Parent Group ID
	/// </param>
	/// <param name='army'>
	/// Army.
	/// </param>
	public void Insert(string ID, string pID, GameObject army, int type) {
		// The new node is added under every node whose armyID equals pID; if no node in this
		// subtree matches, the call adds nothing and reports nothing.
		if(armyID == pID) {
			// An ID already present under that parent is ignored, so the existing node, its
			// GameObject and its type are kept.
			if(armyList.ContainsKey(ID) == false) {
		        Army subArmy = new Army(ID, pID, army, type);
				subArmy.parentArmy = this;
		        armyList.Add(ID, subArmy);
			}
		}
		else{
			// Every child is searched, even after one of them has taken the insert.
			foreach (DictionaryEntry row in armyList) {
				((Army)row.Value).Insert(ID, pID, army, type);
			}
		}
	}
	
	//得到下属所有军队单位数（不包括领队）
	public int GetArmyCount() {
		// Counts leaves: a node without children counts as 1, a group sums its children. For
		// example, a root over groups of 3 and 2 leaves returns 5, and a childless node returns 1
		// for itself.
		int count = 0;
		if(armyList.Count == 0)
			return 1;
		foreach (DictionaryEntry row in armyList) {
		    count += ((Army)row.Value).GetArmyCount();
		}		
		return count;
	}
	
	//得到下属所有还活着的军队单位数（不包括领队）
	public int GetAliveArmyCount() {
		int count = 0;
		// A leaf counts 1 only if it is neither flagged die nor a root; a group's own die flag is
		// not looked at, only its leaves. Groups of 3 leaves with one dead and 2 leaves give 4.
		if(armyList.Count == 0) {
			if(die || Root)
				return 0;
			else
				return 1;
		}
		foreach (DictionaryEntry row in armyList) {
		    count += ((Army)row.Value).GetAliveArmyCount();
		}		
		return count;
	}
	
	/// <summary>
	/// 士兵die
	/// </summary>
	public bool Die(string ID) {
		// Depth-first search that flags the first node whose ID matches and stops there; ancestors
		// are not flagged, which is left to CheckDie.
		if(armyID.Equals(ID)) {
			die = true;
			return true;
		}
		else{
			foreach(DictionaryEntry row in armyList) {
				bool bDie = ((Army)row.Value).Die(ID);
			    if(bDie)
					return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// 复活
	/// </summary>
	/// <param name='ID'>
	/// I.
	/// </param>
	public void Relive(string ID) {
		// Clears die on every matching node in the subtree, without stopping at the first;
		// ancestors that CheckDie flagged stay flagged.
		if(armyID.Equals(ID)) {
			die = false;
		}
		else{
			foreach(DictionaryEntry row in armyList) {
				((Army)row.Value).Relive(ID);
			}			
		}
	}
	
	//检查是否死亡
	public void CheckDie() {
		// Children are checked first so their flags are current before this node counts its live
		// leaves.
		foreach(DictionaryEntry row in armyList) {
			((Army)row.Value).CheckDie();
		}
		// This only ever sets die to true; a node whose leaves come back through Relive keeps die
		// until it is cleared elsewhere. A childless root always ends up flagged here.
		int aliveCount = GetAliveArmyCount();
		if(aliveCount <= 0)
			die = true;
	}
	
	//重新刷新正在战斗的军队列表
	/// <summary>
	/// Res the get fight army list.
	/// </summary>
	public void ReGetFightArmyList() {
		
		// Clearing first stops groups from being added twice, because GetFightArmyList only
		// appends.
		fightArmyList.Clear();
		GetFightArmyList(fightArmyList);
	}

	//静音
	//type 1. mainui 2. battleui
    public void Mute(bool bMute, int type = 1) {
		// The branch is chosen by the group's armyType, not the child's; static buildings are
		// skipped, and only the main-UI tank lookup is checked for null.
		for(int k = 0; k < fightArmyList.Count; k++) {
			foreach(DictionaryEntry row in fightArmyList[k].armyList) {
				if(type == 1) {
					if(fightArmyList[k].armyType == ARMY_TANK) {
						Tank tank = ((Army)row.Value).armyOBJ.GetComponent<Tank>();
						if(tank != null)
						    tank.Mute(bMute);
					}
					else if(fightArmyList[k].armyType == ARMY_SOLIDER) {
						((Army)row.Value).armyOBJ.GetComponent<Actor>().Mute(bMute);
					}
				}
				else{
					if(fightArmyList[k].armyType == ARMY_TANK) {
						((Army)row.Value).armyOBJ.GetComponent<PVPTank>().Mute(bMute);
					}
					else if(fightArmyList[k].armyType == ARMY_SOLIDER) {
						((Army)row.Value).armyOBJ.GetComponent<PVPActor>().Mute(bMute);
					}
				}
			}
		}
	}

	//傀儡
	public void SetPuppet(bool puppet) {
		// Always uses the PVP components, whatever UI is active; static groups are skipped.
		for(int k = 0; k < fightArmyList.Count; k++) {
			foreach(DictionaryEntry row in fightArmyList[k].armyList) {
				if(fightArmyList[k].armyType == ARMY_SOLIDER) {
					((Army)row.Value).armyOBJ.GetComponent<PVPActor>().Puppet = puppet;
				}
				else if(fightArmyList[k].armyType == ARMY_TANK) {
					((Army)row.Value).armyOBJ.GetComponent<PVPTank>().Puppet = puppet;
				}
			}
		}
	}

	//声音大小
	//type 1. mainui 2. battleui
	public void SetVolume(float volume, int type = 1) {
		// Only the main-UI path (type 1) reaches static DefenseBuilding units; the other path
		// handles tanks and soldiers only.
		for(int k = 0; k < fightArmyList.Count; k++) {
			foreach(DictionaryEntry row in fightArmyList[k].armyList) {
				if(type == 1) {
					if(fightArmyList[k].armyType == ARMY_TANK) {
						Tank tank = ((Army)row.Value).armyOBJ.GetComponent<Tank>();
						if(tank != null)
						    tank.SetVolume(volume);
					}
					else if(fightArmyList[k].armyType == ARMY_SOLIDER) {
						((Army)row.Value).armyOBJ.GetComponent<Actor>().SetVolume(volume);
					}
					else if(fightArmyList[k].armyType == ARMY_STATIC) {
						((Army)row.Value).armyOBJ.GetComponent<DefenseBuilding>().SetVolume(volume);
					}
				}
				else{
					if(fightArmyList[k].armyType == ARMY_TANK) {
						((Army)row.Value).armyOBJ.GetComponent<PVPTank>().SetVolume(volume);
					}
					else if(fightArmyList[k].armyType == ARMY_SOLIDER) {
						((Army)row.Value).armyOBJ.GetComponent<PVPActor>().SetVolume(volume);
					}	
				}
			}
		}
	}
	
	//关闭音效
	//type 1. mainui 2. battleui
	public void StopAudio(int type = 1) {
		// Tanks and soldiers call PlayAudio with different argument shapes, passed as shown;
		// static groups are untouched.
		for(int k = 0; k < fightArmyList.Count; k++) {
			foreach(DictionaryEntry row in fightArmyList[k].armyList) {
				if(fightArmyList[k].armyType == ARMY_TANK) {
					if(type == 1)
					    ((Army)row.Value).armyOBJ.GetComponent<Tank>().PlayAudio(false, 1);
					else
						((Army)row.Value).armyOBJ.GetComponent<PVPTank>().PlayAudio(false, 1);
				}
				else if(fightArmyList[k].armyType == ARMY_SOLIDER) {
					if(type == 1)
					    ((Army)row.Value).armyOBJ.GetComponent<Actor>().PlayAudio(false, false);
					else
						((Army)row.Value).armyOBJ.GetComponent<PVPActor>().PlayAudio(false, false);
				}
			}
		}		
	}
	
    //根据groupID得到军队对象信息
	public Army GetArmy(string ID) {
		// A null ID returns null. Otherwise the order is this node, then a direct hash lookup in
		// the children, then a depth-first search that returns the first hit.
		if(ID != null) {
			if(this.armyID == ID) {
				return this;
			}
			else{
				if(armyList.ContainsKey(ID))
					return (Army)armyList[ID];
				else{
					foreach(DictionaryEntry row in armyList) {
						Army subArmy = ((Army)row.Value).GetArmy(ID);
						if(subArmy != null)
							return subArmy;
					}			
				}				
			}
		}
		return null;
	}
	
	public void GetArmyList(List<Army> aList) {
		if(armyList.Count > 0) {
			// A node counts as a lowest group as soon as any direct child is a leaf; its other
			// children are then not searched. For root → A(a1, a2), B(b1), the list gets A and B,
			// and a childless node adds nothing.
			bool lowest = false;			
			foreach(DictionaryEntry row in armyList) {
				Army arr = (Army)row.Value;
				if(arr.armyList.Count == 0) {
					lowest = true;
					break;
				}
			}			
			if(lowest) {
				aList.Add(this);
			}
			else{
				foreach(DictionaryEntry row in armyList) {
					Army arr = (Army)row.Value;
					arr.GetArmyList(aList);
				}
			}
		}
	}
	
	public List<Army> GetFightArmys() {
		// Returns the cached list itself, so changes the caller makes to it change what later
		// commands act on.
		return fightArmyList;
	}
    
	/// <summary>
	/// 得到当前准备攻击的士兵组
	/// </summary>
	/// <returns>
	/// The fight army list.
	/// </returns>
	/// <param name='aList'>
	/// A list.
	/// </param>
	public void GetFightArmyList(List<Army> aList) {
		if(armyList.Count > 0) {
			bool lowest = false;			
			foreach(DictionaryEntry row in armyList) {
				Army arr = (Army)row.Value;
				if(arr.armyList.Count == 0) {
					lowest = true;
					break;
				}
			}		
			if(lowest) {
				// Same walk as GetArmyList, except that a lowest group whose GetAliveArmyCount is
				// 0 is left out.
				if(GetAliveArmyCount() > 0) {
					aList.Add(this);
				}
			}
			else{
				foreach(DictionaryEntry row in armyList) {
					Army arr = (Army)row.Value;
					arr.GetFightArmyList(aList);
				}
			}
		}
	}
	
	//显示选中士兵下所有军队的选中框
	public void ShowAllSelectDecal(int type = 1) {
	    // Turns on the decal for every child of every cached group, including children flagged
	    // die, and registers each child's ArmyData id with the fight UI; static groups get
	    // neither.
	    for(int k = 0; k < fightArmyList.Count; k++) {
			foreach(DictionaryEntry row in fightArmyList[k].armyList) {
				if(type == 1) {
				    if(fightArmyList[k].armyType == ARMY_TANK) {
					    ((Army)row.Value).armyOBJ.GetComponent<Tank>().ShowSelectDecal(true);
					    MainUI.GetInstance().fightUI.AddSelectSoliderGroupID(
							((Army)row.Value).armyOBJ.GetComponent<ArmyData>().id.ToString());
				    }	
					else if(fightArmyList[k].armyType == ARMY_SOLIDER) {
						((Army)row.Value).armyOBJ.GetComponent<Actor>().ShowSelectDecal(true);
						MainUI.GetInstance().fightUI.AddSelectSoliderGroupID(
							((Army)row.Value).armyOBJ.GetComponent<ArmyData>().id.ToString());			
					}
				}
				else{
					if(fightArmyList[k].armyType == ARMY_TANK) {
						((Army)row.Value).armyOBJ.GetComponent<PVPTank>().ShowSelectDecal(true);
						MainUI.GetInstance().fightUI.AddSelectSoliderGroupID(
							((Army)row.Value).armyOBJ.GetComponent<ArmyData>().id.ToString());
					}	
					else if(fightArmyList[k].armyType == ARMY_SOLIDER) {
						((Army)row.Value).armyOBJ.GetComponent<PVPActor>().ShowSelectDecal(true);
						MainUI.GetInstance().fightUI.AddSelectSoliderGroupID(
							((Army)row.Value).armyOBJ.GetComponent<ArmyData>().id.ToString());			
					}					
				}
			}
		}
	}
    
	public bool HasArmyType(int type) {
		// Looks only at the cached groups' types, so it returns false before ReGetFightArmyList
		// has run or when nothing is alive.
		for(int k = 0; k < fightArmyList.Count; k++) {
			if(fightArmyList[k].armyType == type) {
				return true;
			}
		}
		return false;
	}

	//type 1. mainui 2. battleui
	public void ShowSelectDecal(int armyType, int type = 1) {
		// Only cached groups whose type equals armyType are shown and registered; asking for any
		// type other than tank or soldier does nothing.
		for(int k = 0; k < fightArmyList.Count; k++) {
			foreach(DictionaryEntry row in fightArmyList[k].armyList) {
				if(type == 1) {
					if(fightArmyList[k].armyType == ARMY_TANK && armyType == ARMY_TANK) {
					    ((Army)row.Value).armyOBJ.GetComponent<Tank>().ShowSelectDecal(true);
					    MainUI.GetInstance().fightUI.AddSelectSoliderGroupID(
							((Army)row.Value).armyOBJ.GetComponent<ArmyData>().id.ToString());
				    }	
					else if(fightArmyList[k].armyType == ARMY_SOLIDER && armyType == ARMY_SOLIDER) {
						((Army)row.Value).armyOBJ.GetComponent<Actor>().ShowSelectDecal(true);
						MainUI.GetInstance().fightUI.AddSelectSoliderGroupID(
							((Army)row.Value).armyOBJ.GetComponent<ArmyData>().id.ToString());			
					}
				}
				else{
					if(fightArmyList[k].armyType == ARMY_TANK && armyType == ARMY_TANK) {
						((Army)row.Value).armyOBJ.GetComponent<PVPTank>().ShowSelectDecal(true);
						MainUI.GetInstance().fightUI.AddSelectSoliderGroupID(
							((Army)row.Value).armyOBJ.GetComponent<ArmyData>().id.ToString());
					}	
					else if(fightArmyList[k].armyType == ARMY_SOLIDER && armyType == ARMY_SOLIDER) {
						((Army)row.Value).armyOBJ.GetComponent<PVPActor>().ShowSelectDecal(true);
						MainUI.GetInstance().fightUI.AddSelectSoliderGroupID(
							((Army)row.Value).armyOBJ.GetComponent<ArmyData>().id.ToString());			
					}						
				}
			}
		}		
	}
    
	/// <summary>
	/// 选中指定分组下的所有士兵框框
	/// </summary>
	/// <param name='show'>
	/// Show.
	/// </param>
	/// <param name='groupID'>
	/// Group I.
	/// </param>
	public void ShowSelectDecal(bool show, string groupID = "", int type = 1) {
		// A null groupID differs from string.Empty and goes to GetArmy(null), which returns null,
		// so nothing happens. Only the empty string selects the cached-list branch.
		if(groupID != string.Empty) {
			Army leaderArmy = GetArmy(groupID);
		    if(leaderArmy != null) {
			    foreach(DictionaryEntry row in leaderArmy.armyList) {
					if(type == 1) {
						// Tanks in the group are set whatever their die flag is, while soldiers
						// flagged die are skipped.
						if(leaderArmy.armyType == ARMY_TANK) {
					        ((Army)row.Value).armyOBJ.GetComponent<Tank>().ShowSelectDecal(show);
					    }
						else if(leaderArmy.armyType == ARMY_SOLIDER && !((Army)row.Value).die) {
						    ((Army)row.Value).armyOBJ.GetComponent<Actor>().ShowSelectDecal(show);
					    }
					}
					else{
					    if(leaderArmy.armyType == ARMY_TANK) {
					        ((Army)row.Value).armyOBJ.GetComponent<PVPTank>().ShowSelectDecal(show);
					    }
						else if(leaderArmy.armyType == ARMY_SOLIDER && !((Army)row.Value).die) {
						    ((Army)row.Value).armyOBJ.GetComponent<PVPActor>().ShowSelectDecal(show);
					    }					    							
					}
				}
			}
		}
		else{
			// Without a group, every cached unit's decal is turned off, whatever value show has.
			for(int k = 0; k < fightArmyList.Count; k++) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(type == 1) {
						if(fightArmyList[k].armyType == ARMY_TANK) {
						    ((Army)row.Value).armyOBJ.GetComponent<Tank>().ShowSelectDecal(false);
					    }
						else if(fightArmyList[k].armyType == ARMY_SOLIDER) {
						    ((Army)row.Value).armyOBJ.GetComponent<Actor>().ShowSelectDecal(false);
					    }
					}
					else{
						if(fightArmyList[k].armyType == ARMY_TANK) {
						    ((Army)row.Value).armyOBJ.GetComponent<PVPTank>().ShowSelectDecal(false);
					    }
						else if(fightArmyList[k].armyType == ARMY_SOLIDER) {
						    ((Army)row.Value).armyOBJ.GetComponent<PVPActor>().ShowSelectDecal(false);
					    }						
					}
				}
			}			
		}
	}
	
	//显示士兵换目标界面
	/// <summary>
	/// Changes the mind.
	/// </summary>
	/// <param name='groupID'>
	/// Group I.
	/// </param>
	public void ChangeMind(string groupID) {
		// Always uses the main-UI Actor and Tank components, for dead and live children alike; an
		// unknown group does nothing.
		Army leaderArmy = GetArmy(groupID);
		if(leaderArmy != null) {
			foreach(DictionaryEntry row in leaderArmy.armyList) {
				if(leaderArmy.armyType == ARMY_TANK) {
					((Army)row.Value).armyOBJ.GetComponent<Tank>().ChangeMind();					
				}
				else if(leaderArmy.armyType == ARMY_SOLIDER) {
					((Army)row.Value).armyOBJ.GetComponent<Actor>().ChangeMind();
				}
			}
		}
	}
    
	/// <summary>
	/// 设置传入的指定分组为不能改变目标状态
	/// false:开启换目标，真:关闭换目标
	/// </summary>
	/// <param name='changeTarget'>
	/// Change target.
	/// </param>
	/// <param name='groupID'>
	/// Group I.
	/// </param>
	public void CantChangeTarget(bool canChange, string groupID = "", int type = 1) {
		// Tanks receive !canChange through SetCantChangeTarget, while soldiers receive canChange
		// through SetCanFindEmeny. For example, canChange true gives tanks false and soldiers
		// true.
		if(groupID != string.Empty) {
			Army leaderArmy = GetArmy(groupID);
			if(leaderArmy != null) {
				foreach(DictionaryEntry row in leaderArmy.armyList) {
					if(type == 1) {
						if(leaderArmy.armyType == ARMY_TANK) {
							((Army)row.Value).armyOBJ.GetComponent<Tank>().SetCantChangeTarget(!canChange);
						}
						else if(leaderArmy.armyType == ARMY_SOLIDER) {
							((Army)row.Value).armyOBJ.GetComponent<Actor>().SetCanFindEmeny(canChange);
						}
					}
					else{
						if(leaderArmy.armyType == ARMY_TANK) {
							((Army)row.Value).armyOBJ.GetComponent<PVPTank>().SetCantChangeTarget(!canChange);
						}
						else if(leaderArmy.armyType == ARMY_SOLIDER) {
							((Army)row.Value).armyOBJ.GetComponent<PVPActor>().SetCanFindEmeny(canChange);
						}						
					}
				}
			}
		}
		else{
			for(int k = 0; k < fightArmyList.Count; k++) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(type == 1) {
						if(fightArmyList[k].armyType == ARMY_TANK) {
						    ((Army)row.Value).armyOBJ.GetComponent<Tank>().SetCantChangeTarget(!canChange);
					    }
						else if(fightArmyList[k].armyType == ARMY_SOLIDER) {
						    ((Army)row.Value).armyOBJ.GetComponent<Actor>().SetCanFindEmeny(canChange);
					    }
					}
					else{
					    if(fightArmyList[k].armyType == ARMY_TANK) {
						    ((Army)row.Value).armyOBJ.GetComponent<PVPTank>().SetCantChangeTarget(!canChange);
					    }
					    else if(fightArmyList[k].armyType == ARMY_SOLIDER) {
						    ((Army)row.Value).armyOBJ.GetComponent<PVPActor>().SetCanFindEmeny(canChange);
					    }			
					}
				}
			}				
		}
	}
	
	//设置当前正在攻击的对象
	public void AddAttackTarget(GameObject target) {
		// Acts on this node's direct children rather than the cached list, skips those flagged
		// die, and expects each to carry an Actor.
		foreach(DictionaryEntry row in armyList) {
			if(!((Army)row.Value).die)
				((Army)row.Value).armyOBJ.GetComponent<Actor>().AddAttackTarget(target);
		}
	}
	
	/// <summary>
	/// 选中图形攻击对象
	/// </summary>
	/// <param name='target'>
	/// Target.
	/// </param>
	/// <param name='groupID'>
	/// Group I.
	/// </param>
	public void SetAttackTarget(Transform target, string groupID = "", int type = 1) {
		// With a group, every child is targeted whatever its die flag; static DefenseBuilding
		// units are reached only on the main-UI path.
		if(groupID != string.Empty) {
			Army leaderArmy = GetArmy(groupID);
			if(leaderArmy != null) {
				foreach(DictionaryEntry row in leaderArmy.armyList) {
					if(type == 1) {
						if(leaderArmy.armyType == ARMY_SOLIDER) {
							((Army)row.Value).armyOBJ.GetComponent<Actor>().SetSelectTarget(target);
						}
						else if(leaderArmy.armyType == ARMY_TANK) {
							((Army)row.Value).armyOBJ.GetComponent<Tank>().SetSelectTarget(target);
						}
						else if(leaderArmy.armyType == ARMY_STATIC) {
							((Army)row.Value).armyOBJ.GetComponent<DefenseBuilding>().SetSelectTarget(target);
						}
					}
					else{
						if(leaderArmy.armyType == ARMY_SOLIDER) {
							((Army)row.Value).armyOBJ.GetComponent<PVPActor>().SetSelectTarget(target);
						}
						else if(leaderArmy.armyType == ARMY_TANK) {
							((Army)row.Value).armyOBJ.GetComponent<PVPTank>().SetSelectTarget(target);
						}	
					}
				}
			}
		}
		else{
			for(int k = 0; k < fightArmyList.Count; k++) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(type == 1) {
						if(fightArmyList[k].armyType == ARMY_SOLIDER) {
							((Army)row.Value).armyOBJ.GetComponent<Actor>().SetSelectTarget(target);
						}
						else if(fightArmyList[k].armyType == ARMY_TANK) {
							((Army)row.Value).armyOBJ.GetComponent<Tank>().SetSelectTarget(target);
						}
						else if(fightArmyList[k].armyType == ARMY_STATIC) {
							((Army)row.Value).armyOBJ.GetComponent<DefenseBuilding>().SetSelectTarget(target);
						}
					}
					else{
						if(fightArmyList[k].armyType == ARMY_SOLIDER) {
							((Army)row.Value).armyOBJ.GetComponent<PVPActor>().SetSelectTarget(target);
						}
						else if(fightArmyList[k].armyType == ARMY_TANK) {
							((Army)row.Value).armyOBJ.GetComponent<PVPTank>().SetSelectTarget(target);
						}						
					}
				}
			}			
		}
	}
	
	/// <summary>
	/// 设置当事某个组是否需要移动
	/// </summary>
	/// <param name='groupID'>
	/// Group I.
	/// </param>
	/// <param name='unit'>
	/// Unit.
	/// </param>
	public void SetNeedMove(bool needMove, string groupID, GameObject unit) {
		Army leaderArmy = GetArmy(groupID);
		if(leaderArmy != null) {
			foreach(DictionaryEntry row in leaderArmy.armyList) {
				// The unit is matched by GameObject name, so every live child sharing unit's name
				// is affected; the component is chosen by the child's own armyType, not the
				// group's.
				if(((Army)row.Value).armyOBJ.name.Equals(unit.name) && !((Army)row.Value).die) {
					if(((Army)row.Value).armyType == ARMY_SOLIDER) {
						((Army)row.Value).armyOBJ.GetComponent<Actor>().SetNeedMove(needMove);
					}
					else if(((Army)row.Value).armyType == ARMY_TANK) {
						((Army)row.Value).armyOBJ.GetComponent<Tank>().SetNeedMove(needMove);
					}
				}
			}
		}
	}
	
    //全部移动命令暂停
	public void SetNeedMove(bool needMove, string groupID = "", int type = 1) {
		// A call with a GameObject third argument resolves to the overload above, and any other
		// call resolves here; units are chosen by their own armyType and skipped when flagged die.
		if(groupID != string.Empty) {
			Army leaderArmy = GetArmy(groupID);
			if(leaderArmy != null) {
				foreach(DictionaryEntry row in leaderArmy.armyList) {
					if(!((Army)row.Value).die) {
						if(type == 1) {
							if(((Army)row.Value).armyType == ARMY_SOLIDER) {
								((Army)row.Value).armyOBJ.GetComponent<Actor>().SetNeedMove(needMove);
							}
							else if(((Army)row.Value).armyType == ARMY_TANK) {
								((Army)row.Value).armyOBJ.GetComponent<Tank>().SetNeedMove(needMove);
							}
						}
						else{
							if(((Army)row.Value).armyType == ARMY_SOLIDER) {
								((Army)row.Value).armyOBJ.GetComponent<PVPActor>().SetNeedMove(needMove);
							}
							else if(((Army)row.Value).armyType == ARMY_TANK) {
								((Army)row.Value).armyOBJ.GetComponent<PVPTank>().SetNeedMove(needMove);
							}						
						}
					}
				}
			}
		}
		else{
			for(int k = 0; k < fightArmyList.Count; k++) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						if(type == 1) {
							if(((Army)row.Value).armyType == ARMY_SOLIDER) {
						        ((Army)row.Value).armyOBJ.GetComponent<Actor>().SetNeedMove(needMove);
							}
							else if(((Army)row.Value).armyType == ARMY_TANK) {
						        ((Army)row.Value).armyOBJ.GetComponent<Tank>().SetNeedMove(needMove);
							}
						}
						else{
							if(((Army)row.Value).armyType == ARMY_SOLIDER) {
						        ((Army)row.Value).armyOBJ.GetComponent<PVPActor>().SetNeedMove(needMove);
							}
							else if(((Army)row.Value).armyType == ARMY_TANK) {
						        ((Army)row.Value).armyOBJ.GetComponent<PVPTank>().SetNeedMove(needMove);
							}						
						}
					}
				}
			}			
		}
	}
	
	//Get current group(leader)'s server(unit) id
	public List<string> GetOnFightArmyServerIDList() {
		// Builds a fresh lowest-group list, so groups with no live units are included too, and
		// yields one entry per group.
		List<string> soliderIDList = new List<string>();
		List<Army> aList = new List<Army>();
		this.GetArmyList(aList);
		for(int k = 0; k < aList.Count; k++) {
			foreach(DictionaryEntry row in aList[k].armyList) {
				ArmyData armyData = ((Army)row.Value).armyOBJ.GetComponent<ArmyData>();
				soliderIDList.Add(armyData.serverID);	
				// Only the first child the Hashtable enumerates gives its serverID, so which unit
				// stands for the group depends on table order.
				break;
			}
		}		
		return soliderIDList;
	}

	//get current group's (leader) unit die list
	public List<bool> GetOnFightArmyDeadList() {
		// Uses the same GetArmyList walk as the server ID list and reports each group's own die
		// flag, which CheckDie sets.
		List<bool> deadList = new List<bool>();
		List<Army> aList = new List<Army>();
		this.GetArmyList(aList);
		for(int k = 0; k < aList.Count; k++) {
			if(aList[k].die)
				deadList.Add(true);
			else
				deadList.Add(false);
		}		
		return deadList;
	}
	
	//选任队长
	//type 1. mainui 2. battleui
	public void ChangeLeader(int type = 1) {
		for(int index = 0; index < fightArmyList.Count; index++) {
		    // The leader is reset first, so a group whose children are all flagged die ends with a
		    // null leader.
		    fightArmyList[index].leader = null;
		    foreach(DictionaryEntry row in fightArmyList[index].armyList) {
				if(!((Army)row.Value).die) {
			        fightArmyList[index].leader = (Army)row.Value;
					break;
				}
    		}
	    	if(fightArmyList[index].armyType == ARMY_SOLIDER) {
				// Only live children are visited, so this runs only when the loop above found a
				// leader and leader.armyOBJ is reached only then.
				foreach(DictionaryEntry row in fightArmyList[index].armyList) {
                    if(!((Army)row.Value).die) {
					    if(type == 1) {
						    Actor actor = ((Army)row.Value).armyOBJ.GetComponent<Actor>();
					        if(actor != null)
								actor.SetLeader(fightArmyList[index].leader.armyOBJ);
						}
						else{
					        PVPActor actor = ((Army)row.Value).armyOBJ.GetComponent<PVPActor>();
					        if(actor != null)
								actor.SetLeader(fightArmyList[index].leader.armyOBJ);						    
						}
				    }
			    }
		    }
		    else if(fightArmyList[index].armyType == ARMY_TANK) {
				// Tank groups get a leader reference but no SetLeader call; their live units have
				// their blood bar and upper text shown instead.
				foreach(DictionaryEntry row in fightArmyList[index].armyList) {
			        if(!((Army)row.Value).die) {
						ArmyData data = ((Army)row.Value).armyOBJ.GetComponent<ArmyData>();
					    if(data != null) {
					        data.ShowBloodBar(true);
					        data.ShowArmyUpperText(true);
					    }
					}
				}
		    }
		}
	}
	
	//通知活着的士兵清除这个目标
	public void ClearEmeny(GameObject emeny) {
		// Does nothing once this node is flagged die. SendMessage with DontRequireReceiver skips
		// units that have no ClearTarget method without raising an error.
		if(!die) {
			for(int k = 0; k < fightArmyList.Count; k++) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die)
						((Army)row.Value).armyOBJ.SendMessage("ClearTarget", emeny.transform, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	//得到移动目标的坐
	/// <summary>
	/// 得到下一个要走到的位置的分散坐标
	/// </summary>
	/// <returns>
	/// The crowd move position.
	/// </returns>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='leader'>
	/// Leader.
	/// </param>
	/// <param name='index'>
	/// Index.
	/// </param>
	/// <param name='moveToTarget'>
	/// 如果选中对像为敌人则为真
	/// </param>
	public Vector3 GetCrowdMovePos(Vector3 pos, GameObject leader, int index, bool moveToTarget) {
		//由于所选组找到目的地的小兵当前是拥挤的看可以判断出这个目的地是不能到达或很难到达的
		//所以必须找到一个外围的空位达到这个小兵。
		if(index == 0) {
            // Only the first group tests reachability. Returning Vector3.zero tells MoveToTarget
            // to stop, unless the player targeted an enemy, in which case pos is kept as is.
            Apex.Steering.Behaviours.CustemBehaviour custemBehaviour = leader.GetComponent<Apex.Steering.Behaviours.CustemBehaviour>();
            if(!custemBehaviour.CanMove(pos) && !moveToTarget) {
				return Vector3.zero;
			}
			else {
				return pos;
			}
		}
		
		Vector3 movePos = pos;
       
	    // Groups 1 to 8 get a point 3 units from pos, made by rotating Vector3.left about Y. For
	    // example, index 1 gives pos+(-3,0,0), index 2 gives pos+(3,0,0) and index 4 gives
	    // pos+(0,0,3); any other index gets pos itself.
	    if (index == 1) {
        	movePos = (Vector3.left * 3) + pos;
        }
        else if (index == 2) {
        	movePos = Quaternion.AngleAxis(180, Vector3.up) *  Vector3.left * 3 + pos;
        }
        else if (index == 3) {
        	movePos = Quaternion.AngleAxis(45, Vector3.up) * Vector3.left * 3 + pos;
        }
        else if (index == 4) {
        	movePos = Quaternion.AngleAxis(90, Vector3.up) * Vector3.left * 3 + pos;
        }
        else if (index == 5) {
        	movePos = Quaternion.AngleAxis(135, Vector3.up) * Vector3.left * 3 + pos;
        }
        else if (index == 6) {
        	movePos = Quaternion.AngleAxis(270, Vector3.up) * Vector3.left * 3 + pos;
        }
        else if (index == 7) {
        	movePos = Quaternion.AngleAxis(-90, Vector3.up) * Vector3.left * 3 + pos;
        }
        else if (index == 8) {
        	movePos = Quaternion.AngleAxis(-45, Vector3.up) * Vector3.left * 3 + pos;
        }

        return movePos;
	}
	
	//把两点转换为旋转角度再确定另行点数轨迹
	private Vector3[] GetSoliderMovePos(Vector3 pos, int soliderCount, Vector3 leaderPos) {
		// Slot 0 is pos itself. The remaining soliderCount-1 slots form a staggered block behind
		// pos in a frame turned by the angle Common.GetVectorAngle gives between forward and the
		// leader-to-pos direction. A count of 0 or 1 returns only pos.
		List<Vector3> pList = new List<Vector3>();
		pList.Add(pos);
		Vector3 v3 = pos - leaderPos;
		float angle = Common.GetVectorAngle(Vector3.forward, v3);
		int sign = -1;
		for(int k = 0; k < soliderCount - 1; k++) {
			// sign starts at -1 and flips each step while the width grows every two steps: k=0
			// gives (-1,-1.5), k=1 gives (1,-1.5), k=2 gives (-2,-1), k=3 gives (2,-1), and k=4
			// gives (-3,-1.5).
			float offsetX = ((((int)(k / 2)) + 1) * sign);
			float offsetZ = 0;
			int zSign = ((int)(k / 2)) % 2;
			if(zSign == 0)
				offsetZ = -1.5f;
			else
				offsetZ = -1f;
			Vector3 offsetV3 = Quaternion.AngleAxis(angle, Vector3.up) * new Vector3(offsetX, 0, offsetZ);
			offsetV3 = pos + offsetV3;
			pList.Add(offsetV3);			
			sign *= -1;
		}
	    
		return pList.ToArray();		
	}
	
	//设置整个小兵组或坦克组的挪动位置
	//type 1. mainui 2. battleui
	public void SetMovePosition(Vector3 pos, int type = 1) {
		if(this.armyType == ARMY_SOLIDER) {			
			// The slot count comes from live leaves, and only live children take a slot below, so
			// each live soldier gets its own point.
			int solierCount = GetAliveArmyCount();
			// Needs a leader set by ChangeLeader; a null leader fails here.
			Vector3[] pArr = GetSoliderMovePos(pos, solierCount, leader.armyOBJ.transform.position);
		    int index = 0;
			MainUI.GetInstance().fightUI.PlayTeamMoveAudio();
			foreach(DictionaryEntry row in armyList) {
				if(!((Army)row.Value).die) {
					if(type == 1) {
				        ((Army)row.Value).armyOBJ.GetComponent<Actor>().SetTargetMovePos(pArr[index]);
				        ((Army)row.Value).armyOBJ.GetComponent<Apex.Steering.Behaviours.CustemBehaviour>().SetMovePos(pArr[index], false);
					}
					else{
						((Army)row.Value).armyOBJ.GetComponent<PVPActor>().SetTargetMovePos(pArr[index]);
				        ((Army)row.Value).armyOBJ.GetComponent<Apex.Steering.Behaviours.CustemBehaviour>().SetMovePos(pArr[index], false);
					}
				    // index only advances for children that received a slot.
				    index++;
				}
			}
		}
		else if(this.armyType == ARMY_TANK) {
			MainUI.GetInstance().fightUI.PlayTeamMoveAudio();
			// pos is reassigned inside the loop, so each later tank starts from the position the
			// previous tank was redirected to. Both types treat Vector3.zero from FindCanMovePos as
			// "no spot" and give that tank no new order.
			foreach(DictionaryEntry row in armyList) {
				if(type == 1) {
				    if(!((Army)row.Value).armyOBJ.GetComponent<Tank>().GetCustemBehaviour().CanMove(pos)) {
					    Vector3 found = ((Army)row.Value).armyOBJ.GetComponent<Tank>().GetCustemBehaviour().FindCanMovePos(pos, false);
					    if(found != Vector3.zero) {
						    pos = found;
						    ((Army)row.Value).armyOBJ.GetComponent<Tank>().SetTargetMovePos(pos);
						    ((Army)row.Value).armyOBJ.GetComponent<Apex.Steering.Behaviours.CustemBehaviour>().SetMovePos(pos, false);
					    }
				    }
				    else {
					    ((Army)row.Value).armyOBJ.GetComponent<Tank>().SetTargetMovePos(pos);
					    ((Army)row.Value).armyOBJ.GetComponent<Apex.Steering.Behaviours.CustemBehaviour>().SetMovePos(pos, false);
				    } 
				}
				else{
					if(!((Army)row.Value).armyOBJ.GetComponent<PVPTank>().GetCustemBehaviour().CanMove(pos)) {
					    Vector3 found = ((Army)row.Value).armyOBJ.GetComponent<PVPTank>().GetCustemBehaviour().FindCanMovePos(pos, false);
					    if(found == Vector3.zero)
						    continue;
					    pos = found;
				    }
				    ((Army)row.Value).armyOBJ.GetComponent<PVPTank>().SetTargetMovePos(pos);
				    ((Army)row.Value).armyOBJ.GetComponent<Apex.Steering.Behaviours.CustemBehaviour>().SetMovePos(pos, false);					
				}
			}			
		}
	}

    //向指定target移动
	/// <summary>
	/// move to 对象必须为地面
	/// </summary>
	/// <param name='target'>
	/// Target.
	/// </param>
    public void MoveToTarget(Transform target, bool moveToTarget, string groupID = "", int type = 1) {
		if(groupID != string.Empty) {
			Army army = GetArmy(groupID);
			if(army != null && !army.die) {
				if(army.leader != null) {
				    Vector3 leaderPos = army.leader.armyOBJ.transform.position;
			        float distance = army.leader.armyOBJ.GetComponent<ArmyData>().distance;
			        // Stops distance-1 short of the target along the line toward the leader. With
			        // the target at (0,0,0), the leader at (10,0,0) and distance 5, the group is
			        // sent to (4,0,0).
			        Vector3 fromDistance = target.position + (distance - 1f) * (leaderPos - target.position).normalized;
				    army.SetMovePosition(fromDistance, type);
				}
	            else {
				    army.SetMovePosition(target.position, type);
			    }
			}
		}
		else{
			// Groups without a leader are skipped, and a null leader elsewhere in this branch is
			// never reached.
			for(int index = 0; index < fightArmyList.Count; index++) {
				if(fightArmyList[index].leader != null) {
					Vector3 leaderPos = fightArmyList[index].leader.armyOBJ.transform.position;
			        float distance = fightArmyList[index].leader.armyOBJ.GetComponent<ArmyData>().distance;
			        Vector3 fromDistance = target.position + (distance - 1f) * (leaderPos - target.position).normalized;
				    fightArmyList[index].SetMovePosition(fromDistance, type);
				}
			}			
		}
	}
	
	//向指定POS移动
    public void MoveToTarget(Vector3 pos, bool moveToTarget, string groupID = "", int type = 1) {
		if(groupID != string.Empty) {
			Army army = GetArmy(groupID);
			if(army != null && !army.die) {
				army.SetMovePosition(pos, type);
			}
		}
		else{
			Vector3 temp = pos;
			// index counts every cached group, including leaderless ones, so spread slots follow
			// list order. Any group whose point is Vector3.zero ends the loop for all later
			// groups; that also happens if an offset lands exactly on the origin, for example pos
			// (3,0,0) at index 1.
			for(int index = 0; index < fightArmyList.Count; index++) {
				if(fightArmyList[index].leader != null) {
					//将pos改造成crowd位置,每个组移动自己的移动方式
					pos = this.GetCrowdMovePos(temp, fightArmyList[index].leader.armyOBJ, index, moveToTarget);
					//若为零往区域外返回，不要汇军队移动过去，这不合理
					if(pos == Vector3.zero)
						break;
				    fightArmyList[index].SetMovePosition(pos, type);
				}
			}			
		}
	}
	
	//each group pos
	public Vector3[] GetActorGroupPosition() {
		// Leaderless groups are omitted, so position k lines up with fightArmyList[k] only when
		// every group has a leader.
		List<Vector3> vList = new List<Vector3>();
		for(int k = 0; k < fightArmyList.Count; k++) {
			if(fightArmyList[k].leader != null)
			    vList.Add(fightArmyList[k].leader.armyOBJ.transform.position);
		}
		return vList.ToArray();
	}
    
	//全部停止战斗
	/// <summary>
	/// 启用或禁用所有战斗单位的自动行为
	/// </summary>
	public void SetActive(bool active) {
		// Only main-UI components are touched (Actor, AutoFightTank, DefenseBuilding), and only on
		// live units; tanks and buildings also have NeedAction set to the same flag.
		for(int k = 0; k < fightArmyList.Count; k++) {
			if(fightArmyList[k].armyType == ARMY_SOLIDER) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						Actor actor = ((Army)row.Value).armyOBJ.GetComponent<Actor>();
			            if(actor != null) {
                            if(active)
								actor.EnableBehieve();
							else
								actor.DisableBehieve();
						}
					}				
				}
			}
			else if(fightArmyList[k].armyType == ARMY_TANK) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						AutoFightTank autoFightTank = ((Army)row.Value).armyOBJ.GetComponent<AutoFightTank>();
					    if(autoFightTank != null) {
                            if(active)
								autoFightTank.EnableBehieve();
							else
						        autoFightTank.DisableBehieve();
						    autoFightTank.NeedAction = active;
					    }
					}
				}
			}
			else if(fightArmyList[k].armyType == ARMY_STATIC) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						DefenseBuilding defense = ((Army)row.Value).armyOBJ.GetComponent<DefenseBuilding>();
					    if(defense != null) {
                            if(active)
								defense.EnableBehieve();
							else
						        defense.DisableBehieve();
						    defense.NeedAction = active;
					    }
					}
				}
			}
		}
	}
	
	//添加emeny
	//type 1. mainui 2. battleui
    public void AddEmeny(GameObject enemy, int type = 1) {
		// Static DefenseBuilding units get the enemy on either UI path, while soldiers and tanks
		// switch between main-UI and PVP components by type.
		for(int k = 0; k < fightArmyList.Count; k++) {			
			if(fightArmyList[k].armyType == ARMY_SOLIDER) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						if(type == 1) {
						    Actor actor = ((Army)row.Value).armyOBJ.GetComponent<Actor>();
					        if(actor != null) {
					    	    actor.AddEmney(enemy);
					        }
						}
						else{
					        PVPActor actor = ((Army)row.Value).armyOBJ.GetComponent<PVPActor>();
					        if(actor != null) {
					    	    actor.AddEmney(enemy);
					        }						    
						}
					}
				}
			}
			else if(fightArmyList[k].armyType == ARMY_TANK) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						if(type == 1) {
				            AutoFightTank tank = ((Army)row.Value).armyOBJ.GetComponent<AutoFightTank>();
				            if(tank != null) {
				             	tank.AddEnemy(enemy);
				            }
						}
						else{
				            PVPAutoFightTank tank = ((Army)row.Value).armyOBJ.GetComponent<PVPAutoFightTank>();
				            if(tank != null) {
				             	tank.AddEnemy(enemy);
				            }					
						}
					}
				}
			}
			else if(fightArmyList[k].armyType == ARMY_STATIC) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						DefenseBuilding defenseBuilding = ((Army)row.Value).armyOBJ.GetComponent<DefenseBuilding>();
				        if(defenseBuilding != null) {
						    defenseBuilding.AddEnemy(enemy);
				        }
					}
				}
			}
		}
	}
    
	//删除所有敌人，用于摧毁的对象或放弃了目标的对象
	public void DeleteAllEnemy() {
		// Only PVP components are cleared; static groups and main-UI components are left as they
		// are.
		for(int k = 0; k < fightArmyList.Count; k++) {
			if(fightArmyList[k].armyType == ARMY_SOLIDER) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
					    PVPActor actor = ((Army)row.Value).armyOBJ.GetComponent<PVPActor>();
				        if(actor != null) {
				    	    actor.DeleteAllEnemy();
				        }	
					}
				}
			}
			else if(fightArmyList[k].armyType == ARMY_TANK) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
				        PVPAutoFightTank tank = ((Army)row.Value).armyOBJ.GetComponent<PVPAutoFightTank>();
				        if(tank != null) {
				        	tank.DeleteAllEnemy();
				        }					
					}
				}
			}
		}		
	}
    
	//type 1. mainui 2. battleui
	//删除EMENEY
	public void DeleteEnemy(GameObject enemy, int type = 1) {
		// Soldiers use their typed components, while every other group type receives a DeleteEnemy
		// message that a unit without the method ignores.
		for(int k = 0; k < fightArmyList.Count; k++) {
			if(fightArmyList[k].armyType == ARMY_SOLIDER) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						if(type == 1) {
					        Actor actor = ((Army)row.Value).armyOBJ.GetComponent<Actor>();
				            if(actor != null) {
				    	        actor.DeleteEmeny(enemy);
				            }						    
						}
						else{
					        PVPActor actor = ((Army)row.Value).armyOBJ.GetComponent<PVPActor>();
				            if(actor != null) {
				    	        actor.DeleteEmeny(enemy);
				            }						    
						}
					}
				}
			}
			else if(fightArmyList[k].armyType == ARMY_TANK) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						((Army)row.Value).armyOBJ.SendMessage("DeleteEnemy", enemy, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			else{
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						((Army)row.Value).armyOBJ.SendMessage("DeleteEnemy", enemy, SendMessageOptions.DontRequireReceiver);
					}
				}				
			}
		}
	}
	
	//type 1. mainui 2. battleui
	//清除ENEMY
	public void ClearEmeny(int type = 1) {
        for(int k = 0; k < fightArmyList.Count; k++) {
			if(fightArmyList[k].armyType == ARMY_SOLIDER) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						if(type == 1) {
					        Actor actor = ((Army)row.Value).armyOBJ.GetComponent<Actor>();
				            if(actor != null) {
				    	        actor.ClearEmeny();
				            }						    
						}
						else{
					        PVPActor actor = ((Army)row.Value).armyOBJ.GetComponent<PVPActor>();
				            if(actor != null) {
				    	        actor.ClearEmeny();
				            }						    
						}
					}
				}
			}
			else if(fightArmyList[k].armyType == ARMY_TANK) {
				// This SendMessage form passes no argument to ClearEmeny.
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						((Army)row.Value).armyOBJ.SendMessage("ClearEmeny", SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			else if(fightArmyList[k].armyType == ARMY_STATIC) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
                        DefenseBuilding b = ((Army)row.Value).armyOBJ.GetComponent<DefenseBuilding>();
				        if(b != null) {
				    	    b.ClearEmeny();
				        }
					}
				}
			}
		}
	}
	
	//清除除leader的士兵组
	public bool ClearArmy(string ID) {
		// The root only matches its direct children. A deeper ID returns false here even if it
		// exists.
		if(Root) {
            if(armyList.Count > 0) {
				foreach(DictionaryEntry row in armyList) {
					if(((Army)row.Value).armyID.Equals(ID)) {
						((Army)row.Value).ClearArmy();
						armyList.Remove(row.Key);
						// The entry was just removed from the table being enumerated, so returning
						// at once keeps the loop from moving its enumerator on.
						return true;
					}
				}
			}
		}
		else{
			if(armyID.Equals(ID)) {
				if(armyList.Count > 0) {
					foreach(DictionaryEntry row in armyList) {
				        ((Army)row.Value).ClearArmy();
					}
				}
				else{
					ArmyData data = armyOBJ.GetComponent<ArmyData>();
					if(data != null)
						data.ClearBloodBar();
				}
				// Needs a parent link, which nodes built by Insert have. Removing from the
				// parent's table is what makes the caller return at once below.
				parentArmy.armyList.Remove(armyID);
		        GameObject.Destroy(armyOBJ);
				armyOBJ = null;
				parentArmy = null;
				leader = null;
				armyList.Clear();
				return true;
			}
			else{
				foreach(DictionaryEntry row in armyList) {
					bool clear = ((Army)row.Value).ClearArmy(ID);
					// The child removed itself from this table while it was being enumerated, so
					// the loop must not continue.
					if(clear)
						return true;
				}
			}
		}
		return false;
	}

	//清除所有的士兵组
	public void ClearArmy() {
		// Clears the subtree. Children do not remove themselves from the table, which lets this
		// loop enumerate it, and the table is emptied afterwards. A root keeps its own GameObject.
		if(Root) {
            if(armyList.Count > 0) {
				foreach(DictionaryEntry row in armyList) {
					((Army)row.Value).ClearArmy();
				}
			}
			fightArmyList.Clear();
			armyList.Clear();
		}
		else{
			// Groups clear their children first; a leaf with an object clears its blood bar before
			// the GameObject is destroyed.
			if(armyList.Count > 0) {
				foreach(DictionaryEntry row in armyList) {
				    ((Army)row.Value).ClearArmy();
				}
			}
			else if(armyOBJ != null){
				ArmyData data = armyOBJ.GetComponent<ArmyData>();
				if(data != null)
				    data.ClearBloodBar();
			}
		    GameObject.Destroy(armyOBJ);
			armyOBJ = null;
			parentArmy = null;
			leader = null;
			armyList.Clear();
		}
	}
	
	//某个兵是否还活着
	public bool IsDie(string ID) {
		// An ID not in the tree is reported as dead, just like one flagged die.
		Army army = GetArmy(ID);
		if(army == null || army.die)
			return true;
		return false;
	}
	
	public void SetAutoFight(bool active) {
		// Only main-UI soldiers and tanks that are alive are changed; static groups are skipped.
		for(int k = 0; k < fightArmyList.Count; k++) {
			if(fightArmyList[k].armyType == ARMY_SOLIDER) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						Actor actor = ((Army)row.Value).armyOBJ.GetComponent<Actor>();
			            if(actor != null) {
				    	    actor.AutoFight = active;
			            }
					}
				}
			}
			else if(fightArmyList[k].armyType == ARMY_TANK) {
				foreach(DictionaryEntry row in fightArmyList[k].armyList) {
					if(!((Army)row.Value).die) {
						AutoFightTank tank = ((Army)row.Value).armyOBJ.GetComponent<AutoFightTank>();
			            if(tank != null) {
							tank.SetAutoFight(active);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 是否存在军队
	/// </summary>
	/// <param name='ID'>
	/// I.
	/// </param>
	public bool HasArmy(string ID) {
		// True whenever GetArmy finds the ID, whatever its die flag; a null ID gives false.
		Army army = GetArmy(ID);
		if(army != null)
		    return true;
		return false;
	}

}
