// Stand-in for the game server's guild war on the war map: the player's units as troops (online, rest),
// attacks (the march, the fight decided from both sides' numbers, the result), garrison and recall, the
// city's buildings (donations, repair), the war board, battle records, guild details and the rank. The
// rules' numbers are settings.json "war"; the rest costs are NatureTable's, as the client computes them.
// Not the real server.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;

    /// <summary>A guild's war: its room and slot on the map, city damage, building exp, garrison, board, records and members.</summary>
    sealed class WarState
    {
        public int Room, Slot, Damage, DefendWins, DefendLosses, GuildAttacks, PointAttacks, Taken;
        public long ProtectEnd, FightEnd;
        /// <summary>Building type (1 city, 2 centre, 3 fire, 4 defence, 5 radar) -> exp.</summary>
        public Dictionary<int, int> Exp = new Dictionary<int, int>();
        public List<string> Garrison = new List<string>();
        public List<GuildMessageInfo> Board = new List<GuildMessageInfo>();
        public List<WarRecord> Records = new List<WarRecord>();
        public Dictionary<string, Fighter> Fighters = new Dictionary<string, Fighter>();
    }

    sealed class WarRecord
    {
        public GVGBattleInfo Info;
        public GVGBattleHistoyFullInfoResponse Full;
    }

    /// <summary>A member's war: metal, feat, the units online, the dead and resting ones (unit id -> rest start/end ms).</summary>
    sealed class Fighter
    {
        public int Metal, Feat;
        public bool Marching;
        public long GarrisonCd;
        public List<string> Team = new List<string>();
        public List<string> Dead = new List<string>();
        public Dictionary<string, long> RestFrom = new Dictionary<string, long>();
        public Dictionary<string, long> RestEnd = new Dictionary<string, long>();
    }

    static partial class GameServer
    {
        const int RoomCities = 4, MaxBuildingLevel = 10;   // the map layout's city slots (SceneSetting/GroupCityPos); Game.MAXGROUPLEVEL
        const int Marching = 1002, NoTroops = 1032, NoMetal = 1038, HpFull = 1039, MaxLevel = 1040, Garrisoned = 1045, Protected = 1122;
        /// <summary>Resource point hp by "room/point" (kept while the server runs), and the armies on the move by pid.</summary>
        static readonly Dictionary<string, int> pointHp = new Dictionary<string, int>();
        static readonly Dictionary<string, ArmyInfo> marches = new Dictionary<string, ArmyInfo>();

        static Settings.War W { get { return Settings.Current.war; } }

        /// <summary>A signing guild takes the first free city slot of the first war room not full.</summary>
        static WarState NewWar(IEnumerable<Guild> all)
        {
            for (int room = 1; ; room++)
            {
                var slots = Room(room).Select(g => g.War.Slot).ToList();
                if (slots.Count < RoomCities) return new WarState { Room = room, Slot = Enumerable.Range(1, RoomCities).First(s => !slots.Contains(s)) };
            }
        }

        static IEnumerable<Guild> Room(int room)
        {
            return guilds.Values.Where(g => g.WarEnd > Clock.NowMs && g.War.Room == room).OrderBy(g => g.War.Slot);
        }

        static string Pos(Guild g) { return "C" + g.War.Slot; }

        static int StateOf(Guild g)
        {
            return g.War.ProtectEnd > Clock.NowMs ? 3 : g.War.FightEnd > Clock.NowMs ? 2 : 1;
        }

        static int PointHp(int room, string id, Row r)
        {
            int hp;
            return pointHp.TryGetValue(room + "/" + id, out hp) ? hp : r.I("allHp");
        }

        /// <summary>Resource point "P&lt;n&gt;" is GroupFightResPointTable's n-th row (null if none).</summary>
        static Row PointRow(string id)
        {
            int n;
            return id != null && id.StartsWith("P") && int.TryParse(id.Substring(1), out n) && n > 0 ? Tables.Rows("GroupFightResPointTable").ElementAtOrDefault(n - 1) : null;
        }

        static ResPointInfo PointOf(int room, string id, Row r)
        {
            int monster;
            int.TryParse(r.S("monsterId"), out monster);
            return new ResPointInfo { pointId = id, monsterId = monster, hp = PointHp(room, id, r), resType = r.I("resId"), resCnt = r.I("allResCount") };
        }

        static Fighter FighterOf(Guild g, string pid)
        {
            Fighter f;
            if (!g.War.Fighters.TryGetValue(pid, out f)) g.War.Fighters[pid] = f = new Fighter { Metal = W.metal };
            foreach (var r in f.RestEnd.Where(r => r.Value <= Clock.NowMs).ToList())
            {
                f.Dead.Remove(r.Key);
                f.RestFrom.Remove(r.Key);
                f.RestEnd.Remove(r.Key);
            }
            return f;
        }

        static bool Resting(Fighter f, string unit) { return f.RestEnd.ContainsKey(unit); }

        /// <summary>The units online that can fight.</summary>
        static List<UnitState> Troops(string pid, Fighter f)
        {
            Player p = Store.Peek(pid);
            return p == null ? new List<UnitState>() : p.Units.Where(u => f.Team.Contains(u.Id) && !f.Dead.Contains(u.Id)).ToList();
        }

        static int TroopPower(string pid, Fighter f) { return Store.Query(_ => Troops(pid, f).Sum(u => Army.PowerOf(u))); }

        static int Lv(Guild g, int type) { return Math.Min(MaxBuildingLevel, 1 + g.War.Exp.GetValueOrDefault(type) / W.expPerLevel); }
        static float Prop(Guild g, int type, int plus = 0) { return W.prop[type] * (Lv(g, type) - 1 + plus); }
        static int MaxHp(Guild g) { return W.hp + (int)Prop(g, 2); }
        static int Atk(Guild g) { return W.atk + (int)Prop(g, 3); }
        static int Def(Guild g) { return W.def + (int)Prop(g, 4); }
        static int FixUnits(Guild g) { return (g.War.Damage + 99) / 100; }

        static GVGUnitInfo TroopOf(Fighter f, UnitState u)
        {
            bool resting = Resting(f, u.Id);
            return new GVGUnitInfo
            {
                id = u.Id, unitId = u.Tid, power = Army.PowerOf(u), selected = f.Team.Contains(u.Id), dead = f.Dead.Contains(u.Id) && !resting, resting = resting,
                restStartTime = f.RestFrom.GetValueOrDefault(u.Id), restEndTime = f.RestEnd.GetValueOrDefault(u.Id),
            };
        }

        static void ToWar(string pid, C cmd, object msg)
        {
            Conn c;
            lock (mains)
                if (!gvgs.TryGetValue(pid, out c)) return;
            Send(c, cmd, msg);
        }

        /// <summary>
        /// After a charge on the map, once its reply is sent: the player's main connection gets the new resources, then the
        /// attribute notice the map's top bar redraws on.
        /// </summary>
        static void Charged(Ctx ctx)
        {
            string pid = ctx.Pid;
            ctx.After = () =>
            {
                Conn c;
                lock (mains)
                    if (!mains.TryGetValue(pid, out c)) return;
                Send(c, C.S2CGETRESRESPONSE, Store.Read(pid, ResOf));
                Send(c, C.S2CPLAYERATTRIBUTECHANGENOTIFY, Store.Read(pid, p => new PlayerAttributeChangeNotify { success = true, level = p.Level, exp = p.Exp }));
            };
        }

        static void ToGuild(Guild g, C cmd, object msg) { foreach (string pid in g.Members.Keys) ToWar(pid, cmd, msg); }

        static void ToRoom(int room, C cmd, object msg) { foreach (Guild g in Room(room).ToList()) ToGuild(g, cmd, msg); }

        static CityPointInfo CityOf(Guild g)
        {
            return new CityPointInfo { gid = g.Id, name = g.Name, shortName = g.ShortName, lv = Lv(g, 1), glory = g.Glory, positionId = Pos(g), state = StateOf(g), endTime = Math.Max(g.War.ProtectEnd, g.War.FightEnd) };
        }

        static Guild WarGuild(string gid)
        {
            Guild g = gid == null ? null : guilds.GetValueOrDefault(gid);
            if (g == null || g.WarEnd <= Clock.NowMs) throw new Refused(Err.NotExist);
            return g;
        }

        /// <summary>The city's stats as the garrison and building panels read them (base and bonus apart).</summary>
        static GuildBuildingInfoResponse Stats(Guild g, Fighter f)
        {
            var rep = new GuildBuildingInfoResponse
            {
                HP = MaxHp(g) - g.War.Damage, maxHP = MaxHp(g), maxHPAdd = (int)Prop(g, 2), atk = W.atk, atkAdd = (int)Prop(g, 3), def = W.def, defAdd = (int)Prop(g, 4),
                crit = W.crit, critAdd = Prop(g, 5), curGarrison = g.War.Garrison.Count, totalGarrison = W.garrisonMax, robLimit = W.robLimit, cdTime = f.GarrisonCd,
            };
            for (int type = 1; type <= 5; type++)
                rep.buildings.Add(new GuildBuildingInfo
                {
                    type = type, lv = Lv(g, type), exp = g.War.Exp.GetValueOrDefault(type) % W.expPerLevel, maxExp = W.expPerLevel, prop = Prop(g, type), propNext = Prop(g, type, 1),
                    donateSubMetal = W.donateMetal, donateSubDiamond = W.donateDiamond, metalModeAddFeat = W.metalFeat, diamondModeAddFeat = W.diamondFeat,
                    fixSubMetal = FixUnits(g) * W.fixMetal, fixSubDiamond = FixUnits(g) * W.fixDiamond,
                });
            return rep;
        }

        static void InstallWar()
        {
            // ---- troops: the player's units; online, rest (heals the dead), finish the rest with diamonds ----

            On<PlayerDetailRequest>(C.C2S_PLAYER_DETAIL_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                Fighter f = FighterOf(g, ctx.Pid);
                var rep = new PlayerDetailResponse { metal = f.Metal, marching = f.Marching, garrisoning = g.War.Garrison.Contains(ctx.Pid) };
                rep.units.AddRange(ctx.Read(p => p.Units.Select(u => TroopOf(f, u)).ToList()));
                return rep;
            }));

            On<GVGSetTeamRequest>(C.C2S_GVG_SET_TEAM_REQUEST, (ctx, req) => Guilds(all =>
            {
                Fighter f = FighterOf(MyGuild(ctx.Pid), ctx.Pid);
                ctx.Read(p => p.Unit(req.uid));
                if (f.Marching) throw new Refused(Marching);
                if (f.Dead.Contains(req.uid)) throw new Refused(Err.NotExist);
                if (!f.Team.Remove(req.uid)) f.Team.Add(req.uid);
                return new GVGSetTeamResponse { success = true, uid = req.uid, selected = f.Team.Contains(req.uid) };
            }));

            On<GVGRestRequest>(C.C2S_GVG_REST_REQUEST, (ctx, req) => Guilds(all =>
            {
                // The rest's price: NatureTable buildRes with gvgRestResCount, times the unit's level.
                Fighter f = FighterOf(MyGuild(ctx.Pid), ctx.Pid);
                if (Resting(f, req.unitId)) throw new Refused(Err.Resting);
                if (!f.Dead.Contains(req.unitId)) throw new Refused(Err.NotExist);
                UnitState u = ctx.Change(p =>
                {
                    UnitState unit = p.Unit(req.unitId);
                    Row n = Army.Nature(unit.Tid);
                    List<int> res = n.List("buildRes"), counts = n.List("gvgRestResCount");
                    for (int i = 0; i < res.Count && i < counts.Count; i++) p.Pay(res[i], (long)counts[i] * unit.Level);
                    return unit;
                });
                f.RestFrom[u.Id] = Clock.NowMs;
                f.RestEnd[u.Id] = Clock.NowMs + W.restSeconds * 1000L;
                Charged(ctx);
                return new GVGRestResponse { success = true, unit = TroopOf(f, u) };
            }));

            On<GVGRestFinishRequest>(C.C2S_GVG_REST_FINISH_REQUEST, (ctx, req) => Guilds(all =>
            {
                Fighter f = FighterOf(MyGuild(ctx.Pid), ctx.Pid);
                if (!Resting(f, req.unitId)) throw new Refused(Err.NotExist);
                UnitState u = ctx.Change(p =>
                {
                    UnitState unit = p.Unit(req.unitId);
                    p.Pay(Res.Diamond, Army.Nature(unit.Tid).I("seckillPrice"));
                    return unit;
                });
                f.Dead.Remove(u.Id);
                f.RestFrom.Remove(u.Id);
                f.RestEnd.Remove(u.Id);
                Charged(ctx);
                return new GVGRestFinishResponse { success = true, unit = TroopOf(f, u) };
            }));

            // ---- attack: march, the fight on arrival, the way back ----

            On<GVGFightRequest>(C.C2S_GVG_FIGHT_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                Fighter f = FighterOf(g, ctx.Pid);
                if (Troops(ctx.Pid, f).Count == 0) throw new Refused(NoTroops);
                if (f.Marching) throw new Refused(Marching);
                if (g.War.Garrison.Contains(ctx.Pid)) throw new Refused(Garrisoned);
                Guild city = Room(g.War.Room).FirstOrDefault(x => Pos(x) == req.destPositionId);
                Row point = city == null ? PointRow(req.destPositionId) : null;
                if ((city == null && point == null) || city == g) throw new Refused(Err.NoTarget);
                if (city != null && StateOf(city) == 3) throw new Refused(Protected);
                long now = Clock.NowMs, arrive = now + W.marchSeconds * 1000L;
                f.Marching = true;
                var army = new ArmyInfo { pid = ctx.Pid, gid = g.Id, name = Store.Peek(ctx.Pid).Name, fightPoint = TroopPower(ctx.Pid, f) + Atk(g), origin = Pos(g), target = req.destPositionId, startTime = now, arriveTime = arrive, state = 1 };
                lock (marches) marches[ctx.Pid] = army;
                ToRoom(g.War.Room, C.S2C_GVG_ARMY_CHANGE_NOTIFY, new GVGArmyChangeNotify { success = true, armyInfo = army });
                if (city != null)
                {
                    city.War.FightEnd = arrive;
                    ToRoom(g.War.Room, C.S2C_GVG_GUILD_CHANGE_NOTIFY, new GVGGuildChangeNotify { success = true, guildInfo = CityOf(city) });
                }
                string pid = ctx.Pid, target = req.destPositionId;
                System.Threading.Tasks.Task.Delay(W.marchSeconds * 1000).ContinueWith(_ => Guilds(x => { Fight(pid, g, city, target, point); return 0; }));
                return new GVGFightResponse { success = true };
            }));

            On<ResPointRequest>(C.C2S_RES_POINT_REQUEST, (ctx, req) => Guilds(all =>
            {
                Row r = PointRow(req.pointId);
                if (r == null) throw new Refused(Err.NoTarget);
                return new ResPointResponse { success = true, resPointInfo = PointOf(MyGuild(ctx.Pid).War.Room, req.pointId, r) };
            }));

            On<QueryArmiesByPointRequest>(C.C2S_QUERY_ARMIES_BY_POINT_REQUEST, (ctx, req) =>
            {
                var rep = new QueryArmiesByPointResponse { success = true };
                lock (marches) rep.armies.AddRange(marches.Values.Where(a => a.origin == req.pointId || a.target == req.pointId));
                return rep;
            });

            // ---- garrison and recall (recall after the cooldown) ----

            On<GVGGarrisonRequest>(C.C2S_GVG_GARRISON_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                Fighter f = FighterOf(g, ctx.Pid);
                if (g.War.Garrison.Contains(ctx.Pid))
                {
                    if (f.GarrisonCd > Clock.NowMs) throw new Refused(Err.NotExist);
                    g.War.Garrison.Remove(ctx.Pid);
                }
                else
                {
                    if (f.Marching) throw new Refused(Marching);
                    if (Troops(ctx.Pid, f).Count == 0) throw new Refused(NoTroops);
                    if (g.War.Garrison.Count >= W.garrisonMax) throw new Refused(Err.GroupFull);
                    g.War.Garrison.Add(ctx.Pid);
                    f.GarrisonCd = Clock.NowMs + W.garrisonCdSeconds * 1000L;
                }
                var rep = new GVGGarrisonResponse { success = true, garrison = g.War.Garrison.Contains(ctx.Pid) };
                CopySameName(Stats(g, f), rep);
                return rep;
            }));

            // ---- the city's buildings: info, donations (metal or diamonds), repair ----

            On<GuildBuildingInfoRequest>(C.C2S_GUILD_BUILDING_INFO_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                return Stats(g, FighterOf(g, ctx.Pid));
            }));

            On<GVGDonateRequest>(C.C2S_GVG_DONATE_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = MyGuild(ctx.Pid);
                Fighter f = FighterOf(g, ctx.Pid);
                if (req.type < 2 || req.type > 5) throw new Refused(Err.NotExist);
                if (Lv(g, req.type) >= MaxBuildingLevel) throw new Refused(MaxLevel);
                int exp = req.useDiamond ? W.diamondExp : W.metalExp;
                int diamond = ctx.Change(p =>
                {
                    if (req.useDiamond) p.Pay(Res.Diamond, W.donateDiamond);
                    else if (f.Metal < W.donateMetal) throw new Refused(NoMetal);
                    return (int)p.Get(Res.Diamond);
                });
                if (!req.useDiamond) f.Metal -= W.donateMetal;
                f.Feat += req.useDiamond ? W.diamondFeat : W.metalFeat;
                foreach (int type in new[] { 1, req.type }) g.War.Exp[type] = g.War.Exp.GetValueOrDefault(type) + exp;
                Charged(ctx);
                return new GVGDonateResponse
                {
                    success = true, type = req.type, isUseDiamond = req.useDiamond, diamond = diamond, metal = f.Metal, addExp = exp,
                    lv = Lv(g, req.type), curExp = g.War.Exp[req.type] % W.expPerLevel, totalExp = W.expPerLevel, prop = Prop(g, req.type), propNext = Prop(g, req.type, 1),
                    propAdd = Prop(g, req.type), propTotal = new[] { 0, 0, W.hp, W.atk, W.def, W.crit }[req.type],
                    cityLv = Lv(g, 1), cityCurExp = g.War.Exp[1] % W.expPerLevel, cityTotalExp = W.expPerLevel,
                };
            }));

            On<GuildCityFixRequest>(C.C2S_GUILD_CITY_FIX_REQUEST, (ctx, req) => Guilds(all =>
            {
                // A full repair: per 100 HP missing, fixMetal metal or fixDiamond diamonds.
                Guild g = MyGuild(ctx.Pid);
                Fighter f = FighterOf(g, ctx.Pid);
                if (g.War.Damage <= 0) throw new Refused(HpFull);
                int diamond = ctx.Change(p =>
                {
                    if (req.useDiamond) p.Pay(Res.Diamond, FixUnits(g) * W.fixDiamond);
                    else if (f.Metal < FixUnits(g) * W.fixMetal) throw new Refused(NoMetal);
                    return (int)p.Get(Res.Diamond);
                });
                if (!req.useDiamond) f.Metal -= FixUnits(g) * W.fixMetal;
                g.War.Damage = 0;
                Charged(ctx);
                return new GuildCityFixResponse { success = true, useDiamond = req.useDiamond, hp = MaxHp(g), metal = f.Metal, diamond = diamond, feat = f.Feat };
            }));

            // ---- guilds on the map: details, members, war board, records, rank ----

            On<GuildDetailRequest>(C.C2S_GUILD_DETAIL_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = WarGuild(req.gid);
                Player leader = Store.Peek(g.Leader);
                return new GuildDetailResponse
                {
                    success = true, gid = g.Id, HP = MaxHp(g) - g.War.Damage, maxHP = MaxHp(g), atk = Atk(g), def = Def(g), crit = W.crit + Prop(g, 5), cityLv = Lv(g, 1),
                    glory = g.Glory, state = StateOf(g), leaderName = leader == null ? string.Empty : leader.Name, leaderIcon = leader == null ? "1" : leader.Icon,
                };
            }));

            On<ArmyDetailRequest>(C.C2S_ARMY_DETAIL_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = GuildOf(req.id ?? string.Empty);
                Player p = Store.Peek(req.id ?? string.Empty);
                if (g == null || p == null) throw new Refused(Err.NotExist);
                Fighter f = FighterOf(g, p.Pid);
                var rep = new ArmyDetailResponse { id = p.Pid, name = p.Name, icon = p.Icon, guildShortName = g.ShortName, totalPowerPoint = TroopPower(p.Pid, f) };
                rep.unitIds.AddRange(Store.Query(_ => p.Units.Where(u => f.Team.Contains(u.Id)).Select(u => TroopOf(f, u)).ToList()));
                return rep;
            }));

            On<GetGuildDetailInfoRequest>(C.C2S_GET_MY_GUILD_DETAIL_INFO_REQUEST, (ctx, req) => Guilds(all =>
            {
                Guild g = WarGuild(req.gid);
                int rank = all.Values.Count(x => x.Glory > g.Glory) + 1;
                return new GetGuildDetailInfoResponse
                {
                    gid = g.Id, glory = g.Glory, guildLv = g.Level, cityLv = Lv(g, 1), playerCnt = g.Members.Count, curRank = rank, maxRank = rank,
                    attackGuildCnt = g.War.GuildAttacks, attackResPointCnt = g.War.PointAttacks, destoryGuildCnt = g.War.Taken, defendWin = g.War.DefendWins, defendLose = g.War.DefendLosses,
                };
            }));

            On<GVGGuildMembersRequest>(C.C2S_GVG_GUILD_MEMBERS_REQUEST, (ctx, req) => Guilds(all =>
            {
                // state: 0 at home, 1 marching, 2 in the garrison.
                Guild g = WarGuild(req.gid);
                var rep = new GVGGuildMembersResponse { success = true };
                foreach (string pid in g.Members.Keys)
                {
                    Player p = Store.Peek(pid);
                    Fighter f = FighterOf(g, pid);
                    if (p != null)
                        rep.members.Add(new GuildMemberInfo { name = p.Name, icon = p.Icon, lv = p.Level, power = Store.Query(_ => p.Power()), office = g.Members[pid], feat = f.Feat, metal = f.Metal,
                            state = f.Marching ? 1 : g.War.Garrison.Contains(pid) ? 2 : 0 });
                }
                return rep;
            }));

            On<GuildMessageRequest>(C.C2S_GUILD_MESSAGE_REQUEST, (ctx, req) => Guilds(all =>
            {
                var rep = new GuildMessageResponse { success = true };
                rep.msgs.AddRange(WarGuild(req.gid).War.Board);
                return rep;
            }));

            On<SendGuildMessageRequest>(C.C2S_SEND_GUILD_MESSAGE_REQUEST, (ctx, req) => Guilds(all =>
            {
                // A message to a guild's board, at least 10 characters; its members online see it at once.
                Guild to = WarGuild(req.gid), from = MyGuild(ctx.Pid);
                if ((req.msg ?? string.Empty).Trim().Length < 10) throw new Refused(Err.NotExist);
                Player me = Store.Peek(ctx.Pid);
                var m = new GuildMessageInfo { msg = req.msg, sendGid = from.Id, sendTime = Clock.NowMs, senderIcon = me.Icon, senderName = me.Name };
                to.War.Board.Add(m);
                if (to.War.Board.Count > 50) to.War.Board.RemoveAt(0);
                ToGuild(to, C.S2C_GUILD_MESSAGE_NOTIFY, new GuildMessageNotify { success = true, msg = m });
                return new SendGuildMessageResponse { success = true };
            }));

            On<GVGBattleHistoriesRequest>(C.C2S_GVG_BATTLE_HISTORIES_REQUEST, (ctx, req) => Guilds(all =>
            {
                var rep = new GVGBattleHistoriesResponse { success = true };
                rep.histories.AddRange(WarGuild(req.gid).War.Records.Select(r => r.Info).Reverse());
                return rep;
            }));

            On<GVGBattleHistoyFullInfoRequest>(C.C2S_GVG_BATTLE_HISTORY_FULL_INFO_REQUEST, (ctx, req) => Guilds(all =>
            {
                WarRecord r = all.Values.OrderBy(g => !g.Members.ContainsKey(ctx.Pid)).SelectMany(g => g.War.Records).FirstOrDefault(x => x.Info.battleId == req.battleId);   // the player's side first
                if (r == null) throw new Refused(Err.NotExist);
                return r.Full;
            }));

            On<GuildRankRequest>(C.C2S_GUILD_RANK_REQUEST, (ctx, req) => Guilds(all =>
            {
                var rep = new GuildRankResponse();
                int rank = 0;
                foreach (Guild g in all.Values.OrderByDescending(x => x.Glory).ThenBy(x => x.Id))
                    rep.rankinglist.Add(new GuildRankInfo { gid = g.Id, name = g.Name, shortName = g.ShortName, glory = g.Glory, rank = ++rank });
                return rep;
            }));
        }

        /// <summary>
        /// The fight on arrival (under the guilds' lock). Attack: the online troops' power plus the city's attack. A city
        /// defends with its defence plus its garrison's troops: a bigger attack wins, damages the city by the difference,
        /// kills the garrison and puts the city under protection. A resource point loses the attack from its hp and falls
        /// at 0, giving its resources. A lost attack kills the troops. Then the army marches back.
        /// </summary>
        static void Fight(string pid, Guild g, Guild city, string target, Row point)
        {
            Fighter f = FighterOf(g, pid);
            int attack = TroopPower(pid, f) + Atk(g), got = 0;
            bool win;
            if (city != null)
            {
                int defence = Def(city) + city.War.Garrison.Sum(x => TroopPower(x, FighterOf(city, x)));
                win = attack > defence;
                g.War.GuildAttacks++;
                city.War.FightEnd = 0;
                if (win)
                {
                    city.War.Damage = Math.Min(MaxHp(city), city.War.Damage + attack - defence);
                    foreach (string x in city.War.Garrison) FighterOf(city, x).Dead.AddRange(Troops(x, FighterOf(city, x)).Select(u => u.Id));
                    city.War.Garrison.Clear();
                    city.War.ProtectEnd = Clock.NowMs + W.protectSeconds * 1000L;
                    city.War.DefendLosses++;
                    g.War.Taken++;
                }
                else city.War.DefendWins++;
            }
            else
            {
                string key = g.War.Room + "/" + target;
                int hp = PointHp(g.War.Room, target, point) - attack;
                win = hp <= 0;
                g.War.PointAttacks++;
                pointHp[key] = win ? point.I("allHp") : hp;
                if (win) Store.Update(pid, p => { p.Add(point.I("resId"), got = point.I("allResCount")); return 0; });
                ToRoom(g.War.Room, C.S2C_GVG_MONSTER_POINT_NOTIFY, new GVGResPointNotify { success = true, state = 2, mpInfo = PointOf(g.War.Room, target, point) });
            }
            if (win)
            {
                f.Metal += W.winMetal;
                f.Feat += W.winFeat;
                g.Glory += W.winGlory;
            }
            else
            {
                f.Feat += W.loseFeat;
                f.Dead.AddRange(Troops(pid, f).Select(u => u.Id));
            }
            Player me = Store.Peek(pid);
            string battleId = Guid.NewGuid().ToString("N");
            long time = Clock.NowMs;
            foreach (Guild x in new[] { g, city }.Where(x => x != null))
            {
                // Each side's record says its own result and figures: the defending guild's result is the attack's opposite, and it gets nothing.
                bool mine = x == g, won = mine ? win : !win;
                var info = new GVGBattleInfo { battleId = battleId, attackerGid = g.Id, attackerName = me.Name, defenderId = city != null ? city.Id : point.S("monsterId"), time = time, win = won };
                var full = new GVGBattleHistoyFullInfoResponse
                {
                    attackerGid = g.Id, attackerName = me.Name, defenderId = info.defenderId, time = time, win = won, feat = !mine ? 0 : win ? W.winFeat : W.loseFeat,
                    glory = mine && win ? W.winGlory : 0, metal = mine && win ? W.winMetal : 0, supply = point != null && point.I("resId") == Res.Supply ? got : 0, iron = point != null && point.I("resId") == Res.Iron ? got : 0,
                };
                x.War.Records.Add(new WarRecord { Info = info, Full = full });
                foreach (string m in x.Members.Keys)
                {
                    Fighter mf = FighterOf(x, m);
                    ToWar(m, C.S2C_GVG_BATTLE_OVER_NOTIFY, new GVGBattleOverNotify { success = true, battleInfo = info, feat = mf.Feat, metal = mf.Metal, guildGlory = x.Glory });
                }
                ToRoom(g.War.Room, C.S2C_GVG_GUILD_CHANGE_NOTIFY, new GVGGuildChangeNotify { success = true, guildInfo = CityOf(x) });
            }
            ArmyInfo army;
            lock (marches)
                if (marches.TryGetValue(pid, out army))
                {
                    army.state = 3;
                    army.startTime = Clock.NowMs;
                    army.arriveTime = army.startTime + W.marchSeconds * 1000L;
                    ToRoom(g.War.Room, C.S2C_GVG_ARMY_CHANGE_NOTIFY, new GVGArmyChangeNotify { success = true, armyInfo = army });
                }
            // Back home: no notice, the clients take a returning army (state 3) off the map at its arrival time.
            System.Threading.Tasks.Task.Delay(W.marchSeconds * 1000).ContinueWith(_ => Guilds(all =>
            {
                FighterOf(g, pid).Marching = false;
                lock (marches) marches.Remove(pid);
                return 0;
            }));
        }
    }
}
