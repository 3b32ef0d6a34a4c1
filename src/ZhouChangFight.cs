/// <summary>
/// Reports the end of a weekly battle ("qiangdian") to the server with the start token. A battle
/// is reported once: a second result for the same token is dropped.
/// </summary>
public class ZhouChangFight
{
    private static ZhouChangFight zhouChangFight;

    private string reportedToken;

    public static ZhouChangFight GetInstance()
    {
        if (zhouChangFight == null)
        {
            zhouChangFight = new ZhouChangFight();
        }
        return zhouChangFight;
    }

    public void FightRes(bool win)
    {
        string token = ZhouChangData.GetInstance().Token;
        if (token != null && token == reportedToken)
        {
            return;
        }
        reportedToken = token;
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendWeekBattleEndRequest(win, ActorManager.GetInstance().GetOnFightArmyServerIDList(),
            ActorManager.GetInstance().GetOnFightArmyDeadList(), token);
    }
}
