/*
 * Drives the main scene's user interface: the loading screen, the scrolling notice, the slide-out
 * menu, the two top bars and the opening of feature panels. The Loading coroutine fills the
 * progress bar until both the fake timer and the loadingOver flag allow it, waits for GameData to
 * finish initialising, then runs LoadingOver. LoadingOver sends the player into the guide, the
 * first recharge panel or a panel requested through Game flags, and refreshes red points. Most
 * panel openers share one pattern: they swap the top bars when the openSystems stack is empty,
 * clone the panel prefab once and later reactivate it, register it with resetLanguage and push it
 * on openSystems. The top bars coordinate through the shared topBarisMoving flag, so only one bar
 * move starts at a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CSProtoData;

public partial class MainScene : MonoBehaviour
{
    public void SetAudioClipVolume(float volume)
    {
        audioEffectSource.volume = volume;
    }

	/// <summary>
	/// 加载小贴士ui.
	/// </summary>
	private void LoadTips()
	{
		// The tips prefab is cloned at the origin and then parented under this scene object with
		// unit scale, so it inherits the scene's UI layout.
		GameObject scene = ResourceLoadManage.GetInstance().CloneResource(TIPSPATH,Vector3.zero,Quaternion.identity) as GameObject;

		if( scene != null )
		{
			scene.transform.parent = transform;
			scene.transform.localScale = Vector3.one;
            
			// The same instance is stored here and handed to the Tips singleton, and it starts
			// hidden until something asks for a tip.
			tips = scene;
            Tips.GetInstance().TipsUI = tips;
			tips.SetActive(false);
		}

	}

	/// <summary>
	/// 调整顶部bar的位置
	/// </summary>
    private void AdjustMainTopBarPos()
    {
        // Shrinking the bar by scale s leaves a gap of (1 - s) times its size, and half of that
        // gap is moved to each side. Example: s = 0.8, width 1000 and height 100 give x -= 100 and
        // y += 10. Both axes use the x scale, so the bar must be scaled uniformly.
        Vector3 pos = mainSceneTop.transform.localPosition;
        pos.x -= (1f - mainSceneTop.transform.localScale.x) * mainSceneTop.GetComponent<UIWidget>().width / 2f;
        pos.y += (1f - mainSceneTop.transform.localScale.x) * mainSceneTop.GetComponent<UIWidget>().height / 2f;
        mainSceneTop.transform.localPosition = pos;

        {
            Vector3 endPos = mainSceneTopEnd.localPosition;
            // The start node moves up by half of the start-to-end distance times (1 - s). Example:
            // a distance of 200 with s = 0.8 gives scaleY 40, so the start node moves up by 20.
            float scaleY = Mathf.Abs(endPos.y - mainSceneTopStart.localPosition.y) * (1f - mainSceneTop.transform.localScale.x);
            pos = mainSceneTopStart.transform.localPosition;
            pos.y += scaleY / 2f;
            mainSceneTopStart.transform.localPosition = pos;
        }
    }

    private void LoadingOver()
    {
        // The guide takes priority. When it runs, the first-entry recharge popup is skipped and
        // IsFirstMain is cleared so the popup is not offered later.
        if (UserGride.GetInstance().NeedGuide())
        {
            GameData.GetInstance().IsFirstMain = false;
            UserGride.GetInstance().StartGuide();
            mainGuideEffect.SetActive(false);
        }
        // 如果是第一次进入主界面 并且 有充值界面 则显示
        else if (GameData.GetInstance().IsFirstMain && ActivityData.activityData != null)
        {
            ActivityData.GetInstance().CanShow = true;
            ShowChongzhiFirstShow();
        }
        CampData.GetInstance().CheckUnitHongDianAll();

        campBuildingRedPoint.SetActive(CampBuildingData.GetInstance().CheckUnLockArmyRedPoint());
        // Set before the first notice is shown, so that broadcasts arriving from now on are
        // allowed to display.
        canShowNotice = true;
        if (!BroadcastData.GetInstance().IsEmpty())
        {
            SetNotice(BroadcastData.GetInstance().GetFirst());
        }
        bool ret = ActivityData.GetInstance().CheckHourAWard();
        twentyHoursBtn.SetActive(ret);

        // 雇佣
        CheckDrawRedPoint();
        // 活动
        ActivityData.GetInstance().CheckHongDianAll();
        // 跳转
        if (!UserGride.GetInstance().NeedGuide())
        {
            if (Game.OpenLevelPanel)
            {
                ShowFight();
            }
            else if (Game.OpenPaTaPanel)
            {
                // These branches only send a request. The panels themselves are expected to open
                // when the server response arrives.
                GameServerNetProcess.GetInstance().SendResistInfoRequest();
            }
            else if (Game.OpenStadiumPanel)
            {
                GameServerNetProcess.GetInstance().SendGrabFlagAdversariesRequest();
            }
            else if (Game.OpenTransformPanel || Game.OpenCrowdCooperationPanel)
            {
                OpenMorePlayModelAnchor();
            }
            else if (Game.OpenBeachHeadPanel)
            {
                ShowPVPCrowdModelAnchor();
            }
            else if (Game.OpenZhouChangPanel)
            {
                OpenMorePlayModelAnchor();
            }
            Game.ResetOpenPanel();
        }
        CheckRepireFactoryRedPoint();
        UpdateChatBar();
        canShowTimeupNotifyMsg = true;

        CheckTeamRedPoint();

        ShowOnlineAwardUI();

        // Time-up messages are shown one after another inside a coroutine, so LoadingOver returns
        // without waiting for them.
        StartCoroutine(ShowTimesupNotifyMsg());

        // The loading screen is hidden only after every panel and red point above has been set up.
        loadingContainer.SetActive(false);
        allActivityGrid.Reposition();
    }

    IEnumerator Loading()
	{
        // Each pass takes 0.2 off the 4 second budget and waits one frame, because yielding a
        // plain number in a Unity coroutine resumes on the next frame. The fake progress phase
        // therefore lasts about 20 frames.
        currLoadingTime = 4f;
        int waitMsgTimeFrameCount = 0;
		while (currLoadingTime > 0 || !loadingOver)
        {
            // InverseLerp maps the remaining time from 4 down to 0 onto 0 to 1, and the result is
            // clamped. The bar therefore goes from 0.25 at the start to 1.05 once the budget is
            // used up. Example: at 2 seconds left the value is 0.5 * 0.8 + 0.25 = 0.65.
            loadingProgress.value = Mathf.InverseLerp(4, 0, currLoadingTime) * 0.8f + 0.25f;
            currLoadingTime -= 0.2f;
            yield return 10;
        }
        while (!loadingOver)
        {
            yield return 10;
        }

        // Mute and volume settings are only applied after GameData reports that it has finished
        // initialising, so the audio uses the player's saved preferences.
        while (!GameData.GetInstance().Init)
        {
            yield return 10;
        }

        AudioManager.GetInstance().UseMute();
        AudioManager.GetInstance().UseVolume();
        audioSouce.Play();
		LoadingOver();
	}

	IEnumerator ShowTimesupNotifyMsg()
	{
		// Each queued notice produces a message according to its type, followed by a half-second
		// pause. Types other than 1 to 4 produce no message but still wait. The list is cleared
		// only after every entry has been handled.
		List<TimesUpNotify> timesupNotifyMsgList = GameData.GetInstance().GetTimesupNotifyList();
		if (timesupNotifyMsgList.Count > 0)
		{
			for (int i = 0; i < timesupNotifyMsgList.Count; ++i)
			{
				TimesUpNotify timesupNotifyMsg = timesupNotifyMsgList[i];
				switch (timesupNotifyMsg.type)
				{
				case 1:
				{
					ScienceSkillItemTable scienceSikll = new ScienceSkillItemTable();
					// The table lookup fills the item through an out parameter, so the instance
					// created above is replaced.
					Table.GetScienceSkillData(timesupNotifyMsg.id, timesupNotifyMsg.lv,out scienceSikll);
					Message.ShowMessage(string.Format(GameLangrage.GetCharactor("874"),scienceSikll.name,timesupNotifyMsg.lv));
					ScienceData.GetInstance().SetItemUpdateEnd(timesupNotifyMsgList[i].id, timesupNotifyMsgList[i].lv);
				}
					break;
				case 2:
				{
					ArmyResearchItem item = CampData.GetInstance().GetArmyItem(timesupNotifyMsg.id);
					Message.ShowMessage(string.Format(GameLangrage.GetCharactor("909"), item.name));
					break;
				}
				case 3:
				{
					// Both branches use the same format text and differ only in the building label
					// inserted into it, which is chosen by whether the id equals Game.JUNXU.
					if (timesupNotifyMsg.id == Game.JUNXU)
					{
						Message.ShowMessage(string.Format(GameLangrage.GetCharactor("874"), GameLangrage.GetCharactor("51"), timesupNotifyMsg.lv));
					}
					else
					{
						Message.ShowMessage(string.Format(GameLangrage.GetCharactor("874"), GameLangrage.GetCharactor("52"), timesupNotifyMsg.lv));
					}
					LogisticBaseData.GetInstance().SetTimesUp(timesupNotifyMsgList[i].id, timesupNotifyMsgList[i].lv);
				}
					break;
				case 4:
				{
					Unit unit = CampData.GetInstance().GetUnitInfo2(timesupNotifyMsg.unitid);
					// An id of "0" is treated as no matching unit, and nothing is updated or shown
					// for it.
					if (unit.id != "0")
					{
						// The unit count is stored encrypted with the game's key and IV. The same
						// value, 99, is also passed unencrypted to the camp building data so the
						// two stay in step.
						unit.number = Common.Encrypt((99).ToString(), Game.GetInstance().key, Game.GetInstance().IV);
						CampBuildingData.GetInstance().UpdateFightCount(unit.tid, 99,false);
					
						Message.ShowMessage(string.Format(GameLangrage.GetCharactor("910"), unit.name));
					}
				}
					break;
				}
				yield return new WaitForSeconds(0.5f);
			}
		}
		GameData.GetInstance().ClearTimesupNotifyList();
        yield return new WaitForSeconds(1f);
	}

	IEnumerator Init()
    {
		Game.GetInstance().RegisterNewDayUpdate();
        // The short wait defers the request batch until after the frame that started this
        // coroutine. All the requests are sent without waiting for replies, and the replies are
        // handled outside this method.
        yield return new WaitForSeconds(0.05f);
        GameServerNetProcess.GetInstance().SendRechargeInfoRequest();
        GameServerNetProcess.GetInstance().SendRechargeAllRequest();
        GameServerNetProcess.GetInstance().SendGetOnlineRewardInfoRequest();
        GameServerNetProcess.GetInstance().SendGetLotteryInfoRequest();
        
        GameServerNetProcess.GetInstance().RebateInfoRequest();
        GameServerNetProcess.GetInstance().SendLimitGiftRequest();
		GameServerNetProcess.GetInstance().SendQiRiInfoRequest();
		GameServerNetProcess.GetInstance().SendResRequestMessage();
        GameServerNetProcess.GetInstance().SendCampInfoMessage();
		GameServerNetProcess.GetInstance().SendTeamRequest();
        GameServerNetProcess.GetInstance().SendPGInfoRequest(Game.GetInstance().Pid);
        GameServerNetProcess.GetInstance().SendSkillInfoRequest();
        GameServerNetProcess.GetInstance().SendBulletinRequest();
        GameServerNetProcess.GetInstance().SendMailListRequest(Game.GetInstance().Pid);
        
        GameServerNetProcess.GetInstance().SendResPruchaseInfoRequest();
        GameServerNetProcess.GetInstance().SendQuestInfoRequest();
        GameServerNetProcess.GetInstance().SendSectionInfoRequest();
        GameServerNetProcess.GetInstance().SendVIPInfoRequest();
        GameServerNetProcess.GetInstance().SendGrabFlagScoreRequest();
        GameServerNetProcess.GetInstance().SendPaTaRankingListRequest();
        GameServerNetProcess.GetInstance().SendFriendListRequest(Game.GetInstance().Pid);
        GameServerNetProcess.GetInstance().SendFriendAddListRequest(Game.GetInstance().Pid);
        GameServerNetProcess.GetInstance().SendActivityListRequest();
		GameServerNetProcess.GetInstance().SendMainlineRequest();
        SendJunTuanMessage();
        GameServerNetProcess.GetInstance().SendGetLadderInfoRequest();
        GameServerNetProcess.GetInstance().SendMallInfoRequest();
        GameServerNetProcess.GetInstance().SendGetIndustryInfoRequest(Game.GetInstance().Pid);
        GameServerNetProcess.GetInstance().SendWeekInfoRequest();
        GameServerNetProcess.GetInstance().SendGetTransportInfoRequest();
        GameServerNetProcess.GetInstance().SendGetPatternInfoRequest();
        SetLightMap();
    }

	/// <summary>
	/// 初始化node.
	/// </summary>
	private void InitNode()
	{
        // The flag makes the alignment run once. Each named node must exist and be active, because
        // GameObject.Find only returns active objects.
        if (!initNode)
        {
            Vector3 pos = GameObject.Find("Start").transform.localPosition;
            // Only x is copied from the top bar, so each node lines up horizontally with the bar
            // and keeps its own y and z.
            pos.x = mainSceneTop.transform.localPosition.x;
            GameObject.Find("Start").transform.localPosition = pos;
            
            pos = GameObject.Find("End").transform.localPosition;
            pos.x = mainSceneTop.transform.localPosition.x;
            GameObject.Find("End").transform.localPosition = pos;
            
            pos = GameObject.Find("Start 1").transform.localPosition;
            pos.x = mainSceneTop.transform.localPosition.x;
            GameObject.Find("Start 1").transform.localPosition = pos;
            
            pos = GameObject.Find("End 1").transform.localPosition;
            pos.x = mainSceneTop.transform.localPosition.x;
            GameObject.Find("End 1").transform.localPosition = pos;
        }
        initNode = true;
	}


	/// <summary>
	/// 玩家信息类型.
	/// </summary>
	/// <value>The player info type.</value>
	public int PlayerInfoType
	{
		// This property can be set but not read. The value is kept in playerInfoType for other
		// code in the class.
		set
		{
			playerInfoType = value;
		}
	}

	// 2.公告
	public void SetNotice(string text)
	{
		noticeLabel.text = text;
		// The label is widened to its printed text plus 100 units of padding. The end point is
		// then placed a full label width left of noticeEndPos, so the text scrolls completely off
		// screen.
		noticeLabel.width = Mathf.CeilToInt(noticeLabel.printedSize.x) + 100;
		Vector3 pos = new Vector3(noticeEndPos.x - noticeLabel.width,noticeEndPos.y,noticeEndPos.z);
		noticeEndObject.transform.localPosition = pos;
		noticeObject.SetActive(true);
		showingNotice = true;
		float distance = Mathf.Abs(pos.x - noticeLabel.gameObject.transform.localPosition.x);
		// The duration is proportional to the distance, which gives a constant speed of 55 units
		// per second. Example: a distance of 1100 takes 20 seconds.
		noticeLabel.gameObject.GetComponent<TweenTransform>().duration = 10* (distance/ 550f);
        EventDelegate.Add(noticeLabel.gameObject.GetComponent<TweenTransform>().onFinished, NoticeTransFinish);
	}

	public void NoticeTransFinish()
	{
		// The end marker and the tween are put back to their start state before the next notice is
		// chosen, so a following SetNotice measures from a clean position.
		noticeEndObject.transform.localPosition = noticeStartPos;
        noticeLabel.gameObject.GetComponent<TweenTransform>().ResetToBeginning();
		noticeLabel.gameObject.GetComponent<TweenTransform>().enabled = true;
		// The notice bar is hidden only when the broadcast queue is empty. Otherwise the next
		// broadcast is chained straight into a new scroll.
		if (BroadcastData.GetInstance().IsEmpty())
		{
			noticeObject.SetActive(false);
			showingNotice = false;
		} 
		else
		{
			SetNotice(BroadcastData.GetInstance().GetFirst());
		}
	}

	public void ShowMenu()
	{
		if (!isShowMenu)
		{
			// The flag is flipped after the animation starts, so it always describes the state the
			// menu is moving towards.
			StartCoroutine(ShoeMenuAnimation(true));
		}
		else
		{
			StartCoroutine(ShoeMenuAnimation(false));
		}
		isShowMenu = !isShowMenu;
	}
	
	IEnumerator ShoeMenuAnimation(bool show)
	{
		int width = rightMenuSprite.width;
		float movepixel = 0;
		while (movepixel < width)
		{
			// Each step moves 8 times the sprite width per second of frame time, so the slide
			// takes about an eighth of a second. The last step is clipped so the total movement
			// equals the width exactly. Example: width 200 with deltaTime 0.02 gives six steps of
			// 32 and a final step of 8.
			float delta = rightMenuSprite.width * UnityEngine.Time.deltaTime*8;
			if (movepixel + delta > rightMenuSprite.width)
			{
				delta = rightMenuSprite.width - movepixel;
			}

			if (show)
			{
				// Showing moves the menu left by the sprite width and hiding moves it right by the
				// same amount, so the two directions cancel out.
				Vector3 vec = new Vector3(-1, 0, 0)*delta;
				Menu.transform.localPosition += vec;
			}
			else
			{
				Vector3 vec = new Vector3(1, 0, 0)*delta;
				Menu.transform.localPosition += vec;
			}
			movepixel += delta;
			yield return new WaitForSeconds(UnityEngine.Time.deltaTime);
		}
	}

	/// <summary>
	/// 显示主场景顶部.
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	public void ShowMainSceneTopBar(bool show)
	{
		// The MoveOut and MoveIn animations themselves are run by the TopBarMove component on the
		// bar.
		TopBarMove move = mainSceneTop.GetComponent<TopBarMove>();
		if (!show)
		{
			move.StartMove(TopBarMove.MoveType.MoveOut);
		}
		else
		{
			move.StartMove(TopBarMove.MoveType.MoveIn);
		}
	}
	
	/// <summary>
	/// 显示其他场景的顶部.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="show">If set to <c>true</c> show.</param>
	public void ShowOtherSceneTopBar(string name,bool show)
	{
		TopBarMove move = otherSceneTop.GetComponent<TopBarMove>();
		// An empty name keeps the current title, which allows the bar to be shown or hidden
		// without renaming it.
		if (!name.Equals(string.Empty))
		{
			otherSceneName.text = name;
		}
		if (!show)
		{
			move.StartMove(TopBarMove.MoveType.MoveOut);
		}
		else
		{
			move.StartMove(TopBarMove.MoveType.MoveIn);
		}
	}

	/// <summary>
	/// 设置nam.
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetOtherSceneName(string name)
	{
		otherSceneName.text = name;
	}

	IEnumerator ShowTopBar(TopBarType type,float time,bool show,string name = "")
	{
		// The delay lets a caller order the bars, for example hiding the main bar at 0 and showing
		// the other bar after WaitTime. The loop below then waits until no other bar move is in
		// progress before claiming topBarisMoving.
		yield return new WaitForSeconds(time);
		while (topBarisMoving)
		{
			yield return 1;
		}
		topBarisMoving = true;
		if (type.Equals(TopBarType.MainTopBar))
		{
			ShowMainSceneTopBar(show);
			if (show)
			{
				// When showing, the bar is activated right after its move-in starts. When hiding,
				// the bar stays active for WaitTime so the move-out can play before it is
				// deactivated.
				mainSceneTop.SetActive(true);
			}
			else
			{
				yield return new WaitForSeconds(WaitTime);
				mainSceneTop.SetActive(show);
			}
		}
		else
		{
			ShowOtherSceneTopBar(name, show);
			if (show)
			{
				otherSceneTop.SetActive(true);
			}
			else
			{
				yield return new WaitForSeconds(WaitTime);
				otherSceneTop.SetActive(show);
			}
		}
	}
	
	/// <summary>
	/// 打开设置界面.
	/// </summary>
	public void OpenConfigAnchor()
	{
		if (CanShowPanel())
		{
			AudioManager.GetInstance().PlayConfirm(audioEffectSource);
			// The config panel is cloned on first use and reactivated afterwards. In both cases
			// OpenUI runs, so the panel refreshes each time it opens.
			if (configAnchor == null)
			{
				configAnchor = ResourceLoadManage.GetInstance().CloneResource(CONFIGANCHOR,Vector3.zero,Quaternion.identity) as GameObject;
				if( configAnchor != null )
				{
					configAnchor.transform.parent = transform;
					configAnchor.transform.localScale = Vector3.one;
					configAnchor.GetComponent<ConfigUI>().SetAudioEffectSource(audioEffectSource);
					resetLanguage.AddPanel(configAnchor);
				}
			}
			else
			{
				configAnchor.SetActive(true);
			}
			configAnchor.GetComponent<ConfigUI>().OpenUI();
		}
	}
	
	/// <summary>
	/// 打开战场界面.
	/// </summary>
	public void OpenGameConfigAnchor()
	{
		if (CanShowPanel())
		{
			AudioManager.GetInstance().PlayConfirm(audioEffectSource);
			if (gameConfigAnchor == null)
			{
				// Unlike the settings panel, this panel gets no open call after it is cloned or
				// reactivated.
				gameConfigAnchor = ResourceLoadManage.GetInstance().CloneResource(GAMECONFIGEANCHOR,Vector3.zero,Quaternion.identity) as GameObject;
				if( gameConfigAnchor != null )
				{
					gameConfigAnchor.transform.parent = transform;
					gameConfigAnchor.transform.localScale = Vector3.one;
					gameConfigAnchor.GetComponent<GameConfigAnchor>().SetAudioEffectSource(audioEffectSource);
					resetLanguage.AddPanel(gameConfigAnchor);
				}
			}
			else
			{
				gameConfigAnchor.SetActive(true);
			}
		}
	}

	/// <summary>
	/// 创建战场场景（保留）.
	/// </summary>
	public void OpenZhanChangAnchor(int iBest,int currentNumber,int fightCount,List<int> openBoxList)
    {
		// This opens the pataAnchor panel, not ZhanChangAnchor. It skips the CanShowPanel check
		// and hides the ZhanChangAnchor and task panels before showing it.
		if (openSystems.Count == 0)
		{
			// With no panel open, the main bar is hidden at once and the other bar slides in after
			// WaitTime with its title, so the two moves do not overlap. With a panel already open,
			// only the other bar's title and visibility are refreshed.
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,WaitTime,true,GameLangrage.GetCharactor("320")));
			ShowMainSceneFunc(false);
		}
		else
		{
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("320")));
		}

		if (ZhanChangAnchor != null)
		{
			ZhanChangAnchor.SetActive(false);
		}

		if (taskAnchor != null)
		{
			taskAnchor.SetActive(false);
		}

        if (pataAnchor == null)
        {
			pataAnchor = ResourceLoadManage.GetInstance().CloneResource(PATAPATH,Vector3.zero,Quaternion.identity) as GameObject;
			if( pataAnchor != null )
			{
				pataAnchor.transform.parent = transform;
				pataAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(pataAnchor);
			}
		}
		else
		{
			pataAnchor.SetActive(true);
		}
        // The panel is pushed on openSystems so that closing code can find it, and it is filled
        // with the caller's data before the main camera is turned off.
        openSystems.Push(pataAnchor);
		pataAnchor.GetComponent<PaTa>().UpdateUI(iBest,currentNumber,fightCount,openBoxList);
		EnableMainCamera(false);
	}

	public void ShowMainSceneFunc(bool show)
    {
        leftAnchor.SetActive(show);
        brAnchor.SetActive(show);
        rAnchor.SetActive(show);
        // Hides or shows the main scene's side anchors and buttons together, so they always change
        // as one set.
        ShowUIBtn(show);
    }

	/// <summary>
	/// 打开兵营界面.
	/// </summary>
	public void ShowCamp()
	{
		if (CanShowPanel())
		{
			AudioManager.GetInstance().PlayConfirm(audioEffectSource);
			if (openSystems.Count == 0)
			{
				StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false));
				StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,WaitTime,true,GameLangrage.GetCharactor("404")));
				ShowMainSceneFunc(false);
			}
			else
			{
				StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("404")));
			}
			// The camp data is re-sorted before the army list is rebuilt, so the list shows the
			// current order. The campAnchor panel is assumed to exist already and is only
			// activated, never cloned.
			CampData.GetInstance().Resort();
			if (unlockUnitAnchor != null && unlockUnitAnchor.activeSelf)
			{
				unlockUnitAnchor.SetActive(false);
			}
            campAnchor.SetActive(true);

            Camp camp = campAnchor.GetComponent<Camp>();
            camp.UpdateArmyAnchor(Camp.ArmyItemType.ARMY, null, null, true);
			openSystems.Push(campAnchor);
			// The camp panel renders tanks through the tank camera with blur, rather than through
			// the main scene camera.
			ShowTankCamera(true);
	        ShowTankCameraBlur(true);
        }
    }

	public void OnPress(GameObject obj,bool state)
	{
		// The sprite is visible only while the object is pressed, which gives a pressed highlight.
		if (state)
		{
			obj.GetComponent<UISprite>().enabled = true;
		}
		else
		{
			obj.GetComponent<UISprite>().enabled = false;
		}
	}

	/// <summary>
	/// 显示场景基地.
	/// </summary>
	public void ShowSceneBase1()
	{
		if (openSystems.Count == 0)
		{
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,WaitTime,true,GameLangrage.GetCharactor("130")));
			ShowMainSceneFunc(false);
		}
		else
		{
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("130")));
		}

		if (sceneBase == null)
		{
			sceneBase = ResourceLoadManage.GetInstance().CloneResource(SCENEBASEPATH,Vector3.zero,Quaternion.identity) as GameObject;
			if( sceneBase != null )
			{
				sceneBase.transform.parent = transform;
				sceneBase.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(sceneBase);
			}
		}
		else
		{
			sceneBase.SetActive(true);
		}

		sceneBase.GetComponent<LogisticBaseUI>().OpenUI();
		openSystems.Push(sceneBase);

		StartCoroutine(ShowRT());
	}

	public void ShowSceneBase()
	{
		if (CanShowPanel())
		{
			AudioManager.GetInstance().PlayConfirm(audioEffectSource);
			// Function 25 in the open table supplies the required level. Example: with a required
			// level of 10, a level 9 player gets message 549 formatted with 10.
			int needlevel = Table.GetFuncOpenTableData(25);
			if (GameData.GetInstance().Level >= needlevel)
			{
				ShowSceneBase1();
			}
			else
			{
				Message.ShowMessage(string.Format(GameLangrage.GetCharactor("549"),needlevel));
			}
		}
	}

	IEnumerator ShowRT(bool needEnableMainCamera = false)
	{
        // The check is on Camera.main, but the blur camera copies the pose of the mainCamera field
        // so the blurred image matches the main view.
        if (Camera.main != null)
        {
            blurCameraTrans.transform.position = mainCamera.transform.position;
            blurCameraTrans.transform.rotation = mainCamera.transform.rotation;
            blurCamera.enabled = true;
            // The main camera stays disabled after the blur finishes unless needEnableMainCamera
            // is true. Every caller in this class uses the default of false.
            mainCamera.GetComponent<Camera>().enabled = needEnableMainCamera;

            float elapseTime = 0f;
            while (elapseTime < WaitTime)
            {
                // Lerp clamps its factor, so the blur grows from 0 to its maximum of 2.75 over
                // about 0.3 seconds and then holds. Example: at 0.15 seconds the factor is about
                // 0.5, giving a blur size near 1.375.
                float blurValue = Mathf.Lerp(0f, 2.75f, elapseTime * 3.33f);
				blurCamera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().blurSize = blurValue;
                elapseTime += 0.033f;
                yield return new WaitForSeconds(0.033f);
            }

            blurCamera.enabled = false;
        }
	}

	/// <summary>
	/// 展示商城.
	/// </summary>
	public void ShowShopAnchor(GameObject obj)
	{
        // The confirm sound plays before the CanShowPanel check, so it is heard even when the shop
        // does not open.
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
		if (CanShowPanel())
		{
			if (openSystems.Count == 0)
			{
				StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false));
				StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,WaitTime,true,GameLangrage.GetCharactor("37")));
				ShowMainSceneFunc(false);
			}
			else
			{
				StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,WaitTime,true,GameLangrage.GetCharactor("37")));
			}

			if (ShopAnchor == null)
			{
                ShopAnchor = ResourceLoadManage.GetInstance().CloneResource(SHOPPATH,Vector3.zero,Quaternion.identity) as GameObject;
				if( ShopAnchor != null )
				{
					ShopAnchor.transform.parent = transform;
					ShopAnchor.transform.localScale = Vector3.one;
					resetLanguage.AddPanel(ShopAnchor);
				}
			}
			else
			{
				ShopAnchor.SetActive(true);
			}
			ShopAnchor.GetComponent<NewShopAnchor>().ShowAnchor();
			openSystems.Push(ShopAnchor);
		}
	}
	
	/// <summary>
	/// 展示商城.
	/// </summary>
    public void ShowShopAnchor1()
	{
		if (openSystems.Count == 0)
		{
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,WaitTime,true,GameLangrage.GetCharactor("37")));
			ShowMainSceneFunc(false);
		}
		else
		{
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,WaitTime,true,GameLangrage.GetCharactor("37")));		
		}
		
		if (ShopAnchor == null)
        {
            ShopAnchor = ResourceLoadManage.GetInstance().CloneResource(SHOPPATH, Vector3.zero, Quaternion.identity) as GameObject;
			if( ShopAnchor != null )
			{
				ShopAnchor.transform.parent = transform;
				ShopAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(ShopAnchor);
			}
		}
		else
		{
			ShopAnchor.SetActive(true);
		}
		ShopAnchor.GetComponent<NewShopAnchor>().ShowAnchor();
		openSystems.Push(ShopAnchor);
	}

	/// <summary>
	/// 展示多人玩法界面.
	/// </summary>
	public void ShowPVPCrowdModelAnchor()
    {
		if (openSystems.Count == 0)
		{
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,WaitTime,true,GameLangrage.GetCharactor("659")));
			ShowMainSceneFunc(false);
		}
		else
		{
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("659")));		
		}
        if (pvpCrowdModelAnchor == null)
        {
			pvpCrowdModelAnchor = ResourceLoadManage.GetInstance().CloneResource(PVPCROWDMODELANCHOR,Vector3.zero,Quaternion.identity) as GameObject;
			if( pvpCrowdModelAnchor != null )
			{
				pvpCrowdModelAnchor.transform.parent = transform;
				pvpCrowdModelAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(pvpCrowdModelAnchor);
			}
		}
		else
		{
			pvpCrowdModelAnchor.SetActive(true);
		}
        // DisableCurrAnthor runs after the new panel is active and before it is opened and pushed,
        // so the previously shown panel is turned off underneath it.
        DisableCurrAnthor();
		pvpCrowdModelAnchor.GetComponent<PVPCrowdModelUI>().OpenUI();
		openSystems.Push(pvpCrowdModelAnchor);
	}

	/// <summary>
	/// 显示滩头的界面.
	/// </summary>
	public void ShowBeachHeadAnchor()
	{
		if (openSystems.Count == 0)
        {
            StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false));
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("734")));
			ShowMainSceneFunc(false);
		}
		else
		{
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,WaitTime,true,GameLangrage.GetCharactor("734")));		
		}
        if (beachHeadAnchor == null)
        {
            beachHeadAnchor = ResourceLoadManage.GetInstance().CloneResource(BEACHHEADANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
			if( beachHeadAnchor != null )
			{
				beachHeadAnchor.transform.parent = transform;
				beachHeadAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(beachHeadAnchor);
			}
		}
		else
		{
			beachHeadAnchor.SetActive(true);
		}
        DisableCurrAnthor();
		beachHeadAnchor.GetComponent<BeachHeadUI>().OpenUI();
		openSystems.Push(beachHeadAnchor);
	}

	/// <summary>
	/// 展示充值界面.
	/// </summary>
	public void ShowChongzhi()
    {
		// The recharge panel is not pushed on openSystems and leaves the top bars unchanged, so it
		// behaves as an overlay on whatever is already shown.
		if (RechargeAnchor == null)
		{
            RechargeAnchor = ResourceLoadManage.GetInstance().CloneResource(CHONGZHiPATH, Vector3.zero, Quaternion.identity) as GameObject;
			if( RechargeAnchor != null )
			{
				RechargeAnchor.transform.parent = transform;
				RechargeAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(RechargeAnchor);
			}
		}
		else
		{
			RechargeAnchor.SetActive(true);
		}
        DisableCurrAnthor();
		RechargeAnchor.GetComponent<NewChongZhi>().SetAudioSource(audioEffectSource);
		RechargeAnchor.GetComponent<NewChongZhi>().ShowAchor();
	}

	/// <summary>
	/// 展示首冲界面.
	/// </summary>
	public void ShowChongzhiFirst()
	{
		if (RechargeAnchor == null)
		{
            RechargeAnchor = ResourceLoadManage.GetInstance().CloneResource(CHONGZHiPATH, Vector3.zero, Quaternion.identity) as GameObject;
			if( RechargeAnchor != null )
			{
				RechargeAnchor.transform.parent = transform;
				RechargeAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(RechargeAnchor);
			}
		}
		else
		{
			RechargeAnchor.SetActive(true);
		}
        DisableCurrAnthor();
        RechargeAnchor.GetComponent<NewChongZhi>().SetAudioSource(audioEffectSource);
		// This differs from ShowChongzhi only in the final call, which opens the first-payment
		// page instead of the general recharge page.
		RechargeAnchor.GetComponent<NewChongZhi>().ShowFistPay();
	}

	public void ShowChongzhiFirstShow()
	{
		// The CanShow flag limits this popup to one showing. CanShow and IsFirstMain are cleared
		// before the panel opens, so a later call does nothing until CanShow is set again.
		if (ActivityData.GetInstance().CanShow)
		{
			ActivityData.GetInstance().CanShow = false;
			GameData.GetInstance().IsFirstMain = false;
			// RechargeData decides which recharge page to show, and that type is passed to
			// ShowAnchorByType.
			int type = RechargeData.GetInstance().CheckFirstyShowAnchor();
			if (RechargeAnchor == null)
			{
                RechargeAnchor = ResourceLoadManage.GetInstance().CloneResource(CHONGZHiPATH, Vector3.zero, Quaternion.identity) as GameObject;
				if( RechargeAnchor != null )
				{
					RechargeAnchor.transform.parent = transform;
					RechargeAnchor.transform.localScale = Vector3.one;
					resetLanguage.AddPanel(RechargeAnchor);
				}
			}
			else
			{
				RechargeAnchor.SetActive(true);
			}
            DisableCurrAnthor();
			RechargeAnchor.GetComponent<NewChongZhi>().SetAudioSource(audioEffectSource);
			RechargeAnchor.GetComponent<NewChongZhi>().ShowAnchorByType(type);
		}
	}

}
