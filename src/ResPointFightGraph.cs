/*
 * ResPointInfo holds a resource point's position, health, resources, selection state and model,
 * along with its ResPointFightGraph. The graph lists the fight unit PIDs attacking the point,
 * grouped by group ID. Insert adds a PID to its group's entry, then rebuilds that entry in the
 * order SortFightUnitMight returns. A new group gets a single-PID entry at the end. Remove takes
 * the PID from the first entry that holds it and drops any empty entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResPointInfo
{
	public string ID;
	public string posID;
	public string name;
	public int level;
	public int hp;
	public int allHP;
	public Vector2 pos;
	public List<int> obtainItems;
	
	public int resID;
	public int resCount;
	public int allResCount;
	
	public string icon;
	public bool isSelect;
	
	public bool isFighted;
	
	public ResPointFightGraph resPointFightGraph;
	
	public GameObject  model;
	public string modelName;
}

public class ResPointFightGraph
{
	/// <summary>
	/// A struct, so list reads are copies and updates must replace the element by index.
	/// </summary>
	public struct FightGroupInfo
	{
		public string groupID;
		public List<string> fightUnitPIDList;
	}
	
	public List<FightGroupInfo> fightGroupInfoList;
	
	public ResPointFightGraph()
	{
		fightGroupInfoList = new List<FightGroupInfo>();
	}
	
	/// <summary>
	/// A duplicate PID within a group leaves the entry untouched; the rebuilt struct carries a new,
	/// sorted list.
	/// </summary>
	public void Insert(string groupID, string pid)
	{
		for(int i=0; i<fightGroupInfoList.Count; ++i)
		{
			if(fightGroupInfoList[i].groupID == groupID)
			{
				if(!fightGroupInfoList[i].fightUnitPIDList.Contains(pid))
				{
				    fightGroupInfoList[i].fightUnitPIDList.Add(pid);
					FightGroupInfo info = new FightGroupInfo();
					info.groupID = fightGroupInfoList[i].groupID;
					info.fightUnitPIDList = new List<string>();
					info.fightUnitPIDList.AddRange(GroupFightData.GetInstance().SortFightUnitMight(fightGroupInfoList[i].fightUnitPIDList));
					fightGroupInfoList[i] = info;
				}
				
				return;
			}
		}
		
		FightGroupInfo noFind = new FightGroupInfo();
		noFind.groupID = groupID;
		noFind.fightUnitPIDList = new List<string>();
		noFind.fightUnitPIDList.Add(pid);
		fightGroupInfoList.Add(noFind);
	}
	
	/// <summary>
	/// A PID that is not found changes nothing beyond dropping entries that were already empty.
	/// </summary>
	public void Remove(string pid)
	{
		for(int i=0; i<fightGroupInfoList.Count; ++i)
		{
			if(fightGroupInfoList[i].fightUnitPIDList.Contains(pid))
			{
				fightGroupInfoList[i].fightUnitPIDList.Remove(pid);
				break;
			}
		}
		
		fightGroupInfoList.RemoveAll( (FightGroupInfo a)=>{return a.fightUnitPIDList.Count == 0;});
	}
}
