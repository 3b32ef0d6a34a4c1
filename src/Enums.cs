// Small enums and constant sets shared by the screens. Where a value is a message code, it is the
// command the matching handler is notified with: a server reply (MessageCmdConstant) or one of the
// UI codes listed in Common (10000 and up). Codes in the 30000 range are UI notices that no file in
// src sends; the sender (e.g. GameData) uses these names.

public enum MessageBoxType { CLOSE, ENTER, ENTERCANCEL, HINT }

/// <summary>
/// Members carry no explicit values, so NULL is 0 and IRON is 7. Each value follows the member's
/// position, so inserting a member renumbers every member after it.
/// </summary>
public enum SpeckalMessageBoxType { NULL, BUYGOLD, BUYOIL, CHONGZHI, SHOP, VIP, SUPPLY, IRON }

/// <summary>Leaderboard ids, sent as GetRankingListRequest.type.</summary>
public enum RankType { FIGHTVALUE = 1, DIKANGQIANXIAN = 2, DUOQI = 3, UNLOCKSCORE = 4, ZHOUCHANG = 5 }

/// <summary>
/// BULLET is 0 and SKILL is 4 by position, as in SpeckalMessageBoxType, so the same renumbering
/// follows from any insertion.
/// </summary>
public enum BULLETTYPE { BULLET, FIRE, RMB, ARTILLERY, SKILL }

/// <summary>Reference resolution of the UI art.</summary>
public static class ConstValue
{
    /// <summary>
    /// 1280 by 720 is a 16:9 frame. A screen 1920 pixels wide is 1.5 times the art width, but with
    /// both operands int, C# integer division of 1920 by 1280 gives 1, so a scale factor needs a
    /// float cast.
    /// </summary>
    public const int ART_ASPECTWIDTH = 1280;
    public const int ART_ASPECTHEIGHT = 720;
}

/// <summary>
/// Mixes all three code families. ARMY_JINJIE is a 30000-range UI code, ARMY_LEVEU is a server
/// reply and CAMP_JINJIE_INFO is a Common code. CAMP_JINJIE_INFO equals
/// ReflectMessageType.UpdateVisible, since both come from Common.CloseJinJieUI.
/// </summary>
public static class CmdEventCode
{
    public const int ARMY_JINJIE = 30019;
    /// <summary>
    /// Same value as ReflectMessageType.armyUpgrade and CampProtocol.CAMP_UNIT_UP_SYN_CMD. All
    /// three name the unit level-up reply.
    /// </summary>
    public const int ARMY_LEVEU = (int)MessageCmdConstant.S2CLEVELUPUNITRESPONSE;
    public const int CAMP_JINJIE_INFO = Common.CloseJinJieUI;
}

/// <summary>Activity page types (ActivityTagInfo.type).</summary>
public enum Activitype { CONLOAD = 1, PAYIN = 2, PayCount = 3, FIRSTPAY = 4, GETOIL = 5, GROWUP = 6, MONTHBOUNS = 7, SEVENDAY = 8, GREATG = 9 }

/// <summary>ArmyData.armyType values.</summary>
public static class ArmyType
{
    /// <summary>
    /// Actor and Tank carry the same numbers as General.TYPE_ACTOR and General.TYPE_TANK, so values
    /// taken from either class compare equal.
    /// </summary>
    public const int Actor = 1;
    public const int Tank = 2;
    /// <summary>
    /// Player is also 1, so an armyType of 1 matches both Actor and Player, and the two cannot be
    /// told apart by value.
    /// </summary>
    public const int Player = 1;
}

public static class General
{
    public const int TYPE_ACTOR = 1;
    public const int TYPE_TANK = 2;
    /// <summary>
    /// TYPE_DEFENSE = 3 has no counterpart in ArmyType.
    /// </summary>
    public const int TYPE_DEFENSE = 3;
}

public enum ArmyBigType { ParatrooperType = 1 }

public enum UnitType { PLAYER = 1 }

/// <summary>
/// These are const ints fixed at compile time, so each can serve as a case label. Update_Silver
/// takes 30006 from ReflectMessageType.gold.
/// </summary>
public static class DataReflectiveCMD
{
    public const int Update_CampData = (int)MessageCmdConstant.S2CCAMPUNITTINGRESPOSE;
    public const int Update_Silver = (int)ReflectMessageType.gold;
    /// <summary>
    /// Update_ClientTime, GameCommand.COMMAND_TIMEUP and PB.TIMEUP all equal
    /// S2CREFRESHTIMERRESPONSE. C# rejects two case labels with the same constant in one switch, so
    /// a switch may list only one of them.
    /// </summary>
    public const int Update_ClientTime = (int)MessageCmdConstant.S2CREFRESHTIMERRESPONSE;
    /// <summary>
    /// Same value as ReflectMessageType.resetCD.
    /// </summary>
    public const int Update_BuildingList = Common.CheckRepireFactoryRedPoint;
    /// <summary>
    /// Same value as CampProtocol.CAMP_UNIT_ZFLVL_SYN_CMD.
    /// </summary>
    public const int DATAREFLECTIVE_CMD_RESTITUTIONUNIT = (int)MessageCmdConstant.S2C_RECLAIM_UNIT_RESPONSE;
}

/// <summary>Calculation selector of Common.GetUnitUpgradeInfo.</summary>
public enum EnhanceRes { UpgradeLevel = 1, UpgradeClaz = 3 }

/// <summary>Ids in the function-open table.</summary>
public enum FuncOpenType { EN_FUNCOPEN_SAODANG = 1, EN_FUNCOPEN_HARD_FIGHT = 2, BEACHHEADEASY = 22, BEACHHEADHARD = 23, BEACHHEADEXCELLENT = 24 }

/// <summary>
/// ROBBERY = 17 sits in its own enum, apart from FuncOpenType, whose values jump from 2 to 22.
/// </summary>
public enum FuncOpenTableType { ROBBERY = 17 }

/// <summary>
/// Both members equal ReflectMessageType.setSkill and skillUpgrade, so casting between the two
/// enums keeps the meaning.
/// </summary>
public enum ProtrolTag
{
    Tag_DataCarrySkill = (int)MessageCmdConstant.S2CSKILLCARRYRESPONSE,
    Tag_DataUpgradeSkill = (int)MessageCmdConstant.S2CSKILLUPGRESPONSE,
}

/// <summary>
/// The values are 9, 10, 11 and 13, with 12 unnamed. Activitype also uses 9, for GREATG, so a
/// number must be read against the enum of its own table.
/// </summary>
public enum ACTIVITYTYPE { ACTIVITYTYPE_TOTALPAY = 9, ACTIVITYTYPE_TOTALCUNSUME = 10, ACTIVITYTYPE_FIGHTPOWER = 11, ACTIVITYTYPE_COLLECT_GOODS = 13 }

/// <summary>Server return code of a CD-key exchange.</summary>
public enum CDKeyErrorCode { }

/// <summary>
/// The three main-guide ids equal ReflectMessageType.newuser, set and exp. The account ids are the
/// 30000-range codes 30022 to 30024.
/// </summary>
public enum CSMsgID
{
    MainGuideMsgID = (int)MessageCmdConstant.S2CMAINLINERESPONSE,
    MainGuideProgressMsgID = (int)MessageCmdConstant.S2CMAINLINEPROGRESSCHANGENOTIFY,
    MainGuideSubmitMsgID = (int)MessageCmdConstant.S2CMAINLINESUBMITRESPONSE,
    AccountQueryMsgID = 30022,
    TransformMsgID = 30023,
    AccountListMsgID = 30024,
}

/// <summary>
/// CAMP_UNIT_LEVELUP_EQUIP_OPEN_CMD is the 30000-range code 30018. The other members reuse Common
/// and server reply codes, and CAMP_UNIT_ZFLVL_SYN_CMD equals
/// DataReflectiveCMD.DATAREFLECTIVE_CMD_RESTITUTIONUNIT.
/// </summary>
public enum CampProtocol
{
    CAMP_UNIT_LEVELUP_EQUIP_OPEN_CMD = 30018,
    CAMP_SYNC_INFO_CMD = Common.ShowArmyInfoAnchorMsgID,
    CAMP_UNIT_CLAZUP_SYN_CMD = (int)MessageCmdConstant.S2CCLAZUPRESPONSE,
    CAMP_UNIT_LEVELUP_EQUIP_SYN_CMD = (int)MessageCmdConstant.S2CEQUIMENTLEVEUPRESPONSE,
    CAMP_UNIT_UP_SYN_CMD = (int)MessageCmdConstant.S2CLEVELUPUNITRESPONSE,
    CAMP_UNIT_ZFLVL_SYN_CMD = (int)MessageCmdConstant.S2C_RECLAIM_UNIT_RESPONSE,
}

/// <summary>Star-award table types, the same codes as LevelType.</summary>
public enum ChapterAwardType { CHAPTER_AWARD_TYPE_NORMAL = 1, CHAPTER_AWARD_TYPE_HARD = 2 }

public enum ClientBagType { ClientBagType_Expendable = 3 }

public static class CommandID
{
    /// <summary>
    /// Takes its value from Common.CloseLanguageUI, the same as ReflectMessageType.VersionUpdate.
    /// </summary>
    public const int GAME_Reflective_10034 = Common.CloseLanguageUI;
}

public enum CopyMapTypeValue { COMMON = 1, ELITE = 2 }

public static class FightViewType
{
    public const int EXPOPERATION = 2;
}

public static class GameCommand
{
    /// <summary>
    /// Each constant is a server reply code, so these notices carry the matching response's
    /// command. COMMAND_TIMEUP is one of the three timer aliases.
    /// </summary>
    public const int COMMAND_BAG_UPDATEITEMCOUNT = (int)MessageCmdConstant.S2CEXCHANGERESPONSE;
    public const int COMMAND_TIMEUP = (int)MessageCmdConstant.S2CREFRESHTIMERRESPONSE;
    public const int COMMAND_LOGISTICS_BASE_IPDATE_SPEEDUP = (int)MessageCmdConstant.S2CBUILDSPDUPRESPONSE;
    public const int COMMAND_SCIENCE_SPEEDUP = (int)MessageCmdConstant.S2CSCIENCESPDUPRESPONSE;
}

public enum GameMessageDefine
{
    /// <summary>
    /// GAMEDATACHANGE equals ReflectMessageType.serviceChangeNickname.
    /// </summary>
    GAMEDATACHANGE = (int)MessageCmdConstant.S2CRENAMERESPONSE,
    VOICEMAINACHOR = Common.CloseCharactorUI,
}

/// <summary>
/// No member has the value 0 or 2. default(FIGHT_UNIT_STAUS) is 0, so an unset field holds an
/// unnamed value.
/// </summary>
public class GroupFightDefine
{
    /// <summary>Fight unit states on the legion map: 1 moves out, 3 flees back.</summary>
    public enum FIGHT_UNIT_STAUS { FIGHT_UNIT_STAUS_MOVING = 1, FIGHT_UNIT_STAUS_FLEEING = 3 }
}

/// <summary>
/// Signup is 0, Sign is 1 and Join is 2 by position. Signup is therefore also the value of an unset
/// field.
/// </summary>
public enum GroupFightState { Signup, Sign, Join }

public enum GroupMenInfoType { FIR, CAREER, CONTRI }

public enum InvitedMemberType { RECOMMENDATION, FRIEND, Ggroup }

public enum ItemPartLength { LEVELLEN = 4 }

public enum ItemSortType { CANUSE, Type, ID }

/// <summary>
/// Two types are named LanguageType: this class and the enum nested in GameLangrage. Inside
/// GameLangrage the name resolves to the nested enum. Chinese is CHANESEJIAN, the value that
/// GetCharactor maps to "1-" keys.
/// </summary>
public static class LanguageType
{
    public const GameLangrage.LanguageType Chinese = GameLangrage.LanguageType.CHANESEJIAN;
}

/// <summary>Level table types (column 1), also sent to the server.</summary>
public enum LevelType { LEVELTYPE_NORMAL = 1, LEVELTYPE_DYNAMIC = 2 }

public enum ObtainDimLevel { OBTAINDIMLEVEL_FIRST = 1, OBTAINDIMLEVEL_SECOND = 2, OBTAINDIMLEVEL_THIRD = 3 }

/// <summary>
/// TIMEUP is the third alias of the timer reply. TIME_MILITARY_UPGRADE (3) and
/// UnitPFTType.UNIT_BUILD_ID (4) are values of the same TimeupType field and must stay distinct.
/// </summary>
public static class PB
{
    public const int TIMEUP = (int)MessageCmdConstant.S2CREFRESHTIMERRESPONSE;
    public const int USERDATA = (int)MessageCmdConstant.S2CGETRESRESPONSE;
    /// <summary>GameDataReflctive.TimeupType of a logistic factory upgrade.</summary>
    public const int TIME_MILITARY_UPGRADE = 3;
}

public enum PVPCenterHallType { BEAUTIFULCOUNTRY = 1 }

public enum PVPOPERATOR { }

/// <summary>
/// BEACHHEAD copies PVPCenterUI.PVP_MODE.BEACHHEAD through an int cast, so the two compare equal
/// once both are cast to int.
/// </summary>
public enum PVPType { BEACHHEAD = (int)PVPCenterUI.PVP_MODE.BEACHHEAD }

/// <summary>
/// WALK is 0 and therefore also the default of an unset field.
/// </summary>
public enum PartyMemberGVGState { PARTY_MEMBER_GVG_WALK = 0, PARTY_MEMBER_GVG_FALLING = 1 }

/// <summary>
/// Values run explicitly from 1 to 4, and 0 names no office.
/// </summary>
public enum PartyOfficeInfo { PARTY_OFFICEINFO_PRESIDENT = 1, DPTMANAGER = 2, TEACHINGELDER = 3, PARTY_OFFICEINFO_NORMAL = 4 }

public static class ProtoMessageDefinition
{
    /// <summary>
    /// The begin-load and end-load ids reuse the Common codes that show and hide the PVP reset
    /// panel.
    /// </summary>
    public const int B2C_MultiDefenceBeginLoad = Common.ShowPVPResetDataPanel;
    public const int B2C_MultiDefenceEndLoad = Common.UnShowPVPResetDataPanel;
}

public enum ReflectiveCMD
{
    /// <summary>
    /// UI_CMD_UPDATE_ACTIVITY equals ReflectMessageType.ACTIVITYUPDATE.
    /// </summary>
    UI_CMD_UPDATE_ACTIVITY = (int)MessageCmdConstant.S2ACTIVITYRECEIVEREWARDRESPONSE,
    UI_CMD_UPDATE_ACTIVITYDIAMOND = (int)MessageCmdConstant.S2ACTIVITYBUYCZRESPONSE,
}

/// <summary>
/// Both enums name their only member MAXCOUNT, so the enum name selects 10 or 3. Formatted into
/// 1-173, (int)SaodangMaxCount.MAXCOUNT would read "扫荡10次".
/// </summary>
public enum SaodangMaxCount { MAXCOUNT = 10 }

public enum SaodangHardMaxCount { MAXCOUNT = 3 }

public enum SelectEquipHoleType { }

/// <summary>
/// ShopNItemType counts from 0 by position, while ShopNType below starts at 1 and is sent to the
/// server.
/// </summary>
public enum ShopNItemType { ALL, DICSELL, BAOXI, PRICE, FIRSHOP }

/// <summary>Shop tabs; the value is the shop type of ShopDataItem and of the refresh request.</summary>
public enum ShopNType { ZAHUO = 1, TIAOZHAN = 2, JINJI = 3, GROUP = 4, DIMON = 5 }

/// <summary>
/// SortType and UnitInfoItemType share member names with different numbers. TYPE is 4 here and 0
/// there, and LEVEL is 3 here and 4 there, so an int cast between them changes the meaning; convert
/// by name.
/// </summary>
public enum SortType { FIGHTIING, STAR, CLAZ, LEVEL, TYPE, ID, ONLINEUP }

public enum UnitInfoItemType { TYPE, ID, RANK, ONLINEUP, LEVEL }

/// <summary>
/// UNIT_BUILD_ID = 4 sits beside PB.TIME_MILITARY_UPGRADE = 3 in the same TimeupType space.
/// </summary>
public static class UnitPFTType
{
    /// <summary>GameDataReflctive.TimeupType of a unit build.</summary>
    public const int UNIT_BUILD_ID = 4;
}

/// <summary>Unit star grades (NatureItem.StarWr).</summary>
public enum UnitRankType { A = 1, S = 2, SS = 3, SSS = 4, SSSS = 5 }

/// <summary>
/// MSG_DRAWINFO equals ReflectMessageType.light.
/// </summary>
public enum enMessageRouterDefine { MSG_DRAWINFO = (int)MessageCmdConstant.S2C_LOTTERY_RESPONSE }

/// <summary>Science tabs.</summary>
public enum type { tank = 1, solider = 2, mon = 3 }

/// <summary>Main scene notices (MainScene.UpdateProtocol).</summary>
public enum ReflectMessageType
{
    /// <summary>
    /// The 30000-range members here are skill 30001, clear 30003, serviceRegister 30004, gold
    /// 30006, oil 30008, fire 30009, connectError 30012, serviceSitchFlagValid 30013, grabFlag
    /// 30014, serviceActionForbidden 30016 and serviceChangeIcon 30017. Codes 30018, 30019 and
    /// 30022 to 30024 are also taken elsewhere in this file, so a new UI code should avoid all of
    /// these.
    /// </summary>
    boardcast = (int)MessageCmdConstant.S2CNOTICENOTIFY,
    skill = 30001,
    shop = Common.OpenShopUIMsgID,
    abandOnMultInvite = (int)MessageCmdConstant.S2CGETRESCUEFRIENDSRESPONSE,
    clear = 30003,
    serviceRegister = 30004,
    vipUpdate = (int)MessageCmdConstant.S2CVIPINFOCHANGENOTIFY,
    newuser = (int)MessageCmdConstant.S2CMAINLINERESPONSE,
    set = (int)MessageCmdConstant.S2CMAINLINEPROGRESSCHANGENOTIFY,
    exp = (int)MessageCmdConstant.S2CMAINLINESUBMITRESPONSE,
    taskTip = (int)MessageCmdConstant.S2CQUESTINFORESPONSE,
    /// <summary>
    /// gold also feeds DataReflectiveCMD.Update_Silver, so renumbering it changes both.
    /// </summary>
    gold = 30006,
    diamond = (int)MessageCmdConstant.S2CREQUESTCHARGE,
    oil = 30008,
    armyUpgrade = (int)MessageCmdConstant.S2CLEVELUPUNITRESPONSE,
    Item = (int)MessageCmdConstant.S2CITEMNUMCHANGERESPONSE,
    fire = 30009,
    phyPower = (int)MessageCmdConstant.S2CGETOILFROMFRIENDRESPONSE,
    drawTip = (int)MessageCmdConstant.S2C_GET_LOTTERY_INFO_RESPONSE,
    light = (int)MessageCmdConstant.S2C_LOTTERY_RESPONSE,
    skillTip = (int)MessageCmdConstant.S2CSKILLSINFORESPONSE,
    setSkill = (int)MessageCmdConstant.S2CSKILLCARRYRESPONSE,
    skillUpgrade = (int)MessageCmdConstant.S2CSKILLUPGRESPONSE,
    serviceMilitaryLVReward = (int)MessageCmdConstant.S2CPLAYERATTRIBUTECHANGENOTIFY,
    spirit = (int)MessageCmdConstant.S2CTEAMSETTINGRESPONSE,
    resetCD = Common.CheckRepireFactoryRedPoint,
    PERPLAYNUMBER = (int)MessageCmdConstant.S2CRECVONLINEREWARDRESPONSE,
    WinOnlineAwardAnchor = Common.ShowOnlineAwardUI,
    duoqiRoom = (int)MessageCmdConstant.S2C_INVITE_MEMBER_NOTIFY,
    serviceTaskRedpoint = Common.TaskShowRedPointMsgID,
    serviceSendMail1 = Common.MailShowRedPointMsgID,
    serviceFriendsTip = Common.FriendShowRedPointMsgID,
    serviceResearch_tip = Common.ScienceRedPoint,
    serviceNotEnoughRes = Common.OpenBuyGoldUIMsgID,
    serviceRedpoint8 = Common.OpenBuySupplyUIMsgID,
    serviceRedpoint9 = Common.OpenBuyIronUIMsgID,
    serviceRedpoint5 = Common.LogistaticBaseRedPoint,
    serviceNotEnoughRes1 = Common.OpenBuyOilUIMsgID,
    scienceAnchorClose = Common.OpenChongZhiUIMsgID,
    serviceFirstRecharge = Common.ShowFirstPayInRedID,
    serviceRedpoint6 = Common.ShowActivityRedID,
    serviceCampLevelUpdateRedpoint = Common.CampUpdateResID,
    chongzhiKind = Common.ShowChongZhiHongDianID,
    twentyHours = Common.ShowHourAwardID,
    noEnoghRes1 = Common.OpenVIPUIMsgID,
    noEnoghRes2 = Common.OpenUseItemSupplyUIMsgID,
    noEnoghRes3 = Common.OpenUseItemIronUIMsgID,
    recvChat = Common.UpdateChatBarMsgID,
    groupFight = Common.GoJuntunScene,
    Activ = Common.ShowFirstACti,
    AboutUs = Common.CloseConfigUI,
    VersionUpdate = Common.CloseLanguageUI,
    connectError = 30012,
    UpdateVisible = Common.CloseJinJieUI,
    serviceSitchFlagValid = 30013,
    grabFlag = 30014,
    CampRecruitTip = (int)MessageCmdConstant.S2CUNLOCKUNITRESPONSE,
    ACTIVITYALLFINISH = (int)MessageCmdConstant.S2ACTIVITYINFORESPONSE,
    ReloadActivityButtions = (int)MessageCmdConstant.S2ACTIVITYLISTRESPONSE,
    /// <summary>
    /// ACTIVITYUPDATE is the same code as ReflectiveCMD.UI_CMD_UPDATE_ACTIVITY.
    /// </summary>
    ACTIVITYUPDATE = (int)MessageCmdConstant.S2ACTIVITYRECEIVEREWARDRESPONSE,
    duoqi = (int)MessageCmdConstant.S2CGRABFLAGADVERSARIESRESPONSE,
    PVPCENTER_MYROOM = (int)MessageCmdConstant.S2C_CHECK_MYROOM_INFO_RESPONSE,
    PVPCENTER_COME_CREATE_ROOM = (int)MessageCmdConstant.S2C_HALL_INFO_RESPONSE,
    RANK = (int)MessageCmdConstant.S2CRANKINGLISTRESPONSE,
    txexit = (int)MessageCmdConstant.S2C_MULTI_PLAYER_BATTLE_RESPONSE,
    serviceQueryTank = (int)MessageCmdConstant.S2CTEAMINFORESPONSE,
    serviceBossAdd = (int)MessageCmdConstant.S2C_GET_MULTI_DEFENCE_INFO_RESPONSE,
    serviceActionForbidden = 30016,
    group = (int)MessageCmdConstant.S2C_PARTY_DETAIL_RESPONSE,
    serviceChangeNickname = (int)MessageCmdConstant.S2CRENAMERESPONSE,
    serviceChangeIcon = 30017,
    serviceDayGift1 = (int)MessageCmdConstant.S2C_PVP_NOTIFY,
    serviceBossWarning = (int)MessageCmdConstant.S2C_GVG_INFO_RESPONSE,
}
