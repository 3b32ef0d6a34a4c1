/*
 * Fills one received-item row: the sprite is named by the icon number, and name and count become
 * text.
 */
using UnityEngine;

public class UserGetItem : MonoBehaviour {

    public UISprite SpriteItem;

    public UILabel LabelItemName;

    public UILabel LabelItemCout;

    public void ItemRefresh(int count,int icon,string name)
    {
        SpriteItem.spriteName = icon.ToString();
        LabelItemName.text = name;
        LabelItemCout.text = count.ToString();
    }
}
