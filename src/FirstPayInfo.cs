/*
 * Shows the first-recharge reward panel built from activity list 2. Resource and item rewards
 * share one set of icon slots, a featured unit's name is shown, and the button text depends on
 * recharge history and claim state. Awake hooks the close button and registers UpdateProtocol,
 * which refreshes the panel on protocol message 5 or on 702 with type 2. ShowInfor fills the panel
 * and clears ActivityData.FirstPayShow. GetPayInRece either sends the claim request or hides this
 * panel, sets FirstPayShow and opens the VIP panel. RefreshAnchor reopens the panel from the main
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class FirstPayInfo : MonoBehaviour,ISystemInterfaceUI
{
    /// <summary>
    /// Unit id looked up in CampData on every ShowInfor call; its name fills unitNameLabel.
    /// </summary>
    const int UnitId = 20000209;
    private string systemName;
    public UILabel btnLabel;
    public UILabel unitNameLabel;
    //子项
    public GameObject CloseUi;
    /// <summary>
    /// Slot i pairs spriteList[i] with labelList[i], so both lists need the same length.
    /// </summary>
    public List<UISprite> spriteList = new List<UISprite>();
    public List<UILabel> labelList = new List<UILabel>();
    public UITexture uiTexture;
    public string SystemName
    {
        set { systemName = value; }
        get { return systemName; }
    }
    void Awake()
    {
        Common.AdjustScreenAspect(transform);
        UIEventListener.Get(CloseUi).onClick = CloseUI;
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);

        systemName = GameLangrage.GetCharactor("778");
        // The background is the main scene's render texture, darkened by AdjustTextureColor with
        // factor 0.7.
        uiTexture.mainTexture = MainScene.RT;
        Common.AdjustTextureColor(uiTexture, 0.7f);
    }
    /// <summary>
    /// Click handler for the close button: plays the confirm sound, re-enables the main camera and
    /// hides the panel. The parameterless CloseUI below only hides it.
    /// </summary>
    public void CloseUI(GameObject obj)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        //打开主界面 锁定主相机
        MainUI.GetInstance().mainScene.EnableMainCamera(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void ShowInfor()
    {
        ActivityDataInfo temp = ActivityData.GetInstance().GetLoadShowList(2);
        int count;
        // Every slot is hidden first, so slots filled by an earlier, larger reward do not stay
        // visible.
        for (count = 0; count < spriteList.Count; count++)
        {
            spriteList[count].gameObject.SetActive(false);
        }
        int resCount = 0;
        if (temp != null && temp.activities != null && temp.activities.Count > 0)
        {
            // Only the first activity entry is read here.
            if (temp.activities[0].reward.resItems != null && temp.activities[0].reward.resItems.Count > 0)
            {
                resCount = temp.activities[0].reward.resItems.Count;
                for (int i = 0; i < resCount; i++)
                {
                    // Resource counts go through Common.GetNumberText, while item counts below use
                    // plain ToString.
                    string countStr = "x" + Common.GetNumberText(temp.activities[0].reward.resItems[i].count, true, false);
                    int resIDTemp = 0;
                    int resIcon = 0;
                    ActivityData.GetInstance().GetResType(temp.activities[0].reward.resItems[i].type, out resIDTemp, out resIcon);
                    spriteList[i].gameObject.SetActive(true);
                    // The slot's object name is set to the resource id, the same string that is
                    // registered with Tips two lines below.
                    spriteList[i].gameObject.name = resIDTemp.ToString();
                    spriteList[i].spriteName = resIcon.ToString();
                    labelList[i].text = countStr;
                    Tips.GetInstance().Register(resIDTemp.ToString());
                }
            }
            else
            {
                resCount = 0;
            }
            //奖励兵
            ArmyResearchItem armyItem = CampData.GetInstance().GetArmyItem(UnitId);
            // [ffcc00] is NGUI colour markup applied to the unit name.
            unitNameLabel.text = "[ffcc00]" + armyItem.name;
            if (temp.activities[0].reward.items != null && temp.activities[0].reward.items.Count > 0)
            {
                for (int i = 0; i < temp.activities[0].reward.items.Count; i++)
                {
                    // Items continue after the resources. With 2 resources and 1 item, the
                    // resources fill slots 0 and 1 and the item fills slot 2, so the lists need at
                    // least as many slots as both counts together.
                    int tempIndex = i + resCount;
                    spriteList[tempIndex].gameObject.SetActive(true);
                    spriteList[tempIndex].spriteName = temp.activities[0].reward.items[i].icon.ToString();
                    spriteList[tempIndex].gameObject.name = temp.activities[0].reward.items[i].id.ToString();
                    labelList[tempIndex].text = "x" + temp.activities[0].reward.items[i].count.ToString();
                    Tips.GetInstance().Register(temp.activities[0].reward.items[i].id.ToString());
                }
            }
            // Button text: with at least one order in orderInfoList it shows key 768 until the
            // first activity is received, then key 780. With a null or empty list it shows key
            // 776.
            if (temp != null && temp.activities != null && temp.activities.Count > 0)
            {
                //根据是否充值判断按钮状态
                if (ChongZhiData.GetInstance().orderInfoList != null)
                {
                    if (ChongZhiData.GetInstance().orderInfoList.Count > 0)
                    {
                        if (!temp.activities[0].received)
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
                else
                {
                    btnLabel.text = GameLangrage.GetCharactor("776");
                }
            }

        }
        // Cleared on every call, including when no activity data was found.
        ActivityData.GetInstance().FirstPayShow = false;       
    }
    /// <summary>
    /// 充值界面
    /// </summary>
    public void GetPayInRece()
    {
        // Follows the same states as ShowInfor's button. With orders and an unclaimed reward it
        // shows the connecting overlay and sends the claim. With orders and the reward already
        // claimed it does nothing.
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        ActivityDataInfo activity = ActivityData.GetInstance().GetLoadShowList(2);
        if (activity.activities != null && activity.activities.Count > 0)
        {
            if (ChongZhiData.GetInstance().orderInfoList != null && ChongZhiData.GetInstance().orderInfoList.Count > 0)
            {
                if (!activity.activities[0].received)
                {
                    Common.ShowConnectUI(true, false);
                    GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(activity.type, activity.activities[0].id, activity.tag);
                }

            }
            else
            {
                // With no recharge yet, it hides this panel, sets FirstPayShow back to true and
                // shows the VIP panel instead.
                gameObject.SetActive(false);
                ActivityData.GetInstance().FirstPayShow = true;
                MainUI.GetInstance().mainScene.ShowVipAnchor();
            }
        }
    }

    /// <summary>
    /// Hides the panel without sound or camera changes, and does nothing if it is already hidden.
    /// </summary>
    public void CloseUI()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
    public void RefreshAnchor()
    {
        // Acts only while the panel is hidden, so calling it on an open panel neither resets the
        // main scene nor reloads the data.
        if (!gameObject.activeSelf)
        {
            MainUI.GetInstance().mainScene.Back();
            gameObject.SetActive(true);
            ShowInfor();
        }
    }
    #region 刷新协议
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            case 5:
                ShowInfor();
                break;
            case 702:
                // Only 702 messages of type 2, the list ShowInfor loads, refresh the panel, but
                // the get-item sound plays for every 702.
                int type = ((ActDataReflective)para).TYPE;
                AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
                if (type == 2)
                {
                    ShowInfor();
                }
                break;
        }
    }
    #endregion
}
