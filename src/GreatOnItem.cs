/*
 * Fills one row of a level-gated reward list. ShowItem puts resource rewards and then item rewards
 * into up to four icon slots and sets the button from claim state and player level. It also stores
 * the id, type, tag and level that GetReceive later sends in the claim request.
 */
using UnityEngine;
using System.Collections.Generic;

public class GreatOnItem : MonoBehaviour
{
    public UILabel btnLabel;
    public UILabel greatGetOn;
    public UIButton GetOnBtn;
    int id;
    int type;
    int level;
    int Tag;
    /// <summary>
    /// Slot i pairs spriteList[i] with labelsList[i]. Items are capped at index 3, but resources
    /// are not.
    /// </summary>
    public List<UISprite> spriteList = new List<UISprite>();
    public List<UILabel> labelsList = new List<UILabel>();

    public int ID
    {
        get { return id; }
    }
    public int TYPE
    {
        get { return type; }
    }
    public int Level
    {
        get { return level; }
    }
    public int TAG
    {
        get { return Tag; }
    }
    /// <summary>
    /// 显示条目
    /// </summary>
    public void ShowItem(ActivitInfo temp,int typeTemp,int tag)
    {
        // GetReceive sends these stored values, so ShowItem must run before the button is used.
        id = temp.id; type = typeTemp; Tag = tag; level = temp.level;
        greatGetOn.text = string.Format(GameLangrage.GetCharactor("777"), temp.level);

        for (int i = 0; i < spriteList.Count; i++)
        {
            spriteList[i].gameObject.SetActive(false);
        }

        //显示资源
        int resCount = 0;
        if (temp.reward.resItems != null)
        {
            int resIDTemp;
            int resIcon;
            for (int i = 0; i < temp.reward.resItems.Count; i++)
            {
                ActivityData.GetInstance().GetResType(temp.reward.resItems[i].type, out resIDTemp, out resIcon);
                spriteList[i].gameObject.SetActive(true);
                spriteList[i].gameObject.name = resIDTemp.ToString();
                spriteList[i].spriteName = resIcon.ToString();
                labelsList[i].text = "x" + temp.reward.resItems[i].count.ToString();
                Tips.GetInstance().Register(resIDTemp.ToString());
            }
            resCount = temp.reward.resItems.Count;
        }
        else
        {
            resCount = 0;
        }
        if (temp.reward.items != null)
        {
            for (int i = 0; i < temp.reward.items.Count; i++)
            {
                // Items follow the resources. With 3 resources and 2 items, the first item lands
                // in slot 3 and the second, at index 4, is skipped.
                int tempIndex = i + resCount;
                if (tempIndex < 4)
                {
                    spriteList[tempIndex].gameObject.SetActive(true);
                    spriteList[tempIndex].spriteName = temp.reward.items[i].icon.ToString();
                    spriteList[tempIndex].gameObject.name = temp.reward.items[i].id.ToString();
                    labelsList[tempIndex].text = "x" + temp.reward.items[i].count.ToString();
                    Tips.GetInstance().Register(temp.reward.items[i].id.ToString());
                }
            }
        }
        // The button is enabled only for an unclaimed row whose required level the player has
        // reached. Claimed rows show key 780 and stay disabled.
        if (temp.received)
        {
            btnLabel.text = GameLangrage.GetCharactor("780");
            GetOnBtn.isEnabled = false;
        }
        else
        {
            btnLabel.text = GameLangrage.GetCharactor("768");
            if (GameData.GetInstance().Level >= temp.level)
            {
                GetOnBtn.isEnabled = true;
            }
            else
            {
                GetOnBtn.isEnabled = false;
            }
        }
    }
    /// <summary>
    /// 处理领取请求
    /// </summary>
    public void GetReceive()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // The level is checked again at click time. The claim state is not checked here and is
        // covered only by the disabled button.
        if (GameData.GetInstance().Level >= level)
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(TYPE, ID, TAG);
        }
    }
}
