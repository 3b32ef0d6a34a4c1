/*
 * Lists the player's owned units whose fight count is below 99 as rows of four items inside a
 * scrolling panel, and keeps them current from protocol messages. ShowTrimUI rebuilds the list
 * from CampBuildingData and sizes the panel. Protocol updates then refresh single rows, remove a
 * row once its fight count reaches the limit, or refresh every row. restItemList is the only
 * record of the spawned items, and every update method walks it by each item's TID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RestUI : MonoBehaviour,ISystemInterfaceUI 
{
	private const string UnitInfoPBPath="Art/UI/Army/ArmyInfo7";
	/// <summary>
	/// Units at or above this fight count are left out of the list. Passing it to
	/// UpdateItemFightCount removes a unit's row.
	/// </summary>
	private const int MaxFightNumber = 99;

    public UIScrollView repairscrollView;
    public UIPanel repairPanel;
    public UIGrid grid;
    public UIAnchor anchor;
    public UITexture bkTexture;

	private string systemName;
    /// <summary>
    /// Owns the spawned row objects. It must be emptied together with destroying them, or later
    /// lookups will touch destroyed items.
    /// </summary>
    private List<GameObject> restItemList=new List<GameObject>();
	
	void Awake () 
	{
	}

	//系统名称
	public string SystemName
	{	
		get
		{
			return systemName;
		}
		set
		{
			systemName=value;
		}
		
	}

    /// <summary>
    /// 720 / Screen.height * Screen.height is 720, so the texture becomes ceil(720 / scale) high
    /// and 1280 wide. For example, scale 1.0 gives 1280x720. Aspect ratios above 2.0 skip the scale
    /// and use a fixed 1280x720.
    /// </summary>
    private void SetBKTextureAspect()
    {
        float scale = Common.GetScreenAspect();
        if ((float)Screen.width / (float)Screen.height < 1.5f)
        {
            bkTexture.height = Mathf.CeilToInt((720.0f / Screen.height * Screen.height) / scale);
            bkTexture.width = Mathf.CeilToInt(1280.0f / Screen.width * Screen.width);
        }
        else if ((float)Screen.width / (float)Screen.height >= 1.5f && (float)Screen.width / (float)Screen.height <= 2.0f)
        {
            bkTexture.height = Mathf.CeilToInt((720.0f / Screen.height * Screen.height) / scale);
            bkTexture.width = Mathf.CeilToInt(1280.0f / Screen.width * Screen.width);
        }
        else
        {
            bkTexture.height = 720;
            bkTexture.width = 1280;
        }
    }

	
	void Start () 
	{
        Common.AdjustScreenAspect(transform);
        // Registers the handler that receives the camp, silver, time and building-list messages.
        ProtocolMessage.GetInstance().Register(gameObject, new UpdateProtocol(UpdateProtocol));
        // The background shows the main scene's render texture, darkened to 0.7 brightness below.
        bkTexture.mainTexture = MainScene.RT;
        SetBKTextureAspect();
		systemName=GameLangrage.GetCharactor("502");
        Common.AdjustTextureColor(bkTexture, 0.7f);
        // Anchors to the UI root so the panel follows the screen edges.
        anchor.container = NGUITools.GetRoot(gameObject);
        anchor.ChangeAnchor();
	}

	/// <summary>
	/// Spawns one row per owned unit under the fight limit and records its TID and server id. Rows
	/// whose prefab fails to clone are skipped.
	/// </summary>
	private void CreateItem()
	{
        for (int i = 0; i < CampBuildingData.GetInstance().UnitInfoList.Count; i++)
        {
			UnitInfo unitInfo = CampBuildingData.GetInstance().UnitInfoList[i];
			if (unitInfo.fightCount < MaxFightNumber && unitInfo.hasOwn)
            {
				GameObject obj=ResourceLoadManage.GetInstance().CloneResource(
					UnitInfoPBPath,Vector3.zero,Quaternion.identity) as GameObject;
                if (obj != null)
                {
                    obj.transform.parent = grid.transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                    obj.name = unitInfo.ID.ToString();
                    obj.GetComponent<UnitInfoItemUI>().TID = unitInfo.ID;
                    obj.GetComponent<UnitInfoItemUI>().SID = unitInfo.serverID;
                    restItemList.Add(obj);
                }
			}
		}
	}

    //显示维修界面
    public void ShowTrimUI()
    {
		//清除现有的InfoItem
        if (restItemList.Count > 0)
        {
        	for(int i=0;i<restItemList.Count;i++)
			{
				// Destroy takes effect only at the end of the frame, so detaching first keeps the
				// old rows from being counted by the grid.Reposition later in this call.
				restItemList[i].transform.parent=null;
				GameObject.Destroy(restItemList[i]);
			}
			restItemList.Clear();
		}

		//添加新的InfoItem
        CreateItem();
		//更新InfoItem信息
        UpdateItemInfo();

        // Works out how many rows of four the panel needs. For example, 0 or 4 items give 1 row, 5
        // gives 2 and 9 gives 3. Because integer division truncates, an empty list (-1 / 4 = 0)
        // still gets one row.
        int verticalCount = (restItemList.Count - 1) / 4;
        if (verticalCount <= 0)
        {
            verticalCount = 1;
        }
        else
        {
            verticalCount += 1;
        }

        Common.SetPanelFillRange(repairPanel, grid, restItemList.Count, verticalCount, false);

        // Repositions the grid after the fill range is set and then scrolls back to the top, so
        // the new layout is shown from its start.
        grid.Reposition();
        repairscrollView.ResetPosition(true);
    }
	
	//更新InfoItem信息
	public void UpdateItemInfo()
	{
		// Refreshes every row from current camp data. Rows whose unit no longer exists are left
		// unchanged.
		for(int i=0;i<restItemList.Count;i++)
		{
			UnitInfoItemUI infoItem=restItemList[i].GetComponent<UnitInfoItemUI>();
			int tid = infoItem.TID;
			UnitInfo unitInfo = CampBuildingData.GetInstance().GetUnitInfo(tid);
			if(unitInfo != null)
			{
			    infoItem.SetInfo(unitInfo.level, unitInfo.fightCount,unitInfo.claz,unitInfo.onLine,unitInfo.isBuilding);
			}
		}
	}

    /// <summary>
    /// Handles the first row matching id. Reaching the fight limit removes that row, and a lower
    /// count refreshes it. The break directly after RemoveAt keeps the loop from skipping the next
    /// index. Build price labels are then updated on all rows.
    /// </summary>
    private void UpdateItemFightCount(int id,int fightCount)
    {
        for (int i = 0; i < restItemList.Count; i++)
        {
            UnitInfoItemUI infoItem = restItemList[i].GetComponent<UnitInfoItemUI>();
            if (infoItem.TID.Equals(id))
            {
                if (fightCount >= MaxFightNumber)
                {
                    restItemList[i].transform.parent = null;
                    Destroy(restItemList[i]);
                    restItemList.RemoveAt(i);
                    grid.Reposition();
                }
                else
                {
                    UnitInfo unitInfo = CampBuildingData.GetInstance().GetUnitInfo(id);
                    if (unitInfo != null)
                    {
                        infoItem.SetInfo(unitInfo.level, unitInfo.fightCount, unitInfo.claz, unitInfo.onLine, unitInfo.isBuilding);
                    }
                }
                break;
            }
        }

        for (int i = 0; i < restItemList.Count; i++)
        {
            UnitInfoItemUI infoItem = restItemList[i].GetComponent<UnitInfoItemUI>();
            infoItem.UpdateBuildPriceLable();
        }
    }

	
	//更新UI显示
	public void UpdateUnitInfoItemUI()
	{
		for(int i=0;i<restItemList.Count;i++)
		{
			UnitInfoItemUI infoItem=restItemList[i].GetComponent<UnitInfoItemUI>();
            infoItem.UpdateBuildPriceLable();
		}
	}
	
	//处理协议监听
	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		switch (para.CMD)
		{
		//更新基础信息
		case DataReflectiveCMD.Update_CampData:
            // A camp update carries the unit's TID and its new fight count.
            UpdateItemFightCount(((CampDataReflctive)para).UnitTid, ((CampDataReflctive)para).FightCount);
			break;

        case DataReflectiveCMD.Update_Silver:
			UpdateItemInfo();
			break;
        //更新时间
        case DataReflectiveCMD.Update_ClientTime:
        {
            // For time messages of type 4 the unit is looked up by server id and, if it exists (id
            // other than "0"), its row is removed by passing the fight limit.
            if (((GameDataReflctive)para).TimeupType == 4)
			{
                Unit unit = CampData.GetInstance().GetUnitInfo2(((GameDataReflctive)para).UnitSID);
                if (unit.id != "0")
                {
                    UpdateItemFightCount(unit.tid, MaxFightNumber);
                }
			}
            // The grid layer is reset for every client-time message, not only for type 4.
            UserGride.GetInstance().ResetLayer();
        }
            break;
        case DataReflectiveCMD.Update_BuildingList:
			DealWithBuildItem(para);
			break;
		default:
			break;
		}
	}
	
	//处理建造列表更新
	private void DealWithBuildItem(IMessageReflectiveParaInterface para)
	{
		UpdateItemInfo();
	}


	// Update is called once per frame
	void Update () 
	{
	}
}
