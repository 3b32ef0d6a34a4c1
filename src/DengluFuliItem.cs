/*
 * Shows one day of a login welfare page. The page has a login reward with its own claim button,
 * the status of three more tasks for the same day, and a completion reward that unlocks once all
 * four tasks are received. ShowItem takes the login task from the caller and reads the rest from
 * ActivityData by day: GetNewSeveDayTask for task types 2 to 4 and GetAminritem for the completion
 * reward. It stores the day, id, type and completion entry for the button handlers. GetDengluFuli
 * claims the login reward and GetAllFuli the completion reward through GameServerNetProcess, while
 * UpdateAllAnchor refreshes only the completion button.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ionic.Zlib;
using UnityEngine;

public class DengluFuliItem : MonoBehaviour 
{


    public UILabel notice;
    public UILabel finishnotice;
    public UILabel btnLabel1;
    public UILabel btnLabel2;
    public UIButton getBtn1;
    public UIButton getBtn2;
    public UILabel contentLabel;
    public UILabel contentLabel1;
    public UILabel contentLabel2;
    public UILabel contentLabel3;
    /// <summary>
    /// These are set by ShowItem and read by GetDengluFuli and GetAllFuli; they stay 0 until then.
    /// </summary>
    int nowDays;
    int id;
    int type;
    public List<UISprite> dengluList = new List<UISprite>();
    public List<UILabel> dengluLableList = new List<UILabel>();

    public List<UISprite> finishList = new List<UISprite>();
    public List<UILabel> finishLabelList = new List<UILabel>();

    
    QiRIWaleInfo infoTemp = new QiRIWaleInfo();
    /// <summary>
    /// Completion reward entry for the shown day, replaced on each ShowItem. GetAllFuli compares
    /// its id against the current day, so until ShowItem runs this is only the freshly constructed
    /// object.
    /// </summary>
    QiRIWaleInfo aminInfo = new QiRIWaleInfo();
    public int NowDays 
    {
        get { return nowDays; } 
    }
    public int Id 
    {
        get { return id; }
    }
    public int Type
    {
        get { return type; }
    }
	public void ShowItem(QiRIWaleInfo info,int nowDay)
    {
        
        infoTemp = info;
        this.nowDays = nowDay;
        this.id = info.id;
        this.type = info.type;
        notice.text = GameLangrage.GetCharactor("1252");
        // Key 1253 is used as a format string with the day number as its argument.
        finishnotice.text = string.Format(GameLangrage.GetCharactor("1253"), nowDay);
        aminInfo = ActivityData.GetInstance().GetAminritem(nowDay);
        // Login slots are hidden before they are filled, so a reward with fewer entries than the
        // previous one leaves no stale icons.
        for (int i = 0; i < dengluList.Count; i++)
        {
            dengluList[i].gameObject.SetActive(false);
        }
        // Every completion slot is reset before the day's completion reward is filled in.
        for (int i = 0; i < finishList.Count; i++)
        {
            finishList[i].gameObject.SetActive(false);
        }
        // The first status line and the first button both follow the login task. Received shows
        // green 1/1 and disables the button. Otherwise the line turns red 0/1, and the button is
        // enabled only when the task's id equals Actually_day.
        if (info.reveived)
        {
            btnLabel1.text = GameLangrage.GetCharactor("608");
            getBtn1.isEnabled = false;
            // Bracketed hex codes such as [33cc33] and [ff0000] are inline color tags in the label
            // text; the green one marks a task as done and the red one marks it as pending.
            contentLabel.text = GameLangrage.GetCharactor("229") + ":" + GameLangrage.GetCharactor("1278") + "-" + GameLangrage.GetCharactor("1252") + "[33cc33](1/1)";
        }
        else
        {
            contentLabel.text = GameLangrage.GetCharactor("1279") + ":" + GameLangrage.GetCharactor("1278") + "-" + GameLangrage.GetCharactor("1252") + "[ff0000](0/1)";
            if (info.id < ActivityData.GetInstance().Actually_day)
            {
                btnLabel1.text = GameLangrage.GetCharactor("1267");
                getBtn1.isEnabled = false;
            }
            else if (info.id == ActivityData.GetInstance().Actually_day)
            {
                btnLabel1.text = GameLangrage.GetCharactor("233");
                getBtn1.isEnabled = true;
            }
            else
            {
                btnLabel1.text = GameLangrage.GetCharactor("233");
                getBtn1.isEnabled = false;
            }
        }
       
        if (info.reward != null)
        {
            // Resource rewards take the first slots and items follow from index llld onward. For
            // example, 1 resource entry puts the first item in slot 1. dengluList and
            // dengluLableList must be long enough for both lists together.
            int llld = 0;
            if (info.reward.resItems != null && info.reward.resItems.Count > 0)
            {
                llld = info.reward.resItems.Count;
                for (int i = 0; i < info.reward.resItems.Count; i++)
                {
                    string str = "x" + Common.GetNumberText(info.reward.resItems[i].count, true, false);
                    dengluList[i].gameObject.SetActive(true);
                    dengluList[i].spriteName = (13000 + info.reward.resItems[i].type).ToString();
                    dengluList[i].gameObject.name = (41990000 + info.reward.resItems[i].type).ToString();
                    dengluLableList[i].text = str;
                    Tips.GetInstance().Register((41990000 + info.reward.resItems[i].type).ToString());
                }
            }
            if (info.reward.items != null)
            {
                for (int i = 0; i < info.reward.items.Count; i++)
                {
                    dengluList[i + llld].gameObject.SetActive(true);
                    dengluList[i + llld].spriteName = info.reward.items[i].icon.ToString();
                    dengluList[i + llld].gameObject.name = info.reward.items[i].id.ToString();
                    Tips.GetInstance().Register(info.reward.items[i].id.ToString());
                    dengluLableList[i + llld].text = "x" + info.reward.items[i].count.ToString();
                }
            }
           
        }
        
       
        // Task types 2, 3 and 4 for the same day each drive one status line, using the same done
        // or pending pattern as the login line.
        QiRIWaleInfo t2 =  ActivityData.GetInstance().GetNewSeveDayTask(nowDay, 2);
        if (t2.reveived)
        {
            contentLabel1.text = GameLangrage.GetCharactor("229") + ":" + GameLangrage.GetCharactor("1278") + "-" + GameLangrage.GetCharactor("432") + "[33cc33](1/1)"; 
        }
        else
        {
            contentLabel1.text = GameLangrage.GetCharactor("1279") + ":" + GameLangrage.GetCharactor("1278") + "-" + GameLangrage.GetCharactor("432") + "[ff0000](0/1)"; 
        }
        QiRIWaleInfo t3 = ActivityData.GetInstance().GetNewSeveDayTask(nowDay, 3);
        if (t3.reveived)
        {
            contentLabel2.text = GameLangrage.GetCharactor("229") + ":" + GameLangrage.GetCharactor("1278") + "-" + GameLangrage.GetCharactor("1250") + "[33cc33](1/1)"; 
        }
        else
        {
            contentLabel2.text = GameLangrage.GetCharactor("1279") + ":" + GameLangrage.GetCharactor("1278") + "-" + GameLangrage.GetCharactor("1250") + "[ff0000](0/1)"; 
        }
        QiRIWaleInfo t4 = ActivityData.GetInstance().GetNewSeveDayTask(nowDay, 4);
        if (t4.reveived)
        {
            contentLabel3.text = GameLangrage.GetCharactor("229") + ":" + GameLangrage.GetCharactor("1278") + "-" + GameLangrage.GetCharactor("1251") + "[33cc33](1/1)"; 
        }
        else
        {
            contentLabel3.text = GameLangrage.GetCharactor("1279") + ":" + GameLangrage.GetCharactor("1278") + "-" + GameLangrage.GetCharactor("1251") + "[ff0000](0/1)"; 
        }
        // The completion reward uses the same slot layout as the login reward on finishList and
        // finishLabelList, with klm as the offset for items.
        if (aminInfo.reward != null)
        {
            int klm = 0;
            if (aminInfo.reward.resItems != null && aminInfo.reward.resItems.Count > 0)
            {
                klm = aminInfo.reward.resItems.Count;
                for (int i = 0; i < aminInfo.reward.resItems.Count; i++)
                {
                    string str = "x" + Common.GetNumberText(aminInfo.reward.resItems[i].count, true, false);
                    finishList[i].gameObject.SetActive(true);
                    finishList[i].spriteName = (13000 + aminInfo.reward.resItems[i].type).ToString();
                    finishList[i].gameObject.name = (41990000 + aminInfo.reward.resItems[i].type).ToString();
                    finishLabelList[i].text = str;
                    Tips.GetInstance().Register((41990000 + aminInfo.reward.resItems[i].type).ToString());
                }
            }
            if (aminInfo.reward.items != null)
            {
                for (int i = 0; i < aminInfo.reward.items.Count; i++)
                {
                    finishList[i + klm].gameObject.SetActive(true);
                    finishList[i + klm].spriteName = aminInfo.reward.items[i].icon.ToString();
                    finishList[i + klm].gameObject.name = aminInfo.reward.items[i].id.ToString();
                    Tips.GetInstance().Register(aminInfo.reward.items[i].id.ToString());
                    finishLabelList[i + klm].text = "x" + aminInfo.reward.items[i].count.ToString();
                }
            }
            
        }
        // The completion button is decided first by the completion entry's received flag, then by
        // the login task's id against Actually_day. On today's row it is enabled only when the
        // login task and tasks 2 to 4 are all received; otherwise it shows key 1279, disabled.
        if (aminInfo.reveived)
        {
            btnLabel2.text = GameLangrage.GetCharactor("608");
            getBtn2.isEnabled = false;
        }
        else if (info.id < ActivityData.GetInstance().Actually_day)
        {
            btnLabel2.text = GameLangrage.GetCharactor("1267");
            getBtn2.isEnabled = false;
        }
        else if (info.id == ActivityData.GetInstance().Actually_day)
        {
            if (info.reveived && t2.reveived && t3.reveived && t4.reveived)
            {
                btnLabel2.text = GameLangrage.GetCharactor("233");
                getBtn2.isEnabled = true;
            }
            else
            {
                btnLabel2.text = GameLangrage.GetCharactor("1279");
                getBtn2.isEnabled = false;
            }
        }
        else
        {
            btnLabel2.text = GameLangrage.GetCharactor("233");
            getBtn2.isEnabled = false;
        }


       
    }
    public void GetDengluFuli()
    {
        // The sound plays on every press, before any check decides whether a request is sent.
        AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
        if (Id == ActivityData.GetInstance().Actually_day)
        {
            // The task is fetched fresh from ActivityData for today and the stored Type instead of
            // reusing infoTemp. A claim recorded there since ShowItem therefore blocks a second
            // request.
            QiRIWaleInfo info = ActivityData.GetInstance().GetNewSeveDayTask(ActivityData.GetInstance().Actually_day, Type);
            if (!info.reveived)
            {
                Common.ShowConnectUI(true,false);
                GameServerNetProcess.GetInstance().SendReceiveWalfareRequest(Type, Id);
            }
        }
    }
    public void GetAllFuli()
    {
        AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
        // The completion entry must belong to today, and CanGetAiminItem must approve NowDays,
        // before the request carrying the entry's id is sent.
        if (aminInfo.id == ActivityData.GetInstance().Actually_day)
        {
            bool iscan = false;
            iscan = ActivityData.GetInstance().CanGetAiminItem(NowDays);
            if (iscan)
            {
                Common.ShowConnectUI(true,false);
                GameServerNetProcess.GetInstance().SendReceiveAimRewardRequest(aminInfo.id);
            }
        }
    }
	/// <summary>
	/// Re-reads the completion entry for nowDay and sets the second button from its received flag
	/// alone. It skips the day and task checks that ShowItem applies, so an unclaimed entry leaves
	/// the button enabled.
	/// </summary>
	public  void UpdateAllAnchor(int nowDay){
		QiRIWaleInfo info =  ActivityData.GetInstance().GetAminritem(nowDay);
		if (info.reveived)
		{
			btnLabel2.text = GameLangrage.GetCharactor("608");
			getBtn2.isEnabled = false;
		}
		else{
			btnLabel2.text = GameLangrage.GetCharactor("233");
			getBtn2.isEnabled = true;
		}
	}
}
