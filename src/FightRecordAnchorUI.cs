/*
 * Lists battle records from GroupFightData as FightRecordItem rows in a scrollable grid, reusing
 * rows between refreshes. Clicking a row sends a detailed-history request for that row's battleID,
 * and Close sends CMD 20008 so the enclosing record panel hides the whole view.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗记录界面
/// </summary>
public class FightRecordAnchorUI : MonoBehaviour {

    // 战斗记录
    private const string FightRecordItem = "Art/UI/GroupFight/Item/FightRecordItem";

    // 容器
    public UIScrollView scrollView;
    public UIPanel panel;
    public UIGrid grid;

    // 战斗记录列表
    private List<GameObject> fightItemList;

    void Awake()
    {
        // Pool of rows created so far; rows are never destroyed here, only hidden when there are
        // fewer records.
        fightItemList = new List<GameObject>();
    }

	void Start () {

	}
	
	void Update () {
	
	}

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
         AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().groupFightSceneUI.audioEffectSource);
        Game.GetInstance().gameReflective.CMD = 20008;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// 获取详细战报
    /// </summary>
    public void GetDetailFightRecord(GameObject obj)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().groupFightSceneUI.audioEffectSource);
        Common.ShowConnectUI(true, false);
        // Sends the battleID stored on the clicked row's FightRecordItem after the connect UI is
        // shown.
        GameServerNetProcess.GetInstance().SendGVGBattleHistoyFullInfoRequest(obj.GetComponent<FightRecordItem>().battleID);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData()
    {
        List<CSProtoData.GVGBattleInfo> battleInfoList = GroupFightData.GetInstance().GetBattleInfoList();
        // Rows match records by index: e.g. with 3 pooled rows and 5 records, rows 0 to 2 are
        // reused and 2 new rows are cloned.
        for (int i = 0; i < battleInfoList.Count; i++)
        {
            // 复用原先的
            if (fightItemList.Count > i)
            {
                fightItemList[i].SetActive(true);
                fightItemList[i].GetComponent<FightRecordItem>().SetData(battleInfoList[i]);
            }
            // 创建一个新的
            else
            {
                // A clone that comes back null is skipped, leaving that record without a row.
                GameObject fightItemOBJ = ResourceLoadManage.GetInstance().CloneResource(FightRecordItem, Vector3.zero, Quaternion.identity) as GameObject;
                if (fightItemOBJ != null)
                {
                    // The row is parented to the grid at unit scale and zero offset;
                    // grid.Reposition below lays it out.
                    fightItemOBJ.transform.parent = grid.gameObject.transform;
                    fightItemOBJ.transform.localScale = Vector3.one;
                    fightItemOBJ.transform.localPosition = Vector3.zero;
                    fightItemList.Add(fightItemOBJ);
                    fightItemOBJ.GetComponent<FightRecordItem>().SetData(battleInfoList[i]);
                    // The click handler is wired only when a row is created; reused rows keep it.
                    UIEventListener.Get(fightItemOBJ).onClick = GetDetailFightRecord;
                }
            }

        }
        // Surplus rows are hidden, e.g. a later refresh with 2 records hides rows 2 to 4 of a
        // 5-row pool.
        for (int i = battleInfoList.Count; i < fightItemList.Count; i++)
        {
            fightItemList[i].SetActive(false);
        }
        // The fill range is set from the record count before the scroll view and grid are
        // reset.
        Common.SetPanelFillRange(panel, grid, 1, battleInfoList.Count, false);
        scrollView.ResetPosition();
        grid.Reposition();
    }
}
