/*
 * A recharge category tab. ShowItem stores the tag and picks the tab's caption and icon from it.
 * CheckHongDian refreshes the red dot from the month-card check in RechargeData.
 */
using UnityEngine;

public class ChongZhiBtnItem : MonoBehaviour
{
	public UISprite iconSprite;
	public UILabel nameLabel;
	public GameObject redPoint;
	private int tagBtn;

	public int TagBtn {
		get { return tagBtn; }
	}

	public void ShowItem (int tag)
	{
		// Only tag 2 takes its red dot from the month-card check; every other tag hides the dot.
		if (tag == 2) {
			bool b = RechargeData.GetInstance ().ChecekMonthCard ();
			redPoint.SetActive (b);
		} else {
			redPoint.SetActive (false);
		}

		this.tagBtn = tag;
		// Tags 1 to 5 each have a caption and an icon. Any other tag is still stored but leaves
		// both unchanged.
		if (tag == 1) {
			this.nameLabel.text = GameLangrage.GetCharactor ("1379");
			iconSprite.spriteName = "zuanshi_sk";
		} else if (tag == 2) {
			this.nameLabel.text = GameLangrage.GetCharactor ("1273");
			iconSprite.spriteName = "zunxiang_sk";
		} else if (tag == 5) {
			this.nameLabel.text = GameLangrage.GetCharactor ("778");
			iconSprite.spriteName = "sc_sk";
		} else if (tag == 4) {
			this.nameLabel.text = GameLangrage.GetCharactor ("1380");
			iconSprite.spriteName = "mrth_sk";
		} else if (tag == 3) {
			this.nameLabel.text = GameLangrage.GetCharactor ("1381");
			iconSprite.spriteName = "czlb_sk";
		}
	}

	public void CheckHongDian ()
	{
		// Unlike ShowItem, this applies the month-card check whatever the tag is.
		bool b = RechargeData.GetInstance ().ChecekMonthCard ();
		redPoint.SetActive (b);
	}
}
