/*
 * Shows the sign-up panel for the player's group. SetData fills in the group name, the leader and
 * the remaining sign-up time. Update keeps that countdown running each frame, and Sign sends the
 * enrollment request. Start registers UpdateProtocol with ProtocolMessage, so a reply carrying the
 * sign-up return command shows a message and hides the panel.
 */
using UnityEngine;
using CSProtoData;

public class GroupFightSignAnchor : MonoBehaviour
{
  private const int SignGuildRobWarRetCmd = 803;

  public UILabel groupNameLabel;
  public UILabel leaderNameLabel;
  public UILabel signTimeLabel;
  public UILabel groupNameValueLabel;
  public UILabel leaderNameValueLabel;
  public UILabel signTimeValueLabel;
  public UISprite bk;
  public GameObject signBtn;

  void Start()
  {
    Common.AdjustScreenAspect(this.transform);
    this.SetBKTextureAspect();
    // UpdateProtocol ignores every command except the sign-up return.
    ProtocolMessage.GetInstance().Register(this.gameObject, new ProtocolMessage.UpdateProtocol(this.UpdateProtocol));
  }

  void Update()
  {
    // Remaining time in whole seconds; integer division truncates, so 90,900 ms left becomes 90.
    long serverTime = (GroupFightData.GetInstance().signEndTime - GroupFightData.GetInstance().CurrServerMiliTime) / 1000;

    if (serverTime <= 0)
    {
      // Past the deadline only the button is disabled; the time label keeps the last text it was
      // given.
      Common.EnableUIButton(this.signBtn, false);
    }
    else
    {
      this.signTimeValueLabel.text = string.Format("{0}: [FFC300]{1}", GameLangrage.GetCharactor("1091"), Common.GetTimeFormat(serverTime, true));
    }
  }

  public void SetData()
  {
    // Reads partyDetailInfo.infoGroup directly, so the group detail must already be loaded before
    // this is called.
    this.groupNameValueLabel.text = string.Format("{0}: [00E9FF][{1}] {2}", GameLangrage.GetCharactor("567"), ArmyGroupData.GetInstance().partyDetailInfo.infoGroup.contractionName,
      ArmyGroupData.GetInstance().partyDetailInfo.infoGroup.name);

    this.leaderNameValueLabel.text = string.Format("{0}: [00E9FF]{1}", GameLangrage.GetCharactor("568"),
      ArmyGroupData.GetInstance().partyDetailInfo.infoGroup.leaderName);

    this.signTimeValueLabel.text = string.Format("{0}: [FFC300]{1}", GameLangrage.GetCharactor("1091"),
      Common.GetTimeFormat((GroupFightData.GetInstance().signEndTime - GroupFightData.GetInstance().CurrServerMiliTime) / 1000, true));
  }

  public void Close()
  {
    AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
    this.gameObject.SetActive(false);
  }

  public void Sign()
  {
    AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
    Common.ShowConnectUI(true);
    GameServerNetProcess.GetInstance().SendGVGEnrollRequest();
  }

  private void SetBKTextureAspect()
  {
    float aspect = Common.GetScreenAspect();

    if (((float)Screen.width / (float)Screen.height) < 1.5f)
    {
      // Multiplying by Screen.height cancels the division, so the height comes out at about 720
      // divided by the screen aspect, rounded up, and the width at about 1280; an aspect of 1.6
      // gives 450 by 1280.
      this.bk.height = Mathf.CeilToInt(720f / ((float)Screen.height) * Screen.height / aspect);
      this.bk.width = Mathf.CeilToInt(1280f / ((float)Screen.width) * Screen.width);
    }
    else
    {
      this.bk.height = Mathf.CeilToInt(720f / ((float)Screen.height) * Screen.height / aspect);
      this.bk.width = Mathf.CeilToInt(1280f / ((float)Screen.width) * Screen.width);
    }
  }

  public void UpdateProtocol(IMessageReflectiveParaInterface para)
  {
    int cmd = para.CMD;

    switch (cmd)
    {
      // Handles the one command this panel waits for: shows the confirmation text and hides the
      // panel.
      case SignGuildRobWarRetCmd:
        Message.ShowMessage(GameLangrage.GetCharactor("1092"));
        this.gameObject.SetActive(false);
        break;
    }
  }
}
