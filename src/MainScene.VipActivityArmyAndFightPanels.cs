/*
 * Opens the main scene's feature panels and shows a preview of a single unit model. Most panel
 * methods follow one pattern: on first use they clone the prefab, parent it under this object at
 * unit scale and register it with resetLanguage; later calls reactivate the kept instance; then
 * the panel's own show method is called. The openSystems stack records which panels are open. When
 * the stack is empty, the main top bar hides and the titled other bar appears after WaitTime.
 * Otherwise only the other bar's title changes, at once. Some panels first wait for a server
 * reply.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using ProtoBuf;
using LitJson;
using CSProtoData;
public partial class MainScene : MonoBehaviour
{
	/// <summary>
	/// 显示Vip界面.
	/// </summary>
	public void ShowVipAnchor()
	{
		// The confirm sound plays before the CanShowPanel check, so it is heard even when the
		// panel is refused.
		AudioManager.GetInstance().PlayConfirm(audioEffectSource);
		if (!CanShowPanel())
			return;
		// The first call clones the recharge prefab and keeps it in RechargeAnchor. Later calls
		// only reactivate that instance, so the panel object and its state persist between
		// openings.
		if (RechargeAnchor == null)
		{
			RechargeAnchor = ResourceLoadManage.GetInstance().CloneResource(CHONGZHiPATH, Vector3.zero, Quaternion.identity) as GameObject;
			// The as-cast yields null when the cloned resource is not a GameObject, so parenting
			// and registration happen only for a real instance.
			if (RechargeAnchor != null)
			{
				// The new panel is placed under this object. localScale is then reset to one,
				// because assigning transform.parent keeps the world scale and can leave an odd
				// local scale.
				RechargeAnchor.transform.parent = this.transform;
				RechargeAnchor.transform.localScale = Vector3.one;
				// The panel is registered with resetLanguage only once, at creation; reactivated
				// panels are not registered again.
				resetLanguage.AddPanel(RechargeAnchor);
			}
		}
		else
			RechargeAnchor.SetActive(true);
		// This panel is not pushed onto openSystems, and the top bars are left as they are, unlike
		// the VIP panel below.
		DisableCurrAnthor();
		// The panel receives the scene's effect audio source before ShowAchor runs on it.
		RechargeAnchor.GetComponent<NewChongZhi>().SetAudioSource(audioEffectSource);
		RechargeAnchor.GetComponent<NewChongZhi>().ShowAchor();
	}
	/// <summary>
	/// 显示Vip界面根据最大的可领取的VipLevel
	/// </summary>
	public void ShowVipAnchor2()
	{
        // Uses the player's current VipLevel from GameData as the level to show.
        ShowVipAnchor2(GameData.GetInstance().VipLevel);
	}

    /// <summary>
    /// Shows the VIP panel at vipLevel and pushes it onto openSystems. If the VIP panel is already
    /// on top of the stack, the call returns before touching the top bars, so repeated calls do not
    /// push it twice.
    /// </summary>
    public void ShowVipAnchor2(int vipLevel)
    {
        if (!CanShowPanel())
            return;
        // An empty stack means no panel is open. The main bar hides now and the other bar with
        // text "635" appears after WaitTime. With a panel open, only the other bar is retitled,
        // with no delay.
        if (openSystems.Count == 0)
        {
            StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false, string.Empty));
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("635")));
            ShowMainSceneFunc(false);
        }
        else
        {
            // Peek reads the top panel without removing it. The duplicate check is made only when
            // the stack is non-empty.
            GameObject currSystem = openSystems.Peek();
            if (currSystem.Equals(VipAnchor))
                return;
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("635")));
            ShowMainSceneFunc(false);

        }
        if (VipAnchor == null)
        {
            VipAnchor = ResourceLoadManage.GetInstance().CloneResource(VIPPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (VipAnchor != null)
            {
                VipAnchor.transform.parent = this.transform;
                VipAnchor.transform.localScale = Vector3.one;
                resetLanguage.AddPanel(VipAnchor);
            }
        }
        else
            VipAnchor.SetActive(true);
        // UpdateUI receives the requested level. The push comes last, so a later Peek sees the VIP
        // panel on top.
        DisableCurrAnthor();
        VipAnchor.GetComponent<VipUI>().UpdateUI(vipLevel);
        openSystems.Push(VipAnchor);
    }
	/// <summary>
	/// 打开活动面板.
	/// </summary>
	public void ShowSendActiveAchor()
	{
		if (!CanShowPanel())
			return;
		// No panel is opened here. The method sets CanShow and, only when tag info exists, shows
		// the connecting indicator and sends the activity list request.
		ActivityData.GetInstance().CanShow = true;
		ActivityTagInfo activeTagInfo = ActivityData.GetInstance().GetActivityTagInfo();
		// With no tag info, nothing is sent; the only effect left is CanShow being true.
		if (activeTagInfo != null)
		{
			Common.ShowConnectUI(true, false);
			GameServerNetProcess.GetInstance().SendActivityListRequest();
		}
	}
	/// <summary>
	/// 打开topbar.
	/// </summary>
	/// <param name="systemName">System name.</param>
	public void ShowTopBar(string systemName)
	{
		// Performs the same top-bar switch used elsewhere for an empty stack: the main bar hides
		// now and the bar titled systemName appears after WaitTime. openSystems is neither read
		// nor changed here.
		StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false, string.Empty));
		StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, systemName));
        ShowMainSceneFunc(false);
	}
	/// <summary>
	/// 显示王权界面
	/// </summary>
	public void ShowKinGiftAnchor()
	{ 
		// Here the panel check runs before the sound, so a refused call stays silent.
		if (!CanShowPanel())
			return;
		AudioManager.GetInstance().PlayConfirm(audioEffectSource);

        if (kinGiftAnchor == null)
        {
            kinGiftAnchor = ResourceLoadManage.GetInstance().CloneResource(KinGiftPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (kinGiftAnchor != null)
            {
                kinGiftAnchor.transform.parent = this.transform;
                kinGiftAnchor.transform.localScale = Vector3.one;
                resetLanguage.AddPanel(kinGiftAnchor);

            }
        }
        else
            kinGiftAnchor.SetActive(true);
        // The king gift panel is not pushed onto openSystems, and the top bars are left unchanged.
        kinGiftAnchor.GetComponent<KingGeftN>().ShowAnchor();
	}
	/// <summary>
	/// 王权转盘返回界面
	/// </summary>
	public void SingnKingAnchor()
	{ 
		// Hides the king gift panel and registers ShowKingiftAnchor through RegifterBackAfterFunc
		// so the panel can be restored later. This does nothing when the panel was never created.
		if (kinGiftAnchor != null)
		{
			kinGiftAnchor.SetActive(false);
			RegifterBackAfterFunc(ShowKingiftAnchor);
		}
	}

    public void ShowKingiftAnchor()
    {
        // Reactivates and refreshes the kept panel. This is a no-op if the panel was never
        // created.
        if (kinGiftAnchor != null)
        {
            kinGiftAnchor.SetActive(true);
            kinGiftAnchor.GetComponent<KingGeftN>().ShowAnchor();
        }
    }
	/// <summary>
	/// 打开并更新活动界面
	/// </summary>
	public void OpenActiveAnchor()
	{
		if (CanShowPanel())
		{
			// The fixed position 1 is passed only after CanShowPanel allows it.
			ShowActivAnchor(1);
		}
	}
	/// <summary>
	/// 显示活动界面
	/// </summary>
	/// <param name="position">Position.</param>
	public void ShowActivAnchor(int position)
	{
		// This method makes no CanShowPanel check of its own and leaves openSystems and the top
		// bars untouched. Callers such as OpenActiveAnchor do the check.
		AudioManager.GetInstance().PlayConfirm(audioEffectSource);
		if (activeAnchor == null)
		{
			activeAnchor = ResourceLoadManage.GetInstance().CloneResource(ACTIVEPATH, Vector3.zero, Quaternion.identity) as GameObject;
			if (activeAnchor != null)
			{
				activeAnchor.transform.parent = this.transform;
				activeAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(activeAnchor);
			}
		}
		else
			activeAnchor.SetActive(true);
		// The kept instance is reused across calls, and OpenAnchor runs on every call, whether the
		// panel was just created or reactivated.
		activeAnchor.GetComponent<NewActivityInfo>().OpenAnchor();
		StartCoroutine(ShowRT(false));
	}
	/// <summary>
	/// 注册活动面板
	/// </summary>
	public void RegisterBackVip()
	{
		// Registers ShowActivity through RegifterBackAfterFunc so the activity panel can be
		// brought back later.
		RegifterBackAfterFunc(ShowActivity);
	}
	/// <summary>
	/// 显示活动界面
	/// </summary>
	public void ShowActivity()
	{
        // Restores the activity panel only if it exists, passing the ActiviIsShow flag to
        // SendShowConteLoad.
        if (activeAnchor != null)
        {
            activeAnchor.SetActive(true);
            activeAnchor.GetComponent<ActivityInfo>().SendShowConteLoad(ActiviIsShow);
        }
	}
	/// <summary>
	/// 显示签到界面
	/// </summary>
	public void ShowTwentyFour()
	{ 
		// The sound comes before the panel check, as in ShowVipAnchor.
		AudioManager.GetInstance().PlayConfirm(audioEffectSource);
		if (!CanShowPanel())
			return;
		if (hoursSignAnchor == null)
		{
			hoursSignAnchor = ResourceLoadManage.GetInstance().CloneResource(TWENTYHOURS, Vector3.zero, Quaternion.identity) as GameObject;
			if (hoursSignAnchor !=null)
			{
				hoursSignAnchor.transform.parent = this.transform;
				hoursSignAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(hoursSignAnchor);

			}
		}else
		hoursSignAnchor.SetActive(true);
		// The sign-in panel is not pushed onto openSystems. ShowRT(false) then runs as a
		// coroutine, as it does after the activity panel.
		hoursSignAnchor.GetComponent<HourAnchor>().ShowAnchor();
		StartCoroutine(ShowRT(false));
	}
	/// <summary>
	/// 显示能否领取界面.
	/// </summary>
	public void ShowCdKeyAnchor()
	{
		if (!CanShowPanel())
			return;
		if (cdKeyAnchor == null)
		{
			// CDKey gets the audio source only at creation; the kept instance carries it into
			// later openings.
			cdKeyAnchor = ResourceLoadManage.GetInstance().CloneResource(CDKEYCHOR, Vector3.zero, Quaternion.identity) as GameObject;
			if (cdKeyAnchor != null)
			{
				cdKeyAnchor.transform.parent = this.transform;
				cdKeyAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(cdKeyAnchor);
				cdKeyAnchor.GetComponent<CDKey>().SetAudioEffectSource(audioEffectSource);
			}
		}else
			cdKeyAnchor.SetActive(true);
		// ShowAnchor runs on both the new and the reused instance, and the panel stays off the
		// openSystems stack.
		cdKeyAnchor.GetComponent<CDKey>().ShowAnchor();
	}
	/// <summary>
	/// 显示首冲界面
	/// </summary>
	public void ShowFirstPayAchor()
	{
		AudioManager.GetInstance().PlayConfirm(audioEffectSource);
		if (!CanShowPanel())
			return;
		AudioManager.GetInstance().PlayConfirm(audioEffectSource);

		// As with the other pop-up panels, the first-pay panel is created once and reused, and it
		// is not added to openSystems.
		if (firstPayAnchor == null)
		{
			firstPayAnchor = ResourceLoadManage.GetInstance().CloneResource(FirstPayPATH, Vector3.zero, Quaternion.identity)as GameObject;
			if (firstPayAnchor != null)
			{
				firstPayAnchor.transform.parent = this.transform;
				firstPayAnchor.transform.localScale = Vector3.one;

				resetLanguage.AddPanel(firstPayAnchor);
			}
		}
		else
			firstPayAnchor.SetActive(true);
	    firstPayAnchor.GetComponent<FirstPayInfo>().ShowInfor();

	}
	/// <summary>
	/// 显示好友界面.
	/// </summary>
	/// <param name="obj">Object.</param>
    public void ShowFriendsAnchor(GameObject obj)
    {
        // Friends panel: the top-bar switch and the hiding of the main-scene functions happen
        // regardless of whether openSystems is empty.
        if (!CanShowPanel())
            return;
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false, string.Empty));
        StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("491")));
        ShowMainSceneFunc(false);
        // On creation, ShowFriends is called before the panel is parented. On reuse, ShowFriends
        // is called on the kept instance. OpenAchor then runs in both cases, before the push.
        if (friendsAnchor == null)
        {
            friendsAnchor = ResourceLoadManage.GetInstance().CloneResource(FRIENDSPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (friendsAnchor != null)
            {
                friendsAnchor.GetComponent<Friends>().ShowFriends();
                friendsAnchor.transform.parent = this.transform;
                friendsAnchor.transform.localScale = Vector3.one;
                resetLanguage.AddPanel(friendsAnchor);
            }
        }
        else
            friendsAnchor.GetComponent<Friends>().ShowFriends();
        friendsAnchor.GetComponent<Friends>().OpenAchor();
        openSystems.Push(friendsAnchor);
        StartCoroutine(ShowRT(false));
    }
	/// <summary>
	/// 显示商城界面.
	/// </summary>
    public void ShowShopAnthor2()
    {
        if (!CanShowPanel())
            return;
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        // The shop retitles only the other bar, with no delay, and does not hide the main bar or
        // the main-scene functions.
        if (ShopAnchor == null)
        {
            ShopAnchor = ResourceLoadManage.GetInstance().CloneResource(SHOPPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (ShopAnchor != null)
            {
                ShopAnchor.transform.parent = this.transform;
                ShopAnchor.transform.localScale = Vector3.one;
                resetLanguage.AddPanel(ShopAnchor);
            }
        }
        else
            ShopAnchor.SetActive(true);
        StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("37")));
        openSystems.Push(ShopAnchor);
    }
	/// <summary>
	/// 显示科研界面.
	/// </summary>
	public void ShowSceneKeyan()
	{
		if (!CanShowPanel())
			return;
		AudioManager.GetInstance().PlayConfirm(audioEffectSource);
		// Entry 3 of the function-open table gives the required level. The check is strictly
		// greater-than: with openLevel 10, a level-8 player is blocked with message "560"
		// formatted with 10, while a level-10 player passes.
		int openLevel = Table.GetFuncOpenTableData(3);
		if (openLevel > GameData.GetInstance().Level)
		{
			Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), openLevel));
			return;
		}
		// This is the usual empty-stack choice between a delayed switch from the main bar and an
		// immediate retitle.
		if (openSystems.Count == 0)
		{
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false, string.Empty));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("60")));
            ShowMainSceneFunc(false);
        }
		else
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("60")));
		if (sceneKeyan == null)
		{
            sceneKeyan = ResourceLoadManage.GetInstance().CloneResource(SCENEPATH, Vector3.zero, Quaternion.identity)as GameObject;
			if(sceneKeyan != null)
			{
				sceneKeyan.transform.parent = this.transform;
				sceneKeyan.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(sceneKeyan);
			}
		}else
			sceneKeyan.SetActive(true);
		// The science panel is filled before being pushed, and ShowRT(false) follows as for the
		// other stacked panels.
		sceneKeyan.GetComponent<ScienceNew>().ShowTankeSciecne();

		openSystems.Push(sceneKeyan);
		StartCoroutine(ShowRT(false));
	}
	/// <summary>
	/// 显示工厂界面.
	/// </summary>
	public void ShowFactory()
	{ 
		if (!CanShowPanel())
			return;
		AudioManager.GetInstance().PlayConfirm(audioEffectSource);
		// Performs the panel check and the sound, then delegates. ShowSceneFactory has no
		// CanShowPanel check of its own.
		ShowSceneFactory();
	}
	/// <summary>
	/// 显示修整界面.
	/// </summary>
	public void ShowTrim()
	{ 
		if (!CanShowPanel())
			return;
		AudioManager.GetInstance().PlayConfirm(audioEffectSource);
		// Performs the panel check and the sound, then delegates to ShowRestAnchor, which applies
		// the level gate.
		ShowRestAnchor();
	}
	/// <summary>
	/// 显示修整界面.
	/// </summary>
	public void ShowRestAnchor()
	{ 
		// Entry 8 gates the rest panel. Level < openLevel is the same boundary as the science
		// check: an equal level passes.
		int openLevel = Table.GetFuncOpenTableData(8);
		if (GameData.GetInstance().Level < openLevel)
		{
			Message.ShowMessage(string.Format(GameLangrage.GetCharactor("549"), openLevel));
			return;
		}
		if (openSystems.Count == 0)
		{
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false, string.Empty));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("502")));
            ShowMainSceneFunc(false);
        }else 
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("502")));
		if (restAnchor == null)
		{
			restAnchor = ResourceLoadManage.GetInstance().CloneResource(RESTANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
			if (restAnchor != null)
			{
				restAnchor.transform.parent = this.transform;
				restAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(restAnchor);
			}
		}
		// SetActive(true) runs on both the created and the reused instance, so the panel is always
		// visible before ShowTrimUI.
		restAnchor.SetActive(true);
		restAnchor.GetComponent<RestUI>().ShowTrimUI();
		openSystems.Push(restAnchor);
		StartCoroutine(ShowRT(false));
	}
	/// <summary>
	/// 显示工厂界面.
	/// </summary>
	public void ShowSceneFactory()
	{
		// An empty stack hides the main bar and the main-scene functions. The other bar below is
		// shown after WaitTime in both cases, even when a panel is already open.
		if (openSystems.Count == 0)
		{
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false, string.Empty));
            ShowMainSceneFunc(false);
		}
			
		if (factoryAnchor == null)
		{
			factoryAnchor = ResourceLoadManage.GetInstance().CloneResource(FACTORYPATH, Vector3.zero, Quaternion.identity) as GameObject;
			factoryAnchor.SetActive(false);
			if (factoryAnchor != null)
			{
				factoryAnchor.transform.parent = this.transform;
				factoryAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(factoryAnchor);
			}
		}
		factoryAnchor.SetActive(true);
		StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("236")));
		// While UserGride reports IsStart, the army list is switched to the SMALLTANK item type
		// before UpdateArmyAnchor builds it.
		if (UserGride.GetInstance().IsStart)
		{
			factoryAnchor.GetComponent<UnLockArmyUI>().SetArmyType(UnLockArmyUI.ShowArmyItemType.SMALLTANK);
		}
		factoryAnchor.GetComponent<UnLockArmyUI>().UpdateArmyAnchor();
		openSystems.Push(factoryAnchor);
		StartCoroutine(ShowRT(false));
	}
	/// <summary>
	/// 退出.
	/// </summary>
	public void Quit()
	{
		// Only closes the server connection; no panels or scene state are touched.
		GameServerNetProcess.GetInstance().CloseConnect();
	}
	/// <summary>
	/// 显示军团界面.
	/// </summary>
	public void ShowArmy()
	{
		// Swaps the camp panel for the army upgrade panel and pushes the latter. The camp panel is
		// not popped from openSystems here.
		campAnchor.SetActive(false);
		armyUpgradeAnchor.SetActive(true);
		openSystems.Push(armyUpgradeAnchor);
	}
	/// <summary>
	/// 显示阵型选择界面.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="anchor">Anchor.</param>
	/// <param name="para">Para.</param>
	public void ShowSelectCampAnchor(int type, GameObject anchor, UnityEngine.Object para)
	{
		// The calling panel is hidden and handed, along with para, to Camp.UpdateArmyAnchor.
		// CampData is resorted before the camp panel reads it.
		StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("404")));
		anchor.SetActive(false);
		CampData.GetInstance().Resort();
		campAnchor.SetActive(true);
		campAnchor.GetComponent<Camp>().UpdateArmyAnchor(Camp.ArmyItemType.LINEUP, para, anchor, true);
		openSystems.Push(campAnchor);
		// The tank camera is turned on and the team camera off while the lineup is chosen.
		ShowTankCamera(true);
		ShowTeamCamera(false);
        ShowMainSceneFunc(false);
	}
    /// <summary>
    /// 显示阵型界面
    /// </summary>
    public bool ShowLineUp2()
    {
        // Returns true only when the lineup panel was opened, so callers can react to a refusal.
        if (CanShowPanel())
        {
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("147")));
            ShowTeamAnchor();
            return true;
        }
        return false;
    }
	/// <summary>
	/// 显示排行榜界面.
	/// </summary>
	/// <param name="type">Type.</param>
	public void ShowRankAnchor(RankType type)
	{
		// The rank panel is created inactive, so it appears only once data is ready.
		if (rankAnchor == null)
		{
			rankAnchor = ResourceLoadManage.GetInstance().CloneResource(RANKANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
			if (rankAnchor != null)
			{
				rankAnchor.transform.parent = this.transform;
				rankAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(rankAnchor);
				rankAnchor.SetActive(false);
			}
		}
		// When the cached list for this type needs refreshing, the connecting indicator is shown
		// and a request is sent, and nothing is displayed now. Only an up-to-date type takes the
		// else path and opens the panel.
		if (RankData.GetInstance().NeedUpdate(type))
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendGetRankingListRequest((int)type);
        }
        else
        {
            if (openSystems.Count > 0)
            {
                StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("474")));
            }
            else
            {
                StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false, string.Empty));
                StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("474")));
                ShowMainSceneFunc(false);
            }
            // UpdateUI fills the panel before SetActive, and OpenUI runs after the push, so the
            // panel is already on the stack when it opens.
            rankAnchor.GetComponent<RankUI>().UpdateUI(type);
            rankAnchor.SetActive(true);
            DisableCurrAnthor();
            openSystems.Push(rankAnchor);
            rankAnchor.GetComponent<RankUI>().OpenUI(type);
        }
	}
	/// <summary>
	/// 显示排行榜面板.
	/// </summary>
	public void ShowRankPanel()
	{
        if (CanShowPanel())
        {
            // Fight value is the default tab, and it is used only after the panel check passes.
            ShowRankAnchor(RankType.FIGHTVALUE);
        }
	}
	/// <summary>
	/// 获取其他成员的阵型信息
	/// </summary>
	/// <param name="cmd">Cmd.</param>
	/// <param name="stream">Stream.</param>
	public void GetOtherPlayerLineupInfo(int cmd, MemoryStream stream)
	{
        // Hides the connecting indicator first on both success and failure. The reply is
        // deserialized from protobuf, and the JSON copy is used only for the log line.
        Common.ShowConnectUI(false, false);
        GetTeamInfoResponse data = Serializer.Deserialize<GetTeamInfoResponse>(stream);
        string josnResult = LitJson.JsonMapper.ToJson(data);
        Debug.Log(josnResult);
        if (data.success)
        {
            ShowOherPlayerLineUp(data.team);
        }
        else
        {
            // On failure, data.info is looked up in the error-code table and shown in a close-type
            // message box under the UICamera object.
            string message = Table.GetErrorCodeTableData(data.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, message, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
	}
	/// <summary>
	/// 显示其他成员的阵型界面.
	/// </summary>
	/// <param name="armyList">Army list.</param>
	public void ShowOherPlayerLineUp(List<TeamPlaceInfo> armyList)
	{
        if (CanShowPanel())
        {
            // If the chat panel is open, it is hidden and the delayed switch from the main bar is
            // used. In every other case, including when no chat panel was ever created, the other
            // bar is retitled at once.
            if (chatAchor != null)
            {
                if (chatAchor.activeSelf)
                {
                    chatAchor.SetActive(false);
                    StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false, string.Empty));
                    StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("147")));
                }
                else
                    StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("147")));
            }
            else
            {
                StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("147")));
            }
            ShowMainSceneFunc(false);
            ShowOtherTeamAnchor(armyList);
        }
	}
	/// <summary>
	/// 显示阵型界面.
	/// </summary>
	/// <param name="otherArmyList">Other army list.</param>
	public void ShowOtherTeamAnchor(List<TeamPlaceInfo> otherArmyList)
	{
		// Shares lineUpAnchor with ShowTeamAnchor. The two differ only in calling OpenOtherUI with
		// another player's list instead of OpenUI.
		if (lineUpAnchor == null)
		{
			lineUpAnchor = ResourceLoadManage.GetInstance().CloneResource(TEAMANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
			if (lineUpAnchor != null)
			{
				lineUpAnchor.transform.parent = this.transform;
				lineUpAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(lineUpAnchor);
			}
		}
		else
			lineUpAnchor.SetActive(true);
		DisableCurrAnthor();
		// The push happens before OpenOtherUI fills the panel, and the main camera is then
		// disabled while the lineup is shown.
		openSystems.Push(lineUpAnchor);
		lineUpAnchor.GetComponent<TeamUI>().OpenOtherUI(otherArmyList);
		EnableMainCamera(false);
	}
	/// <summary>
	/// 显示阵型界面.
	/// </summary>
	public void ShowTeamAnchor()
	{
		if (lineUpAnchor == null)
		{
			lineUpAnchor = ResourceLoadManage.GetInstance().CloneResource(TEAMANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
			if (lineUpAnchor != null)
			{
				lineUpAnchor.transform.parent = this.transform;
				lineUpAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(lineUpAnchor);
			}
		}
		else
			lineUpAnchor.SetActive(true);
		DisableCurrAnthor();
		openSystems.Push(lineUpAnchor);
		lineUpAnchor.GetComponent<TeamUI>().OpenUI();
		EnableMainCamera(false);
	}
	/// <summary>
	/// 显示军团界面.
	/// </summary>
	public void ShowLineup()
	{
		// Lineup entry point: panel check, sound and delayed top-bar switch, then ShowTeamAnchor
		// does the opening and the push.
		if (!CanShowPanel())
			return;
		AudioManager.GetInstance().PlayConfirm(audioEffectSource);
		StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false, string.Empty));
		StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("147")));
        ShowMainSceneFunc(false);
		ShowTeamAnchor();
	}
	/// <summary>
	/// 显示PVP界面.
	/// </summary>
	public void ShowPVPLineUpAnchor()
	{
		AudioManager.GetInstance().PlayConfirm(audioEffectSource);

		// PVP lineup has no CanShowPanel check, and the other bar appears with zero delay even on
		// an empty stack. DisableCurrAnthor runs only when a panel is already open.
		if (openSystems.Count == 0)
		{
			StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false,string.Empty));
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("147")));
            ShowMainSceneFunc(false);
        }
		else
		{
			StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("147")));
			DisableCurrAnthor();
		}
		
		if (PVPLinueUpAnchor == null)
		{
			PVPLinueUpAnchor = ResourceLoadManage.GetInstance().CloneResource(PVPLINEUPANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
			if (PVPLinueUpAnchor != null)
			{
				PVPLinueUpAnchor.transform.parent = this.transform;
				PVPLinueUpAnchor.transform.localScale = Vector3.one;
				resetLanguage.AddPanel(PVPLinueUpAnchor);
			}
		}
		else
			PVPLinueUpAnchor.SetActive(true);
		openSystems.Push(PVPLinueUpAnchor);
		PVPLinueUpAnchor.GetComponent<PVPLineUpUI>().OpenUI();

	}
	/// <summary>
	/// 重新显示卡片界面.
	/// </summary>
    public void ShowFight2()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        // The top-bar switch is the delayed one regardless of stack state. fightAnchor is used
        // directly, with no lazy creation.
        StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false, string.Empty));
        StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("175")));
        ShowMainSceneFunc(false);
        fightAnchor.SetActive(true);
        fightAnchor.GetComponent<Level>().SetSelectNormal();
        fightAnchor.GetComponent<Level>().UpdateUI();

        openSystems.Push(fightAnchor);
        // The main camera is disabled while the level panel is open.
        Camera.main.enabled = false;
    }
	/// <summary>
	/// 显示关卡界面.
	/// </summary>
    public void ShowFight()
    {
        if (!CanShowPanel())
            return;
        // With no level data loaded, the section info request is sent and no panel opens now.
        if (LevelData.GetInstance().IsEmpty())
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendSectionInfoRequest();
        }
        else
        {
            // During the UserGride flow at player level 4, a fixed level ID is selected and
            // section 1 opens in normal mode. ShowChongzhiFirst is registered through
            // RegifterBackAfterFunc to follow.
            if (UserGride.GetInstance().IsStart && GameData.GetInstance().Level == 4)
            {
                LevelData.GetInstance().NormalSelectLevelID = 31010100;
                ShowFight(1, 1);
                RegifterBackAfterFunc(ShowChongzhiFirst);
            }
            else
            {
                // Otherwise the highest normal section ID becomes the selection before the panel
                // is shown again.
                LevelData.GetInstance().NormalSelectLevelID = LevelData.GetInstance().MaxNormalSectionID;
                ShowFight2();
            }
        }
    }
	/// <summary>
	/// 重新显示卡片界面.
	/// </summary>
	/// <param name="sectionID">Section I.</param>
	/// <param name="type">Type.</param>
    public void ShowFight(int sectionID, int type)
    {
        // Type 1 selects normal levels, and any other type clears SelectNormalLevel. A sectionID
        // of 0 means use GetMaxSection(type): for example, ShowFight(0, 2) sets SelectNormalLevel
        // to false and opens chapter GetMaxSection(2).
        if (openSystems.Count == 0)
        {
            StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0, false, string.Empty));
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("175")));
            ShowMainSceneFunc(false);
        }
        else
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0, true, GameLangrage.GetCharactor("175")));
        fightAnchor.SetActive(true);
        if (type == 1)
        {
            LevelData.GetInstance().SelectNormalLevel = true;
            fightAnchor.GetComponent<Level>().SetSelectNormal();
        }
        else
        {
            LevelData.GetInstance().SelectNormalLevel = false;
            fightAnchor.GetComponent<Level>().SetSelectNormal();
        }
        if (sectionID == 0)
        {
            sectionID = LevelData.GetInstance().GetMaxSection(type);
        }
        fightAnchor.GetComponent<Level>().GotoChaper(sectionID, type);

        openSystems.Push(fightAnchor);
    }
	/// <summary>
	/// 显示士兵.
	/// </summary>
	/// <returns>The army.</returns>
	/// <param name="prefabName">Prefab name.</param>
	/// <param name="armyType">Army type.</param>
	public GameObject ShowArmy(string prefabName, int armyType, int detailType)
	{
		// Clones the prefab and shows it in a preview. armyType 1 is animated and gets an animator
		// controller chosen by detailType. Any other armyType is placed with its physics frozen.
		GameObject obj = ResourceLoadManage.GetInstance().CloneResource2(prefabName, Vector3.zero, Quaternion.identity) as GameObject;
		if (armyType == 1)
		{
			RuntimeAnimatorController anim = null;
			Animator animator = obj.GetComponent<Animator>();
            animator.runtimeAnimatorController = anim;
			// detailType 6 to 10 each map to one controller; for example, 8 loads QIQIANGAT. Any
			// other value leaves anim null, so the animator ends with no controller.
			if (detailType == 6)
			{
				anim = ResourceLoadManage.GetInstance().GetResource(BUQIANGBINGAT) as RuntimeAnimatorController;
			}
			else if (detailType == 7)
			{
				anim = ResourceLoadManage.GetInstance().GetResource(CHONGFENGQIANGAT) as RuntimeAnimatorController;
			}
			else if (detailType == 8)
			{
				anim = ResourceLoadManage.GetInstance().GetResource(QIQIANGAT) as RuntimeAnimatorController;
			}
			else if (detailType == 9)
			{
				anim = ResourceLoadManage.GetInstance().GetResource(HUOJIANTONG) as RuntimeAnimatorController;
			}
			else if (detailType == 10)
			{
				anim = ResourceLoadManage.GetInstance().GetResource(PENGHUOBING) as RuntimeAnimatorController;
			}
			animator.runtimeAnimatorController = anim;
			animator.Play(0);
			// localPosition is set after parenting, so zero means the centre of showSoliderPoint.
			obj.transform.parent = showSoliderPoint;
			obj.transform.localPosition = Vector3.zero;
			// When SceneType is 1, the camera has a fixed placement with field of view 80 and a
			// 180-degree yaw. Otherwise it moves to showSoliderPos and looks at the model.
			if (SceneType == 1)
			{
				showSoliderCamera.transform.position = showSoliderPos.position;
				Camera cam = showSoliderCamera.GetComponent<Camera>();
				cam.fieldOfView = 80;
					showSoliderCamera.transform.localEulerAngles = new Vector3(0, 180, 0);
			}
			else
			{
				showSoliderCamera.transform.position = showSoliderPos.position;
				showSoliderCamera.transform.LookAt(obj.transform);
			}
		}
		else
		{
			// When SceneType is 1, the model goes under showSoliderPoint1, turned 65 degrees, with
			// field of view 30. Rigidbodies are made kinematic so physics does not move the
			// preview.
			if (SceneType == 1)
			{
				showSoliderCamera.transform.position = showTankPos.position;
				obj.transform.parent = showSoliderPoint1;
                obj.transform.localPosition = Vector3.zero;
                obj.GetComponent<Rigidbody>().isKinematic = true;
				Camera cam = showSoliderCamera.GetComponent<Camera>();
				cam.fieldOfView = 30;
				obj.transform.localEulerAngles = new Vector3(0, 65, 0);
				showSoliderCamera.transform.LookAt(obj.transform);
			}
			else
			{
				obj.transform.parent = showSoliderPoint;
				showSoliderCamera.transform.position = showTankPos.position;
				obj.transform.localPosition = Vector3.zero;
				showSoliderCamera.transform.LookAt(obj.transform);
				Rigidbody rigidbody = obj.GetComponent<Rigidbody>();
				if (rigidbody != null)
					rigidbody.isKinematic = true;
			}
		}
		// The preview camera is switched on for every branch before the model is returned to the
		// caller.
		showSoliderCamera.SetActive(true);
		return obj;
	}
	/// <summary>
	/// 隐藏士兵.
	/// </summary>
	public void UnShowArmy()
	{
		// Only the first child of each preview point is destroyed, so each ShowArmy call must be
		// paired with one UnShowArmy call for the points to end up empty.
		if (showSoliderPoint.childCount > 0)
			Destroy(showSoliderPoint.GetChild(0).gameObject);
		if (showSoliderPoint1.childCount > 0)
			Destroy(showSoliderPoint1.GetChild(0).gameObject);
		showSoliderCamera.SetActive(false);
	}
}
