/*
 * Shows a daily recharge offer. ShowItem prices it from the recharge table and enables buying
 * while backTimes is positive. It fills the sprite slots with item rewards followed by resource
 * rewards. ChongZhi flags RechargeData for a refresh and starts payment with the stored product
 * id.
 */
using System.Collections.Generic;
using UnityEngine;

public class EveryDayItem : MonoBehaviour
{
	public UILabel priceLable;
	public UISprite iconSprite;
	public UILabel buyLabel;
	public UIButton buyBtn;
	public UISprite zhengSprite;
	public UISprite fanSprite;
	/// <summary>
	/// The 4 only sets the initial capacity; the slots themselves come from the serialized list.
	/// itemCountLabel must hold a label at each matching index.
	/// </summary>
	public List<UISprite> itemList = new List<UISprite> (4);
	public List<UILabel> itemCountLabel = new List<UILabel> (4);
	private bool isCanBuy;
	private int itemid;

	private bool IsCanBuy {
		get { return isCanBuy; }
	}

	public void ResetObj ()
	{
		// Hides only the sprite objects; the count labels keep their text until overwritten.
		for (int i = 0; i < itemList.Count; i++) {
			itemList [i].gameObject.SetActive (false);
		}
	}

	public void ShowItem (ActivitInfo itemId)
	{
		this.ResetObj ();
		this.itemid = itemId.product_id;
		ChongZhiTableItemData data = ChongZhiData.GetInstance ().GetOrderItem (itemId.product_id);
		this.priceLable.text = data.symbol + " " + data.price.ToString () + " " + GameLangrage.GetCharactor ("1382");
		// A backTimes of zero or less disables both the button and the internal flag.
		if (itemId.backTimes > 0) {
			this.isCanBuy = true;
			this.buyBtn.isEnabled = true;
		} else {
			this.isCanBuy = false;
			this.buyBtn.isEnabled = false;
		}

		iconSprite.spriteName = data.icon;
		buyLabel.text = GameLangrage.GetCharactor ("259");
		int itemCount = 0;
		int rescoint = 0;
		if (itemId.reward != null) {
			if (itemId.reward.resItems != null) {
				rescoint = itemId.reward.resItems.Count;
			}

			if (itemId.reward.items != null) {
				itemCount = itemId.reward.items.Count;
			}

			for (int i = 0; i < itemCount; i++) {
				this.itemList [i].gameObject.SetActive (true);
				this.itemList [i].gameObject.name = itemId.reward.items [i].id.ToString ();
				this.itemList [i].spriteName = itemId.reward.items [i].icon.ToString ();
				this.itemCountLabel [i].text = "x" + itemId.reward.items [i].count.ToString ();
				Tips.GetInstance ().Register (itemId.reward.items [i].id.ToString ());
			}

			// Resource rewards follow item rewards, so 1 item and 2 resources fill slots 0, 1 and
			// 2. Icons are 13000 plus the resource type. Names add ItemData.RESITEMID and are the
			// key registered with Tips.
			for (int i = 0; i < rescoint; i++) {
				string icon = (13000 + itemId.reward.resItems [i].type).ToString ();
				this.itemList [i + itemCount].gameObject.SetActive (true);
				this.itemList [i + itemCount].spriteName = icon;
				this.itemList [i + itemCount].gameObject.name = (itemId.reward.resItems [i].type + ItemData.RESITEMID).ToString ();
				// Resource counts go through Common.GetNumberText, while item counts use plain
				// ToString.
				string countT = "x" + Common.GetNumberText (itemId.reward.resItems [i].count, true, false);
				this.itemCountLabel [i + itemCount].text = countT;
				Tips.GetInstance ().Register ((itemId.reward.resItems [i].type + ItemData.RESITEMID).ToString ());
			}
		}
	}

	public void ChongZhi ()
	{
		string orderID = ChongZhiData.GetInstance ().GetOrderID (this.itemid);
		// The refresh flag is set before the order id is checked, so it is raised even when
		// payment does not start.
		RechargeData.GetInstance ().IsNeedUpdate = true;
		if (orderID != null) {
			Common.ShowConnectUI (true, true);
			SDKManager.GetInstance ().Pay (orderID, this.itemid);
		}
	}
}
