/*
 * Fills one shop box entry from the box record that ShopData returns for a given name. It writes
 * the box name, its description text, the two star ranges with their counts, and the gold and
 * accessory summaries. It then chooses the cost display: if ItemData has an item for the box's key
 * id, a key sprite and the held count are shown; otherwise a diamond sprite and the box's diamond
 * price are shown. The parent calls ShowItem.
 */
using UnityEngine;
/// <summary>
/// shop item
/// </summary>
public class ShopBoxItem : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel decLabel;
    public UILabel straLabel;
    public UILabel starContLabel;
    public UILabel star1Label;
    public UILabel star1ContLabel;
    public UILabel conteLable;
    public UILabel contentLabel;
    public UILabel contenttLabel;
    public UILabel priceLabel;
    public UILabel yaochiLabel;
    public UISprite costSprite;
    public GameObject yaochiObj;
    private string boxId;
    private ImagePostion imagePosition = new ImagePostion();
    private BoxDataItem boxItem = new BoxDataItem();
    private string BoxId { get { return boxId; } }
    /// <summary>
    /// call from parent
    /// </summary>
    public void ShowItem(string boxName)
    {
        // An empty name leaves every label as it was and does not set boxId.
        if (!(boxName.Equals(string.Empty)))
        {
            boxId = boxName;
            boxItem = ShopData.GetInstance().GetOpenBoxItem(boxName);
            nameLabel.text = boxItem.boxName;
            decLabel.text = boxItem.showPic;
            // Only the first star1 value is shown, but star2, star1Count and star2Count must each
            // hold at least two elements or indexing throws.
            straLabel.text = boxItem.star1[0].ToString();
            starContLabel.text = GameLangrage.GetCharactor("1147") + string.Format(GameLangrage.GetCharactor("1010"), boxItem.star1Count[0], boxItem.star1Count[1]);
            // The second star line is a range. For example, star2 {3, 5} shows "3-5".
            star1Label.text = boxItem.star2[0].ToString() + "-" + boxItem.star2[1].ToString();
            star1ContLabel.text = GameLangrage.GetCharactor("1147") + string.Format(GameLangrage.GetCharactor("1010"), boxItem.star2Count[0], boxItem.star2Count[1]);
            conteLable.text = string.Format("{0}: {1}", GameLangrage.GetCharactor("143"), boxItem.goldShow);
            contentLabel.text = string.Format("{0}: {1}", GameLangrage.GetCharactor("1117"), boxItem.peijianShow)+GameLangrage.GetCharactor("1148");
            // English text is pivoted left, and every other language is centred.
            if (GameLangrage.languageType == GameLangrage.LanguageType.ENGLISH)
            {
                conteLable.pivot = UIWidget.Pivot.Left;
                contentLabel.pivot = UIWidget.Pivot.Left;
            }
            else
            {
                conteLable.pivot = UIWidget.Pivot.Center;
                contentLabel.pivot = UIWidget.Pivot.Center;
            }
            Item tmepitem = ItemData.GetInstance().GetItem(boxItem.keyId);
            // The key sprite follows the box id's offset from 44000000. For example, 44000002
            // gives type 2 and "key". Any offset other than 1 or 2 falls to "gold_key".
            int type = boxItem.boxId - 44000000;
            if (tmepitem != null)
            {
                if (type == 1)
                {
                    costSprite.spriteName = "tong_key";
                }
                else if (type == 2)
                {
                    costSprite.spriteName = "key";
                }
                else
                {
                    costSprite.spriteName = "gold_key";
                }
                // The label is "1" followed by the held key item's count, formatted by a language
                // string.
                var countstr = "1" + string.Format(GameLangrage.GetCharactor("1015"), tmepitem.Count);
                yaochiObj.gameObject.SetActive(true);
                yaochiLabel.text = countstr;
                priceLabel.text = string.Empty;
            }
            else 
            {
                // With no key item, the key row is hidden and the diamond price is shown instead.
                yaochiLabel.text = string.Empty;
                yaochiObj.gameObject.SetActive(false);
                costSprite.spriteName = "zuanshi";
                priceLabel.text = boxItem.diomonCost.ToString();
            }
        }
    }
}
