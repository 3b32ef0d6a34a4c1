/*
 * Holds a command code, an ID string, a career number and a check flag behind plain get/set
 * properties, as an IMessageReflectiveParaInterface parameter object.
 */
using UnityEngine;

public class ArmyGroupDataReflctive : IMessageReflectiveParaInterface
{

	private int cmd;
	private string id;
	private int career;
	private bool nowCheck;
	public ArmyGroupDataReflctive ()
	{
	}

	public int CMD {

		get { return cmd;}

		set { cmd = value;}
	}

	public int Career {
		get { return career;}

		set { career = value;}
	}

	public string ID {
		get { return id;}
		
		set { id = value;}
	}

	public bool NowCheck {
		get {
			return nowCheck;
		}
		
		set {
			nowCheck = value;
		}
	}

}
