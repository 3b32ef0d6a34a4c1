// Stand-in for the game server's player database: one JSON file per player in <data>/players,
// kept in memory and written back after every change. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace StandIn
{
    static class Store
    {
        static string dir;
        static readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        static readonly object gate = new object();

        public static void Load(string d)
        {
            dir = d;
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(dir, "*.json"))
            {
                Player p = Json.Read<Player>(File.ReadAllText(f));
                players[p.Pid] = p;
            }
        }

        public static bool Exists(string pid)
        {
            lock (gate) return pid != null && players.ContainsKey(pid);
        }

        public static bool NameTaken(string name)
        {
            lock (gate) return players.Values.Any(p => p.Name == name);
        }

        public static string PidOfLogin(string loginId)
        {
            lock (gate) return players.Values.Where(p => p.LoginId == loginId).Select(p => p.Pid).FirstOrDefault();
        }

        /// <summary>A new player from the settings' starting state, pid "&lt;server&gt;f&lt;number&gt;".</summary>
        public static Player Create(string loginId)
        {
            lock (gate)
            {
                Player p = Settings.NewPlayer();
                p.Pid = Settings.ServerId + "f" + (10001 + players.Count);
                p.LoginId = loginId;
                p.Name = "Cmdr" + (10001 + players.Count);
                p.Created = Clock.Now;
                foreach (UnitState u in p.Units.Where(u => string.IsNullOrEmpty(u.Id))) u.Id = p.NewId("u");
                foreach (MailState m in p.Mails.Where(m => string.IsNullOrEmpty(m.Id)))
                {
                    m.Id = p.NewId("m");
                    m.Time = Clock.NowMs;
                }
                // Three PVE teams of 5 places and three PVP teams of 10; the first of each holds the starting units.
                for (int i = p.Teams5.Count; i < 3; i++) p.Teams5.Add(NewTeam(p, "t" + (i + 1), 5, i == 0));
                for (int i = p.Teams10.Count; i < 3; i++) p.Teams10.Add(NewTeam(p, "p" + (i + 1), 10, i == 0));
                players[p.Pid] = p;
                Save(p);
                return p;
            }
        }

        static TeamState NewTeam(Player p, string id, int places, bool first)
        {
            var t = new TeamState { Id = id, Selected = first };
            for (int i = 0; i < places; i++) t.Slots.Add(first && i < p.Units.Count ? p.Units[i].Id : string.Empty);
            return t;
        }

        /// <summary>Runs a change on one player under the store lock and saves it.</summary>
        public static T Update<T>(string pid, Func<Player, T> change)
        {
            lock (gate)
            {
                Player p;
                if (pid == null || !players.TryGetValue(pid, out p)) throw new Refused(Err.NotExist);
                p.RefillOil(Clock.Now);
                T r = change(p);
                Save(p);
                return r;
            }
        }

        /// <summary>Reads one player under the store lock, without saving.</summary>
        public static T Read<T>(string pid, Func<Player, T> look)
        {
            lock (gate)
            {
                Player p;
                if (pid == null || !players.TryGetValue(pid, out p)) throw new Refused(Err.NotExist);
                p.RefillOil(Clock.Now);
                return look(p);
            }
        }

        public static void Update(string pid, Action<Player> change)
        {
            Update(pid, p => { change(p); return 0; });
        }

        /// <summary>A look at all players (rankings, friend lists...), under the lock.</summary>
        public static T Query<T>(Func<IEnumerable<Player>, T> q)
        {
            lock (gate) return q(players.Values);
        }

        public static Player Peek(string pid)
        {
            lock (gate)
            {
                Player p;
                return pid != null && players.TryGetValue(pid, out p) ? p : null;
            }
        }

        static void Save(Player p)
        {
            Json.WriteFile(Path.Combine(dir, p.Pid + ".json"), p);
        }

        /// <summary>The ladder rank list the client reads from its ladderSiteUrl.</summary>
        public static object LadderRank()
        {
            return Query(all => all.OrderByDescending(p => p.LadderScore).ThenBy(p => p.Pid).Select((p, i) => new Dictionary<string, object>
            {
                { "pid", p.Pid }, { "name", p.Name }, { "icon", p.Icon }, { "score", p.LadderScore }, { "mrank", p.LadderRank },
                { "rank", i + 1 }, { "level", p.Level }, { "vip", p.Vip }, { "serName", Settings.ServerName },
            }).ToList());
        }
    }

    static class Clock
    {
        /// <summary>Server time in milliseconds since 1970 (what Pong carries).</summary>
        public static long NowMs { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); } }
        /// <summary>Server time in seconds since 1970.</summary>
        public static long Now { get { return NowMs / 1000; } }
    }
}
