// Stand-in for the game server's player record: the per-account state the stand-in keeps
// (resources, level, units, items, mails, friends, daily counters ...). A new player starts from
// settings.json "start".
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    /// <summary>Resource types as the client numbers them (Game.JUNXU, Game.IRON ...).</summary>
    static class Res
    {
        public const int Supply = 1, Iron = 2, Diamond = 3, Gold = 4, Oil = 5, Wipe = 6, Token = 9, Science = 10, Tobacco = 11, GroupMoney = 12;

        /// <summary>The error-table code for "not enough" of a resource.</summary>
        public static int Shortage(int type)
        {
            return type == Diamond ? Err.NoDiamond : type == Token || type == Tobacco || type == GroupMoney ? Err.NoCurrency : Err.NoRes;
        }
    }

    sealed class UnitState
    {
        public string Id;
        public int Tid;
        public int Level = 1;
        public int Exp;
        public int Claz;
        public int Number = 99;
        /// <summary>When a resting unit is full again (ms), 0 when not resting.</summary>
        public long RestEnd;
        /// <summary>Equipment id -> level.</summary>
        public Dictionary<int, int> Equips = new Dictionary<int, int>();
    }

    sealed class SkillState
    {
        public int Sid;
        public int Lv = 1;
        public bool Carry;
    }

    sealed class TeamState
    {
        public string Id;
        public bool Selected;
        /// <summary>Unit ids by position ("" for an empty slot).</summary>
        public List<string> Slots = new List<string>();
    }

    sealed class MailState
    {
        public string Id;
        public string From;
        public string Title;
        public string Content;
        public string Icon = "1";
        public long Time;
        public bool Readed;
        public bool Collected;
        public int MailType;
        /// <summary>The guild a guild mail came from, null for others.</summary>
        public string PartyName;
        public int Exp;
        public Dictionary<int, int> Items = new Dictionary<int, int>();
        public Dictionary<int, long> Res = new Dictionary<int, long>();

        public bool HasAttachment { get { return Items.Count > 0 || Res.Count > 0 || Exp > 0; } }
    }

    sealed class FactoryState
    {
        public int Type;
        public int Lv = 1;
        public int Workers;
        public long BuildEnd;
        public double Stored;
        public long Tick;
    }

    /// <summary>A finished timer the client has not been told about yet (TimesUpNotify).</summary>
    sealed class TimerDone
    {
        public int Type, Id, Lv;
        public string Unit;
    }

    /// <summary>Counters that start again every day.</summary>
    sealed class DayState
    {
        public string Date;
        /// <summary>Resource type -> diamond purchases made today.</summary>
        public Dictionary<int, int> Purchases = new Dictionary<int, int>();
        /// <summary>Shop entry id -> bought today.</summary>
        public Dictionary<int, int> MallBought = new Dictionary<int, int>();
        public int Rescues, Transports, WeekBattles, Ladder, Resist, GrabFlag, GrabFlagBought, FactoryCollects;
        public List<string> OilGivenTo = new List<string>();
        /// <summary>Friends rescued today (each once a day).</summary>
        public List<string> RescuedFriends = new List<string>();
        public int OilReceived;
        /// <summary>Level id -> fights today; levels reset today (one entry per reset).</summary>
        public Dictionary<int, int> LevelFights = new Dictionary<int, int>();
        public List<int> LevelResets = new List<int>();
        /// <summary>Day task id -> progress; day tasks done; activity points; point chests taken.</summary>
        public Dictionary<int, int> TaskProgress = new Dictionary<int, int>();
        public List<int> TasksDone = new List<int>();
        public int QuestPoint;
        public List<int> PointRewards = new List<int>();
        public int Donations;
    }

    sealed class Player
    {
        public string Pid;
        public string LoginId;
        public string Name;
        public string Icon = "1";
        public int Sex;
        public int Camp = 1;
        public long Created;
        public int Level = 1;
        public int Exp;
        public int Vip;
        public int VipExp;
        public int RenameCount;
        public int ResistMaxWave;
        public int ResistCurrent;
        public int MainTaskId = 1;
        public float Guide;
        public int LadderScore;
        public int LadderRank = 1;
        public int BeachScore;
        /// <summary>The beach head's units unlocked with its points.</summary>
        public List<int> BeachUnits = new List<int>();
        public long GrabFlagScore;
        public int WeekScore;
        public int NextId = 1;
        public long GoldFreeNext;
        public long DiamondFreeNext;
        public long OnlineRewardAt;
        /// <summary>When the oil last came back (s), see RefillOil.</summary>
        public long OilAt;
        /// <summary>Resource type -> amount.</summary>
        public Dictionary<int, long> Res = new Dictionary<int, long>();
        /// <summary>Item id -> count.</summary>
        public Dictionary<int, int> Items = new Dictionary<int, int>();
        public List<UnitState> Units = new List<UnitState>();
        public List<SkillState> Skills = new List<SkillState>();
        public List<TeamState> Teams5 = new List<TeamState>();
        public List<TeamState> Teams10 = new List<TeamState>();
        public List<MailState> Mails = new List<MailState>();
        public List<string> Friends = new List<string>();
        public List<string> FriendRequests = new List<string>();
        /// <summary>Friends whose gift of oil is waiting to be taken.</summary>
        public List<string> OilFrom = new List<string>();
        public List<int> VipGifts = new List<int>();
        /// <summary>Paid orders by ChongZhiTable product id; the price total; the month card's end and last daily claim (ms).</summary>
        public Dictionary<int, int> Orders = new Dictionary<int, int>();
        public float Recharged;
        public long DiamondsSpent;
        public long CardEnd, CardClaimed;
        public List<int> StarRewards = new List<int>();
        public List<int> ResistBoxes = new List<int>();
        public List<string> UsedCdKeys = new List<string>();
        /// <summary>Level id -> best stars.</summary>
        public Dictionary<int, int> Stars = new Dictionary<int, int>();
        /// <summary>The battle being fought (level id, "resist"), or null.</summary>
        public string Fighting;
        public string BattleToken;
        public int TokenDiff;
        /// <summary>Main task id -> progress; main tasks done; main-line steps done (chapter*100+id).</summary>
        public Dictionary<int, int> TaskProgress = new Dictionary<int, int>();
        public List<int> TasksDone = new List<int>();
        public List<int> MainlineDone = new List<int>();
        public List<FactoryState> Factories = new List<FactoryState>();
        public int Workers = 3;
        public long FactoryNext;
        public List<TimerDone> Timers = new List<TimerDone>();
        public List<ScienceState> Sciences = new List<ScienceState>();
        public int ScienceSlots = 1;
        public int ArenaRank;
        public long ArenaNext;
        public string ArenaFoe;
        public List<ArenaLog> ArenaLog = new List<ArenaLog>();
        public List<LadderBattleInfo> LadderLog = new List<LadderBattleInfo>();
        public List<int> ArenaScoreRewards = new List<int>();
        /// <summary>Activity rewards taken ("tag/id", "tag/id/month" for the monthly sign-in, whose signs and make-ups are "tag/sign|makeup/date/id").</summary>
        public List<string> ActivityClaims = new List<string>();
        public int WeekDays;
        public List<int> WeekBoxes = new List<int>();
        public DayState Day = new DayState();

        public long Get(int type)
        {
            long v;
            return Res.TryGetValue(type, out v) ? v : 0;
        }

        public void Add(int type, long amount)
        {
            Res[type] = Get(type) + amount;
        }

        /// <summary>Takes an amount of a resource, or refuses with the matching error code.</summary>
        public void Pay(int type, long amount)
        {
            if (amount <= 0) return;
            if (Get(type) < amount) throw new Refused(StandIn.Res.Shortage(type));
            Add(type, -amount);
            if (type == StandIn.Res.Diamond) DiamondsSpent += amount;
        }

        /// <summary>
        /// Oil comes back one every 180 s while under 200, as the client counts it (GameData.RecoverOil on its "Oil" clock);
        /// never above 200, and a full tank keeps no time.
        /// </summary>
        public void RefillOil(long now)
        {
            long oil = Get(StandIn.Res.Oil), n = OilAt == 0 ? 0 : Math.Max(0, (now - OilAt) / 180);
            if (oil < 200 && n > 0) Res[StandIn.Res.Oil] = Math.Min(200, oil + n);
            OilAt = OilAt == 0 || oil + n >= 200 ? now : OilAt + n * 180;
        }

        public int ItemCount(int id)
        {
            int v;
            return Items.TryGetValue(id, out v) ? v : 0;
        }

        public void AddItem(int id, int count)
        {
            int n = ItemCount(id) + count;
            if (n > 0) Items[id] = n;
            else Items.Remove(id);
        }

        /// <summary>Takes items, or refuses: 313 when there are none, 314 when too few.</summary>
        public void TakeItem(int id, int count)
        {
            if (ItemCount(id) <= 0) throw new Refused(Err.NoItem);
            if (ItemCount(id) < count) throw new Refused(Err.TooFew);
            AddItem(id, -count);
        }

        public void Give(Settings.Reward r)
        {
            foreach (var kv in r.Items) AddItem(kv.Key, kv.Value);
            foreach (var kv in r.Res) Add(kv.Key, kv.Value);
        }

        public string NewId(string prefix)
        {
            return prefix + (NextId++);
        }

        public UnitState Unit(string id)
        {
            UnitState u = Units.FirstOrDefault(x => x.Id == id);
            if (u == null) throw new Refused(Err.NotExist);
            return u;
        }

        /// <summary>Today's counters, started afresh on a new day.</summary>
        public DayState Today()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (Day == null || Day.Date != today) Day = new DayState { Date = today };
            return Day;
        }

        public int Power()
        {
            return Units.Sum(u => Army.PowerOf(u));
        }
    }
}
