/*
 * Builds the sign-in panel. A pool of cells cloned from a prefab path is parked under tempObj,
 * filled from the type 1 activity list and laid out in a grid, while a fixed list of seven cells
 * is filled from the type 8 list. Each cell is named after its entry id, which UpdaItem later uses
 * to find a seven-day cell to refresh. The number of received entries picks today's cell and the
 * range of BuQian cells. Today's cell gets its animation shortly after layout through a coroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
/// <summary>
/// //签到Panel
/// </summary>
public class NewContinueSign : MonoBehaviour
{
    private const string LoadPath = "Art/UI/Activity/newDaysItem";
    public GameObject tempObj;
    /// <summary>
    /// Pool of cloned cells. Unused cells stay under tempObj, and ShowItem moves the cells in use
    /// under the grid.
    /// </summary>
    List<GameObject> contLoadList = new List<GameObject>();
    public UIScrollView scrollView;
    public UIGrid grid;
    public UIPanel uipanel;
    //第几天签到
    public UILabel singonnoticLabel;
    //七日签到列表对象
    public List<GameObject> SevenObjList = new List<GameObject>();


    void Awake()
    {

        // Thirty cells are made up front; ShowItem adds more when the list needs them.
        CreateObj();
    }

    private void CreateItem()
    {
        GameObject loadObj = ResourceLoadManage.GetInstance().CloneResource(LoadPath, Vector3.zero, Quaternion.identity) as GameObject;
        loadObj.transform.parent = tempObj.gameObject.transform;
        Common.ObjectReSet(loadObj);
        contLoadList.Add(loadObj);
    }
    /// <summary>
    /// //构建场景
    /// </summary>
    private void CreateObj()
    {
        // Guard so the pool is filled only while it is still empty.
        if (contLoadList.Count <= 0)
            for (int i = 0; i < 30; i++)
            {
                CreateItem();
            }

    }

    private void ResetConLoadObj(int count)
    {
        // Every cell is first moved back under tempObj, so cells not used this time do not stay in
        // the grid.
        for (int i = 0; i < contLoadList.Count; i++)
        {
            contLoadList[i].transform.parent = tempObj.gameObject.transform;
        }
        // Grows the pool to count: with 30 cells and 34 entries, 4 are created, and when count
        // equals the pool size, summ is 0.
        if (contLoadList.Count <= count)
        {
            int summ = count - contLoadList.Count;
            for (int j = 0; j < summ; j++)
            {

                CreateItem();
            }
        }
    }

    public void ShowSevenItem()
    {
        ActivityDataInfo loadShowInfo = ActivityData.GetInstance().GetLoadShowList(8);
        if (loadShowInfo == null || loadShowInfo.activities == null)
            return;
        List<ActivitInfo> ShowSort = Sort.SortActivitInfo(loadShowInfo.activities);
        if (ShowSort.Count > 0)
        {
            // Walks SevenObjList by index into the sorted entries, so there must be at least as
            // many entries as seven-day cells.
            for (int i = 0; i < SevenObjList.Count; i++)
            {
                SevenObjList[i].name = ShowSort[i].id.ToString();
                NewContinuItem item = SevenObjList[i].GetComponent<NewContinuItem>();

                //构建今天充值是否为可领取
                bool reds = ActivityData.GetInstance().CheckSpriteRed(loadShowInfo.tag, loadShowInfo.type);

                // seven_day, clamped to 0, picks the one cell that is claimable and animated when
                // CheckSpriteRed is true; every other cell is shown as plain.
                int id = loadShowInfo.seven_day < 0 ? 0 : loadShowInfo.seven_day;
                if (reds)
                {
                    if (id == i)
                    {
                        item.ShowItemInfo(ShowSort[i], loadShowInfo.type, loadShowInfo.tag, loadShowInfo.replenishTime, true);
                        item.CheckAdmin(reds);

                    }
                    else
                    {
                        item.ShowItemInfo(ShowSort[i], loadShowInfo.type, loadShowInfo.tag, loadShowInfo.replenishTime);
                    }

                }
                else
                {
                    item.ShowItemInfo(ShowSort[i], loadShowInfo.type, loadShowInfo.tag, loadShowInfo.replenishTime);
                }
            }

        }

    }

    //构建数据
    public void ShowItem(bool ShowSeven = true)
    {
        //七日礼包功能显示构建
        if (ShowSeven)
        {
            ShowSevenItem();
        }

        ActivityDataInfo loadShowInfo = ActivityData.GetInstance().GetLoadShowList(1);
        if (loadShowInfo != null && loadShowInfo.activities != null)
        {
            ResetConLoadObj(loadShowInfo.activities.Count);
            //获取构建的signitem
            List<ActivitInfo> ShowSort = Sort.SortActivitInfo(loadShowInfo.activities);
            //获取已签到的数量
            int GetSinger = GetAllSingon(ShowSort);

            //构建今天充值是否为可领取
            bool reds = ActivityData.GetInstance().CheckSpriteRed(loadShowInfo.tag, loadShowInfo.type);

            // With reds true, the cell at index GetSinger (the count of received entries) is
            // today's claimable cell, and the cells after it up to actually_day are BuQian. For
            // example, 3 received and actually_day 6 make cell 3 claimable and cells 4 and 5
            // BuQian. With reds false, cells 3, 4 and 5 are all BuQian.
            if (reds)
            {
                for (int i = 0; i < ShowSort.Count; i++)
                {
                    contLoadList[i].name = ShowSort[i].id.ToString();
                    // Only cells moved under the grid here take part in grid.Reposition.
                    contLoadList[i].transform.parent = grid.gameObject.transform;
                    NewContinuItem itemScp = contLoadList[i].GetComponent<NewContinuItem>();
                    //今天充值是否为可领取
                    if (i == GetSinger)
                    {
                        itemScp.ShowItemInfo(ShowSort[i], loadShowInfo.type, loadShowInfo.tag, loadShowInfo.replenishTime, true);
                    }
                    else
                    {
                        //可补签领取
                        if (i < loadShowInfo.actually_day && i > GetSinger)
                        {
                            itemScp.ShowItemInfo(ShowSort[i], loadShowInfo.type, loadShowInfo.tag, loadShowInfo.replenishTime, false, true);
                        }
                        else
                        {
                            itemScp.ShowItemInfo(ShowSort[i], loadShowInfo.type, loadShowInfo.tag, loadShowInfo.replenishTime);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < ShowSort.Count; i++)
                {
                    contLoadList[i].name = ShowSort[i].id.ToString();
                    contLoadList[i].transform.parent = grid.gameObject.transform;
                    NewContinuItem itemScp = contLoadList[i].GetComponent<NewContinuItem>();
                    if (i < loadShowInfo.actually_day && i >= GetSinger)
                    {
                        itemScp.ShowItemInfo(ShowSort[i], loadShowInfo.type, loadShowInfo.tag, loadShowInfo.replenishTime, false, true);
                    }
                    else
                    {
                        itemScp.ShowItemInfo(ShowSort[i], loadShowInfo.type, loadShowInfo.tag, loadShowInfo.replenishTime);
                    }
                }
            }

            // Rows hold five cells: 30 entries give (29 / 5) + 1 = 6 rows, while 1 to 5 entries,
            // or 0 entries where -1 / 5 truncates to 0, give 1 row.
            int rowCount = (loadShowInfo.activities.Count - 1) / 5;

            if (rowCount <= 0)
            {
                rowCount = 1;
            }
            else
            {
                rowCount = rowCount + 1;
            }
            Common.SetPanelFillRange(uipanel, grid, loadShowInfo.activities.Count, rowCount);
            grid.Reposition();


            if (reds)
            {
                // Started only when today's cell is claimable; the animation is turned on 0.2
                // seconds later.
                StartCoroutine(StartCheck(GetSinger, reds));
            }
        }

        // Shows 15 minus replenishTime out of 15. This label is set even when the activities list
        // is null.
        if (loadShowInfo != null)
            singonnoticLabel.text = GameLangrage.GetCharactor("1275") + "\n" + string.Format(GameLangrage.GetCharactor("1276"), (15 - loadShowInfo.replenishTime), 15);

    }
    /// <summary>
    /// 隔0.2秒出现
    /// </summary>
    /// <param name="getSin"></param>
    /// <returns></returns>
    IEnumerator StartCheck(int getSin, bool isShow)
    {
        yield return new WaitForSeconds(0.2f);
        // The loop only looks for index getSin; if getSin is past the pool size, nothing is shown.
        for (int i = 0; i < contLoadList.Count; i++)
        {
            if (i == getSin)
            {
                NewContinuItem itemScp = contLoadList[i].GetComponent<NewContinuItem>();
                itemScp.CheckAdmin(isShow);
                break;
            }
        }
    }
    /// <summary>
    /// 获得总共签到数
    /// </summary>
    /// <param name="infoList"></param>
    /// <returns></returns>
    int GetAllSingon(List<ActivitInfo> infoList)
    {
        // Counts received entries; ShowItem uses this count as the index of the first unsigned
        // cell in the sorted list.
        int GetSingon = 0;
        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].received) GetSingon++;

        }
        return GetSingon;
    }

    public void UpdaItem(int id, int type, int tag)
    {
        //UpDaTe current Page
        for (int i = 0; i < SevenObjList.Count; i++)
        {
            // Matches by the name ShowSevenItem gave the cell, and only the seven-day cells are
            // searched.
            if (SevenObjList[i].name.Equals(id.ToString()))
            {

                ActivityDataInfo info = ActivityData.GetInstance().GetActivityDataInfo(tag);
                ActivitInfo infoActiInfo = ActivityData.GetInstance().GetActivityInfo(type, id);
                if (info != null)
                {
                    NewContinuItem realItemInfo = SevenObjList[i].GetComponent<NewContinuItem>();
                    // Redrawn without isCheck, so the refreshed cell cannot be claimed until
                    // ShowSevenItem runs again.
                    realItemInfo.ShowItemInfo(infoActiInfo, type, tag, info.replenishTime);
                }

                break;
            }

        }
    }

}
