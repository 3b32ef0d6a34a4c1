/*
 * A recharge table entry for a currency pack. ShowItem shows the icon, amount, price and bonus
 * text, and toggles a marker using ChongZhiData.CheckId. It keeps the row ID, which ChongZhi uses
 * to get an order id and start payment.
 */
using UnityEngine;

public class NChongZhiItem : MonoBehaviour
{
	public UILabel timesLabel;
	public UILabel countLabel;
	public UILabel extendsLabel;
	public UILabel priceLabel;
	public UISprite iconSprite;
	public GameObject firstObj;
	private int id;

	public void ShowItem (ChongZhiTableItemData itemData)
	{
		id = itemData.ID;
		iconSprite.spriteName = itemData.icon;
		countLabel.text = "x" + itemData.goods.ToString ();
		priceLabel.text = itemData.symbol + " " + itemData.price.ToString ();
		extendsLabel.text = string.Format (GameLangrage.GetCharactor ("1401"), itemData.firstPresentCount);
		// CheckId on the row ID decides whether firstObj is shown.
		bool b = ChongZhiData.GetInstance ().CheckId (itemData.ID);
		firstObj.SetActive (b);
	}

	public void ChongZhi ()
	{
		string orderID = ChongZhiData.GetInstance ().GetOrderID (id);
		// A null order id skips both the payment and the connecting overlay.
		if (orderID != null) {
			Common.ShowConnectUI (true, true);
			SDKManager.GetInstance ().Pay (orderID, id);
		}
	}
}
