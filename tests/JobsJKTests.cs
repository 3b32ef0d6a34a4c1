// Jobs J (activities, welfare, sign-in) and K (recharge, gifts, shop, VIP, codes), driven from the main city as a player would.
using StandInHost;
using Xunit;

public class JobsJKTests : MainCityJobs
{
    public JobsJKTests(StandInServer server) : base(server) { }

    /// <summary>
    /// Resolves a language-table id to the text on screen, so the assertions compare against the
    /// current language rather than fixed strings.
    /// </summary>
    static string Text(string id) => GameLangrage.GetCharactor(id);

    static int Count(int itemId)
    {
        // An item absent from the bag counts as 0, so checks such as before + 1 also hold for a
        // first copy.
        Item item = ItemData.GetInstance().GetItem(itemId);
        return item == null ? 0 : item.Count;
    }

    [Fact]
    public void J1_SignInOnceADayAndAMissedDayMadeUp()
    {
        int gold = GameData.GetInstance().Gold;
        Type("UICamera OpenActiveAnchor");
        Assert.True(Until(() => Active("UICamera/NewActAnchor(Clone)/signObj/grid/1")), Failure.Screen());
        Type("UICamera/NewActAnchor(Clone)/signObj/grid/1 GetItem");
        // The first cell pays 1000 gold and opens the award panel; both are waited for in one
        // condition, so neither alone passes.
        Assert.True(Until(() => GameData.GetInstance().Gold == gold + 1000 && Active("UICamera/getAwardAnchor")), Failure.Screen());
        Assert.True(ActivityData.GetInstance().GetActivityInfo(1, 1).received);
        // Signed today: the day's cell takes no second claim.
        Type("UICamera/NewActAnchor(Clone)/signObj/grid/1 GetItem");
        // A condition that never holds makes Until run frames for the whole second, so a reply to
        // the repeated claim has time to arrive before the gold is compared.
        Until(() => false, 1);
        Assert.Equal(gold + 1000, GameData.GetInstance().Gold);
        // The month's earlier days were missed (none on the 1st): the next is made up for the first make-up's price.
        if (System.DateTime.Today.Day == 1) return;
        int diamond = GameData.GetInstance().Diamond;
        Type("UICamera/NewActAnchor(Clone)/signObj/grid/2 GetItem");
        // The confirmation quotes the make-up price as Text("1239") filled with 10, the same 10
        // the diamond check below expects to be taken.
        Assert.True(Until(() => Shows(string.Format(Text("1239"), 10))), Failure.Screen());
        Type("UICamera/MessageBox2(Clone)/Enter OnClick");
        // Worked numbers: 1000 from today's cell plus 2000 from the made-up cell gives gold +
        // 3000, paid for with 10 diamonds.
        Assert.True(Until(() => GameData.GetInstance().Gold == gold + 3000 && GameData.GetInstance().Diamond == diamond - 10), Failure.Screen());
        Assert.True(ActivityData.GetInstance().GetActivityInfo(1, 2).received);
    }

    [Fact]
    public void J2_SevenDayGiftAndCarnivalOneDayAtATime()
    {
        int diamond = GameData.GetInstance().Diamond;
        Type("UICamera OpenActiveAnchor");
        Assert.True(Until(() => Active("UICamera/NewActAnchor(Clone)/signObj/seven/1")), Failure.Screen());
        Type("UICamera/NewActAnchor(Clone)/signObj/seven/1 GetItem");
        // The seven-day items are kept as activity type 8; day 1 pays 10 diamonds and marks entry
        // 1 received.
        Assert.True(Until(() => GameData.GetInstance().Diamond == diamond + 10 && ActivityData.GetInstance().GetActivityInfo(8, 1).received), Failure.Screen());
        // Tomorrow's item waits for tomorrow.
        Type("UICamera/NewActAnchor(Clone)/signObj/seven/2 GetItem");
        Until(() => false, 1);
        Assert.Equal(diamond + 10, GameData.GetInstance().Diamond);
        // The carnival (type 14), day 1: the login gift, the task (rate the game), the discount buy and the one-yuan buy, then the day's goal.
        const string day = "UICamera/NewActAnchor(Clone)/sevendayObj";
        // All three counters are read before the carnival opens, because its parts each change a
        // different one: gold, oil and the chest count.
        int gold = GameData.GetInstance().Gold, oil = GameData.GetInstance().Oil, chests = Count(42030001);
        Type("UICamera/NewActAnchor(Clone)/btnGrid/14 OnClick");
        Assert.True(Until(() => Active(day + "/dengluObj")), Failure.Screen());
        Type(day + "/dengluObj GetDengluFuli");
        // The login button's label turning to Text("608") is what marks the day's login gift as
        // taken.
        Assert.True(Until(() => GameData.GetInstance().Gold == gold + 1000 && Label(day + "/dengluObj/btnLabel1") == Text("608")), Failure.Screen());
        Type(day + " ClickBtn2", day + "/meiriObj GoFinisTask", day + "/meiriObj GetReaward");
        // Tab 2 is the daily task: going to it and then claiming pays 20 oil.
        Assert.True(Until(() => GameData.GetInstance().Oil == oil + 20), Failure.Screen());
        Type(day + " ClickBtn3", day + "/dimonBuyObj Buy");
        Assert.True(Until(() => Active("UICamera/MessageBox2(Clone)/Enter")), Failure.Screen());
        Type("UICamera/MessageBox2(Clone)/Enter OnClick");
        // Worked numbers: the seven-day gift added 10 and the discount buy costs 50, so the
        // balance is diamond + 10 - 50 = diamond - 40, and one chest 42030001 is added.
        Assert.True(Until(() => Count(42030001) == chests + 1 && GameData.GetInstance().Diamond == diamond - 40), Failure.Screen());
        Type(day + " ClickBtn1");
        // Before the one-yuan buy, the goal button still reads Text("1279").
        Assert.Equal(Text("1279"), Label(day + "/dengluObj/btnLabel2"));
        Type(day + "/dengluObj GetAllFuli");   // the goal claimed anyway: refused, not done
        // Splitting the screen text on the quoted Text("1279") gives three pieces only when it
        // appears exactly twice: once on the button and once in the refusal box.
        Assert.True(Until(() => Active("UICamera/MessageBox1(Clone)") && Commands.Show().Split("\"" + Text("1279") + "\"").Length == 3), Failure.Screen());
        // The one-yuan buy, paid by the test's own call: its receipt marks it done and the goal opens.
        PlatformSdk.Platform.PayNextPurchaseForTest();
        Type(day + " ClickBtn4");
        // The one-yuan tab's content label is Text("1259") filled with 600.
        Assert.Equal(string.Format(Text("1259"), 600), Label(day + "/yiyuanObj/contentLabel1"));
        Type(day + "/yiyuanObj Buy");
        // The buy button turning to Text("794") shows that the paid receipt has been processed.
        Assert.True(Until(() => Label(day + "/yiyuanObj/btnLabel") == Text("794")), Failure.Screen());
        Type(day + " ClickBtn1");
        // Once the one-yuan buy is done, the goal button reads Text("233") instead of
        // Text("1279").
        Assert.Equal(Text("233"), Label(day + "/dengluObj/btnLabel2"));
        Type(day + "/dengluObj GetAllFuli");
        // Worked numbers: the goal pays 10 diamonds, so diamond - 40 becomes diamond - 30.
        Assert.True(Until(() => GameData.GetInstance().Diamond == diamond - 30), Failure.Screen());
        // Day 2's gift waits for day 2.
        Type("UICamera/NewActAnchor(Clone) ShowSevenDaysFuli_day2", day + "/dengluObj GetDengluFuli");
        Until(() => false, 1);
        Assert.Equal(gold + 1000, GameData.GetInstance().Gold);
    }

    [Fact]
    public void J4_FreeOilInItsWindowAndThe24HourRewardWhenDue()
    {
        int oil = GameData.GetInstance().Oil;
        Type("UICamera OpenActiveAnchor");
        Assert.True(Until(() => Active("UICamera/NewActAnchor(Clone)/btnGrid/5")), Failure.Screen());
        Type("UICamera/NewActAnchor(Clone)/btnGrid/5 OnClick");
        Assert.True(Until(() => Active("UICamera/NewActAnchor(Clone)/GetoilObj/oil1")), Failure.Screen());
        Type("UICamera/NewActAnchor(Clone)/GetoilObj/oil1 GetOil");
        // The first free-oil slot pays 50 oil while its time window is open.
        Assert.True(Until(() => GameData.GetInstance().Oil == oil + 50), Failure.Screen());
        // The second slot's window is over: refused on the spot.
        Type("UICamera/NewActAnchor(Clone)/GetoilObj/oil2 GetOil");
        // The refusal for a slot whose window is over is Text("783"), shown without waiting on the
        // server.
        Assert.True(Until(() => Shows(Text("783"))), Failure.Screen());
        Assert.Equal(oil + 50, GameData.GetInstance().Oil);
        // The 24-hour reward: the first at once, the next a day after the account was made (too early: nothing is sent).
        int chests = Count(42040001);
        Until(() => false, 1.5);   // panels open a second apart
        Type("UICamera ShowTwentyFour");
        Assert.True(Until(() => Active("UICamera/AllDaySignAnchor(Clone)")), Failure.Screen());
        Type("UICamera/AllDaySignAnchor(Clone) GetItem");
        // The first 24-hour claim adds one chest 42040001.
        Assert.True(Until(() => Count(42040001) == chests + 1), Failure.Screen());
        Until(() => false, 1.5);
        Type("UICamera ShowSendActiveAchor");
        // ShowSendActiveAchor asks for the activity lists again; once list 15's first entry has id
        // 2, the first reward is used up and the next one is listed.
        Assert.True(Until(() => ActivityData.GetInstance().GetLoadShowList(15).activities[0].id == 2), Failure.Screen());
        Until(() => false, 1.5);
        Type("UICamera ShowTwentyFour", "UICamera/AllDaySignAnchor(Clone) GetItem");
        Until(() => false, 1);
        // The claim of entry 2 comes too early, so the chest count stays at chests + 1.
        Assert.Equal(chests + 1, Count(42040001));
    }

    [Fact]
    public void J5_MilestoneWhenReachedAndGrowthFundFromVip3()
    {
        int gold = GameData.GetInstance().Gold;
        Type("UICamera OpenActiveAnchor");
        Assert.True(Until(() => Active("UICamera/NewActAnchor(Clone)/btnGrid/11")), Failure.Screen());
        Type("UICamera/NewActAnchor(Clone)/btnGrid/11 OnClick");
        Assert.True(Until(() => Active("UICamera/NewActAnchor(Clone)/uigrid/1")), Failure.Screen());
        Type("UICamera/NewActAnchor(Clone)/uigrid/1 GetFightPower");
        // The first fight-power milestone pays 500 gold and marks activity 11 entry 1 received.
        Assert.True(Until(() => GameData.GetInstance().Gold == gold + 500 && ActivityData.GetInstance().GetActivityInfo(11, 1).received), Failure.Screen());
        // The next milestone is beyond the player's power: nothing is sent.
        Type("UICamera/NewActAnchor(Clone)/uigrid/2 GetFightPower");
        Until(() => false, 1);
        Assert.Equal(gold + 500, GameData.GetInstance().Gold);
        // The growth fund needs VIP 3 (791); a purchase the test makes paid raises VIP to 4, then it is bought and its level-5 gift taken.
        Type("UICamera/NewActAnchor(Clone)/btnGrid/6 OnClick");
        Assert.True(Until(() => Active("UICamera/NewActAnchor(Clone)/growUpGrid/1")), Failure.Screen());
        Type("UICamera/NewActAnchor(Clone) ChongZHi");
        // Buying the fund below VIP 3 is refused with Text("791"), and no diamonds are taken.
        Assert.True(Until(() => Shows(Text("791"))), Failure.Screen());
        Until(() => false, 1.5);   // panels open a second apart
        Type("UICamera ShowChongzhi");
        Assert.True(Until(() => Active("UICamera/NewChongZhiAnchor(Clone)/dimonBuuObj/pack2")), Failure.Screen());
        // The expected balance after buying pack2 is fixed here: the current balance plus the
        // pack's 600 diamonds.
        int diamond = GameData.GetInstance().Diamond + 600;
        PlatformSdk.Platform.PayNextPurchaseForTest();
        Type("UICamera/NewChongZhiAnchor(Clone)/dimonBuuObj/pack2 ChongZhi");
        // The paid pack2 raises VIP to 4, which clears the fund's VIP 3 requirement.
        Assert.True(Until(() => GameData.GetInstance().VipLevel == 4 && GameData.GetInstance().Diamond == diamond), Failure.Screen());
        Until(() => false, 1.5);
        // The activity screen, its fund tab and the buy are typed again, because the recharge
        // screen was opened in between.
        Type("UICamera OpenActiveAnchor", "UICamera/NewActAnchor(Clone)/btnGrid/6 OnClick", "UICamera/NewActAnchor(Clone) ChongZHi");
        // Worked numbers: the fund costs 998 diamonds, leaving diamond - 998, and success shows
        // Text("434").
        Assert.True(Until(() => Shows(Text("434")) && GameData.GetInstance().Diamond == diamond - 998), Failure.Screen());
        Type("UICamera/NewActAnchor(Clone)/growUpGrid/1 ReceiveGet");
        // The level-5 gift pays 500 diamonds back: diamond - 998 + 500 = diamond - 498.
        Assert.True(Until(() => GameData.GetInstance().Diamond == diamond - 498), Failure.Screen());
    }

    [Fact]
    public void J7_ActivityListArrivesAtLoginAndRefreshes()
    {
        // No screen is opened first: list 1 must arrive on its own after login.
        Assert.True(Until(() => ActivityData.GetInstance().GetLoadShowList(1) != null), Failure.Screen());
        // List 1 holds one activity per day of the current month, for example 30 entries in a
        // 30-day month.
        Assert.Equal(System.DateTime.DaysInMonth(System.DateTime.Today.Year, System.DateTime.Today.Month), ActivityData.GetInstance().GetLoadShowList(1).activities.Count);
        // The cached lists are cleared, so the count below can only come from the refresh.
        ActivityData.GetInstance().activityList.Clear();
        Type("UICamera ShowSendActiveAchor");
        // The refresh brings back ten activity lists.
        Assert.True(Until(() => ActivityData.GetInstance().activityList.Count == 10), Failure.Screen());
    }

    [Fact]
    public void J3_OnlineRewardCountsDownAndIsRefusedEarly()
    {
        Type("UICamera ShowOnlineAwardAnchor");
        // A ":" in the info label means a countdown time is shown, not a ready-to-claim text.
        Assert.True(Until(() => Label("UICamera/OnlineAwardAnchor(Clone)/infoLabel").Contains(":")), Failure.Screen());
        int gold = GameData.GetInstance().Gold;
        Type("UICamera/OnlineAwardAnchor(Clone) GetAward");
        // The early claim is refused in a message box with Text("789").
        Assert.True(Until(() => Active("UICamera/MessageBox1(Clone)") && Shows(Text("789"))), Failure.Screen());   // not at this time
        Assert.Equal(gold, GameData.GetInstance().Gold);
    }

    [Fact]
    public void K1_RechargeUnpaidCreditsNothingAndAPaidReceiptCredits()
    {
        int diamond = GameData.GetInstance().Diamond;
        Type("UICamera ShowChongzhi");
        // Pack row 1 shows x60, its diamond amount.
        Assert.True(Until(() => Label("UICamera/NewChongZhiAnchor(Clone)/dimonBuuObj/pack1/countLabel") == "x60"), Failure.Screen());
        Type("UICamera/NewChongZhiAnchor(Clone)/dimonBuuObj/pack1 ChongZhi");
        // After an unpaid purchase, two seconds of frames pass with no connecting overlay and no
        // diamonds credited.
        Until(() => false, 2);
        Assert.False(Common.connectAnchorIsShow);
        Assert.Equal(diamond, GameData.GetInstance().Diamond);
        // A purchase the test makes paid goes to the game server as a receipt: the row's diamonds and its first-pay bonus.
        PlatformSdk.Platform.PayNextPurchaseForTest();
        Type("UICamera/NewChongZhiAnchor(Clone)/dimonBuuObj/pack1 ChongZhi");
        // Worked numbers: 60 for the row plus a first-pay bonus of 60 gives diamond + 120, and the
        // recharge lifts VIP to 2.
        Assert.True(Until(() => GameData.GetInstance().Diamond == diamond + 120 && GameData.GetInstance().VipLevel == 2), Failure.Screen());
    }

    [Fact]
    public void K2_FirstPayGiftGoesToPaymentThenIsClaimedOnce()
    {
        int diamond = GameData.GetInstance().Diamond;
        Type("UICamera ShowChongzhiFirst");
        // The first-pay tab's label is Text("776") until the gift is claimed.
        Assert.True(Until(() => Label("UICamera/NewChongZhiAnchor(Clone)/firstyBuyLabel") == Text("776")), Failure.Screen());
        Type("UICamera/NewChongZhiAnchor(Clone) GetPayInRece");
        Until(() => false, 1);
        // The unpaid press leaves entry 0 of gift list 5 unreceived.
        Assert.False(RechargeData.GetInstance().Getgifts(5).activities[0].received);
        Assert.Equal(diamond, GameData.GetInstance().Diamond);
        // Paid by the test's own call: the order is on record and the gift is claimed once (100 diamonds and a chest).
        PlatformSdk.Platform.PayNextPurchaseForTest();
        Type("UICamera/NewChongZhiAnchor(Clone) GetPayInRece");
        // The paid press credits the purchase (+120) and records exactly one order.
        Assert.True(Until(() => GameData.GetInstance().Diamond == diamond + 120 && ChongZhiData.GetInstance().orderInfoList.Count == 1), Failure.Screen());
        Type("UICamera/NewChongZhiAnchor(Clone) GetPayInRece");
        // The next press claims the gift: 100 more diamonds (diamond + 220), and the chest count
        // reaches 3.
        Assert.True(Until(() => GameData.GetInstance().Diamond == diamond + 220 && Count(42030001) == 3), Failure.Screen());
        Assert.True(RechargeData.GetInstance().Getgifts(5).activities[0].received);
        // Claimed: a second press goes to payment again (unpaid), no second gift.
        Type("UICamera/NewChongZhiAnchor(Clone) GetPayInRece");
        Until(() => false, 1);
        // After the claim, the press goes to payment again; it is unpaid, so the balance stays at
        // diamond + 220.
        Assert.Equal(diamond + 220, GameData.GetInstance().Diamond);
    }

    [Fact]
    public void J6_MonthCardBoughtThenItsDayClaimedOnce()
    {
        int diamond = GameData.GetInstance().Diamond;
        Type("UICamera ShowChongzhi");
        Assert.True(Until(() => Active("UICamera/NewChongZhiAnchor(Clone)/2")), Failure.Screen());
        Type("UICamera/NewChongZhiAnchor(Clone)/2 OnClick");
        // Tab 2 lists the month cards; card 1 is priced "USD 4.99".
        Assert.True(Until(() => Label("UICamera/NewChongZhiAnchor(Clone)/cardObj/1/btnLable") == "USD 4.99"), Failure.Screen());
        Type("UICamera/NewChongZhiAnchor(Clone)/cardObj/1 GetOrBuy");
        Until(() => false, 1);
        // An unpaid purchase leaves no running month card.
        Assert.False(RechargeData.GetInstance().ChecekMonthCard());
        Assert.Equal(diamond, GameData.GetInstance().Diamond);
        // Paid by the test's own call: 300 diamonds and a running card whose day (100 diamonds) is claimed once.
        PlatformSdk.Platform.PayNextPurchaseForTest();
        Type("UICamera/NewChongZhiAnchor(Clone)/cardObj/1 GetOrBuy");
        // The paid card credits 300 diamonds, and its button turns to Text("768").
        Assert.True(Until(() => GameData.GetInstance().Diamond == diamond + 300 && Label("UICamera/NewChongZhiAnchor(Clone)/cardObj/1/btnLable") == Text("768")), Failure.Screen());
        Type("UICamera/NewChongZhiAnchor(Clone)/cardObj/1 GetOrBuy");
        // The next press claims the card's day: diamond + 300 + 100 = diamond + 400.
        Assert.True(Until(() => GameData.GetInstance().Diamond == diamond + 400), Failure.Screen());
        Type("UICamera/NewChongZhiAnchor(Clone)/cardObj/1 GetOrBuy");
        // A third press the same day is refused with Text("608"), and the balance stays at diamond
        // + 400.
        Assert.True(Until(() => Shows(Text("608")) && Active("UICamera/MessageBox1(Clone)")), Failure.Screen());
        Assert.Equal(diamond + 400, GameData.GetInstance().Diamond);
        // The activity screen's month card is the same running card, and today's reward is taken.
        Type("UICamera/MessageBox1(Clone)/Enter OnClick", "UICamera/NewChongZhiAnchor(Clone) CloseUI");
        Until(() => false, 1.5);   // panels open a second apart
        Type("UICamera OpenActiveAnchor");
        Assert.True(Until(() => Active("UICamera/NewActAnchor(Clone)/btnGrid/12")), Failure.Screen());
        Type("UICamera/NewActAnchor(Clone)/btnGrid/12 OnClick");
        // Activity tab 12 shows the same card, already running with Text("768").
        Assert.True(Until(() => Label("UICamera/NewActAnchor(Clone)/cardObj/1/btnLable") == Text("768")), Failure.Screen());
        // No box is open yet, so the box checked after the press below was opened by this screen's
        // claim.
        Assert.False(Active("UICamera/MessageBox1(Clone)"));
        Type("UICamera/NewActAnchor(Clone)/cardObj/1 GetOrBuy");
        Until(() => false, 1);
        Assert.True(Shows(Text("608")) && Active("UICamera/MessageBox1(Clone)"), Failure.Screen());
        Assert.Equal(diamond + 400, GameData.GetInstance().Diamond);
    }

    [Fact]
    public void K3_GiftPacksListedTheirDetailOpensABuyGoesToBillingUnpaidAndAPaidOneFromTheDetailBringsThePack()
    {
        int diamond = GameData.GetInstance().Diamond, gold = GameData.GetInstance().Gold;
        Type("UICamera ShowKinGiftAnchor");
        Assert.True(Until(() => Label("UICamera/KingActAnchor(Clone)/titleLabel") == Text("1158")), Failure.Screen());
        // Pack 4 in the list is priced "USD1.99" and holds x5 of item 42050001.
        Assert.True(Label("UICamera/KingActAnchor(Clone)/grid/4/priceLabel") == "USD1.99", Failure.Screen());
        Assert.Equal("x5", Label("UICamera/KingActAnchor(Clone)/grid/4/42050001/count"));
        Type("UICamera/KingActAnchor(Clone)/grid/4 ShowMoreInfor");   // its "more" detail opens on it
        // The detail panel shows the same price as the list row.
        Assert.True(Until(() => Label("UICamera/KingActAnchor(Clone)/itemObj/priceLabel") == "USD1.99"), Failure.Screen());
        Type("UICamera/KingActAnchor(Clone)/grid/4 BuyItems");
        Until(() => false, 1);
        // The unpaid buy from the list row shows no connecting overlay and changes neither
        // currency.
        Assert.False(Common.connectAnchorIsShow);
        Assert.Equal(diamond, GameData.GetInstance().Diamond);
        Assert.Equal(gold, GameData.GetInstance().Gold);
        // Paid (the test's own call), the detail's buy, a second after it opened (it counts down to the pack's end), brings the pack.
        PlatformSdk.Platform.PayNextPurchaseForTest();
        Type("UICamera/KingActAnchor(Clone)/itemObj BuyItems");
        // The paid buy from the detail panel brings the pack's 10000 gold.
        Assert.True(Until(() => GameData.GetInstance().Gold == gold + 10000), Failure.Screen());
    }

    [Fact]
    public void K4_BuyAnItemInTheShop()
    {
        int gold = GameData.GetInstance().Gold, before = Count(42020001);
        Type("UICamera/shopBtn OnClick");
        Assert.True(Until(() => Active("UICamera/ShopNewAnchor(Clone)/shopObj/2")), Failure.Screen());
        Type("UICamera/ShopNewAnchor(Clone)/shopObj/2 SendBuyItem");
        // Shop row 2 costs 2000 gold and adds one item 42020001.
        Assert.True(Until(() => Count(42020001) == before + 1 && GameData.GetInstance().Gold == gold - 2000), Failure.Screen());
    }

    [Fact]
    public void K5_VipPageShowsAndItsGiftWaitsForTheLevel()
    {
        int diamond = GameData.GetInstance().Diamond;
        Type("UICamera ShowVipAnchor2");
        // The page index is Text("1400") filled with the page number, here 1.
        Assert.True(Until(() => Label("UICamera/VipAnchor(Clone)/indexLabel") == string.Format(Text("1400"), 1)), Failure.Screen());
        Assert.Equal("x1", Label("UICamera/VipAnchor(Clone)/42010002/count"));
        Assert.Equal("0/10", Label("UICamera/VipAnchor(Clone)/vExpLabel"));   // VIP 1 needs 10 recharged
        Type("UICamera/VipAnchor(Clone) OnGetAward");
        Until(() => false, 1);
        // A claim below the page's level opens no message box and credits nothing.
        Assert.DoesNotContain("MessageBox", Failure.Screen());
        Assert.Equal(diamond, GameData.GetInstance().Diamond);
        // The next page shows VIP 2's gift; Back closes the screen.
        Type("UICamera/VipAnchor(Clone) RightBtnClick");
        // RightBtnClick moves to page 2, whose index is Text("1400") filled with 2.
        Assert.True(Until(() => Label("UICamera/VipAnchor(Clone)/indexLabel") == string.Format(Text("1400"), 2)), Failure.Screen());
        Until(() => false, 1.5);   // panels open a second apart
        Type("UICamera Back");
        // Back closes the VIP screen and leaves no VipAnchor behind.
        Assert.True(Until(() => !Active("UICamera/VipAnchor(Clone)")), Failure.Screen());
    }

    [Fact]
    public void K6_RedeemACodeAndRefuseAnUnknownOne()
    {
        int diamond = GameData.GetInstance().Diamond;
        // Opens the code screen, types a known code into the input and sends it.
        Type("UICamera ShowCdKeyAnchor", "UICamera/CDKeyContainer(Clone)/input=WELCOME2024", "UICamera/CDKeyContainer(Clone) SenPost");
        // A known code shows Text("1360") and pays 100 diamonds, with the award panel open.
        Assert.True(Until(() => Shows(Text("1360")) && GameData.GetInstance().Diamond == diamond + 100), Failure.Screen());
        Assert.True(Active("UICamera/getAwardAnchor"));
        Type("UICamera/CDKeyContainer(Clone)/input=NOSUCHCODE", "UICamera/CDKeyContainer(Clone) SenPost");
        // An unknown code is refused with Text("1355"), and the balance stays at diamond + 100.
        Assert.True(Until(() => Shows(Text("1355"))), Failure.Screen());
        Assert.Equal(diamond + 100, GameData.GetInstance().Diamond);
    }
}
