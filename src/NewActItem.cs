/*
 * Shows one tier of a threshold activity (total pay, total consume, fight power or goods
 * collection) and sends its claim. ShowItem stores the request id, type, level and tag, writes a
 * progress text and bar sprite for the type, and places reward icons into up to four slots. It
 * enables the button only when the reward is unclaimed and the type's threshold is met. GetReward
 * sends each known type to its own handler. Each handler looks up the current ActivitInfo by TYPE
 * and ID, checks the same threshold again, and only then sends the receive request with TAG.
 */
using UnityEngine;
using System.Collections.Generic;
public class NewActItem : MonoBehaviour
{
    public UILabel btnLabel;
    public UILabel achiveLabel;
    public UIButton GetOnBtn;
    public UISprite tiaoSprite;
    public List<UISprite> spriteList = new List<UISprite>();
    public List<UILabel> labelsList = new List<UILabel>();

    int id;      //请求ID
    int type;     //请求类型
    int level;

    /// <summary>
    /// Sent with every receive request so the reply can be matched to this tier.
    /// </summary>
    int Tag;  //请求包的TAG 

    public int ID { get { return id; } }
    public int TYPE { get { return type; } }
    public int Level { get { return level; } }
    public int TAG { get { return Tag; } }

    public void ShowItem(ActivitInfo temp, int typeTemp, int tag)
    {
        id = temp.id;
        type = typeTemp;
        Tag = tag;
        level = temp.level;
        // For a type outside these four, the progress label and bar sprite keep their previous
        // values.
        if (typeTemp == (int)ACTIVITYTYPE.ACTIVITYTYPE_TOTALPAY)
        {
            achiveLabel.text = string.Format(GameLangrage.GetCharactor("1143"), temp.countDiomon);
            tiaoSprite.spriteName = "sj_tiao-";

        }
        else if (typeTemp == (int)ACTIVITYTYPE.ACTIVITYTYPE_TOTALCUNSUME)
        {
            achiveLabel.text = string.Format(GameLangrage.GetCharactor("1231"), temp.consumeDimon);
            tiaoSprite.spriteName = "sj_tiao_b";

        }
        else if (typeTemp == (int)ACTIVITYTYPE.ACTIVITYTYPE_FIGHTPOWER)
        {
            achiveLabel.text = string.Format(GameLangrage.GetCharactor("1268"), temp.fightPower);
            tiaoSprite.spriteName = "sj_tiao-";

        }
        else if (typeTemp == (int)ACTIVITYTYPE.ACTIVITYTYPE_COLLECT_GOODS)
        {
            ItemInfo mInfo = new ItemInfo();
            // An ID above zero means the item was found. The text then gives its name and the
            // progress as now_collect/collect_cnt, such as 3/10.
            Table.GetItemInfo(temp.collect_id, out mInfo);
            if (mInfo.ID > 0)
            {
                achiveLabel.text = string.Format(GameLangrage.GetCharactor("1269"), mInfo.ItemName) + " " + GameLangrage.GetCharactor("227") + temp.now_collect + "/" + temp.collect_cnt;
                tiaoSprite.spriteName = "sj_tiao_b";
            }
            else
            {
                achiveLabel.text = string.Empty;
                tiaoSprite.spriteName = "sj_tiao_b";
            }

        }

        // A reused row can still show slots from an earlier call, so every slot is hidden first.
        // Only the slots filled below are turned back on.
        for (int i = 0; i < spriteList.Count; i++)
        {
            spriteList[i].gameObject.SetActive(false);
        }

        //显示奖励
        int counts = 0;
        if (temp.reward.resItems != null)
        {
            for (int i = 0; i < temp.reward.resItems.Count && i < 4; i++)
            {
                int outType; int outUrl;
                ActivityData.GetInstance().GetResType(temp.reward.resItems[i].type, out outType, out outUrl);
                // Resource rewards take the first slots, at most four, as the item loop below.
                spriteList[i].gameObject.SetActive(true);
                spriteList[i].gameObject.name = outType.ToString();
                spriteList[i].spriteName = outUrl.ToString();
                labelsList[i].text = "x" + Common.GetNumberText(temp.reward.resItems[i].count);
                Tips.GetInstance().Register(outType.ToString());
            }
            // counts is the full resource count, even above four. With 5 resource rewards, every
            // item index is 5 or higher, so no item is shown.
            counts = temp.reward.resItems.Count;
        }
        else
            counts = 0;
        if (temp.reward.items != null)
        {
            for (int i = 0; i < temp.reward.items.Count; i++)
            {
                int tempInt = i + counts;
                // With 1 resource reward and 2 items, the items take slots 1 and 2.
                if (tempInt < 4)
                {
                    spriteList[tempInt].gameObject.SetActive(true);
                    spriteList[tempInt].spriteName = temp.reward.items[i].icon.ToString();
                    spriteList[tempInt].gameObject.name = temp.reward.items[i].id.ToString();
                    labelsList[tempInt].text = "x" + temp.reward.items[i].count.ToString();
                    Tips.GetInstance().Register(temp.reward.items[i].id.ToString());
                }

            }
        }


        // A claimed tier shows the claimed text and stays disabled, whatever its type.
        if (temp.received)
        {
            btnLabel.text = GameLangrage.GetCharactor("780");
            GetOnBtn.isEnabled = false;
        }
        else
        {
            btnLabel.text = GameLangrage.GetCharactor("768");
            if (TYPE == (int)ACTIVITYTYPE.ACTIVITYTYPE_TOTALPAY)
            {
                // Total pay is checked against the player-wide recharged diamonds from
                // ChongZhiData, not a value carried on temp.
                if (ChongZhiData.GetInstance().rechargeDiamond >= temp.countDiomon)
                {
                    GetOnBtn.isEnabled = temp.received ? false : true;
                }
                else
                    GetOnBtn.isEnabled = false;

            }
            else if (TYPE == (int)ACTIVITYTYPE.ACTIVITYTYPE_TOTALCUNSUME)
            {
                // Consumption progress comes from temp itself (nowDimon).
                if (temp.nowDimon >= temp.consumeDimon)
                {
                    GetOnBtn.isEnabled = temp.received ? false : true;
                }
                else
                    GetOnBtn.isEnabled = false;

            }
            else if (TYPE == (int)ACTIVITYTYPE.ACTIVITYTYPE_FIGHTPOWER)
            {
                // Fight power is read from ActivityData, so it reflects the player's value when
                // this row was drawn.
                if (ActivityData.GetInstance().FightPower >= temp.fightPower)
                {
                    GetOnBtn.isEnabled = temp.received ? false : true;
                }
                else
                    GetOnBtn.isEnabled = false;

            }
            else if (TYPE == (int)ACTIVITYTYPE.ACTIVITYTYPE_COLLECT_GOODS)
            {
                // A goods tier becomes claimable once the collected count reaches the target
                // count.
                if (temp.now_collect >= temp.collect_cnt)
                {
                    GetOnBtn.isEnabled = temp.received ? false : true;
                }
                else GetOnBtn.isEnabled = false;
            }
        }



    }

    /// <summary>
    /// Chooses the claim handler from the type stored by ShowItem. Any other type does nothing.
    /// </summary>
    public void GetReward()
    {

        if (TYPE == (int)ACTIVITYTYPE.ACTIVITYTYPE_TOTALPAY)
        {
            GetRePayCount();
        }
        else if (TYPE == (int)ACTIVITYTYPE.ACTIVITYTYPE_TOTALCUNSUME)
        {
            GetReConsumDimaon();
        }
        else if (TYPE == (int)ACTIVITYTYPE.ACTIVITYTYPE_FIGHTPOWER)
        {
            GetFightPower();
        }
        else if (TYPE == (int)ACTIVITYTYPE.ACTIVITYTYPE_COLLECT_GOODS)
        {
            GetShowJi();
        }
    }

    /// <summary>
    /// Claims a goods-collection tier.
    /// </summary>
    public void GetShowJi()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Reloads the tier by TYPE and ID so the check uses current data rather than the state
        // shown on screen. If the lookup returns null, nothing is sent.
        ActivitInfo temp = ActivityData.GetInstance().GetActivityInfo(TYPE, ID);
        if (temp != null)
        {
            if (temp.now_collect >= temp.collect_cnt)
            {
                // The request is sent only when the collected count still meets the target, after
                // the connecting UI appears.
                Common.ShowConnectUI();
                GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(TYPE, ID, TAG);
            }
        }
    }


    /// <summary>
    /// Claims a fight-power tier. It checks the current player fight power against the tier's
    /// requirement before sending.
    /// </summary>
    public void GetFightPower()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        ActivitInfo temp = ActivityData.GetInstance().GetActivityInfo(TYPE, ID);
        if (temp != null)
        {

            if (ActivityData.GetInstance().FightPower >= temp.fightPower)
            {
                Common.ShowConnectUI();
                GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(TYPE, ID, TAG);
            }
        }
    }


    /// <summary>
    /// Claims a total-consumption tier. It uses nowDimon from the reloaded tier, not the value
    /// shown on screen.
    /// </summary>
    public void GetReConsumDimaon()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        ActivitInfo temp = ActivityData.GetInstance().GetActivityInfo(TYPE, ID);
        if (temp != null)
        {
            if (temp.nowDimon >= temp.consumeDimon)
            {
                Common.ShowConnectUI();
                GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(TYPE, ID, TAG);
            }
        }
    }

    /// <summary>
    /// Claims a total-pay tier. It compares recharged diamonds from ChongZhiData with countDiomon
    /// from the reloaded tier.
    /// </summary>
    public void GetRePayCount()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        ActivitInfo temp = ActivityData.GetInstance().GetActivityInfo(TYPE, ID);
        if (temp != null)
        {
            if (ChongZhiData.GetInstance().rechargeDiamond >= temp.countDiomon)
            {
                Common.ShowConnectUI();
                GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(TYPE, ID, TAG);
            }
        }
    }
}
