/*
 * Fills one month-card row from an ActivitInfo and then handles its button. ShowItem sets the
 * title from cardType, the description from the recharge table entry for product_id, and the
 * reward icons. It then compares server time with cardEndTime to choose claim mode (1) or buy mode
 * (2), storing the mode with the request id, type and tag. GetOrBuy reads those stored values, so
 * ShowItem must run first. UpDateAncor recomputes only the remaining-days label and the button
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
public class MonthCardItem : MonoBehaviour
{
    public UILabel contentLabel;
    public UILabel titleLabel;
    public UILabel dayLabel;
    public UILabel daysLabels;
    public UIButton btn;
    public UILabel btnLable;
    public List<UISprite> spriteList = new List<UISprite>();
    public List<UILabel> labelsList = new List<UILabel>();
    /// <summary>
    /// Mode used by GetOrBuy: 1 when the card is still running, 2 when it has ended. Before
    /// ShowItem it is 0, which GetOrBuy treats like buy mode.
    /// </summary>
    int buyorget;

    public int BuyOrGet { get { return buyorget; } }

    int id;      //请求ID
    int type;     //请求类型
    int iIag;

    public int TAG { get { return iIag; } }
    public int ID { get { return id; } }
    public int TYPE { get { return type; } }



    public void ShowItem(ActivitInfo temp, int itemType, int itemTag)
    {

        id = temp.id;
        type = itemType;

        iIag = itemTag;
        // cardType 1 picks one title text; any other value picks the other.
        if (temp.cardType == 1)
        {
            titleLabel.text = GameLangrage.GetCharactor("1271");
        }
        else titleLabel.text = GameLangrage.GetCharactor("1270");
        dayLabel.text = GameLangrage.GetCharactor("1272");
        ChongZhiTableItemData data = ChongZhiData.GetInstance().GetChongZhiTableitemData(temp.product_id);
        // An ID above zero means the table entry was found. Literal backslash-n pairs in desc2
        // become real line breaks.
        if (data.ID > 0)
        {
            string temps = Table.GetLanguageText(data.desc2);
            contentLabel.text = temps.Replace("\\n", "\n");
        }
        else
            contentLabel.text = string.Empty;

        //显示奖励
        int counts = 0;
        // Resource rewards fill slots from index 0. counts records how many there are, so item
        // rewards continue after them.
        if (temp.reward.resItems != null)
        {
            for (int i = 0; i < temp.reward.resItems.Count; i++)
            {
                int outType; int outUrl;
                ActivityData.GetInstance().GetResType(temp.reward.resItems[i].type, out outType, out outUrl);
                // The GameObject name and the Tips registration use the same type id string.
                spriteList[i].gameObject.name = outType.ToString();
                spriteList[i].spriteName = outUrl.ToString();
                labelsList[i].text = "x" + Common.GetNumberText(temp.reward.resItems[i].count);
                Tips.GetInstance().Register(outType.ToString());
            }
            counts = temp.reward.resItems.Count;
        }
        else
            counts = 0;
        if (temp.reward.items != null)
        {
            for (int i = 0; i < temp.reward.items.Count; i++)
            {
                int tempInt = i + counts;
                // Item slots stop at index 3. With 2 resource rewards and 3 items, items go to
                // slots 2 and 3, and the third item is dropped.
                if (tempInt < 4)
                {

                    spriteList[tempInt].spriteName = temp.reward.items[i].icon.ToString();
                    spriteList[tempInt].gameObject.name = temp.reward.items[i].id.ToString();
                    labelsList[tempInt].text = "x" + temp.reward.items[i].count.ToString();
                    Tips.GetInstance().Register(temp.reward.items[i].id.ToString());
                }

            }
        }
        long date = ClockTimerManager.GetInstance().GetCurrentServerTime();
        // The card timestamps are divided by 1000 to match the scale of the server-time value they
        // are compared with.
        long date2 = temp.cardEndTime / 1000;

        if (date < temp.cardEndTime / 1000)
        {
            buyorget = 1;
            btnLable.text = GameLangrage.GetCharactor("233");
            DateTime a1 = ActivityData.GetInstance().ConvertLongDateTime(date);
            DateTime c1 = ActivityData.GetInstance().ConvertLongDateTime(date2);
            // Remaining days are truncated, so 3.7 days shows as 3.
            int sum = (int)((c1 - a1).TotalDays);



            DateTime a2 = ActivityData.GetInstance().ConvertLongDateTime(date);
            DateTime b2 = ActivityData.GetInstance().ConvertLongDateTime(temp.cardLastRecvTime / 1000);
            // A claim already made on the same calendar day disables the button and counts today
            // as used. For example, 5 remaining days shows as 4.
            if (a2.Year == b2.Year && a2.Month == b2.Month && a2.Day == b2.Day)
            {
                btn.isEnabled = false;
                sum = sum - 1;
                btnLable.text = GameLangrage.GetCharactor("780");
            }
            else
            {
                btnLable.text = GameLangrage.GetCharactor("768");
                btn.isEnabled = true;
            }
            daysLabels.text = string.Format(GameLangrage.GetCharactor("1163"), sum);
        }
        else
        {

            // If the card has ended or was never bought, the button shows the table price with its
            // symbol, and the days shown are 0. data is read even when its ID was not above zero.
            buyorget = 2;
            btnLable.text = data.symbol + " " + data.price.ToString();
            btn.isEnabled = true;
            daysLabels.text = string.Format(GameLangrage.GetCharactor("1163"), 0);
        }



    }
    /// <summary>
    /// Repeats ShowItem's day count and same-day check but leaves buyorget unchanged. Whichever
    /// branch runs, the assignment after it leaves the button disabled.
    /// </summary>
    public void UpDateAncor(ActivitInfo temp)
    {
        long date = ClockTimerManager.GetInstance().GetCurrentServerTime();



        DateTime a = ActivityData.GetInstance().ConvertLongDateTime(date);

        DateTime b = ActivityData.GetInstance().ConvertLongDateTime(temp.cardEndTime / 1000);

        DateTime c = ActivityData.GetInstance().ConvertLongDateTime(temp.cardLastRecvTime / 1000);
        Debug.Log(c + ":" + a);
        int sum = (int)((b - a).TotalDays);
        if (a.Year == c.Year && a.Month == c.Month && a.Day == c.Day)
        {
            btn.isEnabled = false;
            sum = sum - 1;
            btnLable.text = GameLangrage.GetCharactor("780");
        }
        else
        {
            btnLable.text = GameLangrage.GetCharactor("768");
            btn.isEnabled = true;
        }
        btn.isEnabled = false;
        daysLabels.text = string.Format(GameLangrage.GetCharactor("1163"), sum);

    }


    /// <summary>
    /// In claim mode, sends the reward request using the values ShowItem stored. In any other mode,
    /// leaves the activity screen for the VIP screen.
    /// </summary>
    public void GetOrBuy()
    {
        if (BuyOrGet == 1)
        {
            // The connecting UI is shown before the request is sent.
            Common.ShowConnectUI();
            GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(TYPE, ID, TAG);//发送领取月卡
        }
        else
        {
            // Hides the activity anchor and turns the main camera back on before showing the VIP
            // anchor.
            MainUI.GetInstance().mainScene.activeAnchor.SetActive(false);
            MainUI.GetInstance().mainScene.EnableMainCamera(true);
            MainUI.GetInstance().mainScene.ShowVipAnchor();
        }
    }

}
