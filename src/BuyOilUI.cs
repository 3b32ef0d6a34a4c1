/*
 * Drives a purchase panel for one resource. Start registers UpdateProtocol with ProtocolMessage,
 * fits the panel to the screen and puts MainScene.RT behind it. Buy checks the remaining purchase
 * count and the diamond balance in GameData before it sends a request. UpdatePanel refills the
 * labels, either from Refresh or when protocol 22 arrives.
 */
using System;
using UnityEngine;


public class BuyOilUI : MonoBehaviour {

    public UILabel buyCount;
    public UILabel costCount;
    public UILabel oilCount;
	public UITexture bkTexture;
	public GameObject bkTexture2;

	void Start(){
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
        Common.AdjustScreenAspect( transform);
        // The background shows MainScene.RT. Close checks whether bkTexture is enabled to decide
        // whether to turn the main camera back on.
        bkTexture.mainTexture = MainScene.RT;
        SetBKTextureAspect();
	}
	
	public void Close()
	{
		AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
		gameObject.SetActive(false);
		// The main camera is re-enabled only while the background texture is enabled.
		if(bkTexture.enabled)
		{
			MainUI.GetInstance().mainScene.EnableMainCamera(true);
		}
	}
	
	private void SetBKTextureAspect()
	{
		float MinAspect = Common.GetScreenAspect();
		
		if(	(float)Screen.width/(float)Screen.height < 1.5f)
		{
			// Screen size cancels out, so both branches give a height of ceil(720 / MinAspect) and
			// a width of 1280, up to float rounding. For example, a MinAspect of 0.9 gives a
			// height of 800.
			bkTexture.height	=	Mathf.CeilToInt(720.0f/Screen.height * Screen.height/MinAspect);
			bkTexture.width	=	Mathf.CeilToInt(1280.0f/Screen.width * Screen.width);//1280
		}else{
			bkTexture.height	=	Mathf.CeilToInt(720.0f/Screen.height * Screen.height/MinAspect);
			bkTexture.width	=	Mathf.CeilToInt(1280.0f/Screen.width * Screen.width);

            
		}
	}
    public void Buy() {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // With no purchases left, VIP level 8 or higher gets a message and lower levels get the
        // VIP box. With purchases left, a diamond balance below NextBuyOilCost opens the CHONGZHI
        // box. Only when both checks pass is SendBuyResRequest(5) sent.
        if (GameData.GetInstance().ReserveBuyOilTimes <= 0) {
            if (GameData.GetInstance().VipLevel >= 8) {
                Message.ShowMessage(GameLangrage.GetCharactor("248") + GameLangrage.GetCharactor("251"));
            } else {
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.VIP, 1);
            }
        } else if (GameData.GetInstance().Diamond < GameData.GetInstance().NextBuyOilCost) {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI, 0);
        } else {
            GameServerNetProcess.GetInstance().SendBuyResRequest(5);
        }
    }

    /// <summary>
    /// showBT is not read. The stock count comes from GameData.BuyOilCount.
    /// </summary>
    public void Refresh(bool showBT) {
        UpdatePanel(GameData.GetInstance().BuyOilCount);
    }

    public void UpdatePanel(int count) {
        costCount.text = GameData.GetInstance().NextBuyOilCost.ToString();
        // Shows used/total, where total is used plus remaining: 3 used and 2 left reads 3/5. The
        // bracketed hex codes are NGUI colour tags.
        buyCount.text = GameLangrage.GetCharactor("248") + "（[00b426]" + GameData.GetInstance().BuyOilTimes.ToString() +
           "/" + (GameData.GetInstance().BuyOilTimes + GameData.GetInstance().ReserveBuyOilTimes).ToString() + "[ffffff]）";
        oilCount.text = count.ToString();
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para){
		int protocol = para.CMD;
		switch (protocol)
		{
        case 22:
            UpdatePanel(((GameDataReflctive)para).Count);
			break;
		default:
			break;
		}
	}
}
