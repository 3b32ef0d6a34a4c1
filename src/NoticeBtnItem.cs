/*
 * Button for one notice; it keeps the notice id and shows its tag as the label.
 */
using UnityEngine;

public class NoticeBtnItem : MonoBehaviour
{
    public UILabel nameLabel;
    private int id;
    public int Id
    {
        get { return id; }
        set { id = value; }
    }



    public void ShowItem(NoticeDataItem itemNotice)
    {
        Id = itemNotice.id;
        nameLabel.text = itemNotice.tag;
    }
}
