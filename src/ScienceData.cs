/*
 * Keeps the client-side copy of the player's research state as a lazily created singleton and
 * applies server responses to it. Each Set...Response handler deserializes a protobuf message from
 * the stream. It then updates ScienceSkillItemList, which holds one entry per research id with its
 * level, development flag and end time, and scienceDivIngList, which holds the ids in development.
 * Next it starts or moves a GameTimerManager timer named by the id string, and publishes the
 * shared scienceReflctive object through ProtocolMessage under the handler's cmd. When a timer
 * ends it calls SendGetScienceInfoMessage, which asks the server for fresh data. The Check...
 * methods read the same lists, the slot limit totalDivs and the skill table to decide whether any
 * research can be upgraded, and that result drives the red-point notice.
 */
using System;
using System.Collections.Generic;
using CSProtoData;
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;
using System.IO;

//--科技数据详情
public class ScienceData
{
    /// <summary>
    /// Assigned only inside GetInstance when still null, so every handler and check works on the
    /// same lists.
    /// </summary>
    private static ScienceData scienceData;
    //--Item
    int sciBookItemID;
    int sciBookItemCount;

    /// <summary>
    /// Taken from the Count of the first row that Table.GetDataTableData(16, 1) returns when the
    /// singleton is built.
    /// </summary>
    public static int maxScienceCount;

    public int cancelBackRes = 50;

    /// <summary>
    /// One message object reused by every notice: CMD, IsCancle, IsShow, itemID and UseitemID are
    /// overwritten before each Notice, so a listener sees only the values set for the current
    /// notice.
    /// </summary>
    private ScienceReflctive scienceReflctive;
    /// <summary>
    /// One entry per research id: every insert in this class is preceded by an ItemPosition or
    /// HaveItem lookup, so an id already present is updated rather than added again.
    /// </summary>
    private List<ScienceSkillItem> ScienceSkillItemList;
    /// <summary>
    /// Ids whose development is running; its Count measured against totalDivs limits how many
    /// research jobs run at once.
    /// </summary>
    private List<int> scienceDivIngList;
    /// <summary>
    /// Number of research slots reported by the server; CheckeCanMake and CheckHongDian fail once
    /// scienceDivIngList.Count reaches it.
    /// </summary>
    public int totalDivs;

    public ShowScienDetail showScienceDetail;

    /// <summary>
    /// These three arrays list, for categories 1, 2 and 3, the ids that GetMaxCount caps at level
    /// 1; every other id is capped at 5.
    /// </summary>
    private int[] scienceTankCount = { 51010010, 51010012, 51010013, 51010015, 51010016, 51010018 };
    private int[] scienceSoliCount = { 51020010, 51020012, 51020013, 51020015, 51020016, 51020018 };
    private int[] scienceMonCount = { 51030014, 51030015 };

    /// <summary>
    /// First id of each category; the red-point scans walk consecutive ids from here, 21 for tanks
    /// (51010001 to 51010021), 21 for soldiers and 15 for monsters.
    /// </summary>
    public int tankScStatId = 51010001;
    public int solidetScStatId = 51020001;
    public int monScStatId = 51030001;

    private bool isFinshed;
    private bool isFinshedByDio;
    private bool needRefresh;

    /// <summary>
    /// Player id captured when the singleton is built; SetScienceItemData compares it with the
    /// current Game pid and empties both lists when they differ, so entries stored under another
    /// player id are not merged into the new data.
    /// </summary>
    private string pid = Game.GetInstance().Pid;

    /// <summary>
    /// 是否升级完成
    /// </summary>
    /// <value><c>true</c> if is finished; otherwise, <c>false</c>.</value>
    public bool IsFinished
    {
        get
        {
            // Set to true by SetItemUpdateEnd; nothing in this class sets it back to false.
            return isFinshed;
        }
        set
        {
            isFinshed = value;
        }
    }

    /// <summary>
    /// 是否升级完成 by diomond
    /// </summary>
    /// <value><c>true</c> if is finished by diomond; otherwise, <c>false</c>.</value>
    public bool IsFinshedByDio
    {
        get
        {
            // Set to true by SetItemUpdateEnd and also when ResetAfterItem finds that a speed-up
            // has finished the research.
            return isFinshedByDio;
        }
        set
        {
            isFinshedByDio = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="ScienceData"/> need refresh.
    /// </summary>
    /// <value><c>true</c> if need refresh; otherwise, <c>false</c>.</value>
    public bool NeedRefresh
    {
        get
        {
            return needRefresh;
        }
        set
        {
            needRefresh = value;
        }
    }

    private string Pid
    {
        get
        {
            return pid;
        }
        set
        {
            pid = value;
        }
    }

    /// <summary>
    /// 获取唯一实例
    /// </summary>
    /// <returns></returns>
    public static ScienceData GetInstance()
    {
        // The constructor runs only on first access, and that is when the table read and the pid
        // capture take place.
        if (scienceData == null)
        {
            scienceData = new ScienceData();
        }
        return scienceData;
    }

    private ScienceData()
    {
        scienceReflctive = new ScienceReflctive();
        ScienceSkillItemList = new List<ScienceSkillItem>();
        scienceDivIngList = new List<int>();
        // Index 0 is read without a length check, so the table must return at least one row when
        // the singleton is created.
        List<DataTableData> temp = Table.GetDataTableData(16, 1);
        maxScienceCount = temp[0].Count;
    }

    public List<ScienceSkillItem> GetScienceSkillItemList()
    {
        // Returns the live list rather than a copy, so any change a caller makes alters the state
        // every check here relies on.
        return ScienceSkillItemList;
    }

    #region - -Item
    public int GetSciBookCount()
    {
        // Looks the item up by sciBookItemID and returns its Count, or 0 when the lookup gives
        // null.
        Item item = ItemData.GetInstance().GetServerIDItem(sciBookItemID);
        if (item != null)
        {
            return item.Count;
        }
        return 0;
    }

    #endregion

    /// <summary>
    /// Sets the science item data.
    /// -获取科研信息
    /// </summary>
    /// <param name="cmd">Cmd.</param>
    /// <param name="stream">Stream.</param>
    public void SetScienceItemData(int cmd, MemoryStream stream)
    {
        // Called before parsing so that it runs on the success path and the failure path alike.
        Common.ShowConnectUI(false, false);
        ScienceInfoResponse scienceInfoResoponse = Serializer.Deserialize<ScienceInfoResponse>(stream);
        if (scienceInfoResoponse.success)
        {
            // totalDivs is refreshed on every successful info response, before the red-point check
            // below reads it.
            totalDivs = scienceInfoResoponse.totalDevs;
            // When the stored pid no longer matches the game's, both lists are cleared first and
            // pid is updated, so the loops below rebuild the state instead of merging into data
            // kept for the old player id.
            if (!pid.Equals(Game.GetInstance().Pid))
            {
                ScienceSkillItemList.Clear();
                scienceDivIngList.Clear();
                Pid = Game.GetInstance().Pid;
            }
            if (scienceInfoResoponse.sciences != null)
            {
                // Merge by tid: an existing entry is updated in place, which keeps references
                // other code holds valid, and an unknown tid gets a new entry appended.
                // SetSkillItem also adds a timer for any entry still in development.
                for (int i = 0; i < scienceInfoResoponse.sciences.Count; i++)
                {
                    int position = ItemPosition(scienceInfoResoponse.sciences[i].tid);
                    if (position >= 0)
                    {
                        SetSkillItem(ScienceSkillItemList[position], scienceInfoResoponse.sciences[i]);
                    }
                    else
                    {
                        ScienceSkillItem skillItem = new ScienceSkillItem();
                        SetSkillItem(skillItem, scienceInfoResoponse.sciences[i]);
                        ScienceSkillItemList.Add(skillItem);
                    }
                }
            }
            if (scienceInfoResoponse.devs != null)
            {
                for (int i = 0; i < scienceInfoResoponse.devs.Count; i++)
                {
                    // Developing ids are only added here, never removed; an id already in the list
                    // is skipped, so repeated info responses do not count one job twice.
                    if (!scienceDivIngList.Contains(scienceInfoResoponse.devs[i]))
                    {
                        scienceDivIngList.Add(scienceInfoResoponse.devs[i]);
                    }
                }
            }
            // Order matters: CheckRedPoint sets CMD to 10022 and sends its own notice, and only
            // afterwards is CMD replaced with this response's cmd. Swapping these steps would send
            // the second notice under 10022.
            CheckRedPoint();
            scienceReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(scienceReflctive);
        }
        else
        {
            // On failure the info code is turned into text through the error-code table and shown
            // in a close-only box attached to the UICamera object; no local state changes.
            string strText = Table.GetErrorCodeTableData(scienceInfoResoponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, strText);
        }
    }

    public void SetBuyScienceNumbResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        BuyScienceNumbResponse buyScienceNumbResponse = Serializer.Deserialize<BuyScienceNumbResponse>(stream);
        if (buyScienceNumbResponse.success)
        {
            totalDivs = buyScienceNumbResponse.totalDevs;
            // The diamond cost is subtracted on the client, using the Count of row buyNumb in
            // table 1, rather than read as a balance from the response; a null lookup leaves
            // diamonds unchanged.
            List<DataTableData> temp = Table.GetDataTableData(1, buyScienceNumbResponse.buyNumb);
            if (temp != null)
            {
                GameData.GetInstance().Diamond = GameData.GetInstance().Diamond - temp[0].Count;
            }
            scienceReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(scienceReflctive);
        }
        else
        {
            string strText = Table.GetErrorCodeTableData(buyScienceNumbResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, strText);
        }
    }

    //即时更新
    private int ItemPosition(int id)
    {
        // Linear search that returns the index of the first entry with this id, or -1;
        // SetScienceItemData uses the index to update the entry in place.
        if (ScienceSkillItemList != null)
        {
            for (int i = 0; i < ScienceSkillItemList.Count; i++)
            {
                if (ScienceSkillItemList[i].id == id)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    private void SetSkillItem(ScienceSkillItem skillItem, ScienceInfo scienceInfo)
    {
        // Copies every server field into the entry; when the entry is still developing, a timer is
        // added whose duration comes from the next level's row (see AddGameTime).
        skillItem.isOpen = scienceInfo.open;
        skillItem.id = scienceInfo.tid;
        skillItem.level = scienceInfo.level;
        skillItem.dev = scienceInfo.dev;
        skillItem.devEndTime = scienceInfo.devEndTime;
        if (skillItem.dev)
        {
            AddGameTime(scienceInfo.tid, scienceInfo.level, scienceInfo.devEndTime);
        }
    }

    //更新的时候获取科研信息
    public void SendGetScienceInfoMessage()
    {
        Debug.Log("1");
        // Passed to AddGameTimer as the callback run when a research timer ends; it only sends the
        // request and changes no local state.
        GameServerNetProcess.GetInstance().SendRefreshTimerRequest(1);
    }

    private void SetSkillItem(int id, long devEndTime, int level, bool devEd = true)
    {
        // Updates the first entry with this id in place and moves its timer's end time; the
        // duration uses the row of the given level itself (row 1 when level is 0 or less), whereas
        // AddGameTime and ChangeGameTime use level + 1.
        for (int i = 0; i < ScienceSkillItemList.Count; i++)
        {
            if (ScienceSkillItemList[i].id == id)
            {
                ScienceSkillItemList[i].dev = devEd;
                ScienceSkillItemList[i].devEndTime = devEndTime;
                ScienceSkillItemList[i].level = level;
                // The category is the fourth decimal digit of the id: 51020010 becomes "51020010",
                // whose fourth character '2' gives type 2. This matches the sciType values 1 to 3
                // used by the scans.
                int type = int.Parse(id.ToString().Substring(3, 1));
                ScienceSkillItemTable skillItem = new ScienceSkillItemTable();
                if (level <= 0)
                {
                    Table.GetScienceSkillData(id, 1, type, out skillItem);

                }
                else
                {
                    Table.GetScienceSkillData(id, level, type, out skillItem);
                }
                GameTimerManager.GetInstance().ChangeEndTime(id.ToString(), Common.GetSeconds(skillItem.time), devEndTime);
                break;
            }
        }
    }

    public int GetDeviingCount()
    {
        if (scienceDivIngList != null)
        {
            return scienceDivIngList.Count;
        }
        return 0;
    }

    //--取消的时候删除
    //--取消
    public void RemoveFromDiving(int id)
    {
        if (scienceDivIngList != null)
        {
            // Removes only the first matching id; an id not in the list changes nothing.
            for (int i = 0; i < scienceDivIngList.Count; i++)
            {
                if (scienceDivIngList[i] == id)
                {
                    scienceDivIngList.RemoveAt(i);
                    break;
                }
            }
        }
    }


    //设置领取时间
    public void SetScienceDevResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ScienceDevResponse scienceDevResponse = Serializer.Deserialize<ScienceDevResponse>(stream);
        // On success the four balances (diamond, gold, supply, iron) are replaced with the
        // server's values, and devEndTime then picks the case: 0 means the research is no longer
        // running, and any other value starts development.
        if (scienceDevResponse.success)
        {
            //--升级
            GameData.GetInstance().Diamond = scienceDevResponse.diamond;
            GameData.GetInstance().Gold = scienceDevResponse.gold;
            GameData.GetInstance().Military = scienceDevResponse.supply;
            GameData.GetInstance().Iron = scienceDevResponse.iron;

            long currentTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
            // With devEndTime 0 and the stored entry developing, the job is treated as cancelled:
            // its timer is removed, its slot is freed and IsCancle is set. With the entry not
            // developing, the response's level is stored with dev false and message 889 is shown.
            if (scienceDevResponse.devEndTime == 0)
            {
                ScienceSkillItem item = GetItemFormList(scienceDevResponse.id);
                if (item != null)
                {
                    if (item.dev)
                    {
                        //--返还
                        SetCancelItem(scienceDevResponse.id);
                        RemoveFromDiving(scienceDevResponse.id);
                        scienceReflctive.IsCancle = true;
                    }
                    else
                    {
                        bool b = HaveItem(scienceDevResponse.id);
                        if (b)
                        {
                            SetSkillItem(scienceDevResponse.id, scienceDevResponse.devEndTime, scienceDevResponse.level, false);
                        }
                        else
                        {
                            ScienceSkillItem newItem = new ScienceSkillItem();
                            newItem.id = scienceDevResponse.id;
                            newItem.isOpen = true;
                            newItem.level = scienceDevResponse.level;
                            newItem.dev = false;
                            newItem.devEndTime = scienceDevResponse.devEndTime;
                            ScienceSkillItemList.Add(newItem);
                        }
                        Message.ShowMessage(GameLangrage.GetCharactor("889"));
                        scienceReflctive.IsCancle = false;
                    }
                }
            }
            else
            {
                // A non-zero end time starts development: the entry is updated or created with dev
                // true, the id takes a slot and a timer is added whose duration uses the next
                // level's row.
                scienceReflctive.IsCancle = false;
                bool b = HaveItem(scienceDevResponse.id);
                if (b)
                {
                    SetSkillItem(scienceDevResponse.id, scienceDevResponse.devEndTime, scienceDevResponse.level, true);
                }
                else
                {
                    ScienceSkillItem newItem = new ScienceSkillItem();
                    newItem.id = scienceDevResponse.id;
                    newItem.isOpen = true;
                    newItem.level = scienceDevResponse.level;
                    newItem.dev = true;
                    newItem.devEndTime = scienceDevResponse.devEndTime;
                    ScienceSkillItemList.Add(newItem);
                }
                scienceDivIngList.Add(scienceDevResponse.id);
                AddGameTime(scienceDevResponse.id, scienceDevResponse.level, scienceDevResponse.devEndTime);
            }
            // Same order as in SetScienceItemData: the red-point notice goes out first, then CMD
            // and itemID are set for this response's own notice.
            CheckRedPoint();
            scienceReflctive.CMD = cmd;
            scienceReflctive.itemID = scienceDevResponse.id;
            ProtocolMessage.GetInstance().Notice(scienceReflctive);
        }
        else
        {
            string strText = Table.GetErrorCodeTableData(scienceDevResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, strText);
        }
    }

    //增加计时器时间
    private void AddGameTime(int id, int level, long endTime)
    {
        // The duration comes from the skill row for the level being researched: level 2 looks up
        // row 3, and level 0 or less looks up row 1. The timer is named by the id string, which is
        // how SetCancelItem, ResetAfterItem and ChangeEndTime find it again.
        ScienceSkillItemTable skillItem = new ScienceSkillItemTable();
        int type = int.Parse(id.ToString().Substring(3, 1));
        if (level <= 0)
        {
            Table.GetScienceSkillData(id, 1, type, out skillItem);

        }
        else
        {
            Table.GetScienceSkillData(id, level + 1, type, out skillItem);
        }
        GameTimerManager.GetInstance().AddGameTimer(id.ToString(), endTime, Common.GetSeconds(skillItem.time), SendGetScienceInfoMessage);
    }

    //改变计时器endTime
    private void ChangeGameTime(int id, int level, long endTime)
    {
        // Chooses the row the same way as AddGameTime (level + 1, or 1), but moves the end time of
        // the existing timer named by the id instead of adding a new one.
        ScienceSkillItemTable skillItem = new ScienceSkillItemTable();
        int type = int.Parse(id.ToString().Substring(3, 1));
        if (level <= 0)
        {
            Table.GetScienceSkillData(id, 1, type, out skillItem);
        }
        else
        {
            Table.GetScienceSkillData(id, level + 1, type, out skillItem);
        }
        GameTimerManager.GetInstance().ChangeEndTime(id.ToString(), Common.GetSeconds(skillItem.time), endTime);
    }

    //--设置取消科技
    private void SetCancelItem(int id)
    {
        // Clears the development flag and end time of the first entry with this id and removes its
        // timer; the slot itself is freed separately by RemoveFromDiving.
        for (int i = 0; i < ScienceSkillItemList.Count; i++)
        {
            if (ScienceSkillItemList[i].id == id)
            {
                ScienceSkillItemList[i].devEndTime = 0;
                ScienceSkillItemList[i].dev = false;
                GameTimerManager.GetInstance().RemoveGameTimer(id.ToString());
                break;
            }
        }
    }

    //--设置加速
    public void SetScienceSpdUpResponse(int cmd, MemoryStream stream)
    {
        // ResetAfterItem settles the entry's level, slot and timer before the diamond balance and
        // the used item's count (set from itemCnt) are updated; both ids are then placed on the
        // notice.
        Common.ShowConnectUI(false, false);
        ScienceSpdUpResponse scienceSpdUpResponse = Serializer.Deserialize<ScienceSpdUpResponse>(stream);
        if (scienceSpdUpResponse.success)
        {
            ResetAfterItem(scienceSpdUpResponse);
            GameData.GetInstance().Diamond = scienceSpdUpResponse.diamond;
            ItemData.GetInstance().UpdateItemTyID(scienceSpdUpResponse.itemId, scienceSpdUpResponse.itemCnt);
            ItemInfo itemInfo = new ItemInfo();
            Table.GetItemInfo(scienceSpdUpResponse.itemId, out itemInfo);
            scienceReflctive.CMD = cmd;
            scienceReflctive.UseitemID = scienceSpdUpResponse.itemId;
            scienceReflctive.itemID = scienceSpdUpResponse.id;
            ProtocolMessage.GetInstance().Notice(scienceReflctive);
        }
        else
        {
            string strText = Table.GetErrorCodeTableData(scienceSpdUpResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, strText);
        }
    }

    /// <summary>
    /// 获取item
    /// </summary>
    /// <returns>The item from list.</returns>
    /// <param name="itemId">Item identifier.</param>
    public ScienceSkillItem GetItemFormList(int itemId)
    {
        // Starts from a blank item, so an unknown id returns a new empty ScienceSkillItem rather
        // than null; callers use HaveItem to tell the two cases apart. A found entry is the live
        // list object, not a copy.
        ScienceSkillItem item = new ScienceSkillItem();
        if (ScienceSkillItemList != null)
        {
            for (int i = 0; i < ScienceSkillItemList.Count; i++)
            {
                if (ScienceSkillItemList[i].id == itemId)
                {
                    item = ScienceSkillItemList[i];
                    break;
                }
            }
        }
        return item;
    }

    public bool HaveItem(int itemId)
    {
        if (ScienceSkillItemList != null)
        {
            for (int i = 0; i < ScienceSkillItemList.Count; i++)
            {
                if (ScienceSkillItemList[i].id == itemId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool CheckCanUp(int itemId)
    {
        return false;
    }

    /// <summary>
    /// 按照科技id后朱类型，获取每个科技类别的最大用过
    /// </summary>
    /// <returns>The max count.</returns>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="sciType">Sci type.</param>
    public int GetMaxCount(int itemId, int sciType)
    {
        // Returns the level cap used by the red-point scans: 1 when the id is in the array for
        // sciType, otherwise 5, which also covers any sciType outside 1 to 3. Example:
        // GetMaxCount(51010012, 1) is 1 and GetMaxCount(51010011, 1) is 5.
        if (sciType == 1)
        {
            for (int i = 0; i < scienceTankCount.Length; i++)
            {
                if (scienceTankCount[i] == itemId)
                {
                    return 1;
                }
            }
        }
        else if (sciType == 2)
        {
            for (int i = 0; i < scienceSoliCount.Length; i++)
            {
                if (scienceSoliCount[i] == itemId)
                {
                    return 1;
                }
            }
        }
        else if (sciType == 3)
        {
            for (int i = 0; i < scienceMonCount.Length; i++)
            {
                if (scienceMonCount[i] == itemId)
                {
                    return 1;
                }
            }
        }
        return 5;
    }

    public delegate void ShowScienDetail(int ItemId);


    /// <summary>
    /// 设置升级完毕
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="level">Level.</param>
    public void SetItemUpdateEnd(int id, int level)
    {
        // Both finish flags are set and the info request is sent before the local entry changes;
        // the entry then takes the given level with dev false, and its slot is freed.
        IsFinished = true;
        IsFinshedByDio = true;
        GameServerNetProcess.GetInstance().SendGetScienceInfoMessage(id);
        RemoveFromDiving(id);
        for (int i = 0; i < ScienceSkillItemList.Count; i++)
        {
            if (id == ScienceSkillItemList[i].id)
            {
                ScienceSkillItemList[i].level = level;
                ScienceSkillItemList[i].dev = false;
                break;
            }
        }
    }

    /// <summary>
    /// 升级之后的改变科研时间，小于当前时间，就直接结束，
    /// 不然，就更改时间
    /// </summary>
    private void ResetAfterItem(ScienceSpdUpResponse scienceSpdUpResponse)
    {
        for (int i = 0; i < ScienceSkillItemList.Count; i++)
        {
            if (scienceSpdUpResponse.id == ScienceSkillItemList[i].id)
            {
                long time = ClockTimerManager.GetInstance().GetCurrentServerTime();
                // Server time comes in seconds while devEndTime is in milliseconds, so it is
                // scaled by 1000 before the comparison.
                time = time * 1000;
                // Example: a server time of 1,700 s gives 1,700,000 ms. An end time of 1,650,000,
                // or of 0 or less, counts as finished: dev is cleared, the level rises by one, and
                // the slot and timer are removed. A later end time only moves the timer through
                // ChangeGameTime.
                if ((scienceSpdUpResponse.devEndTime <= 0) || (scienceSpdUpResponse.devEndTime < time))
                {
                    ScienceSkillItemList[i].dev = false;
                    ScienceSkillItemList[i].devEndTime = scienceSpdUpResponse.devEndTime;
                    ScienceSkillItemList[i].level++;
                    IsFinshedByDio = true;
                    RemoveFromDiving(scienceSpdUpResponse.id);
                    GameTimerManager.GetInstance().RemoveGameTimer(scienceSpdUpResponse.id + "");
                }
                else
                {
                    ScienceSkillItemList[i].devEndTime = scienceSpdUpResponse.devEndTime;
                    ChangeGameTime(scienceSpdUpResponse.id, ScienceSkillItemList[i].level, scienceSpdUpResponse.devEndTime);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 检查前置条件和资源是否足够
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="sciType">Sci type.</param>
    /// <param name="skillItem">Skill item.</param>
    public bool CheckeCanMake(int itemId, int sciType, ScienceSkillItemTable skillItem, out int canUpType, out int resType, out int resCount)
    {
        // Checks run in a fixed order and stop at the first failure, which sets canUpType: 3 when
        // every slot is busy, 2 when a prerequisite level is not reached, and 1 when a resource is
        // short, with resType and resCount naming it. A true result leaves 0; a false result with
        // 0 means skillItem was null.
        canUpType = 0;
        resType = 0;
        resCount = 0;
        bool res = true;
        if ((scienceDivIngList.Count) >= totalDivs)
        {
            canUpType = 3;
            return false;
        }
        if (skillItem != null)
        {
            if (skillItem.pre != null)
            {
                for (int i = 0; i < skillItem.pre.Count; i++)
                {
                    // When a prerequisite id repeats the one just before it, the earlier entry's
                    // required level is used instead of its own: pre [A, A] with pre_lev [2, 4]
                    // checks A at level 2 both times.
                    if (i > 0)
                    {
                        if (skillItem.pre[i] == skillItem.pre[i - 1])
                        {
                            res = CheckPreSic(skillItem.pre[i], skillItem.pre_lev[i - 1]);
                        }
                        else
                        {
                            res = CheckPreSic(skillItem.pre[i], skillItem.pre_lev[i]);
                        }
                    }
                    else
                    {
                        res = CheckPreSic(skillItem.pre[i], skillItem.pre_lev[i]);
                    }

                    if (!res)
                    {
                        canUpType = 2;
                        return false;
                    }
                }
            }
            if (skillItem.res_type != null)
            {
                for (int i = 0; i < skillItem.res_type.Count; i++)
                {
                    // Resource types are checked in table order, and the first shortfall is the
                    // one reported.
                    res = Common.CheckRecEnough(skillItem.res_type[i], skillItem.res_cont[i]);
                    if (!res)
                    {
                        resType = skillItem.res_type[i];
                        resCount = skillItem.res_cont[i];
                        canUpType = 1;
                        return false;
                    }
                }
            }
        }
        else
        {
            return false;
        }


        return res;
    }

    /// <summary>
    /// 检查前置条件和资源是否足够
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="sciType">Sci type.</param>
    /// <param name="skillItem">Skill item.</param>
    public bool CheckeCanMake(int itemId, int sciType, ScienceSkillItemTable skillItem)
    {
        // Runs the same slot, prerequisite and resource checks as the overload above but reports
        // no failure code, and each prerequisite is checked against its own level without the
        // repeated-id rule.
        bool res = true;
        if ((scienceDivIngList.Count) >= totalDivs)
        {
            return false;
        }
        if (skillItem != null)
        {
            if (skillItem.pre != null)
            {
                for (int i = 0; i < skillItem.pre.Count; i++)
                {
                    res = CheckPreSic(skillItem.pre[i], skillItem.pre_lev[i]);
                    if (!res)
                    {
                        return false;
                    }
                }
            }
            if (skillItem.res_type != null)
            {
                for (int i = 0; i < skillItem.res_type.Count; i++)
                {
                    res = Common.CheckRecEnough(skillItem.res_type[i], skillItem.res_cont[i]);
                    if (!res)
                    {
                        return false;
                    }
                }
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    public bool CheckPreSic(int itemId, int level)
    {
        // True only when the id is held and its level is at least the required one; an absent id
        // returns false before the level scan.
        bool have = HaveItem(itemId);
        if (!have)
        {
            return false;
        }
        if (ScienceSkillItemList != null)
        {
            for (int i = 0; i < ScienceSkillItemList.Count; i++)
            {
                if (ScienceSkillItemList[i].id == itemId)
                {
                    if (ScienceSkillItemList[i].level >= level)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
        return false;
    }

    public string GetStringNeed(int id, int level, int sciType)
    {
        // Builds a colour-tagged label for one requirement: the [87fff5] prefix when the held
        // level reaches level, and [ff0000] when it falls short or the id is not held. Example: a
        // held level of 2 against level 3 gives "[ff0000]" + name + " Lv3".
        string wordStr = string.Empty;
        ScienceSkillItemTable skillItem = new ScienceSkillItemTable();
        Table.GetScienceSkillData(id, level, sciType, out skillItem);
        bool have = HaveItem(id);
        ScienceSkillItem item = GetItemFormList(id);
        if (have)
        {
            if (item.level >= level)
            {
                wordStr = wordStr + "[87fff5]" + skillItem.name + " Lv" + level.ToString();
            }
            else
            {
                wordStr = wordStr + "[ff0000]" + skillItem.name + " Lv" + level.ToString();
            }

        }
        else
        {
            wordStr = wordStr + "[ff0000]" + skillItem.name + " Lv" + level.ToString();
        }
        return wordStr;
    }

    public void GetResTypeName(int type, int resCount, out string count, out string resName)
    {
        // Only types 1, 2 and 4 are mapped, to Military, Iron and Gold; any other type leaves both
        // outputs empty. The count reads held/required with N0 grouping and a red prefix when held
        // is below required: Iron 1500 against 2000 gives "[ff0000]1,500/2,000" under comma
        // grouping, and "[ffffff]" otherwise.
        count = string.Empty;
        resName = string.Empty;
        if (type == 1)
        {
            resName = "junxu";
            if (GameData.GetInstance().Military < resCount)
            {
                count = "[ff0000]" + GameData.GetInstance().Military.ToString("N0") + "/" + resCount.ToString("N0");
            }
            else
            {
                count = "[ffffff]" + GameData.GetInstance().Military.ToString("N0") + "/" + resCount.ToString("N0");
            }
        }
        else if (type == 2)
        {
            resName = "gangtie";
            if (GameData.GetInstance().Iron < resCount)
            {
                count = "[ff0000]" + GameData.GetInstance().Iron.ToString("N0") + "/" + resCount.ToString("N0");
            }
            else
            {
                count = "[ffffff]" + GameData.GetInstance().Iron.ToString("N0") + "/" + resCount.ToString("N0");
            }
        }
        else if (type == 4)
        {
            resName = "jingbi";
            if (GameData.GetInstance().Gold < resCount)
            {
                count = "[ff0000]" + GameData.GetInstance().Gold.ToString("N0") + "/" + resCount.ToString("N0");
            }
            else
            {
                count = "[ffffff]" + GameData.GetInstance().Gold.ToString("N0") + "/" + resCount.ToString("N0");
            }
        }
    }

    /// <summary>
    /// 检查是否存在可以升级的科技
    /// </summary>
    private void CheckRedPoint()
    {
        // Sends the red-point result on the shared reflective object under the fixed command
        // 10022.
        bool isShow = CheckHongDian();
        scienceReflctive.IsShow = isShow;
        scienceReflctive.CMD = 10022;
        ProtocolMessage.GetInstance().Notice(scienceReflctive);
    }

    /// <summary>
    /// 检查红点
    /// </summary>
    /// <returns><c>true</c> if this instance check hong dian; otherwise, <c>false</c>.</returns>
    public bool CheckHongDian()
    {
        // No red point while every slot is busy; otherwise the categories are tested in the order
        // tank, soldier, monster, and the first one with an upgradable id ends the search.
        int diving = GetDeviingCount();
        if ((diving) >= totalDivs)
        {
            return false;
        }
        bool isTank = ChecekAllTankCanUpdate();
        if (isTank)
        {
            return true;
        }
        bool isSolider = ChecekAllSoliderCanUpdate();
        if (isSolider)
        {
            return true;
        }
        bool isMonster = ChecekAllMonCanUpdate();
        if (isMonster)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查坦克是否有红点
    /// </summary>
    /// <returns><c>true</c> if this instance ChecekAllTankCanUpdate; otherwise, <c>false</c>.</returns>
    public bool ChecekAllTankCanUpdate()
    {
        // The row checked depends on the held level: at or above the cap, the cap's row; level 0
        // or not held, row 1; otherwise the current level's row. Example: cap 5 with level 7
        // checks row 5, and level 3 checks row 3.
        for (int i = 0; i < 21; i++)
        {
            int sici = tankScStatId + i;
            ScienceSkillItemTable skillItemNext = new ScienceSkillItemTable();
            bool have = HaveItem(sici);
            int scitype = GetMaxCount(sici, 1);
            if (have)
            {
                ScienceSkillItem item = GetItemFormList(sici);
                if (item.level >= scitype)
                {
                    Table.GetScienceSkillData(sici, scitype, 1, out skillItemNext);
                }
                else if (item.level == 0)
                {
                    Table.GetScienceSkillData(sici, 1, 1, out skillItemNext);
                }
                else
                {
                    Table.GetScienceSkillData(sici, item.level, 1, out skillItemNext);
                }
            }
            else
            {
                Table.GetScienceSkillData(sici, 1, 1, out skillItemNext);
            }
            bool CanUp = CheckeCanMake(sici, 1, skillItemNext);
            if (CanUp)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检查步兵是否有红点
    /// </summary>
    /// <returns><c>true</c> if this instance ChecekAllSoliderCanUpdate; otherwise, <c>false</c>.</returns>
    public bool ChecekAllSoliderCanUpdate()
    {
        // Same scan as ChecekAllTankCanUpdate, over ids 51020001 to 51020021 in category 2.
        for (int i = 0; i < 21; i++)
        {
            int sici = solidetScStatId + i;
            ScienceSkillItemTable skillItemNext = new ScienceSkillItemTable();
            bool have = HaveItem(sici);
            int scitype = GetMaxCount(sici, 2);
            if (have)
            {
                ScienceSkillItem item = GetItemFormList(sici);
                if (item.level >= scitype)
                {
                    Table.GetScienceSkillData(sici, scitype, 2, out skillItemNext);
                }
                else if (item.level == 0)
                {
                    Table.GetScienceSkillData(sici, 1, 2, out skillItemNext);
                }
                else
                {
                    Table.GetScienceSkillData(sici, item.level, 2, out skillItemNext);
                }
            }
            else
            {
                Table.GetScienceSkillData(sici, 1, 2, out skillItemNext);
            }
            bool CanUp = CheckeCanMake(sici, 2, skillItemNext);
            if (CanUp)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检查怪物分类是否有红点
    /// </summary>
    /// <returns><c>true</c> if this instance ChecekAllMonCanUpdate; otherwise, <c>false</c>.</returns>
    public bool ChecekAllMonCanUpdate()
    {
        // Same scan over the 15 ids 51030001 to 51030015 in category 3.
        for (int i = 0; i < 15; i++)
        {
            int sici = monScStatId + i;
            ScienceSkillItemTable skillItemNext = new ScienceSkillItemTable();
            bool have = HaveItem(sici);
            int scitype = GetMaxCount(sici, 3);
            if (have)
            {
                ScienceSkillItem item = GetItemFormList(sici);
                if (item.level >= scitype)
                {
                    Table.GetScienceSkillData(sici, scitype, 3, out skillItemNext);
                }
                else if (item.level == 0)
                {
                    Table.GetScienceSkillData(sici, 1, 3, out skillItemNext);
                }
                else
                {
                    Table.GetScienceSkillData(sici, item.level, 3, out skillItemNext);
                }
            }
            else
            {
                Table.GetScienceSkillData(sici, 1, 3, out skillItemNext);
            }
            bool CanUp = CheckeCanMake(sici, 3, skillItemNext);
            if (CanUp)
            {
                return true;
            }
        }
        return false;
    }
}
