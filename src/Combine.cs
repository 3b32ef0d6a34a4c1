/*
 * Rows are pooled through ResourceLoadManage under one prefab path. The chosen stack's server id
 * is kept in serverID, which Refresh, the merge buttons and the reply handler all share. Refresh
 * must run as a coroutine: it hands back the old rows, waits a frame, then builds new rows and
 * selects the first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Item merge dialog of the depot. The left grid lists the stacks that can be merged (rows are
/// SellItem cells that report a click through UpdateSellItem); the right side shows how many of
/// the chosen stack one merge takes and what it makes. Merging one or all sends the request; the
/// dialog redraws when the reply is announced.
/// </summary>
public class Combine : MonoBehaviour
{
    private const string COMBINEITEMPATH = "Art/UI/Depot/CombineItem";

    public UIGrid grid;
    public UIPanel uiPanel;
    public UISprite srcSprite;
    public UILabel srcName;
    public UILabel srcCount;
    public UISprite dstSprite;
    public UILabel dstName;
    public UILabel dstCount;
    public UIButton combineBtn;
    public UIButton combineAllBtn;

    private string serverID;

    void Start()
    {
        // Registers UpdateProtocol so that a merge reply can trigger a redraw.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
    }

    public IEnumerator Refresh(string id)
    {
        List<Item> itemList = ItemData.GetInstance().FindCombinedItems(id ?? string.Empty);
        // Counts down so the remaining indices stay valid if handing a row back detaches it from
        // the grid.
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            ResourceLoadManage.GetInstance().DestoryObject(grid.transform.GetChild(i).gameObject, COMBINEITEMPATH);
        }
        // Waits one frame after handing the old rows back before cloning new ones from the same
        // path.
        yield return null;
        for (int i = 0; i < itemList.Count; i++)
        {
            GameObject row = ResourceLoadManage.GetInstance().CloneResource(COMBINEITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (row != null)
            {
                row.transform.parent = grid.transform;
                Common.ObjectReSet(row);
                // Rows are named by server id, so each row's name matches the stack it shows.
                row.name = itemList[i].ServerID;
                SellItem cell = row.GetComponent<SellItem>();
                cell.SellAnthor = gameObject;
                cell.Refresh(itemList[i].itemInfo.ItemName, itemList[i].Count.ToString(), itemList[i].ItemID, itemList[i].ServerID, i == 0);
            }
        }
        grid.Reposition();
        Common.SetPanelFillRange(uiPanel, grid, itemList.Count, 0, false);
        // Selects the first stack. For an empty list it passes null, which blanks the right side
        // and disables both buttons.
        UpdateSellItem(itemList.Count > 0 ? itemList[0].ServerID : null);
    }

    /// <summary>
    /// A row was chosen (sent by its SellItem); null clears the right side.
    /// </summary>
    public void UpdateSellItem(string id)
    {
        serverID = id;
        Item item = id == null ? null : ItemData.GetInstance().GetItem(id);
        if (item == null)
        {
            srcName.text = string.Empty;
            srcCount.text = string.Empty;
            dstName.text = string.Empty;
            dstCount.text = string.Empty;
            combineBtn.isEnabled = false;
            combineAllBtn.isEnabled = false;
            return;
        }
        // At least one, so a zero merge count cannot cause a division by zero below. Example:
        // Count 7 and CombineItemCount 3 give "7/3" and "x2", and enable both buttons since 7 >=
        // 6; Count 5 gives "x1" and leaves Merge All off.
        int need = Mathf.Max(1, item.itemInfo.CombineItemCount);
        ItemInfo dst;
        Table.GetItemInfo(item.itemInfo.ComineItemID, out dst);
        srcSprite.spriteName = item.itemInfo.Icon.ToString();
        srcName.text = item.itemInfo.ItemName;
        srcCount.text = item.Count + "/" + need;
        dstSprite.spriteName = dst.Icon.ToString();
        dstName.text = dst.ItemName;
        dstCount.text = "x" + (item.Count / need);
        combineBtn.isEnabled = item.Count >= need;
        combineAllBtn.isEnabled = item.Count >= need * 2;
    }

    public void CombineItem()
    {
        SendMerge(false);
    }

    public void CombineAll()
    {
        SendMerge(true);
    }

    public void Close()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        gameObject.SetActive(false);
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // Ignored while the dialog is hidden; otherwise redraws with the current serverID, and
        // Refresh then moves the selection back to the first row.
        if (para.CMD == (int)MessageCmdConstant.S2CMERGEITEMRESPONSE && gameObject.activeSelf)
        {
            StartCoroutine(Refresh(serverID));
        }
    }

    private void SendMerge(bool all)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // The sound plays even when nothing is chosen; only the request is skipped.
        if (serverID == null)
        {
            return;
        }
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendMergeItemRequest(serverID, all);
    }
}
