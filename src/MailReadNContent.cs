/*
 * Shows one mail in a reading panel and forwards the reader's actions on it to the game server.
 * RefreshAchor looks the mail up in MailData by id and fills the sender, subject, body, time and
 * icon, taken either from the mail itself or from a localized template chosen by mailType. It then
 * lays out the attachments. Attachment rows come from a pool of cloned prefabs in itemList:
 * ResetObj parks every row under tempObj and tops the pool up, and the rows in use are moved into
 * grid. The id stored by RefreshAchor is what DeleteMail, RecMail, CollectMail and GetItems act
 * on, so RefreshAchor must run with a non-empty id before any of them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MailReadNContent : MonoBehaviour
{

    /// <summary>
    /// Offset added to a reward resource type to form the id used for the row's name and icon, e.g.
    /// type 2 becomes 13002.
    /// </summary>
    private const int typeconst = 13000;
    private const string MAILITEM = "Art/UI/Mail/MailExtendItem";
    public UILabel title;
    public UILabel content;
    public UILabel content2;
    public UILabel timeLabel;
    public UILabel fromLabel;
    public UISprite icon;
    public UILabel expre;
    public UIScrollView scrollview;
    public UIGrid grid;
    public UIPanel panel;
    public UIButton buttonObj;
    public UIButton recBtnObj;
    public GameObject tempObj;
    public UIScrollView conScroll;
    public UIGrid conGrid;
    public UIPanel contPanel;

    /// <summary>
    /// Id of the mail on show; it is set only by RefreshAchor and read through itemID by every
    /// action method.
    /// </summary>
    private string itemid;

    /// <summary>
    /// Pool of attachment rows; it only grows, and rows are reused from mail to mail rather than
    /// destroyed.
    /// </summary>
    private List<GameObject> itemList;
    private void Awake()
    {
        itemList = new List<GameObject>();
    }

    public string itemID
    {
        get { return itemid; }
    }


    /// <summary>
    /// Clones count rows, parents them under tempObj and resets them with Common.ObjectReSet; a
    /// clone that comes back null is skipped, so the pool may end up shorter than requested, and a
    /// count of zero or less creates nothing.
    /// </summary>
    public void CreateItem(int count)
    {

        for (int i = 0; i < count; i++)
        {
            GameObject pNew = ResourceLoadManage.GetInstance().CloneResource(MAILITEM, Vector3.zero, Quaternion.identity) as GameObject;

            if (pNew != null)
            {
                pNew.transform.parent = tempObj.gameObject.transform;
                Common.ObjectReSet(pNew);
                itemList.Add(pNew);
            }
        }
    }



    /// <summary>
    /// Moves every pooled row back under tempObj, taking it out of grid, then clones only the
    /// shortfall: with 3 rows pooled, itemCount 5 creates 2, while itemCount 0 or 2 creates none.
    /// </summary>
    public void ResetObj(int itemCount)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].transform.parent = tempObj.transform;
        }

        CreateItem(itemCount - itemList.Count);

    }

    public void RefreshAchor(string id)
    {
        // Pulls the previous mail's rows out of grid first; this runs even when id is empty.
        ResetObj(0);
        // An empty id leaves every label, itemid and both buttons as they were.
        if (!id.Equals(string.Empty))
        {
            itemid = id;
            MailInfo Data = MailData.GetInstance().GetItem(id);
            // A non-zero mailType also serves as the key into the mail language table; the mail's
            // own from, title and content are used for type 0 or when that lookup fails.
            if (Data.mailType == 0)//0为手动发件，1为系统邮件
            {
                // A group mail puts the party name in brackets before the sender, and the title is
                // always given the ffcc00 colour code.
                if (Data.isFromGroup)

                    title.text = "[ffcc00]" + "[" + Data.partyName + "] " + Data.from;
                else
                    title.text = "[ffcc00]" + Data.from;
                content.text = Data.title;
                content2.text = "  " + Data.content + "\n";
                fromLabel.text = Data.from;
            }
            else
            {
                MailDataLanguage mailData = Table.GetMailDataLanguage(Data.mailType);



                // Falls back to the mail's own fields when the table has no entry or the entry has
                // no title.
                if (mailData != null && mailData.title != null)
                {
                    // Chinese uses the table's sender, title and content strings directly; any
                    // other language treats them as keys resolved through Table.GetLanguageText.
                    if (GameLangrage.languageType == LanguageType.Chinese)
                    {
                        if (Data.isFromGroup)

                            title.text = "[ffcc00]" + "[" + Data.partyName + "] " + mailData.sender;
                        else
                            title.text = "[ffcc00]" + mailData.sender;
                        content.text = mailData.title;
                        if (Data.mailArgs != null)
                        {
                            // The content is a string.Format template filled from mailArgs in
                            // order; a placeholder index beyond the argument count makes
                            // string.Format throw FormatException.
                            content2.text = "  " + string.Format(mailData.content, Data.mailArgs.ToArray()) + "\n";
                        }
                        else
                        {
                            // Without mailArgs the template gets the single argument "2", so only
                            // {0} can be filled.
                            string arg = "2";
                            content2.text = "  " + string.Format(mailData.content, arg) + "\n";
                        }
                        fromLabel.text = mailData.sender;
                    }
                    else
                    {
                        string tempName = Table.GetLanguageText(mailData.sender, false);
                        string tempTitle = Table.GetLanguageText(mailData.title, false);
                        string tempContent = Table.GetLanguageText(mailData.content, false);

                        if (Data.isFromGroup)

                            title.text = "[ffcc00]" + "[" + Data.partyName + "] " + tempName;
                        else
                            title.text = "[ffcc00]" + tempName;
                        content.text = tempTitle;
                        if (Data.mailArgs != null)
                        {
                            content2.text = "  " + string.Format(tempContent, Data.mailArgs.ToArray()) + "\n";
                        }
                        else
                        {
                            string arg = "2";
                            content2.text = "  " + string.Format(tempContent, arg) + "\n";
                        }
                        fromLabel.text = tempName;
                    }
                }
                else
                {
                    if (Data.isFromGroup)

                        title.text = "[ffcc00]" + "[" + Data.partyName + "] " + Data.from;
                    else
                        title.text = "[ffcc00]" + Data.from;
                    content.text = Data.title;
                    content2.text = "  " + Data.content + "\n";
                    fromLabel.text = Data.from;
                }

            }

            expre.text = GameLangrage.GetCharactor("353");//有效时间
            // Integer division drops the last three digits of Data.time before ConvertLongDateTime
            // turns it into a DateTime.
            DateTime dataTime = ActivityData.GetInstance().ConvertLongDateTime(Data.time / 1000);
            timeLabel.text = dataTime.Year.ToString("0000") + "/" + dataTime.Month.ToString("00") + "/" + dataTime.Day.ToString("00") + "  " + dataTime.Hour.ToString("00") + ":" + dataTime.Minute.ToString("00") + ":" + dataTime.Second.ToString("00");
            // A mail with an icon shows that sprite and offers the reply button unless its sender
            // equals the player's own NickName; a mail without one gets the systemtouxiang sprite
            // and no reply button.
            if (Data.icon != null)
            {
                if (Data.from.Equals(GameData.GetInstance().NickName))
                {
                    recBtnObj.gameObject.SetActive(false);
                }
                else
                    recBtnObj.gameObject.SetActive(true);
                icon.spriteName = Data.icon;
            }
            else
            {
                recBtnObj.gameObject.SetActive(false);
                icon.spriteName = "systemtouxiang";
            }
            // Resets the body's grid, scroll position and panel fill range for the new text.
            conGrid.Reposition();
            conScroll.ResetPosition(true);
            Common.SetPanelFillRange(contPanel, conGrid, 1, 1, false);
            int resitemCount = 0;
            int itemCount = 0;
            // Without rewardInfo there are no attachment rows and buttonObj is hidden; the pool
            // was already taken out of grid at the top.
            if (Data.rewardInfo != null)
            {

                if (Data.rewardInfo.resItems != null)
                {
                    resitemCount = Data.rewardInfo.resItems.Count;
                }

                if (Data.rewardInfo.items != null)
                {
                    itemCount = Data.rewardInfo.items.Count;
                }
                // Resource rewards take the first resitemCount rows and item rewards the rest: 2
                // resources and 3 items give ResetObj(5), rows 0-1 for resources and rows 2-4 for
                // items.
                ResetObj(itemCount + resitemCount);
                if (Data.rewardInfo.resItems != null || Data.rewardInfo.items != null)
                {
                    if (Data.rewardInfo.resItems != null)
                    {
                        for (int j = 0; j < resitemCount; j++)
                        {
                            // The row name and the id passed to ItemRefresh are both type +
                            // typeconst.
                            itemList[j].name = (Data.rewardInfo.resItems[j].type + typeconst).ToString();
                            itemList[j].GetComponent<MailExtendItem>().ItemRefresh(Data.rewardInfo.resItems[j].count,
                                    Data.rewardInfo.resItems[j].type + typeconst);
                            itemList[j].SetActive(true);
                            itemList[j].transform.localScale = Vector3.one;
                            itemList[j].transform.parent = grid.transform;
                        }
                    }
                    if (Data.rewardInfo.items != null)
                    {
                        for (int i = 0; i < itemCount; i++)
                        {
                            // Offset by resitemCount so item rows follow the resource rows; each
                            // item row is named by the reward id but gets the reward's icon value
                            // for ItemRefresh.
                            GameObject temp = itemList[i + resitemCount];
                            RewardItem RewardItem = Data.rewardInfo.items[i];
                            temp.name = RewardItem.id.ToString();
                            itemList[i + resitemCount].GetComponent<MailExtendItem>().ItemRefresh(Data.rewardInfo.items[i].count, Data.rewardInfo.items[i].icon);
                            itemList[i + resitemCount].SetActive(true);
                            itemList[i + resitemCount].transform.localScale = Vector3.one;
                            itemList[i + resitemCount].transform.parent = grid.transform;
                        }
                    }
                    // A rewardInfo whose lists exist but are empty still hides buttonObj.
                    if (resitemCount + itemCount > 0)
                        buttonObj.gameObject.SetActive(true);
                    else
                        buttonObj.gameObject.SetActive(false);
                    // The panel fill range is sized from the total reward count before grid lays
                    // the rows out.
                    Common.SetPanelFillRange(panel, grid, resitemCount + itemCount, 1, false);
                    grid.Reposition();
                }
                else
                {
                    buttonObj.gameObject.SetActive(false);
                }
            }
            else
            {
                buttonObj.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 删除邮件在阅读界面
    /// </summary>
    public void DeleterMaill()
    {
        // An id of "0" sends nothing; otherwise MailData.IsDeldeteFromRead is set and the
        // connecting UI shown before the current mail goes out as a one-element delete list.
        if (!itemID.Equals("0"))
        {
            MailData.GetInstance().IsDeldeteFromRead = true;
            Common.ShowConnectUI(true,false);
            List<string> delete = new List<string>();
            delete.Add(itemID);
            GameServerNetProcess.GetInstance().SendDeleteMailRequest(delete);
        }
    }
    /// <summary>
    /// 删除邮件
    /// </summary>
    public void DeleteMail()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        MailInfo Data = MailData.GetInstance().GetItem(itemID);
        // Mails carrying rewardInfo ask for confirmation first, and the box is handed the method
        // name "DeleterMaill" with this gameObject as its target, so that string must match the
        // method's name; mails without rewardInfo are deleted at once.
        if (Data.rewardInfo != null)
        {
            string desc = GameLangrage.GetCharactor("991");
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "DeleterMaill", this.gameObject, desc, null);

        }
        else
            DeleterMaill();
    }
    /// <summary>
    /// 回复邮件
    /// </summary>
    public void RecMail()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        MailInfo Data = MailData.GetInstance().GetItem(itemID);
        // The reply screen opens only for mails with an icon or from a group, addressed to
        // Data.from.
        if (Data.icon != null || Data.isFromGroup)
            MainUI.GetInstance().mainScene.OpenRecMail(Data.from, false);
    }

    /// <summary>
    /// 收藏邮件
    /// </summary>
    public void CollectMail()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // An id of "0" sends no request, but the confirm sound has already played.
        if (!itemID.Equals("0"))
        {
			Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendCollectMailRequest(itemID);
        }

    }

    public void GetItems()
    {
        if (!itemID.Equals("0"))
        {
            // The sound plays before the mail is checked; the take-attachment request goes out
            // only when the mail exists and has rewardInfo.
            AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
            MailInfo Data = MailData.GetInstance().GetItem(itemID);
            if (Data != null && Data.rewardInfo!=null)
            {
                Common.ShowConnectUI(true,false);
                GameServerNetProcess.GetInstance().SendtakeAttachmomentRequest(false, itemID);
            }
        } 
    }
}
