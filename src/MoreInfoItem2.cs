/*
 * Displays one timed rebate offer: its price, diamond amount, reward icons and a countdown.
 * ShowItem fills the row from a RebateInfo and parses the offer's start and end times. When the
 * server time falls inside that window, it shows the timer and enables buying. Update then
 * refreshes the countdown through CanShowTimeAn about once a second while the offer is live.
 * GoToCHongZhi is the buy action and opens the king and VIP anchors on the main scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MoreInfoItem2 : MonoBehaviour
{
    public UILabel dimonLabel;
    public UILabel timeLabel;
    public UILabel buytimesLabel;
    public UILabel priceLabel;
    public UILabel outLabl;
    public GameObject tiemObj;
    public UISprite waiWeiObj;
    public UIButton buyBtn;
    public GameObject redObj;
    public List<UISprite> iconList;
    public List<UILabel> countList;

    private int itemId;
    public int ItemID{get{return itemId;}}

    /// <summary>
    /// Seconds gathered since the last countdown refresh; reset to 0 on each refresh.
    /// </summary>
    float elapseTime = 0;
    DateTime StartTime;
    DateTime EndTime;
    bool isCanBuy = true;
    bool IsCanBuy
    {
        get { return this.isCanBuy; }
    }
    bool isCanShow;
    bool IsCanShow{get{return this.isCanShow;}}

    void Update()
    {

        if (IsCanShow)
        {
            // Any time beyond one second is dropped on reset, so refreshes run roughly once per
            // second of real time.
            if (elapseTime >= 1f)
            {
                CanShowTimeAn();
                elapseTime = 0;
            }
            else
            {
                elapseTime += RealTime.deltaTime;
            }
        }
    }

    void CanShowTimeAn()
    {
        // Server time is the reference, so the countdown follows the server clock rather than the
        // device clock.
        DateTime currTime = ActivityData.GetInstance().ConvertLongDateTime(ClockTimerManager.GetInstance().GetCurrentServerTime());
        // Remaining seconds are clamped at zero: 5 seconds before the end shows 5, and any time
        // after the end shows 0.
        double lefttotalTimes = (EndTime - currTime).TotalSeconds;
        double difTime = (lefttotalTimes >= 0) ? lefttotalTimes : 0;

        if (lefttotalTimes <= 0)//活动已结束
        {
            isCanBuy = true;
        }
        else
        {
            isCanBuy = true;
        }

        timeLabel.text = Common.GetTimeFormat((long)difTime);
    }
    public void ShowItem(RebateInfo itemInfo)
    {
        if (iconList != null)
        {
            // All slots are hidden first, so slots filled for a previous offer do not stay
            // visible.
            for (int i = 0; i < iconList.Count; i++)
            {
                iconList[i].gameObject.SetActive(false);
            }
        }
        itemId = itemInfo.id;
        outLabl.text = GameLangrage.GetCharactor("1117");
        ChongZhiTableItemData tableItem = ChongZhiData.GetInstance().GetOrderItem(itemInfo.id);
        // The price label is written only when the recharge table has a row with a positive ID;
        // otherwise it keeps its earlier text.
        if (tableItem.ID > 0)
        {
            priceLabel.text = tableItem.symbol + tableItem.price;
        }
        if (itemInfo != null)
        {
            // Start and end times arrive as strings and are parsed with Convert.ToDateTime.
            StartTime = Convert.ToDateTime(itemInfo.start_time);
            EndTime = Convert.ToDateTime(itemInfo.end_time);

            DateTime currDate = ActivityData.GetInstance().ConvertLongDateTime(ClockTimerManager.GetInstance().GetCurrentServerTime());
            // The window includes its start and excludes its end. Outside it, the timer is hidden,
            // the countdown stops and the button is disabled.
            if (currDate >= StartTime && currDate < EndTime)
            {
                tiemObj.SetActive(true);
                isCanShow = true;
                buyBtn.isEnabled = true;
            }
            else
            {
                tiemObj.SetActive(false);
                isCanShow = false;
                buyBtn.isEnabled = false;
            }
            // Only a times value of exactly 1 shows the red marker and the key 1101 text formatted
            // with that value.
            if (itemInfo.times == 1)
            {
                redObj.SetActive(true);
                buytimesLabel.text = string.Format(GameLangrage.GetCharactor("1101"), itemInfo.times);
            }
            else
            {
                redObj.SetActive(false);
                buytimesLabel.text = string.Empty;
            }

            if (itemInfo.res_type != null)
            {
                // Only the first diamond entry is shown, as the table's goods value plus its bonus
                // count, e.g. 300 + 30.
                for (int i = 0; i < itemInfo.res_type.Count; i++)
                {
                    if (itemInfo.res_type[i] == Game.DIAMOND)
                    {
                        dimonLabel.text = tableItem.goods + " + " + itemInfo.res_cnt[i];
                        break;
                    }
                }
            }

            int up = 0;
            if (itemInfo.res_type != null)
            {
                // up marks where item slots start: one less than the resource-type count. With
                // three resource types, one of them diamond, up is 2. The two other resources fill
                // slots 0 and 1 through j, and items begin at slot 2.
                up = itemInfo.res_type.Count - 1;
                int j = 0;
                for (int i = 0; i < itemInfo.res_type.Count; i++)
                {
                    if (itemInfo.res_type[i] != Game.DIAMOND)
                    {
                        // The slot made visible and the sprite and count written all use slot j.
                        iconList[j].gameObject.SetActive(true);
                        string countStr = "x" + Common.GetNumberText(itemInfo.res_cnt[i]);
                        if (itemInfo.res_type[i] == Game.JUNXU)
                        {
                            iconList[j].spriteName = "13001";
                            countList[j].text = countStr;
                        }
                        else if (itemInfo.res_type[i] == Game.IRON)
                        {
                            iconList[j].spriteName = "13002";
                            countList[j].text = countStr;
                        }
                        else if (itemInfo.res_type[i] == Game.DIAMOND)
                        {
                            iconList[j].spriteName = "13003";
                            countList[j].text = countStr;
                        }
                        else if (itemInfo.res_type[i] == Game.GOLD)
                        {
                            iconList[j].spriteName = "13004";
                            countList[j].text = countStr;
                        }
                        else if (itemInfo.res_type[i] == Game.OIL)
                        {
                            iconList[j].spriteName = "13005";
                            countList[j].text = countStr;
                        }
                        else if (itemInfo.res_type[i] == Game.SECTION)
                        {
                            iconList[j].spriteName = "13007";
                            countList[j].text = countStr;
                        }
                        else if (itemInfo.res_type[i] == Game.GOUPAI)
                        {
                            iconList[j].spriteName = "13009";
                            countList[j].text = countStr;
                        }
                        else if (itemInfo.res_type[i] == Game.SCIENCEPOINT)
                        {
                            iconList[j].spriteName = "13010";
                            countList[j].text = countStr;
                        }
                        else if (itemInfo.res_type[i] == Game.XIANGYAN)
                        {
                            iconList[j].spriteName = "13011";
                            countList[j].text = countStr;
                        }
                        else if (itemInfo.res_type[i] == Game.GROUPMONEY)
                        {
                            iconList[j].spriteName = "13012";
                            countList[j].text = countStr;
                        }
                        // The slot object is named after the resource type plus
                        // ItemData.RESITEMID, and the same id is registered with Tips.
                        iconList[j].name = (itemInfo.res_type[i]+ItemData.RESITEMID).ToString();
                        Tips.GetInstance().Register((itemInfo.res_type[i] + ItemData.RESITEMID).ToString());
                        j++;
                    }
                }
            }
            if (itemInfo.item_id != null && itemInfo.item_id.Count >= 0)
            {
                for (int i = 0; i < itemInfo.item_id.Count; i++)
                {
                    // The check uses the total item count, not i. With up at 2, one item is shown,
                    // while two or more items show none.
                    if (itemInfo.item_id.Count + up < 4)
                    {
                        iconList[i + up].gameObject.SetActive(true);
                        ItemInfo item = new ItemInfo();
                        Table.GetItemInfo(itemInfo.item_id[i], out item);
                        // Sprite, count and name all use slot i + up, and the icon and ID come
                        // from the item's table row.
                        iconList[i+up].spriteName = item.Icon.ToString();
                        countList[i+up].text = "x" + itemInfo.item_cnt[i];
                        iconList[i+up].name = item.ID.ToString();
                        Tips.GetInstance().Register(item.ID.ToString());
                    }
                }
            }
        }
    }
    public void GoToCHongZhi()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // When IsCanBuy holds, SingnKingAnchor is called before the VIP anchor is shown.
        if (IsCanBuy)
        {
            MainUI.GetInstance().mainScene.SingnKingAnchor();
            MainUI.GetInstance().mainScene.ShowVipAnchor();
        }
    }
}
