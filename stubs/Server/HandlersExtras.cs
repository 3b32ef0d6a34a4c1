// Stand-in for the game server's remaining systems: research (ScienceCenTable), the arena
// (grab-flag challenges against the other players kept here), activities and welfare from
// settings.json (sign-in, carnival, growth fund, milestones, 24-hour reward).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;

    sealed class ScienceState
    {
        public int Tid, Level;
        public long DevEnd;
    }

    sealed class ArenaLog
    {
        public string Pid;
        public bool Win;
        public int RankChange;
        public long Time;
    }

    static partial class GameServer
    {
        static Row ScienceRow(int tid, int level)
        {
            return Tables.Rows("ScienceCenTable").FirstOrDefault(r => r.I("id") == tid && r.I("level") == level);
        }

        static ScienceState Science(Player p, int tid)
        {
            ScienceState s = p.Sciences.FirstOrDefault(x => x.Tid == tid);
            if (s == null) p.Sciences.Add(s = new ScienceState { Tid = tid });
            return s;
        }

        static bool ScienceOpen(Player p, Row r)
        {
            List<int> pre = r.List("pre"), lv = r.List("preLevel");
            return pre.Select((id, i) => (p.Sciences.FirstOrDefault(x => x.Tid == id) ?? new ScienceState()).Level >= (i < lv.Count ? lv[i] : 1)).All(x => x);
        }

        /// <summary>Research that has run its time is raised a level, with its timer notice kept for the client.</summary>
        static void Research(Player p)
        {
            foreach (ScienceState s in p.Sciences.Where(x => x.DevEnd > 0 && x.DevEnd <= Clock.NowMs + 2000))
            {
                s.DevEnd = 0;
                s.Level++;
                p.Timers.Add(new TimerDone { Type = 1, Id = s.Tid, Lv = s.Level });
            }
        }

        static int ArenaRank(Player p)
        {
            if (p.ArenaRank == 0) p.ArenaRank = Store.Query(all => all.Max(x => x.ArenaRank)) + 1;
            return p.ArenaRank;
        }

        static void InstallExtras()
        {
            // ---- refused: a gift bought outside billing (paid gifts come with their receipt, HandlersRecharge), and the offers
            // the stand-in does not make (extra rescues).
            foreach (C cmd in new[] { C.C2S_BUY_GIFT_REQUEST,
                C.C2SBUYRESCUEREQUEST })
                handlers[(int)cmd] = (ctx, req) => { throw new Refused(Err.NotExist); };

            // ---- research ----
            On<ScienceInfoRequest>(C.C2SSCIENCEREQUEST, (ctx, req) => ctx.Change(p =>
            {
                Research(p);
                var rep = new ScienceInfoResponse { success = true, totalDevs = p.ScienceSlots };
                foreach (var g in Tables.Rows("ScienceCenTable").GroupBy(r => r.I("id")))
                {
                    ScienceState s = p.Sciences.FirstOrDefault(x => x.Tid == g.Key) ?? new ScienceState { Tid = g.Key };
                    Row next = g.FirstOrDefault(r => r.I("level") == s.Level + 1) ?? g.First();
                    rep.sciences.Add(new ScienceInfo { tid = g.Key, level = s.Level, dev = s.DevEnd > 0, devEndTime = s.DevEnd, open = ScienceOpen(p, next) });
                    if (s.DevEnd > 0) rep.devs.Add(g.Key);
                }
                return rep;
            }));

            On<ScienceDevRequest>(C.C2SSCIENCEDEVREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // Start (cost and time of the next level), cancel (half the cost back) or buy (finish now for its price).
                Research(p);
                ScienceState s = Science(p, req.id);
                Row r = ScienceRow(req.id, s.Level + 1);
                if (r == null) throw new Refused(Err.NotExist);
                List<int> res = r.List("resType"), counts = r.List("resCount");
                Func<int, int> cost = i => i < counts.Count ? counts[i] : 0;
                if (req.cancel)
                {
                    if (s.DevEnd == 0) throw new Refused(Err.NotExist);
                    // Half the cost comes back (the client's confirm text 877 says so).
                    for (int i = 0; i < res.Count; i++) p.Add(res[i], cost(i) / 2);
                    s.DevEnd = 0;
                }
                else if (s.DevEnd > 0)
                {
                    if (!req.buy) throw new Refused(Err.Claimed);
                    p.Pay(Res.Diamond, r.I("price"));
                    s.DevEnd = 0;
                    s.Level++;
                }
                else
                {
                    if (!ScienceOpen(p, r)) throw new Refused(Err.Locked);
                    if (!req.buy && p.Sciences.Count(x => x.DevEnd > 0) >= p.ScienceSlots) throw new Refused(Err.NoTimes);
                    for (int i = 0; i < res.Count; i++)
                        if (p.Get(res[i]) < cost(i)) throw new Refused(Res.Shortage(res[i]));
                    if (req.buy && p.Get(Res.Diamond) < r.I("price")) throw new Refused(Err.NoDiamond);
                    for (int i = 0; i < res.Count; i++) p.Pay(res[i], cost(i));
                    TimeSpan time;
                    TimeSpan.TryParse(r.S("time"), out time);
                    if (req.buy)
                    {
                        p.Pay(Res.Diamond, r.I("price"));
                        s.Level++;
                    }
                    else
                    {
                        s.DevEnd = Clock.NowMs + (long)time.TotalMilliseconds;
                    }
                }
                return new ScienceDevResponse
                {
                    success = true, id = req.id, level = s.Level, devEndTime = s.DevEnd, diamond = (int)p.Get(Res.Diamond), gold = (int)p.Get(Res.Gold),
                    supply = (int)p.Get(Res.Supply), iron = (int)p.Get(Res.Iron),
                };
            }));

            On<ScienceSpdUpRequest>(C.C2SSCIENCESPDUPREQUEST, (ctx, req) => ctx.Change(p =>
            {
                ScienceState s = Science(p, req.id);
                if (s.DevEnd == 0) throw new Refused(Err.NotExist);
                int diamond = SpeedUp(p, req.itemId, req.itemCnt, ref s.DevEnd);
                return new ScienceSpdUpResponse { success = true, id = req.id, devEndTime = s.DevEnd, itemId = req.itemId, itemCnt = p.ItemCount(req.itemId), diamond = diamond };
            }));

            On<BuyScienceNumbRequest>(C.C2S_BUY_SCIENCE_NUMB_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                // A further queue while the VIP level allows as many (VIPDescTable content 7), for the DataTable 1 price of the queues held.
                Row vip = Tables.Find("VIPDescTable", "vipLevel", p.Vip);
                int at = vip == null ? -1 : vip.List("contentIds").IndexOf(7);
                if (at < 0 || vip.List("values")[at] < p.ScienceSlots) throw new Refused(Err.LowLevel);
                int bought = p.ScienceSlots;
                p.Pay(Res.Diamond, Price(1, bought, int.MaxValue));
                p.ScienceSlots++;
                return new BuyScienceNumbResponse { success = true, buyNumb = bought, totalDevs = p.ScienceSlots };
            }));

            // ---- arena: challenge the players ranked above ----
            On<GrabFlagAdversariesRequest>(C.C2SGRABFLAGADVERSARIESREQUEST, (ctx, req) => ctx.Change(p =>
            {
                int rank = ArenaRank(p);
                var rep = new GrabFlagAdversariesResponse
                {
                    success = true, currentRank = rank, score = p.GrabFlagScore, buyTimes = p.Today().GrabFlagBought,
                    remainChallengTimes = Daily.GrabFlagTimes + p.Today().GrabFlagBought - p.Today().GrabFlag,
                };
                rep.adversaries.AddRange(Store.Query(all => all.Where(x => x.Pid != p.Pid && x.ArenaRank > 0).OrderBy(x => Math.Abs(x.ArenaRank - rank + 3)).Take(5).OrderBy(x => x.ArenaRank)
                    .Select(x => new GrabFlagAdversaryInfo { pid = x.Pid, name = x.Name, icon = x.Icon, level = x.Level, power = x.Power(), rank = x.ArenaRank }).ToList()));
                return rep;
            }));

            On<GrabFlagBattleChallengeRequest>(C.C2SGRABFLAGBATTLECHALLENGEREQUEST, (ctx, req) => ctx.Change(p =>
            {
                Player foe = Store.Peek(req.adversaryPid);
                if (foe == null || foe.Pid == p.Pid) throw new Refused(Err.NoTarget);
                if (p.Today().GrabFlag >= Daily.GrabFlagTimes + p.Today().GrabFlagBought) throw new Refused(Err.NoTimesToday);
                if (p.ArenaNext > Clock.NowMs) throw new Refused(Err.NotExist);
                p.ArenaFoe = foe.Pid;
                var rep = new GrabFlagBattleChallengeResponse { success = true, battleId = Token(p, "arena"), enemyName = foe.Name };
                TeamState t = foe.Teams10.FirstOrDefault(x => x.Selected) ?? foe.Teams5.FirstOrDefault(x => x.Selected);
                if (t != null) rep.adversaryUnits.AddRange(t.Slots.Select(id => foe.Units.FirstOrDefault(u => u.Id == id)).Where(u => u != null).Select(Army.Info));
                return rep;
            }));

            On<GrabFlagBattleChallengeOverRequest>(C.C2SGRABFLAGBATTLECHALLENGEOVERREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // A win over a better-ranked player swaps the two ranks.
                UseToken(p, req.battleId, "arena");
                Player foe = Store.Peek(p.ArenaFoe);
                int before = ArenaRank(p);
                p.Today().GrabFlag++;
                p.ArenaNext = Clock.NowMs + 10 * 60000;
                p.GrabFlagScore += req.win ? 10 : 2;
                if (req.win && foe != null && foe.ArenaRank > 0 && foe.ArenaRank < before)
                {
                    p.ArenaRank = foe.ArenaRank;
                    foe.ArenaRank = before;
                }
                if (foe != null) Store.Update(foe.Pid, x => x.ArenaLog.Insert(0, new ArenaLog { Pid = p.Pid, Win = !req.win, RankChange = before - p.ArenaRank, Time = Clock.NowMs }));
                p.ArenaLog.Insert(0, new ArenaLog { Pid = p.ArenaFoe, Win = req.win, RankChange = before - p.ArenaRank, Time = Clock.NowMs });
                if (p.ArenaLog.Count > 20) p.ArenaLog.RemoveAt(20);
                return new GrabFlagBattleChallengeOverResponse
                {
                    success = true, win = req.win, orginalRank = before, currentRank = p.ArenaRank, score = p.GrabFlagScore, nextTime = p.ArenaNext,
                    remainChallengeTimes = Daily.GrabFlagTimes + p.Today().GrabFlagBought - p.Today().GrabFlag, reward = req.win ? Grant(p, ModeReward("arena", 0)) : null,
                };
            }));

            On<BuyGrabFlagChallengeTimesRequest>(C.C2SBUYGRABFLAGCHALLENGETIMESREQUEST, (ctx, req) => ctx.Change(p =>
            {
                Row price = Tables.Rows("DataTable").FirstOrDefault(x => x.I("type") == 2 && x.I("id") == p.Today().GrabFlagBought + 1);
                if (price == null) throw new Refused(Err.NoTimesToday);
                p.Pay(Res.Diamond, price.I("count"));
                p.Today().GrabFlagBought++;
                return new BuyGrabFlagChallengeTimesResponse { success = true, buyTimes = p.Today().GrabFlagBought, remainChallengeTimes = Daily.GrabFlagTimes + p.Today().GrabFlagBought - p.Today().GrabFlag };
            }));

            On<FlagCDResetRequest>(C.C2SFLAGCDRESETREQUEST, (ctx, req) => ctx.Change(p =>
            {
                if (p.ArenaNext <= Clock.NowMs) throw new Refused(Err.NotExist);
                p.Pay(Res.Diamond, Price(18, 2, 50));
                p.ArenaNext = 0;
                return new FlagCDResetResponse { success = true, nextTime = 0 };
            }));

            On<GrabFlagBattleHistoryRequest>(C.C2SGRABFLAGBATTLEHISTORYREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new GrabFlagBattleHistoryResponse { success = true };
                foreach (ArenaLog l in p.ArenaLog)
                {
                    Player foe = Store.Peek(l.Pid) ?? new Player { Pid = l.Pid };
                    rep.histories.Add(new GrabFlagHistoryInfo { adversaryPid = l.Pid, adversaryName = foe.Name, icon = foe.Icon, power = foe.Power(), battleResult = l.Win ? 1 : -1, rankChange = l.RankChange, battleTime = l.Time });
                }
                return rep;
            }));

            On<GrabFlagScoreRequest>(C.C2SGETGRABFLAGSCOREREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new GrabFlagScoreResponse { success = true, score = p.GrabFlagScore, nextTime = p.ArenaNext };
                rep.scoreInfos.AddRange(Settings.Current.arenaScoreRewards.Select(r => new GrabFlagScoreInfo { id = r.id, score = r.points, received = p.ArenaScoreRewards.Contains(r.id) }));
                return rep;
            }));

            On<GrabFlagRankRewardRequest>(C.C2SGETGRABFLAGRANKREWARDREQUEST, (ctx, req) =>
            {
                var rep = new GrabFlagRankRewardResponse { success = true };
                foreach (Settings.RankReward r in Settings.Current.arenaRankRewards)
                {
                    var row = new GrabFlagRankRewardInfo();
                    row.rank_area.AddRange(new[] { r.from, r.to });
                    row.items_id.Add(r.itemId);
                    row.items_cnt.Add(r.count);
                    rep.rewardInfos.Add(row);
                }
                return rep;
            });

            On<ReceiveGrabFlagScoreRewardRequest>(C.C2SRECEIVEGRABFLAGSCOREREWARDREQUEST, (ctx, req) => ctx.Change(p =>
            {
                Settings.PointReward r = Settings.Current.arenaScoreRewards.FirstOrDefault(x => x.id == req.rewardId);
                if (r == null || p.GrabFlagScore < r.points) throw new Refused(Err.NotExist);
                if (p.ArenaScoreRewards.Contains(r.id)) throw new Refused(Err.Claimed);
                p.ArenaScoreRewards.Add(r.id);
                return new ReceiveGrabFlagScoreRewardResponse { success = true, rewardId = r.id, rewardInfo = Grant(p, Rew(r.itemId, 1)) };
            }));

            // ---- activities (settings.json "activities"): list, detail, claim once (sign-in type 1: a day of the month a day, missed ones made up) ----
            On<ActivityListRequest>(C.C2SACTIVITYLISTREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new ActivityListResponse { success = true, now_maxPower = p.Power() };
                rep.tagInfos.AddRange(Settings.Current.activities.Where(a => a.type != 14 || DayOf(p) <= 7).Select(a => new ActivityTagInfo { tag = a.tag, type = a.type, desc = a.desc, label = a.tag, vip = a.vip, diamond = a.diamond }));
                return rep;
            }));

            On<ActivityInfoRequest>(C.C2SACTIVITYINFOREQUEST, (ctx, req) => ctx.Read(p =>
            {
                Settings.Activity a = Settings.Current.activities.FirstOrDefault(x => x.tag == req.tag && x.type == req.type);
                if (a == null) throw new Refused(Err.NotExist);
                return new ActivityInfoResponse { success = true, detail = DetailOf(p, a) };
            }));

            On<ActivityAllInfoRequest>(C.C2SACTIVITYALLINFOREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new ActivityAllInfoResponse { success = true };
                rep.allInfos.AddRange(Settings.Current.activities.Select(a => DetailOf(p, a)));
                return rep;
            }));

            On<ReceiveActivityRewardRequest>(C.C2SACTIVITYRECEIVEREWARDREQUEST, (ctx, req) => ctx.Change(p =>
            {
                Settings.Activity a = Settings.Current.activities.FirstOrDefault(x => x.tag == req.tag && x.type == req.type);
                Settings.ActivityItem item = a == null ? null : Items(p, a).FirstOrDefault(x => x.id == req.id);
                if (item == null) throw new Refused(Err.NotExist);
                if (Claimed(p, a, item)) throw new Refused(a.type == 1 ? Err.ClaimedToday : Err.Claimed);
                if (a.type == 1 && SignedToday(p, a) && item.id > DateTime.Today.Day) throw new Refused(Err.ClaimedToday);
                if (a.type == 1 && (item.id != Items(p, a).Count(x => Claimed(p, a, x)) + 1 || item.id > DateTime.Today.Day)) throw new Refused(Err.NotExist);
                if (a.type == 1)
                {
                    // Today's first claim signs in; a further one makes up a missed day for the next make-up's price.
                    if (SignedToday(p, a))
                    {
                        Row price = Tables.Find("BuQianDimonTable", "times", MakeUps(p, a, DateTime.Now.ToString("yyyy-MM")) + 1);
                        if (price == null) throw new Refused(Err.NoTimes);
                        p.Pay(Res.Diamond, price.I("price"));
                    }
                    p.ActivityClaims.Add(a.tag + (SignedToday(p, a) ? "/makeup/" : "/sign/") + p.Today().Date + "/" + item.id);
                }
                if (a.type == 11 && p.Power() < item.power) throw new Refused(Err.NotExist);
                if (a.type == 15 && Clock.NowMs < Opens(p, a, item)) throw new Refused(Err.NotThisTime);
                if (a.type == 6 && !p.ActivityClaims.Contains(a.tag + "/bought")) throw new Refused(Err.NotOpen);
                if (a.type == 6 && p.Level < item.level) throw new Refused(Err.LowLevel);
                if ((a.type == 9 && p.Recharged < item.recharge) || (a.type == 10 && p.DiamondsSpent < item.consume)) throw new Refused(Err.NotExist);
                if (a.type == 5 && (Clock.NowMs < HourMs(item.from) || Clock.NowMs >= HourMs(item.to))) throw new Refused(Err.NotThisTime);
                // The seven-day gift (type 8): one day's item a day, in order.
                if (a.type == 8 && p.ActivityClaims.Contains(a.tag + "/day/" + p.Today().Date)) throw new Refused(Err.ClaimedToday);
                if (a.type == 8 && item.id != a.items.Where(x => !Claimed(p, a, x)).Select(x => x.id).FirstOrDefault()) throw new Refused(Err.NotExist);
                if (a.type == 8) p.ActivityClaims.Add(a.tag + "/day/" + p.Today().Date);
                // The month card (type 12) is the recharge screen's card: its day's reward once a day while it runs.
                Settings.Reward reward = a.type == 12 ? CardDay(p, item.product) : item.reward;
                p.ActivityClaims.Add(ClaimKey(p, a, item));
                return new ReceiveActivityRewardResponse { success = true, id = item.id, tag = a.tag, type = a.type, reward = Grant(p, reward) };
            }));

            On<ActivityBuyCZRequest>(C.C2SACTIVITYBUYCZREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // The growth fund (type 6): bought once, with its VIP level and diamonds; its level gifts open then.
                Settings.Activity a = Settings.Current.activities.FirstOrDefault(x => x.tag == req.tag && x.type == 6);
                if (a == null) throw new Refused(Err.NotExist);
                if (p.Vip < a.vip) throw new Refused(Err.LowLevel);
                if (p.ActivityClaims.Contains(a.tag + "/bought")) throw new Refused(Err.Claimed);
                p.Pay(Res.Diamond, a.diamond);
                p.ActivityClaims.Add(a.tag + "/bought");
                return new ActivityBuyCZResponse { success = true, tag = a.tag };
            }));

            // ---- the seven-day carnival (settings.json "carnival"): day N's tasks and goal on the account's day N ----
            On<QiRiInfoRequest>(C.C2SQIRIINFOREQUEST, (ctx, req) =>
            {
                bool joined = GuildName(ctx.Pid).Length > 0;
                return ctx.Read(p => Carnival(p, joined));
            });

            On<ReceiveWalfareRequest>(C.C2SRECEIVEWALFAREREQUEST, (ctx, req) =>
            {
                bool joined = GuildName(ctx.Pid).Length > 0;
                return ctx.Change(p =>
                {
                    // Today's task once; the guild task needs a guild, the buy its diamonds. (The rating, mission 0, can't be checked here.)
                    Settings.Welfare w = Settings.Current.carnival.FirstOrDefault(x => x.day == req.id && x.type == req.type && x.type > 0);
                    if (w == null || w.day != DayOf(p)) throw new Refused(Err.NotExist);
                    if (w.type == 4 || (w.mission_type == 29 && !joined)) throw new Refused(Err.NotDone);   // the one-yuan buy is done by its receipt
                    if (p.ActivityClaims.Contains(CarnivalKey(w))) throw new Refused(Err.ClaimedToday);
                    if (w.type == 3) p.Pay(Res.Diamond, w.discount);
                    p.ActivityClaims.Add(CarnivalKey(w));
                    var rep = new ReceiveWalfareResponse { success = true, id = w.day, type = w.type, times = 0, reward = Grant(p, w.reward) };
                    rep.diamond = (int)p.Get(Res.Diamond);
                    return rep;
                });
            });

            On<ReceiveAimRewardRequest>(C.C2SAIMREWARDREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // Today's goal, once all of today's tasks are taken.
                Settings.Welfare g = Settings.Current.carnival.FirstOrDefault(x => x.day == req.id && x.type == 0);
                if (g == null || g.day != DayOf(p)) throw new Refused(Err.NotExist);
                if (p.ActivityClaims.Contains(CarnivalKey(g))) throw new Refused(Err.ClaimedToday);
                if (Settings.Current.carnival.Any(x => x.day == g.day && x.type > 0 && !p.ActivityClaims.Contains(CarnivalKey(x)))) throw new Refused(Err.NotDone);
                p.ActivityClaims.Add(CarnivalKey(g));
                var rep = new ReceiveAimRewardResponse { success = true, reward = Grant(p, g.reward) };
                rep.diamond = (int)p.Get(Res.Diamond);
                return rep;
            }));
        }

        /// <summary>The carnival's days as the account has them (the one-yuan buy, type 4, is done by its paid receipt).</summary>
        static QiRiInfoResponse Carnival(Player p, bool joined)
        {
            var rep = new QiRiInfoResponse { success = true, actually_day = DayOf(p), joined = joined };
            foreach (Settings.Welfare w in Settings.Current.carnival)
                (w.type == 0 ? rep.AimReward : rep.lists).Add(new QiRiWalfareInfo
                {
                    id = w.day, day = w.day, type = w.type, mission_type = w.mission_type, process = w.process, diamond = w.diamond, discount = w.discount, product_id = w.product, value = w.value,
                    received = p.ActivityClaims.Contains(CarnivalKey(w)), times = p.ActivityClaims.Contains(CarnivalKey(w)) ? 0 : 1,
                    now_process = p.ActivityClaims.Contains(CarnivalKey(w)) || (w.mission_type == 29 && joined) ? w.process : 0, reward = Grant(new Player(), w.reward),
                });
            return rep;
        }

        static string CarnivalKey(Settings.Welfare w)
        {
            return "carnival/" + w.day + "/" + w.type;
        }

        static int DayOf(Player p)
        {
            return (int)((Clock.Now - p.Created) / 86400) + 1;
        }

        /// <summary>
        /// The monthly sign-in (type 1) has a cell for each day of this month (rewards in turn from its items), signed in order:
        /// one a day, and missed days made up for diamonds.
        /// </summary>
        static List<Settings.ActivityItem> Items(Player p, Settings.Activity a)
        {
            // The 24-hour reward (type 15) offers its items one at a time: the first not taken (or the last).
            if (a.type == 15) return a.items.Where(x => !Claimed(p, a, x)).Concat(a.items.Skip(a.items.Count - 1)).Take(1).ToList();
            if (a.type != 1 || a.items.Count == 0) return a.items;
            return Enumerable.Range(1, DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month))
                .Select(d => new Settings.ActivityItem { id = d, title = d.ToString(), reward = a.items[(d - 1) % a.items.Count].reward }).ToList();
        }

        /// <summary>The 24-hour reward's n-th item opens (n - 1) days after the account was made.</summary>
        static long Opens(Player p, Settings.Activity a, Settings.ActivityItem item)
        {
            return (p.Created + 86400L * a.items.IndexOf(item)) * 1000;
        }

        static bool SignedToday(Player p, Settings.Activity a)
        {
            return p.ActivityClaims.Any(x => x.StartsWith(a.tag + "/sign/" + p.Today().Date + "/"));
        }

        /// <summary>Make-ups since the date prefix ("yyyy-MM" for the month, "yyyy-MM-dd" for the day).</summary>
        static int MakeUps(Player p, Settings.Activity a, string since)
        {
            return p.ActivityClaims.Count(x => x.StartsWith(a.tag + "/makeup/" + since));
        }

        static string ClaimKey(Player p, Settings.Activity a, Settings.ActivityItem item)
        {
            return a.tag + "/" + item.id + (a.type == 1 ? "/" + DateTime.Now.ToString("yyyy-MM") : a.type == 5 || a.type == 12 ? "/" + p.Today().Date : string.Empty);
        }

        /// <summary>Today's hour h (local time) in milliseconds since 1970.</summary>
        static long HourMs(int h)
        {
            return new DateTimeOffset(DateTime.Today.AddHours(h)).ToUnixTimeMilliseconds();
        }

        static bool Claimed(Player p, Settings.Activity a, Settings.ActivityItem item)
        {
            return p.ActivityClaims.Contains(ClaimKey(p, a, item));
        }

        static ActivityTagDetail DetailOf(Player p, Settings.Activity a)
        {
            var d = new ActivityTagDetail { tag = a.tag, type = a.type, actually_day = DayOf(p), activities = new List<CSProtoData.ActivityInfo>(), boughtCZ = p.ActivityClaims.Contains(a.tag + "/bought") };
            if (a.type == 1)
            {
                d.actually_day = DateTime.Today.Day;
                d.lastRecvDay = SignedToday(p, a) ? Clock.NowMs : 0;
                d.replenishedTime = MakeUps(p, a, DateTime.Now.ToString("yyyy-MM"));
                d.now_signTime = (SignedToday(p, a) ? 1 : 0) + MakeUps(p, a, p.Today().Date);
            }
            if (a.type == 8)
            {
                d.seven_day = a.items.Count(x => Claimed(p, a, x));
                if (p.ActivityClaims.Contains(a.tag + "/day/" + p.Today().Date)) d.lastRecvDay = Clock.NowMs;
            }
            foreach (Settings.ActivityItem item in Items(p, a))
                d.activities.Add(new CSProtoData.ActivityInfo
                {
                    id = item.id, title = item.title, content = item.title, day = item.id, received = Claimed(p, a, item),
                    reward = Grant(new Player(), a.type == 12 ? CardReward(CardRow(item.product)) : item.reward), startTime = a.type == 5 ? HourMs(item.from) : 0,
                    endTime = a.type == 5 ? HourMs(item.to) : 0, twentyFourRecvTime = a.type == 15 ? Opens(p, a, item) : 0, power = item.power, product_id = item.product,
                    cardEndTime = a.type == 12 ? p.CardEnd : 0, cardLastRecvTime = a.type == 12 ? p.CardClaimed : 0, level = item.level,
                    consumeDiamond = item.consume, now_consumeDiamond = (int)p.DiamondsSpent, rechargeDiamond = item.recharge,
                });
            return d;
        }
    }
}
