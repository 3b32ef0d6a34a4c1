/*
 * Data shapes for PVP unit operations. IOperator holds the acting unit's ids, position and
 * rotation. Each subclass adds the fields for moving along a path, attacking a target or group,
 * firing with a turret rotation, dealing damage, playing an animation or casting a skill.
 * PVPOperate wraps one operator with a server time and its PVPOPERATOR kind.
 */
using UnityEngine;
using System.Collections.Generic;

public class IOperator
{
	public string ID; 
	public string ServerID;
	public Vector3 pos;
	public Quaternion quat;
}

public class MoveOperator : IOperator
{
	public Vector3 moveTargetPos;
	public bool needMove;
	public List<Vector3> movePath;
	
}

public class AttackTargetOperator : IOperator
{
	public string targetID;
	public string targetServerID;
	public List<string> groupIDList;
}

public class AttackOperator : IOperator
{
	public string targetID;
	public string targetServerID;
	public Quaternion turrQuat;
}

public class HurtOperator : IOperator
{
	public string targetID;
	public string targetServerID;
	public int hurtNumber;
	public bool isBaoJi;
	public int skillID;
	public int hurtType;
	public int fireTime;
}

public class AnimationOperator : IOperator
{
	public string animName;
}

public class SkillOperator : IOperator
{
	public int skillID;
	public Vector3 skillPos;
}

public class PVPOperate
{
	public long serverTime;
	public IOperator operatorObj;
	public PVPOPERATOR pvpOperate;
}
