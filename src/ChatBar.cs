/*
 * Shows the newest world or party chat line in a one-line bar. Start registers UpdateProtocol with
 * ProtocolMessage. On command 60, the payload's TYPE picks the ChatData list and the last entry is
 * formatted, with its party name in brackets when set. CheckLabel then shortens text that
 * overflows.
 */
using UnityEngine;

public class ChatBar : MonoBehaviour {
	
	public UILabel chatLabel1;

	// Use this for initialization
	void Start () {
		ProtocolMessage.GetInstance().Register(this.gameObject,new UpdateProtocol(this.UpdateProtocol));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		int cmd=para.CMD;
		switch(cmd)
		{
		case 60:
		{
			UpdateChatBar(((ChatDataReflective)para).TYPE);
			break;
		}
	}
		
	}
	
	
	public void UpdateChatBar(int type)
	{
		// Only types 0 and 2 update the bar; other types leave it unchanged.
		if(type == 0){
			int count = ChatData.GetInstance().worldChateList.Count;
			if(count > 0){
				ChateDateItem item = ChatData.GetInstance().worldChateList[count -1];
				if(item.partyName != null )
					this.chatLabel1.text = "[" + item.partyName + "]" + item.nickyName + "：" + item.text;
				else
					this.chatLabel1.text = item.nickyName + "：" + item.text;
				this.CheckLabel(this.chatLabel1);
			}else{
				this.chatLabel1.text = string.Empty;
			}
		}else if(type == 2){
			int count = ChatData.GetInstance().partChatList.Count;
			if(count > 0){
				ChateDateItem item = ChatData.GetInstance().partChatList[count - 1];
				if(item.partyName != null)
					this.chatLabel1.text = "[" + item.partyName + "]" + item.nickyName + "：" + item.text;
				else
					this.chatLabel1.text = item.nickyName + "：" + item.text;
				this.CheckLabel(this.chatLabel1);
			}else{
				this.chatLabel1.text = string.Empty;
			}
		}
	}
	
	private void CheckLabel(UILabel label)
	{
		// Truncates when the printed text fills the height and comes within 10 units of the width.
		// A 40-character processed text keeps the first 35 characters of text plus "...".
		if(label.printedSize.y >= label.height && label.printedSize.x >= label.width - 10){
			label.text = label.text.Substring(0,label.processedText.Length - 5) + "...";
		}		
	}
}
