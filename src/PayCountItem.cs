/*
 * Shows one recharge reward tier and sends its claim. ShowItem hides every icon slot, then fills
 * the slots in order with resource rewards followed by item rewards, registering each id with
 * Tips. It then enables the button only when the player's recharged diamonds reach the tier's
 * countDiomon and the tier is not yet received. GetReceive re-reads the entry by the stored type
 * and id and sends the request when the threshold is met.
 */
using UnityEngine;
using System.Collections.Generic;

public class PayCountItem : MonoBehaviour
{
    public UILabel countDays;

    /// <summary>
    /// Disabled for received entries; ShowItem enables it only when the recharge check passes.
    /// </summary>
    public UIButton button;
    //总共图标
    public UISprite dion;
    //总钻数
    public UILabel dimonLabel;
    //按钮
    public UILabel getBtnLabel;
    //道具列表
    public List<UISprite> iconList;
    //数量列表
    public List<UILabel> countLabelList;
    //匹配ID代表领取后天数
    int id;
    int type;
    int Tag;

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

    public int TAG
    {
        get
        {
            return Tag;
        }
    }


    public void ShowItem(ActivitInfo info, int typeTemp, int tag)
    {
        id = info.id;
        type = typeTemp;
        Tag = tag;
        // All slots are hidden first, so slots left over from a previous entry with more rewards
        // do not stay visible.
        for (int i = 0; i < iconList.Count; i++)
        {
            iconList[i].gameObject.SetActive(false);
        }
        // The tier's countDiomon is the value the button check compares with rechargeDiamond.
        countDays.text = string.Format(GameLangrage.GetCharactor("1143"), info.countDiomon);
        // A received entry disables the button here; the final check at the end of ShowItem sets
        // the state again either way.
        if (info.received)
        {
            button.isEnabled = false;
            getBtnLabel.text = GameLangrage.GetCharactor("608");
        }
        else
        {
            getBtnLabel.text = GameLangrage.GetCharactor("225");
        }

        // With a null reward, no slots are filled and all of them stay hidden.
        if (info.reward != null)
        {
            // Number of resource slots used; item rewards start at this index.
            int resCountTemp = 0;
            //先构建资源类型
            if (info.reward.resItems != null)
            {
                // A null or empty resItems list leaves resCountTemp at 0, so items start at slot
                // 0.
                if (info.reward.resItems.Count > 0)
                {
                    resCountTemp = info.reward.resItems.Count;
                    // Each resource type maps to a fixed sprite and object name; for example,
                    // Game.IRON gives "13002" and "41990002". Type 8 is matched by its literal
                    // value.
                    for (int i = 0; i < info.reward.resItems.Count; i++)
                    {
                        string countTempS = "x" + Common.GetNumberText(info.reward.resItems[i].count, true);
                        iconList[i].gameObject.SetActive(true);
                        if (info.reward.resItems[i].type == Game.JUNXU)
                        {
                            iconList[i].spriteName = "13001";
                            iconList[i].gameObject.name = "41990001";
                            Tips.GetInstance().Register("41990001");
                            countLabelList[i].text = countTempS;
                        }
                        else if (info.reward.resItems[i].type == Game.IRON)
                        {
                            iconList[i].spriteName = "13002";
                            iconList[i].gameObject.name = "41990002";
                            Tips.GetInstance().Register("41990002");
                            countLabelList[i].text = countTempS;
                        }
                        else if (info.reward.resItems[i].type == Game.DIAMOND)
                        {
                            iconList[i].spriteName = "13003";
                            iconList[i].gameObject.name = "41990003";
                            Tips.GetInstance().Register("41990003");
                            countLabelList[i].text = countTempS;
                        }
                        else if (info.reward.resItems[i].type == Game.GOLD)
                        {
                            iconList[i].spriteName = "13004";
                            iconList[i].gameObject.name = "41990004";
                            Tips.GetInstance().Register("41990004");
                            countLabelList[i].text = countTempS;
                        }
                        else if (info.reward.resItems[i].type == Game.OIL)
                        {
                            iconList[i].spriteName = "13005";
                            iconList[i].gameObject.name = "41990005";
                            Tips.GetInstance().Register("41990005");
                            countLabelList[i].text = countTempS;
                        }
                        else if (info.reward.resItems[i].type == Game.SECTION)
                        {
                            iconList[i].spriteName = "13007";
                            iconList[i].gameObject.name = "41990007";
                            Tips.GetInstance().Register("41990007");
                            countLabelList[i].text = countTempS;
                        }
                        else if (info.reward.resItems[i].type == 8)
                        {
                            iconList[i].spriteName = "13008";
                            iconList[i].gameObject.name = "41990008";
                            Tips.GetInstance().Register("41990008");
                            countLabelList[i].text = countTempS;
                        }
                        else if (info.reward.resItems[i].type == Game.GOUPAI)
                        {
                            iconList[i].spriteName = "13009";
                            iconList[i].gameObject.name = "41990009";
                            Tips.GetInstance().Register("41990009");
                            countLabelList[i].text = countTempS;
                        }
                        else if (info.reward.resItems[i].type == Game.SCIENCEPOINT)
                        {
                            iconList[i].spriteName = "13010";
                            iconList[i].gameObject.name = "41990010";
                            Tips.GetInstance().Register("41990010");
                            countLabelList[i].text = countTempS;
                        }
                        else if (info.reward.resItems[i].type == Game.XIANGYAN)
                        {
                            iconList[i].spriteName = "13011";
                            iconList[i].gameObject.name = "41990011";
                            Tips.GetInstance().Register("41990011");
                            countLabelList[i].text = countTempS;
                        }
                        else if (info.reward.resItems[i].type == Game.GROUPMONEY)
                        {
                            iconList[i].spriteName = "13012";
                            iconList[i].gameObject.name = "41990012";
                            Tips.GetInstance().Register("41990012");
                            countLabelList[i].text = countTempS;
                        }
                    }
                }
            }
            //构建道具类型
            if (info.reward.items != null)
            {
                // Items fill the slots after the resources: 2 resources and 3 items use slots 0
                // and 1, then slots 2 to 4, so iconList and countLabelList must hold at least
                // their sum.
                for (int i = 0; i < info.reward.items.Count; i++)
                {
                    iconList[i + resCountTemp].gameObject.SetActive(true);
                    iconList[i + resCountTemp].spriteName = info.reward.items[i].icon.ToString();
                    iconList[i + resCountTemp].gameObject.name = info.reward.items[i].id.ToString();
                    // Every shown reward, resource or item, is registered with Tips under the same
                    // string used to name the slot's GameObject.
                    Tips.GetInstance().Register(info.reward.items[i].id.ToString());
                    countLabelList[i + resCountTemp].text = "x" + info.reward.items[i].count.ToString();
                }
            }
        }
        

        //设置领取按钮状态
        if (ChongZhiData.GetInstance().rechargeDiamond >= info.countDiomon) button.isEnabled = !info.received;
        else button.isEnabled = false;

    }

    /// <summary>
    /// Plays the confirm sound first, then sends only if the re-read entry exists and
    /// rechargeDiamond is at least its countDiomon. For example, 500 recharged against a tier of
    /// 600 sends nothing.
    /// </summary>
    public void GetReceive()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        ActivitInfo info = ActivityData.GetInstance().GetActivityInfo(TYPE, ID);
        if (info != null && ChongZhiData.GetInstance().rechargeDiamond >= info.countDiomon)
        {
            Common.ShowConnectUI();
            GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(TYPE, ID, TAG);
        }
    }
}
