// Stand-in for the game's match making and battle server. A match (main connection) puts the
// player in a queue: the 1v1 kinds (type 0 normal, 1 ladder) start when two players wait, the
// beach head (type 2, against the computer) starts at once. Each player then opens the battle
// connection with the conv and token of the match notice; the stand-in relays the battle
// messages between the players, keeps the flags (a side alone in a flag's area takes it) and scores, and ends the battle when a side's score
// is drained by the flags the other holds, when a side has no units left, when the time is up or a
// player leaves; the beach head ends after its last wave, or lost when the computer's units take its flag. Not the real battle server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ProtoBuf;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;
    using B = PVPMessageCmd;

    sealed class Fight
    {
        public uint Conv;
        public int Type, Diff;
        /// <summary>Pid -> token of the battle connection; the first player is group 1, the second group 2.</summary>
        public Dictionary<string, string> Tokens = new Dictionary<string, string>();
        public List<string> Pids = new List<string>();
        public Dictionary<string, Conn> Conns = new Dictionary<string, Conn>();
        public HashSet<string> Confirmed = new HashSet<string>(), Loaded = new HashSet<string>();
        public Dictionary<string, int> Scores = new Dictionary<string, int>(), Points = new Dictionary<string, int>();
        /// <summary>Flag id -> owning group (0 none).</summary>
        public Dictionary<int, int> Flags = new Dictionary<int, int>();
        /// <summary>Flag id -> names of the units in its area (the clients' enter and exit reports).</summary>
        public Dictionary<int, HashSet<string>> OnFlag = new Dictionary<int, HashSet<string>>();
        public bool Started, Over;
        public int Wave, Seconds;
        public long StartMs, WaveMs;
        /// <summary>Pid -> names of its units alive on the field (from the builds and the relayed damage).</summary>
        public Dictionary<string, HashSet<string>> Units = new Dictionary<string, HashSet<string>>();
        public Dictionary<string, int> Hp = new Dictionary<string, int>();
        /// <summary>Unit name -> the pid that put it on the field (kept after its death, for its shells still flying).</summary>
        public Dictionary<string, string> Owners = new Dictionary<string, string>();
        /// <summary>Pid -> the computer's units its units destroyed (the beach head's points).</summary>
        public Dictionary<string, int> Kills = new Dictionary<string, int>();
    }

    static class Battle
    {
        // A side's score starts as the client's InitScore and loses 1, 2 or 4 a second while the other holds 1, 2 or 3+ flags
        // (PVPChallenge1v1.ChangeScore); a battle lasts at most BattleSeconds; the beach head sends its Waves WaveSeconds apart.
        // Build points start at the client's StartPoints and grow by 1 every 2 s to its cap (PVPChallenge1v1 and PVPBeachHead.AddPoint).
        // The beach head's box sells PointsPerDiamond build points a diamond (PVPBeachHead.BuyPoint); its monsters come in Monster
        // units ("npc" owns them), from the north towards the flag: of each LevelMonsterTable row, one more each wave and each
        // difficulty (easy's first wave one of each), up to the row's unitCount.
        const int StartPoints = 20, PointCap1v1 = 99, PointCapBeach = 60, InitScore = 300, BattleSeconds = 300, Waves = 3, WaveSeconds = 10, PointsPerDiamond = 10;
        const string Monster = "npc";
        static readonly System.Threading.Timer ticker = new System.Threading.Timer(_ => Tick(), null, 1000, 1000);
        static readonly object gate = new object();
        static readonly List<KeyValuePair<string, MatchRequest>> queue = new List<KeyValuePair<string, MatchRequest>>();
        static readonly Dictionary<uint, Fight> fights = new Dictionary<uint, Fight>();
        static readonly Random rnd = new Random();

        /// <summary>C2S_MATCH_REQUEST: queue the player, start a battle when enough wait.</summary>
        public static object Match(Ctx ctx, MatchRequest req)
        {
            if (req.type < 0 || req.type > 2) throw new Refused(Err.NotExist);
            // The day's count the ladder info gives (remainTimes) is the single challenge's: its screen shows and checks it, the ladder's not.
            if (req.type == 0 && Store.Update(ctx.Pid, p => p.Today().Ladder) >= Daily.LadderTimes) throw new Refused(Err.NoTimesToday);
            List<string> players;
            lock (gate)
            {
                queue.RemoveAll(q => q.Key == ctx.Pid);
                queue.Add(new KeyValuePair<string, MatchRequest>(ctx.Pid, req));
                int need = req.type == 2 ? 1 : 2;
                var same = queue.Where(q => q.Value.type == req.type && q.Value.difficult == req.difficult).Take(need).ToList();
                if (same.Count < need) return new MatchResponse { success = true };
                foreach (var q in same) queue.Remove(q);
                players = same.Select(q => q.Key).ToList();
            }
            GameServer.Send(ctx.Conn, C.S2CMATCHRESPONSE, new MatchResponse { success = true });
            Start(req.type, req.difficult, players);
            return null;
        }

        public static void Dequeue(string pid)
        {
            lock (gate) queue.RemoveAll(q => q.Key == pid);
        }

        public static object Cancel(Ctx ctx)
        {
            lock (gate)
                if (queue.RemoveAll(q => q.Key == ctx.Pid) == 0) throw new Refused(Err.NotExist);
            return new MatchCancelResponse { success = true };
        }

        /// <summary>
        /// A battle of `type` (0 1v1, 1 ladder, 2 beach head); each player gets the battle address and
        /// a token, by match notice or, from a hall room (roomType), as the room's battle reply.
        /// </summary>
        public static void Start(int type, int diff, List<string> pids, int roomType = -1)
        {
            var f = new Fight { Type = type, Diff = diff, Conv = (uint)rnd.Next(1, int.MaxValue) };
            var infos = pids.Select(pid => Store.Update(pid, p =>
            {
                var b = new BattlePlayerInfo { pid = p.Pid, name = p.Name, icon = p.Icon, level = p.Level };
                b.skills.AddRange(p.Skills.Where(s => s.Carry).Select(s => new SkillInfo { sid = s.Sid, lv = s.Lv, carry = true }));
                return b;
            })).ToList();
            lock (gate)
            {
                fights[f.Conv] = f;
                foreach (string pid in pids)
                {
                    f.Pids.Add(pid);
                    f.Tokens[pid] = Guid.NewGuid().ToString("N");
                    f.Scores[pid] = InitScore;
                    f.Points[pid] = StartPoints;
                    f.Units[pid] = new HashSet<string>();
                    f.Kills[pid] = 0;
                }
                f.Units[Monster] = new HashSet<string>();
            }
            foreach (string pid in pids)
            {
                if (roomType >= 0)
                {
                    var m = new MultiPlayerBattleResponse { success = true, type = roomType, diff = diff, ip = Program.Host, port = Program.BattlePort, token = f.Tokens[pid] };
                    m.playerInfos.AddRange(infos);
                    GameServer.Push(pid, C.S2C_MULTI_PLAYER_BATTLE_RESPONSE, m);
                    continue;
                }
                var n = new MatchSuccessNotify { success = true, type = type, ip = Program.Host, port = Program.BattlePort, conv = f.Conv, token = f.Tokens[pid] };
                n.playerInfos.AddRange(infos);
                GameServer.Push(pid, C.S2CMATCHSUCCESSNOTIFY, n);
            }
        }

        static void Send(Conn c, int cmd, object msg)
        {
            var ms = new MemoryStream();
            Serializer.NonGeneric.Serialize(ms, msg);
            c.Send((short)-cmd, ms.ToArray());
        }

        static void All(Fight f, int cmd, object msg, Conn except = null)
        {
            foreach (Conn c in f.Conns.Values.ToList())
                if (c != except) Send(c, cmd, msg);
        }

        static T Read<T>(byte[] body)
        {
            return Serializer.Deserialize<T>(new MemoryStream(body));
        }

        /// <summary>
        /// A frame on the battle connection (the conv/token greeting already read into c). The fight
        /// is found by the token: a hall room's battle greets with its room type as conv.
        /// </summary>
        public static void OnFrame(Conn c, short cmd, byte[] body)
        {
            Fight f;
            lock (gate)
            {
                f = fights.Values.FirstOrDefault(x => x.Tokens.ContainsValue(c.Token ?? string.Empty));
                if (f == null || f.Over)
                {
                    c.Close();
                    return;
                }
                if (c.Pid == null)
                {
                    c.Pid = f.Tokens.First(kv => kv.Value == c.Token).Key;
                    c.Conv = f.Conv;
                    f.Conns[c.Pid] = c;
                }
            }
            lock (f)
                Handle(f, c, cmd, body);
        }

        static void Handle(Fight f, Conn c, int cmd, byte[] body)
        {
            int group = f.Pids.IndexOf(c.Pid) + 1;
            switch (cmd)
            {
                case (int)B.ON_C2B_PING:
                    Send(c, cmd, new B2CPong { sendTime = Read<C2BPing>(body).sendTime });
                    break;
                case (int)C.C2S_MATCH_BATTLE_CONFIRM:
                    Send(c, cmd, new MatchBattleConfirmResponse { success = true });
                    f.Confirmed.Add(c.Pid);
                    if (f.Confirmed.Count == f.Pids.Count) All(f, (int)B.ON_MATCH_START_LOADING_NOTIFY, new MatchStartLoadingNotify { success = true, randomSeed = rnd.Next() });
                    break;
                case (int)C.C2S_MATCH_BATTLE_LOADING:
                    int progress = Read<MatchBattleLoadingRequest>(body).progress;
                    All(f, cmd, new MatchBattleLoadingNotify { pid = c.Pid, progress = progress });
                    if (progress >= 100) f.Loaded.Add(c.Pid);
                    if (!f.Started && f.Loaded.Count == f.Pids.Count)
                    {
                        f.Started = true;
                        f.StartMs = Clock.NowMs;
                        All(f, (int)B.ON_BATTLE_HOST, new BattleHostNotify { pid = f.Pids[0] });
                        All(f, (int)B.ON_BATTLE_START_NOTIFY, new BattleStartNotify { serverTime = Clock.NowMs });
                    }
                    break;
                case (int)C.C2S_BATTLE_STATE_REQUEST:
                    Send(c, cmd, new BattleStateResponse { success = true, fighting = f.Started && !f.Over, serverTime = Clock.NowMs });
                    break;
                case (int)C.C2S_BATTLE_ACTION:
                    // Orders are the players' own: passed on as sent.
                    All(f, cmd, Read<BattleActionRequest>(body));
                    break;
                case (int)B.ON_C2B_DAMAGE:
                    {
                        // A hit (its damage a change of hit points, less than 0) is passed on; a unit whose hit points run out leaves
                        // its side, and a 1v1 side with none left loses.
                        C2BDamage d = Read<C2BDamage>(body);
                        // Every client sees every shot and reports its hits; a hit counts once, from the client that drives the
                        // attacker (the host the computer's units).
                        string driver = f.Owners.GetValueOrDefault(d.attackGoId ?? string.Empty);
                        if (driver != null && (driver == Monster ? f.Pids[0] : driver) != c.Pid) break;
                        All(f, cmd, d);
                        int hp;
                        if (!f.Hp.TryGetValue(d.hurtGoId ?? string.Empty, out hp)) break;
                        f.Hp[d.hurtGoId] = hp += d.damage;
                        string owner = f.Units.Keys.FirstOrDefault(pid => f.Units[pid].Contains(d.hurtGoId));
                        if (hp > 0 || owner == null) break;
                        f.Units[owner].Remove(d.hurtGoId);
                        foreach (int flag in f.OnFlag.Keys.ToList())
                            if (f.OnFlag[flag].Remove(d.hurtGoId)) CheckFlag(f, flag);
                        if (owner == Monster && driver != null && driver != Monster)   // the beach head's points: the killer's new score to all
                            All(f, (int)C.B2C_MULTI_DEFENCE_SCORE_CHANGE_NOTIFY, new MultiDefenceScoreChangeNotify { pid = driver, score = ++f.Kills[driver] });
                        if (f.Type != 2 && f.Units[owner].Count == 0) End(f, f.Pids.FirstOrDefault(p => p != owner), 0);
                        break;
                    }
                case (int)B.ON_C2B_PUSH_ALL_BATTLE_DATA:
                    All(f, cmd, Read<C2BPushAllBattleData>(body), c);
                    break;
                case (int)B.ON_C2B_CREATE_ARMY:
                    {
                        // A unit of the player's army enters the field for its build points.
                        C2BCreateArmy a = Read<C2BCreateArmy>(body);
                        UnitInfo unit = Store.Update(c.Pid, p => { UnitState u = p.Units.FirstOrDefault(x => x.Id == a.uid); return u == null ? null : Army.Info(u); });
                        int cost = unit == null ? 0 : Math.Max(1, unit.pvp_point);
                        if (unit == null || f.Points[c.Pid] < cost) break;
                        f.Points[c.Pid] -= cost;
                        for (int i = 0; i < Math.Max(1, unit.count); i++)   // the clients name a unit "<pid>_<tid>_<n>" (PVPSystem.CreatePVPPlayerActor)
                        {
                            string name = c.Pid + "_" + unit.tid + "_" + i;
                            f.Units[c.Pid].Add(name);
                            f.Owners[name] = c.Pid;
                            f.Hp[name] = unit.hp / Math.Max(1, unit.count);   // split over the units, as the clients have it (ArmyData)
                        }
                        All(f, cmd, new B2CCreateArmy { bornPlace = a.bornPlace, pid = c.Pid, unitInfo = unit, createPoint = f.Points[c.Pid] });
                        break;
                    }
                case (int)B.ON_C2B_USE_SKILL:
                    {
                        C2BUseSkill s = Read<C2BUseSkill>(body);
                        All(f, cmd, new B2CUseSkill { pid = c.Pid, position = s.position, skillId = s.skillId });
                        break;
                    }
                case (int)B.ON_C2B_GET_BATTLEFIELDDATA:
                    {
                        var d = new B2CBattleFieldData();
                        d.flags.AddRange(f.Flags.Select(kv => new B2CUpdateFlagStatus { flagId = kv.Key, group = kv.Value, progress = 100 }));
                        d.players.AddRange(f.Pids.Select(pid => ScoreOf(f, pid)));
                        Send(c, cmd, d);
                        break;
                    }
                case (int)B.ON_C2B_GET_SOCRE:
                    foreach (string pid in f.Pids) Send(c, cmd, ScoreOf(f, pid));
                    break;
                case (int)B.ON_C2B_ENTER_FLAGAREA:
                    {
                        C2BEnterFlagArea e = Read<C2BEnterFlagArea>(body);
                        if (!f.OnFlag.ContainsKey(e.flagId)) f.OnFlag[e.flagId] = new HashSet<string>();
                        f.OnFlag[e.flagId].Add(e.goId ?? string.Empty);
                        CheckFlag(f, e.flagId);
                        break;
                    }
                case (int)B.ON_C2B_EXIT_FLAGAREA:
                    {
                        C2BExitFlagArea e = Read<C2BExitFlagArea>(body);
                        if (f.OnFlag.ContainsKey(e.flagId) && f.OnFlag[e.flagId].Remove(e.goId ?? string.Empty)) CheckFlag(f, e.flagId);
                        break;
                    }
                case (int)C.C2S_MULTI_DEFENCE_BUY_CREATE_POINT:
                    {
                        int buy = Math.Max(0, Read<MultiDefenceBuyCreatePointRequest>(body).buyPoint);
                        bool paid;
                        try
                        {
                            Store.Update(c.Pid, p => p.Pay(Res.Diamond, (buy + PointsPerDiamond - 1) / PointsPerDiamond));
                            paid = true;
                        }
                        catch (Refused)
                        {
                            paid = false;
                        }
                        if (paid) f.Points[c.Pid] += buy;
                        Send(c, cmd, new MultiDefenceBuyCreatePointResponse { success = paid, createPoint = f.Points[c.Pid], info = paid ? null : Tables.Error(Err.NoDiamond) });
                        break;
                    }
                case (int)C.C2S_MULTI_DEFENCE_READY_REQUEST:
                    {
                        if (f.Wave == 0) NextWave(f);   // the host is ready: the first wave; the next ones follow on the clock
                        break;
                    }
                default:
                    Log.Line("battle cmd " + cmd + " not handled");
                    break;
            }
        }

        /// <summary>
        /// A side alone in a flag's area takes the flag (the computer's group follows the players'); with both sides there it stays
        /// as it is (StrongPoint's rule). The beach head is lost when the computer takes its flag.
        /// </summary>
        static void CheckFlag(Fight f, int flagId)
        {
            if (f.Over) return;
            var sides = f.OnFlag[flagId].Select(go => f.Units.Keys.FirstOrDefault(pid => f.Units[pid].Contains(go))).Where(pid => pid != null).Distinct().ToList();
            if (sides.Count != 1) return;
            int group = sides[0] == Monster ? f.Pids.Count + 1 : f.Pids.IndexOf(sides[0]) + 1, owner;
            if (f.Flags.TryGetValue(flagId, out owner) && owner == group) return;
            f.Flags[flagId] = group;
            All(f, (int)B.ON_B2C_UPDATE_FLAGSTATUS, new B2CUpdateFlagStatus { flagId = flagId, group = group, progress = 100 });
            All(f, (int)B.ON_B2C_CAPTURE_FLAG, new B2CCaptureFlag { flagId = flagId, group = group });
            foreach (string pid in f.Pids) All(f, (int)B.ON_B2C_SETSCORE, ScoreOf(f, pid));
            if (f.Type == 2 && sides[0] == Monster) End(f, null, 0);
        }

        /// <summary>The computer's next wave against the beach head.</summary>
        static void NextWave(Fight f)
        {
            f.Wave++;
            f.WaveMs = Clock.NowMs;
            All(f, (int)C.B2C_MULTI_DEFENCE_ENEMY_WAVE_NOTIFY, new MultiDefenceEnemyWaveNotify { wave = f.Wave });
            var n = new MultiDefenceEnemyCreatedNotify();
            int x = 0;
            foreach (var m in Tables.Rows("LevelMonsterTable"))
            {
                var info = new BattleMonsterInfo { tid = m.I("id") };
                int units = Math.Max(1, m.I("unitCount")), hp = m.I("hp") / units;   // a row's hit points split over its units (ArmyData.SetMonsterAbility)
                for (int i = 0; i < Math.Min(units, f.Wave + f.Diff - 1); i++, x++)
                {
                    string name = Monster + "_" + info.tid + "_" + f.Wave + "_" + i;
                    f.Units[Monster].Add(name);
                    f.Owners[name] = Monster;
                    f.Hp[name] = hp;
                    info.gos.Add(new PVPBattleUnitGameObject { name = name, hp = hp, currAnimName = "Idle", pos = new V3 { x = x * 3 - 9, z = 30 },
                        quat = new CSProtoData.Quaternion { w = 1 } });
                }
                n.monsters.Add(info);
            }
            All(f, (int)C.B2C_MULTI_DEFENCE_ENEMY_CREATED_NOTIFY, n);
        }

        /// <summary>
        /// Once a second: flags drain the other side's score (a score at 0 loses); at the time limit the higher score wins; the
        /// beach head's next wave, and its end after the last one, held (no flag in the computer's hands) or lost.
        /// </summary>
        static void Tick()
        {
            List<Fight> running;
            lock (gate) running = fights.Values.Where(x => x.Started && !x.Over).ToList();
            foreach (Fight f in running)
                lock (f)
                {
                    if (f.Over) continue;
                    long now = Clock.NowMs;
                    if (++f.Seconds % 2 == 0)
                        foreach (string pid in f.Pids) f.Points[pid] = Math.Max(f.Points[pid], Math.Min(f.Type == 2 ? PointCapBeach : PointCap1v1, f.Points[pid] + 1));
                    if (f.Type == 2)
                    {
                        if (f.Wave == 0 || now - f.WaveMs < WaveSeconds * 1000L) continue;
                        if (f.Wave < Waves) NextWave(f);
                        else End(f, f.Flags.Values.Any(g => g > f.Pids.Count) ? null : f.Pids[0], 0);
                        continue;
                    }
                    foreach (string pid in f.Pids)
                    {
                        int held = f.Flags.Values.Count(g => g != 0 && g != f.Pids.IndexOf(pid) + 1);
                        if (held == 0) continue;
                        f.Scores[pid] = Math.Max(0, f.Scores[pid] - (held == 1 ? 1 : held == 2 ? 2 : 4));
                        All(f, (int)B.ON_B2C_SETSCORE, ScoreOf(f, pid));
                    }
                    string loser = f.Pids.FirstOrDefault(pid => f.Scores[pid] == 0);
                    if (loser != null) End(f, f.Pids.FirstOrDefault(p => p != loser), 0);
                    else if (now - f.StartMs >= BattleSeconds * 1000L)
                        End(f, f.Scores[f.Pids[0]] == f.Scores[f.Pids[1]] ? null : f.Pids.OrderByDescending(p => f.Scores[p]).First(), 0);
                }
        }

        static B2CSetScore ScoreOf(Fight f, string pid)
        {
            return new B2CSetScore { pid = pid, score = f.Type == 2 ? f.Kills[pid] : f.Scores[pid], flags = f.Flags.Values.Count(g => g == f.Pids.IndexOf(pid) + 1), createPoint = f.Points[pid] };
        }

        /// <summary>A player's battle connection closed: the other side wins a running 1v1.</summary>
        public static void Left(Conn c)
        {
            Fight f;
            lock (gate)
                if (!fights.TryGetValue(c.Conv, out f) || c.Pid == null) return;
            lock (f)
            {
                f.Conns.Remove(c.Pid);
                if (f.Over) return;
                string other = f.Pids.FirstOrDefault(p => p != c.Pid);
                if (f.Type != 2 && f.Started && other != null) End(f, other, 1);
                else if (f.Conns.Count == 0) End(f, null, 1);
            }
        }

        /// <summary>
        /// The result on each player's main connection (reason 0 the field, 1 the other left): a single challenge uses one of the day's,
        /// the ladder moves the scores and keeps the battle in both histories; the beach head is won or lost by all its players together.
        /// </summary>
        static void End(Fight f, string winner, int reason)
        {
            f.Over = true;
            lock (gate) fights.Remove(f.Conv);
            var ladder = new LadderBattleOverNotify { success = true };
            var beach = new MultiDefenceBattleOverNotify { win = winner != null };
            foreach (string pid in f.Pids)
            {
                bool win = f.Type == 2 ? winner != null : pid == winner;
                var result = new BattleResultInfo { win = win, reason = reason };
                Store.Update(pid, p =>
                {
                    RewardInfo reward = win ? GameServer.Grant(p, Settings.Current.modeRewards.GetValueOrDefault("pvp" + f.Type) ?? new Settings.Reward()) : null;
                    result.rewardInfo = reward;
                    if (f.Type == 0) p.Today().Ladder++;
                    if (f.Type == 1)
                    {
                        int before = p.LadderScore;
                        p.LadderScore = Math.Max(0, p.LadderScore + (win ? 20 : -10));
                        p.LadderRank = Tables.Rows("TianTiTable").Where(r => r.I("rankExp") <= p.LadderScore).Select(r => r.I("rankLevel")).DefaultIfEmpty(1).Max();
                        ladder.players.Add(new LadderPlayerBattleInfo { pid = p.Pid, name = p.Name, icon = p.Icon, level = p.Level, ladderScore = p.LadderScore,
                            deltaScore = p.LadderScore - before, militaryRank = p.LadderRank, win = win, units = new List<int>() });
                        if (win) ladder.rewardInfo = reward;
                    }
                    if (f.Type == 2)
                    {
                        p.BeachScore += f.Kills[pid];
                        beach.players.Add(new MultiDefencePlayerInfo { pid = p.Pid, name = p.Name, icon = p.Icon, lv = p.Level, recvScore = f.Kills[pid], reward = reward, deadUnits = new List<string>() });
                    }
                });
                if (f.Type != 2) GameServer.Push(pid, C.S2CBATTLEENDNOTIFY, new BattleEndNotify { resultInfo = result });
            }
            if (f.Type == 1)
                foreach (LadderPlayerBattleInfo me in ladder.players)
                {
                    LadderPlayerBattleInfo foe = ladder.players.FirstOrDefault(x => x != me) ?? me;
                    Store.Update(me.pid, p =>
                    {
                        p.LadderLog.Insert(0, new LadderBattleInfo { battleOverTime = Clock.NowMs, win = me.win, myLevel = me.level,
                            myLadderScoreAfter = me.ladderScore, myLadderScoreBefore = me.ladderScore - me.deltaScore, enemyName = foe.name, enemyIcon = foe.icon,
                            enemyLevel = foe.level, enemyLadderScoreAfter = foe.ladderScore, enemyLadderScoreBefore = foe.ladderScore - foe.deltaScore });
                        if (p.LadderLog.Count > 20) p.LadderLog.RemoveAt(20);
                        return 0;
                    });
                    GameServer.Push(me.pid, C.S2C_LADDER_BATTLE_OVER_NOTIFY, ladder);
                }
            if (f.Type == 2)
                foreach (string pid in f.Pids) GameServer.Push(pid, C.S2C_MULTI_DEFENCE_BATTLE_OVER_NOTIFY, beach);
            foreach (Conn c in f.Conns.Values.ToList()) c.Close();
        }
    }
}
