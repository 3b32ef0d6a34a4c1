// Stand-in for the game server's army: the unit list with stats from NatureTable, unit level-up,
// promotion, equipment, unlocking, reclaiming, resting (refilling a unit), teams and skills.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;

    static class Army
    {
        public static Row Nature(int tid)
        {
            return Tables.Find("NatureTable", "id", tid) ?? new Row();
        }

        static Row JinJie(int tid, int claz)
        {
            return Tables.Rows("UnitJinJieTable").FirstOrDefault(r => r.I("unitId") == tid && r.I("claz") == claz);
        }

        public static int PowerOf(UnitState u)
        {
            return Nature(u.Tid).I("fightValue") * u.Level * (10 + u.Claz) / 10;
        }

        /// <summary>Equipment slots of a unit type in equipment id order (slot n is index n-1).</summary>
        public static List<int> EquipIds(int tid)
        {
            return Nature(tid).List("equipIds").OrderBy(x => x).ToList();
        }

        /// <summary>The unit as the client reads it: table stats grown by level and promotion class.</summary>
        public static UnitInfo Info(UnitState u)
        {
            Row n = Nature(u.Tid);
            List<int> b = n.List("baseAtkDfsHp"), g = n.List("growAtkDfsHp");
            Func<List<int>, int, int> at = (l, i) => i < l.Count ? l[i] : 0;
            int att = at(b, 0) + at(g, 0) * (u.Level - 1), def = at(b, 1) + at(g, 1) * (u.Level - 1), hp = at(b, 2) + at(g, 2) * (u.Level - 1);
            for (int c = 1; c <= u.Claz; c++)
            {
                Row j = JinJie(u.Tid, c);
                if (j == null) continue;
                att += j.I("atk");
                def += j.I("dfs");
                hp += j.I("hp");
            }
            var info = new UnitInfo
            {
                id = u.Id, tid = u.Tid, level = u.Level, exp = u.Exp, claz = u.Claz, number = u.Number, exist = 1,
                name = n.S("name"), desc = n.S("desc"), type = n.I("armyType"), nation = n.I("country"), star = n.I("star"), rank = n.I("star"),
                att = att, defence = def, hp = hp, crit = n.F("crit"), crit_hurt = n.F("critHurt"), hurt_add = n.F("hurtUp"), hurt_sub = n.F("hurtLose"),
                armor = n.I("armourType"), cd = n.I("reloadTime"), distance = n.F("attackDistance"), r = n.F("hurtRadius"), off = n.F("attackOffset"),
                rev = n.I("turretSpeed"), rev_body = n.I("turningSpeed"), speed = n.F("movingSpeed"), mob = n.I("mobility"),
                hp_add = n.F("hpAdd"), att_add = n.F("atkAdd"), def_add = n.F("dfsAdd"), att_growth = at(g, 0), defence_growth = at(g, 1), hp_growth = at(g, 2),
                type_detail = n.I("detailType"), count = n.I("count"), power = PowerOf(u), bullet_count = 1, hurt_multiple = 1,
                preparing = u.RestEnd > Clock.NowMs, prepareEndTime = u.RestEnd,
            };
            foreach (int e in EquipIds(u.Tid))
            {
                int lv;
                u.Equips.TryGetValue(e, out lv);
                info.equips.Add(new EquipInfo { equipId = e, id = u.Id + "_" + e, level = Math.Max(lv, 1) });
            }
            return info;
        }
    }

    static partial class GameServer
    {
        static List<TeamState> Teams(Player p, int type)
        {
            return type == 2 ? p.Teams10 : p.Teams5;
        }

        static TeamInfo TeamOf(TeamState t)
        {
            var info = new TeamInfo { id = t.Id, selected = t.Selected };
            info.bps.AddRange(t.Slots);
            return info;
        }

        /// <summary>Item counts after a change, as the client's UpdateItemTyID reads them.</summary>
        static List<RewardItem> Counts(Player p, IEnumerable<int> ids)
        {
            return ids.Distinct().Select(id => new RewardItem { id = id, count = p.ItemCount(id) }).ToList();
        }

        static void InstallArmy()
        {
            On<UnitListRequest>(C.C2SCAMPREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new UnitListResponse { success = true };
                rep.units.AddRange(p.Units.Select(Army.Info));
                return rep;
            }));

            On<LevelupUnitRequest>(C.C2SLEVELUPUNITREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // type 1 pays gold, type 2 diamonds (ArmyLevelUpTable row of the current level).
                UnitState u = p.Unit(req.id);
                Row row = Tables.Find("ArmyLevelUpTable", "level", u.Level);
                if (row == null || Tables.Find("ArmyLevelUpTable", "level", u.Level + 1) == null) throw new Refused(Err.NotExist);
                if (u.Level >= p.Level) throw new Refused(Err.LowLevel);
                if (req.type == 2) p.Pay(Res.Diamond, row.I("diamond"));
                else p.Pay(Res.Gold, row.I("gold"));
                u.Level++;
                u.Exp = 0;
                return new LevelupUnitResponse { success = true, id = u.Id, unitInfo = Army.Info(u), gold = (int)p.Get(Res.Gold), diamond = (int)p.Get(Res.Diamond) };
            }));

            On<ClazupUnitRequest>(C.C2SCLAZUPREQUEST, (ctx, req) => ctx.Change(p =>
            {
                UnitState u = p.Unit(req.id);
                Row row = Tables.Rows("UnitJinJieTable").FirstOrDefault(r => r.I("unitId") == u.Tid && r.I("claz") == u.Claz + 1);
                if (row == null) throw new Refused(Err.NotExist);
                if (p.Get(Res.Gold) < row.I("gold")) throw new Refused(Err.NoRes);
                p.TakeItem(row.I("itemId"), row.I("itemCount"));
                p.Pay(Res.Gold, row.I("gold"));
                u.Claz++;
                return new ClazupUnitResponse { success = true, unitInfo = Army.Info(u), gold = (int)p.Get(Res.Gold), itemId = row.I("itemId"), count = p.ItemCount(row.I("itemId")) };
            }));

            On<LevelupEquipRequest>(C.C2SEQUIPMENTLEVELREQUEST, (ctx, req) => ctx.Change(p =>
            {
                UnitState u = p.Unit(req.unitid);
                List<int> slots = Army.EquipIds(u.Tid);
                int equip = slots.FirstOrDefault(e => u.Id + "_" + e == req.id);
                if (equip == 0) throw new Refused(Err.NotExist);
                Row n = Army.Nature(u.Tid);
                int slot = slots.IndexOf(equip) + 1, resType = n.I("armyType") == 1 ? Res.Supply : Res.Iron, done = 0;
                var used = new List<int>();
                do
                {
                    int lv;
                    u.Equips.TryGetValue(equip, out lv);
                    lv = Math.Max(lv, 1);
                    Row cost = Tables.Rows("PeiJianLevelUpExpendTable").FirstOrDefault(r => r.I("armyType") == n.I("armyType") && r.I("star") == n.I("star") && r.I("level") == lv);
                    if (lv >= u.Level || cost == null)
                    {
                        if (done == 0) throw new Refused(cost == null ? Err.NotExist : Err.LowLevel);
                        break;
                    }
                    List<int> items = cost.List("items" + slot), counts = cost.List("counts" + slot);
                    int price = resType == Res.Supply ? cost.I("supply") : cost.I("iron");
                    bool afford = p.Get(resType) >= price && items.Select((id, i) => p.ItemCount(id) >= (i < counts.Count ? counts[i] : 0)).All(x => x);
                    if (!afford)
                    {
                        if (done == 0)
                        {
                            p.Pay(resType, price);
                            for (int i = 0; i < items.Count; i++) p.TakeItem(items[i], i < counts.Count ? counts[i] : 0);
                        }
                        break;
                    }
                    p.Pay(resType, price);
                    for (int i = 0; i < items.Count; i++) p.TakeItem(items[i], i < counts.Count ? counts[i] : 0);
                    used.AddRange(items);
                    u.Equips[equip] = lv + 1;
                    done++;
                }
                while (req.multy);
                return new LevelupEquipResponse
                {
                    success = true, unitInfo = Army.Info(u), gold = (int)p.Get(Res.Gold), iron = (int)p.Get(Res.Iron), supply = (int)p.Get(Res.Supply),
                    diamond = (int)p.Get(Res.Diamond), items = Counts(p, used),
                };
            }));

            On<UnlockUnitRequest>(C.C2SUNLOCKUNITREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // A unit type is unlocked with the item and count of its UnitResearchTable row (what the client checks).
                Row row = Tables.Find("UnitResearchTable", "unitId", req.unitId);
                if (row == null || Tables.Find("NatureTable", "id", req.unitId) == null) throw new Refused(Err.NotExist);
                if (p.Units.Any(x => x.Tid == req.unitId)) throw new Refused(Err.Claimed);
                int item = row.I("itemId");
                p.TakeItem(item, row.I("itemCount"));
                var u = new UnitState { Id = p.NewId("u"), Tid = req.unitId };
                p.Units.Add(u);
                return new UnlockUnitResponse { success = true, unitId = req.unitId, unitInfo = Army.Info(u), itemId = item, itemCnt = p.ItemCount(item) };
            }));

            On<ReclaimUnitRequest>(C.C2S_RECLAIM_UNIT_REQUEST, (ctx, req) => ctx.Change(p =>
            {
                // Back to level 1, parts too, for the DataTable price; what RestitutionAnchor previews (Table.GetRestitutionItem)
                // comes back: the refundGold of level - 1 (DataTable 22 % by star), each raised part's refundRes and the items
                // of the row's next slot, each times DataTable 27 % (floored, shown and given only above 1).
                UnitState u = p.Unit(req.id);
                if (u.Level <= 1) throw new Refused(Err.NotExist);
                p.Pay(Res.Diamond, Price(24, 1, 50));
                Row n = Army.Nature(u.Tid), lvRow = Tables.Find("ArmyLevelUpTable", "level", u.Level - 1);
                var refund = new List<KeyValuePair<int, int>>();
                int equipRes = 0;
                List<int> slots = Army.EquipIds(u.Tid);
                foreach (var e in u.Equips.Where(x => x.Value > 1))
                {
                    Row r = Tables.Rows("PeiJianLevelUpExpendTable").FirstOrDefault(x => x.I("armyType") == n.I("armyType") && x.I("star") == n.I("star") && x.I("level") == e.Value - 1);
                    if (r == null) continue;
                    equipRes += r.I("refundRes");
                    List<int> ids = r.List("refundItems" + (slots.IndexOf(e.Key) + 2)), counts = r.List("refundCounts" + (slots.IndexOf(e.Key) + 2));
                    for (int i = 0; i < ids.Count; i++) refund.Add(new KeyValuePair<int, int>(ids[i], counts[i]));
                }
                refund.Add(new KeyValuePair<int, int>(n.I("armyType") == 1 ? 41990001 : 41990002, equipRes));
                refund.Add(new KeyValuePair<int, int>(41990004, lvRow == null ? 0 : (int)Math.Floor(lvRow.I("refundGold") * (Price(22, n.I("star"), 100) / 100.0f))));
                float coff = Price(27, 1, 80) / 100.0f;
                var back = new Settings.Reward();
                foreach (var r in refund.Where(x => x.Value * coff > 1))
                {
                    int c = (int)Math.Floor(r.Value * coff), res = r.Key == 41990001 ? Res.Supply : r.Key == 41990002 ? Res.Iron : r.Key == 41990004 ? Res.Gold : 0;
                    if (res > 0) back.Res[res] = (back.Res.ContainsKey(res) ? back.Res[res] : 0) + c;
                    else back.Items[r.Key] = (back.Items.ContainsKey(r.Key) ? back.Items[r.Key] : 0) + c;
                }
                u.Level = 1;
                u.Exp = 0;
                u.Equips.Clear();
                return new ReclaimUnitResponse { success = true, unitInfo = Army.Info(u), rewardInfo = Grant(p, back), diamond = (int)p.Get(Res.Diamond) };
            }));

            On<BuildUnitRequest>(C.C2SCAMPUNITTINGREQUST, (ctx, req) => ctx.Change(p =>
            {
                // Resting refills the unit (number 99) after buildTime per 9 missing, paid with NatureTable buildRes per 9 missing,
                // less the unitRes share of the research for the unit's detail type (as UnitInfoItemUI shows it).
                UnitState u = p.Unit(req.id);
                if (u.RestEnd > Clock.NowMs) throw new Refused(Err.Resting);
                if (u.Number >= 99) throw new Refused(Err.NotExist);
                Row n = Army.Nature(u.Tid);
                List<int> res = n.List("buildRes"), counts = n.List("buildResCount");
                Row sci = Tables.Rows("ScienceCenTable").FirstOrDefault(r => r.List("unitResType").FirstOrDefault(-1) == n.I("detailType"));
                Row lv = sci == null ? null : ScienceRow(sci.I("id"), (p.Sciences.FirstOrDefault(x => x.Tid == sci.I("id")) ?? new ScienceState()).Level);
                Func<int, int> cost = i => (int)Math.Ceiling((99 - u.Number) / 9 * (i < counts.Count ? counts[i] : 0) * (1 - (lv == null ? 0 : lv.F("unitRes"))));
                for (int i = 0; i < res.Count; i++)
                    if (p.Get(res[i]) < cost(i)) throw new Refused(Res.Shortage(res[i]));
                for (int i = 0; i < res.Count; i++) p.Pay(res[i], cost(i));
                u.RestEnd = Clock.NowMs + (99 - u.Number) / 9 * (long)n.I("buildTime") * 1000;
                return new BuildUnitResponse
                {
                    success = true, id = u.Id, endTime = u.RestEnd, number = u.Number,
                    gold = (int)p.Get(Res.Gold), iron = (int)p.Get(Res.Iron), supply = (int)p.Get(Res.Supply),
                };
            }));

            On<BuildUnitSpdUpRequest>(C.C2SCAMPUNITSPDUPREQUEST, (ctx, req) => ctx.Change(p =>
            {
                UnitState u = p.Unit(req.unitId);
                if (u.RestEnd <= Clock.NowMs) throw new Refused(Err.NotExist);
                int diamond = SpeedUp(p, req.itemId, req.itemCnt, ref u.RestEnd);
                return new BuildUnitSpdUpResponse { success = true, unitId = u.Id, endTime = u.RestEnd, itemId = req.itemId, itemCnt = p.ItemCount(req.itemId), diamond = diamond };
            }));

            On<TeamRequest>(C.C2STEAMREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new TeamResponse { success = true };
                rep.teams5.AddRange(p.Teams5.Select(TeamOf));
                rep.teams10.AddRange(p.Teams10.Select(TeamOf));
                return rep;
            }));

            On<TeamSettingRequest>(C.C2STEAMSETTINGREQUEST, (ctx, req) => ctx.Change(p =>
            {
                TeamState t = req.team == null ? null : Teams(p, req.type).FirstOrDefault(x => x.Id == req.team.id);
                if (t == null) throw new Refused(Err.NotExist);
                if (req.team.bps.Any(id => !string.IsNullOrEmpty(id) && p.Units.All(u => u.Id != id))) throw new Refused(Err.NotExist);
                t.Slots = req.team.bps.ToList();
                return new TeamSettingResponse { success = true };
            }));

            On<SetCurrentTeamRequest>(C.C2SSETCURRENTTEAMREQUEST, (ctx, req) => ctx.Change(p =>
            {
                List<TeamState> teams = Teams(p, req.type == 1 ? 1 : 2);
                if (teams.All(t => t.Id != req.tid)) throw new Refused(Err.NotExist);
                foreach (TeamState t in teams) t.Selected = t.Id == req.tid;
                return new SetCurrentTeamResponse { success = true, tid = req.tid, type = req.type };
            }));

            On<GetTeamInfoRequest>(C.C2SGETTEAMINFOREQUEST, (ctx, req) =>
            {
                Player other = Store.Peek(req.pid);
                if (other == null) throw new Refused(Err.NotExist);
                return Store.Update(other.Pid, p =>
                {
                    var rep = new GetTeamInfoResponse { success = true };
                    TeamState t = p.Teams5.FirstOrDefault(x => x.Selected) ?? p.Teams5.FirstOrDefault();
                    if (t != null)
                        foreach (string id in t.Slots)
                        {
                            UnitState u = p.Units.FirstOrDefault(x => x.Id == id);
                            rep.team.Add(new TeamPlaceInfo { unitInfo = u == null ? null : Army.Info(u) });
                        }
                    return rep;
                });
            });

            On<SkillsInfoRequest>(C.C2SSKILLSINFOREQUEST, (ctx, req) => ctx.Read(p =>
            {
                var rep = new SkillsInfoResponse { success = true };
                rep.skills.AddRange(p.Skills.Select(s => new SkillInfo { sid = s.Sid, lv = s.Lv, carry = s.Carry }));
                return rep;
            }));

            On<SkillLevelUpRequest>(C.C2SSKILLUPGREQUEST, (ctx, req) => ctx.Change(p =>
            {
                // Learning or raising a skill costs the SkillTable row of the level reached.
                SkillState s = p.Skills.FirstOrDefault(x => x.Sid == req.sid);
                int lv = s == null ? 1 : s.Lv + 1;
                Row row = Tables.Rows("SkillTable").FirstOrDefault(r => r.I("skillId") == req.sid && r.I("level") == lv);
                if (row == null) throw new Refused(Err.NotExist);
                if (p.Level < row.I("needPlayerLevel")) throw new Refused(Err.LowLevel);
                List<int> items = row.List("items"), counts = row.List("itemCounts"), res = row.List("res"), resCounts = row.List("resCounts");
                for (int i = 0; i < res.Count; i++)
                    if (p.Get(res[i]) < (i < resCounts.Count ? resCounts[i] : 0)) throw new Refused(Res.Shortage(res[i]));
                for (int i = 0; i < items.Count; i++)
                    if (p.ItemCount(items[i]) < (i < counts.Count ? counts[i] : 0)) throw new Refused(Err.TooFew);
                for (int i = 0; i < res.Count; i++) p.Pay(res[i], i < resCounts.Count ? resCounts[i] : 0);
                for (int i = 0; i < items.Count; i++) p.TakeItem(items[i], i < counts.Count ? counts[i] : 0);
                if (s == null) p.Skills.Add(s = new SkillState { Sid = req.sid });
                s.Lv = lv;
                var rep = new SkillLevelUpResponse { success = true, sid = s.Sid, lv = s.Lv, items = Counts(p, items) };
                rep.ress.Add(new ResInfo { type = Res.Gold, count = (int)p.Get(Res.Gold) });
                return rep;
            }));

            On<CarrySkillRequest>(C.C2SSKILLCARRYREQUEST, (ctx, req) => ctx.Change(p =>
            {
                SkillState s = p.Skills.FirstOrDefault(x => x.Sid == req.sid);
                if (s == null) throw new Refused(Err.NotExist);
                if (req.carry && !s.Carry && p.Skills.Count(x => x.Carry) >= 2) throw new Refused(Err.NotExist);
                s.Carry = req.carry;
                return new CarrySkillResponse { success = true, sid = s.Sid, carry = s.Carry };
            }));
        }

        /// <summary>
        /// Speeds a timer up with items (ItemTable reduceTime "hh:mm:ss" each); any item short is
        /// bought at its diamond price. Returns the diamonds left.
        /// </summary>
        static int SpeedUp(Player p, int itemId, int count, ref long end)
        {
            Row row = ItemRow(itemId);
            TimeSpan cut;
            if (row == null || !TimeSpan.TryParse(row.S("reduceTime"), out cut) || cut <= TimeSpan.Zero) throw new Refused(Err.NoItem);
            count = Math.Max(1, count);
            int have = Math.Min(count, p.ItemCount(itemId));
            p.Pay(Res.Diamond, (long)(count - have) * row.I("price"));
            if (have > 0) p.TakeItem(itemId, have);
            end = Math.Max(Clock.NowMs, end - (long)cut.TotalMilliseconds * count);
            return (int)p.Get(Res.Diamond);
        }
    }
}
