/*
 * Keeps the client-side copy of the player's mailbox and turns server mail responses into updates
 * of it. Each response handler deserializes a protobuf message from the stream. On success it
 * changes the shared Hashtable of MailInfo keyed by mail id, then posts a MailDataReflctive notice
 * carrying the command number through ProtocolMessage, and usually refreshes the red-point notice.
 * On failure it shows the error text looked up from the code table in a message box. The single
 * instance returned by GetInstance also holds the ids the player has picked for deletion and two
 * UI flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using CSProtoData;
using ProtoBuf;
using System.IO;

public class MailData
{
    public delegate void ShowReadMail(string serverId);
    /// <summary>
    /// Created on the first GetInstance call. Every handler works through this one object, so they
    /// all share the same mailbox and deletion selection.
    /// </summary>
    private static MailData mailData;
    /// <summary>
    /// Keys are mail id strings and values are MailInfo objects. Hashtable enumeration does not
    /// follow insertion order, so lists built from it come out in no fixed order.
    /// </summary>
    public Hashtable mailInfoList;
    /// <summary>
    /// One notice object is reused for every mail notice, and handlers overwrite only the fields
    /// they need. ServerId and removeMailList therefore keep values from earlier notices; after a
    /// full list refresh, ServerId still holds the id from the last collect, read or new-mail
    /// notice.
    /// </summary>
    private MailDataReflctive mailDataReflective;
    /// <summary>
    /// Reused for every red-point notice that CheckRedPoint sends.
    /// </summary>
    private MailRedPointReflctive mailRedPointReflctive;
    public ShowReadMail showreadMail = null;

    private bool selectAll = false;
    private bool isDeldeteFromRead = false;
    /// <summary>
    /// Ids the player has ticked for deletion. Duplicates are allowed, and the list is cleared only
    /// after a successful delete response.
    /// </summary>
    private List<string> deleteMailList = new List<string>();

    private MailData()
    {
        mailInfoList = new Hashtable();
        mailDataReflective = new MailDataReflctive();
        mailRedPointReflctive = new MailRedPointReflctive();
    }

    public bool SelectAll
    {
        get { return selectAll; }
        set { selectAll = value; }
    }

    public bool IsDeldeteFromRead
    {
        get { return isDeldeteFromRead; }
        set { isDeldeteFromRead = value; }
    }

    /// <summary>
    /// Creates the instance lazily on the first call; later calls return that same object.
    /// </summary>
    public static MailData GetInstance()
    {
        if(mailData == null)
        {
            mailData = new MailData();
        }

        return mailData;
    }

    /// <summary>
    /// Returns the stored MailInfo itself rather than a copy, so changes to it change the mailbox.
    /// An unknown id gives null.
    /// </summary>
    public MailInfo GetItem(string serverID)
    {
        if(mailInfoList.Contains(serverID))
        {
            return (MailInfo)mailInfoList[serverID];
        }

        return null;
    }

    /// <summary>
    /// Replaces the whole mailbox with the server's list. On failure the stored mails are left as
    /// they were.
    /// </summary>
    public void SetMailDataInfo(int cmd, MemoryStream stream)
    {
        MailListResponse mailListResponse = Serializer.Deserialize<MailListResponse>(stream);

        if(mailListResponse.success)
        {
            // Cleared before rebuilding, so mails missing from the new list disappear.
            mailInfoList.Clear();

            if(mailListResponse.mails != null)
            {
                for(int i = 0; i < mailListResponse.mails.Count; i++)
                {
                    MailInfo mailInfo = new MailInfo();
                    mailInfo.id = mailListResponse.mails[i].id;
                    mailInfo.from = mailListResponse.mails[i].from;
                    mailInfo.title = mailListResponse.mails[i].title;
                    mailInfo.icon = mailListResponse.mails[i].icon;
                    mailInfo.content = mailListResponse.mails[i].content;
                    mailInfo.time = mailListResponse.mails[i].time;
                    mailInfo.partyName = mailListResponse.mails[i].partyName;
                    mailInfo.readed = mailListResponse.mails[i].readed;
                    // Every mail that arrives in a full list is flagged new.
                    mailInfo.isNewMail = true;
                    mailInfo.isCollected = mailListResponse.mails[i].collected;
                    mailInfo.isFromGroup = mailListResponse.mails[i].isPartyMail;
                    mailInfo.mailType = mailListResponse.mails[i].mailType;

                    if(mailListResponse.mails[i].mailArgs != null)
                    {
                        mailInfo.mailArgs = new List<string>();
                        mailInfo.mailArgs.AddRange(mailListResponse.mails[i].mailArgs);
                    }

                    if(mailListResponse.mails[i].attachment != null)
                    {
                        mailInfo.rewardInfo = new RewardInfo();

                        if(mailListResponse.mails[i].attachment.res != null)
                        {
                            for(int j = 0; j < mailListResponse.mails[i].attachment.res.Count; j++)
                            {
                                // MailResItem and RewardItem locals are filled field by field
                                // without new, so each field must be assigned before the Add
                                // compiles. A field added to either type needs an assignment here
                                // and in SetNewMailNotify.
                                MailResItem resItem;
                                resItem.type = mailListResponse.mails[i].attachment.res[j].type;
                                resItem.count = mailListResponse.mails[i].attachment.res[j].count;

                                mailInfo.rewardInfo.resItems.Add(resItem);
                            }
                        }

                        mailInfo.rewardInfo.exp = mailListResponse.mails[i].attachment.exp;

                        if(mailListResponse.mails[i].attachment.items != null)
                        {
                            // items stays null when the attachment has no item list, while
                            // resItems starts as an empty list. CanDeleteMail depends on that
                            // difference.
                            mailInfo.rewardInfo.items = new List<RewardItem>();

                            for(int j = 0; j < mailListResponse.mails[i].attachment.items.Count; j++)
                            {
                                RewardItem item;
                                ItemInfo info;

                                // The item's display name comes from the local item table, not
                                // from the server.
                                Table.GetItemInfo(mailListResponse.mails[i].attachment.items[j].id, out info);
                                item.id = mailListResponse.mails[i].attachment.items[j].id;
                                item.name = info.ItemName;
                                item.type = mailListResponse.mails[i].attachment.items[j].type;
                                item.quality = mailListResponse.mails[i].attachment.items[j].quality;
                                item.icon = mailListResponse.mails[i].attachment.items[j].icon;
                                item.count = mailListResponse.mails[i].attachment.items[j].count;

                                mailInfo.rewardInfo.items.Add(item);
                            }
                        }
                    }

                    // Hashtable.Add throws ArgumentException if the response carries the same id
                    // twice. That stops the loop and skips the notices below.
                    mailInfoList.Add(mailInfo.id, mailInfo);
                }
            }

            // Listeners are notified before the red point is recomputed.
            mailDataReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(mailDataReflective);
            CheckRedPoint();
        }
        else
        {
            // A failure leaves the mailbox untouched and shows the code table's text for the
            // returned info code.
            string message = Table.GetErrorCodeTableData(mailListResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
                string.Empty, null, message);
        }
    }

    public void SetDeleteMailResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        DeleteMailResponse deleteMailResponse = Serializer.Deserialize<DeleteMailResponse>(stream);

        if(deleteMailResponse.success)
        {
            if(deleteMailResponse.mids != null)
            {
                for(int i = 0; i < deleteMailResponse.mids.Count; i++)
                {
                    // Uses the server's mids, not the local selection. Removing an id that is not
                    // stored does nothing.
                    mailInfoList.Remove(deleteMailResponse.mids[i]);
                }
            }

            // The selection is cleared after any successful delete, even for ids the server did
            // not return.
            deleteMailList.Clear();
            CheckRedPoint();

            mailDataReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(mailDataReflective);
        }
        else
        {
            string message = Table.GetErrorCodeTableData(deleteMailResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
                string.Empty, null, message);
        }
    }

    public void SetSendMailResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        SendMailResponse sendMailResponse = Serializer.Deserialize<SendMailResponse>(stream);

        // A successful send changes no stored mail; only the notice is posted.
        if(sendMailResponse.success)
        {
            GameLangrage.GetCharactor("485");

            mailDataReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(mailDataReflective);
        }
        else
        {
            string message = Table.GetErrorCodeTableData(sendMailResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
                string.Empty, null, message);
        }
    }

    public void SetSendMassMailResponse(int cmd , MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        MassMailResponse massMailResponse = Serializer.Deserialize<MassMailResponse>(stream);
        if (massMailResponse.success)
        {
            mailDataReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(mailDataReflective);
        }
        else
        {
            string message = Table.GetErrorCodeTableData(massMailResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
                string.Empty, null, message);
        }
    }

    public void SetCollectMailResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        CollectMailResponse collectMailResponse = Serializer.Deserialize<CollectMailResponse>(stream);

        if(collectMailResponse.success)
        {
            SetChanCollect(collectMailResponse.mid, true);
            // ServerId tells listeners which mail changed.
            mailDataReflective.ServerId = collectMailResponse.mid;
            mailDataReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(mailDataReflective);
        }
        else
        {
            string message = Table.GetErrorCodeTableData(collectMailResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
                string.Empty, null, message);
        }
    }

    public void SetCancelCollectResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        CancelCollectResponse cancelCollectResponse = Serializer.Deserialize<CancelCollectResponse>(stream);

        if(cancelCollectResponse.success)
        {
            SetChanCollect(cancelCollectResponse.mid, false);
            mailDataReflective.ServerId = cancelCollectResponse.mid;
            mailDataReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(mailDataReflective);
        }
        else
        {
            string message = Table.GetErrorCodeTableData(cancelCollectResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
                string.Empty, null, message);
        }
    }

    /// <summary>
    /// Adds an id to, or removes it from, the deletion selection. List.Remove drops only the first
    /// match, so an id added twice needs two removals.
    /// </summary>
    public void AddorRemoFromList(bool isAdd, string id)
    {
        if(isAdd)
        {
            if(deleteMailList != null)
            {
                deleteMailList.Add(id);
            }
        }
        else
        {
            if(deleteMailList != null)
            {
                deleteMailList.Remove(id);
            }
        }
    }

    /// <summary>
    /// Returns false as soon as any selected mail still has a rewardInfo with both lists present.
    /// resItems starts non-null, so in effect a mail whose attachment listed items blocks deletion.
    /// A mail whose attachment was taken (SetTakeAttachment drops rewardInfo), or whose attachment
    /// held only resources, does not. Example: if selection A, B has B still holding two items, the
    /// result is false. An empty selection gives true.
    /// </summary>
    public bool CanDeleteMail()
    {
        for(int i = 0; i < deleteMailList.Count; i++)
        {
            MailInfo mailInfo = GetItem(deleteMailList[i]);

            if(mailInfo != null && mailInfo.rewardInfo != null && mailInfo.rewardInfo.resItems != null && mailInfo.rewardInfo.items != null)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the live list, so changes made by the caller change the selection.
    /// </summary>
    public List<string> GetdeldeteList()
    {
        return deleteMailList;
    }

    /// <summary>
    /// Scans the entries linearly for the key. An unknown id changes nothing.
    /// </summary>
    private void SetChanCollect(string id, bool isCollect)
    {
        foreach(DictionaryEntry item in mailInfoList)
        {
            if(item.Key.Equals(id))
            {
                MailInfo mailInfo = (MailInfo)item.Value;

                mailInfo.isCollected = isCollect;

                mailInfoList[id] = mailInfo;

                break;
            }
        }
    }

    /// <summary>
    /// Builds a new list, so the caller may reorder or shrink it freely, but its elements are the
    /// live stored entries. Their order follows Hashtable enumeration.
    /// </summary>
    public List<MailInfo> GetItems()
    {
        List<MailInfo> list = new List<MailInfo>();

        foreach(DictionaryEntry item in mailInfoList)
        {
            list.Add((MailInfo)item.Value);
        }

        return list;
    }

    /// <summary>
    /// Works like GetItems but keeps only mails flagged collected.
    /// </summary>
    public List<MailInfo> GetCollectItems()
    {
        List<MailInfo> list = new List<MailInfo>();

        foreach (DictionaryEntry item in mailInfoList)
        {
            if(((MailInfo)item.Value).isCollected)
            {
                list.Add((MailInfo)item.Value);
            }
        }

        return list;
    }

    /// <summary>
    /// Applies the server's read flag to a stored mail, changing the object in place. If the id is
    /// not stored, the update is skipped, but the notice and red-point check still run.
    /// </summary>
    public void UpdateData(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ReadMailResponse readMailResponse = Serializer.Deserialize<ReadMailResponse>(stream);

        if(readMailResponse.success)
        {
            if(mailInfoList.ContainsKey(readMailResponse.id))
            {
                ((MailInfo)mailInfoList[readMailResponse.id]).readed = readMailResponse.readed;
            }

            mailDataReflective.CMD = cmd;
            mailDataReflective.ServerId = readMailResponse.id;
            ProtocolMessage.GetInstance().Notice(mailDataReflective);
            CheckRedPoint();
        }
        else
        {
            string message = Table.GetErrorCodeTableData(readMailResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
                string.Empty, null, message);
        }
    }

    public void SetTakeAttachmentResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        TakeAttachmentResponse takeAttachmentResponse = Serializer.Deserialize<TakeAttachmentResponse>(stream);

        if(takeAttachmentResponse.success)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("355"));

            // Each listed mail is rebuilt without its attachment, and the whole id list is sent to
            // listeners as removeMailList.
            for(int i = 0; i < takeAttachmentResponse.mails.Count; i++)
            {
                SetTakeAttachment(takeAttachmentResponse.mails[i]);
                mailDataReflective.ServerId = takeAttachmentResponse.mails[0];
            }

            GameServerNetProcess.GetInstance().SendResRequestMessage();

            mailDataReflective.CMD = cmd;
            mailDataReflective.removeMailList = takeAttachmentResponse.mails;
            ProtocolMessage.GetInstance().Notice(mailDataReflective);
            CheckRedPoint();
        }
    }

    /// <summary>
    /// Replaces a stored mail with a copy that keeps its text and flags but has no rewardInfo, so
    /// it no longer counts as holding an attachment. isNewMail is left at false. The break right
    /// after Remove and Add is required: changing the Hashtable invalidates the foreach enumerator,
    /// and its next step would throw InvalidOperationException.
    /// </summary>
    private void SetTakeAttachment(string id)
    {
        foreach(DictionaryEntry item in mailInfoList)
        {
            if(item.Key.Equals(id))
            {
                MailInfo mailInfo = new MailInfo();
                mailInfo.id = ((MailInfo)item.Value).id;
                mailInfo.from = ((MailInfo)item.Value).from;
                mailInfo.title = ((MailInfo)item.Value).title;
                mailInfo.icon = ((MailInfo)item.Value).icon;
                mailInfo.content = ((MailInfo)item.Value).content;
                mailInfo.time = ((MailInfo)item.Value).time;
                mailInfo.partyName = ((MailInfo)item.Value).partyName;
                mailInfo.readed = ((MailInfo)item.Value).readed;
                mailInfo.isCollected = ((MailInfo)item.Value).isCollected;
                mailInfo.isFromGroup = ((MailInfo)item.Value).isFromGroup;
                mailInfo.mailType = ((MailInfo)item.Value).mailType;

                if(((MailInfo)item.Value).mailArgs != null)
                {
                    mailInfo.mailArgs = new List<string>();
                    mailInfo.mailArgs.AddRange(((MailInfo)item.Value).mailArgs);
                }


                mailInfoList.Remove(id);
                mailInfoList.Add(id, mailInfo);

                break;
            }
        }
    }

    /// <summary>
    /// Adds a mail pushed by the server. If the id is already stored, the stored copy is kept
    /// unchanged, but the message, notice and red-point check still run.
    /// </summary>
    public void SetNewMailNotify(int cmd, MemoryStream stream)
    {
        NewMailNotify newMailNotify = Serializer.Deserialize<NewMailNotify>(stream);

        if(newMailNotify.success)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("437"));

            if(!mailInfoList.ContainsKey(newMailNotify.mail.id))
            {
                MailInfo mailInfo = new MailInfo();
                mailInfo.id = newMailNotify.mail.id;
                mailInfo.from = newMailNotify.mail.from;
                mailInfo.title = newMailNotify.mail.title;
                mailInfo.icon = newMailNotify.mail.icon;
                mailInfo.content = newMailNotify.mail.content;
                mailInfo.time = newMailNotify.mail.time;
                mailInfo.readed = newMailNotify.mail.readed;
                mailInfo.partyName = newMailNotify.mail.partyName;
                mailInfo.isNewMail = true;
                mailInfo.isCollected = newMailNotify.mail.collected;
                mailInfo.isFromGroup = newMailNotify.mail.isPartyMail;
                mailInfo.mailType = newMailNotify.mail.mailType;

                if(newMailNotify.mail.mailArgs != null)
                {
                    mailInfo.mailArgs = new List<string>();
                    mailInfo.mailArgs.AddRange(newMailNotify.mail.mailArgs);
                }

                if(newMailNotify.mail.attachment != null)
                {
                    mailInfo.rewardInfo = new RewardInfo();

                    if(newMailNotify.mail.attachment.res != null)
                    {
                        for(int i = 0; i < newMailNotify.mail.attachment.res.Count; i++)
                        {
                            MailResItem resItem;
                            resItem.type = newMailNotify.mail.attachment.res[i].type;
                            resItem.count = newMailNotify.mail.attachment.res[i].count;

                            mailInfo.rewardInfo.resItems.Add(resItem);
                        }
                    }

                    mailInfo.rewardInfo.exp = newMailNotify.mail.attachment.exp;

                    if(newMailNotify.mail.attachment.items != null)
                    {
                        mailInfo.rewardInfo.items = new List<RewardItem>();

                        for(int i = 0; i < newMailNotify.mail.attachment.items.Count; i++)
                        {
                            RewardItem item;
                            ItemInfo info;

                            Table.GetItemInfo(newMailNotify.mail.attachment.items[i].id, out info);
                            item.id = newMailNotify.mail.attachment.items[i].id;
                            item.name = info.ItemName;
                            item.type = newMailNotify.mail.attachment.items[i].type;
                            item.quality = newMailNotify.mail.attachment.items[i].quality;
                            item.icon = newMailNotify.mail.attachment.items[i].icon;
                            item.count = newMailNotify.mail.attachment.items[i].count;

                            mailInfo.rewardInfo.items.Add(item);
                        }
                    }
                }

                mailInfoList.Add(mailInfo.id, mailInfo);
            }

            mailDataReflective.CMD = cmd;
            mailDataReflective.ServerId = newMailNotify.mail.id;
            ProtocolMessage.GetInstance().Notice(mailDataReflective);
            CheckRedPoint();
        }
        else
        {
            string message = Table.GetErrorCodeTableData(newMailNotify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
                string.Empty, null, message);
        }
    }

    /// <summary>
    /// Clears the select-all flag and posts command 10029 through the shared notice object. That
    /// object still carries the ServerId and removeMailList from earlier notices.
    /// </summary>
    public void CancelSellectAll()
    {
        mailDataReflective.CMD = 10029;
        SelectAll = false;
        ProtocolMessage.GetInstance().Notice(mailDataReflective);
    }

    /// <summary>
    /// Counts mails whose readed flag is false. With three stored mails of which one is unread,
    /// count becomes 1. A null table gives 0.
    /// </summary>
    public void GetUnReaded(out int count)
    {
        count = 0;
        if(mailInfoList != null)
        {
            foreach(DictionaryEntry item in mailInfoList)
            {
                if(!((MailInfo)item.Value).readed)
                    count++;
            }
        }
    }

    /// <summary>
    /// Posts exactly one red-point notice with command 10008. ShowRedPoint is true if any stored
    /// mail is unread and false otherwise, including when the mailbox is empty. The loop returns at
    /// the first unread mail it finds.
    /// </summary>
    public void CheckRedPoint()
    {
        foreach (DictionaryEntry item in mailInfoList)
        {
            if (!((MailInfo)item.Value).readed)
            {
                mailRedPointReflctive.CMD = 10008;
                mailRedPointReflctive.ShowRedPoint = true;
                ProtocolMessage.GetInstance().Notice(mailRedPointReflctive);
                return;
            }
        }

        mailRedPointReflctive.CMD = 10008;
        mailRedPointReflctive.ShowRedPoint = false;
        ProtocolMessage.GetInstance().Notice(mailRedPointReflctive);
    }
}
