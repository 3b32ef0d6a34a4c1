// Stand-in for the game's login, download and game servers. A game's server is not rebuilt here:
// this is a plain stand-in, listening on 127.0.0.1 only, that lets the client's code run.
// Start: dotnet run --project stubs/Server -- --http 8085 --tcp 8086 --data <folder>
//   --gvg <port>          guild-war connection (default tcp+1)
//   --battle <port>       battle connection (default tcp+2)
//   --assets <folder>     folder served as the patch zip (default src/StreamingAssets)
//   --app-version <v>     app version sent by /version (default 1.0.0)
//   --schema <file>       table column layout (default <assets>/../Resources/TableRes.txt)
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace StandIn
{
    static class Program
    {
        public static int HttpPort = 8085, TcpPort = 8086, GvgPort, BattlePort;
        public static string DataDir, AssetsDir, AppVersion = "1.0.0";
        public const string Host = "127.0.0.1";

        static int Main(string[] args)
        {
            var opt = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (!args[i].StartsWith("--"))
                {
                    Console.Error.WriteLine("unexpected argument: " + args[i]);
                    return 2;
                }
                opt[args[i].Substring(2)] = args[i + 1];
            }
            string v;
            if (opt.TryGetValue("http", out v)) HttpPort = int.Parse(v);
            if (opt.TryGetValue("tcp", out v)) TcpPort = int.Parse(v);
            GvgPort = opt.TryGetValue("gvg", out v) ? int.Parse(v) : TcpPort + 1;
            BattlePort = opt.TryGetValue("battle", out v) ? int.Parse(v) : TcpPort + 2;
            if (opt.TryGetValue("app-version", out v)) AppVersion = v;
            DataDir = Path.GetFullPath(opt.TryGetValue("data", out v) ? v : "server-data");
            AssetsDir = Path.GetFullPath(opt.TryGetValue("assets", out v) ? v : Path.Combine("src", "StreamingAssets"));
            Directory.CreateDirectory(DataDir);

            Settings.Load(Path.Combine(AppContext.BaseDirectory, "settings.json"));
            Tables.Load(Path.Combine(AssetsDir, "Table"), Path.GetFullPath(opt.TryGetValue("schema", out v) ? v : Path.Combine(AssetsDir, "..", "Resources", "TableRes.txt")));
            Accounts.Load(Path.Combine(DataDir, "accounts.json"));
            Store.Load(Path.Combine(DataDir, "players"));
            GameServer.LoadGuilds(Path.Combine(DataDir, "guilds.json"));

            GameServer.Install();
            HttpServer.Start(HttpPort);
            Console.WriteLine("http   http://" + Host + ":" + HttpPort + "/  (login, /version, patch zip, cdkey)");
            foreach (var conn in Links.All)
            {
                int port = conn.Key == Link.Main ? TcpPort : conn.Key == Link.Gvg ? GvgPort : BattlePort;
                TcpServer.Start(port, conn.Key);
                Console.WriteLine(conn.Value.PadRight(7) + Host + ":" + port);
            }
            Console.WriteLine("data   " + DataDir);
            Console.WriteLine("assets " + AssetsDir);
            Console.WriteLine("client setting: -loginhost=http://" + Host + ":" + HttpPort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
