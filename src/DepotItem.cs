/*
 * Drives one inventory cell, showing an item's name, count, description and icon and turning on
 * Combine, Use and Sell buttons from the item's table data. Depot calls RefreshItem, where
 * SetButtonPosition hides all three buttons and moves some into free slots. Refresh then runs once
 * per allowed action and turns on one button each time. Clicks send the item's server ID to the
 * owning Depot by SendMessage, except Use with more than one unit, which opens Depot's quantity
 * picker.
 */
using UnityEngine;
using System;
using ProtoBuf;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;


public class DepotItem : MonoBehaviour
{
	public UILabel itemNameLabel;
	public UILabel itemDescLabel;
	public UISprite itemIconSprite;

	public GameObject CombineBtn;
	public GameObject UseBtn;
	public GameObject SellBtn;

	public GameObject depotAnthor;

	long pressTime = 0;

	int itemID;
	string Serverid;
	int itemCount;
	string itemName;

	bool change = true;
	public bool Change
	{
		get { return change; }
		set { change = value; }
	}


	public string ServerId
	{
		get { return Serverid; }
		set { Serverid = value; }
	}

	public int ItemId
	{
		get { return itemID; }
		set { itemID = value; }
	}
	void Start()
	{
		UIEventListener.Get(CombineBtn).onClick = Combine;
		UIEventListener.Get(UseBtn).onClick = Use;
		UIEventListener.Get(SellBtn).onClick = Sell;
	}
	/// <summary>
	/// Type 1 shows Combine, 2 shows Use, 3 shows Sell and 4 shows none. Nothing is hidden here, so
	/// repeated calls add buttons, which is why SetButtonPosition hides them all first. A count of
	/// 5 shows the name followed by a color tag and "    x5".
	/// </summary>
	public void Refresh(int itemType, string name, int count, string desc,
	                    GameObject Anthor, string serverID, int ID)
	{
		if (itemType == 1)
		{
			CombineBtn.SetActive(true);
		}
		else if (itemType == 2)
		{
			UseBtn.SetActive(true);
		}
		else if (itemType == 3)
		{
			SellBtn.SetActive(true);
		}
		else if (itemType == 4)
		{
		}
		itemNameLabel.text = string.Format("{0}[ffcc00]    x{1}", name, count);
		itemDescLabel.text = desc;
		ItemId = ID;
		ServerId = serverID;
		itemCount = count;
		itemName = name;
		Item item = ItemData.GetInstance().GetItem(serverID);
		if(item!=null)
		{
			itemIconSprite.spriteName = item.itemInfo.Icon.ToString();
			// The icon object is renamed to the item ID and registered with Tips only while
			// UserGride reports IsStart as false.
			if(!UserGride.GetInstance().IsStart)
			{
				this.itemIconSprite.gameObject.name = item.ItemID.ToString();
				Tips.GetInstance().Register(item.ItemID.ToString());
			}
		}

		depotAnthor = Anthor;
	}
	public void Combine(GameObject obj)
	{
		depotAnthor.SendMessage("OpenCombineAnthor", ServerId, SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// More than one unit opens Depot's quantity picker with this cell's icon, name, count and
	/// server ID. A single unit goes straight to Depot.UseItem.
	/// </summary>
	public void Use(GameObject obj)
	{
		if (itemCount > 1)
		{
			depotAnthor.GetComponent<Depot>().ShowMutiUseItemAnchor();
			depotAnthor.GetComponent<Depot>().SetMutiUseitemData(itemIconSprite.spriteName, itemName, itemCount, ServerId);
		}
		else
		{
			depotAnthor.SendMessage("UseItem", ServerId, SendMessageOptions.DontRequireReceiver);
		}
	}
	public void Sell(GameObject obj)
	{
		depotAnthor.SendMessage("OpenSellAnthor", ServerId, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Three layouts move buttons. Combinable but neither usable nor sellable puts Combine at
	/// Sell's spot. Not combinable but usable and sellable puts Sell at Combine's spot. Not
	/// combinable, not usable but sellable puts Sell at Use's spot. Moved positions stay on a
	/// reused cell.
	/// </summary>
	public void SetButtonPosition(Item item)
	{
		CombineBtn.SetActive(false);
		UseBtn.SetActive(false);
		SellBtn.SetActive(false);
		if (item.itemInfo.ComineItemID > 0)  
		{
			if (item.itemInfo.CanUse.Equals(false) && item.itemInfo.SellPrice <= 0)
			{
				Vector3 pos = SellBtn.gameObject.transform.localPosition;
				CombineBtn.gameObject.transform.localPosition = pos;
			}
		}
		else if (item.itemInfo.CanUse.Equals(true) && item.itemInfo.SellPrice > 0)
		{
			Vector3 pos = CombineBtn.gameObject.transform.localPosition;
			SellBtn.gameObject.transform.localPosition = pos;
		}
		else if (!item.itemInfo.CanUse && item.itemInfo.SellPrice > 0)
		{
			Vector3 pos = UseBtn.gameObject.transform.localPosition;
			SellBtn.gameObject.transform.localPosition = pos;
		}
	}
	/// <summary>
	/// The third test passes unless the item is both usable and combinable. A usable, sellable item
	/// with no combine ID gets Use and then Sell. One that is usable and combinable gets Combine
	/// and Use but no Sell.
	/// </summary>
	public void RefreshItem(Item itemdepot, GameObject achor)
	{
		SetButtonPosition(itemdepot);
		if (itemdepot.itemInfo.ComineItemID > 0)
		{
			Refresh(1, itemdepot.itemInfo.ItemName, itemdepot.Count, itemdepot.itemInfo.ItemDesc, achor, itemdepot.ServerID, itemdepot.ItemID);
		}
		if (itemdepot.itemInfo.CanUse)
		{
			Refresh(2, itemdepot.itemInfo.ItemName, itemdepot.Count, itemdepot.itemInfo.ItemDesc, achor, itemdepot.ServerID, itemdepot.ItemID);
		}
		if (!itemdepot.itemInfo.CanUse || itemdepot.itemInfo.ComineItemID <= 0)
		{
			if (itemdepot.itemInfo.SellPrice > 0)
			{
				Refresh(3, itemdepot.itemInfo.ItemName, itemdepot.Count, itemdepot.itemInfo.ItemDesc, achor, itemdepot.ServerID, itemdepot.ItemID);
			}
			else
			{
				Refresh(4, itemdepot.itemInfo.ItemName, itemdepot.Count, itemdepot.itemInfo.ItemDesc, achor, itemdepot.ServerID, itemdepot.ItemID);
			}
		}
	}
}
