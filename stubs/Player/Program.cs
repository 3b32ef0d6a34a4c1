// Stand-in for the Unity player (the host program): sets where data and resources live, registers the scenes (Scenes.cs),
// reads the screen-and-mouse lines from standard input (Commands.cs) and runs the engine stand-in's frame loop from "Loading"
// until Application.Quit. Arguments: --data <folder> (default ./run/player), --resources <folder> (default the repo's
// src/Resources), --device-account <uid>:<token> (the platform account signed in on the device, for the SDK login;
// none: sign-in is cancelled); -loginhost=<url> is read by the game itself (Game.Awake) and passes through.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

namespace StandInHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "run/player", resources = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--resources" && i + 1 < args.Length) resources = args[++i];
                else if (args[i] == "--device-account" && i + 1 < args.Length)
                {
                    string[] account = args[++i].Split(new[] { ':' }, 2);
                    PlatformSdk.Platform.SetDeviceAccount(account[0], account.Length > 1 ? account[1] : string.Empty);
                }
            }
            StandInPlayer.DataRoot = Path.GetFullPath(data);
            StandInPlayer.ResourcesRoot = Path.GetFullPath(resources ?? FindResources());
            StandInPlayer.RealTime = true;
            Scenes.Register();

            var lines = new ConcurrentQueue<string>();
            var reader = new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Enqueue(l); }) { IsBackground = true };
            reader.Start();
            StandInPlayer.BetweenFrames += () =>
            {
                while (lines.TryDequeue(out var line)) Console.WriteLine(Commands.Run(line));
            };
            StandInPlayer.Run("Loading");
            return 0;
        }

        // The repo's src/Resources, looked for above the program's folder, then above the current folder.
        public static string FindResources()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "src", "Resources");
                    if (Directory.Exists(p)) return p;
                }
            return Path.GetFullPath(Path.Combine("src", "Resources"));
        }
    }
}
