/*
 * Shows the online reward and a countdown to the time it can be claimed, compared against server
 * milliseconds. SetData runs when protocol command 712 arrives; it sets the button state and
 * reward icon. Update then counts down each frame until the time passes.
 */
using UnityEngine;

public class OnLineAwardAnchor : MonoBehaviour
{
    public UISprite itemSprite;
    public UILabel itemCountLabel;
    public UILabel itemNameLabel;
    public UILabel infoLabel;
    public GameObject getAwardBtnOBJ;

    /// <summary>
    /// Server millisecond time at which the reward unlocks; 0 stops the countdown in Update.
    /// </summary>
    private long recvTime;

    void Start()
    {
        Common.AdjustScreenAspect(this.transform);
        ProtocolMessage.GetInstance().Register(this.gameObject, UpdateProtocol);
    }

    public void Close()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the connecting overlay and sends the claim request; no local state changes here.
    /// </summary>
    public void GetAward()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendRecvOnlineRewardRequest();
    }


    public void SetData()
    {
        recvTime = OnLineRewardData.GetInstance().recvTime;
        if (ClockTimerManager.GetInstance().GetCurrentServerMiliTime() > recvTime)
        {
            Common.EnableUIButton(getAwardBtnOBJ, true);
            infoLabel.text = GameLangrage.GetCharactor("1108");
        }
        else
        {
            Common.EnableUIButton(getAwardBtnOBJ, false);
            // Remaining milliseconds are divided by 1000 as a long, e.g. 90500 ms shows as 90 s.
            infoLabel.text = Common.GetTimeFormat((recvTime - ClockTimerManager.GetInstance().GetCurrentServerMiliTime()) / 1000, true);
        }

        // A resource reward takes priority and is looked up as RESITEMID plus its type. Otherwise
        // the first regular item is shown, which needs at least one item present.
        if (OnLineRewardData.GetInstance().reward.resItems.Count > 0)
        {
            ItemInfo itemInfo = new ItemInfo();
            Table.GetItemInfo(ItemData.RESITEMID + OnLineRewardData.GetInstance().reward.resItems[0].type, out itemInfo);
            itemSprite.spriteName = itemInfo.Icon.ToString();
            // The sprite object's name is the key registered with Tips, so the item name or id
            // becomes the tooltip lookup.
            itemSprite.gameObject.name = itemInfo.ItemName;
            itemCountLabel.text = "x" + Common.GetNumberText(OnLineRewardData.GetInstance().reward.resItems[0].count);
            itemNameLabel.text = itemInfo.ItemName + OnLineRewardData.GetInstance().reward.resItems[0].count.ToString("N0"); ;
            Tips.GetInstance().Register(itemSprite.gameObject.name);
        }
        else
        {
            itemSprite.spriteName = OnLineRewardData.GetInstance().reward.items[0].icon.ToString();
            itemSprite.gameObject.name = OnLineRewardData.GetInstance().reward.items[0].id.ToString();
            itemCountLabel.text = "x" + OnLineRewardData.GetInstance().reward.items[0].count.ToString();
            itemNameLabel.text = OnLineRewardData.GetInstance().reward.items[0].name;
            Tips.GetInstance().Register(itemSprite.gameObject.name);
        }
    }


    void Update()
    {
        if (recvTime != 0)
        {
            if (recvTime > ClockTimerManager.GetInstance().GetCurrentServerMiliTime())
            {
                infoLabel.text = Common.GetTimeFormat((recvTime - ClockTimerManager.GetInstance().GetCurrentServerMiliTime()) / 1000, true);
            }
            else
            {
                infoLabel.text = GameLangrage.GetCharactor("1108");
                Common.EnableUIButton(getAwardBtnOBJ, true);
                // Zeroing stops further countdown updates until SetData reloads the time.
                recvTime = 0;
            }
        }
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            case 712:
                SetData();
                break;
        }
    }

}
