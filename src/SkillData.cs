/*
 * Keeps the client's list of skills, seeded once from the skill table, and applies server skill
 * responses to it. Each response is decoded with protobuf-net and updates the matching SkillItem
 * entries and two carry slots. It is then announced through ProtocolMessage with one shared
 * SkillDataReflctive whose CMD is the command that was handled. Entries are only updated, never
 * added, so a skill id missing from the table is ignored. Failed responses show the error text
 * looked up from the error-code table in a message box.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Payload handed to ProtocolMessage.Notice after a skill response: CMD carries the command that
/// was handled, and ID the affected skill where a handler sets one.
/// </summary>
public class SkillDataReflctive : IMessageReflectiveParaInterface
{
    // Fields
    private int cmd;
    private int id;

    // Properties
    public int CMD
    {
        get
        {
            return this.cmd;
        }
        set
        {
            this.cmd = value;
        }
    }

    public int ID
    {
        get
        {
            return this.id;
        }
        set
        {
            this.id = value;
        }
    }
}

public class SkillItem
{
    public int sid;
    public int lv;
    public string name;
    public string desc;
    public int icon;
    public bool carry;
    public int unlockLv;
}

public class SkillData
{
    private List<SkillItem> skillList;
    private SkillDataReflctive skillDataReflctive;
    /// <summary>
    /// Carry slots hold a skill sid, with 0 meaning the slot is empty; the handlers below fill slot
    /// 1 before slot 2.
    /// </summary>
    private int Skill1ID;
    private int Skill2ID;
    /// <summary>
    /// Holds -1 after construction and after Clear, and GetSelectSkillType returns it as is.
    /// </summary>
    private int type;
    private static SkillData skillData;

    /// <summary>
    /// Copies the table's skill entries into a new list, and responses later update those entries
    /// in place. Both carry slots start empty.
    /// </summary>
    private SkillData()
    {
        this.type = -1;
        this.skillDataReflctive = new SkillDataReflctive();
        this.skillList = new List<SkillItem>();
        this.skillList.AddRange(Table.GetSkillList());
        this.Skill1ID = 0;
        this.Skill2ID = 0;
    }

    public static SkillData GetInstance()
    {
        if (skillData == null)
        {
            skillData = new SkillData();
        }
        return skillData;
    }

    public int GetSkill1ID()
    {
        return this.Skill1ID;
    }

    public int GetSkill2ID()
    {
        return this.Skill2ID;
    }

    private bool ContainSkill(int skillID)
    {
        foreach (SkillItem skill in this.skillList)
        {
            if (skill.sid == skillID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Applies one server skill record, then gives it a free carry slot if it is carried. Example:
    /// with both slots at 0, records sid 5 carried and sid 7 carried give Skill1ID 5 and Skill2ID
    /// 7. A third carried record finds both slots full and gets no slot, though its carry flag is
    /// still set.
    /// </summary>
    public void AddSkill(CSProtoData.SkillInfo skillinfo)
    {
        this.SetSkillData(skillinfo.sid, skillinfo.lv);
        this.SetSkillCarry(skillinfo.sid, skillinfo.carry);
        if ((this.Skill1ID == 0) && skillinfo.carry)
        {
            this.Skill1ID = skillinfo.sid;
        }
        else if ((this.Skill2ID == 0) && skillinfo.carry)
        {
            this.Skill2ID = skillinfo.sid;
        }
    }

    /// <summary>
    /// Updates every entry with this sid, since the loop does not stop at the first, refreshing
    /// name, level-dependent description and icon from the table. An unknown sid changes nothing.
    /// </summary>
    public void SetSkillData(int sid, int lv)
    {
        for (int i = 0; i < this.skillList.Count; i++)
        {
            if (this.skillList[i].sid == sid)
            {
                this.skillList[i].sid = sid;
                this.skillList[i].name = Table.GetSkillName(sid);
                this.skillList[i].desc = Table.GetSkillDesc(sid, lv);
                this.skillList[i].lv = lv;
                this.skillList[i].icon = Table.GetSkillIcon(sid);
            }
        }
    }

    public void SetSkillCarry(int sid, bool carry)
    {
        for (int i = 0; i < this.skillList.Count; i++)
        {
            if (this.skillList[i].sid == sid)
            {
                this.skillList[i].carry = carry;
            }
        }
    }

    private void SortSkill()
    {
        this.skillList = Sort.SortSkillItem(this.skillList);
    }

    /// <summary>
    /// Returns the live list, not a copy. SortSkill replaces the field, so a list fetched before a
    /// sort may not be the one kept afterwards.
    /// </summary>
    public List<SkillItem> GetSkillList()
    {
        return this.skillList;
    }

    public SkillItem GetSkill(int id)
    {
        using (List<SkillItem>.Enumerator enumerator = this.skillList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                SkillItem current = enumerator.Current;
                if (current.sid.Equals(id))
                {
                    return current;
                }
            }
        }
        return null;
    }

    public int GetSelectSkillType()
    {
        return this.type;
    }

    public void SetSkillInfo(int cmd, MemoryStream stream)
    {
        CSProtoData.SkillsInfoResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.SkillsInfoResponse>(stream);
        if (response.success)
        {
            // Slots are cleared first so that AddSkill can refill them from this full list, in the
            // order the server sends.
            this.ResetCarrySkillID();
            if (response.skills != null)
            {
                int skillIndex = 0;
                while (skillIndex < response.skills.Count)
                {
                    this.AddSkill(response.skills[skillIndex]);
                    skillIndex++;
                }
            }
            this.SortSkill();
            // ID is not set here, so the notice still carries whichever skill id the last notice
            // used.
            this.skillDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(this.skillDataReflctive);
        }
        else
        {
            string ErrorCodeTableData = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), "", null, ErrorCodeTableData, null, "", "", "", SpeckalMessageBoxType.NULL);
        }
    }

    public void SetCarrySkill(int cmd, MemoryStream stream)
    {
        CSProtoData.CarrySkillResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.CarrySkillResponse>(stream);
        if (response.success)
        {
            // When the sid is not in the list, nothing changes and no notice is sent.
            SkillItem skill = this.GetSkill(response.sid);
            if (skill != null)
            {
                skill.carry = response.carry;
                // Carrying takes the first empty slot and does nothing when both slots are full;
                // uncarrying empties the slot that holds this sid.
                if (response.carry)
                {
                    if (this.Skill1ID == 0)
                    {
                        this.Skill1ID = skill.sid;
                    }
                    else if (this.Skill2ID == 0)
                    {
                        this.Skill2ID = skill.sid;
                    }
                }
                else if (this.Skill1ID == skill.sid)
                {
                    this.Skill1ID = 0;
                }
                else if (this.Skill2ID == skill.sid)
                {
                    this.Skill2ID = 0;
                }
                this.skillDataReflctive.ID = skill.sid;
                this.skillDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(this.skillDataReflctive);
            }
        }
        else
        {
            string ErrorCodeTableData = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), "", null, ErrorCodeTableData, null, "", "", "", SpeckalMessageBoxType.NULL);
        }
    }

    public void UpgradeSkillResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        CSProtoData.SkillLevelUpResponse response = ProtoBuf.Serializer.Deserialize<CSProtoData.SkillLevelUpResponse>(stream);
        if (response.success)
        {
            this.SetSkillData(response.sid, response.lv);
            // The first entry of ress gives the new gold total, and each returned item count
            // overwrites the stored count for that item.
            GameData.GetInstance().Gold = response.ress[0].count;
            int itemIndex = 0;
            while (itemIndex < response.items.Count)
            {
                ItemData.GetInstance().UpdateItemTyID(response.items[itemIndex].id, response.items[itemIndex].count);
                itemIndex++;
            }
            this.skillDataReflctive.CMD = cmd;
            this.skillDataReflctive.ID = response.sid;
            ProtocolMessage.GetInstance().Notice(this.skillDataReflctive);
        }
        else
        {
            string ErrorCodeTableData = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), "", null, ErrorCodeTableData, null, "", "", "", SpeckalMessageBoxType.NULL);
        }
    }

    public void ResetCarrySkillID()
    {
        this.Skill1ID = 0;
        this.Skill2ID = 0;
    }

    /// <summary>
    /// Index 1 reads slot 1, and any other index, such as 0 or 2, reads slot 2. Returns null for an
    /// empty slot.
    /// </summary>
    public SkillItem GetCarrySkill(int index)
    {
        if (index == 1)
        {
            if (this.Skill1ID != 0)
            {
                return this.GetSkill(this.Skill1ID);
            }
            return null;
        }
        if (this.Skill2ID != 0)
        {
            return this.GetSkill(this.Skill2ID);
        }
        return null;
    }

    public void Clear()
    {
        this.ResetCarrySkillID();
        this.type = -1;
    }

    /// <summary>
    /// True when any skill has a level above 0; false for an empty list.
    /// </summary>
    public bool ResloveSkill()
    {
        foreach (SkillItem skill in this.skillList)
        {
            if (skill.lv > 0)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsCarrySkill()
    {
        return (((this.GetSkill1ID() > 0) || (this.GetSkill2ID() > 0)) ? true : false);
    }
}
