/*
 * Holds one troop army's state: IDs, might, dead, healing and online flags, heal start and end
 * times, and heal resource ID and count lists.
 */
using System.Collections.Generic;

using UnityEngine;



public class TroopArmyInfo
{
	public string ID;
	public int unitID;
	public long healStartTime;
	public long healEndTime;
	public int might;
	
	public bool isdead;
	public bool isHealing;
	
	public bool  online;
	
	public int seckillDiamond;
	
	public List<int> healResIDs;
	public List<int> healResCounts;
}
