/*
 * Fills and runs the detail panel for one science item: its level list, progress, research time,
 * costs and requirements, plus the buttons to start, speed up, finish with diamonds or cancel.
 * ShowScienceDeatil stores the item, type, mode (nowType) and the row for the next level in fields
 * that the button handlers and the countdown in Update read later. A pool of label objects created
 * in Awake is moved under the effect and requirement grids on each fill and parked under tempObj
 * before the next. UpdataScience reacts to server updates by refilling the whole panel or just the
 * costs after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowScienceDetail : MonoBehaviour
{
    const string labelPath = "Art/UI/ScienceSkillItem/EffectItemLabel";
	
	public UISprite sprite;
	public UISprite waikuang;
	
	public UILabel itemName;
	public UIProgressBar  proBar;
	public UILabel barLabel;
	public UILabel timeNamel;
	public UILabel timeLabel;
	public UILabel needName;
	public UIScrollView needScroll;
	public UIPanel needPanel;
	public UIGrid  needgrid;
	public UILabel effNamel;
	public UIScrollView effSccroll;
	public UIGrid  effGrid;
	public UIPanel effPanel;
	public UISprite firResSpr;
	public UILabel firResNamel;
	public UILabel firRescount;
	public UISprite SecResSpr;
	public UILabel SecResNamel;
	public UILabel SecRescount;
	

	public GameObject tempObj;

	public UILabel dimonCount;
	public UILabel makeOradd;
	public UILabel canceBtn;
	public UILabel finished;

	public GameObject dimon;
	public GameObject DevIngLabel;
	public UIProgressBar  timeBar;

	/// <summary>
	/// Label pool. Level rows take indices 0 to effLength-1 and requirement rows the indices after
	/// them, so the level count plus the requirement count must not exceed the pool size (ten when
	/// every clone succeeds).
	/// </summary>
	private List<GameObject> labelObjList = new List<GameObject>();

	/// <summary>
	/// Full research duration in seconds after Common.GetScienceTime; the countdown bar is measured
	/// against it.
	/// </summary>
	long totalSecond;
	long allSecond;
	long elapseSecond;
	/// <summary>
	/// Accumulates NGUI RealTime deltas so the countdown text is redrawn about every 0.3 s instead
	/// of every frame.
	/// </summary>
	float elapseTime;
	private bool  canShowTime;

	long showTime;

	bool CanShowTime
	{
		get { return canShowTime; }
		set { canShowTime = value;}
	}

	long ShowTime
	{
	    get { return showTime; }
		set { showTime = value;}
	}
	
	private int itemid;
	/// <summary>
	/// 0 means idle (start research, or finish with diamonds) and 1 means in research (speed up, or
	/// cancel). It picks the branch in both button handlers.
	/// </summary>
	private int nowType;
	private int sciType;
	private int itemPrice;
	private int effLength;
	/// <summary>
	/// Table row for the next level to research, or for the last level when the item is maxed. It
	/// supplies the cost, time, requirements and the check before sending.
	/// </summary>
	private ScienceSkillItemTable  skillitemTemp;
	
	int ItemId
	{
		get { return itemid; }
	}
	
	int NowType
	{
		get { return nowType; }
	}
	
	int SciType
	{
		get { return sciType; }
	}
	
	int ItemPrice
	{
		get { return itemPrice; }
	}


	// Use this for initialization
	void Awake ()
	{
	    CreateObj();
		
	}

	void Start()
	{
		Common.AdjustScreenAspect(transform);
		ProtocolMessage.GetInstance().Register(gameObject, new UpdateProtocol(UpdataScience));
	}


	void Update()
	{
	    if(canShowTime == true)
		{
			// At 60 fps about 18 frames accumulate before a redraw. The remainder past 0.3 s is
			// dropped when the timer resets to 0.
			if(elapseTime>=0.3f)
			{
				CanShowTimeAn();
				elapseTime = 0;
			}
			else
			{
				elapseTime += RealTime.deltaTime;
			}
		}
	}

	public void CreateObj()
	{
	    // Failed clones are skipped, so the pool can hold fewer than ten labels.
	    for(int i=0;i<10;i++)
		{
	         GameObject obj =  ResourceLoadManage.GetInstance().CloneResource(labelPath, Vector3.zero, Quaternion.identity) as GameObject;

	         if (obj != null)
	         {
	             obj.transform.parent = tempObj.gameObject.transform;
	             obj.transform.localScale = Vector3.one;

	             Common.ObjectReSet(obj);

	             labelObjList.Add(obj);
	         }
		}
	}
	
	public void ResetObj()
	{
		// Parks every label back under tempObj, so rows from the previous item do not stay in the
		// grids; the pool is created again only when it is empty.
		if(labelObjList.Count <= 0)
		{
		  CreateObj();
		}
		else
		{
		for(int i=0;i<labelObjList.Count;++i)
		{
		   labelObjList[i].transform.parent = tempObj.gameObject.transform;
		}
		}
	}
	
	public void ShowScienceDeatil(int itemId, int type)
	{
		
		ResetObj();
		sciType =type;
		itemid = itemId;
		int scienceSkillMaxLev = ScienceData.GetInstance().GetMaxCount(itemId,type);

		timeNamel.text = GameLangrage.GetCharactor("839")+":";
		
        List<ScienceSkillItemTable> skillitemList = new List<ScienceSkillItemTable>();

		// Collects rows for levels 1 through max. A missing row is skipped, which shifts every
		// later index down by one.
		for(int i = 1;i <= scienceSkillMaxLev;++i)
		{
			ScienceSkillItemTable skillitem = new ScienceSkillItemTable();
			Table.GetScienceSkillData(itemId,i,type,out skillitem);
			
			if(skillitem != null)
			{
				skillitemList.Add(skillitem);
			}
		}
		
		if( skillitemList.Count > 0)
		{
            int  nowLev;

			
			bool  isDevIng = ScienceData.GetInstance().HaveItem(itemId);
						
			
			if(isDevIng == true)
			{
				ScienceSkillItem scItem =ScienceData.GetInstance().GetItemFormList(itemId);

			    nowLev = scItem.level;
				
				// Row choice: at max level the last row (index nowLev-1) is used; between 1 and
				// max-1 the row at index nowLev, i.e. the next level; at level 0 the first row.
				// With max 5 and level 2, index 2 holds level 3.
				if(nowLev >= scienceSkillMaxLev)
				{
					skillitemTemp = skillitemList[nowLev-1];
				}
				else if(nowLev > 0)
				{
				   	skillitemTemp = skillitemList[scItem.level];
				}
				else
				{
					skillitemTemp = skillitemList[0];
				}
				
				long  nowTime = ClockTimerManager.GetInstance().GetCurrentServerTime();
				
				long totalTime = Common.GetSeconds(skillitemTemp.time);

                totalSecond = Common.GetScienceTime(totalTime);

				if(scItem.dev == true)
				{
					timeBar.gameObject.SetActive(true);
					waikuang.gameObject.SetActive(true);
					// devEndTime is in milliseconds and is divided by 1000 to compare with the
					// server time in seconds. While the end is still ahead the countdown runs;
					// once it has passed, the full duration is shown as static text.
					if(nowTime <= scItem.devEndTime/1000)
					{
						ShowTime = scItem.devEndTime/1000;
						CanShowTime = true;
					}
					else
					{
						CanShowTime = false;
						timeLabel.text = Common.GetTimeFormat(totalSecond, true);
					}
					makeOradd.text = GameLangrage.GetCharactor("849");
					dimon.gameObject.SetActive(false);
					dimonCount.gameObject.SetActive(false);
					finished.gameObject.SetActive(false);
					canceBtn.gameObject.SetActive(true);
					DevIngLabel.gameObject.SetActive(true);
					nowType = 1;
					
				}
				else
				{
					nowType = 0;
					CanShowTime = false;
					makeOradd.text = GameLangrage.GetCharactor("850");
			        waikuang.gameObject.SetActive(false);
					dimon.gameObject.SetActive(true);
					dimonCount.gameObject.SetActive(true);
					finished.gameObject.SetActive(true);
					canceBtn.gameObject.SetActive(false);
					DevIngLabel.gameObject.SetActive(false);
					timeBar.gameObject.SetActive(false);
					totalSecond = Common.GetSeconds(skillitemTemp.time);
                    totalSecond = Common.GetScienceTime(totalSecond);
					timeLabel.text = Common.GetTimeFormat(totalSecond, true);
					
				}
			}
			else
			{
				// An item ScienceData does not hold counts as level 0 and idle, using the first
				// row.
				timeBar.gameObject.SetActive(false);
				timeBar.value = 0;
				skillitemTemp = skillitemList[0];
				nowLev = 0;
				
			    totalSecond = Common.GetSeconds(skillitemTemp.time);
                totalSecond = Common.GetScienceTime(totalSecond);
				timeLabel.text = Common.GetTimeFormat(totalSecond, true);
				waikuang.gameObject.SetActive(false);
				
				dimon.gameObject.SetActive(true);
				dimonCount.gameObject.SetActive(true);
				finished.gameObject.SetActive(true);
				canceBtn.gameObject.SetActive(false);
				DevIngLabel.gameObject.SetActive(false);
				nowType = 0;
				
				makeOradd.text = GameLangrage.GetCharactor("850");
				
			}
			
		
			// Each level row goes into the effect grid and is colored by comparing its level with
			// nowLev.
			for(int i = 0;i < skillitemList.Count;++i)
			{
				labelObjList[i].transform.parent = effGrid.gameObject.transform;
				labelObjList[i].transform.localScale = Vector3.one;
				labelObjList[i].name = (skillitemList[i].id).ToString();
				labelObjList[i].GetComponent<ShowDetailLabel>().ShowContent(skillitemList[i],nowLev);
			}

			effLength = skillitemList.Count;

			effGrid.Reposition();
			
			Common.SetPanelFillRange(effPanel, effGrid, 1,skillitemList.Count,false);
			
			// scienceSkillMaxLev is at least 1 here because the list is not empty. For example,
			// level 2 of 5 gives a bar of 0.4 and the label "2/5".
			float proVlaue = (float)nowLev/(float)scienceSkillMaxLev;
			
			proBar.value = proVlaue;
			
			barLabel.text = nowLev.ToString()+"/"+scienceSkillMaxLev.ToString();
		
			itemName.text = skillitemList[0].name;

			dimonCount.text = skillitemTemp.price.ToString("N0");

			itemPrice = skillitemTemp.price;
			
			sprite.spriteName = skillitemTemp.icon.ToString();
			
			ShowNeed(skillitemTemp,type);
			
			ShowRes(skillitemTemp);
		}
		else
		{
		    // With no table rows the panel falls back to its idle look and hides the progress bar.
		    CanShowTime = false;
			nowType = 0;
			proBar.gameObject.SetActive(false);
	        itemName.text = string.Empty;
			timeLabel.text = "00:00:00";
			waikuang.gameObject.SetActive(false);
			dimon.gameObject.SetActive(true);
			dimonCount.gameObject.SetActive(true);
			finished.gameObject.SetActive(true);
			canceBtn.gameObject.SetActive(false);
			DevIngLabel.gameObject.SetActive(false);
			makeOradd.text = GameLangrage.GetCharactor("850");
			timeBar.gameObject.SetActive(false);
		}
		
	}

	/// <summary>
	/// Both cost slots are hidden first. Only the first two entries of res_type are shown, and
	/// res_cont must be at least as long as res_type.
	/// </summary>
	void ShowRes(ScienceSkillItemTable skillitem)
	{
		firResSpr.gameObject.SetActive(false);
	    SecResSpr.gameObject.SetActive(false);

		if(skillitem != null && skillitem.res_type != null)
		{
			for(int i=0;i<skillitem.res_type.Count;++i)
			{

				if(i==0)
				{
				   firResSpr.gameObject.SetActive(true);
				   string sp = string.Empty; 

				   string str = string.Empty;
			       ScienceData.GetInstance().GetResTypeName(skillitem.res_type[i],skillitem.res_cont[i],out str,out sp);

				   firResSpr.spriteName = sp;
				   firRescount.text = str;
				}
				else if(i == 1)
				{
				   SecResSpr.gameObject.SetActive(true);
				   string sp = string.Empty; 
				   string str = string.Empty;
				   ScienceData.GetInstance().GetResTypeName(skillitem.res_type[i],skillitem.res_cont[i],out str,out sp);
				   SecRescount.text = str;
				   SecResSpr.spriteName = sp;
				}
			}
		}
	}
	
	/// <summary>
	/// Remaining time is allSecond - elapseSecond, taken from GameTimerManager under the item ID as
	/// a string and clamped at 0. The bar shows the finished share: with totalSecond 600 and 150 s
	/// left it is 1 - 150/600 = 0.75. A zero totalSecond gives a bar of 0.
	/// </summary>
	public void CanShowTimeAn()
	{
		GameTimerManager.GetInstance().GetTimerInfo(ItemId.ToString(), ref allSecond, ref elapseSecond);
		long ElavedTime =  allSecond - elapseSecond;
		ElavedTime = ElavedTime < 0 ? 0 : ElavedTime;

		timeLabel.text =  Common.GetTimeFormat(ElavedTime, true);

		if(totalSecond > 0)
		{
			float value = 1 - (float)ElavedTime/(float)totalSecond;
		    value = (value >= 0)?value:0;
		    timeBar.value = value;
		}
		else
		{
		   timeBar.value = 0;
		}


	}
	
	private void ShowNeed(ScienceSkillItemTable skillitem,int typeSc)
	{
		//需求
		if(skillitem != null && skillitem.pre != null && skillitem.pre.Count > 0)
		{
			// pre and pre_lev are paired by index, and the labels start right after the effLength
			// level rows. With no requirements nothing is placed and the grid is not repositioned.
			for(int i=0;i<skillitem.pre.Count;++i)
			{
				labelObjList[i+effLength].transform.parent = needgrid.gameObject.transform;
				labelObjList[i+effLength].transform.localScale = Vector3.one;

				labelObjList[i+effLength].GetComponent<ShowDetailLabel>().ShowNeeContent(skillitem.pre[i],skillitem.pre_lev[i],typeSc);
			}
			
			needgrid.Reposition();
            needScroll.ResetPosition(true);
			Common.SetPanelFillRange(needPanel, needgrid, 1,skillitem.pre.Count,false);
			
			
		}
		
		
	}

	public void SendMakeOradd()
	{
		// Nothing happens unless the main scene allows a panel to open.
		if((MainUI.GetInstance().mainScene as MainScene).CanShowPanel() == true)
		{
           AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		   if(nowType == 0)
		   {
			    int  resType;
			    int  resCount;
			    int  sciType;
			    // resType reports why research cannot start: 1 opens a resource box, while 2 and 3
			    // show text messages. resCount and sciType are passed on to ShowResMessageBox.
			    bool  canMke = ScienceData.GetInstance().CheckeCanMake(ItemId,SciType,skillitemTemp,out resType,out resCount,out sciType);
			
			    if(canMke == false)
			    {
				    if(resType == 1)
				    {
				  	    ShowResMessageBox(resCount,sciType);
				    }
				    else if(resType == 2)
				    {
					    Message.ShowMessage(GameLangrage.GetCharactor("853"));
				    }
				    else if(resType == 3)
				    {
					    Message.ShowMessage(GameLangrage.GetCharactor("854"));
				    }
				    return;
			    }
							
			Common.ShowConnectUI(true, false);
		    // The request flags (false, false) mean start; SendFinish sends (true, false) and
		    // CancelMake sends (false, true).
		    GameServerNetProcess.GetInstance().SendSetScienceMessage(ItemId,false,false);
		   }
		   else if(nowType == 1)
		   {
		       Debug.Log(skillitemTemp.id);
		       long  totalTime = Common.GetSeconds(skillitemTemp.time);
		       
		       (MainUI.GetInstance().mainScene as MainScene).ShowUseItemAnchor();

		       ScienceSkillItem scItem = ScienceData.GetInstance().GetItemFormList(skillitemTemp.id);

		       // Time already spent equals total - (end - now). With a 600 s total and 200 s left
		       // this gives 400, which is passed to the use-item panel.
		       long passTime = totalTime - ((scItem.devEndTime/1000) - ClockTimerManager.GetInstance().GetCurrentServerTime());

		       (MainUI.GetInstance().mainScene as MainScene).useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.SCIENCE, ItemId, skillitemTemp.name, (int)totalTime, (int)passTime);
		       		 
		   }
		}
	}
	
	
	public void SendFinishOrCancel()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		if(nowType == 0)
		{
			int  resType;
			int  resCount;
			int  sciType;
			bool  canMke = ScienceData.GetInstance().CheckeCanMake(ItemId,SciType,skillitemTemp,out resType,out resCount,out sciType);
			
			// A failure with resType 3 does not stop here but goes on to the diamond check, so
			// that case can still be finished with diamonds.
			if(canMke == false && resType != 3)
			{
				if(resType == 1)
				{
					ShowResMessageBox(resCount,sciType);
				}
				else if(resType == 2)
				{
					Message.ShowMessage(GameLangrage.GetCharactor("853"));
				}
				else if(resType == 3)
				{
				    Message.ShowMessage(GameLangrage.GetCharactor("854"));
				}
				return;
		    }
			else if(GameData.GetInstance().Diamond >= ItemPrice)
			{
			    string content = string.Format(GameLangrage.GetCharactor("1162"), ItemPrice);
			    // Confirming calls SendFinish by name on this gameObject.
			    MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL,GameObject.Find("UICamera"),"SendFinish",gameObject,content,null,string.Empty,string.Empty,string.Empty,SpeckalMessageBoxType.NULL);
			}
			else
			{
			    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI,0);
			}
		}
		else if(nowType == 1)
		{
		   string content = string.Format(GameLangrage.GetCharactor("877"));
		   // Confirming calls CancelMake by name.
		   MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL,GameObject.Find("UICamera"),"CancelMake",gameObject,content,null,string.Empty,string.Empty,string.Empty,SpeckalMessageBoxType.NULL);
		}
	}
	
	
	private void SendFinish()
    {
       Common.ShowConnectUI(true, false);
	   // This flag makes updateItem close the panel after the refill that the finish triggers.
	   ScienceData.GetInstance().IsFinshedByDio = true;
       GameServerNetProcess.GetInstance().SendSetScienceMessage(ItemId,true,false);
    }
	
	public void ShowResMessageBox(int type,int count)
    {
		
		// Setting NeedRefresh lets ScienceNew's next DIVACIENCE update redraw the item grids.
		// Cases 1 and 2 store count in GameData.UseResCount before opening the supply or iron box;
		// 3 opens recharge and 4 opens buy gold; any other value only sets the flag.
		ScienceData.GetInstance().NeedRefresh = true;

        if (type == 1)
		{
		   GameData.UseResCount = count;
		   MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.SUPPLY, 0);
		}
		else if(type == 2)
		{
		   GameData.UseResCount = count;
		   MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.IRON,0);
		}
        else if (type == 3)
        {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI, 0);
        }
        else if (type == 4)
        {
            MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD, 0);
        }

    }

	public void CancelMake()
	{
		Common.ShowConnectUI(true, false);
		GameServerNetProcess.GetInstance().SendSetScienceMessage(ItemId,false,true);
		
	}
	
	public void CloseUI()
	{
		// ScienceNew will not open the detail panel again while it is active, so hiding it here is
		// what allows the next open.
		if((MainUI.GetInstance().mainScene as MainScene).CanShowPanel() == true)
		{
		   AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		   gameObject.SetActive(false);
		}
	}
	
	IEnumerator updateItem(int itemid,int type,bool cancel)
	{
	    // Waits 0.3 s, then refills, clears IsFinished and closes the panel when the finish was
	    // paid with diamonds. The completion sound plays only when cancel is false.
	    yield return new WaitForSeconds(0.3f);
		
		ShowScienceDeatil(itemid,type);
        ScienceData.GetInstance().IsFinished = false;
        if (ScienceData.GetInstance().IsFinshedByDio == true)
        {
            ScienceData.GetInstance().IsFinshedByDio = false;
            CloseUI();
        }
		if(cancel == false)
		{
		   AudioManager.GetInstance().PlayScienceYanAudio(MainUI.GetInstance().mainScene.audioEffectSource);
		}
	}
	
	IEnumerator UpDateRes(int itemid,int type)
	{
		// Waits 0.15 s, then redraws only the cost slots for the stored row.
		yield return new WaitForSeconds(0.15f);
		
		ShowRes(skillitemTemp);
	}

	public void UpdataScience(IMessageReflectiveParaInterface para)
	{
		switch((ScienceReflctive.ParaType) para.CMD)
		{
            case ScienceReflctive.ParaType.DIVACIENCE:
                // When active, the panel clears NeedRefresh and redraws only the costs.
                if (gameObject.activeSelf)
                {
                    ScienceData.GetInstance().NeedRefresh = false;

                    StartCoroutine(UpDateRes(ItemId, SciType));
                }
		    break;
            case ScienceReflctive.ParaType.CANCLEUPDATE:
		       if (ScienceData.GetInstance().IsFinished)
		       {
		           StartCoroutine(updateItem(ItemId, SciType, true));
		       }
		       break;
            case ScienceReflctive.ParaType.SETMESS:
               ScienceReflctive scReflctive = (ScienceReflctive) para;

		       int itemid = scReflctive.itemID;
               bool cancel = scReflctive.IsCancle;

               // A cancel stops the countdown before the delayed refill.
               if (cancel)
               {
                   canShowTime = false;
               }

		       StartCoroutine(updateItem(itemid,SciType,cancel));
		       break;
		    case ScienceReflctive.ParaType.FINSHSCIENCE:
		       ScienceReflctive reflctive = (ScienceReflctive) para;

		       int itid = reflctive.itemID;

		       // Refills with cancel set to true, so no completion sound plays here.
		       StartCoroutine(updateItem(itid,SciType,true));
		       break;
		    case ScienceReflctive.ParaType.RESREFRESH:
			   ShowRes(skillitemTemp);
			  break;
		}
		
	}

}
