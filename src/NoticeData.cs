/*
 * Keeps the bulletin list received from the server and hands it out to callers. SetNoticeData
 * hides the connecting UI, logs the response as JSON, and on success replaces the stored list with
 * one item per bulletin. On failure it leaves the list as it was and shows the error text.
 * GetNotice and GetNoticeList both read from that list.
 */
using UnityEngine;
using CSProtoData;
using ProtoBuf;
using System.IO;
using System.Collections.Generic;
using LitJson;

public class NoticeDataItem
{
    public int id;
    public int type;
    public string tag;
    public string title;
    public string content;
}

public class NoticeData
{
    private List<NoticeDataItem> noticeDataList;

    private static NoticeData noticeData;

    /// <summary>
    /// Starts true; nothing in this class changes it apart from the public setter.
    /// </summary>
    private bool isShowFirst = true;

    public bool IsShowFirst
    {
        get { return isShowFirst; }
        set { isShowFirst = value; }
    }


    private NoticeData()
    {
        noticeDataList = new List<NoticeDataItem>();
    }

    public static NoticeData GetInstance()
    {
        if(noticeData == null)
        {
            noticeData = new NoticeData();
        }

        return noticeData;
    }

    public void SetNoticeData(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        BulletinResponse bulletinResponse = Serializer.Deserialize<BulletinResponse>(stream);
        string str = JsonMapper.ToJson(bulletinResponse);
        Debug.Log(str);
        if(bulletinResponse.success)
        {
            // The list is replaced, not merged; a null bulletin list leaves it empty.
            if(noticeDataList.Count > 0)
            {
                noticeDataList.Clear();
            }

            if(bulletinResponse.bulletins != null)
            {
                for(int i = 0; i < bulletinResponse.bulletins.Count; i ++)
                {
                    SetItem(bulletinResponse.bulletins[i]);
                }
            }
        }
        else
        {
            string message = Table.GetErrorCodeTableData(bulletinResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
                string.Empty, null, message);
        }
    }

    private void SetItem(BulletinInfo info)
    {
        NoticeDataItem item = new NoticeDataItem();
        item.id = info.id;
        item.type = info.type;
        item.tag = info.tag;
        item.title = info.title;
        // The protocol's context field becomes the item's content.
        item.content = info.context;

        this.noticeDataList.Add(item);
    }
   
    public NoticeDataItem GetNotice(string id)
    {
        return this.noticeDataList.Find((NoticeDataItem noticeItem) =>
        {
            // Matches on the decimal text of the id, so "7" finds id 7 but "07" finds nothing;
            // with no match the result is null.
            return id.Equals(noticeItem.id.ToString());
        });
    }

    public List<NoticeDataItem> GetNoticeList()
    {
        // Returns a copy, so callers can change the list without touching the stored one; the
        // items themselves are shared.
        List<NoticeDataItem> list = new List<NoticeDataItem>();
        list.AddRange(noticeDataList);

        return list;
    }
}
