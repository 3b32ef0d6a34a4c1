/*
 * Opens and closes the full-screen panels ("anchors") that sit over the main scene, and implements
 * the Back button that unwinds them. Most panels follow one pattern: on first use they are cloned
 * from a resource path, parented under this object at unit scale and registered with
 * resetLanguage; later calls reactivate the kept instance. Panels that take part in navigation are
 * pushed onto the shared openSystems stack. Back pops that stack, recognising panels by GameObject
 * name. When the stack empties, Back restores the main view; otherwise it revives the panel
 * underneath. Feature gates compare the player level with Table.GetFuncOpenTableData for a feature
 * id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public partial class MainScene : MonoBehaviour {
	/// <summary>
	/// An id of "0" does nothing, although the unit lookup still runs first. campAnchor is only
	/// deactivated, not popped. Back later pops "ArmyUpgradeAnchor" by name, calls CloseAnchor and
	/// StopMove, and then reactivates whatever is now on top of the stack.
	/// </summary>
	public void ShowArmyInfoAnchor(string id){
		Unit unit=CampData.GetInstance().GetUnitInfo(id);
		if(!id.Equals("0")){
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("404")));
			campAnchor.SetActive(false);
			armyUpgradeAnchor.SetActive(true);
			openSystems.Push(armyUpgradeAnchor);
			armyUpgradeAnchor.GetComponent<ArmyInfo>().UpdateArmyInfo(unit,true);
			armyUpgradeAnchor.GetComponent<ArmyInfo>().ShowArmy(unit);
			// This StartMove is paired with the StopMove that Back issues when it pops the
			// "ArmyUpgradeAnchor" panel.
			tankCamera.GetComponent<TankCameraTrack>().StartMove();
		}
	}

	//显示解锁单位界面
	public void ShowArmyInfoAnchor(NatureItem natureItem){
		// Unlike the id overload, this one has no guard and leaves campAnchor as it is.
		StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("404")));
		armyUpgradeAnchor.SetActive(true);
		openSystems.Push(armyUpgradeAnchor);
		armyUpgradeAnchor.GetComponent<ArmyInfo>().UpdateArmyInfo(natureItem);
		armyUpgradeAnchor.GetComponent<ArmyInfo>().ShowArmy(natureItem);
		tankCamera.GetComponent<TankCameraTrack>().StartMove();
	}

	/// <summary>
	/// The unlock panel is created once as a child of armyUpgradeAnchor, so it is shown and hidden
	/// together with that panel. It is never pushed onto openSystems, so Back does not close it on
	/// its own.
	/// </summary>
	public void ShowUnlockUnitAnchor(UnlockArmy info){
		if(unlockUnitAnchor==null){
			unlockUnitAnchor=ResourceLoadManage.GetInstance().CloneResource(UNLUCKUNITANCHOR,Vector3.zero,Quaternion.identity) as GameObject;
			unlockUnitAnchor.transform.parent=armyUpgradeAnchor.transform;
			unlockUnitAnchor.transform.localPosition=Vector3.zero;
			unlockUnitAnchor.transform.localScale=Vector3.one;
		}

		unlockUnitAnchor.GetComponent<UnlockUnitPanel>().UpdateUI(info);
	}

	public void ShowNeatureScene(){
		NatureScene.SetActive(true);
		// Removes the top stack entry without deactivating its GameObject, so the caller must
		// ensure openSystems is not empty.
		openSystems.Pop();
	}

	//发送获取军团信息协议
	public void SendJunTuanMessage(){
		// Setting openGroup to false is the only difference from the request that ShowJunTuanAchor
		// sends with the flag true. Below the level for feature id 7, nothing is sent and the
		// player is not told.
		ArmyGroupData.GetInstance().openGroup=false;
		int level=Table.GetFuncOpenTableData(7);
		if(GameData.GetInstance().Level>=level){
			GameServerNetProcess.GetInstance().SendPartyDetailRequest(null);
		}
	}
	//军团界面
	public void ShowJunTuanAchor(){
		// Does not build the panel itself. It shows the connect UI and requests the group details,
		// and only the openGroup flag marks the request as a user-initiated open.
		if(CanShowPanel()){
			int level=Table.GetFuncOpenTableData(7);
			if(GameData.GetInstance().Level<level){
				// Message "560" is formatted with the required level, e.g. a table value of 15
				// fills {0} with 15.
				Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"),level));
				return;
			} 
			ArmyGroupData.GetInstance().openGroup=true;
			Common.ShowConnectUI(true,false);
			//获取军团信息
			GameServerNetProcess.GetInstance().SendPartyDetailRequest(null);
		}
	}

		/// <summary>
		/// Builds and shows the army-group panel directly.
		/// </summary>
		public void ShowJunTuanAchor2(){
		Debug.Log ("1");
		AudioManager.GetInstance ().PlayConfirm (audioEffectSource);
		int level=Table.GetFuncOpenTableData(7);
		if(GameData.GetInstance().Level<level){
			Message.ShowMessage(string.Format(GameLangrage.GetCharactor("549"),level));
			return;
		}
		
		// With no panel open, the main top bar is hidden at once, the other top bar appears after
		// WaitTime, and the main-scene buttons are hidden. With a panel already open, only the
		// other top bar is retitled.
		if (openSystems.Count == 0) {
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false,string.Empty));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,MainScene.WaitTime,true,GameLangrage.GetCharactor("40")));
			ShowMainSceneFunc (false);
		} else {
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,MainScene.WaitTime,true,GameLangrage.GetCharactor("40")));
		}
		if(juntuanAchor==null){
			juntuanAchor=ResourceLoadManage.GetInstance().CloneResource(ARMYGROUPPATH,Vector3.zero,Quaternion.identity) as GameObject;
			if(juntuanAchor!=null){
				juntuanAchor.transform.parent=transform;
				juntuanAchor.transform.localScale=Vector3.one;
				resetLanguage.AddPanel(juntuanAchor);
				juntuanAchor.GetComponent<ArmyGroup>().ShowCreateGroupAchor();
			}
		}else{
			juntuanAchor.SetActive(true);
		}
		juntuanAchor.GetComponent<ArmyGroup>().ShowCreateGroupAchor();
		openSystems.Push (juntuanAchor);
		StartCoroutine (ShowRT (false));
	}

	/// <summary>
	/// Always hides the main top bar and main-scene buttons, whether or not other panels are open.
	/// OpenReflash runs both when the panel is created and when it is reused, before ShowScenes.
	/// </summary>
	public void ShowDepotAnchor(){
		if(CanShowPanel()){
			AudioManager.GetInstance().PlayConfirm (audioEffectSource);

			StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false,string.Empty));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,MainScene.WaitTime,true,GameLangrage.GetCharactor("273")));
			ShowMainSceneFunc(false);
		
			if(depotAnchor==null){
				depotAnchor=ResourceLoadManage.GetInstance().CloneResource(DEPOTPATH,Vector3.zero,Quaternion.identity) as GameObject;
				if(depotAnchor!=null){
					depotAnchor.transform.parent=transform;
					depotAnchor.transform.localScale=Vector3.one;
					resetLanguage.AddPanel(depotAnchor);
					depotAnchor.GetComponent<Depot>().OpenReflash();
				}
			}else{
				depotAnchor.GetComponent<Depot>().OpenReflash();
			}
			
			depotAnchor.GetComponent<Depot>().ShowScenes();
			openSystems.Push(depotAnchor);
			StartCoroutine (ShowRT (false));
		}
	}
	///close N nature Scene
	public void CloseNeatureScene(){
		NatureScene.SetActive(false);
	}

	/// <summary>
	/// Has no CanShowPanel or level gate.
	/// </summary>
	public void OpenCrowdCooperationAnchor(){
		if(openSystems.Count==0){
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false,string.Empty));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("712")));
			ShowMainSceneFunc(false);
		}else{
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("712")));
		}
		// Hides the current top panel but leaves it on the stack, so Back can reactivate it later.
		// With an empty stack this does nothing.
		DisableCurrAnthor();

		if(crowdCooperationAnchor==null){
			crowdCooperationAnchor=ResourceLoadManage.GetInstance().CloneResource(CROWDCOOPERATIONANCHOR,Vector3.zero,Quaternion.identity) as GameObject;
			if(crowdCooperationAnchor!=null){
				crowdCooperationAnchor.transform.parent=transform;
				crowdCooperationAnchor.transform.localScale=Vector3.one;
				resetLanguage.AddPanel(crowdCooperationAnchor);
			}
		}else{
			crowdCooperationAnchor.SetActive(true);
		}
		openSystems.Push(crowdCooperationAnchor);
		crowdCooperationAnchor.GetComponent<CrowdCooperationUI>().OpenUI();
		EnableMainCamera(false);
	}

	/// <summary>
	/// The character panel is not pushed onto openSystems, so Back does not close it. Instead, red
	/// points, main-scene buttons and mainSceneTop are hidden here.
	/// </summary>
	public void OpenCharatcorInfoAnchor(){
		if(CanShowPanel()){
			AudioManager.GetInstance().PlayConfirm (audioEffectSource);
			if(charactorAnchor==null){
				charactorAnchor=ResourceLoadManage.GetInstance().CloneResource(CHARACTORPATH,Vector3.zero,Quaternion.identity) as GameObject;
				if(charactorAnchor!=null){
					charactorAnchor.transform.parent=transform;
					charactorAnchor.transform.localScale=Vector3.one;
					resetLanguage.AddPanel(charactorAnchor);
				}
			}else{
				charactorAnchor.SetActive(true);
			}
			redPointManager.Close ();
			ShowMainSceneFunc(false);
			mainSceneTop.SetActive(false);
			StartCoroutine (ShowRT (false));
			charactorAnchor.GetComponent<CharactorInfo>().UpdateCharactorInfo();
		}
	}

	//显示获取到的兵种
	public void ShowRecvArmy(Unit unit){

		// The unit's resource entry supplies the prefab name and icon id, and the nature table row
		// for the same tid supplies Type and ArmType for ShowArmy.
		UnitRes ur=ResourceLoadManage.GetInstance().GetUnitRes(unit.tid);
		NatureItem item=new NatureItem();
		Table.GetNatureTableInfo(unit.tid,out item);
		GameObject go=ShowArmy(ur.PrefabName,item.Type,item.ArmType);
		RecvArmy.GetInstance().ShowRecvArmy(GameObject.Find("UICamera"),unit.name,ur.IconID.ToString(),go);

		//灯光亮度
		int a=DateTime.Now.Hour;
		if(a>=19||a<=5){
			mainLight.intensity=3.5f;
		}else{
			mainLight.intensity=1.75f;
		}
	}

	public void CloseRecvArmyPanel(){
		// Uses the same hour bands as ShowRecvArmy with lower values. The hour is read again here,
		// so a panel opened at 18:59 and closed at 19:00 falls into different bands.
		int a=DateTime.Now.Hour;
		if(a>=19||a<=5){
			mainLight.intensity=2.2f;
		}else{
			mainLight.intensity=1.0f;
		}
	}
	//PVP Mode
	public void OpenPVPAnchor(){
		// Created inactive and only activated after PVPUI.OpenUI has run. Back matches
		// "PVPAnchor(Clone)" to call PVPUI.Close.
		if(pvpAnchor==null){
			pvpAnchor=ResourceLoadManage.GetInstance().CloneResource(PVPANCHOR,Vector3.zero,Quaternion.identity) as GameObject;
			if(pvpAnchor!=null){
				pvpAnchor.transform.parent=transform;
				pvpAnchor.transform.localScale=Vector3.one;
				pvpAnchor.SetActive(false);
				resetLanguage.AddPanel(pvpAnchor);
			}
		}
		// ZhenBaAnchor is hidden explicitly as well as through DisableCurrAnthor, which only
		// affects the top of the stack.
		if(ZhenBaAnchor != null) {
			ZhenBaAnchor.SetActive(false);
		}
		
				DisableCurrAnthor();
				StartCoroutine (ShowTopBar (TopBarType.OtherTopBar, 0, true, "PVP"));
				openSystems.Push(pvpAnchor);
				pvpAnchor.GetComponent<PVPUI>().OpenUI();
				pvpAnchor.SetActive (true);
				EnableMainCamera (false);
	}

	public void OpenPVPBeachHeadAnchor(){
		// Follows the same order as OpenPVPAnchor: create inactive, hide the current top panel,
		// push, OpenUI, then activate. Back matches "PVPBeachHeadAnchor(Clone)" to call
		// PVPBeachHeadUI.Close.
		if(pvpBeachHeadAnchor==null){
			pvpBeachHeadAnchor=ResourceLoadManage.GetInstance().CloneResource(PVPBEACHHEADANCHOR,Vector3.zero,Quaternion.identity) as GameObject;
			if(pvpBeachHeadAnchor!=null){
				pvpBeachHeadAnchor.transform.parent=transform;
				pvpBeachHeadAnchor.transform.localScale=Vector3.one;
				pvpBeachHeadAnchor.SetActive(false);
				resetLanguage.AddPanel(pvpBeachHeadAnchor);
			}
		}


		DisableCurrAnthor();
		StartCoroutine (ShowTopBar (TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("734")));
		openSystems.Push(pvpBeachHeadAnchor);
		pvpBeachHeadAnchor.GetComponent<PVPBeachHeadUI>().OpenUI();
		pvpBeachHeadAnchor.SetActive (true);
		EnableMainCamera (false);
	}
	//Field
	public void OpenDuoQiAnchor(){
		// Instead of DisableCurrAnthor, this hides the ZhenBa and task panels directly when they
		// exist. SetData runs before activation.
		if(openSystems.Count==0){
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false,string.Empty));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("663")));
			ShowMainSceneFunc(false);
		}else{
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("663")));
		}
		if(duoqiAnchor==null){
			duoqiAnchor=ResourceLoadManage.GetInstance().CloneResource(DUOQIPATH,Vector3.zero,Quaternion.identity) as GameObject;
			if(duoqiAnchor!=null){
				duoqiAnchor.transform.parent=transform;
				duoqiAnchor.transform.localScale=Vector3.one;
				duoqiAnchor.SetActive(false);
				resetLanguage.AddPanel(duoqiAnchor);
			}
		}
		if(ZhenBaAnchor != null) {
			ZhenBaAnchor.SetActive(false);
		}
		if(taskAnchor!=null){
			taskAnchor.SetActive(false);
		}
		openSystems.Push(duoqiAnchor);
		
		duoqiAnchor.GetComponent<DuoQiUI>().SetData();
		duoqiAnchor.SetActive (true);
		EnableMainCamera (false);
	}
	
	//Show the task anchor
	public void OpenTaskAnchor(){
		// Gated by feature id 26, and ShowRT is called with true, unlike the other panels. The
		// task list opens with ReflashUI(1), while Back refreshes it with 2 when it resurfaces.
		if(CanShowPanel()){
			AudioManager.GetInstance().PlayConfirm (audioEffectSource);
				int level=Table.GetFuncOpenTableData(26);
				if(GameData.GetInstance().Level>=level){
					StartCoroutine(ShowRT(true));
					if(taskAnchor==null){
						taskAnchor=ResourceLoadManage.GetInstance().CloneResource(TASKPATH,Vector3.zero,Quaternion.identity) as GameObject;
						if(taskAnchor!=null){
							taskAnchor.transform.parent=transform;
							taskAnchor.transform.localScale=Vector3.one;
							resetLanguage.AddPanel(taskAnchor);
							taskAnchor.SetActive(false);
						}
					}
					StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false,string.Empty));
					StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,MainScene.WaitTime,true,GameLangrage.GetCharactor("36")));
					ShowMainSceneFunc(false);
					openSystems.Push(taskAnchor);
					taskAnchor.GetComponent<TaskUI>().ReflashUI(1);
				}else{
					Message.ShowMessage(string.Format(GameLangrage.GetCharactor("549"),level));
					return;
				}
			}
	}
	
	/// <summary>
	/// Same as the parameterless overload, except the caller chooses the value passed to ReflashUI.
	/// </summary>
	public void OpenTaskAnchor(int type){
		if(CanShowPanel()){
			AudioManager.GetInstance().PlayConfirm (audioEffectSource);
			int level=Table.GetFuncOpenTableData(26);
				if(GameData.GetInstance().Level>=level){
					StartCoroutine(ShowRT(true));
					if(taskAnchor==null){
						taskAnchor=ResourceLoadManage.GetInstance().CloneResource(TASKPATH,Vector3.zero,Quaternion.identity) as GameObject;
						if(taskAnchor!=null){
							taskAnchor.transform.parent=transform;
							taskAnchor.transform.localScale=Vector3.one;
							resetLanguage.AddPanel(taskAnchor);
							taskAnchor.SetActive(false);
						}
					}
					StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false,string.Empty));
					StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,MainScene.WaitTime,true,GameLangrage.GetCharactor("36")));
					ShowMainSceneFunc(false);
					openSystems.Push(taskAnchor);
					taskAnchor.GetComponent<TaskUI>().ReflashUI(type);
				}else{
					Message.ShowMessage(string.Format(GameLangrage.GetCharactor("549"),level));
					return;
				}
			}
	}
	
	/// <summary>
	/// Creates or reactivates the speed-up panel only. It is not pushed onto openSystems, so Back
	/// does not close it.
	/// </summary>
	public void ShowSpeedUpAnchor(int speedType,int nexType,int itemId){
		if(useSpeedUpItemAnchor==null){
			useSpeedUpItemAnchor=ResourceLoadManage.GetInstance().CloneResource(UseSpeedUpPATH,Vector3.zero,Quaternion.identity) as GameObject;
			if(useSpeedUpItemAnchor!=null){
				useSpeedUpItemAnchor.transform.parent=transform;
				useSpeedUpItemAnchor.transform.localScale=Vector3.one;
				resetLanguage.AddPanel(useSpeedUpItemAnchor);
			}
		}else{
			useSpeedUpItemAnchor.SetActive(true);
		}

	}
	
	public void ShowZhanChang(){
		// The confirm sound plays before the CanShowPanel check, so it also plays when the panel
		// is refused.
		AudioManager.GetInstance().PlayConfirm (audioEffectSource);
		if(CanShowPanel()){
			if(openSystems.Count==0){
				StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false,string.Empty));
				StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,MainScene.WaitTime,true,GameLangrage.GetCharactor("435")));
				ShowMainSceneFunc(false);
			}else{
				StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,MainScene.WaitTime,true,GameLangrage.GetCharactor("435")));
			}
			if(ZhanChangAnchor==null){
				ZhanChangAnchor=ResourceLoadManage.GetInstance().CloneResource(ZHANCHANGPATH,Vector3.zero,Quaternion.identity) as GameObject;
				if(ZhanChangAnchor!=null){
					ZhanChangAnchor.transform.parent=transform;
					ZhanChangAnchor.transform.localScale=Vector3.one;
					resetLanguage.AddPanel(ZhanChangAnchor);
				}
			}else{
				ZhanChangAnchor.SetActive(true);
			}
			ZhanChangAnchor.GetComponent<ZhanChang>().UpdateUI();
			openSystems.Push(ZhanChangAnchor);
			
			if(Camera.main!=null){
				Camera.main.enabled=false;
			}
		}
	}
	/// <summary>
	/// Has no gate and does not touch the main top bar or main-scene buttons. It only retitles the
	/// other top bar and hides the current top panel.
	/// </summary>
	public void ShowZhouChangAnchor(){
		StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("1346")));
		
		DisableCurrAnthor();
		if(ZhouChangAnchor==null){
			ZhouChangAnchor=ResourceLoadManage.GetInstance().CloneResource(ZHOUCHANGANCHOR,Vector3.zero,Quaternion.identity) as GameObject;
			if(ZhouChangAnchor!=null){
				ZhouChangAnchor.transform.parent=transform;
				ZhouChangAnchor.transform.localScale=Vector3.one;
				resetLanguage.AddPanel(ZhouChangAnchor);
			}
		}else{
			ZhouChangAnchor.SetActive(true);
		}
		ZhouChangAnchor.GetComponent<ZhouChangUI>().SetData();
		ZhouChangAnchor.SetActive(true);
		openSystems.Push(ZhouChangAnchor);
	}

	/// <summary>
	/// Disables the main camera after pushing, just as ShowZhanChang does, but without checking
	/// Camera.main for null.
	/// </summary>
	public void ShowZhenBaAnchor(){
		if(CanShowPanel()){
			AudioManager.GetInstance().PlayConfirm (audioEffectSource);
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false,string.Empty));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,MainScene.WaitTime,true,GameLangrage.GetCharactor("42")));
			ShowMainSceneFunc(false);
			if(ZhenBaAnchor==null){
				ZhenBaAnchor=ResourceLoadManage.GetInstance().CloneResource(ZHENBAPATH,Vector3.zero,Quaternion.identity) as GameObject;
				if(ZhenBaAnchor!=null){
					ZhenBaAnchor.transform.parent=transform;
					ZhenBaAnchor.transform.localScale=Vector3.one;
					resetLanguage.AddPanel(ZhenBaAnchor);
				}
			}else{
				ZhenBaAnchor.SetActive(true);
			}

			ZhenBaAnchor.GetComponent<ZhenBa>().UpdateUI();
			ZhenBaAnchor.SetActive (true);
			openSystems.Push(ZhenBaAnchor);
			Camera.main.enabled=false;
		}
	}
	/// <summary>
	/// Deactivates but does not pop, which keeps stack order intact for Back to restore.
	/// </summary>
	public void DisableCurrAnthor(){
		if(openSystems.Count>0){
			openSystems.Peek().SetActive(false);
		}
	}
	
	/// <summary>
	/// Linear search using delegate Equals, which matches the same method on the same target.
	/// Returns true if func is already queued in backFuncList.
	/// </summary>
	public bool CheckBackFun(MainScene.BackFunc func){
		for(int i=0;i<backFuncList.Count;i++){
			if(backFuncList[i].Equals(func)){
				return true;
			}
		}
		return false;
	}
	
	public void Back(){
		if(CanShowPanel()){
			AudioManager.GetInstance ().PlayCancel (MainUI.GetInstance().mainScene.audioEffectSource);
			// A queued back callback takes priority: the first one (index 0) runs and is removed,
			// and the panel stays open. This is skipped when the top panel is "VipAnchor(Clone)".
			// Peek here assumes openSystems is non-empty whenever backFuncList is non-empty.
			if(backFuncList.Count>0){
				GameObject go=openSystems.Peek();
				if(!go.name.Equals("VipAnchor(Clone)")){
					BackFunc f=backFuncList[0];
					f();
					backFuncList.RemoveAt(0);
					return;
				}
			}
			if(openSystems.Count>0){
				// The popped panel is identified by name to run its teardown. Names ending in
				// "(Clone)" are the cloned panels, while "CampAnchor" and "ArmyUpgradeAnchor" are
				// matched without that suffix.
				GameObject go=openSystems.Pop();
				if(go.name.Equals("CampAnchor")){
					ShowTankCamera(false);
				}else if(go.name.Equals("TeamAnchor(Clone)")){
					ShowTeamCamera(false);
				}else if(go.name.Equals("ArmyUpgradeAnchor")){
					armyUpgradeAnchor.GetComponent<ArmyInfo>().CloseAnchor();
					tankCamera.GetComponent<TankCameraTrack>().StopMove();
				}else if(go.name.Equals("PVPAnchor(Clone)")){
					go.GetComponent<PVPUI>().Close();
				}else if(go.name.Equals("PVPBeachHeadAnchor(Clone)")){
					go.GetComponent<PVPBeachHeadUI>().Close();
				}else if(go.name.Equals("VipAnchor(Clone)")){
					// Closing the VIP panel reopens the first-pay panel only when that offer is
					// flagged to show and the panel already exists.
					if(ActivityData.GetInstance().FirstPayShow){
						if(firstPayAnchor!=null){
							firstPayAnchor.SetActive(true);
							firstPayAnchor.GetComponent<FirstPayInfo>().ShowInfor();
						}
					}
				}
				// Last panel closed: this restores the main camera, swaps back to the main top bar
				// after WaitTime, deactivates the panel and shows the main-scene buttons. It then
				// refreshes the guide and red points and runs at most one queued backAfterList
				// callback, the first.
				if(openSystems.Count==0){
					EnableMainCamera(true);
					StartCoroutine (ShowTopBar(TopBarType.OtherTopBar, 0, false, string.Empty));
					StartCoroutine (ShowTopBar(TopBarType.MainTopBar, MainScene.WaitTime, true,string.Empty));
					go.SetActive (false);
					ShowMainSceneFunc(true);
					// The guide is checked and possibly started only when it is not already
					// running. Otherwise the guide effect is hidden.
					if (!UserGride.GetInstance ().IsStart) {
						UserGride.GetInstance ().CheckGuide ();
						if(UserGride.GetInstance().NeedGuide()){
							UserGride.GetInstance().StartGuide();
						}
						mainGuideEffect.SetActive(!MainGuideData.Finished);
					}else{
						mainGuideEffect.SetActive(false);
					}
					CampData.GetInstance().CheckUnitHongDianAll();
					campBuildingRedPoint.SetActive(CampBuildingData.GetInstance().CheckUnLockArmyRedPoint());
					if(backAfterList.Count>0){
						BackFunc f=backAfterList[0];
						f();
						backAfterList.RemoveAt(0);
					}
				}else{
					// The next panel is popped only to inspect and refresh it. It is pushed back
					// at the end, so after one Back press the stack is shorter by exactly one
					// entry.
					StartCoroutine (ShowTopBar(TopBarType.OtherTopBar, 0, true,string.Empty));
					go.SetActive(false);
					go=openSystems.Pop();
					ShowUIBtn(false);
					if(go!=null){
						// Every panel that can resurface must carry an ISystemInterfaceUI
						// component, whose SystemName becomes the top-bar title.
						otherSceneName.text=go.GetComponent<ISystemInterfaceUI>().SystemName;
						if(go.name.Equals("TeamAnchor(Clone)")){
							//队伍 
							go.GetComponent<TeamUI>().OpenUI();
					}else if(go.name.Equals("TaskAnchor(Clone)")){
							//任务
							go.GetComponent<TaskUI>().ReflashUI(2);
						}else if(go.name.Equals("CampAnchor")){
							// A resurfacing camp refreshes its red dots and turns the blurred tank
							// camera back on.
							campAnchor.GetComponent<Camp>().CheckAllHongDian();
							ShowTankCameraBlur(true);
						}else if(go.name.Equals("SciCenterAnthor(Clone)")){
							sceneKeyan.GetComponent<ScienceNew>().ShowTankeSciecne();
						}else if(go.name.Equals("UnLockAnchor(Clone)")){
							ShowTankCamera(false);
							ShowUIBtn(false);
						}else if(go.name.Equals("ActivityAnchor(Clone)")){
							activeAnchor.SetActive(true);
							activeAnchor.GetComponent<ActivityInfo>().SendShowConteLoad(ActiviIsShow);
						}else if(go.name.Equals("FirstpayIn(Clone)")){
							firstPayAnchor.SetActive(true);
							firstPayAnchor.GetComponent<FirstPayInfo>().ShowInfor();
						}else if(go.name.Equals("SkillUpgradeAnchor(Clone)")){
							skillUpgradeAnchor.SetActive(true);
							skillUpgradeAnchor.GetComponent<SkillUpgradeUI>().OpenUI();
						}
						// Reactivation comes after the name-specific refresh, and the panel is
						// then returned to the top of the stack.
						go.SetActive(true);
						openSystems.Push(go);
					}
				}
			}
		}
	}

	public void  OpenSkillUpgradeAnchor(){
		// Gated by feature id 31. The level is read before CanShowPanel.
		int level=Table.GetFuncOpenTableData(31);
		if(CanShowPanel()){
			if(GameData.GetInstance().Level>=level){
				if (openSystems.Count == 0) {
					StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false,string.Empty));
					StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("60")));
					ShowMainSceneFunc(false);
				}else{
					StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("60")));
					DisableCurrAnthor();
				}
				
				if(skillUpgradeAnchor==null){
					skillUpgradeAnchor=ResourceLoadManage.GetInstance().CloneResource(SkillUPGRADEANCHOR,Vector3.zero,Quaternion.identity) as GameObject;
					if(skillUpgradeAnchor!=null){
						skillUpgradeAnchor.transform.parent=transform;
						skillUpgradeAnchor.transform.localScale=Vector3.one;
						resetLanguage.AddPanel(skillUpgradeAnchor);
					}
				}else{
					skillUpgradeAnchor.SetActive(true);
				}
				skillUpgradeAnchor.GetComponent<SkillUpgradeUI>().OpenUI();
				openSystems.Push(skillUpgradeAnchor);
			}else{
				Message.ShowMessage(string.Format(GameLangrage.GetCharactor("549"),level));
				return;
			}
		}
	}

	/// <summary>
	/// Hides the red point, then shows it for the first skill below level 20 whose next-level row
	/// is affordable. A skill at lv 19 looks up row 20, and a skill at lv 20 is skipped. The row is
	/// affordable when the player level is at least usi.level, Gold covers every resCounts entry,
	/// and every listed item is held in at least the matching itemCounts amount. For example, a
	/// resCounts entry of 500 with Gold 400 moves on to the next skill.
	/// </summary>
	private void CheckSkillUpgradeRedPoint(){
		List<SkillItem> list=SkillData.GetInstance().GetSkillList();
		skillUpgradeRedPoint.SetActive(false);
		int level=Table.GetFuncOpenTableData(31);
		if(GameData.GetInstance().Level>=level){
			for(int i=0;i<list.Count;i++){
				SkillItem si=list[i];
				if(si.lv<20){
					UpgradeSkillInfo usi=Table.GetUpgradeSkillInfo(si.sid,si.lv+1);
					bool canUpgrade=true;//是否可以升级
					if(GameData.GetInstance().Level<usi.level){
						continue;
					}
					for(int j=0;j<usi.res.Count;j++){
						if(GameData.GetInstance().Gold<usi.resCounts[j]){
							canUpgrade=false;
						}
					}
					if(!canUpgrade){
						continue;
					}

					for(int j=0;j<usi.items.Count;j++){
						Item item=ItemData.GetInstance().GetItem(usi.items[j]);
						ItemInfo info=new ItemInfo();
						Table.GetItemInfo(usi.items[j],out info);
						if(item!=null){
							// A missing item counts the same as too few items.
							if(item.Count<usi.itemCounts[j]){
								canUpgrade=false;
							}
						}else{
							canUpgrade=false;
						}
					}

					if(!canUpgrade){
						continue;
					}
					// The first skill that qualifies ends the scan, so later skills are not
					// checked.
					skillUpgradeRedPoint.SetActive(true);
					return;
				}
			}
		}
	}


	/// <summary>
	/// Has no gate. With panels open, the current top panel is hidden and stays on the stack
	/// beneath the days panel.
	/// </summary>
	public void OpenDaysAnchor(){
		if(openSystems.Count==0){
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar,0,false,string.Empty));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("665")));
			ShowMainSceneFunc(false);
		}else{
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar,0,true,GameLangrage.GetCharactor("665")));
			DisableCurrAnthor();
		}

		if(daysAnchor==null){
			daysAnchor=ResourceLoadManage.GetInstance().CloneResource(DAYSANCHOR,Vector3.zero,Quaternion.identity) as GameObject;
			if(daysAnchor!=null){
				daysAnchor.transform.parent=transform;
				daysAnchor.transform.localScale=Vector3.one;
				resetLanguage.AddPanel(daysAnchor);
			}
		}else{
			daysAnchor.SetActive(true);
		}
		
		daysAnchor.GetComponent<DaysPlayModelUI>().OpenUI();
		openSystems.Push(daysAnchor);
	}

}
