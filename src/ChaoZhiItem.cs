/*
 * Displays one purchasable gift pack. ShowItem fills the title, price, texture, purchase count and
 * reward slots from a GiftsItem and the recharge table. It also records the pack id, the end time
 * and whether buying is allowed. While the pack has an end time, Update refreshes the countdown
 * about once a second through CanShowTimeAn, which also turns buying off once time runs out.
 * BuyItems reads that flag and starts payment through the SDK with the table's order id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChaoZhiItem : MonoBehaviour
{
	/// <summary>
	/// Resource path that CreateItem clones for each reward slot.
	/// </summary>
	private const string ItemPath = "Art/UI/ChongZhi/Items";
	public UITexture uiTexture;
	public UILabel titleLabel;
	public UILabel timesLabel;
	public UILabel priceLabel;
	public UILabel getLabel;
	public UILabel timeLabel;
	public GameObject tempobj;
	/// <summary>
	/// Reward slots are filled in order, item rewards first and resource rewards after them.
	/// ShowItem indexes into this list directly, so it must already hold at least as many entries
	/// as the pack has rewards.
	/// </summary>
	public List<GameObject> itemList = new List<GameObject> ();
	public GameObject tiemObj;
	public GameObject timesObj;
	private int buyTimes;
	private int index;
	public UIButton buyBtn;
	private int type;
	private bool isCanBuy = true;
	private int itemId;
	private long endTime;
	/// <summary>
	/// Seconds accumulated since the last countdown refresh, counted with RealTime so the count
	/// ignores the game's time scale.
	/// </summary>
	private float elapseTime;
	private bool isCanShow;

	private int BuyTimes {
		get { return buyTimes; }
	}

	private int Index {
		get { return index; }
	}

	private int Type {
		get { return type; }
	}

	public int ItemID {
		get { return itemId; }
	}

	private bool IsCanBuy {
		get { return isCanBuy; }
	}

	private bool IsCanShow {
		get { return isCanShow; }
	}

	void Update ()
	{
		if (IsCanShow) {
			// Once about a second has accumulated, the countdown refreshes and the counter
			// restarts. After ShowItem, the time label can keep its old text for up to a second.
			if (elapseTime >= 1.0f) {
				CanShowTimeAn ();
				elapseTime = 0;
			} else {
				elapseTime += RealTime.deltaTime;
			}
		}
	}

	private void CreateItem ()
	{
		GameObject itemObj = ResourceLoadManage.GetInstance ().CloneResource (ItemPath, Vector3.zero, Quaternion.identity) as GameObject;
		if (itemObj != null) {
			itemObj.transform.localScale = Vector3.one;
			itemObj.transform.position = Vector3.zero;
			Common.ObjectReSet (itemObj);
			itemObj.transform.parent = tempobj.transform;
			itemList.Add (itemObj);
		}
	}

	private void ResetObj (int count)
	{
		// Hides every slot. ShowItem then reactivates only the slots it fills, so slots left over
		// from a larger previous pack stay hidden.
		for (int i = 0; i < itemList.Count; i++) {
			itemList [i].SetActive (false);
		}
	}

	public void ShowItem (GiftsItem iteminfo)
	{
		itemId = iteminfo.id;
		int rescount = 0;
		int itemcount = 0;
		getLabel.text = GameLangrage.GetCharactor ("1410");
		if (iteminfo.itemid != null) {
			itemcount = iteminfo.itemid.Count;
		}

		if (iteminfo.res_type != null) {
			rescount = iteminfo.res_type.Count;
		}

		ResetObj (rescount + itemcount);
		index = iteminfo.level;
		type = iteminfo.type;
		ChongZhiTableItemData data = ChongZhiData.GetInstance ().GetOrderItem (iteminfo.id);
		// A table miss shows up as an ID of 0 or less. The title and price then keep their
		// previous text.
		if (data.ID > 0) {
			titleLabel.text = data.name;
			priceLabel.text = data.symbol + data.price.ToString ();
			// A running clock keyed by the pack id disables the buy button and replaces the price
			// with a fixed text.
			if (ClockTimerManager.GetInstance ().HasClock (iteminfo.id.ToString ())) {
				buyBtn.isEnabled = false;
				priceLabel.text = GameLangrage.GetCharactor ("1161");
			} else {
				priceLabel.text = data.symbol + data.price.ToString ();
				buyBtn.isEnabled = true;
			}
		}

		// A positive time shows the timer object and turns on the per-second countdown in Update.
		if (iteminfo.time > 0) {
			tiemObj.SetActive (true);
			isCanShow = true;
		} else {
			tiemObj.SetActive (false);
			isCanShow = false;
		}

		endTime = iteminfo.time;
		// A buyTiems above zero shows the remaining count. Exactly zero hides the count and blocks
		// BuyItems. A negative value hides the count but still allows buying.
		if (iteminfo.buyTiems > 0) {
			isCanBuy = true;
			timesLabel.text = string.Format (GameLangrage.GetCharactor ("1101"), iteminfo.buyTiems);
			timesObj.SetActive (true);
		} else if (iteminfo.buyTiems == 0) {
			timesLabel.text = string.Empty;
			isCanBuy = false;
			timesObj.SetActive (false);
		} else {
			isCanBuy = true;
			timesLabel.text = string.Empty;
			timesObj.SetActive (false);
		}

		// The pic_type values 1 to 6 each select a shop texture. Any other value leaves the
		// current texture in place.
		if (iteminfo.pic_type == 1) {
			Texture text = new Texture ();
			text = Resources.Load ("Art/UI/Shop/hd_03") as Texture;
			uiTexture.mainTexture = text;
		} else if (iteminfo.pic_type == 2) {
			Texture text = new Texture ();
			text = Resources.Load<Texture> ("Art/UI/Shop/hd_04");
			uiTexture.mainTexture = text;
		} else if (iteminfo.pic_type == 3) {
			Texture text = new Texture ();
			text = Resources.Load<Texture> ("Art/UI/Shop/hd_02");
			uiTexture.mainTexture = text;
		} else if (iteminfo.pic_type == 4) {
			Texture text = new Texture ();
			text = Resources.Load<Texture> ("Art/UI/Shop/hd_01");
			uiTexture.mainTexture = text;
		} else if (iteminfo.pic_type == 5) {
			Texture text = new Texture ();
			text = Resources.Load<Texture> ("Art/UI/Shop/hd_05");
			uiTexture.mainTexture = text;
		} else if (iteminfo.pic_type == 6) {
			Texture text = new Texture ();
			text = Resources.Load<Texture> ("Art/UI/Shop/hd_06");
			uiTexture.mainTexture = text;
		}

		if (iteminfo.itemid != null) {
			for (int i = 0; i < iteminfo.itemid.Count; i++) {
				ItemInfo item = new ItemInfo ();
				// item_cnt must run parallel to itemid, since both are read with the same index i.
				Table.GetItemInfo (iteminfo.itemid [i], out item);
				itemList [i].SetActive (true);
				itemList [i].gameObject.name = iteminfo.itemid [i].ToString ();
				itemList [i].GetComponent<containItem> ().ShowItem (item.Icon.ToString (), iteminfo.item_cnt [i], false);
				itemList [i].transform.localScale = Vector3.one;
				Tips.GetInstance ().Register (iteminfo.itemid [i].ToString ());
			}
		}

		if (iteminfo.res_type != null) {
			for (int i = 0; i < iteminfo.res_type.Count; i++) {
				// Resource slots start after the item slots: with 2 items and 3 resources,
				// resources land in slots 2, 3 and 4. The icon name is 13000 plus the resource
				// type, so type 5 gives "13005". The object name is offset by ItemData.RESITEMID
				// and is the key registered with Tips.
				string icon = (13000 + iteminfo.res_type [i]).ToString ();
				itemList [i + itemcount].SetActive (true);
				itemList [i + itemcount].gameObject.name = (iteminfo.res_type [i] + ItemData.RESITEMID).ToString ();
				itemList [i + itemcount].GetComponent<containItem> ().ShowItem (icon, iteminfo.res_cnt [i], false);
				itemList [i + itemcount].transform.localScale = Vector3.one;
				Tips.GetInstance ().Register ((iteminfo.res_type [i] + ItemData.RESITEMID).ToString ());
			}
		}
	}

	private void CanShowTimeAn ()
	{
		long currentTime = ClockTimerManager.GetInstance ().GetCurrentServerTime ();
		// endTime is divided by 1000 before it is compared with server time, so it is kept in a
		// unit 1000 times finer. For example, an endTime of 5,000,000 against a server time of
		// 4,940 leaves 60. A negative result is shown as 0.
		long leftTime = endTime / 1000 - currentTime;
		long retTimer = leftTime < 0 ? 0 : leftTime;
		// Reaching zero also withdraws permission to buy, so BuyItems does nothing once the
		// countdown ends.
		if (leftTime <= 0) {
			isCanBuy = false;
		} else {
			isCanBuy = true;
		}

		timeLabel.text = Common.GetTimeFormat (retTimer, true);
	}

	public void BuyItems ()
	{
		// The confirm sound plays even when buying is not allowed.
		AudioManager.GetInstance ().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
		if (IsCanBuy) {
			Common.ShowConnectUI (true, true);
			// Looks up the order again by the stored itemId, so the SDK gets the table's order id
			// paired with the pack id.
			ChongZhiTableItemData data = ChongZhiData.GetInstance ().GetOrderItem (itemId);
			SDKManager.GetInstance ().Pay (data.orderID, itemId);
		}
	}
}
