/*
 * Plain data holders for the shop: a notice payload that carries a command id together with a shop
 * type, an id, an item id and a reward, plus row records for shop items, gift boxes and rebate
 * offers. None of these types has logic, so every field keeps its default (0 or null) until a
 * caller sets it.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;
using CSProtoData;

/// <summary>
/// Handed to listeners as the notice payload; its properties return exactly what was last assigned.
/// </summary>
public class ShopDataReflctive : IMessageReflectiveParaInterface
{
    int cmd;
    int type;
    int id;
    string itemId;
    CSProtoData.RewardInfo rewardInfo;

    public ShopDataReflctive()
    {

    }

    public string ItemId
    {
        get
        {
            return itemId;
        }
        set
        {
            itemId = value;
        }
    }

    /// <summary>
    /// Required by the notice interface; a listener reads it to tell what happened, so set it
    /// before the payload goes out.
    /// </summary>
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

    public int Type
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

    public int ID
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

    public CSProtoData.RewardInfo Rewardinfo
    {
        get
        {
            return rewardInfo;
        }

        set
        {
            rewardInfo = value;
        }
    }
}

//商店
public class ShopDataItem
{
    public int shopType;
    public int id;
    public int item_id;
    public int count;
    public int res_cnt;
    public int res_type;
    public int limit_count;

    public ShopDataItem()
    {

    }
}

//礼包
public class BoxDataItem
{
    public int boxId;
    public string boxName;
    public string showPic;
    /// <summary>
    /// These lists stay null until assigned, so readers must check them first.
    /// </summary>
    public List<int> star1;
    public List<int> star1Count;
    public List<int> star2;
    public List<int> star2Count;
    public string goldShow;
    public string priceShow;
    public string peijianShow;
    public int diomonCost;
    public int keyId;

    public BoxDataItem()
    {

    }
}

public class RebateInfo
{
    public int id;
    /// <summary>
    /// All four lists are null in a new instance.
    /// </summary>
    public List<int> item_id;
    public List<int> item_cnt;
    public List<int> res_type;
    public List<int> res_cnt;
    public string start_time;
    public string end_time;
    public int re;//--促销商品折扣  
    public float per;//三种促销商品折扣
    public int times;//--该促销商品标识是否使用
    public RebateInfo()
    {

    }
}
