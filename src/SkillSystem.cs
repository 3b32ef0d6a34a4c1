/*
 * Keeps a list of loaded skills and drives them. LoadSkillXML fetches the text asset at "Skill/"
 * plus the skill ID and builds a Skill from it; ReadXML fills that Skill from the XML elements and
 * appends a SkillInfo entry to skillList. UseSkill starts an idle entry that has charges left,
 * Update ticks started entries each frame, SkillOver clears the started flag, and RemoveSkill
 * drops an entry. Entries are looked up by skill ID together with the owner pid. Awake must run
 * before other code calls GetInstence, because it sets the static instance and creates the list.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

public class SkillSystem : MonoBehaviour
{
	/// <summary>
	/// Resource folder prefix; LoadSkillXML appends the numeric skill ID, so skill 1005 is loaded
	/// from "Skill/1005".
	/// </summary>
	private const string skillTextPath = "Skill/";
    /// <summary>
    /// 当前实例
    /// </summary>
    private static SkillSystem skillSystem;

    /// <summary>
    /// Entries are SkillInfo values, which are structs: ReadXML declares one and assigns its fields
    /// without new. Changing an entry therefore means copying it, editing the copy and writing it
    /// back by index, as UseSkill and SkillOver do.
    /// </summary>
    public List<SkillInfo> skillList;
    /// <summary>
    /// Counter for the SkillUniqueID given to passive (table type 2) skills. Because it starts at
    /// 1, the first such skill gets "skill1" and the next gets "skill2".
    /// </summary>
    private int skillIndex = 1;

	public SkillSystem()
	{}

    /// <summary>
    /// 获取当前实例，相当于全局变量，只读
    /// </summary>
    /// <returns>当前实例</returns>
    public static SkillSystem GetInstence()
    {
        // Returns null until some instance's Awake has run. If several instances exist, the one
        // whose Awake ran last is returned.
        return skillSystem;
    }

	// Use this for initialization
    void Awake()
    {
        // Publishes the instance for GetInstence.
        skillSystem = this;
        // Creating the list here means any skill loaded before this Awake would hit a null list,
        // and a second Awake on the same object discards every loaded entry.
        skillList = new List<SkillInfo>();
    }

	void Start()
	{

	}

    void Update()
    {
        // Only entries whose isStart is set are ticked. The flag is set by UseSkill and cleared by
        // SkillOver.
        for (int i = 0; i < skillList.Count; i++)
        {
            SkillInfo temp = skillList[i];
            if (temp.isStart)
            {
                skillList[i].skill.Update();
            }
        }
    }

    /// <summary>
    /// 使用技能
    /// </summary>
    /// <param name="skillID">技能ID</param>
    /// <param name="usePoint">使用坐标</param>
    /// <param name="pid">玩家标识</param>
    /// <returns>使用技能是否成功</returns>
    public bool UseSkill(int skillID, Vector3 usePoint, string pid)
    {
        // ID 0 is never usable and always returns false.
        if (skillID != 0)
        {
            // Stops at the first entry with a matching ID, an isStart of false, at least one
            // charge and the same pid. Entries that share the ID but belong to another pid, or are
            // already running, are skipped, so each owner can hold its own copy.
            for (int i = 0; i < skillList.Count; i++)
            {
                if (skillList[i].skill.GetSkillID().Equals(skillID))
                {
                    // A running entry can't be reused until SkillOver clears isStart. For example,
                    // an entry with Number 2 can fire twice, but it needs a SkillOver between the
                    // two uses.
                    if (skillList[i].isStart == false && skillList[i].Number > 0)
                    {
                        if (skillList[i].skill.pid == pid)
                        {
                            // The use point is set before StartSkill, so the skill starts with the
                            // new position.
                            skillList[i].skill.SetUsePoint(usePoint);
                            skillList[i].skill.StartSkill();
                            SkillInfo temp = skillList[i];
                            temp.Number -= 1;
                            temp.isStart = true;
                            // Writing the copy back is what saves the decrement and the started
                            // flag; without this line the entry in the list would stay unchanged.
                            skillList[i] = temp;
                            return true;
                        }
                    }
                }
            }
        }
        // Also returned when no entry matches or when every match is running, out of charges or
        // owned by another pid.
        return false;
    }

    /// <summary>
    /// 将技能移除技能列表
    /// </summary>
    public void RemoveSkill(Skill skill)
    {
        // Removes only the first entry whose SkillUniqueID equals the given skill's. In this class
        // a SkillUniqueID is assigned only to the passive skills built in LoadSkillXML.
        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillList[i].skill.SkillUniqueID == skill.SkillUniqueID)
            {
                skillList.RemoveAt(i);
                break;
            }
        }
    }
	
	/// <summary>
	/// 技能结束
	/// </summary>
	/// <param name="skillID">技能ID</param>
    /// <param name="pid">玩家标识</param>
    public void SkillOver(int skillID, string pid)
	{
        // Clears isStart on the first running entry with this ID and pid, which lets UseSkill
        // start it again. Number is left unchanged, and nothing happens if no running entry
        // matches.
        for (int i = 0; i < skillList.Count; i++)
        {
            SkillInfo temp = skillList[i];
            if (temp.isStart)
            {
                if (temp.skill.GetSkillID() == skillID)
                {
                    if (skillList[i].skill.pid == pid)
                    {
                        temp.isStart = false;
                        // The change is made on a struct copy, so it must be stored back into the
                        // list to take effect.
                        skillList[i] = temp;
                        break;
                    }
                }
            }
        }
	}

    /// <summary>
    /// 技能伤害
    /// </summary>
    /// <param name="skillID">技能ID</param>
    /// <param name="effectName">击中效果名称</param>
    /// <param name="pos">效果显示位置</param>
    /// <param name="pid">玩家标识</param>
    public void SkillHit(int skillID, string effectName, bool needShowEffect, Vector3 pos, string pid)
    {
        // Unlike UseSkill, this ignores both pid and isStart. A MakeHit coroutine is started for
        // every entry with the ID, and the pid is only passed on.
        for (int i = 0; i < skillList.Count; i++)
        {
            SkillInfo temp = skillList[i];
            if (temp.skill.GetSkillID().Equals(skillID))
            {
                // The coroutine runs on this MonoBehaviour, so Unity stops it if this component is
                // destroyed or its GameObject is deactivated.
                StartCoroutine(skillList[i].skill.MakeHit(effectName, needShowEffect, pos, skillID, pid));
            }
        }
    }

    /// <summary>
    /// 创建技能
    /// </summary>
    /// <param name="skillID">技能ID</param>
    /// <param name="number">技能数量</param>
    /// <param name="pid">玩家标识</param>
    public void CreateSkill(int skillID, int number, string pid, bool isNewPlayerSection = false, GameObject castOBJ = null)
    {
        // This type comes from the table, not from the XML. Type 2 skills are loaded as passive
        // skills in LoadSkillXML.
        int skillType = Table.GetSkillType(skillID);
        // For types other than 2, an owner can have only one entry per skill ID, so a repeat
        // request returns without loading. Type 2 skips this check, and each call loads and starts
        // another instance.
        if (skillType != 2)
        {
            for (int i = 0; i < skillList.Count; i++)
            {
                if (skillList[i].skill.GetSkillID().Equals(skillID))
                {
                    if (skillList[i].skill.pid == pid)
                    {
                        return;
                    }
                }
            }
        }
        // The loaded skill may still never reach skillList: LoadSkillXML adds nothing when the
        // resource is missing, or when a local-player skill is neither in SkillData nor part of
        // the new-player section.
        LoadSkillXML(skillID, number, pid, isNewPlayerSection, castOBJ);
    }

    /// <summary>
    /// 获取技能类型
    /// </summary>
    /// <param name="skillID">技能ID</param>
    /// <param name="pid">玩家id</param>
    public int GetSkillType(int skillID, string pid)
    {
        // Returns the type that the matching skill holds, which ReadXML reads from the "skilltype"
        // element. It returns 0 when no entry matches both the ID and the pid.
        for (int i = 0; i < skillList.Count; i++)
        {
            SkillInfo temp = skillList[i];
            if (temp.skill.GetSkillID().Equals(skillID))
            {
                if (skillList[i].skill.pid == pid)
                {
                    return skillList[i].skill.GetSkillType();
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// 读取xml
    /// </summary>
    /// <param name="skillscript">TextAsset文件</param>
    /// <param name="skill">技能类</param>
    private void ReadXML(TextAsset skillscript, Skill skill, int number)
    {
        // The reader walks the whole document node by node. Each branch below handles one element
        // name and moves the reader forward itself.
        XmlReader xml = XmlReader.Create(new StringReader(skillscript.text));
        int count = 0;
        while (xml.Read())
        {
            if (xml.NodeType == XmlNodeType.Element)
            {
                string element = xml.Name;
                // For "skilltime" and "skilltype" the value is in the element's text. The extra
                // Read moves onto that text node before it is parsed.
                if (element.Equals("skilltime"))
                {
                    xml.Read();
                    // Floats are parsed with the invariant culture, so the file must use "." as
                    // the decimal separator, e.g. "1.5".
                    skill.SetSkillDuration(float.Parse(xml.Value, CultureInfo.InvariantCulture));
                }
                else if (element.Equals("skilltype"))
                {
                    xml.Read();
                    skill.SetSkillType(int.Parse(xml.Value));
                }
                else if (xml["affectarmytype"] != null)
                {
                    string tem = xml["affectarmytype"];
                    skill.SetAffectArmyType(tem);
                }
                else if (element.Equals("GameObjects"))
                {
                    xml.Read();
                    // The container's text gives the number of children. The loop below then makes
                    // count*2 reads and handles only nodes with a non-empty Name, so for count 3
                    // it reads six nodes. The layout must alternate one named child element with
                    // one unnamed node, such as whitespace, for every child to be reached.
                    count = int.Parse(xml.Value);
                    for (int i = 0; i < count * 2; i++)
                    {
                        xml.Read();
                        if (!xml.Name.Equals(string.Empty))
                        {
                            GameObjectComponent temp;
                            // Every field gets a default first, and attributes then override it,
                            // so missing attributes keep these values. res is always null here
                            // because it isn't passed to CreateGameObjectComponent.
                            temp.time = 0f;
                            temp.endtime = 0f;
                            temp.startpos = Vector3.zero;
                            temp.endpos = Vector3.zero;
                            temp.resname = string.Empty;
                            temp.needselectpoint = false;
                            temp.res = null;
                            if (xml["time"] != null)
                            {
                                temp.time = float.Parse(xml["time"], CultureInfo.InvariantCulture);
                            }
                            if (xml["endtime"] != null)
                            {
                                temp.endtime = float.Parse(xml["endtime"], CultureInfo.InvariantCulture);
                            }
                            if (xml["startpos"] != null)
                            {
                                temp.startpos = Common.StringToVector3(xml["startpos"]);
                            }
                            if (xml["endpos"] != null)
                            {
                                temp.endpos = Common.StringToVector3(xml["endpos"]);
                            }
                            if (xml["resname"] != null)
                            {
                                temp.resname = xml["resname"];
                            }
                            // Only the value 1 turns this on. Any other integer leaves it false,
                            // and a value that isn't an integer makes int.Parse throw.
                            if (xml["needselectpoint"] != null && int.Parse(xml["needselectpoint"]) == 1)
                            {
                                temp.needselectpoint = true;
                            }
                            skill.CreateGameObjectComponent(temp.time, temp.endtime, temp.startpos, temp.endpos, temp.resname, temp.needselectpoint);
                        }
                    }
                }
                else if (element.Equals("effects"))
                {
                    xml.Read();
                    count = int.Parse(xml.Value);
                    for (int i = 0; i < count * 2; i++)
                    {
                        xml.Read();
                        if (!xml.Name.Equals(string.Empty))
                        {
                            EffectsComponent temp;
                            temp.time = 0.0f;
                            temp.name = string.Empty;
                            // startisself defaults to true, and only the exact string "0" turns it
                            // off. isflyeffect defaults to false, and only "1" turns it on.
                            temp.startisself = true;
                            temp.isflyeffect = false;
                            temp.bindobjectname = string.Empty;
                            temp.flydirection = Vector3.zero;
                            temp.bornPoint = Vector3.zero;
                            temp.movespeed = 0;
                            temp.reltivetransform = Vector3.zero;
                            temp.effectName = string.Empty;
                            temp.reltivedistance = 0;
                            if (xml["time"] != null)
                            {
                                temp.time = float.Parse(xml["time"], CultureInfo.InvariantCulture);
                            }
                            if (xml["movespeed"] != null)
                            {
                                temp.movespeed = float.Parse(xml["movespeed"], CultureInfo.InvariantCulture);
                            }
                            if (xml["name"] != null)
                            {
                                temp.name = xml["name"];
                            }
                            if (xml["effectName"] != null)
                            {
                                temp.effectName = xml["effectName"];
                            }
                            if (xml["reltivedistance"] != null)
                            {
                                temp.reltivedistance = float.Parse(xml["reltivedistance"], CultureInfo.InvariantCulture);
                            }
                            if (xml["startisself"] != null && xml["startisself"].Equals("0"))
                            {
                                temp.startisself = false;
                            }
                            if (xml["isflyeffect"] != null && xml["isflyeffect"].Equals("1"))
                            {
                                temp.isflyeffect = true;
                            }
                            if (xml["bindobjectname"] != null)
                            {
                                temp.bindobjectname = xml["bindobjectname"];
                            }
                            if (xml["flydirection"] != null)
                            {
                                temp.flydirection = Common.StringToVector3(xml["flydirection"]);
                            }
                            if (xml["bornPoint"] != null)
                            {
                                temp.bornPoint = Common.StringToVector3(xml["bornPoint"]);
                            }
                            if (xml["reltivetransform"] != null)
                            {
                                temp.reltivetransform = Common.StringToVector3(xml["reltivetransform"]);
                            }
                            skill.CreateEffectsComponent(temp.time, temp.name, temp.effectName, temp.startisself, temp.isflyeffect, temp.bindobjectname,
                                temp.flydirection, temp.reltivetransform, temp.movespeed, temp.bornPoint, temp.reltivedistance);
                        }
                    }
                }
                else if (element.Equals("SelectPoints"))
                {
                    xml.Read();
                    count = int.Parse(xml.Value);
                    for (int i = 0; i < count * 2; i++)
                    {
                        xml.Read();
                        if (!xml.Name.Equals(string.Empty))
                        {
                            SelectPointComponent temp;
                            temp.time = 0f;
                            temp.number = 0;
                            // Missing attributes leave time, number and subRadius at 0.
                            temp.subRadius = 0;
                            if (xml["time"] != null)
                            {
                                temp.time = float.Parse(xml["time"], CultureInfo.InvariantCulture);
                            }
                            if (xml["number"] != null)
                            {
                                temp.number = int.Parse(xml["number"]);
                            }
                            if (xml["subRadius"] != null)
                            {
                                temp.subRadius = float.Parse(xml["subRadius"], CultureInfo.InvariantCulture);
                            }
                            skill.CreateSelectPointComponent(temp.time, temp.subRadius, temp.number);
                        }
                    }
                }
                else if (element.Equals("hits"))
                {
                    xml.Read();
                    count = int.Parse(xml.Value);
                    for (int i = 0; i < count * 2; i++)
                    {
                        xml.Read();
                        if (!xml.Name.Equals(string.Empty))
                        {
                            HitsComponent temp;
                            temp.time = 0;
                            temp.bufferID = 0;
                            temp.delaytime = 0;
                            temp.flyeffectname = string.Empty;
                            temp.hitEffectName = string.Empty;
                            temp.hitEffectSoliderName = string.Empty;
                            temp.hitname = string.Empty;
                            temp.hitnumber = 0;
                            temp.hitredius = 0;
                            temp.hitType = 0;
                            temp.hurtValue = 0;
                            temp.bufferEffectNeedBind = true;
                            temp.hitAudio = "";
                            if (xml["time"] != null)
                            {
                                temp.time = float.Parse(xml["time"], CultureInfo.InvariantCulture);
                            }
                            // The value of bufferID in the XML is never read; its presence only
                            // triggers a table lookup using the owner's skill level. If the skill
                            // can't be found, the ID stays 0.
                            if (xml["bufferID"] != null)
                            {
                                // For the local player, the level comes from SkillData.
                                if (skill.pid == Game.GetInstance().Pid)
                                {
                                    int id = skill.GetSkillID();
                                    SkillItem si = SkillData.GetInstance().GetSkill(id);
                                    if (si != null)
                                    {
                                        temp.bufferID = Table.GetSkillBufferID(si.sid, si.lv);
                                    }
                                }
                                else
                                {
                                    // For other owners, the level comes from the PVP match
                                    // notification: the matching player, then the matching skill
                                    // ID. The break only leaves the inner skill loop, so the
                                    // player loop keeps scanning to the end.
                                    for (int j = 0; j < PVPData.GetInstance().matchSuccessNotify.playerInfos.Count; j++)
                                    {
                                        if (PVPData.GetInstance().matchSuccessNotify.playerInfos[j].pid == skill.pid)
                                        {
                                            for (int n = 0; n < PVPData.GetInstance().matchSuccessNotify.playerInfos[j].skills.Count; n++)
                                            {
                                                if (PVPData.GetInstance().matchSuccessNotify.playerInfos[j].skills[n].sid == skill.GetSkillID())
                                                {
                                                    temp.bufferID = Table.GetSkillBufferID(skill.GetSkillID(), PVPData.GetInstance().matchSuccessNotify.playerInfos[j].skills[n].lv);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            if (xml["delaytime"] != null)
                            {
                                temp.delaytime = float.Parse(xml["delaytime"], CultureInfo.InvariantCulture);
                            }
                            if (xml["flyeffectname"] != null)
                            {
                                temp.flyeffectname = xml["flyeffectname"];
                            }
                            if (xml["hitEffectName"] != null)
                            {
                                temp.hitEffectName = xml["hitEffectName"];
                            }
                            if (xml["hitEffectSoliderName"] != null)
                            {
                                temp.hitEffectSoliderName = xml["hitEffectSoliderName"];
                            }
                            if (xml["hitname"] != null)
                            {
                                temp.hitname = xml["hitname"];
                            }
                            if (xml["hitnumber"] != null)
                            {
                                temp.hitnumber = int.Parse(xml["hitnumber"]);
                            }
                            if (xml["hitredius"] != null)
                            {
                                temp.hitredius = float.Parse(xml["hitredius"], CultureInfo.InvariantCulture);
                            }
                            if (xml["hitType"] != null)
                            {
                                temp.hitType = int.Parse(xml["hitType"]);
                            }
                            // Follows the same rule as bufferID: the XML value is ignored, and the
                            // hurt value is taken from the table at the owner's skill level, or
                            // stays 0 if that level isn't found.
                            if (xml["hurtValue"] != null)
                            {
                                if (skill.pid == Game.GetInstance().Pid)
                                {
                                    int id = skill.GetSkillID();
                                    SkillItem si = SkillData.GetInstance().GetSkill(id);
                                    if (si != null)
                                    {
                                        temp.hurtValue = Table.GetSkillHurtValue(si.sid, si.lv);
                                    }
                                }
                                else
                                {
                                    for (int j = 0; j < PVPData.GetInstance().matchSuccessNotify.playerInfos.Count; j++)
                                    {
                                        if (PVPData.GetInstance().matchSuccessNotify.playerInfos[j].pid == skill.pid)
                                        {
                                            for (int n = 0; n < PVPData.GetInstance().matchSuccessNotify.playerInfos[j].skills.Count; n++)
                                            {
                                                if (PVPData.GetInstance().matchSuccessNotify.playerInfos[j].skills[n].sid == skill.GetSkillID())
                                                {
                                                    temp.hurtValue = Table.GetSkillHurtValue(skill.GetSkillID(), PVPData.GetInstance().matchSuccessNotify.playerInfos[j].skills[n].lv);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The default is true, and only an integer value of 0 turns it off.
                            if (xml["bufferEffectNeedBind"] != null)
                            {
                                int temI = int.Parse(xml["bufferEffectNeedBind"]);
                                if (temI == 0)
                                {
                                    temp.bufferEffectNeedBind = false;
                                }
                            }

                            if(xml["hitAudio"] != null)
                            {
                                temp.hitAudio = xml["hitAudio"];
                            }
                            skill.CreateHitsComponent(temp.time, temp.hitname, temp.flyeffectname, temp.hitredius, temp.hitnumber, temp.hitType,
                                temp.hitEffectName, temp.hitEffectSoliderName, temp.bufferID, temp.hurtValue, temp.delaytime, temp.bufferEffectNeedBind, temp.hitAudio);
                        }
						
                    }
                }
            }
        }
        // Every call, even when no element matched, appends a new idle entry with CD 0 and the
        // requested number of charges.
        SkillInfo info;
        info.skill = skill;
        info.isStart = false;
        info.CD = 0;
        info.Number = number;
        skillList.Add(info);
    }

    /// <summary>
    /// 读取XML
    /// </summary>
    public void LoadSkillXML(int skillID, int number, string pid, bool isNewPlayerSection = false, GameObject castOBJ = null)
    {
        
        // If the resource is missing or isn't a TextAsset, the cast gives null and the method does
        // nothing: no Skill is created and no entry is added.
        TextAsset skillscript = ResourceLoadManage.
            GetInstance().GetResource(skillTextPath + skillID.ToString()) as TextAsset;
        if (skillscript != null)
        {
            Skill skill = new Skill(skillID);
            skill.pid = pid;
            // Every skill gets an effect radius of 12 before its XML is read.
            skill.SetSkillEffectRadius(12f);
            int type = Table.GetSkillType(skillID);
            // This is the table type again. Type 2 skills are read, marked passive, given a unique
            // ID and started immediately instead of waiting for UseSkill.
            if(type == 2)
            {
                // ReadXML has already added the list entry with isStart false and the requested
                // Number. The fields set below change the same Skill object that entry refers to.
                ReadXML(skillscript, skill, number);
                skill.IsPassiveSkill = true;
                skill.SkillUniqueID = "skill" + skillIndex.ToString();
                if(castOBJ != null)
                {
                    // ActiveOBJ is set only when a cast object is given; otherwise it keeps
                    // whatever the Skill already holds.
                    skill.ActiveOBJ = castOBJ;
                }
                skillIndex++;

                // The SetSkillInfo argument is chosen from the owner (local player, "npc", or a
                // PVP side) and from the XML skill type, where 1 is active.
                if (pid == Game.GetInstance().Pid)  //如果是自己就选择我方
                {
                    if (skill.GetSkillType() == 1)  //如果是主动技能
                    {
                        skill.SetSkillInfo(2);
                    }
                    else
                    {
                        skill.SetSkillInfo(1);
                    }
                }
                else if (pid == "npc")   //如果是NPC
                {
                    if (skill.GetSkillType() == 1)  //如果是主动技能
                    {
                        skill.SetSkillInfo(1); 
                    }
                    else
                    {
                        skill.SetSkillInfo(4);
                    }
                }
                else
                {
                    // GetPidType is asked only for pids that are neither the local player nor
                    // "npc".
                    int temType = PVPSystem.GetInstance().GetPidType(skill.pid);

                    if (temType == 1)  //自己是蓝方,是友军
                    {
                        if (skill.GetSkillType() == 1)  //如果是主动技能
                        {
                            skill.SetSkillInfo(3);
                        }
                        else
                        {
                            skill.SetSkillInfo(1);
                        }
                    }
                    else
                    {
                        if (skill.GetSkillType() == 1)  //如果是主动技能
                        {
                            skill.SetSkillInfo(1);
                        }
                        else
                        {
                            skill.SetSkillInfo(4);
                        }
                    }
                }

                // StartSkill is called directly here, not through UseSkill, so the entry's Number
                // and isStart stay as ReadXML left them.
                skill.StartSkill();
            }
            else if (pid == Game.GetInstance().Pid)
            {
                // The XML is read, and the entry added, only if the local player owns the skill in
                // SkillData or the new-player-section flag is set. If neither holds, the Skill is
                // built and configured below but never added to skillList.
                SkillItem item = SkillData.GetInstance().GetSkill(skillID);
                if (item != null)   //如果技能已经存在
                {
                    ReadXML(skillscript, skill, number);
                }
                else if (isNewPlayerSection)
                {
                    ReadXML(skillscript, skill, number);
                }
                // This uses the type read from the XML. When ReadXML was skipped, the result
                // depends on the Skill's own default.
                if (skill.GetSkillType() == 1)  //如果是主动技能
                {
                    skill.SetSkillInfo(2);
                }
                else
                {
                    skill.SetSkillInfo(1);
                }
            }
            else
            {
                // Other owners always have their XML read. The PVP side is fetched first and then
                // combined with the XML skill type to choose the SetSkillInfo argument.
                int temType = PVPSystem.GetInstance().GetPidType(skill.pid);
                ReadXML(skillscript, skill, number);
                if (skill.GetSkillType() == 1)  //如果是主动技能
                {
                    if (temType == 1)  //自己是蓝方,是友军
                    {
                        skill.SetSkillInfo(3);
                    }
                    else
                    {
                        skill.SetSkillInfo(1);
                    }
                }
                else
                {
                    if (temType == 1)  //自己是蓝方,是友军
                    {
                        skill.SetSkillInfo(1);
                    }
                    else
                    {
                        skill.SetSkillInfo(4);
                    }
                }
            }
        }
    }
}
