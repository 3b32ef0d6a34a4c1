/*
 * Lets the player write a message to a group and send it with the stored group ID, rejecting texts
 * shorter than ten characters.
 */
using CSProtoData;
using UnityEngine;

public class MessageBoard : MonoBehaviour
{
  public UILabel hintLabel;
  public UILabel groupNameLabel;
  public UILabel nameLabel;
  public UISprite iconSprite;
  public UIInput contentInput;

  private string gid;

  void Start()
  {

  }

  void Update()
  {
  }

  public void SetData(string icon, string shortName, string groupName, string name, string gid)
  {
    this.groupNameLabel.text = string.Format("[{0}] {1}", shortName, groupName);
    this.nameLabel.text = name;
    this.iconSprite.spriteName = icon;
    this.contentInput.value = string.Empty;
    // The group ID is kept for SendMsg; SetData also clears any text left from the previous use.
    this.gid = gid;
    this.hintLabel.text = GameLangrage.GetCharactor("1041");
  }

  public void SendMsg()
  {
    MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
    // Length counts UTF-16 characters, so nine characters are rejected and ten are sent; the panel
    // stays open on rejection.
    if (this.contentInput.value.Length < 10)
    {
      Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1042"), 10));
    }
    else
    {
      GameServerNetProcess.GetInstance().SendSendGuildMessageRequest(this.gid, this.contentInput.value);
      this.gameObject.SetActive(false);
    }
  }

  public void Close()
  {
    MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
    this.gameObject.SetActive(false);
  }
}
