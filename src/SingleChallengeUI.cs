/*
 * Entry screen for single PVP challenges. It shows the remaining fight count, fits the background
 * to the screen, and sends the player either to a PVP battle or to the team hall. Both routes run
 * the same checks, first remaining fights and then the selected team list. When teams are empty or
 * incomplete, they ask through a message box whose buttons call this component's methods by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleChallengeUI : MonoBehaviour, ISystemInterfaceUI
{
    string systemName;
    public UITexture BKTexture;
    public GameObject pvpRuleTexture;
    public TweenScale pvpRuleTS;
    public UILabel fightCountLabel;
    public UIAnchor anchor;

    public GameObject item1;
    public GameObject item2;

	void Start () {
        Common.AdjustScreenAspect(transform);
        systemName = GameLangrage.GetCharactor("658");
        SetBKTextureAspect();
        anchor.container = NGUITools.GetRoot(gameObject);
        anchor.ChangeAnchor();

        // Tips are registered under the names of the two item objects.
        Tips.GetInstance().Register(item1.name);
        Tips.GetInstance().Register(item2.name);
	}
    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }
    void Update()
    {

    }
    public void OpenUI()
    {
        // Fills format 1362 with the remaining NormalMarchFightNumber and the literal 3.
        fightCountLabel.text = string.Format(GameLangrage.GetCharactor("1362"), GameData.GetInstance().NormalMarchFightNumber, 3); 
    }
    void SetBKTextureAspect()
    {
        float mAspect = Common.GetScreenAspect();
        // Screen.width and Screen.height cancel out in these formulas. Up to a 2:1 ratio, the
        // height is about 720 divided by Common.GetScreenAspect(), rounded up, and the width is
        // about 1280; an aspect value of 1.2 gives a height of about 600. Wider screens use a
        // fixed 1280 by 720.
        if (((float)Screen.width / (float)Screen.height) < 1.5f)
        {
            BKTexture.height = Mathf.CeilToInt((720f / Screen.height * Screen.height) / mAspect);
            BKTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        else if (((float)Screen.width / (float)Screen.height) >= 1.5f && ((float)Screen.width / (float)Screen.height) <= 2f)
        {
            BKTexture.height = Mathf.CeilToInt((720f / Screen.height * Screen.height) / mAspect);
            BKTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        else
        {
            BKTexture.height = 720;
            BKTexture.width = 1280;
        }
    }
    public void OpenPVPPanel()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        //如果自己有房间,不允许进入
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }
        //次数判断
        if(GameData.GetInstance().NormalMarchFightNumber<=0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("263"));
            return;
        }
        //出战队伍
        List<string> teams = ArmyListData.GetInstance().GetSelectedPVPArmyList();
        bool isNull = true;//有空队伍
        bool isDeath = true;//有死亡队伍
        // isNull stays true only if every entry is empty or the list is empty. isDeath turns false
        // once any entry is empty. So ["a", ""] asks for confirmation, ["", ""] offers the lineup,
        // and ["a", "b"] goes straight to the fight.
        for (int i = 0; i < teams.Count; i++)
        {
            if (teams[i] != string.Empty)
            {
                isNull = false;
            }
            else if (teams[i] == string.Empty)
            {
                isDeath = false;
            }
        }
        if (isNull)
        {
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "OpenLineUpAnchor", gameObject, GameLangrage.GetCharactor("1372"), null, string.Empty, GameLangrage.GetCharactor("1374"), string.Empty, SpeckalMessageBoxType.NULL);
        }
        else if (!isDeath)
        {
            // These strings name methods on this component that the buttons run, so they must keep
            // matching OpenLineUpAnchor and FightLevel.
            MessageBox.GetInstance().ShowMessageBoxFunc(GameObject.Find("UICamera"), "OpenLineUpAnchor", "FightLevel", gameObject, GameLangrage.GetCharactor("1374"), GameLangrage.GetCharactor("680"), GameLangrage.GetCharactor("1373"));
        }
        else
        {
            FightLevel();
        }
    }
    public void FightLevel()
    {
      // Records PVPPanel as the open panel and SINGLENORMAL as the PVP type, then opens the PVP
      // anchor.
      Game.SetOpenPanel(Game.OpenPanelType.PVPPanel);
      PVPData.GetInstance().SetPVPType(PVPData.PVPTYPE.SINGLENORMAL);
      MainUI.GetInstance().mainScene.OpenPVPAnchor();
    }
    public void OpenLineUpAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        MainUI.GetInstance().mainScene.ShowPVPLineUpAnchor();
    }
    public void ShowPVPPanelRule()
    {
        pvpRuleTexture.SetActive(true);
    }
    public void UnShowPVPPanelRule()
    {
        // Rewinding and re-enabling the scale tween before hiding makes it play from the start the
        // next time the rule texture is shown.
        pvpRuleTS.ResetToBeginning();
        pvpRuleTS.enabled = true;
        pvpRuleTexture.SetActive(false);        
    }
    /// <summary>
    /// 队伍圆桌
    /// </summary>
    public void MakeTeam()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        //次数判断
        if (GameData.GetInstance().NormalMarchFightNumber <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("263"));
            return;
        }
        List<string> teams = ArmyListData.GetInstance().GetSelectedPVPArmyList();
        bool isNull = true;//有空队伍
        bool isDeath = true;//有死亡队伍
        for (int i = 0; i < teams.Count; i++)
        {
            if (teams[i] != string.Empty)
            {
                isNull = false;
            }
            else if (teams[i] == string.Empty)
            {
                isDeath = false;
            }
        }
        if (isNull)
        {
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "OpenLineUpAnchor", gameObject, GameLangrage.GetCharactor("1372"), null, string.Empty, GameLangrage.GetCharactor("1374"), string.Empty, SpeckalMessageBoxType.NULL);
        }
        else if (!isDeath)
        {
            // Confirming runs OpenPVPHall by name, so that method must keep its name.
            MessageBox.GetInstance().ShowMessageBoxFunc(GameObject.Find("UICamera"), "OpenLineUpAnchor", "OpenPVPHall", gameObject, GameLangrage.GetCharactor("1374"), GameLangrage.GetCharactor("1472"), GameLangrage.GetCharactor("1373"));
            
        }
        else
        {
            OpenPVPHall();
        }
    }
    void OpenPVPHall()
    {
        //火拼类型3  房间类型1
        PVPCenterData.GetInstance().SetHallType(3, 1);

        // Only the cached path opens the hall panel here; the first-time path only sends the
        // request.
        if (PVPCenterData.GetInstance().roomInfos == null)
        {
            //首次请求
            GameServerNetProcess.GetInstance().SendHallInfoRequest(0, 1);
        }
        else
        {
            //缓存请求-->更新数据
            MainUI.GetInstance().mainScene.ShowPVPCenterAnchor(3, 1);
        }
    }
}
