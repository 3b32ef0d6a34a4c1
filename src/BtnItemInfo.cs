/*
 * Fills one activity tab button from an ActivityTagInfo. The tag's type picks a localized caption,
 * the type and tag are kept for callers through read-only properties, and ActivityData decides
 * whether the red marker shows. ShowBtnInfo is the only entry point and must run before TypeBtn or
 * TagBtn mean anything.
 */
using UnityEngine;
using System.Xml.Serialization;

public class BtnItemInfo : MonoBehaviour 
{
    public UILabel name;
    public UISprite greatSpr;
    public GameObject TempObj;
    public GameObject redSprite;
    /// <summary>
    /// Both are copied from the tag info in ShowBtnInfo and exposed unchanged through TypeBtn and
    /// TagBtn; they stay 0 until that call.
    /// </summary>
    int typeBtn;
    int tagBtn;
    public int TypeBtn
    {
        get
        {
            return typeBtn;
        }
    }
    public int TagBtn
    {
        get
        {
            return tagBtn;
        }
    }
    public void ShowBtnInfo(ActivityTagInfo tag)
    {


        typeBtn = tag.type;
        tagBtn = tag.tag;
        // Types 1 to 9 each map to one language key. Any other type leaves the caption text as it
        // was, so a reused button keeps its old name.
        if (tag.type == 1)
        {
            name.text = GameLangrage.GetCharactor("769");
        }
        else if (tag.type == 2)
        {
            name.text = GameLangrage.GetCharactor("770");
        }
        else if (tag.type == 3)
        {
            name.text = GameLangrage.GetCharactor("771");
        }
        else if (tag.type == 4)
        {
            name.text = GameLangrage.GetCharactor("778");
        }
        else if (tag.type == 5)
        {
            name.text = GameLangrage.GetCharactor("792");
        }
        else if (tag.type == 6)
        {
            name.text = GameLangrage.GetCharactor("793");
        }
        else if (tag.type == 7)
        {
            name.text = GameLangrage.GetCharactor("802");
        }
        else if (tag.type == 8)
        {
            name.text = GameLangrage.GetCharactor("1071");
        }
        else if (tag.type == 9)
        {
            name.text = GameLangrage.GetCharactor("1144");
        }
        // The red marker follows ActivityData's check for this tag and type pair, and it is
        // evaluated again every time the button is shown.
        bool IS = ActivityData.GetInstance().CheckSpriteRed(tag.tag, tag.type);
        if (IS)
        {
            redSprite.SetActive(true);
        }
        else
        {
            redSprite.SetActive(false);
        }
        greatSpr.gameObject.SetActive(true);
        if (tag.label >= 1)
        {
            greatSpr.gameObject.SetActive(false);
        }
        else
        {
            greatSpr.gameObject.SetActive(false);
        }
    }
}
