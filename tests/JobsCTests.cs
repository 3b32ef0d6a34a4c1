// Jobs C1-C9 (economy, buildings, research, inventory) from the main city, as the player drives them.
using CSProtoData;
using StandInHost;
using Xunit;

public class JobsCTests : MainCityJobs
{
    /// <summary>
    /// Path of the logistics base panel; the object and handler names below are appended to it.
    /// </summary>
    const string Base = "UICamera/LogisticBaseAnchor(Clone)";

    public JobsCTests(StandInServer server) : base(server) { }

    static GameData Data => GameData.GetInstance();

    /// <summary>
    /// Looks the factory up again on every call, so a condition polled by Until sees the server's
    /// later answers.
    /// </summary>
    static FactoryInfo Factory(int type) => LogisticBaseData.GetInstance().GetFactoryInfo(type);

    static string Text(string id) => GameLangrage.GetCharactor(id);

    /// <summary>
    /// Opens the logistics base from the city and fails the test if the panel never becomes active.
    /// </summary>
    void OpenBase()
    {
        Type("UICamera ShowSceneBase");
        Assert.True(Until(() => Active(Base)), Failure.Screen());
    }

    // The "yes/no" box the code opens; Enter confirms it.
    void Confirm()
    {
        Assert.True(Until(() => Active("UICamera/MessageBox2(Clone)/Enter")), Failure.Screen());
        Type("UICamera/MessageBox2(Clone)/Enter OnClick");
    }

    [Fact]
    public void C1_UpgradeALogisticsBuildingAtOnceOrOnATimerAndCancel()
    {
        OpenBase();
        // ImmediatelyFinish is expected to take 1000 iron and 10 diamonds and raise the supply
        // building to level 2. For example, with 5000 iron and 50 diamonds before, the wait ends
        // at 4000 and 40.
        int iron = Data.Iron, diamond = Data.Diamond;
        Type(Base + " UpgradeSupply", Base + " ImmediatelyFinish");
        Assert.True(Until(() => Factory(Game.JUNXU).lv == 2 && Shows(string.Format(Text("874"), Text("51"), 2))), Failure.Screen());
        Assert.True(Until(() => Data.Iron == iron - 1000 && Data.Diamond == diamond - 10));

        // The iron factory's timed upgrade is started, shown as building with its level hint, and
        // then cancelled. Supply is read first because the cancel is expected to leave Military
        // exactly 500 lower.
        int supply = Data.Military;
        Type(Base + " UpgradeIron", Base + " Upgrade");
        Assert.True(Until(() => Factory(Game.IRON).building && Label(Base + "/ironLevelHintLabel") == string.Format(Text("875"), 2)), Failure.Screen());
        Type(Base + " UpgradeIron", Base + " Cancel");
        Confirm();
        Assert.True(Until(() => !Factory(Game.IRON).building && Data.Military == supply - 500), Failure.Screen());
    }

    [Fact]
    public void C2_AssignBuyAndResetWorkers()
    {
        OpenBase();
        // One worker goes to supply and one to iron, leaving one idle, so the base starts with
        // three workers; buying one makes four.
        Type(Base + " AddSupplyWorker", Base + " AddIronWorker");
        Assert.True(Until(() => Factory(Game.JUNXU).workerCnt == 1 && Factory(Game.IRON).workerCnt == 1 && LogisticBaseData.GetInstance().IdleWorkerCount == 1));
        Assert.Equal(string.Format(Text("869"), 10), Label(Base + "/supplyWorkerAddinLable"));

        int diamond = Data.Diamond;
        Type(Base + " BuyWorker");
        Assert.True(Until(() => LogisticBaseData.GetInstance().WorkerCount == 4 && Data.Diamond == diamond - 200));
        Assert.Equal(string.Format(Text("870"), 4, 10), Label(Base + "/workerLable"));

        Type(Base + " ResetWorkerDistriubte");
        // The reset is measured from the snapshot taken before the purchase: 200 diamonds for the
        // worker plus 100 for the reset gives diamond - 300, and all four workers go idle.
        Assert.True(Until(() => Factory(Game.JUNXU).workerCnt == 0 && LogisticBaseData.GetInstance().IdleWorkerCount == 4 && Data.Diamond == diamond - 300));
        Assert.Equal(string.Format(Text("340"), 4), Label(Base + "/idleWorkerLable"));
    }

    [Fact]
    public void C3_CollectFactoryOutput()
    {
        OpenBase();
        Type(Base + " GetRewardIron");
        // One collection leaves CurrTimer at 9, which the reset label shows against 10, and opens
        // the award panel.
        Assert.True(Until(() => LogisticBaseData.GetInstance().CurrTimer == 9 && Active("UICamera/getAwardAnchor")), Failure.Screen());
        Assert.Equal(string.Format(Text("1213"), 9, 10), Label(Base + "/resetTimerLabel"));
        // A second collection waits for the cooldown.
        Type(Base + " GetRewardSupply");
        Assert.True(Until(() => Shows(Text("1216"))), Failure.Screen());
    }

    [Fact]
    public void C4_BuyGoldAndIronWithDiamonds()
    {
        Type("UICamera OpenBuyGoldAnchor");
        const string Buy = "UICamera/BuyGoldAnchor(Clone)";
        Assert.True(Until(() => Active(Buy)), Failure.Screen());
        // Each Buy is expected to add 10000 gold for 20 diamonds and raise BuyGoldTimes by one, so
        // the label reads 1/5 after the first.
        int gold = Data.Gold, diamond = Data.Diamond;
        Type(Buy + " Buy");
        Assert.True(Until(() => Data.Gold == gold + 10000 && Data.Diamond == diamond - 20 && Data.BuyGoldTimes == 1), Failure.Screen());
        Assert.Contains("1/5", Label(Buy + "/buyCount"));
        // Today's purchases used up: below VIP 8 the box offers a higher VIP.
        for (int i = 2; i <= 5; i++)
        {
            // C# shares a for loop's variable across iterations, so each round's count is copied
            // before the lambda captures it.
            int n = i;
            Type(Buy + " Buy");
            Assert.True(Until(() => Data.BuyGoldTimes == n));
        }
        // The sixth press, past the five allowed, must bring up the 859 text rather than a
        // purchase.
        Type(Buy + " Buy");
        Assert.True(Until(() => Shows(Text("859"))), Failure.Screen());

        // Iron is bought the same way, with its own daily count.
        int iron = Data.Iron;
        Type("UICamera OpenBuyIronAnchor");
        Assert.True(Until(() => Active("UICamera/BuyIronAnchor(Clone)")), Failure.Screen());
        Type("UICamera/BuyIronAnchor(Clone) Buy");
        Assert.True(Until(() => Data.Iron == iron + 5000), Failure.Screen());
    }

    [Fact]
    public void C5_UseASpeedUpItemOnAnUpgrade()
    {
        OpenBase();
        // The timed upgrade must show as building before SpeedUp is pressed on it.
        Type(Base + " UpgradeSupply", Base + " Upgrade");
        Assert.True(Until(() => Factory(Game.JUNXU).building), Failure.Screen());
        Type(Base + " UpgradeSupply", Base + " SpeedUp");
        const string Use = "UICamera/UseItemAnchor(Clone)";
        Assert.True(Until(() => Active(Use + "/grid/42020001")), Failure.Screen());
        // The count is read before use. Exactly one item is expected to be spent, and the upgrade
        // should complete to level 2 with its toast.
        int items = ItemData.GetInstance().GetItem(42020001).Count;
        Type(Use + "/grid/42020001 UseItem");
        Assert.True(Until(() => Factory(Game.JUNXU).lv == 2 && !Factory(Game.JUNXU).building && Shows(string.Format(Text("874"), Text("51"), 2))), Failure.Screen());
        Assert.Equal(items - 1, ItemData.GetInstance().GetItem(42020001).Count);

        // The resource "+" of the next upgrade (it costs iron): an iron item is used at once.
        int iron = Data.Iron;
        Type(Base + " UpgradeSupply", Base + " AddRes");
        Assert.True(Until(() => Active(Use + "/grid/42010002")), Failure.Screen());
        Type(Use + "/grid/42010002 UseItem");
        Assert.True(Until(() => Data.Iron == iron + 1000 && Shows(string.Format(Text("907"), "42010002"))), Failure.Screen());
        Assert.Equal(4, ItemData.GetInstance().GetItem(42010002).Count);
    }

    [Fact]
    public void C6_ResearchCancelAndFinishWithDiamonds()
    {
        const string Sci = "UICamera/SciCenterAnthor(Clone)", Detail = Sci + "/itemDetailObj";
        Type("UICamera ShowSceneKeyan");
        Assert.True(Until(() => Active(Sci + "/tankGrid/51010001")), Failure.Screen());
        Type(Sci + "/tankGrid/51010001 ShowGoOpenScienceIn");
        Assert.True(Until(() => Active(Detail)), Failure.Screen());
        Until(() => false, 1.1);   // the panel throttle: one press a second
        // Starting 51010001 costs 1000 gold, and the cancel below refunds half. For example, 20000
        // gold goes to 19000, then to 19500, which is gold - 500.
        int gold = Data.Gold;
        Type(Detail + " SendMakeOradd");
        Assert.True(Until(() => ScienceData.GetInstance().GetDeviingCount() == 1 && Data.Gold == gold - 1000), Failure.Screen());
        // The tank card then reads the 855 text and the detail button the 849 text; after the
        // cancel the button returns to 850.
        Assert.True(Until(() => Label(Sci + "/tankGrid/51010001/buildding") == Text("855") && Label(Detail + "/makeOradd") == Text("849")), Failure.Screen());
        // Cancelled through the confirm box, then finished at once for diamonds.
        Type(Detail + " SendFinishOrCancel");
        Confirm();
        Assert.True(Until(() => ScienceData.GetInstance().GetDeviingCount() == 0 && Data.Gold == gold - 500 && Label(Detail + "/makeOradd") == Text("850")), Failure.Screen());
        // With nothing running, SendFinishOrCancel finishes the research at once for 10 diamonds,
        // and the bar label then starts at level 1.
        int diamond = Data.Diamond;
        Type(Detail + " SendFinishOrCancel");
        Confirm();
        Assert.True(Until(() => Shows(Text("889")) && Data.Diamond == diamond - 10), Failure.Screen());
        Assert.True(Until(() => Label(Sci + "/tankGrid/51010001/barLabel").StartsWith("1/")), Failure.Screen());
        // A second research queue needs VIP 1: the box offers the VIP screen.
        Type(Sci + " ShowAddScieList");
        // The 1022 prompt is formatted with 1 and 2, and the box is dismissed through its Cancel
        // button.
        Assert.True(Until(() => Shows(string.Format(Text("1022"), 1, 2))), Failure.Screen());
        Type("UICamera/MessageBox2(Clone)/Cancel OnClick");
        // A purchase the test makes paid raises the VIP level; the second queue then sells for table 1's price.
        Until(() => false, 1.1);   // one panel a second
        Type("UICamera ShowChongzhi");
        Assert.True(Until(() => Active("UICamera/NewChongZhiAnchor(Clone)/dimonBuuObj/pack1")), Failure.Screen());
        diamond = Data.Diamond + 120;   // the pack's 60 and as many again for the first payment
        // The platform is told to pay the next purchase before the ChongZhi press, so the press
        // below completes as a paid purchase.
        PlatformSdk.Platform.PayNextPurchaseForTest();
        Type("UICamera/NewChongZhiAnchor(Clone)/dimonBuuObj/pack1 ChongZhi");
        Assert.True(Until(() => Data.VipLevel >= 1 && Data.Diamond == diamond), Failure.Screen());
        Until(() => false, 1.1);
        Type("UICamera ShowSceneKeyan");
        Assert.True(Until(() => Active(Sci)), Failure.Screen());
        Type(Sci + " ShowAddScieList");
        // The prompt is now 1023, formatted with 100 and 2. Confirming is expected to spend
        // exactly 100 diamonds and raise totalDivs to 2.
        Assert.True(Until(() => Shows(string.Format(Text("1023"), 100, 2))), Failure.Screen());
        Confirm();
        Assert.True(Until(() => ScienceData.GetInstance().totalDivs == 2 && Data.Diamond == diamond - 100), Failure.Screen());
    }

    // The depot row showing an item (rows are reused, so their names do not follow their items).
    static string Row(int itemId)
    {
        // Returns the path of the first active row holding the item, or null while no such row
        // exists. Callers poll it through Until and call it again after the depot redraws.
        foreach (DepotItem d in UnityEngine.Object.FindObjectsOfType<DepotItem>())
            if (d.ItemId == itemId && d.gameObject.activeInHierarchy) return Depot + "/shoGrid/" + d.name;
        return null;
    }

    const string Depot = "UICamera/DepotAnchor(Clone)";

    [Fact]
    public void C7_UseSeveralChestsAndSellAnItem()
    {
        Type("UICamera ShowDepotAnchor");
        Assert.True(Until(() => Row(42030001) != null), Failure.Screen());
        int gold = Data.Gold;
        // Max is pressed before MutiUseItem so all the chests are used in one go. Together they
        // give 4000 gold, and GetItem then reports the chest as null.
        Type(Row(42030001) + "/UseBtn OnClick", Depot + " Max", Depot + " MutiUseItem");
        Assert.True(Until(() => Data.Gold == gold + 4000 && Active("UICamera/getAwardAnchor") && ItemData.GetInstance().GetItem("42030001") == null), Failure.Screen());
        // The chests are gone: using them again is refused.
        Type(Depot + " MutiUseItem");
        Assert.True(Until(() => Shows(Text("313"))), Failure.Screen());

        // Selling one 42050001 is expected to give 10 gold, so the total reaches gold + 4010
        // against the snapshot taken before the chests. The toast string is rebuilt here with the
        // same format.
        int mats = ItemData.GetInstance().GetItem("42050001").Count;
        Type(Row(42050001) + "/SellBtn OnClick");
        Assert.True(Until(() => Label(Depot + "/sellAnthor/sellItemName") == "42050001"), Failure.Screen());
        Type(Depot + "/sellAnthor SellItem");
        Assert.True(Until(() => Data.Gold == gold + 4010 && ItemData.GetInstance().GetItem("42050001").Count == mats - 1 && Shows(string.Format("{0} [ffcc00]{1} [-]{2}", Text("253"), 10, Text("143")))), Failure.Screen());
    }

    [Fact]
    public void C7_ALongPressOnAChestShowsItsContents()
    {
        const string View = "UICamera/ChestContentViewAnchor(Clone)";
        Type("UICamera ShowDepotAnchor");
        Assert.True(Until(() => Row(42030001) != null), Failure.Screen());
        // The press message goes to the row's item child, which is named by the item id.
        Type(Row(42030001) + "/42030001 press");
        Assert.True(Until(() => Label(View + "/chestNamelabel") == "42030001"), Failure.Screen());
        ChestItem[] items = UnityEngine.GameObject.Find(View + "/grid").GetComponentsInChildren<ChestItem>();
        // Grid order matters: each ChestItem's name and count labels are joined by a space and
        // compared in sequence.
        Assert.Equal(new[] { "41990004 x2k", "42050001 x3", "42020001 x1" }, System.Array.ConvertAll(items, c => c.nameLabel.text + " " + c.countLabel.text));
    }

    [Fact]
    public void C8_MergeItems()
    {
        Type("UICamera ShowDepotAnchor");
        Assert.True(Until(() => Row(42050005) != null), Failure.Screen());
        Type(Row(42050005) + "/CombineBtn OnClick");
        // The merge panel is ready once srcCount reads 10/5. CombineAll is then expected to use up
        // every 42050005 and leave 42050004 at a count of 4.
        Assert.True(Until(() => Label(Depot + "/combineAnthor/srcCount") == "10/5"), Failure.Screen());
        Type(Depot + "/combineAnthor CombineAll");
        Assert.True(Until(() => ItemData.GetInstance().GetItem("42050005") == null && ItemData.GetInstance().GetItem("42050004").Count == 4), Failure.Screen());
    }

    [Fact]
    public void C9_DrawFreeThenPaidAndBuyAgain()
    {
        const string Draw = "UICamera/ChouJiangAnchor(Clone)";
        Type("UICamera ShowDrawAnchor");
        Assert.True(Until(() => Active(Draw)), Failure.Screen());
        int gold = Data.Gold;
        Type(Draw + " DrawGoldOne");
        // The free draw opens the box panel and sets NextGoldFreeTime above zero; the next press,
        // BuyAgain, then has to be paid for.
        Assert.True(Until(() => Active(Draw + "/openBoxAnchor") && DrawData.GetInstance().NextGoldFreeTime > 0), Failure.Screen());
        Assert.Equal(gold, Data.Gold);   // the first draw is free
        // The next one is paid (10,000 gold).
        Type(Draw + "/openBoxAnchor BuyAgain");
        Assert.True(Until(() => Data.Gold == gold - 10000), Failure.Screen());
        // Ten diamond draws cost more diamonds than a new player has.
        Type(Draw + " DrawDiamondTin");
        Assert.True(Until(() => Shows(Text("150"))), Failure.Screen());
    }
}
