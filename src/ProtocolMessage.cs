/*
 * Broadcasts a parameter object to registered GameObjects through their callbacks, using one
 * global instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProtocolMessage : MonoBehaviour {
	
	public delegate void UpdateProtocol(IMessageReflectiveParaInterface para);

	// Notice numbers of screens that signal each other through ProtocolMessage.
	public enum ConfigSignal { ConfigSignal_Sensitivity = 9005, ConfigSignal_UnUsed = 9006 }
	public enum FieldFriendItemSignal { FieldFriendItemSignal_Select = 10015 }
	public enum ProtocolSignal { ProtocolSignal_RECV_RescueFriendInfo = (int)MessageCmdConstant.S2CGETRESCUEFRIENDSRESPONSE }

	static ProtocolMessage protocolMessage;
	List<MessageReflective> MR;
	bool notice = false;
	
	public static ProtocolMessage GetInstance()
	{
        return protocolMessage;
	}
	
	void Awake()
	{
		MR = new List<MessageReflective>();
		protocolMessage = this;
	}
	
	// Use this for initialization
	void Start () {

	}



	/// <summary>
	/// Duplicate registrations are kept, so the same callback can run more than once per Notice.
	/// </summary>
	public void Register(GameObject o,UpdateProtocol func)
	{
		MessageReflective m;
		m.classObject = o;
		m.noticeFunc = func;
		MR.Add(m);
	}
	
	
	public void Reset()
	{
		MR.Clear();
	}
	
	public void Notice(IMessageReflectiveParaInterface para)
	{
		// Destroyed objects compare equal to null in Unity, so they are dropped before the loop;
		// inactive ones stay registered but are skipped.
		MR.RemoveAll( a => a.classObject == null );	
		for(int i =0;i<MR.Count;i++)
		{
			MessageReflective tmp = MR[i];
			if(tmp.classObject.activeSelf)
			    MR[i].noticeFunc(para);
		}
	}

	
}
