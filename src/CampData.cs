/*
 * Holds the player's units and keeps them in step with server replies. The list, unlock, level-up,
 * class-up, equipment and reclaim handlers pass unit data through AddUnit and SetUnitData, which
 * store most combat numbers as strings encrypted with Common.Encrypt and the Game key and IV, so
 * reads here decrypt and parse them. Build progress runs on GameTimerManager timers keyed by the
 * unit tid as a string. Nation bonuses from ArmyListData are added to units of the selected normal
 * team and removed through the stored nationBufferID. Results reach the UI through one reused
 * CampDataReflctive passed to ProtocolMessage.Notice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using CSProtoData;
using System.IO;

public class CampData
{
    private static CampData campData;
    /// <summary>
    /// One notice object reused by every response; fields set for one command keep their values for
    /// later notices unless overwritten.
    /// </summary>
    private CampDataReflctive campDataReflctive;
    /// <summary>
    /// Research rows loaded from the table at construction; itemInfoList holds the matching item
    /// info at the same index.
    /// </summary>
    public List<ArmyResearchItem> unitItemList;
    public List<ItemInfo> itemInfoList;
    private bool needSendLevelupUnitInfoRequest = false;
    private bool needSendClazupUnitInfoRequest = false;
    private bool needSendLeveUpEquipInforRequest = false;
    /// <summary>
    /// Units owned by the player. Bulk changes reassign this field with the result of
    /// Sort.SortUnit, so keep no long-lived reference to an older list.
    /// </summary>
    public List<Unit> unitList = new List<Unit>();
    private bool redPointFlag = false;
    /// <summary>
    /// 兵种进阶更新
    /// </summary>
    public bool CampLeveup = false;
    /// <summary>
    /// 更新进阶按钮。
    /// </summary>
    public bool updateJinjie = false;
    /// <summary>
    /// 兵种装备信息更新
    /// </summary>
    public bool LevelUpEquip = false;
    /// <summary>
    /// 阵营升级后的装备信息更新
    /// </summary>
    public bool clazUpcmap = false;
    private string clazupUnitID = string.Empty;
    private string clazupEquipId = string.Empty;
    /// <summary>
    /// unitItemList is filled before AddItems runs, because AddItems builds itemInfoList by walking
    /// it.
    /// </summary>
    private CampData()
    {
        campDataReflctive = new CampDataReflctive();
        unitItemList = new List<ArmyResearchItem>();
        Table.GetArmyResearchInfo(ref unitItemList);
        itemInfoList = new List<ItemInfo>();
        AddItems();
    }

    public static CampData GetInstance()
    {
        if (campData == null)
        {
            campData = new CampData();
        }
        return campData;
    }

    /// <summary>
    /// 获取阵营界面的单位列表
    /// </summary>
    /// <returns></returns>
    public List<Unit> GetCampUnitList()
    {
        // Returns the stored list itself, so edits by the caller change the cached units.
        return unitList;
    }

    /// <summary>
    /// 获取PVP战斗的单位
    /// </summary>
    /// <returns></returns>
    public List<Unit> GetPVPFightArmyList()
    {
        // Builds units for the selected cross-server team in slot order, skipping empty slots; an
        // id missing from unitList yields the placeholder unit with id "0".
        List<string> SelectedPVPArmyList = ArmyListData.GetInstance().GetSelectedPVPArmyList();
        List<Unit> fightUnits = new List<Unit>();
        for (int i = 0; i < SelectedPVPArmyList.Count; i++)
        {
            if (SelectedPVPArmyList[i] != string.Empty)
            {
                fightUnits.Add(GetUnitInfo2(SelectedPVPArmyList[i]));
            }
        }
        return fightUnits;
    }

    /// <summary>
    /// Stores the count encrypted as a string; an unknown id changes nothing. The unit is read out,
    /// changed and written back to its slot.
    /// </summary>
    public void SetUnitFightCount(string id, int fightCount)
    {
        int index = this.unitList.FindIndex(delegate(Unit unit)
        {
            return unit.id == id;
        });
        if (index >= 0)
        {
            Unit u = this.unitList[index];
            u.number = Common.Encrypt(fightCount.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
            this.unitList[index] = u;
        }
    }

    /// <summary>
    /// Same as the string overload but finds the unit by tid.
    /// </summary>
    public void SetUnitFightCount(int tid, int fightCount)
    {
        int index = this.unitList.FindIndex(delegate(Unit unit)
        {
            return unit.tid == tid;
        });
        if (index >= 0)
        {
            Unit u = this.unitList[index];
            u.number = Common.Encrypt(fightCount.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
            this.unitList[index] = u;
        }
    }

    /// <summary>
    /// Re-sorts, then adds the active nation bonus to one unit again, since SetUnitData resets
    /// nationBufferID and copies the server's values. The bonus is only added when the unit sits in
    /// the selected normal team. An unknown id finds no slot and nothing is written.
    /// </summary>
    public void UpdateUnitList(string id)
    {
        unitList = Sort.SortUnit(unitList, 1);
        Unit u = GetUnitInfo2(id);
        u = this.AddNationBuffer(ArmyListData.GetInstance().GetNationBuffer(), u);
        int index = unitList.FindIndex(delegate(Unit x)
        {
            return x.id.Equals(u.id);
        });
        if (index >= 0)
        {
            unitList[index] = u;
        }
    }

    /// <summary>
    /// Updates the unit with the same server id in place or appends a new one. There is no re-sort
    /// here, so callers that add several units sort afterwards.
    /// </summary>
    public void AddUnit(CSProtoData.UnitInfo info)
    {
        int index = this.unitList.FindIndex(delegate(Unit unit)
        {
            return unit.id == info.id;
        });
        if (index >= 0)
        {
            Unit unit = unitList[index];
            unit = SetUnitData(info, unit);
            unitList[index] = unit;
        }
        else
        {
            Unit unit = new Unit();
            unit = SetUnitData(info, unit);
            unitList.Add(unit);
        }
    }

    /// <summary>
    /// Looks the unit up by tid compared as a string, unlike GetUnitInfo2, which uses the server
    /// id. Both return a new placeholder Unit with id "0" when nothing matches, and callers test
    /// for that id.
    /// </summary>
    public Unit GetUnitInfo(string id)
    {
        int index = this.unitList.FindIndex(delegate(Unit unit)
        {
            return unit.tid.ToString().Equals(id);
        });
        if (index >= 0)
        {
            return this.unitList[index];
        }
        return new Unit { id = "0" };
    }

    public Unit GetUnitInfo2(string id)
    {
        int index = this.unitList.FindIndex(delegate(Unit unit)
        {
            return unit.id.Equals(id);
        });
        if (index >= 0)
        {
            return this.unitList[index];
        }
        return new Unit { id = "0" };
    }

    /// <summary>
    /// Maps server ids to tids in input order; unknown ids are dropped, so the result can be
    /// shorter than the input.
    /// </summary>
    public List<int> GetUnitsTIDList(List<string> unitSIDList)
    {
        List<int> tidList = new List<int>();
        for (int i = 0; i < unitSIDList.Count; i++)
        {
            int index = this.unitList.FindIndex(delegate(Unit unit)
            {
                return unit.id.Equals(unitSIDList[i]);
            });
            if (index >= 0)
            {
                tidList.Add(this.unitList[index].tid);
            }
        }
        return tidList;
    }

    /// <summary>
    /// Replaces the stored unit with the same server id; a unit not already in the list is not
    /// added.
    /// </summary>
    public void SetUnitInfo(Unit pUnit)
    {
        int index = this.unitList.FindIndex(delegate(Unit unit)
        {
            return unit.id.Equals(pUnit.id);
        });
        if (index >= 0)
        {
            this.unitList[index] = pUnit;
        }
    }

    /// <summary>
    /// Returns 0 when the server id is unknown.
    /// </summary>
    public int GetTID(string sid)
    {
        int index = unitList.FindIndex(delegate(Unit unit)
        {
            return unit.id.Equals(sid);
        });
        if (index >= 0)
        {
            return unitList[index].tid;
        }
        return 0;
    }

    /// <summary>
    /// 获取出需要花费的秒数
    /// </summary>
    /// <returns></returns>
    private long GetBuildingAllSeconds(Unit unit)
    {
        // Total build time from the decrypted count: step = (99 - count) / 9 with integer
        // division, times the table buildTime, multiplied as long. For a count of 45 and a
        // buildTime of 30, step is 6 and the result 180; a count of 99 gives 0.
        int fightCount = int.Parse(Common.Decrypt(unit.number, Game.GetInstance().key, Game.GetInstance().IV));
        int step = (99 - fightCount) / 9;
        NatureItem pNature = new NatureItem();
        Table.GetNatureTableInfo(unit.tid, out pNature);
        return (long)step * (long)pNature.buildTime;
    }

    /// <summary>
    /// 设置兵种列表信息
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void SetUnitInfo(int cmd, MemoryStream stream)
    {
        // On success with a non-null units list, the cache is rebuilt from scratch and sorted; a
        // null list keeps the old units. AddUnit may start or update build timers for units the
        // server reports as preparing.
        UnitListResponse resMess = Serializer.Deserialize<UnitListResponse>(stream);

        if (resMess.success)
        {
            if (resMess.units != null)
            {
                unitList.Clear();
                for (int i = 0; i < resMess.units.Count; i++)
                {
                    this.AddUnit(resMess.units[i]);
                }
                unitList = Sort.SortUnit(unitList, 1);
            }
        }
        else
        {
            string info = Table.GetErrorCodeTableData(resMess.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty);
        }
    }

    public void Resort()
    {
        unitList = Sort.SortUnit(unitList, 1);
    }

    public bool HasData()
    {
        return this.unitList.Count > 0;
    }

    /// <summary>
    /// Asks Common.CheckRedPointUnit about each unit's tid and stops at the first true. It then
    /// sends a notice with command 10023 and IsShow set to the result; an empty list sends false.
    /// </summary>
    public void CheckUnitHongDianAll()
    {
        bool needsRedPoint = false;
        for (int i = 0; i < this.unitList.Count; i++)
        {
            needsRedPoint = Common.CheckRedPointUnit(this.unitList[i].tid);
            if (needsRedPoint)
            {
                break;
            }
        }
        campDataReflctive.IsShow = needsRedPoint;
        campDataReflctive.CMD = 10023;
        ProtocolMessage.GetInstance().Notice(campDataReflctive);
    }

    /// <summary>
    /// Scales att, dfs and hp in place by the bonus, rounding up: hp 101 with hpAdd 0.1 becomes
    /// ceil(111.1) = 112. Zero or negative bonuses and a null buffer leave the values unchanged.
    /// </summary>
    public void CalculateNationBuffer2(NationBuffer nationBuffer, ref int att, ref int dfs, ref int hp)
    {
        if (nationBuffer != null)
        {
            if (nationBuffer.hpAdd > 0f)
            {
                hp = (int)Mathf.Ceil((1f + nationBuffer.hpAdd) * hp);
            }
            if (nationBuffer.defAdd > 0f)
            {
                dfs = (int)Mathf.Ceil((1f + nationBuffer.defAdd) * dfs);
            }
            if (nationBuffer.attAdd > 0f)
            {
                att = (int)Mathf.Ceil((1f + nationBuffer.attAdd) * att);
            }
        }
    }

    /// <summary>
    /// Same scaling as CalculateNationBuffer2, plus the crit and damage bonuses, which are added to
    /// the passed values rather than multiplied.
    /// </summary>
    public void CalculateNationBuffer(NationBuffer nationBuffer, ref int att, ref int dfs, ref int hp, ref float crit, ref float crit_hurt, ref float hurt_add, ref float hurt_sub)
    {
        if (nationBuffer != null)
        {
            if (nationBuffer.hpAdd > 0f)
            {
                hp = (int)Mathf.Ceil((1f + nationBuffer.hpAdd) * hp);
            }
            if (nationBuffer.defAdd > 0f)
            {
                dfs = (int)Mathf.Ceil((1f + nationBuffer.defAdd) * dfs);
            }
            if (nationBuffer.attAdd > 0f)
            {
                att = (int)Mathf.Ceil((1f + nationBuffer.attAdd) * att);
            }
            if (nationBuffer.crit > 0f)
            {
                crit += nationBuffer.crit;
            }
            if (nationBuffer.critHurt > 0f)
            {
                crit_hurt += nationBuffer.critHurt;
            }
            if (nationBuffer.hurtAdd > 0f)
            {
                hurt_add += nationBuffer.hurtAdd;
            }
            if (nationBuffer.hurtSub > 0f)
            {
                hurt_sub += nationBuffer.hurtSub;
            }
        }
    }

    /// <summary>
    /// Adds or removes a nation bonus on unit and returns it; nationBuffer must not be null. Adding
    /// scales hp, att and defence by (1 + bonus) rounded up and records the integer gain in addhp,
    /// addatk and adddfs. Removing subtracts those recorded gains and zeroes them, so rounding is
    /// undone exactly: hp 1000 with hpAdd 0.2 becomes 1200 with addhp 200, then back to 1000. The
    /// gain fields hold one application only, so each add needs its remove before the next add.
    /// </summary>
    public Unit UpdateUnitData(NationBuffer nationBuffer, bool isAdd, Unit unit)
    {
        if (isAdd)
        {
            if (nationBuffer.hpAdd > 0f)
            {
                int oldValue = int.Parse(Common.Decrypt(unit.hp, Game.GetInstance().key, Game.GetInstance().IV));
                int newValue = (int)Mathf.Ceil((1f + nationBuffer.hpAdd) * oldValue);
                unit.hp_add += nationBuffer.hpAdd;
                unit.addhp = newValue - oldValue;
                unit.hp = Common.Encrypt(newValue.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
            }
            if (nationBuffer.attAdd > 0f)
            {
                int oldValue = int.Parse(Common.Decrypt(unit.att, Game.GetInstance().key, Game.GetInstance().IV));
                int newValue = (int)Mathf.Ceil((1f + nationBuffer.attAdd) * oldValue);
                unit.att_add += nationBuffer.attAdd;
                unit.addatk = newValue - oldValue;
                unit.att = Common.Encrypt(newValue.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
            }
            if (nationBuffer.defAdd > 0f)
            {
                int oldValue = int.Parse(Common.Decrypt(unit.defence, Game.GetInstance().key, Game.GetInstance().IV));
                int newValue = (int)Mathf.Ceil((1f + nationBuffer.defAdd) * oldValue);
                unit.def_add += nationBuffer.defAdd;
                unit.adddfs = newValue - oldValue;
                unit.defence = Common.Encrypt(newValue.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
            }
            // crit and speed are stored encrypted, so they are decrypted, parsed as float,
            // adjusted and encrypted again; crit_hurt, hurt_add and hurt_sub are plain floats.
            if (nationBuffer.crit > 0f)
            {
                float newValue = float.Parse(Common.Decrypt(unit.crit, Game.GetInstance().key, Game.GetInstance().IV)) + nationBuffer.crit;
                unit.crit = Common.Encrypt(newValue.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
            }
            if (nationBuffer.critHurt > 0f)
            {
                unit.crit_hurt += nationBuffer.critHurt;
            }
            if (nationBuffer.hurtAdd > 0f)
            {
                unit.hurt_add += nationBuffer.hurtAdd;
            }
            if (nationBuffer.hurtSub > 0f)
            {
                unit.hurt_sub += nationBuffer.hurtSub;
            }
            if (nationBuffer.speed > 0f)
            {
                float newValue = float.Parse(Common.Decrypt(unit.speed, Game.GetInstance().key, Game.GetInstance().IV)) + nationBuffer.speed;
                unit.speed = Common.Encrypt(newValue.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
            }
            // Records which bonus row is applied, so ClearNationBuffer can fetch it again for
            // removal.
            unit.nationBufferID = nationBuffer.id;
        }
        else
        {
            if (nationBuffer.hpAdd > 0f)
            {
                int oldValue = int.Parse(Common.Decrypt(unit.hp, Game.GetInstance().key, Game.GetInstance().IV));
                int newValue = oldValue - unit.addhp;
                unit.hp_add -= nationBuffer.hpAdd;
                unit.addhp = 0;
                unit.hp = Common.Encrypt(newValue.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
            }
            if (nationBuffer.attAdd > 0f)
            {
                int oldValue = int.Parse(Common.Decrypt(unit.att, Game.GetInstance().key, Game.GetInstance().IV));
                int newValue = oldValue - unit.addatk;
                unit.att_add -= nationBuffer.attAdd;
                unit.addatk = 0;
                unit.att = Common.Encrypt(newValue.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
            }
            if (nationBuffer.defAdd > 0f)
            {
                int oldValue = int.Parse(Common.Decrypt(unit.defence, Game.GetInstance().key, Game.GetInstance().IV));
                int newValue = oldValue - unit.adddfs;
                unit.def_add -= nationBuffer.defAdd;
                unit.adddfs = 0;
                unit.defence = Common.Encrypt(newValue.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
            }
            if (nationBuffer.crit > 0f)
            {
                float newValue = float.Parse(Common.Decrypt(unit.crit, Game.GetInstance().key, Game.GetInstance().IV)) - nationBuffer.crit;
                unit.crit = Common.Encrypt(newValue.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
            }
            if (nationBuffer.critHurt > 0f)
            {
                unit.crit_hurt -= nationBuffer.critHurt;
            }
            if (nationBuffer.hurtAdd > 0f)
            {
                unit.hurt_add -= nationBuffer.hurtAdd;
            }
            if (nationBuffer.hurtSub > 0f)
            {
                unit.hurt_sub -= nationBuffer.hurtSub;
            }
            if (nationBuffer.speed > 0f)
            {
                unit.speed = Common.Encrypt((float.Parse(Common.Decrypt(unit.speed, Game.GetInstance().key, Game.GetInstance().IV)) - nationBuffer.speed).ToString(), Game.GetInstance().key, Game.GetInstance().IV);
            }
            unit.nationBufferID = 0;
        }
        return unit;
    }
    /// <summary>
    /// 清除现在已经加入的国家加成的数据
    /// </summary>
    public void ClearNationBuffer()
    {
        // Removes the bonus from every unit that carries one, fetching the row by the stored
        // nationBufferID so the same amounts are subtracted that were added.
        for (int i = 0; i < unitList.Count; i++)
        {
            Unit unit = unitList[i];
            if (unit.nationBufferID != 0)
            {
                NationBuffer nationBuffer = Table.GetNationBuff(unitList[i].nationBufferID);
                Unit u = this.UpdateUnitData(nationBuffer, false, unitList[i]);
                unitList[i] = u;
            }
        }
    }

    /// <summary>
    /// Applies the bonus to units of the selected normal team only, matching each non-empty slot to
    /// a unit by server id; slots with no matching unit are passed over. A null bonus does nothing.
    /// </summary>
    public void AddNationBuffer(NationBuffer mNationBuffer)
    {
        if (mNationBuffer != null)
        {
            List<string> SelectedArmyList = ArmyListData.GetInstance().GetSelectedArmyList();
            for (int i = 0; i < SelectedArmyList.Count; i++)
            {
                if (SelectedArmyList[i] != string.Empty)
                {
                    for (int j = 0; j < this.unitList.Count; j++)
                    {
                        if (this.unitList[j].id.Equals(SelectedArmyList[i]))
                        {
                            Unit u = unitList[j];
                            u = this.UpdateUnitData(mNationBuffer, true, u);
                            unitList[j] = u;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Single-unit form: the unit is changed only if its server id is in the selected normal team,
    /// and it is returned either way.
    /// </summary>
    public Unit AddNationBuffer(NationBuffer mNationBuffer , Unit unit)
    {
        if (mNationBuffer != null)
        {
            List<string> SelectedArmyList = ArmyListData.GetInstance().GetSelectedArmyList();
            for (int i = 0; i < SelectedArmyList.Count; i++)
            {
                if (SelectedArmyList[i] != string.Empty)
                {
                    if (unit.id.Equals(SelectedArmyList[i]))
                    {
                        unit = this.UpdateUnitData(mNationBuffer, true, unit);
                        break;
                    }
                }
            }
        }
        return unit;
    }

    #region logic response for sever
    /// <summary>
    /// 升级兵种
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void SetLevelupUnitResponse(int cmd, MemoryStream stream)
    {
        // Hides the connecting UI before parsing; the other handlers in this region do the same.
        Common.ShowConnectUI(false);
        LevelupUnitResponse resMess = Serializer.Deserialize<LevelupUnitResponse>(stream);

        if (resMess.success)
        {
            GameData.GetInstance().Gold = resMess.gold;
            GameData.GetInstance().Diamond = resMess.diamond;
            // Compares the cached level with the new one before AddUnit overwrites it. The order
            // matters: afterwards both would be equal and CampLeveup would be false.
            if (GetInstance().GetUnitInfo2(resMess.unitInfo.id).level < resMess.unitInfo.level)
            {
                CampLeveup = true;
                Message.ShowMessage(GameLangrage.GetCharactor("315"));
            }
            else
            {
                CampLeveup = false;
            }
            GetInstance().AddUnit(resMess.unitInfo);
            CampBuildingData.GetInstance().UpdateLevel(resMess.id, resMess.unitInfo.level);
            campDataReflctive.CMD = cmd;
            campDataReflctive.UnitId = resMess.id;
            ProtocolMessage.GetInstance().Notice(campDataReflctive);

        }
        else
        {
            string info = Table.GetErrorCodeTableData(resMess.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 解锁兵种后的添加
    /// </summary>
    /// <param name="untilist"></param>
    public void AddListUnit(List<CSProtoData.UnitInfo> untilist)
    {
        // A null list is ignored; the list is sorted once after all units are added.
        if (untilist != null)
        {
            for (int i = 0; i < untilist.Count; i++)
            {
                AddUnit(untilist[i]);
            }
            unitList = Sort.SortUnit(unitList, 1);
        }
    }

    /// <summary>
    /// 升级兵种进阶
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void UpdateUnitClzaupResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        ClazupUnitResponse resMess = Serializer.Deserialize<ClazupUnitResponse>(stream);

        if (resMess.success)
        {
            GameData.GetInstance().Gold = resMess.gold;
            ItemData.GetInstance().UpdateItemTyID(resMess.itemId, resMess.count);
            GetInstance().AddUnit(resMess.unitInfo);
            CampBuildingData.GetInstance().UpdateUnitClaz(resMess.unitInfo.id, resMess.unitInfo.claz);
            campDataReflctive.CMD = cmd;
            campDataReflctive.UnitId = resMess.unitInfo.id;
            ProtocolMessage.GetInstance().Notice(campDataReflctive);

        }
        else
        {
            string info = Table.GetErrorCodeTableData(resMess.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 装备升级
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void UpdateLevelupEquipResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        LevelupEquipResponse resMess = Serializer.Deserialize<LevelupEquipResponse>(stream);

        if (resMess.success)
        {
            GameData.GetInstance().Gold = resMess.gold;
            GameData.GetInstance().Iron = resMess.iron;
            GameData.GetInstance().Military = resMess.supply;
            GameData.GetInstance().Diamond = resMess.diamond;
            // Item counts are updated only when the server sends an items list.
            if (resMess.items != null)
            {
                for (int i = 0; i < resMess.items.Count; i++)
                {

                    ItemData.GetInstance().UpdateItemTyID(resMess.items[i].id, resMess.items[i].count);
                }
            }
            GetInstance().AddUnit(resMess.unitInfo);
            Message.ShowMessage(GameLangrage.GetCharactor("315"));
            campDataReflctive.CMD = cmd;
            campDataReflctive.UnitId = resMess.unitInfo.id;
            ProtocolMessage.GetInstance().Notice(campDataReflctive);

        }
        else
        {
            string info = Table.GetErrorCodeTableData(resMess.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 训练兵种
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void UpdateBuildUnitRespose(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        BuildUnitResponse resMess = Serializer.Deserialize<BuildUnitResponse>(stream);

        if (resMess.success)
        {
            Unit unit = GetUnitInfo2(resMess.id);
            // A placeholder unit (unknown server id) means nothing is updated and no notice is
            // sent, not even the resources.
            if (!unit.id.Equals("0"))
            {
                // The new count is stored and written back before GetBuildingAllSeconds reads it,
                // so the timer's total time is based on the new count.
                unit.number = Common.Encrypt(resMess.number.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                SetUnitInfo(unit);
                GameData.GetInstance().Gold = resMess.gold;
                GameData.GetInstance().Iron = resMess.iron;
                GameData.GetInstance().Military = resMess.supply;
                // The timer is keyed by the tid as a string, with SendRefreshUnitBuildingRequest
                // as its refresh callback.
                GameTimerManager.GetInstance().AddGameTimer(unit.tid.ToString(), resMess.endTime, GetBuildingAllSeconds(unit), new GameTimer.SendRefreshTimerRequest(SendRefreshUnitBuildingRequest));
                campDataReflctive.CMD = cmd;
                campDataReflctive.UnitTid = unit.tid;
                campDataReflctive.FightCount = resMess.number;
                CampBuildingData.GetInstance().UpdateFightCount(unit.tid, resMess.number, true);
                ProtocolMessage.GetInstance().Notice(campDataReflctive);
            }
        }
        else
        {
            string info = Table.GetErrorCodeTableData(resMess.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 训练兵种加速
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void UpdateBuildUnitSpdUpResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        BuildUnitSpdUpResponse resMess = Serializer.Deserialize<BuildUnitSpdUpResponse>(stream);

        if (resMess.success)
        {
            ItemData.GetInstance().UpdateItemTyID(resMess.itemId, resMess.itemCnt);
            ItemInfo itemInfo = new ItemInfo();
            Table.GetItemInfo(resMess.itemId, out itemInfo);
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("907"), itemInfo.ItemName));
            GameData.GetInstance().Diamond = resMess.diamond;
            Unit unit = GetUnitInfo2(resMess.unitId);
            UnitInfo u = CampBuildingData.GetInstance().GetUnitInfo(unit.tid);
            // A positive endTime means the build goes on with a new end time. Otherwise it counts
            // as finished: the count is set to 99, the timer removed and CampBuildingData told,
            // and the notice carries 99.
            if (resMess.endTime  > 0)
            {
                Debug.Log(resMess.endTime);
                GameTimerManager.GetInstance().ChangeEndTime(unit.tid.ToString(), GetBuildingAllSeconds(unit), resMess.endTime);
                campDataReflctive.CMD = cmd;
                campDataReflctive.UnitTid = unit.tid;
                campDataReflctive.FightCount = u.fightCount;
                campDataReflctive.buildUnitSpdUpResponse = resMess;
                ProtocolMessage.GetInstance().Notice(campDataReflctive);
            }
            else
            {
                unit.number = Common.Encrypt(99.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                GameTimerManager.GetInstance().RemoveGameTimer(unit.tid.ToString());
                CampBuildingData.GetInstance().UpdateFightCount(unit.tid, 99, false);
                Message.ShowMessage(string.Format(GameLangrage.GetCharactor("910"), unit.name));
                campDataReflctive.CMD = cmd;
                campDataReflctive.UnitTid = unit.tid;
                campDataReflctive.FightCount = 99;
                campDataReflctive.buildUnitSpdUpResponse = resMess;
                ProtocolMessage.GetInstance().Notice(campDataReflctive);
            }
        }
        else
        {
            string info = Table.GetErrorCodeTableData(resMess.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Sends a notice with command 10005 and no server data; any fields left from earlier notices
    /// are still on the shared object.
    /// </summary>
    public void ShowArmyInfoAllAnchor()
    {
        campDataReflctive.CMD = 10005;
        ProtocolMessage.GetInstance().Notice(campDataReflctive);
    }
    /// <summary>
    /// 解锁兵种
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void UnlockUnitResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        UnlockUnitResponse resMess = Serializer.Deserialize<UnlockUnitResponse>(stream);

        if (resMess.success)
        {
            ItemData.GetInstance().UpdateItemTyID(resMess.itemId, resMess.itemCnt);
            AddUnit(resMess.unitInfo);
            // The unit is read back after AddUnit, so CampBuildingData receives the processed
            // Unit, not the raw server info.
            Unit u = GetUnitInfo2(resMess.unitInfo.id.ToString());
            CampBuildingData.GetInstance().AddNewUnit(cmd, u);
            campDataReflctive.CMD = cmd;
            campDataReflctive.unlockUnitResponse = resMess;
            campDataReflctive.UnitTid = resMess.unitId;
            ProtocolMessage.GetInstance().Notice(campDataReflctive);
            GameServerNetProcess.GetInstance().SendResRequestMessage();

        }
        else
        {
            string info = Table.GetErrorCodeTableData(resMess.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// 回收兵种
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void SetReclaimUnitResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false);
        ReclaimUnitResponse resMess = Serializer.Deserialize<ReclaimUnitResponse>(stream);

        if (resMess.success)
        {
            AddUnit(resMess.unitInfo);
            GameData.GetInstance().Diamond = resMess.diamond;

            // Reward entries are added to Gold, Military or Iron by type; other types are ignored.
            if (resMess.rewardInfo.res != null)
            {
                for (int j = 0; j < resMess.rewardInfo.res.Count; j++)
                {
                    if (resMess.rewardInfo.res[j].type == Game.GOLD)
                    {
                        GameData.GetInstance().Gold += resMess.rewardInfo.res[j].count;
                    }
                    else if (resMess.rewardInfo.res[j].type == Game.JUNXU)
                    {
                        GameData.GetInstance().Military += resMess.rewardInfo.res[j].count;
                    }
                    else if (resMess.rewardInfo.res[j].type == Game.IRON)
                    {
                        GameData.GetInstance().Iron += resMess.rewardInfo.res[j].count;
                    }
                }
            }
            // The notice carries the whole response so listeners can read the rewards.
            campDataReflctive.CMD = cmd;
            campDataReflctive.UnitTid = resMess.unitInfo.tid;
            campDataReflctive.reclaimUnitResponse = resMess;
            ProtocolMessage.GetInstance().Notice(campDataReflctive);

        }
        else
        {
            string info = Table.GetErrorCodeTableData(resMess.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, info, null, string.Empty, string.Empty);
        }
    }

    #endregion


    /// <summary>
    /// 设置兵种信息
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    private Unit SetUnitData(CSProtoData.UnitInfo info , Unit unit)
    {
                // Copies every server field onto unit and returns it. hp, att, defence, crit, cd,
                // distance, r, rev, rev_body, speed, energy and number are stored encrypted as
                // strings; the rest are plain. Resetting nationBufferID drops any bonus added
                // earlier, so it must be applied again, as UpdateUnitList does.
                NatureItem natureItem = new NatureItem();
                Table.GetNatureTableInfo(info.tid, out natureItem);
                unit.id = info.id;
                unit.tid = info.tid;
                unit.level = info.level;
                unit.star = info.star;
                unit.rank = info.rank;
                unit.name = natureItem.SoliderName;
                unit.nation = info.nation;
                unit.desc = info.desc;
                unit.number = Common.Encrypt(info.number.ToString(), Game.GetInstance().key, Game.GetInstance().IV);     //数目为训练数目
                unit.hp = Common.Encrypt(info.hp.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                unit.att = Common.Encrypt(info.att.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                unit.defence = Common.Encrypt(info.defence.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                unit.crit = Common.Encrypt(info.crit.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                unit.crit_hurt = info.crit_hurt;
                unit.hurt_add = info.hurt_add;
                unit.hurt_sub = info.hurt_sub;
                unit.hurt_multiple = info.hurt_multiple;
                unit.critValue = info.crit_v;
                unit.hurtAddinValue = info.hurt_add_v;
                unit.hurtReduceValue = info.hurt_sub_v;
                unit.cd = Common.Encrypt(((float)info.cd).ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                unit.distance = Common.Encrypt(info.distance.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                unit.r = Common.Encrypt(info.r.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                unit.off = info.off;
                unit.rev = Common.Encrypt(info.rev.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                unit.rev_body = Common.Encrypt(info.rev_body.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                unit.speed = Common.Encrypt(info.speed.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                unit.mob = info.mob;
                unit.hp_add = info.hp_add;
                unit.att_add = info.att_add;
                unit.def_add = info.def_add;
                unit.hp_growth = info.hp_growth;
                unit.att_growth = info.att_growth;
                unit.defence_growth = info.defence_growth;
                unit.type_detail = info.type_detail;
                unit.last_time = info.last_time;
                unit.bullet_count = info.bullet_count;
                unit.claz = info.claz;
                unit.army_type = info.type;
                unit.count = info.count;
                unit.army_Count = info.count;
                unit.emergy = Common.Encrypt(info.energy.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                unit.power = info.power;
                unit.exist = info.exist;
                unit.pvpFightPoint = info.pvp_point;
                unit.nationBufferID = 0; //is no nationBuffer when initialized
                unit.exp = info.exp;
                unit.defenceType = info.armor;

                unit.skillList = new List<int>();
                if (info.unitSkills != null)
                {
                    for (int j = 0; j < info.unitSkills.Count; j++)
                    {
                        unit.skillList.Add(info.unitSkills[j]);
                    }
                }

                unit.equitInfo = new List<EquitInfo>();
                if (info.equips != null)
                {
                    for (int i = 0; i < info.equips.Count; i++)
                    {
                        EquitInfo equit = new EquitInfo();
                        equit.id = info.equips[i].id;
                        equit.equipID = info.equips[i].equipId;
                        equit.level = info.equips[i].level;
                        unit.equitInfo.Add(equit);
                    }
                    // Equipment is kept sorted by equipID ascending.
                    unit.equitInfo.Sort((x, y) => x.equipID.CompareTo(y.equipID));
                }
                unit.equipIDList = new List<int>();
                // The full list of equipment ids for this unit type comes from the nature table,
                // separately from the equipment the server reports.
                unit.equipIDList.AddRange(Common.GetListIntData(natureItem.equipIDList));
                // For a unit still being built, the timer keyed by tid is updated if it exists or
                // created otherwise. number was already set above, so GetBuildingAllSeconds sees
                // the server's count.
                if (info.preparing)
                {
                    if (GameTimerManager.GetInstance().HasTimer(info.tid.ToString()))
                    {
                        GameTimerManager.GetInstance().ChangeEndTime(unit.tid.ToString(), GetBuildingAllSeconds(unit), info.prepareEndTime);
                    }
                    else
                    {
                        GameTimerManager.GetInstance().AddGameTimer(unit.tid.ToString(), info.prepareEndTime, GetBuildingAllSeconds(unit), new GameTimer.SendRefreshTimerRequest(SendRefreshUnitBuildingRequest));
                    }
                }

        return unit;
    }

    /// <summary>
    /// 请求刷新计时器
    /// </summary>
    public void SendRefreshTimerRequest()
    {
        GameServerNetProcess.GetInstance().SendRefreshTimerRequest(2);
    }

    /// <summary>
    /// 请求刷新建兵计时器
    /// </summary>
    public void SendRefreshUnitBuildingRequest()
    {
        // Used as the refresh callback of every build timer created in this class.
        GameServerNetProcess.GetInstance().SendRefreshTimerRequest(4);
    }

    public ArmyResearchItem GetArmyItem(int tid)
    {
        // Returns null when no research row has this tid.
        return unitItemList.Find(unit => unit.tid == tid);
    }

    /// <summary>
    /// 判断玩家是否已经拥有该兵种
    /// </summary>
    /// <param name="tid"></param>
    /// <returns></returns>
    public bool GetUnitByID(int tid)
    {
        // True if any owned unit has this tid; the parameter is a tid, not a server id.
        foreach (Unit unit in unitList)
        {
            if (unit.tid == tid)
            {
                return true;
            }
        }
        return false;
    }

    private void AddItems()
    {
        // Adds one ItemInfo per research row, in the same order, so itemInfoList[i] belongs to
        // unitItemList[i].
        for (int i = 0; i < unitItemList.Count; i++)
        {
            ItemInfo info = new ItemInfo();
            Table.GetItemInfo(unitItemList[i].item_id,out info);
            itemInfoList.Add(info);
        }
    }
}
