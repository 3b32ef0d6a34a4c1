/*
 * Lists up to three levels an item drops from. Awake collects the UnlockJumpItem rows under
 * levelParent. It also builds a cache of level records for every drop entry named by any item in
 * the camp item list. UpdateUI then finds records in that cache by level id and fills the first
 * three rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockJumpPanel : MonoBehaviour
{

    public UISprite itemIcon;
    public UILabel itemName;
    public UILabel countLabel;
    private List<UnlockJumpItem> unlockJumpItemList;
    private List<LevelTableRecord> levelTableList;

    public Transform levelParent;
    // Use this for initialization
    void Awake()
    {
        unlockJumpItemList = new List<UnlockJumpItem>();
        levelTableList = new List<LevelTableRecord>();

        InitPanel();

    }

    private void InitPanel()
    {
        for (int i = 0; i < levelParent.childCount; i++)
        {
            UnlockJumpItem item = levelParent.GetChild(i).GetComponent<UnlockJumpItem>();
            unlockJumpItemList.Add(item);
        }

        // Drop entries are hyphen-separated strings whose third part is the level id; an entry
        // shared by several items is kept once.
        List<ItemInfo> itemInfoList = CampData.GetInstance().itemInfoList;
        List<string> tempList = new List<string>();
        for (int i = 0; i < itemInfoList.Count; i++)
        {
            if (!tempList.Contains(itemInfoList[i].OutputLevel1))
            {
                tempList.Add(itemInfoList[i].OutputLevel1);
            }
            if (!tempList.Contains(itemInfoList[i].OutputLevel2))
            {
                tempList.Add(itemInfoList[i].OutputLevel2);
            }
            if (!tempList.Contains(itemInfoList[i].OutputLevel3))
            {
                tempList.Add(itemInfoList[i].OutputLevel3);
            }
        }

        // Nulls are removed before splitting. Entries with fewer than three parts, such as an
        // empty string, are skipped and add no record.
        tempList.RemoveAll(level => level == null);

        for (int i = 0; i < tempList.Count; i++)
        {
            string[] split = tempList[i].Split('-');
            LevelTableRecord levelTable = new LevelTableRecord();
            if (split.Length > 2)
            {
                Table.GetLevelInfo(int.Parse(split[2]), out levelTable);
                levelTableList.Add(levelTable);
            }
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The count text arrives already formatted by the caller and is shown unchanged.
    /// </summary>
    public void UpdateUI(string countInfo, ItemInfo itemInfo)
    {
        itemIcon.spriteName = itemInfo.Icon.ToString();
        itemName.text = "[87fff5]" + itemInfo.ItemName;
        countLabel.text = countInfo;
        
        string[] split1 = itemInfo.OutputLevel1.Split('-');
        string[] split2 = itemInfo.OutputLevel2.Split('-');
        string[] split3 = itemInfo.OutputLevel3.Split('-');
        
        // Each of the three fields needs at least three hyphen parts, since index 2 of each is
        // parsed.
        int id1 = int.Parse(split1[2]);
        int id2 = int.Parse(split2[2]);
        int id3 = int.Parse(split3[2]);

        LevelTableRecord levelTableRecord1 = levelTableList.Find(levelTable => levelTable.LevelID == id1);
        LevelTableRecord levelTableRecord2 = levelTableList.Find(levelTable => levelTable.LevelID == id2);
        LevelTableRecord levelTableRecord3 = levelTableList.Find(levelTable => levelTable.LevelID == id3);

        // The title is the section, a hyphen, the id's thousands and hundreds digits, then the
        // level name with no separator. For id 10305: 10305 % 10000 = 305, and 305 / 100 = 3.
        unlockJumpItemList[0].UpdateUI(levelTableRecord1.SectionID + "-" + id1 % 10000 / 100 + levelTableRecord1.LevelName, levelTableRecord1.LevelIcon, levelTableRecord1.LevelType,levelTableRecord1.SectionID,levelTableRecord1.LevelID);
        unlockJumpItemList[1].UpdateUI(levelTableRecord2.SectionID + "-" + id2 % 10000 / 100 + levelTableRecord2.LevelName, levelTableRecord2.LevelIcon, levelTableRecord2.LevelType, levelTableRecord2.SectionID, levelTableRecord2.LevelID);
        unlockJumpItemList[2].UpdateUI(levelTableRecord3.SectionID + "-" + id3 % 10000 / 100 + levelTableRecord3.LevelName, levelTableRecord3.LevelIcon, levelTableRecord3.LevelType, levelTableRecord3.SectionID, levelTableRecord3.LevelID);
    }
}
