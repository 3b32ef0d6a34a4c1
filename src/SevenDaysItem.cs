/*
 * Shows one daily sign-in reward row and sends its claim. ShowItem records the activity id, type
 * and tag. It also sets the day label, the claim button state, and the icon and count of a single
 * reward. SendGetBtn compares the type-8 activity's last claim time with server time. It asks the
 * server for the reward only when the current time falls on a later calendar day.
 */
using UnityEngine;

public class SevenDaysItem : MonoBehaviour
{
    public UILabel alDaysLabel;
    public UISprite icon;
    public UILabel descLabel;
    public UILabel getBtnLabel;
    public UIButton btn;
    public UILabel countLabel;
    public UILabel countSignLabel;

    private int id = 0;
    private int type = 0;
    private int Tag = 0;
    public int ID { get { return id; } }
    public int TYPE { get { return type; } }
    public int TAG { get { return Tag; } }

    public void ShowItem(ActivitInfo temp, int typeTemp, int tag, int position, bool canGet = false)
    {
        id = temp.id;
        type = typeTemp;
        Tag = tag;
		countSignLabel.text = GameLangrage.GetCharactor ("1076");
        alDaysLabel.text = string.Format(GameLangrage.GetCharactor("1075"),position);
        // The button ends up enabled only when canGet is true and the reward has not been
        // received. Received rows also get the "608" label instead of "225".
        if (canGet)
        {
            btn.isEnabled = true;
        }
        else
        {
            btn.isEnabled = false;
        }
        if (temp.received)
        {
            btn.isEnabled = false;
            getBtnLabel.text = GameLangrage.GetCharactor("608");
        }
        else
        {
            getBtnLabel.text = GameLangrage.GetCharactor("225");
        }
        // Only the first reward is shown. A non-empty resource list takes priority. The item list
        // is used when the resource list is empty or null, and it must then hold at least one
        // entry.
        if (temp.reward != null)
        {
            if (temp.reward.resItems != null)
            {
                if (temp.reward.resItems.Count > 0)
                {
                    int type = 0;
                    string count = " ";
                    MailResItem mitem = temp.reward.resItems[0];
                    type = mitem.type;
                    count = Common.GetNumberText(temp.reward.resItems[0].count, true, false);
                    // Known resource types use sprite 13000 plus the type; a type value of 3 gives
                    // sprite 13003. Other types keep the previous sprite and count text but still
                    // get the renamed icon below.
                    if (type == Game.GOLD)
                    {
                        icon.spriteName = (13000 + Game.GOLD).ToString();
                        countLabel.text = "x" + count;
                    }
                    else if (type == Game.DIAMOND)
                    {
                        icon.spriteName = (13000 + Game.DIAMOND).ToString();
                        countLabel.text = "x" + count;
                    }
                    else if (type == Game.IRON)
                    {
                        icon.spriteName = (13000 + Game.IRON).ToString();
                        countLabel.text = "x" + count;
                    }
                    else if (type == Game.JUNXU)
                    {
                        icon.spriteName = (13000 + Game.JUNXU).ToString();
                        countLabel.text = "x" + count;
                    }
                    else if (type == Game.GOUPAI)
                    {
                        icon.spriteName = (13000 + Game.GOUPAI).ToString();
                        countLabel.text = "x" + count;
                    }
                    else if (type == Game.XIANGYAN)
                    {
                        icon.spriteName = (13000 + Game.XIANGYAN).ToString();
                        countLabel.text = "x" + count;
                    }
                    else if (type == Game.GROUPMONEY)
                    {
                        icon.spriteName = (13000 + Game.GROUPMONEY).ToString();
                        countLabel.text = "x" + count;
                    }
                    else if (type == Game.WISPE)
                    {
                        icon.spriteName = (13000 + Game.WISPE).ToString();
                        countLabel.text = "x" + count;
                    }
                    else if (type == Game.OIL)
                    {
                        icon.spriteName = (13000 + Game.OIL).ToString();
                        countLabel.text = "x" + count;
                    }
                    // The icon's name doubles as the tip key registered with Tips. It is 41990000
                    // plus the type, for example 41990003 for type 3; item rewards use the item id
                    // instead.
                    icon.name = (41990000 + type).ToString() ;			
   					Tips.GetInstance().Register(icon.name);
                }
                else if (temp.reward.items != null)
                {
                    icon.spriteName = temp.reward.items[0].icon.ToString();
                    countLabel.text = "x" + temp.reward.items[0].count.ToString();
                    icon.name = temp.reward.items[0].id.ToString();
   					Tips.GetInstance().Register(icon.name);
                }
            }
            else if (temp.reward.items != null)
            {
                icon.spriteName = temp.reward.items[0].icon.ToString();
                countLabel.text = "x" + temp.reward.items[0].count.ToString();
                icon.name = temp.reward.items[0].id.ToString();
   				Tips.GetInstance().Register(icon.name);
            }
        }
    }

    public void SendGetBtn()
    {
		AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
        //发送领取协议
        ActivityDataInfo temp = ActivityData.GetInstance().GetLoadShowList(8);
        long lastTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
        System.DateTime nowTime = ActivityData.GetInstance().ConvertLongDateTime(lastTime);
        // lastRecvDay is divided by 1000 before conversion, while the server time is converted
        // unchanged.
        System.DateTime lastTimeThis = ActivityData.GetInstance().ConvertLongDateTime(temp.lastRecvDay / 1000);
        ActivitInfo actyvi = ActivityData.GetInstance().GetActivityInfo(temp.type, ID);
        // Calendar fields are compared from the year down: a later year, else a later month, else
        // a later day allows the claim. For example, a last claim on day 20 of month 1 and a
        // current day 3 of month 2 sends the claim, because month 2 > 1 is tested before days. The
        // same day shows message 1080.
        if (!actyvi.received)
        {
            if (nowTime.Year > lastTimeThis.Year)
            {
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(temp.type, ID, temp.tag);
            }
            else if (nowTime.Month > lastTimeThis.Month)
            {
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(temp.type, ID, temp.tag);
            }
            else if (nowTime.Day > lastTimeThis.Day)
            {
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(temp.type, ID, temp.tag);
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1080"));
            }
        }
        else
        {
            // An already received reward shows the same message as a second attempt on the same
            // day.
            Message.ShowMessage(GameLangrage.GetCharactor("1080"));
        }
    }
}
