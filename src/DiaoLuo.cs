/*
 * Shows one item's icon and name with up to three levels where it drops, and lets the player jump
 * to one of them. SetData parses each drop string into a LevelInfo, fills the row with the same
 * index in the four row lists, and marks rows whose level is not open yet. The click handlers
 * wired in Awake read the stored record at index 0, 1 or 2, so SetData must run before any click,
 * since it is what creates levelInfoList. A click either shows a message and stops, or closes this
 * panel and opens the fight screen for that record.
 */
using UnityEngine;
using System.Collections.Generic;

public class DiaoLuo : MonoBehaviour {

    public GameObject levelOBJ1;
    public GameObject levelOBJ2;
    public GameObject levelOBJ3;

    public UISprite itemSprite;
    public UILabel itemNameLabel;


    //等级数据
    public List<UILabel> levelTextLabelList;
    public List<GameObject> levelObjList;
    public List<UISprite> levelIconList;
    public List<UILabel> levelOpenLabel;

    /// <summary>
    /// One parsed drop entry, kept so a later click can check and open the same level its row
    /// shows.
    /// </summary>
    private struct LevelInfo
    {
        public int levelType;
        public int sectionID;
        public int levelID;
    }
    /// <summary>
    /// Entry i here and row i of the UI lists describe the same level; SetData rebuilds the list on
    /// every call.
    /// </summary>
    private List<LevelInfo> levelInfoList;


	void Awake () 
    {
        UIEventListener.Get(levelOBJ1).onClick = GotoLevel1;
        UIEventListener.Get(levelOBJ2).onClick = GotoLevel2;
        UIEventListener.Get(levelOBJ3).onClick = GotoLevel3;
	}
	

	void Start () 
    {
	
	}
	
	void Update () 
    {
	}

    //打开界面刷新物品的信息和掉落信息
    public void SetData(string itemSpriteName, string itemName, List<string> diaoluoInfo)
    {
        // Each entry fills the row with the same index, so diaoluoInfo may hold no more entries
        // than the row lists have elements.
        itemSprite.spriteName = itemSpriteName;
        itemNameLabel.text = itemName;

        //刷新掉落信息
        levelOBJ1.SetActive(false);
        levelOBJ2.SetActive(false);
        levelOBJ3.SetActive(false);

        if (levelInfoList == null)
        {
            levelInfoList = new List<LevelInfo>();
        }
        // Cleared on every call so indexes restart at 0; a null diaoluoInfo leaves it empty, and
        // then every click does nothing.
        levelInfoList.Clear();
        if (diaoluoInfo != null)
        {
            for (int i = 0; i < diaoluoInfo.Count; i++)
            {
                string str = diaoluoInfo[i];
                // Worked example: "2-4-104021" gives type 2 from the first character only, so the
                // type must be one digit; the rest becomes "4-104021", section 4 is read up to the
                // next dash, and 104021 becomes levelID. Without a second dash IndexOf returns -1
                // and Substring throws.
                int type = int.Parse(str.Substring(0, 1));
                str = str.Substring(str.IndexOf("-") + 1);
                int sectionID = int.Parse(str.Substring(0, str.IndexOf("-"))); 
                str = str.Substring(str.IndexOf("-") + 1);

                int levelID = int.Parse(str);

    
                LevelTableRecord levelTableRecord;
                // The record is looked up by level ID alone, and its own SectionID and LevelName,
                // not the parsed section, feed the row text.
                Table.GetLevelInfo(levelID, out levelTableRecord);

                // Takes the sixth digit of the level ID, so IDs need at least six digits: 104021
                // gives 1, and with a record SectionID of 4 the row reads "4-1 " followed by the
                // level name.
                int levelIdx = int.Parse(levelID.ToString().Substring(5, 1));

                    levelTextLabelList[i].text = levelTableRecord.SectionID.ToString() + "-" + levelIdx.ToString()+" "+levelTableRecord.LevelName;

                    if (type == (int)LevelData.LevelType.Hard)
                    {
                        // Hard rows get a tag appended after the name, colored by the bracketed
                        // hex color markup.
                        levelTextLabelList[i].text += " [17CBE4]"+ GameLangrage.GetCharactor("512");
                    }
               

                levelIconList[i].spriteName = levelTableRecord.LevelIcon;
                levelObjList[i].SetActive(true);

                //保存连接的关卡信息
                LevelInfo levelInfo;
                levelInfo.levelType = type;
                levelInfo.sectionID = sectionID;
                levelInfo.levelID = levelID;
                levelInfoList.Add(levelInfo);

                // Uses the same three values a click passes later, so a row marked locked here
                // matches what the handler refuses unless LevelData changes meanwhile.
                if (!LevelData.GetInstance().LevelOpen(levelInfo.levelType, levelInfo.sectionID, levelInfo.levelID))
                {
                    // A locked icon is tinted black and its status label gets a red color tag
                    // before the localized text.
                    levelIconList[i].color = Color.black;
                    levelOpenLabel[i].text = "[ff0000]" + GameLangrage.GetCharactor("456");
                }else{
                    levelOpenLabel[i].text = GameLangrage.GetCharactor("833");
                }
                
            }
           
        }
    }


    //连接的关卡
    public void GotoLevel1(GameObject obj)
    {

        // Nothing happens when no record was stored; GotoLevel2 and GotoLevel3 repeat these steps
        // for the second and third record and need at least two or three.
        if (levelInfoList.Count >= 1)
        {
            LevelInfo levelInfo = levelInfoList[0];
            int levelType = levelInfo.levelType;
            if (levelType == (int)LevelData.LevelType.Hard)
            {
                // Hard levels need a player level above HardLevelOpenLevel: with 20 as the opening
                // level, a player at 20 is refused and one at 21 goes on to the open check.
                if (GameData.GetInstance().Level <= LevelData.GetInstance().HardLevelOpenLevel)
                {
                    // English takes the opening level through a format placeholder; other
                    // languages join three localized pieces around the number.
                    if (GameLangrage.languageType == GameLangrage.LanguageType.ENGLISH)
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("260"), LevelData.GetInstance().HardLevelOpenLevel));
                    }
                    else
                    {
                        Message.ShowMessage(GameLangrage.GetCharactor("260") + LevelData.GetInstance().HardLevelOpenLevel.ToString() + GameLangrage.GetCharactor("261") + GameLangrage.GetCharactor("262"));
                    }
                    return;
                }
            }
            
            //可以进入关卡
            if (LevelData.GetInstance().LevelOpen(levelInfo.levelType, levelInfo.sectionID, levelInfo.levelID))
            {
                //打开界面,这里要关闭关卡掉落界面
                MainUI.GetInstance().mainScene.Back(); //先关闭掉落界面
                // Back closes this panel first, then DisableCurrAnthor runs, then the selected
                // level ID is stored before ShowFight.
                MainUI.GetInstance().mainScene.DisableCurrAnthor();
                // Any type other than Normal, Hard included, writes HardSelectLevelID.
                if (levelInfo.levelType == (int)LevelData.LevelType.Normal)
                { 
                    LevelData.GetInstance().NormalSelectLevelID = levelInfo.levelID;
                }
                else
                {
                    LevelData.GetInstance().HardSelectLevelID = levelInfo.levelID;
                }
                MainUI.GetInstance().mainScene.ShowFight(levelInfo.sectionID, (int)levelType);
            }
            else
            {
                // Reached when the level is not open; the panel stays up.
                Message.ShowMessage(GameLangrage.GetCharactor("513"));
            }
        }

    }
    public void GotoLevel2(GameObject obj)
    {
        if (levelInfoList.Count >= 2)
        {
            LevelInfo levelInfo = levelInfoList[1];
            int levelType = levelInfo.levelType;
            if (levelType == (int)LevelData.LevelType.Hard)
            {
                if (GameData.GetInstance().Level <= LevelData.GetInstance().HardLevelOpenLevel)
                {
                    if (GameLangrage.languageType == GameLangrage.LanguageType.ENGLISH)
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("260"), LevelData.GetInstance().HardLevelOpenLevel));
                    }
                    else
                    {
                        Message.ShowMessage(GameLangrage.GetCharactor("260") + LevelData.GetInstance().HardLevelOpenLevel.ToString() + GameLangrage.GetCharactor("261") + GameLangrage.GetCharactor("262"));
                    }
                    return;
                }
            }
            //可以进入关卡
            if (LevelData.GetInstance().LevelOpen(levelInfo.levelType, levelInfo.sectionID, levelInfo.levelID))
            {
                //打开界面
                MainUI.GetInstance().mainScene.Back(); //先关闭掉落界面
                MainUI.GetInstance().mainScene.DisableCurrAnthor();
                if (levelInfo.levelType == (int)LevelData.LevelType.Normal)
                {
                    LevelData.GetInstance().NormalSelectLevelID = levelInfo.levelID;
                }
                else
                {
                    LevelData.GetInstance().HardSelectLevelID = levelInfo.levelID;
                }
                MainUI.GetInstance().mainScene.ShowFight(levelInfo.sectionID, (int)levelType);
            }else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("513"));
            }
        }

    }
    public void GotoLevel3(GameObject obj)
    {
        if (levelInfoList.Count >= 3)
        {
            LevelInfo levelInfo = levelInfoList[2];
            int levelType = levelInfo.levelType;
            if (levelType == (int)LevelData.LevelType.Hard)
            {
                if (GameData.GetInstance().Level <= LevelData.GetInstance().HardLevelOpenLevel)
                {
                    if (GameLangrage.languageType == GameLangrage.LanguageType.ENGLISH)
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("260"), LevelData.GetInstance().HardLevelOpenLevel));
                    }
                    else
                    {
                        Message.ShowMessage(GameLangrage.GetCharactor("260") + LevelData.GetInstance().HardLevelOpenLevel.ToString() + GameLangrage.GetCharactor("261") + GameLangrage.GetCharactor("262"));
                    }
                    return;
                }
            }
            //可以进入关卡
            if (LevelData.GetInstance().LevelOpen(levelInfo.levelType, levelInfo.sectionID, levelInfo.levelID))
            {
                //打开界面
                MainUI.GetInstance().mainScene.Back(); //先关闭掉落界面
                MainUI.GetInstance().mainScene.DisableCurrAnthor();
                if (levelInfo.levelType == (int)LevelData.LevelType.Normal)
                {
                    LevelData.GetInstance().NormalSelectLevelID = levelInfo.levelID;
                }
                else
                {
                    LevelData.GetInstance().HardSelectLevelID = levelInfo.levelID;
                }
                MainUI.GetInstance().mainScene.ShowFight(levelInfo.sectionID, (int)levelType);
            }else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("513"));
            }
        }

    }
}
