/*
 * Data holders for the level code: LevelInfo and SectionInfo are filled from server responses by
 * LevelData, PataInfo holds resist-mode progress, and LevelDataReflctive is the notice payload.
 */
using System.Collections.Generic;

public class LevelInfo
{
    public string FID;
    public int levelID;
    public int starCount;
    public int reserveFightCount;//剩余战斗次数
    public int reserveBuyFightCount;//剩余可以购买次数
    public int gold;        //关卡金币数
    public int exp;         //关卡经验数
    public bool isOpen;
    public string mapResName;//副本图片
    public string mapFighting;//地图编号
    public string mapFileName;//副本文件名
    public int remainResetTime;//副本重置后,重置时间为0时再打需要再次刷新该关卡
}

public class SectionInfo
{
    public int sectionID;
    public string name;
    public int sectionType;
    public bool isOpen;
    /// <summary>
    /// Replaced as a whole by SetFBInfo and by the star-reward handler.
    /// </summary>
    public List<int> obtainDimList;
}

public class PataInfo
{
    //使用掉太阳个数
    public int currBoTime;
    //累积战斗得到的金币
    public int accumulateGouPai;
    //累积战斗得到的补给
    public long accumulateSupply;
    //累积战斗得到的钢材
    public long accumulateIron;
    //当前轮获得的金币
    public int currRoundGouPai;
    //当前轮获得的补给
    public long currRoundSupply;
    //当前轮获得的钢材
    public long currRoundIron;
    //开始爬塔
    public bool startRound;
}

/// <summary>
/// One instance is reused for every notice. Only the sweep handler sets levelInfo and
/// fbWipeResponse, so other notices carry whatever it last left there.
/// </summary>
public class LevelDataReflctive : IMessageReflectiveParaInterface
{
    private int cmd;
    public LevelInfo levelInfo;
    public CSProtoData.FBWipeResponse fbWipeResponse;

    public int CMD
    {
        set
        {
            cmd = value;
        }
        get
        {
            return cmd;
        }
    }

}
