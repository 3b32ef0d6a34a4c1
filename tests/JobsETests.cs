// Jobs E1-E8 (PVE battles) from the main city: the level screen, its fight, sweep, reset and chapter chests.
using System.Linq;
using StandInHost;
using UnityEngine;
using Xunit;

public class JobsETests : MainCityJobs
{
    public JobsETests(StandInServer server) : base(server)
    {
        // As in a new program: the level data of an earlier test's account outlives StandInPlayer.Reset; the level screen asks again.
        typeof(LevelData).GetField("levelData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
    }

    // Closes the first-recharge popup the city opens with, then opens the level screen on the chapter of the given level.
    static void OpenLevels(string level = "101001")
    {
        if (Active("UICamera/NewChongZhiAnchor(Clone)")) Type("UICamera/NewChongZhiAnchor(Clone) CloseUI");
        Until(() => false, 1.1);   // MainScene.CanShowPanel: one panel a second
        if (LevelData.GetInstance().IsEmpty())   // the first press fetches the chapters
        {
            Type("UICamera ShowFight");
            Assert.True(Until(() => !LevelData.GetInstance().IsEmpty() && !Active("UICamera/Connecting(Clone)")), Failure.Screen());
            Until(() => false, 1.1);
        }
        if (!Active("UICamera/fightAnchor")) Type("UICamera ShowFight");   // back from a level the city reopens it
        Assert.True(Until(() => Active("UICamera/fightAnchor/grid/" + level)), Failure.Screen());
    }

    // A level fought from the open level screen: the player's units destroy its enemies and the win panel shows.
    static void Win(string level)
    {
        Type("UICamera/fightAnchor/grid/" + level + " OnClick", "UICamera/fightAnchor Fight");
        if (Until(() => Active("UICamera/MessageBox5(Clone)/Func2Btn"), 1)) Type("UICamera/MessageBox5(Clone)/Func2Btn OnClick");   // a kind lost earlier: on without it
        Assert.True(Until(() => Active("UICamera/fightWin"), 30), Failure.Screen());
    }

    // Level 101001 won until it holds three stars, as its sweep and the chapter's first chest need: a win that loses a unit kind
    // gives fewer, and the player fights it again (five wins at most). The level screen is open before and after.
    static void WinWithThreeStars()
    {
        for (int wins = 1; ; wins++)
        {
            Win("101001");
            BackToCity();
            OpenLevels();
            if (LevelData.GetInstance().GetChapterStarCount(1, 1) == 3) return;
            Assert.True(wins < 5, Failure.Screen());
        }
    }

    static void BackToCity()
    {
        Until(() => false, 0.5);   // the panel's buttons are bound when it starts
        Type("UICamera/fightWin/CloseBtn OnClick");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Active("UICamera/userName"), 30), Failure.Screen());
        Until(() => false, 1);
    }

    // The units on the field once the level's enemies are in: the player's and the enemies' (by their side).
    static ArmyData[] Units(bool enemies)
    {
        Assert.True(Until(() => System.Array.Exists(Object.FindObjectsOfType<ArmyData>(), a => a.isEmney)), Failure.Screen());
        return System.Array.FindAll(Object.FindObjectsOfType<ArmyData>(), a => a.gameObject.activeInHierarchy && a.isEmney == enemies && (a.CompareTag("Player") || a.CompareTag("Emeny")));
    }

    // A fight: an enemy is destroyed and an enemy's fire takes hp from one of the player's units before the result shows; the number
    // of the player's unit kinds lost (all their units dead).
    static int Fought(ArmyData[] own, ArmyData[] enemies, string result)
    {
        Assert.NotEmpty(own);
        Assert.NotEmpty(enemies);
        Assert.True(Until(() => Active(result), 30), Failure.Screen());
        Assert.Contains(enemies, e => e.isDie);
        Assert.Contains(own, a => a.currentHP < a.hp);
        return own.GroupBy(a => a.id).Count(g => g.All(a => a.isDie));
    }

    [Fact]
    public void E1_ACampaignLevelIsFoughtAndWon()
    {
        int oil = GameData.GetInstance().Oil;
        OpenLevels();
        Type("UICamera/fightAnchor/grid/101001 OnClick", "UICamera/fightAnchor Fight");
        int lost = Fought(Units(false), Units(true), "UICamera/fightWin");
        Assert.Equal(oil - 6, GameData.GetInstance().Oil);
        BackToCity();
        OpenLevels();
        int stars = lost == 0 ? 3 : lost == 1 ? 2 : 1;   // from the losses
        Assert.Equal(stars, LevelData.GetInstance().GetChapterStarCount(1, 1));
        Assert.StartsWith(stars + "/", Label("UICamera/fightAnchor/starsInfo"));
    }

    [Fact]
    public void E2_AWonLevelIsSwept()
    {
        OpenLevels();
        Type("UICamera/fightAnchor/grid/101001 OnClick", "UICamera/fightAnchor OpenSaoDang");
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("334"))), Failure.Screen());   // not yet won with three stars
        WinWithThreeStars();
        int gold = GameData.GetInstance().Gold;
        Type("UICamera/fightAnchor/grid/101001 OnClick", "UICamera/fightAnchor OpenSaoDang");
        Assert.True(Active("UICamera/fightAnchor/saoDangAnchor"), Failure.Screen());
        Type("UICamera/fightAnchor SaoDangOneTime");
        Assert.True(Until(() => Active("UICamera/fightAnchor/saoDangCompleteAnchor") && GameData.GetInstance().Gold == gold + 100), Failure.Screen());
    }

    [Fact]
    public void E1_E3_TheSecondChaptersLevelIsWonAndAHardLevelsAttemptsAreReset()
    {
        foreach (string level in new[] { "101001", "101002", "101003" })   // the normal chapter opens the hard one
        {
            OpenLevels();
            Win(level);
            BackToCity();
        }
        OpenLevels("102001");   // the next chapter is open, and its level is fought to a win
        Win("102001");
        BackToCity();
        OpenLevels("102001");
        Type("UICamera/fightAnchor SelectHard");
        Assert.True(Until(() => Active("UICamera/fightAnchor/grid/201001")), Failure.Screen());
        Win("201001");
        BackToCity();
        OpenLevels("201001");
        for (int i = 0; i < 2; i++)   // the day's other two attempts swept (a win under three stars, a unit lost, is fought again: 334)
        {
            Type("UICamera/fightAnchor/grid/201001 OnClick", "UICamera/fightAnchor OpenSaoDang");
            if (Shows(GameLangrage.GetCharactor("334")))
            {
                Win("201001");
                BackToCity();
                OpenLevels("201001");
                continue;
            }
            Type("UICamera/fightAnchor SaoDangOneTime");
            Assert.True(Until(() => Active("UICamera/fightAnchor/saoDangCompleteAnchor")), Failure.Screen());
            Type("UICamera/fightAnchor CloseSaoDangComplete", "UICamera/fightAnchor CloseSaoDang");
        }
        Assert.True(Active("UICamera/fightAnchor/resetLevelBTNOBJ"), Failure.Screen());
        // No attempt left and none to buy: the fight button says so, and no fight starts.
        Type("UICamera/fightAnchor/grid/201001 OnClick", "UICamera/fightAnchor Fight");
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("258"))), Failure.Screen());
        Assert.False(Until(() => Application.loadedLevelName != "MainScene2" || Active("UICamera/Connecting(Clone)"), 3), Failure.Screen());
        int diamond = GameData.GetInstance().Diamond;
        Type("UICamera/fightAnchor OpenResetLevelContainer");
        Assert.True(Shows(string.Format(GameLangrage.GetCharactor("1365"), 50)), Failure.Screen());
        Type("UICamera/fightAnchor ResetLevel");
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("1398"))), Failure.Screen());
        Assert.Equal(diamond - 50, GameData.GetInstance().Diamond);   // the price it showed
        Assert.EndsWith("3/3", Label("UICamera/fightAnchor/fightCount"));
    }

    [Fact]
    public void E4_AChapterStarChestIsClaimed()
    {
        OpenLevels();
        Type("UICamera/fightAnchor/D1 OnClick");
        Assert.True(Until(() => Shows(string.Format(GameLangrage.GetCharactor("609"), 3, 10))), Failure.Screen());   // three stars needed
        WinWithThreeStars();
        int diamond = GameData.GetInstance().Diamond;
        Type("UICamera/fightAnchor/D1 OnClick");
        Assert.True(Until(() => GameData.GetInstance().Diamond == diamond + 10
            && Shows(GameLangrage.GetCharactor("253") + " 10 " + GameLangrage.GetCharactor("312"))), Failure.Screen());
    }

    // Opens the tower screen from the battlefield menu (its info request and reply).
    static void OpenTower()
    {
        if (Active("UICamera/NewChongZhiAnchor(Clone)")) Type("UICamera/NewChongZhiAnchor(Clone) CloseUI");
        Until(() => false, 1.1);
        Type("UICamera ShowZhanChang", "UICamera/ZhanChangAnchor(Clone) OpenPaTaPanel");
        Assert.True(Until(() => Active("UICamera/PaTaAnchor(Clone)")), Failure.Screen());
        Until(() => false, 0.5);
    }

    // A tower floor: during the countdown the player deploys a heavy tank and the soldiers from their cards, which destroy the floor's
    // wave while its fire takes their hp; the win panel shows.
    static void TowerFloor()
    {
        Assert.True(Until(() => Application.loadedLevelName == "tiebizhan" && Active("FightLevel/THGrid/10002")), Failure.Screen());
        Type("FightLevel ShowTankHeavy");   // the heavy tanks' deploy cards: the player's tank at its point cost
        Assert.Equal("0", Label("FightLevel/THGrid/10002/Point"));
        Type("FightLevel/THGrid/10002 OnClick", "FightLevel ShowSolider", "FightLevel/SGrid/10001 OnClick");
        ArmyData[] own = System.Array.FindAll(GameObject.Find("ActorGroup").GetComponentsInChildren<ArmyData>(), a => a.CompareTag("Player"));
        Assert.Contains(own, a => a.id == 10002);
        Assert.True(Until(() => Active("90001_0/90001_0_0")), Failure.Screen());   // the wave at the spawners after the countdown
        Fought(own, Units(true), "UICamera/fightWin");
    }

    // The tower: a reset and a sweep at the first floor are refused; the first floor is won by the deployed tank, and from its win
    // panel the next floors are fought and won. With six floors won the fifth floor's chest opens, and after a reset a sweep
    // (for gold) climbs to three floors short of the best.
    [Fact]
    public void E5_TheTowerRefusesAResetAndASweepAtItsFirstFloorItsFloorsAreWonByADeployedTankAndSixOpenAChestAndASweep()
    {
        OpenTower();
        Type("UICamera/PaTaAnchor(Clone) ResetFloor");
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("1200"))), Failure.Screen());
        Type("UICamera/PaTaAnchor(Clone) SaoDang");   // no floor won yet: the best floor allows no sweep
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("1198"))), Failure.Screen());
        int tokens = GameData.GetInstance().Token;
        Type("UICamera/PaTaAnchor(Clone) Fight");
        TowerFloor();
        Assert.Equal(2, LevelData.GetInstance().pataInfo.currBoTime);
        Until(() => false, 0.5);
        Type("UICamera/fightWin CloseALL");   // the next floor
        TowerFloor();
        Assert.Equal(3, LevelData.GetInstance().pataInfo.currBoTime);
        Assert.True(Until(() => GameData.GetInstance().Token == tokens + 15 + 20), Failure.Screen());   // the two floors' tokens
        for (int floor = 3; floor <= 6; floor++)
        {
            Until(() => false, 0.5);
            Type("UICamera/fightWin CloseALL");
            TowerFloor();
        }
        BackToCity();
        OpenTower();
        FloorItem fifth = System.Array.Find(GameObject.Find("UICamera/PaTaAnchor(Clone)").GetComponentsInChildren<FloorItem>(), f => f.FloorNumber == 5);
        Assert.True(fifth.canOpenBoxOBJ.activeSelf, Failure.Screen());
        fifth.OpenBox(fifth.canOpenBoxOBJ);
        Assert.True(Until(() => fifth.openBoxOBJ.activeSelf), Failure.Screen());
        Type("UICamera/PaTaAnchor(Clone) ResetFloor");
        Assert.True(Until(() => LevelData.GetInstance().resistResetResponse?.current == 0), Failure.Screen());
        int gold = GameData.GetInstance().Gold;
        tokens = GameData.GetInstance().Token;
        Type("UICamera/PaTaAnchor(Clone) SaoDang", "UICamera/PaTaAnchor(Clone) NormalSaoDang");
        Assert.True(Until(() => LevelData.GetInstance().resistSweepResponse?.current == 3), Failure.Screen());
        Assert.True(Until(() => GameData.GetInstance().Token == tokens + 15 + 20 + 25 && GameData.GetInstance().Gold == gold - 3 * Table.GetDataTableData(23, 1)[0].Count), Failure.Screen());
    }

    // A tower floor with no unit deployed: the wave destroys the commander and the floor is lost.
    [Fact]
    public void E5_ATowerFloorIsLostWhenNoUnitIsDeployed()
    {
        OpenTower();
        Type("UICamera/PaTaAnchor(Clone) Fight");
        Assert.True(Until(() => Application.loadedLevelName == "tiebizhan" && Active("90001_0/90001_0_0")), Failure.Screen());
        Assert.True(Until(() => Active("UICamera/fightFall"), 30), Failure.Screen());
        Assert.False(Active("UICamera/fightWin"));
        Until(() => false, 0.5);
        Type("UICamera/fightFall/CloseBtn OnClick");   // the defeat panel's close ends the fight
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Active("UICamera/userName"), 30), Failure.Screen());
    }

    // Opens the battlefield menu's other modes and presses one of them.
    static void OpenMorePlay(string mode)
    {
        if (Active("UICamera/NewChongZhiAnchor(Clone)")) Type("UICamera/NewChongZhiAnchor(Clone) CloseUI");
        Until(() => false, 1.1);
        Type("UICamera ShowZhanChang", "UICamera/ZhanChangAnchor(Clone) OpenMorePlayModelPanel");
        Assert.True(Until(() => Active("UICamera/MorePlayModelAnchor(Clone)")), Failure.Screen());
        Type("UICamera/MorePlayModelAnchor(Clone) " + mode);
    }

    // The weekly battle, easy then hard: through the skill screen, the server's monsters fought, to its win panel with the score and the weekly table's reward, which reaches the city.
    // One a day, as its screen shows: a second the same day is refused, so another player fights the hard one.
    [Fact]
    public void E8_AWeeklyBattleIsWonEasyAndHardOneADay()
    {
        foreach (string mode in new[] { "OpenZhouChangEasy", "OpenZhouChangHard" })
        {
            int diff = mode.EndsWith("Easy") ? 1 : 2;
            if (diff == 2)
            {
                OpenMorePlay(mode);
                Assert.True(Until(() => Shows(GameLangrage.GetCharactor("1021"))), Failure.Screen());
                Assert.False(Active("UICamera/ZhouChangAnchor(Clone)"));
                JobsGHTests.EnterAsAnotherPlayer();
            }
            int gold = GameData.GetInstance().Gold;
            OpenMorePlay(mode);
            Assert.True(Until(() => Active("UICamera/ZhouChangAnchor(Clone)")), Failure.Screen());
            Type("UICamera/ZhouChangAnchor(Clone) Fight", "UICamera/SkillAnchor(Clone) Fight");
            Fought(Units(false), Units(true), "UICamera/fightWin");
            Assert.True(Shows(string.Format(GameLangrage.GetCharactor("675"), 100 * diff)), Failure.Screen());
            Assert.Equal((1000 * diff).ToString(), Label("UICamera/fightWin/gold"));   // the weekly table's reward for the difficulty
            BackToCity();
            Assert.Equal(gold + 1000 * diff, GameData.GetInstance().Gold);
        }
    }

    // A rescue: Fight with no friend chosen is refused; a friend (another player, asked and agreed) is chosen and the server's
    // monsters are fought until the rescue's time runs out; the reward reaches the city.
    [Fact]
    public void E7_AFriendIsChosenAndTheRescueFought()
    {
        string first = Game.GetInstance().Pid;
        const string Friends = "UICamera/FriendsAnchor(Clone)", Rescue = "UICamera/CrowdCooperationAnchor(Clone)";
        JobsGHTests.EnterAsAnotherPlayer();
        Type("UICamera/friendsBtn OnClick");
        Assert.True(Until(() => Active(Friends + "/inputLabel")), Failure.Screen());
        Type(Friends + "/inputLabel=" + first, Friends + " SendAddFriend");
        Until(() => false, 1);
        string second = Game.GetInstance().Pid;
        JobsGHTests.EnterAsAnotherPlayer(name);
        Type("UICamera/friendsBtn OnClick");
        Assert.True(Until(() => Active(Friends + "/inputLabel")), Failure.Screen());
        Type(Friends + " ShowAODFirends", Friends + "/aOrDObj AgreeAll");
        Assert.True(Until(() => FriendsData.GetInstance().GetFriendsList().Exists(f => f.id == second)), Failure.Screen());
        JobsGHTests.EnterAsAnotherPlayer(name);
        int parts = ItemData.GetInstance().GetItem(42010002)?.Count ?? 0;
        OpenMorePlay("OpencrowdCooperationEasy");
        Assert.True(Until(() => Active(Rescue)), Failure.Screen());
        Type(Rescue + " Fight");
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("724"))), Failure.Screen());
        Type(Rescue + "/fieldFriendItemsGrid/FieldFriendItem(Clone) Select", Rescue + " Fight");
        Fought(Units(false), Units(true), "UICamera/fightWin");
        BackToCity();
        Assert.Equal(parts + 1, ItemData.GetInstance().GetItem(42010002)?.Count);   // one of each item the rescue screen shows
    }

    // A transport, easy then hard: the trucks drive to the goal on the frame loop while the route's enemies fire at them and are destroyed; the win panel shows the gold for the trucks that arrived (a third of the transport table's each) and the city has it.
    [Fact]
    public void E6_ATransportRunsToItsGoalUnderFireEasyAndHard()
    {
        foreach (var run in new[] { ("OpenGoldEasy", 1000), ("OpenGoldHard", 2000) })   // the transport table's gold
        {
            int gold = GameData.GetInstance().Gold;
            OpenMorePlay(run.Item1);
            Type("UICamera/MorePlayModelAnchor(Clone) TransformFight");
            ArmyData[] enemies = Units(true), trucks = System.Array.ConvertAll(TransformFight.GetInstance().truckList.ToArray(), t => t.GetComponent<ArmyData>());
            Assert.True(Until(() => Active("UICamera/fightWin"), 30), Failure.Screen());
            Assert.Contains(enemies, e => e.isDie);
            Assert.Contains(trucks, t => t.currentHP < t.hp);   // the route's enemies fired at them
            int arrived = TransformFight.GetInstance().truckList.Count(t => t.Reached && !t.IsDie);
            Assert.Equal((run.Item2 * arrived / 3).ToString(), Label("UICamera/fightWin/gold"));
            BackToCity();
            Assert.Equal(gold + run.Item2 * arrived / 3, GameData.GetInstance().Gold);
        }
    }
}
