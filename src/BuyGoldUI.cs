/*
 * Panel for buying gold with diamonds. Start registers UpdateProtocol with ProtocolMessage, and a
 * reply with command 22 redraws the labels through UpdatePanel. Buy checks the remaining purchase
 * count and the diamond balance before sending the purchase request. SetAudioSource supplies the
 * AudioSource that Close and Buy play their sounds on.
 */
using UnityEngine;
using CSProtoData;
using System;

public class BuyGoldUI : MonoBehaviour
{

    public UILabel buyCount;
    public UILabel costCount;
    public UILabel goldCount;

    public GameObject bkTexture2;

    private AudioSource audioSource;

     void Start()
    {
        ProtocolMessage.GetInstance().Register(this.gameObject, UpdateProtocol);
        Common.AdjustScreenAspect(this.transform);
        SetBKTextureAspect();
    }

     /// <summary>
     /// Height works out to 720 divided by the screen aspect, because the Screen.height factors
     /// cancel; e.g. aspect 1.5 gives 480. Width works out to 1280, and CeilToInt absorbs float
     /// rounding.
     /// </summary>
     private void SetBKTextureAspect()
     {
         float aspect = Common.GetScreenAspect();
         if ((float)Screen.width / (float)Screen.height < 1.5f)
         {
             this.bkTexture2.GetComponent<UISprite>().height = Mathf.CeilToInt((720.0f / Screen.height) * Screen.height / aspect);
             this.bkTexture2.GetComponent<UISprite>().width = Mathf.CeilToInt((1280.0f / Screen.width) * Screen.width);
         }
         else
         {
             this.bkTexture2.GetComponent<UISprite>().height = Mathf.CeilToInt((720.0f / Screen.height) * Screen.height / aspect);
             this.bkTexture2.GetComponent<UISprite>().width = Mathf.CeilToInt((1280.0f / Screen.width) * Screen.width);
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

    /// <summary>
    /// Checks run in this order. With no purchases left, VIP level 8 or above gets a plain message
    /// and lower levels get the VIP box. With purchases left, too few diamonds for NextBuyGoldCost
    /// opens the CHONGZHI box; otherwise the request is sent.
    /// </summary>
    public void Buy()
    {
        AudioManager.GetInstance().PlayConfirm(audioSource);
        if (GameData.GetInstance().ReserveBuyGoldTimes <= 0)
        {
            if (GameData.GetInstance().VipLevel >= 8)
            {
                Message.ShowMessage(GameLangrage.GetCharactor("248") + GameLangrage.GetCharactor("251"));
            }
            else
            {
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.VIP, 1);
            }
        }
        else
        {
            if (GameData.GetInstance().Diamond < GameData.GetInstance().NextBuyGoldCost)
            {
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI, 0);
            }
            else
            {
                GameServerNetProcess.GetInstance().SendBuyResRequest(4);
            }
        }

    }

    /// <summary>
    /// Redraws from GameData's cached BuyGoldCount without waiting for a server reply.
    /// </summary>
    public void Refresh(bool showBT)
    {
        UpdatePanel(GameData.GetInstance().BuyGoldCount);
    }

    public void UpdatePanel(int resCount)
    {
        costCount.text = GameData.GetInstance().NextBuyGoldCost.ToString();
        goldCount.text = resCount.ToString();
        // Shows BuyGoldTimes over the total of BuyGoldTimes plus ReserveBuyGoldTimes; e.g. 3
        // bought with 7 left reads 3/10.
        buyCount.text = GameLangrage.GetCharactor("248") + "（[00b426]" + GameData.GetInstance().BuyGoldTimes.ToString() + "/" + (GameData.GetInstance().BuyGoldTimes + GameData.GetInstance().ReserveBuyGoldTimes).ToString() + "[ffffff]）";
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int iCMD = para.CMD;
        switch (iCMD)
        {
            // Command 22 carries the new count as GameDataReflctive; every other command is
            // ignored.
            case 22:
                UpdatePanel(((GameDataReflctive)para).Count);
                break;
            default:
                break;
        }
    }
}
