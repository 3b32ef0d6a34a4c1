using UnityEngine;

/// <summary>A skill in battle: its running instance, whether it is active, and charges left.</summary>
public struct SkillInfo
{
    public Skill skill;
    public bool isStart;
    public int CD;
    public int Number;
}

// Timed parts of a skill, read from its XML and played by Skill.

/// <summary>An effect shown at a time of the skill.</summary>
public struct EffectsComponent
{
    public float time;
    public string name;
    public string effectName;
    public bool startisself;
    public bool isflyeffect;
    public string bindobjectname;
    public Vector3 flydirection;
    public Vector3 reltivetransform;
    public float movespeed;
    public Vector3 bornPoint;
    public float reltivedistance;
    public bool isuse;
}

/// <summary>A hit (damage, buffer) dealt at a time of the skill.</summary>
public struct HitsComponent
{
    public float time;
    public string hitname;
    public string flyeffectname;
    public float hitredius;
    public int hitnumber;
    public int hitType;
    public string hitEffectName;
    public string hitEffectSoliderName;
    public int bufferID;
    public int hurtValue;
    public float delaytime;
    public bool bufferEffectNeedBind;
    public string hitAudio;
    public bool isuse;
}

/// <summary>An object moved from startpos to endpos between time and endtime.</summary>
public struct GameObjectComponent
{
    public float time;
    public float endtime;
    public Vector3 startpos;
    public Vector3 endpos;
    public string resname;
    public bool needselectpoint;
    public GameObject res;
    public bool isuse;
}

/// <summary>Random target points picked at a time of the skill.</summary>
public struct SelectPointComponent
{
    public float time;
    public int number;
    public float subRadius;
    public float radius;
    public bool isUse;
}
