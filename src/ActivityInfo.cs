/*
 * Runs an activity window: a column of tab buttons, one per activity tag, beside a set of content
 * pages. The pages are daily sign-in, recharge rebate, cumulative pay, first pay, timed oil
 * pickup, growth fund, monthly card and seven-day login, and each Show method turns one page on
 * and the others off. Row objects are cloned from prefabs into per-page pools and parked under
 * tempObj. On each show, the needed number of rows is moved into that page's grid and filled from
 * ActivityData. Tabs route a tag to a Show method through the tag's type number. Claim and buy
 * methods send requests through GameServerNetProcess, and UpdateProtocol refreshes the affected
 * tab and rows when ProtocolMessage delivers the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Widget fields are wired in the inspector and dereferenced without checks, so each one must be
/// assigned before the object wakes.
/// </summary>
public class ActivityInfo : MonoBehaviour, ISystemInterfaceUI
{
    public UIScrollBar btnBar;

    public UIScrollBar greBar;
    public UIScrollBar payBar;

    public GameObject conLoad;
    public GameObject payInBack;
    public GameObject greatOn;
    public GameObject OilGetObj;
    public GameObject GrowUpObj;
    public GameObject monthBouns;
    public GameObject firstPayInObj;
    public GameObject sevenDayObj;

    /// <summary>
    /// spriteList and labelList are paired by index: slot i of each shows one first-pay reward icon
    /// and its count, so both need as many entries as the largest reward list.
    /// </summary>
    public List<UISprite> spriteList = new List<UISprite>();
    public List<UILabel> labelList = new List<UILabel>();
    /// <summary>
    /// Animations that ShowAdmin switches on or off together with the first-pay claimable state.
    /// </summary>
    public List<UISpriteAnimation> adminList = new List<UISpriteAnimation>();

    /// <summary>
    /// Pool of sign-in rows. Each row is renamed to its activity id while shown, which is how
    /// UpdateConLoad later finds it.
    /// </summary>
    private List<GameObject> contLoadList = new List<GameObject>();
    private List<GameObject> greatObjList = new List<GameObject>();

    /// <summary>
    /// Prefab paths for the pools: LoadPath feeds contLoadList, GreatPath greatObjList, BTNPATH
    /// btnObjList, CZBAPATH czBackList, GROWUPPATH growUpList and SEVENPATH sevenList.
    /// </summary>
    private const string LoadPath = "Art/UI/Activity/ItemSpItem";
    private const string GreatPath = "Art/UI/Activity/CountPayItem";
    private const string BTNPATH = "Art/UI/Activity/LoadItem";
    private const string CZBAPATH = "Art/UI/Activity/CZRebackItem";
    private const string GROWUPPATH = "Art/UI/Activity/GrowUpItem";
    private const string SEVENPATH = "Art/UI/Activity/SevenDaySignItem";

    /// <summary>
    /// Parking parent: pooled objects not in use are kept under this object instead of being
    /// destroyed, so later shows can reuse them.
    /// </summary>
    public GameObject tempObj;
    public GameObject signBtn;
    public GameObject tempDimonObj;
    public GameObject dimonObj;
    public GameObject temp1DmonObj;

    public UIScrollView Loadscroll;
    public UIGrid Loadgrid;
    public UIPanel loadPanel;

    public UIScrollView greatscroll;
    public UIGrid greatgrid;
    public UIPanel greatPanel;

    public UIScrollView btnScrol;
    public UIGrid btnGrid;
    public UIPanel btnPanel;

    public UIScrollView sevenScrol;
    public UIGrid sevenGrid;
    public UIPanel sevenPanel;

    public UIScrollView payScroll;
    public UIGrid payGrid;
    public UIPanel payPanel;

    public UIScrollView growUpScroll;
    public UIGrid growUpGrid;
    public UIPanel growUpPanel;

    public UIButton butdimonBtn;
    public UILabel boughtLabel;
    public UIButton getOilBtn;
    public UIButton buyMonthBounsBtn;
    public UILabel buyBounsBtnLabel;
    public UILabel buyMonthBonusLabel;
    public UILabel diomaCountLabel;
    public UILabel diomaTitleLabel;
    public UILabel signCountLabel;
    public UILabel dimonCoustGetLabel;
    public UILabel chongZhiChount;
    public UILabel lastDayLael;
    public UILabel VipLabel;
    public UILabel btnLabel;
    public UITexture bkTexture;


    /// <summary>
    /// Pool of tab buttons, each renamed to its activity tag by ChecSprite.
    /// </summary>
    private List<GameObject> btnObjList = new List<GameObject>();

    private List<UIToggle> toggleList = new List<UIToggle>();

    private List<GameObject> czBackList = new List<GameObject>();

    private List<GameObject> growUpList = new List<GameObject>();

    private List<GameObject> sevenList = new List<GameObject>();

    private string systemName;
    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }

    /// <summary>
    /// Page most recently shown. The click overload of SendShowConteLoad compares it against the
    /// clicked tag's type to skip redundant refreshes.
    /// </summary>
    private Activitype activiType;

    private Activitype typeNow = Activitype.CONLOAD;

    /// <summary>
    /// The button pool has to be filled before ChecSprite, which indexes btnObjList by position.
    /// The ProtocolMessage registration routes update messages for this gameObject into
    /// UpdateProtocol.
    /// </summary>
    void Awake()
    {
        systemName = GameLangrage.GetCharactor("46");
        CreateBtnItem();

        ProtocolMessage.GetInstance().Register(this.gameObject, UpdateProtocol);

        ChecSprite();
    }

    void Start()
    {
        Common.AdjustScreenAspect(this.transform);
        // The background texture takes MainScene.RT, then gets sized to the current screen aspect.
        bkTexture.mainTexture = MainScene.RT;
        SetBKTextureAspect();
    }

    /// <summary>
    /// In either branch the height works out to about 720 divided by Common.GetScreenAspect and the
    /// width to about 1280, because each Screen factor cancels. For example, an aspect of 1.6 gives
    /// a height of 450 and a width of 1280.
    /// </summary>
    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();
        if ((float)Screen.width / Screen.height < 1.5f)//3:2
        {
            bkTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / aspect);
            bkTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        else//16:9
        {
            bkTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / aspect);
            bkTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
    }

    /// <summary>
    /// Clones one button per entry in ActivityData.activityList, counting from zero. From Awake,
    /// with an empty pool, this gives exactly one button per activity. ResetBtnOBJ tops up only the
    /// shortfall on later calls.
    /// </summary>
    public void CreateBtnItem()
    {
        int size = ActivityData.GetInstance().activityList.Count;

        if (btnObjList.Count < size)
        {
            for (int i = 0; i < size; i++)
            {
                GameObject obj = ResourceLoadManage.GetInstance().CloneResource(BTNPATH, Vector3.zero, Quaternion.identity) as GameObject;

                obj.transform.parent = tempObj.gameObject.transform;

                Common.ObjectReSet(obj);

                btnObjList.Add(obj);
            }
        }
    }

    public void ResetBtnOBJ()
    {
        int size = ActivityData.GetInstance().activityList.Count;

        if (btnObjList.Count < size)
        {
            // Starts at the current pool size, so only missing buttons are cloned. For example, 5
            // pooled and 7 activities clones 2.
            for (int i = btnObjList.Count; i < size; i++)
            {
                GameObject obj = ResourceLoadManage.GetInstance().CloneResource(BTNPATH, Vector3.zero, Quaternion.identity) as GameObject;

                obj.transform.parent = tempObj.gameObject.transform;

                Common.ObjectReSet(obj);

                btnObjList.Add(obj);
            }
        }

        // Parks every button back under tempObj, so buttons that ChecSprite does not place again
        // drop out of the visible grid.
        for (int i = 0; i < btnObjList.Count; i++)
        {
            btnObjList[i].transform.parent = tempObj.gameObject.transform;
        }
    }

    /// <summary>
    /// Clones one sign-in row from LoadPath, parks it, and applies Common.ObjectReSet after
    /// reparenting so the clone is set up under its new parent.
    /// </summary>
    public void CreateItem()
    {
        GameObject obj = ResourceLoadManage.GetInstance().CloneResource(LoadPath, Vector3.zero, Quaternion.identity) as GameObject;

        obj.transform.parent = tempObj.gameObject.transform;

        Common.ObjectReSet(obj);

        contLoadList.Add(obj);
    }

    /// <summary>
    /// Parks all sign-in rows, then grows the pool to the entry count of show list 1. The pool
    /// never shrinks, so it may hold more rows than are shown.
    /// </summary>
    public void ResetConLoadObj()
    {
        for (int i = 0; i < contLoadList.Count; i++)
        {
            contLoadList[i].transform.parent = tempObj.gameObject.transform;
        }

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(1);

        // With a null activity list nothing is cloned, and the rows already pooled stay parked.
        if (info.activities != null && info.activities.Count > contLoadList.Count)
        {
            for (int i = contLoadList.Count; i < info.activities.Count; i++)
            {
                CreateItem();
            }
        }
    }

    /// <summary>
    /// Same pattern as ResetConLoadObj, for the seven-day rows and show list 8.
    /// </summary>
    public void ResetSevenObj()
    {
        for (int i = 0; i < sevenList.Count; i++)
        {
            sevenList[i].transform.parent = tempObj.gameObject.transform;
        }
        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(8);

        if (info.activities != null && info.activities.Count > sevenList.Count)
        {
            for (int i = sevenList.Count; i < info.activities.Count; i++)
            {
                CreateSevenItem();
            }
        }
    }

    private void CreateSevenItem()
    {
        GameObject obj = ResourceLoadManage.GetInstance().CloneResource(SEVENPATH, Vector3.zero, Quaternion.identity) as GameObject;

        obj.transform.parent = tempObj.gameObject.transform;

        Common.ObjectReSet(obj);

        sevenList.Add(obj);
    }

    /// <summary>
    /// Clones one growth-fund row from GROWUPPATH into growUpList.
    /// </summary>
    public void CreateGrowItem()
    {
        GameObject obj = ResourceLoadManage.GetInstance().CloneResource(GROWUPPATH, Vector3.zero, Quaternion.identity) as GameObject;

        obj.transform.parent = tempObj.gameObject.transform;

        Common.ObjectReSet(obj);

        growUpList.Add(obj);
    }

    /// <summary>
    /// Parks the growth-fund rows and grows the pool to the size of show list 6.
    /// </summary>
    public void ResetGrowObj()
    {
        for (int i = 0; i < growUpList.Count; i++)
        {
            growUpList[i].transform.parent = tempObj.gameObject.transform;
        }

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(6);

        if (info.activities != null && info.activities.Count > growUpList.Count)
        {
            for (int i = growUpList.Count; i < info.activities.Count; i++)
            {
                CreateGrowItem();
            }
        }
    }

    /// <summary>
    /// Parks the rebate rows and grows the pool to the size of show list 4.
    /// </summary>
    public void ResetCzBack()
    {
        for (int i = 0; i < czBackList.Count; i++)
        {
            czBackList[i].transform.parent = tempObj.transform;
        }

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(4);

        if (info.activities != null && info.activities.Count > czBackList.Count)
        {
            for (int i = czBackList.Count; i < info.activities.Count; i++)
            {
                CreateCZBack();
            }
        }
    }
    private void CreateCZBack()
    {
        GameObject obj = ResourceLoadManage.GetInstance().CloneResource(CZBAPATH, Vector3.zero, Quaternion.identity) as GameObject;

        obj.transform.parent = tempObj.gameObject.transform;

        Common.ObjectReSet(obj);

        czBackList.Add(obj);
    }

    /// <summary>
    /// Rebuilds the tab column: parks every button, sorts the tag list, then moves one button per
    /// tag into btnGrid and binds its click.
    /// </summary>
    private void ChecSprite()
    {
        ResetBtnOBJ();

        List<ActivityTagInfo> btnList = Sort.SortActivityTagInfo(ActivityData.GetInstance().GetButnList());

        for (int i = 0; i < btnList.Count; i++)
        {
            // Tags of type 2 get no button; their pool slot stays under tempObj. Pool index i is
            // paired with sorted tag i, so a skipped tag leaves a gap rather than shifting later
            // tags.
            if (btnList[i].type != 2)
            {
                // The tag is stored as the button name. SendShowConteLoad parses it back with
                // int.Parse, and ResetToggle and UpdateBtnSprite match on it.
                btnObjList[i].name = btnList[i].tag.ToString();
                btnObjList[i].transform.parent = btnGrid.gameObject.transform;
                btnObjList[i].GetComponent<BtnItemInfo>().ShowBtnInfo(btnList[i]);
                UIEventListener.Get(btnObjList[i]).onClick = SendShowConteLoad;
            }
        }
        // The scroll view is reset before the grid repositions, so the tab list opens at its
        // start.
        btnScrol.ResetPosition(true);
        btnGrid.Reposition();

        Common.SetPanelFillRange(greatPanel, greatgrid, 1, greatgrid.transform.childCount, false);
    }

    /// <summary>
    /// Click handler for tab buttons. The tag comes from the button's name and the page is chosen
    /// from that tag's type number.
    /// </summary>
    public void SendShowConteLoad(GameObject obj)
    {
        int ObjTag = int.Parse(obj.name);

        int type = ActivityData.GetInstance().GetTagType(ObjTag);

        // Returns early when activiType, compared as a number, equals the clicked tag's type, so
        // clicking the tab already shown does no work.
        if (activiType == (Activitype)type)
        {
            return;
        }
        switch (type)
        {
            case 1:
                ShowContinueLoad(ObjTag);
                break;
            // A click on a type 2 tag shows nothing. Only the int overload below opens ShowPayIn
            // for that type.
            case 2:
                break;
            case 3:
                ShowGreatGive(ObjTag);
                break;
            case 4:
                ShowFirstPay();
                break;
            case 5:
                ShowGetOil(ObjTag);
                break;
            case 6:
                ShowGrowUp(ObjTag);
                break;
            case 7:
                ShowMonthBouns(ObjTag);
                break;
            case 8:
                ShowSevenDays(ObjTag);
                break;
            case 9:
                ShowGreatGive(ObjTag);
                break;
        }
    }

    /// <summary>
    /// Entry point for opening the window on a given tag from outside. Unlike the click overload it
    /// has no early return, and it handles type 2 as the rebate page.
    /// </summary>
    public void SendShowConteLoad(int ObjTag)
    {
        int type = ActivityData.GetInstance().GetTagType(ObjTag);

        switch (type)
        {
            case 1:
                ShowContinueLoad(ObjTag);
                break;
            case 2:
                ShowPayIn(ObjTag);
                break;
            case 3:
                ShowGreatGive(ObjTag);
                break;
            case 4:
                ShowFirstPay();
                break;
            case 5:
                ShowGetOil(ObjTag);
                break;
            case 6:
                ShowGrowUp(ObjTag);
                break;
            case 7:
                ShowMonthBouns(ObjTag);
                break;
            case 8:
                ShowSevenDays(ObjTag);
                break;
            case 9:
                ShowGreatGive(ObjTag);
                break;
        }
        // After the page is shown, the pending-show flags are cleared: ActivityData.CanShow,
        // GameData.IsFirstMain and mainScene.ActiviIsShow. The matching tab is then selected.
        ActivityData.GetInstance().CanShow = false;


        GameData.GetInstance().IsFirstMain = false;
        MainUI.GetInstance().mainScene.ActiviIsShow = 0;
        ResetToggle(ObjTag);
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
    }
    /// <summary>
    /// First clears every toggle in btnGrid, then selects the one whose name equals the tag. If no
    /// button has that name, all tabs end up deselected.
    /// </summary>
    public void ResetToggle(int position)
    {
        for (int i = 0; i < btnGrid.transform.childCount; i++)
        {
            btnGrid.transform.GetChild(i).GetComponent<UIToggle>().CancelSelect();
        }
        for (int i = 0; i < btnGrid.transform.childCount; i++)
        {
            if (btnGrid.transform.GetChild(i).gameObject.name.Equals(position.ToString()))
            {
                btnGrid.transform.GetChild(i).GetComponent<UIToggle>().value = true;
                break;
            }
        }
    }

    /// <summary>
    /// Shows the daily sign-in page from show list 1. ChecSprite is rebuilt first when ActivityData
    /// reports a tab change or a pending show.
    /// </summary>
    public void ShowContinueLoad(int positon)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (ActivityData.GetInstance().BtnChange)
        {
            ChecSprite();
        }

        if (activiType != Activitype.CONLOAD)
        {
            activiType = Activitype.CONLOAD;
        }

        if (ActivityData.GetInstance().CanShow)
        {
            ChecSprite();
        }

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(1);

        if (info != null && info.activities != null)
        {
            conLoad.SetActive(true);
            payInBack.SetActive(false);
            greatOn.SetActive(false);
            OilGetObj.SetActive(false);
            GrowUpObj.SetActive(false);
            monthBouns.SetActive(false);
            firstPayInObj.SetActive(false);
            sevenDayObj.SetActive(false);

            ResetConLoadObj();

            // Rows follow the sorted list order, and singo counts the entries already received.
            List<ActivitInfo> infoList = Sort.SortActivitInfo(info.activities);

            int singo = GetAllSingon(infoList);

            signCountLabel.text = string.Format(GameLangrage.GetCharactor("1064"), singo);

            for (int i = 0; i < infoList.Count; i++)
            {
                // Each row is named by its activity id so a later server update can locate it by
                // name.
                contLoadList[i].name = infoList[i].id.ToString();
                contLoadList[i].transform.parent = Loadgrid.gameObject.transform;

                ConLoadItem item = contLoadList[i].GetComponent<ConLoadItem>();
                if (i == singo)
                {
                    item.ShowItemInfo(infoList[i], info.type, info.tag, false);
                }
                else
                {
                    item.ShowItemInfo(infoList[i], info.type, info.tag, false);
                }
            }

            // Computes the row count passed to SetPanelFillRange, which equals the entry count
            // divided by 5, rounded up. For example, 5 entries give 4/5 = 0, raised to 1; 7
            // entries give 6/5 = 1, then 2; 11 entries give 10/5 = 2, then 3. An empty list gives
            // -1/5 = 0, which also becomes 1.
            int abc = (info.activities.Count - 1) / 5;
            if (abc <= 0)
            {
                abc = 1;
            }
            else
            {
                abc += 1;
            }

            Common.SetPanelFillRange(loadPanel, Loadgrid, info.activities.Count, abc, false);

            Loadscroll.ResetPosition(true);
            Loadgrid.Reposition();
            // The sign button is enabled only when ActivityData's red-dot check reports something
            // claimable for this tag and type.
            bool isShow = ActivityData.GetInstance().CheckSpriteRed(info.tag, info.type);
            Common.EnableUIButton(signBtn, isShow);
            // Launches StartCheck with the received count as a row index, which is the next row
            // after the received ones in the sorted order.
            StartCoroutine(StartCheck(singo));
        }
    }

    /// <summary>
    /// Waits 0.2 seconds before touching the row, giving the grid a moment after Reposition. If
    /// getSin is at or beyond the pool size, no row is checked.
    /// </summary>
    IEnumerator StartCheck(int getSin)
    {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < contLoadList.Count; i++)
        {
            if (i == getSin)
            {
                contLoadList[i].GetComponent<ConLoadItem>().CheckAdmin();
                break;
            }
        }
    }

    /// <summary>
    /// Counts entries whose received flag is set. For example, received flags true, true, false
    /// give 2. An empty list gives 0.
    /// </summary>
    private int GetAllSingon(List<ActivitInfo> infoList)
    {
        int s = 0;

        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].received)
            {
                s += 1;
            }
        }

        return s;
    }

    public void CreateObjGreat()
    {
        GameObject obj = ResourceLoadManage.GetInstance().CloneResource(GreatPath, Vector3.zero, Quaternion.identity) as GameObject;

        obj.transform.parent = tempObj.gameObject.transform;

        Common.ObjectReSet(obj);

        greatObjList.Add(obj);
    }

    /// <summary>
    /// Parks all cumulative-pay rows, then clones until the pool holds at least count rows.
    /// </summary>
    public void ResetObjGreat(int count)
    {
        for (int i = 0; i < greatObjList.Count; i++)
        {
            greatObjList[i].transform.parent = tempObj.gameObject.transform;
        }

        if (count > greatObjList.Count)
        {
            for (int i = greatObjList.Count; i < count; i++)
            {
                CreateObjGreat();
            }
        }
    }

    /// <summary>
    /// Shows the cumulative-pay page for tags of type 3 or 9, always reading show list 9. The
    /// recharged diamond total is shown as a plain number.
    /// </summary>
    public void ShowGreatGive(int positon)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        typeNow = Activitype.GREATG;
        // The recharged diamond total comes from ChongZhiData and is written to chongZhiChount
        // before the rows are filled.
        float recCount = ChongZhiData.GetInstance().rechargeDiamond;
        chongZhiChount.text = recCount.ToString();
        if (activiType != Activitype.PayCount)
        {
            activiType = Activitype.PayCount;
        }

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(9);

        // The pool is grown before the page is filled, so greatObjList has a row for every entry
        // indexed below.
        ResetObjGreat(info.activities.Count);

        if (info != null)
        {
            conLoad.SetActive(false);
            payInBack.SetActive(false);
            greatOn.SetActive(true);
            OilGetObj.SetActive(false);
            GrowUpObj.SetActive(false);
            monthBouns.SetActive(false);
            firstPayInObj.SetActive(false);
            sevenDayObj.SetActive(false);

            List<ActivitInfo> infoList = Sort.SortActivitInfo(info.activities);

            for (int i = 0; i < infoList.Count; i++)
            {
                greatObjList[i].name = infoList[i].id.ToString();
                greatObjList[i].transform.parent = greatgrid.gameObject.transform;
                greatObjList[i].GetComponent<PayCountItem>().ShowItem(infoList[i], info.type, info.tag);
            }

            Common.SetPanelFillRange(greatPanel, greatgrid, 1, info.activities.Count, false);
            greatscroll.ResetPosition(true);
            greatgrid.Reposition();
        }
    }

    /// <summary>
    /// Shows the growth-fund page from show list 6. The VIP and diamond labels come from the type 6
    /// tag info, or fall back to VIP 3 and 999 diamonds when no tag info exists. The second format
    /// argument is 999 * 10 + 999 = 10989 in both cases.
    /// </summary>
    public void ShowGrowUp(int positon)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (activiType != Activitype.GROWUP)
        {
            activiType = Activitype.GROWUP;
        }

        ResetGrowObj();

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(6);

        List<ActivitInfo> infoList = Sort.SortActivitInfo(info.activities);
        ActivityTagInfo activeInfo = ActivityData.GetInstance().GetActTypeTagInfo(6);
        if (activeInfo != null)
        {
            VipLabel.text = string.Format(GameLangrage.GetCharactor("1070"), activeInfo.vip);
            dimonCoustGetLabel.text = string.Format(GameLangrage.GetCharactor("1069"), activeInfo.diamond, 999 * 10 + 999);
        }
        else
        {
            VipLabel.text = string.Format(GameLangrage.GetCharactor("1070"), 3);
            dimonCoustGetLabel.text = string.Format(GameLangrage.GetCharactor("1069"), 999, 999 * 10 + 999);
        }

        // Once the fund is bought (boughtCZ), the buy button is disabled and its label switches.
        // Rows also receive boughtCZ, so they can reflect the purchase.
        if (info.boughtCZ)
        {
            butdimonBtn.isEnabled = false;
            boughtLabel.text = GameLangrage.GetCharactor("794");
        }
        else
        {
            butdimonBtn.isEnabled = true;
            boughtLabel.text = GameLangrage.GetCharactor("259");
        }

        if (info != null && info.activities != null && info.activities.Count > 0)
        {
            conLoad.SetActive(false);
            payInBack.SetActive(false);
            greatOn.SetActive(false);
            OilGetObj.SetActive(false);
            GrowUpObj.SetActive(true);
            monthBouns.SetActive(false);
            firstPayInObj.SetActive(false);
            sevenDayObj.SetActive(false);

            // The null check is made on the unsorted entry, while the row is filled from the
            // sorted entry at the same index.
            for (int i = 0; i < info.activities.Count; i++)
            {
                if (info.activities[i] != null)
                {
                    growUpList[i].name = infoList[i].id.ToString();
                    growUpList[i].transform.parent = growUpGrid.gameObject.transform;
                    growUpList[i].GetComponent<GrowUpItem>().ShowItem(infoList[i], info.type, info.tag, info.boughtCZ);
                }
            }

            Common.SetPanelFillRange(growUpPanel, growUpGrid, 1, info.activities.Count, false);
            growUpScroll.ResetPosition(true);
            growUpGrid.Reposition();
        }
    }

    /// <summary>
    /// Shows the recharge-rebate page from show list 4. It plays no confirm sound and resets payBar
    /// to the top instead of resetting the scroll view.
    /// </summary>
    public void ShowPayIn(int positon)
    {
        if (activiType != Activitype.PAYIN)
        {
            activiType = Activitype.PAYIN;
        }
        ResetCzBack();

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(4);

        List<ActivitInfo> infoList = Sort.SortActivitInfo(info.activities);

        if (info != null && info.activities != null && info.activities.Count > 0)
        {
            conLoad.SetActive(false);
            payInBack.SetActive(true);
            greatOn.SetActive(false);
            OilGetObj.SetActive(false);
            GrowUpObj.SetActive(false);
            monthBouns.SetActive(false);
            firstPayInObj.SetActive(false);
            sevenDayObj.SetActive(false);

            for (int i = 0; i < info.activities.Count; i++)
            {
                if (info.activities[i] != null)
                {
                    czBackList[i].name = infoList[i].id.ToString();
                    czBackList[i].transform.parent = payGrid.gameObject.transform;
                    czBackList[i].GetComponent<PayBackItem>().ShowItem(infoList[i], info.type, info.tag);
                }
            }
            Common.SetPanelFillRange(payPanel, payGrid, 1, info.activities.Count, false);
            payGrid.Reposition();
            payBar.value = 0f;
        }
    }

    /// <summary>
    /// Shows the oil pickup page. Show list 5 is expected to hold two timed entries, and the claim
    /// button is enabled only while the current hour falls in an entry's window and that entry is
    /// not yet received.
    /// </summary>
    public void ShowGetOil(int position)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (activiType != Activitype.GETOIL)
        {
            activiType = Activitype.GETOIL;
        }
        conLoad.SetActive(false);
        payInBack.SetActive(false);
        greatOn.SetActive(false);
        OilGetObj.SetActive(true);
        GrowUpObj.SetActive(false);
        monthBouns.SetActive(false);
        firstPayInObj.SetActive(false);
        sevenDayObj.SetActive(false);

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(5);
        // The sorted list is written back into info.activities, so the shared data object is
        // reordered as well.
        info.activities = Sort.SortActivitInfo(info.activities);

        long current = ClockTimerManager.GetInstance().GetCurrentServerTime();

        DateTime curDateTime = ActivityData.GetInstance().ConvertLongDateTime(current);

        // Stored times are divided by 1000 before conversion, matching the unit of the server
        // time, which is passed unscaled.
        DateTime startDateTime = ActivityData.GetInstance().ConvertLongDateTime(info.activities[0].startTime / 1000);
        DateTime endDateTime = ActivityData.GetInstance().ConvertLongDateTime(info.activities[0].endTime / 1000);
        DateTime startDateTime1 = ActivityData.GetInstance().ConvertLongDateTime(info.activities[1].startTime / 1000);
        DateTime endDateTime1 = ActivityData.GetInstance().ConvertLongDateTime(info.activities[1].endTime / 1000);

        // Only the hour fields are compared. For example, a window from hour 12 to hour 14 matches
        // the current hours 12 and 13 but not 14. The first window wins if the two overlap.
        if (curDateTime.Hour >= startDateTime.Hour && curDateTime.Hour < endDateTime.Hour)
        {
            if (info != null)
            {
                ActivitInfo oilInfo = info.activities[0];
                if (!oilInfo.received)
                {
                    Common.EnableUIButton(getOilBtn.gameObject, true);
                }
                else
                {
                    Common.EnableUIButton(getOilBtn.gameObject, false);
                }
            }
        }
        else if (curDateTime.Hour >= startDateTime1.Hour && curDateTime.Hour < endDateTime1.Hour)
        {
            if (info != null)
            {
                ActivitInfo oilInfo = info.activities[1];
                if (!oilInfo.received)
                {
                    Common.EnableUIButton(getOilBtn.gameObject, true);
                }
                else
                {
                    Common.EnableUIButton(getOilBtn.gameObject, false);
                }
            }
        }
        else
        {
            Common.EnableUIButton(getOilBtn.gameObject, false);
        }
    }

    /// <summary>
    /// Shows the monthly-card page. The card counts as active while the current server time is at
    /// or before the first entry's cardEndTime divided by 1000.
    /// </summary>
    public void ShowMonthBouns(int position)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (activiType != Activitype.MONTHBOUNS)
        {
            activiType = Activitype.MONTHBOUNS;
        }
        conLoad.SetActive(false);
        payInBack.SetActive(false);
        greatOn.SetActive(false);
        OilGetObj.SetActive(false);
        GrowUpObj.SetActive(false);
        firstPayInObj.SetActive(false);
        monthBouns.SetActive(true);
        sevenDayObj.SetActive(false);

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(7);

        int bouns = ChongZhiData.GetInstance().GetDiomonCount(2);
        int bounsRes = ChongZhiData.GetInstance().GetDimonCountRes(2);

        diomaTitleLabel.text = string.Format(GameLangrage.GetCharactor("798"), bouns);

        long current = ClockTimerManager.GetInstance().GetCurrentServerTime();

        // With no entries, end stays 0, so any current time above zero takes the not-owned branch.
        // That branch keeps the buy button enabled and shows zero days left.
        long end = 0;
        if (info.activities.Count > 0)
        {
            end = info.activities[0].cardEndTime / 1000;
        }
        if (current <= end)
        {
            buyBounsBtnLabel.text = GameLangrage.GetCharactor("233");

            DateTime curDateTime = ActivityData.GetInstance().ConvertLongDateTime(current);
            DateTime endDateTime = ActivityData.GetInstance().ConvertLongDateTime(end);
            DateTime lastRecaDateTime = ActivityData.GetInstance().ConvertLongDateTime(info.activities[0].cardLastRecvTime / 1000);

            // Both languages use the same "1085" text. Only the diamond icon position differs,
            // copied from tempDimonObj for English and from temp1DmonObj otherwise.
            if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.ENGLISH))
            {
                diomaCountLabel.text = string.Format(GameLangrage.GetCharactor("1085"), bounsRes);
                dimonObj.transform.localPosition = tempDimonObj.transform.localPosition;
            }
            else
            {
                diomaCountLabel.text = string.Format(GameLangrage.GetCharactor("1085"), bounsRes);
                dimonObj.transform.localPosition = temp1DmonObj.transform.localPosition;
            }
            int dayResT, dayResll;
            // Remaining days are truncated. For example, 2.9 days left shows as 2.
            TimeSpan ts2 = endDateTime - curDateTime;
            dayResT = (int)ts2.TotalDays;
            dayResll = (int)(curDateTime - lastRecaDateTime).TotalDays;
            lastDayLael.text = string.Format(GameLangrage.GetCharactor("1163"), dayResT);
            // Claiming is blocked when the last receive falls on the same calendar date as now,
            // compared by year, month and day.
            if (curDateTime.Year == lastRecaDateTime.Year && curDateTime.Month == lastRecaDateTime.Month && curDateTime.Day == lastRecaDateTime.Day)
            {
                buyMonthBounsBtn.isEnabled = false;
            }
            else
            {
                buyMonthBounsBtn.isEnabled = true;
            }
        }
        else
        {
            if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.ENGLISH))
            {
                diomaCountLabel.text = string.Format(GameLangrage.GetCharactor("1085"), bounsRes);
                dimonObj.transform.localPosition = tempDimonObj.transform.localPosition;
            }
            else
            {
                diomaCountLabel.text = string.Format(GameLangrage.GetCharactor("1085"), bounsRes);
                dimonObj.transform.localPosition = temp1DmonObj.transform.localPosition;
            }
            buyMonthBounsBtn.isEnabled = true;
            buyBounsBtnLabel.text = GameLangrage.GetCharactor("800");

            lastDayLael.text = string.Format(GameLangrage.GetCharactor("1163"), 0);
        }


    }

    /// <summary>
    /// Shows the seven-day page from show list 8. Rows are ordered by Sort.SortSevenActivitInfo,
    /// which also returns the starting day offset.
    /// </summary>
    public void ShowSevenDays(int ObjTag)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (activiType != Activitype.SEVENDAY)
        {
            activiType = Activitype.SEVENDAY;
        }
        conLoad.SetActive(false);
        payInBack.SetActive(false);
        greatOn.SetActive(false);
        OilGetObj.SetActive(false);
        GrowUpObj.SetActive(false);
        firstPayInObj.SetActive(false);
        monthBouns.SetActive(false);
        sevenDayObj.SetActive(true);

        ResetSevenObj();

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(8);
        if (info != null)
        {
            // When CheckSevenDay reports a new day, only the first sorted row gets the true flag.
            // Otherwise every row gets false.
            bool isNeWDay = ActivityData.GetInstance().CheckSevenDay(info);
            int stadrtDay = 0;
            List<ActivitInfo> infoList = Sort.SortSevenActivitInfo(info.activities, out stadrtDay);
            if (isNeWDay)
            {
                for (int i = 0; i < infoList.Count; i++)
                {
                    // Converts a position into a day label from 1 to 7. For example, a start
                    // offset of 5 at i = 3 gives (5 + 3) % 7 + 1 = 2.
                    int day = (stadrtDay + i) % 7 + 1;

                    sevenList[i].name = infoList[i].id.ToString();
                    sevenList[i].transform.parent = sevenGrid.gameObject.transform;
                    if (i == 0)
                    {
                        sevenList[i].GetComponent<SevenDaysItem>().ShowItem(infoList[i], info.type, info.tag, day, true);
                    }
                    else
                    {
                        sevenList[i].GetComponent<SevenDaysItem>().ShowItem(infoList[i], info.type, info.tag, day, false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < infoList.Count; i++)
                {
                    int day = (stadrtDay + i) % 7 + 1;

                    sevenList[i].name = infoList[i].id.ToString();
                    sevenList[i].transform.parent = sevenGrid.gameObject.transform;

                    sevenList[i].GetComponent<SevenDaysItem>().ShowItem(infoList[i], info.type, info.tag, day, false);
                }
            }

            Common.SetPanelFillRange(sevenPanel, sevenGrid, 1, info.activities.Count, false);
            sevenGrid.Reposition();
        }
    }

    /// <summary>
    /// Monthly-card claim. With an active card not yet claimed today, it sends a reward request for
    /// the first entry. With a card already claimed today it shows message "730". With an expired
    /// card or no entries it closes this window and opens the VIP page.
    /// </summary>
    public void SendGetBouns()
    {
        AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(7);

        long current = ClockTimerManager.GetInstance().GetCurrentServerTime();
        DateTime curDateTime = ActivityData.GetInstance().ConvertLongDateTime(current);
        if (info.activities.Count > 0)
        {
            DateTime lastRecaDateTime = ActivityData.GetInstance().ConvertLongDateTime(info.activities[0].cardLastRecvTime / 1000);

            int dayRes;

            dayRes = (int)(curDateTime - lastRecaDateTime).TotalDays;

            // This check uses a strict less-than, while ShowMonthBouns treats current == end as
            // still active.
            if (current < info.activities[0].cardEndTime / 1000)
            {
                if (curDateTime.Year == lastRecaDateTime.Year && curDateTime.Month == lastRecaDateTime.Month && curDateTime.Day == lastRecaDateTime.Day)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("730"));
                }
                else
                {
                    Common.ShowConnectUI(true, false);
                    GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(info.type, info.activities[0].id, info.tag);
                }
            }
            else
            {
                // Storing the tag in ActiviIsShow and registering the VIP back action lets the
                // main scene return to this activity from the VIP page.
                MainUI.GetInstance().mainScene.ActiviIsShow = info.tag;
                MainUI.GetInstance().mainScene.RegisterBackVip();
                this.gameObject.SetActive(false);
                MainUI.GetInstance().mainScene.ShowVipAnchor();
            }
        }
        else
        {
            MainUI.GetInstance().mainScene.ActiviIsShow = info.tag;
            MainUI.GetInstance().mainScene.RegisterBackVip();
            this.gameObject.SetActive(false);
            MainUI.GetInstance().mainScene.ShowVipAnchor();
        }
    }

    /// <summary>
    /// Sign-in claim. The first unsigned index from ActivityData is used both to look up the entry
    /// and as the id in the reward request.
    /// </summary>
    public void SendReSignOn()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(1);

        long current = ClockTimerManager.GetInstance().GetCurrentServerTime();
        DateTime curDateTime = ActivityData.GetInstance().ConvertLongDateTime(current);

        DateTime recDateTime = ActivityData.GetInstance().ConvertLongDateTime(info.lastRecvDay / 1000);

        int signCount = ActivityData.GetInstance().GetFirstNoSign();

        ActivitInfo signInfo = ActivityData.GetInstance().GetActivityInfo(info.type, signCount);

        if (!signInfo.received)
        {
            // The request is sent when the current date is later than lastRecvDay, checked as a
            // later year, else a later month, else a later day. If none is later, message "783" is
            // shown. For example, the same year and month with day 14 against day 13 sends.
            if (curDateTime.Year > recDateTime.Year)
            {
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(info.type, signCount, info.tag);
            }
            else if (curDateTime.Month > recDateTime.Month)
            {
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(info.type, signCount, info.tag);
            }
            else if (curDateTime.Day > recDateTime.Day)
            {
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(info.type, signCount, info.tag);
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("783"));
            }
        }
    }

    /// <summary>
    /// Growth-fund purchase. The player needs the tag's VIP level (3 when no tag info exists) and
    /// at least the tag's diamond price before the buy request is sent.
    /// </summary>
    public void ChongZHi()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        ActivityTagInfo info = ActivityData.GetInstance().GetActTypeTagInfo(6);
        int vip;
        if (info != null)
        {
            vip = info.vip;
        }
        else
        {
            vip = 3;
        }
        if (GameData.GetInstance().VipLevel >= vip)
        {
            if (GameData.GetInstance().Diamond >= info.diamond)
            {
                Common.ShowConnectUI(true, false);
                // The request tag is looked up from the currently shown page type, so this is
                // meant to run while the growth-fund page is active.
                int tag = ActivityData.GetInstance().GetTagByType((int)activiType);
                GameServerNetProcess.GetInstance().SendActivityBuyCZRequest(tag);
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
    /// Oil claim. It uses the same two hour windows as ShowGetOil, sending a request for an
    /// unclaimed entry. It shows message "608" for an already received entry and "789" outside both
    /// windows.
    /// </summary>
    public void GetReceiveOil()
    {
        AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(5);
        info.activities = Sort.SortActivitInfo(info.activities);

        long current = ClockTimerManager.GetInstance().GetCurrentServerTime();

        DateTime curDateTime = ActivityData.GetInstance().ConvertLongDateTime(current);

        DateTime startDateTime = ActivityData.GetInstance().ConvertLongDateTime(info.activities[0].startTime / 1000);
        DateTime endDateTime = ActivityData.GetInstance().ConvertLongDateTime(info.activities[0].endTime / 1000);
        DateTime startDateTime1 = ActivityData.GetInstance().ConvertLongDateTime(info.activities[1].startTime / 1000);
        DateTime endDateTime1 = ActivityData.GetInstance().ConvertLongDateTime(info.activities[1].endTime / 1000);

        if (curDateTime.Hour >= startDateTime.Hour && curDateTime.Hour < endDateTime.Hour)
        {
            if (info != null)
            {
                ActivitInfo oilInfo = info.activities[0];
                if (!oilInfo.received)
                {
                    Common.ShowConnectUI(true, false);
                    GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(info.type, oilInfo.id, info.tag);
                }
                else
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("608"));
                }
            }
        }
        else if (curDateTime.Hour >= startDateTime1.Hour && curDateTime.Hour < endDateTime1.Hour)
        {
            if (info != null)
            {
                ActivitInfo oilInfo = info.activities[1];
                if (!oilInfo.received)
                {
                    Common.ShowConnectUI(true, false);
                    GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(info.type, oilInfo.id, info.tag);
                }
                else
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("608"));
                }
            }
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("789"));
        }
    }

    /// <summary>
    /// Applies one server update to the open page, chosen by type. For list types it finds the row
    /// named by the activity id and refreshes only that row. For types 4, 5, 7 and 8 it redraws the
    /// whole page.
    /// </summary>
    private void UpdateConLoad(int id, int type, int tag)
    {
        if (type == 1)
        {
            for (int i = 0; i < contLoadList.Count; i++)
            {
                if (contLoadList[i].name.Equals(id.ToString()))
                {
                    ActivityDataInfo info = ActivityData.GetInstance().GetActivityDataInfo(tag);
                    ActivitInfo actInfo = ActivityData.GetInstance().GetActivityInfo(type, id);
                    if (info != null)
                    {
                        ConLoadItem item = contLoadList[i].GetComponent<ConLoadItem>();
                        item.ShowItemInfo(actInfo, type, tag, false);
                        // The sign count is recomputed from the unsorted data list, which is fine
                        // because only the received flags are counted.
                        int singo = GetAllSingon(info.activities);

                        signCountLabel.text = string.Format(GameLangrage.GetCharactor("1064"), singo);
                    }
                    bool isShow = ActivityData.GetInstance().CheckSpriteRed(info.tag, info.type);
                    Common.EnableUIButton(signBtn, isShow);
                    break;
                }
            }
        }
        else if (type == 2)
        {
            for (int i = 0; i < czBackList.Count; i++)
            {
                if (czBackList[i].name.Equals(id.ToString()))
                {
                    ActivitInfo actInfo = ActivityData.GetInstance().GetActivityInfo(type, id);
                    if (actInfo != null)
                    {
                        PayBackItem item = czBackList[i].GetComponent<PayBackItem>();
                        item.ShowItem(actInfo, type, tag);
                    }
                    break;
                }
            }
        }
        else if (type == 9)
        {
            for (int i = 0; i < greatObjList.Count; i++)
            {
                if (greatObjList[i].name.Equals(id.ToString()))
                {
                    ActivitInfo actInfo = ActivityData.GetInstance().GetActivityInfo(type, id);
                    if (actInfo != null)
                    {
                        PayCountItem item = greatObjList[i].GetComponent<PayCountItem>();
                        item.ShowItem(actInfo, type, tag);
                    }
                    break;
                }
            }
        }
        else if (type == 4)
        {
            // After a first-pay update the page is redrawn, then the claim animations are forced
            // off.
            ShowFirstPay();
            ShowAdmin(false);
        }
        else if (type == 5)
        {
            ShowGetOil(tag);
        }

        else if (type == 6)
        {
            for (int i = 0; i < growUpList.Count; i++)
            {
                if (growUpList[i].name.Equals(id.ToString()))
                {
                    ActivityDataInfo activityInfo = ActivityData.GetInstance().GetActivityDataInfo(tag);
                    ActivitInfo actInfo = ActivityData.GetInstance().GetActivityInfo(type, id);
                    if (activityInfo != null)
                    {
                        GrowUpItem item = growUpList[i].GetComponent<GrowUpItem>();
                        item.ShowItem(actInfo, type, tag, activityInfo.boughtCZ);
                    }
                    break;
                }
            }
        }

        else if (type == 7)
        {
            ShowMonthBouns(tag);
        }
        else if (type == 8)
        {
            ShowSevenDays(type);
        }
    }

    /// <summary>
    /// Buttons are named by tag in ChecSprite, so the value passed in (a tag, from UpdateProtocol)
    /// is what gets matched. Only the first matching button is refreshed.
    /// </summary>
    public void UpdateBtnSprite(int type)
    {
        ActivityTagInfo activityInfo = ActivityData.GetInstance().GetActTagType(type);
        for (int i = 0; i < btnObjList.Count; i++)
        {
            if (btnObjList[i].name.Equals(type.ToString()))
            {
                btnObjList[i].GetComponent<BtnItemInfo>().ShowBtnInfo(activityInfo);
                break;
            }
        }
    }

    /// <summary>
    /// Closing restores the main camera and lets the main scene step back before this window is
    /// deactivated.
    /// </summary>
    public void CloseUI()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        MainUI.GetInstance().mainScene.EnableMainCamera(true);

        MainUI.GetInstance().mainScene.Back();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles ProtocolMessage callbacks registered in Awake. An activity update refreshes the tab
    /// by tag and then the rows by type and id. A diamond update redraws the growth-fund page.
    /// </summary>
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            case (int)ReflectiveCMD.UI_CMD_UPDATE_ACTIVITY:
                {
                    int type = (para as ActDataReflective).TYPE;
                    int id = (para as ActDataReflective).ID;
                    int tag = (para as ActDataReflective).Tag;

                    UpdateBtnSprite(tag);
                    UpdateConLoad(id, type, tag);
                }
                break;
            case (int)ReflectiveCMD.UI_CMD_UPDATE_ACTIVITYDIAMOND:
                {
                    int tag = (para as ActDataReflective).Tag;

                    ShowGrowUp(tag);
                }
                break;
        }
    }

    //首冲显示
    public void ShowFirstPay()
    {
        // Draws the first-pay page from show list 2. All reward slots are hidden first, then
        // filled with the first entry's resource rewards followed by its item rewards, and the
        // button label is set from the recharged and received flags.
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (activiType != Activitype.FIRSTPAY)
        {
            activiType = Activitype.FIRSTPAY;
        }
        conLoad.SetActive(false);
        payInBack.SetActive(false);
        greatOn.SetActive(false);
        OilGetObj.SetActive(false);
        GrowUpObj.SetActive(false);
        monthBouns.SetActive(false);
        firstPayInObj.SetActive(true);
        sevenDayObj.SetActive(false);

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(2);
        int i;
        for (i = 0; i < spriteList.Count; i++)
        {
            spriteList[i].gameObject.SetActive(false);
        }
        int allResCount = 0;
        if (info != null && info.activities != null && info.activities.Count > 0)
        {
            int j;
            int iconid;
            int spriteId;
            if (info.activities[0].reward.resItems != null)
            {
                if (info.activities[0].reward.resItems.Count > 0)
                {
                    allResCount = info.activities[0].reward.resItems.Count;
                    for (j = 0; j < allResCount; j++)
                    {
                        // For resource rewards, GetResType maps the resource type to an icon id,
                        // used as the slot name and the Tips key, and a sprite id, used as the
                        // sprite name.
                        ActivityData.GetInstance().GetResType((int)info.activities[0].reward.resItems[j].type, out iconid, out spriteId);
                        spriteList[j].gameObject.SetActive(true);
                        spriteList[j].gameObject.name = iconid.ToString();
                        spriteList[j].spriteName = spriteId.ToString();
                        labelList[j].text = "x" + Common.GetNumberText((int)info.activities[0].reward.resItems[j].count, true, false);
                        Tips.GetInstance().Register(iconid.ToString());
                    }
                }
            }
            else
            {
                allResCount = 0;
            }
            if (info.activities[0].reward.items != null && info.activities[0].reward.items.Count > 0)
            {
                int k;
                int index;
                for (k = 0; k < info.activities[0].reward.items.Count; ++k)
                {
                    // Item rewards follow the resource rewards. For example, 2 resources and 3
                    // items fill slots 0 and 1 with resources and slots 2 to 4 with items.
                    index = k + allResCount;
                    spriteList[index].gameObject.SetActive(true);
                    spriteList[index].spriteName = info.activities[0].reward.items[k].icon.ToString();
                    spriteList[index].gameObject.name = info.activities[0].reward.items[k].id.ToString();
                    labelList[index].text = "x" + Common.GetNumberText((int)info.activities[0].reward.items[k].count, true, false);
                    Tips.GetInstance().Register(info.activities[0].reward.items[k].id.ToString());
                }
            }
            if (info != null && info.activities != null && info.activities.Count > 0)
            {
                // The label uses "776" before the player has recharged, "768" when recharged but
                // not yet claimed, and "780" once claimed.
                if (info.activities[0].recharged)
                {
                    if (!info.activities[0].received)
                    {
                        btnLabel.text = GameLangrage.GetCharactor("768");
                    }
                    else
                    {
                        btnLabel.text = GameLangrage.GetCharactor("780");
                    }
                }
                else
                {
                    btnLabel.text = GameLangrage.GetCharactor("776");
                }
            }
            // The claim animations play only while the red-dot check reports the first-pay reward
            // as claimable.
            bool isShow = ActivityData.GetInstance().CheckSpriteRed(info.tag, info.type);
            ShowAdmin(isShow);
        }
    }

    /// <summary>
    /// Shows or hides every animation in adminList together.
    /// </summary>
    private void ShowAdmin(bool isShow)
    {
        if (adminList != null)
        {
            for (int i = 0; i < adminList.Count; i++)
            {
                adminList[i].gameObject.SetActive(isShow);
            }
        }
    }

    /// <summary>
    /// First-pay button. If the player has recharged and not claimed, a reward request is sent with
    /// type 4, which UpdateConLoad answers by redrawing this page. If the player has not recharged,
    /// the window closes and opens the VIP page. Already claimed does nothing.
    /// </summary>
    public void GetPayInRece()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        ActivityDataInfo info = ActivityData.GetInstance().GetLoadShowList(2);

        if (info.activities != null && info.activities.Count > 0)
        {
            if (info.activities[0].recharged)
            {
                if (!info.activities[0].received)
                {
                    Common.ShowConnectUI(true, false);
                    GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(4, info.activities[0].id, info.tag);
                }
            }
            else
            {
                MainUI.GetInstance().mainScene.ActiviIsShow = info.tag;
                this.gameObject.SetActive(false);
                MainUI.GetInstance().mainScene.ShowVipAnchor();
            }
        }
    }
}
