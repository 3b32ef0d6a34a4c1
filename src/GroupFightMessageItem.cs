/*
 * Fills one guild message row with the sender's guild short name and name, how long ago the
 * message was sent, the text and the sender icon.
 */
using UnityEngine;

public class GroupFightMessageItem : MonoBehaviour
{

    public UILabel nameLabel;
    public UILabel timeLabel;
    public UILabel contentLabel;
    public UISprite iconSprite;

    void Start() {
		
	}
	
	void Update() {
		
	}

    public void SetData(CSProtoData.GuildMessageInfo guildMessageInfo)
    {

        GroupBaseInfo groupBaseinfo = GroupFightData.GetInstance().GetGroupBaseinfo(guildMessageInfo.sendGid);
        // When the sending guild is not found, nothing is written, so the row keeps its earlier
        // text.
        if (groupBaseinfo != null)
        {
            nameLabel.text = string.Format("[{0}] {1}", groupBaseinfo.contractionName, guildMessageInfo.senderName);
            timeLabel.text = Common.GetAgoTimebefore(guildMessageInfo.sendTime);
            contentLabel.text = guildMessageInfo.msg;
            iconSprite.spriteName = guildMessageInfo.senderIcon;
        }
    }

}
