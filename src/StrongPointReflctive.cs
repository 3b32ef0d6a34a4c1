/*
 * Message parameter object holding a command number and a Content struct with a taken flag and
 * type.
 */
using UnityEngine;

public class StrongPointReflctive : IMessageReflectiveParaInterface
{
	private int cmd;
	
	public StrongPointReflctive.Content content;
	
	public StrongPointReflctive()
	{}
	
	public int CMD
    {
        get { return cmd; }
        set { cmd = value; }
    }
	
	 public struct Content
	 {
	 	public bool isTaken;
		public int takenType;
	 }
}
