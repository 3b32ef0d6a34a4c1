/*
 * Plays the main city as its player through the MainCityJobs helpers, against the StandInServer
 * given to the constructor. It checks the nickname label, the account panel's server switch and
 * account change, and quitting. Panels are reached by sending handler names to UI paths, and each
 * step is checked through Until before the next one is sent.
 */
using StandInHost;
using UnityEngine;
using Xunit;

public class CityTests : MainCityJobs
{
    public CityTests(StandInServer server) : base(server) { }

    [Fact]
    public void B1_TheMainCityShowsThePlayer()
    {
        Assert.True(Until(() => Label("UICamera/userName") == GameData.GetInstance().NickName), Failure.Screen());
    }

    const string AccountUI = "UICamera/AccountConfUI(Clone)";

    static void OpenAccount()
    {
        Until(() => false, 1.1);   // MainScene.CanShowPanel: one panel a second
        Type("UICamera OpenGameConfigAnchor", "UICamera/GameConfigAnchor(Clone) Account");
        Assert.True(Active(AccountUI), Failure.Screen());
    }

    /// <summary>
    /// Landing counts only when the loaded level and its enter anchor both match; either one alone
    /// is not enough.
    /// </summary>
    static bool AtLanding() => Application.loadedLevelName == "Landing" && Active("UICamera/EnterAnchor");

    [Fact]
    public void A11_SwitchServerNeedsARowAndBothItAndChangeAccountReturnToLanding()
    {
        OpenAccount();
        Type(AccountUI + " SwitchServer");
        // SwitchServer with no row chosen only shows the 1160 text. The server list is then opened
        // and polled until a row's name label is filled.
        Assert.True(Shows(GameLangrage.GetCharactor("1160")), Failure.Screen());
        Type(AccountUI + " ChangeServer");
        Assert.True(Until(() => Label(AccountUI + "/parent/ServerItem(Clone)/nameLabel").Length > 0), Failure.Screen());
        Type(AccountUI + "/parent/ServerItem(Clone) Selected", AccountUI + " SwitchServer");
        Assert.True(Until(AtLanding), Failure.Screen());
        Type("UICamera Land2");
        Assert.True(Until(() => Active("UICamera/ServerEnterAnchor")), Failure.Screen());
        Type("UICamera ConnectGameServer");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Label("UICamera/userName").Length > 0), Failure.Screen());
        OpenAccount();
        Type(AccountUI + " ChangeAccount");   // the platform's logout, then the server's clear-player reply
        Assert.True(Until(AtLanding), Failure.Screen());
    }

    [Fact]
    public void A12_QuitFromTheCityClosesTheConnection()
    {
        Assert.True(GameServerNetProcess.GetInstance().IsConnected());
        Type("UICamera Quit");
        Assert.False(GameServerNetProcess.GetInstance().IsConnected());
    }
}
