/*
 * Shows one ladder rank row: icon, name, rank points in brackets when positive, and that rank's
 * reward items.
 */
using System.Collections.Generic;
using UnityEngine;

public class TianTiAwardItem : MonoBehaviour
{
	public UISprite rankIconSprite;

	public UILabel rankNameLabel;

	public UILabel rankPointLabel;

	public List<UISprite> itemSpriteList;

	public List<UILabel> itemNumberLabelList;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetData(TianTiTableItem item)
	{
		this.rankIconSprite.spriteName = item.icon;
		this.rankNameLabel.text = item.rankName;
		if (item.rankExp > 0)
		{
			this.rankPointLabel.text = "(" + item.rankExp.ToString() + ")";
		}
		else
		{
			this.rankPointLabel.text = string.Empty;
		}
		for (int i = 0; i < this.itemSpriteList.Count; i++)
		{
			this.itemSpriteList[i].gameObject.SetActive(false);
		}
		// Every item slot is hidden first, then the first slots are filled for each reward id.
		// Counts come by position from the matching number list. An id not found in the item table
		// still shows its slot, but its sprite and name keep their old values.
		List<int> rankAwardIDList = PVPData.GetInstance().GetRankAwardIDList(item.rankLevel);
		if (rankAwardIDList != null)
		{
			List<int> rankAwardIDNumberList = PVPData.GetInstance().GetRankAwardIDNumberList(item.rankLevel);
			for (int i = 0; i < rankAwardIDList.Count; i++)
			{
				this.itemNumberLabelList[i].text = "x" + Common.GetNumberText(rankAwardIDNumberList[i], true, false);
				ItemInfo itemInfo = default(ItemInfo);
				Table.GetItemInfo(rankAwardIDList[i], out itemInfo);
				if (itemInfo.ID != 0)
				{
					this.itemSpriteList[i].spriteName = itemInfo.Icon.ToString();
					this.itemSpriteList[i].gameObject.name = rankAwardIDList[i].ToString();
				}
				this.itemSpriteList[i].gameObject.SetActive(true);
			}
		}
	}
}
