/*
 * Shows one discounted diamond purchase offer for a day and handles buying it. ShowItem stores the
 * offer, sets the buy button from the purchase limit and the day, prints both diamond prices, and
 * lays out the reward icons. Buy checks the day and the player's diamonds, then opens a
 * confirmation MessageBox that is given SendBuy by name. SendBuy sends the purchase request.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using Ionic.Zlib;

public class DimonBuyItem : MonoBehaviour 
{
    public UILabel titleLabel;
    public UILabel contentLabel;
    public UILabel contentlabel2;
    public UIButton butn;
    public UILabel btnLabl;
    public List<UISprite> iconList = new List<UISprite>();
    public List<UILabel> countList = new List<UILabel>();
    QiRIWaleInfo infoTemp = new QiRIWaleInfo();
    public void ShowItem(QiRIWaleInfo info)
    {
        infoTemp = info;
        // A buyLimet of 0 or below disables the button with key 794 on any day. Otherwise an
        // earlier day shows 1267, disabled; today shows 259, enabled; and a later day shows 259,
        // disabled.
        if (info.buyLimet > 0)
        {
            if (info.id < ActivityData.GetInstance().Actually_day)
            {
                this.butn.isEnabled = false;
                btnLabl.text = GameLangrage.GetCharactor("1267");
            }
            else if (info.id == ActivityData.GetInstance().Actually_day)
            {
                this.butn.isEnabled = true;
                this.btnLabl.text = GameLangrage.GetCharactor("259");
            }
            else
            {
                this.butn.isEnabled = false;
                this.btnLabl.text = GameLangrage.GetCharactor("259");
            }
        }
        else
        {
            this.butn.isEnabled = false;
            this.btnLabl.text = GameLangrage.GetCharactor("794");
        }
        for (int i = 0; i < iconList.Count; i++)
        {
            iconList[i].gameObject.SetActive(false);
        }
        // diamond is shown on the first price line and discount on the second; Buy compares the
        // player's diamonds against discount only.
        contentLabel.text =  GameLangrage.GetCharactor("1258")+ "=" + info.diamond.ToString() + GameLangrage.GetCharactor("312");
        contentlabel2.text =GameLangrage.GetCharactor("1257")+ "=" + info.discount.ToString() + GameLangrage.GetCharactor("312");
        if (info.reward != null)
        {
            // Resource rewards take the first icon slots and items continue from index d, so
            // iconList and countList must hold both lists together.
            int  d = 0;
            if (info.reward.resItems != null && info.reward.resItems.Count > 0)
            {
                d = info.reward.resItems.Count;
                for (int i = 0; i < info.reward.resItems.Count; i++)
                {
                    string str = "x" + Common.GetNumberText(info.reward.resItems[i].count, true, false);
                    iconList[i].gameObject.SetActive(true);
                    iconList[i].spriteName =(13000+info.reward.resItems[i].type).ToString();
                    iconList[i].gameObject.name = (41990000 + info.reward.resItems[i].type).ToString();
                    countList[i].text = str;
                    Tips.GetInstance().Register((41990000 + info.reward.resItems[i].type).ToString());
                }
            }
            if (info.reward.items != null)
            {
                for (int i = 0; i < info.reward.items.Count; i++)
                {
                    iconList[i + d].gameObject.SetActive(true);
                    iconList[i + d].spriteName = info.reward.items[i].icon.ToString();
                    iconList[i + d].gameObject.name = info.reward.items[i].id.ToString();
                    Tips.GetInstance().Register(info.reward.items[i].id.ToString());
                    countList[i + d].text = "x" + info.reward.items[i].count.ToString();
                }
            }
          
        }
    }
    public void Buy()
    {
        if (infoTemp.id == ActivityData.GetInstance().Actually_day)
        {
            if (GameData.GetInstance().Diamond >= infoTemp.discount)
            {
                // The method name "SendBuy" is passed as a string together with this gameObject,
                // so renaming SendBuy would leave the string pointing at nothing. The discount
                // price fills the format string of key 1017.
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "SendBuy", gameObject,
                    string.Format(GameLangrage.GetCharactor("1017"), infoTemp.discount));
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1332"));
            }
        }
    }
    public void SendBuy()
    {
        // No day or diamond check happens here; SendBuy relies on Buy having passed them before
        // the dialog opened.
        Common.ShowConnectUI(true,false);
        GameServerNetProcess.GetInstance().SendReceiveWalfareRequest(infoTemp.type, infoTemp.id);
    }
}
