/*
 * Keeps the client's chat and recharge state in lazily created singletons that are fed by protobuf
 * server responses. ChatData.SetData decodes a ChatResponse and turns it into a ChateDateItem. It
 * appends the item to one of four channel lists, chosen by type 0, 1, 2 or 3 (worldChateList,
 * campChateList, partChatList, oneChatList), pushes it to the showChat callback and, for some
 * channels, saves it through GameSetting and raises a ChatDataReflective notice through
 * ProtocolMessage. ChongZhiData loads the recharge table rows once and merges them with per-order
 * flags from RechargeInfoResponse. On a failed response, both classes show the error code text in
 * a message box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CSProtoData;
/// <summary>
/// Payload handed to ProtocolMessage.Notice after a world or party message arrives. SetData fills
/// CMD with the response command and TYPE with the channel, so listeners can tell which list
/// changed. One instance is reused for every notice.
/// </summary>
public class ChatDataReflective : IMessageReflectiveParaInterface
{
    private int cmd = 0;
    private int type = 0;
    private string id = null;
    public string ID
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }
    public int CMD
    {
        get
        {
            return cmd;
        }
        set
        {
            cmd = value;
        }
    }
    public int TYPE
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }
}
/// <summary>
/// One stored chat line. SetData copies every sender field from the ChatResponse, sets readed to
/// false and fills pinDaoName with the channel label looked up from the language table. The voice
/// field holds the same byte array reference as the message.
/// </summary>
public class ChateDateItem
{
    public int type = 0;
    public string text;
    public string fromid;
    public string icon;
    public string nickyName;
    public int level = 0;
    public string partyName;
    public int camp = 0;
    public long time = 0;
    public byte[] voice = null;
    public string pinDaoName;
    public bool readed = false;
    public int Vip = 0;
    //添加的  和谁聊天
    public string otherpeolId;
    //他说的 的另一个人名字
    public string otherpeoplename = null;
}
public class ChatData
{
    /// <summary>
    /// Single shared instance, created by the first GetInstance call and reused afterwards.
    /// </summary>
    private static ChatData chatData = null;
    private ChatDataReflective chatdataReflective = null;
    public delegate void ShowChatList(ChateDateItem chatItem);
    /// <summary>
    /// Display callback invoked by ShowChatAchor; it only fires while ChatAchor is also non-null.
    /// </summary>
    public ShowChatList showChat = null;
    public GameObject ChatAchor = null;
    public int nowChatType = 0;
    public int selectType = 0;//0:世界,1:阵营,2：部落
    /// <summary>
    /// Conversation partner that case 3 of SetData copies onto private items whose sender is the
    /// local player.
    /// </summary>
    private string othername = null;
    private string otherid = null;
    public List<ChateDateItem> worldChateList = null;
    public List<ChateDateItem> campChateList = null;
    public List<ChateDateItem> partChatList = null;
    public List<ChateDateItem> oneChatList = null;

    /// <summary>
    /// Cap per channel list. Once a list holds at least this many items, each new item removes the
    /// oldest first, so the count stops growing. With 20 items stored, a new arrival drops index 0
    /// and the count stays 20.
    /// </summary>
    public int maxChatlist = 20;

    /// <summary>
    /// Private, so instances come only from GetInstance. The world and party lists start with the
    /// items GameSetting returns for them, and SetData saves new items for those two channels. The
    /// camp and private lists start empty. Seeded items are not trimmed here, so a list can start
    /// above maxChatlist and then keeps that size.
    /// </summary>
    private ChatData()
    {
        chatdataReflective = new ChatDataReflective();
        worldChateList = new List<ChateDateItem>();
        campChateList = new List<ChateDateItem>();
        partChatList = new List<ChateDateItem>();
        oneChatList = new List<ChateDateItem>();
        if (GameSetting.GetInstance().GetWorldChatItems()!=null)
	    {

            worldChateList.AddRange(GameSetting.GetInstance().GetWorldChatItems());

	    }
        if (GameSetting.GetInstance().GetGroupChatItems() != null)
        {

            partChatList.AddRange(GameSetting.GetInstance().GetGroupChatItems());

        }
    }
    public string otherName
    {
        get
        {
            return othername;
        }
        set
        {
            othername = value;
        }
    }
    public string otherId
    {
        set
        {
            otherid = value;
        }
        get
        {
            return otherid;
        }
    }
    public static ChatData GetInstance()
    {
        if (chatData == null)
        {
            chatData = new ChatData();
        }
        return chatData;
    }

    /// <summary>
    /// Handles a chat response. On success it routes the message by msg.type into its channel list,
    /// and any type other than 0 to 3 is ignored. On failure it shows the error code text. The
    /// connecting UI is hidden first, whatever the outcome.
    /// </summary>
    public void SetData(int cmd, System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ChatResponse msg = ProtoBuf.Serializer.Deserialize<ChatResponse>(stream);
        if (msg.success == true)
        {
            switch (msg.type)
            {
                // World channel: the item is shown, stored in worldChateList and saved through
                // GameSetting. If the user is viewing this channel, listeners are also notified.
                case 0:
                    ChateDateItem chatItem = new ChateDateItem();
                    chatItem.type = msg.type;
                    chatItem.text = msg.text;
                    chatItem.fromid = msg.from;
                    chatItem.icon = msg.icon;
                    chatItem.nickyName = msg.nickyName;
                    chatItem.level = msg.level;
                    chatItem.partyName = msg.partyName;
                    chatItem.camp = msg.camp;
                    chatItem.time = msg.time;
                    chatItem.voice = msg.voice;
                    chatItem.Vip = msg.vip;
                    chatItem.readed = false;
                    chatItem.pinDaoName = GameLangrage.GetCharactor("368");
                    // Both branches call ShowChatAchor before Add, so the callback runs before the
                    // item is in the list. The else branch first drops the oldest item to hold the
                    // cap.
                    if (worldChateList.Count < maxChatlist)
                    {
                        ShowChatAchor(chatItem);
                        worldChateList.Add(chatItem);
                    }
                    else
                    {
                        worldChateList.RemoveAt(0);
                        ShowChatAchor(chatItem);
                        worldChateList.Add(chatItem);
                    }
                    GameSetting.GetInstance().SaveChatItem(chatItem);
                    // Notifies only when selectType matches the incoming channel, so a view
                    // showing a different channel is not refreshed.
                    if (selectType.Equals(msg.type))
                    {
                        chatdataReflective.CMD = cmd;
                        chatdataReflective.TYPE = msg.type;
                        ProtocolMessage.GetInstance().Notice(chatdataReflective);
                    }
                    break;
                // Camp channel: stored and shown like world messages, but not saved through
                // GameSetting and no notice is raised.
                case 1:
                    ChateDateItem chatCampItem = new ChateDateItem();
                    chatCampItem.type = msg.type;
                    chatCampItem.text = msg.text;
                    chatCampItem.fromid = msg.from;
                    chatCampItem.icon = msg.icon;
                    chatCampItem.nickyName = msg.nickyName;
                    chatCampItem.level = msg.level;
                    chatCampItem.partyName = msg.partyName;
                    chatCampItem.camp = msg.camp;
                    chatCampItem.time = msg.time;
                    chatCampItem.voice = msg.voice;
                    chatCampItem.Vip = msg.vip;
                    chatCampItem.readed = false;
                    chatCampItem.pinDaoName = GameLangrage.GetCharactor("369");
                    if (campChateList.Count < maxChatlist)
                    {
                        ShowChatAchor(chatCampItem);
                        campChateList.Add(chatCampItem);
                    }
                    else
                    {
                        campChateList.RemoveAt(0);
                        ShowChatAchor(chatCampItem);
                        campChateList.Add(chatCampItem);
                    }
                    break;
                // Party channel: handled the same way as world messages, including saving and the
                // selected-channel notice.
                case 2:
                    ChateDateItem chatPartItem = new ChateDateItem();
                    chatPartItem.type = msg.type;
                    chatPartItem.text = msg.text;
                    chatPartItem.fromid = msg.from;
                    chatPartItem.icon = msg.icon;
                    chatPartItem.nickyName = msg.nickyName;
                    chatPartItem.level = msg.level;
                    chatPartItem.partyName = msg.partyName;
                    chatPartItem.camp = msg.camp;
                    chatPartItem.time = msg.time;
                    chatPartItem.voice = msg.voice;
                    chatPartItem.Vip = msg.vip;
                    chatPartItem.readed = false;
                    chatPartItem.pinDaoName = GameLangrage.GetCharactor("40");
                    if (partChatList.Count < maxChatlist)
                    {

                        ShowChatAchor(chatPartItem);
                        partChatList.Add(chatPartItem);
                    }
                    else
                    {
                        partChatList.RemoveAt(0);
                        ShowChatAchor(chatPartItem);
                        partChatList.Add(chatPartItem);
                    }
                    GameSetting.GetInstance().SaveChatItem(chatPartItem);
                    if (selectType.Equals(msg.type))
                    {
                        chatdataReflective.CMD = cmd;
                        chatdataReflective.TYPE = msg.type;
                        ProtocolMessage.GetInstance().Notice(chatdataReflective);
                    }
                    break;
                // Private channel: neither saved nor announced through ProtocolMessage, so only
                // the callback and oneChatList see it.
                case 3:
                    ChateDateItem chatOneItem = new ChateDateItem();
                    chatOneItem.type = msg.type;
                    chatOneItem.text = msg.text;
                    chatOneItem.fromid = msg.from; 
                    chatOneItem.icon = msg.icon;
                    chatOneItem.nickyName = msg.nickyName;
                    chatOneItem.level = msg.level;
                    chatOneItem.partyName = msg.partyName;
                    chatOneItem.camp = msg.camp;
                    chatOneItem.time = msg.time;
                    chatOneItem.voice = msg.voice;
                    chatOneItem.Vip = msg.vip;
                    chatOneItem.readed = false;
                    chatOneItem.pinDaoName = GameLangrage.GetCharactor("370");
                    // When the sender id equals the local player's Pid, the stored item is tagged
                    // with the partner currently held in otherId and otherName.
                    if (chatOneItem.fromid.Equals(Game.GetInstance().Pid))
                    {
                        chatOneItem.otherpeolId = otherId;
                        chatOneItem.otherpeoplename = otherName;
                    }
                    if (oneChatList.Count < maxChatlist)
                    {
                        ShowChatAchor(chatOneItem);
                        oneChatList.Add(chatOneItem);
                    }
                    else
                    {
                        oneChatList.RemoveAt(0);
                        ShowChatAchor(chatOneItem);
                        oneChatList.Add(chatOneItem);
                    }
                    // If the local player sent the message and the response reports the target
                    // offline, a message prefixed with a color tag shows the language-table text
                    // for that case.
                    if (msg.from.Equals(Game.GetInstance().Pid))
                    {
                        if (!msg.targetOnline)
                        {
                            Message.ShowMessage("[ff0000]" + GameLangrage.GetCharactor("538"));
						}
					}
                    break;
            }
        }
        else
        {
            // The server error code is turned into text through the error code table and shown in
            // a close-only message box under the UICamera object.
            string info = Table.GetErrorCodeTableData(msg.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    /// <summary>
    /// Finds the first world message whose fromid equals id and returns a field-by-field copy, so
    /// changing the result's fields does not touch the stored item. otherpeolId, otherpeoplename,
    /// pinDaoName and readed are not copied. When nothing matches, an empty item with default
    /// values is returned rather than null.
    /// </summary>
    public ChateDateItem GetWorldChat(string id)
    {
        ChateDateItem chatDateItem = new ChateDateItem();
        for (int i = 0; i < worldChateList.Count; i++)
        {
            if (worldChateList[i].fromid == id)
            {
                chatDateItem.type = worldChateList[i].type;
                chatDateItem.text = worldChateList[i].text;
                chatDateItem.fromid = worldChateList[i].fromid;
                chatDateItem.icon = worldChateList[i].icon;
                chatDateItem.nickyName = worldChateList[i].nickyName;
                chatDateItem.level = worldChateList[i].level;
                chatDateItem.partyName = worldChateList[i].partyName;
                chatDateItem.camp = worldChateList[i].camp;
                chatDateItem.time = worldChateList[i].time;
                chatDateItem.voice = worldChateList[i].voice;
                chatDateItem.Vip = worldChateList[i].Vip;
                break;
            }
        }
        return chatDateItem;
    }
    /// <summary>
    /// Forwards the item to showChat only when the callback, the item and ChatAchor are all
    /// non-null; otherwise the call does nothing.
    /// </summary>
    public void ShowChatAchor(ChateDateItem item)
    {
        if ((showChat!=null)&&(item!=null)&&(ChatAchor!=null))
        {
            showChat(item);
        }
    }
    /// <summary>
    /// Returns a new list holding the items of the channel given by type (0 world, 1 camp, 2 party,
    /// 3 private); any other value yields an empty list. The list is new, but its items are the
    /// stored objects, so editing one (for example setting readed) changes the channel's item too.
    /// </summary>
    public List<ChateDateItem> GetChatItemList(int type)
    {
        List<ChateDateItem> itemList = new List<ChateDateItem>();
        if (type == 0)
        { 
            for (int i = 0; i < worldChateList.Count; i++)
            {
                         itemList.Add(worldChateList[i]);
                    }
        }
        else if (type == 1)
        {
            for (int i = 0; i < campChateList.Count; i++)
            {
                itemList.Add(campChateList[i]);
            }
        }
        else if (type == 2)
        {
            for (int i = 0; i < partChatList.Count; i++)
	        {
                itemList.Add(partChatList[i]);
	      	}
        }
       
        else if (type == 3)
        {
            for (int i = 0; i < oneChatList.Count; i++)
	        {
                itemList.Add(oneChatList[i]);
	      	}
        }
        return itemList;
    }
}
/// <summary>
/// Notice payload that carries only a command number.
/// </summary>
public class ChongZhiDataReflctive : IMessageReflectiveParaInterface
{
    private int cmd = 0;
    public int CMD
    {
        get
        {
            return cmd;
        }
        set
        {
            cmd = value;
        }
    }
}
/// <summary>
/// Per-order recharge flag, rebuilt from RechargeInfoResponse. isChongZhi is true when the server
/// reports at least one recharge for that ID.
/// </summary>
public class OrderInfo
{
    public int ID = 0;
    public bool isChongZhi = false;
}
public class ChongZhiData
{
    private static ChongZhiData chongZhiData = null;
    public List<ChongZhiTableItemData> chongzhiTableItemDataList = null;
    public List<OrderInfo> orderInfoList = null;
    /// <summary>
    /// Running total. It is replaced by the server value on each RechargeInfoResponse and increased
    /// by a row's price in SetChongZhiData(int).
    /// </summary>
    public float rechargeDiamond = 0;
    /// <summary>
    /// Loads the recharge table rows once. The constructor is public, so an instance created
    /// directly has its own lists, separate from the GetInstance one.
    /// </summary>
    public ChongZhiData()
    {
        chongzhiTableItemDataList = new List<ChongZhiTableItemData>();
        Table.GetChongTableData(ref chongzhiTableItemDataList);
        orderInfoList = new List<OrderInfo>();
    }
    public static ChongZhiData GetInstance()
    {
        if (chongZhiData == null)
        {
            chongZhiData = new ChongZhiData();
        }
        return chongZhiData;
    }
    /// <summary>
    /// Returns the orderID of the first table row with this ID, or null when none matches.
    /// </summary>
    public string GetOrderID(int id)
    {
        foreach (ChongZhiTableItemData item in chongzhiTableItemDataList)
        {
            if (item.ID.Equals(id))
            {
                return item.orderID;
            }
        }
        return null;
    }
    /// <summary>
    /// Looks up by type, not ID. The first row of that type supplies firstPresentCount, and 0 is
    /// returned when no row has the type.
    /// </summary>
    public int GetDiomonCount(int type)
    {
        foreach (ChongZhiTableItemData item in chongzhiTableItemDataList)
        {
            if (item.type == type)
            {
                return item.firstPresentCount;
            }
        }
        return 0;
    }
    /// <summary>
    /// Same type lookup as GetDiomonCount, but returns presentCount.
    /// </summary>
    public int GetDimonCountRes(int type)
    {
        foreach (ChongZhiTableItemData item in chongzhiTableItemDataList)
        {
            if (item.type == type)
            {
                return item.presentCount;
            }
        }
        return 0;
    }
    /// <summary>
    /// Scans without stopping, so if several rows share the ID the last one is returned. With no
    /// match, a new default row is returned instead of null.
    /// </summary>
    public ChongZhiTableItemData GetOrderItem(int id)
    {
        ChongZhiTableItemData orderTableData = new ChongZhiTableItemData();
        foreach (ChongZhiTableItemData item in chongzhiTableItemDataList)
        {
            if (item.ID.Equals(id))
            {
                orderTableData = item;
            }
        }
        return orderTableData;
    }
    /// <summary>
    /// Adds the price of the first row with this ID to rechargeDiamond; for example, a total of 30
    /// plus a price of 6 gives 36. An unknown ID leaves the total unchanged.
    /// </summary>
    public void SetChongZhiData(int id)
    {
        foreach (ChongZhiTableItemData item in chongzhiTableItemDataList)
        {
            if (item.ID.Equals(id))
            {
                rechargeDiamond = rechargeDiamond + item.price;
                Debug.Log(rechargeDiamond);
                break;
            }
        }
    }
    /// <summary>
    /// Returns false both for an order not yet recharged and for an ID missing from orderInfoList.
    /// </summary>
    public bool IsChongZhi(int id)
    {
        foreach (OrderInfo item in orderInfoList)
        {
            if (item.ID.Equals(id))
            {
                return item.isChongZhi;
            }
        }
        return false;
    }
    /// <summary>
    /// Marks every order entry with this ID as recharged. An ID not in the list is ignored and no
    /// entry is added.
    /// </summary>
    public void ChongZhi(int id)
    {
        foreach (OrderInfo item in orderInfoList)
        {
            if (item.ID.Equals(id))
            {
                item.isChongZhi = true;
            }
        }
    }
    /// <summary>
    /// Returns the first row with this ID, or a new default row when none matches.
    /// </summary>
    public ChongZhiTableItemData GetChongZhiTableitemData(int id)
    {
        foreach (ChongZhiTableItemData chongZhiTableItem in chongzhiTableItemDataList)
        {
            if (chongZhiTableItem.ID.Equals(id))
            {
                return chongZhiTableItem;
            }
        }
        return new ChongZhiTableItemData();
    }
    /// <summary>
    /// Handles the recharge info response by overwriting the total. The order list is cleared and
    /// rebuilt only when rechargeInfos is present, so a null list keeps the previous flags. No
    /// notice is raised here.
    /// </summary>
    public void SetChongZhiData(int cmd, System.IO.MemoryStream stream)
    {
        RechargeInfoResponse msg = ProtoBuf.Serializer.Deserialize<RechargeInfoResponse>(stream);
        if (msg.success == true)
        {
            rechargeDiamond = msg.rechargeDiamond;
            if (msg.rechargeInfos != null)
            {
                orderInfoList.Clear();
                for (int i = 0; i < msg.rechargeInfos.Count; i++)
                {
                    OrderInfo order = new OrderInfo();
                    order.ID = msg.rechargeInfos[i].id;
                    // A recharge_times of 1 or more marks the order as recharged; 0 or less leaves
                    // it false.
                    if (msg.rechargeInfos[i].recharge_times > 0)
                    {
                        order.isChongZhi = true;
                    }
                    else
                    {
                        order.isChongZhi = false;
                    }
                    orderInfoList.Add(order);
                }
            }
        }
        else
        {
            string info = Table.GetErrorCodeTableData(msg.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    /// <summary>
    /// Returns only rows whose type is below 2 (for example types 0 and 1), in table order.
    /// </summary>
    public List<ChongZhiTableItemData> GetChongZhiItem()
    {
        List<ChongZhiTableItemData> itemList = new List<ChongZhiTableItemData>();
        for (int i = 0; i < chongzhiTableItemDataList.Count; i++)
        {
            if (chongzhiTableItemDataList[i].type < 2)
            {
                itemList.Add(chongzhiTableItemDataList[i]);
            }
        }
        return itemList;
    }
    /// <summary>
    /// Returns true when the ID is absent from orderInfoList, and false when any entry has it,
    /// whatever that entry's isChongZhi flag.
    /// </summary>
    public bool CheckId(int id)
    {
        foreach (OrderInfo orderItem in orderInfoList)
        {
            if (orderItem.ID.Equals(id))
            {
                return false;
            }
        }
        return true;
    }
}
