/*
 * Shows one day's paid offer in the seven-day activity and starts its purchase. ShowItem keeps the
 * task in infoTemp and fills the price text from the ChongZhiData entry for product_id. It sets
 * the buy button by comparing the task's id with ActivityData.Actually_day and lays out the reward
 * icons. Buy checks the same condition again before calling SDKManager.Pay.
 */
using UnityEngine;
using System.Collections.Generic;

public class yiYuanFuliItem : MonoBehaviour 
{
    public UILabel contentLabel1;
    public UILabel contentLabel2;
    public UILabel btnLabel;
    public UIButton btn;
    public List<UILabel> countList = new List<UILabel>();
    public List<UISprite> iconList = new List<UISprite>();
    private QiRIWaleInfo infoTemp = new QiRIWaleInfo();

    public void ShowItem(QiRIWaleInfo info)
    {
        infoTemp = info;
        ChongZhiTableItemData dm = ChongZhiData.GetInstance().GetOrderItem(info.product_id);
        // The price text is the currency symbol followed directly by the price.
        string price = dm.symbol + dm.price;
        contentLabel1.text = string.Format(GameLangrage.GetCharactor("1259"), info.value);
        contentLabel2.text = string.Format(GameLangrage.GetCharactor("1260"), price, info.value);
        for (int i = 0; i < iconList.Count; i++)
        {
            iconList[i].gameObject.SetActive(false);
        }
        // With buyLimet above zero, an id equal to Actually_day enables the button with text 259.
        // An earlier id enables it with text 1267, and a later id disables it. For example, with
        // Actually_day 3, day 3 shows buy, day 2 is enabled and day 5 is disabled. A buyLimet of
        // zero or less disables the button with text 794.
        if (info.buyLimet > 0)
        {
            if (info.id == ActivityData.GetInstance().Actually_day)
            {
                btn.isEnabled = true;
                btnLabel.text = GameLangrage.GetCharactor("259");
            }
            else if (info.id < ActivityData.GetInstance().Actually_day)
            {
                btn.isEnabled = true;
                btnLabel.text = GameLangrage.GetCharactor("1267");
            }
            else
            {
                btn.isEnabled = false;
                btnLabel.text = GameLangrage.GetCharactor("259");
            }
        }
        else
        {
            btn.isEnabled = false;
            btnLabel.text = GameLangrage.GetCharactor("794");
        }
       

        if (info.reward != null)
        {
            int count = 0;
            // Resource rewards fill slots starting at 0, and item rewards continue after them. For
            // example, 2 resources and 3 items use slots 0 to 4, so iconList and countList need at
            // least that many entries.
            if (info.reward.resItems != null && info.reward.resItems.Count >0)
            {
                count = info.reward.resItems.Count;
                for( int i=0;i<info.reward.resItems.Count;i++)
                {
                    string number = "x" + Common.GetNumberText(info.reward.resItems[i].count, true, false);
                    iconList[i].gameObject.SetActive(true);
                    iconList[i].spriteName = (13000 + info.reward.resItems[i].type).ToString();
                    // The object name is the tip key, using the same 41990000-plus-type convention
                    // as the sprite offset of 13000.
                    iconList[i].gameObject.name = (41990000 + info.reward.resItems[i].type).ToString();
                    countList[i].text = number;					
   					Tips.GetInstance().Register((41990000 + info.reward.resItems[i].type).ToString());
                }
            }
            if (info.reward.items != null)
            {
                for (int i = 0; i < info.reward.items.Count; i++)
                {
                    iconList[i + count].gameObject.SetActive(true);
                    iconList[i + count].spriteName = info.reward.items[i].icon.ToString();
                    iconList[i + count].gameObject.name = info.reward.items[i].id.ToString();
   					Tips.GetInstance().Register(info.reward.items[i].id.ToString());
                    countList[i + count].text = "x" + info.reward.items[i].count.ToString();
                }
            }
        }
    }

    public void Buy()
    {
		AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
        // Payment starts only for the current day with buyLimet above zero. On an earlier day's
        // enabled button, a click only plays the sound.
        if (infoTemp.id == ActivityData.GetInstance().Actually_day&&infoTemp.buyLimet>0)
        {
            Common.ShowConnectUI(true, true);
            ChongZhiTableItemData dm = ChongZhiData.GetInstance().GetOrderItem(infoTemp.product_id);
            SDKManager.GetInstance().Pay(dm.orderID, infoTemp.product_id);
        }
    }
}
