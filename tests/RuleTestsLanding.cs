// A2/A3, the login screen's own input checks (Landing.Siging, Landing.Land): a refused form shows its text and sends nothing.
// (A2's short name on the register form is covered by StartJobsTests.)
using System;
using StandInHost;
using UnityEngine;
using Xunit;

public class LandingTests : IDisposable
{
    readonly LoginHost host = new LoginHost { Version = "1,1.0.0" };
    readonly string dataRoot = RuleHost.NewDataRoot();

    public void Dispose()
    {
        host.Dispose();
        RuleHost.End(dataRoot);
    }

    [Theory]
    [InlineData("SignGame", "sign", "player1", "abc12", "abc12", "835")]     // register: password under 6 characters
    [InlineData("SignGame", "sign", "player1", "secret1", "secret2", "9")]   // register: the two passwords differ
    [InlineData(null, "land", "abc", "secret1", null, "8")]                  // log in: name under 6 characters
    public void RefusedFormShowsItsTextAndSendsNothing(string open, string form, string name, string pwd, string again, string text)
    {
        RuleHost.Launch(host, dataRoot);
        Assert.True(RuleHost.Until(() => Application.loadedLevelName == "Landing" && GameObject.Find("UICamera/LandAnchor") != null));
        if (open != null) Assert.Equal("ok", Commands.Run("UICamera " + open));
        Assert.Equal("ok", Commands.Run("UICamera/" + form + "UserName=" + name));
        Assert.Equal("ok", Commands.Run("UICamera/" + form + "Pwd=" + pwd));
        if (again != null) Assert.Equal("ok", Commands.Run("UICamera/verSignPwd=" + again));
        Assert.Equal("ok", Commands.Run(open != null ? "UICamera Siging" : "UICamera Land"));
        for (int i = 0; i < 15; i++) StandInPlayer.Step();
        Assert.True(RuleHost.Shows(GameLangrage.GetCharactor(text)), Failure.Screen());
        Assert.DoesNotContain(host.Paths, p => p.StartsWith("/ocean/"));
    }
}
