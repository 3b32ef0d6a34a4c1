using UnityEngine;

/// <summary>
/// One attachment cell of the mail view: icon and count.
/// </summary>
public class MailExtendItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel countLabel;

    public void ItemRefresh(int count, int iconID)
    {
        ItemRefresh(count, iconID.ToString());
    }

    public void ItemRefresh(int count, string iconName)
    {
        icon.spriteName = iconName;
        countLabel.text = "x" + count;
    }
}
