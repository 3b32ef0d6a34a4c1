/*
 * Shows a three-step timed activity from list 15. ShowAnchor sorts the entries and picks the
 * current one through ActivityData.GetAlreadyGet. It starts or ends the countdown from that
 * entry's time, fills the resource slots from it, and fills three item cards with their claimed
 * marks. The first unclaimed card is selected through its ClickItem method, which moves the
 * highlight onto its icon and stores that entry's id in itemid. Update ticks the countdown through
 * CanShowTimeAn, and GetItem sends the claim for itemid once the time has passed. A 702 protocol
 * message reloads the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class HoursDayAnchor : MonoBehaviour
{
    // UI
    public UITexture uiTexture;
    public UILabel contentLabel;
    public UILabel timeLabel;
    public UILabel btnLabel;
    public UISprite icon;
    public UIButton btn;
    /// <summary>
    /// Selection highlight. It is reparented under the chosen item icon and hidden once all three
    /// entries are claimed.
    /// </summary>
    public GameObject xuanZhongTx;

    public GameObject received1;
    public GameObject received2;
    public GameObject received3;
    public UISprite itemicon1;
    public UISprite itemIcon2;
    public UISprite itemIcon3;
    public UILabel itemCountlabel1;
    public UILabel itemCountlabel2;
    public UILabel itemCountlabel3;
    public UILabel itemNamelabel1;
    public UILabel itemNamelabel2;
    public UILabel itemNamelabel3;

    /// <summary>
    /// One resource slot per reward resource. ShowAnchor reads resItems[i] for every slot, so the
    /// current entry needs at least as many resource items as there are slots.
    /// </summary>
    public List<UISprite> resIconList=new List<UISprite>();
    public List<UILabel> resCountList = new List<UILabel>();

    private string systemName;
    private long endTime;
    private float elapseTime;
    private bool isCanShow;
    /// <summary>
    /// Id of the selected entry, set only by the ClickItem methods and sent by GetItem. It keeps
    /// its last value when a click lands on a claimed entry.
    /// </summary>
    private int itemid;

    public string SystemName
    {
        set { systemName = value; }
        get { return systemName; }
    }
    private long EndTime
    {
        get { return endTime; }
    }
    private bool IsCanShow
    {
        get { return isCanShow; }
    }
    private int ItemId
    {
        get { return itemid; }
    }

    void Awake()
    {
        SystemName = GameLangrage.GetCharactor("46");
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
    }

    void Start()
    {
        Common.AdjustScreenAspect(transform);
        uiTexture.mainTexture = MainScene.RT;
        SetBKTextureAspect();
    }


    void SetBKTextureAspect()
    {       
        float aspect = Common.GetScreenAspect();

        if ((float)Screen.width / (float)Screen.height < 1.5f)
        {
            // The Screen factors cancel, leaving a height near 720 divided by the aspect, rounded
            // up, and a width near 1280.
            uiTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / aspect);
            uiTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        else
        {
            uiTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / aspect);
            uiTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
    }
    void Update()
    {
        //能显示时间
        if (IsCanShow)
        {
            // Refreshes roughly once per second of real time: the counter is added to each frame
            // until it reaches 1, then it is reset after the label updates.
            if (elapseTime >= 1)
            {
                CanShowTimeAn();
                elapseTime = 0;
            }
            else
            {
                elapseTime += RealTime.deltaTime;
            }
        }
    }
    void CanShowTimeAn()
    {
        long temp = ClockTimerManager.GetInstance().GetCurrentServerTime();
        // Negative remaining time shows as 0. For example, EndTime 500 and server time 502 give
        // -2, which stops the countdown and enables the button.
        double timeCount = (EndTime - temp);
        double max = timeCount >= 0 ? timeCount : 0;
        timeLabel.text = Common.GetTimeFormat((long)max,true);
        if (timeCount < 0)
        {
            isCanShow = false;
            btn.isEnabled = true;
        }
    }
    /// <summary>
    /// 显示条目1
    /// </summary>
    public void ClickItem1()
    {
        // Entry 1 of activity 15 is looked up through ActivityData, not from ShowAnchor's sorted
        // list. A claimed entry is ignored, leaving the previous selection and itemid in place.
        ActivitInfo temp = ActivityData.GetInstance().GetActivityInfo(15, 1);
        if (!temp.received)
        {
            this.itemid = temp.id;
            // Reparenting the highlight and zeroing its local position centres it on the icon.
            xuanZhongTx.transform.parent = this.itemicon1.transform;
            xuanZhongTx.transform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// 显示条目2
    /// </summary>
    public void ClickItem2()
    {
        // Same as ClickItem1 for entry 2, moving the highlight onto itemIcon2.
        ActivitInfo temp = ActivityData.GetInstance().GetActivityInfo(15, 2);
        if (!temp.received)
        {
            this.itemid = temp.id;
            xuanZhongTx.transform.parent = this.itemIcon2.transform;
            xuanZhongTx.transform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// 显示条目3
    /// </summary>
    public void ClickItem3()
    {
        // Same as ClickItem1 for entry 3, moving the highlight onto itemIcon3.
        ActivitInfo temp = ActivityData.GetInstance().GetActivityInfo(15, 3);
        if (!temp.received)
        {
            this.itemid = temp.id;
            xuanZhongTx.transform.parent = this.itemIcon3.transform;
            xuanZhongTx.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public void ShowAnchor()
    {
        // The claimed marks are cleared first and then turned back on only for received entries.
        received1.SetActive(false);
        received2.SetActive(false);
        received3.SetActive(false);
        ActivityDataInfo temp = ActivityData.GetInstance().GetLoadShowList(15);
        if (temp.activities!=null)
        {
            // The code below reads info[0] through info[2], so three entries are expected.
            List<ActivitInfo> info = Sort.SortActivitInfo(temp.activities);
            // GetIndex selects the current entry. A value at or past the end is moved back by one,
            // so with 3 entries and a result of 3, index 2 is used.
            int GetIndex = ActivityData.GetInstance().GetAlreadyGet(temp);
            if (GetIndex >= temp.activities.Count)
            {
                GetIndex = GetIndex - 1;
            }
            long curTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
            // The entry's time is divided by 1000 before it is compared with the server time.
            endTime = info[GetIndex].twentyFourRecvTime / 1000;
            //显示时间
            if (curTime >= endTime)
            {
                // The countdown is over, so the label is fixed at 00:00:00 and the button follows
                // the entry's claim state. In the other branch the button stays disabled while
                // Update counts down.
                endTime = 0;
                timeLabel.text = "00:00:00";
                isCanShow = false;
                // A received entry here means every entry has been claimed, so the button stays
                // disabled.
                if (info[GetIndex].received)
                {
                    btnLabel.text = GameLangrage.GetCharactor("608");
                    btn.isEnabled = false;
                }
                else
                {
                    btn.isEnabled = true;
                    btnLabel.text = GameLangrage.GetCharactor("225");
                }
            }
            else
            {
                btn.isEnabled = false;
                isCanShow = true;
                btnLabel.text = GameLangrage.GetCharactor("225");
            }
            if (info[GetIndex].reward.resItems != null)
            {
                for (int i = 0; i < resIconList.Count; i++)
                {
                    string resContent = "x" + Common.GetNumberText(info[GetIndex].reward.resItems[i].count, true, false);
                    // Names are offsets of the resource type. Type 3 gives sprite "13003" and
                    // object name "41990003", and the same string is registered with Tips.
                    resIconList[i].spriteName = (13000 + info[GetIndex].reward.resItems[i].type).ToString();
                    resIconList[i].gameObject.name = (41990000 + info[GetIndex].reward.resItems[i].type).ToString();
                    resCountList[i].text = resContent;
                    Tips.GetInstance().Register((41990000 + info[GetIndex].reward.resItems[i].type).ToString());
                }
            }           
            // isFirst lets only the first unclaimed card, in sorted order, be selected. Later
            // unclaimed cards are left with their marks cleared.
            bool isFirst = false;
            if (info[0].received)
            {
                received1.gameObject.SetActive(true);
            }
            else if (!isFirst)
            {
                isFirst = true;
                ClickItem1();
            }
            if (info[1].received)
            {
                received2.gameObject.SetActive(true);
            }
            else if (!isFirst)
            {
                isFirst = true;
                ClickItem2();
            }
            if (info[2].received)
            {
                received3.gameObject.SetActive(true);
            }
            else if (!isFirst)
            {
                isFirst = true;
                ClickItem3();
            }
            // Each card shows the first reward item of its entry. If Table returns no name, the
            // name label is emptied.
            if (info[0].reward.items != null && info[0].reward.items.Count > 0)
            {
                itemicon1.spriteName = info[0].reward.items[0].icon.ToString();
                itemicon1.gameObject.name = info[0].reward.items[0].id.ToString();
                itemCountlabel1.text = "x" + info[0].reward.items[0].count.ToString();
                ItemInfo tempInfo = new ItemInfo();
                Table.GetItemInfo(info[0].reward.items[0].id, out tempInfo);
                if (tempInfo.ItemName != null)
                {
                    itemNamelabel1.text = tempInfo.ItemName;
                }
                else
                {
                    itemNamelabel1.text = string.Empty;
                }
                Tips.GetInstance().Register(info[0].reward.items[0].id.ToString());
            }
            if (info[1].reward.items != null && info[1].reward.items.Count > 0)
            {
                itemIcon2.spriteName = info[1].reward.items[0].icon.ToString();
                itemIcon2.gameObject.name = info[1].reward.items[0].id.ToString();
                itemCountlabel2.text = "x" + info[1].reward.items[0].count.ToString();
                ItemInfo tempInfo = new ItemInfo();
                Table.GetItemInfo(info[1].reward.items[0].id, out tempInfo);
                if (tempInfo.ItemName != null)
                {
                    itemNamelabel2.text = tempInfo.ItemName;
                }
                else
                {
                    itemNamelabel2.text = string.Empty;
                }
                Tips.GetInstance().Register(info[1].reward.items[0].id.ToString());
            }
            if (info[2].reward.items != null && info[2].reward.items.Count > 0)
            {
                itemIcon3.spriteName = info[2].reward.items[0].icon.ToString();
                itemIcon3.gameObject.name = info[2].reward.items[0].id.ToString();
                itemCountlabel3.text = "x" + info[2].reward.items[0].count.ToString();
                ItemInfo tempInfo = new ItemInfo();
                Table.GetItemInfo(info[2].reward.items[0].id, out tempInfo);
                if (tempInfo.ItemName != null)
                {
                    itemNamelabel3.text = tempInfo.ItemName;
                }
                else
                {
                    itemNamelabel3.text = string.Empty;
                }
                Tips.GetInstance().Register(info[2].reward.items[0].id.ToString());
            }
            // With all three entries claimed there is nothing left to select, so the highlight is
            // hidden.
            if (info[0].received && info[1].received && info[2].received)
            {
                xuanZhongTx.gameObject.SetActive(false);
            }
        }       
    }


    public void CloseUI()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        if (gameObject.activeSelf)
        {
            if (MainUI.GetInstance().mainScene != null)
            {
                MainUI.GetInstance().mainScene.EnableMainCamera(true);
            }
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Puts the panel into the claimed state: key 608, button disabled, countdown stopped and
    /// EndTime cleared.
    /// </summary>
    private void UpdateAnchor()
    {
        btnLabel.text = GameLangrage.GetCharactor("608");
        btn.isEnabled = false;
        endTime = 0;
        isCanShow = false;
    }
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int CMD = para.CMD;
        switch (CMD)
        {
            case 702:
                ShowAnchor();
                break;
        }
    }

    /// <summary>
    /// The claim uses itemid, the entry of the selected card. The time check uses EndTime, which
    /// comes from the entry that ShowAnchor chose through GetAlreadyGet.
    /// </summary>
    public void GetItem()
    {
        AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
        ActivityDataInfo temp = ActivityData.GetInstance().GetLoadShowList(15);
        long curTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
        Debug.Log(this.ItemId);
        // The check is strictly later than EndTime. Once ShowAnchor has set EndTime to 0, any
        // positive server time passes.
        if(curTime > this.EndTime)
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(temp.type, this.ItemId, temp.tag);
        }
    }
}
