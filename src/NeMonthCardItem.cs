/*
 * Drives one month-card row in the recharge window. NewChongZhi calls ShowItem with an activity
 * record. ShowItem stores the ids, fills the labels from the recharge table and compares the
 * server clock with the card's end time. That comparison decides whether the button claims today's
 * reward or buys the card, and the choice is kept in buyorget for GetOrBuy. UpDateAncor redoes the
 * day count and button text when NewChongZhi gets a server update for this card. Start builds the
 * reward preview grid from the recharge card table for the cardId held at that moment.
 */
using UnityEngine;

public class NeMonthCardItem : MonoBehaviour {
    const string ITEMPATH = "Art/UI/ChongZhi/CardItem";// 物品显示预设
    public UISprite cardSprite;
    public UILabel pucheLabel;
    public UILabel nameLabel;
    public UILabel btnLable;
    public UILabel daysLabels;
    public UIButton btn;
    public UIGrid2 grid;
    /// <summary>
    /// Set to 1 when the card is still running and the button claims, and 2 when it has to be
    /// bought. It stays 0 until ShowItem runs, and GetOrBuy treats any value but 1 as a purchase.
    /// </summary>
    int buyorget = 0;
    int id = 0;
    int type = 0;
    int iIag = 0;
    /// <summary>
    /// Product id from the activity; the key for the recharge table rows, the order lookup in
    /// ChongZhi and the card table read in SetCardItems.
    /// </summary>
    int cardId = 0;
    public int BuyOrGet{get{return buyorget; }}
    public int TAG { get { return iIag; } }
    public int ID { get { return id; } }
    public int TYPE { get { return type; } }
    public int CardId { get { return cardId; } }
    // Use this for initialization
    void Start () {
        // Start runs only once, so the reward grid is built for the cardId held at that moment; a
        // later ShowItem with another product does not rebuild it.
        SetCardItems();
    }

    public void ShowItem(ActivitInfo temp,int itemType,int itemTag)
    {
        // These values feed GetOrBuy: TYPE, TAG and ID go into the reward request.
        id = temp.id;
        type = itemType;
        iIag = itemTag;
        cardId = temp.product_id;
        ChongZhiTableItemData tableTemp = ChongZhiData.GetInstance().GetChongZhiTableitemData(temp.product_id);
        cardSprite.spriteName = tableTemp.icon;
        nameLabel.text = Table.GetLanguageText(tableTemp.name);
        pucheLabel.text = string.Format(GameLangrage.GetCharactor("1383"),tableTemp.goods);
        string desc = ""; 
        if (tableTemp.ID > 0)
        {
            desc = Table.GetLanguageText(tableTemp.desc2);
        }
        long nowTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
        long cardEndTime = 0;
        // Activity times are divided by 1000 to bring them to the scale of GetCurrentServerTime
        // before comparing.
        cardEndTime = temp.cardEndTime / 1000;
        // The card is still running, so the button claims the daily reward.
        if(nowTime < (temp.cardEndTime / 1000))
        {
            buyorget = 1;
            btnLable.text = GameLangrage.GetCharactor("233");
            System.DateTime nowDaytime = ActivityData.GetInstance().ConvertLongDateTime(nowTime);
            System.DateTime endDaytime = ActivityData.GetInstance().ConvertLongDateTime(cardEndTime);
            System.DateTime gettime = ActivityData.GetInstance().ConvertLongDateTime(temp.cardLastRecvTime / 1000);
            // The int cast truncates TotalDays; e.g. 29.6 days left shows as 29.
            int offsetDays = (int)(endDaytime - nowDaytime).TotalDays;
            // Only the calendar dates are compared, so a claim late yesterday does not count as
            // today. If today's reward was already taken, the button is disabled and one day is
            // dropped from the count, e.g. 29 becomes 28.
            if (nowDaytime.Year == gettime.Year && nowDaytime.Month == gettime.Month && nowDaytime.Day == gettime.Day)
            {
                btn.isEnabled = false;
                offsetDays = offsetDays - 1;
                btnLable.text = GameLangrage.GetCharactor("608");
            }
            else
            {
                btnLable.text = GameLangrage.GetCharactor("768");
                btn.isEnabled = true;
            }
            // Card type 1 shows a fixed text instead of the remaining days.
            if (temp.cardType != 1)
            {
                daysLabels.text = string.Format(GameLangrage.GetCharactor("1163"), offsetDays);
            }
            else
            {
                daysLabels.text = GameLangrage.GetCharactor("1414");
            }
        }
        else
        {
            // The card has ended or was never bought: the button shows currency symbol and price
            // and starts a purchase, and the day count shows 0.
            buyorget = 2;
            btnLable.text = tableTemp.symbol + " " + tableTemp.price.ToString();
            btn.isEnabled = true;
            if (temp.cardType != 1)
            {
                daysLabels.text = string.Format(GameLangrage.GetCharactor("1163"), 0);
            }
            else
            {
                daysLabels.text = GameLangrage.GetCharactor("1414");
            }
        }
    }

    /// <summary>
    /// 跨天时，更新领取按钮
    /// </summary>
    /// <param name="temp"></param>
    public void UpDateAncor(ActivitInfo temp)
    {
        // Repeats ShowItem's date comparison but leaves buyorget alone, so GetOrBuy keeps the mode
        // that ShowItem chose.
        long nowTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
        System.DateTime nowDaytime = ActivityData.GetInstance().ConvertLongDateTime(nowTime);
        System.DateTime endDaytime = ActivityData.GetInstance().ConvertLongDateTime(temp.cardEndTime / 1000);
        System.DateTime gettime = ActivityData.GetInstance().ConvertLongDateTime(temp.cardLastRecvTime / 1000);
        int offsetDays = (int)(endDaytime - nowDaytime).TotalDays;
        if (nowDaytime.Year == gettime.Year && nowDaytime.Month == gettime.Month && nowDaytime.Day == gettime.Day)
        {
            btn.isEnabled = false;
            offsetDays = offsetDays - 1;
            btnLable.text = GameLangrage.GetCharactor("608");
        }
        else
        {
            btnLable.text = GameLangrage.GetCharactor("768");
            btn.isEnabled = true;
        }
        btn.isEnabled = false;
        // The day text is written first and then replaced for card type 1, which gives the same
        // result as the branch in ShowItem.
        daysLabels.text = string.Format(GameLangrage.GetCharactor("1163"), offsetDays);
        if (temp.cardType == 1)
        {
            daysLabels.text = GameLangrage.GetCharactor("1414");
        }

    }

    public void GetOrBuy()
    {
        // The claim path shows the connecting overlay and sends the reward request. Any other mode
        // starts a payment and flags the recharge data for a refresh.
        if(BuyOrGet == 1)
        {
            Common.ShowConnectUI(true);
            GameServerNetProcess.GetInstance().SendReceiveRewardRequest(TYPE, TAG, ID);
        }
        else
        {
            ChongZhi();
            RechargeData.GetInstance().IsNeedUpdate = true;
        }
    }

    public void ChongZhi()
    {
        // No payment starts when there is no order id for CardId.
        string orderId = ChongZhiData.GetInstance().GetOrderID(CardId);
        if (orderId != null)
        {
            Common.ShowConnectUI(true, true);
            SDKManager.GetInstance().Pay(orderId, CardId);
        }
    }
    /// <summary>
    /// 创建物品
    /// </summary>
    private void SetCardItems()
    {
        // Resource rewards are cloned first, then item rewards. Each clone is parented to grid and
        // reset to zero position and unit scale, and grid.Reposition lays them all out at the end.
        RechargeCard temp = Table.RechargeCardDatas(cardId);
        int length = temp.res_type == null ? 0 : temp.res_type.Length;
        for (int i = 0; i < length; ++i)
        {
            GameObject itemObject = ResourceLoadManage.GetInstance().CloneResource(ITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
            itemObject.transform.parent = grid.transform;
            itemObject.transform.localPosition = Vector3.zero;
            itemObject.transform.localScale = Vector3.one;
            // JUNXU and IRON use the child res1, and every other resource type uses res2. Only the
            // chosen child is activated.
            Transform itemTransForm = temp.res_type[i] != Game.JUNXU && temp.res_type[i] != Game.IRON ? itemObject.transform.Find("res2") : itemObject.transform.Find("res1");
            if (itemTransForm)
            {
                UISprite sprite = itemTransForm.GetComponent<UISprite>();
                sprite.spriteName = Common.GetResIcon(temp.res_type[i], 1);
                int width, height;
                SetIcons(temp.res_type[i], out width, out height);
                sprite.width = width;
                sprite.height = height;
                sprite.gameObject.SetActive(true);
            }
            itemTransForm = itemObject.transform.Find("content");
            if (itemTransForm)
            {
                UILabel itemText = itemTransForm.GetComponent<UILabel>();
                // res_cnt is read at the same index as res_type, so both arrays must line up.
                itemText.text = string.Format(GameLangrage.GetCharactor("1446"), Common.GetNumberText(temp.res_cnt[i]));
            }
        }
        // Item rewards follow, one entry for each item_id with its item_cnt.
        length = temp.item_id == null ? 0 : temp.item_id.Length;
        for (int i = 0; i < length; ++i)
        {
            GameObject itemObject = ResourceLoadManage.GetInstance().CloneResource(ITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
            itemObject.transform.parent = grid.transform;
            itemObject.transform.localPosition = Vector3.zero;
            itemObject.transform.localScale = Vector3.one;

            Transform itemTransForm = itemObject.transform.Find("item");
            if (itemTransForm)
            {
                UISprite sprite = itemTransForm.GetComponent<UISprite>();
                ItemInfo info;
                Table.GetItemInfo(temp.item_id[i], out info);
                sprite.spriteName = info.Icon.ToString();
                int width, height;
                // SetIcons gets the item id here and returns the 25x25 default unless that id
                // equals one of the Game constants.
                SetIcons(temp.item_id[i], out width, out height);
                sprite.width = width;
                sprite.height = height;

                sprite.gameObject.SetActive(true);
            }
            itemTransForm = itemObject.transform.Find("content");
            if (itemTransForm)
            {
                UILabel itemText = itemTransForm.GetComponent<UILabel>();
                itemText.text = string.Format(GameLangrage.GetCharactor("1446"), Common.GetNumberText(temp.item_cnt[i]));
            }
        }
        grid.Reposition();
    }
    /// <summary>
    /// Every branch keeps height 25 and only the width changes: 32 for JUNXU and IRON, 27 for
    /// DIAMOND and GOLD, 18 for OIL, and 25 for everything else.
    /// </summary>
    private void SetIcons(int id, out int width, out int height)
    {
        width = 25;
        height = 25;
        if (id == Game.JUNXU)
        {
            width = 32;
            height = 25;
        }
        else if (id == Game.IRON)
        {
            width = 32;
            height = 25;
        }
        else if (id == Game.DIAMOND)
        {
            width = 27;
            height = 25;
        }
        else if (id == Game.GOLD)
        {
            width = 27;
            height = 25;
        }
        else if (id == Game.OIL)
        {
            width = 18;
            height = 25;
        }
        else if (id == Game.GOUPAI)
        {
            width = 25;
            height = 25;
        }
        else if (id == Game.XIANGYAN)
        {
            width = 25;
            height = 25;
        }
        else if (id == Game.GROUPMONEY)
        {
            width = 25;
            height = 25;
        }
    }
}
