/*
 * Keeps the client's bag inventory in one lazily created shared instance, as a Hashtable of Item
 * objects keyed by their server ID string. Network handlers read protobuf messages from a
 * MemoryStream and rewrite entries through InsertItem and UpdateItem. These handlers are SetData
 * for the full package, SetItemAmount for changes, and the sell, merge and use responses. Most of
 * them then post the shared ItemeDataReflctive object through ProtocolMessage so listeners can
 * refresh. Query methods scan the whole table and build new lists, so their order follows
 * Hashtable enumeration and not insertion order.
 */
using System.Collections.Generic;
using System.IO;
using System.Collections;
using UnityEngine;

public class ItemData
{
    public static int RESITEMID = 41990000;
    /// <summary>
    /// Backing field for GetInstance; it stays null until the first call.
    /// </summary>
    private static ItemData itemData;
    /// <summary>
    /// Keys are ServerID strings and values are Item objects; insertions use Hashtable.Add, which
    /// throws if a ServerID is already present.
    /// </summary>
    public Hashtable itemList;
    private List<NoticeItem> NoticeTaps;
    private NoticeItem noticeItem;
    public List<Item> tempItemList;
    public List<CommonItem> commonItem;
    
    //物品数据改变
    ItemeDataReflctive itemdateReflactive;

    //用于判断物品列表里物品是否有变化
    public bool updateItemTemp;

    /// <summary>
    /// Creates the instance on the first call and returns that same object afterwards; the private
    /// constructor makes this the only way to obtain one.
    /// </summary>
    public static ItemData GetInstance()
    {
        if (ItemData.itemData == null)
        {
            itemData = new ItemData();
        }
        return itemData;
    }

    /// <summary>
    /// Allocates every collection up front, so later calls never see a null list or table.
    /// </summary>
    private ItemData()
    {
        itemList = new Hashtable();
        NoticeTaps = new List<NoticeItem>();
        tempItemList = new List<Item>();
        commonItem = new List<CommonItem>();
        itemdateReflactive = new ItemeDataReflctive();
    }

    public bool UpdateItemTemp
    {
        set 
        { 
            updateItemTemp = value; 
        }
        get 
        { 
            return updateItemTemp; 
        }
    }

    /// <summary>
    /// Raises the change flag even when serverID is not in the table. A count of zero or less
    /// removes the entry; any positive count overwrites Count. For example, UpdateItem("a", 0)
    /// drops "a", while an unknown ID leaves the table as it was.
    /// </summary>
    public void UpdateItem(string serverID, int count)
    {                
        UpdateItemTemp = true;

        if (itemList.ContainsKey(serverID))
        {            
            if (count <= 0)
            {
                itemList.Remove(serverID);
            }
            else
            {
                ((Item)itemList[serverID]).Count = count;
            }
        }
    }

    /// <summary>
    /// Resolves the type ID to the first matching stack found by enumeration and delegates to
    /// UpdateItem. When several stacks share a type, only that one stack changes.
    /// </summary>
    public void UpdateItemTyID(int typeID, int count)
    {
        UpdateItemTemp = true;

        Item temp = GetServerIDItem(typeID);

        if (temp != null)
        {
            UpdateItem(temp.ServerID, count);
        }
    }

    /// <summary>
    /// Direct hash lookup by server ID; returns null when the key is absent.
    /// </summary>
    public Item GetItem(string serverID)
    {
        if (itemList.Contains(serverID))
        {
            return (Item)itemList[serverID];
        }
        return null;
    }

    /// <summary>
    /// Linear scan by type ID that returns the first match in enumeration order, or null. It
    /// enumerates the singleton's table, which is this same instance.
    /// </summary>
    public Item GetServerIDItem(int itemID)
    {
        foreach (DictionaryEntry de in GetInstance().itemList)
        {
            Item item = (Item)de.Value;
            if (item.ItemID == itemID)
            {
                // Indexing by de.Key yields the same object as de.Value.
                return (Item)itemList[de.Key];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the item keyed by ID first, when present, whether or not it can be combined. It then
    /// appends every other item whose ComineItemID is non-zero. For example, if "7" has
    /// ComineItemID 0 and two other items are combinable, the result has three items with "7" at
    /// index 0.
    /// </summary>
    public List<Item> FindCombinedItems(string ID)
    {
        List<Item> list = new List<Item>();

        if (itemList.Contains(ID))
        {
            list.Add((Item)itemList[ID]);
        }
        foreach (DictionaryEntry de in itemList)
        {
            Item item = (Item)de.Value;

            // The key check keeps the selected item from being added a second time.
            if (item.itemInfo.ComineItemID != 0 && (string)de.Key != ID)//可以合成
            {
                list.Add(item);
            }
        }
        return list;
    }

    /// <summary>
    /// Same layout as FindCombinedItems: the item keyed by ID comes first, then every other item
    /// with a SellPrice above zero.
    /// </summary>
    public List<Item> FindSellItems(string ID)
    {
        List<Item> list = new List<Item>();
        if (itemList.Contains(ID))
        {
            list.Add((Item)itemList[ID]);
        }
        foreach (DictionaryEntry de in itemList)
        {
            Item item = (Item)de.Value;

            if (item.itemInfo.SellPrice > 0 && (string)de.Key != ID)//可以出售
            {
                list.Add(item);
            }
        }
        return list;
    }

    /// <summary>
    /// Returns a new list each call, so adding or removing elements does not change the table. The
    /// Item objects themselves are shared with the table.
    /// </summary>
    public List<Item> GetItems()
    {
        List<Item> list = new List<Item>();

        foreach (DictionaryEntry de in itemList)
        {
            list.Add((Item)de.Value);
        }
        return list;
    }

    /// <summary>
    /// Keeps the items whose BagType equals bagType; BagType is copied from the local table in
    /// InsertItem, not from the server.
    /// </summary>
    public List<Item> GetItems(int bagType)
    {
        List<Item> list = new List<Item>();
        foreach (DictionaryEntry de in itemList)
        {
            if (((Item)de.Value).itemInfo.BagType.Equals(bagType))
            {
                list.Add((Item)de.Value);                
            }
        }
        return list;
    }

    /// <summary>
    /// Handles the full package response by rebuilding the whole table from the server list.
    /// </summary>
    public void SetData(int cmd, MemoryStream stream)
    {
        CSProtoData.PkgInfoResponse pkgRes = (CSProtoData.PkgInfoResponse)ProtoBuf.Serializer.Deserialize<CSProtoData.PkgInfoResponse>(stream);

        if (pkgRes.success)
        {
            // This only records whether an earlier package was loaded. InsertItem sets the flag to
            // true for every item, so it stays false only when the table was empty and the
            // response carried no items.
            if(itemList.Count > 0)
            {
                UpdateItemTemp = true;
            }
            else
            {
                UpdateItemTemp = false;
            }


            // A null or empty item list leaves the previous table untouched instead of clearing
            // it.
            if (pkgRes.items != null && pkgRes.items.Count > 0)
            {
                if (itemList.Count > 0)
                {
                    itemList.Clear();
                }
                for (int i = 0; i < pkgRes.items.Count; i++)
                {
                    Item item = new Item();
                    InsertItem(item, pkgRes.items[i]);
                    // Add throws if two items in one response share a ServerID.
                    itemList.Add(item.ServerID, item);
                    
                }
            }
        }
        else
        {
            // Failure path: the error code is turned into display text and shown in a close-only
            // message box on the UICamera object.
            string des = Table.GetErrorCodeTableData(pkgRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, des, null);
        }
    }

    /// <summary>
    /// Hides the connecting indicator, then applies the remaining count (zero removes the stack).
    /// It adds the gold, shows it, and notifies listeners.
    /// </summary>
    public void SetSellResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false,false);

        CSProtoData.SellItemResponse sellFulRes = (CSProtoData.SellItemResponse)ProtoBuf.Serializer.Deserialize<CSProtoData.SellItemResponse>(stream);

        if (sellFulRes.success)
        {            
            this.UpdateItem(sellFulRes.id, sellFulRes.remain);
            // The gold field is treated as an increment here, and the same value appears in the
            // message. The merge handler assigns gold as a total instead.
            GameData.GetInstance().Gold += sellFulRes.gold;
            Message.ShowMessage(string.Format("{0} [ffcc00]{1} [-]{2}",GameLangrage.GetCharactor("253"), sellFulRes.gold, GameLangrage.GetCharactor("143")));

            // The reflective object is shared and reused. Only CMD and ServerID are set here, so
            // MergeID keeps whatever an earlier merge notice left in it.
            itemdateReflactive.CMD = cmd;
            itemdateReflactive.ServerID = sellFulRes.id;
            ProtocolMessage.GetInstance().Notice(itemdateReflactive);            
        }
        else
        {
            string des = Table.GetErrorCodeTableData(sellFulRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, des, null);
        }
    }

    /// <summary>
    /// Assigns gold as a total and applies the remaining count to the source stack. It then looks
    /// for the merged result by type ID among the current items.
    /// </summary>
    public void SetCombineItemResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false,false);
        
        CSProtoData.MergeItemResponse combineItemRes = (CSProtoData.MergeItemResponse)ProtoBuf.Serializer.Deserialize<CSProtoData.MergeItemResponse>(stream);

        if (combineItemRes.success)
        {
            GameData.GetInstance().Gold = combineItemRes.gold;
            UpdateItem(combineItemRes.id, combineItemRes.remain);
            Item item = new Item();
            // GetServerIDItem returns null when no stack of mergedItemId is in the table. In that
            // case no message is shown and the notice carries a null ServerID.
            item = GetServerIDItem(combineItemRes.mergedItemId);

            if(item != null)
            {
                Message.ShowMessage(GameLangrage.GetCharactor("253") + item.itemInfo.ItemName + " X" + combineItemRes.mergedItemCount);
            }

            itemdateReflactive.ServerID = item != null ? item.ServerID : null;
            // MergeID carries the source stack's server ID so listeners can refresh both the
            // source and the result.
            itemdateReflactive.MergeID = combineItemRes.id;
            itemdateReflactive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(itemdateReflactive);
        }
        else
        {
            string des = Table.GetErrorCodeTableData(combineItemRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, des, null);
        }
    }

    /// <summary>
    /// Logs the response as JSON and applies the remaining count. It then reacts to the first
    /// present payload in this order: unit, reward, plain success message.
    /// </summary>
    public void SetUseItemResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);

        CSProtoData.UseItemResponse res = (CSProtoData.UseItemResponse)ProtoBuf.Serializer.Deserialize<CSProtoData.UseItemResponse>(stream);

        string text = LitJson.JsonMapper.ToJson(res);
        Debug.Log(text);

        if (res.success)
        {
            UpdateItem(res.id, res.lap);

            //提示成功,发送刷新包括
            if (res.unitInfo != null)
            {
                // The unit is added to CampData before GetUnitInfo2 looks it up by the same id.
                // The result then goes to the building data and the main scene.
                CampData.GetInstance().AddUnit(res.unitInfo);
                Unit unit = CampData.GetInstance().GetUnitInfo2(res.unitInfo.id);
                CampBuildingData.GetInstance().AddNewUnit(cmd, unit);
                MainUI.GetInstance().mainScene.ShowRecvArmy(unit);
            }
            else if (res.rewardInfo != null)
            {
                if (LevelUpUI.GetInstance().IsShow)//有升级弹窗不放缓存
                {
                    // While the level-up window is shown, the reward is displayed now instead of
                    // being handed to the main scene.
                    Common.ShowRewardInfo(res.rewardInfo);
                }
                else
                {
                    MainUI.GetInstance().mainScene.SetRewardData(res.rewardInfo);
                }
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1109"));
            }

            // Every successful use asks the server for fresh resource values, whatever the payload
            // was.
            GameServerNetProcess.GetInstance().SendResRequestMessage();

            itemdateReflactive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(itemdateReflactive);
        }
        else
        {
            string des = Table.GetErrorCodeTableData(res.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, des, null);
        }
    }

    /// <summary>
    /// Linear lookup by type ID, not server ID; returns the first match in enumeration order, or
    /// null.
    /// </summary>
    public Item GetItem(int id)
    {
        foreach (DictionaryEntry de in itemList)
        {
            if (((Item)de.Value).ItemID.Equals(id))
            {
                return (Item)de.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Fills an Item in two stages: first from the server's ItemInfo, then from the local item
    /// table looked up by type ID. The name and description the server sent are overwritten by the
    /// table's values. Combine, price, bag type, use reward and reduceTime come only from the
    /// table.
    /// </summary>
    private void InsertItem(Item item, CSProtoData.ItemInfo itemInfo)
    {
        UpdateItemTemp = true;
        item.ServerID = itemInfo.id;
        item.ItemID = itemInfo.tid;
        item.Count = itemInfo.lap;
        item.itemInfo.ItemName = itemInfo.name;
        item.itemInfo.ItemDesc = itemInfo.desc;
        item.itemInfo.SellPrice = itemInfo.price;
        item.itemInfo.Itemtype = itemInfo.type;
        item.itemInfo.OverlapNumber = itemInfo.overlap;
        item.itemInfo.CanUse = itemInfo.useable;
        item.itemInfo.Icon = itemInfo.icon;
        item.itemInfo.ItemProp = itemInfo.quality;
        item.itemInfo.costGold = itemInfo.synthCost;

        // A temporary Item is used only to receive the table row through the out parameter.
        Item info = new Item();
        Table.GetItemInfo(item.ItemID, out info.itemInfo);

        item.itemInfo.ID = info.itemInfo.ID;
        item.itemInfo.ComineItemID = info.itemInfo.ComineItemID;
        item.itemInfo.CombineItemCount = info.itemInfo.CombineItemCount;
        item.itemInfo.price = info.itemInfo.price;
        item.itemInfo.BagType = info.itemInfo.BagType;
        item.itemInfo.ItemName = info.itemInfo.ItemName;
        item.itemInfo.ItemDesc = info.itemInfo.ItemDesc;

        item.itemInfo.UseGetId = info.itemInfo.UseGetId;
        item.itemInfo.GetNumber = info.itemInfo.GetNumber;
        item.itemInfo.reduceTime = info.itemInfo.reduceTime;
    }

    /// <summary>
    /// Applies an incremental change list. Stacks already in the table get their new count; unknown
    /// stacks are built with InsertItem and added. The notice is posted on success even when the
    /// list is null.
    /// </summary>
    public void SetItemAmount(int cmd, MemoryStream stream)
    {
        CSProtoData.ItemAmountChangedNotify itemAmountRes = (CSProtoData.ItemAmountChangedNotify)ProtoBuf.Serializer.Deserialize<CSProtoData.ItemAmountChangedNotify>(stream);

        if (itemAmountRes.success)
        {

            if (itemAmountRes.items != null)
            {
                for (int i = 0; i < itemAmountRes.items.Count; i++)
                {
                    CSProtoData.ItemInfo itemInfo = itemAmountRes.items[i];
                    // Looks up by server ID, which is the same key InsertItem stores.
                    Item item = this.GetItem(itemInfo.id);
                    if (item != null)
                    {
                        // The count is assigned as given, so a stack at zero stays in the table
                        // here, unlike in UpdateItem. The change flag is not raised on this path.
                        item.Count = itemInfo.lap;
                    }
                    else
                    {
                        Item newItem = new Item();
                        InsertItem(newItem, itemInfo);
                        itemList.Add(newItem.ServerID, newItem);
                        UpdateItemTemp = true;
                    }              

                }
            }
            //刷新背包界面            
            itemdateReflactive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(itemdateReflactive);
        }

        else
        {
            string des = Table.GetErrorCodeTableData(itemAmountRes.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, des, null);
        }
    }

}
