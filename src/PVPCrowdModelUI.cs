/*
 * Mode-selection panel for the PVP crowd modes, here the beach-head entry with its three
 * difficulties. Tapping the background button shows the difficulty buttons and disables its
 * collider. Each difficulty button checks the player's level against the function-open table,
 * stores the panel type, PVP type and difficulty, and asks the server for the mode's info.
 * BeachHeadUI and PVPBeachHeadUI later read the stored BeachHeadData.Diff.
 */
using UnityEngine;
/// <summary>
/// pvp的千军万马模式的脚本
/// </summary>
public class PVPCrowdModelUI : MonoBehaviour,ISystemInterfaceUI
{
    string systemName;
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

    public UITexture BKTexture;
    public UILabel PVPBeachHeadAwardHintLabel;

    public UIButton PVPBeachHeadBKBtn;
    public BoxCollider PVPBeachHeadCollider;

    public GameObject PVPBeachHeadSelectBtnContainer;

    public GameObject pvpRuleTexture;

    public TweenScale pvpRuleTS;

	// Use this for initialization
	void Start () 
    {
        Common.AdjustScreenAspect(transform);
        systemName = GameLangrage.GetCharactor("659");
        SetBKTextureAspect();

        // The third format argument is left empty.
        PVPBeachHeadAwardHintLabel.text = string.Format(GameLangrage.GetCharactor("660"), 
            GameLangrage.GetCharactor("664"), GameLangrage.GetCharactor("479"),string.Empty);
	}

    void SetBKTextureAspect()
    {
        float screenAspect = Common.GetScreenAspect();
        BKTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / screenAspect);
        BKTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
    }

	/// <summary>
	/// The collider is disabled so the background cannot be tapped again while the difficulty
	/// buttons are shown; OpenUI restores it.
	/// </summary>
	public void ShowCrowdCooperationSelectBtnContainer()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        PVPBeachHeadBKBtn.useColor = false;
        PVPBeachHeadSelectBtnContainer.SetActive(true);

        PVPBeachHeadCollider.enabled = false;
    }
	public void OpenUI()
    {
        PVPBeachHeadSelectBtnContainer.SetActive(false);

        PVPBeachHeadCollider.enabled = true;

        PVPBeachHeadBKBtn.UpdateColor(true, true);
    }

    /// <summary>
    /// Easy is difficulty 1. The hard and excellent methods below differ only in the open-type key
    /// and in the values 2 and 3.
    /// </summary>
    public void OpenBeachHeadEasy()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        int openLevel = Table.GetFuncOpenTableData((int)FuncOpenType.BEACHHEADEASY);

         // A level below the table value shows a message with the required level and returns
         // before any state changes.
         if(GameData.GetInstance().Level < openLevel)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), openLevel));
            return;
        }

        Game.SetOpenPanel(Game.OpenPanelType.BeachHead);
        PVPData.GetInstance().SetPVPType(PVPData.PVPTYPE.BEACHHEAD);
        BeachHeadData.GetInstance().Diff = 1;
        Common.ShowConnectUI(true,false);
        // The connect overlay stays up while waiting for the info reply.
        GameServerNetProcess.GetInstance().SendGetMultiDefenceInfoRequest();
    }

    public void OpenBeachHeadHard()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        int openLevel = Table.GetFuncOpenTableData((int)FuncOpenType.BEACHHEADHARD);

         if(GameData.GetInstance().Level < openLevel)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), openLevel));
            return;
        }

        Game.SetOpenPanel(Game.OpenPanelType.BeachHead);
        PVPData.GetInstance().SetPVPType(PVPData.PVPTYPE.BEACHHEAD);
        BeachHeadData.GetInstance().Diff = 2;
        Common.ShowConnectUI(true,false);
        GameServerNetProcess.GetInstance().SendGetMultiDefenceInfoRequest();
    }

    public void OpenBeachHeadExcellent()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        int openLevel = Table.GetFuncOpenTableData((int)FuncOpenType.BEACHHEADEXCELLENT);

        if(GameData.GetInstance().Level < openLevel)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), openLevel));
            return;
        }

        Game.SetOpenPanel(Game.OpenPanelType.BeachHead);
        PVPData.GetInstance().SetPVPType(PVPData.PVPTYPE.BEACHHEAD);
        BeachHeadData.GetInstance().Diff = 3;
        Common.ShowConnectUI(true,false);
        GameServerNetProcess.GetInstance().SendGetMultiDefenceInfoRequest();
    }

    public void ShowBeachHeadRule()
    {
        pvpRuleTexture.SetActive(true);
    }

    public void UnShowBeachHeadRule()
    {
        // The scale tween is rewound and re-enabled so it plays again the next time the rule
        // texture is shown.
        pvpRuleTS.ResetToBeginning();
        pvpRuleTS.enabled = true;
        pvpRuleTexture.SetActive(false);
    }

    public void CloseBeachHead()
    {
        PVPBeachHeadBKBtn.isEnabled = true;
        PVPBeachHeadSelectBtnContainer.SetActive(false);
    }

	// Update is called once per frame
	void Update () 
    {
		
	}
}
