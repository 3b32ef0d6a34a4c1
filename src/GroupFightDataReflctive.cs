/*
 * Holds a command number and an ID string, exposed through the CMD and ID properties.
 */
using UnityEngine;

//reflcetcive
public class GroupFightDataReflctive : IMessageReflectiveParaInterface
{
	private int cmd;
	private string uid;
	
	public int CMD 
	{
		get{return cmd;}
		set{cmd = value;}
	}
	
	public string ID 
	{
		get{return uid;}
		set{uid = value;}
	}
}
