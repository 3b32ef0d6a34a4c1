// Stand-in for the game server's request handling (main and guild-war connections). A game's
// server is not rebuilt here: each request gets the reply its client handler reads. Requests that
// change the kept state have their own handler (Handlers*.cs); every other request gets the plain
// rule reply: success, with the fields of the same name as the request's copied from it. A request
// the state refuses gets the failure reply (success false) with a code of the error table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ProtoBuf;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;

    /// <summary>Thrown by a handler to refuse a request with an error-table code.</summary>
    sealed class Refused : Exception
    {
        public readonly int Code;

        public Refused(int code) : base("refused " + code)
        {
            Code = code;
        }
    }

    /// <summary>Error-table codes the stand-in refuses with (ErrorCodeTable "code" column).</summary>
    static class Err
    {
        public const int NoRes = 230, NoTimes = 263, NoItem = 313, TooFew = 314, Locked = 329, Claimed = 608,
            NotExist = 656, NoCurrency = 1019, NoTimesToday = 1021, NoTarget = 1052, ClaimedToday = 1080,
            NoDiamond = 1332, LevelNoTimes = 258, GroupFull = 1422, LowLevel = 1428, BadPassword = 1463, RoomFull = 1466, InRoom = 1473,
            NotDone = 1279, FewPoints = 384, NotThisTime = 789, NotOpen = 456, Resting = 970;
    }

    /// <summary>One request being handled.</summary>
    sealed class Ctx
    {
        public Conn Conn;
        public Route Route;
        public object Request;
        /// <summary>Runs once the reply is sent.</summary>
        public Action After;

        public string Pid { get { return Conn.Pid; } }

        /// <summary>Runs a change on this connection's player and saves it.</summary>
        public T Change<T>(Func<Player, T> f)
        {
            if (Pid == null) throw new Refused(Err.NotExist);
            return Store.Update(Pid, f);
        }

        /// <summary>A look at this connection's player (under the store lock, not saved).</summary>
        public T Read<T>(Func<Player, T> f)
        {
            if (Pid == null) throw new Refused(Err.NotExist);
            return Store.Read(Pid, f);
        }
    }

    static partial class GameServer
    {
        delegate object Handler(Ctx ctx, object request);

        static readonly Dictionary<int, Handler> handlers = new Dictionary<int, Handler>();
        static readonly Dictionary<string, Conn> mains = new Dictionary<string, Conn>();
        static readonly Dictionary<string, Conn> gvgs = new Dictionary<string, Conn>();
        const short CheatCmd = 200;

        static void On<TReq>(C cmd, Func<Ctx, TReq, object> h)
        {
            handlers[(int)cmd] = (ctx, req) => h(ctx, (TReq)req);
        }

        public static void Install()
        {
            TcpServer.OnFrame = OnFrame;
            TcpServer.OnClose = OnClose;
            InstallLogin();
            InstallItems();
            InstallArmy();
            InstallSocial();
            InstallModes();
            InstallGuild();
            InstallWar();
            InstallRooms();
            InstallExtras();
            InstallRecharge();
        }

        static void OnClose(Conn c)
        {
            if (c.Link == Link.Battle)
            {
                Battle.Left(c);
                return;
            }
            if (c.Pid == null) return;
            bool current;
            lock (mains)
            {
                Conn cur;
                var map = c.Link == Link.Gvg ? gvgs : mains;
                current = map.TryGetValue(c.Pid, out cur) && cur == c;
                if (current) map.Remove(c.Pid);
            }
            if (current && c.Link == Link.Main)
            {
                Battle.Dequeue(c.Pid);
                LeaveRooms(c.Pid);
            }
        }

        static void OnFrame(Conn c, short cmd, byte[] body)
        {
            if (c.Link == Link.Battle)
            {
                Battle.OnFrame(c, cmd, body);
                return;
            }
            if (cmd == CheatCmd)
            {
                // The GM command (chat "gm ..." or the GM panel): the stand-in obeys none.
                Send(c, C.S2CCHEATRESPONSE, new CheatResponse { success = false, info = Tables.Error(Err.NotExist) });
                return;
            }
            Route r = Routes.Find(cmd);
            if (r == null)
            {
                Log.Line(c.Link + " cmd " + cmd + ": no reply is read for it");
                return;
            }
            object req = Serializer.NonGeneric.Deserialize(r.Request, new MemoryStream(body));
            var ctx = new Ctx { Conn = c, Route = r, Request = req };
            object rep;
            Handler h;
            Snapshot before = Snapshot.Of(c.Pid);
            try
            {
                if (c.Pid == null && r.Cmd != C.CAUTH && r.Cmd != C.CPING && r.Cmd != C.CCREATEPLAYER && r.Cmd != C.C2S_GVG_LOGIN_REQUEST)
                    throw new Refused(Err.NotExist);
                rep = handlers.TryGetValue(cmd, out h) ? h(ctx, req) : Plain(r.Reply, req);
            }
            catch (Refused e)
            {
                rep = Failure(r, req, e.Code);
            }
            Log.Line(c.Link + " " + (c.Pid ?? "-") + " " + r.Cmd + (rep == null ? "" : " -> " + Describe(rep)));
            if (rep != null) Send(c, r.Cmd, rep);
            ctx.After?.Invoke();
            if (r.Cmd != C.C2SGETRESREQUEST) Sync(c, before);
        }

        /// <summary>Tells a player's open main connection what a change made outside a request (HTTP) did.</summary>
        public static void SyncOnline(string pid, Action change)
        {
            Snapshot before = Snapshot.Of(pid);
            change();
            Conn c;
            lock (mains)
                if (!mains.TryGetValue(pid, out c)) return;
            Sync(c, before);
        }

        /// <summary>What the client shows of a player, to tell it afterwards what a request changed.</summary>
        sealed class Snapshot
        {
            public Dictionary<int, long> Res;
            public Dictionary<int, int> Items;
            public int Level, Exp;

            public static Snapshot Of(string pid)
            {
                Player p = Store.Peek(pid);
                return p == null ? null : Store.Query(_ => new Snapshot { Res = new Dictionary<int, long>(p.Res), Items = new Dictionary<int, int>(p.Items), Level = p.Level, Exp = p.Exp });
            }
        }

        /// <summary>
        /// After a request that changed the player: the new resource totals, the bag entries that
        /// changed (stacks emptied are left to the reply) and the new level/experience.
        /// </summary>
        static void Sync(Conn c, Snapshot before)
        {
            Snapshot now = Snapshot.Of(c.Pid);
            if (before == null || now == null) return;
            bool res = now.Res.Count != before.Res.Count || now.Res.Any(kv => !before.Res.ContainsKey(kv.Key) || before.Res[kv.Key] != kv.Value);
            var items = now.Items.Where(kv => { int old; return !before.Items.TryGetValue(kv.Key, out old) || old != kv.Value; }).ToList();
            if (res || now.Level != before.Level || now.Exp != before.Exp) Send(c, C.S2CGETRESRESPONSE, Store.Read(c.Pid, ResOf));
            if (items.Count > 0)
            {
                var n = new ItemAmountChangedNotify { success = true };
                n.items.AddRange(items.Select(kv => ItemOf(kv.Key, kv.Value)));
                Send(c, C.S2CITEMNUMCHANGERESPONSE, n);
            }
            if (now.Level != before.Level || now.Exp != before.Exp)
                Send(c, C.S2CPLAYERATTRIBUTECHANGENOTIFY, new PlayerAttributeChangeNotify { success = true, level = now.Level, exp = now.Exp });
        }

        static string Describe(object rep)
        {
            FieldInfo ok = rep.GetType().GetField("success"), info = rep.GetType().GetField("info");
            if (ok == null) return rep.GetType().Name;
            return (bool)ok.GetValue(rep) ? "ok" : "refused " + (info == null ? "" : info.GetValue(rep));
        }

        /// <summary>Sends a reply or notice: command id negated, protobuf body.</summary>
        public static void Send(Conn c, C cmd, object msg)
        {
            var ms = new MemoryStream();
            Serializer.NonGeneric.Serialize(ms, msg);
            c.Send((short)-(int)cmd, ms.ToArray());
        }

        /// <summary>A notice to a player's main connection, if online.</summary>
        public static bool Push(string pid, C cmd, object msg)
        {
            Conn c;
            lock (mains)
                if (pid == null || !mains.TryGetValue(pid, out c)) return false;
            Send(c, cmd, msg);
            return true;
        }

        public static bool Online(string pid)
        {
            lock (mains) return pid != null && mains.ContainsKey(pid);
        }

        /// <summary>The plain rule: a reply of the handler's class, success, same-name fields copied.</summary>
        static object Plain(Type replyType, object req)
        {
            object rep = Activator.CreateInstance(replyType);
            CopySameName(req, rep);
            Set(rep, "success", true);
            return rep;
        }

        static object Failure(Route r, object req, int code)
        {
            object rep = Activator.CreateInstance(r.Reply);
            CopySameName(req, rep);
            Set(rep, "success", false);
            Set(rep, "info", Tables.Error(code));
            return rep;
        }

        public static void CopySameName(object from, object to)
        {
            foreach (FieldInfo f in to.GetType().GetFields())
            {
                FieldInfo g = from.GetType().GetField(f.Name);
                if (g != null && f.FieldType.IsAssignableFrom(g.FieldType) && f.Name != "info" && f.Name != "success")
                    f.SetValue(to, g.GetValue(from));
            }
        }

        static void Set(object o, string field, object value)
        {
            FieldInfo f = o.GetType().GetField(field);
            if (f != null && f.FieldType == value.GetType()) f.SetValue(o, value);
        }

        // ---- login, player data, enter-game path ----

        static void InstallLogin()
        {
            On<Ping>(C.CPING, (ctx, req) => new Pong { success = true, time = Clock.NowMs });

            On<AuthRequest>(C.CAUTH, (ctx, req) =>
            {
                Account a = Accounts.ByLoginId(req.loginid);
                if (a == null || req.serverid != Settings.ServerId) throw new Refused(Err.NotExist);
                string pid = Store.PidOfLogin(req.loginid);
                ctx.Conn.Pid = pid;
                if (pid != null) Bind(ctx.Conn);
                return new AuthResponse { success = true, pid = pid };
            });

            On<CreatePlayerRequest>(C.CCREATEPLAYER, (ctx, req) =>
            {
                if (Accounts.ByLoginId(req.loginid) == null) throw new Refused(Err.NotExist);
                string pid = Store.PidOfLogin(req.loginid) ?? Store.Create(req.loginid).Pid;
                ctx.Conn.Pid = pid;
                Bind(ctx.Conn);
                return new CreatePlayerResponse { success = true, pid = pid };
            });

            On<ResRequest>(C.C2SGETRESREQUEST, (ctx, req) => ctx.Read(ResOf));

            On<GuideInfoRequest>(C.C2SGUIDEINFOREQUEST, (ctx, req) => ctx.Read(p => new GuideInfoResponse { success = true, guide = p.Guide }));

            On<GuideDoneRequest>(C.C2SGUIDEFONEREQUEST, (ctx, req) => ctx.Change(p =>
            {
                p.Guide = Math.Max(p.Guide, req.gindex);
                return new GuideDoneResponse { success = true, gindex = p.Guide };
            }));

            On<RandomNickyNameRequest>(C.C2SNICKNAME, (ctx, req) =>
            {
                string[] first = { "Iron", "Steel", "Storm", "Red", "Grey", "Swift", "Heavy", "Lone" };
                string[] last = { "Wolf", "Hawk", "Bear", "Fox", "Viper", "Tiger", "Rhino", "Falcon" };
                var rnd = new Random();
                string name;
                do name = first[rnd.Next(first.Length)] + last[rnd.Next(last.Length)] + rnd.Next(10, 99);
                while (Store.NameTaken(name));
                return new RandomNickyNameResponse { success = true, nickyName = name };
            });

            On<RenameAndIconRequest>(C.C2SRENAMEREQUEST, (ctx, req) => ctx.Change(p =>
            {
                var rep = new RenameAndIconResponse { success = true };
                if (!string.IsNullOrEmpty(req.icon))
                {
                    p.Icon = req.icon;
                    rep.icon = p.Icon;
                }
                else
                {
                    string name = (req.nickyName ?? string.Empty).Trim();
                    if (name.Length < 3 || name.Length > 16 || Store.NameTaken(name)) throw new Refused(Err.NotExist);
                    // The first rename is free; later ones cost the DataTable price (type 7).
                    int cost = p.RenameCount > 0 ? Price(7, 1, 20) : 0;
                    p.Pay(Res.Diamond, cost);
                    p.Name = name;
                    p.RenameCount++;
                    rep.nickyName = name;
                }
                rep.diamond = (int)p.Get(Res.Diamond);
                rep.renameCount = p.RenameCount;
                return rep;
            }));

            On<ShowPlayerRequest>(C.C2SSHOWPLAYERREQUEST, (ctx, req) =>
            {
                Player other = Store.Peek(req.pid);
                if (other == null) throw new Refused(Err.NotExist);
                string legion = GuildName(other.Pid);
                return Store.Query(_ => new ShowPlayerResponse
                {
                    success = true, pid = other.Pid, name = other.Name, icon = other.Icon, level = other.Level, vip = other.Vip,
                    power = other.Power(), isfriend = other.Friends.Contains(ctx.Pid), legionName = legion,
                });
            });

            On<ClearPlayerRequest>(C.C2S_CLEAR_PLAYER_REQUEST, (ctx, req) => new ClearPlayerResponse { success = true });

            On<GetPatternInfoRequest>(C.C2SGETPATTERNINFOREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new GetPatternInfoResponse { success = true };
                // Type 0 is the crowd-cooperation (rescue) count the client reads.
                rep.infos.Add(new PatternInfo { type = 0, totalTimes = Daily.RescueTimes, remainTimes = Daily.RescueTimes - p.Today().Rescues });
                return rep;
            }));

            On<BulletinRequest>(C.C2S_BULLETIN_REQUEST, (ctx, req) =>
            {
                var rep = new BulletinResponse { success = true };
                int id = 1;
                foreach (var b in Settings.Bulletins)
                    rep.bulletins.Add(new BulletinInfo { id = id++, title = b.title, context = b.content, type = 1, tag = "1" });
                // The first notice's title also runs once on the city's marquee (a literal broadcast, type 1).
                if (Settings.Bulletins.Count > 0) Send(ctx.Conn, C.S2CNOTICENOTIFY, new NoticeNotify { success = true, type = 1, content = Settings.Bulletins[0].title });
                return rep;
            });
        }

        /// <summary>Ties a connection to its player; an older main connection of the same player is kicked.</summary>
        static void Bind(Conn c)
        {
            Conn old;
            lock (mains)
            {
                var map = c.Link == Link.Gvg ? gvgs : mains;
                map.TryGetValue(c.Pid, out old);
                map[c.Pid] = c;
            }
            if (old != null && old != c && c.Link == Link.Main)
            {
                Send(old, C.SKICKOUTNOTIFY, new KickOutNotify { success = true });
                old.Close();
            }
            // The client's oil clock starts at login: the stand-in's refill counts from then too.
            if (c.Link == Link.Main) Store.Update(c.Pid, p => { p.OilAt = Clock.Now; });
        }

        static ResResponse ResOf(Player p)
        {
            return new ResResponse
            {
                success = true, nickyName = p.Name, icon = p.Icon, sex = p.Sex, camp = p.Camp, level = p.Level, exp = p.Exp,
                gold = (int)p.Get(Res.Gold), diamond = (int)p.Get(Res.Diamond), oil = (int)p.Get(Res.Oil),
                supply = (int)p.Get(Res.Supply), iron = (int)p.Get(Res.Iron), token = (int)p.Get(Res.Token),
                tobacco = (int)p.Get(Res.Tobacco), groupMoney = (int)p.Get(Res.GroupMoney), renameCount = p.RenameCount,
                resistMaxWave = p.ResistMaxWave, mainTaskId = p.MainTaskId,
            };
        }

        /// <summary>A DataTable price (type, id) in its count column, or the fallback.</summary>
        static int Price(int type, int id, int fallback)
        {
            Row r = Tables.Rows("DataTable").FirstOrDefault(x => x.I("type") == type && x.I("id") == id);
            return r != null ? r.I("count") : fallback;
        }
    }
}
