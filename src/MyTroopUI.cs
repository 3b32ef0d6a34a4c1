/*
 * Builds and maintains the group-fight troop panel. CreateTroop clears both item lists, then
 * clones one army item per TroopArmyInfo into armyGrid and, for each entry flagged online, a
 * second item into onlineArmyGrid. Every clone is named by its unit ID, and later code uses that
 * name to filter troops by army type and to find an online item to remove. Start registers
 * UpdateProtocol with ProtocolMessage, so later protocol messages can add or remove online items
 * or refresh a single troop item. The toggle handlers re-filter the troop grid, and Attack runs a
 * chain of checks before it sends a fight request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyTroopUI : MonoBehaviour
{
    /// <summary>
    /// Resource paths passed to CloneResource. ArmyPath items go into armyGrid and carry a
    /// GroupFightArmyItem component; OnlineArmyPath items go into onlineArmyGrid.
    /// </summary>
    private const string ArmyPath = "Art/UI/GroupFight/Item/ArmyItem";
    private const string OnlineArmyPath = "Art/UI/Army/ArmyInfo10";
    public UIPanel armyPanel;
    public UIScrollView armyScrollView;
    public UIGrid armyGrid;

    public UIPanel onlineArmyPanel;
    public UIScrollView onlineArmyScrollView;
    public UIGrid onlineArmyGrid;

    public GameObject attackBtnOBJ;

    public UIToggle allBtn;
    public UIToggle tankBtn;
    public UIToggle soliderBtn;

    public UITexture bkTexture;

    /// <summary>
    /// Instances currently parented under armyGrid, in the order of GetTroopArmyInfoList.
    /// CreateTroop rebuilds this list, and UpdateArmyAnchor shows or hides its entries.
    /// </summary>
    private List<GameObject> troopArmyList;
    /// <summary>
    /// Instances under onlineArmyGrid, one per online troop. Unlike troopArmyList, it also grows
    /// and shrinks through UpdateOnlineItem.
    /// </summary>
    private List<GameObject> onlineArmyList;
    private enum ShowArmyItemType
    {
        ALL,
        TANK,
        SOLIDER
    }

    /// <summary>
    /// Current troop filter. It starts as ALL, the enum default, and only the Select methods change
    /// it.
    /// </summary>
    private ShowArmyItemType showArmyItemType;

    /// <summary>
    /// Awake runs before Start, so the lists exist as soon as the object is active, even if
    /// CreateTroop is started before Start.
    /// </summary>
    void Awake()
    {
        troopArmyList = new List<GameObject>();
        onlineArmyList = new List<GameObject>();
    }

    // Use this for initialization
    void Start()
    {
        // Fits the panel to the screen before the background is sized and tinted.
        Common.AdjustScreenAspect(transform);
        SetBKTextureAspect();
        Common.AdjustTextureColor(bkTexture, 0.7f);

        // Registers UpdateProtocol as this object's handler with ProtocolMessage. The handler
        // filters messages by CMD itself.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shows the given render texture as the background.
    /// </summary>
    public void SetRenderTexture(RenderTexture rt)
    {
        bkTexture.mainTexture = rt;
    }

    /// <summary>
    /// Multiplies each colour channel by value and forces alpha to 1. For a white texture and the
    /// default 0.7, the result is (0.7, 0.7, 0.7, 1). Repeated calls compound the darkening.
    /// </summary>
    public static void AdjustTextureColor(UITexture texture, float value = 0.7f)
    {
        texture.color = new Color(texture.color.r * value, texture.color.g * value, texture.color.b * value, 1.0f);
    }

    /// <summary>
    /// The Screen.height and Screen.width factors cancel out. The height therefore comes to about
    /// 720 divided by Common.GetScreenAspect(), and the width to about 1280, each rounded up. With
    /// an aspect scale of 1.2, the height is 600.
    /// </summary>
    private void SetBKTextureAspect()
    {
        float aspectScale = Common.GetScreenAspect();

        if ((float)Screen.width / (float)Screen.height < 1.5f)
        {
            bkTexture.height = Mathf.CeilToInt((720f / Screen.height) * Screen.height / aspectScale);
            bkTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        else
        {
            bkTexture.height = Mathf.CeilToInt((720f / Screen.height) * Screen.height / aspectScale);
            bkTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
    }

    /// <summary>
    /// Coroutine that rebuilds both grids from GroupFightData, so it must be started with
    /// StartCoroutine. Calling it again discards all existing items first. It also resets the
    /// filter toggles, and it enables the attack button only when the selected target is something
    /// other than the player's own group.
    /// </summary>
    public IEnumerator CreateTroop()
    {
        for (int i = 0; i < troopArmyList.Count; i++)
        {
            Destroy(troopArmyList[i]);
            troopArmyList[i] = null;
        }

        troopArmyList.Clear();

        for (int i = 0; i < onlineArmyList.Count; i++)
        {
            Destroy(onlineArmyList[i]);
            onlineArmyList[i] = null;
        }

        onlineArmyList.Clear();

        // Destroy takes effect only at the end of the frame. This pause lets the old children
        // leave the grids before new items are added and the grids are repositioned.
        yield return new WaitForSeconds(0.1f);

        List<TroopArmyInfo> troopArmyInfoList = GroupFightData.GetInstance().GetTroopArmyInfoList();

        for (int i = 0; i < troopArmyInfoList.Count; i++)
        {
            // A clone that comes back null is skipped, so the grid can hold fewer items than the
            // info list.
            GameObject armyItem = ResourceLoadManage.GetInstance().CloneResource(ArmyPath, Vector3.zero, Quaternion.identity) as GameObject;

            if (armyItem != null)
            {
                armyItem.transform.parent = armyGrid.gameObject.transform;
                armyItem.transform.localScale = Vector3.one;
                armyItem.transform.localPosition = Vector3.zero;
                // UpdateArmyAnchor and UpdateOnlineItem look items up by this unit-ID name.
                armyItem.name = troopArmyInfoList[i].ID;

                troopArmyList.Add(armyItem);
                armyItem.GetComponent<GroupFightArmyItem>().SetData(troopArmyInfoList[i]);

                // Only online troops get a second item, so the online grid lists a subset of the
                // troop grid.
                if (troopArmyInfoList[i].online)
                {
                    GameObject onlineArmyItem = ResourceLoadManage.GetInstance().CloneResource(OnlineArmyPath, Vector3.zero, Quaternion.identity) as GameObject;

                    if (onlineArmyItem != null)
                    {
                        onlineArmyItem.transform.parent = onlineArmyGrid.gameObject.transform;
                        onlineArmyItem.transform.localScale = Vector3.one;
                        onlineArmyItem.transform.localPosition = Vector3.zero;
                        onlineArmyItem.name = troopArmyInfoList[i].ID;

                        // The online item shows the star level and unit resource looked up through
                        // the troop's ID.
                        Unit unit = CampData.GetInstance().GetUnitInfo2(troopArmyInfoList[i].ID);
                        UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(unit.tid);
                        Common.SetDeadUnit(onlineArmyItem, unit.star, unitRes);

                        // The fourth child of the online item is shown only for dead units, so the
                        // prefab must have at least four children.
                        if (troopArmyInfoList[i].isdead)
                        {
                            onlineArmyItem.transform.GetChild(3).gameObject.SetActive(true);
                        }
                        else
                        {
                            onlineArmyItem.transform.GetChild(3).gameObject.SetActive(false);
                        }

                        onlineArmyList.Add(onlineArmyItem);
                    }
                }
            }
        }

        // With five troop entries, the army panel is sized 1 by 5. The online panel is sized n by
        // 1, where n is the number of online items actually created.
        int row = troopArmyInfoList.Count;
        Common.SetPanelFillRange(armyPanel, armyGrid, 1, row, false);
        armyScrollView.ResetPosition(true);
        armyGrid.Reposition();

        int cols = onlineArmyList.Count;
        Common.SetPanelFillRange(onlineArmyPanel, onlineArmyGrid, cols, 1, false);
        onlineArmyScrollView.ResetPosition(true);
        onlineArmyGrid.Reposition();

        // Only the toggle states are reset here. showArmyItemType keeps its last value until a
        // Select method runs.
        allBtn.value = true;
        tankBtn.value = false;
        soliderBtn.value = false;

        // An empty selection or the player's own group counts as no valid target. Attack applies
        // the same test before it sends a request.
        if (GroupFightData.GetInstance().CurrSelectID == string.Empty || GroupFightData.GetInstance().CurrSelectID == GroupFightData.GetInstance().OwnGroupBaseinfo.ID)
        {
            Common.EnableUIButton(attackBtnOBJ, false);
        }
        else
        {
            Common.EnableUIButton(attackBtnOBJ, true);
        }
    }

    /// <summary>
    /// Plays the cancel sound and hides the panel. The items stay in place until the next
    /// CreateTroop.
    /// </summary>
    public void Close()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().groupFightSceneUI.audioEffectSource);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The checks run in a fixed order, and only the first failing one shows its message: no online
    /// troop, a fight already running, garrison state, no valid target, then status 3 for a group
    /// target. Only when all checks pass does it show the connecting UI and send the fight request
    /// for the target's position ID.
    /// </summary>
    public void Attack()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().groupFightSceneUI.audioEffectSource);

        if (onlineArmyList.Count <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1032"));
        }
        else if (GroupFightData.GetInstance().IsFighting)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1002"));
        }
        else if (GroupFightData.GetInstance().IsGarrsion)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1045"));
        }
        else if (GroupFightData.GetInstance().CurrSelectID == string.Empty || GroupFightData.GetInstance().CurrSelectID == GroupFightData.GetInstance().OwnGroupBaseinfo.ID)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1052"));
        }
        else if (GroupFightData.GetInstance().IsGroupID(GroupFightData.GetInstance().CurrSelectID))
        {
            GroupBaseInfo groupBaseinfo = GroupFightData.GetInstance().GetGroupBaseinfo(GroupFightData.GetInstance().CurrSelectID);

            if (groupBaseinfo.status == 3)
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1122"));
            }
            else
            {
                // Both branches send the same request. A target that is not a group ID simply
                // skips the status check.
                Common.ShowConnectUI();
                GameServerNetProcess.GetInstance().SendGVGFightRequest(GroupFightData.GetInstance().GetPosID(GroupFightData.GetInstance().CurrSelectID));
            }
        }
        else
        {
            Common.ShowConnectUI();
            GameServerNetProcess.GetInstance().SendGVGFightRequest(GroupFightData.GetInstance().GetPosID(GroupFightData.GetInstance().CurrSelectID));
        }
    }

    /// <summary>
    /// Each Select method plays the confirm sound, stores its filter and reapplies it.
    /// </summary>
    public void SelectAll()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().groupFightSceneUI.audioEffectSource);
        showArmyItemType = ShowArmyItemType.ALL;
        UpdateArmyAnchor();
    }

    public void SelectTank()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().groupFightSceneUI.audioEffectSource);
        showArmyItemType = ShowArmyItemType.TANK;
        UpdateArmyAnchor();
    }

    public void SelectSolider()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().groupFightSceneUI.audioEffectSource);
        showArmyItemType = ShowArmyItemType.SOLIDER;
        UpdateArmyAnchor();
    }

    /// <summary>
    /// Shows or hides troop items for the current filter and resizes the army panel. The TANK and
    /// SOLIDER cases look up each item's unit by its object name, so they rely on CreateTroop
    /// having named items by unit ID. TANK keeps army_type 2 and SOLIDER keeps army_type 1.
    /// </summary>
    private void UpdateArmyAnchor()
    {
        if (showArmyItemType == ShowArmyItemType.ALL)
        {
            for (int i = 0; i < troopArmyList.Count; i++)
            {
                troopArmyList[i].SetActive(true);
            }

            int row = troopArmyList.Count;
            // As in CreateTroop, the count is passed as the second size argument.
            Common.SetPanelFillRange(armyPanel, armyGrid, 1, row, false);
            armyScrollView.ResetPosition(true);
            armyGrid.Reposition();
        }
        else if (showArmyItemType == ShowArmyItemType.TANK)
        {
            // Counts the matching items so the fill range covers only the visible ones. With 3
            // tanks among 8 items, the last pass leaves the panel at 1 by 3.
            int tankRow = 0;

            for (int i = 0; i < troopArmyList.Count; i++)
            {
                Unit unit = CampData.GetInstance().GetUnitInfo2(troopArmyList[i].name);

                if (unit.army_type == 2)
                {
                    tankRow++;
                    troopArmyList[i].SetActive(true);
                }
                else
                {
                    troopArmyList[i].SetActive(false);
                }

                Common.SetPanelFillRange(armyPanel, armyGrid, 1, tankRow, false);
                armyScrollView.ResetPosition(true);
                armyGrid.Reposition();
            }
        }
        else
        {
            int soliderRow = 0;

            for (int i = 0; i < troopArmyList.Count; i++)
            {
                Unit unit = CampData.GetInstance().GetUnitInfo2(troopArmyList[i].name);

                if (unit.army_type == 1)
                {
                    soliderRow++;
                    troopArmyList[i].SetActive(true);
                }
                else
                {
                    troopArmyList[i].SetActive(false);
                }

                Common.SetPanelFillRange(armyPanel, armyGrid, 1, soliderRow, false);
                armyScrollView.ResetPosition(true);
                armyGrid.Reposition();
            }
        }
    }

    /// <summary>
    /// Dispatches on CMD. 804 shows message 1053 and hides the panel, 811 adds or removes an online
    /// item, and 825 or 831 refreshes one troop item. The last two cases cast the message to
    /// GroupFightDataReflctive, and other CMD values are ignored.
    /// </summary>
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        if (para.CMD == 804)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1053"));
            this.gameObject.SetActive(false);
        }
        else if (para.CMD == 811)
        {
            UpdateOnlineItem(((GroupFightDataReflctive)para).ID);
        }
        else if (para.CMD == 825 || para.CMD == 831)
        {
            UpdateRestItem(((GroupFightDataReflctive)para).ID);
        }
    }

    /// <summary>
    /// Refreshes the first troop item whose GroupFightArmyItem ID equals id. Nothing happens if
    /// none match.
    /// </summary>
    private void UpdateRestItem(string id)
    {
        for (int i = 0; i < troopArmyList.Count; i++)
        {
            if (troopArmyList[i].GetComponent<GroupFightArmyItem>().GetID() == id)
            {
                troopArmyList[i].GetComponent<GroupFightArmyItem>().UpdateItem();
                break;
            }
        }
    }

    public void ShowExplain()
    {
        MainUI.GetInstance().groupFightSceneUI.ShowExplain(10);
    }

    /// <summary>
    /// Syncs the online grid with one troop's current online flag. If the troop is online, a new
    /// item is cloned and appended; otherwise the item named id is removed. The flag is read from
    /// GroupFightData, so that data must be updated before this runs. An id missing from the info
    /// list changes nothing except the resize.
    /// </summary>
    private void UpdateOnlineItem(string id)
    {
        List<TroopArmyInfo> troopArmyInfoList = GroupFightData.GetInstance().GetTroopArmyInfoList();

        for (int i = 0; i < troopArmyInfoList.Count; i++)
        {
            if (troopArmyInfoList[i].ID == id)
            {
                if (troopArmyInfoList[i].online)
                {
                    GameObject onlineArmyItem = ResourceLoadManage.GetInstance().CloneResource(OnlineArmyPath, Vector3.zero, Quaternion.identity) as GameObject;

                    if (onlineArmyItem != null)
                    {
                        onlineArmyItem.transform.parent = onlineArmyGrid.gameObject.transform;
                        onlineArmyItem.transform.localScale = Vector3.one;
                        onlineArmyItem.transform.localPosition = Vector3.zero;
                        onlineArmyItem.name = troopArmyInfoList[i].ID;

                        Unit unit = CampData.GetInstance().GetUnitInfo2(troopArmyInfoList[i].ID);
                        UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(unit.tid);
                        Common.SetDeadUnit(onlineArmyItem, unit.star, unitRes);

                        onlineArmyList.Add(onlineArmyItem);
                    }
                }
                else
                {
                    for (int j = 0; j < onlineArmyList.Count; j++)
                    {
                        if (onlineArmyList[j].name == id)
                        {
                            // Detaching first takes the object out of onlineArmyGrid's children.
                            // Destroy is deferred, so without this, the Reposition below would
                            // still lay it out.
                            onlineArmyList[j].transform.parent = null;
                            Destroy(onlineArmyList[j]);
                            onlineArmyList.RemoveAt(j);
                            break;
                        }
                    }
                }

                break;
            }
        }

        int row = onlineArmyList.Count;
        // The size arguments here are (count, 1), the same as used in CreateTroop.
        Common.SetPanelFillRange(onlineArmyPanel, onlineArmyGrid, row, 1, false);
        onlineArmyGrid.Reposition();
        onlineArmyScrollView.ResetPosition(true);
    }
}
