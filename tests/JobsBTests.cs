// Jobs B2-B13 (main city, profile, system), driven from the main city with the lines a player types.
using System.Collections.Generic;
using StandInHost;
using UnityEngine;
using Xunit;

public class JobsBTests : MainCityJobs
{
    public JobsBTests(StandInServer server) : base(server)
    {
        // The first-recharge popup opens on the program's first entry; the player closes it.
        if (Active("UICamera/NewChongZhiAnchor(Clone)")) Type("UICamera/NewChongZhiAnchor(Clone) CloseUI");
        Until(() => false, 1.1);   // MainScene.CanShowPanel: one panel a second
    }

    const string Profile = "UICamera/CharactorInfoAnchor(Clone)";

    [Fact]
    public void B2_RenameInTheProfile()
    {
        Type("UICamera OpenCharatcorInfoAnchor");
        Assert.True(Until(() => Label(Profile + "/nickName") == GameData.GetInstance().NickName), Failure.Screen());
        Type(Profile + "/nickNameInput=bad name", Profile + " ChangeNickName");
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("1077"))), Failure.Screen());
        Type(Profile + " GetRandomName");
        Assert.True(Until(() => GameObject.Find(Profile + "/nickNameInput").GetComponent<UIInput>().value.Length > 0), Failure.Screen());
        string newName = "T" + name.Substring(1, 7);
        Type(Profile + "/nickNameInput=" + newName, Profile + " ChangeNickName");
        Assert.True(Until(() => Label("UICamera/userName") == newName && Label(Profile + "/nickName") == newName), Failure.Screen());
        Assert.Equal(1, GameData.GetInstance().RenameCount);
    }

    [Fact]
    public void B3_ViewAnotherPlayersCardAndLineup()
    {
        string other = GameData.GetInstance().NickName;
        EnterAsAnotherPlayer();
        Type("UICamera ShowRankPanel");
        Assert.True(Until(() => Row(other) != null), Failure.Screen());
        Type(Row(other) + " ShowPlayerInfoPanel");
        Assert.True(Until(() => Label("UICamera/PlayerInfoAnchor(Clone)/nameLabel").EndsWith(other)), Failure.Screen());
        Until(() => false, 1.1);
        Type("UICamera/PlayerInfoAnchor(Clone) ShowLineup");   // the card's lineup button
        string lineup = "UICamera/TeamAnchor(Clone)/otherLineUp";
        Assert.True(Until(() => Label(lineup + "/fightPower").Length > 0 && Label(lineup + "/armyName").Length > 0), Failure.Screen());
        string unit = lineup + "/slot1/" + GameObject.Find(lineup + "/slot1").transform.GetChild(1).name;   // the card is named after its unit
        Assert.Equal(Label(unit + "/ArmyName"), Label(lineup + "/armyName"));   // the first unit is the one shown
    }

    [Fact]
    public void B4_ReadTheNoticeBoard()
    {
        Assert.Equal(NoticeData.GetInstance().GetNotice("1").title, Label("UICamera/noticeLabel"));   // the marquee
        Type("UICamera ShowNoticeAnchor");
        Assert.True(Until(() => Label("UICamera/NoticeAchor(Clone)/contentLabel").Contains(NoticeData.GetInstance().GetNotice("1").content)), Failure.Screen());
    }

    [Fact]
    public void B5_MusicVolumeIsKept()
    {
        Type("UICamera OpenConfigAnchor");
        Assert.True(Until(() => Active("UICamera/ConfigAnchor(Clone)")), Failure.Screen());
        Type("UICamera/ConfigAnchor(Clone)/musicVolumeSlider=0.25", "UICamera/ConfigAnchor(Clone) UpdateMusicVolume");
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.25f, AudioManager.GetInstance().MusicVolume);
    }

    [Fact]
    public void B6_ChangingTheLanguageSavesItAndQuits()
    {
        Type("UICamera ShowLanguageAnchor");
        Assert.True(Until(() => Active("UICamera/LanguageAnchor(Clone)")), Failure.Screen());
        Type("UICamera/LanguageAnchor(Clone) SelectEnglish", "UICamera/LanguageAnchor(Clone) ChangeLanguage");
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("1116"))), Failure.Screen());
        Type("UICamera/MessageBox2(Clone)/Cancel OnClick");   // cancel: nothing saved
        Assert.False(StandInPlayer.QuitRequested);
        Type("UICamera/LanguageAnchor(Clone) ChangeLanguage", "UICamera/MessageBox2(Clone)/Enter OnClick");
        Assert.True(StandInPlayer.QuitRequested);
        Assert.Equal("ENGLISH", PlayerPrefs.GetString("Language"));
    }

    [Fact]
    public void B7_FacebookPageOpensInTheBrowser()
    {
        var urls = new List<string>();
        Application.LogCallback seen = (text, trace, type) => { if (text.StartsWith("OpenURL: ")) urls.Add(text); };
        Application.logMessageReceived += seen;
        try
        {
            Type("UICamera OpenGameConfigAnchor");
            Assert.True(Until(() => Active("UICamera/GameConfigAnchor(Clone)")), Failure.Screen());
            Type("UICamera/GameConfigAnchor(Clone) FaceBook");
            Assert.Single(urls);
            Type("UICamera/GameConfigAnchor(Clone) CustomerService");
            Assert.False(Active("UICamera/GameConfigAnchor(Clone)"));
        }
        finally { Application.logMessageReceived -= seen; }
    }

    [Fact]
    public void B8_MainLineTasksAndTheirJump()
    {
        Type("UICamera ShowMainGuideAnchor");
        string row = "UICamera/MainGuideAnchor(Clone)/taskParent/MainGuideItem0";
        Assert.True(Until(() => Label(row + "/descLabel").EndsWith("(0/1)")), Failure.Screen());
        Type("UICamera/MainGuideAnchor(Clone) RecvReward");   // chapter not done: nothing is claimed
        Until(() => false, 1);
        Assert.False(Active("UICamera/getAwardAnchor"));
        Type(row + " GoToSystem");   // the step is a campaign level: the jump opens the levels
        Assert.True(Until(() => Active("UICamera/fightAnchor/grid/101001") && !Active("UICamera/MainGuideAnchor(Clone)")), Failure.Screen());
        WinFirstLevel();
        Type("UICamera ShowMainGuideAnchor");
        Assert.True(Until(() => Label(row + "/descLabel").EndsWith("(1/1)")), Failure.Screen());
        Assert.EndsWith("(1/1)", Label("mainTaskTipsContentLabel"));   // the city's main-task hint follows the mainline reply
        Type(row + " SendMainlineSubmit", row + " SendMainlineSubmit");   // tapped twice: the second claim is refused
        Assert.True(Until(() => MainGuideData.GetInstance().Tasks[0].finish && Active("UICamera/MessageBox1(Clone)")), Failure.Screen());
        Assert.Equal(1, MainGuideData.Progress);
    }

    [Fact]
    public void B9_TaskRewardsRefreshTheOpenPanelAndFortyPointsOpenTheFirstChest()
    {
        const string Tasks = "UICamera/TaskAnchor(Clone)";
        Type("UICamera OpenTaskAnchor");
        Assert.True(Until(() => Label(Tasks + "/grid/1001/taskProgress") == "0/1"), Failure.Screen());
        Type(Tasks + " OpenBox1");   // no activity points yet: the server refuses, saying so
        Assert.True(Until(() => Active("UICamera/MessageBox1(Clone)") && Shows(GameLangrage.GetCharactor("384"))), Failure.Screen());
        Assert.False(TaskData.GetInstance().questPointRewards[0].recved);
        Type("UICamera/MessageBox1(Clone)/Enter OnClick");
        Until(() => false, 1.1);
        Type("UICamera ShowFight");
        for (int i = 0; i < 3; i++) WinFirstLevel();   // the tasks "win level 1-1" (1001 once, daily 2001 three times)
        int gold = GameData.GetInstance().Gold;
        Type("UICamera OpenTaskAnchor");
        Assert.True(Until(() => Active(Tasks + "/grid/1001/getAwardBtn")), Failure.Screen());   // done: its reward can be taken
        Type(Tasks + "/grid/1001 GetReward");
        Assert.True(Until(() => GameData.GetInstance().Gold == gold + 100 && !Active(Tasks + "/grid/1001")), Failure.Screen());   // the open panel drops the row
        Type(Tasks + " ShowDayTask", Tasks + "/dayTaskGrid/2001 GetReward");
        Assert.True(Until(() => TaskData.GetInstance().ActiveValue == 20 && !Active(Tasks + "/dayTaskGrid/2001")), Failure.Screen());
        Type(Tasks + "/dayTaskGrid/2002 RuningTask");   // daily 2002's jump: buy gold
        Assert.True(Until(() => Active("UICamera/BuyGoldAnchor(Clone)")), Failure.Screen());
        Type("UICamera/BuyGoldAnchor(Clone) Buy");
        Assert.True(Until(() => Active(Tasks + "/dayTaskGrid/2002/getAwardBtn")), Failure.Screen());   // the open panel shows it done
        Type("UICamera/BuyGoldAnchor(Clone) Close", Tasks + "/dayTaskGrid/2002 GetReward");
        Assert.True(Until(() => TaskData.GetInstance().ActiveValue == 40 && !Active(Tasks + "/dayTaskGrid/2002")), Failure.Screen());
        Type(Tasks + " OpenBox1");   // chest 1 takes 40 points (TaskUI.openBoxValue)
        Assert.True(Until(() => TaskData.GetInstance().questPointRewards[0].recved && Active(Tasks + "/chest1/opened")), Failure.Screen());
    }

    // From the open level screen: level 1-1 is fought and won (without a unit kind an earlier fight lost), and the player comes back to the city.
    static void WinFirstLevel()
    {
        Assert.True(Until(() => Active("UICamera/fightAnchor/grid/101001")), Failure.Screen());
        Type("UICamera/fightAnchor/grid/101001 OnClick", "UICamera/fightAnchor Fight");
        if (Until(() => Active("UICamera/MessageBox5(Clone)/Func2Btn"), 1)) Type("UICamera/MessageBox5(Clone)/Func2Btn OnClick");   // a kind lost earlier: on without it
        Assert.True(Until(() => Active("UICamera/fightWin"), 30), Failure.Screen());
        Until(() => false, 0.5);
        Type("UICamera/fightWin/CloseBtn OnClick");
        // Back in the city, which reopens the level screen.
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Active("UICamera/fightAnchor/grid/101001"), 30), Failure.Screen());
        Until(() => false, 3);   // the city's loading bar ends and its replies settle
    }

    [Fact]
    public void B10_TheTutorialRunsOnANewAccountsFirstEntryOnly()
    {
        // The first entry ran the tutorial step by step (MainCityJobs.FollowTheTutorial); the stand-in kept its last step.
        Assert.True(Until(() => UserGride.GetInstance().GuideProgress == 4), Failure.Screen());
        GameServerNetProcess.GetInstance().ClearSocket();
        StandInPlayer.Reset();
        Scenes.Register();
        StandInPlayer.Start("Loading");
        Assert.True(Until(() => Active("UICamera/EnterAnchor")), Failure.Screen());   // the saved account
        Type("UICamera Land2");
        Assert.True(Until(() => Active("UICamera/ServerEnterAnchor")), Failure.Screen());
        GameData.GetInstance().Camp = -1;
        Type("UICamera ConnectGameServer");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2"), Failure.Screen());
        Until(() => false, 5);   // the city's loading ends (MainScene.LoadingOver)
        Assert.False(UserGride.GetInstance().IsStart || Active("UICamera/GuidePanel"));
    }

    [Fact]
    public void B12_BeStrongJumpsToTheLevels()
    {
        Type("UICamera OpenBeStrongAnchor");
        Assert.True(Until(() => Active("UICamera/BeStrongAnchor(Clone)/buttonParent/1")), Failure.Screen());
        Type("UICamera/BeStrongAnchor(Clone)/buttonParent/1 OnClick");
        Assert.True(Until(() => Active("UICamera/BeStrongAnchor(Clone)/itemsParent/BeStrongItem(Clone)")), Failure.Screen());
        Type("UICamera/BeStrongAnchor(Clone)/itemsParent/BeStrongItem(Clone) GoTo");
        Assert.True(Until(() => Active("UICamera/fightAnchor")), Failure.Screen());
    }

    [Fact]
    public void B13_FightPowerRanking()
    {
        Type("UICamera ShowRankPanel");
        // The list is kept a while in the program (RankData), so it may be one fetched before this account existed.
        Assert.True(Until(() => Label("UICamera/RanksAnchor(Clone)/gridTrans/1/nameLabel").Length > 0), Failure.Screen());
        Assert.StartsWith(GameLangrage.GetCharactor("473") + ": ", Label("UICamera/RanksAnchor(Clone)/myRankLabel"));
    }

    // The rank row showing that name.
    static string Row(string player)
    {
        GameObject grid = GameObject.Find("UICamera/RanksAnchor(Clone)/gridTrans");
        if (grid != null)
            foreach (Transform row in grid.transform)
                if (Label("UICamera/RanksAnchor(Clone)/gridTrans/" + row.name + "/nameLabel") == player) return "UICamera/RanksAnchor(Clone)/gridTrans/" + row.name;
        return null;
    }

    // This player's session ends and a second account enters the city (the first one stays on the server).
    void EnterAsAnotherPlayer()
    {
        GameServerNetProcess.GetInstance().ClearSocket();
        // As in a new program: no rank list kept from before (RankData keeps one ten minutes).
        typeof(RankData).GetField("rankData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        StandInPlayer.Reset();
        Scenes.Register();
        StandInPlayer.Start("Loading");
        Assert.True(Until(() => Active("UICamera/LandAnchor") || Active("UICamera/EnterAnchor")), Failure.Screen());   // the saved account offers to enter
        Type("UICamera SignGame", "UICamera/signUserName=q" + name.Substring(1), "UICamera/signPwd=secret1", "UICamera/verSignPwd=secret1", "UICamera Siging");
        Assert.True(Until(() => Active("UICamera/ServerEnterAnchor")), Failure.Screen());
        GameData.GetInstance().Camp = -1;
        Type("UICamera ConnectGameServer");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && GameData.GetInstance().Init, 30), Failure.Screen());
        FollowTheTutorial();
        Until(() => false, 1.1);
    }
}
