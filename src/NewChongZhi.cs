/*
 * Runs the recharge window, whose five pages are chosen by a tag: 1 fills chongzhiList, 2 the
 * NeMonthCardItem rows, 3 a pooled ChaoZhiItem list, 4 the EveryDayItem rows and 5 the
 * first-recharge reward grid. The public entry points first rebuild the tab buttons through
 * ChecSprite and then route to ShowAnchor. ShowAnchor stores the tag in nowTag, syncs the toggles
 * and calls the matching Show method. Each Show method activates its own root object and hides the
 * other four. Pages 3 and 5 reuse cloned prefabs kept in objList and itemList, parking them under
 * tempObj between refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewChongZhi : MonoBehaviour
{
	#region Private Member Variables

	private const string btnPath = "Art/UI/ChongZhi/ChargeBtn"; //充值按钮
	private const string itemPath = "Art/UI/ChongZhi/ChaozhiItem";//超值条目
	private const string ItemPath = "Art/UI/ChongZhi/Items";

	string systemName;
	AudioSource audioSource;
	/// <summary>
	/// Tag of the page on screen. It is 0 until a page is shown, so the first ShowAnchor call
	/// always goes through.
	/// </summary>
	int nowTag;
	/// <summary>
	/// Product id of the first-recharge activity, set in ShowFirstyDimon; ChongZhi will not pay
	/// while it is 0.
	/// </summary>
	int cardId;

	public UITexture uiTexture;

	public GameObject tempObj;
	public GameObject cardObj;
	public GameObject ChaoZhiobj;
	public GameObject dimonBuuObj;
	public GameObject FristyObj;
	public GameObject EveryDayObj;

	public UIScrollView payscroll;
	public UIGrid paygrid;
	public UIPanel paypanle;
	public UIScrollBar paybar;

	public UIScrollView ChaozhiScroll;
	public UIGrid chaozhiGrid;
	public UIPanel ChaoZHiPanel;
	public UIScrollBar geftBar;

	public UILabel firstyBuyLabel;
	public UIButton firstyBuyBtn;
	public System.Collections.Generic.List<GameObject> chongzhiList = new System.Collections.Generic.List<GameObject>();
	public System.Collections.Generic.List<GameObject> cardList = new System.Collections.Generic.List<GameObject>(2);
	public System.Collections.Generic.List<GameObject> everyDayObjList = new System.Collections.Generic.List<GameObject>();
	/// <summary>
	/// Tab buttons; the last one is hidden when fewer than five tags come back.
	/// </summary>
	public System.Collections.Generic.List<GameObject> btnlist = new System.Collections.Generic.List<GameObject>(5);
	/// <summary>
	/// Pool for page 3, grown by CreateItem and never shrunk.
	/// </summary>
	System.Collections.Generic.List<GameObject> objList = new System.Collections.Generic.List<GameObject>();
	/// <summary>
	/// Pool for the first-recharge reward cells, grown by CreateItems.
	/// </summary>
	System.Collections.Generic.List<GameObject> itemList = new System.Collections.Generic.List<GameObject>();
	private int NowTag { get { return nowTag; } }

	public string SystemName { get { return systemName; } set { systemName = value; } }
	private int CardId { get { return cardId; } }
	#endregion
	#region Mono 

	void Awake()
	{
		SystemName = GameLangrage.GetCharactor("46");
		// Hooks UpdateProtocol to incoming server messages for this GameObject.
		ProtocolMessage.GetInstance().Register(this.gameObject, UpdateProtocol);
	}

	void Start()
	{
		Common.AdjustScreenAspect(this.transform);
		SetBKTextureAspect();
	}
	#endregion

	#region Normal Functions

	private void SetBKTextureAspect()
	{

		float aspect = Common.GetScreenAspect();
		if (Screen.width / (float)Screen.height < 1.5f)
		{
			// 720.0f / Screen.height * Screen.height equals 720 up to float rounding, so the
			// height is about 720 / aspect and the width about 1280. With aspect 1.0 that gives
			// 720 and 1280, and the height becomes 724 after the padding below. CeilToInt can add
			// one when the rounding lands just above a whole number.
			uiTexture.height = Mathf.CeilToInt(720.0f / Screen.height * Screen.height / aspect);
			uiTexture.width = Mathf.CeilToInt(1280.0f / Screen.width * Screen.width);
		}
		else
		{
			uiTexture.height = Mathf.CeilToInt(720.0f / Screen.height * Screen.height / aspect);
			uiTexture.width = Mathf.CeilToInt(1280.0f / Screen.width * Screen.width);
		}
		uiTexture.height += 4;
	}
	public void SetAudioSource(AudioSource audioSource)
	{
		this.audioSource = audioSource;
	}
	public void CreateItem(int count)
	{
		for (int i = 0; i < count; ++i)
		{
			// Each clone is reset and parked under tempObj; ShowChaoZhiDimon moves it into
			// chaozhiGrid when it is used.
			GameObject chongZhiInfoObj = ResourceLoadManage.GetInstance().CloneResource(itemPath, Vector3.zero, Quaternion.identity) as GameObject;

			Common.ObjectReSet(chongZhiInfoObj);
			chongZhiInfoObj.transform.localPosition = Vector3.zero;

			chongZhiInfoObj.transform.localScale = Vector3.one;
			chongZhiInfoObj.transform.parent = tempObj.gameObject.transform;
			objList.Add(chongZhiInfoObj);
		}
	}

	/// <summary>
	/// Returns every pooled row to tempObj, taking it out of chaozhiGrid, and then clones only the
	/// shortfall. For example, with 3 rows pooled, count 5 creates 2, while count 2 creates none
	/// and leaves the extra row parked.
	/// </summary>
	public void ResetObj(int count)
	{
		for (int i = 0; i < objList.Count; i++)
		{
			objList[i].transform.parent = tempObj.transform;
		}
		if (count > objList.Count)
		{
			CreateItem(count - objList.Count);
		}
	}

	private void CreateItems()
	{
		GameObject itemObject = ResourceLoadManage.GetInstance().CloneResource(ItemPath, Vector3.zero, Quaternion.identity) as GameObject;
		// A null clone is not added, so the pool can hold fewer cells than were asked for.
		if (itemObject != null)
		{
			itemObject.transform.localScale = Vector3.one;
			itemObject.transform.position = Vector3.zero;
			Common.ObjectReSet(itemObject);
			itemObject.transform.parent = tempObj.transform;
			itemList.Add(itemObject);
		}
	}

	private void ResetItemObj(int count)
	{
		for (int i = 0; i < itemList.Count; i++)
		{
			itemList[i].transform.parent = tempObj.transform;
		}
		// A negative shortfall makes the loop run zero times, so the pool never shrinks.
		int curCount = count - itemList.Count;
		for (int i = 0; i < curCount; i++)
		{
			CreateItems();
		}
	}


	void ChecSprite(bool isStar = false)
	{
		//如果有领取变可点则需要红点
		System.Collections.Generic.List<RechargeTagDetail> list = RechargeData.GetInstance().GetrechargeList();
		System.Collections.Generic.List<RechargeTagDetail> sortlist = Sort.SortRechargeTagInfo(list);
		for (int i = 0; i < sortlist.Count; i++)
		{
			// Each tab button is named after its tag so ResetBtnToggle and UpdateProtocol can find
			// it by name, and its click goes to SendShowConteLoad.
			btnlist[i].name = sortlist[i].tag.ToString();
			btnlist[i].GetComponent<ChongZhiBtnItem>().ShowItem(sortlist[i].tag);
			UIEventListener.Get(btnlist[i]).onClick = SendShowConteLoad;
		}
		// With fewer than five tags, the last button in btnlist is hidden.
		if (sortlist.Count < 5)
		{
			btnlist[btnlist.Count - 1].SetActive(false);
		}
		// isStar selects tab 1 directly, without going through ShowAnchor.
		if (isStar)
		{
			ResetBtnToggle(1);
		}
	}

	/// <summary>
	/// 选择具体的充值类型
	/// </summary>
	/// <param name="position"></param>
	public void ResetBtnToggle(int position)
	{
		// All toggles are cleared first, so only the button named after position ends up selected;
		// if no button matches, none is selected.
		for (int i = 0; i < btnlist.Count; i++)
		{
			btnlist[i].GetComponent<UIToggle>().CancelSelect();
		}
		for (int i = 0; i < btnlist.Count; i++)
		{
			if (btnlist[i].name.Equals((position).ToString()))
			{
				btnlist[i].GetComponent<UIToggle>().value = true;
				break;
			}
		}
	}
	/// <summary>
	/// 指定显示钻石
	/// </summary>
	public void ShowAchor()
	{
		ChecSprite(true);
		// nowTag is set directly instead of through ShowAnchor, so the page is filled even when
		// tag 1 is already current.
		nowTag = 1;

		cardObj.SetActive(false);
		ChaoZhiobj.SetActive(false);
		dimonBuuObj.SetActive(true);
		FristyObj.SetActive(false);
		EveryDayObj.SetActive(false);

		System.Collections.Generic.List<ChongZhiTableItemData> strList = ChongZhiData.GetInstance().GetChongZhiItem();
		if (strList != null)
		{
			for (int i = 0; i < chongzhiList.Count; i++)
			{
				// strList is indexed by row position, so it has to hold at least as many entries
				// as chongzhiList.
				chongzhiList[i].GetComponent<NChongZhiItem>().ShowItem(strList[i]);
			}
		}
	}

	/// <summary>
	/// 钻石页刷新,切换标签页的时候要刷新
	/// </summary>
	public void ShowBuyDimon()
	{
		cardObj.SetActive(false);
		ChaoZhiobj.SetActive(false);
		dimonBuuObj.SetActive(true);
		FristyObj.SetActive(false);
		EveryDayObj.SetActive(false);
		System.Collections.Generic.List<ChongZhiTableItemData> strList = ChongZhiData.GetInstance().GetChongZhiItem();
		if (strList != null)
		{
			for (int i = 0; i < chongzhiList.Count; i++)
			{
				chongzhiList[i].GetComponent<NChongZhiItem>().ShowItem(strList[i]);
			}
		}
	}
	/// <summary>
	/// 月卡刷新
	/// </summary>
	public void ShowCardDimon()
	{
		cardObj.SetActive(true);
		ChaoZhiobj.SetActive(false);
		dimonBuuObj.SetActive(false);
		FristyObj.SetActive(false);
		EveryDayObj.SetActive(false);

		// Rows are filled only when the tag 2 record has at least one activity.
		RechargeTagDetail temp = RechargeData.GetInstance().Getgifts(2);
		if (temp != null && temp.activities != null && (temp.activities.Count ) > 0)
		{
			List<ActivitInfo> sortActs = Sort.SortActivitInfo(temp.activities);
			for (int i = 0; i < cardList.Count; i++)
			{
				// Each row is named after its activity id so UpDateMonthItem can find it later;
				// rows follow the order returned by Sort.SortActivitInfo.
				cardList[i].name = sortActs[i].id.ToString();
				cardList[i].GetComponent<NeMonthCardItem>().ShowItem(sortActs[i], temp.type, temp.tag);
			}
		}
	}
	/// <summary>
	/// 首冲
	/// </summary>
	public void ShowFirstyDimon()
	{
		cardObj.SetActive(false);
		ChaoZhiobj.SetActive(false);
		dimonBuuObj.SetActive(false);
		FristyObj.SetActive(true);
		EveryDayObj.SetActive(false);
		// The default text is replaced below once the activity state is known.
		firstyBuyLabel.text = GameLangrage.GetCharactor("800");

		RechargeTagDetail temp = RechargeData.GetInstance().Getgifts(5);
		if (temp != null)
		{
			if (temp.activities != null)
			{
				// Only the first activity is used, and its product id becomes cardId for ChongZhi.
				cardId = temp.activities[0].product_id;
				int resCount = 0;
				int itemCount = 0;
				if (temp.activities[0].reward != null)
				{
					if(temp.activities[0].reward.resItems != null)
					{
						resCount = temp.activities[0].reward.resItems.Count;
					}
					if(temp.activities[0].reward.items != null)
					{
						itemCount = temp.activities[0].reward.items.Count;
					}

					// The pool is sized for item and resource rewards together: items take indexes
					// 0 to itemCount-1 and resources follow. For example, 2 items and 3 resources
					// fill cells 0-1 with items and 2-4 with resources.
					ResetItemObj(resCount + itemCount);
					if (itemCount > 0)
					{
						for (int i = 0; i < itemCount; i++)
						{
							itemList[i].name = (temp.activities[0].reward.items[i]).id.ToString();
							string iconName = (temp.activities[0].reward.items[i]).icon.ToString();
							if (i == 0)
							{
								// Only the first cell is activated here; the others keep whatever
								// active state they already had.
								itemList[i].SetActive(true);
								itemList[i].GetComponent<containItem>().ShowItem(iconName, (temp.activities[0].reward.items[i]).count);
							}
							else
							{
								itemList[i].GetComponent<containItem>().ShowItem(iconName, (temp.activities[0].reward.items[i]).count);
							}
							itemList[i].transform.localScale = Vector3.one;
							itemList[i].transform.parent = paygrid.transform;

							// Each cell is registered with Tips under its name, which is the item
							// id.
							Tips.GetInstance().Register(itemList[i].name);
						}
					}

					if (resCount > 0)
					{
						for (int i = 0; i < resCount; i++)
						{
							int resId;
							int icon;
							// GetResType turns the reward's resource type into the id used for the
							// cell name and the icon number.
							ActivityData.GetInstance().GetResType(temp.activities[0].reward.resItems[i].type, out resId, out icon);
							itemList[i + itemCount].gameObject.name = resId.ToString();
							itemList[i + itemCount].GetComponent<containItem>().ShowItem(icon.ToString(), (temp.activities[0].reward.resItems[i]).count);
							itemList[i + itemCount].transform.localScale = Vector3.one;
							itemList[i + itemCount].transform.parent = paygrid.transform;
							Tips.GetInstance().Register(resId.ToString());
						}
					}
					// After all cells are under paygrid, the panel range, scroll position and grid
					// layout are reset.
					Common.SetPanelFillRange(paypanle, paygrid, resCount + itemCount, 1, false);
					payscroll.ResetPosition(true);
					paygrid.Reposition();
					if (itemList.Count > 0)
					{
						// Cell 0 is always the first cell shown when there are rewards, and ShowTx
						// switches on its effect.
						itemList[0].GetComponent<containItem>().ShowTx();
					}
				}
			}
			paybar.value = 0.1f;
			// Button state: not yet recharged keeps the button enabled with one text; recharged
			// but unclaimed keeps it enabled with another; recharged and claimed disables it.
			firstyBuyBtn.isEnabled = true;
			if (temp != null && temp.activities != null && (temp.activities.Count) > 0)
			{
				if (temp.activities[0].recharged)
				{
					if (temp.activities[0].received == false)
					{
						firstyBuyLabel.text = GameLangrage.GetCharactor("768");
					}
					else
					{
						firstyBuyLabel.text = GameLangrage.GetCharactor("780");
						firstyBuyBtn.isEnabled = false;
					}
				}
				else
				{
					firstyBuyLabel.text = GameLangrage.GetCharactor("776");
				}
			}

		}
	}
	/// <summary>
	/// 每日礼包刷新
	/// </summary>
	public void ShowEveryDayDinon()
	{
		cardObj.SetActive(false);
		ChaoZhiobj.SetActive(false);
		dimonBuuObj.SetActive(false);
		FristyObj.SetActive(false);
		EveryDayObj.SetActive(true);
		RechargeTagDetail temp = RechargeData.GetInstance().Getgifts(4);
		if (temp != null && temp.activities != null && temp.activities.Count > 0)
		{
			List<ActivitInfo> sortActs = Sort.SortActivitInfo(temp.activities);
			for (int i = 0; i < everyDayObjList.Count; i++)
			{
				everyDayObjList[i].name = sortActs[i].id.ToString();
				everyDayObjList[i].GetComponent<EveryDayItem>().ShowItem(sortActs[i]);
			}
		}
	}
	/// <summary>
	/// 超值礼包刷新
	/// </summary>
	public void ShowChaoZhiDimon()
	{
		cardObj.SetActive(false);
		ChaoZhiobj.SetActive(true);
		dimonBuuObj.SetActive(false);
		FristyObj.SetActive(false);
		EveryDayObj.SetActive(false);
		RechargeTagDetail temp = RechargeData.GetInstance().Getgifts(3);
		if (temp != null && temp.gifts != null)
		{
			List<GiftsItem> sortgfits = Sort.SortGiftsItem(temp.gifts);
			// All pooled rows are parked and the pool is grown, then only the first
			// sortgfits.Count rows go back under chaozhiGrid; surplus rows stay under tempObj.
			ResetObj(sortgfits.Count);
			for (int i = 0; i < sortgfits.Count; i++)
			{
				objList[i].name = sortgfits[i].id.ToString();
				objList[i].transform.parent = chaozhiGrid.transform;
				Common.ObjectReSet(objList[i]);
				objList[i].GetComponent<ChaoZhiItem>().ShowItem(sortgfits[i]);
			}
			Common.SetPanelFillRange(ChaoZHiPanel, chaozhiGrid, 1, sortgfits.Count, false);

			ChaozhiScroll.ResetPosition(true);
			chaozhiGrid.Reposition();
			geftBar.value = 0.01f;
		}
	}
	/// <summary>
	/// 发送点击btn信息
	/// </summary>
	/// <param name="obj"></param>
	private void SendShowConteLoad(GameObject obj)
	{
		int tag = obj.GetComponent<ChongZhiBtnItem>().TagBtn;
		ShowAnchor(tag);
	}
	/// <summary>
	/// 选择标签页
	/// </summary>
	/// <param name="tag"></param>
	void ShowAnchor(int tag)
	{
		// Clicking the current tab does nothing; UpdateNow is the way to repaint the same page.
		if (nowTag == tag)
		{
			return;
		}
		nowTag = tag;
		ResetBtnToggle(tag);

		// A tag outside 1 to 5 still updates nowTag and the toggles but shows no page.
		if (tag == 1)
		{
			ShowBuyDimon();
		}
		else if (tag == 2)
		{
			ShowCardDimon();
		}
		else if (tag == 5)
		{
			ShowFirstyDimon();
		}
		else if (tag == 4)
		{
			ShowEveryDayDinon();
		}
		else if (tag == 3)
		{
			ShowChaoZhiDimon();
		}
	}
	/// <summary>
	/// 指定显示首充
	/// </summary>
	public void ShowFistPay()
	{
		ChecSprite();
		ShowAnchor(5);
	}
	/// <summary>
	/// 根据类型显示标签页
	/// </summary>
	/// <param name="type"></param>
	public void ShowAnchorByType(int type)
	{
		ChecSprite();
		// Type 0 opens tag 4; any other type is used directly as the tag.
		if (type == 0)
		{
			ShowAnchor(4);
		}
		else
		{
			ShowAnchor(type);
		}

	}
	/// <summary>
	/// 显示月卡
	/// </summary>
	public void ShowMonthCard()
	{
		ChecSprite();
		ShowAnchor(2);
	}
	/// <summary>
	/// 刷新当前
	/// </summary>
	void UpdateNow()
	{
		// Unlike ShowAnchor, there is no early return here, so the current page is always
		// repainted.
		ResetBtnToggle(nowTag);
		if (nowTag == 1)
		{
			ShowBuyDimon();
		}
		else if (nowTag == 2)
		{
			ShowCardDimon();
		}
		else if (nowTag == 5)
		{
			ShowFirstyDimon();
		}
		else if (nowTag == 4)
		{
			ShowEveryDayDinon();
		}
		else if (nowTag == 3)
		{
			ShowChaoZhiDimon();
		}
	}
	/// <summary>
	/// 直接领取首充
	/// </summary>
	public void GetPayInRece()
	{
		AudioManager.GetInstance().PlayConfirm(audioSource);
		RechargeTagDetail temp = RechargeData.GetInstance().Getgifts(5);
		if (temp != null && temp.activities != null)
		{
			// When orderInfoList has at least one entry and the first activity is not yet
			// received, the button claims the reward. Every other case goes to ChongZhi, which
			// pays only once cardId has been set.
			if (ChongZhiData.GetInstance().orderInfoList.Count > 0)
			{
				if (temp.activities[0].received == false)
				{
					Common.ShowConnectUI(true);
					GameServerNetProcess.GetInstance().SendReceiveRewardRequest(temp.type, temp.tag, temp.activities[0].id);
				}
				else
				{
					ChongZhi();
				}
			}
			else
			{
				ChongZhi();
			}
		}
	}

	/// <summary>
	///  充值 CardId为0时不能点击充值
	/// </summary>
	public void ChongZhi()
	{ 
		Debug.Log(CardId);
		// cardId stays 0 until ShowFirstyDimon has read an activity.
		if (CardId <= 0)
			return;
		string orderId = ChongZhiData.GetInstance().GetOrderID(CardId);
		if (orderId != null)
		{
			Common.ShowConnectUI(true, true);
			SDKManager.GetInstance().Pay(orderId, CardId);
		}
	}

	/// <summary>
	/// 关闭页面
	/// </summary>
	public void CloseUI()
	{   
        // Goes back to whichever scene UI exists, checking the main scene first; the main camera
        // is re-enabled only for the main scene.
        if (MainUI.GetInstance().mainScene != null)
        {
            MainUI.GetInstance().mainScene.Back();
            MainUI.GetInstance().mainScene.EnableMainCamera(true);
        }
        else if (MainUI.GetInstance().groupFightSceneUI != null)
        {
            MainUI.GetInstance().groupFightSceneUI.Back();
        }
        // First-recharge data is removed only once IsCollected is set.
        if (RechargeData.GetInstance().IsCollected)
			RechargeData.GetInstance().RemoveFirsty();
		if (this.gameObject.activeSelf)
			this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 刷新数据
	/// </summary>
	/// <param name="id">id</param>
	/// <param name="type">类型</param>
	void UpDateMonthItem(int id, int type)
	{
		// GetActivityInfo takes type then id, while this method takes id then type. The row is
		// found by the name ShowCardDimon gave it.
		ActivitInfo anchorInfo = RechargeData.GetInstance().GetActivityInfo(type, id);
		if (anchorInfo != null)
		{
			for (int i = 0; i < cardList.Count; i++)
			{
				if (cardList[i].name.Equals(id.ToString()))
				{
					cardList[i].GetComponent<NeMonthCardItem>().UpDateAncor(anchorInfo);
					break;
				}
			}
		}
	}

	public void UpdateEveryDay(int type, int id)
	{
		// Repaints only the daily row named after id; nothing happens when the activity or the row
		// is missing.
		ActivitInfo anchorInfo = RechargeData.GetInstance().GetActivityInfo(type, id);
		if (anchorInfo != null)
		{
			for (int i = 0; i < everyDayObjList.Count; i++)
			{
				if (everyDayObjList[i].name.Equals(id.ToString()))
				{
					everyDayObjList[i].GetComponent<EveryDayItem>().ShowItem(anchorInfo);
					break;
				}
			}
		}
	}
	#endregion

	#region 消息回调
	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		int cmd = para.CMD;
		switch (cmd)
		{
			// 1203 carries type, id and tag. Tag 5 disables the first-recharge button, and tag 2
			// refreshes the one month-card row.
			case 1203:
				int tagType = ((RechargeDataReflctive)para).TYPE;
				int id = ((RechargeDataReflctive)para).ID;
				int tag = ((RechargeDataReflctive)para).Tag;
				if (tag == 5)
				{
					firstyBuyBtn.isEnabled = false;
				}
				else if (tag == 2) //月卡
				{
					UpDateMonthItem(id, tagType);
				}
				break;
			// 1202 repaints the current page unless it is tag 5. On tag 2 it also has button "2"
			// recheck its red dot.
			case 1202:
				if (nowTag != 5)
				{
					UpdateNow();
					if (nowTag == 2)
					{
						for (int i = 0; i < btnlist.Count; ++i)
						{
							if (btnlist[i].name.Equals("2"))
							{
								btnlist[i].GetComponent<ChongZhiBtnItem>().CheckHongDian();
								break;
							}
						}
					}
				}
				break;
			// 706 repaints page 3 only while that page is on screen.
			case 706:
				if (NowTag == 3)
				{
					ShowChaoZhiDimon();
				}
				break;
			default:
				break;
		}
	}
	#endregion
}
