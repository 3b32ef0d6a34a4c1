/*
 * Fills the command-center panel from GroupFightData's building info and turns its buttons into
 * protocol commands; SetData must be called by the owner to refresh the labels, since nothing in
 * this class calls it. Close, Garrison, Contribute and Repire each play a sound, write a CMD
 * number into the shared Game.gameReflective object and broadcast it through
 * ProtocolMessage.Notice, so the registered listeners decide what each command does. Garrison and
 * Repire refuse to send while the own group's fightEndingTime is positive.
 */
using UnityEngine;

/// <summary>
/// 指挥中心界面
/// </summary>
public class CommandCenterAnchorUI : MonoBehaviour {
    // 等级
    public UILabel levelLabel;
    public UILabel fireLabel;
    public UILabel dfsLabel;
    public UILabel critRateLabel;
    public UIProgressBar hpProgressBar;
    public UILabel hplabel;
    public UIProgressBar expProgressBar;
    public UILabel expLabel;
    public UILabel critRateNameLabel;
    
    void Start () {
        critRateNameLabel.text = GameLangrage.GetCharactor("305") + ":";
    }
	
	void Update () {
	
	}

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayCancelAudio();
        Game.GetInstance().gameReflective.CMD = 20003;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData()
    {
        GroupBuildingInfo groupBuildingInfo = GroupFightData.GetInstance().GetGroupBuildingInfo();
        // Without building info nothing changes, so the panel keeps what it showed before. Bonus
        // values follow the colour tag, e.g. atk 500 with addAtk 50 reads "500 (+50)". Rates are
        // stored as fractions and multiplied by 100, so critialRate 0.15 with addCritialRate 0.05
        // shows "15% (+5%)".
        if (groupBuildingInfo != null)
        {
            // 等级
            levelLabel.text = string.Format("{0}/{1}", groupBuildingInfo.cityLv, Game.MAXGROUPLEVEL);

            // 火力值
            fireLabel.text = string.Format("{0}[5FF9E6] (+{1})", groupBuildingInfo.atk, groupBuildingInfo.addAtk);

            // 防御值
            dfsLabel.text = string.Format("{0}[5FF9E6] (+{1})", groupBuildingInfo.dfs, groupBuildingInfo.addDfs);

            // 暴击值
            critRateLabel.text = string.Format("{0}%[5FF9E6] (+{1}%)", groupBuildingInfo.critialRate * 100, groupBuildingInfo.addCritialRate * 100);

            // 血量
            hplabel.text = string.Format("{0}/{1}", groupBuildingInfo.Hp, groupBuildingInfo.maxHp);
            // The cast to float avoids integer division; Hp 300 of maxHp 1200 gives a bar value of
            // 0.25.
            hpProgressBar.value = groupBuildingInfo.Hp / (float)groupBuildingInfo.maxHp;

            // 经验值
            if (groupBuildingInfo.cityLv >= Game.MAXGROUPLEVEL)
            {
                // At or above the level cap the exp numbers are ignored and the bar is shown full.
                expLabel.text = "Max";
                expProgressBar.value = 1;
            }
            else
            {
                expLabel.text = string.Format("{0}/{1}", groupBuildingInfo.cityCurrExp, groupBuildingInfo.cityAllExp);
                expProgressBar.value = groupBuildingInfo.cityCurrExp / (float)groupBuildingInfo.cityAllExp;
            }
        }
    }

    /// <summary>
    /// 驻军
    /// </summary>
    public void Garrison()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
        // The confirm sound has already played, so a refused request still sounds; a positive
        // fightEndingTime only shows the message and sends nothing.
        if (GroupFightData.GetInstance().OwnGroupBaseinfo.fightEndingTime > 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1103"));
            return;
        }
        Game.GetInstance().gameReflective.CMD = 20010;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// 贡献
    /// </summary>
    public void Contribute()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
        Game.GetInstance().gameReflective.CMD = 20007;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// 修复
    /// </summary>
    public void Repire()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
        // Same guard as Garrison, with its own message key.
        if (GroupFightData.GetInstance().OwnGroupBaseinfo.fightEndingTime > 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1104"));
            return;
        }
        Game.GetInstance().gameReflective.CMD = 20004;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// 显示开发说明
    /// </summary>
    public void ShowExplain()
    {
        MainUI.GetInstance().groupFightSceneUI.ShowExplain(5);
    }
}
