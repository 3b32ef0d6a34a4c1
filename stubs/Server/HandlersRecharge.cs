// Stand-in for the game server's recharge screen data (settings.json "recharge"): the month card and the first-pay gift
// as a player who has never paid sees them. Real-money orders are outside: the stand-in takes no receipt (HandlersExtras),
// so no card runs and no first-pay gift is claimable.
using System.Linq;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;

    static partial class GameServer
    {
        static void InstallRecharge()
        {
            On<RechargeAllRequest>(C.C2S_RECHARGE_ALL_REQUEST, (ctx, req) =>
            {
                var rep = new RechargeAllResponse { success = true };
                foreach (Settings.Activity a in Settings.Current.recharge)
                {
                    var d = new RechargeTagDetail { tag = a.tag, type = a.type };
                    d.activities.AddRange(a.items.Select(i => new CSProtoData.ActivityInfo
                    {
                        id = i.id, title = i.title, product_id = i.product, reward = Grant(new Player(), i.reward),
                    }));
                    rep.details.Add(d);
                }
                return rep;
            });
        }
    }
}
