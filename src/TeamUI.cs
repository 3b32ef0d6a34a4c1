/*
 * Edits and shows the player's PVE teams. OpenUI syncs the toggles and loads the selected team
 * from ArmyListData. Team buttons and unit clicks only send requests and set waitReply.
 * UpdateProtocol, registered in Start, reloads the team on a team-switch reply, or saves
 * lineUpArmyIDList and redraws on a team-setting reply. lineUpArmyIDList is shared by every path
 * and is edited before a setting request goes out. The slots and grid catch up only when the reply
 * arrives.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PVE lineup (team anchor): three teams of five slots, the owned units in a grid, the nation
/// bonus the team earns, and a read-only view of another player's lineup. As in PVPLineUpUI every
/// change is sent first (team type 1) and shown when the server confirms it.
/// </summary>
public class TeamUI : MonoBehaviour, ISystemInterfaceUI
{
    /// <summary>
    /// The prefab cloned for every unit item, both in the grid and in a slot.
    /// </summary>
    private const string ARMYRESPATH = "Art/UI/Army/Armyinfo5";
    private const int TEAMTYPE = 1;

    public UIGrid grid;
    public UIPanel uiPanel;
    public UIScrollView scrollView;
    public List<GameObject> posOBJList;
    public List<UIToggle> teamToggleList;
    public GameObject lineUpContainer;
    public OtherLineUp otherLineUp;
    public UILabel nationBuffLabel;

    /// <summary>
    /// Items are only ever added, and each is keyed by unit id through its GameObject name, so a
    /// unit gets one grid item however often the list is refreshed.
    /// </summary>
    private List<GameObject> armyItemList = new List<GameObject>();
    /// <summary>
    /// One entry per slot, with an empty string for an empty slot. Entry i maps to posOBJList[i]
    /// and to team position i+1, and its length comes from the stored team.
    /// </summary>
    private List<string> lineUpArmyIDList = new List<string>();
    /// <summary>
    /// Gates UpdateProtocol so replies act only while this screen has a request outstanding. Both
    /// senders set it, and the matching response clears it.
    /// </summary>
    private bool waitReply;

    public string SystemName { get; set; }

    void Awake()
    {
        SystemName = GameLangrage.GetCharactor("147");
    }

    void Start()
    {
        Common.AdjustScreenAspect(transform);
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
    }

    public void OpenUI()
    {
        otherLineUp.gameObject.SetActive(false);
        lineUpContainer.SetActive(true);
        // This only sets the toggles to the stored index and reads the stored team; no request is
        // sent.
        int index = ArmyListData.GetInstance().GetSelectTeamIndex();
        for (int i = 0; i < teamToggleList.Count; i++)
        {
            teamToggleList[i].value = i == index;
        }
        SelectTeam();
    }

    /// <summary>
    /// Shows another player's lineup and the nation bonus it earns.
    /// </summary>
    public void OpenOtherUI(List<CSProtoData.TeamPlaceInfo> otherArmyList)
    {
        lineUpContainer.SetActive(false);
        otherLineUp.gameObject.SetActive(true);
        otherLineUp.ShowOtherPlayerLineupInfo(otherArmyList);
        // The buff is computed from the other player's list, so the label shows their bonus, not
        // the local team's.
        ShowNationBuff(ArmyListData.GetInstance().GetOtherPlayerNationBuffCondition(otherArmyList));
    }

    public void SelectTeam1()
    {
        // Local state is not touched here. The switch happens when S2CSETCURRENTTEAMRESPONSE
        // arrives and SelectTeam reloads.
        SendSelectTeam(0);
    }

    public void SelectTeam2()
    {
        SendSelectTeam(1);
    }

    public void SelectTeam3()
    {
        SendSelectTeam(2);
    }

    /// <summary>
    /// Puts a unit from the grid into the first open, empty slot.
    /// </summary>
    public void SelectArmy(GameObject obj)
    {
        // The item name is the unit id set in CreateArmyItem, so a unit already in the team is
        // ignored instead of filling a second slot.
        if (lineUpArmyIDList.Contains(obj.name))
        {
            return;
        }
        for (int i = 0; i < lineUpArmyIDList.Count; i++)
        {
            int openLevel, vipLevel;
            // Positions are 1-based in the table. For example, with ["a","",""] and position 2
            // locked, the unit goes into slot index 2.
            if (lineUpArmyIDList[i] == string.Empty && Table.CanOpenTeamPosition(i + 1, out openLevel, out vipLevel))
            {
                lineUpArmyIDList[i] = obj.name;
                SendTeam();
                return;
            }
        }
        // Reached when every open slot is already filled.
        Message.ShowMessage(GameLangrage.GetCharactor("1371"));
    }

    public void UnSelectArmy(GameObject obj)
    {
        // Since SelectArmy refuses duplicates, at most one slot holds this id.
        int index = lineUpArmyIDList.IndexOf(obj.name);
        if (index >= 0)
        {
            lineUpArmyIDList[index] = string.Empty;
            SendTeam();
        }
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // Messages with these commands that arrive while nothing was sent from here are ignored.
        if (!waitReply)
        {
            return;
        }
        if (para.CMD == (int)MessageCmdConstant.S2CSETCURRENTTEAMRESPONSE)
        {
            waitReply = false;
            SelectTeam();
        }
        else if (para.CMD == (int)MessageCmdConstant.S2CTEAMSETTINGRESPONSE)
        {
            waitReply = false;
            // The local list already holds the change sent by SendTeam, so this stores it under
            // the currently selected team.
            ArmyListData.GetInstance().SaveTeam(ArmyListData.GetInstance().GetSelectTeamIndex(), lineUpArmyIDList);
            UpdateTeamArmy();
            // Both redraws are needed: the slots show the placed units, and the grid shows the
            // HadSprite marks.
            UpdateArmyItemList();
        }
    }

    private void SendSelectTeam(int index)
    {
        waitReply = true;
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SetCurrentTeamRequest(ArmyListData.GetInstance().GetArmyListID(index), TEAMTYPE);
    }

    /// <summary>
    /// Sends the whole team, one entry per slot (empty string for an empty slot).
    /// </summary>
    private void SendTeam()
    {
        CSProtoData.TeamInfo info = new CSProtoData.TeamInfo();
        info.id = ArmyListData.GetInstance().GetArmyListID(ArmyListData.GetInstance().GetSelectTeamIndex());
        // A copy, so later local edits cannot change the request object.
        info.bps = new List<string>(lineUpArmyIDList);
        waitReply = true;
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendTeamSettingRequest(info, TEAMTYPE);
    }

    private void SelectTeam()
    {
        // Clear then AddRange gives the list exactly the stored team's length.
        lineUpArmyIDList.Clear();
        lineUpArmyIDList.AddRange(ArmyListData.GetInstance().GetSelectedArmyList());
        UpdateTeamArmy();
        UpdateArmyItemList();
    }

    /// <summary>
    /// Redraws the slots: locks (by level, or VIP when the level is reached) and placed units.
    /// Child 0 of a slot is its base; child 1, when present, the placed unit.
    /// </summary>
    private void UpdateTeamArmy()
    {
        for (int i = 0; i < posOBJList.Count; i++)
        {
            Transform pos = posOBJList[i].transform;
            // A second child means a unit item from an earlier redraw; it is removed so items do
            // not stack.
            if (pos.childCount > 1)
            {
                Destroy(pos.GetChild(1).gameObject);
            }
            int openLevel, vipLevel;
            TeamPosUI posUI = posOBJList[i].GetComponent<TeamPosUI>();
            // Example: with openLevel 10, vipLevel 3 and player level 12, the slot shows the VIP
            // lock for level 3.
            if (Table.CanOpenTeamPosition(i + 1, out openLevel, out vipLevel))
            {
                posUI.ShowTeamPosUI(true, 0);
            }
            else if (GameData.GetInstance().Level >= openLevel && vipLevel > 0)
            {
                posUI.ShowLockContent(vipLevel);
            }
            else
            {
                posUI.ShowTeamPosUI(false, openLevel);
            }
            // The guard covers a stored team shorter than the slot list.
            if (i < lineUpArmyIDList.Count && lineUpArmyIDList[i] != string.Empty)
            {
                GameObject armyItem = CreateArmyItem(lineUpArmyIDList[i], pos);
                if (armyItem != null)
                {
                    armyItem.transform.localPosition = new Vector3(0, -13, 0);
                    // Clicking a placed unit removes it from the team.
                    UIEventListener.Get(armyItem).onClick = UnSelectArmy;
                }
            }
        }
        List<ArmyListData.NationBuffCondition> conditions = ArmyListData.GetInstance().GetNationBuffCondition(lineUpArmyIDList);
        ArmyListData.GetInstance().SetNationBuffer((NationBuffer)null);
        ArmyListData.GetInstance().SetNationBuffer(conditions);
        ShowNationBuff(conditions);
    }

    /// <summary>
    /// One grid item per owned unit; units in the team carry the "HadSprite" mark.
    /// </summary>
    private void UpdateArmyItemList()
    {
        List<Unit> unitList = Sort.SortUnit(CampData.GetInstance().GetCampUnitList(), 2);
        for (int i = 0; i < unitList.Count; i++)
        {
            if (armyItemList.Find(a => a.name == unitList[i].id) == null)
            {
                GameObject armyItem = CreateArmyItem(unitList[i].id, grid.transform);
                if (armyItem != null)
                {
                    UIEventListener.Get(armyItem).onClick = SelectArmy;
                    armyItemList.Add(armyItem);
                }
            }
        }
        for (int i = 0; i < armyItemList.Count; i++)
        {
            // The mark is refreshed on every item, including ones created on earlier calls.
            Transform sprite = Common.GetChild(armyItemList[i].transform, "HadSprite");
            if (sprite != null)
            {
                sprite.gameObject.SetActive(lineUpArmyIDList.Contains(armyItemList[i].name));
            }
        }
        if (grid.transform.childCount <= 6)
        {
            Common.SetPanelFillRange(uiPanel, grid, grid.transform.childCount, 1);
        }
        scrollView.ResetPosition();
        grid.Reposition();
    }

    private GameObject CreateArmyItem(string id, Transform parent)
    {
        Unit unit = CampData.GetInstance().GetUnitInfo2(id);
        GameObject armyItem = ResourceLoadManage.GetInstance().CloneResource(ARMYRESPATH, Vector3.zero, Quaternion.identity) as GameObject;
        // Callers skip a unit when this returns null.
        if (armyItem == null || unit == null)
        {
            return null;
        }
        armyItem.transform.parent = parent;
        Common.ObjectReSet(armyItem);
        // SelectArmy, UnSelectArmy and the grid lookup all rely on this name being the unit id.
        armyItem.name = unit.id;
        UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(unit.tid);
        Common.SetArmyItem(unitRes.IconID.ToString(), unit.name, unit.level, unit.star, armyItem.transform, unit.nation, unit.claz);
        return armyItem;
    }

    private void ShowNationBuff(List<ArmyListData.NationBuffCondition> conditions)
    {
        nationBuffLabel.text = string.Empty;
        // Only the first condition with a table buff is shown, and the label stays empty if none
        // has one. Example: conditions for nation A with 2 units and nation B with 3 units, where
        // only B has a buff, show B's text.
        for (int i = 0; i < conditions.Count; i++)
        {
            NationBuffer buff = Table.GetNationBuff(conditions[i].nation, conditions[i].soliderNumber);
            if (buff != null)
            {
                nationBuffLabel.text = buff.buffName + " " + buff.buffDesc;
                return;
            }
        }
    }
}
