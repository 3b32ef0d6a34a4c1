/*
 * Fills one reward slot's icon, name and count, renames the icon object to the item id and
 * registers that id with Tips.
 */
using UnityEngine;

public class MoreInfoItem : MonoBehaviour {
    public UISprite sicon;

    public UILabel namelabel;

	public UILabel countLabel;

	public void ShowItemInfo(string icon ,string name ,string count,int itemID){
		sicon.spriteName = icon;
		namelabel.text = name;
		countLabel.text = count;
		sicon.name = itemID.ToString();
		Tips.GetInstance().Register(itemID.ToString());
		
	}
	
}
