/*
 * Keeps a pool of join-request rows under a grid and redraws it from ArmyGroupData's apply list.
 * Start registers UpdateProtocol for protocol messages, then builds one hidden row per current
 * request. Refresh grows the pool if it is short and detaches and hides every row. It then
 * re-parents and fills the first N rows, where N is the request count. Message 355 triggers that
 * redraw through ShowRefrence. applyObjList is only ever appended to, so the pool keeps its
 * largest size.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApplyInfo : MonoBehaviour , ISystemInterfaceUI
{
    /// <summary>
    /// Resource path of the row prefab that CreateObj clones.
    /// </summary>
    private const string APPLYPATH = "Art/UI/ArmyGroup/ApplyItem";
    private string systemName = null;
    public UIScrollView scroll;
    public UIGrid grid;
    public UIPanel panel;
    /// <summary>
    /// Row pool. It can hold more rows than there are requests; the extra rows stay detached and
    /// inactive.
    /// </summary>
    private List<GameObject> applyObjList = new List<GameObject>();
    public string SystemName
    {
        get
        {
            return systemName;
        }
        set
        {
            systemName = value;
        }
    }
    void Start()
    {
        Common.AdjustScreenAspect(transform);
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
        CreateAllObj();
        systemName = GameLangrage.GetCharactor("493");
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void CreateAllObj()
    {
        List<ApplygroupInfo> ApplyList = ArmyGroupData.GetInstance().GetApplygroupInfoList();
        for (int i = 0; i < ApplyList.Count; i++)
        {
            CreateObj();
        }
    }
    public void CreateObj()
    {
        GameObject obj = ResourceLoadManage.GetInstance().CloneResource(APPLYPATH
            , Vector3.zero, Quaternion.identity) as GameObject;
        if (obj != null)
        {
            obj.transform.localPosition = Vector3.zero;
            Common.ObjectReSet(obj);
            obj.transform.parent = grid.transform;
            // New rows start hidden. Refresh activates rows by index, so list order decides which
            // row shows which request.
            applyObjList.Add(obj);
            obj.SetActive(false);
        }
    }
    public void ResetObj()
    {
        List<ApplygroupInfo> ApplyList = ArmyGroupData.GetInstance().GetApplygroupInfoList();
        // Grow the pool so Refresh can index applyObjList[i] for every request. With 5 requests
        // and 3 rows, this creates 2 more.
        if (ApplyList.Count > applyObjList.Count)
        {
            for (int i = applyObjList.Count; i < ApplyList.Count; i++)
            {
                CreateObj();
            }
        }
        for (int i = 0; i < applyObjList.Count; i++)
        {
            // Detaching takes every row out of the grid, so grid.Reposition later lays out only
            // the rows that Refresh re-parents.
            applyObjList[i].transform.parent = null;
            applyObjList[i].SetActive(false);
        }
    }
    public void Refresh()
    {
        ResetObj();
        List<ApplygroupInfo> ApplyList = ArmyGroupData.GetInstance().GetApplygroupInfoList();
        for (int i = 0; i < ApplyList.Count; i++)
        {
            // A row whose object has no ApplyInfoItem stays hidden and detached.
            ApplyInfoItem item = applyObjList[i].GetComponent<ApplyInfoItem>();
            if (item != null)
            {
                applyObjList[i].name = ApplyList[i].id;
                item.Refresh(ApplyList[i]);
                item.transform.parent = grid.transform;
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(true);
                item.IsChange = true;
            }
        }
        grid.Reposition();
        scroll.ResetPosition(true);
        Common.SetPanelFillRange(panel, grid, 1, ApplyList.Count);
    }

    public void ShowRefrence()
    {
        ResetObj();
        Refresh();
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int cmd = para.CMD;
        // Only message 355 is handled; it rebuilds the whole list from current data.
        switch (cmd)
        {
            case 355:
                ShowRefrence();
                break;
            default:
                break;
        }
    }
}
