/*
 * Loads the game's configuration tables from binary files into memory and answers lookups on them.
 * The first GetInstance call builds the single instance. Its constructor first parses a text
 * resource of struct declarations into a list of field types for each table. It then reads each
 * table file and decodes it record by record into static lists of raw byte arrays, one array per
 * field, with a record count kept beside each list. The static query methods scan those lists
 * linearly and decode a column with BitConverter or Encoding.Unicode by its position in the
 * declared struct, so every column index used below must match the field order in the text
 * resource. Display strings go through GetLanguageText, which picks the current language from the
 * translation table, and until GetInstance has run every count is zero and most queries return
 * their not-found defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

/// <summary>
/// 配表相关
/// </summary>
public class Table
{
    //数据表结构缓存字典
    public static Dictionary<string, List<string>> tableDataStructMap = new Dictionary<string, List<string>>();

    /// <summary>
    /// Name of the text asset under Resources that holds the struct declarations. The constructor
    /// sets it to "TableRes" before parsing, and the parser adds one entry per declared struct to
    /// tableDataStructMap, keyed by table name, holding that table's field type names in
    /// declaration order.
    /// </summary>
    public static string fileName;

    //资源表数据
    public static List<List<byte[]>> ResourceTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from the "ResourceTable" file and read by GetResourceTableInfo. Like the other count
    /// fields the constructor loads, it holds the record count from the file header and bounds the
    /// query loops. It starts at 0, so the queries see no rows until the constructor has run.
    /// </summary>
    public static int ResourceTableRecordNumber = 0;

    //兵的每升一级查询表的数据
    public static List<List<byte[]>> PeiJianLevelUpExpendDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "PeiJianLevelUpExpendTable". GetEquipLevelUpInfo and GetRestitutionItem match
    /// its rows on army type, star and claz in columns 0 to 2, then read cost and material columns
    /// from the matching row.
    /// </summary>
    public static int PeiJianLevelUpExpendRecordNumber = 0;

    //资源。所需要能源和能量所对应的数据
    public static List<List<byte[]>> PeiJianLevelUpDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "PeiJianLevelUpTable". Only the id in column 0 and the float growth value in
    /// column 6 are read, by GetEquipUpgradeData and GetEquipValue.
    /// </summary>
    public static int PeiJianLevelUpRecondNumber = 0;

    //兵种数据
    public static List<List<byte[]>> NatureTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "NatureTable", keyed by unit id in column 0. Column 6 holds base stats and
    /// column 28 holds growth values, both as text lists, and several queries including the stat
    /// formula in GetLevelInfo(unitID, unitLevel, stars) read them.
    /// </summary>
    public static int NatureTableDataRecordNumber = 0;

    //玩家等级数据
    public static List<List<byte[]>> PlayerLevelTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "PlayerLevelTable". GetPlayerLevelData reads level from column 0 and experience
    /// from column 1, and relies on the rows being in ascending level order.
    /// </summary>
    public static int PlayerLevelTableDataRecordNumber = 0;

    //关卡数据数据
    public static List<List<byte[]>> LevelTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "LevelTable". GetLevelInfo(ID, ...), GetLevelList and GetChapterID read it, and
    /// GetChapterID also depends on the row order, because it looks at the row after the match.
    /// </summary>
    public static int LevelTableDataRecordNumber = 0;

    //功能开启
    public static List<List<byte[]>> FuncOpenTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "FuncOpenTable": id in column 0, name in column 1, unlock level in column 3 and
    /// description in column 4.
    /// </summary>
    public static int FuncOpenTableRecordNumber = 0;

    //道具
    public static List<List<byte[]>> ItemTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "ItemTable". GetItemInfo and GetItemIDList read it, with bag type in column 2
    /// and item type in column 3.
    /// </summary>
    public static int ItemTableRecordNumber = 0;

    //关卡怪物配置表
    public static List<List<byte[]>> LevelMonsterTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "LevelMonsterTable". GetMonsterAbility turns every row into a MonsterAbility
    /// keyed by the id in column 0.
    /// </summary>
    public static int LevelMonsterTableNumber = 0;

    //怪物资源表
    public static List<List<byte[]>> UnitResTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "UnitResTable". GetUnitRes turns every row into a UnitRes keyed by the id in
    /// column 0.
    /// </summary>
    public static int UnitResTableNumber = 0;

    //兵种相克
    public static List<List<byte[]>> UnitRelationTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "UnitRelationTable": attacker sub id, defender sub id and a float factor in
    /// columns 0 to 2, read by both GetUnitRelation overloads.
    /// </summary>
    public static int UnitRelationTableNumber = 0;

    //BUFFER_表
    public static List<List<byte[]>> BufferTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "BufferTable". GetBufferInfo reads duration, interval and the per-stat float
    /// columns 5 to 13.
    /// </summary>
    public static int BufferTableNumber = 0;

    //任务剧情
    public static List<List<byte[]>> PlotTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "PlotTable". GetPlot reads one dialogue line per row, with a sender and text
    /// column pair for each supported language.
    /// </summary>
    public static int PlotTableNumber = 0;

    //资源分配表
    public static List<List<byte[]>> ResAllocationTableDatas = new List<List<byte[]>>();

    //出售道具表
    public static List<List<byte[]>> DataTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "DataTable". Column 0 is a row type that the queries filter on: type 4 for
    /// GetWorkerPrice, 9 for GetDiomnPrice, 10 to 12 for GetVipDataTableData, and 22 for the
    /// percentage scaling in the level-up and restitution queries.
    /// </summary>
    public static int DataTableNumber = 0;

    //新手提示
    public static List<List<byte[]>> NewPlayerHintTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "NewPlayerHintTable", with one hint text column per language in columns 1 to 3.
    /// </summary>
    public static int NewPlayerHintTableNumber = 0;

    //任务数据
    public static List<List<byte[]>> MainTaskTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "MainTaskTable". GetTaskData matches its rows by the task id in column 1, not
    /// column 0.
    /// </summary>
    public static int MainTaskTableNumber = 0;
    /// <summary>
    /// Day tasks share the main-task layout up to column 4. After that, GetTaskData reads the step
    /// count, jump type and rewards one column earlier than it does for main tasks.
    /// </summary>
    public static List<List<byte[]>> DayTaskTableDatas = new List<List<byte[]>>();
    public static int DayTaskTableNumber = 0;

    //国家类型Buff
    public static List<List<byte[]>> NationBuffTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "NationBuffTable". Both GetNationBuff overloads read it, one by id in column 0
    /// and one by the nation and soldier-count pair in columns 1 and 2.
    /// </summary>
    public static int NationBuffTableNumber = 0;

    //编队席位
    public static List<List<byte[]>> TeamPosActiveTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "TeamPosActiveTable": position index, required player level and required VIP
    /// level in columns 0 to 2. CanOpenTeamPosCount assumes the rows are sorted by level.
    /// </summary>
    public static int TeamPosActiveTableNumber = 0;

    //主线任务引导配置
    public static List<List<byte[]>> MainTaskGuideTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "MainTaskGuideTable". GetMainTaskGuideInfo reads a description from column 2 and
    /// a jump text from column 7.
    /// </summary>
    public static int MainTaskGuideTableNumber = 0;

    //VIP描述配置表
    public static List<List<byte[]>> VIPDescTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "VIPDescTable", one row per VIP level in column 0. GetVIPDescTableInfo and
    /// GetVipOpenRecordList both parse the list column 3.
    /// </summary>
    public static int VIPDescTableNumber = 0;

    //天梯数据
    public static List<List<byte[]>> TianTiTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "TianTiTable". GetTianTiTableInfo copies every row into a TianTiTableItem.
    /// </summary>
    public static int TianTiTableNumber = 0;

    //转移资源表
    public static List<List<byte[]>> TransformTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "TransformTable". GetTransformTableResCount matches on column 1 and returns
    /// column 2.
    /// </summary>
    public static int TransformTableNumber = 0;

    //联机人海表
    public static List<List<byte[]>> CrowdCooperationTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "CrowdCooperationTable". GetCrowdCooperationTableItems matches on column 1 and
    /// returns the text in column 4.
    /// </summary>
    public static int CrowdCooperationTableNumber = 0;

    //PVP人海表
    public static List<List<byte[]>> PVPCrowdTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "PVPCrowdTable". GetPVPCrowdTableItems matches on column 1 and returns the text
    /// in column 10.
    /// </summary>
    public static int PVPCrowdTableNumber = 0;

    //解锁表
    public static List<List<byte[]>> UnitUnlockTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "UnitUnlockTable": unit id in column 0 and unlock score in column 2.
    /// </summary>
    public static int UnitUnlockTableNumber = 0;

    //兵种克制数据表
    public static List<List<byte[]>> UnitDefeatTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "UnitDefeatTable": own type, foe type and two float values in columns 0 to 3,
    /// read by GetUnitDefeatTableData, GetDamageAddinList and GetDamageDecreaseList.
    /// </summary>
    public static int UnitDefeatTableNumber = 0;

    //引导表
    public static List<List<byte[]>> GuideTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Filled from the file and struct named "GrideTable", not "GuideTable". GetGrideList reads it.
    /// </summary>
    public static int GuideTableNumber = 0;

    //兵种觉醒
    public static List<List<byte[]>> UnitJinJieTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "UnitJinJieTable", keyed by unit id and claz in columns 0 and 1, and read by
    /// GetUnitClazTableData and GetUnitClazPower.
    /// </summary>
    public static int UnitJinJieTableNumber = 0;

    //提示语表
    public static List<List<byte[]>> TipsTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "TipsTable". GetTipsTableData picks a random row and needs at least one row to
    /// be present.
    /// </summary>
    public static int TipsTableNumber = 0;

    //错误码表
    public static List<List<byte[]>> ErrorCodeTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "ErrorCodeTable". It is matched by the code text in column 2, and the message
    /// comes from column 1.
    /// </summary>
    public static int ErrorCodeTableNumber = 0;

    //广播表
    public static List<List<byte[]>> BroadcastTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "BroadcastTable": id in column 0 and message text in column 1.
    /// </summary>
    public static int BroadcastTableNumber = 0;

    //充值表
    public static List<List<byte[]>> ChongZhiTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "ChongZhiTable". GetChongTableData keeps only the rows whose column 0 equals the
    /// current Game.Area.
    /// </summary>
    public static int ChongZhiTableNumber = 0;

    //兵种觉醒
    public static List<List<byte[]>> UnitClazTableDatas = new List<List<byte[]>>();
    public static int UnitClazTableNumber = 0;

    //科技中心技能表
    public static List<List<byte[]>> ScienceSkillTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Filled from the file and struct named "ScienceCenTable". The GetScienceSkillData overloads,
    /// GetLogisticProductionSkillID and GetRestResSkillID read it.
    /// </summary>
    public static int ScienceSkillTableNumber = 0;

    //部队改良表
    public static List<List<byte[]>> ArmyResearchDatas = new List<List<byte[]>>();
    /// <summary>
    /// Filled from the file and struct named "UnitResearchTable". GetArmyResearchInfo reads it.
    /// </summary>
    public static int ArmyResearchTableNumber = 0;

    //后勤基地升级表
    public static List<List<byte[]>> LogisticBaseTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "LogisticBaseTable", keyed by type and level in columns 0 and 1.
    /// </summary>
    public static int LogisticBaseTableNumber = 0;

    //补充资源表
    public static List<List<byte[]>> ResFromShowTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "ResFromShowTable". GetResFrom reads the id in column 0 and the name text in
    /// column 1.
    /// </summary>
    public static int ResFromShowTTableNumber = 0;

    //资源点表
    public static List<List<byte[]>> GroupFightResPointTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "GroupFightResPointTable". Unlike most tables here, its key in column 0 is a
    /// string.
    /// </summary>
    public static int GroupFightResPointTableNumber = 0;

    //翻译表
    public static List<List<byte[]>> TranslateTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "TranslateTable": source text in column 0, traditional Chinese in column 1 and
    /// English in column 2. GetLanguageText searches it for every display string that the queries
    /// translate.
    /// </summary>
    public static int TranslateTableNumber = 0;

    //邮件翻译表
    public static List<List<byte[]>> MailLanguageTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "MailLanguageTable". GetMailDataLanguage reads it without translation.
    /// </summary>
    public static int MailLanguTableNumber = 0;

    //章节奖励表
    public static List<List<byte[]>> StarAwardTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "StarAwardTable". Each row gives the reward for one star tier of one chapter.
    /// </summary>
    public static int StarAwardTableNumber = 0;

    //补签价格表
    public static List<List<byte[]>> BuQianPiceTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Filled from the file and struct named "BuQianDimonTable": buy count in column 0 and price in
    /// column 1.
    /// </summary>
    public static int BuQianPriceTableNumber = 0;

    //部队升级
    public static List<List<byte[]>> ArmyLevelUpTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "ArmyLevelUpTable", keyed by level in column 0. The level-up query reads columns
    /// 1, 2, 3 and 6, and restitution reads column 10.
    /// </summary>
    public static int ArmyLevelUpTableNumber = 0;

    //技能
    public static List<List<byte[]>> SkillTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "SkillTable", with the skill id in column 0 and the level in column 12, so one
    /// skill spans several rows.
    /// </summary>
    public static int SkillTableNumber = 0;

    //抵抗前线奖励宝箱表
    public static List<List<byte[]>> DiKangQianXianAwardTreasureTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "DiKangQianXianAwardTreasureTable". It maps a treasure id in column 0 to an item
    /// id in column 1.
    /// </summary>
    public static int DiKangQianXianAwardTreasureTableNumber = 0;

    //周常表
    public static List<List<byte[]>> ZhouChangTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "ZhouChangTable", keyed by difficulty in column 0 and day in column 1.
    /// </summary>
    public static int ZhouChangTableNumber = 0;

    //周常排行榜
    public static List<List<byte[]>> ZhouChangRankTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "ZhouChangRankTable". Each row holds a rank range and two id and count list
    /// pairs.
    /// </summary>
    public static int ZhouChangRankTableNumber = 0;

    //周常兵mapping
    public static List<List<byte[]>> ZhouChangArmyMappingTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "ZhouChangArmyMappingTable". Column 0 is an army id, and the following columns
    /// hold one difficulty list per day.
    /// </summary>
    public static int ZhouChangArmyMappingTableNumber = 0;

    //变强表
    public static List<List<byte[]>> BeStrongTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "BeStrongTable". GetBeStrongTableItems copies every row.
    /// </summary>
    public static int BeStrongTableTableNumber = 0;

    //主线引导表
    public static List<List<byte[]>> MainGuideTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "MainGuideTable". GetMainGuideTask groups its rows by section and then by id.
    /// </summary>
    public static int MainGuideTableTableNumber = 0;



    //充值卡表
    public static List<List<byte[]>> RechargeCardTableDatas = new List<List<byte[]>>();
    /// <summary>
    /// Loaded from "RechargeCardTable". RechargeCardDatas matches its rows by the product id in
    /// column 9.
    /// </summary>
    public static int RechargeCardTableNumber = 0;

    /// <summary>
    /// The single instance that GetInstance creates lazily. The data itself lives in the static
    /// fields, so the instance only marks that loading has happened.
    /// </summary>
    private static Table table = null;

    //单位升级成长系数
    private static float levelUpCoff1 = 1000f;
    /// <summary>
    /// Coefficients of the unit stat curve used by GetLevelInfo(unitID, unitLevel, stars): value(L)
    /// = ((L − 1)·levelUpCoff1 + floor(L / levelUpCoff2)·L·levelUpCoff3)·growth / 1000. Because
    /// levelUpCoff2 is 1, the floor term is just L, which gives ((L − 1)·1000 + 90·L²)·growth /
    /// 1000.
    /// </summary>
    private static float levelUpCoff2 = 1f;
    private static float levelUpCoff3 = 90f;

    //配件升级成长系数
    private static float equipLevelUpCoff1 = 1000f;
    /// <summary>
    /// Coefficients of the equipment curve in GetEquipValue, which has the same shape as the unit
    /// curve. Because equipLevelUpCoff2 is 10, the middle term is zero below level 10 and steps up
    /// at every multiple of 10.
    /// </summary>
    private static float equipLevelUpCoff2 = 10f;
    private static float equipLevelUpCoff3 = 900f;

    /// <summary>
    /// Runs once, from GetInstance. ReadTableData appends records to the static lists, so a second
    /// run would duplicate every row.
    /// </summary>
    private Table()
    {
        // Sets fileName, which the parser then reads through Resources.Load.
        fileName = "TableRes";

        // Must come before any table read, because ReadTableData decodes a file only when its name
        // has an entry in tableDataStructMap. A file with no entry is logged and left empty.
        InitTableDataStructMapA(fileName);

        // Each call reads persistentDataPath/StreamingAssets/Table/<name>.bytes and fills one list
        // and its count. The name doubles as the struct name, so it must match a struct in the
        // text resource.
        ReadTableDatas("ResourceTable", ResourceTableDatas, out ResourceTableRecordNumber);
        ReadTableDatas("FuncOpenTable", FuncOpenTableDatas, out FuncOpenTableRecordNumber);

        ReadTableDatas("LevelMonsterTable", LevelMonsterTableDatas, out LevelMonsterTableNumber);
        ReadTableDatas("UnitResTable", UnitResTableDatas, out UnitResTableNumber);
        ReadTableDatas("UnitRelationTable", UnitRelationTableDatas, out UnitRelationTableNumber);
        ReadTableDatas("BufferTable", BufferTableDatas, out BufferTableNumber);
        ReadTableDatas("DataTable", DataTableDatas, out DataTableNumber);
        ReadTableDatas("NewPlayerHintTable", NewPlayerHintTableDatas, out NewPlayerHintTableNumber);
        ReadTableDatas("MainTaskTable", MainTaskTableDatas, out MainTaskTableNumber);
        ReadTableDatas("DayTaskTable", DayTaskTableDatas, out DayTaskTableNumber);

        ReadTableDatas("PlayerLevelTable", PlayerLevelTableDatas, out PlayerLevelTableDataRecordNumber);
        ReadTableDatas("TeamPosActiveTable", TeamPosActiveTableDatas, out TeamPosActiveTableNumber);
        ReadTableDatas("VIPDescTable", VIPDescTableDatas, out VIPDescTableNumber);

        ReadTableDatas("NatureTable", NatureTableDatas, out NatureTableDataRecordNumber);
        ReadTableDatas("ItemTable", ItemTableDatas, out ItemTableRecordNumber);
        ReadTableDatas("NationBuffTable", NationBuffTableDatas, out NationBuffTableNumber);
        ReadTableDatas("PlotTable", PlotTableDatas, out PlotTableNumber);
        ReadTableDatas("LevelTable", LevelTableDatas, out LevelTableDataRecordNumber);
        ReadTableDatas("MainTaskGuideTable", MainTaskGuideTableDatas, out MainTaskGuideTableNumber);
        ReadTableDatas("TianTiTable", TianTiTableDatas, out TianTiTableNumber);
        ReadTableDatas("TransformTable", TransformTableDatas, out TransformTableNumber);
        ReadTableDatas("CrowdCooperationTable", CrowdCooperationTableDatas, out CrowdCooperationTableNumber);
        ReadTableDatas("PVPCrowdTable", PVPCrowdTableDatas, out PVPCrowdTableNumber);
        ReadTableDatas("UnitUnlockTable", UnitUnlockTableDatas, out UnitUnlockTableNumber);
        ReadTableDatas("UnitDefeatTable", UnitDefeatTableDatas, out UnitDefeatTableNumber);
        // The string passed here is the name that both the file and its struct declaration must
        // carry.
        ReadTableDatas("GrideTable", GuideTableDatas, out GuideTableNumber);
        ReadTableDatas("UnitJinJieTable", UnitJinJieTableDatas, out UnitJinJieTableNumber);
        ReadTableDatas("TipsTable", TipsTableDatas, out TipsTableNumber);
        ReadTableDatas("ErrorCodeTable", ErrorCodeTableDatas, out ErrorCodeTableNumber);
        ReadTableDatas("BroadcastTable", BroadcastTableDatas, out BroadcastTableNumber);
        ReadTableDatas("ChongZhiTable", ChongZhiTableDatas, out ChongZhiTableNumber);
        // The file and struct names here differ from the field names, so a search by field name
        // will not find these strings.
        ReadTableDatas("ScienceCenTable", ScienceSkillTableDatas, out ScienceSkillTableNumber);
        ReadTableDatas("UnitResearchTable", ArmyResearchDatas, out ArmyResearchTableNumber);
        ReadTableDatas("LogisticBaseTable", LogisticBaseTableDatas, out LogisticBaseTableNumber);
        ReadTableDatas("ResFromShowTable", ResFromShowTableDatas, out ResFromShowTTableNumber);
        ReadTableDatas("GroupFightResPointTable", GroupFightResPointTableDatas, out GroupFightResPointTableNumber);
        ReadTableDatas("TranslateTable", TranslateTableDatas, out TranslateTableNumber);
        ReadTableDatas("MailLanguageTable", MailLanguageTableDatas, out MailLanguTableNumber);
        ReadTableDatas("StarAwardTable", StarAwardTableDatas, out StarAwardTableNumber);
        ReadTableDatas("BuQianDimonTable", BuQianPiceTableDatas, out BuQianPriceTableNumber);
        ReadTableDatas("ArmyLevelUpTable", ArmyLevelUpTableDatas, out ArmyLevelUpTableNumber);

        // The reads are independent of each other; only the struct map built earlier has to be in
        // place first.
        ReadTableDatas("PeiJianLevelUpExpendTable", PeiJianLevelUpExpendDatas, out PeiJianLevelUpExpendRecordNumber);
        ReadTableDatas("PeiJianLevelUpTable", PeiJianLevelUpDatas, out PeiJianLevelUpRecondNumber);

        ReadTableDatas("SkillTable", SkillTableDatas, out SkillTableNumber);
        ReadTableDatas("DiKangQianXianAwardTreasureTable", DiKangQianXianAwardTreasureTableDatas, out DiKangQianXianAwardTreasureTableNumber);

        ReadTableDatas("ZhouChangRankTable", ZhouChangRankTableDatas, out ZhouChangRankTableNumber);
        ReadTableDatas("ZhouChangTable", ZhouChangTableDatas, out ZhouChangTableNumber);
        ReadTableDatas("ZhouChangArmyMappingTable", ZhouChangArmyMappingTableDatas, out ZhouChangArmyMappingTableNumber);
        ReadTableDatas("BeStrongTable", BeStrongTableDatas, out BeStrongTableTableNumber);

        ReadTableDatas("MainGuideTable", MainGuideTableDatas, out MainGuideTableTableNumber);

        ReadTableDatas("RechargeCardTable", RechargeCardTableDatas, out RechargeCardTableNumber);
    }

    /// <summary>
    /// Entry point that triggers loading. Callers must invoke it once before using any static
    /// query.
    /// </summary>
    public static Table GetInstance()
    {
        // There is no locking, so the first call has to come from one thread. In practice that is
        // Unity's main thread, because the constructor calls Resources.Load.
        if (table == null)
        {
            table = new Table();
        }
        return table;
    }

    #region 加载表

    /// <summary>
    /// 从工程目录下的Table文件夹里面读取指定名称的表(同时写入到手机的读写目录中)  
    ///  路径："Assets\StreamingAssets\Table"   与读写目录中的Table
    /// </summary>
    public void WriteTableFile(string tableName)
    {
        //表的源路径
        string jarPath = Application.streamingAssetsPath + "/Table/" + tableName + ".bytes";
        //写入的手机中指定的路径
        string gongChengPath = Application.persistentDataPath + "/TankEmpire/Table/";

        // File.OpenRead throws FileNotFoundException when the source is missing, so the exception
        // reaches the caller before anything is written.
        FileStream fs = null;
        fs = File.OpenRead(jarPath);
        if (fs != null)
        {
            // The multiplier 2 / 2 is integer division and evaluates to 1, so the buffer is
            // exactly the file length. The cast to int in the Read call limits files to about 2
            // GB.
            byte[] bytes = new byte[fs.Length * (2 / 2)];
            fs.Read(bytes, 0, (int)fs.Length);
            // Creates the TankEmpire folder and then its Table subfolder. This copy destination is
            // the folder that ReadABTableDatas later reads from.
            if (!Directory.Exists(gongChengPath))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/TankEmpire/");
                Directory.CreateDirectory(gongChengPath);
            }
            //先删除该路径下文件
            if (File.Exists(gongChengPath + tableName + ".bytes"))
            {
                // Removes any earlier copy, so the file written next is always a fresh copy of the
                // source bytes.
                File.Delete(gongChengPath + tableName + ".bytes");
            }

            //写入指定路径
            File.WriteAllBytes(gongChengPath + tableName + ".bytes", bytes);
        }

        //回收资源
        fs.Close();
    }

    /// <summary>
    /// Builds tableDataStructMap from a C-like text. A line containing "struct" opens a table,
    /// lines with a type keyword add one field type each, and a line containing "}" closes the
    /// table. Only the order of the field types is kept; field names are ignored.
    /// </summary>
    private static void InitTableDataStructMapA(string csFileName)
    {
        // Clearing first lets a repeat call rebuild the map. Without it, Dictionary.Add would
        // throw on the table names that are already present.
        tableDataStructMap.Clear();
        // Resources.Load returns null when the asset is missing, and the csTxt.text access below
        // would then throw NullReferenceException.
        TextAsset csTxt = (TextAsset)Resources.Load(csFileName, typeof(TextAsset));
        bool isEnd = false;


        string curTableName = null;
        List<string> curTableStruct = null;

        // The text is consumed from the front: each pass takes one line and cuts it off, until no
        // newline remains.
        string txt = csTxt.text;

        while (!isEnd)
        {
            int index = 0;
            // index receives the position of the newline, or -1 when the remaining text has none.
            string line = GetLine(txt, out index);

            // When no newline is left, the loop stops and the remaining text is never parsed. A
            // closing brace must therefore be followed by a newline for its table to be
            // registered.
            if (index != -1)
            {
                // Drops the line just read together with its '\n'. A '\r' from CRLF files stays at
                // the end of the line, which the Contains-style checks below tolerate.
                txt = txt.Substring(index + 1, txt.Length - index - 1);

                // LastIndexOf != -1 is used only as a contains test, here and below. The "struct"
                // check comes before the "}" check, so a one-line "struct XTable { }" opens a
                // table but never closes it.
                if (line.LastIndexOf("struct") != -1)
                {
                    //说明是新结构开始
                    int tableIndex = line.LastIndexOf("Table");
                    // The table name is the word that ends with the last "Table" on the line. For
                    // "struct ItemTable", tableIndex is 11; the loop walks back over 'm', 'e',
                    // 't', 'I' (count2 = 4) to the space at index 6, and Substring(7, 4 + 5)
                    // yields "ItemTable".
                    if (tableIndex != -1)
                    {
                        //找到此结构大名
                        int count2 = 0;
                        for (int i = tableIndex - 1; i >= 0; i--)
                        {
                            if (line[i] == ' ')
                            {
                                // Adding 5 covers the length of "Table" itself. If no space
                                // precedes the name, the loop ends without setting curTableName,
                                // and the table is not registered.
                                curTableName = line.Substring(i + 1, count2 + 5);
                                break;
                            }

                            count2++;
                        }
                    }
                    // A fresh field list is started even when no name was found. In that case the
                    // closing brace skips the Add, and the fields are dropped.
                    curTableStruct = new List<string>();
                }
                else if (line.LastIndexOf("}") != -1)
                {
                    //说明这个表结构读完
                    if (curTableName != null)
                    {
                        // Dictionary.Add throws ArgumentException if two structs carry the same
                        // name. The reset to null means that field lines between structs hit a
                        // null list.
                        tableDataStructMap.Add(curTableName, curTableStruct);
                        curTableName = null;
                        curTableStruct = null;
                    }
                }
                else
                {
                    // The tests run in order and the first match wins. The trailing space means
                    // the keyword must be followed by a space, so "float intensity;" does not
                    // count as int. A line without any keyword, such as a brace or a blank line,
                    // adds nothing. A field line before any struct line reaches a null
                    // curTableStruct and throws.
                    if (line.LastIndexOf("int ") != -1)
                    {
                        curTableStruct.Add("int");
                        continue;

                    }

                    if (line.LastIndexOf("float ") != -1)
                    {
                        curTableStruct.Add("float");
                        continue;
                    }

                    if (line.LastIndexOf("string ") != -1)
                    {
                        curTableStruct.Add("string");
                        continue;
                    }

                    if (line.LastIndexOf("bool ") != -1)
                    {
                        curTableStruct.Add("bool");
                        continue;
                    }

                    if (line.LastIndexOf("char ") != -1)
                    {
                        curTableStruct.Add("char");
                        continue;
                    }

                    if (line.LastIndexOf("unsigned int ") != -1)
                    {
                        curTableStruct.Add("uint");
                        continue;
                    }
                    // "unsigned short " is tested before "short ", because an unsigned declaration
                    // also contains "short " and would otherwise be recorded as short.
                    if (line.LastIndexOf("unsigned short ") != -1)
                    {
                        curTableStruct.Add("ushort");
                        continue;
                    }

                    if (line.LastIndexOf("short ") != -1)
                    {
                        curTableStruct.Add("short");
                        continue;
                    }
                }


            }
            else
            {
                // Ends the parse once the text has no newline left.
                isEnd = true;
            }
        }
    }

    /// <summary>
    /// Returns the text up to but not including the first '\n' and reports its position. When there
    /// is no newline, it returns the whole text with index -1, which the caller treats as end of
    /// input.
    /// </summary>
    private static string GetLine(string txt, out int index)
    {
        index = txt.IndexOf('\n');
        if (index != -1)
        {
            return txt.Substring(0, index);
        }
        return txt;
    }

    /// <summary>
    /// Decodes one table file into records. Each record is a list of byte arrays, one per declared
    /// field, in declaration order, and the records are appended to tabledata. It returns that same
    /// list, or null when the table has no struct; recordnumber is then 0.
    /// </summary>
    public static List<List<byte[]>> ReadTableData(byte[] tableData, string tableName, List<List<byte[]>> tabledata, out int recordnumber)
    {
        // A name containing "_Ban" is looked up without that part, for example "Item_BanTable"
        // becomes "ItemTable". A name that contains "Ban" without the underscore gives IndexOf −1,
        // and Substring then throws ArgumentOutOfRangeException.
        if (tableName.Contains("Ban"))
        {
            int count = tableName.IndexOf("_Ban");
            tableName = tableName.Substring(0, count) + tableName.Substring(count + 4, tableName.Length - count - 4);
        }
        // The lookup is by exact, case-sensitive name. A table without a struct is only logged;
        // its list stays untouched and its count stays 0.
        bool bHas = tableDataStructMap.ContainsKey(tableName);
        recordnumber = 0;
        if (!bHas)
        {
            Debug.Log(tableName);
        }
        if (bHas)
        {
            List<string> tableDataStruct = tableDataStructMap[tableName];

            // BinaryReader reads little-endian values and, by default, UTF-8 text with a 7-bit
            // length prefix. The file must therefore have been written in that layout.
            Stream stmReader = new MemoryStream(tableData);
            BinaryReader br = new BinaryReader(stmReader);

            // The first four bytes give the number of records, and the loop below reads exactly
            // that many. Any bytes after the last record are never touched.
            recordnumber = br.ReadInt32();

            // An array copy of the type names, indexed by field position inside the record loop.
            string[] str = tableDataStruct.ToArray();

            // A file shorter than the header count implies makes ReadInt32 or a later read throw
            // EndOfStreamException partway through, after the records already decoded have been
            // appended.
            for (int i = 0; i < recordnumber; i++)
            {
                List<byte[]> record = new List<byte[]>();
                for (int j = 0; j < tableDataStruct.Count; j++)
                {
                    if (str[j] == "int")
                    {
                        // Numbers are re-encoded with BitConverter in the machine's byte order.
                        // The queries decode them with the matching BitConverter.ToInt32 or
                        // ToSingle on the same column.
                        int tempInt = br.ReadInt32();
                        byte[] bint = BitConverter.GetBytes(tempInt);
                        record.Add(bint);
                        continue;
                    }

                    if (str[j] == "float")
                    {
                        float tempFloat = br.ReadSingle();
                        byte[] bfloat = BitConverter.GetBytes(tempFloat);
                        record.Add(bfloat);
                        continue;
                    }

                    if (str[j] == "string")
                    {
                        // Strings are stored as UTF-16LE bytes through Encoding.Unicode. The
                        // queries must therefore decode text columns with
                        // Encoding.Unicode.GetString, not UTF-8.
                        string tempString = br.ReadString();
                        byte[] bString = Encoding.Unicode.GetBytes(tempString);
                        record.Add(bString);
                        continue;
                    }

                    if (str[j] == "bool")
                    {
                        // A bool takes one byte, both in the file and in the stored array.
                        bool tempBool = br.ReadBoolean();
                        byte[] bBool = BitConverter.GetBytes(tempBool);
                        record.Add(bBool);
                        continue;
                    }

                    if (str[j] == "uint")
                    {
                        // An unsigned value keeps its four raw bytes. A query reading it with
                        // ToInt32 would see values above int.MaxValue as negative.
                        UInt32 tempUInt32 = br.ReadUInt32();
                        byte[] bUInt32 = BitConverter.GetBytes(tempUInt32);
                        record.Add(bUInt32);
                        continue;
                    }

                    if (str[j] == "ushort")
                    {
                        ushort tempUInt16 = br.ReadUInt16();
                        byte[] bUInt16 = BitConverter.GetBytes(tempUInt16);
                        record.Add(bUInt16);
                        continue;
                    }

                    if (str[j] == "short")
                    {
                        Int16 tempInt16 = br.ReadInt16();
                        byte[] bInt16 = BitConverter.GetBytes(tempInt16);
                        record.Add(bInt16);
                        continue;
                    }

                    if (str[j] == "char")
                    {
                        // ReadChar consumes one UTF-8 character, which may be 1 to 4 bytes in the
                        // file. It is stored as the two bytes of a .NET char.
                        char tempChar = br.ReadChar();
                        byte[] bChar = BitConverter.GetBytes(tempChar);
                        record.Add(bChar);
                        continue;
                    }
                }

                // Appending rather than replacing means a second load of the same list doubles its
                // rows.
                tabledata.Add(record);
            }

            // Closing the reader also closes the MemoryStream it wraps.
            br.Close();
            br = null;

            return tabledata;
        }

        return null;
    }

    private static void ReadABTableDatas(string tableName, List<List<byte[]>> tableDatas, out int itemRecordCount)
    {
        itemRecordCount = 0;

        string path = "file://" + Application.persistentDataPath + "/TankEmpire/Table/" + tableName + ".bytes";

        WWW www = new WWW(path);

        // Spins until the request completes, which blocks the calling thread for the whole read.
        do
        {

        } while (!(www.isDone));

        ReadTableData(www.bytes, tableName, tableDatas, out itemRecordCount);
    }

    /// <summary>
    /// The loader the constructor uses. It reads
    /// persistentDataPath/StreamingAssets/Table/&lt;name&gt;.bytes synchronously and hands the
    /// bytes to ReadTableData.
    /// </summary>
    private static void ReadTableDatas(string tableName, List<List<byte[]>> tableDatas, out int itemRecordCount)
    {
        itemRecordCount = 0;
        // This folder lies under persistentDataPath, so the files have to be placed there before
        // GetInstance runs. File.OpenRead throws when a file is missing.
        string jarPath = Application.persistentDataPath + "/StreamingAssets/Table/" + tableName + ".bytes";

        FileStream fs = null;
        fs = File.OpenRead(jarPath);
        if (fs != null)
        {
            // The buffer is twice the file length and only the first half is filled. The trailing
            // zero bytes are never read, because decoding stops after the header's record count.
            byte[] bytes = new byte[fs.Length * (2)];
            fs.Read(bytes, 0, (int)fs.Length);

            ReadTableData(bytes, tableName, tableDatas, out itemRecordCount);
        }

        fs.Close();
    }

    #endregion

    #region All Kinds of Table Info Query

    /// <summary>
    /// Looks up a prefab by the name in column 1 and returns its path from column 0 and the flag
    /// from column 2. The first match wins; when there is none, the outputs stay empty and 0.
    /// </summary>
    public static void GetResourceTableInfo(string prefabName, out string assetPath, out int IsABFile)
    {
        assetPath = string.Empty;
        IsABFile = 0;
        for (int i = 0; i < ResourceTableRecordNumber; i++)
        {
            List<byte[]> record = ResourceTableDatas[i];
            string path = Encoding.Unicode.GetString(record[0]);
            string name = Encoding.Unicode.GetString(record[1]);
            if (name.Equals(prefabName))
            {
                assetPath = path;
                IsABFile = BitConverter.ToInt32(record[2], 0);
                break;
            }
        }
    }

    /// <summary>
    /// Lists every unit whose column 34 equals 1, each as a level-1, not-owned UnitInfo with rank
    /// from column 4, type from column 2 and detail type from column 29. The list keeps table
    /// order.
    /// </summary>
    public static List<UnitInfo> GetNatureInfoList()
    {
        List<UnitInfo> natureInfoList = new List<UnitInfo>();
        for (int i = 0; i < NatureTableDataRecordNumber; i++)
        {
            List<byte[]> record = NatureTableDatas[i];
            int canBuilding = BitConverter.ToInt32(record[34], 0);
            if (canBuilding == 1)
            {
                UnitInfo unitInfo = new UnitInfo();
                unitInfo.ID = BitConverter.ToInt32(record[0], 0);
                unitInfo.serverID = string.Empty;
                unitInfo.level = 1;
                unitInfo.rank = BitConverter.ToInt32(record[4], 0);
                unitInfo.hasOwn = false;
                unitInfo.onLine = false;

                unitInfo.type = BitConverter.ToInt32(record[2], 0);
                unitInfo.detailType = BitConverter.ToInt32(record[29], 0);
                unitInfo.claz = 0;
                unitInfo.fightCount = 0;

                unitInfo.isBuilding = false;

                natureInfoList.Add(unitInfo);
            }
        }
        return natureInfoList;
    }

    /// <summary>
    /// 按ID查询单位属性
    /// </summary>
    public static void GetNatureTableInfo(int ArmId,out NatureItem OutNaItem)
    {
        // SolderID stays 0 when no row matches, and callers can test that to detect a missing
        // unit. The other fields then keep the NatureItem defaults.
        OutNaItem = new NatureItem();

        OutNaItem.SolderID = 0; //单位ID
        for (int i = 0; i < NatureTableDataRecordNumber; i++)
        {
            List<byte[]> record = NatureTableDatas[i];

            int army_type = BitConverter.ToInt32(record[2], 0);  

            int id = BitConverter.ToInt32(record[0], 0);
        
            if (id == ArmId)
            {
                OutNaItem.SolderID = BitConverter.ToInt32(record[0],0);
                OutNaItem.SoliderName = GetLanguageText(Encoding.Unicode.GetString(record[1]));//名称
                OutNaItem.Type = BitConverter.ToInt32(record[2], 0); //类型
                OutNaItem.Country= BitConverter.ToInt32(record[3],0);//国家
                OutNaItem.StarWr = BitConverter.ToInt32(record[4], 0);//星级

                // Column 6 is a text list of base attack, defence and health, parsed by
                // Common.GetListFloatData. The code indexes three entries, so a shorter list
                // throws ArgumentOutOfRangeException.
                string stt = Encoding.Unicode.GetString(record[6]);
                List<float> tt = Common.GetListFloatData(stt);
           
                OutNaItem.FireBasics = Mathf.FloorToInt(tt[0]);


                OutNaItem.DefeateBasics = Mathf.FloorToInt(tt[1]);  //防御基本
                OutNaItem.HealthBasics = Mathf.FloorToInt(tt[2]);  //生命基本
                OutNaItem.CirtBasics = BitConverter.ToSingle(record[7], 0);//暴击基本
                OutNaItem.CirtHurtBasics = BitConverter.ToSingle(record[8], 0);//助持基本
                OutNaItem.HurtUp = BitConverter.ToSingle(record[9],0);////增加伤害加成
                OutNaItem.HurtLose = BitConverter.ToSingle(record[10],0);//扣除伤害加成

                OutNaItem.armourType = BitConverter.ToInt32(record[14], 0);//装甲种类
                OutNaItem.Through = BitConverter.ToInt32(record[15], 0);//穿透
                OutNaItem.ReloadTime = BitConverter.ToInt32(record[16], 0);//装弹时间
                OutNaItem.AttackDiatance = BitConverter.ToSingle(record[17], 0);//攻击距离
                OutNaItem.HurtRadius = BitConverter.ToSingle(record[18], 0);//伤害范围
                OutNaItem.AttackOffset = BitConverter.ToSingle(record[19], 0);//攻击偏移
                OutNaItem.TurretSpeed = BitConverter.ToInt32(record[20], 0);//炮塔转移速度
                OutNaItem.TurningSpeed = BitConverter.ToInt32(record[21], 0);//转体速度
                OutNaItem.MovingSpeed = BitConverter.ToSingle(record[22], 0);//车体移动速度
                OutNaItem.Mobility = BitConverter.ToInt32(record[23], 0);
                OutNaItem.HealthAddition =BitConverter.ToSingle(record[24], 0);//生命上升
                OutNaItem.AttackAddition = BitConverter.ToSingle(record[25], 0);
                OutNaItem.DefeatAddtion = BitConverter.ToSingle(record[26], 0);

                stt = Encoding.Unicode.GetString(record[28]);
                // Column 28 holds the growth values in the same three-entry order.
                // GetLevelUpGlowData and the stat curve in GetLevelInfo(unitID, unitLevel, stars)
                // read the same column.
                tt = Common.GetListFloatData(stt);

                OutNaItem.BasicAttackGroth = Mathf.FloorToInt(tt[0]); //攻成长
                OutNaItem.BasicDefeatGroth = Mathf.FloorToInt(tt[1]); //防成长
                OutNaItem.BasicHealthGroth = Mathf.FloorToInt(tt[2]); //生命成长

                OutNaItem.ArmType = BitConverter.ToInt32(record[29], 0); //菜单类型


                OutNaItem.Count = BitConverter.ToInt32(record[30], 0);// Army数量
                OutNaItem.durability = BitConverter.ToInt32(record[35], 0);// 行走耐久度
                OutNaItem.Desc = GetLanguageText(Encoding.Unicode.GetString(record[36]));//描述

                // The build resource and count columns stay raw text here, and no list is parsed
                // from them.
                OutNaItem.buildRes = Encoding.Unicode.GetString(record[39]);

                OutNaItem.buildResCount = Encoding.Unicode.GetString(record[40]);
                OutNaItem.buildTime =BitConverter.ToInt32(record[41],0);
                OutNaItem.fightValue = BitConverter.ToInt32(record[42], 0);
                OutNaItem.groupFightRestResCount = Encoding.Unicode.GetString(record[43]);
                OutNaItem.seckillPrice = BitConverter.ToInt32(record[45], 0);//秒杀价格

                OutNaItem.equipIDList = Encoding.Unicode.GetString(record[46]);



                break;
            }
        }
    }      

    /// <summary>
    /// Fills a LevelTableRecord for one level id. LevelID stays 0 when no row matches, and every
    /// other field then keeps its default.
    /// </summary>
    public static void GetLevelInfo(int ID, out LevelTableRecord lvInfo)
    {
        lvInfo = default(LevelTableRecord);
        lvInfo.LevelID = 0;
        for (int i = 0; i < LevelTableDataRecordNumber; i++)
        {
            List<byte[]> record = LevelTableDatas[i];

            // The type in column 1 is decoded for every row, but only copied into the result when
            // the id matches.
            int levelID = BitConverter.ToInt32(record[0], 0);
            int levelType = BitConverter.ToInt32(record[1], 0);
            {
                if (levelID.Equals(ID))
                {
                    lvInfo.LevelID = levelID;
                    lvInfo.LevelType = levelType;
                    lvInfo.SectionID = BitConverter.ToInt32(record[3], 0);
                    // Name, description and scene text go through GetLanguageText; icons and file
                    // names are copied as they are.
                    lvInfo.SectionName = GetLanguageText(Encoding.Unicode.GetString(record[5]));
                    lvInfo.LevelName = GetLanguageText(Encoding.Unicode.GetString(record[6]));
                    lvInfo.LevelDesc = GetLanguageText(Encoding.Unicode.GetString(record[7]));
                    lvInfo.LevelIcon = Encoding.Unicode.GetString(record[8]);
                    lvInfo.MiniMapName = Encoding.Unicode.GetString(record[9]);
                    lvInfo.PlayerLevel = BitConverter.ToInt32(record[10], 0);
                    lvInfo.OilCost = BitConverter.ToInt32(record[11], 0);
                    lvInfo.FightCount = BitConverter.ToInt32(record[12], 0);
                    lvInfo.NeedForce = BitConverter.ToInt32(record[13], 0);
                    lvInfo.exp = BitConverter.ToInt32(record[14], 0);
                    lvInfo.AwardGold = BitConverter.ToInt32(record[15], 0);
                    lvInfo.AwardItemId = BitConverter.ToInt32(record[16], 0);
                    lvInfo.OverTime = BitConverter.ToInt32(record[17], 0);
                    lvInfo.TwoStarTime = BitConverter.ToInt32(record[18], 0);
                    lvInfo.ThreeStarTime = BitConverter.ToInt32(record[19], 0);
                    lvInfo.NeedSaoDangPoint = BitConverter.ToInt32(record[20], 0);
                    lvInfo.ForeLevelID = BitConverter.ToInt32(record[21], 0);
                    lvInfo.SceneResFileName = Encoding.Unicode.GetString(record[22]);
                    lvInfo.SceneFightInfoFielName = Encoding.Unicode.GetString(record[23]);
                    lvInfo.SceneName = GetLanguageText(Encoding.Unicode.GetString(record[24]));
                    lvInfo.ItemIDList = Encoding.Unicode.GetString(record[25]);


                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns every level of one type in one section, in table order. It matches section on column
    /// 3 and type on column 1, and gives an empty list when nothing matches.
    /// </summary>
    public static void GetLevelList(int levelType, int chapterID , out List<LevelTableRecord> levelList)
    {
        levelList = new List<LevelTableRecord>();
        for (int i = 0; i < LevelTableDataRecordNumber; i++)
        {
            List<byte[]> record = LevelTableDatas[i];
            int sectionID = BitConverter.ToInt32(record[3], 0);
            int curLevelType = BitConverter.ToInt32(record[1], 0);
            if (sectionID.Equals(chapterID) && curLevelType.Equals(levelType))
            {
                LevelTableRecord lvInfo = new LevelTableRecord();
                lvInfo.LevelID = BitConverter.ToInt32(record[0], 0);
                lvInfo.LevelType = curLevelType;
                lvInfo.SectionID = sectionID;
                lvInfo.SectionName = GetLanguageText(Encoding.Unicode.GetString(record[5]));
                lvInfo.LevelName = GetLanguageText(Encoding.Unicode.GetString(record[6]));
                lvInfo.LevelDesc = GetLanguageText(Encoding.Unicode.GetString(record[7]));
                lvInfo.LevelIcon = Encoding.Unicode.GetString(record[8]);
                lvInfo.MiniMapName = Encoding.Unicode.GetString(record[9]);
                lvInfo.PlayerLevel = BitConverter.ToInt32(record[10], 0);
                lvInfo.OilCost = BitConverter.ToInt32(record[11], 0);
                lvInfo.FightCount = BitConverter.ToInt32(record[12], 0);
                lvInfo.NeedForce = BitConverter.ToInt32(record[13], 0);
                lvInfo.exp = BitConverter.ToInt32(record[14], 0);
                lvInfo.AwardGold = BitConverter.ToInt32(record[15], 0);
                lvInfo.AwardItemId = BitConverter.ToInt32(record[16], 0);
                lvInfo.OverTime = BitConverter.ToInt32(record[17], 0);
                lvInfo.TwoStarTime = BitConverter.ToInt32(record[18], 0);
                lvInfo.ThreeStarTime = BitConverter.ToInt32(record[19], 0);
                lvInfo.NeedSaoDangPoint = BitConverter.ToInt32(record[20], 0);
                lvInfo.ForeLevelID = BitConverter.ToInt32(record[21], 0);
                lvInfo.SceneResFileName = Encoding.Unicode.GetString(record[22]);
                lvInfo.SceneFightInfoFielName = Encoding.Unicode.GetString(record[23]);
                lvInfo.SceneName = Encoding.Unicode.GetString(record[24]);
                lvInfo.ItemIDList = Encoding.Unicode.GetString(record[25]);

                levelList.Add(lvInfo);
            }
        }
    }

    /// <summary>
    /// Returns the chapter in column 2 of the given level, or 0 when the level is absent. This
    /// depends on the table order, because it peeks at the next row.
    /// </summary>
    public static void GetChapterID(int levelType, int levelID, out int chapterID)
    {
        chapterID = 0;

        for (int i = 0; i < LevelTableDataRecordNumber; i++)
        {
            List<byte[]> record = LevelTableDatas[i];

            int id = BitConverter.ToInt32(record[0], 0);
            if (id.Equals(levelID))
            {
                chapterID = BitConverter.ToInt32(record[2], 0);

                bool addOneLevel = false;
                // If the next row belongs to another chapter, that chapter is returned instead.
                // With rows in chapters 1, 1, 2, asking for the second level yields 2. The last
                // row of the table has no next row and keeps its own chapter.
                if (i != LevelTableDatas.Count - 1)
                {
                    //查看后一位
                    List<byte[]> record2 = LevelTableDatas[i + 1];

                    int chapterID2 = BitConverter.ToInt32(record2[2], 0);
                    if (!chapterID2.Equals(chapterID))
                    {
                        //说明"下一关"已到了下一章节
                        chapterID = chapterID2;
                    }
                }

                break;
            }
        }

    }

    /// <summary>
    /// Returns the unlock level in column 3 of the first row whose id matches, or -1 when the
    /// function is not in the table.
    /// </summary>
    public static int GetFuncOpenTableData(int id)
    {
        for (int i = 0; i < FuncOpenTableRecordNumber; i++)
        {
            List<byte[]> record = FuncOpenTableDatas[i];
            int tid = BitConverter.ToInt32(record[0], 0);
            if (tid == id)
            {
                return BitConverter.ToInt32(record[3], 0);
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the translated description in column 4, or an empty string when the id is absent.
    /// </summary>
    public static string GetFuncOpenTableDesc(int id)
    {
        for (int i = 0; i < FuncOpenTableRecordNumber; i++)
        {
            List<byte[]> record = FuncOpenTableDatas[i];
            int tid = BitConverter.ToInt32(record[0], 0);
            if (tid == id)
            {
                return GetLanguageText(Encoding.Unicode.GetString(record[4]));
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Unlike the other lookups, this loop does not stop at a match, so the last matching row wins.
    /// When no row matches, name and level keep the values the caller passed in.
    /// </summary>
    public static void GetFuncOpenTableData(int id, ref string name, ref int level)
    {
        for (int i = 0; i < FuncOpenTableRecordNumber; i++)
        {
            List<byte[]> record = FuncOpenTableDatas[i];
            int tid = BitConverter.ToInt32(record[0], 0);
            if (tid == id)
            {
                name = GetLanguageText(Encoding.Unicode.GetString(record[1]));
                level = BitConverter.ToInt32(record[3], 0);
            }
        }
    }

    /// <summary>
    /// Collects the functions whose unlock level is at or above the given level and returns at most
    /// the three lowest. With unlock levels 5, 12, 8 and 20 and level 8, the result is 8, 12 and
    /// 20.
    /// </summary>
    public static List<OpenFuncInfo> GetLevelOpenFuncInfo(int level)
    {
        List<OpenFuncInfo> openFuncInfoList = new List<OpenFuncInfo>();
        for (int i = 0; i < FuncOpenTableRecordNumber; i++)
        {
            List<byte[]> record = FuncOpenTableDatas[i];

            int lv = BitConverter.ToInt32(record[3], 0);

            if (lv >= level)
            {
                OpenFuncInfo newFunc = new OpenFuncInfo();
                newFunc.name = GetLanguageText(Encoding.Unicode.GetString(record[1]));
                newFunc.desc = GetLanguageText(Encoding.Unicode.GetString(record[4]));
                newFunc.lv = lv;

                openFuncInfoList.Add(newFunc);
            }
        }

        // List.Sort is not stable, so rows with equal levels may come out in any order before the
        // cut to three.
        openFuncInfoList.Sort((left, right) => { return left.lv.CompareTo(right.lv); });
        if (openFuncInfoList.Count > 3)
        {
            openFuncInfoList.RemoveRange(3, openFuncInfoList.Count - 3);
        }

        return openFuncInfoList;
    }

    /// <summary>
    /// ID stays 0 when the item is missing, and that is how a caller can tell. Only a nonzero
    /// column 6 makes the item usable.
    /// </summary>
    public static void GetItemInfo(int itemID, out ItemInfo itemInfo)
    {
        itemInfo = new ItemInfo();
        itemInfo.ID = 0;

        for (int i = 0; i < ItemTableRecordNumber; i++)
        {
            List<byte[]> record = ItemTableDatas[i];
            int id = BitConverter.ToInt32(record[0], 0);
            if (id == itemID)
            {
                itemInfo.ID = id;
                itemInfo.ItemName = GetLanguageText(Encoding.Unicode.GetString(record[1]));
                itemInfo.BagType = BitConverter.ToInt32(record[2], 0);
                itemInfo.ItemProp = BitConverter.ToInt32(record[4], 0);
                itemInfo.ComineItemID = BitConverter.ToInt32(record[14], 0);
                itemInfo.OverlapNumber = BitConverter.ToInt32(record[12], 0);
                itemInfo.Icon = BitConverter.ToInt32(record[5], 0);
                itemInfo.CombineItemCount = BitConverter.ToInt32(record[13], 0);
                itemInfo.ItemDesc = GetLanguageText(Encoding.Unicode.GetString(record[10]));
                int canUse = BitConverter.ToInt32(record[6], 0);
                if (canUse == 0)
                {
                    itemInfo.CanUse = false;
                }
                else
                {
                    itemInfo.CanUse = true;
                }
                itemInfo.SellPrice = BitConverter.ToInt32(record[11], 0);
                itemInfo.UseGetId = BitConverter.ToInt32(record[9], 0);
                itemInfo.GetNumber = BitConverter.ToInt32(record[7], 0);
                itemInfo.OutputLevel1 = Encoding.Unicode.GetString(record[16]);
                itemInfo.OutputLevel2 = Encoding.Unicode.GetString(record[17]);
                itemInfo.OutputLevel3 = Encoding.Unicode.GetString(record[18]);
                itemInfo.reduceTime = Encoding.Unicode.GetString(record[19]);
                itemInfo.price = BitConverter.ToInt32(record[20], 0);

                break;
            }
        }
    }

    /// <summary>
    /// The type argument selects a bag and item type pair: 1 means bag 2 with item type 16, 2 means
    /// bag 1 with item type 1, and 3 means bag 1 with item type 2. Any other type returns an empty
    /// list. Only id, icon, name, description and price are filled.
    /// </summary>
    public static List<ItemInfo> GetItemIDList(int type)
    {
        List<ItemInfo> itemList = new List<ItemInfo>();

        for (int i = 0; i < ItemTableRecordNumber; i++)
        {
            List<byte[]> record = ItemTableDatas[i];

            bool needCheck = false;
            if (type == 1)
            {
                int bagType = BitConverter.ToInt32(record[2], 0);
                int itemType = BitConverter.ToInt32(record[3], 0);

                if (bagType == 2 && itemType == 16)
                {
                    needCheck = true;
                }
            }
            else if (type == 2)
            {
                int bagType = BitConverter.ToInt32(record[2], 0);
                int itemType = BitConverter.ToInt32(record[3], 0);

                if (bagType == 1 && itemType == 1)
                {
                    needCheck = true;
                }
            }
            else if (type == 3)
            {
                int bagType = BitConverter.ToInt32(record[2], 0);
                int itemType = BitConverter.ToInt32(record[3], 0);

                if (bagType == 1 && itemType == 2)
                {
                    needCheck = true;
                }
            }

            if (needCheck)
            {
                ItemInfo item = new ItemInfo();
                item.ID = BitConverter.ToInt32(record[0], 0);
                item.Icon = BitConverter.ToInt32(record[5], 0);
                item.ItemName = GetLanguageText(Encoding.Unicode.GetString(record[1]));
                item.ItemDesc = GetLanguageText(Encoding.Unicode.GetString(record[10]));
                item.price = BitConverter.ToInt32(record[20], 0);
                itemList.Add(item);
            }

        }
        return itemList;
    }

    /// <summary>
    /// Builds a Hashtable of MonsterAbility keyed by the boxed monster id. A repeated id makes
    /// Hashtable.Add throw ArgumentException. Names and descriptions are not translated here.
    /// </summary>
    public static Hashtable GetMonsterAbility()
    {
        Hashtable ht = new Hashtable();
        for (int i = 0; i < LevelMonsterTableNumber; i++)
        {
            List<byte[]> record = LevelMonsterTableDatas[i];

            MonsterAbility ma = new MonsterAbility();
            ma.skillList = new List<int>();   // the table gives monsters no skills
            ma.MonsterID = BitConverter.ToInt32(record[0], 0);
            ma.MonsterName = Encoding.Unicode.GetString(record[1]);
            ma.MonsterType = BitConverter.ToInt32(record[2], 0);
            ma.SubMonsterType = BitConverter.ToInt32(record[3], 0);
            ma.Nation = BitConverter.ToInt32(record[4], 0);
            ma.Desc = Encoding.Unicode.GetString(record[5]);
            ma.MonsterLevel = BitConverter.ToInt32(record[6], 0);
            ma.DefType = BitConverter.ToInt32(record[7], 0);

            ma.hp = BitConverter.ToInt32(record[8], 0);
            ma.att = BitConverter.ToInt32(record[9], 0);
            ma.dfs = BitConverter.ToInt32(record[10], 0);
            ma.BaoJiRate = BitConverter.ToSingle(record[11], 0);
            ma.BaoJiDamage = BitConverter.ToSingle(record[12], 0);

            ma.DamageAddin = BitConverter.ToSingle(record[13], 0);
            ma.DamageSubscribe = BitConverter.ToSingle(record[14], 0);
            ma.ChuanTouForce = BitConverter.ToSingle(record[15], 0);

            ma.CDTime = BitConverter.ToSingle(record[16], 0);
            ma.Distance = BitConverter.ToSingle(record[17], 0);
            //依赖攻击半径衡量是否攻击到领主城
            ma.Redius = BitConverter.ToSingle(record[18], 0);
            ma.AttOffset = BitConverter.ToSingle(record[19], 0);
            ma.Rav = BitConverter.ToSingle(record[20], 0);
            ma.RavBody = BitConverter.ToSingle(record[21], 0);
            ma.Speed = BitConverter.ToSingle(record[22], 0);
            ma.UnitCount = BitConverter.ToInt32(record[23], 0);
            ma.AttackContinueTime = BitConverter.ToSingle(record[24], 0);
            ma.AttackTimes = BitConverter.ToInt32(record[25], 0);
            ma.MonsterPrefabName = Encoding.Unicode.GetString(record[26]);
            ma.scale = BitConverter.ToSingle(record[27], 0);
            ma.AttRadioName = Encoding.Unicode.GetString(record[28]);
            ma.MoveRadioName = Encoding.Unicode.GetString(record[29]);

            ht.Add(ma.MonsterID, ma);
        }

        return ht;
    }

    /// <summary>
    /// Builds a Hashtable of UnitRes keyed by the boxed unit id. As in GetMonsterAbility, a
    /// repeated id throws on Add.
    /// </summary>
    public static Hashtable GetUnitRes()
    {
        Hashtable ht = new Hashtable();
        for (int i = 0; i < UnitResTableNumber; i++)
        {
            List<byte[]> record = UnitResTableDatas[i];

            UnitRes ur = new UnitRes();
            ur.UnitID = BitConverter.ToInt32(record[0], 0);
            ur.IconID = BitConverter.ToInt32(record[1], 0);
            ur.PrefabName = Encoding.Unicode.GetString(record[2]);
            ur.Scale = BitConverter.ToSingle(record[3], 0);
            ur.AttRadioName = Encoding.Unicode.GetString(record[4]);
            ur.MoveRadioName = Encoding.Unicode.GetString(record[5]);
            ur.DeadModleName = Encoding.Unicode.GetString(record[6]);

            ht.Add(ur.UnitID, ur);
        }

        return ht;
    }

    /// <summary>
    /// Returns the factor in column 2 for an exact attacker and defender pair. When no pair matches
    /// it returns 1, so the result can be used directly as a multiplier.
    /// </summary>
    public static float GetUnitRelation(int attSubID, int dfsSubID)
    {
        float value = 1;

        for (int i = 0; i < UnitRelationTableNumber; i++)
        {
            List<byte[]> record = UnitRelationTableDatas[i];
            int aic = BitConverter.ToInt32(record[0], 0);
            int dic = BitConverter.ToInt32(record[1], 0);

            if (attSubID.Equals(aic) && dfsSubID.Equals(dic))
            {
                value = BitConverter.ToSingle(record[2], 0);
                return value;
            }
        }

        return value;
    }

    /// <summary>
    /// Returns the factor of the first row for the attacker and reports that row's defender in
    /// dfsSubID. dfsSubID is overwritten on every row scanned, so on no match it holds the last
    /// row's defender, or 0 for an empty table, while the result is 0.
    /// </summary>
    public static float GetUnitRelation(int attSubID, out int dfsSubID)
    {
        float value = 0;
        dfsSubID = 0;
        for (int i = 0; i < UnitRelationTableNumber; i++)
        {
            List<byte[]> record = UnitRelationTableDatas[i];
            int aic = BitConverter.ToInt32(record[0], 0);
            dfsSubID = BitConverter.ToInt32(record[1], 0);

            if (attSubID.Equals(aic))
            {
                value = BitConverter.ToSingle(record[2], 0);
                return value;
            }
        }

        return value;
    }

    /// <summary>
    /// bufferID is always echoed back. The lists and the other fields are only set when a row
    /// matches, and the loop has no break, so the last matching row wins.
    /// </summary>
    public static void GetBufferInfo(int bufferID, out BufferInfo bufferInfo)
    {
        bufferInfo = new BufferInfo();
        bufferInfo.bufferID = bufferID;

        for (int i = 0; i < BufferTableNumber; i++)
        {
            List<byte[]> record = BufferTableDatas[i];
            int tempBufferID = BitConverter.ToInt32(record[0], 0);
            if (tempBufferID.Equals(bufferID))
            {
                bufferInfo.duration = BitConverter.ToInt32(record[3], 0);
                bufferInfo.interval = BitConverter.ToInt32(record[4], 0);

                // affecttype and affectvalue are parallel lists: entry k of one pairs with entry k
                // of the other, and consumers must keep them aligned.
                bufferInfo.affecttype = new List<Common.PropName>();
                bufferInfo.affectvalue = new List<float>();
                bufferInfo.addinPropValue = new List<float>();

                float tempIncreaseValue = BitConverter.ToSingle(record[5], 0);
                // A zero duration marks a one-off buff. Its column 5 value is always added as an
                // HP effect, even when that value is 0. For timed buffs, column 5 is not used.
                if (bufferInfo.duration == 0)
                {
                    //一次性buff
                    bufferInfo.bufferType = 1;
                    bufferInfo.affecttype.Add(Common.PropName.HP);
                    bufferInfo.affectvalue.Add(tempIncreaseValue);
                }
                else
                {
                    bufferInfo.bufferType = 2;
                }

                tempIncreaseValue = BitConverter.ToSingle(record[6], 0);
                // Columns 6 to 13 are added only when nonzero. A row with values only in attack
                // and move speed therefore yields two entries, ATK and MOVESPEED, in that order.
                if (tempIncreaseValue != 0)
                {
                    bufferInfo.affecttype.Add(Common.PropName.ATK);
                    bufferInfo.affectvalue.Add(tempIncreaseValue);
                }

                tempIncreaseValue = BitConverter.ToSingle(record[7], 0);
                if (tempIncreaseValue != 0)
                {
                    bufferInfo.affecttype.Add(Common.PropName.DFS);
                    bufferInfo.affectvalue.Add(tempIncreaseValue);
                }

                tempIncreaseValue = BitConverter.ToSingle(record[8], 0);
                if (tempIncreaseValue != 0)
                {
                    bufferInfo.affecttype.Add(Common.PropName.CRITRATE);
                    bufferInfo.affectvalue.Add(tempIncreaseValue);
                }

                tempIncreaseValue = BitConverter.ToSingle(record[9], 0);
                if (tempIncreaseValue != 0)
                {
                    bufferInfo.affecttype.Add(Common.PropName.CRITHURT);
                    bufferInfo.affectvalue.Add(tempIncreaseValue);
                }

                tempIncreaseValue = BitConverter.ToSingle(record[10], 0);
                if (tempIncreaseValue != 0)
                {
                    bufferInfo.affecttype.Add(Common.PropName.HURTADDIN);
                    bufferInfo.affectvalue.Add(tempIncreaseValue);
                }

                tempIncreaseValue = BitConverter.ToSingle(record[11], 0);
                if (tempIncreaseValue != 0)
                {
                    bufferInfo.affecttype.Add(Common.PropName.HURTSUB);
                    bufferInfo.affectvalue.Add(tempIncreaseValue);
                }

                tempIncreaseValue = BitConverter.ToSingle(record[12], 0);
                if (tempIncreaseValue != 0)
                {
                    bufferInfo.affecttype.Add(Common.PropName.CD);
                    bufferInfo.affectvalue.Add(tempIncreaseValue);
                }

                tempIncreaseValue = BitConverter.ToSingle(record[13], 0);
                if (tempIncreaseValue != 0)
                {
                    bufferInfo.affecttype.Add(Common.PropName.MOVESPEED);
                    bufferInfo.affectvalue.Add(tempIncreaseValue);
                }

                //BUFF效果名
                bufferInfo.buffeffectname = Encoding.Unicode.GetString(record[14]);
                //士兵身上BUFF效果名
                bufferInfo.buffeffectsolidername = Encoding.Unicode.GetString(record[15]);
            }
        }
    }

    /// <summary>
    /// Returns the dialogue lines of one level in table order, with the sender and text chosen by
    /// the current language.
    /// </summary>
    public static List<Plot> GetPlot(int levelID)
    {
        List<Plot> list = new List<Plot>();
        for (int i = 0; i < PlotTableNumber; i++)
        {
            List<byte[]> record = PlotTableDatas[i];

            int lid = BitConverter.ToInt32(record[0], 0);
            if (lid.Equals(levelID))
            {
                int taskId = BitConverter.ToInt32(record[1], 0);
                Plot plot = new Plot();
                plot.taskID = taskId;
                plot.iconName = Encoding.Unicode.GetString(record[2]);
                plot.npcIcon = Encoding.Unicode.GetString(record[3]);
                // An empty NPC icon marks a line spoken by the player. Those lines take the
                // player's nickname from GameData instead of the table's sender column.
                plot.isMine = plot.npcIcon == string.Empty ? true : false;

                // Columns 4 and 5, 6 and 7, and 8 and 9 hold the simplified, traditional and
                // English variants. Any other language leaves npcName and Text unset, but the plot
                // is still added.
                if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN))
                {
                    string sender = Encoding.Unicode.GetString(record[4]);
                    string str = Encoding.Unicode.GetString(record[5]);

                    if (plot.isMine)
                    {
                        plot.npcName = GameData.GetInstance().NickName;
                    }
                    else
                    {
                        plot.npcName = sender;
                    }
                    plot.Text = str;
                }
                else if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJFAN))
                {
                    string sender = Encoding.Unicode.GetString(record[6]);
                    string str = Encoding.Unicode.GetString(record[7]);

                    if (plot.isMine)
                    {
                        plot.npcName = GameData.GetInstance().NickName;
                    }
                    else
                    {
                        plot.npcName = sender;
                    }
                    plot.Text = str;
                }
                else if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.ENGLISH))
                {
                    string sender = Encoding.Unicode.GetString(record[8]);
                    string str = Encoding.Unicode.GetString(record[9]);

                    if (plot.isMine)
                    {
                        plot.npcName = GameData.GetInstance().NickName;
                    }
                    else
                    {
                        plot.npcName = sender;
                    }
                    plot.Text = str;
                }

                list.Add(plot);
            }
        }

        return list;
    }

    /// <summary>
    /// Returns every row whose type in column 0 and id in column 1 both match, in table order. The
    /// level-up and restitution code uses type 22 with the star count and reads element [0] of the
    /// result.
    /// </summary>
    public static List<DataTableData> GetDataTableData(int firType, int secType)
    {
        List<DataTableData> dataTableData = new List<DataTableData>();
        for (int i = 0; i < DataTableNumber; i++)
        {
            List<byte[]> record = DataTableDatas[i];
            int type = BitConverter.ToInt32(record[0], 0);
            int id = BitConverter.ToInt32(record[1], 0);
            if (type.Equals(firType) && id.Equals(secType))
            {
                DataTableData temp = new DataTableData();
                temp.itemID = BitConverter.ToInt32(record[2], 0);
                temp.resID = BitConverter.ToInt32(record[3], 0);
                temp.Count = BitConverter.ToInt32(record[4], 0);

                dataTableData.Add(temp);
            }
        }

        return dataTableData;
    }

    /// <summary>
    /// Keys the rows of one type by their id in column 1. Two rows with the same type and id make
    /// Dictionary.Add throw ArgumentException.
    /// </summary>
    public static Dictionary<int, DataTableData> GetDataTableData2(int firType)
    {
        Dictionary<int, DataTableData> dataTableData = new Dictionary<int, DataTableData>();
        for (int i = 0; i < DataTableNumber; i++)
        {
            List<byte[]> record = DataTableDatas[i];
            int type = BitConverter.ToInt32(record[0], 0);
            int id = BitConverter.ToInt32(record[1], 0);
            if (type.Equals(firType))
            {
                DataTableData temp = new DataTableData();
                temp.itemID = BitConverter.ToInt32(record[2], 0);
                temp.resID = BitConverter.ToInt32(record[3], 0);
                temp.Count = BitConverter.ToInt32(record[4], 0);

                dataTableData.Add(id,temp);
            }
        }

        return dataTableData;
    }

    /// <summary>
    /// For type 4, itemID is taken from column 1, the id column, rather than from column 2 as in
    /// GetDataTableData.
    /// </summary>
    public static List<DataTableData> GetWorkerPrice()
    {
        List<DataTableData> dataTableData = new List<DataTableData>();
        for (int i = 0; i < DataTableNumber; i++)
        {
            List<byte[]> record = DataTableDatas[i];
            int type = BitConverter.ToInt32(record[0], 0);

            if (type == 4) //工人价格
            {
                DataTableData temp = new DataTableData();
                temp.itemID = BitConverter.ToInt32(record[1], 0);
                temp.resID =  BitConverter.ToInt32(record[3], 0);
                temp.Count = BitConverter.ToInt32(record[4], 0);

                dataTableData.Add(temp);
            }

        }

        return dataTableData;
    }

    /// <summary>
    /// Returns the value in column 4 of the first type 9 row, or 0 when there is none.
    /// </summary>
    public static int GetDiomnPrice()
    {
        int price = 0;
        for (int i = 0; i < DataTableNumber; i++)
        {
            List<byte[]> record = DataTableDatas[i];
            int type = BitConverter.ToInt32(record[0], 0);

            if (type == 9)
            {
                price = BitConverter.ToInt32(record[4], 0);

                break;
            }
        }

        return price;
    }

    /// <summary>
    /// Returns one string per row. For an unsupported language it adds an empty string, so the list
    /// still lines up with the rows.
    /// </summary>
    public static List<string> GetNewPlayerHintData()
    {
        List<string> hintData = new List<string>();

        for (int i = 0; i < NewPlayerHintTableNumber; i++)
        {
            List<byte[]> record = NewPlayerHintTableDatas[i];

            string str = string.Empty;

            if (GameLangrage.languageType == GameLangrage.LanguageType.CHANESEJIAN)
            {
                str = Encoding.Unicode.GetString(record[1]);
            }
            else if (GameLangrage.languageType == GameLangrage.LanguageType.CHANESEJFAN)
            {
                str = Encoding.Unicode.GetString(record[2]);
            }
            else if (GameLangrage.languageType == GameLangrage.LanguageType.ENGLISH)
            {
                str = Encoding.Unicode.GetString(record[3]);
            }

            hintData.Add(str);
        }

        return hintData;
    }

    /// <summary>
    /// type 0 searches main tasks and type 1 searches daily tasks, matching the task id in column
    /// 1. Any other type, or no match, returns an item with taskID 0.
    /// </summary>
    public static TaskItemData GetTaskData(int id, int type)
    {
        TaskItemData tempItem = new TaskItemData();
        tempItem.taskID = 0;
        if (type == 0)
        {
            //主线任务
            for (int i = 0; i < MainTaskTableNumber; i++)
            {
                List<byte[]> record = MainTaskTableDatas[i];
                int taskID = BitConverter.ToInt32(record[1], 0);
                if (taskID.Equals(id))
                {
                    tempItem.taskID = taskID;
                    tempItem.taskName = GetLanguageText(Encoding.Unicode.GetString(record[2]));
                    tempItem.taskDesc = GetLanguageText(Encoding.Unicode.GetString(record[3]));
                    tempItem.iconName = Encoding.Unicode.GetString(record[4]);
                    tempItem.finishStepNumber = BitConverter.ToInt32(record[9], 0);
                    tempItem.taskJumpType = Encoding.Unicode.GetString(record[10]);

                    tempItem.esp = BitConverter.ToInt32(record[11], 0);
                    tempItem.gold = BitConverter.ToInt32(record[12], 0);
                    tempItem.dim = BitConverter.ToInt32(record[13], 0);
                    tempItem.supply = BitConverter.ToInt32(record[14], 0);
                    tempItem.iron = BitConverter.ToInt32(record[15], 0);
                    tempItem.oil = BitConverter.ToInt32(record[16], 0);
                    tempItem.rewardItemList = Encoding.Unicode.GetString(record[17]);
                    tempItem.rewardItemNumberList = Encoding.Unicode.GetString(record[18]);
                    break;
                }
            }
        }
        else if (type == 1)
        {
            //每日任务
            for (int i = 0; i < DayTaskTableNumber; i++)
            {
                List<byte[]> record = DayTaskTableDatas[i];
                int taskID = BitConverter.ToInt32(record[1], 0);
                if (taskID.Equals(id))
                {
                    tempItem.taskID = taskID;
                    tempItem.taskName = GetLanguageText(Encoding.Unicode.GetString(record[2]));
                    tempItem.taskDesc = GetLanguageText(Encoding.Unicode.GetString(record[3]));
                    tempItem.iconName = Encoding.Unicode.GetString(record[4]);
                    tempItem.finishStepNumber = BitConverter.ToInt32(record[8], 0);
                    tempItem.taskJumpType = Encoding.Unicode.GetString(record[9]);

                    tempItem.esp = BitConverter.ToInt32(record[10], 0);
                    tempItem.oil = BitConverter.ToInt32(record[11], 0);
                    tempItem.activeValue = BitConverter.ToInt32(record[12], 0);
                    break;
                }
            }
        }

        return tempItem;
    }

    /// <summary>
    /// Reads the experience of the current level and of the next level. The loop stops at the next
    /// level's row, so the rows must be in ascending level order for the current level to be seen
    /// first. Levels that are missing leave exp at its default.
    /// </summary>
    public static void GetPlayerLevelData(int currlevel, out PlayerLevelData currPLD, out PlayerLevelData nextPLD)
    {
        currPLD = new PlayerLevelData();
        nextPLD = new PlayerLevelData();
        for (int i = 0; i < PlayerLevelTableDataRecordNumber; i++)
        {
            List<byte[]> record = PlayerLevelTableDatas[i];
            int level = BitConverter.ToInt32(record[0], 0);
            if (level.Equals(currlevel))
            {
                int posCount = BitConverter.ToInt32(record[1], 0);
                currPLD.exp = posCount;
            }
            else if (level.Equals(currlevel + 1))
            {
                int posCount = BitConverter.ToInt32(record[1], 0);
                nextPLD.exp = posCount;
                break;
            }
        }
    }

    /// <summary>
    /// Returns a new NationBuffer for the id in column 0, or null when the id is absent. The name
    /// and description are translated.
    /// </summary>
    public static NationBuffer GetNationBuff(int ID)
    {
        for (int i = 0; i < NationBuffTableNumber; i++)
        {
            List<byte[]> record = NationBuffTableDatas[i];
            int buffID = BitConverter.ToInt32(record[0], 0);
            if (buffID.Equals(ID))
            {
                NationBuffer tempNationBuff = new NationBuffer();
                tempNationBuff.id = BitConverter.ToInt32(record[0], 0);
                tempNationBuff.nation = BitConverter.ToInt32(record[1], 0);
                tempNationBuff.soliderNumber = BitConverter.ToInt32(record[2], 0);
                tempNationBuff.icon = BitConverter.ToInt32(record[3], 0);
                tempNationBuff.buffName = GetLanguageText(Encoding.Unicode.GetString(record[4]));
                tempNationBuff.buffDesc = GetLanguageText(Encoding.Unicode.GetString(record[5]));
                tempNationBuff.hpAdd = BitConverter.ToSingle(record[6], 0);
                tempNationBuff.attAdd = BitConverter.ToSingle(record[7], 0);
                tempNationBuff.defAdd = BitConverter.ToSingle(record[8], 0);
                tempNationBuff.crit = BitConverter.ToSingle(record[9], 0);
                tempNationBuff.critHurt = BitConverter.ToSingle(record[10], 0);
                tempNationBuff.hurtAdd = BitConverter.ToSingle(record[11], 0);
                tempNationBuff.hurtSub = BitConverter.ToSingle(record[12], 0);
                tempNationBuff.speed = BitConverter.ToSingle(record[13], 0);
                return tempNationBuff;
            }
        }
        return null;
    }

    /// <summary>
    /// Same result as the id overload, but the row is found by the nation in column 1 and the
    /// soldier count in column 2, and the first match wins.
    /// </summary>
    public static NationBuffer GetNationBuff(int nation, int soliderNumber)
    {
        for (int i = 0; i < NationBuffTableNumber; i++)
        {
            List<byte[]> record = NationBuffTableDatas[i];
            int n = BitConverter.ToInt32(record[1], 0);
            int s = BitConverter.ToInt32(record[2], 0);
            if (nation.Equals(n) && soliderNumber.Equals(s))
            {
                NationBuffer tempNationBuff = new NationBuffer();
                tempNationBuff.id = BitConverter.ToInt32(record[0], 0);
                tempNationBuff.nation = BitConverter.ToInt32(record[1], 0);
                tempNationBuff.soliderNumber = BitConverter.ToInt32(record[2], 0);
                tempNationBuff.icon = BitConverter.ToInt32(record[3], 0);
                tempNationBuff.buffName = GetLanguageText(Encoding.Unicode.GetString(record[4]));
                tempNationBuff.buffDesc = GetLanguageText(Encoding.Unicode.GetString(record[5]));
                tempNationBuff.hpAdd = BitConverter.ToSingle(record[6], 0);
                tempNationBuff.attAdd = BitConverter.ToSingle(record[7], 0);
                tempNationBuff.defAdd = BitConverter.ToSingle(record[8], 0);
                tempNationBuff.crit = BitConverter.ToSingle(record[9], 0);
                tempNationBuff.critHurt = BitConverter.ToSingle(record[10], 0);
                tempNationBuff.hurtAdd = BitConverter.ToSingle(record[11], 0);
                tempNationBuff.hurtSub = BitConverter.ToSingle(record[12], 0);
                tempNationBuff.speed = BitConverter.ToSingle(record[13], 0);
                return tempNationBuff;
            }
        }
        return null;
    }

    /// <summary>
    /// Decides from the first row for the position whether the player's level and VIP level from
    /// GameData both meet its requirements. It reports those requirements through the outputs,
    /// which stay 0 when the position is missing.
    /// </summary>
    public static bool CanOpenTeamPosition(int posIndex, out int openLevel, out int vipLevel)
    {
        openLevel = 0;
        vipLevel = 0;
        for (int i = 0; i < TeamPosActiveTableNumber; i++)
        {
            List<byte[]> record = TeamPosActiveTableDatas[i];
            int index = BitConverter.ToInt32(record[0], 0);
            if (index.Equals(posIndex))
            {
                openLevel = BitConverter.ToInt32(record[1], 0);
                vipLevel = BitConverter.ToInt32(record[2], 0);
                if (openLevel <= GameData.GetInstance().Level && vipLevel <= GameData.GetInstance().VipLevel)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Counts rows from the top until the first row whose required level exceeds the given level,
    /// so the rows must be sorted by level. With levels 1, 1, 5 and 10 and level 6, it returns 3.
    /// </summary>
    public static int CanOpenTeamPosCount(int level)
    {
        int count = 0;
        for (int i = 0; i < TeamPosActiveTableNumber; i++)
        {
            List<byte[]> record = TeamPosActiveTableDatas[i];
            int tempLevel = BitConverter.ToInt32(record[1], 0);
            if (tempLevel > level)
            {
                break;
            }
            count++;
        }

        return count;
    }

    /// <summary>
    /// desc and jump are left as the caller passed them when the task has no guide row.
    /// </summary>
    public static void GetMainTaskGuideInfo(int taskId, ref string desc, ref string jump)
    {
        for (int i = 0; i < MainTaskGuideTableNumber; i++)
        {
            List<byte[]> record = MainTaskGuideTableDatas[i];
            int id = BitConverter.ToInt32(record[0], 0);
            if (id == taskId)
            {
                desc = GetLanguageText(Encoding.Unicode.GetString(record[2]));
                jump = GetLanguageText(Encoding.Unicode.GetString(record[7]));
                break;
            }
        }
    }

    /// <summary>
    /// Appends one VIPTableItem per row to the caller's list without clearing it first. If
    /// Common.GetListIntData returns null for a column, the AddRange call throws
    /// ArgumentNullException.
    /// </summary>
    public static void GetVIPDescTableInfo(ref List<VIPTableItem> vipDescList)
    {
        for (int i = 0; i < VIPDescTableNumber; i++)
        {
            VIPTableItem tempItem = new VIPTableItem();
            List<byte[]> record = VIPDescTableDatas[i];
            int vipLevel = BitConverter.ToInt32(record[0], 0);

            tempItem.vipLevel = vipLevel;

            tempItem.descContentList = new List<int>();
            tempItem.valueList = new List<int>();
            tempItem.newList = new List<int>();
            tempItem.rewardIdList = new List<int>();
            tempItem.rewardCountList = new List<int>();

            string modifyIDList = Encoding.Unicode.GetString(record[1]);
            tempItem.descContentList.AddRange(Common.GetListIntData(modifyIDList));
            string modifyValueList = Encoding.Unicode.GetString(record[2]);
            tempItem.valueList.AddRange(Common.GetListIntData(modifyValueList));
            string newModifyIDList = Encoding.Unicode.GetString(record[3]);
            tempItem.newList.AddRange(Common.GetListIntData(newModifyIDList));
            string rewardIDList = Encoding.Unicode.GetString(record[4]);
            tempItem.rewardIdList.AddRange(Common.GetListIntData(rewardIDList));
            string rewardCountList = Encoding.Unicode.GetString(record[5]);
            tempItem.rewardCountList.AddRange(Common.GetListIntData(rewardCountList));

            tempItem.price = BitConverter.ToInt32(record[6], 0);

            vipDescList.Add(tempItem);
        }
    }

    /// <summary>
    /// Collects the column 4 value as text for types 10, 11 and 12, keyed by the type. A second row
    /// of any of these types makes Dictionary.Add throw.
    /// </summary>
    public static Dictionary<int, string> GetVipDataTableData()
    {
        Dictionary<int, string> reward = new Dictionary<int, string>();
        for (int i = 0; i < DataTableNumber; i++)
        {
            List<byte[]> record = DataTableDatas[i];
            int type = BitConverter.ToInt32(record[0], 0);
            if (type.Equals(10))
            {
                int energy = 0;
                energy = BitConverter.ToInt32(record[4], 0);

                reward.Add(10, energy.ToString());
            }
            else if (type.Equals(11))
            {
                int oil = 0;
                oil = BitConverter.ToInt32(record[4], 0);

                reward.Add(11, oil.ToString());
            }
            else if (type.Equals(12))
            {
                int dim = 0;
                dim = BitConverter.ToInt32(record[4], 0);

                reward.Add(12, dim.ToString());
            }
        }

        return reward;
    }


    /// <summary>
    /// Column 3 is parsed here as a list of function types, one record per type. This is the same
    /// column that GetVIPDescTableInfo reads as the new-function id list.
    /// </summary>
    public static List<VipOpenRecord> GetVipOpenRecordList()
    {
        // A row whose column 3 parses to null adds nothing. A row with k function types adds k
        // records that share its VIP level.
        List<VipOpenRecord> newVipOpenList = new List<VipOpenRecord>();
        for (int i = 0; i < VIPDescTableNumber; i++)
        {
            List<byte[]> record = VIPDescTableDatas[i];
            int vipLevel = BitConverter.ToInt32(record[0], 0);
            string newModifyIDList = Encoding.Unicode.GetString(record[3]);
            List<int> temp = Common.GetListIntData(newModifyIDList);

            if (temp != null)
            {
                foreach (int funcType in temp)
                {
                    VipOpenRecord record_ = new VipOpenRecord();
                    record_.vipLevel = vipLevel;
                    record_.funcType = funcType;

                    newVipOpenList.Add(record_);
                }
            }
        }

        return newVipOpenList;
    }

    /// <summary>
    /// Appends one item per row to the caller's list. The rank name is translated, and the float in
    /// column 5 goes to rankNumber.
    /// </summary>
    public static void GetTianTiTableInfo(ref List<TianTiTableItem> tiantiList)
    {
        for (int i = 0; i < TianTiTableNumber; i++)
        {
            TianTiTableItem tempItem = new TianTiTableItem();
            List<byte[]> record = TianTiTableDatas[i];

            tempItem.rankID = BitConverter.ToInt32(record[0], 0);
            tempItem.rankName = GetLanguageText(Encoding.Unicode.GetString(record[1]));
            tempItem.rankLevel = BitConverter.ToInt32(record[2], 0);
            tempItem.icon = Encoding.Unicode.GetString(record[3]);
            tempItem.rankExp = BitConverter.ToInt32(record[4], 0);
            tempItem.rankNumber = BitConverter.ToSingle(record[5], 0);
            tempItem.reaOverDecreaseExp = BitConverter.ToInt32(record[6], 0);
            tempItem.fightAwardID = BitConverter.ToInt32(record[7], 0);
            tempItem.fightWinAwardID = BitConverter.ToInt32(record[8], 0);
            tempItem.reasonAwardID = BitConverter.ToInt32(record[9], 0);
            tempItem.reasonAwardShowIDList = Encoding.Unicode.GetString(record[10]);
            tempItem.reasonAwardShowNumberList = Encoding.Unicode.GetString(record[11]);

            tiantiList.Add(tempItem);
        }
    }

    /// <summary>
    /// Returns the count in column 2 of the first row whose column 1 equals transDiff, or 0 when
    /// none does.
    /// </summary>
    public static int GetTransformTableResCount(int transResType, int transDiff)
    {
        for (int i = 0; i < TransformTableNumber; i++)
        {
            List<byte[]> record = TransformTableDatas[i];

            int id = BitConverter.ToInt32(record[1], 0);
            if (transDiff == id)
            {
                int count = BitConverter.ToInt32(record[2], 0);
                return count;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the raw text in column 4 for the first row whose column 1 equals diff, or an empty
    /// string.
    /// </summary>
    public static string GetCrowdCooperationTableItems(int diff)
    {
        for (int i = 0; i < CrowdCooperationTableNumber; i++)
        {
            List<byte[]> record = CrowdCooperationTableDatas[i];
            int id = BitConverter.ToInt32(record[1], 0);
            if (diff.Equals(id))
            {
                return Encoding.Unicode.GetString(record[4]);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Same lookup on the PVP table, returning column 10.
    /// </summary>
    public static string GetPVPCrowdTableItems(int diff)
    {
        for (int i = 0; i < PVPCrowdTableNumber; i++)
        {
            List<byte[]> record = PVPCrowdTableDatas[i];
            int id = BitConverter.ToInt32(record[1], 0);
            if (diff.Equals(id))
            {
                return Encoding.Unicode.GetString(record[10]);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the score in column 2 for the unit id in column 0, or 0 when the unit has no unlock
    /// row.
    /// </summary>
    public static int GetUnitUnlockTableScore(int unitID)
    {
        for (int i = 0; i < UnitUnlockTableNumber; i++)
        {
            List<byte[]> record = UnitUnlockTableDatas[i];

            int score = BitConverter.ToInt32(record[2], 0);
            int tempUnitID = BitConverter.ToInt32(record[0], 0);
            if (tempUnitID.Equals(unitID))
            {
                return score;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns every unit with its unlock score, sorted ascending by score. List.Sort is unstable,
    /// so units with equal scores may swap.
    /// </summary>
    public static List<UnlockTableData> GetUnitUnLockTableData()
    {
        List<UnlockTableData> unlockTableDatas = new List<UnlockTableData>();

        for (int i = 0; i < UnitUnlockTableNumber; i++)
        {
            List<byte[]> record = UnitUnlockTableDatas[i];

            int score = BitConverter.ToInt32(record[2], 0);
            int tempUnitID = BitConverter.ToInt32(record[0], 0);

            UnlockTableData unlockData = new UnlockTableData();
            unlockData.ID = tempUnitID;
            unlockData.unlockScore = score;

            unlockTableDatas.Add(unlockData);
        }
        unlockTableDatas.Sort((left,right) =>{
            return left.unlockScore.CompareTo(right.unlockScore);
        });

        return unlockTableDatas;
    }

    /// <summary>
    /// Writes the float in column 2 for the exact own and foe pair. When no pair matches, useValue
    /// keeps the caller's value, so the caller's initial value acts as the default.
    /// </summary>
    public static void GetUnitDefeatTableData(int attUnitType, int defenceType, ref float useValue)
    {
        //用途1，同兵种数据 2，克制兵种数据 3，被克兵种数据
        for (int i = 0; i < UnitDefeatTableNumber; i++)
        {
            List<byte[]> record = UnitDefeatTableDatas[i];

            int ownUnitType = BitConverter.ToInt32(record[0], 0);
            int foeUnitType = BitConverter.ToInt32(record[1], 0);

            if (attUnitType == ownUnitType && defenceType == foeUnitType)
            {
                useValue = BitConverter.ToSingle(record[2], 0);
                break;
            }
        }
    }

    /// <summary>
    /// Lists the foe types this unit type deals extra damage to. These come from rows with the unit
    /// in column 0 and a positive column 2, and rows with values of zero or below are left out.
    /// </summary>
    public static List<NatureFoe> GetDamageAddinList(int armyUnitType)
    {
        List<NatureFoe> natureFoes = new List<NatureFoe>();
        
        for (int i = 0; i < UnitDefeatTableNumber; i++)
        {
            List<byte[]> record = UnitDefeatTableDatas[i];

            int ownUnitType = BitConverter.ToInt32(record[0], 0);
            int foeUnitType = BitConverter.ToInt32(record[1], 0);

            if (ownUnitType == armyUnitType)
            {
                float useValue = BitConverter.ToSingle(record[2], 0);
                if (useValue > 0)
                {
                    NatureFoe naFoe = new NatureFoe();
                    naFoe.armyType = foeUnitType;
                    naFoe.value = useValue;
                    natureFoes.Add(naFoe);
                }
            }
        }

        return natureFoes;
    }

    /// <summary>
    /// The mirror query: rows with the unit as foe in column 1 and a positive column 3 give the
    /// attacker types from column 0 whose damage against it is reduced.
    /// </summary>
    public static List<NatureFoe> GetDamageDecreaseList(int armyUnitType)
    {
        List<NatureFoe> natureFoes = new List<NatureFoe>();

        for (int i = 0; i < UnitDefeatTableNumber; i++)
        {
            List<byte[]> record = UnitDefeatTableDatas[i];

            int ownUnitType = BitConverter.ToInt32(record[0], 0);
            int foeUnitType = BitConverter.ToInt32(record[1], 0);

            if (foeUnitType == armyUnitType)
            {
                float useValue = BitConverter.ToSingle(record[3], 0);
                if (useValue > 0)
                {
                    NatureFoe naFoe = new NatureFoe();
                    naFoe.armyType = ownUnitType;
                    naFoe.value = useValue;
                    natureFoes.Add(naFoe);
                }
            }
        }

        return natureFoes;
    }

    /// <summary>
    /// Queues the guide steps of one level in table order. It returns null rather than an empty
    /// queue when the level has none, so callers must check for null.
    /// </summary>
    public static Queue<Guide> GetGrideList(int level)
    {
        Queue<Guide> gridList = new Queue<Guide>();
        for (int i = 0; i < GuideTableNumber; i++)
        {
            List<byte[]> record = GuideTableDatas[i];

            int gLevel = BitConverter.ToInt32(record[0], 0);
            if (gLevel.Equals(level))
            {
                Guide temp = new Guide();
                temp.level = gLevel;
                temp.parentName = Encoding.Unicode.GetString(record[1]);
                temp.name = Encoding.Unicode.GetString(record[2]);
                temp.audioClipName = Encoding.Unicode.GetString(record[4]);
                // The text comes from column 3 for simplified Chinese, 15 for traditional and 16
                // for English, and any other language leaves grideText unset.
                if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN))
                {
                    temp.grideText = Encoding.Unicode.GetString(record[3]);
                }
                else if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJFAN))
                {
                    temp.grideText = Encoding.Unicode.GetString(record[15]);
                }
                else if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.ENGLISH))
                {
                    temp.grideText = Encoding.Unicode.GetString(record[16]);
                }

                int inFight = BitConverter.ToInt32(record[5], 0);
                // Only the exact value 1 sets the flags; any other number counts as false.
                if (inFight == 1)
                {
                    temp.inFight = true;
                }
                else
                {
                    temp.inFight = false;
                }
                int needSave = BitConverter.ToInt32(record[6], 0);
                if (needSave == 1)
                {
                    temp.needSave = true;
                }
                else
                {
                    temp.needSave = false;
                }

                temp.mapOBJName = Encoding.Unicode.GetString(record[7]);
                temp.progress = BitConverter.ToSingle(record[8], 0);
                temp.logID = BitConverter.ToSingle(record[9], 0);
                temp.logText = Encoding.Unicode.GetString(record[10]);
                temp.offset = Encoding.Unicode.GetString(record[11]);
                temp.jumpType = BitConverter.ToInt32(record[12], 0);
                temp.jumpProgress = BitConverter.ToSingle(record[13], 0);
                temp.fingerType = BitConverter.ToInt32(record[17], 0);
                temp.headPos = BitConverter.ToInt32(record[18], 0);

                gridList.Enqueue(temp);
            }
        }

        if (gridList.Count > 0)
        {
            return gridList;
        }
        else
        {
            return null;
        }
    }

    public static string GetTipsTableData()
    {
        // The integer Random.Range excludes its upper bound, so index runs from 0 to
        // TipsTableNumber − 1. With no rows it returns 0, and the list access then throws.
        int index = UnityEngine.Random.Range(0, TipsTableNumber);
        List<byte[]> record = TipsTableDatas[index];

        return GetLanguageText(Encoding.Unicode.GetString(record[0]));
    }

    public static string GetErrorCodeTableData(string codeText)
    {
        for (int i = 0; i < ErrorCodeTableNumber; i++)
        {
            List<byte[]> record = ErrorCodeTableDatas[i];

            // Spaces are trimmed from the code text and the message before comparing and
            // returning, so padded table cells still match.
            string cText = Encoding.Unicode.GetString(record[2]);
            cText = cText.Trim(' ');
            if (cText.Equals(codeText))
            {
                string desc = Encoding.Unicode.GetString(record[1]).Trim(' ');
                desc = GetLanguageText(desc);
                return desc;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the translated message for the id, or an empty string when it is absent.
    /// </summary>
    public static string GetBroadcastTableData(int id)
    {
        for (int i = 0; i < BroadcastTableNumber; i++)
        {
            List<byte[]> record = BroadcastTableDatas[i];

            int bid = BitConverter.ToInt32(record[0], 0);
            if (bid.Equals(id))
            {
                string content = Encoding.Unicode.GetString(record[1]);

                content = GetLanguageText(content);

                return content;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Looks up the unit and claz pair in the JinJie table. It returns gold cost from column 2,
    /// item count and id from columns 11 and 12, and the equipment level list text from column 13,
    /// with defaults when no row matches.
    /// </summary>
    public static UnitClazCostData GetUnitClazTableData(int unitID, int claz)
    {
        UnitClazCostData result = new UnitClazCostData();

        for (int i = 0; i < UnitJinJieTableNumber; i++)
        {
            List<byte[]> record = UnitJinJieTableDatas[i];

            int tempUnitID = BitConverter.ToInt32(record[0], 0);
            int tempClaz = BitConverter.ToInt32(record[1], 0);

            if (tempUnitID == unitID && claz == tempClaz)
            {
                result.goldCost = BitConverter.ToInt32(record[2], 0);
                result.itemCost = BitConverter.ToInt32(record[11], 0);
                result.itemId = BitConverter.ToInt32(record[12], 0);
                result.eqiupLevelList = Encoding.Unicode.GetString(record[13]);

                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Reads the same table by unit.tid and claz. It returns flat attack, defence and health from
    /// columns 8, 9 and 7, and float factors from columns 4 to 6.
    /// </summary>
    public static UnitClazPowerData GetUnitClazPower(Unit unit, int claz)
    {
        UnitClazPowerData result = new UnitClazPowerData();
        for (int i = 0; i < UnitJinJieTableNumber; i++)
        {
            List<byte[]> record = UnitJinJieTableDatas[i];

            int tempUnitID = BitConverter.ToInt32(record[0], 0);
            int tempClaz = BitConverter.ToInt32(record[1], 0);

            if (tempUnitID == unit.tid && tempClaz == claz)
            {
                result.atk = BitConverter.ToInt32(record[8], 0);
                result.dfs = BitConverter.ToInt32(record[9], 0);
                result.hp = BitConverter.ToInt32(record[7], 0);
                result.hp_p = BitConverter.ToSingle(record[4], 0);
                result.atk_p = BitConverter.ToSingle(record[5], 0);
                result.dfs_p = BitConverter.ToSingle(record[6], 0);

                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Matches id, type and level. The list columns are parsed only when their text is longer than
    /// two characters, so "[3]" is parsed while "[]" or an empty cell leaves the lists unassigned
    /// here.
    /// </summary>
    public static void GetScienceSkillData(int itemId, int level, int sciType, out ScienceSkillItemTable itemSkill)
    {
        itemSkill = new ScienceSkillItemTable();
        
        for (int i = 0; i < ScienceSkillTableNumber; i++)
        {
            List<byte[]> record = ScienceSkillTableDatas[i];
            int id = BitConverter.ToInt32(record[0], 0);
            int l = BitConverter.ToInt32(record[2], 0);
            int type = BitConverter.ToInt32(record[4], 0);

            if (id == itemId && type == sciType && level == l)
            {
                itemSkill.id = id;
                itemSkill.level = l;
                itemSkill.type = type;
                itemSkill.name = GetLanguageText(Encoding.Unicode.GetString(record[1]));
                itemSkill.icon = BitConverter.ToInt32(record[3], 0);

                string pre = Encoding.Unicode.GetString(record[5]);
                string pre_lev = Encoding.Unicode.GetString(record[6]);
                int count;
                if (pre.Length > 2)
                {
                    count = pre.Length / 2;
                    itemSkill.pre = new List<int>();
                    itemSkill.pre_lev = new List<int>();
                    itemSkill.pre.AddRange(Common.GetListIntData(pre));
                    itemSkill.pre_lev.AddRange(Common.GetListIntData(pre_lev));
                }
                

                // next_lv comes from column 7 and next from column 8. The length test uses column
                // 7 alone, so the two lists are created together.
                string next_q = Encoding.Unicode.GetString(record[7]);
                string next = Encoding.Unicode.GetString(record[8]);
                if (next_q.Length > 2)
                {
                    count = next_q.Length / 2;
                    itemSkill.next_lv = new List<int>();
                    itemSkill.next = new List<int>();
                    itemSkill.next_lv.AddRange(Common.GetListIntData(next_q));
                    itemSkill.next.AddRange(Common.GetListIntData(next));
                }

                string res_type = Encoding.Unicode.GetString(record[9]);
                string res_cont = Encoding.Unicode.GetString(record[10]);
                // The resource lists are gated on the length of the resource-type text, and the
                // cost text in column 10 is parsed along with them.
                if (res_type.Length > 2)
                {
                    int len = next_q.Length / 2;
                    itemSkill.res_type = new List<int>();
                    itemSkill.res_cont = new List<int>();
                    itemSkill.res_type.AddRange(Common.GetListIntData(res_type));
                    itemSkill.res_cont.AddRange(Common.GetListIntData(res_cont));
                }
                
                itemSkill.time = Encoding.Unicode.GetString(record[11]);
                itemSkill.price = BitConverter.ToInt32(record[12], 0);
                itemSkill.desc = GetLanguageText(Encoding.Unicode.GetString(record[13]));
                itemSkill.hp_add = BitConverter.ToSingle(record[15], 0);
                itemSkill.att_add = BitConverter.ToSingle(record[16], 0);
                itemSkill.def_add = BitConverter.ToSingle(record[17], 0);
                itemSkill.crit_pr = BitConverter.ToSingle(record[18], 0);
                itemSkill.crit_hurt = BitConverter.ToSingle(record[19], 0);
                itemSkill.speed = BitConverter.ToSingle(record[20], 0);
                itemSkill.gold_main = BitConverter.ToSingle(record[21], 0);
                itemSkill.gold_resist = BitConverter.ToSingle(record[22], 0);
                itemSkill.lb_output = BitConverter.ToSingle(record[23], 0);
                itemSkill.unit_res = BitConverter.ToSingle(record[24], 0);
                itemSkill.unit_time = BitConverter.ToSingle(record[25], 0);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the id of the first row with a positive output bonus in column 23, or 0.
    /// </summary>
    public static int GetLogisticProductionSkillID()
    {
        for (int i = 0; i < ScienceSkillTableNumber; i++)
        {
            List<byte[]> record = ScienceSkillTableDatas[i];
            int id = BitConverter.ToInt32(record[0], 0);
            float lb_output = BitConverter.ToSingle(record[23], 0);

            if (lb_output > 0)
            {
                return id;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the id of the first row whose column 14 list starts with armyType. A list that
    /// parses as non-null but is empty throws on the [0] access.
    /// </summary>
    public static int GetRestResSkillID(int armyType)
    {
        for (int i = 0; i < ScienceSkillTableNumber; i++)
        {
            List<byte[]> record = ScienceSkillTableDatas[i];
            int id = BitConverter.ToInt32(record[0], 0);
            string unit_res_type = Encoding.Unicode.GetString(record[14]);

            List<int> resTypeList = Common.GetListIntData(unit_res_type);
            if (resTypeList != null && armyType == resTypeList[0])
            {
                return id;
            }
        }

        return 0;
    }

    /// <summary>
    /// Same decoding as the overload with sciType, but without the type filter. The first row with
    /// a matching id and level is taken, whatever its type.
    /// </summary>
    public static void GetScienceSkillData(int itemId, int level, out ScienceSkillItemTable itemSkill)
    {
        itemSkill = new ScienceSkillItemTable();
        for (int i = 0; i < ScienceSkillTableNumber; i++)
        {
            List<byte[]> record = ScienceSkillTableDatas[i];
            int id = BitConverter.ToInt32(record[0], 0);
            int l = BitConverter.ToInt32(record[2], 0);
            int type = BitConverter.ToInt32(record[4], 0);

            if (id == itemId && level == l)
            {
                itemSkill.id = id;
                itemSkill.level = l;
                itemSkill.type = type;
                itemSkill.name = GetLanguageText(Encoding.Unicode.GetString(record[1]));
                itemSkill.icon = BitConverter.ToInt32(record[3], 0);

                string pre = Encoding.Unicode.GetString(record[5]);
                string pre_lev = Encoding.Unicode.GetString(record[6]);
                int count;
                if (pre.Length > 2)
                {
                    count = pre.Length / 2;
                    itemSkill.pre = new List<int>();
                    itemSkill.pre_lev = new List<int>();
                    itemSkill.pre.AddRange(Common.GetListIntData(pre));
                    itemSkill.pre_lev.AddRange(Common.GetListIntData(pre_lev));
                }


                string next_q = Encoding.Unicode.GetString(record[7]);
                string next = Encoding.Unicode.GetString(record[8]);
                if (next_q.Length > 2)
                {
                    count = next_q.Length / 2;
                    itemSkill.next_lv = new List<int>();
                    itemSkill.next = new List<int>();
                    itemSkill.next_lv.AddRange(Common.GetListIntData(next_q));
                    itemSkill.next.AddRange(Common.GetListIntData(next));
                }

                string res_type = Encoding.Unicode.GetString(record[9]);
                string res_cont = Encoding.Unicode.GetString(record[10]);
                if (res_type.Length > 2)
                {
                    int len = next_q.Length / 2;
                    itemSkill.res_type = new List<int>();
                    itemSkill.res_cont = new List<int>();
                    itemSkill.res_type.AddRange(Common.GetListIntData(res_type));
                    itemSkill.res_cont.AddRange(Common.GetListIntData(res_cont));
                }

                itemSkill.time = Encoding.Unicode.GetString(record[11]);
                itemSkill.price = BitConverter.ToInt32(record[12], 0);
                itemSkill.desc = GetLanguageText(Encoding.Unicode.GetString(record[13]));
                itemSkill.hp_add = BitConverter.ToSingle(record[15], 0);
                itemSkill.att_add = BitConverter.ToSingle(record[16], 0);
                itemSkill.def_add = BitConverter.ToSingle(record[17], 0);
                itemSkill.crit_pr = BitConverter.ToSingle(record[18], 0);
                itemSkill.crit_hurt = BitConverter.ToSingle(record[19], 0);
                itemSkill.speed = BitConverter.ToSingle(record[20], 0);
                itemSkill.gold_main = BitConverter.ToSingle(record[21], 0);
                itemSkill.gold_resist = BitConverter.ToSingle(record[22], 0);
                itemSkill.lb_output = BitConverter.ToSingle(record[23], 0);
                itemSkill.unit_res = BitConverter.ToSingle(record[24], 0);
                itemSkill.unit_time = BitConverter.ToSingle(record[25], 0);
                break;
            }
        }
    }

    /// <summary>
    /// Appends to the caller's list only the rows whose column 0 equals the current Game.Area cast
    /// to int, so each region sees its own price list.
    /// </summary>
    public static void GetChongTableData(ref List<ChongZhiTableItemData> itemDataList)
    {
        for (int i = 0; i < ChongZhiTableNumber; i++)
        {
            List<byte[]> record = ChongZhiTableDatas[i];

            int area = BitConverter.ToInt32(record[0], 0);
            if (area.Equals((int)Game.Area))
            {
                ChongZhiTableItemData temp = new ChongZhiTableItemData();
                temp.ID = BitConverter.ToInt32(record[1], 0);
                temp.type = BitConverter.ToInt32(record[2], 0);
                temp.name = GetLanguageText(Encoding.Unicode.GetString(record[3]));
                temp.price = BitConverter.ToSingle(record[4], 0);
                temp.goods = BitConverter.ToInt32(record[5], 0);
                temp.firstPresentCount = BitConverter.ToInt32(record[6], 0);
                temp.desc1 = GetLanguageText(Encoding.Unicode.GetString(record[7]));
                temp.presentCount = BitConverter.ToInt32(record[8], 0);
                temp.desc2 = GetLanguageText(Encoding.Unicode.GetString(record[9]));
                temp.symbol = Encoding.Unicode.GetString(record[10]);
                temp.orderID = Encoding.Unicode.GetString(record[11]);
                temp.icon = Encoding.Unicode.GetString(record[12]);
                temp.size = Encoding.Unicode.GetString(record[13]);
                temp.currencyType = Encoding.Unicode.GetString(record[14]);
                itemDataList.Add(temp);
            }
        }
    }

    /// <summary>
    /// Appends one item per row, with a translated name, the item id from column 2 and the count
    /// from column 3.
    /// </summary>
    public static void GetArmyResearchInfo(ref List<ArmyResearchItem> unitItemList)
    {
        for (int i = 0; i < ArmyResearchTableNumber; i++)
        {
            ArmyResearchItem tempItem = new ArmyResearchItem();
            List<byte[]> record = ArmyResearchDatas[i];

            tempItem.tid = BitConverter.ToInt32(record[0], 0);
            tempItem.name = GetLanguageText(Encoding.Unicode.GetString(record[1]));
            tempItem.item_id = BitConverter.ToInt32(record[2], 0);
            tempItem.item_cnt = BitConverter.ToInt32(record[3], 0);
            unitItemList.Add(tempItem);
        }
    }

    /// <summary>
    /// Returns null when no row has both the type and the level, so callers must check for null
    /// before using the result.
    /// </summary>
    public static LogisticBaseTableItem GetLogisticTableData(int type, int level)
    {
        for (int i = 0; i < LogisticBaseTableNumber; i++)
        {
            List<byte[]> record = LogisticBaseTableDatas[i];

            int tempType = BitConverter.ToInt32(record[0], 0);
            int tempLevel = BitConverter.ToInt32(record[1], 0);

            if (tempType.Equals(type) && tempLevel.Equals(level))
            {
                LogisticBaseTableItem temp = new LogisticBaseTableItem();
                temp.level = tempLevel;
                temp.production = BitConverter.ToInt32(record[2], 0);
                temp.addProduction = BitConverter.ToInt32(record[3], 0);
                temp.levelupResType = Encoding.Unicode.GetString(record[4]);

                temp.levelupResCount = Encoding.Unicode.GetString(record[5]);
                temp.time = Encoding.Unicode.GetString(record[6]);
                temp.price = BitConverter.ToInt32(record[7], 0);
                return temp;
            }

        }

        return null;
    }

    public static string GetResFrom(int id)
    {
        //{资源id:id(32位int
        //资源名称:name(wchar_t[32])
        //}

        string tResFrom = string.Empty;
        // The loop has no break, so if the id occurs twice the last row wins. A missing id returns
        // an empty string.
        for (int i = 0; i < ResFromShowTTableNumber; i++)
        {
            List<byte[]> record = ResFromShowTableDatas[i];
            int tid = BitConverter.ToInt32(record[0], 0);
            if (id == tid)
            {
                tResFrom =GetLanguageText( Encoding.Unicode.GetString(record[1]));
            }
        }

        return tResFrom;
    }

    /// <summary>
    /// Matches a string id in column 0. When nothing matches it returns a fresh record with default
    /// fields rather than null.
    /// </summary>
    public static ResPointTableRecord GetResPointTableData(string ID)
    {
        ResPointTableRecord tempData = new ResPointTableRecord();

        for (int i = 0; i < GroupFightResPointTableNumber; i++)
        {
            List<byte[]> record = GroupFightResPointTableDatas[i];
            string tableID = Encoding.Unicode.GetString(record[0]);
            if (tableID.Equals(ID))
            {
                tempData.name = GetLanguageText(Encoding.Unicode.GetString(record[1]));
                tempData.level = BitConverter.ToInt32(record[2], 0);
                tempData.allHp = BitConverter.ToInt32(record[3], 0);
                tempData.resID = BitConverter.ToInt32(record[7], 0);
                tempData.allResCount = BitConverter.ToInt32(record[8], 0);
                tempData.icon = Encoding.Unicode.GetString(record[14]);
                tempData.modelName = Encoding.Unicode.GetString(record[15]);
                return tempData;
            }
        }

        return tempData;
    }

    /// <summary>
    /// Translation is a linear search of column 0 for the exact text. It returns column 1 for
    /// traditional Chinese and column 2 for English, and the input unchanged when nothing matches
    /// or the translation table is empty.
    /// </summary>
    public static string GetLanguageText(string text,bool istrue=false)
    {
        for (int i = 0; i < TranslateTableNumber; i++)
        {
            List<byte[]> record = TranslateTableDatas[i];
            string tableid = Encoding.Unicode.GetString(record[0]);

            // For simplified Chinese the first iteration already returns the input, so source
            // texts are taken to be simplified Chinese.
            if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN))
            {
                return text;
            }
            else if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJFAN))
            {
                if (tableid.Equals(text))
                {
                    return Encoding.Unicode.GetString(record[1]);
                }
            }
            else if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.ENGLISH))
            {
                if (tableid.Equals(text))
                {
                    return Encoding.Unicode.GetString(record[2]);
                }
            }
        }

        return text;
    }

    /// <summary>
    /// Returns the raw template fields for the mail type in column 0, or an empty MailDataLanguage
    /// when the type is absent.
    /// </summary>
    public static MailDataLanguage GetMailDataLanguage(int type)
    {
        MailDataLanguage tempItem = new MailDataLanguage();
        for (int i = 0; i < MailLanguTableNumber; i++)
        {
            List<byte[]> record = MailLanguageTableDatas[i];
            int tableType = BitConverter.ToInt32(record[0], 0);
            if (tableType==type)
            {
                tempItem.mailType = tableType;
                tempItem.touxiang = Encoding.Unicode.GetString(record[1]);
                tempItem.sender = Encoding.Unicode.GetString(record[2]);
                tempItem.title = Encoding.Unicode.GetString(record[3]);
                tempItem.content = Encoding.Unicode.GetString(record[4]);
                break;
            }
        }

        return tempItem;
    }

    /// <summary>
    /// Every row for the chapter fills one star slot: star 1 and star 2 fill their own slots, and
    /// any other star value goes to slot 3, so a row with star 5 overwrites slot 3. Later rows
    /// overwrite earlier ones.
    /// </summary>
    public static ChapterAward GetAwardResCount(int chapterType, int chapterID)
    {
        ChapterAward result = new ChapterAward();
        for (int i = 0; i < StarAwardTableNumber; i++)
        {
            List<byte[]> record = StarAwardTableDatas[i];

            int type = BitConverter.ToInt32(record[0], 0);
            int id = BitConverter.ToInt32(record[1], 0);
            int star = BitConverter.ToInt32(record[2], 0);

            if (chapterType == type && id == chapterID)
            {
                if (star == 1)
                {
                    result.awardStar1 = BitConverter.ToInt32(record[3], 0);
                    result.awardNumber1 = BitConverter.ToInt32(record[5], 0);
                }
                else if (star == 2)
                {
                    result.awardStar2 = BitConverter.ToInt32(record[3], 0);
                    result.awardNumber2 = BitConverter.ToInt32(record[5], 0);
                }
                else
                {
                    result.awardStar3 = BitConverter.ToInt32(record[3], 0);
                    result.awardNumber3 = BitConverter.ToInt32(record[5], 0);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the price in column 1 for the buy count in column 0, or 0 when that count is absent.
    /// </summary>
    public static int GetBuQainDimonPrice(int buyTimes)
    {
        int tempCount = 0;
        for (int i = 0; i < BuQianPriceTableNumber; i++)
        {
            List<byte[]> record = BuQianPiceTableDatas[i];
            int tempType = BitConverter.ToInt32(record[0], 0);
            if (tempType == buyTimes)
            {
                tempCount = BitConverter.ToInt32(record[1], 0);
                break;
            }
        }

        return tempCount;
    }

    /// <summary>
    /// Returns the parsed base stats in column 6 of the unit, or null when the unit is absent.
    /// </summary>
    public static List<float> GetLevelUpBaseData(int unitID)
    {
        for (int i = 0; i < NatureTableDataRecordNumber; i++)
        {
            List<byte[]> record = NatureTableDatas[i];
            int id = BitConverter.ToInt32(record[0], 0);
            if (id.Equals(unitID))
            {
                string st = Encoding.Unicode.GetString(record[6]);
                List<float> jichuList = Common.GetListFloatData(st);
                return jichuList;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the parsed growth values in column 28 of the unit, or null when the unit is absent.
    /// </summary>
    public static List<float> GetLevelUpGlowData(int unitID)
    {
        for (int i = 0; i < NatureTableDataRecordNumber; i++)
        {
            List<byte[]> record = NatureTableDatas[i];
            int id = BitConverter.ToInt32(record[0], 0);
            if (id.Equals(unitID))
            {
                string st = Encoding.Unicode.GetString(record[28]);
                List<float> glownList = Common.GetListFloatData(st);

                return glownList;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the growth value in column 6 for the equipment, or 0 when the equipment is absent.
    /// </summary>
    public static float GetEquipUpgradeData(int equipID)
    {
        for (int i = 0; i < PeiJianLevelUpRecondNumber; i++)
        {
            List<byte[]> record = PeiJianLevelUpDatas[i];
            int id = BitConverter.ToInt32(record[0], 0);
            if (id.Equals(equipID))
            {
                float value = BitConverter.ToSingle(record[6], 0);

                return value;
            }
        }

        return 0;
    }

    /// <summary>
    /// Builds the cost and stat gain of one unit level-up. The first loop reads the level row and
    /// the second loop applies the stat curve to the unit's growth values. Fields whose row is
    /// missing keep their defaults.
    /// </summary>
    public static NextLevelInfo GetLevelInfo(int unitID, int unitLevel, int stars)
    {
        NextLevelInfo nextLevelInfo = new NextLevelInfo();
        for (int i = 0; i < ArmyLevelUpTableNumber; i++)
        {
            List<byte[]> record = ArmyLevelUpTableDatas[i];
            int tableID = BitConverter.ToInt32(record[0], 0);
            // The type 22 percentage is fetched on every row, but it is indexed only when the
            // level matches, and that access throws if no row of type 22 has the given star count.
            List<DataTableData> starUpKongzhiData = GetDataTableData(22, stars);
            if (tableID.Equals(unitLevel))
            {
                // The base experience is scaled by the percentage: a base of 500 with a Count of
                // 120 gives floor(500 × 1.2) = 600.
                nextLevelInfo.nextExp = Mathf.FloorToInt(BitConverter.ToInt32(record[1], 0) *(starUpKongzhiData[0].Count/100.0f));
                nextLevelInfo.nextGold = BitConverter.ToInt32(record[2], 0);
                nextLevelInfo.nextDiamond = BitConverter.ToInt32(record[6], 0);
                nextLevelInfo.getExp = BitConverter.ToInt32(record[3], 0);
                break;
            }
        }

        for (int i = 0; i < NatureTableDataRecordNumber; i++)
        {
            List<byte[]> record = NatureTableDatas[i];
            int tableID = BitConverter.ToInt32(record[0], 0);
            if (tableID.Equals(unitID))
            {
                string st = Encoding.Unicode.GetString(record[6]);
                List<float> jichuList = Common.GetListFloatData(st);

                string stt = Encoding.Unicode.GetString(record[28]);
                List<float> glownList = Common.GetListFloatData(stt);

                // At level 100 and above the stat gains are zero, and getExp from the first loop
                // is also reset to 0.
                if (unitLevel >= 100)
                {
                    nextLevelInfo.nextAtk = 0;
                    nextLevelInfo.nextDfs = 0;
                    nextLevelInfo.nextHp = 0;
                    nextLevelInfo.getExp = 0;
                }
                else
                {
                    // The gain is the difference of the floored curve values at L and L + 1. With
                    // growth 10 at L = 1, the curve gives (0 + 90) × 10 / 1000 = 0.9, floored to
                    // 0. At L = 2 it gives (1000 + 360) × 10 / 1000 = 13.6, floored to 13, so
                    // nextAtk is 13.
                    float attack_1 = ((unitLevel - 1) * levelUpCoff1 + Mathf.FloorToInt(unitLevel / levelUpCoff2) * unitLevel * levelUpCoff3) * glownList[0] / 1000;
                    float defense_1 = ((unitLevel - 1) * levelUpCoff1 + Mathf.FloorToInt(unitLevel / levelUpCoff2) * unitLevel * levelUpCoff3) * glownList[1] / 1000;
                    float hp_1 = ((unitLevel - 1) * levelUpCoff1 + Mathf.FloorToInt(unitLevel / levelUpCoff2) * unitLevel * levelUpCoff3) * glownList[2] / 1000;

                    unitLevel++;

                    float attack_2 = ((unitLevel - 1) * levelUpCoff1 + Mathf.FloorToInt(unitLevel / levelUpCoff2) * unitLevel * levelUpCoff3) * glownList[0] / 1000;
                    float defense_2 = ((unitLevel - 1) * levelUpCoff1 + Mathf.FloorToInt(unitLevel / levelUpCoff2) * unitLevel * levelUpCoff3) * glownList[1] / 1000;
                    float hp_2 = ((unitLevel - 1) * levelUpCoff1 + Mathf.FloorToInt(unitLevel / levelUpCoff2) * unitLevel * levelUpCoff3) * glownList[2] / 1000;

                    nextLevelInfo.nextAtk = Mathf.FloorToInt(attack_2) - Mathf.FloorToInt(attack_1);
                    nextLevelInfo.nextDfs = Mathf.FloorToInt(defense_2) - Mathf.FloorToInt(defense_1);
                    nextLevelInfo.nextHp = Mathf.FloorToInt(hp_2) - Mathf.FloorToInt(hp_1);
                }

                break;
            }
        }

        return nextLevelInfo;
    }

    /// <summary>
    /// pos is 1-based: equipment slot pos − 1 supplies the current level, which must equal claz in
    /// the row for the unit's army type and star.
    /// </summary>
    public static EquipLevelupInfo GetEquipLevelUpInfo(Unit unit, int pos)
    {
        EquipLevelupInfo temp = new EquipLevelupInfo();
        for (int i = 0; i < PeiJianLevelUpExpendRecordNumber; i++)
        {
            List<byte[]> record = PeiJianLevelUpExpendDatas[i];

            int armyType = BitConverter.ToInt32(record[0], 0);
            int star = BitConverter.ToInt32(record[1], 0);
            int claz = BitConverter.ToInt32(record[2], 0);

            if (unit.army_type == armyType && unit.star == star)
            {
                if (unit.equitInfo[pos - 1].level == claz)
                {
                    // Army type 1 reads its resource cost from column 3, and every other army type
                    // reads it from column 4.
                    if (armyType == 1)
                    {
                        temp.resCount = BitConverter.ToInt32(record[3], 0);
                    }
                    else
                    {
                        temp.resCount = BitConverter.ToInt32(record[4], 0);
                    }

                    // Slot pos reads its item lists from columns 3 + 2·pos and 4 + 2·pos, so pos 3
                    // uses columns 9 and 10. Only the first list element is taken, and an empty or
                    // null list throws. A pos outside 1 to 6 leaves the item fields at their
                    // defaults.
                    if (pos == 1)
                    {
                        temp.itemID = Common.GetListIntData(Encoding.Unicode.GetString(record[5]))[0];
                        temp.itemNumber = Common.GetListIntData(Encoding.Unicode.GetString(record[6]))[0];
                    }
                    else if (pos == 2)
                    {
                        temp.itemID = Common.GetListIntData(Encoding.Unicode.GetString(record[7]))[0];
                        temp.itemNumber = Common.GetListIntData(Encoding.Unicode.GetString(record[8]))[0];
                    }
                    else if (pos == 3)
                    {
                        temp.itemID = Common.GetListIntData(Encoding.Unicode.GetString(record[9]))[0];
                        temp.itemNumber = Common.GetListIntData(Encoding.Unicode.GetString(record[10]))[0];
                    }
                    else if (pos == 4)
                    {
                        temp.itemID = Common.GetListIntData(Encoding.Unicode.GetString(record[11]))[0];
                        temp.itemNumber = Common.GetListIntData(Encoding.Unicode.GetString(record[12]))[0];
                    }
                    else if (pos == 5)
                    {
                        temp.itemID = Common.GetListIntData(Encoding.Unicode.GetString(record[13]))[0];
                        temp.itemNumber = Common.GetListIntData(Encoding.Unicode.GetString(record[14]))[0];
                    }
                    else if (pos == 6)
                    {
                        temp.itemID = Common.GetListIntData(Encoding.Unicode.GetString(record[15]))[0];
                        temp.itemNumber = Common.GetListIntData(Encoding.Unicode.GetString(record[16]))[0];
                    }
                    break;
                }
            }
        }

        return temp;
    }

    /// <summary>
    /// Returns the stat gain of one equipment level-up, or 0 when the equipment is absent or the
    /// level is 100 or more. With a growth value of 1, level 9 gives floor(8000 / 1000) = 8 and
    /// level 10 gives floor((9000 + 9000) / 1000) = 18, so the step from 9 to 10 is 10.
    /// </summary>
    public static float GetEquipValue(int equipID, int level)
    {
        for (int i = 0; i < PeiJianLevelUpRecondNumber; i++)
        {
            List<byte[]> record = PeiJianLevelUpDatas[i];
            int tempID = BitConverter.ToInt32(record[0], 0);
            if (equipID.Equals(tempID))
            {
                if (level >= 100)
                {
                    return 0;
                }
                float value = BitConverter.ToSingle(record[6], 0);
                float nowLvValue = ((level - 1) * equipLevelUpCoff1 + Mathf.FloorToInt(level / equipLevelUpCoff2) * level * equipLevelUpCoff3) * value / 1000;
                level++;
                float nextLvValue = ((level - 1) * equipLevelUpCoff1 + Mathf.FloorToInt(level / equipLevelUpCoff2) * level * equipLevelUpCoff3) * value / 1000;
                return Mathf.FloorToInt(nextLvValue) - Mathf.FloorToInt(nowLvValue);
            }
        }

        return 0;
    }

    /// <summary>
    /// Matches the id alone, so column 3 is taken from whichever level row of the skill comes
    /// first.
    /// </summary>
    public static int GetSkillType(int skillID)
    {
        for (int i = 0; i < SkillTableNumber; i++)
        {
            List<byte[]> record = SkillTableDatas[i];
            int tableSkillID = BitConverter.ToInt32(record[0], 0);
            if (tableSkillID.Equals(skillID))
            {
                return BitConverter.ToInt32(record[3], 0);
            }
        }

        return 0;
    }

    /// <summary>
    /// Levels of 0 or below are treated as level 1. The translated text is a format string whose
    /// {0} receives the integer in column 11, so a translation must keep that placeholder, and any
    /// other brace pattern makes string.Format throw FormatException.
    /// </summary>
    public static string GetSkillDesc(int skillID, int level)
    {
        if (level <= 0)
        {
            level = 1;
        }
        for (int i = 0; i < SkillTableNumber; i++)
        {
            List<byte[]> record = SkillTableDatas[i];
            int tableSkillID = BitConverter.ToInt32(record[0], 0);
            int tableLevel = BitConverter.ToInt32(record[12], 0);
            if (tableSkillID.Equals(skillID) && level.Equals(tableLevel))
            {
                int tableHurtValue = BitConverter.ToInt32(record[11], 0);
                string tableSkillMiaoshu =Encoding.Unicode.GetString(record[2]);
                tableSkillMiaoshu = GetLanguageText(tableSkillMiaoshu);
                string skillDesc = string.Format(tableSkillMiaoshu, tableHurtValue);
                return skillDesc;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the buffer id in column 8 for the exact skill and level, or 0 when there is none.
    /// </summary>
    public static int GetSkillBufferID(int skillID, int level)
    {
        for (int i = 0; i < SkillTableNumber; i++)
        {
            List<byte[]> record = SkillTableDatas[i];
            int tableSkillID = BitConverter.ToInt32(record[0], 0);
            int tablelevel = BitConverter.ToInt32(record[12], 0);
            if (tableSkillID.Equals(skillID) && level.Equals(tablelevel))
            {
                return BitConverter.ToInt32(record[8], 0);
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the integer in column 7 for the exact skill and level, or 0 when there is none.
    /// </summary>
    public static int GetSkillHurtValue(int skillID, int level)
    {
        for (int i = 0; i < SkillTableNumber; i++)
        {
            List<byte[]> record = SkillTableDatas[i];
            int tableSkillID = BitConverter.ToInt32(record[0], 0);
            int tablelevel = BitConverter.ToInt32(record[12], 0);
            if (tableSkillID.Equals(skillID) && level.Equals(tablelevel))
            {
                return BitConverter.ToInt32(record[7], 0);
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the translated name in column 1 of the first row of the skill, or an empty string.
    /// </summary>
    public static string GetSkillName(int skillID)
    {
        for (int i = 0; i < SkillTableNumber; i++)
        {
            List<byte[]> record = SkillTableDatas[i];
            int tableSkillID = BitConverter.ToInt32(record[0], 0);
            if (tableSkillID.Equals(skillID))
            {
                return GetLanguageText(Encoding.Unicode.GetString(record[1]));
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Reads the unlock level and the item and resource cost lists for the exact skill and level.
    /// When no row matches, an empty UpgradeSkillInfo is returned.
    /// </summary>
    public static UpgradeSkillInfo GetUpgradeSkillInfo(int skillID, int level)
    {
        UpgradeSkillInfo tempItem = new UpgradeSkillInfo();

        for (int i = 0; i < SkillTableNumber; i++)
        {
            List<byte[]> record = SkillTableDatas[i];
            int tableSkillID = BitConverter.ToInt32(record[0], 0);
            int tablelevel = BitConverter.ToInt32(record[12], 0);
            if (tableSkillID.Equals(skillID) && level.Equals(tablelevel))
            {
                tempItem.level = BitConverter.ToInt32(record[13], 0);

                tempItem.items = Common.GetListIntData(Encoding.Unicode.GetString(record[14]));
                tempItem.itemCounts = Common.GetListIntData(Encoding.Unicode.GetString(record[15]));

                tempItem.res = Common.GetListIntData(Encoding.Unicode.GetString(record[16]));
                tempItem.resCounts = Common.GetListIntData(Encoding.Unicode.GetString(record[17]));
                break;
            }
        }

        return tempItem;
    }

    /// <summary>
    /// Returns the icon in column 10 of the first row of the skill, or 0.
    /// </summary>
    public static int GetSkillIcon(int skillID)
    {
        for (int i = 0; i < SkillTableNumber; i++)
        {
            List<byte[]> record = SkillTableDatas[i];
            int tableSkillID = BitConverter.ToInt32(record[0], 0);
            if (tableSkillID.Equals(skillID))
            {
                int icon = BitConverter.ToInt32(record[10], 0);
                return icon;
            }
        }

        return 0;
    }

    /// <summary>
    /// Lists each skill once, using its level 1 row. Each entry starts at lv 0 and not carried, and
    /// its description comes from GetSkillDesc, which scans the table again.
    /// </summary>
    public static List<SkillItem> GetSkillList()
    {
        List<SkillItem> skillItemList = new List<SkillItem>();

        for (int i = 0; i < SkillTableNumber; i++)
        {
            List<byte[]> record = SkillTableDatas[i];

            int skillid = BitConverter.ToInt32(record[0], 0);
            int level = BitConverter.ToInt32(record[12], 0);

            if (level == 1)//表里面已是配置为1级
            {
                SkillItem temp = new SkillItem();
                temp.sid = skillid;//技能ID
                temp.name = GetLanguageText(Encoding.Unicode.GetString(record[1]));//技能名称
                temp.lv = 0;
                temp.icon = BitConverter.ToInt32(record[10], 0);//ICON
                temp.desc = GetSkillDesc(skillid, 1);//描述
                temp.carry = false;
                temp.unlockLv = BitConverter.ToInt32(record[13], 0);

                skillItemList.Add(temp);
            }
        }

        return skillItemList;
    }

    /// <summary>
    /// Returns the item id in column 1 mapped from the treasure id, or 0 when the treasure is
    /// absent.
    /// </summary>
    public static int GetTreasureIDToItemID(int treasureID)
    {
        for (int i = 0; i < DiKangQianXianAwardTreasureTableNumber; i++)
        {
            List<byte[]> record = DiKangQianXianAwardTreasureTableDatas[i];
            int treasureId = BitConverter.ToInt32(record[0], 0);
            if (treasureId == treasureID)
            {
                return BitConverter.ToInt32(record[1], 0);
            }
        }

        return 0;
    }

    /// <summary>
    /// Builds the resources and materials refunded for a unit. It adds one refund entry for
    /// equipment resources, one for gold, and the materials of every upgraded equipment slot, then
    /// sorts the whole list through Sort.SortRestitutionList.
    /// </summary>
    public static List<RestitutionItem> GetRestitutionItem(Unit unit)
    {
        List<RestitutionItem> restitutionItems = new List<RestitutionItem>();
        RestitutionItem equipRes = new RestitutionItem();
        RestitutionItem gold = new RestitutionItem();

        // The equipment resource entry uses one fixed item id for army type 1 and another for
        // every other type. The gold entry below uses a third fixed id.
        if (unit.army_type == 1)
        {
            equipRes.itemID = 41990001;
        }
        else
        {
            equipRes.itemID = 41990002;
        }
        equipRes.count = 0;

        gold.itemID = 41990004;
        gold.count = 0;

        for (int i = 0; i < unit.equitInfo.Count; i++)
        {
            EquitInfo equipInfo = unit.equitInfo[i];
            if (equipInfo.level > 1)
            {
                for (int j = 0; j < PeiJianLevelUpExpendRecordNumber; j++)
                {
                    List<byte[]> record = PeiJianLevelUpExpendDatas[j];

                    int armyType = BitConverter.ToInt32(record[0], 0);
                    int star = BitConverter.ToInt32(record[1], 0);
                    int claz = BitConverter.ToInt32(record[2], 0);

                    if (unit.army_type == armyType && unit.star == star)
                    {
                        // Only the row whose claz equals the slot level minus 1 is read. A slot at
                        // level 3 therefore refunds the row for claz 2, and slots at level 1
                        // refund nothing.
                        if (unit.equitInfo[i].level - 1 == claz)
                        {
                            string materialIDData = "[]";
                            string materialNumberData = "[]";

                            //耗资
                            equipRes.count += BitConverter.ToInt32(record[17], 0);

                            //耗材
                            switch (i)
                            {
                                case 0:
                                    materialIDData = Encoding.Unicode.GetString(record[18]);
                                    materialNumberData = Encoding.Unicode.GetString(record[19]);
                                    break;
                                case 1:
                                    materialIDData = Encoding.Unicode.GetString(record[20]);
                                    materialNumberData = Encoding.Unicode.GetString(record[21]);
                                    break;
                                case 2:
                                    materialIDData = Encoding.Unicode.GetString(record[22]);
                                    materialNumberData = Encoding.Unicode.GetString(record[23]);
                                    break;
                                case 3:
                                    materialIDData = Encoding.Unicode.GetString(record[24]);
                                    materialNumberData = Encoding.Unicode.GetString(record[25]);
                                    break;
                                case 4:
                                    materialIDData = Encoding.Unicode.GetString(record[26]);
                                    materialNumberData = Encoding.Unicode.GetString(record[27]);
                                    break;
                                case 5:
                                    materialIDData = Encoding.Unicode.GetString(record[28]);
                                    materialNumberData = Encoding.Unicode.GetString(record[29]);
                                    break;
                            }
                            List<int> materialIDS = Common.GetListIntData(materialIDData);
                            List<int> materialNumbers = Common.GetListIntData(materialNumberData);
                            for (int k = 0; k < materialIDS.Count; k++)
                            {
                                RestitutionItem tempRestItem = new RestitutionItem();
                                tempRestItem.itemID = materialIDS[k];
                                tempRestItem.count = materialNumbers[k];
                                restitutionItems.Add(tempRestItem);
                            }
                        }
                    }
                }
            }
        }

        // The resource and gold entries are added only when their totals are positive, so an
        // unupgraded unit returns only what its materials add.
        if (equipRes.count > 0)
        {
            restitutionItems.Add(equipRes);
        }

        if (unit.level > 1)
        {
            for (int i = 0; i < ArmyLevelUpTableNumber; i++)
            {
                List<byte[]> record = ArmyLevelUpTableDatas[i];
                int tableID = BitConverter.ToInt32(record[0], 0);
                // The gold refund is column 10 of the row for level − 1, scaled by the type 22
                // percentage for the unit's stars, and it needs that percentage row to exist.
                List<DataTableData> starUpKongzhiData = GetDataTableData(22, unit.star);
                if (tableID.Equals(unit.level - 1))
                {
                    gold.count = Mathf.FloorToInt(BitConverter.ToInt32(record[10], 0)*(starUpKongzhiData[0].Count/100.0f));
                    break;
                }
            }
        }

        if (gold.count > 0)
        {
            restitutionItems.Add(gold);
        }

        Sort.SortRestitutionList(restitutionItems);

        return restitutionItems;
    }

    /// <summary>
    /// Builds one rank reward per row: the rank range from column 0 and a merged reward list. The
    /// entries from columns 1 and 2 come first, then the item entries from columns 3 and 4, and
    /// items_id and items_cnt stay index-aligned.
    /// </summary>
    public static List<CSProtoData.GrabFlagRankRewardInfo> GetZhouChangRanktTableData()
    {
        List<CSProtoData.GrabFlagRankRewardInfo> go = new List<CSProtoData.GrabFlagRankRewardInfo>();
        for (int i = 0; i < ZhouChangRankTableNumber; i++ )
        {
            List<int> rewardRank = new List<int>();
            List<int> itemIDList = new List<int>();
            List<int> countList = new List<int>();
            CSProtoData.GrabFlagRankRewardInfo grabFlagRankRewardInfo = new CSProtoData.GrabFlagRankRewardInfo();
            List<byte[]> record = ZhouChangRankTableDatas[i];
            string rankdata = Encoding.Unicode.GetString(record[0]);
            rewardRank = Common.GetListIntData(rankdata);
            string papaIDdata = Encoding.Unicode.GetString(record[1]);
            List<int> papaIDList = Common.GetListIntData(papaIDdata);
            string papaCountData = Encoding.Unicode.GetString(record[2]);
            List<int> papaCountList = Common.GetListIntData(papaCountData);
            if (papaIDList!=null)
            {
                for(int k=0;k<papaIDList.Count;k++)
                {
                    // The ids in column 1 are added to the fixed base 41990000 before merging,
                    // while the ids in column 3 are used as they are.
                    itemIDList.Add(41990000 + papaIDList[k]);
                    countList.Add(papaCountList[k]);
                }
            }

            string itemIDdata = Encoding.Unicode.GetString(record[3]);
            List<int> itemIDDataList = Common.GetListIntData(itemIDdata);
            string itemCountData = Encoding.Unicode.GetString(record[4]);
            List<int> itemCountList = Common.GetListIntData(itemCountData);
            if (itemIDDataList != null)
            {
                for (int k = 0; k < itemIDDataList.Count; k++)
                {
                    itemIDList.Add(itemIDDataList[k]);
                    countList.Add(itemCountList[k]);
                }
            }

            grabFlagRankRewardInfo.rank_area = rewardRank;
            grabFlagRankRewardInfo.items_id = itemIDList;
            grabFlagRankRewardInfo.items_cnt = countList;
            go.Add(grabFlagRankRewardInfo);
        }

        return go;
    }

    public static ZhouChangeTableData GetZhouChangeFightData(int days, int difficult)
        {
            // Returns the first row for the difficulty and day, with both reward sources merged
            // the same way as in GetZhouChangRanktTableData. When nothing matches, its lists stay
            // unassigned.
            ZhouChangeTableData tableItem = new ZhouChangeTableData();
        for (int i = 0; i < ZhouChangTableNumber; i++ )
        {
            List<byte[]> record = ZhouChangTableDatas[i];
            int tabledifficult = BitConverter.ToInt32(record[0], 0);
            int tableday = BitConverter.ToInt32(record[1], 0);
            if (tabledifficult.Equals(difficult) && tableday.Equals(days))
            {
                tableItem.canFightArmyTypelist = new List<int>();
                tableItem.itemCountList = new List<int>();
                tableItem.itemIDList = new List<int>();

                string armyType = Encoding.Unicode.GetString(record[3]);
                tableItem.canFightArmyTypelist.AddRange(Common.GetListIntData(armyType));
                string papaIDdata = Encoding.Unicode.GetString(record[4]);
                List<int> papaIDList = new List<int>();
                papaIDList = Common.GetListIntData(papaIDdata);
                string papaCountData = Encoding.Unicode.GetString(record[5]);
                List<int> papaCountList = new List<int>();
                papaCountList = Common.GetListIntData(papaCountData);
                if (papaIDList != null)
                {
                    for (int k = 0; k < papaIDList.Count; k++)
                    {
                        tableItem.itemIDList.Add(41990000 + papaIDList[k]);
                        tableItem.itemCountList.Add(papaCountList[k]);
                    }
                }

                string itemIDdata = Encoding.Unicode.GetString(record[6]);
                List<int> itemIDList = new List<int>();
                itemIDList = Common.GetListIntData(itemIDdata);
                string itemCountData = Encoding.Unicode.GetString(record[7]);
                List<int> itemCountList = new List<int>();
                itemCountList = Common.GetListIntData(itemCountData);
                if (itemIDList != null)
                {
                    for (int k = 0; k < itemIDList.Count; k++)
                    {
                        tableItem.itemIDList.Add(itemIDList[k]);
                        tableItem.itemCountList.Add(itemCountList[k]);
                    }
                }
                return tableItem;
            }

        }
        return tableItem;
    }

    /// <summary>
    /// Maps an army to the id it uses on a given day and difficulty. dayNumber is used directly as
    /// the column index, because column 0 holds the army id.
    /// </summary>
    public static int GetActualID(int armyID, int dayNumber, int difficiult)
    {
        //{
        //兵种ID:armyID (int)
        //第一天兵种ID难度1:bingZhongIDd11(wchar_t[64])、、、
        //}
        for (int i = 0; i < ZhouChangArmyMappingTableNumber; i++)
        {
            List<byte[]> record = ZhouChangArmyMappingTableDatas[i];

            int id = BitConverter.ToInt32(record[0], 0);
            if (id.Equals(armyID))
            {
                // With dayNumber 2 and difficulty 3, the list in column 2 is parsed and its third
                // entry is returned. A difficulty below 1 or beyond the list length throws.
                string idList = Encoding.Unicode.GetString(record[dayNumber]);
                List<int> degreeTable = Common.GetListIntData(idList);
                return degreeTable[difficiult - 1];
            }
        }
        return 0;
    }

    /// <summary>
    /// Copies every row. The jump list in column 3 becomes an array, and a column that parses to
    /// null throws on ToArray.
    /// </summary>
    public static List<BeStrongItem> GetBeStrongTableItems()
    {
        List<BeStrongItem> itemList = new List<BeStrongItem>();
        for (int i = 0; i < BeStrongTableTableNumber; i++)
        {
            List<byte[]> record = BeStrongTableDatas[i];
            BeStrongItem temp = new BeStrongItem();
            temp.type = BitConverter.ToInt32(record[0], 0);
            temp.id = BitConverter.ToInt32(record[1], 0);
            temp.desc = GetLanguageText(Encoding.Unicode.GetString(record[2]));
            string jumpInfoData = Encoding.Unicode.GetString(record[3]);
            temp.jump = Common.GetListIntData(jumpInfoData).ToArray();
            temp.openType = BitConverter.ToInt32(record[4], 0);
            itemList.Add(temp);
        }

        return itemList;
    }

    /// <summary>
    /// Adds every row to the caller's dictionary, grouped by section in column 0 and then keyed by
    /// id in column 1. The dictionary is not cleared, so calling twice, or repeating a section and
    /// id pair, makes Add throw.
    /// </summary>
    public static void GetMainGuideTask(ref Dictionary<int, Dictionary<int, MainGuideTaskItem>> itemDict)
    {
        string data = string.Empty;
        for (int i = 0; i < MainGuideTableTableNumber; i++)
        {
            List<byte[]> record = MainGuideTableDatas[i];

            MainGuideTaskItem temp = new MainGuideTaskItem();
            temp.section = BitConverter.ToInt32(record[0], 0);
            temp.id = BitConverter.ToInt32(record[1], 0);
            temp.desc = GetLanguageText(Encoding.Unicode.GetString(record[2]));
            temp.type = BitConverter.ToInt32(record[3], 0);
            temp.levelId = BitConverter.ToInt32(record[4], 0);
            temp.progress = BitConverter.ToInt32(record[5], 0);
            temp.jump = BitConverter.ToInt32(record[6], 0);
            temp.exp = BitConverter.ToInt32(record[7], 0);

            data = Encoding.Unicode.GetString(record[8]);
            temp.res = Common.GetListIntData(data);
            data = Encoding.Unicode.GetString(record[9]);
            temp.resCount = Common.GetListIntData(data);
            data = Encoding.Unicode.GetString(record[10]);
            temp.items = Common.GetListIntData(data);
            data = Encoding.Unicode.GetString(record[11]);
            temp.itemsCount = Common.GetListIntData(data);

            if (!itemDict.ContainsKey(temp.section))
            {
                itemDict.Add(temp.section, new Dictionary<int, MainGuideTaskItem>());
            }

            itemDict[temp.section].Add(temp.id, temp);
        }
    }

    /// <summary>
    /// Rows with another product id are skipped, and the loop has no break, so the last row with
    /// the product id wins. When there is none, an empty RechargeCard is returned.
    /// </summary>
    public static RechargeCard RechargeCardDatas(int product_id)
    {
        RechargeCard temp = new RechargeCard();
        for (int i = 0; i < RechargeCardTableNumber; i++)
        {
            List<byte[]> record = RechargeCardTableDatas[i];

            int tableproductid = BitConverter.ToInt32(record[9], 0);
            if (tableproductid != product_id)
            {
                continue;
            }
            temp.id = BitConverter.ToInt32(record[0], 0);
            temp.tag = BitConverter.ToInt32(record[1], 0);
            temp.card_type = BitConverter.ToInt32(record[2], 0);
            temp.overlay = BitConverter.ToInt32(record[3], 0);
            // Each list column is parsed twice, once for the null test and once for the array. A
            // column that parses to null gives a null array instead of an empty one.
            temp.res_type = Common.GetListIntData(Encoding.Unicode.GetString(record[4])) == null ? null : Common.GetListIntData(Encoding.Unicode.GetString(record[4])).ToArray() ;
            temp.res_cnt = Common.GetListIntData(Encoding.Unicode.GetString(record[5])) == null ? null : Common.GetListIntData(Encoding.Unicode.GetString(record[5])).ToArray();
            temp.item_id = Common.GetListIntData(Encoding.Unicode.GetString(record[6])) == null ? null : Common.GetListIntData(Encoding.Unicode.GetString(record[6])).ToArray();
            temp.item_cnt = Common.GetListIntData(Encoding.Unicode.GetString(record[7])) == null ? null : Common.GetListIntData(Encoding.Unicode.GetString(record[7])).ToArray();
            temp.day = BitConverter.ToInt32(record[8], 0);
            temp.product_id = BitConverter.ToInt32(record[9], 0);
        }
        return temp;
    }

    public static string GetPlatfromPath()
    {
        return "jar:file://" + Application.dataPath + "!/assets/";
    }
    #endregion
}
