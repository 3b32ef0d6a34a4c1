/*
 * Holds the combat stats of one unit on a GameObject and fills them from one of several sources:
 * server unit data, another player's unit, a monster table row, or fixed NPC or transport values.
 * Each full setter stores hp per soldier and reads every skill's XML into triggerList. IsEmney,
 * CreateBloodBarSprite and CreateArmyUpperText read armyType, subArmyType and the side flags, so
 * those must be set first. Update runs skill triggers and buff timing every frame, while
 * LateUpdate keeps the blood bar, name label and hint pinned over the BloodbarPos child in
 * UI-camera coordinates. Damage arrives through RemainHP or SetHP; reaching zero fires on-death
 * triggers and reports the death to FightLevel and the side's manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System;
/// <summary>
/// 兵种数据
/// </summary>
public class ArmyData : MonoBehaviour
{
    /// <summary>
    /// The UI is laid out for a screen 720 units tall. Start derives uiScale from this value so
    /// pixel positions map into that space, e.g. 720/1080 = 0.667 on a 1080-pixel-high screen.
    /// </summary>
    private const float fixedHieght = 720; //固定分辨率

    //血条图片
    private const string TankBlood = "Art/UI/Fight/TankBlood";
    /// <summary>
    /// Resource paths cloned by CreateBloodBarSprite. The Tank variants serve the sub types it
    /// lists and armyType 4, the Solider variants serve everything else, and each is picked by
    /// side.
    /// </summary>
    private const string SoliderBlood = "Art/UI/Fight/SoliderBlood";
    private const string EmenyTankBlood = "Art/UI/Fight/EmenyTankBlood";
    private const string EmenySoliderBlood = "Art/UI/Fight/EmenySoliderBlood";
    private const string FriendSoliderBlood = "Art/UI/Fight/FriendSoliderBlood";
    private const string FriendTankBlood = "Art/UI/Fight/FriendTankBlood";

    //头部小图标
    private const string EmenyUpperIcon = "Art/UI/Protrait/EPIcon";

    //兵种名字
    private const string ArmyUpperText = "Art/UI/Protrait/EPName";
    private const string tankUpperIconName = "tank_Emeny";
    private const string autotankUpperIconName = "zixinghuopao_Emeny";
    private const string penhuobingUpperIconName = "penhuo_Emeny";
    private const string jiqiangbingUpperIconName = "jiqiang_Emeny";
    private const string huojiantongbingUpperIconName = "huojiantong_Emeny";
    private const string chongfenqiangbingUpperIconName = "chongfengqiang_Emeny";
    private const string buqiangbingUpperIconName = "buqiang_Emeny";

    //任务头顶提示
    private const string UpperText = "Art/UI/Fight/TaskHint";

    /// <summary>
    /// Prefix for skill text assets; ReadSkillXML appends the skill id, so skill 1001 loads
    /// Skill/1001.
    /// </summary>
    private const string skillTextPath = "Skill/";

    public int id = 0;
    public string serverID = null;
    public string soliderName = null;
    public int level = 0;
    /// <summary>
    /// Health of one soldier, not of the whole group. Awake, both SetArmyData overloads and
    /// SetMonsterAbility divide the group total by the soldier count, and UpdateBloodBar multiplies
    /// it back by soliderCount for group bars.
    /// </summary>
    public int hp = 0;
    /// <summary>
    /// Attack, defence and crit are kept as byte arrays made by Common.Encrypt with the game's key
    /// and IV. Readers such as SetBufferID decrypt them and parse them back to numbers before use.
    /// </summary>
    public byte[] att = null;
    public byte[] defence = null;
    public byte[] crit = null;
    public float crit_hurt;
    public float hurt_add;
    public float hurt_sub;
    public float hurt_multiple;
    /// <summary>
    /// cd and distance start at -1 until a setter fills them; SetFieldID later scales distance by
    /// 1.2.
    /// </summary>
    public float cd = -1;
    public float distance = -1;
    public float r;
    public float off;
    public float rev;
    public int rev_body;
    public float speed;
    public int mob;
    public float hp_add;
    public float att_add;
    public float def_add;
    public float hp_growth;
    public float att_growth;
    public float defence_growth;
    /// <summary>
    /// Number of soldiers the unit's total hp is spread across. Awake divides hp by it only when it
    /// is above zero.
    /// </summary>
    public int soliderCount = 1;
    public float attackContinueTime = 0;
    public int attackTimes = 0;
    public int subArmyType = 0;
    public int hurtAddinValue = 0;
    public int hurtReduceValue = 0;
    public int critValue = 0;
    public int defenceType = 1;
    public int armyType = 0;    //兵种类型

    public bool isDie = false;
    /// <summary>
    /// Remaining health of one soldier, on the same scale as hp. RemainHP and SetHP overwrite it,
    /// and the enemy bar and type 2 triggers read currentHP/hp.
    /// </summary>
    public int currentHP = 0;

    public bool isEmney = false;
    public bool isTransporter = false;
    /// <summary>
    /// Seconds the blood bar stays visible. LateUpdate counts it down and hides the bar once it
    /// drops below zero; Infinity minus frame time stays Infinity, so that value keeps the bar up.
    /// </summary>
    public float showBloodBarTime = 0;
    public GameObject bloodBarSprite;

    /// <summary>
    /// While this is above zero, LateUpdate refreshes the bar and name label every frame.
    /// ShowArmyUpperText sets it to Infinity or 0, and nothing here counts it down.
    /// </summary>
    public float showUpperIconTime = 0;
    public GameObject upperIconSprite;

    public GameObject armyUpperText;
    public Transform bloodBarPos;
    public Transform uiCamera;

    /// <summary>
    /// Battlefield id set by SetFieldID. It is passed together with the object name when enemy
    /// deaths are reported and when enemies are removed from field lists.
    /// </summary>
    public string fieldID = null;

    public bool useTableData = true;

    public NumberTrigger numberTrigger = null;
    public bool isBack = false;
    public bool showUpperText;
    public string ShowHitText;
    public GameObject UpperSprite;
    public bool needDrawPosSprite;
    public bool isForevar = false;

    public bool isFriend = false;
    public bool isHouse = false;

    public List<int> foeIDList = new List<int>();

    public int pvpPoint = 0;
    public int pvpDecScore = 0;

    /// <summary>
    /// Key for FriendActorManager.GetArmyHp when a Friend-tagged unit draws its bar in PVP; outside
    /// PVP the numeric id is used instead.
    /// </summary>
    public string pvp_id = null;

    public bool isNPC = false;
    /// <summary>
    /// Owner id handed to SkillSystem when triggers fire. SetArmyData(Unit) takes it from
    /// Game.GetInstance().Pid and SetMonsterAbility sets it to npc.
    /// </summary>
    public string pid = null;
    public HitEvent hitEvent = null;

    /// <summary>
    /// Half the UI-space width and height. UpdatePosition and UpdateUpperText subtract them to move
    /// screen coordinates from the bottom-left corner to the centre.
    /// </summary>
    float halfScreenWidth;
    float halfScreenHeight;
    float uiScale;

    /// <summary>
    /// UISlider on the current blood bar, cached by CreateBloodBarSprite; UpdateBloodBar skips
    /// setting a value while it is null.
    /// </summary>
    private UISlider slider = null;

    /// <summary>
    /// Only type 2 buffs are listed here. Update expires them, ticks their HP damage and removes
    /// the ones BufferOver marked with endTime 0. triggerList collects the triggers ReadSkillXML
    /// appends for every skill.
    /// </summary>
    public List<BufferInfo> bufferList = new List<BufferInfo>();
    public List<SkillTrigger> triggerList = new List<SkillTrigger>();
    /// <summary>
    /// At most one buff visual exists at a time. bufferEeffectBufferID records which buff created
    /// it, so only that buff's end destroys it.
    /// </summary>
    GameObject bufferEffect;
    int bufferEeffectBufferID;
    float scaleScreen = 1.0f;

    void Awake()
    {
        // Resets the side and death flags and finds the BloodbarPos child, which anchors all
        // overhead UI. It also finds the scene's UICamera, which that UI is parented to;
        // GameObject.Find returns null when no object has that name, so the scene must contain
        // UICamera.
        this.isDie = false;
       
        this.isEmney = false;
        this.isTransporter = false;
        this.showBloodBarTime = 0;
        bloodBarPos = Common.GetChild(this.transform, "BloodbarPos");
        uiCamera = GameObject.Find("UICamera").transform;

        fieldID = null;
        useTableData = true;
        this.serverID = string.Empty;
        // Converts a group hp set on the component into per-soldier hp, e.g. 300 over 3 soldiers
        // becomes 100; the check keeps a zero count from dividing.
        if (soliderCount > 0) {
            this.hp /= soliderCount;
        }
    }

    public virtual void Start()
    {
        // uiScale maps real pixels into the 720-high UI space: on 1920x1080 it is 0.667, giving
        // halfScreenWidth 640. halfScreenHeight is fixed at 360 because the scaled height is
        // always 720.
        uiScale = fixedHieght / Screen.height;
       
        this.halfScreenHeight = 360;
        this.halfScreenWidth = (Screen.width * uiScale) / 2f;

        // The Hit child supplies InFight() for trigger types 3 and 4 in CheckTrigger; when no such
        // child is found, hit stays null.
        Transform hitT=  Common.GetChild(this.transform,"Hit",false);
        if (hitT != null)
        {
            hit = hitT.gameObject.GetComponent<Hit>();
        }
      
    }

    private Hit hit = null;

    /// <summary>
    /// 设置关卡id,坦克添加关卡战场id
    /// </summary>
    /// <param name="ID"></param>
    public void SetFieldID(string ID)
    {
        // Each call multiplies distance by 1.2, so two calls turn 10 into 14.4. SendMessage then
        // runs ResetArmyData on every component of this GameObject that defines it; with Unity's
        // default options it logs an error if none does.
        this.fieldID = ID;
        this.distance *= 1.2f;

        base.gameObject.SendMessage("ResetArmyData");
    }

    /// <summary>
    /// 清除血条
    /// </summary>
    public void ClearBloodBar()
    {
        // Destroys both the bar and the name label and nulls the references, so the null checks in
        // ShowBloodBar, ShowArmyUpperText and UpdatePosition treat them as gone.
        if (bloodBarSprite != null)
        {
            Destroy(bloodBarSprite);
            bloodBarSprite = null;
        }
        if (armyUpperText != null)
        {
            Destroy(armyUpperText);
            armyUpperText = null;
        }
    }

    public void ClearUpperText()
    {
        // Only a unit created with showUpperText owns a hint sprite, so destroying it is gated on
        // the same flag.
        if (showUpperText)
        {
            if (UpperSprite != null)
            {
                Destroy(UpperSprite);
                UpperSprite = null;
            }
        }
    }

    public void ClearBufferList()
    {
        // Destroys the shared buff effect first, then runs BufferOver on each buff to restore cd
        // and speed and mark it with endTime 0. The entries leave bufferList at the next RemoveAll
        // in Update.
        if (bufferEffect != null)
        {
            Destroy(bufferEffect);
            bufferEffect = null;
            bufferEeffectBufferID = 0;
        }
        for (int i = 0; i < bufferList.Count; i++)
        {
            this.BufferOver(bufferList[i]);
        }
    }

    /// <summary>
    /// Matches buffs that BufferOver has finished, since it sets endTime to 0. Update removes them
    /// in one pass after its loop, so the list is not changed while it is being indexed.
    /// </summary>
    private static Predicate<BufferInfo> sr = delegate(BufferInfo a) { return a.endTime == 0; };

    /// <summary>
    /// 添加buffer
    /// </summary>
    /// <param name="bID"></param>
    public void SetBufferID(int bID, bool effectNeedBind, int skillID, string pid, float restTime = 0f)
    {
        // A buff id already in bufferList is ignored, so reapplying an active buff neither
        // refreshes its end time nor stacks it. Only type 2 buffs enter the list, so other types
        // are never blocked here.
        for (int j = 0; j < bufferList.Count;j++ )
        {
            if (bufferList[j].bufferID == bID)
            {
                return;
            }
        }
        BufferInfo bufferInfo;
        // Fills a BufferInfo from the buff table. The per-cast fields below record who applied it
        // and from which skill, and the damage calls pass them along.
        Table.GetBufferInfo(bID, out bufferInfo);
        bufferInfo.needBindEffect = effectNeedBind;
        bufferInfo.bufferPID = pid;
        bufferInfo.bufferSkillID = skillID;
        // Each handled affecttype below appends one value, HP appending 0, so index i in
        // addinPropValue lines up with index i in affecttype when BufferOver reads it back.
        bufferInfo.addinPropValue = new List<float>();

        // Buildings flagged isHouse take no buffs at all. Everything below, including timing and
        // stat changes, runs only when the buff has a non-empty buffeffectname.
        if (!isHouse)
        {
            if (bufferInfo.buffeffectname != string.Empty)
            {
                // Only one effect object exists, so a new buff destroys whatever the previous buff
                // showed, even while that buff is still active.
                if (bufferEffect != null)
                {
                    Destroy(bufferEffect);
                }

                // Tanks (armyType 2) clone the buffeffectsolidername asset; every other type
                // clones buffeffectname.
                if (armyType == 2)//tank
                {
                    bufferEffect = ResourceLoadManage.GetInstance().CloneResource2(bufferInfo.buffeffectsolidername,
                                                                 Vector3.zero, Quaternion.identity) as GameObject;
                }
                else
                {
                    bufferEffect = ResourceLoadManage.GetInstance().CloneResource2(bufferInfo.buffeffectname,
                                                             Vector3.zero, Quaternion.identity) as GameObject;
                }


                if (bufferEffect != null)
                {
                    // A bound effect follows the BloodbarPos anchor above the unit; an unbound one
                    // sits at the unit's root. Both are placed at local origin.
                    if (effectNeedBind)
                    {

                        bufferEffect.transform.parent = bloodBarPos;
                    }
                    else
                    {
                        bufferEffect.transform.parent = base.transform;
                    }
                    bufferEffect.transform.localPosition = Vector3.zero;
                    bufferEeffectBufferID = bufferInfo.bufferID;
                }
                // Times are server milliseconds. A positive restTime in seconds overrides the
                // table duration: restTime 2.5 starting at 100000 ends at 102500. Otherwise
                // duration is added as is.
                bufferInfo.startTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();

                if (restTime > 0)
                {
                    bufferInfo.endTime = bufferInfo.startTime + Mathf.FloorToInt(restTime * 1000);
                }
                else
                {
                    bufferInfo.endTime = bufferInfo.startTime + bufferInfo.duration;
                }
                // interval is stored in milliseconds, but currInterval is in seconds because
                // Update subtracts Time.deltaTime from it; 500 becomes 0.5.
                bufferInfo.currInterval = (float)bufferInfo.interval / 1000;
                // Type 2 buffs last over time. Each affect stores the amount it changed, or would
                // change, so BufferOver can undo it, and the buff is listed for expiry.
                if (bufferInfo.bufferType == 2)
                {
                    for (int i = 0; i < bufferInfo.affecttype.Count; i++)
                    {
                        if (bufferInfo.affecttype[i] == Common.PropName.CD)
                        {
                            // cd shrinks by the fraction: cd 2 with value 0.25 stores 0.5 and
                            // leaves cd at 1.5, and BufferOver adds the 0.5 back.
                            bufferInfo.addinPropValue.Add(this.cd * bufferInfo.affectvalue[i]);
                            this.cd *= 1 - bufferInfo.affectvalue[i];

                        }
                        else if (bufferInfo.affecttype[i] == Common.PropName.MOVESPEED)
                        {
                            // speed grows by the fraction: speed 4 with value 0.5 stores 2 and
                            // makes speed 6, and BufferOver subtracts the 2.
                            bufferInfo.addinPropValue.Add(this.speed * bufferInfo.affectvalue[i]);
                            this.speed *= 1 + bufferInfo.affectvalue[i];
                        }
                        else if (bufferInfo.affecttype[i] == Common.PropName.HP)
                        {
                            // An HP affect deals ceil(hp × value) as skill damage right away, e.g.
                            // hp 200 and 0.05 deal 10, and Update repeats this every interval. The
                            // stored 0 only keeps the index aligned.
                            int damage = Mathf.CeilToInt(hp * bufferInfo.affectvalue[i]);
                            bufferInfo.addinPropValue.Add(0f);
                            HurtCalculate.GetInstance().AddSkillDamage(this.gameObject, damage,
                                                                       1, bufferInfo.bufferSkillID, bufferInfo.bufferPID);
                        }
                        else if (bufferInfo.affecttype[i] == Common.PropName.ATK)
                        {
                            // Attack is decrypted with the game key and IV and parsed as an int.
                            // Only the scaled amount ceil(att × value) is recorded; att itself is
                            // left unchanged, and BufferOver does not touch this entry.
                            int value = Mathf.CeilToInt(int.Parse(Common.Decrypt(this.att, Game.GetInstance().key, Game.GetInstance().IV)) * bufferInfo.affectvalue[i]);
                            bufferInfo.addinPropValue.Add(value * 1f);
                        }
                        else if (bufferInfo.affecttype[i] == Common.PropName.DFS)
                        {
                            int value = Mathf.CeilToInt(int.Parse(Common.Decrypt(this.defence, Game.GetInstance().key, Game.GetInstance().IV)) * bufferInfo.affectvalue[i]);
                            bufferInfo.addinPropValue.Add(value * 1f);
                        }
                        else if (bufferInfo.affecttype[i] == Common.PropName.CRITRATE)
                        {
                            // Crit is parsed as a float, so the recorded amount keeps its fraction
                            // instead of being rounded up.
                            float value = float.Parse(Common.Decrypt(this.crit, Game.GetInstance().key, Game.GetInstance().IV)) * bufferInfo.affectvalue[i];
                            bufferInfo.addinPropValue.Add(value);
                        }
                        else if (bufferInfo.affecttype[i] == Common.PropName.CRITHURT)
                        {
                            // Crit damage, damage added and damage reduced only record their
                            // scaled amount; the fields stay unchanged both here and in
                            // BufferOver.
                            bufferInfo.addinPropValue.Add(this.crit_hurt * bufferInfo.affectvalue[i]);
                        }
                        else if (bufferInfo.affecttype[i] == Common.PropName.HURTADDIN)
                        {
                            bufferInfo.addinPropValue.Add(this.hurt_add * bufferInfo.affectvalue[i]);
                        }
                        else if (bufferInfo.affecttype[i] == Common.PropName.HURTSUB)
                        {
                            bufferInfo.addinPropValue.Add(this.hurt_sub * bufferInfo.affectvalue[i]);
                        }

                    }
                    bufferList.Add(bufferInfo);
                }
                else
                {
                    // Other buff types are instant: only their HP affects apply, once, as skill
                    // damage. Such a buff is neither timed nor added to bufferList.
                    for (int a = 0; a < bufferInfo.affecttype.Count; a++)
                    {
                        if (bufferInfo.affecttype[a] == Common.PropName.HP)
                        {
                            int damage = Mathf.CeilToInt(hp * bufferInfo.affectvalue[a]);
                            HurtCalculate.GetInstance().AddSkillDamage(this.gameObject, damage, 1, bufferInfo.bufferSkillID, bufferInfo.bufferPID);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 创建头部UI图片
    /// </summary>
    public void CreateArmyUpperText(string text)
    {
        // Clones the name label hidden until ShowArmyUpperText reveals it. The colour prefix is
        // label markup chosen by side: enemy first, then the isFriend field, otherwise the
        // own-side colour.
        armyUpperText = ResourceLoadManage.GetInstance().CloneResource(ArmyUpperText,
                                                                        Vector3.zero, Quaternion.identity) as GameObject;
        armyUpperText.SetActive(false);
        if (this.isEmney)
        {
            armyUpperText.GetComponent<UILabel>().text = "[FF3030]" + text;
        }
        else if (this.isFriend)
        {
            armyUpperText.GetComponent<UILabel>().text = "[FFF700]" + text;
        }
        else
        {
            armyUpperText.GetComponent<UILabel>().text = "[37F9A0]" + text;
        }
        // Parented under the UI camera at unit scale, so the centred coordinates from
        // UpdatePosition apply directly as its local position.
        if (armyUpperText != null)
        {
            armyUpperText.transform.parent = uiCamera;
            armyUpperText.transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// 创建血条图片
    /// </summary>
    public void CreateBloodBarSprite(bool isFriend = false, bool needRetCurrHp = true)
    {
        // Sub types 1 to 5 and 11 to 13, and armyType 4, get the tank-style bar; all others get
        // the soldier bar. For example, subArmyType 12 with armyType 1 takes the tank bar.
        if ((subArmyType >= 1 && subArmyType <= 5) || (subArmyType >= 11 && subArmyType <= 13) || armyType == 4)
        {
            // The isFriend parameter hides the field of the same name, so the friendly bar is
            // chosen by the caller's argument, which defaults to false.
            if (this.isEmney)
            {
                bloodBarSprite = ResourceLoadManage.GetInstance().CloneResource(EmenyTankBlood,
                                                                            Vector3.zero, Quaternion.identity) as GameObject;
            }
            else if (isFriend)
            {
                bloodBarSprite = ResourceLoadManage.GetInstance().CloneResource(FriendTankBlood,
                                                                            Vector3.zero, Quaternion.identity) as GameObject;
            }
            else
            {

                // Own-side bars are cloned at a distant position instead of the origin;
                // UpdatePosition below overwrites it once the bar is parented.
                bloodBarSprite = ResourceLoadManage.GetInstance().CloneResource(TankBlood,
                                                                            new Vector3(10000f, 10000f, 0f), Quaternion.identity) as GameObject;
            }

        }
        else
        {
            if (this.isEmney)
            {
                bloodBarSprite = ResourceLoadManage.GetInstance().CloneResource(EmenySoliderBlood,

                                                                            Vector3.zero, Quaternion.identity) as GameObject;
            }
            else if (isFriend)
            {

                bloodBarSprite = ResourceLoadManage.GetInstance().CloneResource(FriendSoliderBlood,
                                                                            Vector3.zero, Quaternion.identity) as GameObject;
            }
            else
            {

                bloodBarSprite = ResourceLoadManage.GetInstance().CloneResource(SoliderBlood,
                                                                            new Vector3(10000f, 10000f, 0f), Quaternion.identity) as GameObject;
            }
        }
        // Parents the bar to the UI camera, caches its slider for UpdateBloodBar and places it
        // once, then hides it until ShowBloodBar or RemainHP activates it.
        if (bloodBarSprite != null)
        {
            bloodBarSprite.transform.parent = uiCamera;
            bloodBarSprite.transform.localScale = Vector3.one;
            slider = bloodBarSprite.GetComponent<UISlider>();
            UpdatePosition();
            bloodBarSprite.SetActive(false);
        }


        if (showUpperText)
        {
            CreateUpperText();
        }
        // Resets current health to full per-soldier hp; passing false keeps the present currentHP.
        if (needRetCurrHp)
        {
            currentHP = hp;
        }

        //创建敌方战场防御EMP类型的防御塔
        if (!isEmney && armyType == 4)
        {
            // ShowBloodBar(true) sets an endless show time, so the bar stays up permanently.
            ShowBloodBar(true);
        }
    }


    /// <summary>
    /// 创建头顶的提示标签
    /// </summary>
    private void CreateUpperText()
    {
        // Clones the hint and writes ShowHitText into its Text child. It is placed 100 units above
        // the anchor and stays hidden until ShowUpperSprite.
        UpperSprite = ResourceLoadManage.GetInstance().CloneResource(UpperText,
                                                                        Vector3.zero, Quaternion.identity) as GameObject;
        GameObject textInfomation = Common.GetChild(this.UpperSprite.transform, "Text", false).gameObject;
        textInfomation.GetComponent<UILabel>().text = ShowHitText;
        if (UpperSprite != null)
        {
            UpperSprite.transform.parent = uiCamera;
            UpperSprite.transform.localScale = Vector3.one;
            UpdateUpperText();
            UpperSprite.SetActive(false);
        }

        // On an object named Caption, ShowHitText is treated as a language key and replaced by its
        // translated text; elsewhere the raw string is shown.
        if (base.name.Equals("Caption"))
        {
            textInfomation.GetComponent<UILabel>().text = Table.GetLanguageText(ShowHitText);
        }
    }

    public void ShowUpperSprite()
    {
        // Reveals the hint created when showUpperText was set; does nothing if none exists.
        if (UpperSprite != null)
        {
            UpperSprite.SetActive(true);
        }
    }

    public IEnumerator ShowBloodBar()
    {
        // Waits half a second before activating, then checks again because ClearBloodBar may have
        // destroyed the bar in the meantime.
        yield return new WaitForSeconds(0.5f);
        if (bloodBarSprite != null)
        {
            bloodBarSprite.SetActive(true);
        }
    }

    /// <summary>
    /// 决定血显示还是隐藏
    /// </summary>
    /// <param name="show"></param>
    public void ShowBloodBar(bool show)
    {
        // Enemies ignore this call; their bar is driven by RemainHP's two-second timer. Showing
        // sets an Infinity show time that LateUpdate's countdown never lowers, so the bar is
        // refreshed every frame. Hiding zeroes the timer and deactivates the bar at once.
        if (!isEmney)
        {
            if (show)
            {
                this.showBloodBarTime = Mathf.Infinity;
                //延时
                if (bloodBarSprite != null)
                    StartCoroutine(ShowBloodBar());
            }
            else
            {
                this.showBloodBarTime = 0;
                this.bloodBarSprite.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 屏幕形象的显示与隐藏
    /// </summary>
    /// <param name="show"></param>
    public void ShowArmyUpperText(bool show)
    {
        // Showing sets showUpperIconTime to Infinity, so LateUpdate keeps calling UpdateBloodBar,
        // which also moves the label. Hiding sets 0 and stops those updates unless the bar timer
        // is running.
        if (armyUpperText != null)
        {
            if (show)
            {
                this.showUpperIconTime = Mathf.Infinity;
                armyUpperText.SetActive(true);
            }
            else
            {
                this.showUpperIconTime = 0;
                armyUpperText.SetActive(false);
            }

        }
    }


    public void SetShowBloodBarTime(float continueTime)
    {
        // LateUpdate refreshes the bar while this is positive and hides it once the countdown
        // drops below zero; this call does not activate the bar itself.
        this.showBloodBarTime = continueTime;
    }

    /// <summary>
    /// 读取技能XML文件
    /// </summary>
    /// <param name="skilliD"></param>
    private void ReadSkillXML(int skilliD)
    {
        // Loads the skill text asset; an id with no asset adds no triggers. The reader walks the
        // whole document but acts only on the Triggers element, whose text gives the trigger
        // count.
        TextAsset asset = ResourceLoadManage.GetInstance().GetResource(skillTextPath + skilliD.ToString()) as TextAsset;
        if (asset != null)
        {
            XmlReader reader = XmlReader.Create(new System.IO.StringReader(asset.text));
            int triggerCount = 0;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        string name = reader.Name;
                        if (name.Equals("Triggers"))
                        {
                            // The first Read after Triggers must land on the count text node, e.g.
                            // 2 for two triggers.
                            reader.Read();
                            triggerCount = int.Parse(reader.Value);
                            // Reads twice the count in nodes, expecting each trigger element to be
                            // followed by one unnamed node such as whitespace. Unnamed nodes are
                            // skipped, so two triggers take four reads.
                            for (int i = 0; i < triggerCount * 2; i++)
                            {
                                reader.Read();
                                if (!reader.Name.Equals(string.Empty))
                                {
                                    // Each element's attributes fill a SkillTrigger. A missing
                                    // triggervalue stays 0, affectself is true only for 1, and a
                                    // missing triggertype or interval keeps the SkillTrigger
                                    // default.
                                    SkillTrigger trigger = new SkillTrigger();
                                    trigger.skillID = skilliD;
                                    trigger.affectSelf = false;
                                    trigger.triggerValue = 0f;
                                    if (reader["triggertype"] != null)
                                    {
                                        trigger.triggerType = int.Parse(reader["triggertype"]);
                                    }
                                    if (reader["triggervalue"] != null)
                                    {
                                        trigger.triggerValue = float.Parse(reader["triggervalue"]);
                                    }
                                    if (reader["affectself"] != null)
                                    {
                                        if (int.Parse(reader["affectself"]) == 1)
                                        {
                                            trigger.affectSelf = true;
                                        }
                                        else
                                        {
                                            trigger.affectSelf = false;
                                        }

                                    }
                                    if (reader["interval"] != null)
                                    {
                                        trigger.interval = float.Parse(reader["interval"]);
                                    }
                                    // Triggers are appended to those already in triggerList;
                                    // nothing here clears the list between skills or between
                                    // setups.
                                    triggerList.Add(trigger);
                                }
                            }
                        }
                        break;

                }
            }
        }
    }

    /// <summary>
    /// 服务器上传的数据创建兵种
    /// </summary>
    /// <param name="unitInfo"></param>
    /// <param name="nationBuffer"></param>
    public void SetArmyData(CSProtoData.UnitInfo unitInfo, NationBuffer nationBuffer = null)
    {
        // Fills the unit from server data.
        this.id = unitInfo.tid;
        this.serverID = unitInfo.id;
        this.level = unitInfo.level;

        // Nation bonuses are folded into unitInfo before copying, and only positive ones count.
        // hp, attack and defence scale up and round up: hp 1000 with hpAdd 0.1 becomes 1100. Crit
        // and the other bonuses add directly.
        if (nationBuffer != null)
        {
            if (nationBuffer.hpAdd > 0)
            {
                unitInfo.hp = Mathf.CeilToInt(unitInfo.hp * (1 + nationBuffer.hpAdd));
            }
            if (nationBuffer.attAdd > 0)
            {
                unitInfo.att = Mathf.CeilToInt(unitInfo.att * (1 + nationBuffer.attAdd));
            }
            if (nationBuffer.defAdd > 0)
            {
                unitInfo.defence = Mathf.CeilToInt(unitInfo.defence * (1 + nationBuffer.defAdd));
            }
            if (nationBuffer.crit > 0)
            {
                unitInfo.crit += nationBuffer.crit;
            }
            if (nationBuffer.critHurt > 0)
            {
                unitInfo.crit_hurt += nationBuffer.critHurt;
            }
            if (nationBuffer.hurtAdd > 0)
            {
                unitInfo.hurt_add += nationBuffer.hurtAdd;
            }
            if (nationBuffer.hurtSub > 0)
            {
                unitInfo.hurt_sub += nationBuffer.hurtSub;
            }
            if (nationBuffer.speed > 0)
            {
                unitInfo.speed += nationBuffer.speed;
            }

        }

        this.soliderName = Table.GetLanguageText(unitInfo.name);
        // Integer division gives per-soldier hp, so 1100 over 3 soldiers gives 366 and the
        // remainder is dropped; currentHP then starts full at that value.
        this.hp = unitInfo.hp / unitInfo.count;
        // Attack, defence and crit are stored encrypted from their string form, which matches what
        // SetBufferID decrypts and parses.
        this.att = Common.Encrypt(unitInfo.att.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
        this.defence = Common.Encrypt(unitInfo.defence.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
        this.crit = Common.Encrypt(unitInfo.crit.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
        this.crit_hurt = unitInfo.crit_hurt;
        this.hurt_add = unitInfo.hurt_add;
        this.hurt_sub = unitInfo.hurt_sub;
        this.hurt_multiple = unitInfo.hurt_multiple;
        this.cd = unitInfo.cd;
        this.distance = unitInfo.distance;
        this.r = unitInfo.r;
        this.off = unitInfo.off;
        this.rev = unitInfo.rev;
        this.rev_body = Mathf.FloorToInt(unitInfo.rev_body);
        this.speed = unitInfo.speed;
        this.mob = unitInfo.mob;
        this.hp_add = unitInfo.hp_add;
        this.att_add = unitInfo.att_add;
        this.def_add = unitInfo.def_add;
        this.hp_growth = unitInfo.hp_growth;
        this.att_growth = unitInfo.att_growth;
        this.defence_growth = unitInfo.defence_growth;
        this.soliderCount = unitInfo.count;
        this.subArmyType = unitInfo.type_detail;
        this.armyType = unitInfo.type;
        this.attackContinueTime = unitInfo.last_time;
        this.attackTimes = unitInfo.bullet_count;
        this.currentHP = hp;
        this.pvpPoint = unitInfo.pvp_point;
        this.pvpDecScore = unitInfo.pvp_dec_score;
        this.hurtAddinValue = unitInfo.hurt_add_v;
        this.hurtReduceValue = unitInfo.hurt_sub_v;
        this.critValue = unitInfo.crit_v;
        this.defenceType = unitInfo.armor;

        // foeIDList is replaced, and each unit skill's XML adds its triggers; a null skill list
        // leaves the triggers as they were.
        this.foeIDList = new List<int>();
        if (unitInfo.unitSkills != null)
        {
            for (int i = 0; i < unitInfo.unitSkills.Count; i++)
            {
                ReadSkillXML(unitInfo.unitSkills[i]);
            }
        }
    }
    //其他玩家信息


    public void SetArmyData(Unit unit)
    {
        // Copies another player's unit whose stats arrive partly encrypted. hp, cd, distance, r,
        // rev, rev_body and speed are decrypted and parsed here; attack, defence and crit stay in
        // the encrypted byte form this class keeps anyway.
        this.id = unit.tid;
        this.serverID = unit.id;
        this.soliderName = unit.name;
        // hp is decrypted as the group total and divided by army_Count, so 900 over 3 soldiers
        // gives 300.
        this.hp = int.Parse(Common.Decrypt(unit.hp, Game.GetInstance().key, Game.GetInstance().IV)) / unit.army_Count;
        this.att = unit.att;
        this.defence = unit.defence;
        this.crit = unit.crit;
        this.crit_hurt = unit.crit_hurt;
        this.hurt_add = unit.hurt_add;
        this.hurt_sub = unit.hurt_sub;
        this.hurt_multiple = unit.hurt_multiple;
        this.cd = float.Parse(Common.Decrypt(unit.cd, Game.GetInstance().key, Game.GetInstance().IV));
        this.distance = float.Parse(Common.Decrypt(unit.distance, Game.GetInstance().key, Game.GetInstance().IV));
        this.r = float.Parse(Common.Decrypt(unit.r, Game.GetInstance().key, Game.GetInstance().IV));
        this.off = unit.off;
        this.rev = float.Parse(Common.Decrypt(unit.rev, Game.GetInstance().key, Game.GetInstance().IV));
        this.rev_body = Mathf.FloorToInt(float.Parse(Common.Decrypt(unit.rev_body, Game.GetInstance().key, Game.GetInstance().IV)));
        this.speed = float.Parse(Common.Decrypt(unit.speed, Game.GetInstance().key, Game.GetInstance().IV));
        this.mob = unit.mob;
        this.hp_add = unit.hp_add;
        this.att_add = unit.att_add;
        this.def_add = unit.def_add;
        this.hp_growth = unit.hp_growth;
        this.att_growth = unit.att_growth;
        this.defence_growth = unit.defence_growth;
        this.soliderCount = unit.army_Count;
        this.subArmyType = unit.type_detail;
        this.armyType = unit.army_type;
        this.attackContinueTime = unit.last_time;
        this.attackTimes = unit.bullet_count;
        this.currentHP = hp;
        this.hurtAddinValue = unit.hurtAddinValue;
        this.hurtReduceValue = unit.hurtReduceValue;
        this.critValue = unit.critValue;
        this.defenceType = unit.defenceType;
        // The owner id used when this unit's triggers fire comes from Game.GetInstance().Pid.
        this.pid = Game.GetInstance().Pid;
        this.level = unit.level;
        for (int i = 0; i < unit.skillList.Count; i++)
        {
            ReadSkillXML(unit.skillList[i]);
        }
    }

    public void SetMonsterAbility(MonsterAbility monsterAbility)
    {
        // Fills the unit from a monster table row. hp is split per soldier, and attack, defence
        // and crit rate are encrypted the same way as server data. serverID is emptied and pid is
        // set to npc for skill ownership.
        this.id = monsterAbility.MonsterID;

        this.serverID = string.Empty;

        this.soliderName = monsterAbility.MonsterName;
        this.hp = monsterAbility.hp / monsterAbility.UnitCount;
        this.att = Common.Encrypt(monsterAbility.att.ToString(), Game.GetInstance().key, Game.GetInstance().IV); ;
        this.defence = Common.Encrypt(monsterAbility.dfs.ToString(), Game.GetInstance().key, Game.GetInstance().IV); ;
        this.crit = Common.Encrypt(monsterAbility.BaoJiRate.ToString(), Game.GetInstance().key, Game.GetInstance().IV); ;
        this.crit_hurt = monsterAbility.BaoJiDamage;
        this.hurt_add = monsterAbility.DamageAddin;
        this.hurt_sub = monsterAbility.DamageSubscribe;
        this.hurt_multiple = monsterAbility.ChuanTouForce;
        this.cd = monsterAbility.CDTime;
        this.distance = monsterAbility.Distance;
        this.r = monsterAbility.Redius;
        this.off = monsterAbility.AttOffset;
        this.rev = monsterAbility.Rav;
        this.rev_body = Mathf.FloorToInt(monsterAbility.RavBody);
        this.speed = monsterAbility.Speed;
        this.soliderCount = monsterAbility.UnitCount;
        this.armyType = monsterAbility.MonsterType;
        this.attackContinueTime = monsterAbility.AttackContinueTime;
        this.attackTimes = monsterAbility.AttackTimes;
        this.subArmyType = monsterAbility.SubMonsterType;
        this.currentHP = hp;
        this.level = monsterAbility.level;
        this.defenceType = monsterAbility.defenceType;
        this.hurtAddinValue = monsterAbility.hurtAddinValue;
        this.hurtReduceValue = monsterAbility.hurtReduceValue;
        this.critValue = monsterAbility.critValue;
        this.pid = "npc";
        for (int i = 0; i < monsterAbility.skillList.Count; i++)
        {
            ReadSkillXML(monsterAbility.skillList[i]);
        }
    }
    /// <summary>
    /// 设置兵种数据
    /// </summary>
    /// <param name="armyType"></param>
    /// <param name="cdTime"></param>
    /// <param name="attackContinueTime"></param>
    /// <param name="attackTimes"></param>
    public void SetNPCAbility(int armyType, float cdTime, float attackContinueTime, int attackTimes)
    {
        // Gives a scripted unit fixed stats: one soldier with 1 hp, range 100, and the caller's
        // attack timing. It reads no skills and does not clear earlier triggers.
        this.isNPC = true;
        this.cd = cdTime;
        this.attackContinueTime = attackContinueTime;
        this.attackTimes = attackTimes;
        this.soliderName = "NPC";
        this.soliderCount = 1;
        this.distance = 100f;
        this.hp = 1;
        this.currentHP = hp;
        this.armyType = armyType;
    }

    public void SetTransportAbility(int tptID, int ihp, byte[] dfs)
    {
        // hp is taken as given, without a per-soldier split, and defence is expected to be
        // encrypted already. isTransporter then routes death to Transport and makes the bar ratio
        // currentHP/hp.
        this.id = tptID;
        this.hp = ihp;
        this.defence = dfs;
        this.isTransporter = true;
    }

    /// <summary>
    /// 标记为敌方兵种
    /// </summary>
    public void IsEmney()
    {
        // Call after armyType and isTransporter are set. The enemy material is applied through the
        // PVP or regular component that matches the type, so that component must be on this
        // GameObject. Outside PVP, transporters keep their own look.
        this.isEmney = true;
        if (FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVP))
        {
            if (armyType == (int)ArmyType.Actor)
            {
                this.GetComponent<PVPActor>().SetEnemyMaterial();
            }
            else if (armyType == (int)ArmyType.Tank)
            {
                this.GetComponent<PVPTank>().SetEnemyMaterial();
            }
        }
        else
        {
            if (armyType == (int)ArmyType.Actor)
            {
                this.GetComponent<Actor>().SetEnemyMaterial();
            }

            else if (armyType == (int)ArmyType.Tank && !isTransporter)
            {
                this.GetComponent<Tank>().SetEnemyMaterial();
            }
        }
    }

    /// <summary>
    /// 获得是否死亡
    /// </summary>
    /// <returns></returns>
    public bool IsDie()
    {
        return this.isDie;
    }

    /// <summary>
    /// 清除敌方兵种
    /// </summary>
    public void Clear(int type = 1)
    {
        // Tears down the overhead UI and buffs, then unregisters the unit. Enemies are removed
        // from both ActorManager's and FriendActorManager's enemy and field lists; friends and own
        // units take the same EmenyManager.ActorDie call. Die passes type 2 in PVP and 1
        // otherwise.
        this.ClearBloodBar();
        ClearUpperText();
        this.showBloodBarTime = 0;
        this.showUpperIconTime = 0;
        ClearBufferList();
        if (isEmney)
        {
            ActorManager.GetInstance().DeleteEmeny(this.gameObject, type);
            ActorManager.GetInstance().DeleteFieldEmeny(this.fieldID, this.gameObject.name);
            FriendActorManager.GetInstance().DeleteFieldEmeny(this.fieldID, this.gameObject.name);
            FriendActorManager.GetInstance().DeleteEmeny(this.gameObject, type);
        }
        else if (this.isFriend)
        {
            EmenyManager.GetInstance().ActorDie(this.gameObject, type);
        }
        else
        {
            EmenyManager.GetInstance().ActorDie(this.gameObject, type);
        }
    }

    /// <summary>
    /// 兵被打死了
    /// </summary>
    private void Die(int type)
    {
        // isDie is set first so later RemainHP and SetHP calls return at once. Each branch clears
        // the UI, lets the matching behaviour run its death, and reports to FightLevel and the
        // side's manager.
        this.isDie = true;

        //PVP的清除
        if (FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVP))
        {

            //清除掉血条
            Clear(2);

            if (armyType == (int)ArmyType.Actor)
            {
                this.GetComponent<PVPActor>().Die(type);
                // Actors also lose their collider and selection decal.
                this.GetComponent<BoxCollider>().enabled = false;
                this.GetComponent<PVPActor>().ShowSelectDecal(false);
            }
            else if (armyType == (int)ArmyType.Tank)
            {
                this.GetComponent<PVPTank>().Die();
            }
            else if (armyType == 3)
            {
                this.GetComponent<DefenseBuilding>().Die();
            }
            if (isEmney)
            {
                FightLevel.GetInstance().UnitDie(this.gameObject, true);
                EmenyManager.GetInstance().EmenyDie(this.gameObject.name, this.fieldID, 2);

            }
            else if (this.isFriend)
            {
                FightLevel.GetInstance().UnitDie(this.gameObject, false);
                FriendActorManager.GetInstance().Die(this.gameObject.name, 2);
            }
            else
            {
                FightLevel.GetInstance().UnitDie(this.gameObject, false);
                ActorManager.GetInstance().Die(this.gameObject.name, 2);
            }
        }
        else
        {
            //清除掉血条
            Clear(1);

            if (armyType == (int)ArmyType.Actor)
            {
                this.GetComponent<Actor>().Die(type);
                this.GetComponent<BoxCollider>().enabled = false;
                this.GetComponent<Actor>().ShowSelectDecal(false);
            }
            else if (armyType == (int)ArmyType.Tank)
            {
                if (isTransporter)
                {
                    this.GetComponent<Transport>().Die();
                }
                else
                {
                    this.GetComponent<Tank>().Die();
                }
            }
            else if (armyType == 3)
            {
                this.GetComponent<DefenseBuilding>().Die();
            }
            // Runs for any transporter after the branch above, whatever its armyType.
            if (isTransporter)
            {
                this.GetComponent<Transport>().Die();
            }
            if (isEmney)
            {
                FightLevel.GetInstance().UnitDie(this.gameObject, true);
                EmenyManager.GetInstance().EmenyDie(this.gameObject.name, this.fieldID, 1);
            }
            else if (this.isFriend)
            {
                FightLevel.GetInstance().UnitDie(this.gameObject, false);
                FriendActorManager.GetInstance().Die(this.gameObject.name, 1);
            }
            else
            {
                FightLevel.GetInstance().UnitDie(this.gameObject, false);
                ActorManager.GetInstance().Die(this.gameObject.name, 1);
                // Only own units outside PVP are dropped from auto-fight.
                AutoFightManager.GetInstance().Remove(this.gameObject);
            }
        }


        // Units drawn on the minimap remove their marker by object name. A NumberTrigger set
        // through SetNumberTrigger counts this death.
        if (needDrawPosSprite)
        {
            MiniMap.GetInstance().ClearFieldPosition(base.name);
        }
        if (numberTrigger)
        {
            this.numberTrigger.AddNumber();
        }
    }

    private void CheckTrigger(bool die = false)
    {
        //死亡
        if (die)
        {
            // With die set, only death triggers fire: type 2 with triggerValue 0. Otherwise this
            // is the per-frame pass from Update. In both cases affectSelf passes this GameObject
            // as the skill target, and otherwise null is passed.
            for (int i = 0; i < triggerList.Count; i++)
            {
                if (triggerList[i].triggerType == 2 && triggerList[i].triggerValue == 0)
                {
                    if (triggerList[i].affectSelf)
                    {
                        SkillSystem.GetInstence().CreateSkill(triggerList[i].skillID, 1, pid, false, this.gameObject);
                    }
                    else
                    {
                        SkillSystem.GetInstence().CreateSkill(triggerList[i].skillID, 1, pid, false, null);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < triggerList.Count; i++)
            {
                // Only triggers with a positive interval are timed. elapseTime counts down by
                // frame time, and once it is at or below zero the condition is tested every frame
                // until it fires.
                if (triggerList[i].interval > 0)
                {
                    triggerList[i].elapseTime -= Time.deltaTime;
                    if (triggerList[i].elapseTime <= 0)
                    {
                        bool shouldFire = false;
                        // Type 1 fires each interval. Type 2 fires when the health ratio is at or
                        // below triggerValue, e.g. currentHP 30 of hp 100 gives 0.3, which fires
                        // at 0.5. Types 3 and 4 fire out of fight and in fight, both judged
                        // through the Hit child found in Start.
                        if (triggerList[i].triggerType == 1)
                        {
                            shouldFire = true;
                        }
                        else if (triggerList[i].triggerType == 2)
                        {
                            float hpValue = (float)currentHP / (float)hp;
                            if (hpValue <= triggerList[i].triggerValue)
                            {
                                shouldFire = true;
                            }
                        }
                        else if (triggerList[i].triggerType == 3)
                        {
                            if (!this.hit.InFight())
                            {
                                shouldFire = true;
                            }
                        }
                        else if (triggerList[i].triggerType == 4)
                        {
                            if (this.hit.InFight())
                            {
                                shouldFire = true;
                            }
                        }
                        if (shouldFire)
                        {
                            if (triggerList[i].affectSelf)
                            {
                                SkillSystem.GetInstence().CreateSkill(triggerList[i].skillID, 1, pid, false, this.gameObject);
                            }
                            else
                            {
                                SkillSystem.GetInstence().CreateSkill(triggerList[i].skillID, 1, pid, false, null);
                            }
                            // The countdown restarts only after firing, so a condition that stays
                            // false is checked again next frame rather than after a full interval.
                            triggerList[i].elapseTime = triggerList[i].interval;
                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// 设置生命值,没有血条的兵种使用这个设置hp
    /// </summary>
    /// <param name="hp"></param>
    public void SetHP(int hp)
    {
        // For units without a bar; isDie makes the first lethal value final. Dying here skips Die:
        // it fires death triggers, deactivates the GameObject and reports type 2 in every level
        // type, without clearing UI or buffs.
        if (isDie)
        {
            return;
        }
        if (hp <= 0)
        {
            this.isDie = true;
            CheckTrigger(true);
            base.gameObject.SetActive(false);

            if (isEmney)
            {
                FightLevel.GetInstance().UnitDie(this.gameObject, true);
                EmenyManager.GetInstance().EmenyDie(this.gameObject.name, this.fieldID, 2);

            }
            else if (this.isFriend)
            {
                FightLevel.GetInstance().UnitDie(this.gameObject, false);
                FriendActorManager.GetInstance().Die(this.gameObject.name, 2);
            }
            else
            {
                FightLevel.GetInstance().UnitDie(this.gameObject, false);
                ActorManager.GetInstance().Die(this.gameObject.name, 2);
            }
        }
        // currentHP takes the new value even on death, so it can end at or below zero.
        currentHP = hp;
    }

    /// <summary>
    /// 设置生命值，有血条显示的兵种使用这个设置剩余生命
    /// </summary>
    /// <param name="hp"></param>
    public void RemainHP(int hp, int type, GameObject attObj, bool isPVP = false)
    {
        // For units with a bar. A lethal value runs the death triggers and then Die. Otherwise
        // enemies show their bar for two seconds, and non-enemies strike back outside PVP when the
        // attacker is known.
        if (isDie)
        {
            return;
        }
        if (hp <= 0)
        {
            CheckTrigger(true);
            Die(type);
        }
        else
        {
            if (isEmney)
            {
                this.showBloodBarTime = 2f;
                if (bloodBarSprite != null)
                {
                    this.bloodBarSprite.SetActive(true);
                }
            }
            else//己方，战斗中hp改变
            {

                if (attObj != null)
                {
                    if (!isPVP)
                    {
                        if (armyType == (int)ArmyType.Actor)
                        {
                            this.GetComponent<Actor>().StrikeBack(attObj);
                        }
                        else if (armyType == (int)ArmyType.Tank)
                        {
                            AutoFightTank autoFightTank = this.GetComponent<AutoFightTank>();
                            if (autoFightTank != null)
                            {
                                autoFightTank.StrikeBack(attObj);
                            }
                        }
                    }
                }
            }
            // hitEvent fires only for hits the unit survives.
            if (hitEvent != null)
            {
                hitEvent();
            }
        }
        currentHP = hp;
    }


    /// <summary>
    /// 更新血条
    /// </summary>
    private void UpdateBloodBar()
    {
        // Enemy bars show one soldier's ratio, currentHP/hp. Friend-tagged and own bars show the
        // whole group: the manager's group hp over hp × soliderCount, so 150 of 100 × 3 fills
        // half. Friend-tagged transporters use their own ratio.
        float fillAmount = 0f;
        //血条显示
        if (isEmney)
        {
            fillAmount = (float)currentHP / (float)hp;
        }
        else if (this.tag.Equals("Friend"))
        {
            if (isTransporter)
            {
                fillAmount = (float)currentHP / (float)hp;
            }
            else if (FightLevel.GetInstance().levelType.Equals(FightLevel.LevelType.PVP))
            {
                // In PVP, friendly groups are keyed by pvp_id; elsewhere they are keyed by the
                // numeric id as a string.
                int armyHp = FriendActorManager.GetInstance().GetArmyHp(this.pvp_id);
                int tmpFullHp = this.hp * this.soliderCount;
                fillAmount = (float)armyHp / (float)tmpFullHp;
            }
            else
            {
                int armyHp = FriendActorManager.GetInstance().GetArmyHp(this.id.ToString());
                int tmpFullHp = this.hp * this.soliderCount;
                fillAmount = (float)armyHp / (float)tmpFullHp;
            }
        }
        else
        {
            int armyHp = ActorManager.GetInstance().GetArmyHp(this.id.ToString());
            int tmpFullHp = this.hp * this.soliderCount;
            fillAmount = (float)armyHp / (float)tmpFullHp;
        }
        if (slider != null)
        {
            slider.value = fillAmount;
        }
        UpdatePosition();
    }

    /// <summary>
    /// 更新较表的物体坐标
    /// </summary>
    private void UpdatePosition()
    {
        // Projects the anchor with the main camera, scales the pixels into the 720-high UI space
        // and shifts the origin to the centre. On 1920x1080 the screen centre (960, 540) becomes
        // (640, 360), then (0, 0).
        Vector3 screen_pos = Camera.main.WorldToScreenPoint(this.bloodBarPos.position) * uiScale;

        screen_pos.x -= halfScreenWidth;
        screen_pos.y -= halfScreenHeight;
        screen_pos.z = 0;  //此时，zScreen被UI挤掉,已经没有意义
        // With a name label, the bar moves 10 units up and the label 35, so the label sits above
        // the bar.
        if (this.armyUpperText != null)
        {
            bloodBarSprite.transform.localPosition = screen_pos + Vector3.up * 10;
            armyUpperText.transform.localPosition = screen_pos + Vector3.up * 35;
        }
        else
        {
            bloodBarSprite.transform.localPosition = screen_pos;
        }
    }

    /// <summary>
    /// 更新任务头顶特殊提示的坐标,任务提示有可能会跟着兵种走动
    /// </summary>
    private void UpdateUpperText()
    {
        if (this.UpperSprite != null)
        {
            // Uses the same projection as UpdatePosition and places the hint 100 units up, above
            // the bar and label offsets.
            Vector3 sceenPos = Camera.main.WorldToScreenPoint(this.bloodBarPos.position) * uiScale;
            sceenPos.x -= halfScreenWidth;
            sceenPos.y -= halfScreenHeight;
            sceenPos.z = 0;
            UpperSprite.transform.localPosition = sceenPos + Vector3.up * 100;
        }
    }

    void LateUpdate()
    {
        // LateUpdate runs after Update, so the overhead UI follows the unit's final position each
        // frame. The bar timer hides the bar once it falls below zero and refreshes it otherwise;
        // an icon time above zero refreshes it regardless.
        if (showBloodBarTime > 0)
        {
            showBloodBarTime -= Time.deltaTime;
            if (showBloodBarTime < 0)
            {
                this.bloodBarSprite.SetActive(false);
            }
            else
            {
                UpdateBloodBar();
            }

        }
        if (showUpperIconTime > 0)
        {
            UpdateBloodBar();
        }
        if (showUpperText == true)
        {
            UpdateUpperText();
        }
    }

    void Update()
    {
        // Triggers run first, then buffs. An expired buff ends through BufferOver; a live one with
        // an interval deals its HP damage each time currInterval runs out, e.g. hp 200 and value
        // 0.05 deal 10 per tick.
        CheckTrigger();

        if (bufferList.Count > 0)
        {
            for (int i = 0; i < bufferList.Count; i++)
            {
                BufferInfo bufferInfo = bufferList[i];
                // Expiry compares server milliseconds, the same clock SetBufferID used to set
                // endTime.
                if (bufferInfo.endTime < ClockTimerManager.GetInstance().GetCurrentServerMiliTime())
                {
                    this.BufferOver(bufferInfo);
                }
                else if (bufferInfo.interval > 0)
                {
                    bufferInfo.currInterval -= Time.deltaTime;
                    if (bufferInfo.currInterval <= 0)
                    {
                        bufferInfo.currInterval = (float)bufferInfo.interval / 1000;
                        for (int j = 0; j < bufferInfo.affecttype.Count; j++)
                        {
                            if (bufferInfo.affecttype[j] == Common.PropName.HP)
                            {
                                int damage = Mathf.CeilToInt(hp * bufferInfo.affectvalue[j]);
                                HurtCalculate.GetInstance().AddSkillDamage(
                                        this.gameObject, damage, 1,
                                        bufferInfo.bufferSkillID, bufferInfo.bufferPID);
                            }
                        }

                    }
                }
            }
            // Removes every buff BufferOver marked with endTime 0 after the loop, so indexes stay
            // valid during it.
            bufferList.RemoveAll(sr);
        }
    }



    public void SetNumberTrigger(NumberTrigger nrTrigger)
    {
        this.numberTrigger = nrTrigger;
    }

    private void BufferOver(BufferInfo bufferInfo)
    {
        // Destroys the shared effect only if this buff created it, so ending an older buff leaves
        // a newer buff's visual alone. Only CD and MOVESPEED are reverted, using the amounts
        // recorded when the buff was applied. endTime 0 marks the buff for removal in Update.
        if (bufferInfo.bufferID == this.bufferEeffectBufferID)
        {
            if (bufferEffect != null)
            {
                Destroy(bufferEffect);
                this.bufferEeffectBufferID = 0;
                bufferEffect = null;
            }
        }
        for (int i = 0; i < bufferInfo.affecttype.Count; i++)
        {
            if (bufferInfo.affecttype[i] == Common.PropName.CD)
            {
                this.cd += bufferInfo.addinPropValue[i];
            }
            else if (bufferInfo.affecttype[i] == Common.PropName.MOVESPEED)
            {
                this.speed -= bufferInfo.addinPropValue[i];
            }
        }
        bufferInfo.endTime = 0;
    }
    /// <summary>
    /// Signature of hitEvent, called with no arguments from RemainHP when the unit survives a hit.
    /// </summary>
    public delegate void HitEvent();

}
