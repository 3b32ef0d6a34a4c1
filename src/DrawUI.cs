/*
 * Runs the gold and diamond draw screen. Awake loads the four draw prices, Start registers for
 * server messages, and SetUI plus each Update compare DrawData's next free times with server time
 * to switch the single-draw buttons between a price and free text and to show red points. The four
 * Draw methods check free time or balance, then send SendLotteryRequest with mode 1 for gold or 2
 * for diamond and method 1 for one draw or 2 for ten. The MSG_DRAWINFO reply reaches
 * UpdateProtocol, which refreshes the labels and opens the reward box with the matching currency
 * and price.
 */
using UnityEngine;

public class DrawUI : MonoBehaviour,ISystemInterfaceUI {

    public UILabel goldHintLabel;
    public UILabel drawOneGoldPriceLabel;
    public UILabel drawTenGoldPriceLabel;
    public UILabel freeGoldLabel;

    public UILabel DiamondHintLabel;
    public UILabel drawOneDiamondPriceLabel;
    public UILabel drawTenDiamondPriceLabel;
    public UILabel freeDiamondLabel;

    public UITexture bk;

    public GameObject openBoxAnchor;

    public GameObject goldRedPointOBJ;
    public GameObject diamondRedPointOBJ;

    long nextGoldFreeTime;
    long nextDiamondFreeTime;

    int goldOnePrice = 0;
    int goldTinPrice = 0;
    int diamondOnePrice = 0;
    int diamondTinPrice = 0;

    private string systemName;

    /// <summary>
    /// Display name required by ISystemInterfaceUI; Start sets it from localized string 1195.
    /// </summary>
    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }

    void Awake()
    {
        //读取钻石抽奖和金币抽奖的钻石价格
        DataTableData[] data1 = Table.GetDataTableData(17, 1).ToArray();
        // Each price is the Count of the first record for table 17, rows 1 to 4 in the order gold
        // one, gold ten, diamond one, diamond ten; an empty result makes the [0] index throw.
        goldOnePrice = data1[0].Count;
        DataTableData[] data2 = Table.GetDataTableData(17, 2).ToArray();
        goldTinPrice = data2[0].Count;
        DataTableData[] data3 = Table.GetDataTableData(17, 3).ToArray();
        diamondOnePrice = data3[0].Count;
        DataTableData[] data4 = Table.GetDataTableData(17, 4).ToArray();
        diamondTinPrice = data4[0].Count;
    }

	void Start () {
        Common.AdjustScreenAspect(this.transform);
        // UpdateProtocol becomes this object's message handler and acts only on MSG_DRAWINFO.
        ProtocolMessage.GetInstance().Register (this.gameObject, new UpdateProtocol(this.UpdateProtocol));

        SetBKTextureAspect();

        systemName = GameLangrage.GetCharactor("1195");
    }

    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();
        // Screen.height cancels out, so the height is 720 divided by the aspect rounded up and the
        // width is 1280: an aspect of 0.75 gives 960, up to float rounding before the ceiling.
        bk.height = Mathf.CeilToInt(720.0f / (float)Screen.height * (float)Screen.height / aspect);
        bk.width = Mathf.CeilToInt(1280.0f / (float)Screen.width * (float)Screen.width);
    }

    void Update()
    {
        // Time left until the next free draw; zero or less means a free draw is available now.
        long goldDrawToNow = DrawData.GetInstance().NextGoldFreeTime - ClockTimerManager.GetInstance().GetCurrentServerTime();
        long diamondDrawToNow = DrawData.GetInstance().NextDiamondFreeTime - ClockTimerManager.GetInstance().GetCurrentServerTime();
        if (goldDrawToNow <= 0)
        {
            drawOneGoldPriceLabel.text = GameLangrage.GetCharactor("1186");
            // Shows FreeTimeCount against a fixed total of 5.
            freeGoldLabel.text = string.Format(GameLangrage.GetCharactor("1187"), DrawData.GetInstance().FreeTimeCount, 5);
            goldRedPointOBJ.SetActive(true);
        }
        else
        {
            // Update only turns free text and red points on; turning them off and restoring prices
            // is left to SetUI, which UpdateProtocol runs on each draw reply.
            if (DrawData.GetInstance().FreeTimeCount > 0)
            {
                freeGoldLabel.text = string.Format(GameLangrage.GetCharactor("1192"), Common.GetTimeFormat(goldDrawToNow, true));
                freeGoldLabel.gameObject.SetActive(true);
            }
        }

        if (diamondDrawToNow <= 0)
        {
            drawOneDiamondPriceLabel.text = GameLangrage.GetCharactor("1186");
            freeDiamondLabel.gameObject.SetActive(false);
            diamondRedPointOBJ.SetActive(true);
        }
        else
        {
            freeDiamondLabel.text = string.Format(GameLangrage.GetCharactor("1192"), Common.GetTimeFormat(diamondDrawToNow, true));
        }

    }

    public void DrawGoldOne()
    {
        // A free single gold draw skips the balance check and sends the same request as a paid
        // one.
        long goldDrawToNow = DrawData.GetInstance().NextGoldFreeTime - ClockTimerManager.GetInstance().GetCurrentServerTime();
        if (goldDrawToNow <= 0)
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendLotteryRequest(1, 1);
        }
        else
        {
            // Only a price strictly above the balance is refused: a price of 10000 with 10000 gold
            // sends the request. Gold shortfall opens BUYGOLD, diamond shortfall opens CHONGZHI.
            if (goldOnePrice > GameData.GetInstance().Gold)
            {
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD);
            }
            else
            {
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendLotteryRequest(1, 1);
            }
        }
    }
    /// <summary>
    /// Ten draws have no free path and always check the price.
    /// </summary>
    public void DrawGoldTin()
    {
        if (goldTinPrice > GameData.GetInstance().Gold)
        {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD);
        }
        else
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendLotteryRequest(1, 2);
        }
    }
    public void DrawDiamondOne()
    {
        long diamondDrawToNow = DrawData.GetInstance().NextDiamondFreeTime - ClockTimerManager.GetInstance().GetCurrentServerTime();
        if (diamondDrawToNow <= 0)
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendLotteryRequest(2, 1);
        }
        else
        {
            if (diamondOnePrice > GameData.GetInstance().Diamond)
            { 
                //钻石不足提示充值
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
            }
            else
            { 
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendLotteryRequest(2, 1);
            }
        
        }
    }
    public void DrawDiamondTin()
    {
        if (diamondTinPrice > GameData.GetInstance().Diamond)
        {
            //钻石不足提示充值
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
        }
        else
        { 
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendLotteryRequest(2, 2);
        }
    }

    /// <summary>
    /// Recomputes every label from DrawData; unlike Update, it also hides free labels and red
    /// points and restores prices when no free draw is ready.
    /// </summary>
    public void SetUI()
    {
        nextGoldFreeTime = DrawData.GetInstance().NextGoldFreeTime;
        nextDiamondFreeTime = DrawData.GetInstance().NextDiamondFreeTime;
        long goldDrawToNow = DrawData.GetInstance().NextGoldFreeTime - ClockTimerManager.GetInstance().GetCurrentServerTime();
        long diamondDrawToNow = DrawData.GetInstance().NextDiamondFreeTime - ClockTimerManager.GetInstance().GetCurrentServerTime();
        if (goldDrawToNow <= 0)
        {
            drawOneGoldPriceLabel.text = GameLangrage.GetCharactor("1186");
            freeGoldLabel.text = string.Format(GameLangrage.GetCharactor("1187"), DrawData.GetInstance().FreeTimeCount, 5);
            freeGoldLabel.gameObject.SetActive(true);
            //红点
            goldRedPointOBJ.SetActive(true);
        }
        else
        {
            if (DrawData.GetInstance().FreeTimeCount > 0)
            {
                freeGoldLabel.text = string.Format(GameLangrage.GetCharactor("1192"), Common.GetTimeFormat(goldDrawToNow, true));
                freeGoldLabel.gameObject.SetActive(true);
            }
            else
            {
                freeGoldLabel.gameObject.SetActive(false);
            }
            //红点
            goldRedPointOBJ.SetActive(false);
            // "N0" adds group separators and no decimals, so 12000 shows as "12,000" under an
            // English culture.
            drawOneGoldPriceLabel.text = goldOnePrice.ToString("N0");
        }

        if (diamondDrawToNow <= 0)
        {
            drawOneDiamondPriceLabel.text = GameLangrage.GetCharactor("1186");
            freeDiamondLabel.gameObject.SetActive(false);
            //红点
            diamondRedPointOBJ.SetActive(true);
        }
        else
        {
            freeDiamondLabel.text = string.Format(GameLangrage.GetCharactor("1192"), Common.GetTimeFormat(diamondDrawToNow, true));
            freeDiamondLabel.gameObject.SetActive(true);
            //红点
            diamondRedPointOBJ.SetActive(false);
            drawOneDiamondPriceLabel.text = diamondOnePrice.ToString("N0");
        }
        drawTenGoldPriceLabel.text = goldTinPrice.ToString("N0");
        drawTenDiamondPriceLabel.text = diamondTinPrice.ToString("N0");

        // A positive NextGoldRewardTime is inserted into string 1190, otherwise fixed string 1193
        // is shown; the diamond hint follows the same rule.
        if (DrawData.GetInstance().NextGoldRewardTime > 0)
        {
            goldHintLabel.text = string.Format(GameLangrage.GetCharactor("1190"), DrawData.GetInstance().NextGoldRewardTime);
        }
        else
        {
            goldHintLabel.text = GameLangrage.GetCharactor("1193");
        }

        if (DrawData.GetInstance().NextDiamondRewardTime > 0)
        {
            DiamondHintLabel.text = string.Format(GameLangrage.GetCharactor("1191"), DrawData.GetInstance().NextDiamondRewardTime);
        }
        else
        {
            DiamondHintLabel.text = GameLangrage.GetCharactor("1194");
        }
    }

    //处理返回协议
    private void DealDraw(DrawDataReflctive reflctive)
    {
        //展示领取的物品
        openBoxAnchor.SetActive(true);
        
        // Mode 1 matches the gold buttons' requests and any other mode is treated as diamond;
        // method 1 passes the single price and any other value the ten-draw price, with the
        // matching reward counter.
        if (reflctive.Mode == 1)
        {
            if (reflctive.Method == 1)
            {
                openBoxAnchor.GetComponent<OpenBox>().ShopItemList(reflctive.rewardInfo, reflctive.Method, Game.GOLD, goldOnePrice, DrawData.GetInstance().NextGoldRewardTime);
            }
            else
            {
                openBoxAnchor.GetComponent<OpenBox>().ShopItemList(reflctive.rewardInfo, reflctive.Method, Game.GOLD, goldTinPrice, DrawData.GetInstance().NextGoldRewardTime);
            }
        }
        else
        {
            if (reflctive.Method == 1)
            {
                openBoxAnchor.GetComponent<OpenBox>().ShopItemList(reflctive.rewardInfo, reflctive.Method, Game.DIAMOND, diamondOnePrice, DrawData.GetInstance().NextDiamondRewardTime);
            }
            else
            {
                openBoxAnchor.GetComponent<OpenBox>().ShopItemList(reflctive.rewardInfo, reflctive.Method, Game.DIAMOND, diamondTinPrice, DrawData.GetInstance().NextDiamondRewardTime);
            }
        }
    }


    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int cmd = para.CMD;

        switch (cmd)
        {
            case (int)enMessageRouterDefine.MSG_DRAWINFO:
                //刷新界面
                SetUI();
                // SetUI runs before DealDraw so labels are current when the reward box opens; the
                // cast expects every MSG_DRAWINFO message to be a DrawDataReflctive.
                DealDraw((DrawDataReflctive)para);
                break;
        }
    }
}
