// What the rule tests share: a data folder holding the shipped tables where the patch puts them, a login host on 127.0.0.1
// answering /version and the patch download, and the launch from the first scene with the stand-in player's scenes.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using StandInHost;
using UnityEngine;

static class RuleHost
{
    // persistent/StreamingAssets with version.xml (patch 1) and the shipped tables, all but the ones left out.
    public static string NewDataRoot(params string[] leftOut)
    {
        string root = Path.Combine(Path.GetTempPath(), "rule-test-" + Guid.NewGuid().ToString("N"));
        string to = Path.Combine(root, "persistent", "StreamingAssets");
        string from = Path.Combine(Path.GetDirectoryName(Program.FindResources()), "StreamingAssets");
        Directory.CreateDirectory(Path.Combine(to, "Table"));
        File.Copy(Path.Combine(from, "version.xml"), Path.Combine(to, "version.xml"));
        foreach (string f in Directory.GetFiles(Path.Combine(from, "Table"), "*.bytes"))
            if (Array.IndexOf(leftOut, Path.GetFileName(f)) < 0) File.Copy(f, Path.Combine(to, "Table", Path.GetFileName(f)));
        return root;
    }

    // The tables are read once per process; the next Table.GetInstance() reads them again from the current DataRoot.
    public static void ForgetTables() =>
        typeof(Table).GetField("table", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);

    public static void Launch(LoginHost host, string dataRoot)
    {
        Failure.Begin();
        StandInPlayer.Reset();
        StandInPlayer.DataRoot = dataRoot;
        StandInPlayer.ResourcesRoot = Program.FindResources();
        StandInPlayer.RealTime = true;
        StandInPlayer.Version = "1.0.0";
        Environment.SetEnvironmentVariable("LOGINHOST", host.Url);
        Scenes.Register();
        StandInPlayer.Start("Loading");
    }

    public static void End(string dataRoot)
    {
        StandInPlayer.Reset();
        StandInPlayer.RealTime = false;
        try { Directory.Delete(dataRoot, true); } catch (IOException) { }
    }

    public static bool Until(Func<bool> done, double seconds = 10)
    {
        var watch = Stopwatch.StartNew();
        while (!done())
        {
            if (watch.Elapsed.TotalSeconds > seconds) return false;
            StandInPlayer.Step();
        }
        return true;
    }

    // Each file entry holds the text.
    public static byte[] Zip(string text, params string[] entries)
    {
        var ms = new MemoryStream();
        using (var zip = new ZipOutputStream(ms))
            foreach (string name in entries)
            {
                zip.PutNextEntry(new ZipEntry(name));
                byte[] b = Encoding.UTF8.GetBytes(name.EndsWith("/") ? "" : text);
                zip.Write(b, 0, b.Length);
            }
        return ms.ToArray();
    }

    public static bool Shows(string text) => Commands.Show().Contains("\"" + text + "\"");
}

sealed class LoginHost : IDisposable
{
    public readonly string Url;
    public string Version;  // body of /version; null answers 500
    public byte[] Patch;    // body of /doh/upload/<patch>.zip
    public readonly ConcurrentQueue<string> Paths = new ConcurrentQueue<string>();
    readonly HttpListener listener = new HttpListener();

    public LoginHost()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        try
        {
            while (true)
            {
                HttpListenerContext c = listener.GetContext();
                string path = c.Request.Url.AbsolutePath;
                Paths.Enqueue(path);
                byte[] body = path == "/version" && Version != null ? Encoding.UTF8.GetBytes(Version)
                    : path.StartsWith("/doh/upload/") ? Patch : null;
                c.Response.StatusCode = body != null ? 200 : 500;
                if (body != null) c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }
        catch (HttpListenerException) { }
        catch (ObjectDisposedException) { }
    }

    public void Dispose() => listener.Close();
}
