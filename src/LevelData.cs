/*
 * Caches campaign chapter (section) and level state for normal and hard difficulty, along with
 * resist-mode state, in one lazily created shared instance fed by protobuf server responses.
 * SetSectionInfo records the sections and requests the level list of each open one, and SetFBInfo
 * stores each list in normalLevelInfoList or hardLevelInfoList keyed by section ID. A fight reads
 * the current selection: SetFBMonsterInfoList sends the fight request, and Fighting loads the
 * battle scene for the level named by selectNormalLevel, the selected chapter and fightLevelID.
 * Lookups branch on Game.ESCROW_TYPE_NORMAL and ESCROW_TYPE_HARD and give null, false or 0 when a
 * section or level is not cached. Handlers then post the shared LevelDataReflctive with the
 * command number through ProtocolMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CSProtoData;
using UnityEngine;

public class LevelData
{
    public enum LevelType { Normal = 1, Hard = 2 }
    private static LevelData levelData;
    
    /// <summary>
    /// Both tables map a section ID (int) to a List&lt;LevelInfo&gt; in the order the server sent
    /// the levels; SetFBInfo replaces a whole list at a time.
    /// </summary>
    public Hashtable normalLevelInfoList = new Hashtable();      //普通关卡数据
    public Hashtable hardLevelInfoList = new Hashtable();            //精英关卡数据
    /// <summary>
    /// SetSectionInfo appends to this list without removing old entries; only ClearLevelInfo
    /// empties it.
    /// </summary>
    private List<SectionInfo> sectionInfoList = new List<SectionInfo>();
    /// <summary>
    /// Updated by the resist start and round-result handlers.
    /// </summary>
    public PataInfo pataInfo;
    /// <summary>
    /// The latest responses are kept in public fields so other code can read them after the notice.
    /// </summary>
    public FBMonsterInfoResponse fbMonsterInfoResponse;
    public StartResistResponse startResistResponse;
    public ResistFightResultResponse resistFightResultResponse;
    public ResistSweepResponse resistSweepResponse;
    public ResistResetResponse resistResetResponse;
    public RecvResistBoxResponse recvResistBoxResponse;
    public FBResetResponse fbResetResponse;
    
    private int normalSelectLevelID;
    private int hardSelectLevelID;
    /// <summary>
    /// The chapter IDs are what GetFightLevelInfo, GetFID and the sweep handler use to find the
    /// fight level, together with fightLevelID.
    /// </summary>
    private int normalSelectChapterID;
    private int hardSelectChapterID;
    /// <summary>
    /// Set after a section response and cleared once the next SetFBInfo has posted its notice.
    /// </summary>
    private bool needOpenFightAnchor;
    private bool selectNormalLevel = true;
    private bool needRefreshLevelPanel;
    private int hardLevelOpenLevel;
    private int fightLevelID;
    private int saodangCount;
    private long fightTime;
    private int maxNormalSectionID;
    private int maxHardSectionID;
    /// <summary>
    /// While true, each SetFBInfo moves the selection to the section it received and that section's
    /// last open level.
    /// </summary>
    private bool fightNewLevel = true;
    private LevelDataReflctive levelDataReflctive;

    /// <summary>
    /// The hard-mode open level is read once from the function-open table here; HardLevelOpenLevel
    /// returns this cached value.
    /// </summary>
    private LevelData()
    {
        levelDataReflctive = new LevelDataReflctive();
        pataInfo = new PataInfo();
        hardLevelOpenLevel = Table.GetFuncOpenTableData(2);
    }

    public static LevelData GetInstance()
    {
        if (levelData == null)
            levelData = new LevelData();
        return levelData;
    }

    /// <summary>
    /// 精英关卡开放
    /// </summary>
    public int HardLevelOpenLevel
    {
        get { return hardLevelOpenLevel; }
    }

    /// <summary>
    /// Holds Game time taken when a fight response succeeds.
    /// </summary>
    public long FightTime
    {
        get { return fightTime; }
    }

    /// <summary>
    /// The ID of the last open normal section in the most recent section response, in response
    /// order. GetMaxSection instead computes the largest open ID from the stored list.
    /// </summary>
    public int MaxNormalSectionID
    {
        get { return maxNormalSectionID; }
    }

    public int MaxHardSectionID
    {
        get { return maxHardSectionID; }
    }
    /// <summary>
    /// 获取当前战斗关卡的信息
    /// </summary>
    /// <returns></returns>
    public LevelInfo GetFightLevelInfo()
    {
        if(selectNormalLevel)
        {
            if(normalLevelInfoList.ContainsKey(normalSelectChapterID))
            {
                List<LevelInfo> levelInfoList = (List<LevelInfo>)normalLevelInfoList[normalSelectChapterID];
                for(int i = 0; i < levelInfoList.Count; i++)
                {
                    if(levelInfoList[i].levelID.Equals(fightLevelID))
                    {
                        return levelInfoList[i];
                    }
                }
            }
        }
        else
        {
            if (hardLevelInfoList.ContainsKey(hardSelectChapterID))
            {
                List<LevelInfo> levelInfoList = (List<LevelInfo>)hardLevelInfoList[hardSelectChapterID];
                for (int i = 0; i < levelInfoList.Count; i++)
                {
                    if (levelInfoList[i].levelID.Equals(fightLevelID))
                    {
                        return levelInfoList[i];
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same search as GetFightLevelInfo, returning only the level's FID, or null.
    /// </summary>
    public string GetFID()
    {
        if (selectNormalLevel)
        {
            if (normalLevelInfoList.ContainsKey(normalSelectChapterID))
            {
                List<LevelInfo> levelInfoList = (List<LevelInfo>)normalLevelInfoList[normalSelectChapterID];
                for (int i = 0; i < levelInfoList.Count; i++)
                {
                    if (levelInfoList[i].levelID.Equals(fightLevelID))
                    {
                        return levelInfoList[i].FID;
                    }
                }
            }
        }
        else
        {
            if (hardLevelInfoList.ContainsKey(hardSelectChapterID))
            {
                List<LevelInfo> levelInfoList = (List<LevelInfo>)hardLevelInfoList[hardSelectChapterID];
                for (int i = 0; i < levelInfoList.Count; i++)
                {
                    if (levelInfoList[i].levelID.Equals(fightLevelID))
                    {
                        return levelInfoList[i].FID;
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 战斗是否是新关卡
    /// 如果为false则为开始战斗，和重新打
    /// </summary>
    public bool FightNewLevel
    {
        get { return fightNewLevel; }
        set { fightNewLevel = value; }
    }

    /// <summary>
    /// 是否需要刷新章节UI
    ///  如果是true，表示重新进入游戏需要自动指向可打的关卡
    /// </summary>
    public bool NeedOpenFightAnchor
    {
        get { return needOpenFightAnchor; }
    }
    /// <summary>
    /// 是否需要刷新章节UI
    ///  如果是true，表示重新进入游戏需要自动指向可打的关卡,不打开新的FightPanel本界面
    /// </summary>
    public bool NeedRefreshLevelPanel
    {
        get { return needRefreshLevelPanel; }
        set { needRefreshLevelPanel = value; }
    }

    /// <summary>
    /// 当前选中普通关卡ID
    /// </summary>
    public int NormalSelectChapterID
    {
        get { return normalSelectChapterID; }
        set { normalSelectChapterID = value; }
    }

    /// <summary>
    /// 当前选中精英关卡ID
    /// </summary>
    public int HardSelectChapterID
    {
        get { return hardSelectChapterID; }
        set { hardSelectChapterID = value; }
    }
    /// <summary>
    /// 扫荡次数
    /// </summary>
    public int SaodangCount
    {
        get { return saodangCount; }
        set { saodangCount = value; }
    }
    /// <summary>
    /// 战斗的关卡
    /// </summary>
    public int FightLevelID
    {
        get { return fightLevelID; }
        set { fightLevelID = value; }
    }

    /// <summary>
    /// 当前选择的精英关卡ID
    /// </summary>
    public int HardSelectLevelID
    {
        get { return hardSelectLevelID; }
        set { hardSelectLevelID = value; }
    }
    /// <summary>
    /// 当前选择的普通关卡ID
    /// </summary>
    public int NormalSelectLevelID
    {
        get { return normalSelectLevelID; }
        set { normalSelectLevelID = value; }
    }

    /// <summary>
    /// 选择普通关卡还是精英关卡
    /// </summary>
    public bool SelectNormalLevel
    {
        get { return selectNormalLevel; }
        set { selectNormalLevel = value; }
    }

    /// <summary>
    /// 得到章的所有关卡的星星
    /// </summary>
    /// <param name="levelType"></param>
    /// <param name="chapterID"></param>
    /// <returns></returns>
    public int GetChapterStarCount(int levelType,int chapterID)
    {
        int count = 0;
        List<LevelInfo>  list=null;
        if (levelType==Game.ESCROW_TYPE_NORMAL)
	    {
             if(normalLevelInfoList.ContainsKey(chapterID))
             {
                 list = (List<LevelInfo>)normalLevelInfoList[chapterID];
             }
        }

       else if(levelType==Game.ESCROW_TYPE_HARD)
       {
           if (hardLevelInfoList.ContainsKey(chapterID))
           {
               list = (List<LevelInfo>)hardLevelInfoList[chapterID];
           }
       }
        if(list!=null)
        {
             for (int i = 0; i < list.Count; i++)
            {
            count += list[i].starCount;
            }
        }
        return count;
    }

    /// <summary>
    /// 这个节中的关卡
    /// </summary>
    /// <param name="sectionID"></param>
    /// <returns></returns>
    public bool HasSectionLevelInfo(int sectionID,int type)
    {
        if(type == Game.ESCROW_TYPE_NORMAL)
        {
            if(normalLevelInfoList.ContainsKey(sectionID))
            {
                return true;
            }
        }
        else
        {
            if (hardLevelInfoList.ContainsKey(sectionID))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the cached list itself, not a copy, so changes a caller makes to it show up in the
    /// cache. It returns null for an uncached section or an unknown type.
    /// </summary>
    public List<LevelInfo> GetLevelInfoList(int sectionID,int type)
    {
        if (type == Game.ESCROW_TYPE_NORMAL)
        {
            if (normalLevelInfoList.ContainsKey(sectionID))
            {
                return (List<LevelInfo>)normalLevelInfoList[sectionID];
            }
        }
        else if(type == Game.ESCROW_TYPE_HARD)
        {
            if (hardLevelInfoList.ContainsKey(sectionID))
            {
                return (List<LevelInfo>)hardLevelInfoList[sectionID];
            }
        }
        return null;
    }
    /// <summary>
    /// 查找关卡
    /// </summary>
    /// <param name="chapterID"></param>
    /// <param name="id"></param>
    /// <param name="levelType"></param>
    /// <returns></returns>
    public LevelInfo GetLevelInfo(int chapterID,int id, int levelType)
    {
        int index = -1;
        if(levelType == Game.ESCROW_TYPE_NORMAL)
        {
            if (normalLevelInfoList.ContainsKey(chapterID))
            {
                List<LevelInfo> list = (List<LevelInfo>)normalLevelInfoList[chapterID];
                index = list.FindIndex(lvif => lvif.levelID == id);
                if (index >= 0)
                {
                    return list[index];
                }
            }
        }
        else if(levelType == Game.ESCROW_TYPE_HARD)
        {
            if (hardLevelInfoList.ContainsKey(chapterID))
            {
                 List<LevelInfo> list = (List<LevelInfo>)hardLevelInfoList[chapterID];
                 index = list.FindIndex(lvif => lvif.levelID == id);
                 if (index >= 0)
                 {
                     return list[index];
                 }
            }
        }
        return null;
    }

    /// <summary>
    /// 得到普通或者困难选择的关卡
    /// </summary>
    /// <returns></returns>
    public int GetSelectFightLevelID(int type)
    {
        if (type == Game.ESCROW_TYPE_NORMAL)
        {
            return normalSelectLevelID;
        }
        else
        {
            return hardSelectLevelID; 
        }
    }

    /// <summary>
    /// 判断本关卡信息是否为空
    /// </summary>
    /// <returns></returns>
    public bool IsEmpty()
    {
        return sectionInfoList.Count <= 0;
    }

    /// <summary>
    /// Both the ID and the type must match, so the same ID under the other difficulty is a separate
    /// entry. With duplicate entries the earliest one wins.
    /// </summary>
    public SectionInfo GetSection(int type, int id)
    {
        for (int i = 0; i < sectionInfoList.Count; i++)
        {
            if (sectionInfoList[i].sectionID == id && sectionInfoList[i].sectionType == type)
            {
                return sectionInfoList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// True when levelID is the last level in the cached list and the section is below
    /// Game.SECTION. For hard, the highest open normal section must also be at least two above. For
    /// example, hard section 3 with normal max 5 gives 5 - 3 = 2, so true; with normal max 4 it is
    /// false.
    /// </summary>
    public bool CanGetNextSectionInfo(int sectionID, int levelID, int levelType)
    {
        if (levelType == Game.ESCROW_TYPE_NORMAL)
        {
            if (normalLevelInfoList.ContainsKey(sectionID))
            {
                List<LevelInfo> list = (List<LevelInfo>)normalLevelInfoList[sectionID];
                int index = list.FindIndex(levelinfo => levelinfo.levelID == levelID);

                if (index == (list.Count - 1) && sectionID < Game.SECTION)
                {
                    return true;
                }
            }
        }
        else
        {
            if (hardLevelInfoList.ContainsKey(sectionID))
            {
                List<LevelInfo> list = (List<LevelInfo>)hardLevelInfoList[sectionID];
                int index = list.FindIndex(levelinfo => levelinfo.levelID == levelID);
                if (index == (list.Count - 1) && sectionID < Game.SECTION)
                {
                    // GetInstance() returns this same object.
                    int maxSection = GetInstance().GetMaxSection(Game.ESCROW_TYPE_NORMAL);
                    if (maxSection - sectionID > 1)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
 
    //章节信息
    public void SetSectionInfo(int cmd, System.IO.MemoryStream stream)
    {
        SectionInfoResponse info = ProtoBuf.Serializer.Deserialize<SectionInfoResponse>(stream);
        if(info.success)
        {
            for(int i = 0; i < info.sections.Count; i ++)
            {
                if (info.sections[i].open)
                {
                    if (info.sections[i].type == Game.ESCROW_TYPE_NORMAL)
                    {
                        GameServerNetProcess.GetInstance().SendFBInfoRequest(info.sections[i].id, Game.ESCROW_TYPE_NORMAL);
                        // Overwritten for every open section, so it ends as the last open one in
                        // response order.
                        maxNormalSectionID = info.sections[i].id;
                    }
                    else if (info.sections[i].type == Game.ESCROW_TYPE_HARD)
                    {
                        GameServerNetProcess.GetInstance().SendFBInfoRequest(info.sections[i].id, Game.ESCROW_TYPE_HARD);
                        maxHardSectionID = info.sections[i].id;
                    }
                }
                
                SectionInfo chapter = new SectionInfo();
                chapter.sectionID = info.sections[i].id;
                chapter.name = info.sections[i].name;
                chapter.sectionType = info.sections[i].type;
                chapter.isOpen = info.sections[i].open;
                // Starts empty; SetFBInfo and the star-reward handler fill it with the server's
                // claimed list.
                chapter.obtainDimList = new List<int>();
                sectionInfoList.Add(chapter);
            }
            // Makes the next successful SetFBInfo post a notice, even if NeedRefreshLevelPanel is
            // false.
            needOpenFightAnchor = true;
        }
        else        //错误提示
        {
           string info1 = Table.GetErrorCodeTableData(info.info);
          MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, info1, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
         }
     }
    /// <summary>
    /// 战斗扫荡
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
     public void SetFBWispInfo(int cmd, System.IO.MemoryStream stream)
     {
         FBWipeResponse response = ProtoBuf.Serializer.Deserialize<FBWipeResponse>(stream);
         Common.ShowConnectUI(false, false);
         if(response.success)
         {
             LevelInfo levelInfo = null;
             if(selectNormalLevel)
             {
                 levelInfo = GetLevelInfo(normalSelectChapterID, fightLevelID, Game.ESCROW_TYPE_NORMAL);
             }
             else
             {
                 levelInfo = GetLevelInfo(hardSelectChapterID, fightLevelID, Game.ESCROW_TYPE_HARD);
             }
             if(levelInfo != null)
             {
                 // For example, 5 remaining fights and a count of 3 leave 2.
                 levelInfo.reserveFightCount -= response.count;
             }
             levelDataReflctive.CMD = cmd;
             levelDataReflctive.fbWipeResponse = response;
             levelDataReflctive.levelInfo = levelInfo;
             ProtocolMessage.GetInstance().Notice(levelDataReflctive);
             GameServerNetProcess.GetInstance().SendResRequestMessage();
             GameServerNetProcess.GetInstance().SendPGInfoRequest(Game.GetInstance().Pid);
         }
         else        //错误提示
         {
             string info1 = Table.GetErrorCodeTableData(response.info);
             MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                 null, info1, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
         }
     }
 
    /// <summary>
    /// Builds the level list for one section and replaces the cached list for that section and
    /// type. It may also move the selection and post a notice.
    /// </summary>
    public void SetFBInfo(int cmd, System.IO.MemoryStream stream)
    {
        FBInfoResponse fbinfo = ProtoBuf.Serializer.Deserialize<FBInfoResponse>(stream);
        string info = LitJson.JsonMapper.ToJson(fbinfo);
        if(fbinfo.success)
        {
            int id = fbinfo.section;
            List<LevelInfo> levelInfoList = new List<LevelInfo>();
            int lastLevelID = 0;                      //最后打的关卡ID
            int openLevelCount = 1;                  //开放关卡数
            Common.ShowConnectUI(false, false);
            // The section is null when SetSectionInfo has not recorded it. Then the claimed list
            // and the open marking are skipped, but the levels are still stored.
            SectionInfo section = GetSection(fbinfo.type, id);
            if(fbinfo.receiveds!=null && section != null)
            {
                section.obtainDimList.Clear();
                section.obtainDimList.AddRange(fbinfo.receiveds);
            }
            for (int i = 0; i < fbinfo.fbs.Count; i ++)
            {
                LevelInfo level = new LevelInfo();
                level.FID = fbinfo.fbs[i].fid;
                level.levelID = fbinfo.fbs[i].id;
                level.starCount = fbinfo.fbs[i].star;
                level.reserveFightCount = fbinfo.fbs[i].remainTimes;
                level.reserveBuyFightCount = fbinfo.fbs[i].remainBuyTimes;
                level.isOpen = fbinfo.fbs[i].open;
                level.mapResName = fbinfo.fbs[i].map_res_name;
				level.mapFighting = fbinfo.fbs[i].map_fighting;
                level.mapFileName = fbinfo.fbs[i].map_file_name;
                level.gold = fbinfo.fbs[i].gold;
                level.exp = fbinfo.fbs[i].exp;
                level.remainResetTime = fbinfo.fbs[i].resetRemainNumb;
                // Closed levels after the first one are still added to the list. lastLevelID ends
                // as the last open level in list order; for example, open, open, closed gives the
                // second level's ID.
                if (level.isOpen)
                {
                    if (i == 0 )
                    {
                        // An open first level marks the section itself as open.
                        if (section != null && !section.isOpen)
                        {
                            section.isOpen = true;
                        }
                    }
                    lastLevelID = level.levelID;
                }
                else if(i==0)
                {
                    // When the first level is closed, nothing is stored: the old cached list
                    // stays, the selection does not move, and no notice is sent.
                    return;
                }
                levelInfoList.Add(level);
                openLevelCount++;
            }

            if(fbinfo.type==Game.ESCROW_TYPE_NORMAL)
            {
                if(normalLevelInfoList.ContainsKey(id))
                {
                    // The old entry is removed first because Hashtable.Add throws on an existing
                    // key.
                    normalLevelInfoList.Remove(id);
                }
                normalLevelInfoList.Add(id, levelInfoList);
                // Each open section triggers its own request, so with this flag set the selection
                // ends on whichever section's response is handled last.
                if (fightNewLevel)
                {
                    normalSelectChapterID = id;
                    normalSelectLevelID = lastLevelID;
                }
            }
            else if(fbinfo.type == Game.ESCROW_TYPE_HARD)
            {
                if (hardLevelInfoList.ContainsKey(id))
                {
                    hardLevelInfoList.Remove(id);
                }
                hardLevelInfoList.Add(id, levelInfoList);
                if(fightNewLevel)
                {
                    hardSelectChapterID = id;
                    hardSelectLevelID = lastLevelID;
                }
            }
            // The notice goes out once after a section response or when a refresh was requested.
            // Both flags are then reset, so later level lists update the cache silently.
            if(needOpenFightAnchor || NeedRefreshLevelPanel)
            {       
                levelDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(levelDataReflctive);
                needOpenFightAnchor = false;
                NeedRefreshLevelPanel = false;
            }
        }
        else        //错误提示
        {
           string info1 = Table.GetErrorCodeTableData(fbinfo.info);
          MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, info1, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
         }
    }
    
    /// <summary>
    /// On success it stores the monster data and sends the fight request for the same id right
    /// away. The connecting indicator is hidden only on failure; Fighting hides it when it runs.
    /// </summary>
    public void SetFBMonsterInfoList(int cmd, System.IO.MemoryStream stream)
    {
        FBMonsterInfoResponse fb = ProtoBuf.Serializer.Deserialize<FBMonsterInfoResponse>(stream);
        if(fb.success)
        {
            fbMonsterInfoResponse = fb;
            GameServerNetProcess.GetInstance().SendFBFightRequest(fb.id);
        }
        else
        {
            Common.ShowConnectUI(false, false);
            string info1 = Table.GetErrorCodeTableData(fb.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                  null, info1, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Diamond is assigned as a total here; the star-reward handler adds it instead.
    /// </summary>
    public void SetFBResetResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        fbResetResponse = ProtoBuf.Serializer.Deserialize<FBResetResponse>(stream);
        if (fbResetResponse.success)
        {
            GameData.GetInstance().Diamond = fbResetResponse.diamond;
            levelDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(levelDataReflctive);
        }
        else
        {
            Common.ShowConnectUI(false, false);
            string info1 = Table.GetErrorCodeTableData(fbResetResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                  null, info1, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 清除章节信息
    /// </summary>
    public void ClearLevelInfo()
    {
        sectionInfoList.Clear();
    }
    /// <summary>
    /// 得到已经打开的章节
    /// </summary>
    /// <returns></returns>
    public int GetMaxSection(int type)
    {
        int maxSection = 0;
        for (int i = 0; i < sectionInfoList.Count;i ++)
        {
            if (sectionInfoList[i].sectionType == type && sectionInfoList[i].isOpen && sectionInfoList[i].sectionID> maxSection)
            {
                maxSection = sectionInfoList[i].sectionID;
            }
        }
        return maxSection;
    }

    /// <summary>
    /// On success it records the fight time and resolves the level from the current selection.
    /// nextSceneName is set before LoadingScene is loaded. If the level cannot be found, no scene
    /// is loaded.
    /// </summary>
    public void Fighting(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        FBFightResponse fbfight = ProtoBuf.Serializer.Deserialize<FBFightResponse>(stream);
        if (fbfight.success)
        {
            fightTime = Game.GetInstance().time;
            LevelInfo info = GetFightLevelInfo();
            if (info != null)
            {
                Game.GetInstance().nextSceneName = info.mapFileName;
                Application.LoadLevel("LoadingScene");
                SDKManager.StartLevel(info.levelID.ToString());
            }
        }
        else
        {
            string info1 = Table.GetErrorCodeTableData(fbfight.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                  null, info1, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 关卡是否开放
    /// </summary>
    /// <param name="section"></param>
    /// <param name="levelID"></param>
    /// <returns></returns>
    public bool LevelOpen(int type,int section, int levelID)
    {
        if (type == Game.ESCROW_TYPE_NORMAL)
        {
            int maxSection = GetMaxSection(Game.ESCROW_TYPE_NORMAL);
            if (maxSection < section)
            {
                return false;
            }
            // GetLevelInfo returns null when the section or level is not cached, and such a level
            // counts as not open.
            LevelInfo level = GetLevelInfo(section, levelID, type);
            if (level == null || !level.isOpen)
            {
                return false;
            }
        }
        else
        {
            int maxSection = GetMaxSection(Game.ESCROW_TYPE_HARD);
            if (maxSection < section)
            {
                return false;
            }
            LevelInfo level = GetLevelInfo(section, levelID, type);
            if (level == null || !level.isOpen)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 得到该关卡索引
    /// </summary>
    /// <param name="sectionID"></param>
    /// <param name="levelID"></param>
    /// <returns></returns>
    public int GetLevelIndex(int levelType, int sectionID , int levelID)
    {
        if (levelType == Game.ESCROW_TYPE_NORMAL)
        {
            if (normalLevelInfoList.Contains(sectionID))
            {
                List<LevelInfo> list = (List<LevelInfo>)normalLevelInfoList[sectionID];
                for (int i = 0; i < list.Count; i ++)
                {
                    if (list[i].levelID.Equals(levelID))
                    {
                        return (i = i + 1);
                    }
                }
            }
        }
        else
        {
            if (hardLevelInfoList.Contains(sectionID))
            {
                List<LevelInfo> list = (List<LevelInfo>)hardLevelInfoList[sectionID];
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].levelID.Equals(levelID))
                    {
                        return (i = i + 1);
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// 得到章节中关卡星星数
    /// </summary>
    public int GetLevelStarCount(int levelType, int sectionID)
    {
        int count = 0;
        if (levelType == Game.ESCROW_TYPE_NORMAL)
        {
            if (normalLevelInfoList.Contains(sectionID))
            {
                List<LevelInfo> list = (List<LevelInfo>)normalLevelInfoList[sectionID];
                for (int i = 0; i < list.Count; i++)
                {
                    count += list[i].starCount;
                }
            }
        }
        else
        {
            if (hardLevelInfoList.Contains(sectionID))
            {
                List<LevelInfo> list = (List<LevelInfo>)hardLevelInfoList[sectionID];
                for (int i = 0; i < list.Count; i++)
                {
                    count += list[i].starCount;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// 获取星星宝箱
    /// </summary>
    public void SetFBGetStarRewardResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        FBGetStarRewardResponse response = ProtoBuf.Serializer.Deserialize<FBGetStarRewardResponse>(stream);
        if (response.success)
        {
            SectionInfo section = GetSection(response.type, response.section);
            if (section != null)
            {
                // The list is cleared and refilled rather than appended to, so it matches the
                // server's copy exactly.
                section.obtainDimList.Clear();
                section.obtainDimList.AddRange(response.receiveds);
            }
            GameData.GetInstance().Diamond += response.diamond;
            Message.ShowMessage(GameLangrage.GetCharactor("253") + " " + response.diamond.ToString() + " " + GameLangrage.GetCharactor("312"));
            levelDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(levelDataReflctive);
        }
        else
        {
             string info1 = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                  null, info1, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Logs the response as JSON. It copies the wave id and token into pataInfo, marks the round as
    /// started, and loads LoadingScene with nextSceneName set to "tiebizhan".
    /// </summary>
    public void SetStartResistResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        startResistResponse = ProtoBuf.Serializer.Deserialize<StartResistResponse>(stream);
        string json = LitJson.JsonMapper.ToJson(startResistResponse);
        Debug.Log(json);
        if (startResistResponse.success)
        {
            pataInfo.currBoTime = startResistResponse.wave.wid;
            pataInfo.currRoundGouPai = startResistResponse.wave.token;
            pataInfo.startRound = true;
            Game.GetInstance().nextSceneName = "tiebizhan";
            Application.LoadLevel("LoadingScene");
        }
        else
        {
            string  info = Table.GetErrorCodeTableData(startResistResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                            null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// 回合结果
    /// </summary>
    public void SetPataRoundResult(int cmd, System.IO.MemoryStream stream)
    {
        // On a win, pataInfo takes the next wave's id and token and the round is marked not
        // started. RoundRes is called on every successful response, whether won or lost.
        Common.ShowConnectUI(false, false);
        resistFightResultResponse = ProtoBuf.Serializer.Deserialize<ResistFightResultResponse>(stream);
        if (resistFightResultResponse.success)
        {
            if (resistFightResultResponse.win)
            {
                pataInfo.currBoTime = resistFightResultResponse.wave.wid;
                pataInfo.currRoundGouPai = resistFightResultResponse.wave.token;
                pataInfo.startRound = false;
             }
            DiDangQianXian.GetInstance().RoundRes();
          }
        else
        {
            string info = Table.GetErrorCodeTableData(resistFightResultResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                            null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// The token amount is added to the player's total before listeners are notified.
    /// </summary>
    public void SetResistSweepResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        resistSweepResponse = ProtoBuf.Serializer.Deserialize<ResistSweepResponse>(stream);
        if (resistSweepResponse.success)
        {
            GameData.GetInstance().Token += resistSweepResponse.token;
            levelDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(levelDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(resistSweepResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                            null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Success only stores the response and notifies; pataInfo is not changed here.
    /// </summary>
    public void SetResistResetResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        resistResetResponse = ProtoBuf.Serializer.Deserialize<ResistResetResponse>(stream);
        if (resistResetResponse.success)
        {
            levelDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(levelDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(resistResetResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                            null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    /// <summary>
    /// Asks for fresh resource values before notifying listeners.
    /// </summary>
    public void SetRecvResistBoxResponse(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        recvResistBoxResponse = ProtoBuf.Serializer.Deserialize<RecvResistBoxResponse>(stream);
        if (recvResistBoxResponse.success)
        {
            GameServerNetProcess.GetInstance().SendResRequestMessage();
            levelDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(levelDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(recvResistBoxResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                            null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
}
