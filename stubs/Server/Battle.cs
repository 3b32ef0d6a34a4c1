// Stand-in for the game's match making and battle server. A match (main connection) puts the
// player in a queue: the 1v1 kinds (type 0 normal, 1 ladder) start when two players wait, the
// beach head (type 2, against the computer) starts at once. Each player then opens the battle
// connection with the conv and token of the match notice; the stand-in relays the battle
// messages between the players, keeps the flags and scores, and ends the battle when a side takes
// three flags or a player leaves. Not the real battle server.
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
        public bool Started, Over;
        public int Wave;
    }

    static class Battle
    {
        const int FlagsToWin = 3, StartPoints = 100;
        static readonly object gate = new object();
        static readonly List<KeyValuePair<string, MatchRequest>> queue = new List<KeyValuePair<string, MatchRequest>>();
        static readonly Dictionary<uint, Fight> fights = new Dictionary<uint, Fight>();
        static readonly Random rnd = new Random();

        /// <summary>C2S_MATCH_REQUEST: queue the player, start a battle when enough wait.</summary>
        public static object Match(Ctx ctx, MatchRequest req)
        {
            if (req.type < 0 || req.type > 2) throw new Refused(Err.NotExist);
            if (req.type == 1 && Store.Update(ctx.Pid, p => p.Today().Ladder) >= Daily.LadderTimes) throw new Refused(Err.NoTimesToday);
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
                    f.Scores[pid] = 0;
                    f.Points[pid] = StartPoints;
                }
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
                        All(f, (int)B.ON_BATTLE_HOST, new BattleHostNotify { pid = f.Pids[0] });
                        All(f, (int)B.ON_BATTLE_START_NOTIFY, new BattleStartNotify { serverTime = Clock.NowMs });
                    }
                    break;
                case (int)C.C2S_BATTLE_STATE_REQUEST:
                    Send(c, cmd, new BattleStateResponse { success = true, fighting = f.Started && !f.Over, serverTime = Clock.NowMs });
                    break;
                case (int)C.C2S_BATTLE_ACTION:
                case (int)B.ON_C2B_DAMAGE:
                    // Orders and hits are the players' own: passed on as sent.
                    All(f, cmd, Serializer.NonGeneric.Deserialize(cmd == (int)B.ON_C2B_DAMAGE ? typeof(C2BDamage) : typeof(BattleActionRequest), new MemoryStream(body)));
                    break;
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
                        // A unit on a flag takes it for its side at once.
                        C2BEnterFlagArea e = Read<C2BEnterFlagArea>(body);
                        int owner;
                        if (f.Flags.TryGetValue(e.flagId, out owner) && owner == group) break;
                        f.Flags[e.flagId] = group;
                        f.Scores[c.Pid]++;
                        All(f, (int)B.ON_B2C_UPDATE_FLAGSTATUS, new B2CUpdateFlagStatus { flagId = e.flagId, group = group, progress = 100 });
                        All(f, (int)B.ON_B2C_CAPTURE_FLAG, new B2CCaptureFlag { flagId = e.flagId, group = group });
                        All(f, (int)B.ON_B2C_SETSCORE, ScoreOf(f, c.Pid));
                        if (f.Type != 2 && f.Flags.Values.Count(g => g == group) >= FlagsToWin) End(f, c.Pid);
                        break;
                    }
                case (int)B.ON_C2B_EXIT_FLAGAREA:
                    break;
                case (int)C.C2S_MULTI_DEFENCE_BUY_CREATE_POINT:
                    {
                        int buy = Math.Max(0, Read<MultiDefenceBuyCreatePointRequest>(body).buyPoint);
                        bool paid;
                        try
                        {
                            Store.Update(c.Pid, p => p.Pay(Res.Diamond, buy));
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
                        // The computer's next wave against the beach head.
                        f.Wave++;
                        All(f, (int)C.B2C_MULTI_DEFENCE_ENEMY_WAVE_NOTIFY, new MultiDefenceEnemyWaveNotify { wave = f.Wave });
                        var n = new MultiDefenceEnemyCreatedNotify();
                        n.monsters.AddRange(Tables.Rows("LevelMonsterTable").Select(m => new BattleMonsterInfo { tid = m.I("id") }));
                        All(f, (int)C.B2C_MULTI_DEFENCE_ENEMY_CREATED_NOTIFY, n);
                        break;
                    }
                default:
                    Log.Line("battle cmd " + cmd + " not handled");
                    break;
            }
        }

        static B2CSetScore ScoreOf(Fight f, string pid)
        {
            return new B2CSetScore { pid = pid, score = f.Scores[pid], flags = f.Flags.Values.Count(g => g == f.Pids.IndexOf(pid) + 1), createPoint = f.Points[pid] };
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
                if (f.Type != 2 && f.Started && other != null) End(f, other);
                else if (f.Conns.Count == 0) End(f, null);
            }
        }

        /// <summary>The result on each player's main connection; the ladder moves the score.</summary>
        static void End(Fight f, string winner)
        {
            f.Over = true;
            lock (gate) fights.Remove(f.Conv);
            foreach (string pid in f.Pids)
            {
                bool win = pid == winner;
                var result = new BattleResultInfo { win = win, reason = 1 };
                Store.Update(pid, p =>
                {
                    if (f.Type == 1)
                    {
                        p.Today().Ladder++;
                        p.LadderScore = Math.Max(0, p.LadderScore + (win ? 20 : -10));
                    }
                    if (win) result.rewardInfo = GameServer.Grant(p, Settings.Current.modeRewards.GetValueOrDefault("pvp" + f.Type) ?? new Settings.Reward());
                });
                GameServer.Push(pid, C.S2CBATTLEENDNOTIFY, new BattleEndNotify { resultInfo = result });
            }
            foreach (Conn c in f.Conns.Values.ToList()) c.Close();
        }
    }
}
