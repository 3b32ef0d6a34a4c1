/*
 * GroupBaseInfo holds a group's map, combat and protection state plus its GroupFightGraph. The
 * graph keeps three lists of fight unit PIDs: detached units per group, attackers per resource
 * point and attackers per other group. Each insert adds a PID to the entry with a matching key, or
 * creates that entry. An existing entry is then rebuilt with its PIDs reordered by
 * GroupFightData.SortFightUnitMight. Remove takes a PID out of each category and drops entries
 * left empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GroupBaseInfo
{
	public string ID;
	public string name;
	public string contractionName;
	public string icon;
	public int level;
	public string leaderName;
	
	public int status;
	
	public int atk;
	public int dfs;
	public float critRate;
	
	public int glory;
	
	public int durability;
	public int totalDurability;
	
	public long fightEndingTime;
	public long protectEndingTime;
	
	public Vector2 pos;
	public string posID;
	public List<int> obtainItems;
	
	public bool isFightResPoint;
	public bool isFightOtherGroupPoint;
	public bool isSelect;
	
	public GroupFightGraph groupFightGraph;
		
	public string modelName;
	public GameObject  model;
	
	/// <summary>
	/// Resets protectEndingTime to 0 once time passes it; fightEndingTime is never changed here.
	/// </summary>
	public void Update(long time)
	{
		if(protectEndingTime > 0 && time > protectEndingTime)
			protectEndingTime = 0;
		
		if(protectEndingTime > 0 && time > protectEndingTime)
			protectEndingTime = 0;
	}
}

public class GroupFightGraph 
{
	public struct DetackGroupInfo
	{
		public string groupID;
		public List<string> fightUnitPIDList;
	}
	
	public struct AttackResPointInfo
	{
		public string resPintID;
		public List<string> fightUnitPIDList;
	}
	
	public struct AttackOtherGroupInfo
	{
		public string groupID;
		public List<string> fightUnitPIDList;
	}
	
	/// <summary>
	/// Entries are structs, so the list indexer returns copies, and replacing an entry means
	/// assigning a new struct by index.
	/// </summary>
	public List<DetackGroupInfo> detackGroupInfoList;
	public List<AttackResPointInfo> attackResPointInfoList;
	public List<AttackOtherGroupInfo> attackOtherGroupInfoList;
	
	public GroupFightGraph()
	{
		detackGroupInfoList = new List<DetackGroupInfo>();
		attackResPointInfoList = new List<AttackResPointInfo>();
		attackOtherGroupInfoList = new List<AttackOtherGroupInfo>();
	}
	
	/// <summary>
	/// A PID already in the group's entry leaves it unchanged. An unknown groupID adds a new
	/// one-PID entry at the end, which is not sorted. For example, with A:[p1], inserting (A,p1)
	/// does nothing and inserting (B,p2) appends B:[p2].
	/// </summary>
	public void InsertDetackGroupInfo(string groupID, string pid)
	{
		for(int i=0; i<detackGroupInfoList.Count; ++i)
		{
			if(detackGroupInfoList[i].groupID == groupID)
			{
				if(!detackGroupInfoList[i].fightUnitPIDList.Contains(pid))
				{
				    // The list is a reference type, so Add through the copied struct changes the
				    // stored list; the struct is then rebuilt to put in a new list in the order
				    // SortFightUnitMight returns.
				    detackGroupInfoList[i].fightUnitPIDList.Add(pid);
					DetackGroupInfo info = new DetackGroupInfo();
					info.groupID = detackGroupInfoList[i].groupID;
					info.fightUnitPIDList = new List<string>();
					info.fightUnitPIDList.AddRange(GroupFightData.GetInstance().SortFightUnitMight(detackGroupInfoList[i].fightUnitPIDList));
					detackGroupInfoList[i] = info;
				}
				
				return;
			}
		}
		
		DetackGroupInfo noFind = new DetackGroupInfo();
		noFind.groupID = groupID;
		noFind.fightUnitPIDList = new List<string>();
		noFind.fightUnitPIDList.Add(pid);
		detackGroupInfoList.Add(noFind);
	}
	
	/// <summary>
	/// Follows the same add, sort and replace steps as InsertDetackGroupInfo, keyed by resource
	/// point ID.
	/// </summary>
	public void InsertAttackResPoint(string ID, string pid)
	{
		for(int i=0; i<attackResPointInfoList.Count; ++i)
		{
			if(attackResPointInfoList[i].resPintID == ID)
			{
				if(!attackResPointInfoList[i].fightUnitPIDList.Contains(pid))
				{
					attackResPointInfoList[i].fightUnitPIDList.Add(pid);
					AttackResPointInfo info = new AttackResPointInfo();
					info.resPintID = attackResPointInfoList[i].resPintID;
					info.fightUnitPIDList = new List<string>();
					info.fightUnitPIDList.AddRange(GroupFightData.GetInstance().SortFightUnitMight(attackResPointInfoList[i].fightUnitPIDList));
					attackResPointInfoList[i] = info;
				}
				return;
			}
		}
		
		AttackResPointInfo noFind = new AttackResPointInfo();
		noFind.resPintID = ID;
		noFind.fightUnitPIDList = new List<string>();
		noFind.fightUnitPIDList.Add(pid);
		attackResPointInfoList.Add(noFind);
	}
	
	/// <summary>
	/// Follows the same add, sort and replace steps as InsertDetackGroupInfo, keyed by the attacked
	/// group's ID.
	/// </summary>
	public void InsertAttackOtherGroup(string groupID, string pid)
	{
		for(int i=0; i<attackOtherGroupInfoList.Count; ++i)
		{
			if(attackOtherGroupInfoList[i].groupID == groupID)
			{
				if(!attackOtherGroupInfoList[i].fightUnitPIDList.Contains(pid))
				{
					attackOtherGroupInfoList[i].fightUnitPIDList.Add(pid);
					AttackOtherGroupInfo info = new AttackOtherGroupInfo();
					info.groupID = attackOtherGroupInfoList[i].groupID;
					info.fightUnitPIDList = new List<string>();
					info.fightUnitPIDList.AddRange(GroupFightData.GetInstance().SortFightUnitMight(attackOtherGroupInfoList[i].fightUnitPIDList));
					attackOtherGroupInfoList[i] = info;
				}
				return;
			}
		}
		
		AttackOtherGroupInfo noFind = new AttackOtherGroupInfo();
		noFind.groupID = groupID;
		noFind.fightUnitPIDList = new List<string>();
		noFind.fightUnitPIDList.Add(pid);
		attackOtherGroupInfoList.Add(noFind);
	}
	
	/// <summary>
	/// In each category only the first entry that holds the PID loses it, so a PID inserted under
	/// two keys stays in the second. Entries left empty are then removed; for example, Remove(p2)
	/// on B:[p2] deletes entry B.
	/// </summary>
	public void Remove(string pid)
	{
		for(int i=0; i<detackGroupInfoList.Count; ++i)
		{
			if(detackGroupInfoList[i].fightUnitPIDList.Contains(pid))
			{
				detackGroupInfoList[i].fightUnitPIDList.Remove(pid);
				break;
			}
		}
		
		detackGroupInfoList.RemoveAll( (DetackGroupInfo a)=>{return a.fightUnitPIDList.Count == 0;});
		
		for(int i=0; i<attackResPointInfoList.Count; ++i)
		{
			if(attackResPointInfoList[i].fightUnitPIDList.Contains(pid))
			{
				attackResPointInfoList[i].fightUnitPIDList.Remove(pid);
				break;
			}
		}
		
		attackResPointInfoList.RemoveAll( (AttackResPointInfo a)=>{return a.fightUnitPIDList.Count == 0;});
		
		for(int i=0; i<attackOtherGroupInfoList.Count; ++i)
		{
			if(attackOtherGroupInfoList[i].fightUnitPIDList.Contains(pid))
			{
				attackOtherGroupInfoList[i].fightUnitPIDList.Remove(pid);
				break;
			}
		}
		
		attackOtherGroupInfoList.RemoveAll( (AttackOtherGroupInfo a)=>{return a.fightUnitPIDList.Count == 0;});
	}	
}
