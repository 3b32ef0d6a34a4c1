using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills one row of a reward table with a rank or rank-range label and item icons with counts.
/// </summary>
public class DuoQiAwardItem : MonoBehaviour {
    public UILabel rankLabel;
    public UISprite item1Sprite;
    public List<UILabel> itemNumberList;
    public List<UISprite> itemSpriteList;

    private void Start() {}

    private void Update() {}

    public void SetData(List<int> rankList, List<int> itemList, List<int> countList, bool isLastItem = false) {
        // One rank, or two equal ranks, shows a single number; two different ranks show a range of
        // the first two entries, so rankList needs at least one entry.
        rankLabel.text = rankList.Count != 1 ? (rankList[index: 0] != rankList[index: 1] ? GameLangrage.GetCharactor("464") + " " + rankList[index: 0].ToString() + " - " + rankList[index: 1].ToString() : GameLangrage.GetCharactor("464") + " " + rankList[index: 0].ToString()) : GameLangrage.GetCharactor("464") + " " + rankList[index: 0].ToString();
        // All slots are hidden first, so only the slots for this call's items stay visible.
        for (var index = 0; index < itemSpriteList.Count; ++index)
            itemSpriteList[index: index].gameObject.SetActive(value: false);
        // itemList, countList, itemSpriteList and itemNumberList are matched by index, so the
        // sprite and number lists need at least as many slots as there are items.
        for (var index = 0; index < itemList.Count; ++index) {
            var strongPointInfo2 = new ItemInfo();
            Table.GetItemInfo(itemList[index: index], out strongPointInfo2);
            itemSpriteList[index: index].spriteName = strongPointInfo2.Icon.ToString();
            itemNumberList[index: index].text = "x" + Common.GetNumberText(number: countList[index: index]);
            // The sprite object is named after the item ID, and that name is then registered with
            // Tips.
            itemSpriteList[index: index].gameObject.name = itemList[index: index].ToString();
            itemSpriteList[index: index].gameObject.SetActive(value: true);
            Tips.GetInstance().Register(itemSpriteList[index: index].gameObject.name);
        }
    }
}
