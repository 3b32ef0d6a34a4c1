/*
 * Shows one shop entry and sends its purchase request. ShowItem fills the labels and icons from a
 * ShopDataItem and caches its id and shop type. SendBuyItem later looks the entry up again by that
 * cached id and checks the player's balance in the entry's currency. It then either shows the
 * connecting UI and sends the request, or shows a prompt. ShowItem must run before either buy
 * method.
 */
using UnityEngine;

public class FirNItem : MonoBehaviour {
    public UISprite icon;
    public UILabel nameLabel;
    public UILabel nowCountLabel;
    public UISprite costIcon;
    public UILabel costLabel;
    public UIButton buyBtn;
    public UILabel countLabel;

    public UILabel limitLabel;
    public GameObject limitObj;

    /// <summary>
    /// Cached by ShowItem; Id is the key SendBuyItem uses to fetch the current entry from ShopData.
    /// </summary>
    int id;
    int itemId;
    int itemType;
    public int Id { get { return id; } }
    public int ItemId { get { return itemId; } }
    private int ItemType { get { return itemType; } }

    ItemInfo info = new ItemInfo ();
    public void ShowItem (ShopDataItem shopItem) {
        id = shopItem.id;
        itemId = shopItem.item_id;
        countLabel.text = "x" + shopItem.count;
        itemType = shopItem.shopType;
        // A zero ID in the returned info means no table row was found, so the icon and name are
        // blanked instead of keeping earlier values.
        Table.GetItemInfo (shopItem.item_id, out info);
        if (info.ID != 0) {
            icon.spriteName = info.Icon.ToString ();
            nameLabel.text = info.ItemName;
        }
        else {
            icon.spriteName = string.Empty;
            nameLabel.text = string.Empty;
        }

        // The owned count comes from the player's items; when the item is not held, the label
        // shows the key 290 text followed by 0.
        Item tempItem = ItemData.GetInstance ().GetItem (shopItem.item_id);
        if (tempItem != null) {
            nowCountLabel.text = GameLangrage.GetCharactor("290") + tempItem.Count;
        }
        else {
            nowCountLabel.text = GameLangrage.GetCharactor("290") + "0";
        }
        // Only res_type 3, 4, 9, 11 and 12 set the cost sprite; any other value leaves the sprite
        // as it already was.
        if (shopItem.res_type == 3) {
            costIcon.spriteName = "zuanshi";
        }
        else if (shopItem.res_type == 4) {
            costIcon.spriteName = "jingbi";
        }
        else if (shopItem.res_type == 9) {
            costIcon.spriteName = "gouipai";
        }
        else if (shopItem.res_type == 11)
        {
            costIcon.spriteName = "xiangyan";
        }
		else if(shopItem.res_type == 12){
			costIcon.spriteName = "juntuanbi";
		}
        // A positive limit_count means the entry can still be bought, so the limit overlay is
        // hidden and the button component enabled. At zero or below, the overlay and the key 1020
        // text are shown and the button component is disabled, while the price is still written.
        if (shopItem.limit_count > 0) {
            costIcon.gameObject.SetActive(true);
            costLabel.text = shopItem.res_cnt.ToString();
            buyBtn.enabled = true;
            limitObj.SetActive(false);
        }
        else {
            limitObj.SetActive(true);
            costLabel.text = shopItem.res_cnt.ToString();
            limitLabel.text = GameLangrage.GetCharactor("1020")+" ";
            buyBtn.enabled = false;
        }
    }

    public void SendBuyItem () {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Reads the entry afresh from ShopData, so the limit and price checked are the current
        // ones, not those seen when ShowItem ran.
        ShopDataItem item = ShopData.GetInstance ().GetItem (Id);
        // Only the confirm sound plays when the limit is used up or res_type matches none of the
        // branches.
        if (item.limit_count > 0) {
            Debug.Log (item.res_type + ":" + item.res_cnt);
            if (item.res_type == 3) {
                // Each branch compares the matching GameData balance with res_cnt, and an equal
                // amount is enough. For example, Gold 49 against a res_cnt of 50 shows the BUYGOLD
                // box instead of sending.
                if (GameData.GetInstance ().Diamond >= item.res_cnt) {
                    Common.ShowConnectUI (true);
                    GameServerNetProcess.GetInstance ().SendBuyItemRequest (Id, ItemType);
                } else {
                    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
                }
            } else if (item.res_type == 4) {
                if (GameData.GetInstance ().Gold >= item.res_cnt) {
                    Debug.Log(item.res_cnt);
                    Common.ShowConnectUI (true);
                    GameServerNetProcess.GetInstance ().SendBuyItemRequest (item.id, item.shopType);
                } else {
                    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD);
                }
            } else if (item.res_type == 9) {
                if (GameData.GetInstance ().Token >= item.res_cnt) {
                    Common.ShowConnectUI (true);
                    GameServerNetProcess.GetInstance ().SendBuyItemRequest (item.id, item.shopType);
                } else {
                    // Token, Tobacco and GroupMoney shortfalls all show the same key 1019 message.
                    Message.ShowMessage (GameLangrage.GetCharactor("1019"));
                }
            } else if (item.res_type == 11) {
                if (GameData.GetInstance ().Tobacco >= item.res_cnt) {
                    Common.ShowConnectUI (true);
                    GameServerNetProcess.GetInstance ().SendBuyItemRequest (item.id, item.shopType);
                } else {
                    Message.ShowMessage (GameLangrage.GetCharactor("1019"));
                }
            }
            else if (item.res_type == 12) {
				if (GameData.GetInstance ().GroupMoney >= item.res_cnt) {
                    Common.ShowConnectUI (true);
                    GameServerNetProcess.GetInstance ().SendBuyItemRequest (item.id, item.shopType);
                } else {
                    Message.ShowMessage (GameLangrage.GetCharactor("1019"));
                }
            } 
        }
    }

    /// <summary>
    /// Sends the request with the cached id and type without checking the limit or any balance.
    /// </summary>
    public void SendBuy () {
        Common.ShowConnectUI (true);
        GameServerNetProcess.GetInstance ().SendBuyItemRequest (Id, ItemType);
    }

}
