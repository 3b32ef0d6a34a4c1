/*
 * Runs the sell panel: a list of sellable cells on the left, and the chosen item, count and total
 * price on the right, with add and subtract buttons that keep stepping while held. Depot starts
 * Refresh as a coroutine, which clears old cells, waits, clones one SellItem cell per item from
 * FindSellItems and selects the requested server ID. SellItem sends the request. On message 33,
 * UpdateDeleteItem drops cells whose items are gone and refreshes the rest, then UpdateSellItem
 * re-reads the selection. SellDataReflctive is a message parameter carrying only CMD.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ProtoBuf;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class SellDataReflctive : IMessageReflectiveParaInterface
{
	int cmd;
	public int CMD
	{
		get { return cmd; }
		set { cmd = value; }

	}
}
public class Sell : MonoBehaviour
{
	private const string SELLITEMPATH = "Art/UI/Depot/SellItem";//出售物品资源路径
	public UILabel sellCount;		//出售数量
	public UILabel sellItemName;	//出售物品名称
	public UILabel sellPrice;		//出售价格
	public UIGrid grid;			
	public GameObject addBtn;		
	public GameObject subBtn;
	public UISprite sellItemSprite;
	public UIPanel uiPanel;
	Vector3 initLocalPanelPosition;
	int iSellCount;				//要出售的数量
	int iMaxSellCount;			//能出售的道具最大数量
	int itemID;					//出售的道具表格id
	int nowCount = 0;			//记录当前单怕应该显示的数量
	/// <summary>
	/// Set in Awake. GetInstance returns the most recently awakened panel, or null before any has
	/// awakened.
	/// </summary>
	private static Sell sellItem;
	string ServerId;		//要出售的服务器id
	string selectServerId;	//选择出售的服务器id

	/// <summary>
	/// Holds the time of the last add or subtract press, from Game.GetInstance().time. A non-zero
	/// value lets Update repeat the step while the pointer stays on that button, and zero stops it.
	/// </summary>
	long pressTime = 0;
	long PressTime = 0;
	public string ServerID
	{
		get { return ServerId; }
		set { ServerId = value; }
	}
	public string SelectServerID
	{
		get { return selectServerId; }
		set { selectServerId = value; }
	}
	public int ItemID
	{
		get { return itemID; }
		set { itemID = value; }
	}
	public int NowCount
	{
		get { return nowCount; }
		set { nowCount = value; }
	}
	public int IMaxCount
	{
		get { return iMaxSellCount; }
		set { iMaxSellCount = value; }
	}
	void Start()
	{
		Common.ResetScrollView(uiPanel, grid, 1);
		ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
	}
	void Awake()
	{
		sellItem = this;
		initLocalPanelPosition = uiPanel.gameObject.transform.localPosition;
	}
	public static Sell GetInstance()
	{
		return sellItem;
	}
	/// <summary>
	/// While a button is held, an elapsed time between 0.5 and 2 steps the count once per frame
	/// within 1 to the maximum, and beyond 2 jumps to the limit. The elapsed value is a whole
	/// number, so stepping runs only at 1 and the jump from 3 on. Moving off both buttons ends the
	/// hold.
	/// </summary>
	void Update()
	{
		if(pressTime > 0)
		{
			if (UICamera.hoveredObject == addBtn)
			{
				long currentPressTime = Game.GetInstance().time - pressTime;
				if (currentPressTime > 0.5f && currentPressTime < 2f)
				{
					if (iSellCount < iMaxSellCount)
					{
						iSellCount += 1;
					}
					UpdateSellInfo();
				}
				else if (currentPressTime > 2f)
				{
					iSellCount = iMaxSellCount;
					UpdateSellInfo();
				}
			}
			else if (UICamera.hoveredObject == subBtn)
			{
				long currentPressTime = Game.GetInstance().time - pressTime;
				if (currentPressTime > 0.5f && currentPressTime < 2f)
				{
					if (iSellCount > 1)
					{
						iSellCount -= 1;
					}
					UpdateSellInfo();
				}
				else if (currentPressTime > 2f)
				{
					iSellCount = 1;
					UpdateSellInfo();
				}
			}
			else
			{
				pressTime = 0;
			}
		}
	}

	public void ResetPressTime()
	{
		pressTime = 0;
	}
	/// <summary>
	/// 更新出售的物品信息
	/// </summary>
	/// <param name="id">物品服务器ID</param>
	public void UpdateSellItem(string id)
	{
		// A known ID re-enables the controls if they were hidden, selects the item and starts at
		// one unit. An unknown ID clears the labels and hides the add, subtract and icon controls.
		if (ItemData.GetInstance().itemList.ContainsKey(id))
		{
			if (!sellItemSprite.enabled)
			{
				addBtn.SetActive(true);
				subBtn.SetActive(true);
				sellItemSprite.enabled = true;
			}
			iSellCount = 1;
			ServerID = id;
			UpdateSellInfo();
		}
		else
		{
			sellCount.text = null;
			sellPrice.text = null;
			sellItemName.text = null;
			addBtn.SetActive(false);
			subBtn.SetActive(false);
			sellItemSprite.enabled = false;
		}
	}
	/// <summary>
	/// 更新届面信息
	/// </summary>
	void UpdateSellInfo()
	{
		//出售数量
		sellCount.text = "x" + iSellCount.ToString();
		// Also refreshes IMaxCount from the item's current count, so the limits used by AddNumber
		// and Update follow server changes. The price is SellPrice times the count: 25 × 3 gives
		// 75.
		Item info = ItemData.GetInstance().GetItem(ServerId);
		if (info != null)
		{
			IMaxCount = info.Count;
			sellPrice.text = (info.itemInfo.SellPrice * iSellCount).ToString();
			sellItemName.text = info.itemInfo.ItemName;
			sellItemSprite.spriteName = info.itemInfo.Icon.ToString();
		}
		else
		{
			sellPrice.text = string.Empty;
			sellItemName.text = string.Empty;
			sellItemSprite.enabled = false;
		}
	}

	/// <summary>
	/// 增加数量
	/// </summary>
	public void AddNumber()
	{
		// Steps once now and records the press so Update can repeat it. The count never exceeds
		// the maximum read by the last UpdateSellInfo.
		pressTime = Game.GetInstance().time;
		if(iSellCount < iMaxSellCount)
		{
			iSellCount +=1;
		}
		UpdateSellInfo();
	}
	/// <summary>
	/// 减少数量
	/// </summary>
	public void SubNumber()
	{
		pressTime = Game.GetInstance().time;
		if (iSellCount > 1)
		{
			iSellCount -= 1;
		}
		UpdateSellInfo();
	}
	/// <summary>
	/// 出售确定
	/// </summary>
	public void SellItem()
	{
		// Sends the selected server ID and the chosen count after showing the connecting
		// indicator.
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		Common.ShowConnectUI(true);
		GameServerNetProcess.GetInstance().SendSellItemRequest(ServerId, iSellCount);
	}

	//刷新
	public IEnumerator Refresh (string serverID)
	{
		//获得要显示的道具
		List<Item> sellItemlist = ItemData.GetInstance ().FindSellItems (serverID);

		
		for (int i = 0; i < grid.gameObject.transform.childCount; i++)
		{
			Tips.GetInstance ().UnRegister (grid.gameObject.transform.GetChild (i).name);
			ResourceLoadManage.GetInstance ().DestoryObject (grid.gameObject.transform.GetChild (i).gameObject, SELLITEMPATH);
		}
		
		// WaitForSeconds uses scaled time, so the new cells appear 0.3 seconds after the old ones
		// are cleared.
		yield return new WaitForSeconds(0.3f);
				
		for (int i = 0; i < sellItemlist.Count; i++)
		{
			GameObject sellItem = ResourceLoadManage.GetInstance ().CloneResource (SELLITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
			if (sellItem != null)
			{
				sellItem.transform.parent = grid.gameObject.transform;
				sellItem.transform.localScale = Vector3.one;
				sellItem.transform.localPosition = Vector3.zero;
				sellItem.name = sellItemlist[i].ItemID.ToString ();
				
				sellItem.GetComponent<SellItem>().SellAnthor = gameObject;
				// Setting a component's name renames its GameObject, so each cell ends up named by
				// server ID. The Tips registration below, the UnRegister loop above and
				// UpdateDeleteItem all use that name.
				sellItem.GetComponent<UISprite>().name = sellItemlist[i].ServerID;
				// The first cell gets true as the last argument, the same value UpdateDeleteItem
				// passes for the cell matching ServerId.
				if(i == 0)
					sellItem.GetComponent<SellItem>().Refresh(sellItemlist[i].itemInfo.ItemName, 
					                                          sellItemlist[i].Count.ToString(), 
					                                          sellItemlist[i].ItemID, sellItemlist[i].ServerID,true);
				else
					sellItem.GetComponent<SellItem>().Refresh(sellItemlist[i].itemInfo.ItemName, 
					                                          sellItemlist[i].Count.ToString(), 
					                                          sellItemlist[i].ItemID, sellItemlist[i].ServerID,false);
				//注册
				Tips.GetInstance().Register(sellItem.name);
			}
		}
	

		// Restores the list to the position saved in Awake before laying it out again, so each
		// refresh starts from that position.
		uiPanel.gameObject.transform.localPosition = initLocalPanelPosition;
		Common.ResetScrollView(uiPanel, grid, 1);
		grid.Reposition();
		Common.SetPanelFillRange(uiPanel, grid, sellItemlist.Count, 0, false);
		
		//更新右边的信息
		UpdateSellItem(serverID);
	}

	/// <summary>
	/// 关闭
	/// </summary>
	public void Close()
	{
		AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
		gameObject.SetActive(false);
	}
	/// <summary>
	/// 更新删除道具时对其他道具的显示
	/// </summary>
	public void UpdateDeleteItem(UIGrid grid)
	{
		// Cells whose server ID is no longer in ItemData are destroyed at once. Unity then treats
		// the reference as null, so the refresh below skips them. The cell matching ServerId is
		// refreshed with true, the rest with false.
		for (int i = 0; i < grid.transform.childCount; i++)
		{
			GameObject sellItem = grid.transform.GetChild(i).gameObject;
			if (ItemData.GetInstance().GetItem(sellItem.name) == null)
			{
				DestroyImmediate(sellItem);
			}
			grid.repositionNow = true;
			if (sellItem != null)
			{
				//当前是选择的出售道具
				if (sellItem.name == ServerId)
				{
					Item info = ItemData.GetInstance().GetItem(ServerID);
					Debug.Log(info.ServerID);
					sellItem.GetComponent<SellItem>().Refresh(info.itemInfo.ItemName, info.Count.ToString(), info.ItemID, info.ServerID,true);
				}
				else
				{
					Item info = ItemData.GetInstance().GetItem(sellItem.name);
					sellItem.GetComponent<SellItem>().Refresh(info.itemInfo.ItemName, info.Count.ToString(), info.ItemID, info.ServerID,false);
				}
			}
		}
		grid.Reposition();
		grid.repositionNow = true;
	}
	/// <summary>
	/// 出售物品的数量为0时
	/// </summary>
	public void DisabelItem()
	{
		sellCount.enabled = false;
		sellItemSprite.enabled = false;
		addBtn.SetActive(false);
		subBtn.SetActive(false);
		sellPrice.enabled = false;
	}
	/// <summary>
	/// Only CMD 33 is handled. Stale cells are removed and counts refreshed first, then the right
	/// side re-reads ServerId and resets the count to one.
	/// </summary>
	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		int cmd = para.CMD;
		switch (cmd)
		{
			case 33:
				{
					UpdateDeleteItem(grid);
					UpdateSellItem(ServerId);
					break;
				}
			default:
				break;
		}
	}
}
