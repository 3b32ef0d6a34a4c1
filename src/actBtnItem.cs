/*
 * Sets up one activity tab button: an icon sprite and localized name chosen by activity type, plus
 * a red-dot flag. ShowBtnInfo stores the type and tag and draws both parts. UpdateHongDain
 * recomputes only the red dot.
 */
using UnityEngine;

public class actBtnItem : MonoBehaviour 
{
    public UISprite greatSpr;
    public GameObject TempObj;
    public GameObject redSprite;
    public UILabel btnNameLabel;
    private int typeBtn = 0;
    private int tagBtn = 0;
    public int TypeBtn { get { return typeBtn; } }
    public int TagBtn { get { return tagBtn; } }

    public void ShowBtnInfo(ActivityTagInfo tag)
    {
        typeBtn = tag.type;
        tagBtn = tag.tag;
        // Types without a case here, such as 2, 3, 4, 7 or 8, leave the sprite and label as they
        // were.
        switch (tag.type)
        {
            case 1:
                greatSpr.spriteName = "qd";
                btnNameLabel.text = GameLangrage.GetCharactor("769");
                break;
            case 5:
                greatSpr.spriteName = "tlbj";
                btnNameLabel.text = GameLangrage.GetCharactor("792");
                break;
            case 6:
                greatSpr.spriteName = "czjj";
                btnNameLabel.text = GameLangrage.GetCharactor("1236");
                break;
            case 12:
                greatSpr.spriteName = "yk";
                btnNameLabel.text = GameLangrage.GetCharactor("1273");
                break;
            case 14:
                greatSpr.spriteName = "7tdl";
                btnNameLabel.text = GameLangrage.GetCharactor("1071");
                break;
            case 9:
                greatSpr.spriteName = "ljcz";
                btnNameLabel.text = GameLangrage.GetCharactor("1144");
                break;
            case 10:
                greatSpr.spriteName = "ljxh";
                btnNameLabel.text = GameLangrage.GetCharactor("1229");
                break;
            case 11:
                greatSpr.spriteName = "zlts";
                btnNameLabel.text = GameLangrage.GetCharactor("1237");
                break;
            case 13:
                greatSpr.spriteName = "sjbz";
                btnNameLabel.text = GameLangrage.GetCharactor("1238");
                break;
        }

        bool isRed = false;
        // Type 14 asks CheckAllQiri. Type 1 is red if either its own check or the type-8
        // activity's check is red. Every other type uses CheckSpriteRed with its own tag and type.
        if (tag.type == 14)
        {
            isRed = ActivityData.GetInstance().CheckAllQiri();
        }
        else if (tag.type == 1)//所有签到
        {
            bool isSignRed = ActivityData.GetInstance().CheckSpriteRed(tag.tag, tag.type);
            //签到红点检测
            int tagSigt = ActivityData.GetInstance().GetTagByType(8);
            bool isSevenRed = false;
            if(tagSigt>0)
            {
                isSevenRed = ActivityData.GetInstance().CheckSpriteRed(tagSigt, 8);
            }
            // Same result as isSignRed || isSevenRed.
            isRed = isSignRed ? true : isSevenRed;
            redSprite.SetActive(isRed);
        }
        else
        {
            isRed = ActivityData.GetInstance().CheckSpriteRed(tag.tag, tag.type);
        }
        if (isRed)
        {
            redSprite.SetActive(true);
        }
        else
        {
            redSprite.SetActive(false);
        }
    }
    public void UpdateHongDain(ActivityTagInfo tag)
    {
        bool isRed = false;
        // Unlike ShowBtnInfo, type 1 here uses only its own CheckSpriteRed result without the
        // type-8 check. The dot can therefore differ from the one ShowBtnInfo drew.
        if (tag.type == 14)
        {
            isRed = ActivityData.GetInstance().CheckAllQiri();
        }
        else
        { 
            isRed = ActivityData.GetInstance().CheckSpriteRed(tag.tag, tag.type);
        }
        if (isRed)
        {
            redSprite.SetActive(true);
        }
        else
        {
            redSprite.SetActive(false);
        }
    }
}
