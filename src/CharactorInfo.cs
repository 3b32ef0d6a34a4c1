/*
 * Shows the player's profile panel: name, level, id, oil, VIP, experience, resources, stage
 * progress, fight value and oil recovery timers, all read from shared game data singletons.
 * UpdateCharactorInfo fills the labels and starts a once-per-second coroutine that counts down oil
 * recovery. CalcuOilTime and CalcuOneOilTime derive the remaining seconds, and ShowOilTime formats
 * them. Rename and portrait requests go to the server while the connecting UI shows, and
 * UpdateProtocol refreshes the panel on a GAMEDATACHANGE notice.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CSProtoData;
using ProtoBuf;
using LitJson;
using Object = UnityEngine.Object;

public class CharactorInfo : MonoBehaviour
{
    /// <summary>
    /// ChangeNickName compares this diamond amount with the current Diamond balance before it sends
    /// a paid rename.
    /// </summary>
    private const int NICKNAMECHANGEDIAMAND = 100;

    public GameObject nickNameContainer;
    public GameObject protraitContainer;

    public UILabel nickName;
    public UILabel level;
    public UILabel gameID;
    public UILabel oilValue;
    public UILabel vipLevel;
    public UILabel expValue;
    public UISprite protraitSprite;
    public UIProgressBar expProgressBar;
    public UILabel oilRecuryTime;
    public UILabel oilRecuryAllTime;

    public UILabel changeNickNameText;
    public UIInput nickNameInput;

    public UITexture RT;

    public UILabel maliltaryCount;
    public UILabel ironCount;

    public UILabel normalNumber;
    public UILabel hardNumber;
    public UILabel roundNumber;
    public UILabel fightValue;
    public UILabel pataRoundLable;
    public UILabel tiantiRankLable;
    public UILabel tiantiHisRankLable;
    public GameObject dimondSpriteOBJ;
    public GameObject priceOBJ;
    public GameObject freeOBJ;
    /// <summary>
    /// Game time at the last countdown step. The coroutine subtracts the time elapsed since this
    /// value from oilSecondCount, and closing the panel records it.
    /// </summary>
    public long preTime;
    /// <summary>
    /// Seconds until oil is full, and seconds until the next single unit. While oilSecondCount is
    /// zero, UpdateOilTime changes nothing.
    /// </summary>
    long oilSecondCount = 0;
    long oneOilSecondCount = 0;
    private string iconName;

    /// <summary>
    /// A nickname that contains any of these substrings is rejected before the length checks.
    /// </summary>
    private string[] aryReg = { "'", "?", "<", ">", "%", "\"\"", ",", "@", "#", "_", ";", "*", "[", "]", "&", "/", "-", "|", " ", "(", ")", ":" };


    void Start()
    {
        // UpdateProtocol is registered for this GameObject so that game data change notices reach
        // the panel.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);

        // With RenameCount above zero a rename costs diamonds, so the price objects are shown. At
        // zero or below, the free objects and text are shown instead, which matches the checks in
        // ChangeNickName.
        if ( GameData.GetInstance().RenameCount > 0 )
        {
            priceOBJ.SetActive(true);
            changeNickNameText.gameObject.SetActive(false);
            dimondSpriteOBJ.SetActive(true);
            freeOBJ.SetActive(false);
        }
        else
        {
            changeNickNameText.gameObject.SetActive(true);
            changeNickNameText.text = GameLangrage.GetCharactor("1106");
            dimondSpriteOBJ.SetActive(false);
            priceOBJ.SetActive(false);
            freeOBJ.SetActive(true);
        }

        Common.AdjustScreenAspect(transform);
        this.RT.mainTexture = MainScene.RT;
        this.iconName = "touxiang1";
        this.SetBKTextureAspect();
        Common.AdjustTextureColor(RT, 0.7f);
    }

    private void SetBKTextureAspect()
    {
        var screenAspect = Common.GetScreenAspect();
        if (((float)(Screen.width) / Screen.height) < 1.5f)
        {
            // The Screen.height factors cancel, so the height is 720 divided by the screen aspect,
            // rounded up, and the width is 1280; a screenAspect of 1.6 gives a height of 450.
            this.RT.height = (int)Mathf.Ceil(720f / Screen.height * Screen.height / screenAspect);
            this.RT.width = (int)Mathf.Ceil(1280f / Screen.width * Screen.width);
        }
        else
        {
            this.RT.height = (int)Mathf.Ceil(720f / Screen.height * Screen.height / screenAspect);
            this.RT.width = (int)Mathf.Ceil(1280f / Screen.width * Screen.width);
        }
    }

    public void CloseCharactorInfoAnchor()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        // Storing the time here lets the countdown measure from the moment the panel closed.
        // Deactivating the GameObject also stops its coroutines in Unity.
        preTime = Game.GetInstance().time;
        gameObject.SetActive(false);
        //send msg to voicemain
        Game.GetInstance().gameReflective.CMD = (int)GameMessageDefine.VOICEMAINACHOR;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    public void OpenChangeNickNameContainer()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        nickNameContainer.SetActive(true);
    }

    public void CloseChangeNickNameContainer()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        nickNameContainer.SetActive(false);
    }

    public void OpenChangeProtraitContainer()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        protraitContainer.SetActive(true);
    }

    public void CloseChangeProtraitContainer()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        protraitContainer.SetActive(false);
    }

    public void ChangeNickName()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        string nicknamestr = nickNameInput.value;
        // Any forbidden substring ends the method with a message, before the length checks and
        // before any request.
        for (int i = 0; i < aryReg.Length; i++)
        {
            if (nicknamestr.Contains(aryReg[i]))
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1077"));
                return;
            }
        }

        if (nickNameInput.value.Length == 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("128"));
        }
        else if (nickNameInput.value.Length < 3 && nickNameInput.value.Length >= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("129"));
        }
        else
        {
            // When RenameCount is zero or less, the rename is sent with no diamond check.
            // Otherwise it needs at least NICKNAMECHANGEDIAMAND diamonds, and a shortfall opens
            // the CHONGZHI special message box instead.
            if (GameData.GetInstance().RenameCount <= 0)
            {
                Common.ShowConnectUI(true);
                // Passing null for the icon sends a name-only change; ChangeIcon passes null for
                // the name instead.
                GameServerNetProcess.GetInstance().SendRenameAndIconMessage(null, nickNameInput.value);
            }
            else
            {
                if (GameData.GetInstance().Diamond >= NICKNAMECHANGEDIAMAND)
                {
                    Common.ShowConnectUI(true);
                    GameServerNetProcess.GetInstance().SendRenameAndIconMessage(null, nickNameInput.value);
                }
                else
                {
                    MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI, 0);
                }
            }
        }
    }

    public void ChangeIcon()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        GameServerNetProcess.GetInstance().SendRenameAndIconMessage(iconName, null);
        Common.ShowConnectUI(true);
    }

    public void GetRandomName()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // The request uses the sex stored in GameData, and SetNickName writes the returned name
        // into the input.
        GameServerNetProcess.GetInstance().SendGetNickNameMessage(GameData.GetInstance().SEX);
    }

    public void SetNickName(MemoryStream stream)
    {
        RandomNickyNameResponse response = Serializer.Deserialize<RandomNickyNameResponse>(stream);
        if (response.success)
        {
            nickNameInput.value = response.nickyName;
        }
        else
        {
            string text = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, text);
        }
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        int CMD = para.CMD;
        switch (CMD)
        {
            case (int)GameMessageDefine.GAMEDATACHANGE:
                nickName.text = GameData.GetInstance().NickName;
                protraitSprite.spriteName = GameData.GetInstance().IconName;

                maliltaryCount.text = GameData.GetInstance().Military.ToString("N0");
                ironCount.text = GameData.GetInstance().Iron.ToString("N0");
                // The cast expects every GAMEDATACHANGE notice to carry a GameDataReflctive.
                // ReplaceType 1 marks an icon change, and any other value is handled as a rename.
                GameDataReflctive reflctive = (GameDataReflctive)para;
                if (reflctive.ReplaceType == 1)
                {
                    //change icon
                    CloseChangeProtraitContainer();
                }
                else
                {
                    // After a rename the input is cleared and the panel switches to the priced
                    // display, as Start does when RenameCount is above zero.
                    nickNameInput.value = string.Empty;
                    changeNickNameText.gameObject.SetActive(false);
                    dimondSpriteOBJ.SetActive(true);
                    freeOBJ.SetActive(false);
                    priceOBJ.SetActive(true);
                }
                break;

            default:
                break;
        }
    }

    IEnumerator UpdateOilTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            // Once oilSecondCount is zero, the loop keeps waiting but changes nothing until
            // CalcuOilTime sets a new count.
            if(oilSecondCount > 0)
            {
                // Elapsed seconds come from Game time since preTime rather than from the
                // one-second wait, so a late tick still subtracts the full gap.
                long deltaTime = Game.GetInstance().time - preTime;
                if (ClockTimerManager.GetInstance().HasClock("Oil"))
                {
                    oilSecondCount = oilSecondCount - deltaTime;
                    preTime = Game.GetInstance().time;
                    // When the count runs out, it is reset to 0 and rebuilt from current oil by
                    // CalcuOilTime. If Oil is exactly 200, that rebuild gives 0 again.
                    if (oilSecondCount < 0)
                    {
                        oilSecondCount = 0;
                        CalcuOilTime();
                    }
                    CalcuOneOilTime();
                }
                else
                {
                    // With no Oil clock both counts are zeroed, and ShowOilTime displays zero as
                    // the finished text.
                    oilSecondCount = 0;
                    oneOilSecondCount = 0;
                }

                ShowOilTime(oilRecuryAllTime, oilSecondCount, "194");
                ShowOilTime(oilRecuryTime, oneOilSecondCount, "193");
            }
        }
    }

    public void UpdateCharactorInfo()
    {
        nickName.text = GameData.GetInstance().NickName;
        
        level.text = Common.GetLVString() + GameData.GetInstance().Level.ToString();
        if (Game.GAME_CHANNELID == Game.BANSHU_ID)
        {
            gameID.text = "1111111";
        }
        else
        {
            gameID.text = Game.GetInstance().Pid;
        }

        oilValue.text = GameData.GetInstance().Oil.ToString() + "/200";
        vipLevel.text = "VIP" + GameData.GetInstance().VipLevel.ToString();

        // Experience is shown within the current level band: EXP 150, PreExp 100 and NextExp 300
        // give "50/200" and a bar value of 0.25.
        expValue.text = (GameData.GetInstance().EXP - GameData.GetInstance().PreExp).ToString() + "/" +
                        (GameData.GetInstance().NextExp - GameData.GetInstance().PreExp).ToString();
        expProgressBar.value = (float)(GameData.GetInstance().EXP - GameData.GetInstance().PreExp)/
                               (float) (GameData.GetInstance().NextExp - GameData.GetInstance().PreExp);

        maliltaryCount.text = GameData.GetInstance().Military.ToString("N0");
        ironCount.text = GameData.GetInstance().Iron.ToString("N0");

        protraitSprite.spriteName = GameData.GetInstance().IconName;

        if(ClockTimerManager.GetInstance().HasClock("Oil"))
        {
            CalcuOilTime();
            CalcuOneOilTime();
        }
        else
        {
            oilSecondCount = 0;
            oneOilSecondCount = 0;

            ShowOilTime(oilRecuryAllTime, oilSecondCount, "194");
            ShowOilTime(oilRecuryTime, oneOilSecondCount, "193");
        }

		// The stage and ladder labels show text 280 until the level reaches the function-open
		// thresholds looked up with ids 5 and 17.
		if (GameData.GetInstance().Level < Table.GetFuncOpenTableData( 5 ) )
		{
			pataRoundLable.text = GameLangrage.GetCharactor("280");
		}
		else
		{
			pataRoundLable.text = GameData.GetInstance().ResistMaxWave.ToString();
		}

        if (GameData.GetInstance().Level < Table.GetFuncOpenTableData( 17 ) )
		{
			tiantiRankLable.text = GameLangrage.GetCharactor("280");
		}
		else
		{
			tiantiRankLable.text = PVPData.GetInstance().GetTianTiLevelName(GameData.GetInstance().MilitaryRank);
		}

        tiantiHisRankLable.text = GameLangrage.GetCharactor("280");

        GetFightValue();
        GetHardSectinInfo();
        GetNormalSectionInfo();

        // The countdown starts only here. CloseCharactorInfoAnchor deactivates the object, which
        // stops it, so this method has to run again when the panel reopens.
        StartCoroutine(UpdateOilTime());
    }

    void GetFightValue()
    {
        List<string> ary = ArmyListData.GetInstance().GetSelectedArmyList();
        int totalpower = 0;
        // Empty slots are skipped and the rest add their unit power. Entries of 120 and 80 power
        // plus one empty slot show "200", and N0 adds thousands separators.
        for (int i = 0; i < ary.Count; i++)
        {
            if (!ary[i].Equals(string.Empty))
            {
                Unit localUnit = CampData.GetInstance().GetUnitInfo2(ary[i]);

                totalpower += localUnit.power;
            }
        }

        fightValue.text = totalpower.ToString("N0");
    }

    private void GetNormalSectionInfo()
    {
        // The result is the highest section id plus the 1-based index of its last open level.
        // Section 3 with levels 1 to 4 open gives "3-4", and a null level list gives "3-0".
        int a = LevelData.GetInstance().MaxNormalSectionID;
        var list = (List<LevelInfo>)LevelData.GetInstance().normalLevelInfoList[a];
        int n = 0;
        if (list != null)
        {
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].isOpen)
                {
                    n = j + 1;
                }
            }
        }

        normalNumber.text = a + "-" + n;
    }

    private void GetHardSectinInfo()
    {
        int a = LevelData.GetInstance().MaxHardSectionID;
        // When the highest hard section id is 0, text 456 is shown instead of a section number,
        // and no level list is read.
        if (a == 0)
        {
            hardNumber.text = GameLangrage.GetCharactor("456");
            return;
        }

        var list = (List<LevelInfo>)LevelData.GetInstance().hardLevelInfoList[a];
        int n = 0;
        for (int j = 0; j < list.Count; j++)
        {
            if (list[j].isOpen)
            {
                n = j + 1;
            }
        }

        hardNumber.text = a + "-" + n;
    }

    public void ShowOilTime(UILabel label, long time, string lIndex)
    {
        if(time < 0)
        {
            time = 0;
        }

        // Splits the seconds into parts: 3725 gives 1 hour, 2 minutes and 5 seconds, shown as 01,
        // 02 and 05 joined by colons. Hours of 100 or more keep all their digits.
        long hours = time/3600;
        long minute = (time-hours*3600)/60;
        long second = time - hours*3600 - minute*60;

        string stime = string.Empty;
        string smin = string.Empty;
        string ssc = string.Empty;
        if(hours == 0)
        {
            stime = "00";
        }
        else if(hours < 10)
        {
            stime = "0" + hours.ToString();
        }
        else
        {
            stime = hours.ToString();
        }

        if(minute == 0)
        {
            smin = "00";
        }
        else if(minute < 10)
        {
            smin = "0" + minute.ToString();
        }
        else
        {
            smin = minute.ToString();
        }

        if (second == 0)
        {
            ssc = "00";
        }
        else if (second < 10)
        {
            ssc = "0" + second.ToString();
        }
        else
        {
            ssc = second.ToString();
        }
        // A total of zero shows the text looked up with key 247 instead of three zero fields.
        if (hours == 0 && minute == 0 && second == 0)
        {
            label.text = GameLangrage.GetCharactor(lIndex)+"：[fde41a]" + GameLangrage.GetCharactor("247");
        }
        else
        {
            label.text = GameLangrage.GetCharactor(lIndex)+"：[fde41a]" + stime + "：" + smin + "：" + ssc;
        }
    }

    public void CalcuOilTime()
    {
        if (oilSecondCount == 0)
        {
            // Each missing oil unit takes 180 seconds, less the part of the current unit already
            // elapsed. With Oil 190 and a next clock time of 60, 10 * 180 - (180 - 60) gives 1680.
            oilSecondCount = (200 - GameData.GetInstance().Oil) * 180;
            if(oilSecondCount > 0)
            {
                preTime = Game.GetInstance().time;
                oilSecondCount = oilSecondCount - (180 - ClockTimerManager.GetInstance().GetNextClockTime("Oil"));
            }
        }
        else
        {
            // A running count is rebuilt from current oil the same way, or zeroed once oil reaches
            // 200. preTime is reset so the next tick subtracts only new time.
            if (oilSecondCount > 0)
            {
                long oldTime = 180 - ClockTimerManager.GetInstance().GetNextClockTime("Oil");
                if(GameData.GetInstance().Oil >= 200)
                {
                    oilSecondCount = 0;
                }
                else
                {
                    oilSecondCount = (200 - GameData.GetInstance().Oil) * 180;
                    oilSecondCount = oilSecondCount - oldTime;
                }
                
                preTime = Game.GetInstance().time;
            }
        }

        ShowOilTime(oilRecuryAllTime, oilSecondCount, "194");
    }

    public void CalcuOneOilTime()
    {
        // The remainder gives the seconds left on the current unit: 1680 % 180 is 60.
        oneOilSecondCount = oilSecondCount % 180;
        ShowOilTime(oilRecuryTime, oneOilSecondCount, "193");
    }

    public void IconSelect1()
    {
        iconName = "touxiang1";
    }

    public void IconSelect2()
    {
        iconName = "touxiang2";
    }

    public void IconSelect3()
    {
        iconName = "touxiang3";
    }

    /// <summary>
    /// Unlike the other icon choices, this one also hides the diamond sprite.
    /// </summary>
    public void IconSelect4()
    {
        iconName = "touxiang4";
        dimondSpriteOBJ.SetActive(false);
    }

    public void IconSelect5()
    {
        iconName = "touxiang5";
    }

    public void IconSelect6()
    {
        iconName = "touxiang6";
    }

    public void IconSelect7()
    {
        iconName = "touxiang7";
    }

    public void IconSelect8()
    {
        iconName = "touxiang8";
    }
}
