/*
 * Keeps the player's three normal teams and three cross-server teams as lists of unit server ids.
 * It also keeps which team of each kind is selected and which nation bonus is in effect.
 * SetArmyList fills both kinds from a TeamResponse, and SetCurrentTeamResponse moves the
 * selection. Both, like ArmyListSettingResponse, reuse one ArmyListDataReflctive: they set its CMD
 * to the response command and pass it to ProtocolMessage.Notice, or show the error-code text in a
 * message box on failure. The GetNationBuffCondition methods count units per nation, and
 * SetNationBuffer(List) turns those counts into the first matching NationBuffer from Table, which
 * CampData reads back through GetNationBuffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CSProtoData;
using LitJson;
using UnityEngine;

//用于传递数据给其他类
public class ArmyListDataReflctive : IMessageReflectiveParaInterface
{
    /// <summary>
    /// Command number of the response that last triggered a notice; listeners read it through CMD
    /// to tell which reply arrived.
    /// </summary>
    private int cmd;

    public ArmyListDataReflctive()
    {
    }

    public int CMD
    {
        get { return cmd; }
        set { cmd = value; }
    }
}

/// <summary>
/// Starts with an empty id and no entries until SetData fills it from the server.
/// </summary>
internal class Team
{
    private const int ArmyCount = 5;//军队数量
    public string id;
    public List<string> armyList;//每个军队的服务器id，军队有5个，没有的用string.empty

    public Team()
    {
        id = string.Empty;
        armyList = new List<string>();
    }

    /// <summary>
    /// Replaces the contents from a TeamInfo. The server's bps list is copied as given, with no
    /// padding or trimming to ArmyCount. Only when bps is null are ArmyCount empty strings written,
    /// giving five empty slots.
    /// </summary>
    public void SetData(TeamInfo info)
    {
        id = info.id;
        // The list is cleared rather than replaced, so a list already handed out by GetArmyList or
        // GetSelectedArmyList sees the new contents.
        armyList.Clear();
        if (info.bps != null)
        {
            foreach (var u in info.bps)
            {
                armyList.Add(u);
            }
        }
        else
        {
            for(int i=0;i<ArmyCount;i++)
            {
                armyList.Add(string.Empty);
            }
        }
       
    }
}

/// <summary>
/// Same layout as Team but for the cross-server fight, padded to ten empty entries when the server
/// sends no list.
/// </summary>
internal class PVPTeam
{
    private const int ArmyCount = 10; //军队数量

    public string id;
    public List<string> armyList; //每个军队的服务器id，军队有10个，没有的用string.empty

    public PVPTeam()
    {
        id = string.Empty;
        armyList = new List<string>();
    }

    public void SetData(TeamInfo info)
    {
        id = info.id;
        armyList.Clear();
        if(info.bps!=null)
        {
            Debug.Log(info.bps.Count);
            foreach (var u in info.bps)
            {
                armyList.Add(u);
            }
        }
        else
        {
            for(int i=0;i<ArmyCount;i++)
            {
                armyList.Add(string.Empty);
            }
        }
        
    }
}

/// <summary>
/// One nation bonus row from Table. CampData multiplies stats by (1 + value) rounded up for hpAdd,
/// attAdd and defAdd, and adds crit, critHurt, hurtAdd, hurtSub and speed directly; only positive
/// values take effect there.
/// </summary>
public class NationBuffer
{
    /// <summary>
    /// Stored on each buffed unit as nationBufferID, so the same row can be fetched again to undo
    /// the bonus.
    /// </summary>
    public int id;
    public int nation; //国家ID
    public int soliderNumber; //满足该国家士兵数量
    public int icon;
    
    public string buffName; //显示名
    public string buffDesc; //显示描述
    public float hpAdd; //加成生命
    public float attAdd; //加成攻击
    public float defAdd; //加成防御
    public float crit; //加成暴击率
    public float critHurt; //加成暴击伤害
    public float hurtAdd; //加成伤害
    public float hurtSub; //减少伤害
    public float speed;
}

public class ArmyListData
{
    /// <summary>
    /// A value type, so the counting loops below must copy an entry out of the list, change it and
    /// store it back; changing the copy alone would leave the list unchanged.
    /// </summary>
    public struct NationBuffCondition
    {
        public int nation;
        public int soliderNumber;
    }

    /// <summary>
    /// Number of team slots of each kind; every index check below compares against it.
    /// </summary>
    private const int ARMYLISTCOUNT = 3;

    /// <summary>
    /// Lazily created single instance returned by GetInstance.
    /// </summary>
    private static ArmyListData armyListData;

    private List<Team> teamList;
    private List<PVPTeam> pvpTeamList; //跨服战的队伍列表

    /// <summary>
    /// Stays 0 until a response marks a team selected, so the selected-team getters read slot 0
    /// before then.
    /// </summary>
    private int selectTeamIndex; //当前选中的队伍索引 
    private int selectPVPTeamIndex; //当前选中的跨服战队伍索引

    private NationBuffer nationBuffer; //当前队伍实际生效的国家加成信息
    private ArmyListDataReflctive armyListDataReflctive;

    /// <summary>
    /// Creates all three slots of each kind up front, so indexes 0 to 2 are valid even before the
    /// server answers.
    /// </summary>
    private ArmyListData()
    {
        teamList = new List<Team>();
        pvpTeamList = new List<PVPTeam>();

        for (int i = 0; i < ARMYLISTCOUNT; i++)
        {
            var team = new Team();
            teamList.Add(team);

            var pvpTeam = new PVPTeam();
            pvpTeamList.Add(pvpTeam);
        }

        armyListDataReflctive = new ArmyListDataReflctive();
    }


    public static ArmyListData GetInstance()
    {
        if (armyListData == null)
        {
            armyListData = new ArmyListData();
        }

        return armyListData;
    }

    /// <summary>
    /// Replaces the active bonus as given, null included; CampData reads it back through
    /// GetNationBuffer.
    /// </summary>
    public void SetNationBuffer(NationBuffer mNationBuffer)
    {
        nationBuffer = mNationBuffer;
    }


    /// <summary>
    /// Returns the team's live list, not a copy, so edits by the caller change stored state;
    /// returns null for an index of 3 or more.
    /// </summary>
    public List<string> GetArmyList(int index)
    {
        if (index < ARMYLISTCOUNT)
        {
            return teamList[index].armyList;
        }

        return null;
    }

    public List<string> GetPVPTeam(int index)
    {
        if (index < ARMYLISTCOUNT)
        {
            return pvpTeamList[index].armyList;
        }

        return null;
    }
    
    /// <summary>
    /// No range check here: selectTeamIndex is only ever set from loop indexes bounded by the three
    /// slots.
    /// </summary>
    public List<string> GetSelectedArmyList()
    {
        return teamList[selectTeamIndex].armyList;
    }

    public List<string> GetSelectedPVPArmyList()
    {
        return pvpTeamList[selectPVPTeamIndex].armyList;
    }

    /// <summary>
    /// Server team id for a slot, empty until SetArmyList fills it; null for an index of 3 or more.
    /// </summary>
    public string GetArmyListID(int index)
    {
        if (index < ARMYLISTCOUNT)
        {
            return teamList[index].id;
        }

        return null;
    }

    public string GetPVPArmyListID(int index)
    {
        if (index < ARMYLISTCOUNT)
        {
            return pvpTeamList[index].id;
        }

        return null;
    }
    public int GetSelectTeamIndex()
    {
        return selectTeamIndex;
    }

    public int GetSelectPVPTeamIndex()
    {
        return selectPVPTeamIndex;
    }
    /// <summary>
    /// Overwrites a normal team's entries with a copy of team, keeping the same list object;
    /// indexes of 3 or more are ignored.
    /// </summary>
    public void SaveTeam(int index, List<string> team)
    {
        if (index < ARMYLISTCOUNT)
        {
            teamList[index].armyList.Clear();
            for (int i = 0; i < team.Count; i++)
            {
                teamList[index].armyList.Add(team[i]);
            }
        }
    }

    /// <summary>
    /// Writes into the currently selected cross-server team, whatever team the caller edited.
    /// </summary>
    public void SavePVPTeam(List<string> team)
    {
        pvpTeamList[selectPVPTeamIndex].armyList.Clear();
        pvpTeamList[selectPVPTeamIndex].armyList.AddRange(team);
    }

    /// <summary>
    /// Applies a full team list from the server. Entries past the third in teams5 or teams10 are
    /// ignored. When several teams arrive flagged selected, the last one wins; when none is
    /// flagged, the previous selection stays.
    /// </summary>
    public void SetArmyList(int cmd, MemoryStream stream)
    {
        TeamResponse response = ProtoBuf.Serializer.Deserialize<TeamResponse>(stream);
        string test = JsonMapper.ToJson(response);
        if (response.success)
        {
            //保存普通队伍列表
            for (int i = 0; i < response.teams5.Count; i++)
            {
                if (i < ARMYLISTCOUNT)
                {
                    teamList[i].SetData(response.teams5[i]);
                    if (response.teams5[i].selected)
                    {
                        selectTeamIndex = i;
                    }
                }
            }
            //跨服战队伍列表
            for (int i = 0; i < response.teams10.Count; i++)
            {
                if (i < ARMYLISTCOUNT)
                {
                    pvpTeamList[i].SetData(response.teams10[i]);
                    if (response.teams10[i].selected)
                    {
                        selectPVPTeamIndex = i;
                    }
                }
            }
            // The notice goes out only after both lists and selections are updated, so listeners
            // read the new state.
            armyListDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyListDataReflctive);
        }
        else
        {
            // Failure leaves the stored teams untouched and only shows the text for the response's
            // error code.
            string message = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, message, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }
    }
    
    /**获取当前需要显示的Buff条件列表**/
    public List<NationBuffCondition> GetNationBuffCondition(List<CSProtoData.UnitInfo> unitList)
    {
        // Counts units per nation in first-seen order. For nations 2, 1, 2 the result is {nation
        // 2, count 2} then {nation 1, count 1}. A null list or null entries add no counts, so an
        // empty list can come back.
        List<NationBuffCondition> nationBufferConditionList = new List<NationBuffCondition>();
       
       if (unitList!=null)
       {
           for (int i = 0; i < unitList.Count; i++)
           {
               if (unitList[i]!=null)
               {
                   int nation = unitList[i].nation;
                   bool hasInArmyList = false;
                   for (int j = 0; j < nationBufferConditionList.Count; j++)
                   {
                       var conditionData = nationBufferConditionList[j];
                       if (conditionData.nation.Equals(nation))
                       {
                           var data = nationBufferConditionList[j];
                           data.soliderNumber += 1;
                           nationBufferConditionList[j] = data;
                           hasInArmyList = true;
                           break;
                       }
                   }
                   if (!hasInArmyList)
                   {
                       NationBuffCondition condition = new NationBuffCondition();
                       condition.nation = nation;
                       condition.soliderNumber = 1;
                       nationBufferConditionList.Add(condition);
                   }
               }
           }
       }

       return nationBufferConditionList;
    }
    
    /**获取当前需要显示的Buff条件列表**/
    public List<NationBuffCondition> GetOtherPlayerNationBuffCondition(List<TeamPlaceInfo> otherPlayerTeam)
    {
        // Same counting for another player's placed units; slots whose unitInfo is null are
        // skipped.
        List<NationBuffCondition> nationBufferConditionList = new List<NationBuffCondition>();

            for (int i = 0; i < otherPlayerTeam.Count; i++)
            {
                if (otherPlayerTeam[i].unitInfo!=null)
                {
                    int nation = otherPlayerTeam[i].unitInfo.nation;
                    bool hasInArmyList = false;
                    for (int j = 0; j < nationBufferConditionList.Count; j++)
                    {
                        var conditionData = nationBufferConditionList[j];
                        if (conditionData.nation.Equals(nation))
                        {
                            var data = nationBufferConditionList[j];
                            data.soliderNumber += 1;
                            nationBufferConditionList[j] = data;
                            hasInArmyList = true;
                            break;
                        }
                    }
                    if (!hasInArmyList)
                    {
                        NationBuffCondition condition = new NationBuffCondition();
                        condition.nation = nation;
                        condition.soliderNumber = 1;
                        nationBufferConditionList.Add(condition);
                    }
                }
            }
        
        
        return nationBufferConditionList;
    }
    
    /**获取当前需要显示的Buff条件列表**/
    public List<NationBuffCondition> GetNationBuffCondition(List<string> team)
    {
        // Counts by unit server ids. Empty strings are empty slots, and ids CampData does not know
        // come back as the placeholder unit with id "0" and are skipped.
        List<NationBuffCondition> nationBufferConditionList = new List<NationBuffCondition>();

        for (int i = 0; i < team.Count; i++)
        {
            if (team[i]!=string.Empty)
            {
                var unit = CampData.GetInstance().GetUnitInfo2(team[i]);
                if(unit.id != "0")
                {
                    int nation = unit.nation;
                    bool hasInArmyList = false;
                    for (int j = 0; j < nationBufferConditionList.Count; j++)
                    {
                        var conditionData = nationBufferConditionList[j];
                        if (conditionData.nation.Equals(nation))
                        {
                            var data = nationBufferConditionList[j];
                            data.soliderNumber += 1;
                            nationBufferConditionList[j] = data;
                            hasInArmyList = true;
                            break;
                        }
                    }
                    if (!hasInArmyList)
                    {
                        NationBuffCondition condition = new NationBuffCondition();
                        condition.nation = nation;
                        condition.soliderNumber = 1;
                        nationBufferConditionList.Add(condition);
                    }
                }
                
            }
        }


        return nationBufferConditionList;
    }

    /*设置当前的国家加成列表*/
    public void SetNationBuffer(List<NationBuffCondition> nationBufferConditionList)
    {
        // Takes the first condition, in list order, for which Table has a bonus matching that
        // nation and unit count, and stops there, so at most one nation bonus is set. If none
        // matches, the earlier nationBuffer is kept, not cleared.
        for (int i = 0; i < nationBufferConditionList.Count; i++)
        {
            var nationBuffer =
                Table.GetNationBuff(nationBufferConditionList[i].nation, nationBufferConditionList[i].soliderNumber);
            if (nationBuffer != null)
            {
                SetNationBuffer(nationBuffer);
                break;
            }
        }
    }

    public NationBuffer GetNationBuffer()
    {
        return nationBuffer;
    }
    /***保存队伍设置***/
    public void ArmyListSettingResponse(int cmd, MemoryStream stream)
    {
        // Hides the connecting UI whether the save succeeded or not; success only notifies
        // listeners and leaves the stored teams as they were.
        Common.ShowConnectUI(false,false);
        var response = ProtoBuf.Serializer.Deserialize<TeamSettingResponse>(stream);
        if (response.success)
        {
            armyListDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyListDataReflctive);
        }
        else
        {
            string message = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, message, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    
    /***设置或切换当前队伍***/    
    public void SetCurrentTeamResponse(int cmd, MemoryStream stream)
    {
        // Hides the connecting UI before handling the reply.
        Common.ShowConnectUI(false,false);
        var response = ProtoBuf.Serializer.Deserialize<SetCurrentTeamResponse>(stream);
        if (response.success)
        {
            // Type 1 selects among normal teams; any other type selects among cross-server teams.
            // The new selection is found by matching the returned team id, and if no slot matches,
            // the previous index stays.
            if (response.type == 1)
            {
                for (int i = 0; i < teamList.Count; i++)
                {
                    if (teamList[i].id.Equals(response.tid))
                    {
                        selectTeamIndex = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < pvpTeamList.Count; i++)
                {
                    if (pvpTeamList[i].id.Equals(response.tid))
                    {
                        selectPVPTeamIndex = i;
                        break;
                    }
                }
            }
            armyListDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyListDataReflctive);
        }
        else
        {
            string message = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                                                    null, message, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
}
