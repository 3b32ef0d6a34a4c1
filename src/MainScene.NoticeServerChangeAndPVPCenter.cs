/*
 * Opens the main scene's notice, guide, PVP center and invite panels, handles server change and
 * logout, and runs the UTC clock and 24-hour reward countdown. Most panels are cloned from a
 * prefab on first use, kept in a field and reactivated later. Full-screen systems are pushed onto
 * openSystems. When that stack is empty, the main top bar and main-scene functions are hidden
 * first. Otherwise the current panel is disabled. PVP entry goes through the private
 * ShowPVPCenterAnchor, which checks level, march count and lineup, then OpenPVPHall, which either
 * requests hall info from the server or shows the center for the lowest mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MainScene : MonoBehaviour
{
	/// <summary>
	/// Values start at 1 and count up, so MAIL is 2 and CHONGZHI is 11.
	/// </summary>
	public enum RedSysType
	{
		TASK = 1,
		MAIL,
		FRIENDS,
		BASE,
		FIRSTPAY,
		ACTIVITY,
		CAMPUPDATE,
		SCIENCE,
		TEAM,
		DRAW,
		CHONGZHI
	}

	private enum TopBarType
	{
		MainTopBar,
		OtherTopBar
	}

	/// <summary>
	/// The guide panel is created once and kept. Every call reactivates it and refreshes its UI,
	/// whether it was just created or reused.
	/// </summary>
	public void ShowMainGuideAnchor()
	{
		if (mainGuideAnchor == null)
		{
			mainGuideAnchor = (ResourceLoadManage.GetInstance().CloneResource("Art/UI/UISystem/MainGuideAnchor", Vector3.zero, Quaternion.identity) as GameObject);
			if (mainGuideAnchor != null)
			{
				mainGuideAnchor.transform.parent = base.transform;
				mainGuideAnchor.transform.localScale = Vector3.one;
			}
		}
		mainGuideAnchor.SetActive(true);
		mainGuideAnchor.GetComponent<MainGuideUI>().UpdateUI();
	}

	public void ShowNoticeAfterActAnchor()
	{
		// Unlike ShowNoticeAnchor, this is gated on the notice data's first-show flag rather than
		// on CanShowPanel.
		if (NoticeData.GetInstance().IsShowFirst)
		{
			if (noticeAnchor == null)
			{
				noticeAnchor = (ResourceLoadManage.GetInstance().CloneResource("Art/UI/UISystem/NoticeAchor", Vector3.zero, Quaternion.identity) as GameObject);
				if (noticeAnchor != null)
				{
					noticeAnchor.transform.parent = base.transform;
					noticeAnchor.transform.localScale = Vector3.one;
					// The panel is registered with resetLanguage only once, when it is created,
					// not on each reuse.
					resetLanguage.AddPanel(noticeAnchor);
				}
			}
			else
			{
				noticeAnchor.SetActive(true);
			}
			noticeAnchor.GetComponent<NoticeAnchor>().ShowNotice();
			StartCoroutine(ShowRT(false));
		}
	}

	public void ShowNoticeAnchor()
	{
		if (CanShowPanel())
		{
			if (noticeAnchor == null)
			{
				noticeAnchor = (ResourceLoadManage.GetInstance().CloneResource("Art/UI/UISystem/NoticeAchor", Vector3.zero, Quaternion.identity) as GameObject);
				if (noticeAnchor != null)
				{
					noticeAnchor.transform.parent = base.transform;
					noticeAnchor.transform.localScale = Vector3.one;
					resetLanguage.AddPanel(noticeAnchor);
				}
			}
			else
			{
				noticeAnchor.SetActive(true);
			}
			noticeAnchor.GetComponent<NoticeAnchor>().ShowNotice();
			StartCoroutine(ShowRT(false));
		}
	}

	public void SetPVPNotify()
	{
	}

	public void AddSupplyRes()
	{
		// ShowUseItemAnchor must run before the next line, which reads useItemAnchor and sets it
		// to the military-supply item type.
		if (CanShowPanel())
		{
			AudioManager.GetInstance().PlayConfirm(audioEffectSource);
			MainUI.GetInstance().mainScene.ShowUseItemAnchor();
			useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.USEMILITARY, 0);
		}
	}

	public void AddIronRes()
	{
		if (CanShowPanel())
		{
			AudioManager.GetInstance().PlayConfirm(audioEffectSource);
			MainUI.GetInstance().mainScene.ShowUseItemAnchor();
			// Same flow as AddSupplyRes, but the panel is set to the iron item type.
			useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.USEIRON, 0);
		}
	}

	public void CheckRepireFactoryRedPoint()
	{
		// Function 8's unlock level comes from the table. Below that level the red point stays
		// hidden even if a rest is needed.
		int funcOpenTableData = Table.GetFuncOpenTableData(8);
		if (GameData.GetInstance().Level < funcOpenTableData)
		{
			repireFactoryRedPoint.SetActive(false);
		}
		else
		{
			bool active = CampBuildingData.GetInstance().CheckNeedRest();
			repireFactoryRedPoint.SetActive(active);
		}
	}

	public void EnterService()
	{
		SDKManager.GetInstance().EnterCustomerService();
	}

	public void SendChangeServer(int serverid, string uid, int channelid)
	{
		StartCoroutine(SendChangeServerID(serverid, uid, channelid));
	}

	private IEnumerator SendChangeServerID(int serverid, string uid, int channelid)
	{
		// The request posts the server id, uid and channel id as form fields.
		WWWForm form = new WWWForm();
		form.AddField("sid", serverid);
		form.AddField("uid", uid);
		form.AddField("channelid", channelid);
		string url = string.Empty;
		// Any channel other than 1 posts to the test login address on port 8080. Channel 1 uses
		// the regular login address.
		if (Game.GAME_CHANNELID != 1)
		{
			url = Game.GetInstance().testLoginInIP + ":8080/ocean/sid";
		}
		else
		{
			url = Game.GetInstance().loginInIP + "/ocean/sid";
		}
		WWW www = new WWW(url, form);
		yield return www;
		// The response is not inspected. Once the request finishes, the scene returns to sign-in
		// and both sockets are cleared.
		GameServerNetProcess netProcess = GameServerNetProcess.GetInstance();
		netProcess.ReturnSignScene();
		netProcess.ClearSocket();
		netProcess.ClearGroupFightSocket();
	}

	public void ShowJinjieEffect(Unit unit)
	{
		CampUpdateTeX.GetInstance().ShowUpdateLeve(GameObject.Find("UICamera"), unit);
	}

	public void SendWaitForLogoutMsg()
	{
		StartCoroutine(WaitForLogoutMsg());
	}

	private IEnumerator WaitForLogoutMsg()
	{
		// The 0.2-second delay runs before the bind flag is read.
		yield return new WaitForSeconds(0.2f);
		if (SDKManager.IsBind)
		{
			SDKManager.IsLogout = true;
			GameServerNetProcess netProcess = GameServerNetProcess.GetInstance();
			netProcess.ReturnSignScene();
			netProcess.ClearSocket();
			netProcess.ClearGroupFightSocket();
			UnityEngine.Debug.LogError("Logout");
		}
		else
		{
			// When unbound, the client stays logged in, shows the connect UI and clears pending
			// player requests.
			Common.ShowConnectUI(true, false);
			GameServerNetProcess.GetInstance().ClearPlayerRequest();
		}
	}

	private void SetUtcTime()
	{
		// The label shows the current timer before this call advances it.
		timeLabel.text = "UTC " + Common.DateTime2Time(timer);
		// deltaTime builds up until it reaches 1.0. Then timer and nowTime advance by one and
		// deltaTime resets to 0, dropping the extra fraction. With 0.3-second frames it grows 0,
		// 0.3, 0.6, 0.9, 1.2, so the tick lands on the fifth call.
		if (deltaTime < 1.0)
		{
			deltaTime += Time.deltaTime;
			return;
		}
		timer++;
		deltaTime = 0f;
		nowTime++;
	}

	private void Set24hTime()
	{
		// Once nowTime passes the receive time, the red point is shown and the countdown hidden.
		// The activeSelf checks skip redundant SetActive calls on each update.
		if (nowTime > ActivityData.TwentyFourRecvTime)
		{
			if (!hoursRedPoint.activeSelf)
			{
				hoursRedPoint.SetActive(true);
			}
			if (hoursTime.gameObject.activeSelf)
			{
				hoursTime.gameObject.SetActive(false);
			}
		}
		else
		{
			if (hoursRedPoint.activeSelf)
			{
				hoursRedPoint.SetActive(false);
			}
			if (!hoursTime.gameObject.activeSelf)
			{
				hoursTime.gameObject.SetActive(true);
			}
			// With a receive time of 1000 and nowTime 940, the label shows 60 seconds. The value
			// is clamped at zero before the cast to long.
			double remainingTime = ActivityData.TwentyFourRecvTime - nowTime;
			double second = (!(remainingTime >= 0.0)) ? 0.0 : remainingTime;
			hoursTime.text = Common.GetTimeFormat((long)second, true);
		}
	}

	public void ShowPVPCenterAnchor(int type, int diff = 1)
	{
		// Returning when the panel is already visible keeps it from being pushed onto openSystems
		// twice.
		if (pvpCenterAnchor != null && pvpCenterAnchor.activeSelf)
		{
			return;
		}
		if (CanShowPanel())
		{
			PVPModeInfo modeInfo = PVPCenterData.GetInstance().GetModeInfo(type, diff);
			// The player's level must reach the selected mode's required level; otherwise message
			// 1288 is shown and nothing opens.
			if (GameData.GetInstance().Level >= modeInfo.level)
			{
				// An empty openSystems stack means the main scene itself is showing, so its top
				// bar and functions are hidden. Otherwise only the panel on top is disabled.
				if (openSystems.Count == 0)
				{
					StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0f, false, string.Empty));
					StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0f, true, GameLangrage.GetCharactor("1471")));
					ShowMainSceneFunc(false);
				}
				else
				{
					StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0f, true, GameLangrage.GetCharactor("1471")));
					DisableCurrAnthor();
				}
				if (pvpCenterAnchor == null)
				{
					pvpCenterAnchor = (ResourceLoadManage.GetInstance().CloneResource("Art/UI/UISystem/PVPCenterAnchor", Vector3.zero, Quaternion.identity) as GameObject);
					if (pvpCenterAnchor != null)
					{
						pvpCenterAnchor.transform.parent = base.transform;
						pvpCenterAnchor.transform.localScale = Vector3.one;
						resetLanguage.AddPanel(pvpCenterAnchor);
					}
				}
				else
				{
					pvpCenterAnchor.SetActive(true);
				}
				PVPCenterUI pvpCenterUI = pvpCenterAnchor.GetComponent<PVPCenterUI>();
				// The room mode is set before the main room is opened.
				pvpCenterUI.SetRoomsMode(type, diff);
				pvpCenterUI.OpenMainRoom();
				openSystems.Push(pvpCenterAnchor);
			}
			else
			{
				Message.ShowMessage(GameLangrage.GetCharactor("1288"));
			}
		}
	}

	/// <summary>
	/// This overload takes no mode and always starts from PVPCenterData's lowest mode.
	/// </summary>
	private void ShowPVPCenterAnchor()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		PVPModeInfo minMode = PVPCenterData.GetInstance().MinMode;
		if (GameData.GetInstance().Level < minMode.level)
		{
			Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), minMode.level));
			return;
		}
		// Mode type 3 also needs at least one normal march fight left.
		if (minMode.type == 3 && GameData.GetInstance().NormalMarchFightNumber <= 0)
		{
			Message.ShowMessage(GameLangrage.GetCharactor("263"));
			return;
		}
		List<string> selectedPVPArmyList = ArmyListData.GetInstance().GetSelectedPVPArmyList();
		bool allSlotsEmpty = true;
		bool noSlotEmpty = true;
		// allSlotsEmpty stays true only if every slot is empty, and noSlotEmpty stays true only if no slot is
		// empty. An empty list leaves both true and opens the hall directly.
		for (int i = 0; i < selectedPVPArmyList.Count; i++)
		{
			if (selectedPVPArmyList[i] != string.Empty)
			{
				allSlotsEmpty = false;
			}
			else if (selectedPVPArmyList[i] == string.Empty)
			{
				noSlotEmpty = false;
			}
		}
		// With every slot empty, the player gets a confirm box pointing to ShowPVPLineUpAnchor.
		// With some slots empty, the box is handed this object and the names ShowPVPLineUpAnchor
		// and OpenPVPHall. Only a full lineup opens the hall at once.
		if (allSlotsEmpty)
		{
			MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "ShowPVPLineUpAnchor", base.gameObject, GameLangrage.GetCharactor("1372"), null, string.Empty, GameLangrage.GetCharactor("1374"), string.Empty, SpeckalMessageBoxType.NULL);
		}
		else if (!noSlotEmpty)
		{
			MessageBox.GetInstance().ShowMessageBoxFunc(GameObject.Find("UICamera"), "ShowPVPLineUpAnchor", "OpenPVPHall", base.gameObject, GameLangrage.GetCharactor("1374"), GameLangrage.GetCharactor("1472"), GameLangrage.GetCharactor("1373"));
		}
		else
		{
			OpenPVPHall();
		}
	}

	private void OpenPVPHall()
	{
		// The level is checked again because this method can be reached from the message box as
		// well as from the lineup check.
		PVPModeInfo minMode = PVPCenterData.GetInstance().MinMode;
		if (GameData.GetInstance().Level < minMode.level)
		{
			Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), minMode.level));
			return;
		}
		PVPCenterData.GetInstance().SetHallType(minMode.type, minMode.diff);
		// Without room data, a hall-info request is sent instead of showing the panel.
		if (PVPCenterData.GetInstance().roomInfos == null)
		{
			GameServerNetProcess.GetInstance().SendHallInfoRequest(0, 1);
		}
		else
		{
			MainUI.GetInstance().mainScene.ShowPVPCenterAnchor(minMode.type, minMode.diff);
		}
	}

	public void ShowPVPCenterMyRoom()
	{
		// Runs only when the player already has a room. The level check uses that room's type and
		// difficulty rather than a passed-in mode.
		if (PVPCenterData.GetInstance().myRoom != null && CanShowPanel())
		{
			PVPModeInfo modeInfo = PVPCenterData.GetInstance().GetModeInfo(PVPCenterData.GetInstance().myRoom.type, PVPCenterData.GetInstance().myRoom.diff);
			if (GameData.GetInstance().Level >= modeInfo.level)
			{
				if (openSystems.Count == 0)
				{
					StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0f, false, string.Empty));
					StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0f, true, GameLangrage.GetCharactor("1471")));
					ShowMainSceneFunc(false);
				}
				else
				{
					StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0f, true, GameLangrage.GetCharactor("1471")));
					DisableCurrAnthor();
				}
				if (pvpCenterAnchor == null)
				{
					pvpCenterAnchor = (ResourceLoadManage.GetInstance().CloneResource("Art/UI/UISystem/PVPCenterAnchor", Vector3.zero, Quaternion.identity) as GameObject);
					if (pvpCenterAnchor != null)
					{
						pvpCenterAnchor.transform.parent = base.transform;
						pvpCenterAnchor.transform.localScale = Vector3.one;
						resetLanguage.AddPanel(pvpCenterAnchor);
					}
				}
				else
				{
					pvpCenterAnchor.SetActive(true);
				}
				// Enters the player's room rather than the room list opened by
				// ShowPVPCenterAnchor.
				pvpCenterAnchor.GetComponent<PVPCenterUI>().EnterRoom();
				openSystems.Push(pvpCenterAnchor);
			}
			else
			{
				Message.ShowMessage(GameLangrage.GetCharactor("1288"));
			}
		}
	}

	public void ShowPVPInviteHint()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		// The invite hint is created once, registered with resetLanguage, then shown on every
		// call.
		if (pvpInviteHintAnchor == null)
		{
			pvpInviteHintAnchor = (ResourceLoadManage.GetInstance().CloneResource("Art/UI/PVPCenter/PVPInviteHintAnchor", Vector3.zero, Quaternion.identity) as GameObject);
			if (pvpInviteHintAnchor != null)
			{
				pvpInviteHintAnchor.transform.parent = base.transform;
				pvpInviteHintAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(pvpInviteHintAnchor);
			}
		}
		pvpInviteHintAnchor.GetComponent<PVPInviteHint>().Show();
	}

	private void PVPCenterBtnShow()
	{
		// While any system panel is open, the button is left as it is and only refreshed from the
		// main view.
		if (openSystems.Count > 0)
		{
			return;
		}
		pvpCenterBtn.SetActive(PVPCenterData.GetInstance().IsOpen);
	}

	public void InviteMessgeBtnShow()
	{
		// The button is visible when at least one invitation message exists.
		bool active = (PVPCenterData.GetInstance().GetInvitedMessageInfos().Count <= 0) ? false : true;
		invitedBtn.SetActive(active);
	}
}
