/*
 * Shows a popup listing the items the player gets back when a unit is reclaimed, and sends the
 * reclaim request. A coefficient from data table 27, divided by 100, scales every listed item
 * count. The gold price comes from table 24. OpenUI must be called first because it stores the
 * unit id that Restitution sends. The popup closes itself when the server confirms the reclaim.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class RestitutionAnchor : MonoBehaviour
{
    private const string RestitutionItemPath = "Art/UI/Item/RestitutionItem";

	public UITexture BK;
	public UILabel hintLabel;
	public UIScrollView scrollView;
	public UIPanel panel;
	public UIGrid grid;
	public UILabel priceLabel;

	//金币价格
	private int price;
	
	/// <summary>
	/// Multiplier for refunded item counts. For example, a table value of 50 gives 0.5.
	/// </summary>
	private float numberCoff;

	//当前单位SID
	private string unitID;

	//装备列表
	private List<GameObject> itemList;

	void Awake()
	{
		itemList=new List<GameObject>();
		
		//系数
        numberCoff = Table.GetDataTableData(27, 1)[0].Count / 100.0f;
	}

	// Use this for initialization
	void Start () 
	{
        Common.AdjustScreenAspect(transform);
        SetBKTextureAspect();
        //价格
        price = Table.GetDataTableData(24, 1)[0].Count;
		priceLabel.text=price.ToString();
		
        // The hint is filled with 5 and the coefficient as a whole percent. For example, 0.5 shows
        // 50.
        hintLabel.text = string.Format(GameLangrage.GetCharactor("1283"), 5, Mathf.FloorToInt((numberCoff * 100)));
		
		//协议监听
		ProtocolMessage.GetInstance().Register(gameObject, new UpdateProtocol(UpdateProtocol));
	}

    private void SetBKTextureAspect()
    {
        float scale = Common.GetScreenAspect();
        if ((float)Screen.width / (float)Screen.height < 1.5f)
        {
            BK.height = Mathf.CeilToInt((720.0f / Screen.height * Screen.height) / scale);
            BK.width = Mathf.CeilToInt(1280.0f / Screen.width * Screen.width);
        }
        else
        {
            BK.height = Mathf.CeilToInt((720.0f / Screen.height * Screen.height) / scale);
            BK.width = Mathf.CeilToInt(1280.0f / Screen.width * Screen.width);
        }
    }

	// Update is called once per frame
	void Update () 
	{
	}

	//关闭
	public void Close()
	{
		AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
		gameObject.SetActive(false);
	}

	//返还
	public void Restitution()
	{
		// The diamond balance must be strictly greater than the price. Equal or lower opens the
		// top-up box instead of sending.
		if((GameData.GetInstance().Diamond > price))
		{
			// Shows the connecting overlay while the reclaim request is pending. The popup is
			// hidden only when the reply message arrives.
			Common.ShowConnectUI(true, false);
			GameServerNetProcess.GetInstance().SendReclaimUnitRequest(unitID);
		}
		else
		{
			MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI, 0);
		}
	}

	//打开界面
	public void OpenUI(Unit unit)
	{
		// Destroys the previous unit's items before building the new list.
		for(int i=0;i<itemList.Count;i++)
		{
			GameObject.Destroy(itemList[i]);
		}
		itemList.Clear();
		
		unitID = unit.id;
		
		List<RestitutionItem> list = Table.GetRestitutionItem(unit);
		for(int i=0;i<list.Count;i++)
		{
            ItemInfo itemInfo = new ItemInfo();
            Table.GetItemInfo(list[i].itemID, out itemInfo);
			
			// Displayed count is the floored product. For example, 3 items at 0.5 gives 1.5 and
			// shows "x1". 2 items gives exactly 1.0, which fails the strict check below and is not
			// listed at all.
			int count = Mathf.FloorToInt(list[i].count*numberCoff);
			
			if(list[i].count*numberCoff > 1)//防止数量过少导致显示为0的情况
			{
				//实例化
				GameObject item = ResourceLoadManage.GetInstance().CloneResource(
							RestitutionItemPath,Vector3.zero,Quaternion.identity) as GameObject;
				if(item != null)
				{
					item.transform.parent = grid.gameObject.transform;
					item.transform.localScale = Vector3.one;
					item.transform.localPosition = Vector3.zero;
					item.name = itemInfo.ID.ToString();
                    item.GetComponent<UISprite>().spriteName = itemInfo.Icon.ToString();
                    item.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "x" + Common.GetNumberText(count, false, false);
	            	// Registers the item's name, which is its item ID, with the tooltip system.
	            	Tips.GetInstance().Register(item.name);
	            	itemList.Add(item);
				}
			}
		}

        // Rows of eight, at least one. For example, 8 items give 1 row and 9 give 2.
        int verticalCount = (itemList.Count - 1) / 8;
        if (verticalCount <= 0)
        {
            verticalCount = 1;
        }
        else
        {
            verticalCount += 1;
        }

        Common.SetPanelFillRange(panel, grid, itemList.Count, verticalCount, false);

        scrollView.ResetPosition(true);
        grid.Reposition();
    }
	
	//处理协议
	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		switch (para.CMD)
		{
			//拆除 协议
			case DataReflectiveCMD.DATAREFLECTIVE_CMD_RESTITUTIONUNIT:
				gameObject.SetActive(false);
				break;
			
			default:
				break;
		}
	}
}
