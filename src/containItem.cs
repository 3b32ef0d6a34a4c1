/*
 * Shows one reward cell: an "x"-prefixed count, an icon sprite, and an optional effect that
 * ShowItem hides by default and ShowTx turns on.
 */
using UnityEngine;

public class containItem : MonoBehaviour
{
	public UILabel countLable;
	public UISprite iconSprite;
	public UISpriteAnimation texObj;

	public void ShowItem(string iconName, int count, bool isShow = false)
	{
		string text = "x" + Common.GetNumberText(count);
		countLable.text = text;
		iconSprite.spriteName = iconName;
		if (texObj != null)
        {
			texObj.gameObject.SetActive(isShow);
		}
	}

	public void ShowTx()
	{
		if (texObj != null)
		 {
			texObj.gameObject.SetActive(true);
		}
	}

}
