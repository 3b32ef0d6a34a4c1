// J6, the month card (a time-limited purchase): after the recharge-all reply (RechargeData.SetRechargeData, case L1361) the
// card's daily reward is claimable while the card runs and a whole day has passed since the last claim.
using System.IO;
using CSProtoData;
using UnityEngine;
using Xunit;

public class MonthCardTests
{
    const long Now = 1700000000, Day = 86400;

    [Theory]
    [InlineData(30 * Day, 2 * Day, true)]    // running, last claimed two days ago
    [InlineData(30 * Day, 3600, false)]      // claimed an hour ago
    [InlineData(-Day, 2 * Day, false)]       // the card ended yesterday
    public void DailyRewardIsClaimableOncePerDayWhileTheCardRuns(long left, long sinceClaim, bool claimable)
    {
        StandInPlayer.Reset();
        new GameObject("Game", typeof(ProtocolMessage));
        ClockTimerManager.GetInstance().ServerTime = Now;
        var card = new CSProtoData.RechargeTagDetail { tag = 2, type = 2 };
        card.activities.Add(new CSProtoData.ActivityInfo { cardEndTime = (Now + left) * 1000, cardLastRecvTime = (Now - sinceClaim) * 1000 });
        var reply = new RechargeAllResponse { success = true };
        reply.details.Add(card);
        var stream = new MemoryStream();
        ProtoBuf.Serializer.Serialize(stream, reply);
        stream.Position = 0;
        RechargeData.GetInstance().SetRechargeData((int)MessageCmdConstant.S2C_RECHARGE_ALL_RESPONSE, stream);
        Assert.Equal(claimable, RechargeData.GetInstance().ChecekMonthCard());
    }
}
