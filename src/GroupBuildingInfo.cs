/*
 * Holds a group's city and defence stats plus one entry per building; the constructor seeds four
 * entries with building IDs 2, 3, 4 and 5 and leaves every other field at zero. Update is the only
 * method that changes state, and only gassisonEndTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupBuildingInfo
{
	/// <summary>
	/// A value type, so an entry read from buildingInfoList is a copy; any change has to be written
	/// back to the list by index.
	/// </summary>
	public struct BuildingInfo
	{
		public int buildingID;
		public int level;
		public float currValue;
		public float nextValue;
		public int currExp;
		public int nextExp;
		public int contributeMetalNumber;
		public int contributeDiamondNumber;
		public int normalAwardGGongNumber;
		public int advanceAwardGGongNumber;
		public int repireMetalNumber;
		public int repireDiamondNumber;
	}
	
	public int atk;
	public int addAtk;
	
	public int dfs;
	public int addDfs;
	
	public int Hp;
	public int maxHp;
	public int addHp;
	
	public float critialRate;
	public float addCritialRate;
	
	public int garrisonNumber;
	public int maxGarrisonNumber;
	
	public int cityCurrExp;
	public int cityAllExp;
	public int cityLv;
	
	public float destroyReduceRate;
	
	public long gassisonEndTime;
	
	public int repireMetalPrice;
	public int repireDiamondPrice;
				
	public List<BuildingInfo> buildingInfoList;
	
	public GroupBuildingInfo()
	{
		buildingInfoList = new List<BuildingInfo>();
		
		BuildingInfo info2 = new BuildingInfo();
		info2.buildingID = 2;
		BuildingInfo info3 = new BuildingInfo();
		info3.buildingID = 3;
		BuildingInfo info4 = new BuildingInfo();
		info4.buildingID = 4;
		BuildingInfo info5 = new BuildingInfo();
		info5.buildingID = 5;
		
		buildingInfoList.Add(info2);
		buildingInfoList.Add(info3);
		buildingInfoList.Add(info4);
		buildingInfoList.Add(info5);
		
	}
	
	/// <summary>
	/// A positive end time strictly before time is reset to 0, so 0 reads as none pending; for
	/// example end 1000 with time 1001 becomes 0, while time 1000 leaves it.
	/// </summary>
	public void Update(long time)
	{
		if(gassisonEndTime > 0 && time > gassisonEndTime)
			gassisonEndTime = 0;
	}
}
