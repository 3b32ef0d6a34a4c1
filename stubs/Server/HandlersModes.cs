// Stand-in for the game server's game modes: campaign levels (LevelTable), tasks (MainTaskTable,
// DayTaskTable), main-line chapters (MainGuideTable), the logistic base (LogisticBaseTable), the
// tower, the arena, the ladder, transport, rescue, the weekly battle, the online reward and the
// timers that finish. Battles themselves run in the client; the stand-in checks the attempt,
// takes its cost and pays the result the client reports.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;

    /// <summary>Daily attempt counts of the modes.</summary>
    static class Daily
    {
        public const int RescueTimes = 3, TransportTimes = 3, WeekTimes = 1, LadderTimes = 3, ResistTimes = 3, GrabFlagTimes = 5,
            FactoryCollects = 10, OnlineRewardMinutes = 30;
    }

    static partial class GameServer
    {
        // A hard level's daily resets and their diamond prices by resets used, as VIPData holds them (no table has them).
        static readonly int[] ResetPrices = { 50, 50, 100, 100, 100 };

        static int LevelResets(Player p)
        {
            return p.Vip <= 0 ? 1 : p.Vip <= 3 ? 3 : p.Vip <= 8 ? 5 : 0;
        }

        static Row Level(int id)
        {
            Row r = Tables.Find("LevelTable", "id", id);
            if (r == null) throw new Refused(Err.NotExist);
            return r;
        }

        static bool LevelOpen(Player p, Row r)
        {
            return p.Level >= r.I("playerLevel") && (r.I("foreLevelId") == 0 || p.Stars.ContainsKey(r.I("foreLevelId")));
        }

        static int FightsLeft(Player p, Row r)
        {
            int done;
            p.Today().LevelFights.TryGetValue(r.I("id"), out done);
            return Math.Max(0, r.I("fightCount") - done);
        }

        static List<MonsterInfo> Monsters()
        {
            return Tables.Rows("LevelMonsterTable").Select(m => new MonsterInfo
            {
                id = m.I("id"), name = m.S("name"), type = m.I("monsterType"), type_detail = m.I("subType"), nation = m.I("nation"), desc = m.S("desc"),
                lv = m.I("level"), armor = m.I("defType"), hp = m.I("hp"), att = m.I("att"), defence = m.I("dfs"), crit = m.F("critRate"),
                crit_hurt = m.F("critDamage"), hurt_add = m.F("damageAdd"), hurt_sub = m.F("damageSub"), cd = m.F("cdTime"), distance = m.F("distance"),
                r = m.F("radius"), off = m.F("attOffset"), rev = m.F("rav"), rev_body = m.F("ravBody"), speed = m.F("speed"), count = m.I("unitCount"),
                last_time = m.F("attackContinueTime"), bullet_count = m.I("attackTimes"), model = m.S("prefabName"), scale = m.F("scale"), hurt_multiple = 1,
            }).ToList();
        }

        /// <summary>Units the client reports after a battle: what is left of each (dead ones at 0).</summary>
        static void Wear(Player p, IEnumerable<FightUnitInfo> units)
        {
            foreach (FightUnitInfo f in units ?? Enumerable.Empty<FightUnitInfo>())
            {
                UnitState u = p.Units.FirstOrDefault(x => x.Id == f.unitId);
                if (u != null) u.Number = f.dead ? 0 : Math.Max(0, Math.Min(u.Number, f.remainNumber));
            }
        }

        static void Count(Dictionary<int, int> d, int key, int n = 1)
        {
            int v;
            d.TryGetValue(key, out v);
            d[key] = v + n;
        }

        static Settings.Reward Res2(int type, long amount)
        {
            var r = new Settings.Reward();
            if (amount > 0) r.Res[type] = amount;
            return r;
        }

        static void InstallModes()
        {
            InstallLevels();
            InstallTasks();
            InstallIndustry();
            InstallArenas();
            On<MatchRequest>(C.C2S_MATCH_REQUEST, Battle.Match);
            On<MatchCancelRequest>(C.C2S_MATCH_CANCEL_REQUEST, (ctx, req) => Battle.Cancel(ctx));
        }

        // ---- campaign levels ----

        static void InstallLevels()
        {
            On<SectionInfoRequest>(C.C2SSECTIONINFOREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new SectionInfoResponse { success = true };
                foreach (var g in Tables.Rows("LevelTable").GroupBy(r => new { type = r.I("levelType"), chapter = r.I("chapter") }).OrderBy(g => g.Key.type).ThenBy(g => g.Key.chapter))
                    rep.sections.Add(new FBSectionInfo { id = g.Key.chapter, type = g.Key.type, name = g.First().S("sectionName"), open = LevelOpen(p, g.First()) });
                return rep;
            }));

            On<FBInfoRequest>(C.C2SFBINFOREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new FBInfoResponse { success = true, section = req.section, type = req.type };
                foreach (Row r in Tables.Rows("LevelTable").Where(r => r.I("levelType") == req.type && r.I("chapter") == req.section))
                {
                    int star;
                    p.Stars.TryGetValue(r.I("id"), out star);
                    rep.fbs.Add(new FBInfo
                    {
                        id = r.I("id"), fid = r.I("id").ToString(), star = star, open = LevelOpen(p, r), remainTimes = FightsLeft(p, r), remainBuyTimes = 0,
                        resetRemainNumb = Math.Max(0, LevelResets(p) - p.Today().LevelResets.Where(x => x == r.I("id")).Count()),
                        exp = r.I("exp"), gold = r.I("gold"), map_res_name = r.S("levelIcon"), map_fighting = r.S("sceneFightInfo"), map_file_name = r.S("sceneRes"),
                    });
                }
                rep.receiveds.AddRange(p.StarRewards.Where(x => x / 1000 == req.type * 100 + req.section).Select(x => x % 1000));
                return rep;
            }));

            On<FBMonsterInfoRequest>(C.C2SFBMONSTERINFOREQUEST, (ctx, req) =>
            {
                int id;
                if (!int.TryParse(req.id, out id)) throw new Refused(Err.NotExist);
                Level(id);
                var rep = new FBMonsterInfoResponse { success = true, id = req.id };
                rep.monster.AddRange(Monsters());
                return rep;
            });

            On<FBFightRequest>(C.C2SFBFIGHTREQUEST, (ctx, req) => ctx.Change(p =>
            {
                int id;
                int.TryParse(req.id, out id);
                Row r = Level(id);
                if (!LevelOpen(p, r)) throw new Refused(p.Level < r.I("playerLevel") ? Err.LowLevel : Err.Locked);
                if (FightsLeft(p, r) <= 0) throw new Refused(Err.LevelNoTimes);
                p.Pay(Res.Oil, r.I("oilCost"));
                p.Fighting = req.id;
                return new FBFightResponse { success = true };
            }));

            On<FBFightResultRequest>(C.C2SFBFIGHTRESULTREQUEST, (ctx, req) => ctx.Change(p =>
            {
                int id;
                int.TryParse(req.id, out id);
                if (p.Fighting != req.id) throw new Refused(Err.NotExist);
                Row r = Level(id);
                p.Fighting = null;
                Wear(p, req.units);
                var rep = new FBFightResultResponse { success = true, win = req.win };
                rep.units.AddRange(req.units);
                if (req.win)
                {
                    // Three stars with no unit lost, two with one lost, else one.
                    int lost = req.units.Count(u => u.dead), star = lost == 0 ? 3 : lost == 1 ? 2 : 1, old;
                    p.Stars.TryGetValue(id, out old);
                    p.Stars[id] = Math.Max(old, star);
                    Count(p.Today().LevelFights, id);
                    var prize = Res2(Res.Gold, r.I("gold"));
                    if (r.I("awardItemId") > 0) prize.Items[r.I("awardItemId")] = 1;
                    rep.star = star;
                    rep.reward = Grant(p, prize, 1, r.I("exp"));
                    Progress(ctx, p, 1, id);
                }
                return rep;
            }));

            On<FBWipeRequest>(C.C2SFBWIPEREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // Sweeping needs three stars; each sweep costs the level's oil and pays its reward.
                int id, star;
                int.TryParse(req.id, out id);
                Row r = Level(id);
                int n = Math.Max(1, req.count);
                if (!p.Stars.TryGetValue(id, out star) || star < 3) throw new Refused(Err.Locked);
                if (FightsLeft(p, r) < n) throw new Refused(Err.LevelNoTimes);
                p.Pay(Res.Oil, (long)r.I("oilCost") * n);
                var rep = new FBWipeResponse { success = true, count = n };
                for (int i = 0; i < n; i++)
                {
                    var prize = Res2(Res.Gold, r.I("gold"));
                    if (r.I("awardItemId") > 0) prize.Items[r.I("awardItemId")] = 1;
                    rep.rewards.Add(Grant(p, prize, 1, r.I("exp")));
                }
                Count(p.Today().LevelFights, id, n);
                return rep;
            }));

            On<FBResetRequest>(C.C2SFBRESETREQUEST, (ctx, req) => ctx.Change(p =>
            {
                int id;
                int.TryParse(req.fid, out id);
                Row r = Level(id);
                int used = p.Today().LevelResets.Count(x => x == id), allowed = LevelResets(p);
                if (used >= allowed) throw new Refused(Err.NoTimesToday);
                p.Pay(Res.Diamond, ResetPrices[used]);
                p.Today().LevelResets.Add(id);
                p.Today().LevelFights.Remove(id);
                return new FBResetResponse { success = true, diamond = (int)p.Get(Res.Diamond), fight_times = r.I("fightCount"), remainNumb = allowed - used - 1 };
            }));

            On<FBGetStarRewardRequest>(C.C2SFBGETSTARREWARDREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // StarAwardTable: chest `reward` of a chapter opens with enough stars there and gives diamonds.
                Row row = Tables.Rows("StarAwardTable").FirstOrDefault(x => x.I("chapterType") == req.type && x.I("chapterId") == req.section && x.I("star") == req.reward);
                if (row == null) throw new Refused(Err.NotExist);
                int key = (req.type * 100 + req.section) * 1000 + req.reward;
                if (p.StarRewards.Contains(key)) throw new Refused(Err.Claimed);
                int stars = Tables.Rows("LevelTable").Where(x => x.I("levelType") == req.type && x.I("chapter") == req.section)
                    .Sum(x => { int s; return p.Stars.TryGetValue(x.I("id"), out s) ? s : 0; });
                if (stars < row.I("needStar")) throw new Refused(Err.NotExist);
                p.StarRewards.Add(key);
                p.Add(Res.Diamond, row.I("diamond"));
                var rep = new FBGetStarRewardResponse { success = true, type = req.type, section = req.section, diamond = row.I("diamond") };
                rep.receiveds.AddRange(p.StarRewards.Where(x => x / 1000 == req.type * 100 + req.section).Select(x => x % 1000));
                return rep;
            }));
        }

        // ---- tasks and main line ----

        /// <summary>Task progress: a task counts the action of the screen its jump opens (its first number): 1 campaign wins
        /// (of the level it names, if any), 5 gold bought, 10 items used, 13 oil given to friends, 14 factory output collected.
        /// The client is told each new count (QuestProgressChanged).</summary>
        static void Progress(Ctx ctx, Player p, int kind, int level)
        {
            foreach (Row t in Tables.Rows("MainTaskTable").Concat(Tables.Rows("DayTaskTable")))
            {
                List<int> jump = t.List("jump");
                if (jump.Count == 0 || jump[0] != kind || (jump.Count > 2 && jump[2] != level)) continue;
                bool day = t.Table == "DayTaskTable";
                Dictionary<int, int> counts = day ? p.Today().TaskProgress : p.TaskProgress;
                Count(counts, t.I("taskId"));
                Send(ctx.Conn, C.S2CQUESTPRORESPONSE, new QuestProgressChanged { success = true, questInfo = new QuestInfo
                    { id = (day ? "d" : "q") + t.I("taskId"), qid = t.I("taskId"), questType = day ? 1 : 0, progress = counts[t.I("taskId")] } });
            }
        }

        static void InstallTasks()
        {
            On<QuestInfoRequest>(C.C2SQUESTINFOREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new QuestInfoResponse { success = true, questPoint = p.Today().QuestPoint };
                foreach (Row t in Tables.Rows("MainTaskTable").Where(t => !p.TasksDone.Contains(t.I("taskId"))))
                {
                    int n;
                    p.TaskProgress.TryGetValue(t.I("taskId"), out n);
                    rep.quests.Add(new QuestInfo { id = "q" + t.I("taskId"), qid = t.I("taskId"), questType = 0, progress = n });
                }
                foreach (Row t in Tables.Rows("DayTaskTable").Where(t => !p.Today().TasksDone.Contains(t.I("taskId"))))
                {
                    int n;
                    p.Today().TaskProgress.TryGetValue(t.I("taskId"), out n);
                    rep.quests.Add(new QuestInfo { id = "d" + t.I("taskId"), qid = t.I("taskId"), questType = 1, progress = n });
                }
                foreach (Settings.PointReward r in Settings.Current.questPointRewards)
                    rep.questPointRewards.Add(new QuestPointRewardInfo { id = r.id, itemId = r.itemId, recved = p.Today().PointRewards.Contains(r.id) });
                return rep;
            }));

            On<QuestSubmitRequest>(C.C2SQUESTSUBMITREQUEST, (ctx, req) => ctx.Change(p =>
            {
                bool day = req.questType == 1;
                int qid;
                if (req.id == null || req.id.Length < 2 || !int.TryParse(req.id.Substring(1), out qid)) throw new Refused(Err.NotExist);
                Row t = Tables.Find(day ? "DayTaskTable" : "MainTaskTable", "taskId", qid);
                List<int> done = day ? p.Today().TasksDone : p.TasksDone;
                if (t == null || done.Contains(qid)) throw new Refused(Err.Claimed);
                int n;
                (day ? p.Today().TaskProgress : p.TaskProgress).TryGetValue(qid, out n);
                if (n < t.I("finishStep")) throw new Refused(Err.NotDone);
                done.Add(qid);
                var prize = new Settings.Reward();
                if (day)
                {
                    prize.Res[Res.Oil] = t.I("oil");
                    p.Today().QuestPoint += t.I("activeValue");
                }
                else
                {
                    foreach (var kv in new[] { (Res.Gold, "gold"), (Res.Diamond, "diamond"), (Res.Supply, "supply"), (Res.Iron, "iron"), (Res.Oil, "oil") })
                        if (t.I(kv.Item2) > 0) prize.Res[kv.Item1] = t.I(kv.Item2);
                    List<int> items = t.List("rewardItems"), counts = t.List("rewardCounts");
                    for (int i = 0; i < items.Count && i < counts.Count; i++) prize.Items[items[i]] = counts[i];
                }
                Grant(p, prize, 1, t.I("exp"));
                return new QuestSubmitResponse { success = true, id = req.id, type = req.questType, questPoint = p.Today().QuestPoint };
            }));

            On<QuestPointRewardRequest>(C.C2SQUESTPOINTREWARDREQUEST, (ctx, req) => ctx.Change(p =>
            {
                Settings.PointReward r = Settings.Current.questPointRewards.FirstOrDefault(x => x.id == req.rewardid);
                if (r == null) throw new Refused(Err.NotExist);
                if (p.Today().PointRewards.Contains(r.id)) throw new Refused(Err.Claimed);
                if (p.Today().QuestPoint < r.points) throw new Refused(Err.FewPoints);
                p.Today().PointRewards.Add(r.id);
                return new QuestPointRewardResponse { success = true, rewardid = r.id, reward = Grant(p, Rew(r.itemId, 1)) };
            }));

            On<MainlineRequest>(C.C2SMAINLINEREQUEST, (ctx, req) => ctx.Read(p =>
            {
                // The chapter is the first one with a step not yet taken; a step's progress is 1 once its level is won.
                List<Row> rows = Tables.Rows("MainGuideTable");
                int chapter = rows.Where(r => !p.MainlineDone.Contains(r.I("section") * 100 + r.I("id"))).Select(r => r.I("section")).DefaultIfEmpty(0).Min();
                var rep = new MainlineResponse { success = true, chapter = chapter, finished = chapter == 0 };
                foreach (Row r in rows.Where(r => r.I("section") == chapter && r.I("id") != 0))   // the summary (id 0) is the chapter goal, not a row
                    rep.infos.Add(new MainlineInfo { id = r.I("id"), progress = MainlineProgress(p, r), finish = p.MainlineDone.Contains(r.I("section") * 100 + r.I("id")) });
                return rep;
            }));

            On<MainlineSubmitRequest>(C.C2SMAINLINESUBMITREQUEST, (ctx, req) => ctx.Change(p =>
            {
                List<Row> rows = Tables.Rows("MainGuideTable");
                int chapter = rows.Where(r => !p.MainlineDone.Contains(r.I("section") * 100 + r.I("id"))).Select(r => r.I("section")).DefaultIfEmpty(0).Min();
                Row row = rows.FirstOrDefault(r => r.I("section") == chapter && r.I("id") == req.id);
                if (row == null) throw new Refused(Err.NotExist);
                if (p.MainlineDone.Contains(chapter * 100 + req.id)) throw new Refused(Err.Claimed);
                if (MainlineProgress(p, row) < row.I("progress")) throw new Refused(Err.NotDone);
                p.MainlineDone.Add(chapter * 100 + req.id);
                var prize = new Settings.Reward();
                List<int> res = row.List("res"), resCounts = row.List("resCounts"), items = row.List("items"), itemCounts = row.List("itemCounts");
                for (int i = 0; i < res.Count && i < resCounts.Count; i++) prize.Res[res[i]] = resCounts[i];
                for (int i = 0; i < items.Count && i < itemCounts.Count; i++) prize.Items[items[i]] = itemCounts[i];
                // curId: the step taken (the client marks it done); 0 for the chapter summary (the client asks for the next chapter).
                return new MainlineSubmitResponse { success = true, curId = req.id, reward = Grant(p, prize, 1, row.I("exp")) };
            }));
        }

        /// <summary>A main-line step: a level step counts 1 once won; the chapter summary counts the steps taken.</summary>
        static int MainlineProgress(Player p, Row r)
        {
            if (r.I("id") == 0) return p.MainlineDone.Count(x => x / 100 == r.I("section") && x % 100 != 0);
            return p.Stars.ContainsKey(r.I("levelId")) ? 1 : 0;
        }

        // ---- logistic base: supply (1) and iron (2) factories ----

        static FactoryState Factory(Player p, int type)
        {
            if (type != Res.Supply && type != Res.Iron) throw new Refused(Err.NotExist);
            FactoryState f = p.Factories.FirstOrDefault(x => x.Type == type);
            if (f == null) p.Factories.Add(f = new FactoryState { Type = type, Tick = Clock.NowMs });
            Produce(p, f);
            return f;
        }

        static Row FactoryRow(int type, int lv)
        {
            return Tables.Rows("LogisticBaseTable").FirstOrDefault(r => r.I("type") == type && r.I("level") == lv);
        }

        /// <summary>Output since the last look: (production + added per worker) an hour, at most a day's worth stored.</summary>
        static void Produce(Player p, FactoryState f)
        {
            long now = Clock.NowMs;
            if (f.BuildEnd > 0 && f.BuildEnd <= now)
            {
                f.Lv++;
                f.BuildEnd = 0;
                p.Timers.Add(new TimerDone { Type = 3, Id = f.Type, Lv = f.Lv });
            }
            Row r = FactoryRow(f.Type, f.Lv) ?? new Row();
            double perHour = r.I("production") + r.I("addProduction") * f.Workers;
            f.Stored = Math.Min(f.Stored + perHour * (now - f.Tick) / 3600000.0, perHour * 24);
            f.Tick = now;
        }

        static FactoryInfo FactoryOf(FactoryState f)
        {
            return new FactoryInfo { type = f.Type, lv = f.Lv, workerCnt = f.Workers, res_cnt = (int)f.Stored, building = f.BuildEnd > 0, buildEndTime = f.BuildEnd };
        }

        static int IdleWorkers(Player p)
        {
            return p.Workers - p.Factories.Sum(f => f.Workers);
        }

        static void InstallIndustry()
        {
            On<GetIndustryInfoRequest>(C.C2SGETINDUSTRYINFOREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // The research state goes along on entering the city: the client asks for it only when a research ends.
                Send(ctx.Conn, C.S2CTECISRESPONSE, handlers[(int)C.C2SSCIENCEREQUEST](ctx, new ScienceInfoRequest()));
                var rep = new GetIndustryInfoResponse { success = true, totalWorkers = p.Workers, maxNumb = Daily.FactoryCollects, curNumb = Daily.FactoryCollects - p.Today().FactoryCollects, nextTime = p.FactoryNext };
                rep.factories.Add(FactoryOf(Factory(p, Res.Supply)));
                rep.factories.Add(FactoryOf(Factory(p, Res.Iron)));
                rep.idleWorkers = IdleWorkers(p);
                return rep;
            }));

            On<StartBuildRequest>(C.C2SSTARTBUILDREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // Upgrade to the next level: LogisticBaseTable upgrade cost of the current level, its time, or its finish price at once.
                FactoryState f = Factory(p, req.type);
                Row r = FactoryRow(f.Type, f.Lv);
                if (f.BuildEnd > 0 || r == null || FactoryRow(f.Type, f.Lv + 1) == null) throw new Refused(Err.NotExist);
                List<int> res = r.List("upResType"), counts = r.List("upResCount");
                for (int i = 0; i < res.Count; i++)
                    if (p.Get(res[i]) < (i < counts.Count ? counts[i] : 0)) throw new Refused(Res.Shortage(res[i]));
                if (req.immediately && p.Get(Res.Diamond) < r.I("price")) throw new Refused(Err.NoDiamond);
                for (int i = 0; i < res.Count; i++) p.Pay(res[i], i < counts.Count ? counts[i] : 0);
                TimeSpan time;
                TimeSpan.TryParse(r.S("time"), out time);
                if (req.immediately)
                {
                    p.Pay(Res.Diamond, r.I("price"));
                    f.Lv++;
                }
                else
                {
                    f.BuildEnd = Clock.NowMs + (long)time.TotalMilliseconds;
                }
                return new StartBuildResponse { success = true, immediately = req.immediately, factoryInfo = FactoryOf(f) };
            }));

            On<CancelBuildRequest>(C.C2SCANCELBUILDREQUEST, (ctx, req) => ctx.Change(p =>
            {
                FactoryState f = Factory(p, req.type);
                if (f.BuildEnd == 0) throw new Refused(Err.NotExist);
                Row r = FactoryRow(f.Type, f.Lv);
                List<int> res = r.List("upResType"), counts = r.List("upResCount");
                // Half the upgrade's resources come back (the client's confirm text 877 says so).
                for (int i = 0; i < res.Count; i++) p.Add(res[i], (i < counts.Count ? counts[i] : 0) / 2);
                f.BuildEnd = 0;
                return new CancelBuildResponse { factoryInfo = FactoryOf(f) };
            }));

            On<BuildSpdUpRequest>(C.C2SBUILDSPDUPREQUEST, (ctx, req) => ctx.Change(p =>
            {
                FactoryState f = Factory(p, req.type);
                if (f.BuildEnd == 0) throw new Refused(Err.NotExist);
                int diamond = SpeedUp(p, req.itemId, req.itemCnt, ref f.BuildEnd);
                return new BuildSpdUpResponse { success = true, factoryInfo = FactoryOf(f), itemId = req.itemId, itemCnt = p.ItemCount(req.itemId), diamond = diamond };
            }));

            On<BuyWorkerRequest>(C.C2SBUYWORKERREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // As the client prices it: the first worker-price row above the workers owned, else 300; ten workers at most.
                Row price = Tables.Rows("DataTable").Where(x => x.I("type") == 4 && x.I("id") > p.Workers).OrderBy(x => x.I("id")).FirstOrDefault();
                if (p.Workers >= 10) throw new Refused(Err.NotExist);
                p.Pay(Res.Diamond, price != null ? price.I("count") : 300);
                p.Workers++;
                return new BuyWorkerResponse { success = true, totalWorkers = p.Workers, idleWorkers = IdleWorkers(p), diamond = (int)p.Get(Res.Diamond) };
            }));

            On<AllotWorkerRequest>(C.C2SALLOTWORKERREQUEST, (ctx, req) => ctx.Change(p =>
            {
                FactoryState f = Factory(p, req.type);
                if (req.workerCnt < 0 || req.workerCnt - f.Workers > IdleWorkers(p)) throw new Refused(Err.NotExist);
                f.Workers = req.workerCnt;
                return new AllotWorkerResponse { success = true, factoryInfo = FactoryOf(f), totalWorkers = p.Workers, idleWorkers = IdleWorkers(p) };
            }));

            On<ResetWorkerRequest>(C.C2SRESETWORKERREQUEST, (ctx, req) => ctx.Change(p =>
            {
                p.Pay(Res.Diamond, Price(19, 1, 100));
                foreach (FactoryState f in p.Factories)
                {
                    Produce(p, f);
                    f.Workers = 0;
                }
                return new ResetWorkerResponse { success = true, diamond = (int)p.Get(Res.Diamond) };
            }));

            On<RecvFactoryResRequest>(C.C2SRECVFACTORYRESREQUEST, (ctx, req) => ctx.Change(p =>
            {
                FactoryState f = Factory(p, req.type);
                if (p.Today().FactoryCollects >= Daily.FactoryCollects) throw new Refused(Err.NoTimesToday);
                if (p.FactoryNext > Clock.NowMs) throw new Refused(Err.NotExist);
                int cnt = (int)f.Stored;
                f.Stored -= cnt;
                p.Add(f.Type, cnt);
                p.Today().FactoryCollects++;
                Progress(ctx, p, 14, 0);
                p.FactoryNext = Clock.NowMs + 10 * 60000;
                // The client adds cnt to its total itself; the later resource sync carries the same total.
                return new RecvFactoryResResponse
                {
                    success = true, type = f.Type, cnt = cnt, facResCnt = (int)f.Stored, curNumb = Daily.FactoryCollects - p.Today().FactoryCollects, maxNumb = Daily.FactoryCollects, nextTime = p.FactoryNext,
                };
            }));

            On<RefreshTimerRequest>(C.C2S_REFRESH_TIMER_REQUEST, (ctx, req) =>
            {
                // Finished timers of the asked type: 1 research, 3 factory upgrades, 4 rested units.
                List<TimesUpNotify> done = ctx.Change(p =>
                {
                    foreach (FactoryState f in p.Factories) Produce(p, f);
                    Research(p);
                    foreach (UnitState u in p.Units.Where(x => x.RestEnd > 0 && x.RestEnd <= Clock.NowMs + 2000))
                    {
                        u.RestEnd = 0;
                        u.Number = 99;
                        p.Timers.Add(new TimerDone { Type = 4, Id = u.Tid, Unit = u.Id });
                    }
                    List<TimerDone> due = p.Timers.Where(t => t.Type == req.type).ToList();
                    p.Timers.RemoveAll(t => t.Type == req.type);
                    return due.Select(t => new TimesUpNotify { type = t.Type, id = t.Id, lv = t.Lv, unitid = t.Unit }).ToList();
                });
                foreach (TimesUpNotify n in done.Skip(1)) Send(ctx.Conn, C.S2CREFRESHTIMERRESPONSE, n);
                return done.FirstOrDefault();
            });
        }

        // ---- tower, arena, ladder, transport, rescue, weekly battle, online reward ----

        static ResistWaveInfo Wave(int wid)
        {
            var w = new ResistWaveInfo { wid = wid, token = 10 + wid * 5, command = 10 + wid, hp = 1000 + wid * 200, defence = 50 + wid * 10, monsters = new List<MonsterInfo>() };
            w.monsters.AddRange(Monsters());
            return w;
        }

        static string Token(Player p, string kind)
        {
            p.BattleToken = kind + ":" + Guid.NewGuid().ToString("N");
            return p.BattleToken;
        }

        static void UseToken(Player p, string token, string kind)
        {
            if (token == null || p.BattleToken != token || !token.StartsWith(kind + ":")) throw new Refused(Err.NotExist);
            p.BattleToken = null;
        }

        static Settings.Reward ModeReward(string mode, int diff)
        {
            Settings.Reward r;
            return Settings.Current.modeRewards.TryGetValue(mode + diff, out r) || Settings.Current.modeRewards.TryGetValue(mode, out r) ? r : new Settings.Reward();
        }

        /// <summary>The weekly battle's day as ZhouChangTable counts them: 1 (Monday) to 7 (Sunday).</summary>
        static int WeekDay()
        {
            return DateTime.Now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)DateTime.Now.DayOfWeek;
        }

        /// <summary>A weekly battle's reward: its ZhouChangTable row for the difficulty and day (what ZhouChangUI shows).</summary>
        static Settings.Reward WeekReward(int diff)
        {
            var r = new Settings.Reward();
            Row row = Tables.Rows("ZhouChangTable").FirstOrDefault(x => x.I("difficulty") == diff && x.I("day") == WeekDay());
            if (row == null) return r;
            List<int> res = row.List("resIds"), resN = row.List("resCounts"), items = row.List("itemIds"), itemN = row.List("itemCounts");
            for (int i = 0; i < res.Count && i < resN.Count; i++) r.Res[res[i]] = resN[i];
            for (int i = 0; i < items.Count && i < itemN.Count; i++) r.Items[items[i]] = itemN[i];
            return r;
        }

        /// <summary>A transport's reward: TransformTable's resource count for the difficulty (the total MorePlayModelUI shows), a third for each of the three trucks that arrived.</summary>
        static Settings.Reward TransportReward(int diff, int arrived = 3)
        {
            Row row = Tables.Find("TransformTable", "difficulty", diff);
            return row == null ? new Settings.Reward() : Res2(row.I("resType"), row.I("count") * arrived / 3);
        }

        /// <summary>A rescue's reward: one of each of CrowdCooperationTable's items for the difficulty (the icons CrowdCooperationUI shows).</summary>
        static Settings.Reward RescueReward(int diff)
        {
            var r = new Settings.Reward();
            Row row = Tables.Find("CrowdCooperationTable", "difficulty", diff);
            if (row != null) foreach (int id in row.List("rewardItems")) r.Items[id] = 1;
            return r;
        }

        static void InstallArenas()
        {
            On<ResistInfoRequest>(C.C2SRESISTINFOREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new ResistInfoResponse { success = true, best = p.ResistMaxWave, current = p.ResistCurrent, resetNumb = Math.Max(0, Daily.ResistTimes - p.Today().Resist) };
                rep.recvBoxes.AddRange(p.ResistBoxes);
                return rep;
            }));

            On<StartResistRequest>(C.C2SSTARTRESISTREQUEST, (ctx, req) => ctx.Change(p =>
            {
                p.Fighting = "resist";
                return new StartResistResponse { success = true, wave = Wave(p.ResistCurrent + 1) };
            }));

            On<ResistFightResultRequest>(C.C2SRESISTFIGHTRESULTREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // A cleared wave is reported as the next one's number (DiDangQianXian.EndingRound), a lost one as its own.
                int fought = req.win ? req.wid - 1 : req.wid;
                if (p.Fighting != "resist" || fought != p.ResistCurrent + 1) throw new Refused(Err.NotExist);
                var rep = new ResistFightResultResponse { success = true, win = req.win };
                if (req.win)
                {
                    ResistWaveInfo w = Wave(fought);
                    p.ResistCurrent = fought;
                    p.ResistMaxWave = Math.Max(p.ResistMaxWave, fought);
                    p.Add(Res.Token, w.token);
                    rep.token = w.token;
                    rep.wave = Wave(fought + 1);
                }
                else
                {
                    p.Fighting = null;
                }
                return rep;
            }));

            On<ResistSweepRequest>(C.C2SRESISTSWEEPREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // mode 1 sweeps to three short of the best wave for gold (DataTable 23 per wave, PaTa.SetSaoDangAnchor), mode 2 (VIP) to the best for free.
                int from = p.ResistCurrent, to = req.mode == 2 ? p.ResistMaxWave : p.ResistMaxWave - 3;
                if (p.ResistMaxWave <= 5 || from >= to) throw new Refused(Err.NotExist);
                if (req.mode == 2 && p.Vip < Price(26, 1, 4)) throw new Refused(Err.LowLevel);
                if (req.mode != 2) p.Pay(Res.Gold, (long)Price(23, 1, 10) * (to - from));
                int token = Enumerable.Range(from + 1, to - from).Sum(w => Wave(w).token);
                p.Add(Res.Token, token);
                p.ResistCurrent = to;
                return new ResistSweepResponse { success = true, current = to, token = token };
            }));

            On<ResistResetRequest>(C.C2SRESISTRESETREQUEST, (ctx, req) => ctx.Change(p =>
            {
                if (p.ResistCurrent == 0) throw new Refused(Err.NotExist);
                if (p.Today().Resist >= Daily.ResistTimes) throw new Refused(Err.NoTimesToday);
                p.Today().Resist++;
                p.ResistCurrent = 0;
                p.ResistBoxes.Clear();
                return new ResistResetResponse { success = true, current = 0, resetNumb = Daily.ResistTimes - p.Today().Resist };
            }));

            On<RecvResistBoxRequest>(C.C2SRESISTBOXESREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // Floor chests: DiKangQianXianAwardTreasureTable box -> item, open once the floor is passed.
                Row box = Tables.Find("DiKangQianXianAwardTreasureTable", "boxId", req.id);
                if (box == null) throw new Refused(Err.NotExist);
                if (p.ResistBoxes.Contains(req.id)) throw new Refused(Err.Claimed);
                if (p.ResistMaxWave < req.id * 5) throw new Refused(Err.Locked);   // chest n sits on floor 5n (PaTa: open once the best floor reaches it)
                p.ResistBoxes.Add(req.id);
                return new RecvResistBoxResponse { success = true, id = req.id, rewardInfo = Grant(p, Rew(box.I("itemId"), 1)) };
            }));

            On<GetLadderInfoRequest>(C.C2S_GET_LADDER_INFO_REQUEST, (ctx, req) => ctx.Read(p =>
                new GetLadderInfoResponse { success = true, ladderScore = p.LadderScore, militaryRank = p.LadderRank, remainTimes = Math.Max(0, Daily.LadderTimes - p.Today().Ladder) }));

            On<GetLadderHistoryRequest>(C.C2S_GET_LADDER_HISTORY_REQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new GetLadderHistoryResponse { success = true };
                rep.battles.AddRange(p.LadderLog);
                return rep;
            }));

            // The beach head's points (the enemy units destroyed, Battle.End) unlock its units once each, at the unlock table's score.
            On<GetMultiDefenceInfoRequest>(C.C2S_GET_MULTI_DEFENCE_INFO_REQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new GetMultiDefenceInfoResponse { success = true, score = p.BeachScore };
                rep.ownedUnits.AddRange(p.BeachUnits);
                return rep;
            }));
            On<MultiDefenceActivateUnitRequest>(C.C2S_MULTI_DEFENCE_ACTIVATE_UNIT_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                Row row = Tables.Rows("UnitUnlockTable").FirstOrDefault(r => r.I("unitId") == req.unitId);
                if (row == null) throw new Refused(Err.NotExist);
                if (p.BeachUnits.Contains(req.unitId)) throw new Refused(Err.Claimed);
                if (p.BeachScore < row.I("score")) throw new Refused(Err.FewPoints);
                p.BeachUnits.Add(req.unitId);
                return new MultiDefenceActivateUnitResponse { success = true, unitId = req.unitId };
            }));

            On<GetTransportInfoRequest>(C.C2S_GET_TRANSPORT_INFO_REQUEST, (ctx, req) => ctx.Read(p =>
                new GetTransportInfoResponse { success = true, totalTimes = Daily.TransportTimes, remainTimes = Math.Max(0, Daily.TransportTimes - p.Today().Transports) }));

            On<StartTransportRequest>(C.C2S_START_TRANSPORT_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                if (p.Today().Transports >= Daily.TransportTimes) throw new Refused(Err.NoTimesToday);
                p.TokenDiff = req.difficultDegree;
                return new StartTransportResponse { success = true, battleToken = Token(p, "transport") };
            }));

            On<EndTransportRequest>(C.C2S_END_TRANSPORT_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                UseToken(p, req.battleToken, "transport");
                foreach (FightUnitInfo f in req.units)   // the transport's end tells only which units died; the others keep their number
                {
                    UnitState u = p.Units.FirstOrDefault(x => x.Id == f.unitId);
                    if (u != null && !f.dead) f.remainNumber = u.Number;
                }
                Wear(p, req.units);
                p.Today().Transports++;
                var rep = new EndTransportResponse { success = true, win = req.win };
                rep.units.AddRange(req.units);
                if (req.win) rep.rewardInfo = Grant(p, TransportReward(p.TokenDiff, req.remainTruckHP.Count(hp => hp > 0)));   // the trucks that arrived (the others count 0)
                return rep;
            }));

            On<SweepTransportRequest>(C.C2S_SWEEP_TRANSPORT_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                if (p.Vip < 5) throw new Refused(Err.LowLevel);
                if (p.Today().Transports >= Daily.TransportTimes) throw new Refused(Err.NoTimesToday);
                p.Today().Transports++;
                return new SweepTransportResponse { success = true, rewardInfo = Grant(p, TransportReward(req.difficultDegree)) };
            }));

            On<GetRescueFriendsRequest>(C.C2SGETRESCUEFRIENDSREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new GetRescueFriendsResponse { success = true };
                rep.friends.AddRange(p.Today().RescuedFriends);
                return rep;
            }));

            On<StartRescueRequest>(C.C2SSTARTRESCUEREQUEST, (ctx, req) => ctx.Change(p =>
            {
                if (p.Today().Rescues >= Daily.RescueTimes) throw new Refused(Err.NoTimesToday);
                Player friend = Store.Peek(req.friendId);
                if (friend == null || !p.Friends.Contains(friend.Pid)) throw new Refused(Err.NoTarget);
                if (p.Today().RescuedFriends.Contains(friend.Pid)) throw new Refused(Err.NoTimesToday);
                p.Today().RescuedFriends.Add(friend.Pid);
                p.TokenDiff = req.difficulty;
                var rep = new StartRescueResponse { success = true, battleId = Token(p, "rescue") };
                TeamState t = friend.Teams5.FirstOrDefault(x => x.Selected) ?? friend.Teams5.FirstOrDefault();
                var team = new FriendTeamInfo();
                if (t != null) team.unitInfo.AddRange(t.Slots.Select(id => friend.Units.FirstOrDefault(x => x.Id == id)).Where(u => u != null).Select(Army.Info));
                rep.friendTeam.Add(team);
                rep.monster.AddRange(Monsters());
                return rep;
            }));

            On<EndRescueRequest>(C.C2SENDRESCUEREQUEST, (ctx, req) => ctx.Change(p =>
            {
                UseToken(p, req.battleId, "rescue");
                Wear(p, req.units);
                p.Today().Rescues++;
                var rep = new EndRescueResponse { success = true, win = req.win };
                rep.units.AddRange(req.units);
                if (req.win) rep.reward = Grant(p, RescueReward(p.TokenDiff));
                return rep;
            }));

            On<SweepRescueRequest>(C.C2SSWEEPRESCUEREQUEST, (ctx, req) => ctx.Change(p =>
            {
                if (p.Vip < 6) throw new Refused(Err.LowLevel);
                if (p.Today().Rescues >= Daily.RescueTimes) throw new Refused(Err.NoTimesToday);
                p.Today().Rescues++;
                return new SweepRescueResponse { success = true, reward = Grant(p, RescueReward(req.difficulty)) };
            }));

            On<GetWeekInfoRequest>(C.C2S_GET_WEEK_INFO_REQUEST, (ctx, req) => ctx.Read(p =>
            {
                int rank = Store.Query(all => all.Count(x => x.WeekScore > p.WeekScore)) + 1;
                var rep = new GetWeekInfoResponse { success = true, day = WeekDay(), numb = Math.Max(0, Daily.WeekTimes - p.Today().WeekBattles), score = p.WeekScore, rank = rank, battleDays = p.WeekDays };
                rep.recevedBoxes.AddRange(p.WeekBoxes);
                return rep;
            }));

            On<WeekBattleStartRequest>(C.C2S_WEEK_BATTLE_START_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                if (p.Today().WeekBattles >= Daily.WeekTimes) throw new Refused(Err.NoTimesToday);
                p.TokenDiff = req.diff;
                var rep = new WeekBattleStartResponse { success = true, day = WeekDay(), token = Token(p, "week") };
                rep.monsters.AddRange(Monsters());
                return rep;
            }));

            On<WeekBattleEndRequest>(C.C2S_WEEK_BATTLE_END_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                UseToken(p, req.token, "week");
                Wear(p, req.units);
                if (p.Today().WeekBattles++ == 0) p.WeekDays++;
                var rep = new WeekBattleEndResponse { win = req.win, battleDays = p.WeekDays };
                rep.units.AddRange(req.units);
                if (req.win)
                {
                    p.WeekScore += 100 * Math.Max(1, p.TokenDiff);
                    rep.reward = Grant(p, WeekReward(p.TokenDiff));
                }
                rep.score = p.WeekScore;
                return rep;
            }));

            On<RecvWeekBoxRequest>(C.C2S_RECV_WEEK_BOX_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                // Chest n opens after n battle days.
                if (p.WeekBoxes.Contains(req.id) || req.id < 1 || p.WeekDays < req.id) throw new Refused(Err.Claimed);
                p.WeekBoxes.Add(req.id);
                return new RecvWeekBoxResponse { id = req.id, reward = Grant(p, ModeReward("weekbox", req.id)) };
            }));

            On<GetOnlineRewardInfoRequest>(C.C2S_GET_ONLINE_REWARD_INFO_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                if (p.OnlineRewardAt == 0) p.OnlineRewardAt = Clock.NowMs + Daily.OnlineRewardMinutes * 60000L;
                return new GetOnlineRewardInfoResponse { success = true, recvTime = p.OnlineRewardAt, reward = Grant(new Player(), ModeReward("online", 0)) };
            }));

            On<RecvOnlineRewardRequest>(C.C2S_RECV_ONLINE_REWARD_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                if (p.OnlineRewardAt == 0) throw new Refused(Err.NotExist);
                if (p.OnlineRewardAt > Clock.NowMs + 2000) throw new Refused(Err.NotThisTime);
                p.OnlineRewardAt = Clock.NowMs + Daily.OnlineRewardMinutes * 60000L;
                return new RecvOnlineRewardResponse
                {
                    success = true, reward = Grant(p, ModeReward("online", 0)), nextRecvTime = p.OnlineRewardAt, nextReward = Grant(new Player(), ModeReward("online", 0)),
                };
            }));
        }
    }
}
