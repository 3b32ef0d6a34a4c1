// Stand-in for the game's servers: the stand-in's settings (server name and id, the starting state
// of a new player, gift codes, bulletins), read from settings.json next to the program.
using System.Collections.Generic;
using System.IO;

namespace StandIn
{
    using CSProtoData;

    sealed class Settings
    {
        /// <summary>Items (id -> count) and resources (type -> amount) given together.</summary>
        public sealed class Reward
        {
            public Dictionary<int, int> Items = new Dictionary<int, int>();
            public Dictionary<int, long> Res = new Dictionary<int, long>();
        }

        public sealed class Bulletin
        {
            public string title;
            public string content;
        }

        /// <summary>A resource bought with diamonds: amount per buy, price (rising by priceStep), daily times (+ per VIP level).</summary>
        public sealed class BuyRes
        {
            public int amount = 1000, price = 20, priceStep = 10, times = 5, timesPerVip = 2;
        }

        /// <summary>A shop entry, as MallShopInfo carries it; limit_cnt is per day.</summary>
        public sealed class Shop
        {
            public int id, type, item_id, count = 1, res_type, res_cnt, limit_cnt;
        }

        /// <summary>A chest of the daily task activity points.</summary>
        public sealed class PointReward
        {
            public int id, points, itemId;
        }

        public sealed class RankReward
        {
            public int from, to, itemId, count;
        }

        /// <summary>An activity tab: its entries, each with a reward taken once (type 1, sign-in: one entry a day in turn).</summary>
        public sealed class Activity
        {
            public int tag, type;
            public string desc;
            /// <summary>Growth fund (type 6): the VIP level and diamonds its buy needs.</summary>
            public int vip, diamond;
            public List<ActivityItem> items = new List<ActivityItem>();
        }

        public sealed class ActivityItem
        {
            public int id;
            public string title;
            public Reward reward = new Reward();
            /// <summary>Free oil (type 5): the hours of the day (local) it can be claimed in, [from, to).</summary>
            public int from, to;
            public int product;
            /// <summary>Fight-power milestone (type 11): the power it needs.</summary>
            public int power;
            /// <summary>The player level (growth fund, type 6), diamonds spent (type 10) or recharged (type 9, in the price's currency) it needs.</summary>
            public int level, consume, recharge;
        }

        /// <summary>
        /// A task of the seven-day carnival (activity type 14) on the account's day "day": type 1 the login gift, 2 the day's task
        /// (mission_type 0 rating the game, 29 joining a guild), 3 a diamond buy at "discount" (list price "diamond"), 4 the one-yuan buy
        /// (ChongZhiTable "product", done by its paid receipt); type 0 the day's goal.
        /// </summary>
        public sealed class Welfare
        {
            public int day, type, mission_type, process = 1, diamond, discount, product, value;
            public Reward reward = new Reward();
        }

        /// <summary>
        /// The guild war's rules (no client table holds them): a member's metal at the start, march and cooldown
        /// seconds, the city's base stats, per building (types 1 city .. 5 radar) the exp each level takes
        /// (expPerLevel, up to level 10) and what a level adds (prop: 2 max HP, 3 attack, 4 defence, 5 crit), the donation
        /// prices with the exp and feat they give, repair prices per 100 HP, and a won battle's metal, feat and glory.
        /// </summary>
        public sealed class War
        {
            public int metal = 1000, marchSeconds = 2, restSeconds = 600, garrisonCdSeconds = 3, protectSeconds = 600, garrisonMax = 10;
            public int hp = 10000, atk = 100, def = 50, expPerLevel = 100;
            public float crit = 0.05f, robLimit = 0.3f;
            public float[] prop = { 0, 0, 1000, 20, 10, 0.01f };
            public int donateMetal = 600, donateDiamond = 50, metalExp = 10, diamondExp = 60, metalFeat = 10, diamondFeat = 60;
            public int fixMetal = 10, fixDiamond = 1, winMetal = 100, winFeat = 50, winGlory = 10, loseFeat = 10;
        }

        /// <summary>A gift pack (ChongZhiTable product id, bought with real money): times it can be bought, list position, contents.</summary>
        public sealed class Gift
        {
            public int id, cnt = 1, position, days;
            public Reward reward = new Reward();
        }

        public string serverName = "Local";
        public int serverId = 1;
        public Player start = new Player();
        public Dictionary<string, Reward> cdkeys = new Dictionary<string, Reward>();
        public List<Bulletin> bulletins = new List<Bulletin>();
        public Dictionary<int, BuyRes> buyRes = new Dictionary<int, BuyRes>();
        public List<Shop> mall = new List<Shop>();
        /// <summary>What a chest or gift item (by item id) gives when used.</summary>
        public Dictionary<int, Reward> chests = new Dictionary<int, Reward>();
        public List<int> lotteryGold = new List<int>();
        public List<int> lotteryDiamond = new List<int>();
        public int lotteryFreeHours = 24;
        /// <summary>The guild donations offered once a day each (type is the resource paid).</summary>
        public List<ContriItemInfo> donations = new List<ContriItemInfo>();
        public List<PointReward> arenaScoreRewards = new List<PointReward>();
        /// <summary>The arena's rank rewards by rank range (the rules panel's rows).</summary>
        public List<RankReward> arenaRankRewards = new List<RankReward>();
        public List<Activity> activities = new List<Activity>();
        public List<Welfare> carnival = new List<Welfare>();
        /// <summary>The recharge screen's tabs (tag 2 month card, tag 5 first-pay gift); item "product" is a ChongZhiTable product id.</summary>
        public List<Activity> recharge = new List<Activity>();
        public List<Gift> gifts = new List<Gift>();
        public List<PointReward> questPointRewards = new List<PointReward>();
        /// <summary>Rewards of a won mode battle by "mode" or "mode&lt;difficulty&gt;" (transport, rescue, week, weekbox, online).</summary>
        public Dictionary<string, Reward> modeRewards = new Dictionary<string, Reward>();
        public War war = new War();

        static Settings current = new Settings();

        public static Settings Current { get { return current; } }

        public static string ServerName { get { return current.serverName; } }
        public static int ServerId { get { return current.serverId; } }
        public static Dictionary<string, Reward> CdKeys { get { return current.cdkeys; } }
        public static List<Bulletin> Bulletins { get { return current.bulletins; } }

        /// <summary>A fresh copy of the starting state.</summary>
        public static Player NewPlayer()
        {
            return Json.Read<Player>(Json.Write(current.start));
        }

        public static void Load(string p)
        {
            if (File.Exists(p)) current = Json.Read<Settings>(File.ReadAllText(p));
        }
    }
}
