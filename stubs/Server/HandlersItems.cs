// Stand-in for the game server's economy: bag, selling, using and merging items, buying
// resources with diamonds, the shop, the lottery, VIP gifts. Prices and item data come from the
// game tables; shop stock, chest contents and buy amounts from settings.json.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;

    static partial class GameServer
    {
        static readonly Random rnd = new Random();

        public static Row ItemRow(int tid)
        {
            return Tables.Find("ItemTable", "id", tid);
        }

        /// <summary>A bag entry; the stand-in keeps one stack per item type, its server id is the type id.</summary>
        static CSProtoData.ItemInfo ItemOf(int tid, int count)
        {
            Row r = ItemRow(tid) ?? new Row();
            return new CSProtoData.ItemInfo
            {
                id = tid.ToString(), tid = tid, lap = count, name = r.S("name"), desc = r.S("desc"), price = r.I("sellPrice"),
                type = r.I("itemType"), overlap = r.I("overlap"), useable = r.I("canUse") == 1, icon = r.I("icon"), quality = r.I("quality"),
            };
        }

        static int ItemId(string serverId)
        {
            int id;
            if (!int.TryParse(serverId, out id)) throw new Refused(Err.NoItem);
            return id;
        }

        /// <summary>Gives a reward to the player and describes it for the client's reward popup.</summary>
        public static CSProtoData.RewardInfo Grant(Player p, Settings.Reward r, int times = 1, int exp = 0)
        {
            var info = new CSProtoData.RewardInfo { exp = exp };
            if (r != null)
            {
                foreach (var kv in r.Items)
                {
                    p.AddItem(kv.Key, kv.Value * times);
                    Row row = ItemRow(kv.Key) ?? new Row();
                    info.items.Add(new RewardItem { id = kv.Key, count = kv.Value * times, icon = row.I("icon"), name = row.S("name"), quality = row.I("quality"), type = row.I("itemType") });
                }
                foreach (var kv in r.Res)
                {
                    p.Add(kv.Key, kv.Value * times);
                    info.res.Add(new ResInfo { type = kv.Key, count = (int)(kv.Value * times) });
                }
            }
            if (exp > 0) AddExp(p, exp);
            return info;
        }

        /// <summary>Player experience; the level rises by PlayerLevelTable (exp needed to leave a level).</summary>
        public static void AddExp(Player p, int exp)
        {
            p.Exp += exp;
            while (true)
            {
                Row next = Tables.Find("PlayerLevelTable", "level", p.Level + 1);
                if (next == null || p.Exp < next.I("exp")) break;
                p.Level++;
            }
        }

        static Settings.Reward Rew(int itemId, int count)
        {
            var r = new Settings.Reward();
            r.Items[itemId] = count;
            return r;
        }

        static ResPurchaseInfo PurchaseOf(Player p, int type)
        {
            Settings.BuyRes b;
            if (!Settings.Current.buyRes.TryGetValue(type, out b)) b = new Settings.BuyRes();
            int times;
            p.Today().Purchases.TryGetValue(type, out times);
            int limit = b.times + p.Vip * b.timesPerVip;
            return new ResPurchaseInfo { type = type, times = times, remainTimes = Math.Max(0, limit - times), cost = b.price + times * b.priceStep, count = b.amount };
        }

        static void InstallItems()
        {
            On<PkgInfoRequest>(C.C2SPKGREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new PkgInfoResponse { success = true };
                foreach (var kv in p.Items.OrderBy(kv => kv.Key)) rep.items.Add(ItemOf(kv.Key, kv.Value));
                return rep;
            }));

            On<SellItemRequest>(C.C2SSELLITEMREQUEST, (ctx, req) => ctx.Change(p =>
            {
                int tid = ItemId(req.id);
                if (req.count <= 0) throw new Refused(Err.TooFew);
                p.TakeItem(tid, req.count);
                int gold = (ItemRow(tid) ?? new Row()).I("sellPrice") * req.count;
                p.Add(Res.Gold, gold);
                return new SellItemResponse { success = true, id = req.id, gold = gold, remain = p.ItemCount(tid) };
            }));

            On<UseItemRequest>(C.C2SUSEITEMREQUEST, (ctx, req) => ctx.Change(p =>
            {
                int tid = ItemId(req.id), cnt = Math.Max(1, req.cnt);
                Row row = ItemRow(tid);
                if (row == null || row.I("canUse") != 1) throw new Refused(Err.NotExist);
                Settings.Reward gift;
                if (row.I("bagType") == 1 && row.I("useGetId") > 0)
                {
                    gift = new Settings.Reward();
                    gift.Res[row.I("useGetId")] = row.I("getNumber");
                }
                else if (!Settings.Current.chests.TryGetValue(tid, out gift))
                {
                    throw new Refused(Err.NotExist);
                }
                p.TakeItem(tid, cnt);
                Progress(ctx, p, 10, 0);
                return new UseItemResponse { success = true, id = req.id, lap = p.ItemCount(tid), rewardInfo = Grant(p, gift, cnt) };
            }));

            On<MergeItemRequest>(C.C2SMERGEITEMREQUEST, (ctx, req) => ctx.Change(p =>
            {
                int tid = ItemId(req.id);
                Row row = ItemRow(tid);
                int need = row == null ? 0 : row.I("combineCount"), into = row == null ? 0 : row.I("combineItemId");
                if (need <= 0 || into == 0) throw new Refused(Err.NotExist);
                int n = req.all ? p.ItemCount(tid) / need : 1;
                if (n <= 0) throw new Refused(Err.TooFew);
                p.TakeItem(tid, n * need);
                p.AddItem(into, n);
                return new MergeItemResponse { success = true, id = req.id, remain = p.ItemCount(tid), mergedItemId = into, mergedItemCount = n, gold = (int)p.Get(Res.Gold) };
            }));

            On<ItemRandomInfoRequest>(C.C2SITEMRANDOMREQUEST, (ctx, req) =>
            {
                Settings.Reward gift;
                if (!Settings.Current.chests.TryGetValue(req.id, out gift)) throw new Refused(Err.NotExist);
                var rep = new ItemRandomInfoResponse { success = true, all = true };
                foreach (var kv in gift.Items)
                {
                    rep.itemIds.Add(kv.Key);
                    rep.itemCnt.Add(kv.Value);
                }
                foreach (var kv in gift.Res)
                {
                    rep.ress.Add(kv.Key);
                    rep.ressCnt.Add((int)kv.Value);
                }
                return rep;
            });

            On<ExchangeResRequest>(C.C2SEXCHANGEREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // Resource items (supply, iron ...) used at once; any shortfall is bought at the item's diamond price.
                Row row = ItemRow(req.itemId);
                int cnt = Math.Max(1, req.itemCnt);
                if (row == null || row.I("bagType") != 1 || row.I("useGetId") != req.type) throw new Refused(Err.NoItem);
                int have = Math.Min(cnt, p.ItemCount(req.itemId));
                p.Pay(Res.Diamond, (long)(cnt - have) * row.I("price"));
                if (have > 0) p.TakeItem(req.itemId, have);
                p.Add(req.type, (long)cnt * row.I("getNumber"));
                return new ExchangeResResponse { success = true, type = req.type, itemId = req.itemId, itemCnt = p.ItemCount(req.itemId), remain = (int)p.Get(req.type), diamond = (int)p.Get(Res.Diamond) };
            }));

            On<ResPurchaseInfoRequest>(C.C2SPURCHASEINFO, (ctx, req) => ctx.Read(p =>
            {
                var rep = new ResPurchaseInfoResponse { success = true };
                foreach (int type in Settings.Current.buyRes.Keys) rep.infos.Add(PurchaseOf(p, type));
                return rep;
            }));

            On<BuyResRequest>(C.C2SBUYREQUEST, (ctx, req) => ctx.Change(p =>
            {
                if (!Settings.Current.buyRes.ContainsKey(req.type)) throw new Refused(Err.NotExist);
                ResPurchaseInfo now = PurchaseOf(p, req.type);
                if (now.remainTimes <= 0) throw new Refused(Err.NoTimesToday);
                p.Pay(Res.Diamond, now.cost);
                p.Add(req.type, now.count);
                p.Today().Purchases[req.type] = now.times + 1;
                if (req.type == Res.Gold) Progress(ctx, p, 5, 0);
                return new BuyResResponse { success = true, type = req.type, remain = (int)p.Get(req.type), diamond = (int)p.Get(Res.Diamond), purchaseInfo = PurchaseOf(p, req.type) };
            }));

            On<MallInfoRequest>(C.C2SINFOFORMALLREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new MallInfoResponse { success = true };
                foreach (var m in Settings.Current.mall) rep.items.Add(ShopOf(p, m));
                return rep;
            }));

            On<BuyItemRequest>(C.C2SBUYITEMREQUEST, (ctx, req) => ctx.Change(p =>
            {
                Settings.Shop m = Settings.Current.mall.FirstOrDefault(x => x.id == req.id && x.type == req.type);
                if (m == null) throw new Refused(Err.NotExist);
                if (ShopOf(p, m).limit_cnt <= 0) throw new Refused(Err.NoTimesToday);
                p.Pay(m.res_type, m.res_cnt);
                p.AddItem(m.item_id, m.count);
                int bought;
                p.Today().MallBought.TryGetValue(m.id, out bought);
                p.Today().MallBought[m.id] = bought + 1;
                return new BuyItemResponse { success = true, id = m.id, type = m.type, res_type = m.res_type, remain = (int)p.Get(m.res_type) };
            }));

            On<MallShopRefreshRequest>(C.C2SMALLSHOPREFRESHREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // A refresh restocks the shop type (its purchase limits start again) for the refresh price (DataTable type 9, as the client shows it).
                p.Pay(Res.Diamond, Price(9, 1, 20));
                var rep = new MallShopRefreshResponse { success = true, type = req.type };
                foreach (var m in Settings.Current.mall.Where(x => x.type == req.type))
                {
                    p.Today().MallBought.Remove(m.id);
                    rep.shops.Add(ShopOf(p, m));
                }
                return rep;
            }));

            On<GetLotteryInfoRequest>(C.C2S_GET_LOTTERY_INFO_REQUEST, (ctx, req) => ctx.Read(p => LotteryOf(p, new GetLotteryInfoResponse { success = true })));

            On<LotteryRequest>(C.C2S_LOTTERY_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                // mode 1 gold / 2 diamond, method 1 one draw / 2 ten draws; one draw is free once the timer has run out.
                bool gold = req.mode == 1, ten = req.method == 2;
                long now = Clock.NowMs;
                bool free = !ten && (gold ? p.GoldFreeNext : p.DiamondFreeNext) <= now;
                if (free)
                {
                    if (gold) p.GoldFreeNext = now + Settings.Current.lotteryFreeHours * 3600000L;
                    else p.DiamondFreeNext = now + Settings.Current.lotteryFreeHours * 3600000L;
                }
                else
                {
                    p.Pay(gold ? Res.Gold : Res.Diamond, Price(17, (gold ? 1 : 3) + (ten ? 1 : 0), gold ? 10000 : 100));
                }
                List<int> pool = gold ? Settings.Current.lotteryGold : Settings.Current.lotteryDiamond;
                if (pool.Count == 0) throw new Refused(Err.NotExist);
                var prize = new Settings.Reward();
                for (int i = 0; i < (ten ? 10 : 1); i++)
                {
                    int id = pool[rnd.Next(pool.Count)];
                    int n;
                    prize.Items.TryGetValue(id, out n);
                    prize.Items[id] = n + 1;
                }
                var rep = new LotteryResponse { success = true, mode = req.mode, method = req.method, rewardInfo = Grant(p, prize) };
                rep.gold = (int)p.Get(Res.Gold);
                rep.diamond = (int)p.Get(Res.Diamond);
                return LotteryOf(p, rep);
            }));

            On<VIPInfoRequest>(C.C2SVIPINFOREQUEST, (ctx, req) => ctx.Read(p =>
            {
                Row next = Tables.Find("VIPDescTable", "vipLevel", p.Vip + 1);
                var rep = new VIPInfoResponse { success = true, vipLevel = p.Vip, vipExp = p.VipExp, nextLvExp = next == null ? p.VipExp : next.List("values")[0] };
                rep.receivedGifts.AddRange(p.VipGifts);
                return rep;
            }));

            On<GetVIPGiftRequest>(C.C2SGETVIPGIFTREQUEST, (ctx, req) => ctx.Change(p =>
            {
                Row row = Tables.Find("VIPDescTable", "vipLevel", req.vip);
                if (row == null) throw new Refused(Err.NotExist);
                if (p.Vip < req.vip) throw new Refused(Err.LowLevel);
                if (p.VipGifts.Contains(req.vip)) throw new Refused(Err.Claimed);
                p.Pay(Res.Diamond, row.I("price"));
                var gift = new Settings.Reward();
                List<int> ids = row.List("rewardIds"), counts = row.List("rewardCounts");
                for (int i = 0; i < ids.Count && i < counts.Count; i++) gift.Items[ids[i]] = counts[i];
                p.VipGifts.Add(req.vip);
                return new GetVIPGiftResponse { success = true, vip = req.vip, rewardInfo = Grant(p, gift), diamond = (int)p.Get(Res.Diamond) };
            }));
        }

        static MallShopInfo ShopOf(Player p, Settings.Shop m)
        {
            int bought;
            p.Today().MallBought.TryGetValue(m.id, out bought);
            return new MallShopInfo { id = m.id, type = m.type, item_id = m.item_id, count = m.count, res_type = m.res_type, res_cnt = m.res_cnt, limit_cnt = Math.Max(0, m.limit_cnt - bought) };
        }

        static T LotteryOf<T>(Player p, T rep)
        {
            var fields = new Dictionary<string, object>
            {
                { "goldFreeNextTime", p.GoldFreeNext }, { "diamondFreeNextTime", p.DiamondFreeNext },
                { "goldFreeNumb", p.GoldFreeNext <= Clock.NowMs ? 1 : 0 }, { "goldBaseNumb", 10 }, { "diamondBaseNumb", 10 },
            };
            foreach (var kv in fields) typeof(T).GetField(kv.Key).SetValue(rep, kv.Value);
            return rep;
        }
    }
}
