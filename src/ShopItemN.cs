/*
 * Drives one timed shop entry. ShowItem stores the entry id, item id and shop type, and loads item
 * info from Table. While refreshTime is set, Update calls ShowTime about once a second. ShowTime
 * writes the time left until endTime as hh:mm:ss, and once that time has passed it stops
 * refreshing and disables the buy button. SendBuy sends a purchase request with the id and type
 * from the last ShowItem call.
 */
using UnityEngine;
using System;

public class ShopItemN : MonoBehaviour
{
    public GameObject timeobj;
    public GameObject disobj;
    public GameObject diomaObj;
    public GameObject henxianObj;
    public UILabel timeLabel;
    public UILabel discountLabel;
    public UILabel nowconLabel;
    public UISprite icon;
    public UILabel countLabel;
    public UILabel nameLabel;
    public UILabel decLabel;
    public UILabel priceLabel;
    public UILabel timesLabel;
    public UILabel pricebtnLabel;
    public UIButton buyBtn;
    bool refreshTime = false;
    DateTime endTime;
    DateTime EndTime { get { return endTime; } }
    float elapseTime = 0f;
    int id;
    public int Id { get { return id; } }
    int itemId;
    public int ItemId { get { return itemId; } }
    int itemType;
    int ItemType { get { return itemType; } }
    ItemInfo info = new ItemInfo();
    void Update()
    {
        if (refreshTime)
        {
            // The leftover time is dropped on reset, so each tick is slightly over one second. The
            // first ShowTime call also comes only after a full second has passed.
            if (elapseTime >= 1f)
            {
                ShowTime();
                elapseTime = 0f;
            }
            else
            {
                elapseTime += RealTime.deltaTime;
            }
        }
    }
    /// <summary>
    /// call from parent
    /// </summary>
    public void ShowItem(ShopDataItem shopItem)
    {
       
        id = shopItem.id;
        itemId = shopItem.item_id;
        itemType = shopItem.shopType;
        Table.GetItemInfo(shopItem.item_id, out info);
    }
    void ShowTime()
    {
        DateTime now = DateTime.Now;
        double diff = (endTime - now).TotalSeconds;
        // When the time has run out, clearing refreshTime stops Update from calling again.
        // timeLabel keeps its last value.
        if (diff <= 0)
        {
            refreshTime = false;
            pricebtnLabel.text = GameLangrage.GetCharactor("1020") + "   ";
            buyBtn.enabled = false;
            return;
        }
        // For example, 3725.4 seconds gives 1 hour, 2 minutes and 5 seconds, shown as "01:02:05".
        // A value of 100 hours or more prints more than two digits.
        int hours = (int)(diff / 3600);
        int mins = (int)((diff - hours * 3600) / 60);
        int secs = (int)(diff - hours * 3600 - mins * 60);
        timeLabel.text = hours.ToString("00") + ":" + mins.ToString("00") + ":" + secs.ToString("00");
    }
    public void BuyItem()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        ShopDataItem sItem = ShopData.GetInstance().GetItem(Id);
    }
    public void SendBuy()
    {
        Common.ShowConnectUI(true, false);
        // Id and ItemType default to 0 unless ShowItem has run first.
        GameServerNetProcess.GetInstance().SendBuyItemRequest(Id, ItemType);
    }
}
