/*
 * Notice parameter that carries only a command id for PVP system messages.
 */
using CSProtoData;

public class PVPSystemReflective:IMessageReflectiveParaInterface
{
	private int cmd;
	

	public PVPSystemReflective ()
	{
	}
	public int CMD
	{get{return cmd;}set{cmd =value;}}
}
