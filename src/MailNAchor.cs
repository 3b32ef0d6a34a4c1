/*
 * Drives the mail panel's list, reading and compose views, but never edits mail itself. Buttons
 * call the public methods, which check input, show the connecting overlay and send a request
 * through GameServerNetProcess. The server's reply reaches UpdateProtocol through the
 * ProtocolMessage registration made in Awake, and that method redraws from MailData. Rows are
 * pooled objects named after mail ids, so ReadMail and SelectItem find a row's mail by its name.
 * The delete selection lives in MailData's list and is kept in step with the rows' toggles.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mail panel of the main city: the mailbox (all mail or favourites, newest first), the reading
/// view (MailReadNContent) and the compose view for a player or, for guild officers, the whole
/// guild. Every change goes to the server first; the panel redraws from MailData when the reply
/// is announced.
/// </summary>
public class MailNAchor : MonoBehaviour, ISystemInterfaceUI
{
    /// <summary>
    /// Prefab cloned once for each pooled row; every row needs From, Title, Time, Icon, Readed,
    /// Attach and Select children.
    /// </summary>
    private const string MAILITEMPATH = "Art/UI/Mail/MailItem";

    public GameObject listContainer;
    public GameObject writeContainer;
    public MailReadNContent readContent;
    public UIGrid grid;
    public UIScrollView scrollView;
    public UIPanel panel;
    public GameObject emptyObj;
    public UIToggle selectAllToggle;
    public UIInput recvInput;
    public UIInput titleInput;
    public UIInput contentInput;

    /// <summary>
    /// Handed to AudioManager for every click sound; it stays unset until SetAudioSource is called.
    /// </summary>
    private AudioSource audioSource;
    /// <summary>
    /// Chooses which MailData list RefreshList reads: favourites when true, all mail when false.
    /// </summary>
    private bool showCollect;
    /// <summary>
    /// Set by ShowWriteMessage and read by SendMail to pick the guild request or the single-player
    /// request.
    /// </summary>
    private bool isGroupMail;
    /// <summary>
    /// Row pool: it only grows, and rows beyond the current mail count are hidden rather than
    /// destroyed.
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();

    public string SystemName { get; set; }

    void Awake()
    {
        SystemName = GameLangrage.GetCharactor("47");
        // From here on, mail replies and local notices for this object are routed to
        // UpdateProtocol.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
    }

    public void SetAudioSource(AudioSource source)
    {
        audioSource = source;
    }

    public void ShowSystemMail()
    {
        // Also called after a send succeeds, which leaves the compose view and returns to all
        // mail.
        showCollect = false;
        ShowList();
    }

    public void ShowCollectMail()
    {
        AudioManager.GetInstance().PlayConfirm(audioSource);
        showCollect = true;
        ShowList();
    }

    /// <summary>
    /// Opens the compose view addressed to allmems; for a guild mail the address is the fixed
    /// "whole guild" text and cannot be edited.
    /// </summary>
    public void ShowWriteMessage(string allmems, bool isGroup)
    {
        isGroupMail = isGroup;
        listContainer.SetActive(false);
        readContent.gameObject.SetActive(false);
        writeContainer.SetActive(true);
        recvInput.value = allmems;
        recvInput.enabled = !isGroup;
        titleInput.value = string.Empty;
        contentInput.value = string.Empty;
    }

    public void SendMail()
    {
        AudioManager.GetInstance().PlayConfirm(audioSource);
        string hint = null;
        // Fields are checked in the order receiver, title, content, and a whitespace-only field
        // counts as blank. The first blank field picks the hint key and nothing is sent. Values
        // that pass are sent untrimmed.
        if (recvInput.value.Trim().Length == 0)
        {
            hint = "924";
        }
        else if (titleInput.value.Trim().Length == 0)
        {
            hint = "925";
        }
        else if (contentInput.value.Trim().Length == 0)
        {
            hint = "926";
        }
        if (hint != null)
        {
            Message.ShowMessage(GameLangrage.GetCharactor(hint));
            return;
        }
        Common.ShowConnectUI(true, false);
        if (isGroupMail)
        {
            // A guild mail is addressed by the guild id; the receiver field only has to pass the
            // blank check above.
            GameServerNetProcess.GetInstance().SendMassMailRequest(Game.GetInstance().Gid, contentInput.value, titleInput.value);
        }
        else
        {
            GameServerNetProcess.GetInstance().SendSendMailRequest(recvInput.value, contentInput.value, titleInput.value);
        }
    }

    /// <summary>
    /// Row click: shows the mail and, the first time, tells the server it was read.
    /// </summary>
    public void ReadMail(GameObject item)
    {
        AudioManager.GetInstance().PlayConfirm(audioSource);
        // The row's name is the mail id set in SetItem; this is null if the mail left MailData
        // since the last redraw.
        MailInfo info = MailData.GetInstance().GetItem(item.name);
        if (info == null)
        {
            return;
        }
        readContent.gameObject.SetActive(true);
        readContent.RefreshAchor(info.id);
        // Only unread mail sends the read request; the row's Readed mark changes only when the
        // reply triggers RefreshList.
        if (!info.readed)
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendReadMailRequest(info.id);
        }
    }

    public void CloseReadMail()
    {
        AudioManager.GetInstance().PlayCancel(audioSource);
        readContent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes the open mail from the favourites.
    /// </summary>
    public void CancelCollectMail()
    {
        AudioManager.GetInstance().PlayConfirm(audioSource);
        Common.ShowConnectUI(true, false);
        // Uses the id held by the reading view, so this acts on the mail that is open, not on the
        // ticked rows.
        GameServerNetProcess.GetInstance().SendCancelCollectRequest(readContent.itemID);
    }

    public void SelectAll()
    {
        // The flag goes to MailData first. Then only visible rows are ticked and synced, so hidden
        // pooled rows never add stale ids.
        MailData.GetInstance().SelectAll = selectAllToggle.value;
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].activeSelf)
            {
                GetToggle(itemList[i]).value = selectAllToggle.value;
                SelectItem(itemList[i]);
            }
        }
    }

    /// <summary>
    /// Deletes the ticked mail; mail that still holds attachments asks first (text 991).
    /// </summary>
    public void DeleteMail()
    {
        AudioManager.GetInstance().PlayConfirm(audioSource);
        // The list returned here is the shared delete selection; when it is empty, hint 992 is
        // shown and nothing is sent.
        if (MailData.GetInstance().GetdeldeteList().Count == 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("992"));
            return;
        }
        if (MailData.GetInstance().CanDeleteMail())
        {
            DeleteSelectedMail();
        }
        else
        {
            // The box calls back by the method name "DeleteSelectedMail" on this object, so that
            // method must stay public and keep its name.
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "DeleteSelectedMail", gameObject, GameLangrage.GetCharactor("991"), null);
        }
    }

    public void DeleteSelectedMail()
    {
        Common.ShowConnectUI(true, false);
        // Sends a copy, so RefreshList pruning the shared selection later does not alter the list
        // handed to the request.
        GameServerNetProcess.GetInstance().SendDeleteMailRequest(new List<string>(MailData.GetInstance().GetdeldeteList()));
    }

    public void TakeAllAttachment()
    {
        AudioManager.GetInstance().PlayGetItemAudio(audioSource);
        Common.ShowConnectUI(true, false);
        // The flag true with an empty id is what this panel sends for the take-all request.
        GameServerNetProcess.GetInstance().SendtakeAttachmomentRequest(true, string.Empty);
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            case (int)MessageCmdConstant.S2CSENDMAILRESPONSE:
            case (int)MessageCmdConstant.S2C_SEND_MASS_MAIL_RESPONSE:
                // Text 986 is shown, then ShowSystemMail switches to all mail and clears any
                // selection.
                Message.ShowMessage(GameLangrage.GetCharactor("986"));
                ShowSystemMail();
                break;
            case (int)MessageCmdConstant.S2CDELETEMAILRESPONSE:
                // The flag is set elsewhere and marks a delete started from the reading view. Only
                // then is the reader closed, and the flag is reset so a later delete from the list
                // keeps an open reader.
                if (MailData.GetInstance().IsDeldeteFromRead)
                {
                    MailData.GetInstance().IsDeldeteFromRead = false;
                    readContent.gameObject.SetActive(false);
                }
                // Select-all is unticked because the ticked mail is gone.
                selectAllToggle.value = false;
                RefreshList();
                break;
            case (int)MessageCmdConstant.S2CTAKEATTACHMENTRESPONSE:
                // The open mail is redrawn so its attachment state matches the reply.
                if (readContent.gameObject.activeSelf)
                {
                    readContent.RefreshAchor(readContent.itemID);
                }
                RefreshList();
                break;
            case (int)MessageCmdConstant.S2CMAILLISTRESPONSE:
            case (int)MessageCmdConstant.S2CNEWMAILNOTIFY:
            case (int)MessageCmdConstant.S2CREADMAILRESPONSE:
            case (int)MessageCmdConstant.S2CCOLLECTMAILRESPONSE:
            case (int)MessageCmdConstant.S2CCANCELCOLLECTRESPONSE:
                RefreshList();
                break;
            // A local notice, not a server reply: it only unticks the select-all toggle and leaves
            // the selection list alone.
            case Common.CancleMaillAll:
                selectAllToggle.value = false;
                break;
        }
    }

    private void ShowList()
    {
        writeContainer.SetActive(false);
        readContent.gameObject.SetActive(false);
        listContainer.SetActive(true);
        // Switching lists drops the selection and MailData's select-all state, so ticks do not
        // carry between all mail and favourites.
        MailData.GetInstance().GetdeldeteList().Clear();
        MailData.GetInstance().CancelSellectAll();
        RefreshList();
    }

    /// <summary>
    /// Rows are pooled and named after the mail id; ticked mail keeps its tick across redraws.
    /// </summary>
    private void RefreshList()
    {
        List<MailInfo> mails = showCollect ? MailData.GetInstance().GetCollectItems() : MailData.GetInstance().GetItems();
        // Newest first, because b is compared with a; times 300, 100 and 200 end up as 300, 200,
        // 100.
        mails.Sort(delegate(MailInfo a, MailInfo b) { return b.time.CompareTo(a.time); });
        List<string> selected = MailData.GetInstance().GetdeldeteList();
        // Drops selected ids whose mail no longer exists, for example after a delete reply, so
        // DeleteMail never sends them.
        selected.RemoveAll(delegate(string id) { return MailData.GetInstance().GetItem(id) == null; });
        // Grows the pool to one row per mail. If a clone fails the loop stops, and mail beyond the
        // pool size is then not drawn, because the loop below covers only itemList.
        while (itemList.Count < mails.Count)
        {
            GameObject item = ResourceLoadManage.GetInstance().CloneResource(MAILITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (item == null)
            {
                break;
            }
            item.transform.parent = grid.transform;
            Common.ObjectReSet(item);
            // Listeners are bound only when a row is created; reused rows keep them.
            UIEventListener.Get(item).onClick = ReadMail;
            UIEventListener.Get(GetToggle(item).gameObject).onClick = OnSelectToggle;
            itemList.Add(item);
        }
        for (int i = 0; i < itemList.Count; i++)
        {
            bool show = i < mails.Count;
            itemList[i].SetActive(show);
            if (show)
            {
                SetItem(itemList[i], mails[i], selected.Contains(mails[i].id));
            }
        }
        emptyObj.SetActive(mails.Count == 0);
        // Fill range, grid layout and scroll position are all reset after the rows change, using
        // the mail count.
        Common.SetPanelFillRange(panel, grid, mails.Count, 1, false);
        grid.Reposition();
        scrollView.ResetPosition(true);
    }

    private void SetItem(GameObject item, MailInfo info, bool selected)
    {
        // The row name carries the mail id that ReadMail and SelectItem rely on.
        item.name = info.id;
        string from = info.from;
        string title = info.title;
        // mailType 0 uses the sender and title stored in the mail. A missing table row or a null
        // table title also falls back to them.
        if (info.mailType != 0)
        {
            // System mail takes sender and title from the mail table, as the reading view does.
            MailDataLanguage mailData = Table.GetMailDataLanguage(info.mailType);
            if (mailData != null && mailData.title != null)
            {
                // In Chinese the table text is used as is; in other languages it is a key passed
                // to GetLanguageText.
                bool chinese = GameLangrage.languageType == LanguageType.Chinese;
                from = chinese ? mailData.sender : Table.GetLanguageText(mailData.sender, false);
                title = chinese ? mailData.title : Table.GetLanguageText(mailData.title, false);
            }
        }
        item.transform.Find("From").GetComponent<UILabel>().text = from;
        item.transform.Find("Title").GetComponent<UILabel>().text = title;
        // The stored time is divided by 1000 before ConvertLongDateTime, and only the date part is
        // shown.
        item.transform.Find("Time").GetComponent<UILabel>().text = ActivityData.GetInstance().ConvertLongDateTime(info.time / 1000).ToString("yyyy/MM/dd");
        // Mail without an icon shows the default sprite.
        item.transform.Find("Icon").GetComponent<UISprite>().spriteName = info.icon != null ? info.icon : "systemtouxiang";
        item.transform.Find("Readed").gameObject.SetActive(info.readed);
        item.transform.Find("Attach").gameObject.SetActive(info.rewardInfo != null);
        // The tick is always set from the selection, so a reused row never keeps the tick of the
        // mail it showed before.
        GetToggle(item).value = selected;
    }

    private void OnSelectToggle(GameObject toggle)
    {
        // The toggle is the row's direct "Select" child, so its parent is the row named by mail
        // id.
        SelectItem(toggle.transform.parent.gameObject);
    }

    /// <summary>
    /// Brings the delete selection in line with the row's tick.
    /// </summary>
    private void SelectItem(GameObject item)
    {
        bool select = GetToggle(item).value;
        List<string> selected = MailData.GetInstance().GetdeldeteList();
        // MailData changes only when the tick and the list disagree. A row synced twice, by
        // SelectAll and then by its own click, is therefore neither added twice nor removed twice.
        if (select != selected.Contains(item.name))
        {
            MailData.GetInstance().AddorRemoFromList(select, item.name);
        }
    }

    private UIToggle GetToggle(GameObject item)
    {
        // Transform.Find returns null when the child is missing, which makes GetComponent throw,
        // so every row prefab needs this child.
        return item.transform.Find("Select").GetComponent<UIToggle>();
    }
}
