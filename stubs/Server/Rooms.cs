// Stand-in for the game server's PVP hall: rooms of type 2 (beach head, 3 places) and 3 (1v1
// multi-flag, 2 places) by difficulty, with password, owner, kick, invitations, and the start of
// the battle (Battle.cs). Rooms live in memory only. Not the real server.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;

    sealed class Room
    {
        public string Id, Password;
        public int Type, Diff;
        /// <summary>Members in order; the first is the owner.</summary>
        public List<string> Pids = new List<string>();
        public HashSet<string> Invited = new HashSet<string>();

        public int Places { get { return Type == 2 ? 3 : 2; } }
    }

    static partial class GameServer
    {
        static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        static int roomNo;

        static MemberInfo Member(string pid, Room r)
        {
            Player p = Store.Peek(pid) ?? new Player { Pid = pid };
            return new MemberInfo { pid = pid, name = p.Name, icon = p.Icon, level = p.Level, vip = p.Vip, power = p.Power(), owner = r != null && r.Pids.FirstOrDefault() == pid, invited = r != null && r.Invited.Contains(pid) };
        }

        static RoomInfo RoomOf(Room r)
        {
            // The hall checks a typed password against the room's own (PVPCenterUI.SetPwdEnterRoom), so it is sent.
            return new RoomInfo { roomId = r.Id, type = r.Type, diff = r.Diff, password = r.Password ?? string.Empty, members = r.Pids.Select(pid => Member(pid, r)).ToList() };
        }

        static Room RoomWith(string pid)
        {
            return rooms.Values.FirstOrDefault(r => r.Pids.Contains(pid));
        }

        /// <summary>Tells the other members of a room that a member came (op 1), went (2) or became owner (3).</summary>
        static void Tell(Room r, string about, int op, string except)
        {
            var n = new RoomMemberChangeNotify { success = true, op = op, member = Member(about, r) };
            foreach (string pid in r.Pids.Concat(op == 2 ? new[] { about } : new string[0]).Distinct().Where(p => p != except))
                Push(pid, C.S2C_ROOM_MEMBER_CHANGE_NOTIFY, n);
        }

        static void Leave(Room r, string pid, string by)
        {
            Tell(r, pid, 2, by);
            r.Pids.Remove(pid);
            if (r.Pids.Count == 0) rooms.Remove(r.Id);
        }

        static object Enter(Ctx ctx, Room r, string password)
        {
            if (RoomWith(ctx.Pid) != null) throw new Refused(Err.InRoom);
            if (!string.IsNullOrEmpty(r.Password) && r.Password != password && !r.Invited.Contains(ctx.Pid)) throw new Refused(Err.BadPassword);
            if (r.Pids.Count >= r.Places) throw new Refused(Err.RoomFull);
            r.Pids.Add(ctx.Pid);
            r.Invited.Remove(ctx.Pid);
            Tell(r, ctx.Pid, 1, ctx.Pid);
            return RoomOf(r);
        }

        static Room OwnRoom(string pid)
        {
            Room r = RoomWith(pid);
            if (r == null || r.Pids[0] != pid) throw new Refused(Err.NotExist);
            return r;
        }

        static void InstallRooms()
        {
            On<HallInfoRequest>(C.C2S_HALL_INFO_REQUEST, (ctx, req) =>
            {
                lock (rooms)
                {
                    var rep = new HallInfoResponse { success = true };
                    // Type 0 (what the hall asks for) lists every room; the hall filters by mode itself.
                    rep.rooms.AddRange(rooms.Values.Where(r => req.type == 0 || r.Type == req.type && r.Diff == req.diff).Select(RoomOf));
                    return rep;
                }
            });

            On<CreateRoomRequest>(C.C2S_CREATE_ROOM_REQUEST, (ctx, req) =>
            {
                if (req.type != 2 && req.type != 3) throw new Refused(Err.NotExist);
                lock (rooms)
                {
                    if (RoomWith(ctx.Pid) != null) throw new Refused(Err.InRoom);
                    var r = new Room { Id = (++roomNo).ToString(), Type = req.type, Diff = req.diff };
                    r.Pids.Add(ctx.Pid);
                    rooms[r.Id] = r;
                    return new CreateRoomResponse { success = true, roomId = r.Id, type = r.Type, diff = r.Diff };
                }
            });

            On<SetRoomPasswordRequest>(C.C2S_ROOM_PASSWORD_REQUEST, (ctx, req) =>
            {
                lock (rooms) OwnRoom(ctx.Pid).Password = req.password;
                return new SetRoomPasswordResponse { success = true, password = req.password };
            });

            On<EnterRoomRequest>(C.C2S_ENTER_ROOM_REQUEST, (ctx, req) =>
            {
                lock (rooms)
                {
                    Room r;
                    if (req.roomId == null || !rooms.TryGetValue(req.roomId, out r)) throw new Refused(Err.NotExist);
                    return new EnterRoomResponse { success = true, room = (RoomInfo)Enter(ctx, r, req.password) };
                }
            });

            On<QuickEnterRoomRequest>(C.C2S_QUICK_ENTER_ROOM_REQUEST, (ctx, req) =>
            {
                lock (rooms)
                {
                    // The client sends mode 3 (1v1 multi-flag) as 1.
                    int type = req.type == 1 ? 3 : req.type;
                    Room r = rooms.Values.FirstOrDefault(x => x.Type == type && x.Diff == req.diff && string.IsNullOrEmpty(x.Password) && x.Pids.Count < x.Places);
                    if (r == null) throw new Refused(Err.NotExist);
                    return new QuickEnterRoomResponse { success = true, room = (RoomInfo)Enter(ctx, r, null) };
                }
            });

            On<ExitRoomRequest>(C.C2S_EXIT_ROOM_REQUEST, (ctx, req) =>
            {
                lock (rooms)
                {
                    Room r = RoomWith(ctx.Pid);
                    if (r == null) throw new Refused(Err.NotExist);
                    Leave(r, ctx.Pid, ctx.Pid);
                    return new ExitRoomResponse { success = true, roomId = r.Id };
                }
            });

            On<KickOutRoomRequest>(C.C2S_KICK_OUT_ROOM_REQUEST, (ctx, req) =>
            {
                lock (rooms)
                {
                    Room r = OwnRoom(ctx.Pid);
                    if (req.pid == ctx.Pid || !r.Pids.Contains(req.pid)) throw new Refused(Err.NotExist);
                    Leave(r, req.pid, ctx.Pid);
                    return new KickOutRoomResponse { success = true, pid = req.pid };
                }
            });

            On<ChangeRoomOwnerRequest>(C.C2S_CHANGE_ROOM_OWNER_REQUEST, (ctx, req) =>
            {
                lock (rooms)
                {
                    Room r = OwnRoom(ctx.Pid);
                    int i = r.Pids.IndexOf(req.pid);
                    if (i <= 0) throw new Refused(Err.NotExist);
                    r.Pids[i] = ctx.Pid;
                    r.Pids[0] = req.pid;
                    Tell(r, req.pid, 3, null);
                    return new ChangeRoomOwnerResponse { success = true, pid = req.pid };
                }
            });

            On<InviteMemberRequest>(C.C2S_INVITE_MEMBER_REQUEST, (ctx, req) =>
            {
                lock (rooms)
                {
                    Room r = RoomWith(ctx.Pid);
                    if (r == null || !Online(req.pid) || RoomWith(req.pid) != null) throw new Refused(Err.NoTarget);
                    r.Invited.Add(req.pid);
                    Push(req.pid, C.S2C_INVITE_MEMBER_NOTIFY, new InviteMemberNotify { roomId = r.Id, type = r.Type, diff = r.Diff, member = Member(ctx.Pid, r) });
                    return new InviteMemberResponse { success = true, pid = req.pid };
                }
            });

            On<ReplyInvitationRequest>(C.C2S_REPLY_INVITATION_REQUEST, (ctx, req) =>
            {
                // op 1 accepts (enters the room), anything else declines.
                lock (rooms)
                {
                    Room r;
                    if (req.roomId == null || !rooms.TryGetValue(req.roomId, out r) || !r.Invited.Contains(ctx.Pid)) throw new Refused(Err.NotExist);
                    if (req.op != 1)
                    {
                        r.Invited.Remove(ctx.Pid);
                        return new ReplyInvitationResponse { success = true };
                    }
                    return new ReplyInvitationResponse { success = true, room = (RoomInfo)Enter(ctx, r, null) };
                }
            });

            On<CheckMyRoomInfoRequest>(C.C2S_CHECK_MYROOM_INFO_REQUEST, (ctx, req) =>
            {
                lock (rooms)
                {
                    Room r = RoomWith(ctx.Pid);
                    return new CheckMyRoomInfoResponse { success = true, room = r == null ? null : RoomOf(r) };
                }
            });

            On<RecommendationListRequest>(C.C2S_RECOMMENDATION_LIST_REQUEST, (ctx, req) =>
            {
                // type 0 anyone online, 1 friends, 2 guild members; never players already in a room.
                List<string> pids;
                lock (mains) pids = mains.Keys.Where(p => p != ctx.Pid).ToList();
                Player me = Store.Peek(ctx.Pid);
                if (req.type == 1) pids = pids.Where(me.Friends.Contains).ToList();
                if (req.type == 2) pids = Guilds(all => { Guild g = GuildOf(ctx.Pid); return g == null ? new List<string>() : pids.Where(g.Members.ContainsKey).ToList(); });
                var rep = new RecommendationListResponse { success = true, type = req.type };
                lock (rooms) rep.members.AddRange(pids.Where(p => RoomWith(p) == null).Take(20).Select(p => Member(p, null)));
                return rep;
            });

            On<MultiPlayerBattleRequest>(C.C2S_MULTI_PLAYER_BATTLE_REQUEST, (ctx, req) =>
            {
                Room r;
                lock (rooms)
                {
                    r = OwnRoom(ctx.Pid);
                    if (r.Pids.Count < 2) throw new Refused(Err.NotExist);
                    rooms.Remove(r.Id);
                }
                // Room type 2 is the beach head, type 3 a 1v1 on flags.
                Battle.Start(r.Type == 2 ? 2 : 0, r.Diff, r.Pids, r.Type);
                return null;
            });
        }

        /// <summary>A player going offline leaves the room he is in.</summary>
        static void LeaveRooms(string pid)
        {
            lock (rooms)
            {
                Room r = RoomWith(pid);
                if (r != null) Leave(r, pid, pid);
            }
        }
    }
}
