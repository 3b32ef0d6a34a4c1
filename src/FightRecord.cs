using System.Collections.Generic;
using UnityEngine;

public class FightRecord
{
	/// <summary>
	/// True means the attacker won.
	/// </summary>
	public bool win; //first one (attacker) is win while this value is set true
	public long time;
	
	public string attName;
	public string attGroupName;
	
	public string dfsName;
	public string dfsType;
	public string  dfsID;
	
	public int obtainMilitaryExploit;
	public int obtainMilitaryHonor;
	
	public List<int> privateObtainItems;
	public List<int> privateObtainItemsCount;
	
	public List<int> groupObtainItems;
	public List<int> groupObtainItemsCount;
	
	public List<int> deadArmys;
}
