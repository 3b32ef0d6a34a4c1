// Common's rules that jobs rest on: the patch unzip (A1) and the in-memory encryption of unit numbers.
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

public class CommonTests : IDisposable
{
    readonly string dataRoot = Path.Combine(Path.GetTempPath(), "rule-test-" + Guid.NewGuid().ToString("N"));

    public CommonTests() { StandInPlayer.DataRoot = dataRoot; }

    public void Dispose() { try { Directory.Delete(dataRoot, true); } catch (IOException) { } }

    [Fact]
    public void SaveZipUnpacksUnderTheNamedFolderAndSkipsEntriesThatEscapeIt()
    {
        Assert.True(Common.SaveZip("StreamingAssets", "url", RuleHost.Zip("x", "Table/", "Table/A.bytes", "../escaped.txt", "Table/../../up.txt", "version.xml")));
        string root = Path.Combine(Application.persistentDataPath, "StreamingAssets");
        Assert.Equal("x", File.ReadAllText(Path.Combine(root, "Table", "A.bytes")));
        Assert.True(File.Exists(Path.Combine(root, "version.xml")));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "escaped.txt")));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "up.txt")));
        // A download that is no zip fails, and ResourceIdentify then shows the retry box (1330).
        Assert.False(Common.SaveZip("StreamingAssets", "url", System.Text.Encoding.UTF8.GetBytes("<html>not found</html>")));
    }

    // Unit numbers, attack, defence, hp and crit live in memory encrypted with Game's random TripleDES key and IV.
    [Theory]
    [InlineData("99")]
    [InlineData("1234567890123")]
    public void DecryptGivesBackWhatEncryptWasGiven(string value)
    {
        var des = TripleDES.Create();
        des.GenerateKey();
        des.GenerateIV();
        byte[] secret = Common.Encrypt(value, des.Key, des.IV);
        Assert.NotEqual(System.Text.Encoding.UTF8.GetBytes(value), secret);
        Assert.Equal(value, Common.Decrypt(secret, des.Key, des.IV));
    }
}
