/*
 * Drives the army screens from the main city: unlocking, resting, levelling, promotion, equipment,
 * reclaiming, the PVP lineup and skills. OpenUnit, LevelUp and Unlock are the UI paths the tests
 * share. Unit looks the camp's unit up afresh each time, so polled conditions see the server's
 * answers. Before a panel opens, the tests wait 1.1 through Until with a condition that never
 * holds, because the city opens one panel a second.
 */
using Xunit;

// Jobs D1-D8 (army: unlock, rest, level up, promote, equipment, reclaim, PVP lineup, skills) from the main city.
public class JobsDTests : MainCityJobs
{
    public JobsDTests(StandInServer server) : base(server) { }

    /// <summary>
    /// Reads unitList on each call and returns null while no unit has the tid, which Unlock polls
    /// for 10003.
    /// </summary>
    static Unit Unit(int tid) => CampData.GetInstance().unitList.Find(u => u.tid == tid);

    // Barracks, then the unit's card: the unit screen opens on it.
    static void OpenUnit(int tid)
    {
        Until(() => false, 1.1);   // the city opens one panel a second
        Type("UICamera ShowCamp");
        // Clicking the tid-named card is expected to open armyUpgradeAnchor for that unit.
        Assert.True(Until(() => Active("UICamera/campAnchor/grid/" + tid)), Failure.Screen());
        Type("UICamera/campAnchor/grid/" + tid + " OnClick");
        Assert.True(Until(() => Active("UICamera/armyUpgradeAnchor")), Failure.Screen());
    }

    /// <summary>
    /// tid defaults to 10001. The gold upgrade is expected to reach level 2, so this fits only a
    /// unit still at level 1.
    /// </summary>
    static void LevelUp(int tid = 10001)
    {
        Type("UICamera/armyUpgradeAnchor OpenUpgradeAnchor", "UICamera/armyUpgradeAnchor/upgradeAnchor UpgradeLevelGold");
        Assert.True(Until(() => Unit(tid).level == 2), Failure.Screen());
    }

    // Factory, the locked unit's card, then Unlock on its panel.
    static void Unlock()
    {
        Type("UICamera ShowFactory");
        // 10003 is the locked card in the factory grid; Unlock on its panel is expected to add it
        // to unitList.
        Assert.True(Until(() => Active("UICamera/UnLockAnchor(Clone)/grid/10003")), Failure.Screen());
        Type("UICamera/UnLockAnchor(Clone)/grid/10003 OnClick");
        Type("UICamera/armyUpgradeAnchor/UnlockAnchor(Clone)/UnlockBtn OnClick");
        Assert.True(Until(() => Unit(10003) != null), Failure.Screen());
    }

    [Fact]
    public void D1_UnlockAUnitWithItsParts()
    {
        Unlock();
        Assert.Null(ItemData.GetInstance().GetItem(42050003));   // its 20 parts are used up
        Assert.True(Until(() => Active("UICamera/RecvArmyAnchor(Clone)")), Failure.Screen());   // the new unit is presented
    }

    [Fact]
    public void D2_RestAWornUnitLessItsDetailTypesDiscount()
    {
        // The rest discount of 10002's detail type (51030002: 5% at level 1) is researched at once for diamonds.
        const string Sci = "UICamera/SciCenterAnthor(Clone)", Detail = Sci + "/itemDetailObj";
        Type("UICamera ShowSceneKeyan");
        Assert.True(Until(() => Active(Sci)), Failure.Screen());
        Type(Sci + " ShowMonSciece", Sci + "/monGrid/51030002 ShowGoOpenScienceIn");
        Assert.True(Until(() => Active(Detail)), Failure.Screen());
        Until(() => false, 1.1);   // one press a second
        // Once the confirm box is accepted the research finishes at once. The wait then needs both
        // the bar at level 1 and the detail closed.
        Type(Detail + " SendFinishOrCancel");
        Assert.True(Until(() => Active("UICamera/MessageBox2(Clone)/Enter")), Failure.Screen());
        Type("UICamera/MessageBox2(Clone)/Enter OnClick");
        Assert.True(Until(() => Label(Sci + "/monGrid/51030002/barLabel").StartsWith("1/") && !Active(Detail)), Failure.Screen());
        Until(() => false, 1.1);   // the detail closed (a panel): one a second
        Type("UICamera ShowTrim");
        Assert.True(Until(() => Active("UICamera/RestAnchor(Clone)/grid/10002")), Failure.Screen());
        long gold = GameData.GetInstance().Gold;
        Assert.Equal("[ffffff]190", Label("UICamera/RestAnchor(Clone)/grid/10002/needMoneyCount"));   // two steps of 100, 5% off
        Type("UICamera/RestAnchor(Clone)/grid/10002 Build");
        Assert.True(Until(() => GameTimerManager.GetInstance().HasTimer("10002")), Failure.Screen());   // resting till full
        Assert.Equal(gold - 190, GameData.GetInstance().Gold);   // what the card said
    }

    [Fact]
    public void D3_LevelUpWithGold()
    {
        long gold = GameData.GetInstance().Gold;
        OpenUnit(10001);
        LevelUp();
        // Only a drop in gold is checked here, not the exact price; the 315 toast is checked next.
        Assert.True(GameData.GetInstance().Gold < gold);
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("315"))), Failure.Screen());
    }

    [Fact]
    public void D4_PromoteWithMaterials()
    {
        OpenUnit(10001);
        // The promotion tab is opened, then JinJie is pressed after the pause, and two 42050002
        // are expected to remain.
        Type("UICamera/armyUpgradeAnchor OpenUpgradeJieAnchor");
        Until(() => false, 1.1);   // one panel a second
        Type("UICamera/armyUpgradeAnchor/upgradeJieAnchor JinJie");
        Assert.True(Until(() => Unit(10001).claz == 1), Failure.Screen());
        Assert.Equal(2, ItemData.GetInstance().GetItem(42050002).Count);
    }

    [Fact]
    public void D5_UpgradeAnEquipmentPart()
    {
        OpenUnit(10001);
        LevelUp();
        Type("UICamera/armyUpgradeAnchor OpenPeiJianAnchor");
        // The unit is levelled first. The part upgrade then targets equitInfo[0] and is expected
        // to take it to level 2 with the 315 toast.
        Type("UICamera/armyUpgradeAnchor OpenEquipLevelUpAchorFire", "UICamera/armyUpgradeAnchor/ConvertAnchor SendMessageUpdate");
        Assert.True(Until(() => Unit(10001).equitInfo[0].level == 2), Failure.Screen());
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("315"))), Failure.Screen());
    }

    [Fact]
    public void D6_ReclaimALevelledUnit()
    {
        Unlock();   // a unit off the lineup
        OpenUnit(10003);
        Type("UICamera/armyUpgradeAnchor OpenRestitutionAnchor");   // at level 1 there is nothing to give back
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("1284"))), Failure.Screen());
        // Levelling 10003 to 2 gives the reclaim something to return. It shows x40, puts the unit
        // back to level 1, adds exactly 40 gold and takes some diamonds.
        LevelUp(10003);
        long gold = GameData.GetInstance().Gold, diamond = GameData.GetInstance().Diamond;
        Type("UICamera/armyUpgradeAnchor OpenRestitutionAnchor");
        Assert.True(Until(() => Active("UICamera/RestitutionAnchor(Clone)")), Failure.Screen());
        Assert.True(Shows("x40"), Failure.Screen());   // the gold it gives back
        Type("UICamera/RestitutionAnchor(Clone) Restitution");
        Assert.True(Until(() => Unit(10003).level == 1), Failure.Screen());
        Assert.True(Until(() => GameData.GetInstance().Gold == gold + 40), Failure.Screen());
        Assert.True(GameData.GetInstance().Diamond < diamond);
    }

    [Fact]
    public void D7_TakeAUnitOutOfThePVPLineupAndBack()
    {
        // The instance id names the unit's child under both pos2 and grid. Clicking it in pos2
        // drops it from the selected PVP list, and clicking it in grid puts it back.
        string id = Unit(10002).id;
        Type("UICamera ShowPVPLineUpAnchor");
        Assert.True(Until(() => Active("UICamera/10LinupAnchor(Clone)/pos2/" + id)), Failure.Screen());
        Type("UICamera/10LinupAnchor(Clone)/pos2/" + id + " OnClick");
        Assert.True(Until(() => !ArmyListData.GetInstance().GetSelectedPVPArmyList().Contains(id) && !Active("UICamera/10LinupAnchor(Clone)/pos2/" + id)), Failure.Screen());
        Type("UICamera/10LinupAnchor(Clone)/grid/" + id + " OnClick");
        Assert.True(Until(() => ArmyListData.GetInstance().GetSelectedPVPArmyList().Contains(id) && Active("UICamera/10LinupAnchor(Clone)/pos2/" + id)), Failure.Screen());
    }

    [Fact]
    public void D8_UpgradeASkillThenLeaveItBehind()
    {
        Type("UICamera OpenSkillUpgradeAnchor");
        Assert.True(Until(() => Active("UICamera/SkillUpgradeAnchor(Clone)")), Failure.Screen());
        Type("UICamera/SkillUpgradeAnchor(Clone) UpgradeSkill");
        // Skill 301 must reach level 2 before the carry screen opens; clicking its card there
        // clears carry.
        Assert.True(Until(() => SkillData.GetInstance().GetSkill(301).lv == 2), Failure.Screen());
        Until(() => false, 1.1);   // one panel a second
        Type("UICamera/SkillUpgradeAnchor(Clone) ShowSkillCarryAnchor");
        Assert.True(Until(() => Active("UICamera/SkillAnchor(Clone)/grid/301")), Failure.Screen());
        Type("UICamera/SkillAnchor(Clone)/grid/301 OnClick");
        Assert.True(Until(() => !SkillData.GetInstance().GetSkill(301).carry), Failure.Screen());
    }
}
