/*
 * Shows one recharge-reward entry and handles its claim button. ShowItem stores the id, type and
 * tag for later. outString builds the date text and also sets the button's label and enabled state
 * by comparing GetNowTimeTOInt with the entry's times, which are read as packed integers. An end
 * time of 0 marks a single-day entry. GetPayInRece re-reads the entry and applies its own checks
 * before sending the request.
 */
using UnityEngine;

public class PayBackItem : MonoBehaviour
{
    public UILabel btnLabel;


    public UIButton payOrGBtn;

    public UILabel title;

    public UILabel time;

    public UILabel content;

    //标识
    int tagPay;
    int typePay;
    int idTemp;

    int TagPay
	{
		get
		{
			return tagPay;
		}
	}

    int TypePay
    {
        get
        {
            return typePay;
        }
    }

    int IdTemp
    {
        get
        {
            return idTemp;
        }
    }

    public void ShowItem(ActivitInfo info, int type, int tag)
    {
        idTemp = info.id;
        tagPay = tag;
        typePay = type;
        title.text = info.title;
        // outString also sets btnLabel and payOrGBtn, so it must run for the button to match the
        // entry.
        string tempStr = outString(info.startTime, info.endTime, info);
        time.text = tempStr;
        content.text = "[ffff00]【" + GameLangrage.GetCharactor("775") + "】：[ffffff]" + info.content;
    }

    /// <summary>
    /// startTime and endTime are packed as the part above the last four digits, then two month
    /// digits, then two day digits. For example, 1230107 gives 123, month 01 and day 07, with month
    /// and day padded to two digits.
    /// </summary>
    private string outString(long startTime, long endTime, ActivitInfo info)
    {
        string StrTemp = string.Empty;
        // An endTime of 0 shows only the start, and the button depends on now compared with
        // startTime. After it, the button shows 768 and is enabled only if recharged; when equal,
        // it shows 776 and is enabled; before it, it shows 787 and is disabled.
        if (endTime == 0)
        {
            //处理开始时间
            long date = startTime / 10000;
            long month = (startTime % 10000) / 100;
            long day = (startTime % 10000) % 100;
            string monthStr = string.Empty;
            string dayStr = string.Empty;
            if (month < 10)
            {
                monthStr = "0" + month.ToString();
            }
            else
            {
                monthStr = month.ToString();
            }
            if (day < 10)
            {
                dayStr = "0" + day.ToString();
            }
            else
            {
                dayStr = day.ToString();
            }
            StrTemp = "[ffff00]【" + GameLangrage.GetCharactor("774") + "】：[ffffff]" + date.ToString() + GameLangrage.GetCharactor("784") + monthStr + GameLangrage.GetCharactor("785") + dayStr + GameLangrage.GetCharactor("244");
            long nowTime = ActivityData.GetInstance().GetNowTimeTOInt();
            if (nowTime > startTime)
            {
                btnLabel.text = GameLangrage.GetCharactor("768");
                if (info.recharged)
                {
                    payOrGBtn.isEnabled = true;
                }
                else
                {
                    payOrGBtn.isEnabled = false;
                }
            }
            else if (nowTime == startTime)
            {
                payOrGBtn.isEnabled = true;
                btnLabel.text = GameLangrage.GetCharactor("776");
            }
            else
            {
                btnLabel.text = GameLangrage.GetCharactor("787");
                payOrGBtn.isEnabled = false;
            }
        }
        else
        {
            //处理开始时间
            long date = startTime / 10000;
            long month = (startTime % 10000) / 100;
            long day = (startTime % 10000) % 100;
            string monthStr = string.Empty;
            string dayStr = string.Empty;
            if (month < 10)
            {
                monthStr = "0" + month.ToString();
            }
            else
            {
                monthStr = month.ToString();
            }
            if (day < 10)
            {
                dayStr = "0" + day.ToString();
            }
            else
            {
                dayStr = day.ToString();
            }
            long endDate = endTime / 10000;
            long endMonth = (endTime % 10000) / 100;
            long endDay = (endTime % 10000) % 100;
            string endDateStr = string.Empty;
            string endMonthStr = string.Empty;
            string endDayStr = string.Empty;
            if (endMonth < 10)
            {
                endMonthStr = "0" + endMonth.ToString();
            }
            else
            {
                endMonthStr = endMonth.ToString();
            }
            if (endDay < 10)
            {
                endDayStr = "0" + endDay.ToString();
            }
            else
            {
                endDayStr = endDay.ToString();
            }
            // The end's leading part is left out when it equals the start's, so only the month and
            // day follow.
            if (endDate == date)
            {
                endDateStr = string.Empty;
            }
            else
            {
                endDateStr += endDate.ToString() + GameLangrage.GetCharactor("784");
            }
            StrTemp = "[ffff00]【" + GameLangrage.GetCharactor("774") + "】：[ffffff]" + date.ToString() + GameLangrage.GetCharactor("784") + monthStr + GameLangrage.GetCharactor("785") + dayStr + GameLangrage.GetCharactor("244") + GameLangrage.GetCharactor("786") + endDateStr + endMonthStr + GameLangrage.GetCharactor("785") + endDayStr + GameLangrage.GetCharactor("244");
            int nowTime = ActivityData.GetInstance().GetNowTimeTOInt();
            // For a range, after endTime the button shows 768 and is enabled only if recharged.
            // From startTime through endTime it shows 776 and is enabled, and before startTime it
            // shows 787 and is disabled.
            if (nowTime > endTime)
            {
                btnLabel.text = GameLangrage.GetCharactor("768");
                if (info.recharged)
                {
                    payOrGBtn.isEnabled = true;
                }
                else
                {
                    payOrGBtn.isEnabled = false;
                }
            }
            else if (nowTime >= startTime)
            {
                btnLabel.text = GameLangrage.GetCharactor("776");
                payOrGBtn.isEnabled = true;
            }
            else
            {
                btnLabel.text = GameLangrage.GetCharactor("787");
                payOrGBtn.isEnabled = false;
            }
        }
        return StrTemp;
    }

    public void GetPayInRece()
    {
        // Re-reads the entry by the stored type and id instead of using the one passed to
        // ShowItem; a null result does nothing.
        ActivitInfo temp = ActivityData.GetInstance().GetActivityInfo(typePay, IdTemp);
        if (temp != null)
        {
            long timeTemp = ActivityData.GetInstance().GetNowTimeTOInt();
            // A single-day entry is sent only after its start day, when recharged and not yet
            // received; each failing check shows its own message.
            if (temp.endTime == 0)
            {
                if (timeTemp > temp.startTime)
                {
                    if (temp.recharged)
                    {
                        if (!temp.received)
                        {
                            Common.ShowConnectUI();
                            GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(TypePay, IdTemp, TagPay);
                        }
                        else
                        {
                            Message.ShowMessage(GameLangrage.GetCharactor("780"));
                        }
                    }
                    else
                    {
                        Message.ShowMessage(GameLangrage.GetCharactor("782"));
                    }
                }
                else
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("1332"));
                }
            }
            else
            {
                // A range entry only compares now with endTime before sending.
                if (timeTemp > temp.endTime)
                {
                    Common.ShowConnectUI();
                    GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(TypePay, IdTemp, TagPay);
                }
                else
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("1332"));
                }
            }
        }
    }
}
