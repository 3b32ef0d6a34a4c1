/*
 * Drives one day cell of a sign-in grid. ShowItemInfo fills the cell from an activity entry and
 * records whether it may be claimed, and GetItem turns that state into a reward request when the
 * cell is clicked. A type 1 cell either requests today's reward or, for a BuQian cell, first
 * checks the diamond price and asks for confirmation through a message box that names Buy on this
 * object. A type 8 cell requests its own ID. Every request goes through
 * SendReceiveActivityRewardRequest right after Common.ShowConnectUI, using the id, type and tag
 * stored by ShowItemInfo.
 */
using UnityEngine;
using System;

//签到按钮
public class NewContinuItem : MonoBehaviour
{
    /// <summary>
    /// Taken from the entry's id. A type 1 BuQian click looks up ID - 1, while type 8 clicks and
    /// Buy send the id as it is.
    /// </summary>
    int id;//变化签到的id为服务器的天数有关
    int type;
    /// <summary>
    /// Tag handed in by the list; Buy sends it back as the request's third argument.
    /// </summary>
    int iIag;//标识
    /// <summary>
    /// False once the entry is received. Otherwise it is true only when the caller passed isCheck
    /// or isBuQian, and GetItem does nothing while it is false.
    /// </summary>
    bool canGet;//能否领取
    /// <summary>
    /// Selects the BuQian branch of GetItem for type 1 cells.
    /// </summary>
    bool isBuqian;
    int buQianTimes;
    public UILabel countLabel;
    public GameObject get;
    /// <summary>
    /// Reward icon; its GameObject name is set to the same id string that is registered with Tips.
    /// </summary>
    public UISprite sprite;
    /// <summary>
    /// Hidden on every ShowItemInfo call, so the list must call CheckAdmin afterwards to show it.
    /// </summary>
    public UISpriteAnimation spriteAdm;
    public UILabel dayCount;
    public UILabel canBuqian;

    public int TAG
    {
        get
        {
            return iIag;
        }
    }

    public int ID
    {
        get
        {
            return id;
        }
    }

    public int TYPE
    {
        get
        {
            return type;
        }
    }

    bool CanGet
    {
        get
        {
            return canGet;
        }
    }

    bool IsBuQian
    {
        get
        {
            return isBuqian;
        }
    }

    int BuQianTimes
    {
        get
        {
            return buQianTimes;
        }
    }

    public void ShowItemInfo(ActivitInfo temp, int typeTemp, int tag, int buQianTime, bool isCheck = false, bool isBuQian = false)
    {
        buQianTimes = buQianTime;
        dayCount.text = string.Format(GameLangrage.GetCharactor("1075"), temp.id);
        if (isBuQian)
        {
            isBuqian = true;
            canBuqian.text = GameLangrage.GetCharactor("1235");
            canBuqian.gameObject.SetActive(true);
        }
        else
        {
            isBuqian = false;
            canBuqian.gameObject.SetActive(false);
        }
        id = temp.id;
        type = typeTemp;
        iIag = tag;
        // A received entry shows the get marker and can never be claimed, whatever isCheck or
        // isBuQian say.
        if (temp.received)
        {
            canGet = false;
            get.SetActive(true);
        }
        else
        {
            if (isCheck || isBuqian) canGet = true;
            else canGet = false;
            get.SetActive(false);
        }
        spriteAdm.gameObject.SetActive(false);
        // Only the first reward is shown. resItems are read only when items is null, so an empty
        // non-null items list leaves the icon and count from the previous call.
        if (temp.reward.items != null)
        {
            if (temp.reward.items.Count > 0)
            {
                sprite.spriteName = temp.reward.items[0].icon.ToString();
                sprite.gameObject.name = temp.reward.items[0].id.ToString();
                countLabel.text = "x" + temp.reward.items[0].count.ToString();
                // Tips are registered only for plain cells, not for today's cell or BuQian cells.
                if (!isCheck && !isBuQian)
                    Tips.GetInstance().Register(temp.reward.items[0].id.ToString());
            }
        }
        else
        {
            if (temp.reward.resItems != null)
            {
                if (temp.reward.resItems.Count > 0)
                {
                    string countTempS = "x" + Common.GetNumberText(temp.reward.resItems[0].count, true);
                    // Sprite and object names are offsets of the resource type; for example, type
                    // 5 gives sprite "13005" and name "41990005".
                    sprite.spriteName = (13000 + temp.reward.resItems[0].type).ToString();
                    sprite.gameObject.name = (41990000 + temp.reward.resItems[0].type).ToString();
                    countLabel.text = countTempS;
                    // Unlike the items path, this registration is also skipped for received
                    // entries.
                    if (!isCheck && !isBuQian && !temp.received)
                        Tips.GetInstance().Register((41990000 + temp.reward.resItems[0].type).ToString());
                }
            }
        }
    }


    //显示动画
    public void CheckAdmin(bool isShow)
    {
        spriteAdm.gameObject.SetActive(isShow);
    }

    public void GetItem()
    {
        if (CanGet)
        {
            if (TYPE == 1)
            {
                // The sound plays before any check, so it is heard even when nothing is sent.
                if (IsBuQian == true)//补签
                {
                    AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
                    // The entry looked up with ID - 1 must have an id above zero and be received;
                    // otherwise the click does nothing more.
                    ActivitInfo temp = ActivityData.GetInstance().GetActivityInfo(1, ID - 1);
                    if (temp.id > 0 && temp.received)
                    {
                        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(1);
                        // The affordability check uses the price for replenishTime + 1, while the
                        // prompt text shows the price for now_replenishTime. A price of zero or
                        // less shows message 1241 instead.
                        int buQianPrice = Table.GetBuQainDimonPrice(info.replenishTime + 1);
                        if (buQianPrice > 0)
                        {

                            int buQianPrice1 = Table.GetBuQainDimonPrice(info.now_replenishTime);
                            if (GameData.GetInstance().Diamond >= buQianPrice)
                            {
                                // No request is sent here. The box is given "Buy" and this
                                // GameObject; Buy is the method below that sends the request.
                                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "Buy", gameObject, string.Format(GameLangrage.GetCharactor("1239"), buQianPrice1));
                                return;
                            }
                            else
                            {
                                Message.ShowMessage(GameLangrage.GetCharactor("1332"));
                                return;
                            }
                        }
                        else
                        {
                            Message.ShowMessage(GameLangrage.GetCharactor("1241"));
                            return;
                        }
                    }
                }
                else //签到
                {
                    // A plain sign-in claims the first unsigned entry from GetFirstNoSign, not
                    // this cell's ID.
                    ActivityDataInfo loadShowList = ActivityData.GetInstance().GetLoadShowList(1);
                    long serTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
                    System.DateTime serDateTime = ActivityData.GetInstance().ConvertLongDateTime(serTime);
                    // lastRecvDay is divided by 1000 before conversion, while the server time is
                    // passed unscaled.
                    System.DateTime localDateTime = ActivityData.GetInstance().ConvertLongDateTime(loadShowList.lastRecvDay / 1000);
                    int firstNoSing = ActivityData.GetInstance().GetFirstNoSign();
                    ActivitInfo info = ActivityData.GetInstance().GetActivityInfo(loadShowList.type, firstNoSing);
                    if (!info.received)
                    {
                        // A request goes out only when the server year is greater, or else the
                        // month is greater, or else the day is greater than the last receive date.
                        // For example, a last receive on day 5 and a server day 6 in the same
                        // month sends a request; server day 5 again sends nothing.
                        if (serDateTime.Year > localDateTime.Year)
                        {

                            //发送领取
                            AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
                            Common.ShowConnectUI();
                            GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(loadShowList.type, firstNoSing, loadShowList.tag);
                        }
                        else
                        {
                            if (serDateTime.Month > localDateTime.Month)
                            {
                                //发送领取
                                AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
                                Common.ShowConnectUI();
                                GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(loadShowList.type, firstNoSing, loadShowList.tag);
                            }
                            else
                            {
                                if (serDateTime.Day > localDateTime.Day)
                                {
                                    //发送领取
                                    AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
                                    Common.ShowConnectUI();
                                    GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(loadShowList.type, firstNoSing, loadShowList.tag);
                                }
                            }
                        }
                    }
                }
            }
            else if (TYPE == 8)
            {
                // Type 8 cells follow the same date rule as a plain sign-in, but they claim the
                // entry with this cell's ID.
                ActivityDataInfo loadShowList = ActivityData.GetInstance().GetLoadShowList(8);
                long serTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
                System.DateTime serDateTime = ActivityData.GetInstance().ConvertLongDateTime(serTime);
                System.DateTime localDateTime = ActivityData.GetInstance().ConvertLongDateTime(loadShowList.lastRecvDay / 1000);
                ActivitInfo info = ActivityData.GetInstance().GetActivityInfo(loadShowList.type, ID);
                if (!info.received)
                {
                    if (serDateTime.Year > localDateTime.Year)
                    {

                        //发送领取
                        AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
                        Common.ShowConnectUI();
                        GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(loadShowList.type, ID, loadShowList.tag);
                    }
                    else
                    {
                        if (serDateTime.Month > localDateTime.Month)
                        {
                            //发送领取
                            AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
                            Common.ShowConnectUI();
                            GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(loadShowList.type, ID, loadShowList.tag);
                        }
                        else
                        {
                            if (serDateTime.Day > localDateTime.Day)
                            {
                                //发送领取
                                AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
                                Common.ShowConnectUI();
                                GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(loadShowList.type, ID, loadShowList.tag);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// //购买补签
    /// </summary>
    public void Buy()
    {
        //发送补签信息
        Common.ShowConnectUI();
        // Sends the stored type, id and tag with no price or date check. GetItem checks the
        // diamonds before it shows the confirm box.
        GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(TYPE, ID, TAG);

    }
}
