/*
 * Shows one recharge table entry and starts its payment. SetData copies the name, icon, icon size,
 * description visibility and price from a table row and keeps the row's ID. ChongZhi later fetches
 * the order id for that ID and calls the SDK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChongZhiItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UISprite iconSprite;
	public UILabel desc1Label;
	public UILabel desc2Label;
	public UILabel desc1CountLabel;
	public UILabel priceLabel;
	public GameObject desc2SpriteOBJ;
	public GameObject desc1SpriteOBJ;
	public GameObject desc3SpriteOBJ;
	public UILabel desc3Label;
	private int id;

	private void Start ()
	{
	}
	// Update is called once per frame

	private void Update ()
	{
	}

	public int GetID ()
	{
		return this.id;
	}

	public void SetData (ChongZhiTableItemData itemData)
	{
		this.id = itemData.ID;
		this.nameLabel.text = itemData.name;
		iconSprite.spriteName = itemData.icon;
		// size is parsed into a list of integers whose first two entries are the width and height,
		// so it needs at least two values.
		List<int> sizeList = Common.GetListIntData (itemData.size);
		iconSprite.width = sizeList [0];
		iconSprite.height = sizeList [1];
		// Types 1 and 2 hide the first description line. Other types leave all description parts
		// as they were.
		if (itemData.type == 1) {
			this.desc1Label.gameObject.SetActive (false);
			this.desc1CountLabel.gameObject.SetActive (false);
			this.desc1SpriteOBJ.gameObject.SetActive (false);
		} else if (itemData.type == 2) {
			this.desc1Label.gameObject.SetActive (false);
			this.desc1CountLabel.gameObject.SetActive (false);
			this.desc1SpriteOBJ.gameObject.SetActive (false);
			if (itemData.firstPresentCount > 0) {
				this.desc2Label.text = itemData.desc1 + itemData.firstPresentCount.ToString ();
				this.desc2Label.gameObject.SetActive (true);
				this.desc2SpriteOBJ.SetActive (true);
			}

			this.desc3Label.gameObject.SetActive (false);
			this.desc3SpriteOBJ.SetActive (false);

			this.desc2Label.gameObject.SetActive (false);
			this.desc2SpriteOBJ.gameObject.SetActive (false);
		}

		this.priceLabel.text = itemData.symbol + " " + itemData.price.ToString ();
		// Pads whole prices only: a price of 6 prints "6" and becomes "6.00", while 6.5 prints
		// "6.5" and is left as it is.
		float m = itemData.price;
		if (!m.ToString ().Contains (".")) {
			this.priceLabel.text += ".00";
		}
	}

	public void ChongZhi ()
	{
		string orderID = ChongZhiData.GetInstance ().GetOrderID (this.id);
		// Without an order id for this ID, nothing happens and no connecting overlay is shown.
		if (orderID != null) {
			Common.ShowConnectUI (true, true);
			SDKManager.GetInstance ().Pay (orderID, this.id);
		}
	}
}
