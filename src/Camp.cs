/*
 * Shows the player's CampData units as clickable items in a scrolling grid, filtered by category,
 * in two modes. In ARMY mode a click opens unit info in MainScene; in LINEUP mode it passes the
 * unit to a team slot. Filter buttons set showArmyItemType and call UpdateArmyAnchor. That call
 * stores the mode and its context, rebuilds actorHaveArmyList, clears ArmyBornPositon and restarts
 * the LoadArmyItem coroutine. The coroutine clones one item per listed unit, names it by tid,
 * marks deployed units and red points, then resets the panel. Later calls find items by that tid
 * name or read the list by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 军营
/// </summary>
public class Camp : MonoBehaviour, ISystemInterfaceUI {
    public UIGrid grid;
    public UIPanel uiPanel;
    public UIScrollView scrollView;
    /// <summary>
    /// 战车的资源路径
    /// </summary>
    static string ARMYRESPATH = "Art/UI/Army/Armyinfo4";

    private string systemName;
    public string SystemName { get { return systemName; } set { systemName = value; } }

    public GameObject allBtn;
    public GameObject oneStarBtn;
    public GameObject twoStarBtn;
    public GameObject threeStarBtn;
    public GameObject fourStarBtn;
    public GameObject mainScene;
    public UIAnchor bottomAnchor;

    /// <summary>
    /// The current category filter that GetActorHasArmy applies. Awake sets it to ALL.
    /// </summary>
    private ShowArmyItemType showArmyItemType;//战车显示方式
    /// <summary>
    /// 军营V 还用于阵型UI，
    /// </summary>
    public enum ArmyItemType
    {
        /// <summary>
        /// 军营显示战车
        /// </summary>
        ARMY,
        LINEUP,//阵型界面显示战车
    }
    /// <summary>
    /// armyType, showArmyItemPara and selectMsgObj are stored by UpdateArmyAnchor so the filter
    /// buttons can rebuild the grid with the same mode and context.
    /// </summary>
    private ArmyItemType armyType;
    private GameObject selectMsgObj;
    /// <summary>
    /// In LINEUP mode this is cast to TeamShowArmyItem by SelectArmy and LoadArmyItem.
    /// </summary>
    private UnityEngine.Object showArmyItemPara;

    /// <summary>
    /// Both positions are captured after the first load while they are still zero. Every later load
    /// puts the panel and grid back at them.
    /// </summary>
    private Vector3 initLocalPanelPosition;
    private Vector3 initLocalGridPosition;
    /// <summary>
    /// 战车等级列表
    /// </summary>
    private List<Unit> actorHaveArmyList = new List<Unit>();

    /// <summary>
    /// 战车类型
    /// </summary>
    private enum ShowArmyItemType
    {
        /// <summary>
        /// 显示所有等级战车
        /// </summary>
        ALL,
        /// <summary>
        /// 显示1星等级战车
        /// </summary>
        SMALLTANK,
        /// <summary>
        /// 显示2星等级战车
        /// </summary>
        MIDDLETANK,

        /// <summary>
        /// 显示三星等级战车
        /// </summary>
        HEAVYTANK,
        /// <summary>
        /// 显示士兵
        /// </summary>
        SOLIDER,
    }

    /// <summary>
    /// Items created by the last LoadArmyItem run. The next run destroys them before building new
    /// ones.
    /// </summary>
    List<GameObject> armyItemList = new List<GameObject>();
    /// <summary>
    /// Handle to the running load, so UpdateArmyAnchor can stop it before starting another.
    /// </summary>
    private Coroutine loadArmyCoroutine;
    void Awake()
    {
        showArmyItemType = ShowArmyItemType.ALL;
        selectMsgObj = null;
        showArmyItemPara = null;
    }

    void Start()
    {
        SystemName = GameLangrage.GetCharactor("236");

        Common.AdjustScreenAspect(transform);

        bottomAnchor.container = NGUITools.GetRoot(this.gameObject);
        bottomAnchor.ChangeAnchor();
     
    }

    private void AddArmyInfo()
    {

    }

    /// <summary>
    /// 显示所有战车
    /// </summary>
    public void ShowAllArmy()
    {
        // Re-selecting the active filter does nothing, not even the sound. Because Awake starts on
        // ALL, this button has no effect until another filter has been chosen.
        if (showArmyItemType != ShowArmyItemType.ALL)
        {
            AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
            showArmyItemType = ShowArmyItemType.ALL;
            UpdateArmyAnchor(armyType, showArmyItemPara, selectMsgObj);
        }
    }

    /// <summary>
    /// 显示1星战车
    /// </summary>
    public void ShowOneStarArmy()
    {
        // Same pattern as ShowAllArmy, selecting the SMALLTANK filter (type_detail 3 or 13).
        if (showArmyItemType != ShowArmyItemType.SMALLTANK)
        {
            AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
            showArmyItemType = ShowArmyItemType.SMALLTANK;
            UpdateArmyAnchor(armyType, showArmyItemPara, selectMsgObj);
        }
    }

    /// <summary>
    /// 显示2星战车
    /// </summary>
    public void ShowTwoStarArmy()
    {
        // Selects the MIDDLETANK filter (type_detail 2 or 12).
        if (showArmyItemType != ShowArmyItemType.MIDDLETANK)
        {
            AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
            showArmyItemType = ShowArmyItemType.MIDDLETANK;
            UpdateArmyAnchor(armyType, showArmyItemPara, selectMsgObj);
        }
    }

    /// <summary>
    /// 显示3星战车
    /// </summary>
    public void ShowThreeStarArmy()
    {
        // Selects the HEAVYTANK filter (type_detail 1 or 11).
        if (showArmyItemType != ShowArmyItemType.HEAVYTANK)
        {
            AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
            showArmyItemType = ShowArmyItemType.HEAVYTANK;
            UpdateArmyAnchor(armyType, showArmyItemPara, selectMsgObj);
        }
    }

    /// <summary>
    /// 显示士兵
    /// </summary>
    public void ShowFourStarArmy()
    {
        // Despite its name, this selects the SOLIDER filter (type_detail 6 to 10).
        if (showArmyItemType != ShowArmyItemType.SOLIDER)
        {
            AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
            showArmyItemType = ShowArmyItemType.SOLIDER;
            UpdateArmyAnchor(armyType, showArmyItemPara, selectMsgObj);
        }
    }

    /// <summary>
    /// 更新战车锚点
    /// </summary>
    /// <param name="type">
    /// 战车的显示类型 军营/阵型
    /// </param>
    /// <param name="para">
    /// 战车的对象 用于阵型
    /// </param>
    /// <param name="selectMObj">
    /// 选择的
    /// </param>
    public void UpdateArmyAnchor(Camp.ArmyItemType type, UnityEngine.Object para = null, GameObject selectMObj = null, bool isOpen = false)
    {
        armyType = type;
        showArmyItemPara = para;
        selectMsgObj = selectMObj;

        // The list has to be rebuilt before the coroutine starts, because LoadArmyItem reads
        // actorHaveArmyList.
        GetActorHasArmy();
        ClearArmy();
        // Stopping the previous load keeps two coroutines from both adding items to the grid.
        if (loadArmyCoroutine != null)
        {
            StopCoroutine(loadArmyCoroutine);
        }
        loadArmyCoroutine = StartCoroutine(LoadArmyItem(armyType, isOpen));
    }

    /// <summary>
    /// 更新士兵
    /// </summary>
    /// <param name="unit"></param>
    public void UpdateActorArmy(Unit unit)
    {
        // An id of "0" is skipped. Otherwise only the first entry with the same id is replaced; an
        // id not in the list is not added.
        if (unit.id != "0")
        {
            for (int i = 0; i < actorHaveArmyList.Count; i++)
            {
                if (actorHaveArmyList[i].id.Equals(unit.id))
                {
                    actorHaveArmyList[i] = unit;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 升级某一战车
    /// </summary>
    /// <param name="sid"></param>
    public void UpdateActorArmyItem(int sid)
    {
        // Grid items are named by tid, so the sid string is matched against child names. The loop
        // does not break, so every matching child is updated.
        Unit actorHaveArmy = CampData.GetInstance().GetUnitInfo(sid.ToString());
        if (actorHaveArmy.id != "0")
        {
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                Transform tempTransform = grid.transform.GetChild(i);
                if (tempTransform.name.Equals(sid.ToString()))
                {
                    UILabel armysLevel = Common.GetChild(tempTransform, "ArmyLevel", false).gameObject.GetComponent<UILabel>();
                    if (armysLevel != null)
                    {
                        armysLevel.text = Common.GetLVString() + actorHaveArmy.level.ToString();
                    }
                    // The class badge is the parent of the jinjeiLevel child. It is shown, with
                    // the number in its first child's label, only when claz is above 0.
                    if (actorHaveArmy.claz > 0)
                    {
                        GameObject armyJinjei = Common.GetChild(tempTransform, "jinjeiLevel", false).parent.gameObject;
                        UILabel armysClaz = armyJinjei.transform.GetChild(0).gameObject.GetComponent<UILabel>();
                        if (armysClaz != null)
                        {
                            armyJinjei.SetActive(true);
                            armysClaz.text = actorHaveArmy.claz.ToString();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    ///军营UI 战车选择
    /// </summary>
    /// <param name="army"></param>
    public void SelectArmy(GameObject army)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        // In LINEUP mode, a unit the team already holds shows message 1138 and stops. Otherwise
        // selectMsgObj is shown, the tank camera is hidden, and AttachSelectCamp receives the unit
        // id. DontRequireReceiver keeps that call from erroring when nothing handles it.
        if (armyType.Equals(ArmyItemType.LINEUP))
        {
            if (((TeamShowArmyItem)(showArmyItemPara)).name != null)
            {
                // The unit is looked up by the clicked item's name, which LoadArmyItem set to the
                // tid.
                var unit = CampData.GetInstance().GetUnitInfo(army.name);
                if (((TeamShowArmyItem)(showArmyItemPara)).HasArmy(unit.id))
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("1138"));
                    return;
                }
                else
                {
                    if (selectMsgObj != null)
                    {
                        selectMsgObj.SetActive(true);
                        MainUI.GetInstance().mainScene.ShowTankCamera(false);
                        selectMsgObj.SendMessage("AttachSelectCamp", unit.id, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        else if(armyType.Equals(ArmyItemType.ARMY) )
        {
            // In ARMY mode the item name is handed to MainScene to open the unit's info, and the
            // tank camera blur is turned off.
            mainScene.GetComponent<MainScene>().ShowArmyInfoAnchor(army.name);
            mainScene.GetComponent<MainScene>().ShowTankCameraBlur(false);
        }
    }
    /// <summary>
    /// 清楚战车明细
    /// </summary>
    public void ClearArmy()
    {
        // Destroys every child of ArmyBornPositon whose name lacks "pos". Unity defers Destroy to
        // the end of the frame, so childCount and the indices stay valid during the loop.
        GameObject armyProduct = GameObject.Find("ArmyBornPositon");
        for (int i = 0; i < armyProduct.transform.childCount; i++)
        {
            if (!armyProduct.transform.GetChild(i).name.Contains("pos"))
            {
                Destroy(armyProduct.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// 载入战车
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadArmyItem(ArmyItemType type, bool isOpen = false)
    {
        //清楚原来的数据
        int t1 = 0;
        for (t1 = 0; t1 < armyItemList.Count; t1++)
        {
            Destroy(armyItemList[t1]);
            armyItemList[t1] = null;
        }
        armyItemList.Clear();
        // Destroy is deferred, so the 0.1 s wait lets the old items go before new ones are added
        // to the grid.
        yield return new WaitForSeconds(0.1f);
        //获取当前上阵战车的列表
        List<string> armylist = ArmyListData.GetInstance().GetSelectedArmyList();
        int i = 0;
        for (i = 0; i < actorHaveArmyList.Count; i++)
        {
            GameObject armyItem = ResourceLoadManage.GetInstance().CloneResource(ARMYRESPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (armyItem != null)
            {
                armyItem.transform.parent = grid.gameObject.transform;
                armyItem.transform.localScale = Vector3.one;
                armyItem.transform.localPosition = Vector3.zero;
                // The tid name is what UpdateActorArmyItem, CheckAllHongDian and SelectArmy later
                // use to find this item's unit.
                armyItem.name = "" + actorHaveArmyList[i].tid;
                armyItemList.Add(armyItem);

                UIEventListener.Get(armyItem).onClick = SelectArmy;


                UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(actorHaveArmyList[i].tid);
                Common.SetArmyItem(unitRes.IconID.ToString(), actorHaveArmyList[i].name, actorHaveArmyList[i].level, actorHaveArmyList[i].star, armyItem.transform, actorHaveArmyList[i].nation, actorHaveArmyList[i].claz);
                var fightCountEffectStatus = Common.GetUnitFightNumbetEffectStatus(actorHaveArmyList[i].tid);
                // Status 1 shows sprite ztai02 and format string 908 with a red tag and 80. Status
                // 2 shows ztai01 with an orange tag and 50. Status 3 shows only text 913. Any
                // other status changes neither child.
                if (fightCountEffectStatus == 1)
                {
                    var down = Common.GetChild(armyItem.transform, "Down");
                    down.GetComponent<UISprite>().spriteName = "ztai02";
                    down.gameObject.SetActive(true);

                    var reduceTextTrans = Common.GetChild(armyItem.transform, "ReduceAtt");
                    reduceTextTrans.GetComponent<UILabel>().text = string.Format(GameLangrage.GetCharactor("908"), "[FF2B2B]", 80);
                    reduceTextTrans.gameObject.SetActive(true);
                }
                else if (fightCountEffectStatus == 2)
                {
                    var down = Common.GetChild(armyItem.transform, "Down");
                    down.GetComponent<UISprite>().spriteName = "ztai01";
                    down.gameObject.SetActive(true);

                    var reduceTextTrans = Common.GetChild(armyItem.transform, "ReduceAtt");
                    reduceTextTrans.gameObject.SetActive(true);
                    reduceTextTrans.GetComponent<UILabel>().text = string.Format(GameLangrage.GetCharactor("908"), "[FFC359]", 50);
                }
                else if (fightCountEffectStatus == 3)
                {
                    var reduceTextTrans = Common.GetChild(armyItem.transform, "ReduceAtt");
                    reduceTextTrans.GetComponent<UILabel>().text = GameLangrage.GetCharactor("913");
                    reduceTextTrans.gameObject.SetActive(true);
                }

                //显示已上战场标记
                if (type.Equals(ArmyItemType.LINEUP))
                {
                    if (((TeamShowArmyItem)(showArmyItemPara)).name != null)
                    {
                        if (((TeamShowArmyItem)(showArmyItemPara)).HasArmy(actorHaveArmyList[i].id))
                        {
                            Transform trans = Common.GetChild(armyItem.transform, "HadSprite", false);

                            if (trans != null)
                            {
                                trans.gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < armylist.Count; j++)
                    {
                        if (actorHaveArmyList[i].id.Equals(armylist[j]))
                        {
                            Transform trans = Common.GetChild(armyItem.transform, "HadSprite", false);
                            if (trans != null)
                            {
                                trans.gameObject.SetActive(true);
                            }
                            break;
                        }
                    }
                }
                //显示战车红点
                Transform itemSprite = Common.GetChild(armyItem.transform, "HongDian");
                if (itemSprite != null)
                {
                    bool canUpdate = Common.CheckRedPointUnit(actorHaveArmyList[i].tid);
                    if (canUpdate)
                    {
                        itemSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        itemSprite.gameObject.SetActive(false);
                    }
                }
            }
        }
        // Counts groups of four items with a floor of 1: 0 to 4 units give 1, 5 to 8 give 2, and 9
        // give 3. For 0, C# integer division of -1 by 4 gives 0.
        var cols = (actorHaveArmyList.Count - 1) / 4;
        if (cols <= 0)
        {
            cols = 1;
        }
        else
        {
            cols++;
        }
        Common.SetPanelFillRange(uiPanel, grid, actorHaveArmyList.Count, cols);
        scrollView.ResetPosition(true);

        grid.Reposition();

        // A zero vector means not yet captured. The later assignments snap the scroll area back to
        // where the first load left it.
        if (initLocalGridPosition.Equals(Vector3.zero))
        {
            initLocalGridPosition = grid.gameObject.transform.localPosition;
        }

        if (initLocalPanelPosition.Equals(Vector3.zero))
        {
            initLocalPanelPosition = uiPanel.gameObject.transform.localPosition;
        }
        uiPanel.gameObject.transform.localPosition = initLocalPanelPosition;
        grid.gameObject.transform.localPosition = initLocalGridPosition;
    }

    /// <summary>
    /// 检测所有军队 更新红点
    /// </summary>
    public void CheckAllHongDian()
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            // Pairs grid child i with actorHaveArmyList[i], so it assumes both are in the same
            // order. Children whose unit id is empty have their red point hidden.
            Unit myArmy = CampData.GetInstance().GetUnitInfo(grid.transform.GetChild(i).name);
            if (!myArmy.id.Equals(string.Empty))
            {
                Transform itemSprite = Common.GetChild(grid.transform.GetChild(i), "HongDian");
                if (itemSprite != null)
                {
                    bool canUpdate = Common.CheckRedPointUnit(actorHaveArmyList[i].tid);
                    if (canUpdate)
                    {
                        itemSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        itemSprite.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                Transform itemSprite = Common.GetChild(grid.transform.GetChild(i), "HongDian");
                itemSprite.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 获取战车列表
    /// </summary>
    public void GetActorHasArmy()
    {
        // The filter is applied fresh on every call. Type values 4, 5 and anything outside the
        // listed ranges appear only under ALL.
        List<Unit> armyList = CampData.GetInstance().GetCampUnitList();
        actorHaveArmyList.Clear();
        //显示所有战车
        for (int i = 0; i < armyList.Count; i++)
        {
            Unit armyItem = armyList[i];
            switch (showArmyItemType)
            {
                case ShowArmyItemType.ALL:
                    actorHaveArmyList.Add(armyItem);
                    break;
                case ShowArmyItemType.SMALLTANK:
                    if (armyItem.type_detail == 3 || armyItem.type_detail == 13)
                    {
                        actorHaveArmyList.Add(armyItem);
                    }
                    break;
                case ShowArmyItemType.MIDDLETANK:
                    if (armyItem.type_detail == 2 || armyItem.type_detail == 12)
                    {
                        actorHaveArmyList.Add(armyItem);
                    }
                    break;
                case ShowArmyItemType.HEAVYTANK:
                    if (armyItem.type_detail == 1 || armyItem.type_detail == 11)
                    {
                        actorHaveArmyList.Add(armyItem);
                    }
                    break;
                case ShowArmyItemType.SOLIDER:
                    //类型为士兵
                    if (armyItem.type_detail >= 6 && armyItem.type_detail <= 10)
                    {
                        actorHaveArmyList.Add(armyItem);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 判断是否拥有战车
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetArmyIndex(string id)
    {
        // Compares tid, not id, with the given string. It returns -1 when no unit matches.
        return actorHaveArmyList.FindIndex((unit) => { return unit.tid.ToString() == id; });
    }

    /// <summary>
    /// 获取拥有战车数量
    /// </summary>
    /// <returns></returns>
    public int GetArmyListCount()
    {
        return actorHaveArmyList.Count;
    }

    /// <summary>
    /// 获取某一战车
    /// <param name="index">战车在列表的下标索引</param>
    /// </summary>
    public Unit GetArmy(int index)
    {
        // An out-of-range index returns a new Unit with id "0", the same value that
        // UpdateActorArmy and UpdateActorArmyItem treat as no unit.
        if (index < 0 || index >= actorHaveArmyList.Count)
        {
            return new Unit() { id = "0" };
        }
        else
        {
            return actorHaveArmyList[index];
        }
    }
}
