// Jobs F (PVP: arena and its side jobs, hall rooms) and I (guild war: sign-up, the war map over the second connection,
// its boards, leaving) from the main city, with the lines a player types. A job that needs a second player gets one
// from OtherPlayer: a guest account on the stand-in's login server and a plain connection to its game server.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using CSProtoData;
using ProtoBuf;
using StandInHost;
using UnityEngine;
using Xunit;
using C = MessageCmdConstant;

public class JobsFITests : MainCityJobs
{
    const string Arena = "UICamera/DuoQiAnchor(Clone)", Hall = "UICamera/PVPCenterAnchor(Clone)";
    readonly StandInServer server;

    public JobsFITests(StandInServer server) : base(server) { this.server = server; }

    static string Text(string id) => GameLangrage.GetCharactor(id);

    void OpenArena()
    {
        Type("UICamera ShowZhanChang");
        Assert.True(Until(() => Active("UICamera/ZhanChangAnchor(Clone)")), Failure.Screen());
        Type("UICamera/ZhanChangAnchor(Clone) OpenJinjiPanel");
        Assert.True(Until(() => Active(Arena)), Failure.Screen());
    }

    // The rival slot showing that player (the server sends the five ranked nearest, best first).
    static string Slot(string rival)
    {
        for (int i = 1; i <= 5; i++)
            if (Label(Arena + "/rivals/rival" + i + "/nameLabel") == rival) return Arena + "/rivals/rival" + i;
        return null;
    }

    // The hall is reached through the lineup question (1373: the PVP lineup is not full); "组队" goes on to the hall.
    void OpenHall()
    {
        Type("UICamera ShowPVPCenterAnchor");
        Assert.True(Until(() => Active("UICamera/MessageBox5(Clone)/Func2Btn")), Failure.Screen());
        Type("UICamera/MessageBox5(Clone)/Func2Btn OnClick");
        Assert.True(Until(() => Active(Hall + "/hallMainRoom")), Failure.Screen());
    }

    [Fact]
    public void F2_TheArenaShowsAttemptsRivalsItsRankOnTheBoardHistoryAndRulesAndRefusesAResetWithNoCooldown()
    {
        string rival;
        using (var other = new OtherPlayer(server.Url))
        {
            rival = other.Ask<ResResponse>(C.C2SGETRESREQUEST, new ResRequest()).nickyName;
            Assert.True(other.Ask<GrabFlagAdversariesResponse>(C.C2SGRABFLAGADVERSARIESREQUEST, new GrabFlagAdversariesRequest()).success);
        }
        OpenArena();
        Assert.Equal("5/5", Label(Arena + "/fightNumberLabel"));
        Type(Arena + " ReflashFighter");
        Assert.True(Until(() => Slot(rival) != null), Failure.Screen());
        // The board's ten rows (computer opponents below the accounts), the rules with a row for each rank reward.
        Assert.True(Until(() => Label(Arena + "/grid/row10/nameLabel") != ""), Failure.Screen());
        Assert.True(Until(() => RankData.GetInstance().GetRank(RankType.DUOQI)?.myRank == DuoQiData.GetInstance().grabFlagAdversariesResponse.currentRank), Failure.Screen());   // the board's "my rank" is the arena's
        DuoQiData.GetInstance().grabFlagBattleHistoryResponse = null;   // the singletons outlive a test
        Type(Arena + " ShowFightList", Arena + " ShowRule");
        Assert.True(Until(() => DuoQiData.GetInstance().grabFlagBattleHistoryResponse != null && Label(Arena + "/ruleGridTrans/DuoQiAwardItem(Clone)/rankLabel") != ""), Failure.Screen());
        Assert.Equal(3, GameObject.Find(Arena + "/ruleGridTrans").transform.childCount);
        // No cooldown runs: the server refuses the reset and the dialog says why.
        Type(Arena + " ResetTime");
        Assert.True(Until(() => Active("UICamera/MessageBox1(Clone)")), Failure.Screen());
    }

    [Fact]
    public void F1_ChallengeARivalOpensTheFlagBattleAndSurrenderGoesBack()
    {
        string rival;
        using (var other = new OtherPlayer(server.Url))
        {
            rival = other.Ask<ResResponse>(C.C2SGETRESREQUEST, new ResRequest()).nickyName;
            other.Ask<GrabFlagAdversariesResponse>(C.C2SGRABFLAGADVERSARIESREQUEST, new GrabFlagAdversariesRequest());
        }
        OpenArena();
        Assert.True(Until(() => Slot(rival) != null), Failure.Screen());
        Type(Slot(rival) + "/fightBtn OnClick");
        Assert.True(Until(() => Application.loadedLevelName == "battle_duizhan", 20), Failure.Screen());
        Assert.Equal(rival, DuoQiData.GetInstance().grabFlagBattleChallengeResponse.enemyName);
        Type("FightLevel SurrenderGame");
        Assert.True(Until(() => Shows(Text("523"))), Failure.Screen());
        Type("UICamera/MessageBox2(Clone)/Enter OnClick");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Active("UICamera/userName"), 20), Failure.Screen());
    }

    // A rival for the arena: another account that has been to the arena (so it has a rank). Its lineup (the PVP team, as its lineup
    // screen sets it) is its soldiers, or with them its tank and a second tank it unlocks with its parts (the factory's request).
    string ArenaRival(bool tanks = false, OtherPlayer other = null)
    {
        using var own = other == null ? new OtherPlayer(server.Url) : null;
        other ??= own;
        string rival = other.Ask<ResResponse>(C.C2SGETRESREQUEST, new ResRequest()).nickyName;
        var units = other.Ask<UnitListResponse>(C.C2SCAMPREQUEST, new UnitListRequest()).units;
        var team = new TeamInfo { id = other.Ask<TeamResponse>(C.C2STEAMREQUEST, new TeamRequest()).teams10.Find(t => t.selected).id, selected = true };
        team.bps.Add(units.Find(u => u.tid == 10001).id);
        if (tanks) team.bps.AddRange(new[] { units.Find(u => u.tid == 10002).id, other.Ask<UnlockUnitResponse>(C.C2SUNLOCKUNITREQUEST, new UnlockUnitRequest { unitId = 10003 }).unitInfo.id });
        Assert.True(other.Ask<TeamSettingResponse>(C.C2STEAMSETTINGREQUEST, new TeamSettingRequest { team = team, type = 2 }).success);
        Assert.True(other.Ask<GrabFlagAdversariesResponse>(C.C2SGRABFLAGADVERSARIESREQUEST, new GrabFlagAdversariesRequest()).success);
        return rival;
    }

    // The rival challenged; after the countdown both sides' groups go for the flags on their own (FindFlag) and fire at what they meet.
    void ChallengeInTheArena(string rival)
    {
        Assert.True(Until(() => Slot(rival) != null), Failure.Screen());
        Type(Slot(rival) + "/fightBtn OnClick");
        Assert.True(Until(() => Application.loadedLevelName == "battle_duizhan", 20), Failure.Screen());
        Assert.True(Until(() => Active("UICamera/uiControlPanel"), 20), Failure.Screen());   // the countdown
        Assert.True(Until(() => !Active("UICamera/uiControlPanel"), 20), Failure.Screen());
        // no one fired in the countdown: the player's six units (five soldiers and a tank) are whole
        Assert.Equal(6, ActorManager.GetInstance().GetActorList().FindAll(u => HurtCalculate.GetInstance().GetHp(u.name) == u.GetComponent<ArmyData>().hp).Count);
    }

    // The rival (its soldiers) beaten: all the groups (the HUD's select-all) go to each flag in turn (a tap on it) till they hold it
    // (or ten seconds pass), meet the rival's soldiers, which come for the flags, and destroy them: a win before the flags drain the
    // rival's score.
    void WinArenaFight(string rival)
    {
        ChallengeInTheArena(rival);
        Type("UICamera SelectAllArmy");
        for (int i = 0; i < 6 && !Active("UICamera/fightWin"); i++)
        {
            Type("FightLevel/Flag" + (i % 3 + 1) + " tap");
            StrongPoint flag = GameObject.Find("FightLevel/Flag" + (i % 3 + 1)).GetComponent<StrongPoint>();
            Until(() => flag.takenType == 1 || Active("UICamera/fightWin"), 10);
        }
        Assert.True(Until(() => Active("UICamera/fightWin"), 20), Failure.Screen());
        Assert.NotEqual("0", Label("FightLevel/emenyScoreLabel"));
    }

    [Fact]
    public void F1_TheRivalsSoldiersComeForTheFlagsAndFallToAWinByTaps()
    {
        string rival = ArenaRival();
        OpenArena();
        WinArenaFight(rival);
        var over = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse;
        Assert.True(over.win && over.currentRank < over.orginalRank && over.remainChallengeTimes == 4);
        Until(() => false, 2.5);   // the score loop stops with the result: no second end request, which the server refuses
        Assert.False(Active("UICamera/MessageBox1(Clone)"), Failure.Screen());
    }

    [Fact]
    public void F1_TheRivalsTanksTakeAFlagAndDestroyTheIdleChallengersUnitsToALoss()
    {
        string rival = ArenaRival(tanks: true);
        OpenArena();
        ChallengeInTheArena(rival);
        bool flag = false;   // the rival held a flag on the way
        Assert.True(Until(() => (flag |= Active("FightLevel/emenyFlagSprites1")) && Active("UICamera/fightFall"), 20), Failure.Screen());
        Assert.Empty(ActorManager.GetInstance().GetActorList());
        var over = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse;
        Assert.True(!over.win && over.currentRank == over.orginalRank && !Active("UICamera/fightWin"));
    }

    [Fact]
    public void F2_TwoWinsShowInTheHistoryAndOpenTheFirstScoreChest()
    {
        using var other = new OtherPlayer(server.Url);
        string rival = ArenaRival(other: other);
        OpenArena();
        WinArenaFight(rival);
        Type("UICamera Close");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Active("UICamera/userName"), 20), Failure.Screen());
        Until(() => false, 1.1);
        OpenArena();
        Assert.Equal("4/5", Label(Arena + "/fightNumberLabel"));
        // The wait after a fight is bought off; a second win brings the score (ten a win) to the first chest's twenty.
        Type(Arena + " ResetTime");
        Assert.True(Until(() => DuoQiData.GetInstance().NextFightTime == 0), Failure.Screen());
        WinArenaFight(rival);
        Type("UICamera Close");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Active("UICamera/userName"), 20), Failure.Screen());
        Until(() => false, 1.1);
        OpenArena();
        Type(Arena + " ShowFightList");
        Assert.True(Until(() => Label(Arena + "/fightlistGridTrans/DuoQiFightResItem(Clone)/nameLabel") == rival), Failure.Screen());
        // The chests' open buttons are named after their ids (DuoQiUI.UpdateFightedContainer): the first (20) opens, the second (50) not.
        Assert.True(Active(Arena + "/chests/1") && !Active(Arena + "/chests/2"), Failure.Screen());
        Type(Arena + "/chests/1 OnClick");
        Assert.True(Until(() => !Active(Arena + "/chests/1") && Active("UICamera/getAwardAnchor")), Failure.Screen());
        // Both challenges are in the defender's history too: the rank lost, then the one it kept.
        var lost = other.Ask<GrabFlagBattleHistoryResponse>(C.C2SGRABFLAGBATTLEHISTORYREQUEST, new GrabFlagBattleHistoryRequest()).histories;
        Assert.Equal(new[] { -1, -1 }, lost.Where(h => h.adversaryName == GameData.GetInstance().NickName).Select(h => h.battleResult));
    }

    void OpenZhenBa()
    {
        Type("UICamera ShowZhenBaAnchor");
        Assert.True(Until(() => Active("UICamera/ZhenBaAnchor(Clone)")), Failure.Screen());
        Until(() => false, 1.1);   // MainScene.CanShowPanel: one panel a second
    }

    void OpenSingleChallenge()
    {
        OpenZhenBa();
        Type("UICamera/ZhenBaAnchor(Clone) OpenSingleModel");
        Assert.True(Until(() => Active("UICamera/SingleChallengeAnchor(Clone)")), Failure.Screen());
        Until(() => false, 1.1);
        Type("UICamera/SingleChallengeAnchor(Clone) OpenPVPPanel");
        Assert.True(Until(() => Shows(Text("1373"))), Failure.Screen());   // the lineup is not full: fight anyway
        Type("UICamera/MessageBox5(Clone)/Func2Btn OnClick");
        Assert.True(Until(() => Active("UICamera/PVPAnchor(Clone)/pipeiBtn")), Failure.Screen());
    }

    [Fact]
    public void F3_SingleChallengeStartsMatchingAndCancels()
    {
        OpenSingleChallenge();
        Type("UICamera/PVPAnchor(Clone) StartPiPei");
        Assert.True(Until(() => Active("UICamera/PVPAnchor(Clone)/cancelPipeiBtn") && Label("UICamera/PVPAnchor(Clone)/timeLabel") != ""), Failure.Screen());
        Type("UICamera/PVPAnchor(Clone) EndPiPei");
        Assert.True(Until(() => Active("UICamera/PVPAnchor(Clone)/pipeiBtn")), Failure.Screen());
    }

    // Both loaded, the rival's tank comes on the field in the north, the player's heavy tank and soldiers from the HUD in the south,
    // out of each other's sight. The rival's orders and shots go through the battle server, as the player's moves. Taps: all groups,
    // then the middle flag, which they take; the rival's fire destroys one of the soldiers; a tap on the rival's tank (an attack
    // order): the groups close in on it and fire until the rival has no unit left.
    void FightTheRivalsTank(OtherPlayer other, string rivalPid)
    {
        string tank = other.Ask<UnitListResponse>(C.C2SCAMPREQUEST, new UnitListRequest()).units.Find(u => u.tid == 10002).id;
        Assert.True(Until(() => other.BattleGot(PVPMessageCmd.ON_BATTLE_START_NOTIFY)), Failure.Screen());   // both loaded
        other.Battle(PVPMessageCmd.ON_C2B_CREATE_ARMY, new C2BCreateArmy { uid = tank, bornPlace = 2 });
        string foe = "10002/" + rivalPid + "_10002_0", mine = "ActorGroup/10002/" + Game.GetInstance().Pid + "_10002_0";
        string soldiers = "ActorGroup/10001/" + Game.GetInstance().Pid + "_10001_";
        Assert.True(Until(() => GameObject.Find(foe) != null), Failure.Screen());
        Type("FightLevel ShowTankHeavy", "FightLevel/THGrid/10002 OnClick", "FightLevel ShowSolider", "FightLevel/SGrid/10001 OnClick");
        Assert.True(Until(() => GameObject.Find(mine) != null && GameObject.Find(soldiers + "4") != null), Failure.Screen());
        ArmyData me = GameObject.Find(mine).GetComponent<ArmyData>(), them = GameObject.Find(foe).GetComponent<ArmyData>();
        // The rival's tank goes further north by the rival's order, out of the groups' reach at the flag.
        other.Battle((PVPMessageCmd)C.C2S_BATTLE_ACTION, new BattleActionRequest { pid = rivalPid, armyOperate = new ArmyOperate { operate = 1, armyID = them.name,
            serverID = them.serverID, pos = new V3 { x = them.transform.position.x, z = them.transform.position.z }, targetPos = new V3 { x = 1, z = 45 }, needMove = true } });
        // A hit takes hit points; one by the player's tank, which the rival's client saw too, counts only from the player's.
        other.Battle(PVPMessageCmd.ON_C2B_DAMAGE, new C2BDamage { attackGoId = me.name, hurtGoId = them.name, damage = -100 });
        other.Battle(PVPMessageCmd.ON_C2B_DAMAGE, new C2BDamage { attackGoId = rivalPid + "_10002_0", hurtGoId = me.name, damage = -100 });
        Assert.True(Until(() => HurtCalculate.GetInstance().GetHp(me.name) == me.hp - 100), Failure.Screen());
        Assert.Equal(them.hp, HurtCalculate.GetInstance().GetHp(them.name));
        Type("UICamera SelectAllArmy", "FightLevel/Flag2 tap");
        Assert.True(Until(() => Active("FightLevel/actorFlagSprites1"), 20), Failure.Screen());
        ArmyData soldier = GameObject.Find(soldiers + "0").GetComponent<ArmyData>();
        other.Battle(PVPMessageCmd.ON_C2B_DAMAGE, new C2BDamage { attackGoId = them.name, hurtGoId = soldier.name, damage = -soldier.hp });
        Assert.True(Until(() => soldier.IsDie()), Failure.Screen());
        Assert.True(Until(() => them.transform.position.z > 44), Failure.Screen());
        Type("UICamera SelectAllArmy", foe + " tap");
        Assert.True(Until(() => them.IsDie(), 30), Failure.Screen());
    }

    [Fact]
    public void F3_TwoPlayersMatchedFightByTapsUntilOneHasNoUnitLeftAndEachSeesItsResult()
    {
        using var other = new OtherPlayer(server.Url);
        var res = other.Ask<ResResponse>(C.C2SGETRESREQUEST, new ResRequest());
        OpenSingleChallenge();
        Type("UICamera/PVPAnchor(Clone) StartPiPei");   // the first in the queue: the first side, in the south
        Assert.True(Until(() => Active("UICamera/PVPAnchor(Clone)/cancelPipeiBtn")), Failure.Screen());
        Assert.True(other.Ask<MatchResponse>(C.C2S_MATCH_REQUEST, new MatchRequest { type = 0, difficult = 0 }).success);
        other.JoinBattle(other.Read<MatchSuccessNotify>(C.S2CMATCHSUCCESSNOTIFY));
        Assert.True(Until(() => Application.loadedLevelName == "duoqi01", 30), Failure.Screen());
        Assert.True(Until(() => Label("FightLevel/emenyNameLbale") == res.nickyName && Label("FightLevel/playerNameLabel") == GameData.GetInstance().NickName), Failure.Screen());
        FightTheRivalsTank(other, other.Pid);
        Assert.False(other.Read<BattleEndNotify>(C.S2CBATTLEENDNOTIFY).resultInfo.win);
        Assert.True(Until(() => Active("FightLevel/fightWin")), Failure.Screen());
        // The challenge used one of the day's three its screen shows.
        Type("UICamera Close");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Active("UICamera/userName"), 20), Failure.Screen());
        Until(() => false, 1.1);
        OpenZhenBa();
        Type("UICamera/ZhenBaAnchor(Clone) OpenSingleModel");
        Assert.True(Until(() => Label("UICamera/SingleChallengeAnchor(Clone)/fightCountLabel") == string.Format(Text("1362"), 2, 3)), Failure.Screen());
    }

    void OpenLadder()
    {
        OpenZhenBa();
        Type("UICamera/ZhenBaAnchor(Clone) OpenTianTiModel");
        Assert.True(Until(() => Active("UICamera/TianTiAnchor(Clone)/mainPanel") && !Active("UICamera/TianTiAnchor(Clone)/historyPanel")), Failure.Screen());
        Assert.Equal(string.Format(Text("675"), GameData.GetInstance().TianTiPoint), Label("UICamera/TianTiAnchor(Clone)/pointLabel"));
    }

    [Fact]
    public void F4_ALadderMatchWonByTapsMovesTheScoreAndShowsInTheHistory()
    {
        using var other = new OtherPlayer(server.Url);
        var res = other.Ask<ResResponse>(C.C2SGETRESREQUEST, new ResRequest());
        string rival = res.nickyName;
        OpenLadder();
        int score = GameData.GetInstance().TianTiPoint;
        Type("UICamera/TianTiAnchor(Clone) Fight");
        Assert.True(Until(() => Shows(Text("1373"))), Failure.Screen());   // the lineup is not full: fight anyway
        Type("UICamera/MessageBox5(Clone)/Func2Btn OnClick");
        Assert.True(Until(() => Active("UICamera/PVPAnchor(Clone)/pipeiBtn")), Failure.Screen());
        Type("UICamera/PVPAnchor(Clone) StartPiPei");
        Assert.True(Until(() => Active("UICamera/PVPAnchor(Clone)/cancelPipeiBtn")), Failure.Screen());
        Assert.True(other.Ask<MatchResponse>(C.C2S_MATCH_REQUEST, new MatchRequest { type = 1, difficult = 0 }).success);
        other.JoinBattle(other.Read<MatchSuccessNotify>(C.S2CMATCHSUCCESSNOTIFY));
        Assert.True(Until(() => Application.loadedLevelName == "duoqi01", 30), Failure.Screen());
        FightTheRivalsTank(other, other.Pid);
        Assert.Contains(other.Read<LadderBattleOverNotify>(C.S2C_LADDER_BATTLE_OVER_NOTIFY).players, x => !x.win && x.name == rival);
        Assert.True(Until(() => Active("FightLevel/tiantiFightWinPanel")), Failure.Screen());
        Assert.Equal(score + 20, GameData.GetInstance().TianTiPoint);
        Type("FightLevel/tiantiFightWinPanel Close");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Active("UICamera/userName"), 20), Failure.Screen());
        Until(() => false, 1.1);
        OpenLadder();
        Type("UICamera/TianTiAnchor(Clone) OpenHistoryPanel");
        Assert.True(Until(() => Active("UICamera/TianTiAnchor(Clone)/historyGrid/TianTiResItem(Clone)")), Failure.Screen());
    }

    void OpenBeachHead()
    {
        OpenZhenBa();
        Type("UICamera/ZhenBaAnchor(Clone) OpenCrowdModel");
        Assert.True(Until(() => Active("UICamera/PVPCrwodModelAnchor(Clone)")), Failure.Screen());
        Until(() => false, 1.1);
        Type("UICamera/PVPCrwodModelAnchor(Clone) OpenBeachHeadEasy");
        Assert.True(Until(() => Active("UICamera/BeachHeadAnchor(Clone)/items")), Failure.Screen());
        Until(() => false, 1.1);
    }

    void StartBeachHead(bool open = true)
    {
        PVPData.GetInstance().multiDefenceBattleOverNotify = null;   // the singletons outlive a test
        if (open) OpenBeachHead();
        Type("UICamera/BeachHeadAnchor(Clone) Fight");
        Assert.True(Until(() => Shows(Text("1373"))), Failure.Screen());   // the lineup is not full: fight anyway
        Type("UICamera/MessageBox5(Clone)/Func2Btn OnClick");
        Assert.True(Until(() => Active("UICamera/PVPBeachHeadAnchor(Clone)/pipeiBtn")), Failure.Screen());
        Type("UICamera/PVPBeachHeadAnchor(Clone) StartPiPei");
        Assert.True(Until(() => Application.loadedLevelName == "PVP_dazuozhan", 30), Failure.Screen());
    }

    [Fact]
    public void F5_ABeachHeadWithNoUnitBuiltIsLostWhenTheWaveTakesTheFlagAndABuildPointIsBought()
    {
        // The exchange panel: the first unit unlocks at no points (the server's reply), the second needs 100.
        const string Exchange = "UICamera/BeachHeadAnchor(Clone)/exchangeContainer/";
        OpenBeachHead();
        Type("UICamera/BeachHeadAnchor(Clone) ShowExchangePanel", Exchange + "unit1 unLock");
        Assert.True(Until(() => BeachHeadData.GetInstance().exchangedUnitIDList.Contains(10001)), Failure.Screen());
        Assert.Equal(Text("458"), Label(Exchange + "unit1/scoreLabel"));
        Assert.True(!Active(Exchange + "unit2/unlockBtn") && Label(Exchange + "unit2/scoreLabel") == string.Format(Text("738"), 100), Failure.Screen());
        Type("UICamera/BeachHeadAnchor(Clone)/UnShowExchangePanelBtn OnClick");
        Assert.False(Active(Exchange + "unit1"), Failure.Screen());
        StartBeachHead(open: false);
        // Ten build points for the diamond the box asks.
        int diamonds = GameData.GetInstance().Diamond, points = PVPBeachHead.GetInstance().PlayerPoint;
        Type("UICamera BuyPoint");
        Assert.True(Until(() => Shows(string.Format(Text("748"), 1, 10))), Failure.Screen());
        Type("UICamera/MessageBox2(Clone)/Enter OnClick");
        Assert.True(Until(() => GameData.GetInstance().Diamond == diamonds - 1 && PVPBeachHead.GetInstance().PlayerPoint >= points + 10), Failure.Screen());
        // No unit built: the first wave walks onto the flag and takes it; the run is lost, with no enemy destroyed, no points.
        Assert.True(Until(() => PVPData.GetInstance().multiDefenceBattleOverNotify != null, 40), Failure.Screen());
        Assert.False(PVPData.GetInstance().multiDefenceBattleOverNotify.win);
        Assert.Equal(0, PVPData.GetInstance().multiDefenceBattleOverNotify.players[0].recvScore);
        Assert.True(Until(() => Active("UICamera/fightFall")), Failure.Screen());
    }

    [Fact]
    public void F5_TheHeavyTanksSentToTheFlagDestroyTheFirstWaveWholeAndItsKillsAreCountedInTheRunsPoints()
    {
        StartBeachHead();
        // A new account's one card (its soldiers are too few, PVPBeachHead.CreateArmyProtrait): the heavy tank, sent to the flag.
        string mine = "ActorGroup/10002/" + Game.GetInstance().Pid + "_10002_0";
        Assert.True(Until(() => Active("UICamera/THGrid/10002")), Failure.Screen());
        Type("UICamera ShowTankHeavy", "UICamera/THGrid/10002 OnClick");
        Assert.True(Until(() => Active(mine)), Failure.Screen());
        // The easy beach head's first wave, one of each monster, comes from the north; the player's tanks meet it and destroy it whole,
        // a point a unit on the HUD.
        Assert.True(Until(() => Active("90001/npc_90001_1_0") && Active("90002/npc_90002_1_0"), 20), Failure.Screen());
        ArmyData[] wave = new[] { "90001", "90002" }.SelectMany(g => GameObject.Find(g).transform.Cast<Transform>()).Select(t => t.GetComponent<ArmyData>()).ToArray();
        Type("UICamera SelectAllArmy", "FightLevel/Flag1 tap");
        // When the tank falls (one unit of the player's on the field at a time, 741), another is built and sent to the flag.
        ArmyData Mine() => GameObject.Find(mine)?.GetComponent<ArmyData>();
        bool Defend(Func<bool> done, double seconds) => Until(() =>
        {
            if (Mine() == null || Mine().isDie)
            {
                Type("UICamera ShowTankHeavy", "UICamera/THGrid/10002 OnClick");
                if (Until(() => Mine() != null && !Mine().isDie, 2)) Type("UICamera SelectAllArmy", "FightLevel/Flag1 tap");
            }
            return done();
        }, seconds);
        Assert.True(Defend(() => wave.All(x => x.isDie), 40), Failure.Screen());
        Assert.True(Until(() => Label("UICamera/firstPlayerScoreLabel") == wave.Length.ToString(), 2), Failure.Screen());
        Assert.True(Defend(() => PVPData.GetInstance().multiDefenceBattleOverNotify != null, 40), Failure.Screen());
        Assert.True(PVPData.GetInstance().multiDefenceBattleOverNotify.players[0].recvScore >= wave.Length);
        // A won run's row shows its reward, not the no-reward hint.
        if (PVPData.GetInstance().multiDefenceBattleOverNotify.win) Assert.True(Until(() => Active("UICamera/fightWin") && !Shows(Text("747"))), Failure.Screen());
    }

    // The owner kicks a member out: the slot empties. The hall opened again while in the room (its room check is sent at most every 30 s) shows the room.
    [Fact]
    public void F6_CreateARoomKickAMemberStartAloneIsRefusedReopenTheHallThenLeave()
    {
        using var other = new OtherPlayer(server.Url);
        string guest = other.Ask<ResResponse>(C.C2SGETRESREQUEST, new ResRequest()).nickyName, slot = Hall + "/hallInTheRoom/memberGrid/member";
        OpenHall();
        DateTime opened = DateTime.Now;
        Type(Hall + " OnCreateRoom");
        Assert.True(Until(() => Label(slot + "1/iconObject/nameLabel") == GameData.GetInstance().NickName), Failure.Screen());
        Assert.True(other.Ask<EnterRoomResponse>(C.C2S_ENTER_ROOM_REQUEST, new EnterRoomRequest { roomId = PVPCenterData.GetInstance().myRoom.roomId }).success);
        Assert.True(Until(() => Label(slot + "2/iconObject/nameLabel") == guest), Failure.Screen());
        Type(slot + "2 OnKick");
        Assert.True(Until(() => !Active(slot + "2/iconObject")), Failure.Screen());
        Type(Hall + " StartGame");
        Assert.True(Until(() => Shows(Text("1474"))), Failure.Screen());
        Until(() => false, 10);   // PVPCenterUI.OnCreateRoom: one create in ten seconds
        Type(Hall + " OnCreateRoom");
        Assert.True(Until(() => Shows(Text("1473"))), Failure.Screen());   // already in a room
        Type("UICamera Back");
        Assert.True(Until(() => !Active(Hall)), Failure.Screen());
        Until(() => false, 31 - (DateTime.Now - opened).TotalSeconds);
        Type("UICamera ShowPVPCenterAnchor");
        // The room check's answer, after the room list's, shows the room in a later second than the hall (MainScene.CanShowPanel: a panel a second).
        while (DateTime.Now.Ticks / 10000000 <= Game.GetInstance().time) System.Threading.Thread.Sleep(1);   // the hall opens in the last frame's second
        Type("UICamera/MessageBox5(Clone)/Func2Btn OnClick");
        Assert.True(Until(() => Active(Hall + "/hallInTheRoom") && !Active(Hall + "/hallMainRoom")), Failure.Screen());
        Type(Hall + " OnExitRoom");
        Assert.True(Until(() => Active(Hall + "/hallMainRoom") && PVPCenterData.GetInstance().myRoom == null), Failure.Screen());
    }

    [Fact]
    public void F6_EnterAnotherPlayersRoomWithItsPasswordAndItsBattleStarts()
    {
        using var other = new OtherPlayer(server.Url);
        string owner = other.Ask<ResResponse>(C.C2SGETRESREQUEST, new ResRequest()).nickyName;
        Assert.True(other.Ask<CreateRoomResponse>(C.C2S_CREATE_ROOM_REQUEST, new CreateRoomRequest { type = 2, diff = 1 }).success);
        Assert.True(other.Ask<SetRoomPasswordResponse>(C.C2S_ROOM_PASSWORD_REQUEST, new SetRoomPasswordRequest { password = "abc" }).success);
        OpenHall();
        Assert.True(Until(() => Active(Hall + "/hallMainRoom/grid/0")), Failure.Screen());
        Type(Hall + "/hallMainRoom/grid/0 OnApplyFor", Hall + "/pwdInput=abd", Hall + " SetPwdEnterRoom");
        Assert.True(Until(() => Shows(Text("1463"))), Failure.Screen());
        Type(Hall + "/pwdInput=abc", Hall + " SetPwdEnterRoom");
        Assert.True(Until(() => Label(Hall + "/hallInTheRoom/memberGrid/member2/iconObject/nameLabel") == GameData.GetInstance().NickName), Failure.Screen());
        Assert.Equal(owner, Label(Hall + "/hallInTheRoom/memberGrid/member1/iconObject/nameLabel"));
        // The owner starts: both go to the beach head's battle, which starts when both have loaded.
        var start = other.Ask<MultiPlayerBattleResponse>(C.C2S_MULTI_PLAYER_BATTLE_REQUEST, new MultiPlayerBattleRequest());
        other.JoinBattle(new MatchSuccessNotify { ip = start.ip, port = start.port, conv = (uint)start.type, token = start.token });
        Assert.True(Until(() => Application.loadedLevelName == "PVP_dazuozhan", 30), Failure.Screen());
        Assert.True(Until(() => other.BattleGot(PVPMessageCmd.ON_BATTLE_START_NOTIFY)), Failure.Screen());
    }

    // The guild the war jobs need, made through the guild job's own request (H2); then the member list is in.
    void MakeGuild()
    {
        GameServerNetProcess.GetInstance().SendCreatePartyRequest("War" + name, "1", "note", name.Substring(1, 3), false);
        Assert.True(Until(() => ArmyGroupData.GetInstance().partyDetailInfo.id != null && ArmyGroupData.GetInstance().partyDetailInfo.groupMemeber.Count > 0), Failure.Screen());
        Until(() => false, 1.1);   // MainScene.CanShowPanel: one panel a second
    }

    void SignUp()
    {
        Type("UICamera GetGVGInfo");
        Assert.True(Until(() => Label("UICamera/SignAnchor(Clone)/groupNameValueLabel").Contains("War" + name)), Failure.Screen());
        Type("UICamera/SignAnchor(Clone) Sign");
        Assert.True(Until(() => Shows(Text("1092")) && !Active("UICamera/SignAnchor(Clone)")), Failure.Screen());
        Until(() => false, 1.1);
    }

    [Fact]
    public void I1_TheLeaderSignsTheGuildUpForTheWar()
    {
        Type("UICamera GetGVGInfo");
        Assert.True(Until(() => Shows(Text("1035"))), Failure.Screen());   // no guild yet
        Until(() => false, 1.1);
        MakeGuild();
        SignUp();
    }

    [Fact]
    public void I2_I8_I9_EnterTheWarMapReadItsBoardsAndLeave()
    {
        MakeGuild();
        SignUp();
        Type("UICamera GetGVGInfo");
        Assert.True(Until(() => Application.loadedLevelName == "juntuan" && GroupFightData.GetInstance().OwnGroupBaseinfo != null, 40), Failure.Screen());
        Assert.True(Until(() => Label("GroupTitleAnchor/GroupTitle(Clone)/label").Contains("War" + name)), Failure.Screen());
        Type("UICamera SendOpenGroupFightRankMsg");
        Assert.True(Until(() => Active("UICamera/groupFightRankAnchor/grid")), Failure.Screen());
        Type("UICamera OpenMessageBoardAnchor");
        Assert.True(Until(() => Active("UICamera/messageBoardAnchor/grid")), Failure.Screen());
        Type("UICamera OpenFightRecordAnchor");
        Assert.True(Until(() => Active("UICamera/fightRecordAnchor/recordAnchor")), Failure.Screen());
        // A tap on the own city (the engine's touch ray) opens its info panel; from there a message to the guild.
        MainUI.GetInstance().groupFightSceneUI.OpenGroupInfoAnchor(GroupFightData.GetInstance().OwnGroupBaseinfo.ID);
        Type("UICamera/groupInfoAnchor SendMessage", "UICamera/messageBoard/contentInput=too short", "UICamera/messageBoard SendMsg");
        Assert.True(Until(() => Shows(string.Format(Text("1042"), 10))), Failure.Screen());
        Type("UICamera/messageBoard/contentInput=We hold the city until dawn", "UICamera/messageBoard SendMsg");
        Assert.True(Until(() => Shows(Text("1088"))), Failure.Screen());
        Type("UICamera Close");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Active("UICamera/userName"), 20), Failure.Screen());
    }
}

// A second player on the stand-in server: a guest login over HTTP, then the game connection's frames
// (varint length, the command id as a big-endian short, the protobuf body; replies carry the id negated).
sealed class OtherPlayer : IDisposable
{
    readonly TcpClient tcp;
    readonly NetworkStream stream;
    TcpClient battle, war;
    string pid;
    public string Pid => pid;

    public OtherPlayer(string url)
    {
        using var http = new HttpClient();
        string Post(string path) => http.PostAsync(url + path, new StringContent(string.Empty)).Result.Content.ReadAsStringAsync().Result;
        string loginId = JsonDocument.Parse(Post("/ocean/login.pf")).RootElement.GetProperty("loginId").GetString();
        string[] address = JsonDocument.Parse(Post("/ocean/serverlist.pf")).RootElement.GetProperty("totalList")[0].GetProperty("address").GetString().Split(':');
        tcp = new TcpClient(address[0], int.Parse(address[1])) { ReceiveTimeout = 30000 };
        stream = tcp.GetStream();
        pid = Ask<CreatePlayerResponse>(C.CCREATEPLAYER, new CreatePlayerRequest { loginid = loginId }).pid;
        Assert.NotNull(pid);
    }

    // The guild-war connection of a signed-up guild's member: the address and token of the war info, then its login.
    public void EnterWar()
    {
        var info = Ask<GVGInfoResponse>(C.C2S_GVG_INFO_REQUEST, new GVGInfoRequest());
        war = new TcpClient(info.ip, info.port);
        Assert.True(AskWar<GVGLoginResponse>(C.C2S_GVG_LOGIN_REQUEST, new GVGLoginRequest { pid = pid, token = info.token }).success);
    }

    public T AskWar<T>(C cmd, object request)
    {
        Send(war.GetStream(), (short)cmd, request);
        return Read<T>(war.GetStream(), cmd);
    }

    public T Ask<T>(C cmd, object request)
    {
        Send(stream, (short)cmd, request);
        return Read<T>(stream, cmd);
    }

    public T Read<T>(C cmd) => Read<T>(stream, cmd);

    // The battle connection of a match: the greeting (command 0, conv and token), the confirmation and a finished loading.
    public void JoinBattle(MatchSuccessNotify match)
    {
        battle = new TcpClient(match.ip, match.port) { ReceiveTimeout = 30000 };
        var greeting = new MemoryStream();
        greeting.Write(new[] { (byte)(match.conv >> 24), (byte)(match.conv >> 16), (byte)(match.conv >> 8), (byte)match.conv });
        greeting.Write(System.Text.Encoding.UTF8.GetBytes(match.token));
        Frame(battle.GetStream(), 0, greeting.ToArray());
        Send(battle.GetStream(), (short)C.C2S_MATCH_BATTLE_CONFIRM, new MatchBattleConfirmRequest());
        Send(battle.GetStream(), (short)C.C2S_MATCH_BATTLE_LOADING, new MatchBattleLoadingRequest { progress = 100 });
    }

    // Whether the battle connection brought that message (reads what has come, without waiting: the player's frames go on).
    public bool BattleGot(PVPMessageCmd cmd)
    {
        while (battle.Available > 0)
        {
            int length = 0;
            for (int shift = 0, b = 0x80; (b & 0x80) != 0; shift += 7) length |= ((b = battle.GetStream().ReadByte()) & 0x7f) << shift;
            var data = new byte[length];
            for (int read = 0; read < length;) read += battle.GetStream().Read(data, read, length - read);
            if ((short)(data[0] << 8 | data[1]) == -(short)cmd) return true;
        }
        return false;
    }

    public void Battle(PVPMessageCmd cmd, object message) => Send(battle.GetStream(), (short)cmd, message);

    static void Send(Stream to, short cmd, object request)
    {
        var body = new MemoryStream();
        Serializer.NonGeneric.Serialize(body, request);
        Frame(to, cmd, body.ToArray());
    }

    static void Frame(Stream to, short cmd, byte[] body)
    {
        var frame = new MemoryStream();
        for (uint n = (uint)body.Length + 2; ; n >>= 7)
        {
            frame.WriteByte((byte)(n >= 0x80 ? n | 0x80 : n));
            if (n < 0x80) break;
        }
        frame.WriteByte((byte)(cmd >> 8));
        frame.WriteByte((byte)cmd);
        frame.Write(body);
        frame.WriteTo(to);
    }

    static T Read<T>(Stream from, C cmd)
    {
        while (true)
        {
            int length = 0;
            for (int shift = 0, b = 0x80; (b & 0x80) != 0; shift += 7) length |= ((b = from.ReadByte()) & 0x7f) << shift;
            var data = new byte[length];
            for (int read = 0; read < length;) read += from.Read(data, read, length - read);
            if ((short)(data[0] << 8 | data[1]) == -(short)cmd) return Serializer.Deserialize<T>(new MemoryStream(data, 2, length - 2));
        }
    }

    public void Dispose()
    {
        battle?.Dispose();
        war?.Dispose();
        tcp.Dispose();
    }
}
