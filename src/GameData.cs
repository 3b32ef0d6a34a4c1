using UnityEngine;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using CSProtoData;

/// <summary>
/// The player's own state: resources, level and experience, VIP, camp, name and icon, and the
/// counters the screens check before they send a request. The server replies routed here by
/// GameServerNetProcess overwrite it; many other data classes also write single fields directly.
/// </summary>
public class GameData
{
    private static GameData gameData;
    private GameDataReflctive gameDataReflctive;
    private List<TimesUpNotify> timesupNotifyList;

    /// <summary>
    /// Fuel comes back one unit every OIL_RECOVER_SECONDS while it is under OIL_MAX, the same
    /// numbers CharactorInfo uses for its countdown.
    /// </summary>
    private const int OIL_MAX = 200;
    private const long OIL_RECOVER_SECONDS = 180;
    private const string OIL_CLOCK = "Oil";

    /// <summary>
    /// The amount still missing when a "not enough supply/iron" panel opens; set by the screen
    /// that opens it and read by the panel.
    /// </summary>
    public static int UseResCount;

    /// <summary>
    /// Last chest-content reply; the chest view reads it together with PressItemName.
    /// </summary>
    public ItemRandomInfoResponse itemRandomInfoResponse;
    public int maxLevel = Game.MAXLEVEL;

    private GameData()
    {
        gameDataReflctive = new GameDataReflctive();
        timesupNotifyList = new List<TimesUpNotify>();
        itemRandomInfoResponse = new ItemRandomInfoResponse();
        ReceivedGifts = new List<int>();
        // -1 until the first resource reply: S2CGETRESRESPONSE reads it as "fresh login".
        Camp = -1;
        IsFirstMain = true;
        NickName = string.Empty;
        IconName = string.Empty;
        PressItemName = string.Empty;
    }

    public static GameData GetInstance()
    {
        if (gameData == null)
        {
            gameData = new GameData();
        }
        return gameData;
    }

    #region player state
    public bool Init { get; set; }
    public bool IsFirstMain { get; set; }
    public int Camp { get; set; }
    public int SEX { get; set; }
    public string NickName { get; set; }
    public string IconName { get; set; }
    public int RenameCount { get; set; }
    public int Level { get; set; }
    public int EXP { get; set; }
    /// <summary>
    /// Total experience at which the current level and the next one start (player level table).
    /// </summary>
    public int PreExp { get; private set; }
    public int NextExp { get; private set; }
    public int VipLevel { get; set; }
    public int VipExp { get; set; }
    public int NextLvExp { get; set; }
    public List<int> ReceivedGifts { get; set; }
    public int MainTaskID { get; set; }
    public int ResistMaxWave { get; set; }
    public int MilitaryRank { get; set; }
    public int TianTiPoint { get; set; }
    public int NormalMarchFightNumber { get; set; }
    public int DuoQiNumber { get; set; }
    public long FightDuoQiNumber { get; set; }
    public string PressItemName { get; set; }
    #endregion

    #region resources
    public int Gold { get; set; }
    public int Diamond { get; set; }
    public int Oil { get; set; }
    /// <summary>
    /// Supply (resource type Game.JUNXU).
    /// </summary>
    public int Military { get; set; }
    public int Iron { get; set; }
    public int Token { get; set; }
    public int Tobacco { get; set; }
    public int GroupMoney { get; set; }
    #endregion

    #region diamond purchases of resources: bought today, left today, next price, next amount
    public int BuyGoldTimes { get; set; }
    public int ReserveBuyGoldTimes { get; set; }
    public int NextBuyGoldCost { get; set; }
    public int BuyGoldCount { get; set; }
    public int BuyIronTimes { get; set; }
    public int ReserveBuyIronTimes { get; set; }
    public int NextBuyIronCost { get; set; }
    public int BuyIronCount { get; set; }
    public int BuyOilTimes { get; set; }
    public int ReserveBuyOilTimes { get; set; }
    public int NextBuyOilCost { get; set; }
    public int BuyOilCount { get; set; }
    public int BuySupplyTimes { get; set; }
    public int ReserveBuySupplyTimes { get; set; }
    public int NextBuySupplyCost { get; set; }
    public int BuySupplyCount { get; set; }
    #endregion

    /// <summary>
    /// S2CGETRESRESPONSE: the whole player state at login, after a reconnect and whenever another
    /// handler asks for it again.
    /// </summary>
    public void SetRes(int cmd, MemoryStream stream)
    {
        ResResponse res = Serializer.Deserialize<ResResponse>(stream);
        if (res.success)
        {
            NickName = res.nickyName;
            IconName = res.icon;
            SEX = res.sex;
            Camp = res.camp;
            Level = res.level;
            EXP = res.exp;
            UpdateExpBand();
            Gold = res.gold;
            Diamond = res.diamond;
            Oil = res.oil;
            Military = res.supply;
            Iron = res.iron;
            Token = res.token;
            Tobacco = res.tobacco;
            GroupMoney = res.groupMoney;
            RenameCount = res.renameCount;
            ResistMaxWave = res.resistMaxWave;
            MainTaskID = res.mainTaskId;
            Notice(cmd);
            NoticeResChanged();
        }
        else
        {
            ShowError(res.info);
        }
    }

    /// <summary>
    /// S2CRENAMERESPONSE. ReplaceType 1 tells the listeners it was an icon change, 2 a rename.
    /// </summary>
    public void RenameAndIconResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        CSProtoData.RenameAndIconResponse res = Serializer.Deserialize<CSProtoData.RenameAndIconResponse>(stream);
        if (res.success)
        {
            bool iconChanged = !string.IsNullOrEmpty(res.icon);
            if (iconChanged)
            {
                IconName = res.icon;
            }
            else
            {
                NickName = res.nickyName;
            }
            Diamond = res.diamond;
            RenameCount = res.renameCount;
            gameDataReflctive.ReplaceType = iconChanged ? 1 : 2;
            Notice((int)GameMessageDefine.GAMEDATACHANGE);
            NoticeResChanged();
        }
        else
        {
            ShowError(res.info);
        }
    }

    /// <summary>
    /// S2CEXCHANGERESPONSE: supply or iron items used (bought with diamonds first if short). The
    /// item stack and the resource total both come from the reply.
    /// </summary>
    public void SetExchangeResResponse(int cmd, MemoryStream stream)
    {
        ExchangeResResponse res = Serializer.Deserialize<ExchangeResResponse>(stream);
        if (res.success)
        {
            SetResByType(res.type, res.remain);
            Diamond = res.diamond;
            ItemData.GetInstance().UpdateItemTyID(res.itemId, res.itemCnt);
            Common.ShowItemUseSucessMsg(res.itemId);
            gameDataReflctive.ItemID = res.itemId;
            gameDataReflctive.Count = res.remain;
            Notice(cmd);
            NoticeResChanged();
        }
        else
        {
            ShowError(res.info);
        }
    }

    /// <summary>
    /// S2CBUYRESPONSE: a resource bought with diamonds. Count carries the amount the next purchase
    /// of that type gives, which the buy panels show.
    /// </summary>
    public void SetBuyResResponse(int cmd, MemoryStream stream)
    {
        BuyResResponse res = Serializer.Deserialize<BuyResResponse>(stream);
        if (res.success)
        {
            Diamond = res.diamond;
            SetResByType(res.type, res.remain);
            SetPurchase(res.purchaseInfo);
            gameDataReflctive.Count = res.purchaseInfo == null ? 0 : res.purchaseInfo.count;
            Notice(cmd);
            NoticeResChanged();
        }
        else
        {
            ShowError(res.info);
        }
    }

    /// <summary>
    /// S2CPURCHASEINFO: today's purchase counters of every resource type.
    /// </summary>
    public void SetPurchaseInfo(int cmd, MemoryStream stream)
    {
        ResPurchaseInfoResponse res = Serializer.Deserialize<ResPurchaseInfoResponse>(stream);
        if (res.success)
        {
            for (int i = 0; i < res.infos.Count; i++)
            {
                SetPurchase(res.infos[i]);
            }
            Notice(cmd);
        }
        else
        {
            ShowError(res.info);
        }
    }

    /// <summary>
    /// S2CITEMRANDOMRESPONSE: the contents of the chest item whose name Tips stored in
    /// PressItemName; the listeners then open the chest view.
    /// </summary>
    public void SetItemRandomInfoResponse(int cmd, MemoryStream stream)
    {
        ItemRandomInfoResponse res = Serializer.Deserialize<ItemRandomInfoResponse>(stream);
        if (res.success)
        {
            itemRandomInfoResponse = res;
            // The guild-war screen opens the view on the reply itself, the main city on its own
            // notice.
            Notice(cmd);
            Notice((int)ReflectMessageType.skill);
        }
        else
        {
            ShowError(res.info);
        }
    }

    /// <summary>
    /// S2CPLAYERATTRIBUTECHANGENOTIFY: new level and experience. A higher level shows the level-up
    /// effect and is reported to the platform.
    /// </summary>
    public void PlayerLevelup(int cmd, MemoryStream stream)
    {
        PlayerAttributeChangeNotify res = Serializer.Deserialize<PlayerAttributeChangeNotify>(stream);
        if (res.success)
        {
            bool levelUp = res.level > Level;
            Level = res.level;
            EXP = res.exp;
            UpdateExpBand();
            if (levelUp)
            {
                LevelUpUI.GetInstance().ShowLevelUp(Level);
                SDKManager.GetInstance().UpdateRoleInfo(false);
            }
            Notice(cmd);
        }
        else
        {
            ShowError(res.info);
        }
    }

    /// <summary>
    /// S2C_GET_LADDER_INFO_RESPONSE: rank, score and the ladder challenges left today.
    /// </summary>
    public void SetGetLadderInfoResponse(int cmd, MemoryStream stream)
    {
        GetLadderInfoResponse res = Serializer.Deserialize<GetLadderInfoResponse>(stream);
        if (res.success)
        {
            MilitaryRank = res.militaryRank;
            TianTiPoint = res.ladderScore;
            NormalMarchFightNumber = res.remainTimes;
            Notice(cmd);
        }
        else
        {
            ShowError(res.info);
        }
    }

    /// <summary>
    /// S2CREFRESHTIMERRESPONSE: a timed job finished (1 science skill, 2 army research, 3 logistics
    /// building, 4 unit training). In the main city, once it allows it, the result is applied and
    /// shown at once; otherwise it waits in the list MainScene plays when it has loaded.
    /// </summary>
    public void SetTimesUpNotify(int cmd, MemoryStream stream)
    {
        TimesUpNotify notify = Serializer.Deserialize<TimesUpNotify>(stream);
        MainScene mainScene = MainUI.GetInstance().mainScene;
        if (mainScene != null && mainScene.CanShowTimeupNotifyMsg)
        {
            ApplyTimesUp(notify);
        }
        else
        {
            timesupNotifyList.Add(notify);
        }
        gameDataReflctive.TimeupType = notify.type;
        gameDataReflctive.TimeupID = notify.id;
        gameDataReflctive.UnitSID = notify.unitid;
        Notice(cmd);
    }

    public List<TimesUpNotify> GetTimesupNotifyList()
    {
        return timesupNotifyList;
    }

    public void ClearTimesupNotifyList()
    {
        timesupNotifyList.Clear();
    }

    /// <summary>
    /// Starts the fuel clock at the first pong of a login. A reconnect keeps the clock, which
    /// ResetClockList restarts.
    /// </summary>
    public void CreateOilClock()
    {
        ClockTimerManager clocks = ClockTimerManager.GetInstance();
        clocks.RemoveClock(OIL_CLOCK);
        clocks.CreateClock(clocks.GetCurrentServerTime() + OIL_RECOVER_SECONDS, true, new ClockItem.changeData(RecoverOil), OIL_RECOVER_SECONDS, OIL_CLOCK);
    }

    /// <summary>
    /// Local view of the server's fuel regeneration; the next resource reply overwrites it.
    /// </summary>
    private void RecoverOil(long time)
    {
        if (Oil < OIL_MAX)
        {
            Oil++;
            gameDataReflctive.CMD = (int)ReflectMessageType.oil;
            ProtocolMessage.GetInstance().Notice(gameDataReflctive);
        }
    }

    /// <summary>
    /// The same handling MainScene gives the stored list when it has loaded.
    /// </summary>
    private void ApplyTimesUp(TimesUpNotify notify)
    {
        switch (notify.type)
        {
            case 1:
                {
                    ScienceSkillItemTable skill;
                    Table.GetScienceSkillData(notify.id, notify.lv, out skill);
                    Message.ShowMessage(string.Format(GameLangrage.GetCharactor("874"), skill.name, notify.lv));
                    ScienceData.GetInstance().SetItemUpdateEnd(notify.id, notify.lv);
                    break;
                }
            case 2:
                Message.ShowMessage(string.Format(GameLangrage.GetCharactor("909"), CampData.GetInstance().GetArmyItem(notify.id).name));
                break;
            case 3:
                Message.ShowMessage(string.Format(GameLangrage.GetCharactor("874"), GameLangrage.GetCharactor(notify.id == Game.JUNXU ? "51" : "52"), notify.lv));
                LogisticBaseData.GetInstance().SetTimesUp(notify.id, notify.lv);
                break;
            case 4:
                {
                    Unit unit = CampData.GetInstance().GetUnitInfo2(notify.unitid);
                    if (unit.id != "0")
                    {
                        unit.number = Common.Encrypt((99).ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                        CampBuildingData.GetInstance().UpdateFightCount(unit.tid, 99, false);
                        Message.ShowMessage(string.Format(GameLangrage.GetCharactor("910"), unit.name));
                    }
                    break;
                }
        }
    }

    private void UpdateExpBand()
    {
        PlayerLevelData curr;
        PlayerLevelData next;
        Table.GetPlayerLevelData(Level, out curr, out next);
        PreExp = curr.exp;
        NextExp = next.exp;
    }

    private void SetResByType(int type, int count)
    {
        if (type == Game.JUNXU) Military = count;
        else if (type == Game.IRON) Iron = count;
        else if (type == Game.DIAMOND) Diamond = count;
        else if (type == Game.GOLD) Gold = count;
        else if (type == Game.OIL) Oil = count;
        else if (type == Game.GOUPAI) Token = count;
        else if (type == Game.XIANGYAN) Tobacco = count;
        else if (type == Game.GROUPMONEY) GroupMoney = count;
    }

    private void SetPurchase(ResPurchaseInfo info)
    {
        if (info == null)
        {
            return;
        }
        if (info.type == Game.GOLD)
        {
            BuyGoldTimes = info.times;
            ReserveBuyGoldTimes = info.remainTimes;
            NextBuyGoldCost = info.cost;
            BuyGoldCount = info.count;
        }
        else if (info.type == Game.IRON)
        {
            BuyIronTimes = info.times;
            ReserveBuyIronTimes = info.remainTimes;
            NextBuyIronCost = info.cost;
            BuyIronCount = info.count;
        }
        else if (info.type == Game.OIL)
        {
            BuyOilTimes = info.times;
            ReserveBuyOilTimes = info.remainTimes;
            NextBuyOilCost = info.cost;
            BuyOilCount = info.count;
        }
        else if (info.type == Game.JUNXU)
        {
            BuySupplyTimes = info.times;
            ReserveBuySupplyTimes = info.remainTimes;
            NextBuySupplyCost = info.cost;
            BuySupplyCount = info.count;
        }
    }

    private void Notice(int cmd)
    {
        gameDataReflctive.CMD = cmd;
        ProtocolMessage.GetInstance().Notice(gameDataReflctive);
    }

    /// <summary>
    /// Tells the top bars that a common resource changed; they reread every value from here.
    /// </summary>
    private void NoticeResChanged()
    {
        Notice((int)ReflectMessageType.gold);
    }

    private void ShowError(string info)
    {
        MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, Table.GetErrorCodeTableData(info));
    }
}
