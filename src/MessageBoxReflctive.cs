/*
 * Stores one integer command, read and written through CMD.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxReflctive : IMessageReflectiveParaInterface
{
	private int cmd;

	public int CMD
	{
		get
		{
			return cmd;
		}
		set
		{
			cmd = value;
		}
	}
}
