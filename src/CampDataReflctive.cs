/*
 * Notice payload that CampData reuses for every unit response: CMD names the command, and the
 * other fields carry whatever unit id, tid, fight count or response object that command set.
 */
using CSProtoData;
using LitJson;

//用于传递数据给其他类
public class CampDataReflctive : IMessageReflectiveParaInterface
{
    private int cmd;
    private bool isShow;//增加数据用于处理升级重建界面显示的问题
    public UnlockUnitResponse unlockUnitResponse;
    public BuildUnitSpdUpResponse buildUnitSpdUpResponse;
    public ReclaimUnitResponse reclaimUnitResponse;

    public string id;

    /// <summary>
    /// Server id of the unit as a string, while UnitTid holds the numeric tid.
    /// </summary>
    public string UnitId;
    private int unitTid;
    private int fightCount;
    public CampDataReflctive()
    {
    }

    public int CMD
    {
        get { return cmd; }
        set { cmd = value; }
    }

    public bool IsShow
    {
        get { return isShow; }
        set { isShow = value; }
    }

    public int UnitTid
    {
        get { return unitTid; }
        set { unitTid = value; }
    }

    public int FightCount
    {
        get { return fightCount; }
        set { fightCount = value; }
    }
}

//二级解锁所需信息

public class ArmyResearchItem
{
    public int tid;

    public string name;
    public int item_id;
    public int item_cnt;
}
