/*
 * Shows the four group buildings side by side and opens the donation dialog for one of them.
 * SetData reads GroupFightData's building info and, for list entries 0 to 3, fills the same set of
 * widgets: current and next stat values, exp toward the next level, and level against
 * Game.MAXGROUPLEVEL. The four Contribute handlers activate the shared contributeAnchor and call
 * ContributeAnchorUI.SetData with codes 2 to 5, which that panel maps back to entries 0 to 3.
 * Close broadcasts CMD 20012 through the shared gameReflective instead of hiding the panel itself.
 */
using UnityEngine;

/// <summary>
/// 作战指挥部界面
/// </summary>
public class ContributeBuildingAnchor : MonoBehaviour {

    // 生命值
    public UILabel hpCurrLabel;
    /// <summary>
    /// Each building has the same widget group: current and next value labels, an exp bar and text,
    /// a sprite shown only when a next level exists, and a level bar with "level/max" text.
    /// </summary>
    public UILabel hpNextLabel;
    public UIProgressBar hpProgressbar;
    public UILabel hpValueLabel;
    public GameObject hpSpriteOBJ;
    public UIProgressBar hplevelProgressbar;
    public UILabel hplevelLabel;

    // 火力
    public UILabel atkCurrLabel;
    public UILabel atkNextLabel;
    public UIProgressBar atkProgressbar;
    public UILabel atkValueLabel;
    public GameObject atkSpriteOBJ;
    public UIProgressBar atklevelProgressbar;
    public UILabel atklevelLabel;

    // 防御
    public UILabel dfsCurrLabel;
    public UILabel dfsNextLabel;
    public UIProgressBar dfsProgressbar;
    public UILabel dfsValueLabel;
    public GameObject dfsSpriteOBJ;
    public UIProgressBar dfslevelProgressbar;
    public UILabel dfslevelLabel;

    // 暴击
    public UILabel critCurrLabel;
    public UILabel critNextLabel;
    public UIProgressBar critProgressbar;
    public UILabel critValueLabel;
    public GameObject critSpriteOBJ;
    public UIProgressBar critlevelProgressbar;
    public UILabel critlevelLabel;

    // 贡献按钮
    public GameObject hpContributeBtnOBJ;
    /// <summary>
    /// Buttons disabled through Common.EnableUIButton when their building reaches the level cap.
    /// </summary>
    public GameObject atkContributeBtnOBJ;
    public GameObject dfsContributeBtnOBJ;
    public GameObject critContributeBtnOBJ;

    /// <summary>
    /// Donation dialog shared by all four buttons; it must carry a ContributeAnchorUI component.
    /// </summary>
    public GameObject contributeAnchor;

    void Start () {
    }
	
	void Update () {
	
	}

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData()
    {
        GroupBuildingInfo groupInfo = GroupFightData.GetInstance().GetGroupBuildingInfo();
        // Without building info nothing is updated; the list is indexed 0 to 3 directly, so it
        // must hold at least four entries.
        if (groupInfo != null)
        {
            GroupBuildingInfo.BuildingInfo hpInfo = groupInfo.buildingInfoList[0];
            GroupBuildingInfo.BuildingInfo atkInfo = groupInfo.buildingInfoList[1];
            GroupBuildingInfo.BuildingInfo dfsInfo = groupInfo.buildingInfoList[2];
            GroupBuildingInfo.BuildingInfo critInfo = groupInfo.buildingInfoList[3];

            // 生命值
            if (hpInfo.level >= Game.MAXGROUPLEVEL)
            {
                // At the cap the next-value label and sprite are hidden, the exp bar is full with
                // "Max" and the donate button is disabled; the current value is still shown.
                hpValueLabel.text = "Max";
                hpProgressbar.value = 1;
                // Values are floored before formatting, e.g. 1234.9 becomes 1234 before
                // Common.GetNumberText.
                hpCurrLabel.text = Common.GetNumberText(Mathf.FloorToInt(hpInfo.currValue), true);
                hpNextLabel.gameObject.SetActive(false);
                hpSpriteOBJ.SetActive(false);
                Common.EnableUIButton(hpContributeBtnOBJ, false);
            }
            else
            {
                // The text is the exp needed for the next level, not the exp gained; the bar is
                // their ratio, e.g. currExp 300 of nextExp 1200 gives 0.25.
                hpValueLabel.text = hpInfo.nextExp.ToString("N0");
                hpProgressbar.value = hpInfo.currExp / (float)hpInfo.nextExp;
                hpCurrLabel.text = Common.GetNumberText(Mathf.FloorToInt(hpInfo.currValue), true);
                hpNextLabel.text = Common.GetNumberText(Mathf.FloorToInt(hpInfo.nextValue), true);
                hpNextLabel.gameObject.SetActive(true);
                hpSpriteOBJ.SetActive(true);
            }
            // The level bar runs from 0 to 1 across levels; with a cap of 10, level 4 gives 0.4
            // and the text "4/10".
            hplevelProgressbar.value = hpInfo.level / (float)Game.MAXGROUPLEVEL;
            hplevelLabel.text = hpInfo.level.ToString() + "/" + Game.MAXGROUPLEVEL.ToString();

            // 火力
            if (atkInfo.level >= Game.MAXGROUPLEVEL)
            {
                // Same steps as the hp block, on list entry 1.
                atkValueLabel.text = "Max";
                atkProgressbar.value = 1;
                atkCurrLabel.text = Common.GetNumberText(Mathf.FloorToInt(atkInfo.currValue), true);
                atkNextLabel.gameObject.SetActive(false);
                atkSpriteOBJ.SetActive(false);
                Common.EnableUIButton(atkContributeBtnOBJ, false);
            }
            else
            {
                atkValueLabel.text = atkInfo.nextExp.ToString("N0");
                atkProgressbar.value = atkInfo.currExp / (float)atkInfo.nextExp;
                atkCurrLabel.text = Common.GetNumberText(Mathf.FloorToInt(atkInfo.currValue), true);
                atkNextLabel.text = Common.GetNumberText(Mathf.FloorToInt(atkInfo.nextValue), true);
                atkNextLabel.gameObject.SetActive(true);
                atkSpriteOBJ.SetActive(true);
            }
            atklevelProgressbar.value = atkInfo.level / (float)Game.MAXGROUPLEVEL;
            atklevelLabel.text = atkInfo.level.ToString() + "/" + Game.MAXGROUPLEVEL.ToString();

            // 防御
            if (dfsInfo.level >= Game.MAXGROUPLEVEL)
            {
                // Same steps as the hp block, on list entry 2.
                dfsValueLabel.text = "Max";
                dfsProgressbar.value = 1;
                dfsCurrLabel.text = Common.GetNumberText(Mathf.FloorToInt(dfsInfo.currValue), true);
                dfsNextLabel.gameObject.SetActive(false);
                dfsSpriteOBJ.SetActive(false);
                Common.EnableUIButton(dfsContributeBtnOBJ, false);
            }
            else
            {
                dfsValueLabel.text = dfsInfo.nextExp.ToString("N0");
                dfsProgressbar.value = dfsInfo.currExp / (float)dfsInfo.nextExp;
                dfsCurrLabel.text = Common.GetNumberText(Mathf.FloorToInt(dfsInfo.currValue), true);
                dfsNextLabel.text = Common.GetNumberText(Mathf.FloorToInt(dfsInfo.nextValue), true);
                dfsNextLabel.gameObject.SetActive(true);
                dfsSpriteOBJ.SetActive(true);
            }
            dfslevelProgressbar.value = dfsInfo.level / (float)Game.MAXGROUPLEVEL;
            dfslevelLabel.text = dfsInfo.level.ToString() + "/" + Game.MAXGROUPLEVEL.ToString();

            // 暴击
            if (critInfo.level >= Game.MAXGROUPLEVEL)
            {
                critValueLabel.text = "Max";
                critProgressbar.value = 1;
                // Crit differs only in its value text: fractions are multiplied by 100 and
                // suffixed with "%", e.g. 0.12 shows as "12%", with no flooring or GetNumberText.
                critCurrLabel.text = (critInfo.currValue * 100).ToString() + "%";
                critNextLabel.gameObject.SetActive(false);
                critSpriteOBJ.SetActive(false);
                Common.EnableUIButton(critContributeBtnOBJ, false);
            }
            else
            {
                critValueLabel.text = critInfo.nextExp.ToString("N0");
                critProgressbar.value = critInfo.currExp / (float)critInfo.nextExp;
                critCurrLabel.text = (critInfo.currValue*100).ToString() + "%";
                critNextLabel.text = (critInfo.nextValue * 100).ToString() + "%";
                critNextLabel.gameObject.SetActive(true);
                critSpriteOBJ.SetActive(true);
            }
            critlevelProgressbar.value = critInfo.level / (float)Game.MAXGROUPLEVEL;
            critlevelLabel.text = critInfo.level.ToString() + "/" + Game.MAXGROUPLEVEL.ToString();
        }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayCancelAudio();
        // The panel is not deactivated here; hiding it is left to the listeners for this CMD.
        Game.GetInstance().gameReflective.CMD = 20012;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// 贡献指挥中心
    /// </summary>
    public void ContributeCenter()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
        // The dialog is activated before being filled; its Start, which registers it for protocol
        // notices, only runs later, so the first SetData does not depend on that registration.
        contributeAnchor.SetActive(true);
        // Code 2 makes the dialog read buildingInfoList[0], the same entry as the hp block above.
        contributeAnchor.GetComponent<ContributeAnchorUI>().SetData(2);
    }

    /// <summary>
    /// 贡献哨塔
    /// </summary>
    public void ContributeFire()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
        contributeAnchor.SetActive(true);
        // Code 3 maps to list entry 1, the atk block.
        contributeAnchor.GetComponent<ContributeAnchorUI>().SetData(3);
    }

    /// <summary>
    /// 贡献兵营
    /// </summary>
    public void ContributeCenterDefense()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
        contributeAnchor.SetActive(true);
        // Code 4 maps to list entry 2, the dfs block.
        contributeAnchor.GetComponent<ContributeAnchorUI>().SetData(4);
    }

    /// <summary>
    /// 贡献雷达
    /// </summary>
    public void ContributeRadar()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
        // Fills the dialog before activating it, the reverse of the other three handlers; code 5
        // maps to list entry 3, the crit block.
        contributeAnchor.GetComponent<ContributeAnchorUI>().SetData(5);
        contributeAnchor.SetActive(true);
    }

    /// <summary>
    /// 说明
    /// </summary>
    public void ShowExplain()
    {
        MainUI.GetInstance().groupFightSceneUI.ShowExplain(8);
    }
}
