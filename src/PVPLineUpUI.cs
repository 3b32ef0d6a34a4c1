/*
 * Edits the PVP team lineup. The player's units are shown in a scrolling grid that can be filtered
 * by type, and the selected team's members sit in position slots. Clicking a grid item sends a
 * team-setting request with that unit in the first empty slot; clicking a slotted item sends one
 * with its slot emptied. Server replies come through UpdateProtocol: command 20 rebuilds
 * everything through SelectTeam, and command 25 saves the lineup and applies the pending add or
 * remove recorded in changeArmyID and lineupInfo. OpenUI goes through SelectTeam, which sets
 * selectArmyListID, the id that later requests carry.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPLineUpUI : MonoBehaviour,ISystemInterfaceUI
{
    public UIGrid grid;
    public UIPanel uiPanel;
    public UIScrollView scrollView;
    public UITexture BKTexture;
    /// <summary>
    /// One position object per lineup index. A slot with more than one child holds its placed army
    /// item at child index 1.
    /// </summary>
    public List<GameObject> posOBJList;
    /// <summary>
    /// One toggle per PVP team, indexed the same way as the team index that ArmyListData returns.
    /// </summary>
    public List<UIToggle> teamToggleList;
    public Transform nodeTransform;

    public UIToggle selectAllToggle;
    public UIToggle selectSMTToggle;
    public UIToggle selectMTToggle;
    public UIToggle selectHTToggle;
    public UIToggle selectSoliderToggle;
    public UIAnchor anchor;
    private string systemName;
    /// <summary>
    /// Prefab path cloned both for grid items and for slot items.
    /// </summary>
    private static string ARMYRESPATH = "Art/UI/Army/Armyinfo5";
    private ShowArmyItemType showArmyItemType;

    /// <summary>
    /// Grid items for the player's units, each named with its unit id. They are kept and reused
    /// across filter changes rather than cloned again.
    /// </summary>
    private List<GameObject> armyItemList;
    /// <summary>
    /// Mirrors the selected team's slots by index, with string.Empty marking an empty slot. Edits
    /// are made here before the request is sent, and the list is saved when command 25 arrives.
    /// </summary>
    private List<string> lineUpArmyIDList;
    /// <summary>
    /// Unit id of the pending add or remove; it is read again when the server reply is handled.
    /// </summary>
    private string changeArmyID;
    private int lineupInfo;//1:add 2:delete
    private string selectArmyListID = string.Empty;//當前選擇的陣型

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

    /// <summary>
    /// The lists are created in Awake so they already exist when Start or any UI callback first
    /// uses them.
    /// </summary>
    void Awake() {
        armyItemList = new List<GameObject>();
        lineUpArmyIDList = new List<string>();
    }

    // Use this for initialization
	void Start () {
        Common.AdjustScreenAspect(this.transform);
        systemName = GameLangrage.GetCharactor("1374");
        // Sends server replies for this object to UpdateProtocol below.
        ProtocolMessage.GetInstance().Register(gameObject, this.UpdateProtocol);
        SetBKTextureAspect();

        anchor.container = NGUITools.GetRoot(gameObject);
        anchor.ChangeAnchor();
	}

    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();
        // Same arithmetic as in the other lineup screens: the height is 720 / aspect rounded up
        // and the width is 1280.
        BKTexture.height = Mathf.CeilToInt((float)720 / Screen.height * Screen.height / aspect);
        BKTexture.width = Mathf.CeilToInt((float)1280 / Screen.width * Screen.width);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Each SelectTeamN shows the connecting UI and asks the server to make the list id of team
    /// index N-1 current. Nothing local changes here; the screen is refreshed later from
    /// UpdateProtocol.
    /// </summary>
    public void SelectTeam1() {
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SetCurrentTeamRequest(ArmyListData.GetInstance().GetPVPArmyListID(0), 2);
    }
    public void SelectTeam2()
    {
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SetCurrentTeamRequest(ArmyListData.GetInstance().GetPVPArmyListID(1), 2);
    }
    public void SelectTeam3()
    {
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SetCurrentTeamRequest(ArmyListData.GetInstance().GetPVPArmyListID(2), 2);
    }

    /// <summary>
    /// Rebuilds the slots before the grid, so lineUpArmyIDList is current when SelectArmyType marks
    /// slotted units. Then the filter resets to all with only the All toggle on, and the current
    /// team's list id is stored for later requests.
    /// </summary>
    private void SelectTeam()
    {
        UpdateTeamArmy();
        showArmyItemType = ShowArmyItemType.ALL;
        SelectArmyType();
        selectSMTToggle.CancelSelect();
        selectMTToggle.CancelSelect();
        selectHTToggle.CancelSelect();
        selectSoliderToggle.CancelSelect();
        selectAllToggle.value = true;
        int index = ArmyListData.GetInstance().GetSelectPVPTeamIndex();
        selectArmyListID = ArmyListData.GetInstance().GetPVPArmyListID(index);
    }

    private void SetArmyPoint(GameObject army, int point)
    {
        // Writes the unit's PVP fight point into the item's child named "Point".
        Transform pointLabel = Common.GetChild(army.transform, "Point");
        UILabel label = pointLabel.gameObject.GetComponent<UILabel>();
        if (label != null)
        {
            label.text = point.ToString();
        }
    }

    /// <summary>
    /// Parks every existing grid item under nodeTransform and refreshes its display, then clones
    /// items for units not yet listed. Units that pass the current filter are moved back into the
    /// grid. Each item's "HadSprite" marker is toggled by lineup membership, and finally the panel
    /// is resized and the grid repositioned.
    /// </summary>
    private void SelectArmyType()
    {
        List<Unit> unitList = Sort.SortUnit(CampData.GetInstance().GetCampUnitList(), 2);
        for (int i = 0; i < armyItemList.Count; i++)
        {
            // Moving items out of the grid means that only the items the filter re-adds below are
            // laid out and counted.
            armyItemList[i].transform.parent = nodeTransform;
            armyItemList[i].transform.localPosition = Vector3.zero;
            Unit unit = unitList.Find(a => a.id == armyItemList[i].name);
            UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(unit.tid);
            Common.SetArmyItem(unitRes.IconID.ToString(), unit.name, unit.level, unit.star, armyItemList[i].transform, unit.nation, unit.claz);
            SetArmyPoint(armyItemList[i], unit.pvpFightPoint);
        }

        for (int i = 0; i < unitList.Count; i++)
        {
            // An index of -1 means no item exists for this unit yet; the new item is cloned under
            // nodeTransform and the filter pass then treats it like the rest.
            int index = armyItemList.FindIndex(a => a.name == unitList[i].id);
            if (index == -1)
            {
                GameObject armyItem = CreateArmyItem(unitList[i].id, nodeTransform);
                if (armyItem != null)
                {
                    UIEventListener.Get(armyItem).onClick = SelectArmy;
                    armyItemList.Add(armyItem);
                }
            }
        }

        // The filter goes by type_detail: SMALLTANK takes 3 or 13, MIDDLETANK takes 2 or 12,
        // HEAVYTANK takes 1 or 11, and the final else (SOLIDER) takes 6 through 10; ALL takes
        // every unit.
        if (showArmyItemType == ShowArmyItemType.ALL)
        {
            for (int i = 0; i < unitList.Count; i++)
            {
                int index = armyItemList.FindIndex(a => a.name == unitList[i].id);
                armyItemList[index].transform.parent = grid.gameObject.transform;
                // Only a placeholder position; grid.Reposition at the end lays the children out.
                armyItemList[index].transform.position = Vector3.zero;
            }
        }
        else if (showArmyItemType == ShowArmyItemType.SMALLTANK)
        {
            for (int i = 0; i < unitList.Count; i++)
            {
                if (unitList[i].type_detail == 3 || unitList[i].type_detail == 13)
                {
                    int index = armyItemList.FindIndex(a => a.name == unitList[i].id);
                    armyItemList[index].transform.parent = grid.gameObject.transform;
                    armyItemList[index].transform.position = Vector3.zero;
                } 
            }
        }
        else if (showArmyItemType == ShowArmyItemType.MIDDLETANK)
        {
            for (int i = 0; i < unitList.Count; i++)
            {
                if (unitList[i].type_detail == 2 || unitList[i].type_detail == 12)
                {
                    int index = armyItemList.FindIndex(a => a.name == unitList[i].id);
                    armyItemList[index].transform.parent = grid.gameObject.transform;
                    armyItemList[index].transform.position = Vector3.zero;
                }
            }
        }
        else if (showArmyItemType == ShowArmyItemType.HEAVYTANK)
        {
            for (int i = 0; i < unitList.Count; i++)
            {
                if (unitList[i].type_detail == 1 || unitList[i].type_detail == 11)
                {
                    int index = armyItemList.FindIndex(a => a.name == unitList[i].id);
                    armyItemList[index].transform.parent = grid.gameObject.transform;
                    armyItemList[index].transform.position = Vector3.zero;
                }
            }
        }
        else
        {
            for (int i = 0; i < unitList.Count; i++)
            {
                if (unitList[i].type_detail >= 6 && unitList[i].type_detail <= 10)
                {
                    int index = armyItemList.FindIndex(a => a.name == unitList[i].id);
                    armyItemList[index].transform.parent = grid.gameObject.transform;
                    armyItemList[index].transform.position = Vector3.zero;
                }
            }
        }

        // Runs after every filter change so each item's "HadSprite" marker matches
        // lineUpArmyIDList.
        for (int i = 0; i < armyItemList.Count; i++)
        {
            if (lineUpArmyIDList.Contains(armyItemList[i].name))
            {
                Transform sprite = Common.GetChild(armyItemList[i].transform, "HadSprite");
                if (sprite != null)
                {
                    sprite.gameObject.SetActive(true);
                }
            }
            else
            {
                Transform sprite = Common.GetChild(armyItemList[i].transform, "HadSprite");
                if (sprite != null)
                {
                    sprite.gameObject.SetActive(false);
                }
            }
        }

        // With six or fewer items in the grid, the panel's fill range is fitted to the item count;
        // with more items the panel is left as it is.
        if (grid.transform.childCount <= 6)
        {
            Common.SetPanelFillRange(uiPanel, grid, grid.transform.childCount, 1);
        }
        // Resetting the scroll view before Reposition brings the list back to its start after a
        // filter change.
        scrollView.ResetPosition();
        grid.Reposition();
    }

    /// <summary>
    /// All five filter handlers set the mode and then rebuild the grid through SelectArmyType.
    /// </summary>
    public void SelectAll()
    {
        showArmyItemType = ShowArmyItemType.ALL;
        SelectArmyType();
    }

    public void SelectSmallTank()
    {
        showArmyItemType = ShowArmyItemType.SMALLTANK;
        SelectArmyType();
    }

    public void SelectMiddleTank()
    {
        showArmyItemType = ShowArmyItemType.MIDDLETANK;
        SelectArmyType();
    }

    public void SelectHeaveTank()
    {
        showArmyItemType = ShowArmyItemType.HEAVYTANK;
        SelectArmyType();
    }

    public void SelectSoliderTank()
    {
        showArmyItemType = ShowArmyItemType.SOLIDER;
        SelectArmyType();
    }

    /// <summary>
    /// 更新小队武将排列
    /// </summary>
    private void UpdateTeamArmy()
    {
        // Destroys the item placed in each slot (child 1) before rebuilding the slots from stored
        // data.
        for (int i = 0; i < posOBJList.Count; i++)
        {
            if (posOBJList[i].transform.childCount > 1)
            {
                Destroy(posOBJList[i].transform.GetChild(1).gameObject);
            }
        }

        lineUpArmyIDList.Clear();
        List<string> selectedArmyList = ArmyListData.GetInstance().GetSelectedPVPArmyList();
        // The ids are copied into a separate list, so local edits to lineUpArmyIDList do not
        // change the list returned above.
        lineUpArmyIDList.AddRange(selectedArmyList);

        // Index i of the stored list maps to posOBJList[i]; an empty string leaves that slot
        // without an item. Slot items route their clicks to UnSelectArmy.
        for (int i = 0; i < selectedArmyList.Count; i++)
        {
            if (selectedArmyList[i] != string.Empty)
            {
                GameObject armyItem = CreateArmyItem(selectedArmyList[i], posOBJList[i].transform);
                if (armyItem != null)
                {
                    UIEventListener.Get(armyItem).onClick = UnSelectArmy;
                }
            }
        }
    }

    /// <summary>
    /// Clones the item prefab and parents it under the given transform at local (0,-13,0) with unit
    /// scale. It then names the item with the unit id and fills icon, name, level, star, nation,
    /// class and PVP point. It returns null only when cloning yields nothing.
    /// </summary>
    private GameObject CreateArmyItem(string id, Transform transform)
    {
        GameObject armyItem = ResourceLoadManage.GetInstance().CloneResource(ARMYRESPATH,Vector3.zero, Quaternion.identity) as GameObject;
        Unit unit = CampData.GetInstance().GetUnitInfo2(id);
        if (armyItem != null)
        {
            armyItem.transform.parent = transform;
            armyItem.transform.localScale = Vector3.one;
            armyItem.transform.localPosition = new Vector3(0,-13,0);
            // This name is the key that every click handler and lookup in this class uses to find
            // the unit.
            armyItem.name = unit.id;
            UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(unit.tid);
            Common.SetArmyItem(unitRes.IconID.ToString(), unit.name, unit.level, unit.star, armyItem.transform, unit.nation, unit.claz);
            SetArmyPoint(armyItem, unit.pvpFightPoint);
            return armyItem;
        }
        return null;
    }

    /// <summary>
    /// Empties the clicked unit's slot locally, records a pending removal, and sends the whole slot
    /// list as the team's bps. The slot item itself is destroyed only once the reply is handled, in
    /// UpdateSelectArmy.
    /// </summary>
    public void UnSelectArmy(GameObject obj)
    {
        try
        {
            changeArmyID = obj.name;
            // If the id is not in the list, FindIndex returns -1 and the indexer throws; the empty
            // catch then drops the click with nothing sent.
            lineUpArmyIDList[lineUpArmyIDList.FindIndex(a => a == changeArmyID)] = string.Empty;
            lineupInfo = 2;
            CSProtoData.TeamInfo info = new CSProtoData.TeamInfo();
            info.id = selectArmyListID;
            info.bps = new List<string>();
            // bps matches lineUpArmyIDList entry for entry, with string.Empty kept for empty
            // slots.
            for (int i = 0; i < lineUpArmyIDList.Count; i++)
            {
                if (lineUpArmyIDList[i] == string.Empty)
                {
                    info.bps.Add(string.Empty);
                }
                else
                {
                    info.bps.Add(lineUpArmyIDList[i]);
                }
            }
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendTeamSettingRequest(info, 2);
        }
        catch { }
    }

    /// <summary>
    /// Puts a unit that is not yet in the lineup into the first empty slot, records a pending add,
    /// sends the full slot list and returns. A unit already in the lineup is ignored.
    /// </summary>
    public void SelectArmy(GameObject obj)
    {
        if (!lineUpArmyIDList.Contains(obj.name))
        {
            for (int i = 0; i < lineUpArmyIDList.Count; i++)
            {
                if (lineUpArmyIDList[i] == string.Empty)
                {
                    changeArmyID = obj.name;
                    // With the lineup ["a","","c"], clicking "d" fills slot 1, and bps becomes
                    // ["a","d","c"].
                    lineUpArmyIDList[i] = changeArmyID;
                    lineupInfo = 1;
                    CSProtoData.TeamInfo info = new CSProtoData.TeamInfo();
                    info.id = selectArmyListID;
                    info.bps = new List<string>();
                    for (int j = 0; j < lineUpArmyIDList.Count; j++)
                    {
                        if (lineUpArmyIDList[j] == string.Empty)
                        {
                            info.bps.Add(string.Empty);
                        }
                        else
                        {
                            info.bps.Add(lineUpArmyIDList[j]);
                        }
                    }
                    Common.ShowConnectUI(true, false);
                    GameServerNetProcess.GetInstance().SendTeamSettingRequest(info, 2);
                    return;
                }
            }
            Message.ShowMessage(GameLangrage.GetCharactor("1371"));//部队数量已达上限
        }
    }

    /// <summary>
    /// 更新武将选择状态
    /// </summary>
    public void UpdateSelectArmy()
    {
        // For an add, the new item goes under the position whose index now holds changeArmyID. For
        // a removal, any slot item named changeArmyID is destroyed. After either case, the grid
        // markers are updated.
        if (lineupInfo == 1)
        {
            GameObject armyItem = CreateArmyItem(changeArmyID, posOBJList[lineUpArmyIDList.FindIndex(a => a == changeArmyID)].transform);
            if (armyItem != null)
            {
                UIEventListener.Get(armyItem).onClick = UnSelectArmy;
            }
        }
        else
        {
            for (int i = 0; i < posOBJList.Count; i++)
            {
                if (posOBJList[i].transform.childCount > 1)
                {
                    if (posOBJList[i].transform.GetChild(1).name.Equals(changeArmyID))
                    {
                        Destroy(posOBJList[i].transform.GetChild(1).gameObject);
                    }
                }
            }
        }

        UpdateArmyItemListStatus();
    }

    /// <summary>
    /// Clears every team toggle, then turns on only the one at the stored PVP team index before
    /// rebuilding through SelectTeam.
    /// </summary>
    public void OpenUI()
    {
        int index = ArmyListData.GetInstance().GetSelectPVPTeamIndex();
        for (int i = 0; i < teamToggleList.Count; i++)
        {
            teamToggleList[i].CancelSelect();
        }
        for (int i = 0; i < teamToggleList.Count; i++)
        {
            if (i == index)
            {
                teamToggleList[i].value = true;
            }
        }
        SelectTeam();
    }

    //返回請求的結果更新UI
    private void UpdateArmyItemListStatus()
    {
        // Only the grid item named changeArmyID changes: its marker is shown for an add and hidden
        // otherwise.
        if (lineupInfo == 1)
        {
            for (int i = 0; i < armyItemList.Count; i++)
            {
                if (armyItemList[i].name.Equals(changeArmyID))
                {
                    Transform sprite = Common.GetChild(armyItemList[i].transform, "HadSprite");
                    if (sprite != null)
                    {
                        sprite.gameObject.SetActive(true);
                    }
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < armyItemList.Count; i++)
            {
                if (armyItemList[i].name.Equals(changeArmyID))
                {
                    Transform sprite = Common.GetChild(armyItemList[i].transform, "HadSprite");
                    if (sprite != null)
                    {
                        sprite.gameObject.SetActive(false);
                    }
                    break;
                }
            }
        }
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // Commands other than 20 and 25 are ignored.
        int cmd = para.CMD;
        switch (cmd)
        {
            case 20:
                SelectTeam();
                break;
            case 25:
                // The edited slot list is saved before UpdateSelectArmy reads it to place or
                // remove the item.
                ArmyListData.GetInstance().SavePVPTeam(lineUpArmyIDList);
                UpdateSelectArmy();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Filter modes for SelectArmyType; SOLIDER is handled by that method's final else branch.
    /// </summary>
    private enum ShowArmyItemType
    { 
        ALL,
        SMALLTANK,
        MIDDLETANK,
        HEAVYTANK,
        SOLIDER
    }
}
