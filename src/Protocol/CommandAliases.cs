// Other names the screens use for protocol replies. Each one is the MessageCmdConstant/PVPMessageCmd
// id of the reply its screen waits for (the data classes pass that id on as the notice CMD), or the
// fixed number the sending screen writes. Signals that no other code sends or receives get ids from 9001 up.

/// <summary>Match and beachhead replies, as PVPUI, PVPBeachHeadUI and BeachHeadUI switch on them.</summary>
public static class ProtocolCode
{
    public const int MATCH_S_CODE = (int)MessageCmdConstant.S2CMATCHRESPONSE;
    public const int MATCHCANCEL_S_CODE = (int)MessageCmdConstant.S2CMATCHCANCELRESPONSE;
    public const int MATCHSUCCESS_NOTIFY_CODE = (int)MessageCmdConstant.S2CMATCHSUCCESSNOTIFY;
    public const int MATCHBATTLESTART_NOTIFY_CODE = (int)PVPMessageCmd.ON_MATCH_START_LOADING_NOTIFY;
    public const int MULTIDEFENCEACTIVATEUNIT_S_CODE = (int)MessageCmdConstant.C2S_MULTI_DEFENCE_ACTIVATE_UNIT_REQUEST;
}

/// <summary>Shop replies (NewShop).</summary>
public static class CSDefine
{
    public enum CSProtocol
    {
        SC_SYNC_SHOP = (int)MessageCmdConstant.S2CBUYITEMRESPONSE,
        CS_GET_FIRST_CHARGE_LIST = (int)MessageCmdConstant.S2CINFOFORMALLRESPONSE,
        SC_OPEN_REFRESHK_BOX = 9001,
    }
}

/// <summary>Logistic base replies (LogisticBaseUI).</summary>
public static class CSProtoCmd
{
    public static class CmdType
    {
        public const int PB_BUILD_UPGRADE_RESPONSE = (int)MessageCmdConstant.S2CSTARTBUILDRESPONSE;
        public const int PB_BUILD_CANCEL_RESPONSE = (int)MessageCmdConstant.S2CCANCELBUILDRESPONSE;
        public const int PB_BUILD_SPDUP_RESPONSE = (int)MessageCmdConstant.S2CBUILDSPDUPRESPONSE;
        public const int PB_BUY_WORKER_RESPONSE = (int)MessageCmdConstant.S2CBUYWORKERRESPONSE;
        public const int PB_ALLOT_WORKER_RESPONSE = (int)MessageCmdConstant.S2CALLOTWORKERRESPONSE;
        public const int PB_RECV_FACTORYRES_RESPONSE = (int)MessageCmdConstant.S2CRECVFACTORYRESRESPONSE;
        public const int PB_RESET_WORKER_RESPONSE = (int)MessageCmdConstant.S2CRESETWORKERRESPONSE;
    }
}

/// <summary>Guild-war scene notices (GroupFightSceneUI); the 100xx values are MessageBox's signals.</summary>
public enum ProtoCMD
{
    SEASON_INFORMATION = (int)MessageCmdConstant.S2C_GVG_LOGIN_RESPONSE,
    ATTACKCITY_ARMY_INFORMATION = (int)MessageCmdConstant.S2C_GVG_ARMY_CHANGE_NOTIFY,
    ARMY_GO_TO_FIGHT = (int)MessageCmdConstant.S2C_GVG_FIGHT_RESPONSE,
    RANK_LEVEL = (int)MessageCmdConstant.S2CPLAYERATTRIBUTECHANGENOTIFY,
    GROUPFIGHT_GROUP_INFO = (int)MessageCmdConstant.S2C_GUILD_DETAIL_RESPONSE,
    GROUPFIGHT_ARMY_INFO = (int)MessageCmdConstant.S2C_ARMY_DETAIL_RESPONSE,
    GROUPFIGHT_ALL_TROOP = (int)MessageCmdConstant.S2C_PLAYER_DETAIL_RESPONSE,
    GROUPFIGHT_READ_MESSAGEBOARD = (int)MessageCmdConstant.S2C_GUILD_MESSAGE_RESPONSE,
    GROUPFIGHT_RESPOINT_INFO = (int)MessageCmdConstant.S2C_RES_POINT_RESPONSE,
    GROUPFIGHT_ALLGROUPINFO = (int)MessageCmdConstant.S2C_GET_MY_GUILD_DETAIL_INFO_RESPONSE,
    GETMEMBERINFOCALLBACK = (int)MessageCmdConstant.S2C_GVG_GUILD_MEMBERS_RESPONSE,
    GUILD_BUILD_INFOR_SHOW = (int)MessageCmdConstant.S2C_GUILD_BUILDING_INFO_RESPONSE,
    GROUPFIGHT_READ_RECORD = (int)MessageCmdConstant.S2C_GVG_BATTLE_OVER_NOTIFY,
    GROUPFIGHT_RANK_CALLBACK = (int)MessageCmdConstant.S2C_GUILD_RANK_RESPONSE,
    REFRESH_CHAT_CALLBACK = (int)MessageCmdConstant.S2CCHATRESPONSE,
    VIP_REFRESH = (int)MessageCmdConstant.S2CVIPINFOCHANGENOTIFY,
    SHOWPLAYER_INFO = (int)MessageCmdConstant.S2CSHOWPLAYER,
    ITEM_RANDOM_DATA_SHOW = (int)MessageCmdConstant.S2CITEMRANDOMRESPONSE,
    VIP_BUYGOLD = 10001,
    CHECK_MONEY_NOT_ENOUGH = 10004,
    DIAMOND_UPDATE = 10021,
    MILITARY_FROM_CHATPANEL = 10040,
    IRON_FROM_CHATPANEL = 10041,
    VIP_BUY_SUPPLY = 9002,
    VIP_BUY_IRON = 9003,
}

/// <summary>Equipment upgrade notices (EquipUpgrade).</summary>
public enum PROTOCAL
{
    LevelUpEquip = (int)MessageCmdConstant.S2CEQUIMENTLEVEUPRESPONSE,
    RefreshGame = (int)ReflectMessageType.gold,
    DestroyDialogue = 9004,
}

namespace CSProtoData
{
    /// <summary>Campaign level replies (Level).</summary>
    public enum ProtocolCMD
    {
        FBInfoResponseCMD = (int)MessageCmdConstant.S2CFBINFORESPONSE,
        FBWipeResponseCMD = (int)MessageCmdConstant.S2CFBWISPINFORESPONSE,
        FBResetResponseCMD = (int)MessageCmdConstant.S2CFBRESETRESPONSE,
        UserRoleInfoChangeRequestCMD = (int)MessageCmdConstant.S2CPLAYERATTRIBUTECHANGENOTIFY,
    }

    /// <summary>Actor enums of the protocol.</summary>
    public static class GActor
    {
        /// <summary>Unit nation as UnitInfo.nation carries it.</summary>
        public enum NationType { BG = 1, US = 2, DE = 3, RU = 4, JP = 5, KR = 6 }
    }
}
