// Stand-in for the game server's social side: mail (list, read, attachments, delete, favourite,
// send), chat (world/camp/private, delivered to the players online), friends (requests, accept,
// remove, gifts of oil) and the rank lists, all between the accounts the stand-in keeps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;

    static partial class GameServer
    {
        const int MaxFriends = 100, OilGift = 2, MaxOilTimes = 20;

        static Mail MailOf(MailState m)
        {
            var mail = new Mail { id = m.Id, from = m.From, title = m.Title, content = m.Content, icon = m.Icon, time = m.Time, readed = m.Readed, collected = m.Collected, mailType = m.MailType, isPartyMail = m.PartyName != null, partyName = m.PartyName ?? string.Empty };
            if (m.HasAttachment)
            {
                mail.attachment = new CSProtoData.RewardInfo { exp = m.Exp };
                foreach (var kv in m.Items)
                {
                    Row r = ItemRow(kv.Key) ?? new Row();
                    mail.attachment.items.Add(new RewardItem { id = kv.Key, count = kv.Value, icon = r.I("icon"), name = r.S("name"), quality = r.I("quality"), type = r.I("itemType") });
                }
                foreach (var kv in m.Res) mail.attachment.res.Add(new ResInfo { type = kv.Key, count = (int)kv.Value });
            }
            return mail;
        }

        /// <summary>Puts a mail in a player's box and tells them if they are online.</summary>
        public static void Deliver(string pid, MailState m)
        {
            Mail mail = Store.Update(pid, p =>
            {
                m.Id = p.NewId("m");
                m.Time = Clock.NowMs;
                p.Mails.Add(m);
                return MailOf(m);
            });
            Push(pid, C.S2CNEWMAILNOTIFY, new NewMailNotify { success = true, mail = mail });
        }

        static FriendInfo FriendOf(Player viewer, Player f)
        {
            return new FriendInfo
            {
                id = f.Pid, nickyName = f.Name, icon = f.Icon, level = f.Level, vip = f.Vip, power = f.Power(),
                canGiveOil = viewer != null && !viewer.Today().OilGivenTo.Contains(f.Pid),
                canGetOil = viewer != null && viewer.OilFrom.Contains(f.Pid),
            };
        }

        static MailState MailIn(Player p, string id)
        {
            MailState m = p.Mails.FirstOrDefault(x => x.Id == id);
            if (m == null) throw new Refused(Err.NotExist);
            return m;
        }

        static void InstallSocial()
        {
            On<MailListRequest>(C.C2SMAILLISTREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new MailListResponse { success = true };
                rep.mails.AddRange(p.Mails.Select(MailOf));
                return rep;
            }));

            On<ReadMailRequest>(C.C2SREADMAILREQUEST, (ctx, req) => ctx.Change(p =>
            {
                MailIn(p, req.id).Readed = true;
                return new ReadMailResponse { success = true, id = req.id, readed = true };
            }));

            On<TakeAttachmentRequest>(C.C2STAKEATTACHMENTREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // A mail whose attachment is taken stays in the box without it.
                List<MailState> mails = req.allTake ? p.Mails.Where(m => m.HasAttachment).ToList() : new List<MailState> { MailIn(p, req.id) };
                if (mails.Count == 0 || mails.Any(m => !m.HasAttachment)) throw new Refused(Err.Claimed);
                var rep = new TakeAttachmentResponse { success = true };
                foreach (MailState m in mails)
                {
                    p.Give(new Settings.Reward { Items = m.Items, Res = m.Res });
                    if (m.Exp > 0) AddExp(p, m.Exp);
                    m.Items = new Dictionary<int, int>();
                    m.Res = new Dictionary<int, long>();
                    m.Exp = 0;
                    rep.mails.Add(m.Id);
                }
                return rep;
            }));

            On<DeleteMailRequest>(C.C2SDELETEMAILREQUEST, (ctx, req) => ctx.Change(p =>
            {
                var rep = new DeleteMailResponse { success = true };
                foreach (string id in req.mids)
                {
                    MailState m = p.Mails.FirstOrDefault(x => x.Id == id);
                    if (m == null) continue;
                    if (m.HasAttachment) throw new Refused(Err.NotExist);
                    p.Mails.Remove(m);
                    rep.mids.Add(id);
                }
                return rep;
            }));

            On<CollectMailRequest>(C.C2SCOLLECTMAILREQUEST, (ctx, req) => ctx.Change(p =>
            {
                MailIn(p, req.id).Collected = true;
                return new CollectMailResponse { success = true, mid = req.id };
            }));

            On<CancelCollectRequest>(C.C2SCANCELCOLLECTREQUEST, (ctx, req) => ctx.Change(p =>
            {
                MailIn(p, req.id).Collected = false;
                return new CancelCollectResponse { success = true, mid = req.id };
            }));

            On<SendMailRequest>(C.C2SSENDMAILREQUEST, (ctx, req) =>
            {
                Player me = Store.Peek(ctx.Pid), to = Store.Query(all => all.FirstOrDefault(p => p.Name == req.recvName));
                if (to == null || string.IsNullOrWhiteSpace(req.content)) throw new Refused(Err.NotExist);
                Deliver(to.Pid, new MailState { From = me.Name, Icon = me.Icon, Title = req.title, Content = req.content });
                return new SendMailResponse { success = true };
            });

            On<ChatRequest>(C.C2SCHATREQUEST, (ctx, req) =>
            {
                // type 0 world, 1 camp, 2 guild, 3 private (to = pid); delivered to every player it is for who is online.
                if (string.IsNullOrWhiteSpace(req.text)) throw new Refused(Err.NotExist);
                Player me = Store.Peek(ctx.Pid);
                var msg = new ChatResponse
                {
                    success = true, type = req.type, text = req.text, from = me.Pid, nickyName = me.Name, icon = me.Icon, level = me.Level,
                    vip = me.Vip, camp = me.Camp, partyName = GuildName(me.Pid), time = Clock.NowMs,
                };
                List<string> to;
                if (req.type == 3)
                {
                    if (Store.Peek(req.to) == null) throw new Refused(Err.NoTarget);
                    to = new List<string> { req.to };
                    msg.targetOnline = Online(req.to);
                }
                else if (req.type == 2)
                {
                    to = Guilds(all => { Guild g = GuildOf(me.Pid); return g == null ? new List<string>() : g.Members.Keys.ToList(); });
                }
                else
                {
                    to = Store.Query(all => all.Where(p => req.type != 1 || p.Camp == me.Camp).Select(p => p.Pid).ToList());
                }
                foreach (string pid in to.Where(x => x != ctx.Pid)) Push(pid, C.S2CCHATRESPONSE, msg);
                return msg;
            });

            On<FriendListRequest>(C.C2S_FRIEND_LIST_REQUEST, (ctx, req) => Store.Query(all =>
            {
                Player me = Store.Peek(ctx.Pid);
                var rep = new FriendListResponse { success = true, maxOilTimes = MaxOilTimes };
                rep.friends.AddRange(me.Friends.Select(Store.Peek).Where(f => f != null).Select(f => FriendOf(me, f)));
                return rep;
            }));

            On<FriendAddListRequest>(C.C2S_FRIEND_ADD_LIST_REQUEST, (ctx, req) => Store.Query(all =>
            {
                Player me = Store.Peek(ctx.Pid);
                var rep = new FriendAddListResponse { success = true };
                rep.ps.AddRange(me.FriendRequests.Select(Store.Peek).Where(f => f != null).Select(f => FriendOf(null, f)));
                return rep;
            }));

            On<RecommendFriendListRequest>(C.C2S_RECOMMEND_FRIEND_LIST_REQUEST, (ctx, req) => Store.Query(all =>
            {
                Player me = Store.Peek(ctx.Pid);
                var rep = new RecommendFriendListResponse { success = true };
                rep.friends.AddRange(all.Where(p => p.Pid != me.Pid && !me.Friends.Contains(p.Pid)).OrderBy(p => Math.Abs(p.Level - me.Level)).Take(10).Select(p => FriendOf(null, p)));
                return rep;
            }));

            On<AddFriendRequest>(C.C2S_ADD_FRIEND_REQURST, (ctx, req) =>
            {
                Player me = Store.Peek(ctx.Pid), other = Store.Peek(req.id);
                if (other == null || other.Pid == me.Pid) throw new Refused(Err.NotExist);
                bool added = Store.Query(_ =>
                {
                    if (me.Friends.Contains(other.Pid) || other.FriendRequests.Contains(me.Pid) || me.Friends.Count >= MaxFriends) return false;
                    other.FriendRequests.Add(me.Pid);
                    return true;
                });
                if (!added) throw new Refused(Err.Claimed);
                Store.Update(other.Pid, p => 0);
                Push(other.Pid, C.S2CFRIENDADDREQUESTNOTIFY, new FriendAddRequestNotify { success = true, friend = Store.Query(_ => FriendOf(null, me)) });
                return new AddFriendResponse { success = true, id = req.id };
            });

            On<ProcessFriendAddRequest>(C.C2S_PROCESS_FRIEND_ADD_REQUEST, (ctx, req) =>
            {
                if (!Befriend(ctx.Pid, req.id, req.pass)) throw new Refused(Err.NotExist);
                return new ProcessFriendAddResponse { success = true, id = req.id, pass = req.pass };
            });

            On<ProcessAllFriendAddRequest>(C.C2S_PROCESS_ALL_FRIEND_ADD_REQUEST, (ctx, req) =>
            {
                var rep = new ProcessAllFriendAddResponse { success = true };
                foreach (string id in Store.Query(_ => Store.Peek(ctx.Pid).FriendRequests.ToList()))
                    if (Befriend(ctx.Pid, id, true)) rep.fs.Add(id);
                return rep;
            });

            On<DelFriendRequest>(C.C2S_DEL_FRIEND_REQUEST, (ctx, req) =>
            {
                Player me = Store.Peek(ctx.Pid), other = Store.Peek(req.id);
                if (other == null || !Store.Query(_ => me.Friends.Contains(other.Pid))) throw new Refused(Err.NotExist);
                Store.Update(me.Pid, p => p.Friends.Remove(other.Pid));
                Store.Update(other.Pid, p => p.Friends.Remove(me.Pid));
                Push(other.Pid, C.S2CDELFRIENDNOTIFY, new DelFriendResponse { success = true, id = me.Pid });
                return new DelFriendResponse { success = true, id = req.id };
            });

            On<GiveOilToFriendRequest>(C.C2S_GIVE_OIL_TO_FRIEND_REQUEST, (ctx, req) =>
            {
                List<string> to = Store.Update(ctx.Pid, p =>
                {
                    List<string> list = req.all ? p.Friends.Where(f => !p.Today().OilGivenTo.Contains(f)).ToList() : new List<string> { req.id };
                    if (list.Count == 0 || list.Any(f => !p.Friends.Contains(f) || p.Today().OilGivenTo.Contains(f))) throw new Refused(Err.Claimed);
                    p.Today().OilGivenTo.AddRange(list);
                    Progress(ctx, p, 13, 0);
                    return list;
                });
                foreach (string f in to)
                {
                    Store.Update(f, p => { if (!p.OilFrom.Contains(ctx.Pid)) p.OilFrom.Add(ctx.Pid); });
                    Push(f, C.S2CGIVEOILNOTIFY, new GiveOilNotify { success = true, pid = ctx.Pid });
                }
                return new GiveOilToFriendResponse { success = true, all = req.all, id = req.id };
            });

            On<GetOilFromFriendRequest>(C.C2S_GET_OIL_FROM_FRIEND_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                List<string> from = req.all ? p.OilFrom.ToList() : p.OilFrom.Where(x => x == req.id).ToList();
                DayState d = p.Today();
                from = from.Take(MaxOilTimes - d.OilReceived).ToList();
                if (from.Count == 0) throw new Refused(Err.NoTimesToday);
                foreach (string f in from) p.OilFrom.Remove(f);
                d.OilReceived += from.Count;
                p.Add(Res.Oil, OilGift * from.Count);
                return new GetOilFromFriendResponse { success = true, all = req.all, id = req.id, oilRemain = (int)p.Get(Res.Oil), oilTimes = d.OilReceived, maxOilTimes = MaxOilTimes };
            }));

            On<GetRankingListRequest>(C.C2SGETRANKINGLISTREQUEST, (ctx, req) => Store.Query(all =>
            {
                // 1 fight power, 2 tower best wave, 3 arena score, 4 unlock score, 5 weekly score.
                Func<Player, long> score = p => req.type == 2 ? p.ResistMaxWave : req.type == 3 ? p.GrabFlagScore : req.type == 5 ? p.WeekScore : req.type == 4 ? p.Units.Count : p.Power();
                // The arena's board goes by the arena's own rank (accounts never in the arena last).
                List<Player> order = (req.type == 3 ? all.OrderBy(p => p.ArenaRank == 0 ? int.MaxValue : p.ArenaRank) : all.OrderByDescending(score)).ThenBy(p => p.Pid).ToList();
                var rep = new GetRankingListResponse { success = true, type = req.type, myRank = order.FindIndex(p => p.Pid == ctx.Pid) + 1 };
                rep.rankInfos.AddRange(order.Take(50).Select((p, i) => new RankInfo { pid = p.Pid, name = p.Name, icon = p.Icon, level = p.Level, power = p.Power(), rank = i + 1, score = (int)score(p), legionName = string.Empty }));
                // The arena board shows ten rows: below the accounts, computer opponents of the player levels (PlayerLevelTable) with no score.
                List<Row> levels = Tables.Rows("PlayerLevelTable");
                for (int i = rep.rankInfos.Count; req.type == 3 && i < 10 && levels.Count > 0; i++)
                    rep.rankInfos.Add(new RankInfo { pid = "npc" + (i + 1), name = "NPC" + (i + 1), icon = Settings.NewPlayer().Icon, level = levels[(10 - i - 1) % levels.Count].I("level"), rank = i + 1, legionName = string.Empty });
                return rep;
            }));
        }

        /// <summary>Answers a friend request from `from` to `me` (accept or refuse); false when there was none.</summary>
        static bool Befriend(string me, string from, bool pass)
        {
            bool had = Store.Update(me, p =>
            {
                if (!p.FriendRequests.Remove(from)) return false;
                if (pass && Store.Peek(from) != null && !p.Friends.Contains(from)) p.Friends.Add(from);
                return true;
            });
            if (!had || !pass || Store.Peek(from) == null) return had;
            Store.Update(from, p => { if (!p.Friends.Contains(me)) p.Friends.Add(me); });
            Push(from, C.S2CNEWFRIENDNOTIFY, new NewFriendNotify { success = true, friend = Store.Query(_ => FriendOf(Store.Peek(from), Store.Peek(me))) });
            return true;
        }
    }
}
