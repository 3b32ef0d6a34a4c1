/*
 * Shows one VIP reward entry (icon and count text) tagged with the VIP level it belongs to, and
 * its Hide and Show change its visibility only when it would actually change.
 */
using UnityEngine;

public class VIPReward : MonoBehaviour
{
    public int vLevel { private set; get; }
    public UILabel label;
    public UISprite sprite;
    public void SetData(int vip, string sp, string count)
    {
        vLevel = vip;
        sprite.spriteName = sp;
        label.text = count;
    }

    public void Hide()
    {
        if (this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
    }
}
