/*
 * Drives the seven-day activity page: a day label, four tab toggles and four task panels, only one
 * of which is visible at a time. nowDay and nowTask1 hold the selected day and tab. Each path
 * reads that day's task for a tab from ActivityData.GetNewSeveDayTask and passes it to
 * SetObjActivite. SetObjActivite hides all panels, syncs the toggles and shows the panel for that
 * tab.
 */
using UnityEngine;

public class SevenDayAnchor : MonoBehaviour 
{
    public GameObject dengluObj;
    public GameObject meiriObj;
    public GameObject dimonBuyObj;
    public GameObject yiyuanObj;
    public UIToggle Day1Btn;
    public UIToggle Day2Btn;
    public UIToggle Day3Btn;
    public UIToggle Day4Btn;
    public UILabel dayLabel;
    /// <summary>
    /// Selected tab, 1 to 4. The one-argument ShowSevenDay and UpdateAnchor keep it when the day
    /// changes.
    /// </summary>
    private int nowTask1 = 1;
    private int nowDay = 1;

    /// <summary>
    /// All four toggles are cleared before one is selected. Any btnPos other than 1, 2 or 3 selects
    /// the fourth.
    /// </summary>
    public void ResetToggle(int btnPos)
    {
        Day1Btn.CancelSelect();
        Day2Btn.CancelSelect();
        Day3Btn.CancelSelect();
        Day4Btn.CancelSelect();
        if (btnPos == 1)
        {
            Day1Btn.value = true;
        }
        else if (btnPos == 2)
        {
            Day2Btn.value = true;
        }
        else if (btnPos == 3)
        {
            Day3Btn.value = true;
        }
        else
        {
            Day4Btn.value = true;
        }
    }

    public void ShowSevenDay(int NowDay, int nowTask)
    {
        // The localized template "1240" is filled with the day number.
        dayLabel.text = string.Format(GameLangrage.GetCharactor("1240"), NowDay);
        nowDay = NowDay;
        nowTask1 = nowTask;
        QiRIWaleInfo info = ActivityData.GetInstance().GetNewSeveDayTask(NowDay, nowTask);
        SetObjActivite(nowTask, info);
    }

    /// <summary>
    /// Keeps the current tab, so changing the day stays on the same task type.
    /// </summary>
    public void ShowSevenDay(int NowDay)
    {
        dayLabel.text = string.Format(GameLangrage.GetCharactor("1240"), NowDay);
        nowDay = NowDay;
        QiRIWaleInfo info = ActivityData.GetInstance().GetNewSeveDayTask(NowDay, nowTask1);
        SetObjActivite(nowTask1, info);
    }
    /// <summary>
    /// As in ResetToggle, any nowTask outside 1 to 3 shows the fourth panel. Only the login panel
    /// receives a day, and it gets the stored nowDay field.
    /// </summary>
    public void SetObjActivite(int nowTask, QiRIWaleInfo info)
    {
        dengluObj.SetActive(false);
        meiriObj.SetActive(false);
        dimonBuyObj.SetActive(false);
        yiyuanObj.SetActive(false);
        ResetToggle(nowTask);
        if (nowTask == 1)
        {
            //登录送豪礼
            dengluObj.SetActive(true);
            dengluObj.GetComponent<DengluFuliItem>().ShowItem(info, nowDay);
            
        }
        else if (nowTask == 2)
        {
            //每日签到
            meiriObj.SetActive(true);
            meiriObj.GetComponent<DayFuliItem>().ShowItem(info);
        }
        else if (nowTask == 3)
        {
           //钻石购买
            dimonBuyObj.SetActive(true);
            dimonBuyObj.GetComponent<DimonBuyItem>().ShowItem(info);
        }
        else
        {
            //一元购买
            yiyuanObj.SetActive(true);
            yiyuanObj.GetComponent<yiYuanFuliItem>().ShowItem(info);
        }
    }

    public void ClickBtn1()
    {
        // Clicking the tab that is already shown does nothing, so nothing is reloaded.
        if (nowTask1 != 1)
        {
            nowTask1 = 1;
            QiRIWaleInfo info = ActivityData.GetInstance().GetNewSeveDayTask(nowDay, 1);
            SetObjActivite(1, info);
        }
    }
    public void ClickBtn2()
    {
        if (nowTask1 != 2)
        {
            nowTask1 = 2;
            QiRIWaleInfo info = ActivityData.GetInstance().GetNewSeveDayTask(nowDay, 2);
            SetObjActivite(2, info);
        }
    }
    public void ClickBtn3()
    {
        if (nowTask1 != 3)
        {
            nowTask1 = 3;
            QiRIWaleInfo info = ActivityData.GetInstance().GetNewSeveDayTask(nowDay, 3);
            SetObjActivite(3, info);
        }
    }
    public void ClickBtn4()
    {
        if (nowTask1 != 4)
        {
            nowTask1 = 4;
            QiRIWaleInfo info = ActivityData.GetInstance().GetNewSeveDayTask(nowDay, 4);
            SetObjActivite(4, info);
        }
    }

    /// <summary>
    /// The parameter hides the nowDay field without updating it. The task is fetched for the given
    /// day, while the login panel still receives the stored day.
    /// </summary>
    public void UpdateAnchor(int nowDay)
    {
        QiRIWaleInfo info = ActivityData.GetInstance().GetNewSeveDayTask(nowDay, nowTask1);
        SetObjActivite(nowTask1, info);
    }

    public void UpdaeGetAllAcnhor(int nowDay)
    {
        // Only the login panel is refreshed, and only while it is visible.
        if (dengluObj.activeSelf)
        {
            dengluObj.GetComponent<DengluFuliItem>().UpdateAllAnchor(nowDay);
        }
    }

}
