/*
 * Shows the player's VIP pages one level at a time. Each level gets a description label cloned
 * from a prefab. The label for `index` sits at the middle point, lower levels wait at the left
 * point and higher ones at the right point. UpdateUI jumps straight to a level, while the arrow
 * buttons call TrunPage, which tweens the current and neighbouring labels and refreshes the
 * captions, reward icons and claim button for the new index. A gift is bought through a confirm
 * box that names BuyVipGift, and UpdateProtocol updates the button and VIP progress when the
 * server replies. Awake must run first, since it builds the lists, reads maxLevel and creates the
 * labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class VipUI : MonoBehaviour, ISystemInterfaceUI 
{
    private const string CONTENTPATH = "Art/UI/Vip/VipDesLab";
    private const string REWARDPATH = "Art/UI/Vip/RewardSprite";
    public GameObject leftBtn;
    public GameObject rightBtn;
    public UIGrid grid;
    public UIButton getAwardBtn;
    public UILabel vExpLabel;
    public UILabel getAwardLabel;
    public UILabel vLevelLabel;
    public UILabel indexLabel;
    public UILabel tequanLabel;
    public UILabel needDiamondLabel;
    public UILabel price;
    public UISlider vExpSlider;
    public UIScrollView scrollView;
    public Transform descParent;
    public Transform leftPoint;
    public Transform middlePoint;
    public Transform rightPoint;
    public List<UISprite> awardItemSpriteList;   //领取VIP礼包奖品图片
    public List<UILabel> awardItemNumberList;    //领取VIP礼包奖品数量
    private List<VipDesLabel> descItemList;
    private List<VIPReward> rewardList;
    /// <summary>
    /// Level of the page shown, 1-based; a VIP level of 0 is shown as page 1 (see UpdateUI).
    /// </summary>
    private int index = 1;
    /// <summary>
    /// vipLevel of the last entry in vipInfoList, used as the highest page, so that entry must hold
    /// the top level.
    /// </summary>
    private int maxLevel;

    public string SystemName
    {
        get;
        set;
    }

    void Awake()
    {
        rewardList = new List<VIPReward>();
        descItemList = new List<VipDesLabel>();

        // An empty vipInfoList makes Count-1 equal -1, and the indexer throws here.
        maxLevel = VIPData.GetInstance().vipInfoList[VIPData.GetInstance().vipInfoList.Count-1].vipLevel;

        // Hands UpdateProtocol to ProtocolMessage for this GameObject; its switch at the end of
        // the class handles commands 401 and 402.
        ProtocolMessage.GetInstance().Register(this.gameObject, new UpdateProtocol(this.UpdateProtocol));
        CreateItems();
    }

    void Start()
    {
       
    }

    private void CreateItems()
    {
        // Creates one label per vipInfoList entry and gives it the 1-based level i. With 5 entries
        // the labels get levels 1 to 5, and TrunPage later finds them by vLevel.
        for (int i = 1; i <= VIPData.GetInstance().vipInfoList.Count; i++)
        {      
            GameObject desLabel = ResourceLoadManage.GetInstance().CloneResource(CONTENTPATH, Vector3.zero, Quaternion.identity) as GameObject;
            desLabel.transform.parent = descParent;
            // The zero position is only a start, because the branch below moves the label to a
            // side point; since index is still 1 here, label 1 lands in the middle and every other
            // label on the right.
            desLabel.transform.localPosition = Vector3.zero;
            desLabel.transform.localScale = Vector3.one;
            VipDesLabel test = desLabel.GetComponent<VipDesLabel>();

            test.SetData(i);
            test.UpdateUI();
            descItemList.Add(test);
            if (i < index)
            {
                desLabel.transform.localPosition = leftPoint.localPosition;
            }
            else if (i == index)
            {
                desLabel.transform.localPosition = middlePoint.localPosition;
                
            }
            else
            {
                desLabel.transform.localPosition = rightPoint.localPosition;
            }
        }
    }


    /// <summary>
    /// vip等级
    /// </summary>
    public void UpdateUI(int vLevel)
    {
        // Level 0 has no page, so it maps to page 1; any other level is used as is, e.g. vLevel 3
        // shows page 3.
        index = vLevel == 0 ? 1 : vLevel;
        this.indexLabel.text = string.Format(GameLangrage.GetCharactor("1400"), index);

        this.tequanLabel.text = string.Format(GameLangrage.GetCharactor("728"), index);
        // Only rewards whose vLevel matches the page stay visible.
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (rewardList[i].vLevel == index)
            {
                rewardList[i].Show();
            }
            else
            {
                rewardList[i].Hide();
            }
        }
        GetRewardInfo(index);
        // Snaps every label to its side with no tween, by the same rule as CreateItems, so the
        // chosen page appears even when it was several levels away.
        for (int i = 0; i < descItemList.Count; i++)
        {
            if (descItemList[i].vLevel < index)
            {
                descItemList[i].transform.localPosition = leftPoint.localPosition;
            }
            else if (descItemList[i].vLevel == index)
            {
                descItemList[i].transform.localPosition = middlePoint.localPosition;

            }
            else
            {
                descItemList[i].transform.localPosition = rightPoint.localPosition;
            }
        }
        // This branch depends on the player's own level, not on the page shown.
        if (GameData.GetInstance().VipLevel >= maxLevel)
        {
            this.vExpLabel.text = (GameLangrage.GetCharactor("746")).ToString();
            
           if (this.needDiamondLabel.enabled)
           {
               this.needDiamondLabel.enabled = false;
           }
        }
        else
        {
            if (!this.needDiamondLabel.enabled)
            {
                this.needDiamondLabel.enabled = true;
            }
            // Example: VipExp 300 and NextLvExp 1000 give "300/1000" here, and the next line
            // reports 700 more needed to reach VipLevel + 1.
            this.vExpLabel.text = GameData.GetInstance().VipExp + "/" + GameData.GetInstance().NextLvExp;
            this.needDiamondLabel.text = string.Format(GameLangrage.GetCharactor("636"), GameData.GetInstance().NextLvExp - GameData.GetInstance().VipExp, (GameData.GetInstance().VipLevel +1));
        }

        vLevelLabel.text = GameData.GetInstance().VipLevel.ToString();
        // Fill fraction, e.g. 300 / 1000 = 0.3; the float casts keep integer division from
        // dropping it to 0.
        vExpSlider.value = (float)GameData.GetInstance().VipExp / (float)GameData.GetInstance().NextLvExp;
        // The left arrow shows only when a lower page exists, and the right arrow is hidden from
        // maxLevel on.
        if (index > 1)
        {
            leftBtn.SetActive(true);
        }
        else
        {
            leftBtn.SetActive(false);
        }

        if (index >= maxLevel)
        {
            this.rightBtn.SetActive(false);
        }
        else
        {
            this.rightBtn.SetActive(true);
        }
        SetRewardBtn();
        // Lays the grid out again and scrolls back to the start after the content changed.
        this.grid.Reposition();
        this.scrollView.ResetPosition(true);
    }

    /// <summary>
    /// 点击向右
    /// </summary>
    public void RightBtnClick()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        TrunPage(1);
    }

    /// <summary>
    /// 点击向左
    /// </summary>
    public void LeftBtnClick()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        TrunPage(-1);
    }

    /// <summary>
    /// flag 向左为true，向右为false
    /// </summary>
    private void SetTweenPos(bool flag, TweenPosition CurrentPos, TweenPosition NextPos)
    {

        // Rewinding both tweens first lets the from and to values set below take effect from the
        // start of the slide.
        CurrentPos.ResetToBeginning();
        NextPos.ResetToBeginning();
        // TrunPage passes true for number 1 (the right arrow): the current label slides from
        // middle to left and the next one enters from the right. With false the motion is
        // mirrored.
        if (flag)
        {
            
            CurrentPos.from = middlePoint.localPosition;
            CurrentPos.to = leftPoint.localPosition;
            NextPos.from = rightPoint.localPosition;
            NextPos.to = middlePoint.localPosition;
        }
        else
        {
            CurrentPos.from = middlePoint.localPosition;
            CurrentPos.to = rightPoint.localPosition;
            NextPos.from = leftPoint.localPosition;
            NextPos.to = middlePoint.localPosition;
        }
        CurrentPos.PlayForward();
        NextPos.PlayForward();
    }


    /// <summary>
    /// 展示上一个（左边）或者下一个number为-1是左边，1是右边
    /// </summary>
    private void TrunPage(int number)
    {
        // number 1 gives true and -1 gives false.
        bool flag = number == 1 ? true : false;
        VipDesLabel currentDesLabel = descItemList.Find((VipDesLabel a) => { return a.vLevel == index; });
        // Looks for the neighbour page by level. At the ends there is none, e.g. index 1 with
        // number -1 searches for level 0, and then nothing below runs.
        VipDesLabel nextDesLabel = descItemList.Find((VipDesLabel a) => { return a.vLevel == index + number; });
        if (nextDesLabel)
        {
            SetTweenPos(flag, currentDesLabel.TweenPos, nextDesLabel.TweenPos);
         
            // Hides the old page's reward and shows the new one's before index moves.
            for (int i=0;i<rewardList.Count;i++)
            {
                if (rewardList[i].vLevel == index)
                {
                    rewardList[i].Hide();
                }
                else if (rewardList[i].vLevel == index + number)
                {
                    rewardList[i].Show();
                }
            }
            // index changes only after the labels and rewards were matched by the old value.
            this.index += number;

            this.indexLabel.text = string.Format(GameLangrage.GetCharactor("1400"), index);

            tequanLabel.text = string.Format(GameLangrage.GetCharactor("728"), index);
            SetRewardBtn();
            if (index > 1)
            {
                leftBtn.SetActive(true);
            }
            else
            {
                leftBtn.SetActive(false);
            }

            if (index >= maxLevel)
            {
                this.rightBtn.SetActive(false);
            }
            else
            {
                this.rightBtn.SetActive(true);
            }
            GetRewardInfo(index);
        }

        // Runs even when no page turn happened.
        this.grid.Reposition();
        this.scrollView.ResetPosition(true);
    }
    /// <summary>
    /// 读取VIPTable
    /// </summary>
    private void GetRewardInfo(int viplevel)
    {
        // Resets all icon slots, then fills one slot per reward in the level's table row.
        // rewardIdList and rewardCountList are read with the same i, and there must be at least as
        // many sprite and number slots as rewards.
        VIPTableItem vipInfo = VIPData.GetInstance().GetVIPInfo(viplevel);
        for (int i = 0; i < awardItemSpriteList.Count; i++)
        {
            awardItemSpriteList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < vipInfo.rewardIdList.Count; i++)
        {
            ItemInfo iteminfo = new ItemInfo();
            // The new ItemInfo is replaced by the out argument.
            Table.GetItemInfo(vipInfo.rewardIdList[i], out iteminfo);
            awardItemSpriteList[i].spriteName = iteminfo.Icon.ToString();
            awardItemNumberList[i].text = "x" + Common.GetNumberText(vipInfo.rewardCountList[i]);
            // The sprite object is renamed to the item ID, and that name is what Tips.Register
            // receives, so each icon is registered under its item.
            awardItemSpriteList[i].name = iteminfo.ID.ToString();
            awardItemSpriteList[i].gameObject.SetActive(true);
            Tips.GetInstance().Register(awardItemSpriteList[i].name);
        }

    }

    /// <summary>
    /// Decides the claim button against the page level. If the player is below it, the button is
    /// disabled with text 259. If the level is reached and index is not in ReceivedGifts, the
    /// button is enabled. If the gift was already received, it is disabled with text 794. The price
    /// always comes from the page's table row.
    /// </summary>
    private void SetRewardBtn()
    {
        this.price.text = VIPData.GetInstance().GetVIPInfo(index).price.ToString();
        if (GameData.GetInstance().VipLevel < index)
        {
            this.getAwardBtn.enabled = false;
            getAwardBtn.UpdateColor(false, true);
            getAwardLabel.text = GameLangrage.GetCharactor("259");
        }
        else if (!GameData.GetInstance().ReceivedGifts.Contains(index))
        {
            this.getAwardBtn.enabled = true;
            getAwardBtn.UpdateColor(true, true);
            getAwardLabel.text = GameLangrage.GetCharactor("259");
        }
        else
        {
            this.getAwardBtn.enabled = false;
            getAwardBtn.UpdateColor(false, true);
            getAwardLabel.text = GameLangrage.GetCharactor("794");
        }
    }


    /// <summary>
    /// 领取VIP礼包
    /// </summary>
    public void OnGetAward()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Nothing happens when the page is above the player's level.
        if (GameData.GetInstance().VipLevel >= index)
        {
            int cost = VIPData.GetInstance().GetVIPInfo(index).price;

            // With enough Diamond a confirm box shows the cost and the page level; otherwise the
            // special box of type CHONGZHI opens instead.
            if (GameData.GetInstance().Diamond >= cost)
            {
                string text = string.Format(GameLangrage.GetCharactor("1399"), cost, index);
                // BuyVipGift is referenced only through this string together with this GameObject,
                // so renaming the method would leave the string stale.
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "BuyVipGift", this.gameObject, text);
            }
            else
            {
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
            }
        }
    }

    private void BuyVipGift()
    {
        // Sends only the page level; the button change comes later from case 401 in
        // UpdateProtocol.
        GameServerNetProcess.GetInstance().SendGetVIPGiftRequest(index);
    }

    private void UpdateVipInfo(int vipLevel, int vipExp, int nextLvExp, List<int> receivedGifts)
    {
        // The level label and the max check read GameData, while the slider and text use the
        // parameters. UpdateProtocol passes the same GameData values for both.
        vLevelLabel.text = GameData.GetInstance().VipLevel.ToString();
        vExpSlider.value = (float)vipExp / (float)nextLvExp;
        // Same value as maxLevel, read again from the table.
        int maxviplevel = VIPData.GetInstance().vipInfoList[VIPData.GetInstance().vipInfoList.Count-1].vipLevel;
        if (GameData.GetInstance().VipLevel == maxviplevel)
        {
            this.vExpLabel.text = (GameLangrage.GetCharactor("746")).ToString() ;
            if (this.needDiamondLabel.enabled)
            {
                // The text is written before the label is hidden, so it reads 0 still needed.
                this.needDiamondLabel.text = string.Format(GameLangrage.GetCharactor("636"), 0, GameData.GetInstance().VipLevel);
                this.needDiamondLabel.enabled = false;
            }
        }
        else
        {
            this.vExpLabel.text = vipExp + "/" + nextLvExp; 
        }
    }

    #region 协议回调

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // Commands other than 401 and 402 are ignored.
        switch (para.CMD)
        {
            case 401://vip奖励礼包领取
                // Sets the same claimed state as the last branch of SetRewardBtn, whatever page is
                // shown.
                getAwardBtn.enabled = false;
                getAwardBtn.UpdateColor(false, true);
                getAwardLabel.text = GameLangrage.GetCharactor("794");
                break;
            case 402://服务端返回vip信息
                UpdateVipInfo(GameData.GetInstance().VipLevel, GameData.GetInstance().VipExp, GameData.GetInstance().NextLvExp, GameData.GetInstance().ReceivedGifts);
                break;
        }
    }
    #endregion
}
