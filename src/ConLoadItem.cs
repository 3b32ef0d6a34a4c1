/*
 * Shows a single reward row of an activity. ShowItemInfo stores the entry's id and the type and
 * tag supplied by the caller, toggles the claimed and VIP markers, and fills the icon, name and
 * count from the first reward entry. CheckAdmin is a separate, later call that shows the animated
 * highlight when ActivityData reports the stored type and tag; ShowItemInfo hides that highlight
 * on every call. Each icon object is renamed to the id string that is also registered with Tips,
 * so the object name and the registered key match.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ConLoadItem : MonoBehaviour 

{
    /// <summary>
    /// id comes from the data, while type and iIag come from the caller. TYPE and TAG feed the
    /// lookup in CheckAdmin, so ShowItemInfo has to run first.
    /// </summary>
    int id;
    int type;
    int iIag;
    public UILabel countLabel;
    public UILabel nameLabel;
    public UILabel vip;
    public GameObject VipObj;
    public GameObject get;
    public UISprite sprite;
    public UISpriteAnimation spriteAdm;
	private float pressDown = 0;
    private float pressUp = 0f;
	private bool isSend;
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
    /// <summary>
    /// Only the first element of a reward list is displayed; any further rewards in the same entry
    /// are not shown.
    /// </summary>
    public void ShowItemInfo(ActivitInfo temp, int typeTemp,int tag, bool isCheck = false)
    {
        id = temp.id;
        type = typeTemp;
        iIag = tag;
        // The claimed marker mirrors temp.received on every call, so a reused row needs no
        // separate reset.
        if (temp.received)
        {
            get.SetActive(true);
        }
        else
        {
            get.SetActive(false);
        }
        // With no VIP level the VIP object is hidden; it is shown again whenever the data has one.
        if (temp.vip > 0)
        {
            this.VipObj.SetActive(true);
            // Key 779 is used as a format string whose argument is the VIP level as text.
            vip.text = string.Format(GameLangrage.GetCharactor("779"), temp.vip.ToString());
           
        }
        else
        {
            this.VipObj.SetActive(false);
        }
        // The highlight is hidden here so a reused row never keeps one from its previous data;
        // CheckAdmin turns it back on.
        spriteAdm.gameObject.SetActive(false);
        // When items is non-null, the resource branch is skipped even if items is empty, and the
        // icon and labels are left untouched. resItems are read only when items is null.
        if (temp.reward.items != null)
        {
            if (temp.reward.items.Count > 0)
            {
                sprite.spriteName = temp.reward.items[0].icon.ToString();
                sprite.gameObject.name = temp.reward.items[0].id.ToString();
                Tips.GetInstance().Register(temp.reward.items[0].id.ToString()); ;
                nameLabel.text = temp.reward.items[0].name.ToString();
                countLabel.text = "x" + temp.reward.items[0].count.ToString();
            }
        }else if(temp.reward.resItems !=null && temp.reward.resItems.Count >0)
        {
            // The count string is built before the type checks, so every resource branch uses the
            // same formatted count.
            string str = "x" + Common.GetNumberText(temp.reward.resItems[0].count, true, false);
            // Each listed resource type sets a fixed sprite name, object name and language key,
            // and that object name is the key registered with Tips. Types outside the list, such
            // as 6 or anything above 12, change none of these fields and leave the previous values
            // showing.
            if (temp.reward.resItems[0].type == 1)
            {
                sprite.spriteName = "13001";
                sprite.gameObject.name = "41990001";
                Tips.GetInstance().Register("41990001");
                nameLabel.text = GameLangrage.GetCharactor("50").ToString();
                countLabel.text = str;
            }
            else if (temp.reward.resItems[0].type == 2)
            {
                sprite.spriteName = "13002";
                sprite.gameObject.name = "41990002";
                Tips.GetInstance().Register("41990002");
                nameLabel.text = GameLangrage.GetCharactor("49").ToString();
                countLabel.text = str;
            }
            else if (temp.reward.resItems[0].type == 3)
            {
                sprite.spriteName = "13003";
                sprite.gameObject.name = "41990003";
                Tips.GetInstance().Register("41990003");
                nameLabel.text = GameLangrage.GetCharactor("312").ToString();
                countLabel.text = str;
            }
            else if (temp.reward.resItems[0].type == 4)
            {
                sprite.spriteName = "13004";
                sprite.gameObject.name = "41990004";
                Tips.GetInstance().Register("41990004");
                nameLabel.text = GameLangrage.GetCharactor("143").ToString();
                countLabel.text = str;
            }
            else if (temp.reward.resItems[0].type == 5)
            {
                sprite.spriteName = "13005";
                sprite.gameObject.name = "41990005";
                Tips.GetInstance().Register("41990005");
                nameLabel.text = GameLangrage.GetCharactor("254").ToString();
                countLabel.text = str;
            }
            else if (temp.reward.resItems[0].type == 7)
            {
                sprite.spriteName = "13007";
                sprite.gameObject.name = "41990007";
                Tips.GetInstance().Register("41990007");
                nameLabel.text = GameLangrage.GetCharactor("357").ToString();
                countLabel.text = str;
            }
            else if (temp.reward.resItems[0].type == 8)
            {
                sprite.spriteName = "13008";
                sprite.gameObject.name = "41990008";
                Tips.GetInstance().Register("41990008");
                nameLabel.text = GameLangrage.GetCharactor("143").ToString();
                countLabel.text = str;
            }
            else if (temp.reward.resItems[0].type == 9)
            {
                sprite.spriteName = "13009";
                sprite.gameObject.name = "41990009";
                Tips.GetInstance().Register("41990009");
                nameLabel.text = GameLangrage.GetCharactor("478").ToString();
                countLabel.text = str;
            }
            else if (temp.reward.resItems[0].type == 10)
            {
                sprite.spriteName = "13010";
                sprite.gameObject.name = "41990010";
                Tips.GetInstance().Register("41990010");
                nameLabel.text = GameLangrage.GetCharactor("394").ToString();
                countLabel.text = str;
            }
            else if (temp.reward.resItems[0].type == 11)
            {
                sprite.spriteName = "13011";
                sprite.gameObject.name = "41990011";
                Tips.GetInstance().Register("41990011");
                nameLabel.text = GameLangrage.GetCharactor("1016").ToString();
                countLabel.text = str;
            }
            else if (temp.reward.resItems[0].type == 12)
            {
                sprite.spriteName = "13012";
                sprite.gameObject.name = "41990012";
                Tips.GetInstance().Register("41990012");
                nameLabel.text = GameLangrage.GetCharactor("559").ToString();
                countLabel.text = str;
            }
        }
        
    }
   
    /// <summary>
    /// Reads the TAG and TYPE stored by the last ShowItemInfo, so calling it before then checks the
    /// pair 0, 0.
    /// </summary>
    public void CheckAdmin()
    {
        bool IS = ActivityData.GetInstance().CheckSpriteRed(TAG, TYPE);
        if (IS)
        {
            spriteAdm.gameObject.SetActive(true);
        }
        else
        {
            spriteAdm.gameObject.SetActive(false);
        }


    }
}
