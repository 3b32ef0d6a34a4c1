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

    public JobsITests() : this(new StandInServer()) { }

    JobsITests(StandInServer server) : base(server) { this.server = server; }

    void IDisposable.Dispose()
    {
        Dispose();
        server.Dispose();
    }

    static string Text(string id) => GameLangrage.GetCharactor(id);

    static GroupFightData War => GroupFightData.GetInstance();

    void EnterWar()
    {
        GameServerNetProcess.GetInstance().SendCreatePartyRequest("War" + name, "1", "note", name.Substring(1, 3), false);
        Assert.True(Until(() => ArmyGroupData.GetInstance().partyDetailInfo.id != null && ArmyGroupData.GetInstance().partyDetailInfo.groupMemeber.Count > 0), Commands.Show());
        Until(() => false, 1.1);   // MainScene.CanShowPanel: one panel a second
        Type("UICamera GetGVGInfo");
        Assert.True(Until(() => Active("UICamera/SignAnchor(Clone)")), Commands.Show());
        Type("UICamera/SignAnchor(Clone) Sign");
        Assert.True(Until(() => Shows(Text("1092"))), Commands.Show());
        Until(() => false, 1.1);
        Type("UICamera GetGVGInfo");
        Assert.True(Until(() => Application.loadedLevelName == "juntuan" && War.OwnGroupBaseinfo != null && Active("GroupFight/groupBaseManger/bigmap_city(Clone)"), 40), Commands.Show());
    }

    // The troop panel with its rows (one per unit); the first row's troop is put online.
    string OpenTroopsWithOneOnline()
    {
        Type("UICamera ShowMyTroopAnchor");
        Assert.True(Until(() => War.GetTroopArmyInfoList().Count > 0 && Active(Troops + "/armyGrid/" + War.GetTroopArmyInfoList()[0].ID)), Commands.Show());
        string row = Troops + "/armyGrid/" + War.GetTroopArmyInfoList()[0].ID;
        if (!War.GetTroopArmyInfoList()[0].online) Type(row + " Online");
        Assert.True(Until(() => Active(Troops + "/onlineArmyGrid/" + War.GetTroopArmyInfoList()[0].ID)), Commands.Show());
        return row;
    }

    // A tap on the first resource point (P1), then the attack from the troop panel; the server decides the fight on arrival.
    void AttackTheFirstResourcePoint()
    {
        Type("GroupFight/resPointManager/bigmap_res tap");
        Assert.True(Until(() => War.CurrSelectID == "P1" && Active("UICamera/resPointInfoAnchor")), Commands.Show());
        OpenTroopsWithOneOnline();
        Type(Troops + " Attack");
        Assert.True(Until(() => Shows(Text("1053"))), Commands.Show());
        Assert.True(Until(() => War.GetBattleInfoList().Count > 0, 15), Commands.Show());
    }

    [Fact]
    public void I3_TapAResourcePointAttackItAndTheLostBattleIsRecorded()
    {
        EnterWar();
        Type(Troops + " Attack");   // no troop online yet
        Assert.True(Until(() => Shows(Text("1032"))), Commands.Show());
        AttackTheFirstResourcePoint();
        // 10000 hp against the troop's power and the city's attack: lost, the troop is dead.
        Assert.False(War.GetBattleInfoList()[0].win);
        Assert.True(Until(() => Active("UICamera/fightRecordRedPointOBJ")), Commands.Show());
        Type("UICamera OpenFightRecordAnchor");
        Assert.True(Until(() => Label("UICamera/fightRecordAnchor/recordAnchor/grid/FightRecordItem(Clone)/fightResPointlabel") == Text("159") + "5001"), Commands.Show());
    }

    [Fact]
    public void I4_GarrisonTheCityAndRecallAfterTheCooldown()
    {
        EnterWar();
        OpenTroopsWithOneOnline();
        Type("UICamera ShowGroupBuildingAnchor");
        Assert.True(Until(() => Active(Building + "/commandCenterAnchorOBJ")), Commands.Show());
        Type(Building + "/commandCenterAnchorOBJ Garrison");
        Assert.True(Until(() => Active(Garrison) && Label(Garrison + "/garrisonNumberlabel") == "0/10"), Commands.Show());
        Type(Garrison + " Garrison", "UICamera/MessageBox2(Clone)/Enter OnClick");
        Assert.True(Until(() => Label(Garrison + "/garrisonNumberlabel") == "1/10" && War.IsGarrsion && Active(Garrison + "/callBackOBJ")), Commands.Show());
        Until(() => false, 3.5);   // the recall's cooldown (settings.json war.garrisonCdSeconds)
        Type(Garrison + " CallBack");
        Assert.True(Until(() => Label(Garrison + "/garrisonNumberlabel") == "0/10" && !War.IsGarrsion), Commands.Show());
    }

    [Fact]
    public void I5_ATroopLostInBattleRestsAndFinishesTheRestWithDiamonds()
    {
        EnterWar();
        AttackTheFirstResourcePoint();
        Until(() => false, 2.5);   // the march back
        string row = OpenTroopsWithOneOnline();
        Assert.True(War.GetTroopArmyInfoList()[0].isdead && Active(row + "/restBtnOBJ"), Commands.Show());
        long gold = GameData.GetInstance().Gold, diamond = GameData.GetInstance().Diamond;
        Type(row + " Rest");
        Assert.True(Until(() => Active(row + "/finishRestBtnOBJ") && GameData.GetInstance().Gold < gold), Commands.Show());
        Type(row + " FinishRest", "UICamera/MessageBox2(Clone)/Enter OnClick");
        Assert.True(Until(() => !War.GetTroopArmyInfoList()[0].isHealing && GameData.GetInstance().Diamond < diamond && !Active(row + "/finishRestBtnOBJ")), Commands.Show());
    }
}
