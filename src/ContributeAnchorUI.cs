/*
 * Donation dialog for one of four group buildings, chosen by a type code from 2 to 5.
 * SetData(type) remembers the type, reads buildingInfoList[type - 2], fills the name, exp bar and
 * both cost and reward rows, and caches the metal and diamond costs and whether the building is at
 * max level. NormalContribute and AdvanceContribute check those cached values against
 * GroupFightData.Metal or GameData.Diamond before sending SendGVGDonateRequest with the stored
 * type and a flag for the advanced kind; the advanced kind goes through a confirm box first. A
 * protocol notice with CMD 806 makes the panel rerun SetData with the same type.
 */
using UnityEngine;

/// <summary>
/// 战斗设施贡献界面
/// </summary>
public class ContributeAnchorUI : MonoBehaviour {

    // 建筑名称
    public UILabel nameLabel;

    // 进度条
    public UIProgressBar expProgressbar;
    public UILabel expValueLabel;

    // 贡献军功值
    public UILabel normalContributeAwardJunGongNumberLabel;
    public UILabel normalContributeMetalNumberLabel;
    public UILabel normalContributeLabel;
    public UILabel advanceContributeAwardJunGongNumberLabel;
    public UILabel advanceContributeDimondNumberLabel;
    public UILabel advanceContributeLabel;

    // 选择的军功值
    private int normalContributionNumber;
    /// <summary>
    /// Costs cached by SetData: metal for the normal donation, diamonds for the advanced one; both
    /// stay 0 until SetData first runs.
    /// </summary>
    private int advanceContributionNumber;

    // 是否满级
    private bool isMax;
     
    // 贡献建筑类型
    private int contributeType;

    void Start () {
        // Registration happens in Start, so a SetData call made right after the panel is activated
        // still runs before this.
        ProtocolMessage.GetInstance().Register(this.gameObject, new UpdateProtocol(UpdateProtocol));
    }
	
	void Update () {
	
	}

    /// <summary>
    /// 普通投石
    /// </summary>
    public void NormalContribute()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
        // isMax is set by SetData when the chosen building's level is at or above
        // Game.MAXGROUPLEVEL; a maxed building rejects the donation with a message and sends
        // nothing.
        if (isMax)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1040"));
        }
        else
        {
            // Only the metal check guards the normal donation; e.g. with 1,000 metal a cost of 800
            // sends the request, a cost of 1,200 only shows message 1038.
            if (GroupFightData.GetInstance().Metal < normalContributionNumber)
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1038"));
            }
            else
            {
                Common.ShowConnectUI(true, false);
                // The second argument is false here and true in SendAdvanceContributeMsg; the
                // connect UI is shown before either request.
                GameServerNetProcess.GetInstance().SendGVGDonateRequest(contributeType, false);
            }
        }
    }

    /// <summary>
    /// 高级投石
    /// </summary>
    public void AdvanceContribute()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
        if (isMax)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1040"));
        }
        else
        {
            if (GameData.GetInstance().Diamond < advanceContributionNumber)
            {
                // Too few diamonds opens the recharge box instead of a text message.
                MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
            }
            else
            {
                // Enough diamonds does not send yet: a confirm box is shown with the cost
                // formatted into text 1063, and this object and the name SendAdvanceContributeMsg
                // are passed to it.
                MessageBox.GetInstance().ShowImageMsgBox(GameObject.Find("UICamera"), "SendAdvanceContributeMsg", this.gameObject, GameLangrage.GetCharactor("980"), string.Format(GameLangrage.GetCharactor("1063"), advanceContributionNumber), SpeckalMessageBoxType.NULL);
            }
        }
    }

    /// <summary>
    /// 发送高级投石信息
    /// </summary>
    public void SendAdvanceContributeMsg()
    {
        // Nothing in this class calls this method; its name is handed as a string to the confirm
        // box in AdvanceContribute.
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendGVGDonateRequest(contributeType, true);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="type">类型</param>
    public void SetData(int type)
    {
        GroupBuildingInfo groupBuildingInfo = GroupFightData.GetInstance().GetGroupBuildingInfo();
        // contributeType is stored even when it matches no branch below, and is reused by every
        // donate request and by UpdateProtocol's refresh.
        contributeType = type;

        // 攻击值
        if (type == 2)
        {
            // The four branches do the same work on different entries: type 2 reads index 0, 3
            // reads 1, 4 reads 2 and 5 reads 3, each with its own name key. A type outside 2 to 5
            // leaves the name, exp, costs and isMax unchanged. GetGroupBuildingInfo must return
            // info whose list covers the chosen index.
            GroupBuildingInfo.BuildingInfo buildInfo = groupBuildingInfo.buildingInfoList[0];
            nameLabel.text = string.Format("{0}: Lv{1}", GameLangrage.GetCharactor("971"), buildInfo.level);
            
            // 经验值
            if (buildInfo.level >= Game.MAXGROUPLEVEL)
            {
                // At the cap the bar is full and reads "Max"; below it the bar is currExp over
                // nextExp as a float, e.g. 450 of 600 gives 0.75 and "450/600".
                expProgressbar.value = 1;
                expValueLabel.text = "Max";
                isMax = true;
            }
            else
            {
                expProgressbar.value = buildInfo.currExp / (float)buildInfo.nextExp;
                expValueLabel.text = string.Format("{0}/{1}", buildInfo.currExp, buildInfo.nextExp);
                isMax = false;
            }

            // 贡献
            normalContributeAwardJunGongNumberLabel.text = buildInfo.normalAwardGGongNumber.ToString("N0");
            // "N0" prints whole numbers with group separators of the current culture, e.g. 12345
            // as "12,345" in English cultures.
            normalContributeMetalNumberLabel.text = buildInfo.contributeMetalNumber.ToString("N0");
            advanceContributeAwardJunGongNumberLabel.text = buildInfo.advanceAwardGGongNumber.ToString("N0");
            advanceContributeDimondNumberLabel.text = buildInfo.contributeDiamondNumber.ToString("N0");
            // These cached costs, not the label texts, are what the donate buttons compare
            // against.
            normalContributionNumber = buildInfo.contributeMetalNumber;
            advanceContributionNumber = buildInfo.contributeDiamondNumber;
        }
        // 火力值
        else if (type == 3)
        {
            GroupBuildingInfo.BuildingInfo buildInfo = groupBuildingInfo.buildingInfoList[1];
            nameLabel.text = string.Format("{0}: Lv{1}", GameLangrage.GetCharactor("972"), buildInfo.level);

            // 经验值
            if (buildInfo.level >= Game.MAXGROUPLEVEL)
            {
                expProgressbar.value = 1;
                expValueLabel.text = "Max";
                isMax = true;
            }
            else
            {
                expProgressbar.value = buildInfo.currExp / (float)buildInfo.nextExp;
                expValueLabel.text = string.Format("{0}/{1}", buildInfo.currExp, buildInfo.nextExp);
                isMax = false;
            }

            normalContributeAwardJunGongNumberLabel.text = buildInfo.normalAwardGGongNumber.ToString("N0");
            normalContributeMetalNumberLabel.text = buildInfo.contributeMetalNumber.ToString("N0");
            advanceContributeAwardJunGongNumberLabel.text = buildInfo.advanceAwardGGongNumber.ToString("N0");
            advanceContributeDimondNumberLabel.text = buildInfo.contributeDiamondNumber.ToString("N0");
            normalContributionNumber = buildInfo.contributeMetalNumber;
            advanceContributionNumber = buildInfo.contributeDiamondNumber;
        }
        // 防御值
        else if (type == 4)
        {
            GroupBuildingInfo.BuildingInfo buildInfo = groupBuildingInfo.buildingInfoList[2];
            nameLabel.text = string.Format("{0}: Lv{1}", GameLangrage.GetCharactor("973"), buildInfo.level);

            // 经验值
            if (buildInfo.level >= Game.MAXGROUPLEVEL)
            {
                expProgressbar.value = 1;
                expValueLabel.text = "Max";
                isMax = true;
            }
            else
            {
                expProgressbar.value = buildInfo.currExp / (float)buildInfo.nextExp;
                expValueLabel.text = string.Format("{0}/{1}", buildInfo.currExp, buildInfo.nextExp);
                isMax = false;
            }

            normalContributeAwardJunGongNumberLabel.text = buildInfo.normalAwardGGongNumber.ToString("N0");
            normalContributeMetalNumberLabel.text = buildInfo.contributeMetalNumber.ToString("N0");
            advanceContributeAwardJunGongNumberLabel.text = buildInfo.advanceAwardGGongNumber.ToString("N0");
            advanceContributeDimondNumberLabel.text = buildInfo.contributeDiamondNumber.ToString("N0");
            normalContributionNumber = buildInfo.contributeMetalNumber;
            advanceContributionNumber = buildInfo.contributeDiamondNumber;
        }
        // 暴击率
        else if (type == 5)
        {
            GroupBuildingInfo.BuildingInfo buildInfo = groupBuildingInfo.buildingInfoList[3];
            nameLabel.text = string.Format("{0}: Lv{1}", GameLangrage.GetCharactor("974"), buildInfo.level);

            // 经验值
            if (buildInfo.level >= Game.MAXGROUPLEVEL)
            {
                expProgressbar.value = 1;
                expValueLabel.text = "Max";
                isMax = true;
            }
            else
            {
                expProgressbar.value = buildInfo.currExp / (float)buildInfo.nextExp;
                expValueLabel.text = string.Format("{0}/{1}", buildInfo.currExp, buildInfo.nextExp);
                isMax = false;
            }
            
            normalContributeAwardJunGongNumberLabel.text = buildInfo.normalAwardGGongNumber.ToString("N0");
            normalContributeMetalNumberLabel.text = buildInfo.contributeMetalNumber.ToString("N0");
            advanceContributeAwardJunGongNumberLabel.text = buildInfo.advanceAwardGGongNumber.ToString("N0");
            advanceContributeDimondNumberLabel.text = buildInfo.contributeDiamondNumber.ToString("N0");
            normalContributionNumber = buildInfo.contributeMetalNumber;
            advanceContributionNumber = buildInfo.contributeDiamondNumber;
        }

        // Both cost captions use the same text key and are set for every type, including ones
        // outside 2 to 5.
        normalContributeLabel.text = GameLangrage.GetCharactor("1102") + ":";
        advanceContributeLabel.text = GameLangrage.GetCharactor("1102") + ":";
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayCancelAudio();
        // Only hides this panel; unlike the command-center and building panels, no protocol notice
        // is sent.
        this.gameObject.SetActive(false);
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int cmd = para.CMD;
        switch (cmd)
        {
            // 806 refreshes with the last type given to SetData; all other commands are ignored.
            case 806:
                SetData(contributeType);
                return;
            default:
                return;
        }
    }
}
