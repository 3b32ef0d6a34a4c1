/*
 * Runs an activity screen: a scrolling column of tab buttons built from ActivityData, plus a
 * content area where each Show method leaves at most one of six child panels active. Tab clicks go
 * through ShowAnchor, which uses nowBtnType to skip the tab already shown and calls the matching
 * Show method. List items are cloned from prefabs into pools, parked under tempObj while idle and
 * moved into a grid when shown. Each item is named by its activity id or tab type, so
 * UpdateProtocol, registered in Awake, can later find single items by name and refresh them, whole
 * lists or tab badges, depending on the command number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewActivityInfo : MonoBehaviour
{
    /// <summary>
    /// Resource path of the list-item prefab that CreateObjGreat clones into consumPayList; the
    /// same text is passed there as a literal.
    /// </summary>
    private const string CounPayDimon = "Art/UI/Activity/GiveNItem";

    /// <summary>
    /// Resource path of the grow-up item prefab that CreateGrowItem clones into growUpList.
    /// </summary>
    private const string GROWUPPATH = "Art/UI/Activity/GrowUpNItem";

    /// <summary>
    /// Resource path of the tab button prefab cloned by CreateBtnItem and ResetBtnOBJ into
    /// btnObjList.
    /// </summary>
    private const string BTNPPATH = "Art/UI/Activity/btn1";

    /// <summary>
    /// Parking parent for pooled items that are not on show. Moving an item here takes it out of
    /// whichever grid held it, so the next grid Reposition lays out only the items currently in
    /// use.
    /// </summary>
    public GameObject tempObj;

    /// <summary>
    /// Highlight object that ClickBtn1 to ClickBtn5 move under the chosen fixed button and centre
    /// at its local origin.
    /// </summary>
    public GameObject liangdianObj;

    /// <summary>
    /// Left and right scroll arrows; BtnAdd and BtnDifus turn them on and off from btnNumCount.
    /// </summary>
    public GameObject leftObj;

    public GameObject rightObj;

    /// <summary>
    /// Fixed buttons whose actBtnItem.TypeBtn tells ClickBtn1 to ClickBtn5 which content type to
    /// open.
    /// </summary>
    public GameObject btnItem1;

    public GameObject btnItem2;

    public GameObject btnItem3;

    public GameObject btnItem4;

    public GameObject btnItem5;

    /// <summary>
    /// The six content panels. Every Show method sets all six active states, so switching types
    /// never leaves an older panel visible.
    /// </summary>
    public GameObject signObj;

    public GameObject sevendayObj;

    public GameObject moreObj;

    public GameObject otherObj;

    public GameObject cardObj;

    public GameObject GetoilObj;

    /// <summary>
    /// Panel, grid and scroll view that hold the tab buttons placed by ChecSprite.
    /// </summary>
    public UIPanel btnPanel;

    public UIGrid btnGrid;

    public UIScrollView btnScroll;

    /// <summary>
    /// Shared list area for types 9, 10, 11 and 13, all filled from consumPayList.
    /// </summary>
    public UIPanel uipanel;

    public UIGrid uigrid;

    public UIScrollView scrollview;

    /// <summary>
    /// Body text and time-range line of the shared list area; ShowGetAllAct clears descLabel, and
    /// the other list types fill it with a start-to-end time range.
    /// </summary>
    public UILabel contentLabel;

    public UILabel descLabel;

    /// <summary>
    /// Background texture; Start points it at MainScene.RT and SetBKTextureAspect sizes it.
    /// </summary>
    public UITexture uiTexture;

    /// <summary>
    /// Panel, grid and scroll view for the type 6 grow-up list filled from growUpList.
    /// </summary>
    public UIPanel growUpPanel;

    public UIGrid growUpGrid;

    public UIScrollView growUpScroll;

    public UILabel growContentLabel;

    public UILabel growdesLabel;

    /// <summary>
    /// Titles for the grow-up panel, the shared list panel and the oil panel, each set from a
    /// GameLangrage entry by the matching Show method.
    /// </summary>
    public UILabel growupLebl;

    public UILabel fightLabel;

    public UILabel tiliLabel;

    /// <summary>
    /// Buy button and its label for type 6; both follow ActivityDataInfo.boughtCZ, which disables
    /// the button once it is set.
    /// </summary>
    public UILabel buyJijinLabel;

    public UIButton buyJijinBtn;

    /// <summary>
    /// Step counter for the tab arrows. BtnAdd adds one and BtnDifus takes one away with no
    /// clamping; only the arrow visibility reacts to its value.
    /// </summary>
    private int btnNumCount;

    public List<GameObject> btnlist = new List<GameObject>();

    /// <summary>
    /// Day toggles for the seven-day panel; ResetToggle selects entry day - 1, so day 1 maps to
    /// index 0.
    /// </summary>
    public List<UIToggle> dayBtnList = new List<UIToggle>();

    /// <summary>
    /// Fixed card objects; ShowCard fills them in order and renames each one with its activity id
    /// so UpdateConLoad can find it for type 12.
    /// </summary>
    public List<GameObject> monthCardList = new List<GameObject>();

    /// <summary>
    /// Pool of tab buttons. ChecSprite names each placed button with its tag type as text, which
    /// ResetBtnToggle, UpdateBtnHongDidan and UpdateQiri match against.
    /// </summary>
    public List<GameObject> btnObjList = new List<GameObject>();

    /// <summary>
    /// Type of the content now shown. It starts at 1, so ShowAnchor(1) does nothing until another
    /// type has been opened, and OpenAnchor sets it back to 1.
    /// </summary>
    private int nowBtnType = 1;

    private int itemType;

    /// <summary>
    /// Pool of grow-up items, named by activity id while shown; ResetGrowObj only grows it, never
    /// shrinks it.
    /// </summary>
    private List<GameObject> growUpList = new List<GameObject>();

    /// <summary>
    /// One pool shared by types 9, 10, 11 and 13. Because each Show call renames the items with the
    /// ids of its own type, UpdateConLoad finds a match only for the type most recently loaded into
    /// it.
    /// </summary>
    private List<GameObject> consumPayList = new List<GameObject>();

    /// <summary>
    /// Day selected on the seven-day panel, 1 to 7; UpdateProtocol passes it back to
    /// SevenDayAnchor.UpdateAnchor when seven-day data changes.
    /// </summary>
    private int nowDays;

    /// <summary>
    /// Starts as CONLOAD; ShowOil switches it to GETOIL and nothing in this class switches it back.
    /// </summary>
    private Activitype nowActType = Activitype.CONLOAD;

    private string systemName;

    public string SystemName
    {
        get
        {
            return this.systemName;
        }
        set
        {
            this.systemName = value;
        }
    }

    private void Awake()
    {
        // Registering in Awake, bound to this GameObject, means server updates reach
        // UpdateProtocol even before Start and before any tab is opened.
        this.SystemName = GameLangrage.GetCharactor("46");
        ProtocolMessage.GetInstance().Register(base.gameObject, new UpdateProtocol(this.UpdateProtocol));
    }

    private void Start()
    {
        // Aspect is adjusted on the root before the background is assigned and sized.
        Common.AdjustScreenAspect(base.transform);
        this.uiTexture.mainTexture = MainScene.RT;
        this.SetBKTextureAspect();
    }

    private void SetBKTextureAspect()
    {
        // The screen terms in each formula cancel out, so the height comes to about 720 divided by
        // aspect and the width to about 1280, each rounded up. For example, with an aspect of 1.2
        // the height is about 600.
        float  aspect = Common.GetScreenAspect();
        if ((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height < 1.5f)
        {
            this.uiTexture.height = Mathf.CeilToInt(720f / (float)UnityEngine.Screen.height * (float)UnityEngine.Screen.height / aspect);
            this.uiTexture.width = Mathf.CeilToInt(1280f / (float)UnityEngine.Screen.width * (float)UnityEngine.Screen.width);
        }
        else
        {
            this.uiTexture.height = Mathf.CeilToInt(720f / (float)UnityEngine.Screen.height * (float)UnityEngine.Screen.height / aspect);
            this.uiTexture.width = Mathf.CeilToInt(1280f / (float)UnityEngine.Screen.width * (float)UnityEngine.Screen.width);
        }
    }

    public void CreateGrowItem()
    {
        // Clones one grow-up item, parks it under tempObj and normalises it with
        // Common.ObjectReSet before adding it to the pool; ShowGrowUp moves it into the grid
        // later.
        GameObject growUpItem = ResourceLoadManage.GetInstance().CloneResource("Art/UI/Activity/GrowUpNItem", Vector3.zero, Quaternion.identity) as GameObject;
        growUpItem.transform.parent = this.tempObj.gameObject.transform;
        Common.ObjectReSet(growUpItem);
        this.growUpList.Add(growUpItem);
    }

    public void CreateBtnItem()
    {
        // Grows the tab-button pool based on ActivityData.activityList. Each new button is parked
        // under tempObj until ChecSprite places it.
        int count = ActivityData.GetInstance().activityList.Count;
        if (this.btnObjList.Count < count)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject tabButton = ResourceLoadManage.GetInstance().CloneResource("Art/UI/Activity/btn1", Vector3.zero, Quaternion.identity) as GameObject;
                tabButton.transform.parent = this.tempObj.gameObject.transform;
                Common.ObjectReSet(tabButton);
                this.btnObjList.Add(tabButton);
            }
        }
    }

    public void ResetGrowObj()
    {
        // Parks every grow-up item first so the grid is empty before ShowGrowUp refills it.
        for (int i = 0; i < this.growUpList.Count; i++)
        {
            this.growUpList[i].transform.parent = this.tempObj.gameObject.transform;
        }
        ActivityDataInfo loadShowList = ActivityData.GetInstance().GetLoadShowList(6);
        // Tops the pool up to the type 6 activity count. For example, 2 pooled items and 5
        // activities clone 3 more; 5 pooled and 2 activities clone none, and the 3 spare items
        // stay parked.
        if (loadShowList.activities != null && loadShowList.activities.Count > this.growUpList.Count)
        {
            for (int i = this.growUpList.Count; i < loadShowList.activities.Count; i++)
            {
                this.CreateGrowItem();
            }
        }
    }

    public void CreateObjGreat()
    {
        // Clones one shared list item, parks it under tempObj and adds it to consumPayList.
        GameObject consumPayItem = ResourceLoadManage.GetInstance().CloneResource("Art/UI/Activity/GiveNItem", Vector3.zero, Quaternion.identity) as GameObject;
        consumPayItem.transform.parent = this.tempObj.gameObject.transform;
        Common.ObjectReSet(consumPayItem);
        this.consumPayList.Add(consumPayItem);
    }

    public void ResetObjGreat(int count)
    {
        // Parks every shared list item so leftovers from the previous type leave uigrid before the
        // caller refills it.
        for (int i = 0; i < this.consumPayList.Count; i++)
        {
            this.consumPayList[i].transform.parent = this.tempObj.gameObject.transform;
        }
        // Grows the pool to count. For example, a pool of 6 with count 4 creates nothing, and the
        // two spare items stay parked; count 0 only parks.
        if (count > this.consumPayList.Count)
        {
            for (int i = this.consumPayList.Count; i < count; i++)
            {
                this.CreateObjGreat();
            }
        }
    }

    public void OpenAnchor()
    {
        // Setting nowBtnType to 1 before the first display means a click on tab 1 right after
        // opening is ignored; ChecSprite(true) rebuilds the tabs and marks tab 1.
        this.nowBtnType = 1;
        this.ShowContinueSign();
        this.ChecSprite(true);
    }

    public void BtnAdd()
    {
        this.btnNumCount++;
        // The right arrow hides once the counter reaches the activity count minus 6. For example,
        // with 10 activities it hides at 4 steps; any step right shows the left arrow.
        if (this.btnNumCount >= ActivityData.GetInstance().activityList.Count - 6)
        {
            this.rightObj.SetActive(false);
            this.leftObj.SetActive(true);
        }
        else
        {
            this.leftObj.SetActive(true);
            this.rightObj.SetActive(true);
        }
    }

    public void BtnDifus()
    {
        this.btnNumCount--;
        // At zero or below the left arrow hides; any other value shows both arrows.
        if (this.btnNumCount <= 0)
        {
            this.leftObj.SetActive(false);
            this.rightObj.SetActive(true);
        }
        else
        {
            this.rightObj.SetActive(true);
            this.leftObj.SetActive(true);
        }
    }

    public void ResetBtnOBJ()
    {
        // Makes sure there is a pooled button for every tag, then parks all of them, so ChecSprite
        // starts from an empty button grid.
        List<ActivityTagInfo> tagList = ActivityData.GetInstance().GetTagList();
        int count = tagList.Count;
        if (this.btnObjList.Count < count)
        {
            for (int i = this.btnObjList.Count; i < count; i++)
            {
                GameObject tabButton = ResourceLoadManage.GetInstance().CloneResource("Art/UI/Activity/btn1", Vector3.zero, Quaternion.identity) as GameObject;
                tabButton.transform.parent = this.tempObj.gameObject.transform;
                Common.ObjectReSet(tabButton);
                this.btnObjList.Add(tabButton);
            }
        }
        for (int i = 0; i < this.btnObjList.Count; i++)
        {
            this.btnObjList[i].transform.parent = this.tempObj.gameObject.transform;
        }
    }

    public void ResetBtnToggle(int position)
    {
        // Clears the marker on every tab first, so at most one tab stays marked afterwards.
        for (int i = 0; i < this.btnGrid.transform.childCount; i++)
        {
            this.btnGrid.transform.GetChild(i).GetComponent<actBtnItem>().TempObj.SetActive(false);
        }
        for (int i = 0; i < this.btnGrid.transform.childCount; i++)
        {
            // Tabs are matched by GameObject name, which ChecSprite sets to the tag type; if no
            // tab has that name, all markers stay off.
            if (this.btnGrid.transform.GetChild(i).gameObject.name.Equals(position.ToString()))
            {
                this.btnGrid.transform.GetChild(i).GetComponent<actBtnItem>().TempObj.SetActive(true);
                break;
            }
        }
    }

    private void ChecSprite(bool isStar = false)
    {
        // Parks all buttons first, so tabs left over from an earlier build do not stay in the
        // grid.
        this.ResetBtnOBJ();
        List<ActivityTagInfo> sortedTags = Sort.SortActivityTagInfo(ActivityData.GetInstance().GetButnList());
        for (int i = 0; i < sortedTags.Count; i++)
        {
            // Type 2 tags get no tab: their pool slot stays parked under tempObj, so grid order
            // follows the sorted list with those entries removed.
            if (sortedTags[i].type != 2)
            {
                this.btnObjList[i].name = sortedTags[i].type.ToString();
                this.btnObjList[i].transform.parent = this.btnGrid.gameObject.transform;
                this.btnObjList[i].GetComponent<actBtnItem>().ShowBtnInfo(sortedTags[i]);
                // Assigning onClick replaces any earlier handler, so rebuilding the tabs does not
                // stack click handlers on a reused button.
                UIEventListener.Get(this.btnObjList[i]).onClick = new UIEventListener.VoidDelegate(this.SendShowConteLoad);
            }
        }
        // The scroll resets and the grid repositions only after all buttons are parented, so the
        // layout covers the final set of tabs.
        this.btnScroll.ResetPosition(true);
        this.btnGrid.Reposition();
        Common.SetPanelFillRange(this.btnPanel, this.btnGrid, this.btnGrid.transform.childCount, 1, false);
        // Only the first build from OpenAnchor marks tab 1; other rebuilds leave marking to
        // ShowAnchor.
        if (isStar)
        {
            this.ResetBtnToggle(1);
        }
    }

    public void SendShowConteLoad(GameObject tabButton)
    {
        // Handler for pooled tab buttons; the clicked button's actBtnItem supplies the content
        // type.
        int typeBtn = tabButton.GetComponent<actBtnItem>().TypeBtn;
        this.ShowAnchor(typeBtn);
    }

    public void ClickBtn1()
    {
        // The highlight moves to button 1 before its type is shown; ClickBtn2 to ClickBtn5 do the
        // same for their own buttons.
        this.liangdianObj.transform.parent = this.btnItem1.transform;
        this.liangdianObj.transform.localPosition = Vector3.zero;
        this.liangdianObj.SetActive(true);
        int typeBtn = this.btnItem1.GetComponent<actBtnItem>().TypeBtn;
        this.ShowAnchor(typeBtn);
    }

    public void ClickBtn2()
    {
        this.liangdianObj.transform.parent = this.btnItem2.transform;
        this.liangdianObj.transform.localPosition = Vector3.zero;
        this.liangdianObj.SetActive(true);
        int typeBtn = this.btnItem2.GetComponent<actBtnItem>().TypeBtn;
        this.ShowAnchor(typeBtn);
    }

    public void ClickBtn3()
    {
        this.liangdianObj.transform.parent = this.btnItem3.transform;
        this.liangdianObj.transform.localPosition = Vector3.zero;
        this.liangdianObj.SetActive(true);
        int typeBtn = this.btnItem3.GetComponent<actBtnItem>().TypeBtn;
        this.ShowAnchor(typeBtn);
    }

    public void ClickBtn4()
    {
        this.liangdianObj.transform.parent = this.btnItem4.transform;
        this.liangdianObj.transform.localPosition = Vector3.zero;
        this.liangdianObj.SetActive(true);
        int typeBtn = this.btnItem4.GetComponent<actBtnItem>().TypeBtn;
        this.ShowAnchor(typeBtn);
    }

    public void ClickBtn5()
    {
        this.liangdianObj.transform.parent = this.btnItem5.transform;
        this.liangdianObj.transform.localPosition = Vector3.zero;
        this.liangdianObj.SetActive(true);
        int typeBtn = this.btnItem5.GetComponent<actBtnItem>().TypeBtn;
        this.ShowAnchor(typeBtn);
    }

    public void ShowAnchor(int nowType)
    {
        // The marker is updated on every call, even when the type is already shown or has no case
        // below.
        this.ResetBtnToggle(nowType);
        // Each case acts only when the type differs from nowBtnType, so clicking the current tab
        // never rebuilds its content. Types with no case here, such as 2 or 7, change the marker
        // only and leave nowBtnType as it was. For example, with nowBtnType 1, ShowAnchor(9) calls
        // ShowCountPay and stores 9, and a second ShowAnchor(9) does nothing.
        switch (nowType)
        {
            case 1:
                if (this.nowBtnType != 1)
                {
                    this.nowBtnType = nowType;
                    this.ShowContinueSign();
                    return;
                }
                break;
            case 5:
                if (this.nowBtnType != 5)
                {
                    this.nowBtnType = nowType;
                    this.ShowOil();
                    return;
                }
                break;
            case 6:
                if (this.nowBtnType != 6)
                {
                    this.nowBtnType = nowType;
                    this.ShowGrowUp();
                    return;
                }
                break;
            // Type 8 reuses the continue-sign panel that type 1 shows.
            case 8:
                if (this.nowBtnType != 8)
                {
                    this.nowBtnType = nowType;
                    this.ShowContinueSign();
                    return;
                }
                break;
            case 9:
                if (this.nowBtnType != 9)
                {
                    this.nowBtnType = nowType;
                    this.ShowCountPay();
                    return;
                }
                break;
            case 10:
                if (this.nowBtnType != 10)
                {
                    this.nowBtnType = nowType;
                    this.ShowSpendDimon();
                    return;
                }
                break;
            case 11:
                if (this.nowBtnType != 11)
                {
                    this.nowBtnType = nowType;
                    this.ShowFightGrowUp();
                    return;
                }
                break;
            case 12:
                if (this.nowBtnType != 12)
                {
                    this.nowBtnType = nowType;
                    this.ShowCard();
                    return;
                }
                break;
            case 13:
                if (this.nowBtnType != 13)
                {
                    this.nowBtnType = nowType;
                    this.ShowGetAllAct();
                    return;
                }
                break;
            case 14:
                if (this.nowBtnType != 14)
                {
                    this.nowBtnType = nowType;
                    this.ShowSevenDaysFuli();
                    return;
                }
                break;
        }
    }

    public void ResetToggle(int toggleNum)
    {
        // toggleNum must be between 1 and dayBtnList.Count; index toggleNum - 1 outside the list
        // throws.
        for (int i = 0; i < this.dayBtnList.Count; i++)
        {
            this.dayBtnList[i].CancelSelect();
        }
        this.dayBtnList[toggleNum - 1].value = true;
    }

    public void ShowGetAllAct()
    {
        this.signObj.SetActive(false);
        this.sevendayObj.SetActive(false);
        this.moreObj.SetActive(false);
        this.otherObj.SetActive(true);
        this.cardObj.SetActive(false);
        this.GetoilObj.SetActive(false);
        // Type 13 uses the shared list panel; its title comes from entry 1238.
        this.fightLabel.text = GameLangrage.GetCharactor("1238");
        ActivityDataInfo loadShowList = ActivityData.GetInstance().GetLoadShowList(13);
        ActivityTagInfo actTypeTagInfo = ActivityData.GetInstance().GetActTypeTagInfo(13);
        // The second argument is true here, where ShowFightGrowUp, ShowCountPay, ShowSpendDimon
        // and ShowGrowUp pass false.
        string  languageText = Table.GetLanguageText(actTypeTagInfo.descContent, true);
        if (languageText != null)
        {
            // Turns literal backslash-n sequences in the text into real line breaks; a null result
            // clears the label.
            this.contentLabel.text = languageText.Replace("\\n", "\n");
        }
        else
        {
            this.contentLabel.text = string.Empty;
        }
        // Type 13 shows no time range, so the line is cleared rather than left from the previous
        // type.
        this.descLabel.text = string.Empty;
        if (loadShowList != null && loadShowList.activities != null)
        {
  
            List<ActivitInfo> sortedActivities = Sort.SortActivitInfo(loadShowList.activities);
            // Makes the pool at least as large as the list before indexing it by i, and parks
            // every pooled item.
            this.ResetObjGreat(loadShowList.activities.Count);
            for (int i = 0; i < sortedActivities.Count; i++)
            {
                // Naming each item by activity id lets UpdateConLoad find it later when a single
                // activity changes.
                this.consumPayList[i].name = sortedActivities[i].id.ToString();
                Common.ObjectReSet(this.consumPayList[i]);
                this.consumPayList[i].transform.parent = this.uigrid.gameObject.transform;
                this.consumPayList[i].GetComponent<NewActItem>().ShowItem(sortedActivities[i], loadShowList.type, loadShowList.tag);
            }
            // Sizing the panel before Reposition and ResetPosition lets the scroll view start at
            // the top of the new list.
            Common.SetPanelFillRange(this.uipanel, this.uigrid, 1, sortedActivities.Count, false);
            this.uigrid.Reposition();
            this.scrollview.ResetPosition(true);
        }
    }

    public void ShowContinueSign()
    {
        this.signObj.SetActive(true);
        this.sevendayObj.SetActive(false);
        this.moreObj.SetActive(false);
        this.otherObj.SetActive(false);
        this.cardObj.SetActive(false);
        this.GetoilObj.SetActive(false);
        // Passes true where UpDateContinueSign passes false for the same panel.
        this.signObj.GetComponent<NewContinueSign>().ShowItem(true);
    }

    public void ShowSevenDaysFuli()
    {
        this.signObj.SetActive(false);
        this.sevendayObj.SetActive(true);
        this.moreObj.SetActive(false);
        this.otherObj.SetActive(false);
        this.cardObj.SetActive(false);
        this.GetoilObj.SetActive(false);
        // Opening the seven-day panel always starts on the day ActivityData reports as current.
        this.ShowSevenDaysFuli_day11();
    }

    public void ShowSevenDaysFuli_day11()
    {
        // Actually_day must be between 1 and dayBtnList.Count, or ResetToggle throws.
        this.nowDays = ActivityData.GetInstance().Actually_day;
        this.ResetToggle(this.nowDays);
        // This path passes 1 as a second argument, while the per-day methods below use the
        // one-argument overload.
        this.sevendayObj.GetComponent<SevenDayAnchor>().ShowSevenDay(this.nowDays, 1);
    }

    public void ShowSevenDaysFuli_day1()
    {
        // Each of these per-day methods fixes nowDays to its own day, checks that toggle and
        // redraws the panel for it; nowDays also drives later UpdateAnchor calls.
        this.nowDays = 1;
        this.ResetToggle(this.nowDays);
        this.sevendayObj.GetComponent<SevenDayAnchor>().ShowSevenDay(this.nowDays);
    }

    public void ShowSevenDaysFuli_day2()
    {
        this.nowDays = 2;
        this.ResetToggle(this.nowDays);
        this.sevendayObj.GetComponent<SevenDayAnchor>().ShowSevenDay(this.nowDays);
    }

    public void ShowSevenDaysFuli_day3()
    {
        this.nowDays = 3;
        this.ResetToggle(this.nowDays);
        this.sevendayObj.GetComponent<SevenDayAnchor>().ShowSevenDay(this.nowDays);
    }

    public void ShowSevenDaysFuli_day4()
    {
        this.nowDays = 4;
        this.ResetToggle(this.nowDays);
        this.sevendayObj.GetComponent<SevenDayAnchor>().ShowSevenDay(this.nowDays);
    }

    public void ShowSevenDaysFuli_day5()
    {
        this.nowDays = 5;
        this.ResetToggle(this.nowDays);
        this.sevendayObj.GetComponent<SevenDayAnchor>().ShowSevenDay(this.nowDays);
    }

    public void ShowSevenDaysFuli_day6()
    {
        this.nowDays = 6;
        this.ResetToggle(this.nowDays);
        this.sevendayObj.GetComponent<SevenDayAnchor>().ShowSevenDay(this.nowDays);
    }

    public void ShowSevenDaysFuli_day7()
    {
        this.nowDays = 7;
        this.ResetToggle(this.nowDays);
        this.sevendayObj.GetComponent<SevenDayAnchor>().ShowSevenDay(this.nowDays);
    }

    public void ShowCard()
    {
        this.signObj.SetActive(false);
        this.sevendayObj.SetActive(false);
        this.moreObj.SetActive(false);
        this.otherObj.SetActive(false);
        this.cardObj.SetActive(true);
        this.GetoilObj.SetActive(false);
        ActivityDataInfo loadShowList = ActivityData.GetInstance().GetLoadShowList(12);
        // Cards are filled in sorted order, one activity per card, so the sorted list must have at
        // least as many entries as monthCardList.
        if (loadShowList != null && loadShowList.activities.Count > 0)
        {
            List<ActivitInfo> sortedActivities = Sort.SortActivitInfo(loadShowList.activities);
            for (int i = 0; i < this.monthCardList.Count; i++)
            {
                this.monthCardList[i].name = sortedActivities[i].id.ToString();
                this.monthCardList[i].GetComponent<MonthCardItem>().ShowItem(sortedActivities[i], loadShowList.type, loadShowList.tag);
            }
        }
    }

    public void ShowEveryDay()
    {
        // Hides all six panels and loads nothing.
        this.signObj.SetActive(false);
        this.sevendayObj.SetActive(false);
        this.moreObj.SetActive(false);
        this.otherObj.SetActive(false);
        this.cardObj.SetActive(false);
        this.GetoilObj.SetActive(false);
    }

    public void ShowGrowUp()
    {
        this.signObj.SetActive(false);
        this.sevendayObj.SetActive(false);
        this.moreObj.SetActive(true);
        this.otherObj.SetActive(false);
        this.cardObj.SetActive(false);
        this.GetoilObj.SetActive(false);
        // Fills the pool to the type 6 activity count before the loop below indexes growUpList by
        // i.
        this.ResetGrowObj();
        this.growupLebl.text = GameLangrage.GetCharactor("1236");
        ActivityDataInfo loadShowList = ActivityData.GetInstance().GetLoadShowList(6);
        ActivityTagInfo actTypeTagInfo = ActivityData.GetInstance().GetActTypeTagInfo(6);
        // Shows the diamond value from the type 6 tag.
        this.growdesLabel.text = actTypeTagInfo.diamond.ToString();
        string  languageText = Table.GetLanguageText(actTypeTagInfo.descContent, false);
        if (languageText != null)
        {
            // The body text is followed by a blank line, a tab and entry 1070 formatted with the
            // tag's vip value; when the lookup is null the label keeps its old text.
            this.growContentLabel.text = languageText + "\n\n\t" + string.Format(GameLangrage.GetCharactor("1070"), actTypeTagInfo.vip);
        }
        List<ActivitInfo> sortedActivities = Sort.SortActivitInfo(loadShowList.activities);
        // Once boughtCZ is set the buy button is disabled and relabelled with entry 794; otherwise
        // it is enabled with entry 259.
        if (loadShowList.boughtCZ)
        {
            this.buyJijinBtn.isEnabled = false;
            this.buyJijinLabel.text = GameLangrage.GetCharactor("794");
        }
        else
        {
            this.buyJijinBtn.isEnabled = true;
            this.buyJijinLabel.text = GameLangrage.GetCharactor("259");
        }
        if (loadShowList != null && loadShowList.activities != null && loadShowList.activities.Count > 0)
        {
            for (int i = 0; i < loadShowList.activities.Count; i++)
            {
                // The null check looks at the unsorted list, while the item shown at slot i comes
                // from the sorted list.
                if (loadShowList.activities[i] != null)
                {
                    this.growUpList[i].name = sortedActivities[i].id.ToString();
                    this.growUpList[i].transform.parent = this.growUpGrid.gameObject.transform;
                    Common.ObjectReSet(this.growUpList[i]);
                    this.growUpList[i].GetComponent<GrowUpItem>().ShowItem(sortedActivities[i], loadShowList.type, loadShowList.tag, loadShowList.boughtCZ);
                }
            }
            // Sizing, repositioning and scrolling run only when there is at least one activity.
            Common.SetPanelFillRange(this.growUpPanel, this.growUpGrid, 1, loadShowList.activities.Count, false);
            this.growUpGrid.Reposition();
            this.growUpScroll.ResetPosition(true);
        }
    }

    public void ShowFightGrowUp()
    {
        this.signObj.SetActive(false);
        this.sevendayObj.SetActive(false);
        this.moreObj.SetActive(false);
        this.otherObj.SetActive(true);
        this.cardObj.SetActive(false);
        this.GetoilObj.SetActive(false);
        this.fightLabel.text = GameLangrage.GetCharactor("1237");
        // Type 11; the description line is entry 774 followed by the tag's start and end times.
        ActivityTagInfo actTypeTagInfo = ActivityData.GetInstance().GetActTypeTagInfo(11);
        string  languageText = Table.GetLanguageText(actTypeTagInfo.descContent, false);
        if (languageText != null)
        {
            this.contentLabel.text = languageText.Replace("\\n", "\n");
        }
        this.descLabel.text = GameLangrage.GetCharactor("774") + ":" + actTypeTagInfo.start_time + " ~ " + actTypeTagInfo.end_time;
        ActivityDataInfo loadShowList = ActivityData.GetInstance().GetLoadShowList(11);
        if (loadShowList != null && loadShowList.activities != null)
        {
            List<ActivitInfo> sortedActivities = Sort.SortActivitInfo(loadShowList.activities);
            // Same fill pattern as ShowGetAllAct, reusing consumPayList and uigrid for type 11.
            this.ResetObjGreat(loadShowList.activities.Count);
            for (int i = 0; i < sortedActivities.Count; i++)
            {
                this.consumPayList[i].name = sortedActivities[i].id.ToString();
                Common.ObjectReSet(this.consumPayList[i]);
                this.consumPayList[i].transform.parent = this.uigrid.gameObject.transform;
                this.consumPayList[i].GetComponent<NewActItem>().ShowItem(sortedActivities[i], loadShowList.type, loadShowList.tag);
            }
            Common.SetPanelFillRange(this.uipanel, this.uigrid, 1, sortedActivities.Count, false);
            this.uigrid.Reposition();
            this.scrollview.ResetPosition(true);
        }
    }

    public void ShowCountPay()
    {
        this.signObj.SetActive(false);
        this.sevendayObj.SetActive(false);
        this.moreObj.SetActive(false);
        this.otherObj.SetActive(true);
        this.cardObj.SetActive(false);
        this.GetoilObj.SetActive(false);
        this.fightLabel.text = GameLangrage.GetCharactor("1144");
        ActivityTagInfo actTypeTagInfo = ActivityData.GetInstance().GetActTypeTagInfo(9);
        // Real line breaks are stripped from the key before the lookup, and literal backslash-n in
        // the result becomes a line break.
        string  languageText = Table.GetLanguageText(actTypeTagInfo.descContent.Replace("\n", string.Empty), false);
        if (languageText != null)
        {
            this.contentLabel.text = languageText.Replace("\\n", "\n");
        }
        this.descLabel.text = GameLangrage.GetCharactor("774") + ":" + actTypeTagInfo.start_time + " ~ " + actTypeTagInfo.end_time;
        // Type 9 data, drawn into the shared pool and grid like types 10, 11 and 13.
        ActivityDataInfo loadShowList = ActivityData.GetInstance().GetLoadShowList(9);
        if (loadShowList != null && loadShowList.activities != null)
        {        
            List<ActivitInfo> sortedActivities = Sort.SortActivitInfo(loadShowList.activities);
            this.ResetObjGreat(loadShowList.activities.Count);
            for (int i = 0; i < sortedActivities.Count; i++)
            {
                this.consumPayList[i].name = sortedActivities[i].id.ToString();
                Common.ObjectReSet(this.consumPayList[i]);
                this.consumPayList[i].transform.parent = this.uigrid.gameObject.transform;
                this.consumPayList[i].GetComponent<NewActItem>().ShowItem(sortedActivities[i], loadShowList.type, loadShowList.tag);
            }
            Common.SetPanelFillRange(this.uipanel, this.uigrid, 1, sortedActivities.Count, false);
            this.uigrid.Reposition();
            this.scrollview.ResetPosition(true);
        }
    }

    public void ShowSpendDimon()
    {
        this.signObj.SetActive(false);
        this.sevendayObj.SetActive(false);
        this.moreObj.SetActive(false);
        this.otherObj.SetActive(true);
        this.cardObj.SetActive(false);
        this.GetoilObj.SetActive(false);
        this.fightLabel.text = GameLangrage.GetCharactor("1229");
        // Type 10: title 1229, tag text and time range, then the shared list.
        ActivityTagInfo actTypeTagInfo = ActivityData.GetInstance().GetActTypeTagInfo(10);
        string  languageText = Table.GetLanguageText(actTypeTagInfo.descContent, false);
        if (languageText != null)
        {
            this.contentLabel.text = languageText.Replace("\\n", "\n");
        }
        this.descLabel.text = GameLangrage.GetCharactor("774") + ":" + actTypeTagInfo.start_time + " ~ " + actTypeTagInfo.end_time;
        ActivityDataInfo loadShowList = ActivityData.GetInstance().GetLoadShowList(10);
        if (loadShowList != null && loadShowList.activities != null)
        {
            List<ActivitInfo> sortedActivities = Sort.SortActivitInfo(loadShowList.activities);
            this.ResetObjGreat(loadShowList.activities.Count);
            for (int i = 0; i < sortedActivities.Count; i++)
            {
                this.consumPayList[i].name = sortedActivities[i].id.ToString();
                Common.ObjectReSet(this.consumPayList[i]);
                this.consumPayList[i].transform.parent = this.uigrid.gameObject.transform;
                this.consumPayList[i].GetComponent<NewActItem>().ShowItem(sortedActivities[i], loadShowList.type, loadShowList.tag);
            }
            Common.SetPanelFillRange(this.uipanel, this.uigrid, 1, sortedActivities.Count, false);
            this.uigrid.Reposition();
            this.scrollview.ResetPosition(true);
        }
    }

    public void ShowOil()
    {
        this.signObj.SetActive(false);
        this.sevendayObj.SetActive(false);
        this.moreObj.SetActive(false);
        this.otherObj.SetActive(false);
        this.cardObj.SetActive(false);
        this.GetoilObj.SetActive(true);
        // The oil panel's content comes from NewGetOilAnchor; only its title is set here.
        this.tiliLabel.text = GameLangrage.GetCharactor("792");
        if (this.nowActType != Activitype.GETOIL)
        {
            this.nowActType = Activitype.GETOIL;
        }
        this.GetoilObj.GetComponent<NewGetOilAnchor>().ShowGetOilItems();
    }

    public void CloseUI()
    {
        // The cancel sound plays before the mainScene null check runs.
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        if (MainUI.GetInstance().mainScene != null)
        {
            MainUI.GetInstance().mainScene.Back();
            // Returns to the previous screen, enables the main camera, then hides this screen.
            MainUI.GetInstance().mainScene.EnableMainCamera(true);
        }
        base.gameObject.SetActive(false);
    }

    public void UpDateContinueSign()
    {
        // Passes false where ShowContinueSign passes true.
        this.signObj.GetComponent<NewContinueSign>().ShowItem(false);
    }

    public void ChongZHi()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // The required vip level comes from the type 6 tag, or 3 when there is no tag.
        ActivityTagInfo actTypeTagInfo = ActivityData.GetInstance().GetActTypeTagInfo(6);
        int num;
        if (actTypeTagInfo != null)
        {
            num = actTypeTagInfo.vip;
        }
        else
        {
            num = 3;
        }
        // The vip check runs first, so a player below the level sees entry 791 even if they have
        // enough diamonds.
        if (GameData.GetInstance().VipLevel >= num)
        {
            if (GameData.GetInstance().Diamond >= actTypeTagInfo.diamond)
            {
                // The connect UI is shown, then the buy request is sent with the type 6 tag;
                // UpdateProtocol rebuilds the grow-up list on command 703.
                Common.ShowConnectUI(true, false);
                int tagByType = ActivityData.GetInstance().GetTagByType(6);
                GameServerNetProcess.GetInstance().SendActivityBuyCZRequest(tagByType);
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1332"));
            }
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("791"));
        }
    }

    /// <summary>
    /// Handles an update for one activity. type picks the display to refresh, and id is matched
    /// against the item names that the Show methods set.
    /// </summary>
    private void UpdateConLoad(int id, int type, int tag)
    {
        if (type == 1)
        {
            this.UpDateContinueSign();
        }
        else if (type == 9)
        {
            // Only pooled items currently named with this id match, and the loop stops at the
            // first one; if type 9 is not loaded in the shared pool, nothing changes.
            for (int i = 0; i < this.consumPayList.Count; i++)
            {
                if (this.consumPayList[i].name.Equals(id.ToString()))
                {
                    ActivityDataInfo activityDataInfo = ActivityData.GetInstance().GetActivityDataInfo(tag);
                    ActivitInfo activityInfo = ActivityData.GetInstance().GetActivityInfo(type, id);
                    // A null lookup leaves the item as it was.
                    if (activityInfo != null)
                    {
                        NewActItem actItem = this.consumPayList[i].GetComponent<NewActItem>();
                        actItem.ShowItem(activityInfo, type, tag);
                    }
                    break;
                }
            }
        }
        else if (type == 5)
        {
            this.GetoilObj.GetComponent<NewGetOilAnchor>().ShowGetOilItems();
        }
        else if (type == 6)
        {
            // Grow-up items get the fresh boughtCZ flag from GetActivityDataInfo(tag) as well as
            // the new activity.
            for (int i = 0; i < this.growUpList.Count; i++)
            {
                if (this.growUpList[i].name.Equals(id.ToString()))
                {
                    ActivityDataInfo activityDataInfo = ActivityData.GetInstance().GetActivityDataInfo(tag);
                    ActivitInfo activityInfo = ActivityData.GetInstance().GetActivityInfo(type, id);
                    if (activityInfo != null)
                    {
                        GrowUpItem growUpItem = this.growUpList[i].GetComponent<GrowUpItem>();
                        growUpItem.ShowItem(activityInfo, type, tag, activityDataInfo.boughtCZ);
                    }
                    break;
                }
            }
        }
        else if (type == 12)
        {
            // Card items are refreshed through UpDateAncor rather than ShowItem.
            Debug.Log(id);
            for (int i = 0; i < this.monthCardList.Count; i++)
            {
                if (this.monthCardList[i].name.Equals(id.ToString()))
                {
                    ActivityDataInfo activityDataInfo = ActivityData.GetInstance().GetActivityDataInfo(tag);
                    ActivitInfo activityInfo = ActivityData.GetInstance().GetActivityInfo(type, id);
                    if (activityInfo != null)
                    {
                        MonthCardItem monthCardItem = this.monthCardList[i].GetComponent<MonthCardItem>();
                        monthCardItem.UpDateAncor(activityInfo);
                    }
                    break;
                }
            }
        }
        else if (type == 8)
        {
            // Type 8 updates are handled by the sign panel's ShowSevenItem, since type 8 shares
            // that panel with type 1.
            this.signObj.GetComponent<NewContinueSign>().ShowSevenItem();
        }
        else if (type == 10)
        {
            for (int i = 0; i < this.consumPayList.Count; i++)
            {
                if (this.consumPayList[i].name.Equals(id.ToString()))
                {
                    ActivityDataInfo activityDataInfo = ActivityData.GetInstance().GetActivityDataInfo(tag);
                    ActivitInfo activityInfo = ActivityData.GetInstance().GetActivityInfo(type, id);
                    if (activityInfo != null)
                    {
                        NewActItem actItem = this.consumPayList[i].GetComponent<NewActItem>();
                        actItem.ShowItem(activityInfo, type, tag);
                    }
                    break;
                }
            }
        }
        else if (type == 11)
        {
            for (int i = 0; i < this.consumPayList.Count; i++)
            {
                if (this.consumPayList[i].name.Equals(id.ToString()))
                {
                    ActivityDataInfo activityDataInfo = ActivityData.GetInstance().GetActivityDataInfo(tag);
                    ActivitInfo activityInfo = ActivityData.GetInstance().GetActivityInfo(type, id);
                    if (activityInfo != null)
                    {
                        NewActItem actItem = this.consumPayList[i].GetComponent<NewActItem>();
                        actItem.ShowItem(activityInfo, type, tag);
                    }
                    break;
                }
            }
        }
        else if (type == 13)
        {
            // Type 13 rebuilds the whole list instead of updating a single item.
            this.UpdateCollectAll();
        }
    }

    /// <summary>
    /// Rebuilds the grow-up list without calling ResetGrowObj, so it relies on an earlier
    /// ShowGrowUp having made growUpList long enough.
    /// </summary>
    public void UpdateGrowUp()
    {
        ActivityDataInfo loadShowList = ActivityData.GetInstance().GetLoadShowList(6);
        if (loadShowList.boughtCZ)
        {
            this.buyJijinBtn.isEnabled = false;
            this.buyJijinLabel.text = GameLangrage.GetCharactor("794");
        }
        else
        {
            this.buyJijinBtn.isEnabled = true;
            this.buyJijinLabel.text = GameLangrage.GetCharactor("259");
        }
        // The list is sorted before the null check on loadShowList below.
        List<ActivitInfo> sortedActivities = Sort.SortActivitInfo(loadShowList.activities);
        if (loadShowList != null && loadShowList.activities != null && loadShowList.activities.Count > 0)
        {
            for (int i = 0; i < loadShowList.activities.Count; i++)
            {
                if (loadShowList.activities[i] != null)
                {
                    this.growUpList[i].name = sortedActivities[i].id.ToString();
                    this.growUpList[i].transform.parent = this.growUpGrid.gameObject.transform;
                    Common.ObjectReSet(this.growUpList[i]);
                    this.growUpList[i].GetComponent<GrowUpItem>().ShowItem(sortedActivities[i], loadShowList.type, loadShowList.tag, loadShowList.boughtCZ);
                }
            }
            Common.SetPanelFillRange(this.growUpPanel, this.growUpGrid, 1, loadShowList.activities.Count, false);
            this.growUpGrid.Reposition();
            this.growUpScroll.ResetPosition(true);
        }
    }

    public void UpdateFighpower()
    {
        // Full rebuild of the type 11 list into the shared pool, used when command 717 arrives.
        ActivityDataInfo loadShowList = ActivityData.GetInstance().GetLoadShowList(11);
        if (loadShowList != null && loadShowList.activities != null)
        {
            List<ActivitInfo> sortedActivities = Sort.SortActivitInfo(loadShowList.activities);
            this.ResetObjGreat(loadShowList.activities.Count);
            for (int i = 0; i < sortedActivities.Count; i++)
            {
                this.consumPayList[i].name = sortedActivities[i].id.ToString();
                Common.ObjectReSet(this.consumPayList[i]);
                this.consumPayList[i].transform.parent = this.uigrid.gameObject.transform;
                this.consumPayList[i].GetComponent<NewActItem>().ShowItem(sortedActivities[i], loadShowList.type, loadShowList.tag);
            }
            Common.SetPanelFillRange(this.uipanel, this.uigrid, 1, sortedActivities.Count, false);
            this.uigrid.Reposition();
            this.scrollview.ResetPosition(true);
        }
    }

    public void UpdateCollectAll()
    {
        // Full rebuild of the type 13 list, used for command 718 and for type 13 item updates.
        ActivityDataInfo loadShowList = ActivityData.GetInstance().GetLoadShowList(13);
        if (loadShowList != null && loadShowList.activities != null)
        {
            List<ActivitInfo> sortedActivities = Sort.SortActivitInfo(loadShowList.activities);
            this.ResetObjGreat(loadShowList.activities.Count);
            for (int i = 0; i < sortedActivities.Count; i++)
            {
                this.consumPayList[i].name = sortedActivities[i].id.ToString();
                Common.ObjectReSet(this.consumPayList[i]);
                this.consumPayList[i].transform.parent = this.uigrid.gameObject.transform;
                this.consumPayList[i].GetComponent<NewActItem>().ShowItem(sortedActivities[i], loadShowList.type, loadShowList.tag);
            }
            Common.SetPanelFillRange(this.uipanel, this.uigrid, 1, sortedActivities.Count, false);
            this.uigrid.Reposition();
            this.scrollview.ResetPosition(true);
        }
    }

    /// <summary>
    /// Refreshes the badge on the tab named with this type; only the first match is updated, and
    /// nothing happens when no tab has that name.
    /// </summary>
    private void UpdateBtnHongDidan(int id, int type, int tag)
    {
        for (int i = 0; i < this.btnObjList.Count; i++)
        {
            if (this.btnObjList[i].name.Equals(type.ToString()))
            {
                ActivityTagInfo actTypeTagInfo = ActivityData.GetInstance().GetActTypeTagInfo(type);
                this.btnObjList[i].GetComponent<actBtnItem>().UpdateHongDain(actTypeTagInfo);
                break;
            }
        }
    }

    private void UpdateQiri()
    {
        // Refreshes the badge on the type 14 tab with the current type 14 tag data.
        ActivityTagInfo actTypeTagInfo = ActivityData.GetInstance().GetActTypeTagInfo(14);
        for (int i = 0; i < this.btnObjList.Count; i++)
        {
            if (this.btnObjList[i].name.Equals(14.ToString()))
            {
                this.btnObjList[i].GetComponent<actBtnItem>().UpdateHongDain(actTypeTagInfo);
                break;
            }
        }
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // Dispatches on the command number; commands not handled below are ignored.
        int cmd = para.CMD;
        if (cmd <= 708)
        {
            if (cmd != 702)
            {
                if (cmd != 703)
                {
                    // Command 708 refreshes the continue-sign panel.
                    if (cmd == 708)
                    {
                        this.UpDateContinueSign();
                        return;
                    }
                }
                else
                {
                    // Command 703 refreshes the grow-up list and the buy button state.
                    this.UpdateGrowUp();
                    return;
                }
            }
            else
            {
                // Command 702 must carry an ActDataReflective, or the cast throws; it updates both
                // the matching item and the badge on that type's tab.
                int activityType = ((ActDataReflective)para).TYPE;
                int id = ((ActDataReflective)para).ID;
                int tag = ((ActDataReflective)para).Tag;
                this.UpdateConLoad(id, activityType, tag);
                this.UpdateBtnHongDidan(id, activityType, tag);
                return;
            }
        }
        else
        {
            // Commands 709, 714, 715 and 716 refresh the seven-day panel for nowDays and the type
            // 14 badge, but only while that panel is active.
            if (cmd == 709 || cmd == 714 || cmd == 715 || cmd == 716)
            {
                if (this.sevendayObj.activeSelf)
                {
                    this.sevendayObj.GetComponent<SevenDayAnchor>().UpdateAnchor(this.nowDays);
                    this.UpdateQiri();
                    return;
                }
                return;
            }
            else
            {
                if (cmd == 717)
                {
                    // Commands 717 and 718 rebuild their lists only while this screen is active;
                    // when it is not, the update is dropped and the next Show call reloads the
                    // data.
                    if (base.gameObject.activeSelf)
                    {
                        this.UpdateFighpower();
                    }
                    return;
                }
                if (cmd == 718)
                {
                    if (base.gameObject.activeSelf)
                    {
                        this.UpdateCollectAll();
                    }
                    return;
                }
            }
        }
    }
}
