/*
 * Payload object for recharge notices, holding a command, type, id, tag and a show flag that is
 * exposed both as the public ishow field and through IsShow.
 */
using UnityEngine;


/// <summary>
/// 反射类
/// </summary>
public class RechargeDataReflctive : IMessageReflectiveParaInterface
{
	private int cmd;
	private int type;
	private int id;
	private int tag;

    public bool ishow;
	public RechargeDataReflctive()
	{
    }

	public int CMD
	{
		set { cmd = value; }
		get { return cmd; }
	}

	public int Tag
	{
		set { tag = value; }
		get { return tag; }
	}

	public int ID
	{
		set { id = value; }
		get { return id; }
	}

	public int TYPE
	{
		set { type = value; }
		get { return type; }
	}

    public bool IsShow
    {
        get { return ishow; }
        set { ishow = value; }
    }

	
}
