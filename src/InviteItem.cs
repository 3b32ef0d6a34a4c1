using UnityEngine;

/// <summary>
/// One row of the room-invitation popup: who invites to which mode, with accept and refuse.
/// </summary>
public class InviteItem : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel modeLabel;

    private string roomId;

    public void SetRoomId(string roomId, string name, string modeName)
    {
        this.roomId = roomId;
        nameLabel.text = name;
        modeLabel.text = modeName;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The reply (case 1310) joins the room and closes the popup.
    /// </summary>
    public void OnAccept()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        GameServerNetProcess.GetInstance().SendReplyInvitationRequest(roomId, 1);
    }

    /// <summary>
    /// A refused invitation is dropped at once; the server reply carries no room for it.
    /// </summary>
    public void OnRefuse()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        GameServerNetProcess.GetInstance().SendReplyInvitationRequest(roomId, 0);
        PVPCenterData.GetInstance().RemoveInvitedMessage(roomId);
        Hide();
    }
}
