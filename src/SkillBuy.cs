/*
 * Lists the player's learned skills as toggle items in a scrolling grid and shows the two
 * carried-skill slots above them. Tapping an item or a cancel button sends a carry or uncarry
 * request to the server. Nothing changes on screen until a Tag_DataCarrySkill message reaches
 * UpdateProtocol, which calls ResetSkillItem to redraw that item and both slots. skill1ID and
 * skill2ID mirror the slots held in SkillData, and AttachSkill and the cancel methods compare
 * against them. OpenRefresh must run as a coroutine to build skillItemList first, and Fight starts
 * whichever battle its panel flag selects.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SkillBuy : MonoBehaviour , ISystemInterfaceUI
{
    //所有技能Item路径
    const string SkillItemPath = "Art/UI/Skill/SkillItem";

    //系统名字
    private string systemName;

    //所有技能
    public UIGrid grid;

    //所有技能
    public UIPanel panel;

    //所有技能列表
    public UIScrollView scrollView;

    //携带技能1图标
    public UISprite Skill1Sprite;

    //携带技能2图标
    public UISprite Skill2Sprite;

    //携带技能1名字
    public UILabel Skill1Name;

    //携带技能2名字
    public UILabel Skill2Name;

    /// <summary>
    /// 背景贴图
    /// </summary>
    public UITexture BKTexture;

    //是否有初始化
    private bool bInit = false;

    //技能列表
    List<GameObject> skillItemList = new List<GameObject>();

    //记录技能1ID
    private int skill1ID = 0;

    //记录技能2ID
    private int skill2ID = 0;

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        // Clears both slot names so that empty slots show no text before the first refresh.
        Skill1Name.text = string.Empty;
        Skill2Name.text = string.Empty;
    }

    void Start()
    {
        SystemName =GameLangrage.GetCharactor("197");
        Common.AdjustScreenAspect(transform);
        // Registering routes carry-change messages to UpdateProtocol, which is the only place the
        // slots get refreshed after a request.
        ProtocolMessage.GetInstance().Register(this.gameObject, new UpdateProtocol(UpdateProtocol));

        SetBKTextureAspect();
    }
    /// <summary>
    /// Since 720f / Screen.height * Screen.height is about 720 and the width term is about 1280,
    /// the first two branches give the same size: height ceil(720 / screenAspect) and width about
    /// 1280. For example, 1920x1080 has a ratio of 1.78 and takes the middle branch. Screens wider
    /// than 2:1 get a fixed 1280x720.
    /// </summary>
    void SetBKTextureAspect()
    {
        float screenAspect = Common.GetScreenAspect();
        //适合高度
        if ((float)Screen.width / (float)Screen.height < 1.5f)
        {
            BKTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / screenAspect);
            BKTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        //正常范围
        else if((float)Screen.width / (float)Screen.height >= 1.5f && (float)Screen.width / (float)Screen.height <= 2f)
        {
            BKTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / screenAspect);
            BKTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
        }
        else
        {
            BKTexture.height = 720;
            BKTexture.width = 1280;
        }
    }
    public string SystemName
    {
        get
        {
            return systemName;
        }
        set
        {
            systemName = value;
        }
    }

    /// <summary>
    /// 取消携带技能1
    /// </summary>
    public void CancelSkill1()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        // Passing the carried item back to AttachSkill sends an uncarry request, because its sid
        // equals skill1ID and carry becomes false there.
        for (int i = 0; i < skillItemList.Count; ++i)
        {
            GameObject skill = skillItemList[i];
            if (skill.name.Equals(skill1ID.ToString()))
            {
                AttachSkill(skill);
                break;
            }
        }
    }

    /// <summary>
    /// 取消携带技能2
    /// </summary>
    public void CancelSkill2()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        // Same as CancelSkill1 but matched against slot 2.
        for (int i = 0; i < skillItemList.Count; ++i)
        {
            GameObject skill = skillItemList[i];
            if (skill.name.Equals(skill2ID.ToString()))
            {
                AttachSkill(skill);
                break;
            }
        }
    }

    /// <summary>
    /// 挂载技能
    /// </summary>
    /// <param name="skill"></param>
    public void AttachSkill(GameObject skill)
    {
        // The item name holds the sid set in OpenRefresh; int.Parse throws if the name is not
        // numeric.
        SkillItem skillInfo = SkillData.GetInstance().GetSkill(int.Parse(skill.name));
        if (skillInfo != null)
        {
            // carry true means equip; it becomes false when the skill already sits in either slot,
            // so tapping a carried skill takes it off.
            bool carry = true;
            if (skill1ID.Equals(skillInfo.sid) || skill2ID.Equals(skillInfo.sid))
            {
                carry = false;
            }

            // With both slots full, only an unequip may go through; a new skill gets message 286,
            // and its toggle is reset so the item does not look selected.
            if (skill1ID != 0 && skill2ID != 0)
            {
                if (carry)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("286"));

                    UIToggle toggle = skill.GetComponent<UIToggle>();
                    toggle.value = false;
                    return;
                }
            }

            // No local state changes here; the slots and toggles update once UpdateProtocol
            // handles the resulting Tag_DataCarrySkill message.
            GameServerNetProcess.GetInstance().SendCarrySkillRequest(skillInfo.sid, carry ,SkillData.GetInstance().GetSelectSkillType());
        }
        
    }


    /// <summary>
    /// 刷新某个技能
    /// </summary>
    public void ResetSkillItem(int id)
    {
        // Redraws only the item whose name matches id, then always re-reads both slots, even if no
        // item matched.
        for (int i = 0; i < skillItemList.Count; ++i)
        {
            GameObject skill = skillItemList[i];
            if (skill.name.Equals(id.ToString()))
            {
                SkillItem skillInfo = SkillData.GetInstance().GetSkill(id);
                if (skillInfo != null)
                {
                    SetSkillInfo(skill, skillInfo);
                }
                break;
            }
        }

        SetCarrySkill();
    }

    /// <summary>
    /// 挂载技能
    /// </summary>
    private void SetCarrySkill()
    {
        // Resetting first means a slot that SkillData no longer reports ends up empty (0).
        skill1ID = 0;
        skill2ID = 0;
        SkillItem skillInfo1 = SkillData.GetInstance().GetCarrySkill(1);
        SkillItem skillInfo2 = SkillData.GetInstance().GetCarrySkill(2);
        if (skillInfo1 != null)
        {
            skill1ID = skillInfo1.sid;
            Skill1Sprite.gameObject.SetActive(true);
            Skill1Sprite.spriteName = skillInfo1.icon.ToString();
            Skill1Name.text = skillInfo1.name;
        }
        else
        {
            skill1ID = 0;
            Skill1Sprite.gameObject.SetActive(false);
            Skill1Name.text = string.Empty;
        }

        if (skillInfo2 != null)
        {
            skill2ID = skillInfo2.sid;
            Skill2Sprite.gameObject.SetActive(true);
            Skill2Sprite.spriteName = skillInfo2.icon.ToString();
            Skill2Name.text = skillInfo2.name;
        }
        else
        {
            skill2ID = 0;
            Skill2Sprite.gameObject.SetActive(false);
            Skill2Name.text = string.Empty;
        }
    }

    /// <summary>
    /// 设置具体技能信息
    /// </summary> 
    private void SetSkillInfo(GameObject skill, SkillItem skillInfo)
    {
        // Each child is looked up by name, and a missing child is skipped rather than failing.
        Transform skillIcon = Common.GetChild(skill.transform, "Skill", false);
        if (skillIcon != null)
        {
            skillIcon.gameObject.GetComponent<UISprite>().spriteName = skillInfo.icon.ToString();
        }

        Transform skillName = Common.GetChild(skill.transform, "SkillName", false);
        if (skillName != null)
        {
            skillName.gameObject.GetComponent<UILabel>().text = skillInfo.name + "  Lv" + skillInfo.lv.ToString();
        }

        Transform skillExpress = Common.GetChild(skill.transform, "SkillExpress", false);
        if (skillExpress != null)
        {
            skillExpress.gameObject.GetComponent<UILabel>().text = skillInfo.desc;
        }

        // The toggle mirrors the skill's carry flag, so server data, not the user's tap, decides
        // the selected look.
        if (skillInfo.carry)
        {
            UIToggle toggle = skill.GetComponent<UIToggle>();
            toggle.value = true;
        }
        else
        {
            UIToggle toggle = skill.GetComponent<UIToggle>();
            toggle.value = false;
        }
    }

    /// <summary>
    /// 打开界面刷新
    /// </summary>
    public IEnumerator OpenRefresh()
    {
        // Old items are destroyed first. Unity's Destroy only takes effect at the end of the
        // frame, so the yield lets them leave the grid before Reposition runs.
        List<SkillItem> skillList = SkillData.GetInstance().GetSkillList();
        for (int i = 0; i < skillItemList.Count; ++i)
        {
            Destroy(skillItemList[i]);
        }
        skillItemList.Clear();

        yield return  5;

        scrollView.ResetPosition(true);

        foreach(SkillItem skillItem in skillList)
        {
            // Skills at level 0 or below are not learned and get no item.
            if (skillItem.lv <= 0)
                continue;

            GameObject Item = ResourceLoadManage.GetInstance().CloneResource(SkillItemPath, Vector3.zero, Quaternion.identity) as GameObject;
            Item.transform.localScale = Vector3.one;
            Item.transform.localPosition = Vector3.zero;
            Item.transform.parent = grid.gameObject.transform;
            skillItemList.Add(Item);

            Item.name = skillItem.sid.ToString();
            // NGUI passes the clicked item to AttachSkill, which reads the sid from its name.
            UIEventListener.Get(Item).onClick = this.AttachSkill;

            UIToggle toggle = Item.GetComponent<UIToggle>();
            toggle.value = false;
            Common.ObjectReSet(Item);
            //设置该技能信息
            SetSkillInfo(Item, skillItem);
        }

        // The panel's fill range is set from the number of items actually created, not from the
        // size of the full skill list.
        Common.SetPanelFillRange(panel, grid, 1, skillItemList.Count, false);
        grid.Reposition();
        scrollView.ResetPosition(true);

        // The slots are read only after the items exist, so later ResetSkillItem calls can find
        // them.
        SetCarrySkill();

        yield return 1;
    }

    /// <summary>
    /// 技能更改
    /// </summary>
    /// <param name="para"></param>
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // Only carry changes are handled; the cast assumes this tag always arrives as
        // SkillDataReflctive.
        switch (para.CMD)
        {
            case (int)ProtrolTag.Tag_DataCarrySkill:
                {
                    SkillItem skillInfo = SkillData.GetInstance().GetSkill(((SkillDataReflctive)para).ID);
                    //设置该技能信息
                    if (skillInfo != null)
                    {
                        ResetSkillItem(skillInfo.sid);
                    }

                } break;
        }
    }

    /// <summary>
    /// The flags are checked in a fixed order and only the first one set acts; if none is set, only
    /// the confirm sound plays.
    /// </summary>
    public void Fight()
    {
        //播放战斗提示音乐
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        if (Game.OpenLevelPanel)//关卡战斗
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendFBMonsterInfoRequest(LevelData.GetInstance().GetFID());
        }
        else if (Game.OpenPaTaPanel)   //爬塔战斗
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendStartResistResponse();
        }
        else if (Game.OpenPVPChangePanel)//竞技场战斗
        {
            // The arena branch hides this panel before opening the PVP anchor; the beach-head
            // branch opens its anchor without hiding it, and the other branches show the
            // connecting UI and send a start request.
            gameObject.SetActive(false);
            MainUI.GetInstance().mainScene.OpenPVPAnchor();
        }
        else if (Game.OpenTransformPanel)//护送战斗
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendStartTransportRequest(TransportData.GetInstance().type, TransportData.GetInstance().diff);
        }
        else if (Game.OpenCrowdCooperationPanel)//群雄合作战斗
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendStartRescueRequest();
        }
        else if (Game.OpenBeachHeadPanel)//虎牢关战斗
        {
            MainUI.GetInstance().mainScene.OpenPVPBeachHeadAnchor();
        }
        else if (Game.OpenZhouChangPanel)//周常活动战斗
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendWeekBattleStartRequest();
        }
    }



}
