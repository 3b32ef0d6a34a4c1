/*
 * Shows the player's stored items in an NGUI scroll grid filtered by category, and forwards item
 * actions to the server or to the sell and combine panels. Item widgets are cloned from ITEMPATH
 * into depotItemList and reused. CreateDeptItem and UpdateDepotItemData add clones, and
 * RefreshScene detaches them all, fetches and sorts the current category's items, and refills the
 * first widgets under shoGrid. Each Show method stores the category in nowType and showItemType
 * and redraws through its Select method. Server messages registered in Start grow the list and
 * redraw the current category.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ProtoBuf;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class Depot : MonoBehaviour,ISystemInterfaceUI
{
	/// <summary>
	/// Values match the type codes 0 to 5 that the Select methods pass to RefreshScene. None marks
	/// that no category has been picked yet, and UpdateSecen treats it like ALL.
	/// </summary>
	private enum ShowDepotItemType
	{
		None = -1,
		ALL = 0,
		RES = 1,
		SPEEDUP = 2,
		CHEST = 3,
		GIFT = 4,
		CONSUME = 5
	}
	private const string ITEMPATH = "Art/UI/Depot/Item";
	public UIGrid grid;
	/// <summary>
	/// Holds one reused widget per clone made by UdpateContainerObj, each named by an item ID.
	/// RefreshScene fills them by position, not by name, so a widget may show a different item
	/// after each redraw.
	/// </summary>
	private List<GameObject> depotItemList = new List<GameObject>();//仓库
	public GameObject contaninerObj;//存储格子对象

	public GameObject UserGetAnthor;//使用道具跳出的界面
	public GameObject sellAnthor;//出售界面
	public GameObject combineAnthor;//合成界面
	public UIPanel uiPanel;
	public UITexture textureUI;
	public UIScrollView depotScrollView;
	public Transform shoGrid;//显示的格子
	public UIAnchor anchor;
	public bool tankItem = false;//是否有获取坦克
	public Unit unitItem;

	public UIToggle showAllBtn;
	public UIToggle showTreasureBtn;
	public UIToggle showMatBtn;
	public UIToggle showFragmentBtn;
	public UIToggle resBtn;
	public UIToggle consumeBtn;
	public UIToggle speedUpBtn;

	/// <summary>
	/// The Show methods compare against this, so the confirm sound plays only when the category
	/// actually changes and not on a repeated click.
	/// </summary>
	ShowDepotItemType showItemType = ShowDepotItemType.None;
	Vector3 initLocalPanelPosition;
	const float gridMoveDis = -480f;//grid每次向后移动的距离
	/// <summary>
	/// Category code handed to RefreshScene, where 0 means every item and any other value goes to
	/// ItemData.GetItems(type). UpdateProtocol redraws with it, so it must track the visible tab.
	/// </summary>
	public int nowType = 0;//初始类型为---所有物品
	public bool Tankitem
	{
		get { return tankItem; }
		set { tankItem = value; }
	}
	public int NowType
	{
		get { return nowType;}
		set {nowType = value; }
	}
	private static Depot depot;//单例变量
	bool startAnimation = false;
	public static Depot GetInstance()
	{
		return depot;
	}
	string systemName;
	//屏幕显示时的显示名称
	public string SystemName
	{
		get
		{
			return systemName;
		}
		set
		{
			this.systemName = value;
		}
	}
	/// <summary>
	/// Runs before Start, so the static instance and display name exist as soon as the object
	/// loads. unitItem starts as an empty Unit that ShowUnitAnchor later reads.
	/// </summary>
	void Awake()
	{
		systemName = GameLangrage.GetCharactor("273");
		showItemType = ShowDepotItemType.None;
		unitItem = new Unit();
		depot = this;
	}

	// Use this for initialization
	void Start()
	{
		NowType = 0;//使用时恢复类型
		//注册刷新函数
		ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
		Common.AdjustScreenAspect(transform);
		textureUI.mainTexture = MainScene.RT;
		SetBKTextureAspect();
		initLocalPanelPosition = depotScrollView.gameObject.transform.localPosition;
		Common.AdjustTextureColor(textureUI, 0.7f);
		anchor.container = NGUITools.GetRoot(gameObject);
		anchor.ChangeAnchor();
	}

	/// <summary>
	/// Screen.height and Screen.width cancel out, so the texture becomes about 720 divided by the
	/// screen aspect high and about 1280 wide, each rounded up. An aspect value of 1.5, for
	/// instance, gives a height of about 480.
	/// </summary>
	void SetBKTextureAspect()
	{
		float screen_aspect = Common.GetScreenAspect();

		if ((float)Screen.width / (float)Screen.height < 1.5f)
		{
			textureUI.height = Mathf.CeilToInt((float)720 / Screen.height * Screen.height / screen_aspect);
			textureUI.width = Mathf.CeilToInt((float)1280 / Screen.width * Screen.width);
		}
		else
		{
			textureUI.height = Mathf.CeilToInt((float)720 / Screen.height * Screen.height / screen_aspect);
			textureUI.width = Mathf.CeilToInt((float)1280 / Screen.width * Screen.width);
		}
	}

	/// <summary>
	/// Only grows the widget list. With 10 widgets and 12 items it clones for items[10] and
	/// items[11]. It never removes widgets when items disappear.
	/// </summary>
	public void UpdateDepotItemData()
	{
		List<Item> items = ItemData.GetInstance().GetItems();
		if (depotItemList.Count < items.Count)
		{

			for (int i = depotItemList.Count; i < items.Count; i++)
			{
				UdpateContainerObj(items[i], false);
			}
		}
	}
	private bool DestoryDepotItem(GameObject DepotItemObj)
	{
		
		
		if (DepotItemObj == null)
		{
			return true;
		}
		return false;
	}
	///用于初始化
	public void CreateDeptItem()
	{
		// Builds the first set of widgets, one per item, only when the container exists and has no
		// children. The clones themselves are parented under grid by UdpateContainerObj.
		if(contaninerObj!=null&&contaninerObj.transform.childCount<=0)
		{
			List<Item> items=ItemData.GetInstance().GetItems();
			
			for (int i = 0; i < items.Count; i++)
			{
				UdpateContainerObj(items[i], false);
			}				
		}

	}
	/// <summary>
	/// When a filtered tab is showing, or the shown count differs from the item count, moves every
	/// shown widget back into contaninerObj and hides it. Each pass takes the last child, and
	/// re-parenting lowers childCount, so three children take three passes.
	/// </summary>
	public void ResetObje()
	{
		//当道具发生变化时,还原游戏道具
		if(nowType!=0||shoGrid.childCount!=ItemData.GetInstance().itemList.Count)
		{
			while(shoGrid.childCount>0)
			{
				GameObject obj=shoGrid.GetChild(shoGrid.childCount-1).gameObject;
				obj.transform.parent=contaninerObj.transform;
				obj.SetActive(false);
			}
		}
	}
	public void RefreshScene(int type, bool needAnimation = false)
	{
		// Detaching every widget first leaves shoGrid holding only the widgets refilled below, so
		// grid layout and fill range count just the current category.
		for (int i = 0; i < depotItemList.Count; i++)
		{
			GameObject obj = depotItemList[i].gameObject;
			obj.transform.parent = null;
			obj.SetActive(false);
		}
		List<Item> items;
		if (type == 0)	//所有
		{
			items = ItemData.GetInstance().GetItems();
		}
		else			//类型
		{
			items = ItemData.GetInstance().GetItems(type);
		}
		//道具排序
		Sort.SortItem(items);
		// depotItemList must hold at least items.Count widgets, or the indexer throws. OpenReflash
		// and UpdateProtocol call UpdateDepotItemData first to add missing clones.
		for (int i = 0; i < items.Count; i++)
		{
			DepotItem item = depotItemList[i].GetComponent<DepotItem>();
			if(item!=null){
				item.RefreshItem(items[i],gameObject);
				item.Change = false;
		
				item.transform.parent = shoGrid.transform;
				// Re-parenting keeps the world scale, so the local scale is reset to one to match
				// the grid.
				item.transform.localScale = Vector3.one;
				item.gameObject.SetActive(true);
			}
			
		}
		
		// Order matters here. The fill range is set for items.Count entries, the grid then lays
		// out the active children, and only then is the scroll view reset.
		Common.SetPanelFillRange(uiPanel, grid, 1, items.Count, false); 
		grid.Reposition();
		depotScrollView.ResetPosition(true);
	}
	//使用道具	ID是协议中的道具ID
	public void UseItem(string ID)
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		// Sends a use request for one unit, and only for IDs still in itemList, showing the
		// connecting indicator first. An unknown ID shows message 313 instead and sends nothing.
		if (ItemData.GetInstance().itemList.ContainsKey(ID))
		{
			Common.ShowConnectUI(true);
		}
		else
		{
			Message.ShowMessage(GameLangrage.GetCharactor("313"));
			return;
		}

		GameServerNetProcess.GetInstance().SendUseItemRequest(ID, 1);
	
	}
	/// <summary>
	/// Replays the stored category. SPEEDUP has no case here, so in that state the call changes
	/// nothing.
	/// </summary>
	public void UpdateSecen()
	{
		switch (showItemType)
		{
			case ShowDepotItemType.None:
			case ShowDepotItemType.ALL:
				{
					ShowAll();
					break;
				}
			case ShowDepotItemType.RES:
				{
					ShowRes();
					break;
				}
			case ShowDepotItemType.CHEST:
				{
					ShowTrasure();
					break;
				}
			case ShowDepotItemType.GIFT:
				{
					ShowGift();
					break;
				}
			case ShowDepotItemType.CONSUME:
				{
					ShowConsume();
					break;
				}
		}
	}
	/// <summary>
	/// Each Show method follows the same pattern. It sets nowType to the tab's code, plays the
	/// sound and stores the new state only on a change, then redraws through the matching Select
	/// method.
	/// </summary>
	public void ShowAll()
	{
		//更改类型

		NowType = 0;
		if (showItemType != ShowDepotItemType.ALL)
		{
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
			showItemType = ShowDepotItemType.ALL;
		}
		SelectAll();
	}
	public void ShowRes()
	{
		NowType = 1;
		if (showItemType != ShowDepotItemType.RES)
		{
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
			showItemType = ShowDepotItemType.RES;
		}
		SelectRes();
	}
	public void ShowSpeedUP()
	{

		NowType = 2;
		if (showItemType != ShowDepotItemType.SPEEDUP)
		{
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
			showItemType = ShowDepotItemType.SPEEDUP;
		}
		SelectSpeedUp();
	}
	public void ShowTrasure()
	{

		NowType = 3;
		if (showItemType != ShowDepotItemType.CHEST)
		{
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
			showItemType = ShowDepotItemType.CHEST;
		}
		SelectTrasure();
	}
	public void ShowGift()
	{

		NowType = 4;
		if (showItemType != ShowDepotItemType.GIFT)
		{
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
			showItemType = ShowDepotItemType.GIFT;
		}
		SelectGift();
	}
	public void ShowConsume()
	{

		NowType = 5;
		if (showItemType != ShowDepotItemType.CONSUME)
		{
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
			showItemType = ShowDepotItemType.CONSUME;
		}
		SelectConsume();
	}
	public void SelectAll()
	{
		RefreshScene(0, false);
	}
	public void SelectRes()
	{
		RefreshScene(1, false);
	}
	public void SelectSpeedUp()
	{
		RefreshScene(2, false);
	}
	public void SelectTrasure()
	{
		RefreshScene(3, false);
	}
	public void SelectGift()
	{
		RefreshScene(4, false);
	}
	public void SelectConsume()
	{
		RefreshScene(5, false);
	}
	//打开出售对话框
	public void OpenSellAnthor(string ID)
	{
		// On first activation, activating the panel lets Sell run Awake, which saves the panel
		// position that its Refresh restores. The coroutine runs on this Depot, not on the sell
		// panel.
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		sellAnthor.SetActive(true);
		StartCoroutine(sellAnthor.GetComponent<Sell>().Refresh(ID));			//调用出售界面刷新函数
	}
	//打开道具合成界面
	public void OpenCombineAnthor(string ID)
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		combineAnthor.SetActive(true);
		StartCoroutine(combineAnthor.GetComponent<Combine>().Refresh(ID));			//调用合成界面刷新函数
	}
	//打开时的刷新函数
	public void OpenReflash()
	{
		// Called on opening. It clears every filter toggle, selects All and resets the state to
		// ALL, then redraws. On the first open it builds the widgets; on later opens it adds any
		// missing ones first.
		showTreasureBtn.CancelSelect();
		showMatBtn.CancelSelect();
		showAllBtn.CancelSelect();
		showTreasureBtn.CancelSelect();
		showMatBtn.CancelSelect();
		resBtn.CancelSelect();
		consumeBtn.CancelSelect();
		speedUpBtn.CancelSelect();
		showAllBtn.value = true;
		NowType = 0;
		showItemType = ShowDepotItemType.ALL;
		if (depotItemList.Count <= 0)
		{
			CreateDeptItem();
			RefreshScene(NowType, true);
		}
		else
		{
			UpdateDepotItemData();
			RefreshScene(NowType, false);
		}
		startAnimation = true;
	}

	/// <summary>
	/// Each pass removes the first widget whose name equals id, then the grid, scroll view and fill
	/// range are updated for the shorter list. A null id changes nothing.
	/// </summary>
	void RemoveMailItem(string id)
	{
		if (id != null)
		{
			for (int i = 0; i < depotItemList.Count; i++)
			{
				int index = depotItemList.FindIndex(x => x.name.Equals(id));
				if (index >= 0)
				{
					Destroy(depotItemList[index]);
					depotItemList.RemoveAt(index);
				}
			}
			grid.Reposition();
			depotScrollView.ResetPosition(true);
			Common.SetPanelFillRange(uiPanel, grid, 1, depotItemList.Count, false);
		}
	}
	public void ShowScenes()
	{
		gameObject.SetActive(true);
		grid.Reposition();
		depotScrollView.ResetPosition(true);
	}
	/// <summary>
	/// Messages 33, 34, 35 and 114 add widgets for new items and redraw the current tab. Every
	/// other CMD is ignored.
	/// </summary>
	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		int cmd = para.CMD;
		switch (cmd)
		{
			case 33:
			case 34:
			case 35:
			case 114:
				{
					UpdateDepotItemData();
					RefreshScene(nowType, false);
					break;
				}
			default:
				break;
		}
	}
	/// <summary>
	/// With itemcount above zero, one message is shown per gained item, and the count is appended
	/// only when above one: a count of 3 adds "  x3" after the name. Otherwise each entry shows
	/// count then name. A unit with an id sets Tankitem and shows the unit popup, which reads
	/// this.unitItem rather than unittemp, before this.unitItem's id is cleared.
	/// </summary>
	public void ShowGetItehor(int itemcount,int rescount,List<CommonItem>tempItem ,Unit unittemp)
	{
		if (itemcount > 0)
		{
			 if(ItemData.GetInstance().tempItemList!=null)
			{
				for (int i=0;i<tempItem.Count;i++)
				{
					if (tempItem[i].count > 1)
					{
						Message.ShowMessage(GameLangrage.GetCharactor("253") + "：" + tempItem[i].name + "  x" + tempItem[i].count);
					}
					else
					{
						Message.ShowMessage(GameLangrage.GetCharactor("253") + "：" + tempItem[i].name);
					}
				}
			}
		}
		else
		{
			//资源的提示信息
			if(tempItem != null)
			{
				for(int i=0;i<tempItem.Count;i++)
				{
					Message.ShowMessage( GameLangrage.GetCharactor("253") + tempItem[i].count + tempItem[i].name);
				}
			}
			
			new WaitForSeconds(0.2f);
			if(unittemp.id!=null)
			{
				Tankitem=true;
				ShowUnitAnchor();
				unitItem.id=null;
			}
		}
	}
	/// <summary>
	/// Does nothing unless tankItem is set. Otherwise it loads the unit's resource and nature table
	/// entry by tid, spawns its model in the main scene and shows the received-army popup under the
	/// UICamera object.
	/// </summary>
	public void ShowUnitAnchor()
	{
		Unit unitItem = this.unitItem;
		if (tankItem)
		{
			UnitRes itemres = ResourceLoadManage.GetInstance().GetUnitRes(unitItem.tid);
			
			NatureItem nitem;
			Table.GetNatureTableInfo(unitItem.tid, out nitem);
			GameObject obj = MainUI.GetInstance().mainScene.ShowArmy(itemres.PrefabName, nitem.Type, nitem.ArmType);
			RecvArmy.GetInstance().ShowRecvArmy(GameObject.Find("UICamera"), unitItem.name, itemres.IconID.ToString(), obj);
		}

	}

	void LateUpdate()
	{
	}

	/// <summary>
	/// 更新单个DepotItem按钮通知后，创建对象函数
	/// </summary>
	/// <param name="item">道具数据结构</param>
	/// <param name="isChanged">是否已变化</param>

	public void UdpateContainerObj(Item item, bool isChanged)
	{
		// Creates one widget but does not fill it. The widget is parented under grid, named by the
		// item ID, appended to depotItemList, reset and hidden until RefreshScene activates it
		// with data.
		GameObject obj = ResourceLoadManage.GetInstance().CloneResource(ITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
		obj.transform.parent = grid.gameObject.transform;
		obj.name = item.ItemID.ToString();
		depotItemList.Add(obj);
		Common.ObjectReSet(obj);
		
		DepotItem depotItem = obj.GetComponent<DepotItem>();
		depotItem.Change = isChanged;
		obj.SetActive(false);
	}

	#region 多个道具使用相关
	public GameObject mutiUseAnchor;
	public UISprite mutiUseItemSprite;
	public UILabel mutiUseItemNameLabel;
	public UILabel mutiUseItemNumberLabel;
	public UIProgressBar mutiProgressBar;

	int mutiItemCount;
	int currSelectItemCount;
	string mutiItemServerID;

	/// <summary>
	/// Starts the picker at one unit: with allCount 4, the label shows 1/4 and the slider 0.25.
	/// DepotItem opens it only for counts above one, so allCount is at least 2 there.
	/// </summary>
	public void SetMutiUseitemData (string icon, string name, int allCount, string serverID)
	{
		mutiUseItemSprite.spriteName = icon;
		mutiUseItemNameLabel.text = name;
		mutiUseItemNumberLabel.text = string.Format ("[FFC93B]1[ffffff]/{0}", allCount);
		mutiItemCount = allCount;
		mutiProgressBar.value = 1.0f / allCount;
		currSelectItemCount = 1;
		mutiItemServerID = serverID;

	}

	public void Min ()
	{
		mutiUseItemNumberLabel.text = string.Format ("[FFC93B]{0}[ffffff]/{1}", 1, mutiItemCount);
		currSelectItemCount = 1;
		mutiProgressBar.value = 1.0f / mutiItemCount;
	}
	
	public void Max ()
	{
		mutiUseItemNumberLabel.text = string.Format ("[FFC93B]{0}[ffffff]/{1}", mutiItemCount, mutiItemCount);
		currSelectItemCount = mutiItemCount;
		mutiProgressBar.value = 1.0f;
	}
	
	/// <summary>
	/// Maps the slider onto the range 1 to the item count and rounds down. With 4 items, a value of
	/// 0.5 gives 2.5 and so 2, and 1.0 gives 4. The 0.25 set by Min gives 1.75 and so 1, matching
	/// its label.
	/// </summary>
	public void ChangeNumber ()
	{
		float lerpValue = Mathf.Lerp (1, mutiItemCount, mutiProgressBar.value);
		currSelectItemCount = Mathf.FloorToInt (lerpValue);
		mutiUseItemNumberLabel.text = string.Format ("[FFC93B]{0}[ffffff]/{1}", currSelectItemCount, mutiItemCount);
	}
	
	/// <summary>
	/// Sends the chosen quantity only if the item still exists, else shows message 313. The panel
	/// closes in both cases.
	/// </summary>
	public void MutiUseItem ()
	{
		AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
		if (ItemData.GetInstance ().itemList.ContainsKey (mutiItemServerID))
		{
			Common.ShowConnectUI (true);
			GameServerNetProcess.GetInstance ().SendUseItemRequest (mutiItemServerID, currSelectItemCount);
		}
		else
		{
			Message.ShowMessage (GameLangrage.GetCharactor ("313"));
		}
		mutiUseAnchor.SetActive (false);
	}

	public void CloseMutiUseItemAnchor ()
	{
		AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
		mutiUseAnchor.SetActive (false);
	}

	public void ShowMutiUseItemAnchor ()
	{
		mutiUseAnchor.SetActive (true);
	}
	#endregion
}
