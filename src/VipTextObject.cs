/*
 * Shows the current VIP level and the next level, or a top-level text instead of the next-level
 * sprite, and sets up a position tween that moves the object from a given point to its origin when
 * played.
 */
using UnityEngine;

public class VipTextObject : MonoBehaviour
{
    public UILabel curLvLabel;
    public UILabel nextLvLabel;
    public UILabel maxLabel;
    public UISprite vipSprite;
    public TweenPosition tweenPosition;

    public void UpdateUI(int vipLevel, Vector3 Pos)
    {
        if (vipLevel == 0)
        {
            // Level 0 is shown as level 1.
            vipLevel = 1;
        }
        curLvLabel.text = vipLevel.ToString();


        // A level equal to the number of VIP info entries is treated as the top one, so the max
        // text replaces the next-level sprite.
        if (vipLevel == VIPData.GetInstance().vipInfoList.Count)
        {
            maxLabel.text = GameLangrage.GetCharactor("995");
            maxLabel.gameObject.SetActive(true);
            vipSprite.gameObject.SetActive(false);
        }
        else
        {
            maxLabel.gameObject.SetActive(false);
            vipSprite.gameObject.SetActive(true);
            nextLvLabel.text = (vipLevel + 1).ToString();
        }
        tweenPosition.from = Pos;
        tweenPosition.to = Vector3.zero;
        // Resets to the start position without playing. TweenPlay starts the movement.
        tweenPosition.ResetToBeginning();
    }

    public void ShowUI()
    {
        this.gameObject.SetActive(true);
    }

    public void HideUI()
    {
        this.gameObject.SetActive(false);
    }

    public void TweenPlay()
    {
        tweenPosition.PlayForward();
    }
}
