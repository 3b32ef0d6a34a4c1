/*
 * Drives a menu panel with several entries, two of which open only from a player level read with
 * Table.GetFuncOpenTableData (ids 5 and 6). Start reads both levels, shows a lock sprite with the
 * required level for each entry the player has not reached, and sets the two reward hint texts.
 * UpdateUI repeats the lock check later. The click handlers play the confirm sound, then send a
 * server request, ask the main scene to open another panel, or show a message naming the required
 * level.
 */
using UnityEngine;


public class ZhanChang : MonoBehaviour, ISystemInterfaceUI
{
    public UIPanel panel;

    public UIGrid grid;
    //背景
    public UITexture BKTexture;

    //爬塔功能开启等级
    private int pataOpenLevel;

    //爬塔功能等级提示
    public GameObject pataOpenLevelSprite;

    public UILabel pataOpenLevelText;

    //底抗前线功能
    public GameObject diKangQianXian;

    //竞技场功能
    public GameObject jinjiSprite;

    //竞技场等级提示
    public UILabel jinjiOpenLevelText;

    //竞技场开启等级
    private int jinJiOpenLevel;

    //爬塔挑战奖励提示
    public UILabel pataAwardHintLabel;

    public UILabel jinjiAwardHintLabel;

    public GameObject diKangQianXianRuleTexture;

    public TweenScale diKangQianXianRuleTS;


    private string systemName;

    public string SystemName
    {
        get
        {
            return systemName;
        }

        set
        {
            systemName = value;
        }
    }


    // Use this for initialization
    void Start()
    {
        Common.AdjustScreenAspect(this.transform);

        systemName = GameLangrage.GetCharactor("435");

        SetBKTextureAspect();

        // UpdateUI and the click handlers depend on Start having filled both open levels; before
        // that both are 0 and every lock would be hidden.
        pataOpenLevel = Table.GetFuncOpenTableData(5);
        jinJiOpenLevel = Table.GetFuncOpenTableData(6);
        //判断爬塔开启
        if (GameData.GetInstance().Level < pataOpenLevel)
        {
            this.pataOpenLevelSprite.SetActive(true);
            this.pataOpenLevelText.text = string.Format(GameLangrage.GetCharactor("671"), pataOpenLevel.ToString());
        }
        else
        {
            this.pataOpenLevelSprite.SetActive(false);
        }
        //判断竞技场开启
        if (GameData.GetInstance().Level < jinJiOpenLevel)
        {
            this.jinjiSprite.SetActive(true);
            this.jinjiOpenLevelText.text = string.Format(GameLangrage.GetCharactor("671"), jinJiOpenLevel.ToString());
        }
        else
        {
            this.jinjiSprite.SetActive(false);
        }

        // Both hints are set once here, and UpdateUI does not touch them.
        pataAwardHintLabel.text = string.Format(GameLangrage.GetCharactor("667"), GameLangrage.GetCharactor("478"));
        jinjiAwardHintLabel.text = string.Format(GameLangrage.GetCharactor("667"), GameLangrage.GetCharactor("1016"));
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SetBKTextureAspect()
    {
        // The Screen.height and Screen.width factors cancel, so the height comes to 720 divided by
        // the aspect from Common.GetScreenAspect and the width to about 1280, both rounded up.
        // Example: an aspect of 1.5 gives a height of 480.
        float screenAspect = Common.GetScreenAspect();
        if (((float)Screen.width / (float)Screen.height) < 1.5f)
        {
            this.BKTexture.height = Mathf.CeilToInt((720f / (float)Screen.height) * Screen.height / screenAspect);
            this.BKTexture.width = Mathf.CeilToInt((1280f / (float)Screen.width) * Screen.width);
        }
        else
        {
            this.BKTexture.height = Mathf.CeilToInt((720f / (float)Screen.height) * Screen.height / screenAspect);
            this.BKTexture.width = Mathf.CeilToInt((1280f / (float)Screen.width) * Screen.width);
        }
    }


    /// <summary>
    /// 刷新显示
    /// </summary>
    public void UpdateUI()
    {
        //判断爬塔开启
        if (GameData.GetInstance().Level < pataOpenLevel)
        {
            // Repeats Start's check with the open levels read there, so a level gained since then
            // hides the lock.
            this.pataOpenLevelSprite.SetActive(true);
            this.pataOpenLevelText.text = string.Format(GameLangrage.GetCharactor("671"), pataOpenLevel.ToString());
        }
        else
        {
            this.pataOpenLevelSprite.SetActive(false);
        }
        //判断竞技场开启
        if (GameData.GetInstance().Level < jinJiOpenLevel)
        {
            this.jinjiSprite.SetActive(true);
            this.jinjiOpenLevelText.text = string.Format(GameLangrage.GetCharactor("671"), jinJiOpenLevel.ToString());
        }
        else
        {
            this.jinjiSprite.SetActive(false);
        }
    }
    #region UI响应事件

    public void OpenPaTaPanel()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (GameData.GetInstance().Level >= pataOpenLevel)
        {
            // The connect UI appears before the request goes out. The level check matches the lock
            // sprite, e.g. level 9 against an open level of 10 gets the message with 10.
            Common.ShowConnectUI();
            GameServerNetProcess.GetInstance().SendResistInfoRequest();
        }
        else
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), pataOpenLevel));
        }
    }

    public void OpenJinjiPanel()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 
        if (GameData.GetInstance().Level >= jinJiOpenLevel)
        {
            GameServerNetProcess.GetInstance().SendGrabFlagAdversariesRequest();
            // Hides this panel right after sending, without the connect UI that the other two
            // server requests show.
            this.gameObject.SetActive(false);
        }
        else
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), jinJiOpenLevel));
        }
    }

    /// <summary>
    /// This entry has no level check.
    /// </summary>
    public void OpenDaysPanel()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 
        Common.ShowConnectUI();
        GameServerNetProcess.GetInstance().SendGetTransportInfoRequest();
    }

    public void OpenMorePlayModelPanel()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        MainUI.GetInstance().mainScene.OpenMorePlayModelAnchor();
    }

    #endregion
    public void ShowDiKangQianXianRule()
    {
        diKangQianXianRuleTexture.SetActive(true);
    }

    public void UnShowDiKangQianXianRule()
    {
        // Rewinds and re-enables the scale tween before hiding, so the next ShowDiKangQianXianRule
        // plays it from the start.
        diKangQianXianRuleTS.ResetToBeginning();
        diKangQianXianRuleTS.enabled = true;
        diKangQianXianRuleTexture.SetActive(false);
    }
}
