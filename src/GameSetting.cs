/*
 * Wraps PlayerPrefs as one scene-level store for login details, server choice, typed user values
 * and a version string, and keeps the last twenty world and group chat messages per player. Chat
 * records are loaded on first request by GetWorldChatItems and GetGroupChatItems and then cached
 * in memory. Each time SaveChatItem appends a message, the whole record is rewritten as JSON under
 * a key built from the current Pid.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Serialized by JsonMapper as the saved history; count goes up with each added item until it
/// reaches the cap, then stays there.
/// </summary>
public class ChatWorldRecord{
	public int count;
	public List<ChateDateItem> itemlist;
	public string pid;
	public ChatWorldRecord(){
		this.count = 0;
		this.itemlist = new List<ChateDateItem>();
	}
}
public class ChatGroupRecord{
	public int count;
	public List<ChateDateItem> itemlist;
	public string pid;
	public ChatGroupRecord(){
		this.count = 0;
		this.itemlist = new List<ChateDateItem>();
	}
}
public class GameSetting : MonoBehaviour {
	/// <summary>
	/// Per-channel history cap; once it is reached, each new message evicts the oldest.
	/// </summary>
	const int MaxRecordCount = 20;
	/// <summary>
	/// Set in Awake, so GetInstance returns null until this component has awoken.
	/// </summary>
	static GameSetting gameSetting;
	ChatWorldRecord chatWorldRecord;
	ChatGroupRecord chatGroupRecord;
	int texIndex;
	void Awake()
	{
		gameSetting = this;	
	}
	public static GameSetting GetInstance()
	{
		return gameSetting;	
	}	
	public void WriteUserLandingInfo(string username,string pwd,int isTourist = 0)
	{
		PlayerPrefs.SetString("UserName",username);
		PlayerPrefs.SetString("Pwd",pwd);
		PlayerPrefs.SetInt("Tourist",isTourist);
	}
	
	public void Clear()
	{
		// Removes every stored key, including credentials and saved chat; the chat records already
		// cached in memory stay as they are.
		PlayerPrefs.DeleteAll();
	}
	public void WriteServerID(int serverID)
	{
		PlayerPrefs.SetInt("ServerID",serverID);
	}
	public int GetTexIndex()
	{
		return texIndex;
	}
	public void CalculateTexIndex()
	{
		// The integer overload excludes the maximum, so texIndex is always 1 or 2.
		texIndex = UnityEngine.Random.Range(1,3);	
	}
	public void WriteUserData(string Key,string value, string type)
	{
		// An unrecognised type string stores nothing; int.Parse and float.Parse throw on text that
		// is not a number.
		if(type.Equals("string"))
		   PlayerPrefs.SetString(Key,value);
		else if(type.Equals("int"))
			PlayerPrefs.SetInt(Key,int.Parse(value));
		else if(type.Equals("float"))
			PlayerPrefs.SetFloat(Key,float.Parse(value));
	}
	public string GetUserData1(string key)
	{
		if(PlayerPrefs.HasKey(key))
			return PlayerPrefs.GetString(key);
		return string.Empty;
	}
	public int GetUserData2(string key)
	{
		if(PlayerPrefs.HasKey(key))
			return PlayerPrefs.GetInt(key);
		return 0;
	}
	public float GetUserData3(string key)
	{
		if(PlayerPrefs.HasKey(key))
			return PlayerPrefs.GetFloat(key);
		return 0;	
	}
	public bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);	
	}
    //聊天记录
	public void SaveChatItem(ChateDateItem item)
	{
		// Only type 0 goes to the world record and type 2 to the group record; other types are
		// ignored. The matching record must already be loaded by GetWorldChatItems or
		// GetGroupChatItems.
		if(item.type == 0)
		{
			if(chatWorldRecord.count < MaxRecordCount){
				chatWorldRecord.count ++;
				chatWorldRecord.itemlist.Add(item);
			}
			else{
				// At the cap, count stays at 20 and the list shifts: the oldest item is dropped so
				// the list never grows past twenty.
				chatWorldRecord.itemlist.RemoveAt(0);
				chatWorldRecord.itemlist.Add(item);
			}
			PlayerPrefs.SetString("WorldChat"+Game.GetInstance().Pid,JsonMapper.ToJson(chatWorldRecord));
		}
		else if(item.type == 2)
		{
			if(chatGroupRecord.count < MaxRecordCount){
				chatGroupRecord.count ++;
				chatGroupRecord.itemlist.Add(item);
			}
			else{
				chatGroupRecord.itemlist.RemoveAt(0);
				chatGroupRecord.itemlist.Add(item);
			}
			PlayerPrefs.SetString("GroupChat"+Game.GetInstance().Pid,JsonMapper.ToJson(chatGroupRecord));
		}
		
	}
	
	public List<ChateDateItem> GetWorldChatItems()
	{
		// Loaded once; later calls return the same cached list even if Pid changes, and
		// SaveChatItem appends to that same instance.
		if(chatWorldRecord == null){
   			if(PlayerPrefs.HasKey("WorldChat"+Game.GetInstance().Pid)){
				chatWorldRecord = JsonMapper.ToObject<ChatWorldRecord>(PlayerPrefs.GetString("WorldChat"+Game.GetInstance().Pid));
			}
			else{
				chatWorldRecord = new ChatWorldRecord();
				chatWorldRecord.pid = Game.GetInstance().Pid;
			}
        }
		return chatWorldRecord.itemlist;
	}
	
	public List<ChateDateItem> GetGroupChatItems()
	{
		if(chatGroupRecord == null){
   			if(PlayerPrefs.HasKey("GroupChat"+Game.GetInstance().Pid)){
				chatGroupRecord = JsonMapper.ToObject<ChatGroupRecord>(PlayerPrefs.GetString("GroupChat"+Game.GetInstance().Pid));
			}
			else{
				chatGroupRecord = new ChatGroupRecord();
				chatGroupRecord.pid = Game.GetInstance().Pid;
			}
        }
		return chatGroupRecord.itemlist;	
	}
	public void WriteVersion(string version)
    {
        UnityEngine.PlayerPrefs.SetString("Version", version);
    }

    public string ReadVersion()
    {
        return UnityEngine.PlayerPrefs.GetString("Version");
    }
}
