/*
 * Drives the repair panel for the group's building. SetData copies the HP, maximum HP and both
 * repair prices from GroupFightData into the labels and fields. Repire and RepireDiamond use those
 * cached prices to decide whether to send a metal or diamond repair request, so SetData has to run
 * before the buttons are used.
 */
using UnityEngine;

public class RepireAnchorUI : MonoBehaviour
{
    public UILabel durabilityLabel;
    public UIProgressBar durabilityProgressbar;
    public UILabel metalLabel;

    private int metalPrice;
    private int diamondPrice;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// HP and prices use N0 formatting, so 12345 shows as 12,345 under an English culture. The bar
    /// value is HP divided by maximum HP.
    /// </summary>
    public void SetData()
    {
        GroupBuildingInfo guildBuildingInfo = GroupFightData.GetInstance().GetGroupBuildingInfo();
        GroupBuildingInfo.BuildingInfo buildingInfo = guildBuildingInfo.buildingInfoList[0];

        metalLabel.text = guildBuildingInfo.repireMetalPrice.ToString("N0");
        durabilityProgressbar.value = (float)guildBuildingInfo.Hp / (float)guildBuildingInfo.maxHp;
        durabilityLabel.text = string.Format("{0}/{1}", guildBuildingInfo.Hp.ToString("N0"), guildBuildingInfo.maxHp.ToString("N0"));

        metalPrice = guildBuildingInfo.repireMetalPrice;
        diamondPrice = guildBuildingInfo.repireDiamondPrice;
    }

    /// <summary>
    /// A full bar shows a message and sends nothing. Too little metal opens a confirm box that
    /// names RepireDiamond on this object; otherwise a metal repair request is sent.
    /// </summary>
    public void Repire()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();

        if (durabilityProgressbar.value >= 1.0f)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1039"));
        }
        else if (GroupFightData.GetInstance().Metal < metalPrice)
        {
            MessageBox.GetInstance().ShowImageMsgBox(GameObject.Find("UICamera"), "RepireDiamond", gameObject, GameLangrage.GetCharactor("981"), string.Format(GameLangrage.GetCharactor("1062"), diamondPrice), SpeckalMessageBoxType.NULL);
        }
        else
        {
            Common.ShowConnectUI();
            GameServerNetProcess.GetInstance().SendGuildCityFixRequest(false);
        }
    }

    /// <summary>
    /// Opens the recharge box when diamonds fall short of the cached price; otherwise it sends the
    /// diamond repair request.
    /// </summary>
    public void RepireDiamond()
    {
        if (diamondPrice > GameData.GetInstance().Diamond)
        {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
        }
        else
        {
            Common.ShowConnectUI();
            GameServerNetProcess.GetInstance().SendGuildCityFixRequest(true);
        }
    }

    /// <summary>
    /// Instead of hiding itself, the panel sets CMD 20001 on the shared gameReflective and
    /// broadcasts it through ProtocolMessage.
    /// </summary>
    public void Close()
    {
        MainUI.GetInstance().groupFightSceneUI.PlayCancelAudio();
        Game.GetInstance().gameReflective.CMD = 20001;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    public void ShowExplain()
    {
        MainUI.GetInstance().groupFightSceneUI.ShowExplain(9);
    }
}
