/*
 * Fills the daily play panel with the remaining attempts of three modes. Awake sets SystemName
 * from text key 665, OpenUI writes each label from its data singleton, and OpenMorePlayModel
 * passes control to the main scene's more-play anchor.
 */
using UnityEngine;

/// <summary>
/// Daily play modes panel: today's remaining attempts of the escort, rescue and weekly battles.
/// </summary>
public class DaysPlayModelUI : MonoBehaviour, ISystemInterfaceUI
{
    public UILabel transportCountLabel;
    public UILabel crowdCooperationCountLabel;
    public UILabel zhouChangCountLabel;

    public string SystemName { get; set; }

    void Awake()
    {
        SystemName = GameLangrage.GetCharactor("665");
    }

    public void OpenUI()
    {
        // Key 1362 is "今日可挑战次数：{0}/{1}", so RestTime 2 and AllTime 5 show "今日可挑战次数：2/5". The
        // weekly line hard-codes its total of 1.
        transportCountLabel.text = string.Format(GameLangrage.GetCharactor("1362"), TransportData.GetInstance().RestTime, TransportData.GetInstance().AllTime);
        crowdCooperationCountLabel.text = string.Format(GameLangrage.GetCharactor("1362"), CrowdCooperationData.GetInstance().RestTime, CrowdCooperationData.GetInstance().AllTime);
        zhouChangCountLabel.text = string.Format("{0}/1", ZhouChangData.GetInstance().FightCount);
    }

    public void OpenMorePlayModel()
    {
        MainUI.GetInstance().mainScene.OpenMorePlayModelAnchor();
    }
}
