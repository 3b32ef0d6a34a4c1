// Stand-in for the game server's recharge side (settings.json "recharge", "gifts"): the month card, the first-pay gift, gift packs, the
// receipts of paid purchases (the billing stand-in pays only when a test says so) and the rewards they open.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;

    static partial class GameServer
    {
        static Row CardRow(int product)
        {
            return Tables.Rows("RechargeCardTable").LastOrDefault(r => r.I("productId") == product);
        }

        static Settings.Reward CardReward(Row card)
        {
            var reward = new Settings.Reward();
            if (card == null) return reward;
            List<int> res = card.List("resTypes"), counts = card.List("resCounts"), items = card.List("itemIds"), itemCounts = card.List("itemCounts");
            for (int i = 0; i < res.Count && i < counts.Count; i++) reward.Res[res[i]] = counts[i];
            for (int i = 0; i < items.Count && i < itemCounts.Count; i++) reward.Items[items[i]] = itemCounts[i];
            return reward;
        }

        /// <summary>The month card's reward for today, refused when the card doesn't run or today's was taken.</summary>
        static Settings.Reward CardDay(Player p, int product)
        {
            Row card = CardRow(product);
            if (card == null || p.CardEnd <= Clock.NowMs) throw new Refused(Err.NotExist);
            if (DateTimeOffset.FromUnixTimeMilliseconds(p.CardClaimed).LocalDateTime.Date == DateTime.Today) throw new Refused(Err.Claimed);
            p.CardClaimed = Clock.NowMs;
            return CardReward(card);
        }

        static void InstallRecharge()
        {
            On<RechargeAllRequest>(C.C2S_RECHARGE_ALL_REQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new RechargeAllResponse { success = true };
                foreach (Settings.Activity a in Settings.Current.recharge)
                {
                    var d = new RechargeTagDetail { tag = a.tag, type = a.type };
                    d.activities.AddRange(a.items.Select(i => new CSProtoData.ActivityInfo
                    {
                        id = i.id, title = i.title, product_id = i.product, reward = Grant(new Player(), i.reward),
                        cardEndTime = a.tag == 2 ? p.CardEnd : 0, cardLastRecvTime = a.tag == 2 ? p.CardClaimed : 0,
                        recharged = p.Orders.Count > 0, received = p.ActivityClaims.Contains("recharge/" + a.tag + "/" + i.id),
                    }));
                    rep.details.Add(d);
                }
                return rep;
            }));

            On<RechargeInfoRequest>(C.C2S_BUY_GIFT_INFO_REQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new RechargeInfoResponse { success = true, rechargeDiamond = p.Recharged };
                rep.rechargeInfos.AddRange(p.Orders.Select(o => new RechargeInfo { id = o.Key, recharge_times = o.Value }));
                return rep;
            }));

            On<LimitGiftRequest>(C.C2SLIMITGIFTREQUEST, (ctx, req) => ctx.Read(p =>
            {
                // The gift packs, each with the times it can still be bought and its end (ms), its days from the account's start.
                var rep = new LimitGiftResponse { success = true };
                foreach (Settings.Gift g in Settings.Current.gifts)
                {
                    int bought;
                    p.Orders.TryGetValue(g.id, out bought);
                    var info = new LimitGiftInfo { id = g.id, cnt = Math.Max(0, g.cnt - bought), position = g.position, type = 3, time = (p.Created + g.days * 86400L) * 1000 };
                    info.item_id.AddRange(g.reward.Items.Keys);
                    info.item_cnt.AddRange(g.reward.Items.Values);
                    info.res_type.AddRange(g.reward.Res.Keys);
                    info.res_cnt.AddRange(g.reward.Res.Values.Select(v => (int)v));
                    rep.giftInfos.Add(info);
                }
                return rep;
            }));

            On<Recharge>(C.C2SREQUESTCHARGE, (ctx, req) =>
            {
                // The receipt as the billing platform hands it over after a paid purchase: "orderId|product id".
                string[] r = (req.code ?? string.Empty).Split('|');
                int id = 0;
                Row row = r.Length == 2 && int.TryParse(r[1], out id) ? Tables.Rows("ChongZhiTable").FirstOrDefault(x => x.I("id") == id && x.S("orderId") == r[0]) : null;
                if (row == null) throw new Refused(Err.NotExist);
                var vip = new VIPInfoChangedNotify { success = true };
                bool joined = GuildName(ctx.Pid).Length > 0;
                QiRiInfoResponse carnival = null;
                var rep = ctx.Change(p =>
                {
                    int cnt = row.I("goods") + (p.Orders.ContainsKey(id) ? row.I("present") : row.I("firstPresent"));
                    p.Add(Res.Diamond, cnt);
                    p.Orders[id] = (p.Orders.ContainsKey(id) ? p.Orders[id] : 0) + 1;
                    p.Recharged += row.F("price");
                    // VIP experience is the diamonds bought; a level's row holds the experience it needs (its first value).
                    p.VipExp += row.I("goods");
                    Row next;
                    while ((next = Tables.Find("VIPDescTable", "vipLevel", p.Vip + 1)) != null && next.List("values")[0] <= p.VipExp) p.Vip++;
                    Row card = CardRow(id);
                    if (card != null) p.CardEnd = Math.Max(p.CardEnd, Clock.NowMs) + card.I("days") * 86400000L;
                    Settings.Gift gift = Settings.Current.gifts.FirstOrDefault(g => g.id == id);
                    if (gift != null) p.Give(gift.reward);
                    // Today's carnival one-yuan buy (type 4) of this product is done by its receipt, with its reward.
                    Settings.Welfare buy = Settings.Current.carnival.FirstOrDefault(w => w.type == 4 && w.product == id && w.day == DayOf(p));
                    if (buy != null && !p.ActivityClaims.Contains(CarnivalKey(buy)))
                    {
                        p.ActivityClaims.Add(CarnivalKey(buy));
                        p.Give(buy.reward);
                        carnival = Carnival(p, joined);
                    }
                    vip.newVipLv = p.Vip;
                    vip.newVipExp = p.VipExp;
                    return new RechargeResponse { success = true, cnt = cnt };
                });
                Send(ctx.Conn, C.S2CVIPINFOCHANGENOTIFY, vip);
                if (carnival != null)
                {
                    // The carnival's state again, then the buy's times left (the notice the open carnival panel redraws on).
                    Send(ctx.Conn, C.S2CQIRIINFORESPONSE, carnival);
                    Send(ctx.Conn, C.S2CREMAINTIMENOTIFY, new RemainTimeNotify { success = true, id = carnival.actually_day, times = 0 });
                }
                return rep;
            });

            On<ReceiveRewardRequest>(C.C2S_RECEIVE_REWARD_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                // Month card (tag 2): its RechargeCardTable reward once a day while it runs; first-pay gift (tag 5): once, after an order.
                Settings.Activity a = Settings.Current.recharge.FirstOrDefault(x => x.tag == req.tag && x.type == req.type);
                Settings.ActivityItem item = a == null ? null : a.items.FirstOrDefault(x => x.id == req.id);
                if (item == null) throw new Refused(Err.NotExist);
                Settings.Reward reward = item.reward;
                string key = "recharge/" + a.tag + "/" + item.id;
                if (a.tag == 2)
                {
                    reward = CardDay(p, item.product);
                }
                else
                {
                    if (p.Orders.Count == 0) throw new Refused(Err.NotExist);
                    if (p.ActivityClaims.Contains(key)) throw new Refused(Err.Claimed);
                    p.ActivityClaims.Add(key);
                }
                var rep = new ReceiveRewardResponse { success = true, tag = a.tag, type = a.type, id = item.id, reward = Grant(p, reward) };
                rep.diamond = (int)p.Get(Res.Diamond);
                return rep;
            }));
        }
    }
}
