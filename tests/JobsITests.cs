// Jobs I3-I8 (guild war on the map: attack, garrison, troops, donations, repair, board/records/rank) from the main city, with
// the lines a player types: a guild made through H2's request, signed up (I1) and the map entered (I2). Each test has its own
// stand-in server, so the player's guild takes the war room's first city (C1) and a rival's guild the second.
using System;
using System.Linq;
using CSProtoData;
using StandInHost;
using UnityEngine;
using Xunit;
using C = MessageCmdConstant;

public class JobsITests : MainCityJobs, IDisposable
{
    const string Troops = "UICamera/myTroopAnchor", Building = "UICamera/groupBuildingAnchor", Garrison = Building + "/garrisionAnchorOBJ";
    readonly StandInServer server;
    OtherPlayer mate;

    public JobsITests() : this(new StandInServer()) { }

    JobsITests(StandInServer server) : base(server) { this.server = server; }

    void IDisposable.Dispose()
    {
        Dispose();
        mate?.Dispose();
        server.Dispose();
    }

    static string Text(string id) => GameLangrage.GetCharactor(id);

    static GroupFightData War => GroupFightData.GetInstance();

    // The map's top bar.
    static GroupFightSceneUI Bar => UnityEngine.Object.FindObjectOfType<GroupFightSceneUI>();

    // The player's guild made (H2's request) and signed up (I1), or - where the player must keep a new player's diamonds - made
    // and signed up by a mate and joined by name (H3); then the map (I2), its answer held past the loading bar if asked.
    void EnterWar(bool joinAMatesGuild = false, bool mapAfterTheLoading = false)
    {
        string guild = "War" + name;
        if (joinAMatesGuild)
        {
            mate = new OtherPlayer(server.Url);
            Assert.True(mate.Ask<CreatePartyResponse>(C.C2S_CREATE_PARTY_REQUEST, new CreatePartyRequest { name = guild, shortName = name.Substring(1, 3), icon = "1", note = "note" }).success);
            Assert.True(mate.Ask<GVGEnrollResponse>(C.C2S_GVG_ENROLL_REQUEST, new GVGEnrollRequest()).success);
            const string Group = "UICamera/GroupAnchor(Clone)";
            Type("UICamera ShowJunTuanAchor");
            Assert.True(Until(() => Active(Group + "/CreateObj")), Failure.Screen());
            Type(Group + "/CreateObj ShowGroupList");
            Assert.True(Until(() => Active(Group + "/CreateObj/groupListObj")), Failure.Screen());
            Type(Group + "/CreateObj/groupListObj/inputGroupName=" + guild, Group + "/CreateObj/groupListObj SendResetDirect");
            Until(() => false, 1.1);   // MainScene.CanShowPanel: one panel a second
            Type("UICamera ShowJunTuanAchor");
            Assert.True(Until(() => ArmyGroupData.GetInstance().partyDetailInfo.id != null), Failure.Screen());
        }
        else
        {
            GameServerNetProcess.GetInstance().SendCreatePartyRequest(guild, "1", "note", name.Substring(1, 3), false);
            Assert.True(Until(() => ArmyGroupData.GetInstance().partyDetailInfo.id != null && ArmyGroupData.GetInstance().partyDetailInfo.groupMemeber.Count > 0), Failure.Screen());
            Until(() => false, 1.1);
            Type("UICamera GetGVGInfo");
            Assert.True(Until(() => Active("UICamera/SignAnchor(Clone)")), Failure.Screen());
            Type("UICamera/SignAnchor(Clone) Sign");
            Assert.True(Until(() => Shows(Text("1092"))), Failure.Screen());
        }
        Until(() => false, 1.1);
        Type("UICamera GetGVGInfo");
        if (mapAfterTheLoading)
        {
            Assert.True(Until(() => Application.loadedLevelName == "juntuan"), Failure.Screen());   // the map's requests go at its start
            server.Hold(true);
            Until(() => false, 3);   // the bar's 1.5 s and its 0.5 s hold
            server.Hold(false);
        }
        Assert.True(Until(() => Application.loadedLevelName == "juntuan" && War.OwnGroupBaseinfo != null && Active("GroupFight/groupBaseManger/bigmap_city(Clone)"), 40), Failure.Screen());
    }

    // The troop panel with its rows (one per unit); the first row's troop is put online.
    string OpenTroopsWithOneOnline(bool online = true)
    {
        Type("UICamera ShowMyTroopAnchor");
        Assert.True(Until(() => War.GetTroopArmyInfoList().Count > 0 && Active(Troops + "/armyGrid/" + War.GetTroopArmyInfoList()[0].ID)), Failure.Screen());
        string row = Troops + "/armyGrid/" + War.GetTroopArmyInfoList()[0].ID;
        if (!online) return row;
        if (!War.GetTroopArmyInfoList()[0].online) Type(row + " Online");
        Assert.True(Until(() => Active(Troops + "/onlineArmyGrid/" + War.GetTroopArmyInfoList()[0].ID)), Failure.Screen());
        return row;
    }

    // A tap on the first resource point (P1), then the attack from the troop panel; the server decides the fight on arrival.
    static void TapTheFirstResourcePoint()
    {
        Type("GroupFight/resPointManager/bigmap_res tap");
        Assert.True(Until(() => War.CurrSelectID == "P1" && Label("UICamera/resPointInfoAnchor/hpLabel") == "10000/10000"), Failure.Screen());
    }

    void AttackTheFirstResourcePoint(bool tap = true)
    {
        if (tap) TapTheFirstResourcePoint();
        OpenTroopsWithOneOnline();
        Type(Troops + " Attack");
        Assert.True(Until(() => Shows(Text("1053"))), Failure.Screen());
        Assert.True(Until(() => War.GetBattleInfoList().Count > 0, 15), Failure.Screen());
    }

    [Fact]
    public void I3_TapAResourcePointAttackItAndTheLostBattleIsRecorded()
    {
        EnterWar();
        TapTheFirstResourcePoint();
        OpenTroopsWithOneOnline(online: false);
        Type(Troops + " Attack");
        Assert.True(Until(() => Shows(Text("1032"))), Failure.Screen());   // no troop online yet
        AttackTheFirstResourcePoint(tap: false);
        string tank = "[" + name.Substring(1, 3) + "] " + GameData.GetInstance().NickName;
        Assert.True(Shows(tank), Failure.Screen());   // the march is drawn
        // 10000 hp against the troop's power and the city's attack: lost, the troop is dead.
        Assert.False(War.GetBattleInfoList()[0].win);
        Type("UICamera OpenFightRecordAnchor");
        Assert.True(Until(() => Label("UICamera/fightRecordAnchor/recordAnchor/grid/FightRecordItem(Clone)/fightResPointlabel") == Text("159") + "5001"), Failure.Screen());
        // The point lost the attack's worth of its hp.
        Type("GroupFight/resPointManager/bigmap_res tap");
        int attack = War.GetTroopArmyInfoList()[0].might + 100;
        Assert.True(Until(() => Label("UICamera/resPointInfoAnchor/hpLabel") == (10000 - attack) + "/10000"), Failure.Screen());
        // The march back ends and takes the tank off the map; the next troop's march is drawn again.
        Assert.True(Until(() => !Shows(tank), 5), Failure.Screen());
        Until(() => false, 0.5);   // the server's march ends at the same time
        Type("GroupFight/resPointManager/bigmap_res#2 tap");   // the next march goes to the second point
        Assert.True(Until(() => War.CurrSelectID == "P2"), Failure.Screen());
        OpenTroopsWithOneOnline(online: false);
        string next = War.GetTroopArmyInfoList().First(t => !t.isdead).ID;
        Type(Troops + "/armyGrid/" + next + " Online");
        Assert.True(Until(() => Active(Troops + "/onlineArmyGrid/" + next)), Failure.Screen());
        Type(Troops + " Attack");
        Assert.True(Until(() => Shows(tank), 5), Failure.Screen());
    }

    [Fact]
    public void I4_GarrisonTheCityAndRecallAfterTheCooldown()
    {
        EnterWar();
        OpenTroopsWithOneOnline();
        OpenBuildings();
        Type(Building + "/commandCenterAnchorOBJ Garrison");
        Assert.True(Until(() => Active(Garrison) && Label(Garrison + "/garrisonNumberlabel") == "0/10"), Failure.Screen());
        Type(Garrison + " Garrison", "UICamera/MessageBox2(Clone)/Enter OnClick");
        Assert.True(Until(() => Label(Garrison + "/garrisonNumberlabel") == "1/10" && War.IsGarrsion && Active(Garrison + "/callBackOBJ")), Failure.Screen());
        Until(() => false, 3.5);   // the recall's cooldown (settings.json war.garrisonCdSeconds)
        Type(Garrison + " CallBack");
        Assert.True(Until(() => Label(Garrison + "/garrisonNumberlabel") == "0/10" && !War.IsGarrsion), Failure.Screen());
    }

    [Fact]
    public void I5_ATroopLostInBattleRestsAndFinishesTheRestWithDiamondsWhichTheRowAndTopBarShow()
    {
        EnterWar(joinAMatesGuild: true);
        AttackTheFirstResourcePoint();
        Until(() => false, 4);   // the march back (settings.json war.marchSeconds)
        string row = OpenTroopsWithOneOnline();
        Assert.True(War.GetTroopArmyInfoList()[0].isdead && Active(row + "/restBtnOBJ"), Failure.Screen());
        long gold = GameData.GetInstance().Gold, diamond = GameData.GetInstance().Diamond;
        Type(row + " Rest");
        Assert.True(Until(() => Active(row + "/finishRestBtnOBJ") && GameData.GetInstance().Gold < gold), Failure.Screen());
        Type(row + " FinishRest", "UICamera/MessageBox2(Clone)/Enter OnClick");
        Assert.True(Until(() => !War.GetTroopArmyInfoList()[0].isHealing && GameData.GetInstance().Diamond < diamond && !Active(row + "/finishRestBtnOBJ")), Failure.Screen());
        // The row no longer says it rests, and the top bar shows the diamonds left.
        Assert.True(Until(() => !Shows(Text("970")) && Bar.diomondLabel.text == GameData.GetInstance().Diamond.ToString("N0")), Failure.Screen());
    }

    void OpenBuildings()
    {
        Type("UICamera ShowGroupBuildingAnchor");
        Assert.True(Until(() => Active(Building + "/commandCenterAnchorOBJ")), Failure.Screen());
    }

    [Fact]
    public void I6_DonateToTheFireBuildingWithMetalShownOnTheTopBarThenTooLittleMetalThenDiamonds()
    {
        const string Donate = Building + "/ContributeBuildingAnchorOBJ/contributeAnchor";
        EnterWar(joinAMatesGuild: true);
        Assert.True(Until(() => Bar.metalLabel.text == Common.GetNumberText(1000, true, false)), Failure.Screen());   // the top bar on entry: the war login's
        OpenBuildings();
        Type(Building + "/commandCenterAnchorOBJ Contribute", Building + "/ContributeBuildingAnchorOBJ ContributeFire");
        Assert.True(Until(() => Label(Donate + "/normalContributeMetalNumberLabel") == "600"), Failure.Screen());
        Type(Donate + " NormalContribute");
        Assert.True(Until(() => War.Metal == 400 && Shows(string.Format(Text("1061"), Text("972"), 10))), Failure.Screen());
        Assert.True(Until(() => Bar.metalLabel.text == Common.GetNumberText(400, true, false)), Failure.Screen());   // the top bar too
        Type(Donate + " NormalContribute");
        Assert.True(Until(() => Shows(Text("1038"))), Failure.Screen());
        int diamond = GameData.GetInstance().Diamond;
        Type(Donate + " AdvanceContribute", "UICamera/MessageBox2(Clone)/Enter OnClick");
        Assert.True(Until(() => GameData.GetInstance().Diamond == diamond - 50 && Label(Donate + "/expValueLabel") == "70/100"), Failure.Screen());
    }

    [Fact]
    public void I7_ARivalDamagesTheCityTheDefenceIsRecordedLostAndItIsRepairedWithMetalShownOnTheTopBarThenIsFull()
    {
        const string Repair = Building + "/repireAnchorOBJ";
        using var rival = new OtherPlayer(server.Url);
        Assert.True(rival.Ask<CreatePartyResponse>(C.C2S_CREATE_PARTY_REQUEST, new CreatePartyRequest { name = "Foe" + name, shortName = name.Substring(4, 3), icon = "1", note = "note" }).success);
        Assert.True(rival.Ask<GVGEnrollResponse>(C.C2S_GVG_ENROLL_REQUEST, new GVGEnrollRequest()).success);
        EnterWar();
        // The rival's guild has the first city; it puts its units online and attacks the player's (C2).
        rival.EnterWar();
        foreach (GVGUnitInfo u in rival.AskWar<PlayerDetailResponse>(C.C2S_PLAYER_DETAIL_REQUEST, new PlayerDetailRequest()).units)
            Assert.True(rival.AskWar<GVGSetTeamResponse>(C.C2S_GVG_SET_TEAM_REQUEST, new GVGSetTeamRequest { uid = u.id }).selected);
        Assert.True(rival.AskWar<GVGFightResponse>(C.C2S_GVG_FIGHT_REQUEST, new GVGFightRequest { destPositionId = War.OwnGroupBaseinfo.posID }).success);
        Assert.True(Until(() => War.GetBattleInfoList().Count > 0 && War.OwnGroupBaseinfo.status == 3, 15), Failure.Screen());
        Type("UICamera OpenFightRecordAnchor");   // the player's record of the lost defence shows the fail icon
        Assert.True(Until(() => Active("UICamera/fightRecordAnchor/recordAnchor/grid/FightRecordItem(Clone)/fightFailOBJ")), Failure.Screen());
        // Its detail shows what the player's guild got, nothing; the rival's own shows its win's feat.
        Type("UICamera/fightRecordAnchor/recordAnchor/grid/FightRecordItem(Clone) OnClick");
        const string Detail = "UICamera/fightRecordAnchor/detailRecordAnchor/";
        Assert.True(Until(() => Label(Detail + "jungongLabel") == "0" && Label(Detail + "gloryLabel") == "0" && Label(Detail + "metalLabel") == "0"), Failure.Screen());
        Assert.Equal(50, rival.AskWar<GVGBattleHistoyFullInfoResponse>(C.C2S_GVG_BATTLE_HISTORY_FULL_INFO_REQUEST, new GVGBattleHistoyFullInfoRequest { battleId = War.GetBattleInfoList()[0].battleId }).feat);
        OpenBuildings();
        Type(Building + "/commandCenterAnchorOBJ Repire");
        Assert.True(Until(() => Active(Repair) && Label(Repair + "/durabilityLabel") == "9,650/10,000" && Label(Repair + "/metalLabel") == "40"), Failure.Screen());
        Type(Repair + " Repire");
        Assert.True(Until(() => Label(Repair + "/durabilityLabel") == "10,000/10,000" && War.Metal == 960), Failure.Screen());
        Assert.True(Until(() => Bar.metalLabel.text == Common.GetNumberText(960, true, false)), Failure.Screen());   // the top bar too
        Type(Repair + " Repire");
        Assert.True(Until(() => Shows(Text("1039"))), Failure.Screen());
    }

    [Fact]
    public void I8_TapTheOwnCityPostOnItsBoardReadItsMembersAtHomeAndSeeTheRank()
    {
        EnterWar(mapAfterTheLoading: true);
        Type("GroupFight/groupBaseManger/bigmap_city(Clone) tap");
        Assert.True(Until(() => Active("UICamera/groupInfoAnchor") && Label("UICamera/groupInfoAnchor/hpTextLabel") == "10,000/10,000"), Failure.Screen());
        Type("UICamera/groupInfoAnchor SendMessage", "UICamera/messageBoard/contentInput=We hold the city until dawn", "UICamera/messageBoard SendMsg");
        Assert.True(Until(() => Shows(Text("1088")) && War.GetMessageList().Any(m => m.msg == "We hold the city until dawn")), Failure.Screen());
        Type("GroupFight/groupBaseManger/bigmap_city(Clone) tap");
        Assert.True(Until(() => Active("UICamera/groupInfoAnchor")), Failure.Screen());
        Type("UICamera/groupInfoAnchor GetMemberInfo");
        Assert.True(Until(() => War.gvgGGuildMembersResponse != null && War.gvgGGuildMembersResponse.members.Any(m => m.name == GameData.GetInstance().NickName)), Failure.Screen());
        Assert.True(Until(() => Shows(Text("594") + ":" + Text("691"))), Failure.Screen());   // at home: "normal"
        Type("UICamera SendOpenGroupFightRankMsg");
        Assert.True(Until(() => Label("UICamera/groupFightRankAnchor/grid/GroupFightRankItem(Clone)/groupNameLabel").Contains("War" + name)), Failure.Screen());
    }
}
