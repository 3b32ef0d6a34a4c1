/*
 * Plain data holders for recharge data: GiftsItem describes one gift pack, and RechargeTagDetail
 * groups activities and gifts under a type and a tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftsItem
{
    public int id;
    public string name;
    public int level;
    public int type;
    public long time;
    public int buyTiems;
    public int funcType;
    /// <summary>
    /// These four lists start empty, so a new GiftsItem never has them null, while
    /// RechargeTagDetail's lists start null until assigned.
    /// </summary>
    public List<int> itemid = new List<int>();
    public List<int> item_cnt = new List<int>();
    public List<int> res_type = new List<int>();
    public List<int> res_cnt = new List<int>();
    public float dimonPrice;
    public string label;
    public int position;
    public int pic_type;
}

public class RechargeTagDetail
{
    public int type;
    public int tag;   //标签
    public List<ActivitInfo> activities;  //活动
    public List<GiftsItem> gifts;         //礼包
}
