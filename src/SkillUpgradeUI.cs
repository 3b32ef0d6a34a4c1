/*
 * Skill upgrade screen: every skill, locked or not, gets a SkillUpgradeItem row in a grid. SetData
 * shows the selected skill's next-level or unlock cost, and UpgradeSkill checks the same costs
 * before asking the server to upgrade. When Tag_DataUpgradeSkill arrives, UpdateProtocol redraws
 * that row and the detail panel and recomputes the red points. OpenUI builds the list once and
 * selects the first row, and SelectSkillItem keeps selectSkillID for UpgradeSkill.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Requirements for reaching one skill level. level is the player level needed; items and
/// itemCounts are index-aligned, as are res and resCounts.
/// </summary>
public class UpgradeSkillInfo
{
    public int level;
    public List<int> items;
    public List<int> itemCounts;
    public List<int> res;
    public List<int> resCounts;
}

public class SkillUpgradeUI : MonoBehaviour ,ISystemInterfaceUI
{
    const string skillUpgradeItem = "Art/UI/Skill/SkillUpgradeItem";
    /// <summary>
    /// Skills at this level have no next level: SetData hides every cost panel and CheckRedPoint
    /// turns their dot off.
    /// </summary>
    const int maxLevel = 20;

    public UILabel skillNameLabel;
    public UILabel levelLabel;
    public UILabel descLabel;

    public GameObject nextContainer;
    public UILabel nextLevelDesc;

    public GameObject unlockContainer;
    public List<GameObject> unlockItems;
    public UILabel unlockPlayerLevelLabel;

    public GameObject upgradeContainer;
    public List<GameObject> upgradeItems;
    public UILabel upgradePlayerLevelLabel;

    public UIToggle skillUpgradeToggle;
    public UIToggle skillCarryToggle;

    public UIScrollView skillScrollView;
    public UIGrid grid;

    public UIAnchor anchor;
    public UITexture bkTexture;

    /// <summary>
    /// Rows are added in GetSkillList order and named by sid; CheckRedPoint relies on index i
    /// matching that same order.
    /// </summary>
    private List<GameObject> skillItemList;

    /// <summary>
    /// Set only when SelectSkillItem finds the skill, and read by UpgradeSkill.
    /// </summary>
    private int selectSkillID;

    private string systemName;
    public string SystemName
    {
        get
        {
            return systemName;
        }
        set
        {
            systemName = value;
        }
    }

    void Awake()
    {
        skillItemList = new List<GameObject>();
    }

    void Start()
    {
        Common.AdjustScreenAspect(transform);

        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
        SetBKTextureAspect();

        systemName = GameLangrage.GetCharactor("60");
        Common.AdjustTextureColor(bkTexture,0.7f);
        // Anchoring to the UI root makes ChangeAnchor position the panel relative to the whole
        // screen.
        anchor.container = NGUITools.GetRoot(gameObject);
        anchor.ChangeAnchor();

    }

    void Update()
    {

    }

    /// <summary>
    /// Same sizing as the carry screen: below 2:1 the height is ceil(720 / screenAspect) with width
    /// about 1280, and wider screens get a fixed 1280x720.
    /// </summary>
    void SetBKTextureAspect()
    {
        float screenAspect = Common.GetScreenAspect();
        //适合高度
        if((float)Screen.width / (float)Screen.height < 1.5f)
        {
            bkTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / screenAspect);
            bkTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        //正常范围
        else if((float)Screen.width / (float)Screen.height >= 1.5f && (float)Screen.width / (float)Screen.height <= 2f)
        {
            bkTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / screenAspect);
            bkTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        else
        {
            bkTexture.height = 720;
            bkTexture.width = 1280;
        }
    }


    /// <summary>
    /// Has three states. A maxed skill hides all cost panels. A learned skill below maxLevel shows
    /// the next-level description and upgrade cost. An unlearned skill shows the level-1 unlock
    /// cost.
    /// </summary>
    void SetData(SkillItem skillItem)
    {
        skillNameLabel.text = skillItem.name;

        if (skillItem.lv > 0)
        {
            levelLabel.text = "Lv " + skillItem.lv.ToString();
            descLabel.text = skillItem.desc;

            if (skillItem.lv >= maxLevel)
            {
                upgradeContainer.SetActive(false);
                unlockContainer.SetActive(false);
                nextContainer.SetActive(false);
            }
            else
            {
                upgradeContainer.SetActive(true);
                unlockContainer.SetActive(false);
                nextContainer.SetActive(true);

                nextLevelDesc.text = Table.GetSkillDesc(skillItem.sid, skillItem.lv + 1);

                UpgradeSkillInfo skillInfo = Table.GetUpgradeSkillInfo(skillItem.sid,skillItem.lv+1);

                // Text 1427 is formatted with a color tag and the required level: red when the
                // player is below it, yellow otherwise.
                if (skillInfo.level > GameData.GetInstance().Level)
                {
                    upgradePlayerLevelLabel.text = string.Format(GameLangrage.GetCharactor("1427"), "[ff0000]", skillInfo.level);
                }
                else
                {
                    upgradePlayerLevelLabel.text = string.Format(GameLangrage.GetCharactor("1427"), "[ffff00]", skillInfo.level);
                }

                // Every slot is hidden first, so cost slots left over from the previously selected
                // skill do not remain.
                for (int i = 0; i < upgradeItems.Count; i++)
                {
                    upgradeItems[i].SetActive(false);
                }

                // count is the next free slot; items take slots from 0 and resources follow. For
                // example, 2 items and 1 resource with 4 slots fill slots 0 and 1 with items, put
                // the resource in slot 2 and leave slot 3 hidden.
                int count = 0;

                for (int i = 0; i < skillInfo.items.Count; i++)
                {
                    upgradeItems[i].SetActive(true);

                    ItemInfo itemInfo = new ItemInfo();
                    Table.GetItemInfo(skillInfo.items[i], out itemInfo);

                    upgradeItems[i].GetComponent<UISprite>().spriteName = itemInfo.Icon.ToString();
                    upgradeItems[i].name = itemInfo.ID.ToString();

                    Item item = ItemData.GetInstance().GetItem(skillInfo.items[i]);
                    if (item != null)
                    {
                        // The count turns red when fewer are owned than needed, and also when the
                        // item is not owned at all.
                        if (item.Count < skillInfo.itemCounts[i])
                        {
                            upgradeItems[i].transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "[ff0000]x" + skillInfo.itemCounts[i].ToString();
                        }
                        else
                        {
                            upgradeItems[i].transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "x" + skillInfo.itemCounts[i].ToString();
                        }

                    }
                    else
                    {
                        upgradeItems[i].transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "[ff0000]x" + skillInfo.itemCounts[i].ToString();
                    }

                    Tips.GetInstance().Register(itemInfo.ID.ToString());
                    count++;
                }

                for (int i = 0; i < skillInfo.res.Count; i++)
                {
                    // Resources are placed only while slots remain; extra resources are not shown.
                    if (count < upgradeItems.Count)
                    {
                        upgradeItems[count].SetActive(true);

                        ItemInfo itemInfo = new ItemInfo();
                        // Resource ids are shifted by a fixed offset to find their item-table
                        // entry for icon and name.
                        Table.GetItemInfo(skillInfo.res[i] + 41990000,out itemInfo);

                        upgradeItems[count].GetComponent<UISprite>().spriteName = itemInfo.Icon.ToString();
                        upgradeItems[count].name = itemInfo.ID.ToString();

                        // Every resource amount is compared against the player's Gold.
                        if (GameData.GetInstance().Gold < skillInfo.resCounts[i])
                        {
                            upgradeItems[count].transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "[ff0000]x" + Common.GetNumberText(skillInfo.resCounts[i], true, false);
                        }
                        else
                        {
                            upgradeItems[count].transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "x" + Common.GetNumberText(skillInfo.resCounts[i], true, false);
                        }

                        Tips.GetInstance().Register(itemInfo.ID.ToString());
                        count++;
                    }
                }
            }
        }
        else
        {
            // Unlearned skill: uses text 459 in place of a level, and the level-1 requirements
            // fill the unlock slots with the same layout as the upgrade branch.
            levelLabel.text = GameLangrage.GetCharactor("459");
            descLabel.text = skillItem.desc;

            nextContainer.SetActive(false);
            unlockContainer.SetActive(true);
            upgradeContainer.SetActive(false);

            UpgradeSkillInfo skillInfo = Table.GetUpgradeSkillInfo(skillItem.sid,1);

            if (skillInfo.level > GameData.GetInstance().Level)
            {
                unlockPlayerLevelLabel.text = string.Format(GameLangrage.GetCharactor("1427"), "[ff0000]", skillInfo.level);
            }
            else
            {
                unlockPlayerLevelLabel.text = string.Format(GameLangrage.GetCharactor("1427"), "[ffff00]", skillInfo.level);
            }

            for (int i = 0; i < upgradeItems.Count; i++)
            {
                unlockItems[i].SetActive(false);
            }

            int count = 0;

            for (int i = 0; i < skillInfo.items.Count; i++)
            {
                unlockItems[i].SetActive(true);

                ItemInfo itemInfo = new ItemInfo();
                Table.GetItemInfo(skillInfo.items[i], out itemInfo);

                unlockItems[i].GetComponent<UISprite>().spriteName = itemInfo.Icon.ToString();
                unlockItems[i].name = itemInfo.ID.ToString();

                Item item = ItemData.GetInstance().GetItem(skillInfo.items[i]);
                if (item != null)
                {
                    if (item.Count < skillInfo.itemCounts[i])
                    {
                        unlockItems[i].transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "[ff0000]x" + skillInfo.itemCounts[i].ToString();
                    }
                    else
                    {
                        unlockItems[i].transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "x" + skillInfo.itemCounts[i].ToString();
                    }

                }
                else
                {
                    unlockItems[i].transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "[ff0000]x" + skillInfo.itemCounts[i].ToString();
                }

                Tips.GetInstance().Register(itemInfo.ID.ToString());
                count++;
            }

            for (int i = 0; i < skillInfo.res.Count; i++)
            {
                if (count < upgradeItems.Count)
                {
                    unlockItems[count].SetActive(true);

                    ItemInfo itemInfo = new ItemInfo();
                    Table.GetItemInfo(skillInfo.res[i] + 41990000,out itemInfo);

                    unlockItems[count].GetComponent<UISprite>().spriteName = itemInfo.Icon.ToString();
                    unlockItems[count].name = itemInfo.ID.ToString();

                    if (GameData.GetInstance().Gold < skillInfo.resCounts[i])
                    {
                        unlockItems[count].transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "[ff0000]x" + Common.GetNumberText(skillInfo.resCounts[i], true, false);
                    }
                    else
                    {
                        unlockItems[count].transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "x" + Common.GetNumberText(skillInfo.resCounts[i], true, false);
                    }

                    Tips.GetInstance().Register(itemInfo.ID.ToString());
                    count++;
                }
            }
        }
    }

    /// <summary>
    /// Creates a row for every skill, including locked ones, and names each row by sid so that
    /// UpdateSkillItem and SelectSkillItem can find it.
    /// </summary>
    void CreateSkillItem()
    {
        List<SkillItem> skillItems = SkillData.GetInstance().GetSkillList();
        for (int i = 0; i < skillItems.Count; i++)
        {
            GameObject item = ResourceLoadManage.GetInstance().CloneResource(skillUpgradeItem, Vector3.zero, Quaternion.identity) as GameObject;
            if (item != null)
            {
                item.GetComponent<SkillUpgradeItem>().SetData(skillItems[i].sid, skillItems[i].lv);
                UIEventListener.Get(item).onClick = SelectSkillItem;
                item.transform.parent = grid.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.name = skillItems[i].sid.ToString();
                skillItemList.Add(item);
            }
        }
        grid.Reposition();
        skillScrollView.ResetPosition(true);
    }

    /// <summary>
    /// Redraws only the row whose name matches the skill's sid.
    /// </summary>
    void UpdateSkillItem(SkillItem skillItem)
    {
        for (int i = 0; i < skillItemList.Count; i++)
        {
            if (skillItemList[i].name == skillItem.sid.ToString())
            {
                skillItemList[i].GetComponent<SkillUpgradeItem>().SetData(skillItem.sid, skillItem.lv);
                break;
            }
        }
    }

    /// <summary>
    /// The row name is the sid; the detail panel and selectSkillID change only if SkillData knows
    /// that skill.
    /// </summary>
    public void SelectSkillItem(GameObject obj)
    {
        SkillItem skillItem = SkillData.GetInstance().GetSkill(int.Parse(obj.name));
        if (skillItem != null)
        {
            SetData(skillItem);
            selectSkillID = int.Parse(obj.name);
        }
    }

    /// <summary>
    /// The list is built only on the first open, which requires at least one skill for index 0.
    /// Later opens keep the rows and the selection and only recompute the red points.
    /// </summary>
    public void OpenUI()
    {
        if (skillItemList.Count == 0)
        {
            CreateSkillItem();
            SelectSkillItem(skillItemList[0]);
            skillItemList[0].GetComponent<SkillUpgradeItem>().ShowSelect(true);
        }
        CheckRedPoint();
        skillCarryToggle.CancelSelect();
        skillUpgradeToggle.value = true;
    }

    /// <summary>
    /// Checks run in order: player level, then gold for each resource, then each item. The first
    /// failure shows a message and returns, and only when all of them pass does the request go out.
    /// </summary>
    public void UpgradeSkill()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        SkillItem skillItem = SkillData.GetInstance().GetSkill(selectSkillID);
        UpgradeSkillInfo skillInfo = Table.GetUpgradeSkillInfo(skillItem.sid, skillItem.lv + 1);
        if (GameData.GetInstance().Level < skillInfo.level)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1428"));
            return;
        }
        for (int i = 0; i < skillInfo.res.Count; i++)
        {
            if (GameData.GetInstance().Gold < skillInfo.resCounts[i])
            {
                // A gold shortfall opens the buy-gold box instead of a plain message.
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD,0);
                return;
            }
        }
        for (int i = 0; i < skillInfo.items.Count; i++)
        {
            Item item = ItemData.GetInstance().GetItem(skillInfo.items[i]);
            ItemInfo itemInfo = new ItemInfo();
            Table.GetItemInfo(skillInfo.items[i], out itemInfo);
            if (item != null)
            {
                if (item.Count < skillInfo.itemCounts[i])
                {
                    Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1429"), "[FFFFFF]" + itemInfo.ItemName));
                    return;
                }
            }
            else
            {
                Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1429"), "[FFFFFF]" + itemInfo.ItemName));
                return;
            }
        }
        Common.ShowConnectUI(true, false);
        // The result comes back as Tag_DataUpgradeSkill and is handled in UpdateProtocol.
        GameServerNetProcess.GetInstance().SendUpgradeSkillRequest(selectSkillID);
    }

    public void ShowSkillCarryAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        MainUI.GetInstance().mainScene.OpenSkillBuyAnchor();
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            case (int)ProtrolTag.Tag_DataUpgradeSkill:       
                {
                    SkillItem skillItem = SkillData.GetInstance().GetSkill(((SkillDataReflctive)para).ID);
                    UpdateSkillItem(skillItem);
                    if (skillItem != null)
                    {
                        SetData(skillItem);
                    }
                    // Spending on an upgrade changes what is affordable, so every dot is
                    // recomputed, not just the one for the upgraded skill.
                    CheckRedPoint();
                }
                break;
        }
    }

     /// <summary>
     /// Each dot starts on, and any unmet requirement turns it off, so it stays on only when the
     /// player level, every gold amount and every item count are met. At level 20, toLevel is 21,
     /// which exceeds maxLevel, so the dot goes off without a table lookup.
     /// </summary>
     void CheckRedPoint()
    {
        List<SkillItem> skills = SkillData.GetInstance().GetSkillList();
        for (int i = 0; i < skills.Count; i++)
        {
            SkillItem item = skills[i];
            int toLevel = item.lv + 1;
            skillItemList[i].GetComponent<SkillUpgradeItem>().ShowRedPoint(true);
            if (toLevel <= maxLevel)
            {
                UpgradeSkillInfo skillInfo = Table.GetUpgradeSkillInfo(item.sid, toLevel);
                if (GameData.GetInstance().Level < skillInfo.level)
                {
                    skillItemList[i].GetComponent<SkillUpgradeItem>().ShowRedPoint(false);
                }
                else
                {
                    // res is null-checked here, while items is iterated without a check.
                    if (skillInfo.res != null)
                    {
                        for (int j = 0; j < skillInfo.res.Count; j++)
                        {
                            if (GameData.GetInstance().Gold < skillInfo.resCounts[j])
                            {
                                skillItemList[i].GetComponent<SkillUpgradeItem>().ShowRedPoint(false);
                            }
                        }
                    }
                    for (int j = 0; j < skillInfo.items.Count; j++)
                    {
                        Item resItem = ItemData.GetInstance().GetItem(skillInfo.items[j]);
                        ItemInfo itemInfo = new ItemInfo();
                        Table.GetItemInfo(skillInfo.items[j], out itemInfo);
                        if (resItem != null)
                        {
                            if (resItem.Count < skillInfo.itemCounts[j])
                            {
                                skillItemList[i].GetComponent<SkillUpgradeItem>().ShowRedPoint(false);
                            }
                        }
                        else
                        {
                            skillItemList[i].GetComponent<SkillUpgradeItem>().ShowRedPoint(false);
                        }
                    }
                }
            }
            else
            {
                skillItemList[i].GetComponent<SkillUpgradeItem>().ShowRedPoint(false);
            }
        }
    }
}
