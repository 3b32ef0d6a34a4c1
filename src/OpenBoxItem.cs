/*
 * Fills one reward cell. ShowItem with type 0 shows an item by icon id, name and count. A nonzero
 * type shows a known resource whose sprite name is 13000 plus the resource constant and whose name
 * comes from the language table. Reset resets the cell's sprite animation and hides that animation
 * object.
 */
using UnityEngine;

public class OpenBoxItem : MonoBehaviour {
	public UILabel countLabel;
	public UILabel nameLabel;
	public UISprite icon;
	public UISpriteAnimation uiSpitAdm;

	void Start () {
	
	}

	void Update()
	{
	}

	/// <summary>
	/// For resource types, iconN is ignored and the count is formatted with Common.GetNumberText. A
	/// type matching none of the listed constants leaves every widget unchanged.
	/// </summary>
	public void ShowItem(int iconN, int count, string name, int type = 0) {

			if (type == 0) {
				icon.spriteName = iconN.ToString();
				countLabel.text = "x" + count.ToString();
				nameLabel.text = name;
			} else {
				string tempStr = Common.GetNumberText(count, true);
				if(type==Game.GOLD){
					icon.spriteName=(13000 + Game.GOLD).ToString();
					countLabel.text="x"+tempStr;
					nameLabel.text=GameLangrage.GetCharactor("143").ToString();
				}else if(type==Game.DIAMOND ){
					icon.spriteName=(13000 + Game.DIAMOND).ToString();
					countLabel.text="x"+tempStr;
					nameLabel.text=GameLangrage.GetCharactor("312").ToString();
				}else if(type==Game.IRON){
					icon.spriteName=(13000 + Game.IRON).ToString();
					countLabel.text="x"+tempStr;
					nameLabel.text=GameLangrage.GetCharactor("49").ToString();
				}else if(type==Game.JUNXU){
					icon.spriteName=(13000 + Game.JUNXU).ToString();
					countLabel.text="x"+tempStr;
					nameLabel.text=GameLangrage.GetCharactor("50").ToString();
				}else if(type==Game.GOUPAI){
					icon.spriteName=(13000 + Game.GOUPAI).ToString();
					countLabel.text="x"+tempStr;
					nameLabel.text=GameLangrage.GetCharactor("478").ToString();
				}else if(type==Game.XIANGYAN){
					icon.spriteName=(13000 + Game.XIANGYAN).ToString();
					countLabel.text="x"+tempStr;
					nameLabel.text=GameLangrage.GetCharactor("1016").ToString();
				}else if(type==Game.GROUPMONEY){
					icon.spriteName=(13000 + Game.GROUPMONEY).ToString();
					countLabel.text="x"+tempStr;
					nameLabel.text=GameLangrage.GetCharactor("559").ToString();
				}else if(type==Game.WISPE){
					icon.spriteName=(13000 + Game.WISPE).ToString();
					countLabel.text="x"+tempStr;
					nameLabel.text=GameLangrage.GetCharactor("603").ToString();
				}else if(type==Game.OIL){
					icon.spriteName=(13000 + Game.OIL).ToString();
					countLabel.text="x"+tempStr;
					nameLabel.text=GameLangrage.GetCharactor("254").ToString();
				}
				
				
			}
		
	}

	/// <summary>
	/// OpenBox calls this when parking cells, so the animation object stays hidden until a reveal
	/// enables it again.
	/// </summary>
	public void Reset() {
		uiSpitAdm.Reset ();
		uiSpitAdm.gameObject.SetActive (false);
	}
}
