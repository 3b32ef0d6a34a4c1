/*
 * Parameter object for ProtocolMessage.Notice; PVPData reuses one instance and updates CMD before
 * each notice.
 */
using UnityEngine;
using CSProtoData;

public class PVPDataReflctive:IMessageReflectiveParaInterface
{
	private int cmd;
	private long pingTime;
	
	public PVPDataReflctive ()
	{
	}
	
	public long PingTime
	{get{return pingTime;}set{pingTime =value;}}
	
	public int CMD
	{get{return cmd;}set{cmd =value;}}
}
