/*
 * Lists all groups from ArmyGroupData.GetGroupList, using a pool of item objects cloned from the
 * GroupItem prefab. Awake creates one hidden item per entry. Refresh grows the pool if needed,
 * detaches and hides every item, then fills the first N in list order, names each after its group
 * id and lays out the grid. The id names let RefreshItem update a single row when protocol 351
 * arrives, and SendResetDirect sends an apply request by typed group name.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GroupList : MonoBehaviour, ISystemInterfaceUI
{
    private const string GROUPITEMPATH = "Art/UI/ArmyGroup/GroupItem";
    public UIInput inputGroupName;
    public UIScrollView scrollView;
    public UIGrid grid;
    public  UIPanel panel;//将要被Resize的UIPanle
    /// <summary>
    /// Pool of item objects; after Refresh only the first GetGroupList().Count entries are shown,
    /// and the rest stay inactive and detached.
    /// </summary>
    public List<GameObject> groupitemList = new List<GameObject>();
    string systemName;
    #region ISystemInterfaceUI 成员

    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }

    #endregion
    // Use this for initialization
    void Start()
    {
        Common.AdjustScreenAspect(transform);
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);

    }

    void Awake()
    {
        CreateAllObj();
        systemName = GameLangrage.GetCharactor("564");
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void CreateAllObj()//创建对象
    {
        List<GroupInfo> list = ArmyGroupData.GetInstance().GetGroupList();
        for (int i = 0; i < list.Count; ++i)
        {
            CreateItem();
        }
    }
    /// <summary>
    /// Each clone is parented to the grid and hidden; ResetObj later detaches it until Refresh uses
    /// it.
    /// </summary>
    public void CreateItem()//创建对象
    {
        GameObject obj = ResourceLoadManage.GetInstance().CloneResource(GROUPITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
        if (obj != null)
        {
            obj.transform.localPosition = Vector3.zero;
            Common.ObjectReSet(obj);
            obj.transform.parent = grid.transform;
            groupitemList.Add(obj);
            obj.SetActive(false);
        }
    }
    public void ResetObj()
    {
        List<GroupInfo> adventureTagList = ArmyGroupData.GetInstance().GetGroupList();
        // The pool only grows: with 5 pooled items and 8 groups, 3 are created; with 3 groups, the
        // pool stays at 5 and 2 remain hidden.
        if (groupitemList.Count < adventureTagList.Count)
        {
            for (int i = groupitemList.Count; i < adventureTagList.Count; ++i)
            {//创建list Count个
                CreateItem();
            }
        }
        //每个强制初始化
        for (int i = 0; i < groupitemList.Count; ++i)
        {
            groupitemList[i].SetActive(false);
            // Detaching matters because the grid lays out its children, and unparented items drop
            // out of that layout.
            groupitemList[i].transform.parent = null;
        }
    }
    public void Refresh()
    {
        ResetObj();
        List<GroupInfo> groupInfoList = ArmyGroupData.GetInstance().GetGroupList();
        for (int i = 0; i < groupInfoList.Count; ++i)
        {
            // Item i gets entry i, so the shown rank i + 1 matches the list position, and the
            // GameObject name becomes the group id that RefreshItem searches for.
            GameObject obj = groupitemList[i];
            obj.name = groupInfoList[i].id;
            obj.GetComponent<GroupListItem>().Refresh(i + 1, groupInfoList[i]);
            obj.transform.parent = grid.transform;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
        }
        Common.SetPanelFillRange(panel, grid, 1, groupInfoList.Count, false);
        // The grid is repositioned before the scroll view resets, so the reset sees the new
        // layout.
        grid.Reposition();
        scrollView.ResetPosition();
    }

    public void SendResetDirect()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        string rs = inputGroupName.value;

        // All spaces are removed before sending, so "My Group" is sent as "MyGroup"; an all-space
        // input shows message 565 instead.
        string result = rs.Replace(" ", string.Empty);
        if (!result.Equals(string.Empty))
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendApplyPartyRequest(null, result);
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("565"));
        }
    }

    /// <summary>
    /// 刷新一个特定的对象
    /// </summary>
    /// <param name="id"></param>
    public void RefreshItem(string id)
    {
        GroupInfo info = ArmyGroupData.GetInstance().GetGroupInfo(id);
        if (info != null)
        {
            for (int i = 0; i < groupitemList.Count; ++i)
            {
                if (groupitemList[i].name.Equals(id))
                {
                    // i + 1 matches the rank set by Refresh, since Refresh places group i in item
                    // i.
                    groupitemList[i].GetComponent<GroupListItem>().Refresh(i + 1, info);
                    break;
                }
            }
        }
    }
    

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int cmd = para.CMD;
        switch (cmd)
        {
            case 351:// 发送战队信息

                {
                    ArmyGroupDataReflctive data = (ArmyGroupDataReflctive)para;
                    // A message without an ID leaves the list unchanged.
                    if (data.ID != null)
                    {
                        RefreshItem(data.ID);
                    }
                }
                break;
        }
    }
}
