/*
 * Declares plain data types for the science feature, none with behaviour of its own. They are a
 * notice payload carrying a command code, item ids and cancel and show flags; a record of one
 * skill's open state, level and development end time; and a table row holding a skill's costs,
 * linked id lists and float bonus values.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// In ParaType, IRONREFRESH and RESREFRESH have the same value, so comparing CMD against either
/// name matches the same code.
/// </summary>
public class ScienceReflctive : IMessageReflectiveParaInterface {
    // Notice codes: the science replies, plus UI codes for cancel and resource refresh.
    public enum ParaType { DIVACIENCE = (int)MessageCmdConstant.S2CTECISRESPONSE, SETMESS = (int)MessageCmdConstant.S2CSCIENCEDEVRESPONSE, FINSHSCIENCE = (int)MessageCmdConstant.S2CSCIENCESPDUPRESPONSE, CANCLEUPDATE = 30025, IRONREFRESH = (int)MessageCmdConstant.S2CGETRESRESPONSE, SUPPLYREFRESH = 30026, RESREFRESH = (int)MessageCmdConstant.S2CGETRESRESPONSE }
    private int cmd;
    private int itemId;
    private bool isCancle = false;
    private int useitemID = 0;

    public int CMD
    {
        get { return cmd; }
        set { cmd = value; }
    }
    public int itemID
    {
        get { return itemId; }
        set { itemId = value; }
    }
    public int UseitemID
    {
        get { return useitemID; }
        set { useitemID = value; }
    }
    public bool IsCancle
    {
        get { return isCancle; }
        set { isCancle = value; }
    }
    private bool isShow;
    public bool IsShow
    {
        get { return isShow; }
        set { isShow = value; }
    }
}
public class ScienceSkillItem
{
    public bool isOpen;
    public int id;
    public int level;
    public bool dev;
    public long devEndTime;


}

public class ScienceSkillItemTable
{
    public int id;
    public string name;
    public int level;
    public int icon;
    public int type;
    public List<int> pre;
    public List<int> pre_lev;
    public List<int> next;
    public List<int> next_lv;
    public List<int> res_type;
    public List<int> res_cont;
    public string time;
    public int price;
    public string desc;
    public string scope;
    public float hp_add;
    public float att_add;
    public float def_add;
    public float crit_pr;
    public float crit_hurt;
    public float speed;
    public float gold_main;
    public float gold_resist;
    public float lb_output;
    public float unit_res;
    public float unit_time;
    public float supply_max;
    public float iron_max;
}
