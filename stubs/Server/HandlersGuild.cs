// Stand-in for the game server's guilds ("party" in the protocol): create, find and join,
// approve, ranks, leave, dissolve, notice and message board, donations, guild mail, kept in
// guilds.json in the data folder; and the guild war's entry (sign-up into a war room, the war
// connection's login and map; the war itself is in HandlersWar.cs). Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;

    sealed class Guild
    {
        public string Id, Name, ShortName, Icon, Note;
        public bool Check;
        public int Exp, Glory;
        /// <summary>Member pid -> career (4 leader, 3 deputy, 2 officer, 1 member).</summary>
        public Dictionary<string, int> Members = new Dictionary<string, int>();
        public Dictionary<string, long> Contri = new Dictionary<string, long>();
        public Dictionary<string, long> Applies = new Dictionary<string, long>();
        public List<PartyWordsInfo> Words = new List<PartyWordsInfo>();
        public List<ContriLogInfo> Log = new List<ContriLogInfo>();
        /// <summary>When the guild's war ends (ms), 0 when not signed up.</summary>
        public long WarEnd;
        public WarState War = new WarState();

        public int Level { get { return 1 + Exp / 1000; } }
        public string Leader { get { return Members.FirstOrDefault(m => m.Value == 4).Key; } }
    }

    static partial class GameServer
    {
        const int Leader = 4, MaxMembers = 30, WarHours = 2;
        static readonly object guildGate = new object();
        static Dictionary<string, Guild> guilds;
        static string guildFile;
        /// <summary>Guild-war connection token -> pid.</summary>
        static readonly Dictionary<string, string> warTokens = new Dictionary<string, string>();

        public static void LoadGuilds(string file)
        {
            guildFile = file;
            guilds = File.Exists(file) ? Json.Read<Dictionary<string, Guild>>(File.ReadAllText(file)) : new Dictionary<string, Guild>();
        }

        /// <summary>Runs a change on the guilds under their lock and saves them.</summary>
        static T Guilds<T>(Func<Dictionary<string, Guild>, T> f)
        {
            lock (guildGate)
            {
                T r = f(guilds);
                Json.WriteFile(guildFile, guilds);
                return r;
            }
        }

        static Guild GuildOf(string pid)
        {
            return guilds.Values.FirstOrDefault(g => g.Members.ContainsKey(pid));
        }

        public static string GuildName(string pid)
        {
            lock (guildGate)
            {
                Guild g = GuildOf(pid);
                return g == null ? string.Empty : g.Name;
            }
        }

        static Guild MyGuild(string pid)
        {
            Guild g = GuildOf(pid);
            if (g == null) throw new Refused(Err.NotExist);
            return g;
        }

        static void Need(Guild g, string pid, int career)
        {
            if (g.Members[pid] < career) throw new Refused(Err.NotExist);
        }

        static PartyInfo InfoOf(Guild g, string viewer)
        {
            Player leader = Store.Peek(g.Leader);
            return new PartyInfo
            {
                id = g.Id, name = g.Name, shortName = g.ShortName, icon = g.Icon, note = g.Note, check = g.Check, count = g.Members.Count, max = MaxMembers,
                level = g.Level, exp = g.Exp % 1000, next_exp = 1000, leaderName = leader == null ? string.Empty : leader.Name, applied = g.Applies.ContainsKey(viewer),
            };
        }

        static PartyMemberInfo MemberOf(Guild g, string pid)
        {
            Player p = Store.Peek(pid) ?? new Player { Pid = pid };
            long contri;
            g.Contri.TryGetValue(pid, out contri);
            return new PartyMemberInfo
            {
                id = pid, nickname = p.Name, icon = p.Icon, level = p.Level, vip = p.Vip, camp = p.Camp, power = p.Power(), career = g.Members[pid], contri = contri,
                lastLoginTime = Online(pid) ? Clock.NowMs : p.Created * 1000,
            };
        }

        static void Join(Guild g, string pid)
        {
            if (g.Members.Count >= MaxMembers) throw new Refused(Err.GroupFull);
            if (GuildOf(pid) != null) throw new Refused(Err.Claimed);
            g.Applies.Remove(pid);
            foreach (Guild other in guilds.Values) other.Applies.Remove(pid);
            g.Members[pid] = 1;
        }

        static void InstallGuild()
        {
            On<PartyDetailRequest>(C.C2S_PARTY_DETAIL_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = req.id == null ? GuildOf(ctx.Pid) : all.GetValueOrDefault(req.id);
                if (g == null)
                {
                    if (req.id != null) throw new Refused(Err.NotExist);
                    return new PartyDetailResponse { success = true };
                }
                var rep = new PartyDetailResponse { success = true, id = g.Id, pi = InfoOf(g, ctx.Pid) };
                rep.members.AddRange(g.Members.Keys.Select(pid => MemberOf(g, pid)));
                return rep;
            }));

            On<CreatePartyRequest>(C.C2S_CREATE_PARTY_REQUEST, (ctx, req) => Guilds(all =>
            {
                string name = (req.name ?? string.Empty).Trim(), shortName = (req.shortName ?? string.Empty).Trim();
                if (name.Length < 2 || name.Length > 16 || shortName.Length != 3 || all.Values.Any(x => x.Name == name || x.ShortName == shortName)) throw new Refused(Err.NotExist);
                if (GuildOf(ctx.Pid) != null) throw new Refused(Err.Claimed);
                ctx.Change(p => { p.Pay(Res.Diamond, Price(13, 1, 500)); return 0; });
                var g = new Guild { Id = "g" + (all.Count + 1) + "_" + Clock.Now, Name = name, ShortName = shortName, Icon = req.icon, Note = req.note, Check = req.check };
                g.Members[ctx.Pid] = Leader;
                foreach (Guild other in all.Values) other.Applies.Remove(ctx.Pid);
                all[g.Id] = g;
                return new CreatePartyResponse { success = true, party = InfoOf(g, ctx.Pid) };
            }));

            On<PartyListRequest>(C.C2S_PARTY_LIST_REQUEST, (ctx, req) => Guilds(all =>
            {
                var rep = new PartyListResponse { success = true };
                rep.parties.AddRange(all.Values.OrderByDescending(g => g.Exp).Select(g => InfoOf(g, ctx.Pid)));
                return rep;
            }));

            On<ApplyPartyRequest>(C.C2S_APPLY_PARTY_REQUEST, (ctx, req) => Guilds(all =>
            {
                // A guild without approval takes the player at once; otherwise the leaders see the application.
                Guild g = req.id != null ? all.GetValueOrDefault(req.id) : all.Values.FirstOrDefault(x => x.Name == req.name);
                if (g == null) throw new Refused(Err.NotExist);
                if (GuildOf(ctx.Pid) != null) throw new Refused(Err.Claimed);
                if (g.Members.Count >= MaxMembers) throw new Refused(Err.GroupFull);
                if (g.Check) g.Applies[ctx.Pid] = Clock.NowMs;
                else Join(g, ctx.Pid);
                return new ApplyPartyResponse { success = true, id = g.Id };
            }));

            On<MemberListRequest>(C.C2S_MEMBER_LIST_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = (req.id == null ? null : all.GetValueOrDefault(req.id)) ?? MyGuild(ctx.Pid);
                var rep = new MemberListResponse { success = true };
                rep.members.AddRange(g.Members.Keys.Select(pid => MemberOf(g, pid)));
                return rep;
            }));

            On<ApplyListRequest>(C.C2S_APPLY_LIST_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                var rep = new ApplyListResponse { success = true };
                foreach (var a in g.Applies)
                {
                    Player p = Store.Peek(a.Key);
                    if (p != null)
                        rep.applies.Add(new ApplyInfo { id = p.Pid, pid = p.Pid, nickname = p.Name, level = p.Level, vip = p.Vip, camp = p.Camp, power = p.Power(), online = Online(p.Pid), time = a.Value });
                }
                return rep;
            }));

            On<ProcessApplyRequest>(C.C2S_PROCESS_APPLY_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                Need(g, ctx.Pid, 3);
                if (!g.Applies.ContainsKey(req.id)) throw new Refused(Err.NotExist);
                if (req.pass) Join(g, req.id);
                else g.Applies.Remove(req.id);
                return new ProcessApplyResponse { success = true, id = req.id, pass = req.pass };
            }));

            On<PersonnelRequest>(C.C2S_PERSONNEL_REQUEST, (ctx, req) => Guilds(all =>
            {
                // action 1 promotes, -1 demotes, 0 dismisses; only over a lower career.
                Guild g = MyGuild(ctx.Pid);
                int mine = g.Members[ctx.Pid], theirs;
                if (!g.Members.TryGetValue(req.pid ?? string.Empty, out theirs) || req.pid == ctx.Pid || theirs >= mine || mine < 3) throw new Refused(Err.NotExist);
                if (req.action == 0)
                {
                    g.Members.Remove(req.pid);
                    return new PersonnelResponse { success = true, pid = req.pid, career = 0 };
                }
                int career = Math.Max(1, Math.Min(mine - 1, theirs + Math.Sign(req.action)));
                g.Members[req.pid] = career;
                return new PersonnelResponse { success = true, pid = req.pid, career = career };
            }));

            On<LeavePartyRequest>(C.C2S_LEAVE_PARTY_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                if (g.Members[ctx.Pid] == Leader && g.Members.Count > 1) throw new Refused(Err.NotExist);
                g.Members.Remove(ctx.Pid);
                if (g.Members.Count == 0) all.Remove(g.Id);
                return new LeavePartyResponse { success = true };
            }));

            On<DestroyPartyRequest>(C.C2S_DESTROY_PARTY_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                Need(g, ctx.Pid, Leader);
                all.Remove(g.Id);
                return new DestroyPartyResponse { success = true };
            }));

            On<ModifyPartyRequest>(C.C2S_MODIFY_PARTY_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                Need(g, ctx.Pid, 3);
                if (string.IsNullOrWhiteSpace(req.note) || req.note.Length > 50) throw new Refused(Err.NotExist);
                g.Note = req.note;
                if (!string.IsNullOrEmpty(req.icon)) g.Icon = req.icon;
                return new ModifyPartyResponse { success = true, party = g.Id, name = g.Name, icon = g.Icon, note = g.Note };
            }));

            On<ChangeCheckRequest>(C.C2S_CHANGE_CHECK_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                Need(g, ctx.Pid, Leader);
                g.Check = req.check;
                return new ChangerCheckResponse { success = true, check = g.Check };
            }));

            On<PartyBBSRequest>(C.C2S_PARTY_BBS_REQUEST, (ctx, req) => Guilds(all =>
            {
                var rep = new PartyBBSResponse { success = true };
                rep.wordsList.AddRange(MyGuild(ctx.Pid).Words);
                return rep;
            }));

            On<TalkOnBBSRequest>(C.C2S_TALK_ON_BBS_REQUEST, (ctx, req) => Guilds(all =>
            {
                // One post every five minutes.
                Guild g = MyGuild(ctx.Pid);
                if (string.IsNullOrWhiteSpace(req.message)) throw new Refused(Err.NotExist);
                if (g.Words.Any(w => w.pid == ctx.Pid && w.time > Clock.NowMs - 300000)) throw new Refused(Err.NotExist);
                Player p = Store.Peek(ctx.Pid);
                g.Words.Insert(0, new PartyWordsInfo { id = Guid.NewGuid().ToString("N"), pid = p.Pid, nickname = p.Name, icon = p.Icon, level = p.Level, vip = p.Vip, message = req.message, time = Clock.NowMs });
                if (g.Words.Count > 50) g.Words.RemoveAt(g.Words.Count - 1);
                return new TalkOnBBSResponse { success = true };
            }));

            On<PartyContriRequest>(C.C2S_PARTY_CONTRI_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                var rep = new PartyContriResponse { success = true, pid = ctx.Pid, cur = Store.Update(ctx.Pid, p => p.Today().Donations), max = Settings.Current.donations.Count };
                rep.contries.AddRange(Settings.Current.donations);
                rep.logs.AddRange(g.Log);
                return rep;
            }));

            On<PayPartyRequest>(C.C2S_PAY_PARTY_REQUEST, (ctx, req) => Guilds(all =>
            {
                // A donation (copper/silver/gold): pays its cost, gives the guild experience and the member contribution and guild money.
                Guild g = MyGuild(ctx.Pid);
                ContriItemInfo d = Settings.Current.donations.FirstOrDefault(x => x.id == req.contri);
                if (d == null) throw new Refused(Err.NotExist);
                var log = new ContriLogInfo { pid = ctx.Pid, nickname = Store.Peek(ctx.Pid).Name, contri = d.contri, time = Clock.NowMs };
                var rep = ctx.Change(p =>
                {
                    if (p.Today().Donations >= Settings.Current.donations.Count) throw new Refused(Err.NoTimesToday);
                    p.Pay(d.type, d.cost);
                    p.Today().Donations++;
                    return new PayPartyResponse { success = true, log = log, cur = p.Today().Donations, rewardInfo = Grant(p, Res2(Res.GroupMoney, d.contri)) };
                });
                g.Exp += d.exp_party;
                g.Contri[ctx.Pid] = g.Contri.GetValueOrDefault(ctx.Pid) + d.contri;
                g.Log.Insert(0, log);
                if (g.Log.Count > 50) g.Log.RemoveAt(g.Log.Count - 1);
                return rep;
            }));

            On<PartyScienceListRequest>(C.C2S_PARTY_SCIENCE_LIST_REQUEST, (ctx, req) => Guilds(all =>
            {
                // The guild's eight sciences (named by number): the n-th opens at guild level n, which donations raise.
                Guild g = MyGuild(ctx.Pid);
                var rep = new PartyScienceListResponse { success = true };
                for (int i = 1; i <= 8; i++) rep.sciences.Add(new PartyScienceInfo { id = i, name = i.ToString(), icon = i, desc = i.ToString(), party_level = i, open = g.Level >= i });
                return rep;
            }));

            On<MassMailRequest>(C.C2S_SEND_MASS_MAIL_REQUEST, (ctx, req) =>
            {
                string party = null;
                List<string> to = Guilds(all =>
                {
                    Guild g = MyGuild(ctx.Pid);
                    Need(g, ctx.Pid, 3);
                    party = g.Name;
                    return g.Members.Keys.Where(pid => pid != ctx.Pid).ToList();
                });
                Player me = Store.Peek(ctx.Pid);
                foreach (string pid in to) Deliver(pid, new MailState { From = me.Name, Icon = me.Icon, Title = req.title, Content = req.content, PartyName = party });
                return new MassMailResponse { success = true };
            });

            // ---- guild war: sign-up on the main connection, then the war connection ----

            On<GVGInfoRequest>(C.C2S_GVG_INFO_REQUEST, (ctx, req) => Guilds(all =>
            {
                // Sign-up is open all day; a signed-up guild's war opens at once for WarHours.
                Guild g = MyGuild(ctx.Pid);
                long now = Clock.NowMs, day = now - now % 86400000;
                var rep = new GVGInfoResponse { success = true, enrollStartTime = day, enrollEndTime = day + 86400000 - 1, startTime = g.WarEnd - WarHours * 3600000L, endTime = g.WarEnd };
                if (g.WarEnd <= now)
                {
                    rep.state = (int)GroupFightState.Signup;
                    rep.endTime = day + 86400000 - 1;
                    return rep;
                }
                rep.state = (int)GroupFightState.Join;
                rep.ip = Program.Host;
                rep.port = Program.GvgPort;
                rep.token = Guid.NewGuid().ToString("N");
                lock (warTokens) warTokens[rep.token] = ctx.Pid;
                return rep;
            }));

            On<GVGEnrollRequest>(C.C2S_GVG_ENROLL_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                Need(g, ctx.Pid, Leader);
                if (g.WarEnd > Clock.NowMs) throw new Refused(Err.Claimed);
                g.WarEnd = Clock.NowMs + WarHours * 3600000L;
                g.War = NewWar(all.Values);
                return new GVGEnrollResponse { success = true };
            }));

            On<GVGLoginRequest>(C.C2S_GVG_LOGIN_REQUEST, (ctx, req) =>
            {
                string pid;
                lock (warTokens)
                    if (req.token == null || !warTokens.TryGetValue(req.token, out pid) || pid != req.pid) throw new Refused(Err.NotExist);
                ctx.Conn.Pid = pid;
                Bind(ctx.Conn);
                return Guilds(all =>
                {
                    Guild g = MyGuild(pid);
                    Fighter f = FighterOf(g, pid);
                    return new GVGLoginResponse { success = true, guildGlory = g.Glory, metal = f.Metal, feat = f.Feat, marching = f.Marching, garrisoning = g.War.Garrison.Contains(pid) };
                });
            });

            On<GVGMapRequest>(C.C2S_GVG_MAP_REQUEST, (ctx, req) => Guilds(all =>
            {
                // Every guild at war in the player's war room has a city (C1 .. C4, by its slot); the resource points come from GroupFightResPointTable (P1, P2 ...).
                var rep = new GVGMapResponse { success = true };
                int room = MyGuild(ctx.Pid).War.Room, i = 0;
                foreach (Guild g in Room(room))
                    rep.cities.Add(CityOf(g));
                foreach (Row r in Tables.Rows("GroupFightResPointTable"))
                    rep.resPoint.Add(PointOf(room, "P" + (++i), r));
                return rep;
            }));
        }
    }
}
