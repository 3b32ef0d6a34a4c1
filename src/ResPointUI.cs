using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Guild-war panel of a resource point: name and level, garrison hp, the resource left to gather
/// and the items it can drop.
/// </summary>
public class ResPointUI : MonoBehaviour
{
    /// <summary>
    /// A resource type plus this offset is the icon name of the resource, as in the mail view.
    /// </summary>
    private const int ResIconOffset = 13000;

    public UILabel nameLabel;
    public UIProgressBar hpProgressBar;
    public UILabel hpLabel;
    public UISprite resSprite;
    public UILabel resLabel;
    public List<UISprite> itemList;

    public void SetData(ResPointInfo info)
    {
        nameLabel.text = Common.GetLVString() + info.level + " " + info.name;
        hpProgressBar.value = info.allHP > 0 ? (float)info.hp / info.allHP : 0f;
        hpLabel.text = info.hp + "/" + info.allHP;
        resSprite.spriteName = (info.resID + ResIconOffset).ToString();
        resLabel.text = info.resCount + "/" + info.allResCount;
        for (int i = 0; i < itemList.Count; i++)
        {
            bool show = info.obtainItems != null && i < info.obtainItems.Count;
            itemList[i].gameObject.SetActive(show);
            if (show)
            {
                ItemInfo item;
                Table.GetItemInfo(info.obtainItems[i], out item);
                itemList[i].spriteName = item.Icon.ToString();
                itemList[i].gameObject.name = info.obtainItems[i].ToString();
            }
        }
    }
}
