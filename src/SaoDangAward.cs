/*
 * Fills one reward row. A localized run label is set first. Each resource entry then either sets
 * the gold label or takes the next item slot, for diamond, iron, JUNXU or WISPE. The exp label
 * follows, and item rewards fill the slots that remain. Each filled slot gets an icon, an
 * "x"+count label, and a name set to the looked-up item ID, which is then registered with Tips.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaoDangAward : MonoBehaviour {

    public UILabel numberText;
    public UILabel gold;
    public UILabel exp;
    public List<GameObject> itemList;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UpdateAward(int number, CSProtoData.RewardInfo rewardInfo) {
        // For CHANESEJIAN the number sits between texts 155 and 176. Any other language gives text
        // 176, a space, then the number, so number 3 becomes "<text 176> 3".
        if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN) ||
            GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN))
            numberText.text = GameLangrage.GetCharactor("155") + number.ToString() + GameLangrage.GetCharactor("176");
        else
            numberText.text = GameLangrage.GetCharactor("176") + " " + number.ToString();

        // All slots are hidden first so that slots from a previous row do not stay visible; index
        // then counts the slots used across both loops.
        for (int i = 0; i < itemList.Count; i++) {
            itemList[i].SetActive(false);
        }

        int index = 0;
        for (int i = 0; i < rewardInfo.res.Count; i++) {
            // Gold never takes a slot. Only the four listed resource types do, and entries of any
            // other type are skipped.
            if (rewardInfo.res[i].type == Game.GOLD)
            {
                gold.text = rewardInfo.res[i].count.ToString();
            }
            else if (rewardInfo.res[i].type == Game.DIAMOND)
            {
                GameObject obj = itemList[index];
                obj.SetActive(true);
                // The sprite name is 13000 plus the resource type, and the item looked up is
                // 41990000 plus the same type. A type value of 2 would give sprite "13002" and
                // item 41990002.
                obj.GetComponent<UISprite>().spriteName = (13000 + Game.DIAMOND).ToString();
                obj.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "x" + rewardInfo.res[i].count.ToString();

                ItemInfo itemInfo = new ItemInfo();
                // Through the out parameter, the ItemInfo built above is replaced by the lookup's
                // result, whose ID becomes the object's name.
                Table.GetItemInfo(41990000 + Game.DIAMOND, out itemInfo);
                obj.name = itemInfo.ID.ToString();
                Tips.GetInstance().Register(obj.name);
                index += 1;
            }
            else if (rewardInfo.res[i].type == Game.IRON)
            {
                GameObject obj = itemList[index];
                obj.SetActive(true);
                obj.GetComponent<UISprite>().spriteName = (13000 + Game.IRON).ToString();
                obj.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "x" + rewardInfo.res[i].count.ToString();
                ItemInfo itemInfo = new ItemInfo();
                Table.GetItemInfo(41990000 + Game.IRON, out itemInfo);
                obj.name = itemInfo.ID.ToString();
                Tips.GetInstance().Register(obj.name);
                index += 1;
            }
            else if (rewardInfo.res[i].type == Game.JUNXU)
            {
                GameObject obj = itemList[index];
                obj.SetActive(true);
                obj.GetComponent<UISprite>().spriteName = (13000 + Game.JUNXU).ToString();
                obj.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "x" + rewardInfo.res[i].count.ToString();

                ItemInfo itemInfo = new ItemInfo();
                Table.GetItemInfo(41990000 + Game.JUNXU, out itemInfo);
                obj.name = itemInfo.ID.ToString();
                Tips.GetInstance().Register(obj.name);
                index += 1;
            }
            else if (rewardInfo.res[i].type == Game.WISPE)
            {
                GameObject obj = itemList[index];
                obj.SetActive(true);
                obj.GetComponent<UISprite>().spriteName = (13000 + Game.WISPE).ToString();
                obj.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "x" + rewardInfo.res[i].count.ToString();

                ItemInfo itemInfo = new ItemInfo();
                Table.GetItemInfo(41990000 + Game.WISPE, out itemInfo);
                obj.name = itemInfo.ID.ToString();
                Tips.GetInstance().Register(obj.name);
                index += 1;
            }
        }

        // Exp is shown whatever the resource list holds.
        exp.text = rewardInfo.exp.ToString();

        // items may be null. Item slots are filled only while index < itemList.Count, so items
        // beyond the last slot are not shown.
        if (rewardInfo.items != null)
        {
            for (int i = 0; i < rewardInfo.items.Count; i++)
            {
                if (index < itemList.Count)
                {
                    GameObject obj = itemList[index];
                    obj.SetActive(true);
                    // For items, the sprite comes from the item's icon field and the lookup uses
                    // its id, not a fixed offset as for resources.
                    obj.GetComponent<UISprite>().spriteName = rewardInfo.items[i].icon.ToString();
                    obj.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "x" + rewardInfo.items[i].count.ToString();
                    ItemInfo itemInfo = new ItemInfo();
                    Table.GetItemInfo(rewardInfo.items[i].id, out itemInfo);
                    obj.name = itemInfo.ID.ToString();
                    Tips.GetInstance().Register(obj.name);
                    index += 1;
                }
            }
        }
    }
}
