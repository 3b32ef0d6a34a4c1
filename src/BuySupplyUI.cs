/*
 * Runs the same purchase flow as BuyOilUI, but for supply. Buy sends SendBuyResRequest(1) only
 * when ReserveBuySupplyTimes is positive and Diamond covers NextBuySupplyCost. UpdatePanel refills
 * the cost, stock and used/total labels, either from Refresh or from protocol 22. Sounds play
 * through an AudioSource handed in by SetAudioSource, not through the main scene's source, and
 * closing does not touch the main camera.
 */
using System;
using UnityEngine;

public class BuySupplyUI : MonoBehaviour {
    public UILabel buyCount;
    public UILabel costCount;
    public UILabel supplyCount;
	public GameObject bkTexture2;
    /// <summary>
    /// Assigned only by SetAudioSource. Close and Buy play their sounds through it.
    /// </summary>
    private AudioSource audioSource;
    void Start() {
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
        Common.AdjustScreenAspect( transform);
        SetBKTextureAspect();
    }
	
	private void SetBKTextureAspect()
	{
		float MinAspect = Common.GetScreenAspect();

		if(	(float)Screen.width/(float)Screen.height < 1.5f)
		{
			// Sizes the UISprite on bkTexture2, not a UITexture as in BuyOilUI. Both branches give
			// a width of 1280 and a height of ceil(720 / MinAspect).
			bkTexture2.GetComponent<UISprite>().height	=	Mathf.CeilToInt(720.0f/Screen.height * Screen.height/MinAspect);
			bkTexture2.GetComponent<UISprite>().width	=	Mathf.CeilToInt(1280.0f/Screen.width * Screen.width);//1280
		}else{
			bkTexture2.GetComponent<UISprite>().height	=	Mathf.CeilToInt(720.0f/Screen.height * Screen.height/MinAspect);
			bkTexture2.GetComponent<UISprite>().width	=	Mathf.CeilToInt(1280.0f/Screen.width * Screen.width);

		}
	}
	
	public void Close()
	{
		AudioManager.GetInstance().PlayCancel(audioSource);
		gameObject.SetActive(false);
	}
	
	public void SetAudioSource(AudioSource AS)
	{
		audioSource = AS;
	}
	
    public void Buy() {
        AudioManager.GetInstance().PlayConfirm(audioSource);
        // Checks run in order. No purchases left comes first: VIP 8 or higher gets a message,
        // lower levels the VIP box. Next, diamonds below NextBuySupplyCost open the CHONGZHI box.
        // The request is sent only when both pass.
        if (GameData.GetInstance().ReserveBuySupplyTimes <= 0) {
            if (GameData.GetInstance().VipLevel >= 8) {
                Message.ShowMessage(GameLangrage.GetCharactor("248") + GameLangrage.GetCharactor("251"));
            } else {
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.VIP, 1);
            }
        } else if (GameData.GetInstance().Diamond < GameData.GetInstance().NextBuySupplyCost) {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI, 0);
        } else {
            GameServerNetProcess.GetInstance().SendBuyResRequest(1);
        }
    }

    /// <summary>
    /// showBT is not read. The stock shown is GameData.BuySupplyCount.
    /// </summary>
    public void Refresh(bool showBT) {
        UpdatePanel(GameData.GetInstance().BuySupplyCount);
    }

    public void UpdatePanel(int resCount) {
        costCount.text = GameData.GetInstance().NextBuySupplyCost.ToString();
        supplyCount.text = resCount.ToString();
        // Shows used/total: with 1 used and 4 remaining it reads 1/5.
        buyCount.text = GameLangrage.GetCharactor("248") + "（[00b426]" + GameData.GetInstance().BuySupplyTimes.ToString() +
            "/" + (GameData.GetInstance().BuySupplyTimes + GameData.GetInstance().ReserveBuySupplyTimes).ToString() + "[ffffff]）";
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para) {
        int protocol = para.CMD;
        switch (protocol) {
            // Only command 22 is handled. para is cast to GameDataReflctive for its Count, and
            // every other command is ignored.
            case 22:
                UpdatePanel(((GameDataReflctive)para).Count);
                break;
            default:
                break;
        }
    }
}
