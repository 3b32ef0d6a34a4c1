/*
 * Builds a tabbed list of hints from the rows returned by Table.GetBeStrongTableItems and lets the
 * player jump from a hint to another screen. BeStrongUI loads its rows in Awake. A coroutine
 * started in Start then creates one toggle tab per distinct row type and one BeStrongItemUI per
 * row, parking every item under tmpParent. Choosing a tab moves the unlocked items of that type
 * under itemsParent and repositions the grid. Each item keeps its jump array and a reference back
 * to the panel, so GoTo can open the target screen and then close the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the panel. SetData must run before GoTo, which reads jump and beStrongUI, and before
/// BeStrongUI.Selected reads Type and OpenId.
/// </summary>
public class BeStrongItemUI : MonoBehaviour {

    public UILabel descLabel;

    /// <summary>
    /// Jump target read by GoTo: two or more entries mean a category followed by an argument, and a
    /// single entry is a destination code for the switch.
    /// </summary>
    int[] jump;
    /// <summary>
    /// Function-open id taken from the row's openType. 0 means the item is shown whenever its tab
    /// is selected; otherwise BeStrongUI.Selected compares the player's level with
    /// Table.GetFuncOpenTableData of this id.
    /// </summary>
    int openId;
    /// <summary>
    /// Tab type of the row; BeStrongUI.Selected compares it with the number parsed from the
    /// selected toggle's name.
    /// </summary>
    int type;

    BeStrongUI beStrongUI;

    public int Type { get { return type; } }
    public int OpenId { get { return openId; } }
    public void SetData(string text, int[] jump, int openId, int type,BeStrongUI beStrongUI) {
        descLabel.text = text;
        this.jump = jump;
        this.openId = openId;
        this.type = type;
        this.beStrongUI = beStrongUI;
    }

    /// <summary>
    /// Opens the screen named by jump, then closes the panel. Codes with an empty case, and any
    /// jump of two or more entries whose first value is not 12, do nothing except close the panel.
    /// </summary>
    public void GoTo() {
        if (jump.Length > 1) {
            int first = jump[0];
            int second = jump[1];
            // Example: jump {12, 5} calls OpenTaskAnchor(5) and then closes the panel.
            if (first == 12) {
                MainScene main = MainUI.GetInstance().mainScene;
                main.OpenTaskAnchor(second);                
            }
            
        } else {
            switch (jump[0]) {
                case 1:
                    MainUI.GetInstance().mainScene.ShowFight();
                    break;
                case 2:
                    // Starts the fight view at the highest section LevelData reports for 2,
                    // passing 2 again as the second argument.
                    int sectionBegin = LevelData.GetInstance().GetMaxSection(2);
                    MainUI.GetInstance().mainScene.ShowFight(sectionBegin,2);
                    break;
                case 3:
                    break;
                case 4:
                    // Shows the connecting indicator and sends the request; no screen is opened
                    // directly in this branch.
                    Common.ShowConnectUI(true);
                    GameServerNetProcess.GetInstance().SendResistInfoRequest();
                    break;
                case 5:
                    break;
                case 6:
                    break;
                case 7:
                    break;
                case 8:
                    MainUI.GetInstance().mainScene.ShowShopAnchor(null);
                    break;
                case 9:
                    break;
                case 10:
                    break;
                case 11:
                    Common.ShowConnectUI(true);
                    GameServerNetProcess.GetInstance().SendGrabFlagAdversariesRequest();
                    break;
                case 12: break;
                case 13: break;
                case 14: break;
                case 15:
                    MainUI.GetInstance().mainScene.OpenMorePlayModelAnchor();
                    break;
                case 16:
                    MainUI.GetInstance().mainScene.ShowSceneBase();
                    break;
                case 17: break;
                case 18: 
                    MainUI.GetInstance().mainScene.ShowCamp();
                    break;
                case 19:
                    MainUI.GetInstance().mainScene.ShowCamp();
                    break;
                case 20:
                    MainUI.GetInstance().mainScene.ShowCamp();
                    break;
                case 21:
                    MainUI.GetInstance().mainScene.ShowJunTuanAchor2();
                    break;
                case 22:
                    // Requires party detail info with an id and a current server time not past
                    // GroupFightData.endTime. If either check fails, a message is shown and the
                    // method returns early, so the panel stays open.
                    if (ArmyGroupData.GetInstance().partyDetailInfo != null && ArmyGroupData.GetInstance().partyDetailInfo.id != null) {
                        long t1 = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
                        if (t1 > GroupFightData.GetInstance().endTime) {
                            Message.ShowMessage(GameLangrage.GetCharactor("1098"));
                            return;
                        }
                        MainUI.GetInstance().mainScene.OpenJunTuanScene();
                    } else {
                        Message.ShowMessage(GameLangrage.GetCharactor("1035"));
                        return;
                    }
                    break;
                case 23:
                    MainUI.GetInstance().mainScene.ShowDrawAnchor();
                    break;
                case 24:
                    MainUI.GetInstance().mainScene.ShowVipAnchor();
                    break;
                case 25:                    
                    MainUI.GetInstance().mainScene.ShowVipAnchor();
                    break;
                case 26:
                    MainUI.GetInstance().mainScene.OpenMorePlayModelAnchor();
                    break;
                case 27:
                    MainUI.GetInstance().mainScene.OpenTianTiAnchor();
                    break;
                case 28:
                    MainUI.GetInstance().mainScene.OpenSingleChallengeAnchor();
                    break;
                case 29:
                    MainUI.GetInstance().mainScene.ShowPVPCrowdModelAnchor();
                    break;
                case 30:
                    MainUI.GetInstance().mainScene.OpenMorePlayModelAnchor();
                    break;
            }
        }
        // Reached by every path except the two early returns in case 22.
        beStrongUI.Close();
    }
}

public class BeStrongItem
{
    public int type;
    public int id;
    public string desc;
    public int[] jump;
    public int openType;
}

public class BeStrongUI : MonoBehaviour {

    const string ITEMPATH = "Art/UI/BeStong/BeStrongItem";
    const string BUTTONPATH = "Art/UI/BeStong/BeStrongBtn";

    public Transform itemsParent;
    public Transform tmpParent;
    public Transform buttonParent;
    public UIGrid btnGrid;
    public UIGrid itemGrid;
    public UIScrollView btnScrollView;
    public UIScrollView itemScrollView;
    public GameObject lockObj;
    public UITexture BKTexture;

    //这个ui的所有数据
    List<BeStrongItem> itemDataList;

    /// <summary>
    /// One toggle per distinct type, in the order types first appear in itemDataList. Selected
    /// searches it by value and UpdateUI searches it by name.
    /// </summary>
    List<UIToggle> toggleList;

    /// <summary>
    /// Every created item, whatever its type. Selected moves these between itemsParent and
    /// tmpParent instead of recreating them.
    /// </summary>
    List<BeStrongItemUI> items;

    /// <summary>
    /// Types that already have a tab. It holds boxed ints, and ArrayList.Contains compares them by
    /// value, so each type gets exactly one tab.
    /// </summary>
    ArrayList typeList;

    /// <summary>
    /// Table rows are loaded here so they exist before Start runs the creation coroutine.
    /// </summary>
    void Awake() {
        toggleList = new List<UIToggle>();
        typeList = new ArrayList();
        items = new List<BeStrongItemUI>();
        itemDataList = Table.GetBeStrongTableItems();
    }

    void Start() {
        StartCoroutine(CreateItems());
    }

    void SetBKTextureAspect() {
        float aspect = Common.GetScreenAspect();
        BKTexture.height = Mathf.CeilToInt(725f / Screen.height * Screen.height / aspect);
        BKTexture.width = Mathf.CeilToInt(1285f / Screen.width * Screen.width);
    }

    IEnumerator CreateItems() {
        // Waits until the end of the frame before instantiating anything, so toggleList and items
        // stay empty until then.
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < itemDataList.Count; i++) {
            // Example: rows with types 1, 1, 2 produce tabs named "1" and "2" and three items.
            if (!typeList.Contains(itemDataList[i].type)) {
                //生成一个选项卡
                GameObject BKhButton = ResourceLoadManage.GetInstance().CloneResource(BUTTONPATH, Vector3.zero, Quaternion.identity) as GameObject;
                // The tab's name carries its type; Selected parses it back to an int and UpdateUI
                // matches it as a string.
                BKhButton.name = itemDataList[i].type.ToString();
                BKhButton.transform.parent = buttonParent;
                BKhButton.transform.localPosition = Vector3.zero;
                BKhButton.transform.localScale = Vector3.one;
                Transform child = BKhButton.transform.FindChild("Text");
                if (child != null) {
                    child.GetComponent<UILabel>().text = SetBtnName(itemDataList[i].type);
                }
                UIToggle toggle = BKhButton.GetComponent<UIToggle>();
                // All tabs share toggle group 1, so turning one on turns the others off and at
                // most one has value true.
                toggle.group = 1;
                typeList.Add(itemDataList[i].type);
                toggleList.Add(toggle);
                // Selected runs on every change, both when a tab turns on and when another tab
                // turns off.
                EventDelegate.Add(toggle.onChange, Selected);
            }
            //生成Item
            GameObject go = ResourceLoadManage.GetInstance().CloneResource(ITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
            // Every item starts under tmpParent; only Selected moves some of them into
            // itemsParent.
            go.transform.parent = tmpParent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            BeStrongItemUI item = go.GetComponent<BeStrongItemUI>();
            // The row's openType becomes the item's OpenId.
            item.SetData(itemDataList[i].desc, itemDataList[i].jump, itemDataList[i].openType, itemDataList[i].type, this);
            items.Add(item);
        }
        btnGrid.Reposition();
        btnScrollView.ResetPosition(true);
    }

    void UpdateUI() {
        // Turns on the tab named "1", which fires Selected through onChange. If the tabs have not
        // been created yet, Find returns null and nothing is selected.
        UIToggle tmp = toggleList.Find(obj => { return obj.name.Equals("1"); });
        if (tmp != null) {
            tmp.value = true;
        }
    }

    void Selected()
    {
        // With group 1, at most one tab is on. If none is, only the grid repositioning at the end
        // runs.
        UIToggle toggle = toggleList.Find(tmp => { return tmp.value; });
        if (toggle != null) {
            int type = int.Parse(toggle.name);
            int countOpen = 0;
            for (int i = 0; i < items.Count; i++) {
                if (items[i].Type == type)
                {
                    if (items[i].OpenId == 0)
                    {
                        items[i].transform.parent = itemsParent;
                        countOpen++;
                    }
                    else
                    {
                        // Example: with an open level of 20, a player at level 19 keeps the item
                        // under tmpParent, while a player at level 20 gets it under itemsParent.
                        int lv = Table.GetFuncOpenTableData(items[i].OpenId);
                        if (GameData.GetInstance().Level >= lv) {
                            items[i].transform.parent = itemsParent;
                            countOpen++;
                        }
                        else
                            items[i].transform.parent = tmpParent;
                    }
                    
                }
                else {
                    items[i].transform.parent = tmpParent;
                }
            }
            // lockObj is shown only when the selected type has no unlocked items.
            if (countOpen > 0)
                lockObj.SetActive(false);
            else
                lockObj.SetActive(true);
        }
        itemGrid.Reposition();
        itemScrollView.ResetPosition(true);
    }

    /// <summary>
    /// Activates the panel, selects tab "1", then repositions both grids and resets both scroll
    /// views.
    /// </summary>
    public void Open() {
        this.gameObject.SetActive(true);
        UpdateUI();
        itemGrid.Reposition();
        itemScrollView.ResetPosition(true);

        btnGrid.Reposition();
        btnScrollView.ResetPosition(true); 
    }

    public void Close() {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// Maps tab types 1 to 8 to localized captions; any other type returns null.
    /// </summary>
    private string SetBtnName(int type) {
        switch (type)
        {
            case 1:
                return GameLangrage.GetCharactor("1287");
            case 2:
                return GameLangrage.GetCharactor("1289");
            case 3:
                return GameLangrage.GetCharactor("1290");
            case 4:
                return GameLangrage.GetCharactor("1291");
            case 5:
                return GameLangrage.GetCharactor("1292");
            case 6:
                return GameLangrage.GetCharactor("1293");
            case 7:
                return GameLangrage.GetCharactor("1294");
            case 8:
                return GameLangrage.GetCharactor("1295");
        }
        return null;
    }
}
