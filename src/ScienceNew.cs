/*
 * Drives the science panel. It shows one of three grids of science items (tank, soldier and money
 * tabs), keeps the supply, iron and research-slot counters up to date, and offers the purchase of
 * another research slot. Start registers UpdataScience with ProtocolMessage, so server updates
 * arrive there and either redraw the counters or start the UpdateItem coroutine, which redraws the
 * current tab's items. The last tab shown, held in scienceType, decides which list a refresh
 * redraws and which type ShowScienceDetail passes on. Slot purchase runs from ShowAddScieList
 * through message boxes that call SendBuyScience or ShowVipLevel by name.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScienceNew : MonoBehaviour,ISystemInterfaceUI
{
   
    public UITexture bkTexture;
    public UILabel scienceListName;
	public UILabel scienceCount;
	public UILabel pointCount;
	public UILabel supplyCount;
	public UILabel ironCount;
	public UIToggle tankeTog;
	public UIToggle soliderTog;
    public UIToggle monTog;

	public UIPanel panel;
	public UIScrollView scrollView;
	public UIGrid tankGrid;
	public UIGrid solidetGrid;
    public UIGrid monGrid;
	public GameObject addBtn;

	public UIScrollBar scrBar;

    /// <summary>
    /// Item objects for each tab. The show methods never add or remove entries; they only rename
    /// and refill the existing ones, so a list's length sets how many consecutive IDs that tab
    /// displays.
    /// </summary>
    public List<GameObject> tankObjList = new List<GameObject>();
    public List<GameObject> soliderObjList = new List<GameObject>();
    public List<GameObject> moneyObjList = new List<GameObject>();
	
	public GameObject itemDetailObj;
	private string systemName;
	private int scienceType;
    /// <summary>
    /// VIP level needed for the next slot, or -1 when none was found. ShowAddScieList sets it and
    /// ShowVipLevel reads it after the message box is confirmed.
    /// </summary>
    private int vipLevel = -1;



    


	public string SystemName
	{
		get { return systemName; }
		set { systemName = value; }
	}

	/// <summary>
	/// Holds the last shown tab as an int cast from the type enum. It stays 0 until a tab method
	/// runs, and UpdateItem and ShowScienceDetail both read it.
	/// </summary>
	int ScienceType
	{
		get { return scienceType; }
		set { scienceType = value; }
	}

    private void Start()
    {
        systemName = GameLangrage.GetCharactor("60");
        // UpdataScience receives every science protocol update for as long as this registration on
        // the gameObject lasts.
        ProtocolMessage.GetInstance().Register(gameObject, new UpdateProtocol(UpdataScience));
		Common.AdjustScreenAspect(transform);
        bkTexture.mainTexture = MainScene.RT;
        SetBKTextureAspect();
		Common.AdjustTextureColor(bkTexture,0.7f);
		scienceListName.text = GameLangrage.GetCharactor("858");

    }

    void Awake()
    {
		// Awake runs before Start, so this delegate is in place before any tab fills its items,
		// and items can then open the detail panel through ScienceData.
		ScienceData.GetInstance().showScienceDetail = ShowScienceDetail;
    }

	/// <summary>
	/// set bk texture
	/// </summary>
	private void SetBKTextureAspect()
	{
		float screenAspect = Common.GetScreenAspect();

		// Both branches compute the same sizes. 720f/Screen.height*Screen.height comes back to
		// about 720, which is then divided by screenAspect, and the width comes to about 1280. For
		// example, a screenAspect of 1.2 gives a height of CeilToInt(600) = 600.
		if((float)Screen.width/(float)Screen.height<1.5f)
		{
			bkTexture.height = Mathf.CeilToInt(720f/Screen.height * Screen.height / screenAspect);
			bkTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
		}
		else
		{
			bkTexture.height = Mathf.CeilToInt(720f/Screen.height * Screen.height / screenAspect);
			bkTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
		}
	}

	/// <summary>
	/// show  Tank Science
	/// </summary>
	public void ShowTankScience()
	{

		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		ShowTankeSciecne();
	}

	/// <summary>
	/// Fills the tank tab without the click sound; ShowTankScience plays the sound and then calls
	/// this. All three toggles are cleared before one is set, so exactly one tab looks selected.
	/// Among the tab methods, only this one also refreshes the counters through ShowRes.
	/// </summary>
	public void ShowTankeSciecne()
	{
		ScienceType = (int) type.tank;
        tankeTog.CancelSelect();
        soliderTog.CancelSelect();
        monTog.CancelSelect();
        ShowRes();
		tankeTog.value = true;
		tankGrid.gameObject.SetActive(true);
		solidetGrid.gameObject.SetActive(false);
        monGrid.gameObject.SetActive(false);

		int  beginId = ScienceData.GetInstance().tankScStatId;

        for(int i = 0; i < tankObjList.Count; ++i)
		{
			tankObjList[i].transform.localScale  = Vector3.one;
			// IDs run on from the table's start ID. A start of 100 with three objects names and
			// fills them as 100, 101 and 102.
			tankObjList[i].name = (beginId + i).ToString();
            tankObjList[i].GetComponent<ScienceNItem>().ShowItem(beginId + i,ScienceType);
			Common.ObjectReSet(tankObjList[i]);
		}

		scrBar.value = 0;
		
		// The grid is repositioned after every item is refilled, so the layout uses the new
		// contents, and the scroll view is then reset to its start.
		tankGrid.Reposition();

		scrollView.ResetPosition(true);

		Common.SetPanelFillRange(panel, tankGrid, 1, tankObjList.Count,false);
	}


	public void ShowRes()
	{
		// "N0" formats the whole number with group separators for the current culture, e.g. 12345
		// becomes 12,345 under an English culture.
		supplyCount.text =  GameData.GetInstance().Military.ToString("N0");

		ironCount.text =  GameData.GetInstance().Iron.ToString("N0");

		int deviceCount =  ScienceData.GetInstance().GetDeviingCount(); 

		int total = ScienceData.GetInstance().totalDivs;


		// The counter reads "in research/total slots". When every slot is busy (e.g. 3/3) it takes
		// the highlight color tag; otherwise (e.g. 2/3) it is white.
		if(deviceCount >= total)
		{
			scienceCount.text = "[87fff5]"+deviceCount.ToString()+"/"+total.ToString();
		}
		else
		{
			scienceCount.text = "[ffffff]"+deviceCount.ToString()+"/"+total.ToString();
		}


		// The add-slot button is hidden once the slot total reaches ScienceData.maxScienceCount.
		if(total >= (ScienceData.maxScienceCount))
        {
            addBtn.gameObject.SetActive(false);
        }
        else
        {
            addBtn.gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// show  soldier Science
	/// </summary>
	public void ShowsoliderScience()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		ScienceType = (int)type.solider;
        tankeTog.CancelSelect();
        soliderTog.CancelSelect();
        monTog.CancelSelect();
		soliderTog.value = true;
		tankGrid.gameObject.SetActive(false);
		solidetGrid.gameObject.SetActive(true);
        monGrid.gameObject.SetActive(false);

		int beginId = ScienceData.GetInstance().solidetScStatId;

		for(int i = 0; i < soliderObjList.Count; ++i)
		{
			soliderObjList[i].transform.localScale  = Vector3.one;
			soliderObjList[i].name = (beginId + i).ToString();
            soliderObjList[i].GetComponent<ScienceNItem>().ShowItem(beginId + i,ScienceType);
			Common.ObjectReSet(soliderObjList[i]);
		}
		scrBar.value = 0;

		solidetGrid.Reposition();

		scrollView.ResetPosition(true);

		Common.SetPanelFillRange(panel, solidetGrid, 1, soliderObjList.Count,false);
	
	}

    /// <summary>
    /// Money tab, built the same way from monScStatId and moneyObjList.
    /// </summary>
    public void ShowMonSciece()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        ScienceType = (int)type.mon;
        tankeTog.CancelSelect();
        soliderTog.CancelSelect();
        monTog.CancelSelect();
        monTog.value = true;
        tankGrid.gameObject.SetActive(false);
        solidetGrid.gameObject.SetActive(false);
        monGrid.gameObject.SetActive(true);

        int beginId = ScienceData.GetInstance().monScStatId;

        for (int i = 0; i < moneyObjList.Count; ++i)
        {
            moneyObjList[i].transform.localScale = Vector3.one;
            moneyObjList[i].name = (beginId + i).ToString();
            moneyObjList[i].GetComponent<ScienceNItem>().ShowItem(beginId + i, ScienceType);
            Common.ObjectReSet(moneyObjList[i]);
        }
        scrBar.value = 0;

        monGrid.Reposition();

        scrollView.ResetPosition(true);

        Common.SetPanelFillRange(panel, monGrid, 1, moneyObjList.Count, false);

    }


	//show， science， detail
    public void ShowScienceDetail(int itemId)
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (itemDetailObj.activeSelf == true)
            return;

		itemDetailObj.SetActive(true);

		itemDetailObj.GetComponent<ShowScienceDetail>().ShowScienceDeatil(itemId,ScienceType);

	}

    /// <summary>
    /// Waits 0.1 s, then redraws the counters and only the current tab's items. Each item is
    /// refilled with the ID it already holds rather than one recomputed from the start ID, and null
    /// entries are skipped.
    /// </summary>
    IEnumerator UpdateItem()
    {
        yield return new WaitForSeconds(0.1f);
        ShowRes();
        if (ScienceType == (int)type.tank)
        {
            for (int i = 0; i < tankObjList.Count; i++)
            {
                if (tankObjList[i] != null)
                {
                    int itemID = tankObjList[i].GetComponent<ScienceNItem>().ID;
                    tankObjList[i].GetComponent<ScienceNItem>().ShowItem(itemID, ScienceType);
                }
            }
        }
        else if (ScienceType == (int)type.solider)
        {
            for (int i = 0; i < soliderObjList.Count; i++)
            {
                if (soliderObjList[i] != null)
                {
                    int itemID = soliderObjList[i].GetComponent<ScienceNItem>().ID;
                    soliderObjList[i].GetComponent<ScienceNItem>().ShowItem(itemID, ScienceType);
                }
            }
        }
        else if (ScienceType == (int)type.mon)
        {

            for (int i = 0; i < moneyObjList.Count; i++)
            {
                if (moneyObjList[i] != null)
                {
                    int itemID = moneyObjList[i].GetComponent<ScienceNItem>().ID;
                    moneyObjList[i].GetComponent<ScienceNItem>().ShowItem(itemID, ScienceType);
                }
            }
        }

        // Clearing the flag means later DIVACIENCE updates are ignored until something sets
        // NeedRefresh again; ShowResMessageBox in the detail panel does this.
        ScienceData.GetInstance().NeedRefresh = false;
    }


    #region 添加科技

   public void ShowAddScieList()
   {
       AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
       // afterAddLe is the slot allowance that the player's current VIP level grants, and
       // nowLeveSciceList is the current slot total.
       int afterAddLe = VIPData.GetInstance().GetVIPInfoValue(GameData.GetInstance().VipLevel, VIPData.VIPInfoType.SCIENCESERIAL);

       int nowLeveSciceList = ScienceData.GetInstance().totalDivs;

       // Cost row for the next slot, looked up with table 1 and the current slot total. Nothing
       // happens when the row is missing.
       List<DataTableData> diaCons = Table.GetDataTableData(1, nowLeveSciceList);

       if (diaCons != null)
       {
           // Purchase is offered when the allowance is at least the current total. For example,
           // allowance 2 and total 2 gives 2 > 1, so a box offers slot 3 at diaCons[0].Count
           // diamonds, and confirming calls SendBuyScience. Allowance 1 and total 2 falls through
           // to the VIP search below.
           if (afterAddLe > nowLeveSciceList - 1)
           {


               string content = string.Format(GameLangrage.GetCharactor("1023"),
                                                  diaCons[0].Count,
                                                  nowLeveSciceList + 1);

               MessageBox.GetInstance().ShowImageMsgBox(GameObject.Find("UICamera"), "SendBuyScience", base.gameObject, GameLangrage.GetCharactor("23"),
                                                        content, SpeckalMessageBoxType.NULL);

           }
           else
           {

               vipLevel = GetvipLeve(ScienceData.GetInstance().totalDivs);

               // When no higher VIP level grants another slot, vipLevel stays -1 and no box is
               // shown.
               if (vipLevel > 0)
               {
                   string content = string.Format(GameLangrage.GetCharactor("1022"), vipLevel, (ScienceData.GetInstance().totalDivs + 1));

                   MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"),
                                                            "ShowVipLevel", base.gameObject, content, null, string.Empty,
                                                            string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
               }

           }
       }
   }

   /// <summary>
   /// Called by name from the message box. The VIP panel opens only when the required level is
   /// above the player's current one.
   /// </summary>
   void ShowVipLevel()
   {
       if(vipLevel > GameData.GetInstance().VipLevel)
       {
           (MainUI.GetInstance().mainScene as MainScene).ShowVipAnchor2(vipLevel);
       }
   }



  public void SendBuyScience()
  {
      // Here the cost row is looked up with the VIP allowance as its key, not with the slot total.
      int needCount = VIPData.GetInstance().GetVIPInfoValue(GameData.GetInstance().VipLevel, VIPData.VIPInfoType.SCIENCESERIAL);

      List<DataTableData> diaCons = Table.GetDataTableData(1, needCount);
      if (diaCons == null)
		{
			return;
		}

      // When diamonds are short, the recharge box opens and no request is sent.
      if (GameData.GetInstance().Diamond < diaCons[0].Count)
      {
          MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI,0);
          return;
      }

      // The connect indicator is shown before the buy request goes out.
      Common.ShowConnectUI(true, false);

      GameServerNetProcess.GetInstance().SendBuyScienceNumbRequest();

  }

  
  /// <summary>
  /// get need vip whith add science
  /// </summary>
  private int  GetvipLeve(int needVipLest)
  {
      int needVip = -1;
      for (int i = GameData.GetInstance().VipLevel + 1; i <= VIPData.GetInstance().Max_VipLevel; i++)
      {
          int serialCount = (VIPData.GetInstance().GetVIPInfoValue(i, VIPData.VIPInfoType.SCIENCESERIAL) + 1);
          if ((serialCount - ScienceData.GetInstance().totalDivs)> 0)
          {
                needVip = i;
                break;
          }
      }
      return needVip;
  }
  
  #endregion

  /// <summary>
  /// update protobuf
  /// </summary>
	public void UpdataScience(IMessageReflectiveParaInterface para)
	{
		// DIVACIENCE redraws only when this panel is active and NeedRefresh is set. CANCLEUPDATE
		// redraws only when IsFinished is set. SETMESS and FINSHSCIENCE always redraw, the two
		// resource commands update only the counters, and other commands are ignored.
		switch((ScienceReflctive.ParaType) para.CMD)
		{

            case ScienceReflctive.ParaType.DIVACIENCE:
			    if (gameObject.activeSelf && ScienceData.GetInstance().NeedRefresh == true)
			    {
                    StartCoroutine(UpdateItem());
			    }
			    break;
            case ScienceReflctive.ParaType.CANCLEUPDATE:
		        if (ScienceData.GetInstance().IsFinished == true)
		        {
		            StartCoroutine(UpdateItem());
		        }
		    break;
            case ScienceReflctive.ParaType.SETMESS:
            case ScienceReflctive.ParaType.FINSHSCIENCE:
               StartCoroutine(UpdateItem());
		    break;
			case ScienceReflctive.ParaType.IRONREFRESH:
			case ScienceReflctive.ParaType.SUPPLYREFRESH:
			   ShowRes();
			  break;
    }
  }
}
