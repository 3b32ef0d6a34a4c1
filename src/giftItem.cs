/*
 * One gift pack card in the shop list. ShowItem fills the name, price, description, buy count,
 * countdown, banner texture and up to three reward slots from a GiftsItem and its recharge order.
 * While the pack has an end time, Update refreshes the countdown every second, and that refresh
 * also decides whether buying is allowed. ShowMoreInfor passes the pack id to the ShopData detail
 * callback. BuyItems starts payment through the SDK or shows a refusal message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class giftItem : MonoBehaviour
{
    public UILabel namelable;
    public UILabel timesLable;
    public UILabel titileLabel;
    public UILabel timeLabel;
    public UILabel dimonLabel;
    public UILabel persentLabel;
    public UILabel priceLabel;
    public UILabel titleLabel;
    public UILabel countenLabel;

    public UILabel moreLabel;

    public UIButton buyBtn;
    public List<UISprite> iconList;
    public List<UILabel> contentList;
    public List<UILabel> countList;
    public GameObject tiemObj;
    public UITexture uiTexture;
    public GameObject dimonObj;
    int buyTimes;
    int BuyTimes { get { return buyTimes; } }
    int index;
    int Index { get { return index; } }

    int type;
    int Type { get { return type; } }

    int itemId;
    public int ItemID { get { return itemId; } }
	
    long endTime;
    bool IsCanBuy { get { return isCanBuy; } }
    float elapseTime = 0f;

    private bool isCanShow;

    bool IsCanShow { get { return isCanShow; } }
    private bool isCanBuy = true;

    /// <summary>
    /// Only packs with a positive time run the countdown; each step waits until the summed
    /// RealTime.deltaTime reaches one second.
    /// </summary>
    void Update()
    {
        if (IsCanShow)
        {
            if (elapseTime >= 1f)
            {
                CanShowTimeAn();
                elapseTime = 0f;
            }
            else
            {
                elapseTime += RealTime.deltaTime;
            }
        }
    }
    public void ShowItem(GiftsItem iteminfo)
    {
        itemId = iteminfo.id;
        index = iteminfo.level;
        type = iteminfo.type;
        moreLabel.text = GameLangrage.GetCharactor("1140");
        ChongZhiTableItemData itemdata = ChongZhiData.GetInstance().GetOrderItem(iteminfo.id);
        // An order ID of 0 or less leaves the name, price, description and button as they were.
        if (itemdata.ID>0)
        {
            namelable.text = itemdata.name;
            priceLabel.text = itemdata.symbol + itemdata.price.ToString();
            // Language type 0 shows desc1 and desc2 directly; other languages look them up as keys
            // through Table.GetLanguageText. In both cases a literal backslash-n in desc2 becomes
            // a real line break.
            if ((int)GameLangrage.languageType == 0)
            {
                string downContent = itemdata.desc2.Replace("\\n", "\n");
                titleLabel.text = itemdata.desc1;              
                countenLabel.text = downContent;
            }
            else {
                string titles = Table.GetLanguageText(itemdata.desc1);
                string downContent = Table.GetLanguageText(itemdata.desc2);
                string rContent = downContent.Replace("\\n", "\n");

                titleLabel.text = titles;
                countenLabel.text = rContent;

            }
            // A running clock keyed by the pack id disables the button and replaces the price just
            // set with text 1161.
            if (ClockTimerManager.GetInstance().HasClock(iteminfo.id.ToString()))
            {
                buyBtn.isEnabled = false;
                priceLabel.text = GameLangrage.GetCharactor("1161");
            }
            else {
                priceLabel.text = itemdata.symbol+itemdata.price.ToString();
                buyBtn.isEnabled = true;

            }
            
        }
        
        if (iteminfo.time >0)
        {
            tiemObj.SetActive(true);
            isCanShow = true;
        }
        else
        {
            tiemObj.SetActive(false);
            isCanShow = false;
        }
        // endTime keeps the raw value; CanShowTimeAn divides it by 1000 before comparing it with
        // the server clock.
        endTime = iteminfo.time;
        titileLabel.text = iteminfo.label;
        // Buy count rule: above 0 shows the remaining count with text 1101 and allows buying; 0
        // blocks buying; a negative value allows buying with no count. While the countdown runs,
        // CanShowTimeAn overwrites isCanBuy from the time left.
        if (iteminfo.buyTiems > 0)
        {
            isCanBuy = true;
            timesLable.text = string.Format(GameLangrage.GetCharactor("1101"), iteminfo.buyTiems);
        }
        else if(iteminfo.buyTiems == 0)
        {
            timesLable.text = string.Empty;
            isCanBuy = false;
        }
        else
        {
            isCanBuy = true;
            timesLable.text = string.Empty;
        }
        if (iteminfo.res_type != null)
        {
            // The first diamond entry shows its amount at dimonObj and ends the scan. Each earlier
            // non-diamond hides dimonObj, so without a diamond it ends hidden, and an empty list
            // leaves it unchanged.
            for (int i = 0; i < iteminfo.res_type.Count; i++)
            {
                if (iteminfo.res_type[i] == Game.DIAMOND)
                {
                    dimonObj.SetActive(true);
                    dimonLabel.text = iteminfo.res_cnt[i].ToString();
                    break;
                }
                else
                {
                    dimonObj.SetActive(false);
                }
            }

        }
        // Banner choice: a funcType other than 1 always uses hd_05. With funcType 1, types 1 to 4
        // use hd_03, hd_04, hd_02 and hd_01, types 5 and 6 share hd_06, and any other type keeps
        // the current texture.
        if (iteminfo.funcType == 1)
        {
            if (iteminfo.type == 1)
            {
                Texture t = new Texture();
                t = Resources.Load("Art/UI/Shop/hd_03") as Texture;
                uiTexture.mainTexture = t;
            }
            else if (iteminfo.type == 2)
            {
                Texture t1 = new Texture();
                t1 = Resources.Load<Texture>("Art/UI/Shop/hd_04");
                uiTexture.mainTexture = t1;
            }
            else if (iteminfo.type == 3)
            {
                Texture t2 = new Texture();
                t2 = Resources.Load<Texture>("Art/UI/Shop/hd_02");
                uiTexture.mainTexture = t2;
            }
            else if (iteminfo.type == 4)
            {
                Texture t3 = new Texture();
                t3 = Resources.Load<Texture>("Art/UI/Shop/hd_01");
                uiTexture.mainTexture = t3;
            }
            else if (iteminfo.type == 5 || iteminfo.type == 6)
            {
                Texture t5 = new Texture();
                t5 = Resources.Load<Texture>("Art/UI/Shop/hd_06");
                uiTexture.mainTexture = t5;
            }
        }
        else
        {
            Texture t4 = new Texture();
            t4 = Resources.Load<Texture>("Art/UI/Shop/hd_05");
            uiTexture.mainTexture = t4;
        }
        if (iteminfo.itemid != null)
        {

            // Item slots 1 and 2 take itemid[0] and itemid[1]. With fewer than two items, both
            // slots keep their old content, and items past the second are not shown.
            if (iteminfo.itemid.Count >= 2)
            {
                for (int i = 1; i < 3; i++)
                {
                    ItemInfo info = new ItemInfo();
                    Table.GetItemInfo(iteminfo.itemid[i - 1], out info);
                    // iconList, contentList and countList each need at least three entries: slot 0
                    // for the resource, slots 1 and 2 for items.
                    iconList[i].spriteName = info.Icon.ToString();
                    contentList[i].text = info.ItemName;

                    // item_cnt is read at the same index as itemid, so it also needs at least two
                    // entries.
                    countList[i].text = "x" + iteminfo.item_cnt[i - 1].ToString();
                    // The icon's name and the string registered with Tips are the same item id.
                    iconList[i].name = iteminfo.itemid[i - 1].ToString();
                    Tips.GetInstance().Register(iteminfo.itemid[i - 1].ToString());
                }
            }

            // Resource slot 0 is filled only when itemid is not null, and only from the first
            // non-diamond resource, because the break after the chain ends the loop there. Its id
            // is the resource code plus ItemData.RESITEMID.
            if (iteminfo.res_type != null)
            {
                for (int i = 0; i < iteminfo.res_type.Count; i++)
                {
                    if (iteminfo.res_type[i] != Game.DIAMOND)
                    {
                        string countstr = "x" + Common.GetNumberText(iteminfo.res_cnt[i], true, false);
                        Tips.GetInstance().Register((iteminfo.res_type[i] + ItemData.RESITEMID).ToString());

                        iconList[0].name = (iteminfo.res_type[i] + ItemData.RESITEMID).ToString();
                        // A code without a branch still renames icon 0 and registers its tip, but
                        // leaves the slot's sprite, name and count unchanged.
                        if (iteminfo.res_type[i] == Game.JUNXU)
                        {
                            iconList[0].spriteName = "13001";
                            contentList[0].text = GameLangrage.GetCharactor("50").ToString();
                            countList[0].text = countstr;
                        }
                        else if (iteminfo.res_type[i] == Game.IRON)
                        {
                            iconList[0].spriteName = "13002";
                            contentList[0].text = GameLangrage.GetCharactor("49").ToString();
                            countList[0].text =  countstr;
                        }
                        else if (iteminfo.res_type[i] == Game.DIAMOND)
                        {
                            iconList[0].spriteName = "13003";
                            contentList[0].text = GameLangrage.GetCharactor("312").ToString();
                            countList[0].text = countstr;
                        }
                        else if (iteminfo.res_type[i] == Game.GOLD)
                        {
                            iconList[0].spriteName = "13004";
                            contentList[0].text = GameLangrage.GetCharactor("143").ToString();
                            countList[0].text = countstr;
                        }
                        else if (iteminfo.res_type[i] == Game.OIL)
                        {
                            iconList[0].spriteName = "13005";
                            contentList[0].text = GameLangrage.GetCharactor("254").ToString();
                            countList[0].text = countstr;
                        }
                        else if (iteminfo.res_type[i] == Game.SECTION)
                        {
                            iconList[0].spriteName = "13007";
                            contentList[0].text = GameLangrage.GetCharactor("357").ToString();
                            countList[0].text = countstr;
                        }
                        else if (iteminfo.res_type[i] == Game.GOUPAI)
                        {
                            iconList[0].spriteName = "13009";
                            contentList[0].text = GameLangrage.GetCharactor("478").ToString();
                            countList[0].text = countstr;
                        }
                        else if (iteminfo.res_type[i] == Game.SCIENCEPOINT)
                        {
                            iconList[0].spriteName = "13010";
                            contentList[0].text = GameLangrage.GetCharactor("394").ToString();
                            countList[0].text = countstr;
                        }
                        else if (iteminfo.res_type[i] == Game.XIANGYAN)
                        {
                            iconList[0].spriteName = "13011";
                            contentList[0].text = GameLangrage.GetCharactor("1016").ToString();
                            countList[0].text = countstr;
                        }
                        else if (iteminfo.res_type[i] == Game.GROUPMONEY)
                        {
                            iconList[0].spriteName = "13012";
                            contentList[0].text = GameLangrage.GetCharactor("559").ToString();
                            countList[0].text = countstr;
                        }
                        break;
                    }
                }

            }
        }
    }

    /// <summary>
    /// CanShowTime
    /// </summary>
    void CanShowTimeAn()
    {
        long time = ClockTimerManager.GetInstance().GetCurrentServerTime();
        // Seconds left are endTime / 1000 minus the server time, shown as 0 once past. For
        // example, endTime 5000000 with server time 4990 leaves 10 seconds and allows buying; 0 or
        // less blocks it.
        long diffTime = endTime / 1000 - time;
        long showtime = diffTime < 0 ? 0 : diffTime;
        //如果 小于0 就修改为不能购买
        if (diffTime <= 0)
        {
            isCanBuy = false;
        }
        else
        {
            isCanBuy = true;
        }

        timeLabel.text = Common.GetTimeFormat(showtime, true);
    }

    public void ShowMoreInfor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // The detail callback is optional; without one, the click only plays the sound.
        if(ShopData.GetInstance().showGeftItem!= null)
        {
            ShopData.GetInstance().showGeftItem( ItemID);
        }
    }
    public void BuyItems()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (IsCanBuy)
        {
            Common.ShowConnectUI(true, true);
            ChongZhiTableItemData sItem = ChongZhiData.GetInstance().GetOrderItem(itemId);
            // Opens the connect overlay, then pays with the orderID of the recharge entry for
            // itemId. When buying is blocked, text 1172 is shown instead.
            SDKManager.GetInstance().Pay(sItem.orderID, itemId); 
        }
        else {
            Message.ShowMessage(GameLangrage.GetCharactor("1172"));
        }
    }
}
