/*
 * Runs a four-channel chat window (world, camp, party, private) that reuses pooled ChatItem rows.
 * Awake builds one pool per channel and hooks AddChatItemOne into ChatData, so new messages arrive
 * there. Each Show* method moves the previous channel's rows back to their container, sets
 * typeChat, reloads that channel's message list from ChatData and calls refreshWorld to fill rows
 * and lay them out in the shared worldgrid. typeChat is the shared state: RefreshOBJ,
 * refreshWorld, AddChatItemOne, Update and SendMessage all branch on it. SendMessage sends typed
 * text to the server and uses the private partner pid only when typeChat is 3.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Chat :MonoBehaviour,ISystemInterfaceUI {
	
	private enum ShowChatItem{
		world=0,
		camp,
		part,
		chatOne
	};
	
	private string systemName;
	
	public GameObject chaAChor;
	const string chatItemPath = "Art/UI/Chat/ChatItem";
	const string persongInformaiton="Art/UI/Chat/PersongInformaiton";
	public UIGrid worldgrid;
	public UIScrollView worldScroll;
	public UIScrollBar scrollbar;
	public UIPanel worldUipanel;
	public UIInput inputLabel;
	public UIInput perInputLabel;
	public UILabel worldLabel;
	public UILabel campLabel;
	public UILabel partLabel;
	public UILabel personLabel;
	public UILabel chatLabel;
	/// <summary>
	/// Current channel: 0 world, 1 camp, 2 party, 3 private. The Show* methods set it and mirror it
	/// into ChatData.nowChatType.
	/// </summary>
	public int typeChat;
	private string chatId;
	public UIToggle worldSprite;
	public UIToggle campSprite;
	public UIToggle partSprite;
	public UIToggle chatSprite;
	public GameObject worldcontainer;
	public GameObject campcontainer;
	public GameObject partcontainer;
	public GameObject perscontainer;
	public GameObject allInputObj;
	public GameObject perChatObj;
	
	public UITexture bkTexture;
	
	private ShowChatItem chatItem;
	
	private List<ChateDateItem> chatDateitem = new List<ChateDateItem>();
	
	/// <summary>
	/// Row pools, one per channel, each holding up to maxChatlist cloned ChatItem objects. Rows are
	/// reparented between the shared worldgrid and the channel's container instead of being
	/// destroyed.
	/// </summary>
	private List<GameObject> worldList = new List<GameObject>();
	private List<GameObject> partList = new List<GameObject>();
	private List<GameObject> campList = new List<GameObject>();
	private List<GameObject> chatPersonList = new List<GameObject>();
	
	/// <summary>
	/// Message lists per channel. Each Show* call reloads its list from ChatData, and AddToList
	/// caps them at maxChatlist. refreshWorld maps entry i onto pool row i.
	/// </summary>
	private List<ChateDateItem> worldItemList = new List<ChateDateItem>();
	private List<ChateDateItem> partItemList = new List<ChateDateItem>();
	private List<ChateDateItem> campItemList = new List<ChateDateItem>();
	private List<ChateDateItem> personItemList= new List<ChateDateItem>();
	

	private Vector3 initLocalPanelPosition;
	private Vector3 initLocalPanelPosition1;
	private Vector3 initLocalPanelPosition2;
	private Vector3 initLocalPanelPosition3;
	/// <summary>
	/// Height of worldgrid's clip region, read once in Awake. refreshWorld compares the total row
	/// height against it to decide whether to scroll to the end.
	/// </summary>
	private float scrollHeight;
	
	
	/// <summary>
	/// Latch for the 100-character warning in Update. It is cleared when the warning shows and set
	/// again only by a send, so the warning appears once per message.
	/// </summary>
	private bool canInput = true;
	
	private ChatReflctive chatReflctive = new ChatReflctive();
	
	/// <summary>
	/// Private-chat partner id and name. They are cleared when switching to world, camp or party.
	/// </summary>
	private string pid;
	private string namePerpel;
	
	[HideInInspector]
	private AudioSource audioEffectSource;
	
	public string SystemName {
		get {
			return this.systemName;
		}
		set {
			this.systemName = value;
		}
	}
	
	void Start()
	{
		Common.AdjustScreenAspect(this.transform);
		SetBKTextureAspect();		
		Common.AdjustTextureColor(bkTexture,0.7f);
	}
	
	
	string Pid {
		get {
			return pid;
		}
		set {
			pid = value;
		}
	}
	
	void Awake()
	{
		// The w component of finalClipRegion is the clip region's height.
		this.scrollHeight = worldUipanel.finalClipRegion.w;
		initLocalPanelPosition = worldUipanel.gameObject.transform.localPosition;
		chatItem = ShowChatItem.world;
		// Routes ChatData's new-message callback to AddChatItemOne.
		ChatData.GetInstance().showChat = new ChatData.ShowChatList(AddChatItemOne);
		ChatData.GetInstance().ChatAchor= chaAChor ;
		systemName = GameLangrage.GetCharactor("490");
		// Pre-builds all four row pools, so the Show* methods normally find them non-empty.
		CreateItemList();
	}
	
	public void SetRenderTexture(RenderTexture rt)
	{
		bkTexture.mainTexture = rt;
	}
	
	void Update()
	{
		// Private chat watches perInputLabel and the other channels watch inputLabel. Once the
		// text reaches 100 characters, message "371" shows once, and canInput stays false until
		// SendMessage sends.
		if (this.typeChat == 3) {
			if (canInput & perInputLabel.value.Length >= 100) {
				canInput = false;				
				Message.ShowMessage(GameLangrage.GetCharactor("371"));
			}
		} else {
			if (canInput & inputLabel.value.Length >= 100) {
				canInput = false;				
				Message.ShowMessage(GameLangrage.GetCharactor("371"));
			}
		}
	}
	
	
	//Item列表
	void CreateItemList()
	{
		CreateWorldItemList();
		CreatePersonItemList();
		CreatePartItemList();
		CreateCampItemList();		
	}
	
	void SetBKTextureAspect()
	{
		float aspectRatio = Common.GetScreenAspect();
		if ((float)Screen.width / (float)Screen.height < 1.5f) {
			// 720 / height * height is 720 up to float rounding, so this gives about 720 /
			// aspectRatio. With aspectRatio 1.2 the height is 600 and the width 1280. Both
			// lower-ratio branches compute the same values; screens wider than 2:1 get a fixed
			// 1280x720.
			bkTexture.height = Mathf.CeilToInt(720.0f / Screen.height * Screen.height / aspectRatio);
			bkTexture.width = Mathf.CeilToInt(1280.0f / Screen.width * Screen.width);
		} else if ((float)Screen.width / (float)Screen.height >= 1.5f && (float)Screen.width / (float)Screen.height <= 2.0f) {
			bkTexture.height = Mathf.CeilToInt(720.0f / Screen.height * Screen.height / aspectRatio);
			bkTexture.width = Mathf.CeilToInt(1280.0f / Screen.width * Screen.width);
		} else {
			bkTexture.height = 720;
			bkTexture.width = 1280;
		}
	}
	
	public void SetAudioEffectSource(AudioSource AS)
	{
		Debug.Log(AS);
		this.audioEffectSource = AS;
	}
	
	//世界频道
	public void SelectWorldChat()
	{
		ShowWorldChat(true);
	}
	public void ShowWorldChat(bool needResponse)
	{
		AudioManager.GetInstance().PlayConfirm(this.audioEffectSource);
		// Leaving private chat drops the partner, so ShowChatToPerson afterwards reopens with no
		// target.
		this.Pid = null;
		this.namePerpel = null;
		allInputObj.SetActive(true);
		perChatObj.SetActive(false);
		if (worldList.Count <= 0) {
			CreateWorldItemList();
		}
		// RefreshOBJ runs while typeChat still holds the previous channel, so it returns that
		// channel's rows to their container before the world rows are placed in the grid.
		RefreshOBJ();
		worldLabel.color = new Color(1f, 1f, 1f);
		campLabel.color = new Color(0.7f, 0.75f, 0.9f);
		partLabel.color = new Color(0.7f, 0.75f, 0.9f);
		personLabel.color = new Color(0.7f, 0.75f, 0.9f);
		typeChat = 0;
		ChatData.GetInstance().nowChatType = 0;
		worldSprite.CancelSelect();
		campSprite.CancelSelect();
		partSprite.CancelSelect();
		chatSprite.CancelSelect();
		worldSprite.value=true;
		
		if (chatItem != ShowChatItem.world) {
			chatItem = ShowChatItem.world;
		}
		
		worldItemList = ChatData.GetInstance().GetChatItemList(0);
		
		refreshWorld(worldItemList, worldList, worldcontainer, needResponse);
		ChatData.GetInstance().selectType = 0;
		// Notifies through ProtocolMessage with CMD 10028 after the rows are refreshed. The party
		// channel sends the same notice; the camp and private channels do not.
		chatReflctive.CMD=10028;
		ProtocolMessage.GetInstance().Notice(this.chatReflctive);
	}
	
	
	/// <summary>
	/// Empties worldgrid into the container of the channel in typeChat. It then also parents that
	/// channel's pool rows there and clears their names, so refreshWorld treats them as unused.
	/// </summary>
	public void RefreshOBJ()
	{
		switch (typeChat) {
		case 0:
			// Moves the last child on each pass. Reparenting removes it from the grid, so
			// childCount falls until the loop ends.
			while (worldgrid.transform.childCount>0) {
				worldgrid.transform.GetChild(worldgrid.transform.childCount-1).transform.parent=worldcontainer.transform;
			}
			for (int i=0;i<worldList.Count;i++) {
				worldList[i].name=null;
				worldList[i].transform.parent=worldcontainer.transform;
			}
			break;
		case 1:
			while (worldgrid.transform.childCount>0) {
				worldgrid.transform.GetChild(worldgrid.transform.childCount-1).transform.parent=campcontainer.transform;
			}
			for (int i=0;i<partList.Count;i++) {
				campList[i].name=null;
				campList[i].transform.parent=campcontainer.transform;
			}
			break;
		case 2:
			while (worldgrid.transform.childCount>0) {
				worldgrid.transform.GetChild(worldgrid.transform.childCount-1).transform.parent=partcontainer.transform;
			}
			for (int i=0;i<campList.Count;i++) {
				partList[i].name=null;
				partList[i].transform.parent=partcontainer.transform;
			}
			break;
		case 3:
			while (worldgrid.transform.childCount>0) {
				worldgrid.transform.GetChild(worldgrid.transform.childCount-1).transform.parent=perscontainer.transform;
			}
			for (int i=0;i<chatPersonList.Count;i++) {
				chatPersonList[i].name=null;
				chatPersonList[i].transform.parent=perscontainer.transform;
			}		
			break;
		default:
			break;
		}
	}
	//国家频道
	public void ShowCampChat()
	{
		AudioManager.GetInstance().PlayConfirm(this.audioEffectSource);
		this.Pid = null;
		this.namePerpel = null;
		allInputObj.SetActive(true);
		perChatObj.SetActive(false);	
		worldScroll.gameObject.SetActive(true);
		if (campList.Count <= 0) {
			CreateCampItemList();
		}
		RefreshOBJ();
		ChatData.GetInstance().nowChatType = 1;
		worldLabel.color = new Color(0.7f, 0.75f, 0.9f);
		campLabel.color = new Color(1f, 1f, 1f);
		partLabel.color = new Color(0.7f, 0.75f, 0.9f);
		personLabel.color = new Color(0.7f, 0.75f, 0.9f);
		typeChat = 1;
		worldSprite.CancelSelect();
		campSprite.CancelSelect();
		partSprite.CancelSelect();
		chatSprite.CancelSelect();
		campSprite.value=true;
		if (chatItem != ShowChatItem.camp) {
			chatItem = ShowChatItem.camp;
		}
		campItemList = ChatData.GetInstance().GetChatItemList(1);
		refreshWorld(campItemList, campList, campcontainer,true);
		
	} 
	
	public void ShowPartchat()
	{
		AudioManager.GetInstance().PlayConfirm(this.audioEffectSource);
		// Party chat opens only when party details exist with a non-empty id. Otherwise message
		// "672" shows and nothing else changes beyond the confirm sound already played.
		if(ArmyGroupData.GetInstance().partyDetailInfo!=null){
			if(string.IsNullOrEmpty(ArmyGroupData.GetInstance().partyDetailInfo.id)){
			Message.ShowMessage(GameLangrage.GetCharactor("672"));
			return;
		}
		}else{
			Message.ShowMessage(GameLangrage.GetCharactor("672"));
			return;
		}
		this.Pid = null;
		this.namePerpel = null;
		allInputObj.SetActive(true);
		perChatObj.SetActive(false);	
		if (partList.Count <= 0) {
			CreatePartItemList();
		}
		RefreshOBJ();
		worldLabel.color = new Color(0.7f, 0.75f, 0.9f);
		campLabel.color = new Color(0.7f, 0.75f, 0.9f);
		partLabel.color = new Color(1f, 1f, 1f);
		personLabel.color = new Color(0.7f, 0.75f, 0.9f);
		typeChat = 2;
		ChatData.GetInstance().nowChatType = 2;
		worldSprite.CancelSelect();
		campSprite.CancelSelect();
		partSprite.CancelSelect();
		chatSprite.CancelSelect();
		partSprite.value=true;
		if (chatItem != ShowChatItem.part) {
			chatItem = ShowChatItem.camp;
		}
		partItemList = ChatData.GetInstance().GetChatItemList(2);
		refreshWorld(partItemList, partList, partcontainer,true);
		ChatData.GetInstance().selectType = 2;
		chatReflctive.CMD=10028;
		ProtocolMessage.GetInstance().Notice(this.chatReflctive);
	}
	
	
	public void ShowChatToPerson()
	{
		AudioManager.GetInstance().PlayConfirm(this.audioEffectSource);
		ShowChatPerson(this.Pid,this.namePerpel);
	}
	
	//私聊
	public void ShowChatPerson(string pid, string name)
	{
		// Called while typeChat still holds the old channel, so that channel's rows leave the grid
		// first. This also holds when already in private chat: the private rows are parked before
		// being refilled.
		RefreshOBJ();
		allInputObj.SetActive(false);
		perChatObj.SetActive(true);	
		this.Pid = pid;
		this.namePerpel = name;
		// The [ff0000] prefix is NGUI color markup. A null name leaves only "@" in red.
		this.chatLabel.text = "[ff0000]@"+name;
		if (chatPersonList.Count <= 0) {
			CreatePersonItemList();
		}
		worldLabel.color = new Color(0.7f, 0.75f, 0.9f);
		campLabel.color = new Color(0.7f, 0.75f, 0.9f);
		partLabel.color = new Color(0.7f, 0.75f, 0.9f);
		personLabel.color = new Color(1f, 1f, 1f);
		typeChat = 3;
		ChatData.GetInstance().nowChatType = 3;
		worldSprite.CancelSelect();
		campSprite.CancelSelect();
		partSprite.CancelSelect();
		chatSprite.CancelSelect();
		chatSprite.value=true;
		if (chatItem != ShowChatItem.chatOne) {
			chatItem = ShowChatItem.chatOne;
		}
		personItemList = ChatData.GetInstance().GetChatItemList(3);
		refreshWorld(personItemList, chatPersonList, perscontainer,true);
	}
	
	
	//刷新聊天频道的itemList
	public void refreshWorld(List<ChateDateItem> itemList,List<GameObject> objList, GameObject contanerObj,bool needResponse)
	{
		// Works in three passes. First, park every pool row in the container with its name
		// cleared. Second, fill row i from item i and name it after the sender id. Third, move
		// only named rows into worldgrid and activate them, so rows past itemList.Count stay
		// parked. objList needs at least itemList.Count rows, which holds when the pool has
		// maxChatlist rows, the cap AddToList keeps.
		for (int i=0;i<objList.Count;i++) {
			objList[i].name=null;
			objList[i].transform.parent=contanerObj.transform;
		}
		for (int i=0;i<itemList.Count;i++) {
			GameObject gameobj=objList[i].gameObject;
			gameobj.name=itemList[i].fromid;
				
			// In private chat the display type shows direction. A message whose fromid is the
			// local player's pid shows as type 2 with otherpeoplename; others show as type 3 with
			// the sender's nickname. Other channels use type 1.
			if (typeChat == 3) {
				if (itemList[i].fromid.Equals(Game.GetInstance().Pid)) {
					gameobj.GetComponent<ChatItem>().SetItemInfo(itemList[i].otherpeoplename, itemList[i].text, itemList[i].partyName, 
						itemList[i].time, itemList[i].pinDaoName,2,itemList[i].fromid,itemList[i].icon);
				} else {
					gameobj.GetComponent<ChatItem>().SetItemInfo(itemList[i].nickyName, itemList[i].text, itemList[i].partyName,
						itemList[i].time, itemList[i].pinDaoName,3,itemList[i].fromid,itemList[i].icon);
				}
			} else {
				gameobj.GetComponent<ChatItem>().SetItemInfo(itemList[i].nickyName, itemList[i].text, itemList[i].partyName,
					itemList[i].time, itemList[i].pinDaoName,1,itemList[i].fromid,itemList[i].icon);
			}
			
		}
		for (int i = 0; i < objList.Count; i++) {
			if (objList[i].name != null && !objList[i].name.Equals(string.Empty)) {
				GameObject itemobj = objList[i] as GameObject;
				itemobj.transform.parent = worldgrid.transform;
				itemobj.SetActive(true);
			}
		}
		
		if (needResponse) {
			worldgrid.Reposition();
		}
		// Scroll example: cellHeight 80 and 10 items give 800. Above a 600 clip height, the
		// scrollbar is set to 1 after a short wait; otherwise the view is reset.
		Common.SetPanelFillRange(worldUipanel, worldgrid, 1, itemList.Count, false);
		if (worldgrid.cellHeight * itemList.Count > this.scrollHeight) {
			base.StartCoroutine(this.ResetPostion(1f));
		} else {
			worldScroll.ResetPosition(true);
		}
	}
	
	
	/// <summary>
	/// Waits 0.1 s before setting the scrollbar, giving the grid and panel a moment to apply the
	/// new layout. The value argument becomes the scrollbar value.
	/// </summary>
	IEnumerator ResetPostion(float value)
	{
		yield return new WaitForSeconds(0.1f);
		this.scrollbar.value = value;
	}
	
	
	//Item列表
	public void CreateWorldItemList()
	{
		// Clones maxChatlist rows into worldgrid. A clone that comes back null is skipped, so the
		// pool can end up smaller.
		for (int i=0;i<ChatData.GetInstance().maxChatlist;i++) {
			GameObject go =ResourceLoadManage.GetInstance().CloneResource(chatItemPath,Vector3.zero,Quaternion.identity) as GameObject;
			if (go != null) {
				go.transform.parent=worldgrid.gameObject.transform;
				go.transform.localScale=Vector3.one;
				go.transform.localPosition=Vector3.zero;
				Common.ObjectReSet(go);
				this.worldList.Add(go);
			}
		}
	}
	
	
	//Item列表
	public void CreateCampItemList()
	{
		
		// Same as the world pool, but the rows are parked under campcontainer instead of
		// worldgrid.
		for (int i=0;i<ChatData.GetInstance().maxChatlist;i++) {
			
			GameObject go =ResourceLoadManage.GetInstance().CloneResource(chatItemPath,Vector3.zero,Quaternion.identity) as GameObject;
			if (go != null) {
				go.transform.parent=campcontainer.gameObject.transform;
				go.transform.localScale=Vector3.one;
				go.transform.localPosition=Vector3.zero;
				Common.ObjectReSet(go);
				campList.Add(go);
			}
		}
	}
	
	
	//Item列表
	public void CreatePartItemList()
	{
		
		for (int i=0;i<ChatData.GetInstance().maxChatlist;i++) {
			GameObject go =ResourceLoadManage.GetInstance().CloneResource(chatItemPath,Vector3.zero,Quaternion.identity) as GameObject;
			if (go != null) {
				go.transform.parent=worldgrid.gameObject.transform;
				go.transform.localScale=Vector3.one;
				go.transform.localPosition=Vector3.zero;
				Common.ObjectReSet(go);
				partList.Add(go);
			}
		}
	}
	
	public void CreatePersonItemList()
	{
		
		for (int i=0;i<ChatData.GetInstance().maxChatlist;i++) {
			GameObject go =ResourceLoadManage.GetInstance().CloneResource(chatItemPath,Vector3.zero,Quaternion.identity) as GameObject;
			if (go != null) {
				go.transform.parent=worldgrid.gameObject.transform;
				go.transform.localScale=Vector3.one;
				go.transform.localPosition=Vector3.zero;
				Common.ObjectReSet(go);
				chatPersonList.Add(go);
			}
		}
	}
	
	//调整chatlist长度
	public void AddToList(ChateDateItem item, List<ChateDateItem> chatList)
	{
		// Keeps a sliding window. With maxChatlist 50 and 50 entries, entry 0 (the oldest) is
		// removed before appending, so the count stays 50.
		if (chatList.Count >= ChatData.GetInstance().maxChatlist) {
			chatList.RemoveAt(0);
		}
		chatList.Add(item);
	}
	
	//新聊天信息
	public void AddChatItemOne(ChateDateItem item)
	{
		// Items arriving while the window is inactive are not added here; the next Show* call
		// reloads its list from ChatData. Each type 0 to 3 appends to its own list but redraws
		// only when it matches the shown channel. Other types are ignored.
		if (this.gameObject.activeSelf) {
			if (item.type == 0) {
				
				AddToList(item, worldItemList);		
				if (item.type == this.typeChat) {
					this.refreshWorld(worldItemList, worldList,this.worldcontainer,true);
				}
				
			} else if (item.type == 1) {
				
				AddToList(item, campItemList);			
				if (item.type == this.typeChat) {
					this.refreshWorld(campItemList, campList,this.campcontainer,true);
				}
				
			} else if(item.type == 2) {
				
				AddToList(item, partItemList);	
				if (item.type == this.typeChat) {
					this.refreshWorld(partItemList , partList,this.partcontainer,true); 
				}
				
			}
			else if(item.type == 3) {
				
				AddToList(item, personItemList);	
				if (item.type == this.typeChat) {
					this.refreshWorld(personItemList ,chatPersonList,this.perscontainer,true); 
				}
				
			}
		}
	}
	
	
	//聊天列表回滚
	public Vector3 ResetRescrollVeiw(UIPanel panel, UIGrid grid, float width, int count)
	{
		// Returns how far the content overflows the panel. cellHeight 80, count 10 and width 600
		// give y = 200. When the rows fit, it resets worldScroll and returns zero.
		Vector3 needPStion = Vector3.zero;
		float pheight = grid.cellHeight * count;
		if (pheight < width) {
			needPStion = Vector3.zero;
			worldScroll.ResetPosition(true);
		} else {
			needPStion.y = pheight - width;
		}
		return needPStion;
	}
	
	
	public void SendGMMeg(string command)
	{
		// Sends the command text with the local player's pid as a CheatRequest under message id
		// 200.
		CSProtoData.CheatRequest cMessage = new CSProtoData.CheatRequest();
		cMessage.action = command;
		cMessage.pid = Game.GetInstance().Pid;
		short cmd = 200;
		GameServerNetProcess.GetInstance().SendNetMessage<CSProtoData.CheatRequest>(cmd, cMessage);
	}
	
	//发送聊天信息
	public void SendMessage()
	{
		AudioManager.GetInstance().PlayConfirm(this.audioEffectSource);
		// The "gm " prefix is checked on inputLabel in every channel. "gm level 10" sends "level
		// 10" through SendGMMeg, and nothing is posted to chat.
		if(inputLabel.value != string.Empty){
			string _value = inputLabel.value;
			if(_value.StartsWith("gm ")){
				this.SendGMMeg(_value.Substring(3));
				return;
			}
		}
		if (typeChat == 3) {
			if (!perInputLabel.value.Equals(string.Empty) && !CheckForSpace(perInputLabel.value) && perInputLabel.value.Length > 0) {
				string  item = perInputLabel.value; 
				// A private message needs a non-empty partner pid; otherwise "530" shows. The
				// partner name and id are stored in ChatData before the request and the connecting
				// UI shows. The input is then cleared and the length warning re-armed.
				if(this.Pid!=null){
                 if(!this.Pid.Equals(string.Empty)){
					chatId = Pid;
					ChateDateItem cateMessage=new ChateDateItem();
					ChatData.GetInstance().otherName = namePerpel;
					ChatData.GetInstance().otherId=this.chatId;
					Common.ShowConnectUI(true, false);
					GameServerNetProcess.GetInstance().SendChatRequest(chatId, typeChat, item,null);				 
					perInputLabel.value = null;
                    this.canInput = true;
                   }else{
					Message.ShowMessage(GameLangrage.GetCharactor("530"));	
                 }
				}else{
				   Message.ShowMessage(GameLangrage.GetCharactor("530"));	
				}
			} else {
				Message.ShowMessage(GameLangrage.GetCharactor("372"));	
			}
		} else {
			// Other channels send with a null target, and typeChat is passed as the channel. Blank
			// or space-only text shows "372".
			if (!inputLabel.value.Equals(string.Empty) && !CheckForSpace(inputLabel.value) && inputLabel.value.Length > 0) {
				string  item = inputLabel.value;
                this.canInput = true;
				Common.ShowConnectUI(true, false);
				GameServerNetProcess.GetInstance().SendChatRequest(null, typeChat, item,null);
				inputLabel.value = null;
			} else {
				Message.ShowMessage(GameLangrage.GetCharactor("372"));	
			}
		}
	}
	
	
	//判断输入内容是否为空
	public bool CheckForSpace(string value)
	{
		// Removes only the space character. "   " gives true, " a " gives false, and a tab-only
		// string counts as content. A null value throws on Replace.
		bool isspace=true;
		string temp=value.Replace(" ",string.Empty);
		if (temp.Equals(string.Empty)) {
			isspace=true;
		} else {
			isspace=false;
		}
		return isspace;
	}
	
	
	
	public void CloseChatAchor()
	{
		// Returns to the main scene when one exists, then hides the window. While the window is
		// hidden, AddChatItemOne ignores incoming messages.
		AudioManager.GetInstance().PlayCancel(this.audioEffectSource);
		if(MainUI.GetInstance().mainScene != null)
		{
			MainUI.GetInstance().mainScene.Back();
			MainUI.GetInstance().mainScene.EnableMainCamera(true);
		}
		this.gameObject.SetActive(false);

	}
	
	//被选中聊天人的信息
	public void SelectChatpeoInfo(GameObject obj)
	{
		// Clicking a row opens a private chat with its sender only while in private chat and only
		// when the sender is not the local player.
		if (typeChat == 3) {
			ChatItem item = obj.GetComponent<ChatItem>();
			string chatId = item.ID;
			string chatName = item.peoName;
			if(!chatId.Equals(Game.GetInstance().Pid)){
				ShowChatPerson(chatId, chatName);
			}
		}
	}
	
	
	//获得当前列表中某一条信息
	public ChateDateItem GetItemTo(string id)
	{
		// Returns a field-by-field copy of the first entry in chatDateitem whose fromid equals id.
		// When none match, it returns a fresh empty item. otherpeoplename and pinDaoName are not
		// copied.
		ChateDateItem item=new ChateDateItem();
		for (int i=0;i<chatDateitem.Count;i++) {
			if (chatDateitem[i].fromid == id) {
				item.type = chatDateitem[i].type;
				item.text = chatDateitem[i].text;
				item.fromid = chatDateitem[i].fromid;
				item.icon = chatDateitem[i].icon;
				item.nickyName = chatDateitem[i].nickyName;
				item.level = chatDateitem[i].level;
				item.partyName = chatDateitem[i].partyName;
				item.camp = chatDateitem[i].camp;
				item.time = chatDateitem[i].time;
				item.voice = chatDateitem[i].voice;
				item.Vip=chatDateitem[i].Vip;
				break;
			}
		}
		return item;
	}
}
