// Base of the job tests that start in the main city: a fresh account registers, logs in and enters the game against the
// stand-in server, as the player would type it; the test then drives its job with the same lines.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
        Failure.Begin();
        StandInPlayer.Reset();
        StandInPlayer.DataRoot = dataRoot;
        StandInPlayer.ResourcesRoot = Program.FindResources();
        StandInPlayer.RealTime = true;
        Scenes.Register();
        StandInPlayer.Start("Loading");
        Assert.True(Until(() => Active("UICamera/LandAnchor")), Failure.Screen());
        Type("UICamera SignGame", "UICamera/signUserName=" + name, "UICamera/signPwd=secret1", "UICamera/verSignPwd=secret1", "UICamera Siging");
        Assert.True(Until(() => Active("UICamera/ServerEnterAnchor")), Failure.Screen());
        GameData.GetInstance().Camp = -1;   // as in a new program: GameData outlives StandInPlayer.Reset
        Type("UICamera ConnectGameServer");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && GameData.GetInstance().Init, 30), Failure.Screen());
        FollowTheTutorial();
        Until(() => false, 1);   // the main city's replies settle
    }

    // A new account's first entry runs the city's tutorial (UserGride): the player taps what its finger points at, step by step.
    protected static void FollowTheTutorial()
    {
        Assert.True(Until(() => UserGride.GetInstance().IsStart), Failure.Screen());
        foreach (Guide step in Table.GetGrideList(GameData.GetInstance().Level))
        {
            Assert.True(Until(() => Active("UICamera/GuidePanel/GuideSprite") && Label("UICamera/GuidePanel/GuideAnchor/Text") == step.grideText), Failure.Screen());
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

// What a failing job test's message shows: the screen, and the player's error lines since the test began (Debug.LogError and
// LogException go to standard error, which a test run does not keep).
static class Failure
{
    static readonly ConcurrentQueue<string> errors = new ConcurrentQueue<string>();

    static Failure()
    {
        Application.logMessageReceived += (text, trace, type) => { if (type != LogType.Log && type != LogType.Warning) errors.Enqueue(text); };
    }

    public static void Begin() => errors.Clear();

    public static string Screen() =>
        Commands.Show() + (errors.IsEmpty ? "" : "\nThe player's errors (" + errors.Count + "), the first ones:\n" + string.Join("\n", errors.Take(10)));
}
