/*
 * Opens the main scene's pop-up panels: the play-mode screens, the gold, supply, iron and oil
 * shops, mail, chat, player and group-member info, draw, restitution and self-improvement panels.
 * It also fills the main task hint and sets the team and draw red points. Most openers follow the
 * same pattern. On the first call they clone a prefab through ResourceLoadManage, parent it under
 * this transform at unit scale and usually register it with resetLanguage. On later calls they
 * reactivate the cached object, and in both cases they then call the panel's own setup method.
 * Full-screen panels are pushed onto openSystems, and its Count decides whether an opener must
 * also hide the main top bar and call ShowMainSceneFunc(false).
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CSProtoData;

public partial class MainScene : MonoBehaviour
{
    //开启更多玩法界面
    public void OpenMorePlayModelAnchor()
    {
        // With no system panel stacked, the main top bar is hidden now and the other top bar
        // appears after WaitTime with text 669. Otherwise only the other top bar is shown, with no
        // delay, and DisableCurrAnthor runs. Here DisableCurrAnthor runs only in that case, while
        // the other stacked openers call it either way.
        if(openSystems.Count == 0)
        {
            StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0f, false, string.Empty));
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("669")));
            ShowMainSceneFunc(false);
        }
        else
        {
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0f, true, GameLangrage.GetCharactor("669")));
            DisableCurrAnthor();
        }
        // The prefab is cloned once and cached in the field, so later opens reuse the same object
        // by reactivating it instead of cloning again.
        if (morePlayModelAnchor == null)
        {
            morePlayModelAnchor = ResourceLoadManage.GetInstance().CloneResource(MOREPLAYMODELANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
            if (morePlayModelAnchor != null)
            {
                morePlayModelAnchor.transform.parent = this.transform;
                morePlayModelAnchor.transform.localScale = Vector3.one;
                resetLanguage.AddPanel(morePlayModelAnchor);
            }
        }
        else
        {
            morePlayModelAnchor.SetActive(true);
        }
        morePlayModelAnchor.GetComponent<MorePlayModelUI>().OpenUI();

        // Once pushed, openSystems.Count is above zero, so the next stacked opener takes its
        // "already covered" branch and keeps the main top bar hidden.
        openSystems.Push(morePlayModelAnchor);
    }

    public void OpenTianTiAnchor()
    {
        // While CheckMyRoom is true the method shows message 1473 and returns before touching the
        // top bars, the main scene or openSystems.
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }

        if (openSystems.Count == 0)
        {
            StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0f, false, string.Empty));
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, MainScene.WaitTime, true, GameLangrage.GetCharactor("657")));
            ShowMainSceneFunc(false);
        }
        else
        {
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, MainScene.WaitTime, true, GameLangrage.GetCharactor("657")));
        }

        DisableCurrAnthor();

        if (tianTiAnchor == null)
        {
            tianTiAnchor = ResourceLoadManage.GetInstance().CloneResource(TIANTIANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
            if (tianTiAnchor != null)
            {
                tianTiAnchor.transform.parent = this.transform;
                tianTiAnchor.transform.localScale = Vector3.one;
                resetLanguage.AddPanel(tianTiAnchor);
                // A fresh clone is kept inactive, so in both the new and the cached case OpenUI
                // runs before the panel is activated.
                tianTiAnchor.SetActive(false);
            }
        }
 
        tianTiAnchor.GetComponent<TianTiUI>().OpenUI();
        tianTiAnchor.SetActive(true);
        openSystems.Push(tianTiAnchor);
    }

    public void OpenSingleChallengeAnchor()
    {
        if (openSystems.Count == 0)
        {
            StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0f, false, string.Empty));
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, MainScene.WaitTime, true, GameLangrage.GetCharactor("658")));
            ShowMainSceneFunc(false);
        }
        else
        {
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, MainScene.WaitTime, true, GameLangrage.GetCharactor("658")));
        }

        DisableCurrAnthor();

        if (singleChallengeAnchor == null)
        {
            // Unlike the other stacked openers, OpenUI and the push sit inside both branches. If
            // the clone comes back null, nothing is opened or pushed.
            singleChallengeAnchor = ResourceLoadManage.GetInstance().CloneResource(SINGLECHALLENGEANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
            if (singleChallengeAnchor != null)
            {
                singleChallengeAnchor.transform.parent = this.transform;
                singleChallengeAnchor.transform.localScale = Vector3.one;
                resetLanguage.AddPanel(singleChallengeAnchor);
                singleChallengeAnchor.GetComponent<SingleChallengeUI>().OpenUI();
                openSystems.Push(singleChallengeAnchor);
            }

        }
        else
        {
            singleChallengeAnchor.GetComponent<SingleChallengeUI>().OpenUI();
            singleChallengeAnchor.SetActive(true);
            openSystems.Push(singleChallengeAnchor);
        }
    }

    public void OpenSkillBuyAnchor()
    {
        // This opener ignores openSystems.Count: it never hides the main top bar or calls
        // ShowMainSceneFunc, and it shows the title 197 with no delay.
        StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, 0f, true, GameLangrage.GetCharactor("197")));

        DisableCurrAnthor();

        if (skillBuyAnchor == null)
        {
            skillBuyAnchor = ResourceLoadManage.GetInstance().CloneResource(SKILLPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (skillBuyAnchor != null)
            {
                skillBuyAnchor.transform.parent = this.transform;
                skillBuyAnchor.transform.localScale = Vector3.one;
                resetLanguage.AddPanel(skillBuyAnchor);
                openSystems.Push(skillBuyAnchor);
            }
        }
        else
        {
            skillBuyAnchor.SetActive(true);
            openSystems.Push(skillBuyAnchor);
        }

        // The component is looked up by its type name string and cast. OpenRefresh runs as a
        // coroutine owned by MainScene, so Unity stops it if this object is disabled or destroyed.
        StartCoroutine((skillBuyAnchor.GetComponent("SkillBuy") as SkillBuy).OpenRefresh());
    }

    /// <summary>
    /// This is a lightweight shop panel: no CanShowPanel check, no openSystems push and no top bar
    /// change, and CloseBuyGoldUI hides it. SendMessage with DontRequireReceiver raises no error if
    /// no component on the panel has a Refresh method.
    /// </summary>
    public void OpenBuyGoldAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        if (buyGoldAnchor == null)
        {
            buyGoldAnchor = ResourceLoadManage.GetInstance().CloneResource(BUYGOLDPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (buyGoldAnchor != null)
            {
                buyGoldAnchor.transform.parent = this.transform;
                buyGoldAnchor.transform.localScale = Vector3.one;
                buyGoldAnchor.GetComponent<BuyGoldUI>().SetAudioSource(this.audioEffectSource);
                resetLanguage.AddPanel(buyGoldAnchor);
            }
        }
        else
        {
            buyGoldAnchor.SetActive(true);
        }

        buyGoldAnchor.SendMessage("Refresh", true, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Identical to OpenBuyGoldAnchor except that Refresh receives false instead of true.
    /// </summary>
    public void OpenBuyGoldAnchor2()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        if (buyGoldAnchor == null)
        {
            buyGoldAnchor = ResourceLoadManage.GetInstance().CloneResource(BUYGOLDPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (buyGoldAnchor != null)
            {
                buyGoldAnchor.transform.parent = this.transform;
                buyGoldAnchor.transform.localScale = Vector3.one;
                buyGoldAnchor.GetComponent<BuyGoldUI>().SetAudioSource(this.audioEffectSource);
                resetLanguage.AddPanel(buyGoldAnchor);
            }
        }
        else
        {
            buyGoldAnchor.SetActive(true);
        }

        buyGoldAnchor.SendMessage("Refresh", false, SendMessageOptions.DontRequireReceiver);
    }

    public void CloseUseitemAnchor()
    {
        // The panel is only deactivated, so ShowUseItemAnchor later reactivates this cached
        // object.
        if (useItemAnchor != null && useItemAnchor.activeSelf)
        {
            useItemAnchor.SetActive(false);
        }
    }

    // ReSharper disable once InconsistentNaming
    public void ShowUseItemAnchor()
    {
        if (useItemAnchor == null)
        {
            useItemAnchor = ResourceLoadManage.GetInstance().CloneResource(USEITEMANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
            if (useItemAnchor != null)
            {
                useItemAnchor.transform.parent = this.transform;
                useItemAnchor.transform.localScale = Vector3.one;
                useItemAnchor.GetComponent<UseItemAnchor>().SetAudioEffectSource(audioEffectSource);
            }
        }
        else
        {
            useItemAnchor.SetActive(true);
        }
        // AddPanel runs on every show, in both the clone and the reuse branch, so the same object
        // is passed to resetLanguage each time the panel is shown.
        resetLanguage.AddPanel(useItemAnchor);
    }

    public void OpenChestViewAnchor()
    {
        // The chest contents come from GameData's itemRandomInfoResponse and PressItemName, which
        // are read at the moment of the call. The panel is not registered with resetLanguage.
        if (chestViewAnchor == null)
        {
            chestViewAnchor = ResourceLoadManage.GetInstance().CloneResource(CHESTVIEWANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
            if (chestViewAnchor != null)
            {
                chestViewAnchor.transform.parent = this.transform;
                chestViewAnchor.transform.localScale = Vector3.one;
                chestViewAnchor.SetActive(true);
                chestViewAnchor.GetComponent<ChestContentViewUI>().SetData(GameData.GetInstance().itemRandomInfoResponse.ress, GameData.GetInstance().itemRandomInfoResponse.itemIds, GameData.GetInstance().PressItemName, GameData.GetInstance().itemRandomInfoResponse.ressCnt, GameData.GetInstance().itemRandomInfoResponse.itemCnt, GameData.GetInstance().itemRandomInfoResponse.all);
            }
        }
        else if (!chestViewAnchor.activeSelf)
        {
            chestViewAnchor.SetActive(true);
            chestViewAnchor.GetComponent<ChestContentViewUI>().SetData(GameData.GetInstance().itemRandomInfoResponse.ress, GameData.GetInstance().itemRandomInfoResponse.itemIds, GameData.GetInstance().PressItemName, GameData.GetInstance().itemRandomInfoResponse.ressCnt, GameData.GetInstance().itemRandomInfoResponse.itemCnt, GameData.GetInstance().itemRandomInfoResponse.all);
        }
    }

    public void OpenBuySupplyAnchor()
    {
        // The confirm sound plays before the CanShowPanel gate, so a refused open still plays it.
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        if (CanShowPanel())
        {
            if (buySupplyAnchor == null)
            {
                buySupplyAnchor = ResourceLoadManage.GetInstance().CloneResource(BUYSUPPLYPATH, Vector3.zero, Quaternion.identity) as GameObject;
                if (buySupplyAnchor != null)
                {
                    buySupplyAnchor.transform.parent = this.transform;
                    buySupplyAnchor.transform.localScale = Vector3.one;
                    buySupplyAnchor.GetComponent<BuySupplyUI>().SetAudioSource(audioEffectSource);
                    resetLanguage.AddPanel(buySupplyAnchor);
                }
            }
            else
            {
                buySupplyAnchor.SetActive(true);
            }

            buySupplyAnchor.SendMessage("Refresh", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OpenBuyIronAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        if (CanShowPanel())
        {
            if (buyIronAnchor == null)
            {
                buyIronAnchor = ResourceLoadManage.GetInstance().CloneResource(BUYIRONPATH, Vector3.zero, Quaternion.identity) as GameObject;
                if (buyIronAnchor != null)
                {
                    buyIronAnchor.transform.parent = this.transform;
                    buyIronAnchor.transform.localScale = Vector3.one;
                    buyIronAnchor.GetComponent<BuyIronUI>().SetAudioSource(audioEffectSource);
                    resetLanguage.AddPanel(buyIronAnchor);
                }
            }
            else
            {
                buyIronAnchor.SetActive(true);
            }
            

            buyIronAnchor.SendMessage("Refresh", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OpenBuyOilAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        if (CanShowPanel())
        {
            // Unlike the gold, supply and iron panels, the oil panel is never given the audio
            // source.
            if (buyOilAnchor == null)
            {
                buyOilAnchor = ResourceLoadManage.GetInstance().CloneResource(BUYOILPATH, Vector3.zero, Quaternion.identity) as GameObject;
                if (buyOilAnchor != null)
                {
                    buyOilAnchor.transform.parent = this.transform;
                    buyOilAnchor.transform.localScale = Vector3.one;
                    resetLanguage.AddPanel(buyOilAnchor);
                }
            }
            else
            {
                buyOilAnchor.SetActive(true);
            }

            buyOilAnchor.SendMessage("Refresh", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// This is OpenBuyOilAnchor without the CanShowPanel gate, and it passes false to Refresh
    /// instead of true.
    /// </summary>
    public void OpenBuyOilAnchor2()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
            if (buyOilAnchor == null)
            {
                buyOilAnchor = ResourceLoadManage.GetInstance().CloneResource(BUYOILPATH, Vector3.zero, Quaternion.identity) as GameObject;
                if (buyOilAnchor != null)
                {
                    buyOilAnchor.transform.parent = this.transform;
                    buyOilAnchor.transform.localScale = Vector3.one;
                    resetLanguage.AddPanel(buyOilAnchor);
                }
            }
            else
            {
                buyOilAnchor.SetActive(true);
            }

            buyOilAnchor.SendMessage("Refresh", false, SendMessageOptions.DontRequireReceiver);
    }

    public void OpenMailAchor()
    {
        if (CanShowPanel())
        {
            // Here the sound plays only after CanShowPanel passes. The main top bar is hidden and
            // ShowMainSceneFunc(false) is called whatever openSystems.Count is, unlike the
            // count-based openers.
            AudioManager.GetInstance().PlayConfirm(audioEffectSource);
                StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0f, false, string.Empty));
                StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("47")));
                ShowMainSceneFunc(false);            

            if (mailAchor == null)
            {
                mailAchor = ResourceLoadManage.GetInstance().CloneResource(MAILPATH, Vector3.zero, Quaternion.identity) as GameObject;
                if (mailAchor != null)
                {
                    mailAchor.transform.parent = this.transform;
                    mailAchor.transform.localScale = Vector3.one;
                    mailAchor.GetComponent<MailNAchor>().SetAudioSource(audioEffectSource);
                    resetLanguage.AddPanel(mailAchor);
                }
            }
            else
            {
                mailAchor.SetActive(true);
            }

            // The mail panel opens on the system mail view, and the push marks the scene as
            // covered for later openers.
            mailAchor.GetComponent<MailNAchor>().ShowSystemMail();
            openSystems.Push(mailAchor);

            // ShowRT runs as a coroutine with false, and the new-mail button is hidden every time
            // mail opens through this path.
            StartCoroutine(ShowRT(false));
            newMailBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Opens mail straight into the write view. allmems and isGroup are passed unchanged to
    /// ShowWriteMessage, and the top bar is handled by the usual openSystems.Count rule.
    /// </summary>
    public void OpenMailAllAchor(string allmems, bool isGroup)
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        if (openSystems.Count == 0)
        {
            StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0f, false, string.Empty));
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("47")));
            ShowMainSceneFunc(false);
        }
        else
        {
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, WaitTime, true, GameLangrage.GetCharactor("47")));
        }

        if (mailAchor == null)
        {
            mailAchor = ResourceLoadManage.GetInstance().CloneResource(MAILPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (mailAchor != null)
            {
                mailAchor.transform.parent = this.transform;
                mailAchor.transform.localScale = Vector3.one;
                mailAchor.GetComponent<MailNAchor>().SetAudioSource(audioEffectSource);
                resetLanguage.AddPanel(mailAchor);
            }
        }
        else
        {
            mailAchor.SetActive(true);
        }

        mailAchor.GetComponent<MailNAchor>().ShowWriteMessage(allmems, isGroup);
        // DisableCurrAnthor runs after the write view is filled but before the push, so it acts
        // before mailAchor joins openSystems.
        DisableCurrAnthor();

        openSystems.Push(mailAchor);
        StartCoroutine(ShowRT(false));
    }

    public void OpenRecMail(string allmems, bool isGroup)
    {
        // mailAchor is read directly, so this expects an earlier open to have created it. When the
        // panel is hidden the call is ignored.
        if (mailAchor.activeSelf)
        {
            mailAchor.GetComponent<MailNAchor>().ShowWriteMessage(allmems, isGroup);
        }
    }

    /// <summary>
    /// Handles the ShowPlayerResponse carried in stream. It first closes the connect UI, then
    /// deserializes the response with protobuf and logs it as JSON.
    /// </summary>
    public void ShowPlayerInfoAnchor(System.IO.MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);

        ShowPlayerResponse sRsp = ProtoBuf.Serializer.Deserialize<ShowPlayerResponse>(stream);

        string json = LitJson.JsonMapper.ToJson(sRsp);
        Debug.Log(json);

        if (sRsp.success)
        {
            // The info panel is cloned inactive and is neither registered with resetLanguage nor
            // pushed. Every response refills it through ShowPersonInformation, with the field
            // playerInfoType and the audio source, before OpenUI is called.
            if (playerInfoAnchor == null)
            {
                playerInfoAnchor = ResourceLoadManage.GetInstance().CloneResource(PLAYERINFOPATH, Vector3.zero, Quaternion.identity) as GameObject;
                if (playerInfoAnchor != null)
                {
                    playerInfoAnchor.transform.parent = this.transform;
                    playerInfoAnchor.transform.localScale = Vector3.one;
                    playerInfoAnchor.SetActive(false);
                }
            }

            playerInfoAnchor.GetComponent<ShowChatInformation>().ShowPersonInformation(sRsp.name,
                sRsp.level, sRsp.legionName, sRsp.power, sRsp.vip, sRsp.icon, sRsp.pid, sRsp.isfriend, playerInfoType, audioEffectSource);
            playerInfoAnchor.GetComponent<ShowChatInformation>().OpenUI();
        }
        else
        {
            // On failure, sRsp.info is looked up in the error code table and shown in a close-only
            // message box under the UICamera object.
            string info = Table.GetErrorCodeTableData(sRsp.info);

            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty,
                null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    public void ShowDrawAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);

        // Uses the same stacked pattern as the play-mode openers, with title 1195. SetUI runs
        // before DisableCurrAnthor and the push.
        if (openSystems.Count == 0)
        {
            StartCoroutine(ShowTopBar(TopBarType.MainTopBar, 0f, false, string.Empty));
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, MainScene.WaitTime, true, GameLangrage.GetCharactor("1195")));
            ShowMainSceneFunc(false);
        }
        else
        {
            StartCoroutine(ShowTopBar(TopBarType.OtherTopBar, MainScene.WaitTime, true, GameLangrage.GetCharactor("1195")));
        }


        if (drawAnchor == null)
        {
            drawAnchor = ResourceLoadManage.GetInstance().CloneResource(DRAWANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
            if (drawAnchor != null)
            {
                drawAnchor.transform.parent = this.transform;
                drawAnchor.transform.localScale = Vector3.one;

                resetLanguage.AddPanel(drawAnchor);
            }
        }
        else
        {
            drawAnchor.SetActive(true);
        }

        drawAnchor.GetComponent<DrawUI>().SetUI();
        DisableCurrAnthor();
        openSystems.Push(drawAnchor);
    }

    public void ShowGroupMemInfo(GroupMemInfo memInfo)
    { 
        // A null memInfo does nothing. A fresh clone starts inactive, is filled by ShowInformation
        // and is then opened through OpenUI, without resetLanguage registration or a push onto
        // openSystems.
        if (memInfo != null)
        {
            if (GroupMemInfoAchor == null)
            {
                GroupMemInfoAchor = ResourceLoadManage.GetInstance().CloneResource(GROUPMEMInfoPATH, Vector3.zero, Quaternion.identity) as GameObject;
                if (GroupMemInfoAchor != null)
                {
                    GroupMemInfoAchor.transform.parent = this.transform;
                    GroupMemInfoAchor.transform.localScale = Vector3.one;
                    GroupMemInfoAchor.SetActive(false);
                }
            }

            GroupMemInfoAchor.GetComponent<ShowGroupMemInformation>().ShowInformation(memInfo);
            GroupMemInfoAchor.GetComponent<ShowGroupMemInformation>().OpenUI();
        }
    }

    public void OpenChatAchor()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        if (CanShowPanel())
        {
            // On first creation the chat panel receives the audio source and MainScene.RT, and
            // world chat is selected before it is parented. It is not pushed onto openSystems.
            if (chatAchor == null)
            {
                chatAchor = ResourceLoadManage.GetInstance().CloneResource(CHATPATH, Vector3.zero, Quaternion.identity) as GameObject;
                if (chatAchor != null)
                {
                    chatAchor.GetComponent<Chat>().SetAudioEffectSource(audioEffectSource);
                    chatAchor.GetComponent<Chat>().SetRenderTexture(MainScene.RT);
                    chatAchor.GetComponent<Chat>().SelectWorldChat();

                    chatAchor.transform.parent = this.transform;
                    chatAchor.transform.localScale = Vector3.one;
                    resetLanguage.AddPanel(chatAchor);
                }
            }
            else
            {
                chatAchor.SetActive(true);
                // On reuse, the tab is picked from ChatData.selectType: 0 world chat, 2
                // ShowPartchat, 3 chat to person. Any other value, such as 1, makes no tab call,
                // so the panel shows whatever tab it had last.
                if (ChatData.GetInstance().selectType == 0)
                {
                    chatAchor.GetComponent<Chat>().SelectWorldChat();
                }
                else if (ChatData.GetInstance().selectType == 2)
                {
                    chatAchor.GetComponent<Chat>().ShowPartchat();
                }
                else if (ChatData.GetInstance().selectType == 3)
                {
                    chatAchor.GetComponent<Chat>().ShowChatToPerson();
                }
            }
            StartCoroutine(ShowRT(false));
        }
    }

    public void OpenPersonChatAchor(string pid, string name)
    {
        // There is no sound or CanShowPanel check on this path, and a clone made here does not get
        // the render texture. The panel always ends up on the chat with pid and name, and it is
        // pushed onto openSystems.
        if (chatAchor == null)
        {
            chatAchor = ResourceLoadManage.GetInstance().CloneResource(CHATPATH, Vector3.zero, Quaternion.identity) as GameObject;
            if (chatAchor != null)
            {
                chatAchor.GetComponent<Chat>().SetAudioEffectSource(audioEffectSource);
                chatAchor.transform.parent = this.transform;
                chatAchor.transform.localScale = Vector3.one;
                resetLanguage.AddPanel(chatAchor);
            }
        }
        else
        {
            chatAchor.SetActive(true);
        }

        chatAchor.GetComponent<Chat>().ShowChatPerson(pid, name);
        openSystems.Push(chatAchor);
        StartCoroutine(ShowRT(false));
    }

    public void OpenRestitutionAnchor(Unit unit)
    {
        // The restitution panel is not registered with resetLanguage and not pushed. The given
        // unit is passed to OpenUI on every call.
        if (restitutionAnchor == null)
        {
            restitutionAnchor = ResourceLoadManage.GetInstance().CloneResource(RESTITUTIONANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
            if (restitutionAnchor != null)
            {
                restitutionAnchor.transform.parent = this.transform;
                restitutionAnchor.transform.localScale = Vector3.one;
            }
        }
        else
        {
            restitutionAnchor.SetActive(true);
        }

        restitutionAnchor.GetComponent<RestitutionAnchor>().OpenUI(unit);
    }

    void SetMainTaskContent()
    {
        //主线任务
        string content = string.Empty;
        // Finds the first unfinished main-line task in list order and shows its description with
        // clamped progress. For example, progress 7 against a target of 5 gives cnt 5 and shows "
        // (5/5)".
        List<MainlineInfo> tasks = MainGuideData.GetInstance().Tasks;
        if(tasks != null)
        {
            // i is declared outside the loop so that after it ends, i == tasks.Count means no
            // unfinished task was found.
            int i = 0;
            for(; i < tasks.Count; i++)
            {
                if(!tasks[i].finish)
                {
                    MainGuideTaskItem item = MainGuideData.GetTaskItem(MainGuideData.Chapter, tasks[i].id);
                    // If the task item lookup fails, content stays empty but the loop still
                    // breaks. In that case i stays below Count and the all-complete text is not
                    // used.
                    if(item != null)
                    {
                        string tips = " ({0}/{1})";
                        int cnt = tasks[i].progress >= item.progress ? item.progress : tasks[i].progress;
                        content = item.desc + string.Format(tips, cnt, item.progress);
                    }
                    break;
                }
            }

            // An empty task list also reaches this branch, because i starts at 0 and equals Count
            // 0, so text 1397 is shown. A null list leaves the label empty.
            if(i == tasks.Count)
            {
                //所有任务都完成
                content = GameLangrage.GetCharactor("1397");
            }
        }
        // The guide effect stays visible until MainGuideData.Finished turns true, independent of
        // the label text.
        mainGuideEffect.SetActive(!MainGuideData.Finished);
        mainTaskTipsContentLabel.text = content;
    }

    public void JumpMainTaskGuide()
    {
        if (CanShowPanel())
        {
            // Both values are passed by ref with defaults "" and "[]". Whatever
            // GetMainTaskGuideInfo leaves in taskContent goes to OpenTaskPanelUI.
            string taskID = string.Empty;
            string taskContent = "[]";
            Table.GetMainTaskGuideInfo(GameData.GetInstance().MainTaskID, ref taskID, ref taskContent);
            OpenTaskPanelUI(taskContent, false, 0);
        }
    }

    private void CloseBuyGoldUI()
    {
        // Each close helper only deactivates its cached panel and does nothing if the panel was
        // never created, so the next open reactivates the same object.
        if (buyGoldAnchor != null)
        {
            buyGoldAnchor.SetActive(false);
        }
    }

    private void CloseBuyOilUI()
    {
        if (buyOilAnchor != null)
        {
            buyOilAnchor.SetActive(false);
        }
    }

    private void CloseBuySupplyUI()
    {
        if (buySupplyAnchor != null)
        {
            buySupplyAnchor.SetActive(false);
        }
    }

    private void CloseBuyIronUI()
    {
        if (buyIronAnchor != null)
        {
            buyIronAnchor.SetActive(false);
        }
    }

    public void CheckTeamRedPoint()
    {
        // Counts the non-empty entries in the selected army list and shows the team red point when
        // fewer are filled than the level unlocks. For example, 4 unlocked slots with ["a", "",
        // "b"] gives num 2, and the point is shown. A null entry also counts as filled, since only
        // string.Empty is skipped.
        int openNum = Table.CanOpenTeamPosCount(GameData.GetInstance().Level);
        List<string> list = ArmyListData.GetInstance().GetSelectedArmyList();
        int num = 0;
        for(int i = 0; i < list.Count; i++)
        {
            if(list[i] != string.Empty)
            {
                num++;
            }
        }
        if(num < openNum) ShowRedPoint(true, MainScene.RedSysType.TEAM);
        else ShowRedPoint(false, MainScene.RedSysType.TEAM);
    }

    public void CheckDrawRedPoint()
    {
        // The draw red point simply mirrors DrawData.HasFree on each check.
        if (DrawData.GetInstance().HasFree()) ShowRedPoint(true, MainScene.RedSysType.DRAW);
        else ShowRedPoint(false, MainScene.RedSysType.DRAW);
    }

    public void OpenBeStrongAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        // Unlike the other openers, this one also resets localPosition to zero and does not
        // register the panel with resetLanguage. Open() runs on every call, whether the panel is
        // new or cached.
        if (beStrongAnchor == null)
        {
            beStrongAnchor = ResourceLoadManage.GetInstance().CloneResource(BESTRONGANCHOR, Vector3.zero, Quaternion.identity) as GameObject;
            beStrongAnchor.transform.parent = this.transform;
            beStrongAnchor.transform.localPosition = Vector3.zero;
            beStrongAnchor.transform.localScale = Vector3.one;
        }
        beStrongAnchor.GetComponent<BeStrongUI>().Open();
    }
}
