/*
 * Defines plain data records for a group (party) feature: group details and members, contribution
 * options and logs, join applications, messages and science entries. Every class exposes public
 * fields and an empty constructor, so objects are filled field by field after construction.
 * PartyDetailInfo bundles one GroupInfo with a GroupMemInfo list, and PartyContriInfo bundles
 * ContribuInfo and ContriLogInfo lists. No methods act on these values here.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class PartyDetailInfo
{

		public string id;
		/// <summary>
		/// Created with the object, so infoGroup is non-null unless something later assigns null to
		/// it.
		/// </summary>
		public GroupInfo infoGroup = new GroupInfo ();
		/// <summary>
		/// Starts as an empty list rather than null, so members can be added or iterated without a
		/// null check.
		/// </summary>
		public List<GroupMemInfo> groupMemeber = new List<GroupMemInfo> ();
		public PartyDetailInfo ()
		{

		}
}

public class GroupInfo
{
	
	public string id;
	
	public string name;
	//简称
	
	public string contractionName;
	
	public string icon;

	public string note;
	
	public int level;
	
	public int exp;
	
	public int next_exp;
	
	public int count;
	
	public int maxCount;
	
	public bool passed;
	
	public string leaderName;

	public bool needConfire;
	
	public GroupInfo ()
	{
	}
}

public class GroupMemInfo
{
	public string id;
	
	public int level;
	
	public int vip;
	
	public string icon;
	
	public int career;
	
	public string nickName;
	
	public bool online;
	
	public long contrib;
	
	public long totalContri;
	
	public int camp;
	
	public int power;
	
	public long time;
	
	public GroupMemInfo ()
	{
	}
}



public class PartyContriInfo
{
		public string pid;
		public int contr;
		public int maxContr;
		/// <summary>
		/// Both lists start empty, so a new instance can be looped over safely before any entries
		/// are added.
		/// </summary>
		public List<ContribuInfo> contriInfo = new List<ContribuInfo> ();
		public List<ContriLogInfo> contriLogList = new List<ContriLogInfo> ();
		public PartyContriInfo ()
		{

		}
}

public class ContribuInfo
{
		public int id;
		public int type;
		public int cost;
		public string name;
		public int exp_party;
		public int contri;
		public int get;
		public ContribuInfo ()
		{

		}
}

public class ContriLogInfo
{
		
		public string pid;
		
		public string nickNmae;
		
		public int contri;
		
		public long time;
		
		public ContriLogInfo ()
		{
		}
}


public class ApplygroupInfo
{
	public string id;
	
	public string pid;
	
	public int power;
	
	public int level;
	
	public int vip;
	
	public string nickname;
	
	public bool online;
	
	public int camp;
	
	public long time;
	
	public ApplygroupInfo ()
	{
	}
}

public class MessageItem
{
	public string id;
	
	public string pid;
	
	public int level;
	
	public int vip;
	
	public string name;
	
	public string content;
	
	public long time;

	public string icon;
	
	public MessageItem ()
	{
	}
}


public class GroupScienceInfo
{
	
	public int id;
	
	public bool open;
	
	public string name;
	
	public int icon;
	
	public string decs;
	
	public float hp_add;//单位生命上限倍数
	
	public float att_add;//单位攻击力倍数
	
	public float def_add;//单位防御力倍数
	
	public float crit;//暴击几率倍数
	
	public float crit_hurt;//暴击伤害倍数
	
	public float hurt_add;//单位伤害倍数
	
	public float hurt_sub;//单位承受伤害倍数
	
	public float speed;//单位移动速度倍数
	
	public float gold_main;//每分钟产金量倍数
	
	public float building_time;//建筑时间减少倍数
	
	public float unit_time;//采集产兵时间减少倍数
	
	public float gold_resist;//免战时间减少倍数
	
	public float supply_max;//补给仓库容量倍数
	
	public float iron_max;//钢铁共享仓库容量倍数
	
	public int party_level;//解锁所需军团等级
	
	/// <summary>
	/// Starts empty, so a science entry with no scope values still yields a usable list.
	/// </summary>
	public List<int> scope = new List<int> ();

	public GroupScienceInfo ()
	{
	}
}
