// A1, the version gate (ResourceIdentify.GetVersion): the login host answers "<patch>,<app version>"; the client on app
// version 1.0.0 with patch 1 goes on to the login screen, downloads the patch, or stays with a dialog: update from the store (1411)
// or retry (1330). The stand-in's dialog prefab is blank, so the dialog is seen as the clone of MessageBox1, without its text.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests : IDisposable
{
    readonly LoginHost host = new LoginHost();
    readonly string dataRoot = RuleHost.NewDataRoot();

    public void Dispose()
    {
        host.Dispose();
        RuleHost.End(dataRoot);
    }

    static bool Dialog() => GameObject.Find("MessageBox1(Clone)") != null;

    static bool Settled() => Application.loadedLevelName == "Landing" || Dialog();

    [Theory]
    [InlineData("1,1.0.0", false)]    // same app version, same patch
    [InlineData("1,0.9.9", false)]    // the server's app version is older
    [InlineData("1", false)]          // patch only
    [InlineData("1,1.1.0", true)]     // newer app on the server: 1411, update from the store
    [InlineData(null, true)]          // the host fails: 1330, retry
    public void VersionGate(string reply, bool dialog)
    {
        host.Version = reply;
        RuleHost.Launch(host, dataRoot);
        Assert.True(RuleHost.Until(Settled), Failure.Screen());
        StandInPlayer.Step();
        Assert.Equal(dialog ? "Loading" : "Landing", Application.loadedLevelName);
        Assert.Equal(dialog, Dialog());
        Assert.DoesNotContain(host.Paths, p => p.StartsWith("/doh/"));
    }

    [Fact]
    public void ANewPatchIsDownloadedAndUnpackedBeforeTheLoginScreen()
    {
        host.Version = "2,1.0.0";
        host.Patch = RuleHost.Zip("<Data><version>2</version></Data>", "version.xml");
        RuleHost.Launch(host, dataRoot);
        Assert.True(RuleHost.Until(Settled), Failure.Screen());
        StandInPlayer.Step();
        Assert.Equal("Landing", Application.loadedLevelName);
        Assert.Contains("/doh/upload/2.zip", host.Paths);
        Assert.Contains("<version>2</version>", File.ReadAllText(Path.Combine(Application.persistentDataPath, "StreamingAssets", "version.xml")));
    }
}
