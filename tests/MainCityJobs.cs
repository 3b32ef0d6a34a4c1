// Base of the job tests that start in the main city: a fresh account registers, logs in and enters the game against the
// stand-in server, as the player would type it; the test then drives its job with the same lines.
using System;
using System.Diagnostics;
using System.IO;
using StandInHost;
using UnityEngine;
using Xunit;

public abstract class MainCityJobs : IClassFixture<StandInServer>, IDisposable
{
    readonly string dataRoot = Path.Combine(Path.GetTempPath(), "standin-player-" + Guid.NewGuid().ToString("N"));
    protected readonly string name = "p" + Guid.NewGuid().ToString("N").Substring(0, 9);

    protected MainCityJobs(StandInServer server)
    {
        Environment.SetEnvironmentVariable("LOGINHOST", server.Url);
        try { EnterMainCity(); }
        catch { Dispose(); throw; }
    }

    void EnterMainCity()
    {
        StandInPlayer.Reset();
        StandInPlayer.DataRoot = dataRoot;
        StandInPlayer.ResourcesRoot = Program.FindResources();
        StandInPlayer.RealTime = true;
        Scenes.Register();
        StandInPlayer.Start("Loading");
        Assert.True(Until(() => Active("UICamera/LandAnchor")), Commands.Show());
        Type("UICamera SignGame", "UICamera/signUserName=" + name, "UICamera/signPwd=secret1", "UICamera/verSignPwd=secret1", "UICamera Siging");
        Assert.True(Until(() => Active("UICamera/ServerEnterAnchor")), Commands.Show());
        GameData.GetInstance().Camp = -1;   // as in a new program: GameData outlives StandInPlayer.Reset
        Type("UICamera ConnectGameServer");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && GameData.GetInstance().Init, 30), Commands.Show());
        FollowTheTutorial();
        Until(() => false, 1);   // the main city's replies settle
    }

    // A new account's first entry runs the city's tutorial (UserGride): the player taps what its finger points at, step by step.
    protected static void FollowTheTutorial()
    {
        Assert.True(Until(() => UserGride.GetInstance().IsStart), Commands.Show());
        foreach (Guide step in Table.GetGrideList(GameData.GetInstance().Level))
        {
            Assert.True(Until(() => Active("UICamera/GuidePanel/GuideSprite") && Label("UICamera/GuidePanel/GuideAnchor/Text") == step.grideText), Commands.Show());
            Type(step.parentName + "/" + step.name + " OnClick");
        }
        Assert.False(UserGride.GetInstance().IsStart);
    }

    public void Dispose()
    {
        GameServerNetProcess gsnp = GameServerNetProcess.GetInstance();
        if (gsnp != null) gsnp.ClearSocket();
        StandInPlayer.Reset();
        StandInPlayer.RealTime = false;
        try { Directory.Delete(dataRoot, true); } catch (IOException) { }
    }

    // Runs frames until the condition holds (false after the given seconds).
    protected static bool Until(Func<bool> done, double seconds = 30)
    {
        var watch = Stopwatch.StartNew();
        while (!done())
        {
            if (watch.Elapsed.TotalSeconds > seconds) return false;
            StandInPlayer.Step();
        }
        return true;
    }

    protected static void Type(params string[] lines)
    {
        foreach (string line in lines) Assert.Equal("ok", Commands.Run(line));
        StandInPlayer.Step();
    }

    protected static bool Shows(string text) => Commands.Show().Contains("\"" + text + "\"");

    protected static bool Active(string path) => GameObject.Find(path) != null;

    protected static string Label(string path)
    {
        GameObject go = GameObject.Find(path);
        return go != null ? go.GetComponent<UILabel>().text : "";
    }
}
