/*
 * Fills one reward cell with an icon, an "x"-prefixed count from Common.GetNumberText and an
 * object name, then registers that name with Tips for long-press tips.
 */
using UnityEngine;

public class MainGuideReward : MonoBehaviour {

	public UILabel countLabel;
	public UISprite icon;

	public void SetData(int id, int count, bool isItem = false)
	{
		string reward = Common.GetNumberText(count, true, false);
		// Only the resource ids GOLD, DIAMOND, IRON and JUNXU are handled, with icon 13000 + id
		// and name RESITEMID + id; any other resource id leaves icon, label and name unchanged but
		// still registers the current name.
		if (!isItem)
		{
			if (id == Game.GOLD)
			{
				icon.spriteName = (13000 + Game.GOLD).ToString();
				countLabel.text = "x" + reward;
				gameObject.name = (ItemData.RESITEMID + Game.GOLD).ToString();
			}
			else if (id == Game.DIAMOND)
			{
				icon.spriteName = (13000 + Game.DIAMOND).ToString();
				countLabel.text = "x" + reward;
				gameObject.name = (ItemData.RESITEMID + Game.DIAMOND).ToString();
			}
			else if (id == Game.IRON)
			{
				icon.spriteName = (13000 + Game.IRON).ToString();
				countLabel.text = "x" + reward;
				gameObject.name = (ItemData.RESITEMID + Game.IRON).ToString();
			}
			else if (id == Game.JUNXU)
			{
				icon.spriteName = (13000 + Game.JUNXU).ToString();
				countLabel.text = "x" + reward;
				gameObject.name = (ItemData.RESITEMID + Game.JUNXU).ToString();
			}
		}
		else
		{
			ItemInfo itemInfo = new ItemInfo();
			Table.GetItemInfo(id, out itemInfo);
			icon.spriteName = itemInfo.Icon.ToString();
			countLabel.text = "x" + reward;
			gameObject.name = id.ToString();
		}

		Tips.GetInstance().Register(gameObject.name); //添加长按tips弹出处理

	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
}
