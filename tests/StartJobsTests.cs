// Jobs A1-A7 from the start: the player stand-in (stubs/Player) builds the scenes and runs the frame loop in this process, the
// stand-in server (stubs/Server) runs as a child process on free ports, and each test drives the lines a player would type.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using StandInHost;
using UnityEngine;
using Xunit;

public sealed class StandInServer : IDisposable
{
    public readonly string Url;
    readonly Process process;
    /// <summary>
    /// A new GUID makes the data folder, passed as --data, unique to this server instance.
    /// </summary>
    readonly string data = Path.Combine(Path.GetTempPath(), "standin-server-" + Guid.NewGuid().ToString("N"));

    public StandInServer()
    {
        // The two GetDirectoryName calls climb from the resources path to the folder whose
        // src/StreamingAssets is passed as --assets.
        string repo = Path.GetDirectoryName(Path.GetDirectoryName(Program.FindResources()));
        // A free port found here may be taken (by an outgoing connection) before the server binds it; the server then exits: again.
        for (int attempt = 1; ; attempt++)
        {
            // The ports go to --http, --tcp, --gvg and --battle, in that order.
            int[] ports = { FreePort(), FreePort(), FreePort(), FreePort() };
            // DOTNET_HOST_PATH names the dotnet running the tests; without it, dotnet is looked up
            // on the PATH.
            var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            };
            foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Server.dll"), "--http", ports[0].ToString(), "--tcp", ports[1].ToString(),
                "--gvg", ports[2].ToString(), "--battle", ports[3].ToString(), "--data", data, "--assets", Path.Combine(repo, "src", "StreamingAssets") })
                psi.ArgumentList.Add(a);
            process = Process.Start(psi);
            // Both streams are redirected and read asynchronously with empty handlers, so the
            // child's output is drained and a full pipe cannot stall it.
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine(); process.BeginErrorReadLine();
            // Url is set before the server is confirmed up; a failed attempt's value is
            // overwritten by the next one.
            Url = "http://127.0.0.1:" + ports[0];
            var watch = Stopwatch.StartNew();
            while (!process.HasExited && !ports.All(Listening) && watch.Elapsed.TotalSeconds <= 20) System.Threading.Thread.Sleep(100);
            if (!process.HasExited && ports.All(Listening)) return;
            // A failed attempt is killed and its data folder removed; the next attempt reuses the
            // same data path.
            Dispose();
            // The loop has no exit condition, so the third failure is what ends it, and at most
            // three starts are tried.
            if (attempt == 3) throw new InvalidOperationException("stand-in server did not start");
        }
    }

    // Stops or resumes the server process (SIGSTOP, SIGCONT): a server slow to answer.
    public void Hold(bool stop) => Process.Start("kill", (stop ? "-STOP " : "-CONT ") + process.Id).WaitForExit();

    static int FreePort()
    {
        // Binding port 0 lets the system pick a free port; stopping the listener at once frees it
        // for the server, which leaves the race described above.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static bool Listening(int port)
    {
        // A refused connection raises SocketException, meaning nothing is listening on that port
        // yet.
        try { using (var c = new TcpClient()) { c.Connect(IPAddress.Loopback, port); return true; } }
        catch (SocketException) { return false; }
    }

    public void Dispose()
    {
        // Kill(true) ends the whole process tree; an InvalidOperationException is ignored, and a
        // folder that cannot be deleted is left in place.
        try { process.Kill(true); process.WaitForExit(5000); } catch (InvalidOperationException) { }
        process.Dispose();
        try { Directory.Delete(data, true); } catch (IOException) { }
    }
}

/// <summary>
/// Each test gets its own player data folder and account name while sharing the class's server. The
/// constructor points LOGINHOST at that server and launches the player up to the login screen.
/// </summary>
public class StartJobsTests : IClassFixture<StandInServer>, IDisposable
{
    readonly string dataRoot = Path.Combine(Path.GetTempPath(), "standin-player-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// The name is "p" plus nine hex digits, ten characters in all, unlike the three-letter name
    /// that A2 expects to be refused.
    /// </summary>
    readonly string name = "p" + Guid.NewGuid().ToString("N").Substring(0, 9);

    public StartJobsTests(StandInServer server)
    {
        Environment.SetEnvironmentVariable("LOGINHOST", server.Url);
        // A constructor that throws leaves no instance for xUnit to dispose, so the cleanup is run
        // here before rethrowing.
        try { Launch(); }
        catch { Dispose(); throw; }
    }

    // From the first scene to the login screen, as the player program does, with the data folder of this test.
    void Launch()
    {
        Failure.Begin();
        // Reset comes before the roots are set, so no state from the previous test survives into
        // this launch.
        StandInPlayer.Reset();
        StandInPlayer.DataRoot = dataRoot;
        StandInPlayer.ResourcesRoot = Program.FindResources();
        StandInPlayer.RealTime = true;
        Scenes.Register();
        StandInPlayer.Start("Loading");
        // Either anchor counts: a data folder with a saved account shows EnterAnchor instead of
        // LandAnchor.
        Assert.True(Until(() => Application.loadedLevelName == "Landing" && (Active("UICamera/LandAnchor") || Active("UICamera/EnterAnchor"))),
            "login screen not reached:\n" + Failure.Screen());
    }

    public void Dispose()
    {
        GameServerNetProcess gsnp = GameServerNetProcess.GetInstance();
        // Closes any game-server socket so no connection carries over into the next test.
        if (gsnp != null) gsnp.ClearSocket();
        PlatformSdk.Platform.SetDeviceAccount(null, null);
        StandInPlayer.Reset();
        StandInPlayer.RealTime = false;
        try { Directory.Delete(dataRoot, true); } catch (IOException) { }
    }

    // Runs frames until the condition holds (false after the given seconds).
    static bool Until(Func<bool> done, double seconds = 15)
    {
        var watch = Stopwatch.StartNew();
        // The condition is checked before each frame, so a condition already true returns at once
        // without stepping.
        while (!done())
        {
            if (watch.Elapsed.TotalSeconds > seconds) return false;
            StandInPlayer.Step();
        }
        return true;
    }

    static void Type(params string[] lines)
    {
        // Each line must be accepted with "ok"; a single frame is run only after all lines have
        // gone in.
        foreach (string line in lines) Assert.Equal("ok", Commands.Run(line));
        StandInPlayer.Step();
    }

    /// <summary>
    /// Matches a whole quoted string in the screen dump, so text that is only part of a longer
    /// label does not count.
    /// </summary>
    static bool Shows(string text) => Commands.Show().Contains("\"" + text + "\"");

    static bool Active(string path) => GameObject.Find(path) != null;

    void Register(string user)
    {
        // The same password is typed twice; success is judged by the account name saved in
        // PlayerPrefs.
        Type("UICamera SignGame", "UICamera/signUserName=" + user, "UICamera/signPwd=secret1", "UICamera/verSignPwd=secret1", "UICamera Siging");
        Assert.True(Until(() => PlayerPrefs.GetString("UserName") == user), Failure.Screen());
    }

    // Registers the test's account, then starts again: the login screen now offers the saved account.
    void Registered()
    {
        Register(name);
        Launch();
    }

    void LogIn(string password)
    {
        Type("UICamera ChangeAccount", "UICamera/landUserName=" + name, "UICamera/landPwd=" + password, "UICamera Land");
    }

    /// <summary>
    /// Both the login id and the server-enter screen are required, so a login id alone does not
    /// count.
    /// </summary>
    static bool LoggedIn() => !string.IsNullOrEmpty(Game.GetInstance().loginID) && Active("UICamera/ServerEnterAnchor");

    [Fact]
    public void A1_LaunchPatchesTheTablesIntoAnEmptyDataFolder()
    {
        // dataRoot is new for every test, so these files can only have been written by the launch.
        string tables = Path.Combine(Application.persistentDataPath, "StreamingAssets");
        Assert.True(File.Exists(Path.Combine(tables, "version.xml")));
        Assert.True(File.Exists(Path.Combine(tables, "Table", "ErrorCodeTable.bytes")));
        Assert.True(Active("UICamera/LandAnchor"));
    }

    [Fact]
    public void A2_RegisterRefusesAShortNameThenSavesTheAccount()
    {
        // The three-letter name is refused at once with text "8", without waiting for the server.
        Type("UICamera SignGame", "UICamera/signUserName=abc", "UICamera/signPwd=secret1", "UICamera/verSignPwd=secret1", "UICamera Siging");
        Assert.True(Shows(GameLangrage.GetCharactor("8")), Failure.Screen());
        Register(name);
        Assert.False(string.IsNullOrEmpty(Game.GetInstance().loginID));
    }

    [Fact]
    public void A3_LogInRefusesAWrongPasswordThenListsTheServers()
    {
        Registered();
        LogIn("wrong12");
        // A wrong password opens a Message box and leaves the login id empty.
        Assert.True(Until(() => Commands.Show().Contains("Message(Clone)")), Failure.Screen());
        Assert.True(string.IsNullOrEmpty(Game.GetInstance().loginID));
        LogIn("secret1");
        Assert.True(Until(LoggedIn), Failure.Screen());
        Assert.NotEqual("", Label("ForeServerName"));
    }

    [Fact]
    public void A4_QuickLoginUsesTheSavedAccount()
    {
        Registered();
        Assert.True(Active("UICamera/EnterAnchor") && Shows(name), Failure.Screen());
        Type("UICamera Land2");
        Assert.True(Until(LoggedIn), Failure.Screen());
    }

    [Fact]
    public void A5_GuestPlaySavesAGuestAccount()
    {
        Type("UICamera TroustLand");
        Assert.True(Until(() => PlayerPrefs.GetInt("Tourist") == 1 && LoggedIn()), Failure.Screen());
        // The guest account's saved number starts with the fixed prefix checked here.
        Assert.StartsWith("游客", PlayerPrefs.GetString("TourstNumber"));
    }

    [Fact]
    public void A6_ChooseAServer()
    {
        Registered();
        Type("UICamera Land2");
        Assert.True(Until(LoggedIn), Failure.Screen());
        Type("UICamera OpenServerList");
        Transform rows = GameObject.Find("UICamera/serverListRoot").transform;
        Assert.True(rows.childCount > 0, Failure.Screen());
        // Each row is named by its server id, and its first child holds the name label.
        string sid = rows.GetChild(0).name, serverName = rows.GetChild(0).GetChild(0).GetComponent<UILabel>().text;
        Type("UICamera/serverListRoot/" + sid + " OnClick");
        Assert.Equal(int.Parse(sid), Game.GetInstance().ServerID);
        // The chosen id is stored both in Game and in PlayerPrefs, and the enter screen shows its
        // name.
        Assert.Equal(int.Parse(sid), PlayerPrefs.GetInt("ServerID"));
        Assert.True(Active("UICamera/ServerEnterAnchor"), Failure.Screen());
        Assert.Equal(serverName, Label("ForeServerName"));
    }

    [Fact]
    public void A7_EnterTheGameReachesTheMainCityWithTheResourcesOnItsTopBar()
    {
        Registered();
        Type("UICamera Land2");
        Assert.True(Until(LoggedIn), Failure.Screen());
        GameData.GetInstance().Camp = -1;   // as in a new program: GameData outlives StandInPlayer.Reset
        Type("UICamera ConnectGameServer");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Label("userMoney").Length > 0, 30), Failure.Screen());
        GameData data = GameData.GetInstance();
        Assert.Equal(data.NickName, Label("userName"));
        // The top bar groups thousands with "N0" and shows oil against a cap of 200.
        Assert.Equal(data.Gold.ToString("N0"), Label("userMoney"));
        Assert.Equal(data.Diamond.ToString("N0"), Label("userDiamond"));
        Assert.Equal(data.Iron.ToString("N0"), Label("userIron"));
        Assert.Equal(data.Oil + "/200", Label("userOil"));
    }

    [Fact]
    public void A8_SdkLoginEntersTheCityWithTheDeviceAccountAndAsksOnceForAnUpdate()
    {
        Registered();
        SDKManager.CanUpdate = false;   // as in a new program
        Type("UICamera FreeLand");
        // With no device account set, FreeLand stays on the FreeLandBtn screen without logging in.
        Assert.True(Active("UICamera/FreeLandBtn") && string.IsNullOrEmpty(Game.GetInstance().loginID), Failure.Screen());
        PlatformSdk.Platform.SetDeviceAccount(name, "secret1");   // what stubs/Player's --device-account sets
        GameData.GetInstance().Camp = -1;
        Type("UICamera FreeLand");
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Label("userMoney").Length > 0, 30), Failure.Screen());
        GameServerNetProcess.GetInstance().ClearSocket();
        // Also dropping the socket and relaunching makes this FreeLand a fresh start that meets
        // the version check.
        PlayerPrefs.SetString("Version", "0");   // the stand-in's version now differs from the one this device last saw
        Launch();
        Type("UICamera FreeLand");
        // The relaunched FreeLand shows Text("1165").
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("1165"))), Failure.Screen());
    }

    [Fact]
    public void A9_ForgotPasswordRefusesAShortNameAndABadMail()
    {
        Type("UICamera Enter", "UICamera ForgetPwd");
        Assert.True(Active("UICamera/ForgetPwdAnchor"), Failure.Screen());
        Type("UICamera/mailUserName=abc", "UICamera/mailAddress=a@b.cn", "UICamera Mail");
        Assert.True(Shows(GameLangrage.GetCharactor("8")), Failure.Screen());
        // The bad mail, unlike the short name, is checked through Until, so its refusal with text
        // "33" may take frames to appear.
        Type("UICamera/mailUserName=" + name, "UICamera/mailAddress=not-a-mail", "UICamera Mail");
        Assert.True(Until(() => Shows(GameLangrage.GetCharactor("33"))), Failure.Screen());
    }

    // CampSelect (side, portrait and name, checks 128/129/125) is on no scene the program loads, and no reply reaches it: AuthStoC
    // sends the create request itself for an account without a player. So a new account's first entry creates its player, later ones find it.
    [Fact]
    public void A10_ANewAccountsPlayerIsCreatedOnItsFirstEntryOnly()
    {
        Registered();
        string pid = null;
        for (int entry = 0; entry < 2; entry++)
        {
            // The first entry uses the screen reached by the constructor; the second closes the
            // socket and launches again.
            if (entry > 0) { GameServerNetProcess.GetInstance().ClearSocket(); Launch(); }
            Type("UICamera Land2");
            Assert.True(Until(LoggedIn), Failure.Screen());
            GameData.GetInstance().Camp = -1;
            Type("UICamera ConnectGameServer");
            Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && Label("userName").Length > 0, 30), Failure.Screen());
            // On the first pass pid is null, so the Pid is compared with itself; the second pass
            // needs the same Pid again.
            Assert.Equal(pid ?? Game.GetInstance().Pid, Game.GetInstance().Pid);
            pid = Game.GetInstance().Pid;
        }
    }

    [Fact]
    public void A12_QuitFromLandingExitsTheApp()
    {
        Type("UICamera QuitGame");
        Assert.True(StandInPlayer.QuitRequested);
    }

    static string Label(string path)
    {
        // Paths are given relative to UICamera, and a missing object yields an empty string, so
        // Equal and Length checks fail instead of throwing.
        GameObject go = GameObject.Find("UICamera/" + path);
        return go != null ? go.GetComponent<UILabel>().text : "";
    }
}
