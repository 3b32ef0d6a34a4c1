/*
 * Fills the preset cells in getOilItemList, one per sorted type 5 activity entry in order, passing
 * each entry and the list's tag to its OilGetItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewGetOilAnchor : MonoBehaviour
{
    public List<GameObject> getOilItemList = new List<GameObject>();

    public void ShowGetOilItems()
    {
        ActivityDataInfo loadShowInfo = ActivityData.GetInstance().GetLoadShowList(5);
        List<ActivitInfo> ShowSort = Sort.SortActivitInfo(loadShowInfo.activities);
        for (int i = 0; i < ShowSort.Count; i++)
        {
            getOilItemList[i].GetComponent<OilGetItem>().GetOilItem(ShowSort[i], loadShowInfo.tag);
        }
    }
}
