/*
 * Declares a notice payload for IMessageReflectiveParaInterface that carries a command number and
 * a reward ID, both starting at zero.
 */
using UnityEngine;
using CSProtoData;
public class DuoQiDataReflctive : IMessageReflectiveParaInterface
{
    private int cmd = 0;
    private int rewardID = 0;
    public int CMD
    {
        get
        {
            return cmd;
        }
        set
        {
            cmd = value;
        }
    }
    public int RewardID
    {
        get
        {
            return rewardID;
        }
        set
        {
            rewardID = value;
        }
    }
}
