/*
 * Displays one chat row. SetItemInfo fills the name, content, relative time and icon, and records
 * the sender id and name, which SelectChatpeoInfo in the chat window and ShowPersonal read back.
 */
using UnityEngine;

public class ChatItem : MonoBehaviour {
	
	public UILabel itemName;
	public UILabel itemContent;
	public UILabel itemCcamp;
	public UILabel itemtime;
	public UISprite itemIcon;
	
	private long itemTime;
	private string peoid;
	
	private string peoname;
	
	public long ItemTime{
		get{ return itemTime ; }
	}
	
	public string ID {
		get {
			return this.peoid;
		}
		
	}
	
	public string peoName {
		get {
			return this.peoname;
		}
	}
	
	/// <summary>
	/// Sets the Item information.
	/// </summary>
	/// <param name='name'>
	/// 姓名
	/// </param>
	/// <param name='content'>
	/// 内容
	/// </param>
	/// <param name='partyname'>
	/// 军团名
	/// </param>
	/// <param name='time'>
	/// 时间
	/// </param>
	/// <param name='type'>
	/// 类型1一般，2私聊自己发出，3私聊对方发来
	/// </param>
	/// <param name='id'>
	/// string ID
	/// </param>
	public void SetItemInfo(string name, string content, string partyname, long time, 
			string pinName,int type,string id,string icon)
	{
		// The id and name are stored for any type, but the labels change only for types 1 to 3. A
		// party name that is null, empty or "0" counts as no party, so no bracketed prefix
		// appears. Type 2 puts strings 531 and 532 before the name; type 3 puts them after it in
		// reverse order. Both end with string 533 and a colon.
		this.peoid=id;
		this.peoname=name;
		if (type == 1) {
			itemTime = time;
			if (partyname == null || partyname == "0" || partyname == string.Empty) {
				itemName.text = "[ffcc00]" + name;
			} else {
				itemName.text = "[ffcc00][" + partyname + "]" + name;
			} 
			itemContent.text = content;
			itemtime.text = Common.GetAgoTimebefore(time);
			itemIcon.spriteName=icon;
		} else if (type == 2) {
			itemTime = time;
			if (partyname == null || partyname == "0"||partyname == string.Empty) {
				itemName.text = "[c059fb]"+GameLangrage.GetCharactor("531")+" "+GameLangrage.GetCharactor("532") + " [ffcc00]" + name + "[c059fb] " +GameLangrage.GetCharactor("533") + " : ";
			} else {
				itemName.text = "[c059fb]["+ partyname +"]"+GameLangrage.GetCharactor("531")+" "+GameLangrage.GetCharactor("532") + " [ffcc00]" + name + "[c059fb] " +GameLangrage.GetCharactor("533") + " : ";
			}
			itemContent.text = content;
			itemIcon.spriteName=icon;
			itemtime.text = Common.GetAgoTimebefore(time);
		} else if (type == 3) {
			itemTime = time;
			if (partyname == null || partyname == "0"||partyname == string.Empty) {
				itemName.text = "[ffcc00]" + name + " [c059fb]" + GameLangrage.GetCharactor("532")+" "+GameLangrage.GetCharactor("531")+ "[c059fb] " + GameLangrage.GetCharactor("533") + " : ";
			
			} else {
				itemName.text = "[ffcc00]["+partyname+"]"+ name + " [c059fb]" + GameLangrage.GetCharactor("532")+" "+GameLangrage.GetCharactor("531")+ "[c059fb] " + GameLangrage.GetCharactor("533") + " : ";
			
			}
			itemIcon.spriteName=icon;
			itemContent.text = content;
			itemtime.text = Common.GetAgoTimebefore(time);
		}
	}
	
	/// <summary>
	/// Recomputes the relative time text. ItemTime holds the value SetItemInfo stored for this.
	/// </summary>
	public void RefreshTime(long time)
	{
		itemtime.text = Common.GetAgoTimebefore(time);
	}
	
	
	public void ShowPersonal()
	{
			// Shows the connecting indicator and requests the sender's player info by the stored
			// ID.
			Common.ShowConnectUI(true, false);
			GameServerNetProcess.GetInstance().SendShowPlayerRequest(this.ID);
	}
}
