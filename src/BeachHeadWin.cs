/*
 * Fills a post-battle result screen with up to four player slots. SetData walks the player list in
 * order and writes the VIP, level, server, score, name and reward widgets of the slot matching
 * each position. It hands every non-null reward to SetRewardItems, which fills at most four icon
 * slots. For the entry whose pid matches the local player, it also clones one dead-unit entry per
 * unit into the grid. PositionScrollView then sizes the panel from the grid's child count and
 * resets the scroll view, while SetPlayers separately turns on the player row objects.
 */
using CSProtoData;
using System.Collections.Generic;
using UnityEngine;

public class BeachHeadWin : MonoBehaviour
{

    /// <summary>
    /// Resource path cloned once for each dead unit of the local player in SetData; each clone is
    /// parented under grid.
    /// </summary>
    private const string DeadUnitPath = "Art/UI/Army/ArmyInfo9";

    /// <summary>
    /// The four widget blocks (first, second, third, fouth) have the same layout. SetData maps list
    /// position 0 to first, 1 to second, and so on.
    /// </summary>
    public UISprite firstProtraitSprite;
    public UILabel firstVIPLabel;
    public UILabel firstLVLabel;
    public UILabel firstNameLabel;
    public UILabel firstServerLabel;
    public UILabel firstAddPointLabel;

    /// <summary>
    /// Shown when the player has a reward and hidden otherwise; the matching Hint object is set to
    /// the opposite state.
    /// </summary>
    public GameObject firstItemsObj;
    /// <summary>
    /// Parallel lists, so entry n of the labels belongs to entry n of the sprites. SetRewardItems
    /// writes up to index 3, so each list needs four entries when four or more rewards arrive.
    /// </summary>
    public List<UILabel> firstLabelItems;
    public List<UISprite> firstSpriteItems;

    public GameObject firstHintObj;
    public UILabel firstHintLabel;

    public UISprite secondProtraitSprite;
    public UILabel secondVIPLabel;
    public UILabel secondLVLabel;
    public UILabel secondNameLabel;
    public UILabel secondServerLabel;
    public UILabel secondAddPointLabel;

    public GameObject secondItemsObj;
    public List<UILabel> secondLabelItems;
    public List<UISprite> secondSpriteItems;


    public GameObject secondHintObj;
    public UILabel secondHintLabel;

    public UISprite thirdProtraitSprite;
    public UILabel thirdVIPLabel;
    public UILabel thirdLVLabel;
    public UILabel thirdNameLabel;
    public UILabel thirdServerLabel;
    public UILabel thirdAddPointLabel;

    public GameObject thirdItemsObj;
    public List<UILabel> thirdLabelItems;
    public List<UISprite> thirdSpriteItems;

    public GameObject thirdHintObj;
    public UILabel thirdHintLabel;


    public UISprite fouthProtraitSprite;
    public UILabel fouthVIPLabel;
    public UILabel fouthLVLabel;
    public UILabel fouthNameLabel;
    public UILabel fouthServerLabel;
    public UILabel fouthAddPointLabel;

    public GameObject fouthItemsObj;
    public List<UILabel> fouthLabelItems;
    public List<UISprite> fouthSpriteItems;

    public GameObject fouthHintObj;
    public UILabel fouthHintLabel;

    public UISprite winSprite;

    public UIScrollView deadUnitScrollView;
    public UIGrid grid;
    public UIPanel deadUnitPanel;

    public List<GameObject> playerList;


    /// <summary>
    /// Sets all four hint labels to the same localized text and picks the win banner sprite from
    /// the current language. Any language other than the two checked falls back to the "(En)"
    /// sprite.
    /// </summary>
    void Start()
    {
        firstHintLabel.text = GameLangrage.GetCharactor("747");
        secondHintLabel.text = GameLangrage.GetCharactor("747");
        thirdHintLabel.text = GameLangrage.GetCharactor("747");
        fouthHintLabel.text = GameLangrage.GetCharactor("747");

        if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN))
        {
            winSprite.spriteName = "zhandoushengli";
        }
        else if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJFAN))
        {
            winSprite.spriteName = "zhandoushengli(fan)";
        }
        else
        {
            winSprite.spriteName = "zhandoushengli(En)";
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Closes through the fightUI reached from MainUI rather than deactivating this object itself.
    /// </summary>
    public void Close()
    {
        MainUI.GetInstance().fightUI.Close(); 
    }

    /// <summary>
    /// Fills up to four reward slots, resources first and then items, with one running counter Num
    /// shared by both loops. Example: three resources and two items put the resources in slots 0–2
    /// and the first item in slot 3; the second item is dropped because Num has reached 4.
    /// </summary>
    private void SetRewardItems(CSProtoData.RewardInfo rewardInfo, List<UILabel> itemLabels, List<UISprite> itemSprites)
    {
        int Num = 0;

        // Hides every sprite slot first, so slots filled by an earlier call stay hidden when this
        // reward has fewer entries. Labels are not cleared here.
        for (int i = 0; i < itemSprites.Count; i++)
        {
            itemSprites[i].gameObject.SetActive(false);
        }

        if (rewardInfo.res != null)
        {
            for (int i = 0; i < rewardInfo.res.Count; i++)
            {
                // Num > 3 caps the output at four slots, however many sprites the list holds.
                if (Num > 3)
                {
                    break;
                }

                // The resource sprite name and object name are the resource type offset by fixed
                // constants; e.g. type 2 yields sprite "13002" and object name "41990002".
                itemSprites[Num].spriteName = (rewardInfo.res[i].type + 13000).ToString();
                itemLabels[Num].text = "x" + Common.GetNumberText(rewardInfo.res[i].count, true, false);
                itemSprites[Num].gameObject.SetActive(true);
                itemSprites[Num].gameObject.name = (41990000 + rewardInfo.res[i].type).ToString();
                // Tips is registered with the object name, so the name has to be assigned before
                // this call.
                Tips.GetInstance().Register(itemSprites[Num].gameObject.name);

                Num++;
            }
        }

        if (rewardInfo.items != null)
        {
            for (int i = 0; i < rewardInfo.items.Count; i++)
            {
                if (Num > 3)
                {
                    break;
                }

                // Items use their own icon for the sprite and their id as the object name, which
                // is again registered with Tips.
                itemSprites[Num].spriteName = rewardInfo.items[i].icon.ToString();
                itemLabels[Num].text = "x" + Common.GetNumberText(rewardInfo.items[i].count, true, false);
                itemSprites[Num].gameObject.SetActive(true);
                itemSprites[Num].gameObject.name = rewardInfo.items[i].id.ToString();
                Tips.GetInstance().Register(itemSprites[Num].gameObject.name);

                Num++;
            }
        }
    }

    /// <summary>
    /// Sizes deadUnitPanel from the current number of grid children, then repositions the grid and
    /// snaps the scroll view back. Because it reads the child count, it gives the intended layout
    /// only after SetData has added the dead-unit entries.
    /// </summary>
    public void PositionScrollView()
    {
        int iCount = grid.gameObject.transform.childCount;
        Common.SetPanelFillRange(deadUnitPanel, grid, iCount, 1, false);
        grid.Reposition();
        deadUnitScrollView.ResetPosition(true);
    }

    /// <summary>
    /// Positions 0–3 fill the four slots. Later entries fill no slot (default case) but still reach
    /// the dead-unit step below, so the list order decides which player appears in which slot.
    /// </summary>
    public void SetData(List<MultiDefencePlayerInfo> playerInfo)
    {
        for (int i = 0; i < playerInfo.Count; i++)
        {
            MultiDefencePlayerInfo info = playerInfo[i];

            switch (i)
            {
                case 0:
                    // A VIP level of 0 or less clears the label instead of showing "VIP 0".
                    if (info.vip > 0)
                    {
                        firstVIPLabel.text = "VIP " + info.vip.ToString();
                    }
                    else
                    {
                        firstVIPLabel.text = string.Empty;
                    }

                    firstProtraitSprite.spriteName = info.icon;
                    firstLVLabel.text = Common.GetLVString() + info.lv.ToString();
                    firstServerLabel.text = string.Format(GameLangrage.GetCharactor("683"), info.serName);
                    firstAddPointLabel.text = string.Format(GameLangrage.GetCharactor("686"), info.recvScore);

                    // The local player's name, matched by pid, gets a colour markup prefix so it
                    // stands out from the others.
                    if (Game.GetInstance().Pid == info.pid)
                    {
                        firstNameLabel.text = string.Format("{0}{1}", "[3DFF45]", info.name);
                    }
                    else
                    {
                        firstNameLabel.text = info.name;
                    }

                    // A null reward shows the hint object in place of the item row. SetRewardItems
                    // is only called with a non-null reward, so it does not check for one.
                    if (info.reward == null)
                    {
                        firstItemsObj.SetActive(false);
                        firstHintObj.SetActive(true);
                    }
                    else
                    {
                        firstItemsObj.SetActive(true);
                        firstHintObj.SetActive(false);

                        SetRewardItems(info.reward, firstLabelItems, firstSpriteItems);
                    }

                    break;
                // Same steps as case 0, using the second slot's widgets.
                case 1:
                    if (info.vip > 0)
                    {
                        secondVIPLabel.text = "VIP " + info.vip.ToString();
                    }
                    else
                    {
                        secondVIPLabel.text = string.Empty;
                    }

                    secondProtraitSprite.spriteName = info.icon;
                    secondLVLabel.text = Common.GetLVString() + info.lv.ToString();
                    secondServerLabel.text = string.Format(GameLangrage.GetCharactor("683"), info.serName);
                    secondAddPointLabel.text = string.Format(GameLangrage.GetCharactor("686"), info.recvScore);

                    if (Game.GetInstance().Pid == info.pid)
                    {
                        secondNameLabel.text = string.Format("{0}{1}", "[3DFF45]", info.name);
                    }
                    else
                    {
                        secondNameLabel.text = info.name;
                    }

                    if (info.reward == null)
                    {
                        secondItemsObj.SetActive(false);
                        secondHintObj.SetActive(true);
                    }
                    else
                    {
                        secondItemsObj.SetActive(true);
                        secondHintObj.SetActive(false);

                        SetRewardItems(info.reward, secondLabelItems, secondSpriteItems);
                    }
                    break;
                // Same steps as case 0, using the third slot's widgets.
                case 2:
                    if (info.vip > 0)
                    {
                        thirdVIPLabel.text = "VIP " + info.vip.ToString();
                    }
                    else
                    {
                        thirdVIPLabel.text = string.Empty;
                    }

                    thirdProtraitSprite.spriteName = info.icon;
                    thirdLVLabel.text = Common.GetLVString() + info.lv.ToString();
                    thirdServerLabel.text = string.Format(GameLangrage.GetCharactor("683"), info.serName);
                    thirdAddPointLabel.text = string.Format(GameLangrage.GetCharactor("686"), info.recvScore);
                    if (Game.GetInstance().Pid == info.pid)
                    {
                        thirdNameLabel.text = string.Format("{0}{1}", "[3DFF45]", info.name);
                    }
                    else
                    {
                        thirdNameLabel.text = info.name;
                    }

                    if (info.reward == null)
                    {
                        thirdItemsObj.SetActive(false);
                        thirdHintObj.SetActive(true);
                    }
                    else
                    {
                        thirdItemsObj.SetActive(true);
                        thirdHintObj.SetActive(false);

                        SetRewardItems(info.reward, thirdLabelItems, thirdSpriteItems);
                    }
                    break;
                // Same steps as case 0, using the fouth slot's widgets.
                case 3:
                    if (info.vip > 0)
                    {
                        fouthVIPLabel.text = "VIP " + info.vip.ToString();
                    }
                    else
                    {
                        fouthVIPLabel.text = string.Empty;
                    }

                    fouthProtraitSprite.spriteName = info.icon;
                    fouthLVLabel.text = Common.GetLVString() + info.lv.ToString();
                    fouthServerLabel.text = string.Format(GameLangrage.GetCharactor("683"), info.serName);
                    fouthAddPointLabel.text = string.Format(GameLangrage.GetCharactor("686"), info.recvScore);
                    if (Game.GetInstance().Pid == info.pid)
                    {
                        fouthNameLabel.text = string.Format("{0}{1}", "[3DFF45]", info.name);
                    }
                    else
                    {
                        fouthNameLabel.text = info.name;
                    }

                    if (info.reward == null)
                    {
                        fouthItemsObj.SetActive(false);
                        fouthHintObj.SetActive(true);
                    }
                    else
                    {
                        fouthItemsObj.SetActive(true);
                        fouthHintObj.SetActive(false);

                        SetRewardItems(info.reward, fouthLabelItems, fouthSpriteItems);
                    }
                    break;
                default:
                    break;
            }

            // Only the local player's dead units are listed, and only when deadUnits is present.
            // Clones are added alongside whatever children grid already has.
            if (Game.GetInstance().Pid == info.pid && info.deadUnits != null)
            {
                // Converts the deadUnits payload into a list of unit template ids. One clone is
                // made per list entry, so a repeated id gives repeated entries.
                List<int> list = CampData.GetInstance().GetUnitsTIDList(info.deadUnits);
                for (int j = 0; j < list.Count; j++)
                {
                    GameObject obj = ResourceLoadManage.GetInstance().CloneResource(DeadUnitPath, Vector3.zero, Quaternion.identity) as GameObject;
                    // A failed clone is skipped, which leaves that unit out of the grid.
                    if (obj != null)
                    {
                        // The object is reparented before its scale and position are reset, so
                        // those local values apply relative to grid.
                        obj.transform.parent = grid.transform;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = Vector3.zero;

                        // The same tid looks up both the display resource and the unit info; the
                        // unit info supplies the star count passed to SetDeadUnit.
                        UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(list[j]);
                        int tid = list[j];
                        Unit unit = CampData.GetInstance().GetUnitInfo(tid.ToString());
                        Common.SetDeadUnit(obj, unit.star, unitRes);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Activates the first count entries of playerList and never deactivates any, so rows turned on
    /// by an earlier call stay on. count must not exceed playerList.Count.
    /// </summary>
    public void SetPlayers(int count)
    {
        for (int i = 0; i < count; i++)
        {
            playerList[i].SetActive(true);
        }
    }
}
