/*
 * Shows a timed single-reward activity from list 15. ShowAnchor reads the first activity's reward
 * item and unlock time, then either shows the claim state or starts a countdown. While the
 * countdown runs, Update refreshes timeLabel about once a second through CanShowTimeAn, which
 * enables the button once the time has passed. GetItem sends the claim request only after that
 * time, and a 702 protocol message reloads the panel.
 */
using UnityEngine;

public class HourAnchor : MonoBehaviour {
    // UI
    public UITexture uiTexture;
    public UILabel contentLabel;
    public UILabel timeLabel;
    public UILabel btnLabel;
    public UILabel nameLabel;
    public UILabel countLabel;
    public UISprite icon;
    public UIButton btn;

    private string systemName;
    /// <summary>
    /// Unlock time compared with GetCurrentServerTime. ShowAnchor sets it to 0 once it has passed,
    /// which lets GetItem's check pass.
    /// </summary>
    private long endTime;
    private float elapseTime;
    /// <summary>
    /// True while the countdown is running; Update only ticks while it is set.
    /// </summary>
    private bool isCanShow;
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
            // The Screen factors cancel, so the height comes out near 720 divided by the screen
            // aspect, rounded up, and the width near 1280.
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
            // elapseTime collects real frame time. At 60 frames per second it reaches 1 after
            // about 60 frames, then the label refreshes and the counter restarts at 0.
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
        // Remaining time is clamped at 0 for display. With EndTime 1000 and server time 1003 the
        // label shows 0, the countdown stops and the button is enabled. At exactly 0 the countdown
        // keeps running until the next tick.
        double timeCount = (EndTime - temp);
        double max = timeCount >= 0 ? timeCount : 0;
        timeLabel.text = Common.GetTimeFormat((long) max,true);
        if (timeCount < 0)
        {
            isCanShow = false;
            btn.isEnabled = true;
        }
    }
    /// <summary>
    /// 显示界面
    /// </summary>
    public void ShowAnchor()
    {
        ActivityDataInfo temp = ActivityData.GetInstance().GetLoadShowList(15);
        ItemInfo info;
        // A default ItemInfo keeps info usable in the content text when the activity has no reward
        // item.
        info = new ItemInfo();

        if (temp!=null && temp.activities!=null)
        {
            long curTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
            // The activity's time is divided by 1000 before it is compared with the server time.
            endTime = temp.activities[0].twentyFourRecvTime /1000;

            if (temp.activities[0].reward!=null && temp.activities[0].reward.items!=null && temp.activities[0].reward.items.Count>0)
            {
                Table.GetItemInfo(temp.activities[0].reward.items[0].id, out info);
                nameLabel.text = info.ItemName;
                icon.gameObject.name = info.ID.ToString();
                icon.spriteName = info.Icon.ToString();
                countLabel.text = "x" + temp.activities[0].reward.items[0].count.ToString();
                Tips.GetInstance().Register(info.ID.ToString());
            }
            contentLabel.text = string.Format(GameLangrage.GetCharactor("1228"), info.ItemName);
            
            //显示时间
            if (curTime >= endTime)
            {
                // The time has already passed, so the button follows the claim state: key 608 and
                // disabled when received, key 225 and enabled otherwise. Before that time the
                // button stays disabled while the countdown runs.
                endTime = 0;
                timeLabel.text = "00:00:00";
                isCanShow = false;
                if (temp.activities[0].received)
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

    public void GetItem()
    {
        AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
        ActivityDataInfo temp = ActivityData.GetInstance().GetLoadShowList(15);
        long curTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
        // The check is strictly later than EndTime. After ShowAnchor sets EndTime to 0, any
        // positive server time passes.
        if (curTime > EndTime)
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(temp.type, temp.activities[0].id, temp.tag);
        }
    }
}
