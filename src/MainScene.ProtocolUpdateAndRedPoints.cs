/*
 * Handles the main city screen's reaction to incoming reflective messages and keeps its head-up
 * display in step with the shared game data. UpdateProtocol reads the message's CMD and routes it
 * to a handler. Handlers refresh resource labels from the GameData singleton, toggle red-point
 * markers, open or reactivate panels, or rebuild the activity button grid. Update and LateUpdate
 * run each frame: they open the group fight scene when a flag asks for it, pin building labels to
 * their 3D buildings and refresh time displays. The camera switches hide and restore those labels
 * and buttons. Panels are cloned from resources on first use and reactivated after that.
 */
using UnityEngine;
using System.Collections.Generic;
using CSProtoData;

public partial class MainScene : MonoBehaviour
{
    #region UpdateProtocol
    /// <summary>
    /// Only the messages listed here have an effect, because there is no default case. Some
    /// branches cast para to a concrete reflective type to read its fields, so the sender must pass
    /// that type or the direct cast throws InvalidCastException.
    /// </summary>
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int CMD = para.CMD;
        switch (CMD)
        {
            case (int)ReflectMessageType.boardcast:
                {
                    // The showingNotice check stops a notice that is already on screen from being
                    // replaced. The next broadcast is taken from the BroadcastData queue only when
                    // no notice is showing.
                    if (!this.showingNotice)
                    {
                        this.SetNotice(BroadcastData.GetInstance().GetFirst());
                    }
                }
                break;

            case (int)ReflectMessageType.skill:
                {
                    OpenChestViewAnchor();
                }
                break;

            case (int)ReflectMessageType.shop:
                {
                    // The shop opens only if the anchor has never been created. If it exists, even
                    // when hidden, this message leaves it alone.
                    if (ShopAnchor == null)
                    {
                        ShowShopAnchor1();
                    }
                }
                break;
            case (int)ReflectMessageType.abandOnMultInvite:
                {
                    OpenCrowdCooperationAnchor();
                }
                break;
            // These two messages, like several below, use the parameterless UpdateMainScene, which
            // re-reads every displayed value from GameData.
            case (int)ReflectMessageType.clear:
            case (int)ReflectMessageType.serviceRegister:
                {
                    UpdateMainScene();
                    break;
                }
            case (int)ReflectMessageType.vipUpdate:
                {
                    UpdateVipinfo();
                    break;
                }
            //主线任务处理
            case (int)ReflectMessageType.newuser:
            // New-user, set and experience messages all rebuild the main task text, because each
            // can change which task or progress is shown.
            case (int)ReflectMessageType.set:
                {
                    SetMainTaskContent();
                    break;
                }
            case (int)ReflectMessageType.exp:
                {
                    SetMainTaskContent();
                    break;
                }
            // All of these resource changes redraw the whole HUD from the current GameData values.
            // The result is the same as calling the parameterless UpdateMainScene.
            case (int)ReflectMessageType.gold://通用资源变化
            case (int)ReflectMessageType.diamond:
            case (int)ReflectMessageType.oil:
            case (int)ReflectMessageType.armyUpgrade:
            case (int)ReflectMessageType.Item:
            case (int)ReflectMessageType.fire:
            case (int)ReflectMessageType.phyPower:
                {
                    UpdateMainScene(GameData.GetInstance().NickName,
                                       GameData.GetInstance().Level,
                                       GameData.GetInstance().Gold,
                                       GameData.GetInstance().Diamond,
                                       GameData.GetInstance().Oil,
                                       GameData.GetInstance().Military,
                                       GameData.GetInstance().Iron,
                                       GameData.GetInstance().VipLevel,
                                       GameData.GetInstance().IconName);
                    break;
                }
            case (int)ReflectMessageType.taskTip:
                OpenTaskAnchor();
                break;
            case (int)ReflectMessageType.drawTip:
            // The draw red point is checked before the HUD refresh. Both run because the same
            // message can change the draw state and the resources.
            case (int)ReflectMessageType.light:
                {
                    CheckDrawRedPoint();
                    UpdateMainScene();
                    break;
                }
            case (int)ReflectMessageType.skillTip:
            case (int)ReflectMessageType.setSkill:
                {
                    CheckSkillUpgradeRedPoint();
                    break;
                }
            case (int)ReflectMessageType.skillUpgrade:
                {
                    // The HUD is redrawn first for the spent resources, then the skill red point
                    // is re-evaluated for the new skill level.
                    UpdateMainScene();
                    CheckSkillUpgradeRedPoint();
                    break;
                }
            case (int)ReflectMessageType.serviceMilitaryLVReward:
                {
                    CheckTeamRedPoint();
                    break;
                }
            case (int)ReflectMessageType.spirit:
                {
                    // Besides the team red point, the fight number is recomputed from the selected
                    // army list, because this message can change unit power.
                    CheckTeamRedPoint();
                    UpdateFightNumber();
                    break;
                }
            case (int)ReflectMessageType.resetCD:
                {
                    CheckRepireFactoryRedPoint();
                    break;
                }

        #region ONLINE_AWARD
            // Both online-award messages go to the parameterless ShowOnlineAwardUI. It decides the
            // button's visibility from the server time, not from the message.
            case (int)ReflectMessageType.PERPLAYNUMBER:
                {
                    ShowOnlineAwardUI();
                    break;
                }
            case (int)ReflectMessageType.WinOnlineAwardAnchor:
                {
                    ShowOnlineAwardUI();
                    break;
                }
        #endregion

        #region DUOQI_ROOM
            case (int)ReflectMessageType.duoqiRoom://听到组队邀请
                {
                    // A team invite only makes the invite message button visible. The room itself
                    // is not opened here.
                    InviteMessgeBtnShow();
                    break;
                }
        #endregion

        #region BIG_WAR_ANCHOR
            case (int)ReflectMessageType.serviceTaskRedpoint:
                {
                    ShowRedPoint(((TaskDataReflctive)para).ShowRedPoint, RedSysType.TASK);
                }
                break;
            case (int)ReflectMessageType.serviceSendMail1:
                {
                    // For mail, the same flag controls both the new-mail button and the mail red
                    // point. Receiving mail and clearing it therefore show and hide them together.
                    MailRedPointReflctive mailRef = (MailRedPointReflctive)para;
                    bool show = mailRef.ShowRedPoint;
                    newMailBtn.SetActive(show);
                    ShowRedPoint(((MailRedPointReflctive)para).ShowRedPoint, RedSysType.MAIL);
                }
                break;
            case (int)ReflectMessageType.serviceFriendsTip:
                {
                    ShowRedPoint(((FriendsDataReflctive)para).ShowRedPoint, RedSysType.FRIENDS);
                    break;
                }
            case (int)ReflectMessageType.serviceResearch_tip:
                {
                    ShowRedPoint(((ScienceReflctive)para).IsShow, RedSysType.SCIENCE);
                }
                break;

            case (int)ReflectMessageType.serviceNotEnoughRes:
                {
                    OpenBuyGoldAnchor();
                    break;
                }

            // The message names in this stretch differ from what they open. Each case opens the
            // purchase anchor named in its call.
            case (int)ReflectMessageType.serviceRedpoint8:
                {
                    OpenBuySupplyAnchor();
                }
                break;
            case (int)ReflectMessageType.serviceRedpoint9:
                {
                    OpenBuyIronAnchor();
                }
                break;
            case (int)ReflectMessageType.serviceRedpoint5://显示基地建筑的红点
                {
                    ShowRedPoint(((LogisiticBaseRedpointReflective)para).IsShow, RedSysType.BASE);
                }
                break;
            case (int)ReflectMessageType.serviceNotEnoughRes1:
                {
                    OpenBuyOilAnchor();
                }
                break;
            case (int)ReflectMessageType.scienceAnchorClose:
                {
                    // Closes the use-item panel and all four buy panels before showing the VIP
                    // anchor, so the VIP anchor is left as the panel on view.
                    CloseUseitemAnchor();
                    CloseBuyGoldUI();
                    CloseBuyOilUI();
                    CloseBuyIronUI();
                    CloseBuySupplyUI();
                    ShowVipAnchor();
                    break;
                }

            //开启首充红点
            case (int)ReflectMessageType.serviceFirstRecharge:
                {
                    ShowRedPoint(((ActDataReflective)para).IsShow, RedSysType.FIRSTPAY);
                }
                break;
            case (int)ReflectMessageType.serviceRedpoint6:
                {
                    ShowRedPoint(((ActDataReflective)para).IsShow, RedSysType.ACTIVITY);
                }
                break;

            case (int)ReflectMessageType.serviceCampLevelUpdateRedpoint: //显示建筑升级完成的提示
                {
                    ShowRedPoint(((CampDataReflctive)para).IsShow, RedSysType.CAMPUPDATE);
                }
                break;
            case (int)ReflectMessageType.chongzhiKind:
                {
                    ShowRedPoint(((RechargeDataReflctive)para).IsShow, RedSysType.CHONGZHI);
                }
                break;
            case (int)ReflectMessageType.twentyHours:
                {
                    // The 24-hour countdown is refreshed first. The button is then shown only
                    // while CheckHourAWard reports a claimable award, and the grid is re-laid out
                    // because one child's visibility changed.
                    Set24hTime();
                    bool showHour = ActivityData.GetInstance().CheckHourAWard();
                    twentyHoursBtn.SetActive(showHour);
                    allActivityGrid.Reposition();
                }
                break;

            #endregion

            #region USEITEM_ANCHOR

            case (int)ReflectMessageType.noEnoghRes1:
                {
                    // Same set of buy panels as the scienceAnchorClose case, but the VIP anchor is
                    // shown before they close and the use-item anchor stays open.
                    ShowVipAnchor();
                    CloseBuyGoldUI();
                    CloseBuyOilUI();
                    CloseBuyIronUI();
                    CloseBuySupplyUI();
                }
                break;

            case (int)ReflectMessageType.noEnoghRes2:
                {
                    // The anchor is shown first, then filled with the resource kind and
                    // GameData.UseResCount. The two noEnoghRes cases differ only in the item type
                    // passed.
                    ShowUseItemAnchor();
                    useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.USEMILITARY, GameData.UseResCount);
                }
                break;
            case (int)ReflectMessageType.noEnoghRes3:
                {
                    ShowUseItemAnchor();
                    useItemAnchor.GetComponent<UseItemAnchor>().SetData(UseItemAnchor.UseItemType.USEIRON, GameData.UseResCount);
                }
                break;

            case (int)ReflectMessageType.recvChat:
                {
                    UpdateChatBar();
                    break;
                }

            //显示群战界面
            case (int)ReflectMessageType.groupFight:
                {
                    OpenJunTuanScene();
                }
                break;
            #endregion

            #region ACTIVITY_MESSAGE
            //活动界面关闭的时候更新界面按钮以及活动按钮list
            case (int)ReflectMessageType.Activ://活动界面关闭
                {
                    // When the activity panel closes, the 24-hour button is re-evaluated first,
                    // whether or not this is the first visit to the main city.
                    bool showHour = ActivityData.GetInstance().CheckHourAWard();
                    twentyHoursBtn.SetActive(showHour);
                    //活动按钮在第一次进入主城ui时显示一次，已经显示过之后就不再自动跳出来了
                    if (GameData.GetInstance().IsFirstMain && ActivityData.GetInstance().CanShow)
                    {
                        ActivityData.GetInstance().CanShow = false;
                        int id = -1;
                        ActivityData.GetInstance().CheckHongDianAll(out id);
                        if (id > 0)
                        {
                            ShowActivAnchor(id);
                        }
                        else
                        {
                            int tag = ActivityData.GetInstance().GetTagFirst();
                            if (tag > 0)
                            {
                                ShowActivAnchor(tag);
                            }
                        }
                    }
                    // IsFirstMain is cleared on every pass through this case. The automatic popup
                    // is therefore considered at most once per first entry, even when CanShow was
                    // false.
                    GameData.GetInstance().IsFirstMain = false;
                    allActivityGrid.Reposition();
                    break;
                }
            #endregion

            #region AboutSettings
            case (int)ReflectMessageType.AboutUs://关于我们

                //版本更新
            case (int)ReflectMessageType.VersionUpdate:
                {
                    OpenGameConfigAnchor();
                    break;
                }
            #endregion

            #region ConnectError
            case (int)ReflectMessageType.connectError:
                {
                    redPointManager.ReSetView();
                    EnableMainCamera(true);
                    ShowMainSceneFunc(true);
                    mainSceneTop.SetActive(true);    
                    break;
                }
            #endregion

            #region UpdateVisible
            case (int)ReflectMessageType.UpdateVisible:
                {
                    CampUpdateTeX.GetInstance().CloseMsgBox();
                    break;
                }
            #endregion

            #region GrabFlag
            case (int)ReflectMessageType.serviceSitchFlagValid:
                {
                    CheckRepireFactoryRedPoint();
                    break;
                }
            #endregion
            case (int)ReflectMessageType.grabFlag:
                {
                    break;
                }
            #region 招募
            case (int)ReflectMessageType.CampRecruitTip:
                {
                    Unit unit = CampData.GetInstance().GetUnitInfo((para as CampDataReflctive).UnitTid.ToString());
                    factoryAnchor.GetComponent<UnLockArmyUI>().Reset();
                    MainUI.GetInstance().mainScene.ShowRecvArmy(unit);
                }
                break;
            #endregion

            #region 活动按钮
            // Picks the activity to open in the same order as the Activ case, red point first and
            // then first tag. If both are 0 or below it falls back to opening activity 1. CanShow
            // is not changed here.
            case (int)ReflectMessageType.ACTIVITYALLFINISH:
                {
                    if (ActivityData.GetInstance().CanShow)
                    {
                        int id = -1;
                        ActivityData.GetInstance().CheckHongDianAll(out id);
                        if (id > 0)
                        {
                            ShowActivAnchor(id);
                        }
                        else
                        {
                            int tag = ActivityData.GetInstance().GetTagFirst();
                            if (tag > 0)
                            {
                                ShowActivAnchor(tag);
                            }
                            else
                            {
                                ShowActivAnchor(1);
                            }
                        }
                    }
                    break;
                }
            case (int)ReflectMessageType.ReloadActivityButtions:
                {
                    // Reloading only auto-opens after the first main-city entry has been handled.
                    // If no red point and no tag are found, CanShow is cleared, so later reloads
                    // skip the search.
                    if (!GameData.GetInstance().IsFirstMain)
                    {
                        if (ActivityData.GetInstance().CanShow)
                        {
                            int id = -1;
                            ActivityData.GetInstance().CheckHongDianAll(out id);
                            if (id > 0)
                            {
                                ShowActivAnchor(id);
                            }
                            else
                            {
                                int tag = ActivityData.GetInstance().GetTagFirst();
                                if (tag > 0)
                                {
                                    ShowActivAnchor(tag);
                                }
                                else
                                {
                                    ActivityData.GetInstance().CanShow = false;
                                }
                            }
                        }
                    }
                    break;
                }
            case (int)ReflectMessageType.ACTIVITYUPDATE:
                {
                    int type = (para as ActDataReflective).TYPE;
                    // Only this one TYPE value re-evaluates the 24-hour button. Every update still
                    // re-lays out the activity grid.
                    if (type == 15)
                    {
                        bool showHour = ActivityData.GetInstance().CheckHourAWard();
                        twentyHoursBtn.gameObject.SetActive(showHour);
                    }
                    allActivityGrid.Reposition();

                    break;
                }
            #endregion
            #region duoqi
            case (int)ReflectMessageType.duoqi:
                {
                    // Opens the anchor when it has not been created yet or exists but is hidden.
                    // An anchor that is already visible is not reopened.
                    if (duoqiAnchor == null)
                    {
                        OpenDuoQiAnchor();
                    }
                    else if (duoqiAnchor != null && !duoqiAnchor.activeSelf)
                    {
                        OpenDuoQiAnchor();
                    }
                    break;
                }
            #endregion

            #region PVPCENTER
            case (int)ReflectMessageType.PVPCENTER_MYROOM:
                {
                    // Shows the invite button before the player's own room view, so the button is
                    // visible alongside the room.
                    InviteMessgeBtnShow();
                    ShowPVPCenterMyRoom();
                    break;
                }
                 
            case (int)ReflectMessageType.PVPCENTER_COME_CREATE_ROOM:
                {
                    // The room type comes from the PVPCenter reflective message. The second
                    // argument is fixed for this message.
                    ShowPVPCenterAnchor((para as PVPCenterDataReflctive).Type, 1);
                    break;
                }
            #endregion

            #region RANK
            case (int)ReflectMessageType.RANK:
                {
                    // RankData.IsShow gates the opening and is then set back to true
                    // unconditionally. Setting it false elsewhere suppresses exactly one RANK
                    // message.
                    if (RankData.GetInstance().IsShow)
                    {
                        if (rankAnchor == null)
                        {
                            ShowRankAnchor((RankType)(para as RankDataReflctive).Type);
                        }
                        else if (!rankAnchor.activeSelf)
                        {
                            ShowRankAnchor((RankType)(para as RankDataReflctive).Type);
                        }
                    }
                    RankData.GetInstance().IsShow = true;
                    break;
                }
            #endregion

            case (int)ReflectMessageType.txexit:
                {
                    // With no PVP room, the method returns at once. Otherwise the LoadingScene
                    // level is loaded by name through Unity's scene loading.
                    if (PVPCenterData.GetInstance().myRoom == null)
                    {
                        return;
                    }
                    Application.LoadLevel("LoadingScene");
                    break;
                }

            case (int)ReflectMessageType.serviceQueryTank://查询战力
                {
                    UpdateFightNumber();
                    break;
                }
            //阻击海滩
            case (int)ReflectMessageType.serviceBossAdd:
                {
                    ShowBeachHeadAnchor();
                    break;
                }

            //信息回复推送，关闭旋转图标
            case (int)ReflectMessageType.serviceActionForbidden:
                {
                    // A reply from the server arrived, so the connection spinner started for the
                    // request is hidden.
                    Common.ShowConnectUI(false);
                    break;
                }
            //军团
            case (int)ReflectMessageType.group:
                {
                    // The legion panel opens only when ArmyGroupData allows it, and only if the
                    // panel is missing or hidden.
                    if (ArmyGroupData.GetInstance().openGroup)
                    {
                        if (juntuanAchor == null)
                        {
                            ShowJunTuanAchor2();
                        }
                        else if (!juntuanAchor.activeSelf)
                        {
                            ShowJunTuanAchor2();
                        }
                    }
                    break;
                }
            //修改昵称　修改头像
            case (int)ReflectMessageType.serviceChangeNickname:
            case (int)ReflectMessageType.serviceChangeIcon:
                {
                    // Nickname and icon changes share one refresh that touches only those two
                    // elements, not the resource labels.
                    UpdateNickNameAndIcon(GameData.GetInstance().NickName, GameData.GetInstance().IconName);
                    break;
                }
            case (int)ReflectMessageType.serviceDayGift1:
                {
                    SetPVPNotify();
                    break;
                }
            case (int)ReflectMessageType.serviceBossWarning:
                {
                    OpenSignAnchor();
                    break;
                }
        }
    }
    #endregion

    #region UpdatePathmaker

    public void UpdateNickNameAndIcon(string nickName,/*无需更新等数字  等级 金币 钻石 油量*/string icon)
    {
        // Sets only the name label and the head icon. The level and resource labels keep their
        // current text.
        userName.text = nickName;
        iconSprite.spriteName = icon;
    }

    public void UpdateMainScene()
    {
        // Re-reads every displayed value from the GameData singleton. This is the usual refresh
        // after any state change.
        UpdateMainScene(GameData.GetInstance().NickName,
                            GameData.GetInstance().Level,
                            GameData.GetInstance().Gold,
                            GameData.GetInstance().Diamond,
                            GameData.GetInstance().Oil,
                            GameData.GetInstance().Military,
                            GameData.GetInstance().Iron,
                            GameData.GetInstance().VipLevel,
                            GameData.GetInstance().IconName);
    }

    public void UpdateMainScene(string nickName, int level, int gold, int diamond, int oil,
        int supply, int iron, int vipLevel, string icon)
    {
        userName.text = nickName;
        userLevel.text = level.ToString();
        // Format "N0" prints integers with group separators and no decimals for the current
        // culture. For example, 1234567 becomes "1,234,567" under en-US.
        userMoney.text = gold.ToString("N0");
        userDiamond.text = diamond.ToString("N0");
        userVIPLevel.text = vipLevel.ToString();
        // Iron, supply, gold, diamond and oil are each written to two labels, and the two copies
        // must be kept in step. The supply parameter receives GameData.Military from both callers.
        userIron.text = iron.ToString("N0");
        userIron2.text = iron.ToString("N0");
        userSupply.text = supply.ToString("N0");
        userSupply2.text = supply.ToString("N0");
        // Oil is shown without grouping as a count over a fixed 200. For example, 35 becomes
        // "35/200".
        userOil.text = oil.ToString() + "/200";
        userMoney2.text = gold.ToString("N0");
        userDiamond2.text = diamond.ToString("N0");
        userOil2.text = oil.ToString() + "/200";

        iconSprite.spriteName = icon;
        // After the labels are set, the PVP center button's visibility is re-evaluated.
        PVPCenterBtnShow();
    }
    public void UpdateVipinfo()
    {

    }

    #endregion

    private void Update()
    {
        // The flag is a one-shot request. It is cleared right after the scene opens, so each
        // request opens the group fight scene once.
        if (canGoGroupFightScene)
        {
            OpenJunTuanScene();
            canGoGroupFightScene = false;
        }
    }


    void LateUpdate()
    {
        // Building labels follow their buildings only while the main camera view is active. The
        // tank and team camera views hide those labels through ShowUIBtn. The clock displays
        // refresh every frame regardless.
        if (!showTankCamera && !showTeamCamera)
        {
            UpdateBuildName();
        }
        SetUtcTime();
        Set24hTime();
    }

    void ShowUIBtn(bool show)
    {
        // Toggles the labels attached to the buildings. Their positions are maintained separately
        // by UpdateBuildName.
        headQuarterUI.gameObject.SetActive(show);
        baseCenterUI.gameObject.SetActive(show);
        factoryUI.gameObject.SetActive(show);
        campUI.gameObject.SetActive(show);
        skillUpgradeUI.gameObject.SetActive(show);
        repireFactoryUI.gameObject.SetActive(show);

        // When showing, the online-award button is not forced on. It goes through the time check,
        // so it appears only if an award is due.
        if (show)
        {
            ShowOnlineAwardUI();
        }
        else
        {
            onlineAwardUI.gameObject.SetActive(show);
        }


        if (!show)
        {
            twentyHoursBtn.SetActive(false);
            strongerBtn.SetActive(false);
            drewBtn.SetActive(false);
            giftBtn.SetActive(false);
            chongzhiBtn.SetActive(false);
            actCenterBtn.SetActive(false);
            pvpCenterBtn.SetActive(false);
        }
        else
        {
            // When the buttons come back, the 24-hour button depends on CheckHourAWard and the PVP
            // button on PVPCenterData.IsOpen. The other listed buttons are simply turned on.
            bool showHour = ActivityData.GetInstance().CheckHourAWard();
            twentyHoursBtn.SetActive(showHour);
            strongerBtn.SetActive(true);
            drewBtn.SetActive(true);
            chongzhiBtn.SetActive(true);
            actCenterBtn.SetActive(true);
            pvpCenterBtn.SetActive(PVPCenterData.GetInstance().IsOpen);
        }
        // Re-lays out the button grid after the visibility changes.
        allActivityGrid.Reposition();
    }

    public void ShowTankCamera(bool show)
    {
        if (show)
        {
            // The main and tank cameras are swapped so only one renders. The flag is read by
            // LateUpdate to stop moving building labels.
            this.mainCamera.SetActive(false);
            this.tankCamera.SetActive(true);
            showTankCamera = true;
        }
        else
        {
            this.mainCamera.SetActive(true);
            this.tankCamera.SetActive(false);
            showTankCamera = false;
        }

        // The UI buttons are hidden while the tank camera is shown and restored when it is turned
        // off.
        ShowUIBtn(!show);
    }

    public void ShowTankCameraBlur(bool show)
    {
        // Toggles the BlurOptimized image effect from Unity Standard Assets on the tank camera
        // only.
        this.tankCamera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = show;
    }

    public void ShowTeamCamera(bool show)
    {
        if (show)
        {
            // Mirrors ShowTankCamera with the team camera, using its own flag. LateUpdate checks
            // both flags before moving labels.
            this.mainCamera.SetActive(false);
            this.TeamCamera.SetActive(true);
            showTeamCamera = true;
        }
        else
        {
            this.mainCamera.SetActive(true);
            this.TeamCamera.SetActive(false);
            showTeamCamera = false;
        }

        ShowUIBtn(!show);
    }

    public void CancelLoading()
    {
        // Only sets loadingOver, which marks loading as finished.
        loadingOver = true;
    }

    //封装打开任务面板
    public void OpenTaskPanelUI(string openType, bool isBuyInt = false, int byInt = 0)
    {
        // The three values default to 0, so a missing tower or overall level reads as 0 in the
        // switch below.
        int needOpenType = 0;
        int towerLevel = 0;
        int allLevel = 0;

        // When isBuyInt is true, byInt is used as the type directly and the levels stay 0.
        if (isBuyInt == true)
        {
            needOpenType = byInt;
        }
        else
        {
            // The openType string is parsed into integers. For example, a list [1, 3, 12] gives
            // type 1, towerLevel 3 and allLevel 12. A list [3] gives type 3 with both levels left
            // at 0.
            List<int> listIntData = Common.GetListIntData(openType);

            if (listIntData.Count == 1)
            {
                needOpenType = listIntData[0];
            }
            else if (listIntData.Count == 2)
            {
                needOpenType = listIntData[0];
                towerLevel = listIntData[1];
            }
            else
            {
                needOpenType = listIntData[0];
                towerLevel = listIntData[1];
                allLevel = listIntData[2];
            }
        }

        // Types without a case, such as 8 or 12, reach default and do nothing.
        switch (needOpenType)
        {
            case 1:
                {
                    if (taskAnchor != null)
                    {
                        // If the task panel is open, it is hidden and the common fight opens at
                        // towerLevel with no level-open check.
                        if (taskAnchor.activeSelf)
                        {
                            taskAnchor.SetActive(false);
                            ShowFight((int)towerLevel, (int)CopyMapTypeValue.COMMON);
                        }
                        else
                        {
                            // An allLevel of 0 means no particular level was requested. Otherwise
                            // the level must pass LevelOpen before it is stored as the selected
                            // normal level. A closed level shows a localized message instead of
                            // opening the fight.
                            if (allLevel != 0)
                            {
                                if (LevelData.GetInstance().LevelOpen((int)CopyMapTypeValue.COMMON, (int)towerLevel, (int)allLevel))
                                {
                                    LevelData.GetInstance().NormalSelectLevelID = (int)allLevel;
                                    ShowFight((int)towerLevel, (int)CopyMapTypeValue.COMMON);
                                }
                                else
                                {
                                    Message.ShowMessage(GameLangrage.GetCharactor("513"));
                                }
                            }
                            else
                            {
                                ShowFight((int)towerLevel, (int)CopyMapTypeValue.COMMON);
                            }
                        }
                    }
                    else
                    {
                        // This is the same selection logic as above, used when the task panel was
                        // never created.
                        if (allLevel != 0)
                        {
                            if (LevelData.GetInstance().LevelOpen((int)CopyMapTypeValue.COMMON, (int)towerLevel, (int)allLevel))
                            {
                                LevelData.GetInstance().NormalSelectLevelID = (int)allLevel;
                                ShowFight((int)towerLevel, (int)CopyMapTypeValue.COMMON);
                            }
                            else
                            {
                                Message.ShowMessage(GameLangrage.GetCharactor("513"));
                            }
                        }
                        else
                        {
                            ShowFight((int)towerLevel, (int)CopyMapTypeValue.COMMON);
                        }
                    }
                }
                break;
            case 2:
                {
                    // Elite chapters first ask the Level component on fightAnchor whether entry is
                    // allowed, and nothing changes if it refuses. The task panel is hidden
                    // regardless of whether it was active.
                    if (!this.fightAnchor.GetComponent<Level>().CanGoChaper())
                    {
                        return;
                    }

                    if (taskAnchor != null)
                    {
                        taskAnchor.SetActive(false);
                    }
                    ShowFight((int)towerLevel, (int)CopyMapTypeValue.ELITE);
                }
                break;
            case 3:
                {
                    // This and the following cases close the task panel only when it exists and is
                    // visible, before opening their own view.
                    if ((taskAnchor != null) && (taskAnchor.activeSelf))
                    {
                        taskAnchor.SetActive(false);
                    }
                    ShowCamp();
                }
                break;

            case 4:
                {
                    // This type sends a server request instead of opening a panel. Any UI follows
                    // from the reply.
                    GameServerNetProcess.GetInstance().SendResistInfoRequest();
                }
                break;
            //打开购买金币和石油面板
            case 5:
                {
                    OpenBuyGoldAnchor2();
                }
                break;
            case 6:
                {
                    OpenBuyOilAnchor2();
                }
                break;
            //商店打开
            case 7:
                {
                    // All three branches open the shop with a null argument. The only difference
                    // is whether the visible task panel is hidden first.
                    if (taskAnchor != null)
                    {
                        if (taskAnchor.activeSelf)
                        {
                            taskAnchor.SetActive(false);
                            ShowShopAnchor(null);
                        }
                        else
                        {
                            ShowShopAnchor(null);
                        }
                    }
                    else
                    {
                        ShowShopAnchor(null);
                    }
                }
                break;
            case 9:
                {
                    // Like type 4, this type only sends a request for flag-grab opponents.
                    GameServerNetProcess.GetInstance().SendGrabFlagAdversariesRequest();
                }
                break;
            case 10:
                {
                    ShowDepotAnchor();
                }
                break;
            case 11:
                {
                    ShowLineup();
                }
                break;
            case 13:
                {
                    if ((taskAnchor != null) && (taskAnchor.activeSelf))
                    {
                        taskAnchor.SetActive(false);
                    }
                    ShowFriendsAnchor(null);
                }
                break;
            case 14:
                {
                    if ((taskAnchor != null) && (taskAnchor.activeSelf))
                    {
                        taskAnchor.SetActive(false);
                    }
                    ShowSceneFactory();
                }
                break;
            case 15:
                {
                    if ((taskAnchor != null) && (taskAnchor.activeSelf))
                    {
                        taskAnchor.SetActive(false);
                    }
                    ShowSceneKeyan();
                }
                break;
            case 16:
                {
                    if ((taskAnchor != null) && (taskAnchor.activeSelf))
                    {
                        taskAnchor.SetActive(false);
                    }
                    ShowSceneBase();
                }
                break;
            case 17:
                {
                    ShowJunTuanAchor();
                }
                break;
            case 18:
            // Types 18 and 19 both open the more-play-modes anchor through the MainUI instance's
            // scene reference.
            case 19:
                {
                    MainUI.GetInstance().mainScene.OpenMorePlayModelAnchor();
                }
                break;
            case 20:
                {
                    // The required level comes from the function-open table for ROBBERY. Below
                    // that level, the localized message is formatted with the required level in
                    // place of opening the panel.
                    int LV = Table.GetFuncOpenTableData((int)FuncOpenTableType.ROBBERY);
                    if (GameData.GetInstance().Level < LV)
                    {
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), LV));
                    }
                    else
                    {
                        OpenTianTiAnchor();
                    }
                }
                break;
            case 21:
                {
                    ShowPVPCrowdModelAnchor();
                }
                break;
            default:
                break;
        }
    }

    void UpdateBuildName()
    {
        // Nothing moves when no camera is tagged main. Each block turns a building's world
        // position into a local position for its label.
        if (Camera.main != null)
        {
            Vector3 pos;

            // Trace with uiScale 1, uiWidth 1280 and uiHeight 720: a screen point (640.4, 360.7)
            // floors to 640 and 360. Adding 1 gives 641 and 361. Subtracting the half-sizes gives
            // a local position of (1, 1). This moves the origin from the screen's bottom-left
            // corner to the center of the UI.
            pos = Camera.main.WorldToScreenPoint(headQuarter.position);
            pos.x = Mathf.FloorToInt(uiScale * pos.x) + 1;
            pos.y = Mathf.FloorToInt(uiScale * pos.y) + 1;
            pos.x = pos.x - uiWidth / 2;
            pos.y = pos.y - uiHeight / 2;
            headQuarterUI.localPosition = new Vector3(pos.x, pos.y, 0);

            pos = Camera.main.WorldToScreenPoint(scienceCenter.position);
            pos.x = Mathf.FloorToInt(uiScale * pos.x) + 1;
            pos.y = Mathf.FloorToInt(uiScale * pos.y) + 1;
            pos.x = pos.x - uiWidth / 2;
            pos.y = pos.y - uiHeight / 2;
            scienceCenterUI.localPosition = new Vector3(pos.x, pos.y, 0);

            pos = Camera.main.WorldToScreenPoint(baseCenter.position);
            pos.x = Mathf.FloorToInt(uiScale * pos.x) + 1;
            pos.y = Mathf.FloorToInt(uiScale * pos.y) + 1;
            pos.x = pos.x - uiWidth / 2;
            pos.y = pos.y - uiHeight / 2;
            baseCenterUI.localPosition = new Vector3(pos.x, pos.y, 0);

            pos = Camera.main.WorldToScreenPoint(factory.position);
            pos.x = Mathf.FloorToInt(uiScale * pos.x) + 1;
            pos.y = Mathf.FloorToInt(uiScale * pos.y) + 1;
            pos.x = pos.x - uiWidth / 2;
            pos.y = pos.y - uiHeight / 2;
            factoryUI.localPosition = new Vector3(pos.x, pos.y, 0);

            pos = Camera.main.WorldToScreenPoint(camp.position);
            pos.x = Mathf.FloorToInt(uiScale * pos.x) + 1;
            pos.y = Mathf.FloorToInt(uiScale * pos.y) + 1;
            pos.x = pos.x - uiWidth / 2;
            pos.y = pos.y - uiHeight / 2;
            campUI.localPosition = new Vector3(pos.x, pos.y, 0);

            pos = Camera.main.WorldToScreenPoint(skillUpgrade.position);
            pos.x = Mathf.FloorToInt(uiScale * pos.x) + 1;
            pos.y = Mathf.FloorToInt(uiScale * pos.y) + 1;
            pos.x = pos.x - uiWidth / 2;
            pos.y = pos.y - uiHeight / 2;
            skillUpgradeUI.localPosition = new Vector3(pos.x, pos.y, 0);

            pos = Camera.main.WorldToScreenPoint(activity.position);
            pos.x = Mathf.FloorToInt(uiScale * pos.x) + 1;
            pos.y = Mathf.FloorToInt(uiScale * pos.y) + 1;
            pos.x = pos.x - uiWidth / 2;
            pos.y = pos.y - uiHeight / 2;
            activityUI.localPosition = new Vector3(pos.x, pos.y, 0);

            pos = Camera.main.WorldToScreenPoint(firstPay.position);
            pos.x = Mathf.FloorToInt(uiScale * pos.x) + 1;
            pos.y = Mathf.FloorToInt(uiScale * pos.y) + 1;
            pos.x = pos.x - uiWidth / 2;
            pos.y = pos.y - uiHeight / 2;

            pos = Camera.main.WorldToScreenPoint(repireFactory.position);
            pos.x = Mathf.FloorToInt(uiScale * pos.x) + 1;
            pos.y = Mathf.FloorToInt(uiScale * pos.y) + 1;
            pos.x = pos.x - uiWidth / 2;
            pos.y = pos.y - uiHeight / 2;
            repireFactoryUI.localPosition = new Vector3(pos.x, pos.y, 0);

            pos = Camera.main.WorldToScreenPoint(onlineAward.position);
            pos.x = Mathf.FloorToInt(uiScale * pos.x) + 1;
            pos.y = Mathf.FloorToInt(uiScale * pos.y) + 1;
            pos.x = pos.x - uiWidth / 2;
            pos.y = pos.y - uiHeight / 2;
            onlineAwardUI.localPosition = new Vector3(pos.x, pos.y, 0);
        }
    }
    #region ONLINE_AWARD


    /// <summary>
    /// This overload sets the button's visibility directly, with no time check. The parameterless
    /// overload below applies the time check.
    /// </summary>
    void ShowOnlineAwardUI(bool show)
    {
        onlineAwardUI.gameObject.SetActive(show);
    }

    public void ShowRedPoint(bool show, RedSysType type)
    {
        //red point
        RedSysType rType = type;
        // Maps each red-point type to its object. Any type without a case reaches default and
        // changes nothing.
        switch (rType)
        {
            case RedSysType.TASK:   //任务
                taskRedPoint.SetActive(show);
                break;
            case RedSysType.MAIL:   //邮件
                mailRedPoint.SetActive(show);
                break;
            case RedSysType.FRIENDS://好友
                friendHongdian.SetActive(show);
                break;
            case RedSysType.BASE:   //后勤基地
                baseHongdian.SetActive(show);
                break;
            case RedSysType.FIRSTPAY://首充
                firstPayHongdian.SetActive(show);
                break;
            case RedSysType.ACTIVITY://活动
                actRedPoingt.SetActive(show);
                break;
            case RedSysType.CAMPUPDATE://建筑升级
                factoryHongdian.SetActive(show);
                break;
            case RedSysType.SCIENCE: //科技
                ScienceHongdian.SetActive(show);
                break;
            case RedSysType.TEAM://战队
                teamRedPoint.SetActive(show);
                break;
            case RedSysType.DRAW: //抽卡红点
                drawRedPoint.SetActive(show);
                break;
            case RedSysType.CHONGZHI:
                chongzhiRedPoint.SetActive(show);
                break;
            default:
                break;
        }
    }

    #endregion

    #region UpDateFightNumber

    public int GetFightNumber()
    {
        // Adds the power of each filled slot in the selected army list and skips empty strings.
        // For example, slots with powers 100, empty and 250 give 350.
        List<string> data_List = ArmyListData.GetInstance().GetSelectedArmyList();
        int number = 0;

        for (int i = 0; i < data_List.Count; ++i)
        {
            if (!data_List[i].Equals(string.Empty))
            {
                Unit info = CampData.GetInstance().GetUnitInfo2(data_List[i]);
                number += info.power;
            }
        }

        return number;
    }

    public void UpdateFightNumber()
    {
        int number = GetFightNumber();
        // Shows the total with group separators. For example, 12500 becomes "12,500" under en-US.
        fightNumber.text = number.ToString("N0");
    }
    #endregion

    public void MoveTankCamera(int type)
    {
        // natureMoveSpeed is zeroed before MoveFocus is called, so the focus move for this type
        // starts with that speed at zero.
        tankCamera.GetComponent<TankCameraTrack>().natureMoveSpeed = 0;
        tankCamera.GetComponent<TankCameraTrack>().MoveFocus(type);
    }

    //设置获得的奖励列表
    public void SetRewardData(CSProtoData.RewardInfo rewardInfo)
    {
        // Data is set before OpenUI so the panel opens with the rewards filled in. The function
        // panel is shown afterwards.
        getAwardAnchor.GetComponent<RecvAward>().SetData(rewardInfo, audioEffectSource);
        getAwardAnchor.GetComponent<RecvAward>().OpenUI();
        UserGride.GetInstance().ShowFuncPanel();
    }

    //直接给字典
    public void SetRewardData(Dictionary<string, int> items, Dictionary<string, int> ress)
    {
        // Same sequence as the RewardInfo overload, but the items and resources come from
        // ready-made dictionaries and no audio source is passed.
        getAwardAnchor.GetComponent<RecvAward>().SetDataDict(items, ress);
        getAwardAnchor.GetComponent<RecvAward>().OpenUI();
        UserGride.GetInstance().ShowFuncPanel();
    }

    #region ALLREDPOINT
    void AddRedPoint()
    {
        // Clearing first keeps repeated calls from registering the same red points twice. The
        // connectError case later calls ReSetView on this manager.
        redPointManager.Clear();
        redPointManager.Add(campBuildingRedPoint);
        redPointManager.Add(ScienceHongdian);
        redPointManager.Add(baseHongdian);
        redPointManager.Add(factoryHongdian);
    }
    #endregion

    #region SIGNANCHOR
    public void OpenSignAnchor()
    {
        // The anchor is cloned on first use, parented under this object and given unit scale.
        // Later calls only reactivate it, and SetData refreshes it on every call.
        if (signAnchor == null)
        {
            signAnchor = ResourceLoadManage.GetInstance().CloneResource(SIGNCHANOR, Vector3.zero, Quaternion.identity) as GameObject;
            if (signAnchor != null)
            {
                signAnchor.transform.parent = this.transform;
                signAnchor.transform.localScale = Vector3.one;
                resetLanguage.AddPanel(chatAchor);
            }
        }
        else
        {
            signAnchor.SetActive(true);
        }
        signAnchor.GetComponent<GroupFightSignAnchor>().SetData();
    }
    #endregion

    #region ONLINE_AWARD_BTN
    bool CheckOnlineAward()//检查在线奖励按钮红点的显示
    {
        // Returns true only once the current server time in milliseconds has passed recvTime. For
        // example, with recvTime 1000, a time of 1001 returns true and 1000 returns false.
        long recvTime = OnLineRewardData.GetInstance().recvTime;
        if (ClockTimerManager.GetInstance().GetCurrentServerMiliTime() > recvTime)
        {
            return true;
        }
        return false;
    }

    void ShowOnlineAwardUI()
    {
        // Shows the online-award button exactly when CheckOnlineAward reports that an award is
        // due.
        if (CheckOnlineAward())
        {
            onlineAwardUI.gameObject.SetActive(true);
        }
        else
        {
            onlineAwardUI.gameObject.SetActive(false);
        }
    }

    public void ShowOnlineAwardAnchor()
    {
        // Opens only when CanShowPanel allows it. Otherwise it uses the same pattern: clone on
        // first use and reactivate after, then SetData on every call.
        if (CanShowPanel())
        {
            if (onlineAwardAnchor == null)
            {
                onlineAwardAnchor = ResourceLoadManage.GetInstance().CloneResource(ONLINEAWARDANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
                if (onlineAwardAnchor != null)
                {
                    onlineAwardAnchor.transform.parent = this.transform;
                    onlineAwardAnchor.transform.localScale = Vector3.one;
                }
            }
            else
            {
                onlineAwardAnchor.SetActive(true);
            }
            onlineAwardAnchor.GetComponent<OnLineAwardAnchor>().SetData();
        }
    }
    #endregion

    #region LANGUAGE_ANCHOR

    public void ShowLanguageAnchor()
    {
        // The audio source is handed over only when the anchor is first cloned. OpenUI runs on
        // every call, whether the anchor was new or reactivated.
        if (CanShowPanel())
        {
            if (languageAnchor == null)
            {
                languageAnchor = ResourceLoadManage.GetInstance().CloneResource(LANGUAGEANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
                if (languageAnchor != null)
                {
                    languageAnchor.transform.parent = this.transform;
                    languageAnchor.transform.localScale = Vector3.one;
                    languageAnchor.GetComponent<LanguageAnchor>().SetAudioEffectSource(audioEffectSource);
                }
            }
            else
            {
                languageAnchor.SetActive(true);
            }
            languageAnchor.GetComponent<LanguageAnchor>().OpenUI();
        }
    }
    #endregion
}
