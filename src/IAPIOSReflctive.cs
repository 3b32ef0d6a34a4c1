/*
 * Carries a command number and an id as the payload passed to ProtocolMessage subscribers.
 */
using UnityEngine;

public class IAPIOSReflctive : IMessageReflectiveParaInterface {
	
    int cmd;
	int id;
    public int CMD{
		set{this.cmd = value;}
		get{return this.cmd;}
	}
	public int ID{
		set{this.id = value;}
		get{return this.id;}
	}
}
