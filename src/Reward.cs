/*
 * Holds plain data records for damage. DamageItem describes one hit, either an attack between two
 * objects or a skill amount applied to one target, and DamageInfo pairs a resulting HP with its
 * damage type.
 */
using UnityEngine;
using System;
using CSProtoData;

public class DamageItem:UnityEngine.Object {

    public GameObject attObj;
    public GameObject deAttObj;
    public int averageCount;
    public bool useSvrID;
    public int damageType;
    public bool needCulcuBaoji;
    public bool Baoji;
    public int skillHp;
    public int skillID;
    public string skillPid;
    public int fireTimes;

    public bool isBack;

    /// <summary>
    /// Attack constructor: with damageType 1, needCulcuBaoji is set and the passed baoji is
    /// ignored; with any other type, Baoji takes the passed value.
    /// </summary>
    public DamageItem(GameObject obj1, GameObject obj2, int avgCount, bool useServerID, int dgeType, bool baoji, int fireTime, bool bBack)
    {
        attObj = obj1;
        deAttObj = obj2;
        averageCount = avgCount;
        useSvrID = useServerID;
        damageType = dgeType;
        fireTimes = fireTime;
        isBack = bBack;
        Baoji = false;
        //只有坦克的攻击会产生暴击，npc 都不会产生暴击的
        if (damageType == 1)
        {
            needCulcuBaoji = true;
        }
        else
        {
            needCulcuBaoji = false;
            Baoji = baoji; //只有非坦克才能使用外部的暴击值
        }

        skillHp = 0;
    }

    /// <summary>
    /// Skill constructor: damageType is always 2, there is no attacker, and skillHp carries the
    /// amount; needCulcuBaoji and Baoji keep their default false.
    /// </summary>
    public DamageItem(int sHp, GameObject obj1, int avgCount, int sID = 0,string pid = "")
    {
        skillHp = sHp;
        deAttObj = obj1;
        averageCount = avgCount;
        damageType = 2;

        skillID = sID;
        skillPid = pid;
        isBack = false;

    }
}

//存放要广播给客户端的列表数据，伤害值列表及伤害类型，一次广播数据
public class DamageInfo : UnityEngine.Object
{
    public int currentHp;
    public int damageType;

    /// <summary>
    /// Stores the HP after damage together with its damage type, with no checks on either value.
    /// </summary>
    public DamageInfo(int hp, int type)
    {
        currentHp = hp;
        damageType = type;
    }
}
