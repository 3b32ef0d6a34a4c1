/*
 * Shows one message board row: Refresh copies the name, content, relative time and icon from a
 * MessageItem and keeps its pid as Id.
 */
using UnityEngine;
/// <summary>
/// 留言板item
/// </summary>
public class MessageInfoItem : MonoBehaviour
{
    public UILabel namel;
    public UILabel content;
    public UILabel time;
    public UISprite icon;


    private string id;
    public string Id
    {
        get {
            return id;
        }
    }
    public void Refresh(MessageItem iteminfo)
    {
        this.id = iteminfo.pid;
        namel.text= iteminfo.name ;
        content.text = iteminfo.content ;
        // Common formats the stored time as an elapsed-time string.
        time.text = Common.GetAgoTimebefore(iteminfo.time );
        icon.spriteName = iteminfo.icon;

    }

}
