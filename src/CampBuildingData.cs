/*
 * Holds one UnitInfo row per unit type, taken from Table.GetNatureInfoList, and overlays the
 * player's units from CampData onto it: ownership, serverID, level, claz, star as rank, the
 * decrypted fight count, rebuild state from a GameTimerManager timer named by the type ID, and
 * deployment from ArmyListData's selected list. The constructor runs this merge, so the first
 * GetInstance call needs all of those sources to be ready. Lookups scan the list by type ID or by
 * serverID. Updates change the shared rows in place, and fight-count updates also write to
 * CampData and send CMD 10038 through ProtocolMessage.
 */
using System.Collections.Generic;
using CSProtoData;

/// <summary>
/// Per-unit-type state for the base build screen, one entry per table row.
/// </summary>
public class UnitInfo
{

    public int ID;             //兵种ID
    public string serverID;    //服务器ID   
    public bool hasOwn;        //玩家是否拥有
    public bool onLine;        //军队是否上线
    public int level;          //当前军队等级
    public int rank;           //当前军队探索度
    public int type;           //军队属兵种
    public int detailType;     //具体细分属种
    public int claz;           //记录军队标记
    public int fightCount;     //战斗次数
    /// <summary>
    /// isBuilding is true while GameTimerManager holds a timer named by the type ID, or when
    /// UpdateFightCount(int, int, bool) sets it; CheckNeedRest skips rows that have it set.
    /// </summary>
    public bool isBuilding;
}

//用于传递数据给其他类
public class CampBuildingDataReflctive : IMessageReflectiveParaInterface
{
    /// <summary>
    /// CampBuildingData sets only CMD on this object and never sets ID or FightCount.
    /// </summary>
    private int cmd;
    private int id;
    private int fightCount;
    public CampBuildingDataReflctive()
    {

    }

    public int CMD
    {
        get { return cmd; }
        set { cmd = value; }
    }

    public int ID
    {
        get { return id; }
        set { id = value; }
    }

    public int FightCount
    {
        get { return fightCount; }
        set { fightCount = value; }
    }
}

/// <summary>
/// Singleton; Reset drops it so the next GetInstance rebuilds everything from the tables and
/// current unit data.
/// </summary>
public class CampBuildingData
{
    private static CampBuildingData campBuildingData;

    public List<UnitInfo> UnitInfoList;

    //基地建造界面需要知道哪些军队拥有了哪些军队下线了哪些军队正在重建中

    private CampBuildingDataReflctive campBuildingDataReflctive;
    /// <summary>
    /// The reflective object is made once, after CreateUnitInfo, and the same instance is reused
    /// for every notice; the build path sends no notices, so nothing needs the object before it
    /// exists.
    /// </summary>
    private CampBuildingData()
    {
        CreateUnitInfo();
        campBuildingDataReflctive = new CampBuildingDataReflctive();
    }


    /// <summary>
    /// The field is assigned only after the constructor returns, so if the build throws, for
    /// example when int.Parse fails on a decrypted count, the field stays null and the next call
    /// tries again.
    /// </summary>
    public static CampBuildingData GetInstance()
    {
        if (campBuildingData == null)
        {
            campBuildingData = new CampBuildingData();
        }

        return campBuildingData;
    }

    public static void Reset()
    {
        if (campBuildingData != null)
        {
            campBuildingData = null;
        }
    }

    /*用来判断红点是否需要显示*/
    public bool CheckNeedRest()
    {
        // Returns on the first row that is owned, not rebuilding and has a fightCount below 99.
        // For example, an owned unit with count 98 and no timer gives true, while count 99 or a
        // running timer skips the row; an empty list gives false.
        for (int i = 0; i < UnitInfoList.Count; i++)
        {
            if (UnitInfoList[i].hasOwn && !UnitInfoList[i].isBuilding && UnitInfoList[i].fightCount < 99)
            {
                return true;
            }
        }

        return false;
    }

    //当让皮肤变化时
    public void UpdateUnitInfoList()
    {
        // The first pass clears only hasOwn, onLine and isBuilding, so a unit that is no longer
        // owned keeps its old serverID, level, claz, rank and fightCount; the second pass refills
        // the owned rows.
        List<string> selectedArmyList = ArmyListData.GetInstance().GetSelectedArmyList();
        for (int i = 0; i < UnitInfoList.Count; i++)
        {
            UnitInfo unitInfo = UnitInfoList[i];
            unitInfo.hasOwn = false;
            unitInfo.onLine = false;
            unitInfo.isBuilding = false;
        }
        for (int i = 0; i < UnitInfoList.Count; i++)
        {
            UnitInfo unitInfo = UnitInfoList[i];
            // An entry whose id is "0" or whose exist is not 1 counts as not owned and leaves the
            // row cleared.
            Unit unit = CampData.GetInstance().GetUnitInfo(unitInfo.ID.ToString());
            if (!unit.id.Equals("0") && unit.exist == 1)
            {
                unitInfo.hasOwn = true;
                unitInfo.serverID = unit.id;
                unitInfo.level = unit.level;
                unitInfo.claz = unit.claz;
                unitInfo.rank = unit.star;
                // The fight count is stored encrypted and is decrypted with the game key; it
                // throws if the result is not an integer.
                unitInfo.fightCount = int.Parse(Common.Decrypt(unit.number, Game.GetInstance().key, Game.GetInstance().IV));
                // A running timer keyed by the unit type id means the unit is being rebuilt.
                if (GameTimerManager.GetInstance().HasTimer(unitInfo.ID.ToString()))
                {
                    unitInfo.isBuilding = true;
                }
                else
                {
                    unitInfo.isBuilding = false;
                }

                // Deployment is judged from the selected normal team only, not the cross-server
                // one.
                for (int j = 0; j < selectedArmyList.Count; j++)
                {
                    if (selectedArmyList[j].Equals(unitInfo.serverID))
                    {
                        unitInfo.onLine = true;
                        break;
                    }
                }
            }
        }
    }

    public void CreateUnitInfo()
    {
        // Each call replaces the rows with fresh table rows before merging, which drops any
        // in-place changes made by the Update methods.
        UnitInfoList = Table.GetNatureInfoList();
        UpdateUnitInfoList();
    }

    public void ReSort()
    {
        UnitInfoList = Sort.SortUnitInfoList(UnitInfoList);
    }

    public UnitInfo GetUnitInfo(int id)
    {
        for(int i=0;i<UnitInfoList.Count;i++)
        {
            if(UnitInfoList[i].ID.Equals(id))
            {
                return UnitInfoList[i];
            }
        }

        return null;
    }
    
    /// <summary>
    /// Matches on serverID, which holds unit.id from CampData and not the type ID; returns null
    /// when no row matches.
    /// </summary>
    public UnitInfo GetUnitInfo(string sid)
    {
        for (int i = 0; i < UnitInfoList.Count; i++)
        {
            if (UnitInfoList[i].serverID.Equals(sid))
            {
                return UnitInfoList[i];
            }
        }
        
        return null;
    }

    public void UpdateUnitClaz(string id, int claz)
    {
        for (int i = 0; i < UnitInfoList.Count; i++)
        {
            // The argument is the server unit id, matched against serverID as in UpdateLevel.
            if (UnitInfoList[i].serverID.Equals(id))
            {
                UnitInfoList[i].claz = claz;
                return;
            }
        }
    }

    /// <summary>
    /// Sets only hasOwn and serverID; level, claz, rank and fightCount stay as they were. No notice
    /// is sent and, unlike AddNewUnit, the list is not re-sorted.
    /// </summary>
    public void UpdateOwn(int id, string sID)
    {
        for (int i = 0; i < UnitInfoList.Count; i++)
        {
            if (UnitInfoList[i].ID.Equals(id))
            {
                UnitInfoList[i].hasOwn = true;
                UnitInfoList[i].serverID = sID;
                return;
            }
        }
    }

    public void UpdateLevel(string id, int level)
    {
        for (int i = 0; i < UnitInfoList.Count; i++)
        {
            if (UnitInfoList[i].serverID.Equals(id))
            {
                UnitInfoList[i].level = level;
                return;
            }
        }
    }

    /// <summary>
    /// Keyed by type ID, this updates the row, copies the count to CampData and then sends the
    /// shared reflective object with CMD 10038; an unknown id changes nothing and sends no notice.
    /// </summary>
    public void UpdateFightCount(int id, int fightCount, bool isBuilding)
    {
        for (int i = 0; i < UnitInfoList.Count; i++)
        {
            if (UnitInfoList[i].ID.Equals(id))
            {
                UnitInfoList[i].fightCount = fightCount;
                UnitInfoList[i].isBuilding = isBuilding;
                CampData.GetInstance().SetUnitFightCount(id, fightCount);
                campBuildingDataReflctive.CMD = 10038;
                ProtocolMessage.GetInstance().Notice(campBuildingDataReflctive);
                break;
            }
        }
    }

    /// <summary>
    /// Keyed by serverID, this leaves isBuilding unchanged; apart from that it writes CampData and
    /// sends CMD 10038 as the int overload does.
    /// </summary>
    public void UpdateFightCount(string sid, int fightCount)
    {
        for (int i = 0; i < UnitInfoList.Count; i++)
        {
            if (UnitInfoList[i].serverID.Equals(sid))
            {
                UnitInfoList[i].fightCount = fightCount;
                CampData.GetInstance().SetUnitFightCount(sid, fightCount);
                campBuildingDataReflctive.CMD = 10038;
                ProtocolMessage.GetInstance().Notice(campBuildingDataReflctive);
                break;
            }
        }
    }

    /// <summary>
    /// An unknown unit type is reported as building, which keeps it unavailable.
    /// </summary>
    public bool IsBuilding(int id)
    {
        // Reads the cached flag without asking GameTimerManager, so the answer is only as current
        // as the row's last refresh.
        for (int i = 0; i < UnitInfoList.Count; i++)
        {
            if (UnitInfoList[i].ID.Equals(id))
            {
                return UnitInfoList[i].isBuilding;
                
            }
        }

        return true;
    }

    /// <summary>
    /// Fills in the matching type for a newly gained unit and then re-sorts the list so the order
    /// reflects the new ownership.
    /// </summary>
    public void AddNewUnit(int CMD, Unit unit)
    {
        // The ownership test depends only on unit, so for an entry with id "0" or exist other than
        // 1 the loop changes no row, yet ReSort still runs; onLine is not set here.
        for (int i = 0; i < UnitInfoList.Count; i++)
        {
            UnitInfo unitInfo = UnitInfoList[i];
            if (!unit.id.Equals("0") && unit.exist == 1)
            {
                if (unitInfo.ID.Equals(unit.tid))
                {
                    unitInfo.hasOwn = true;
                    unitInfo.serverID = unit.id;
                    unitInfo.level = unit.level;
                    unitInfo.claz = unit.claz;
                    unitInfo.rank = unit.star;
                    unitInfo.fightCount = int.Parse(Common.Decrypt(unit.number, Game.GetInstance().key, Game.GetInstance().IV));
                    unitInfo.isBuilding = false;
                    break;
                }
            }
        }

        ReSort();
    }

    /// <summary>
    /// Returns 0 for an unknown type ID, the same value a row with a count of 0 gives.
    /// </summary>
    public int GetFightCount(int id)
    {
        for(int i=0;i<UnitInfoList.Count;i++)
        {
            if(UnitInfoList[i].ID.Equals(id))
            {
                return UnitInfoList[i].fightCount;
            }
        }

        return 0;
    }

    public bool CheckUnLockArmyRedPoint()
    {
        for(int i=0;i<UnitInfoList.Count;i++)
        {
            if(!UnitInfoList[i].hasOwn)
            {
                // A unit type counts as unlockable when the player holds at least the required
                // amount of its research item.
                ArmyResearchItem item = CampData.GetInstance().GetArmyItem(UnitInfoList[i].ID);
                Item itemData = ItemData.GetInstance().GetItem(item.item_id);
                if(itemData!=null)
                {
                    // For example, with item_cnt 10, holding 10 items gives true and holding 9
                    // does not; a null itemData is skipped.
                    if(itemData.Count>=item.item_cnt)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public void Clear()
    {
    }
}
