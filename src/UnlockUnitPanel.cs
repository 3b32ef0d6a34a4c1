/*
 * Runs the screen for unlocking a unit with fragment items. It shows the unit, its stars and the
 * fragments held against those needed, and sends the unlock request once enough are held. It can
 * also slide open a list of levels that drop the fragment. UpdateUI loads a unit and sets
 * visibility, and UnlockUnit checks stock through JudgeCondition before sending. Opening and
 * closing the list go through two NGUI TweenPosition components and the flags that TweenCallback
 * reads when the unlock tween ends. A server reply with command 132 closes the list and hides the
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockUnitPanel : MonoBehaviour {
    public UISprite icon;
    public UISprite suiPianSprite;
    public UISprite p2_suipianSprite;
    public UILabel nameLabel;
    public UILabel suiPianCount;
    public UILabel suiPianName;
    public UILabel p2_suipianName;
    public UILabel p2_suipianCount;

    public GameObject oddObj;
    public GameObject evenOBJ;
    public GameObject specialUnit;

    public GameObject UnlockBtn;
    public GameObject JumpPanel;
    public GameObject UnlockPanel;
    public GameObject Go_Panel;
    public GameObject OpenPanelBtn;

    public Transform levelParent;

    private TweenPosition unlockTween;
    private TweenPosition jumpTween;
    private UnlockArmy unitInfo;
    private List<LevelInfo> levelList;
    private List<UnlockJumpItem> unlockJumpItemList;

    /// <summary>
    /// True while the drop list is closed, so the next fragment click opens it. JumpPanelOpen,
    /// Close, OpenUnlockPanel and the 132 reply keep it in step.
    /// </summary>
    private bool jumpPanelShow = true;
    /// <summary>
    /// Set just before the unlock tween plays in reverse, so TweenCallback knows the list is
    /// closing and does not reopen it. TweenCallback clears it each time.
    /// </summary>
    private bool canBack;
    private bool isReverse;
    private List<LevelTableRecord> levelTableList;
    /// <summary>
    /// Fragment item found by UpdateUI; the drop list and the shortage message read its name and
    /// output levels.
    /// </summary>
    private ItemInfo itemInfo = new ItemInfo();

	// Use this for initialization
	void Awake () {
        levelList = new List<LevelInfo>();
        unlockJumpItemList = new List<UnlockJumpItem>();

        levelTableList = new List<LevelTableRecord>();

        InitPanel();
        
	}
	
    void Start()
    {
        UIEventListener.Get(UnlockBtn).onClick = UnlockUnit;
        UIEventListener.Get(suiPianSprite.gameObject).onClick = JumpPanelOpen;
        unlockTween = UnlockPanel.GetComponent<TweenPosition>();
        jumpTween = JumpPanel.GetComponent<TweenPosition>();
        
        // The callback on the unlock tween drives the second stage of opening the drop list.
        EventDelegate.Add(unlockTween.onFinished, this.TweenCallback);
        // Registers this object for server replies, which arrive in UpdateProtocol.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
    }

	// Update is called once per frame
	void Update () {
	}

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int reflectCMD = para.CMD;
        switch (reflectCMD)
        {
            // Command 132 is the only one handled. An open drop list is reversed the same way a
            // second fragment click does it, then the whole screen is hidden.
            case 132:
                if (!jumpPanelShow)
                {
                    JumpPanel.SetActive(false);
                    canBack = true;
                    unlockTween.PlayReverse();
                    jumpPanelShow = true;
                }
                gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    public void UpdateUI(UnlockArmy info)
    {
        unitInfo = info;
        // The unlock flag drives visibility through ResetState. IsLock is true for an owned unit,
        // despite its name; an owned unit hides this screen and returns with nothing filled in.
        ResetState();

       

        if (unitInfo.IsLock)
        {
            
            return;
        }

        // The fragment's item id and required count come from the research entry for the unit's
        // SolderID.
        ArmyResearchItem armyResearchItem = CampData.GetInstance().GetArmyItem(unitInfo.NatureItem.SolderID);
        UnitRes resItem = ResourceLoadManage.GetInstance().GetUnitRes(unitInfo.NatureItem.SolderID);

        nameLabel.text = unitInfo.NatureItem.SoliderName;
        icon.spriteName = resItem.IconID.ToString();

        itemInfo = CampData.GetInstance().itemInfoList.Find(tempInfo => tempInfo.ID == armyResearchItem.item_id);
        suiPianSprite.spriteName = itemInfo.Icon.ToString();
        suiPianName.text = "[87fff5]" + itemInfo.ItemName;
        specialUnit.SetActive(true);

        ResetStar(unitInfo.NatureItem.StarWr);

        // The count text is written last; JumpPanelOpen later copies that text into the drop list
        // header.
        UpdateResInfo();
    }

    public int GetUnitID()
    {
        return unitInfo.NatureItem.SolderID;
    }

    /// <summary>
    /// Toggles the drop list in two stages. Opening resets the list tween and plays the unlock
    /// tween forward, and TweenCallback then shows the list and slides it in. Closing hides the
    /// list at once and plays the unlock tween back with canBack set.
    /// </summary>
    public void JumpPanelOpen(GameObject obj)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (jumpPanelShow)
        {
            jumpTween.ResetToBeginning();
            unlockTween.PlayForward();
            UpdateJumpUI(suiPianCount.text, itemInfo);
            jumpPanelShow = false;
        }
        else
        {
            JumpPanel.SetActive(false);
            canBack = true;
            unlockTween.PlayReverse();
            jumpPanelShow = true;
        }
    }

    /// <summary>
    /// Runs when the unlock tween finishes in either direction, and canBack tells the two apart.
    /// After a forward play it shows the list and slides it in; after a reverse it only notes the
    /// direction.
    /// </summary>
    public void TweenCallback()
    {

        if (!canBack)
        {
            JumpPanel.SetActive(true);
            jumpTween.PlayForward();
            isReverse = false;
        }
        else
        {
            isReverse = true;
        }
        canBack = false;

    }

    /// <summary>
    /// Reverses the unlock tween only when the list is open. It then hides the outer panel and the
    /// list, and resets the flag so the next fragment click opens the list.
    /// </summary>
    public void Close()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (!jumpPanelShow)
        {
            JumpPanel.SetActive(false);
            canBack = true;
            unlockTween.PlayReverse();
        }
        Go_Panel.SetActive(false);

        JumpPanel.SetActive(false);
        jumpPanelShow = true;
    }

    /// <summary>
    /// Clears the current list, then points levelList at the normal-level list stored under the
    /// highest hard section id.
    /// </summary>
    private void ResetLevelList()
    {
        levelList.Clear();
        int seceionId = LevelData.GetInstance().MaxHardSectionID;
        levelList = (List<LevelInfo>)LevelData.GetInstance().normalLevelInfoList[seceionId];
    }

    /// <summary>
    /// First turns off every star child in both groups. It then shows the group matching the parity
    /// of starWr and turns on that group's first starWr children: 3 stars show odd children 0 to 2.
    /// Each group needs at least starWr children.
    /// </summary>
    private void ResetStar(int starWr)
    {
        for (int i = 0; i < oddObj.transform.childCount; i++)
        {
            oddObj.transform.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < evenOBJ.transform.childCount; i++)
        {
            evenOBJ.transform.GetChild(i).gameObject.SetActive(false);
        }


        if (starWr % 2 == 1)
        {
            oddObj.SetActive(true);
            evenOBJ.SetActive(false);

            for (int i = 0; i < starWr; i++)
            {
                oddObj.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
        {
            oddObj.SetActive(false);
            evenOBJ.SetActive(true);

            for (int i = 0; i < starWr; i++)
            {
                evenOBJ.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Finds the fragment by server id and colours the count. None held shows a red 0. Enough held
    /// shows all cyan. Fewer shows the held number in red: 3 of 10 gives a red 3, then a cyan /10.
    /// </summary>
    public void UpdateResInfo()
    {
        ArmyResearchItem armyResearchItem = CampData.GetInstance().GetArmyItem(unitInfo.NatureItem.SolderID);
        Item item = ItemData.GetInstance().GetServerIDItem(armyResearchItem.item_id);

        if (item == null)
        {
            suiPianCount.text = "[FF0000]0[87fff5]/" + armyResearchItem.item_cnt;

        }
        else if (item.Count >= armyResearchItem.item_cnt)
        {
            suiPianCount.text = "[87fff5]" + item.Count + "/" + armyResearchItem.item_cnt;
        }
        else
        {
            suiPianCount.text = "[FF0000]" + item.Count + "[87fff5]/" + armyResearchItem.item_cnt;
        }
    }


    public void UnlockUnit(GameObject obj)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (JudgeCondition(true))
        {
            Common.ShowConnectUI(true);
            GameServerNetProcess.GetInstance().SendUnlockUnit(unitInfo.NatureItem.SolderID);
        }
    }

    /// <summary>
    /// Searches the item list by ItemID, unlike UpdateResInfo, which looks the item up by server
    /// id. A missing item and a count below item_cnt both show message 928 with the fragment name
    /// and return false.
    /// </summary>
    private bool JudgeCondition(bool isBuy)
    {
        
        ArmyResearchItem armyResearchItem = CampData.GetInstance().GetArmyItem(unitInfo.NatureItem.SolderID);
        Item item = ItemData.GetInstance().GetItems().Find(tempItem => tempItem.ItemID == armyResearchItem.item_id);
        
        
        if(item == null)
        {
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, string.Format(GameLangrage.GetCharactor("928"), itemInfo.ItemName), null);
            return false;
        }

        if(item.Count < armyResearchItem.item_cnt)
        {
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, string.Format(GameLangrage.GetCharactor("928"), itemInfo.ItemName), null);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Fills the fragment header and up to three drop rows from the cached level records. Each
    /// non-empty field must have a third hyphen part to parse as the level id. Titles use the same
    /// section and id digits as UnlockJumpPanel.
    /// </summary>
    public void UpdateJumpUI(string countInfo, ItemInfo itemInfo)
    {
        p2_suipianSprite.spriteName = itemInfo.Icon.ToString();
        p2_suipianName.text = "[87fff5]" + itemInfo.ItemName;
        p2_suipianCount.text = countInfo;

        // A drop slot is hidden when its field is null or empty.
        if (!string.IsNullOrEmpty(itemInfo.OutputLevel1))
        {
            string[] split1 = itemInfo.OutputLevel1.Split('-');
            int id1 = int.Parse(split1[2]);
            LevelTableRecord levelTableRecord1 = levelTableList.Find(levelTable => levelTable.LevelID == id1);
            unlockJumpItemList[0].UpdateUI(levelTableRecord1.SectionID + "-" + id1 % 10000 / 100 + levelTableRecord1.LevelName, levelTableRecord1.LevelIcon, levelTableRecord1.LevelType, levelTableRecord1.SectionID, levelTableRecord1.LevelID);
            unlockJumpItemList[0].gameObject.SetActive(true);
        }else
        {
            unlockJumpItemList[0].gameObject.SetActive(false);
        }

        if (!string.IsNullOrEmpty(itemInfo.OutputLevel2))
        {
            string[] split2 = itemInfo.OutputLevel2.Split('-');
            int id2 = int.Parse(split2[2]);
            LevelTableRecord levelTableRecord2 = levelTableList.Find(levelTable => levelTable.LevelID == id2);
            unlockJumpItemList[1].UpdateUI(levelTableRecord2.SectionID + "-" + id2 % 10000 / 100 + levelTableRecord2.LevelName, levelTableRecord2.LevelIcon, levelTableRecord2.LevelType, levelTableRecord2.SectionID, levelTableRecord2.LevelID);
            unlockJumpItemList[1].gameObject.SetActive(true);
        }else
        {
            unlockJumpItemList[1].gameObject.SetActive(false);
        }

        if (!string.IsNullOrEmpty(itemInfo.OutputLevel3))
        {
            string[] split3 = itemInfo.OutputLevel3.Split('-');
            int id3 = int.Parse(split3[2]);
            LevelTableRecord levelTableRecord3 = levelTableList.Find(levelTable => levelTable.LevelID == id3);
            unlockJumpItemList[2].UpdateUI(levelTableRecord3.SectionID + "-" + id3 % 10000 / 100 + levelTableRecord3.LevelName, levelTableRecord3.LevelIcon, levelTableRecord3.LevelType, levelTableRecord3.SectionID, levelTableRecord3.LevelID);
            unlockJumpItemList[2].gameObject.SetActive(true);
        }
        else
        {
            unlockJumpItemList[2].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same cache build as UnlockJumpPanel. It collects the row components under levelParent and a
    /// level record for each distinct drop entry of every item. Null entries and entries with fewer
    /// than three hyphen parts are skipped.
    /// </summary>
    private void InitPanel()
    {
        for (int i = 0; i < levelParent.childCount; i++)
        {
            UnlockJumpItem item = levelParent.GetChild(i).GetComponent<UnlockJumpItem>();
            unlockJumpItemList.Add(item);
        }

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

        tempList.RemoveAll(level => level == null);

        for (int i = 0; i < tempList.Count; i++)
        {
            string[] split = tempList[i].Split('-');
            LevelTableRecord levelTable = new LevelTableRecord();
            if(split.Length > 2)
            {
                Table.GetLevelInfo(int.Parse(split[2]), out levelTable);
                levelTableList.Add(levelTable);
            }
            
        }
    }
    private void ResetState()
    {
        // Hides both this screen and its opening button for an owned unit (IsLock true).
        if (unitInfo.IsLock)
        {
            OpenPanelBtn.SetActive(false);
            gameObject.SetActive(false);
        }
        else
        {
            OpenPanelBtn.SetActive(true);
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the outer panel with the drop list hidden and the flag reset, so the first fragment
    /// click opens the list.
    /// </summary>
    public void OpenUnlockPanel()
    {
        Go_Panel.SetActive(true);
        JumpPanel.SetActive(false);
        jumpPanelShow = true;
    }
}
