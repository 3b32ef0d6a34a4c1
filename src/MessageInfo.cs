/*
 * Runs the army group message board: it keeps a pool of row objects under a grid, fills them from
 * ArmyGroupData's message list and sends new messages with a cooldown. Refresh runs when the data
 * layer calls the showMesage hook set in Awake, or when protocol 361 arrives while the board is
 * active. SendMessage blocks further sends until a clock from ClockTimerManager calls
 * ResetStepTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 留言板
/// </summary>
public class MessageInfo : MonoBehaviour,ISystemInterfaceUI
{
    /// <summary>
    /// Resource path of the row prefab that is cloned for each message.
    /// </summary>
    private const string MESSPATH = "Art/UI/ArmyGroup/MessageItem";
    private string systemName ;

    public UIScrollView scroll;
    public UIGrid grid;
    public UIPanel panel;
    public UIScrollBar scrollBar;
    public UIInput inputMessage;
    public UIButton sendBtn;

    private float height;
    private List<GameObject> messageObjList = new List<GameObject>();
    /// <summary>
    /// Cleared when a message is sent and set again only by the cooldown clock.
    /// </summary>
    private bool canInpu = true;
    /// <summary>
    /// Cooldown length added to ClockTimerManager's ServerTime, in whatever unit that time uses.
    /// </summary>
    private long stepTime=300;
    public string SystemName
    {
        get
        {
            return systemName;
        }
        set
        {
            systemName = value;
        }
    }
    void Start()
    {
        Common.AdjustScreenAspect(this.transform);
        // Subscribes this object to server protocol messages so that UpdateProtocol can react to
        // command 361.
        ProtocolMessage.GetInstance().Register(gameObject,new UpdateProtocol(UpdateProtocol));
    }
    private void Awake()
    {
        height = panel.finalClipRegion.w;
        // Hands the data layer a callback so it can trigger a redraw of the board directly.
        ArmyGroupData.GetInstance().showMesage = ShowNewMessage;
        systemName = GameLangrage.GetCharactor("563");
    }
    public  void CreateObj()
    {
        GameObject mess = ResourceLoadManage.GetInstance().CloneResource(MESSPATH, Vector3.zero, Quaternion.identity) as GameObject;
        if (mess != null)
        {
            mess.transform.parent = grid.transform;
            mess.transform.localScale =Vector3.one;
            messageObjList.Add(mess);
        }
    }
    public void ResetOb()
    {
      
        List<MessageItem> info = ArmyGroupData.GetInstance().GetMessageItemList();
        // The pool only grows: for example, 3 rows and 5 messages creates 2 more, while fewer
        // messages leave the existing rows in place.
        if (info.Count >messageObjList.Count)
        {
            for (int i = messageObjList.Count; i < info.Count; i++)
            {
                CreateObj();    
            }
        }
        grid.Reposition();
        scroll.ResetPosition(true);
    }
    /// <summary>
    /// 刷新留言板
    /// </summary>
    public void Refresh()
    {
        ResetOb();
        List<MessageItem> info = ArmyGroupData.GetInstance().GetMessageItemList();
        for (int i = 0; i < info.Count; i++)
        {
            // Row i shows message i, which relies on ResetOb having made at least info.Count rows.
            MessageInfoItem item = messageObjList[i].GetComponent<MessageInfoItem>();
            item.Refresh(info[i]);
            item.gameObject.name = info[i].id;
        }
        Common.SetPanelFillRange(panel, grid, 1, info.Count,false);
        // With more than four messages, the scroll bar is shown and moved to 1 after a 0.1 second
        // delay.
        if (info.Count >4)
        {
            StartCoroutine(UpdateScrollBar(1));
        }
    }
    private IEnumerator UpdateScrollBar(float value)
    {
        yield return new WaitForSeconds(0.1f);
        scrollBar.gameObject.SetActive(true);
        scrollBar.value = value;
    }
    public void ShowNewMessage()
    {
        ResetOb();
        Refresh();
    }
    /// <summary>
    /// 发送留言
    /// </summary>
    public void SendMessage()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (canInpu)
        {
            string ms = inputMessage.value;
            // All spaces are removed, not just trimmed, and the stripped text is what gets sent,
            // so "hi there" becomes "hithere". Text made only of spaces is rejected.
            string newString = ms.Replace(" ", string.Empty);
            if (newString != null && !newString.Equals(string.Empty))
            {
                inputMessage.value = null;
                canInpu = false;
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendTalkOnBBSRequest(newString);
                // The clock calls ResetStepTime after stepTime has passed, which allows sending
                // again.
                ClockTimerManager.GetInstance().CreateClock(ClockTimerManager.GetInstance().ServerTime + stepTime, false,
                    new ClockItem.changeData (ResetStepTime),stepTime,"MessageInfo");
                inputMessage.value = null;
                
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("627"));
            }
        }
        else 
        {
            // During the cooldown the typed text is thrown away and a notice is shown.
            inputMessage.value = null;
           Message.ShowMessage(GameLangrage.GetCharactor("629"));
        }
    }
    private void ResetStepTime(long count)
    {
        canInpu = true;
    }
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int cmd = para.CMD;
        switch (cmd)
        {
            // Only command 361 is handled, and only while this object is active.
            case 361:;//留言板
                if (this.gameObject.activeSelf)
                {
                    Refresh();
                }
                break;
        }
    }
}
