/*
 * Data types for the group fight map: named points, moving fight units and lightmap entries.
 * FightUnit.Update moves a unit by its speed and direction while it is moving or fleeing. A
 * fleeing unit whose end time has passed is queued for removal with GroupFightData.
 */
using System.Collections.Generic;

using UnityEngine;


public class PointPos
{
	public string name;
	public Vector2 pos;
}

//fight unit
public class FightUnit
{
	public string PID;
	
	public string groupID;
	public string groupName;
	
	public string armyName;
	
	public string icon;
	public int might;
	
	public int status;
	
	public string targetID;
	public Vector2 startPos;
	public Vector2 targetPos;
	public Vector2 fightPos;
	public long	startTime;
	public long	endTime;
	public float  percent;
	
	public float speed;
	public Vector2 currPos;
	public Vector2 walkDir;
	public long preMoveTime;
	
	public bool  isSpeeded;
	
	public List<int> armyList;
	public List<bool> armyDeedList;
	
	public bool canRemove;
	
	/// <summary>
	/// preMoveTime must hold the time movement began, because each call moves by the time elapsed
	/// since then. For example, speed 2, walkDir (1,0) and 500 ms elapsed move the unit 1 unit
	/// along x.
	/// </summary>
	public void Update()
	{
		if(status == (int)GroupFightDefine.FIGHT_UNIT_STAUS.FIGHT_UNIT_STAUS_MOVING||
		   status == (int)GroupFightDefine.FIGHT_UNIT_STAUS.FIGHT_UNIT_STAUS_FLEEING)
		{
			long currTime = GroupFightData.GetInstance().CurrServerMiliTime;
			
			long timeDelta = currTime - preMoveTime;
			if(currTime <= endTime)
			{
				currPos += walkDir * speed * ((float)timeDelta)/1000;
			}
			else
			{ 
				// A moving unit past endTime just stops; only a fleeing one is queued for removal.
				if(status == (int)GroupFightDefine.FIGHT_UNIT_STAUS.FIGHT_UNIT_STAUS_FLEEING)
				{
					GroupFightData.GetInstance().AddRemovePID(PID);
				}
			}			
			
			preMoveTime = currTime;
		}
	}
}

public class BigmapLightMapInfo
{
	public string name;
	public int index;
	public Vector4 lightMapInfo;
}
