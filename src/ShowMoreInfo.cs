/*
 * Detail panel for one gift pack. ShowItem reads the pack from ShopData and its price from
 * ChongZhiData, lays out its resources and items as pooled MoreInfoItem entries in a grid, and
 * sets the countdown and buy state. The pool is created in Start and parked under tempobj;
 * ResetObj returns entries there before each fill and grows the pool when needed. Update refreshes
 * the countdown, which also decides isCanBuy. The panel hides on close and on protocol command
 * 706.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShowMoreInfo : MonoBehaviour
{
    public GameObject dimoObj;
    public UILabel namelabel;
    public UILabel timesLabel;
    public UILabel timeLabel;
    public UILabel dimonLabel;
    public UILabel priceLabel;
    public UILabel cangetLabel;
    public UIScrollView scroll;
    public UIGrid grid;
    private const string itemPath = ("Art/UI/Shop/MorInfoItem");
    public UIPanel panel;
    public GameObject tempobj;
    public GameObject timeObj;
    public UIButton buybtn;
    int index;
    int type;
    int itemId;
    int Index { get { return index; } }
    int Type { get { return type; } }
    public int ItemID { get { return itemId; } }
    float elapseTime = 0f;
    private long endTime;
    private int buyTimes;
    private string systemName;
    int BuyTimes { get { return buyTimes; } }
    private bool isCanBuy = true;
    bool IsCanBuy { get { return isCanBuy; } }
    bool isCanShow;
    /// <summary>
    /// Pool of cloned entries. Entries parented to grid are shown; entries under tempobj are
    /// parked.
    /// </summary>
    List<GameObject> objList = new List<GameObject>();
    public string SystemName 
    {
        get { return systemName; }
        set { systemName = value; }
    }
    bool IsCanShow { get { return isCanShow; } }
    void Start()
    {
        Common.AdjustScreenAspect(transform);
        ProtocolMessage.GetInstance().Register(this.gameObject, new UpdateProtocol(this.UpdateProtocol));
        systemName = GameLangrage.GetCharactor("37");
        // Builds ten entries up front, so most packs need no cloning when shown.
        CreateItem(10);
    }
   public void CreateItem(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            GameObject gift = ResourceLoadManage.GetInstance().CloneResource(itemPath, Vector3.zero, Quaternion.identity) as GameObject;
            Common.ObjectReSet(gift);
            gift.transform.localPosition = Vector3.zero;
            gift.transform.localScale = Vector3.one;
            gift.transform.parent = tempobj.gameObject.transform;
            objList.Add(gift);
        }
    }
    public void ResetObj(int count)
    {
        // Every pooled entry goes back under tempobj first, so entries from the previous pack
        // leave the grid before the new layout is built.
        for (int i = 0; i < objList.Count; ++i)
        {
            objList[i].transform.parent = tempobj.transform;
        }
        // The pool only grows. Asking for 12 with 10 pooled clones 2 more; asking for fewer clones
        // nothing.
        if (count>objList.Count)
        {
            CreateItem(count - objList.Count); 
        }
    }
    /// <summary>
    /// This is not gated by isCanShow. The countdown runs every second and resets isCanBuy from the
    /// time left, even when the pack has no time limit.
    /// </summary>
    void Update()
    {
        if (elapseTime >= 1f)
        {
            CanShowTimeAn();
            elapseTime = 0f;
        }
        else
        {
            elapseTime += RealTime.deltaTime;
        }
    }
    public void ShowItem(int id)
    {
        cangetLabel.text = GameLangrage.GetCharactor("1142");
        itemId = id;
        GiftsItem sItem =ShopData.GetInstance().GetGifts(id);
        if (sItem != null)
        {
            index = sItem.level;
            type = sItem.type;
        }
        // Name and price come from the recharge order table. An ID of 0 or less leaves them as
        // they were.
        ChongZhiTableItemData itemdata = ChongZhiData.GetInstance().GetOrderItem(id);
        if (itemdata.ID>0)
        {
            namelabel.text = itemdata.name;
            // A running clock keyed by the item id replaces the price with text 1161 and disables
            // the buy button.
            if (ClockTimerManager.GetInstance().HasClock(ItemID.ToString()))
            {
                priceLabel.text = GameLangrage.GetCharactor("1161");
                buybtn.isEnabled = false;
            }
            else 
            {
                priceLabel.text = itemdata.symbol + itemdata.price.ToString();
                buybtn.isEnabled = true;
            }
        }
        if (sItem!=null)
        {
            // The pool is sized for all resources plus all items. Diamonds are counted even though
            // they get no grid entry, so there are always enough slots.
            this.ResetObj(sItem.itemid.Count + sItem.res_type.Count);
            // endTime keeps the raw value; CanShowTimeAn divides it by 1000 before comparing it
            // with the server clock.
            endTime = sItem.time;
            buyTimes = sItem.buyTiems;
            if (sItem.time > 0)
            {
                timeObj.SetActive(true);
                isCanShow = true;
            }
            else
            {
                timeObj.SetActive(false);
                isCanShow = false;
            }

            // Buy count rule: above 0 shows the remaining count with text 1101 and allows buying;
            // exactly 0 blocks buying; any negative value allows buying and shows no count.
            if (sItem.buyTiems > 0)
            {
                isCanBuy = true;
                timesLabel.text = string.Format(GameLangrage.GetCharactor("1101"), sItem.buyTiems);
            }
            else if (sItem.buyTiems == 0)
            {
                timesLabel.text = string.Empty;
                isCanBuy = false;
            }
            else
            {
                isCanBuy = true;
                timesLabel.text = string.Empty;
            }
            if (sItem.res_type != null)
            {
                for (int i = 0; i < sItem.res_type.Count; i++)
                {
                    // The first diamond entry shows its amount at dimoObj and ends the scan. Each
                    // non-diamond before it hides dimoObj, so with no diamond it ends hidden, and
                    // an empty list keeps its previous state.
                    if (sItem.res_type[i] == Game.DIAMOND)
                    {

                        dimoObj.SetActive(true);
                        dimonLabel.text = sItem.res_cnt[i].ToString();
                        break;
                    }
                    else
                    {
                        dimoObj.SetActive(false);
                    }
                }
            }
            // num counts the resource entries placed so far, and items fill the pool from that
            // offset. For res_type [DIAMOND, 1, 4] with two items, resources take slots 0 and 1
            // and items take slots 2 and 3.
            int num =0;
            for (int j = 0; j < sItem.res_type.Count; j++)
            {
                string picname = string.Empty;
                string name = string.Empty;
                string count = string.Empty;
                if (sItem.res_type[j]!=Game.DIAMOND)
                {
                    count = "x" + Common.GetNumberText(sItem.res_cnt[j], true, false);
                    // Sprite names follow the code (1 gives 13001, 12 gives 13012). Codes without
                    // a branch, such as 6, still get an entry, with an empty sprite and name.
                    if (sItem.res_type[j] == 1)
                    {
                        picname = "13001";
                        name = GameLangrage.GetCharactor("50").ToString();
                    }
                    else if (sItem.res_type[j] == 2)
                    {
                        picname = "13002";
                        name = GameLangrage.GetCharactor("49").ToString();
                    }
                    else if (sItem.res_type[j] == 3)
                    {
                        picname = "13003";
                        name = GameLangrage.GetCharactor("312").ToString();
                    }
                    else if (sItem.res_type[j] == 4)
                    {
                        picname = "13004";
                        name = GameLangrage.GetCharactor("143").ToString();
                    }
                    else if (sItem.res_type[j] == 5)
                    {
                        picname = "13005";
                        name = GameLangrage.GetCharactor("254").ToString();
                    }
                    else if (sItem.res_type[j] == 7)
                    {
                        picname = "13007";
                        name = GameLangrage.GetCharactor("357").ToString();
                    }
                    else if (sItem.res_type[j] == 8)
                    {
                        picname = "13008";
                        name = GameLangrage.GetCharactor("143").ToString();
                    }
                    else if (sItem.res_type[j] == 9)
                    {
                        picname = "13009";
                        name = GameLangrage.GetCharactor("478").ToString();
                    } 
                    else if (sItem.res_type[j] == 10)
                    {
                        picname = "13010";
                        name = GameLangrage.GetCharactor("394").ToString();
                    }
                    else if (sItem.res_type[j] == 11)
                    {
                        picname = "13011";
                        name = GameLangrage.GetCharactor("1016").ToString();
                    }
                    else if (sItem.res_type[j] == 12)
                    {
                        picname = "13012";
                        name = GameLangrage.GetCharactor("559").ToString();
                    }
                    objList[num].name = sItem.res_type[j].ToString();
                    Common.ObjectReSet(objList[num]);
                    objList[num].transform.parent = grid.transform;
                    objList[num].GetComponent<MoreInfoItem>().ShowItemInfo(picname, name, count, sItem.res_type[j] + ItemData.RESITEMID);
                    num++;
                } 
            }
            for (int i = 0; i < sItem.itemid.Count; i++)
            {
                Tips.GetInstance().Register(sItem.itemid[i].ToString());
                ItemInfo item = new ItemInfo();
                Table.GetItemInfo(sItem.itemid[i], out item);

                objList[i + num].name = sItem.itemid[i].ToString();
                Common.ObjectReSet(objList[i + num]);
                objList[i + num].transform.parent = grid.transform;
                // item_cnt is read at the same index as itemid, so it needs at least as many
                // entries.
                objList[i + num].GetComponent<MoreInfoItem>().ShowItemInfo(item.Icon.ToString(), item.ItemName, sItem.item_cnt[i].ToString(), sItem.itemid[i]);
            }
            // The fill range, scroll reset and grid reposition run after all entries are parented,
            // so the layout covers exactly num plus the item count.
            Common.SetPanelFillRange(panel, grid, 1, num + sItem.itemid.Count, false);
            scroll.ResetPosition();
            grid.Reposition();
        }
    }

    /// <summary>
    /// CanShowTime
    /// </summary>
    void CanShowTimeAn()
    {
        long time = ClockTimerManager.GetInstance().GetCurrentServerTime();
        // Seconds left are endTime / 1000 minus the server time, shown as 0 once past. For
        // example, endTime 1000060000 with server time 1000000 gives 60 seconds and allows buying;
        // 0 or less blocks it.
        long diffTime = endTime / 1000 - time;
        long showtime = diffTime < 0 ? 0 : diffTime;
        //如果 小于0 就修改为不能购买
        if (diffTime <= 0)
        {
            isCanBuy = false;
        }
        else
        {
            isCanBuy = true;
        }
        timeLabel.text = Common.GetTimeFormat(showtime, true);
    }

    public void BuyItems()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (IsCanBuy)
        {
            Common.ShowConnectUI(true, true);
            ChongZhiTableItemData sItem = ChongZhiData.GetInstance().GetOrderItem(ItemID);
            // Pays with the orderID of the recharge entry for ItemID. When buying is blocked,
            // nothing happens and no message is shown.
            SDKManager.GetInstance().Pay(sItem.orderID, ItemID); 
        }
    }
    public void CloseUI()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        gameObject.SetActive(false);
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int cmd = para.CMD;
        switch (cmd)
        {
            // Command 706 hides the panel; other commands are ignored.
            case 706:
                this.gameObject.SetActive(false);
                break;
        }
    }
}
