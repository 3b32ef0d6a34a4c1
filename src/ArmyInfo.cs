/*
 * Shows one camp army unit's stats, star rating, equipment slots and upgrade indicators on NGUI
 * labels, and builds a 3D preview of that unit under a scene object. The button handlers switch
 * between the property, equipment (ConvertAnchor), level-upgrade and claz-upgrade panels by
 * toggling containers and anchors. Each then refreshes the child component on the matching anchor
 * with the unit read from CampData. UpdateArmyInfo fills the labels and stores id and tid, which
 * later handlers, ShowHongDian and ShowInfo read back; it also stores armyListCount and
 * selectArmyIndex, which Fore, Next and ShowAllAnchor use to step through the Camp list. Server
 * sync commands reach UpdateProtocol, registered in Start, which re-runs the same refresh methods.
 * showArmyType records whether the preview root was last placed for infantry, so switching between
 * infantry and other types shifts the root only once per switch.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Apex.Steering.Components;
using Apex.Steering.Behaviours;
using Apex.WorldGeometry;

/// <summary>
/// 界面名称：部队信息
/// 功能：
/// 1.士兵信息的显示
/// </summary>
public class ArmyInfo : MonoBehaviour, ISystemInterfaceUI
{
    #region 士兵动画
    /// <summary>
    /// Animator controller resource paths for the infantry preview. ShowArmy picks one by detail
    /// type 6 through 10, in the order declared here; any other detail type gets no controller.
    /// </summary>
    private const string BUQIANGBINGAT = "Art/Prefab/Soliders/Animator/BuqaingBing";
    private const string CHONGFENGQIANGAT = "Art/Prefab/Soliders/Animator/Chongfengqiang";
    private const string QIQIANGAT = "Art/Prefab/Soliders/Animator/QiQiang";
    private const string HUOJIANTONG = "Art/Prefab/Soliders/Animator/HuoJianTong";
    private const string PENGHUOBING = "Art/Prefab/Soliders/Animator/PengHuoBing";
    #endregion

    private const string ACTORHPSPRITENAME = "shengming_army";
    private const string TANKHPSPRITENAME = "shengming_tank";
    //血条颜色
    private const string GREEN_COLOR = "[63EA91]";
    /// <summary>
    /// Both color prefixes are NGUI color markup. UpdateUpgradeClaxContainer puts GREEN_COLOR in
    /// front of a requirement label when the slot's level meets the next claz requirement, and
    /// RED_COLOR when the slot is below it.
    /// </summary>
    private const string RED_COLOR = "[ff0000]";

    /// <summary>
    /// Backing field for SystemName; Start fills it from language-table key "48".
    /// </summary>
    private string systemName = string.Empty;

    #region anchor
    /// <summary>
    /// 属性的容器
    /// </summary>
    public GameObject porpertyContainer;
    /// <summary>
    /// 升级anchor
    /// </summary>
    public GameObject upgradeAnchor;
    /// <summary>
    /// 升级阶级anchor
    /// </summary>
    public GameObject upgradeJieAnchor;
    /// <summary>
    ///  转换anchor
    /// </summary>
    public GameObject ConvertAnchor;
    /// <summary>
    /// 左侧前兵种按钮对象
    /// </summary>
    public GameObject foreArmyBtn;
    /// <summary>
    /// 左侧后兵种按钮对象
    /// </summary>
    public GameObject nextArmyBtn;
    /// <summary>
    /// 兵营Anchor
    /// </summary>
    public GameObject campAnchor;

    /// <summary>
    /// Parent transform for the 3D preview. If it is not assigned, ShowArmy finds it by name in the
    /// scene on first use. On each redraw, children whose names contain "pos" are kept and every
    /// other child is destroyed.
    /// </summary>
    public GameObject ArmyBornPositon;
    /// <summary>
    /// 升级红点
    /// </summary>
    public GameObject upgradeHongDian;
    /// <summary>
    /// 升级阶级红点
    /// </summary>
    public GameObject clazHongDian;
    /// <summary>
    /// 攻击配件红点
    /// </summary>
    public GameObject attactHongDian;
    /// <summary>
    /// 防御配件红点
    /// </summary>
    public GameObject defenceHongDian;
    /// <summary>
    /// 生命配件红点
    /// </summary>
    public GameObject hpHongDian;
    #endregion
    #region label
    /// <summary>
    /// 等级文本
    /// </summary>
    public UILabel levelText;
    /// <summary>
    /// 生命文本
    /// </summary>
    public UILabel healthText;

    /// <summary>
    /// 攻击文本
    /// </summary>    
    public UILabel attackText;
    /// <summary>
    /// 防御文本
    /// </summary>
    public UILabel defenseText;
    /// <summary>
    /// 部署方式
    /// </summary>
    public UILabel armyTypeText;
    /// <summary>
    /// 暴击概率
    /// </summary>
    public UILabel baojiRate;
    /// <summary>
    /// 暴击率
    /// </summary>
    public UILabel baojiText;

    /// <summary>
    /// 增伤的同意
    /// </summary>
    public UILabel hitAdd;

    /// <summary>
    /// 减伤
    /// </summary>
    public UILabel hitReduce;

    /// <summary>
    /// 攻击距离
    /// </summary>
    public UILabel attackDis;

    /// <summary>
    /// 攻击波
    /// </summary>
    public UILabel attackRadius;

    /// <summary>
    /// 士兵名字
    /// </summary>
    public UILabel nameText;
    /// <summary>
    /// 护甲名字
    /// </summary>
    public UILabel armourLabel;
    #endregion

    #region panning
    /// <summary>
    /// 兵营面板
    /// </summary>
    public GameObject CampAnthor;
    /// <summary>
    /// 左面板
    /// </summary>
    public Transform leftAnthor;
    /// <summary>
    /// 底部右面板
    /// </summary>
    public Transform brAnthor;
    /// <summary>
    /// 底部左面板
    /// </summary>
    public Transform lbAnthor;
    /// <summary>
    /// 中间面板
    /// </summary>
    public Transform centerAnthor;
    #endregion

    #region 右侧属性信息
    /// <summary>
    /// 士兵支付能力
    /// </summary>
    public UILabel power;
    /// <summary>
    /// 阶级
    /// </summary>
    public UILabel jieLabel;
    /// <summary>
    /// 阶级图片
    /// </summary>
    public UISprite jieSprite;
    #endregion

    #region 升级面板
    /// <summary>
    /// 左面板锚点
    /// </summary>
    public UISprite lAnchorSprite;
    /// <summary>
    /// 右面板锚点 
    /// </summary>
    public UISprite rAnchorSprite;
    /// <summary>
    /// 底部面板锚点
    /// </summary>
    public UISprite bAnchorSprite;
    /// <summary>
    /// ,左面板移位点
    /// </summary>
    public Transform lAnchor;
    /// <summary>
    /// 右面板移位点
    /// </summary>
    public Transform rAnchor;
    /// <summary>
    /// 底部面板移位点
    /// </summary>
    public Transform bAnchor;
    #endregion

    #region 状态面板
    /// <summary>
    /// 单数物体
    /// </summary>
    public GameObject oddStarObj;
    /// <summary>
    /// 双数物体
    /// </summary>
    public GameObject evenStarObj;
    /// <summary>
    /// 士兵头像
    /// </summary>
    public UISprite unitSprite;
    /// <summary>
    /// 标题
    /// </summary>
    public UILabel titleLabel;
    #endregion

    #region 装备信息面板

    /// <summary>
    /// 装备图片列表
    /// </summary>
    public List<UISprite> peijianSpritelist;

    /// <summary>
    /// 装备开启等级显示列表
    /// </summary>
    public List<UILabel> peijianNameLabelList;

    /// <summary>
    /// 装备等级显示列表
    /// </summary>
    public List<UILabel> peijianLevelLabelList;

    /// <summary>
    /// 装备图片列表
    /// </summary>
    public List<UISprite> upgradeSpritelist;

    /// <summary>
    /// 装备开启等级显示列表
    /// </summary>
    public List<UILabel> upgradeNameLabelList;

    /// <summary>
    /// 装备等级显示列表
    /// </summary>
    public List<UILabel> upgradeLevelLabelList;

    /// <summary>
    /// 装备红点列表
    /// </summary>
    public List<GameObject> peijianRedPointList;

    /// <summary>
    /// 装备toggle列表
    /// </summary>
    public List<UIToggle> peijianToggleList;
    #endregion

    #region 功能界面
    /// <summary>
    /// 属性容器
    /// </summary>
    public GameObject propContainerOBJ;
    /// <summary>
    /// 配件容器
    /// </summary>
    public GameObject peijianContainerOBJ;
    /// <summary>
    /// 升级阶级容器
    /// </summary>
    public GameObject upgradeContainerOBJ;
    /// <summary>
    /// 配件红点
    /// </summary>
    public GameObject peijianHongDian;

    /// <summary>
    /// 装备按钮组
    /// </summary>
    public List<UIToggle> funcToggleList;

    #endregion

    private SelectEquipHoleType selectEquipHoleType;
    /// <summary>
    /// 当前选中的兵种Index
    /// </summary>
    private int selectArmyIndex = 0;

    /// <summary>
    /// String id of the unit on screen, written only by UpdateArmyInfo(Unit) when the unit's id is
    /// not "0". The panel openers read it back to fetch the unit again from CampData, so it stays
    /// empty until such a unit has been shown.
    /// </summary>
    private string id = string.Empty;
    /// <summary>
    /// 兵种列表小小
    /// </summary>
    private int armyListCount = 0;
    /// <summary>
    /// 当前选中部队ID
    /// </summary>
    private int tid;
    /// <summary>
    /// Counts level-up syncs that arrive while the upgrade anchor is hidden and UserGride reports
    /// IsStart. Only the first such sync, when the count is still zero or less, refreshes
    /// ArmyUpgrade.
    /// </summary>
    private int openGradeAnchorNumber;
    /// <summary>
    /// 当前选中的配件类型
    /// </summary>
    private int selectArmyEquipType = Game.ARMYEQUIPTYPE_FIRE;
    /// <summary>
    /// 士兵摆放初始位置
    /// </summary>
    private Vector3 basePos = new Vector3(84.76f, 0.11f, 71.42f);
    /// <summary>
    /// World point where a vehicle preview's "Shadow" child is placed. ShowArmy moves the whole
    /// model by the gap between this point and the shadow, plus a small fixed nudge.
    /// </summary>
    private Vector3 base2Pos = new Vector3(138.73f, 10.15f, 115.37f);
    /// <summary>
    /// 初始化展示的是人还是其他部队
    /// </summary>
    ///1.人
    ///2.其他 
    private int showArmyType = 2;
    /// <summary>
    /// Read-only view of id, used by the level, claz and restitution handlers to look up the
    /// current unit.
    /// </summary>
    public string ID
    {
        get
        {
            return id;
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

    // Use this for initialization
    void Start()
    {
        // GameLangrage.GetCharactor turns a numeric string key into display text; every label in
        // this class goes through it.
        SystemName = GameLangrage.GetCharactor("48");

        // Adjusts the bottom and center panels for the screen aspect once at startup. The upgrade,
        // claz and convert anchors are adjusted through their parent transforms, not through the
        // anchors themselves.
        Common.AdjustScreenAspect(this.brAnthor);
        Common.AdjustScreenAspect(this.lbAnthor);
        Common.AdjustScreenAspect(this.centerAnthor);

        Common.AdjustScreenAspect(this.upgradeAnchor.transform.parent);
        Common.AdjustScreenAspect(this.upgradeJieAnchor.transform.parent);
        Common.AdjustScreenAspect(this.ConvertAnchor.transform.parent);


        // Without this registration, the server sync commands handled in UpdateProtocol would
        // never refresh this screen.
        ProtocolMessage.GetInstance().Register(gameObject, new UpdateProtocol(UpdateProtocol));
    }

    #region 按钮事件
    /// <summary>
    /// 打开配件anchor
    /// </summary>
    public void OpenPeiJianAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Reset puts the equipment toggles back on the first one and sets selectArmyEquipType to
        // fire before UpdateEquiUpdate reads it below, so this panel always opens on the fire
        // slot.
        Reset();
        upgradeContainerOBJ.SetActive(false);
        propContainerOBJ.SetActive(false);
        peijianContainerOBJ.SetActive(true);

        // The fore/next navigation buttons stay hidden while a sub-panel is open; OpenPropAnchor,
        // ShowAllAnchor and CloseAnchor bring them back.
        foreArmyBtn.SetActive(false);
        nextArmyBtn.SetActive(false);
        Unit unit = CampData.GetInstance().GetUnitInfo2(id);
        // EquipUpgrade is filled with the current unit and slot type before ConvertAnchor is
        // activated, so the anchor shows current data when it appears.
        ConvertAnchor.GetComponent<EquipUpgrade>().UpdateEquiUpdate(unit, selectArmyEquipType);

        upgradeAnchor.SetActive(false);
        upgradeJieAnchor.SetActive(false);
        ConvertAnchor.SetActive(true);

        // Recomputes the indicator objects for the stored tid, so they reflect the unit just
        // loaded.
        ShowHongDianAnchor();
        titleLabel.text = GameLangrage.GetCharactor("617");

    }
    /// <summary>
    /// 打开属性anchor
    /// </summary>
    public void OpenPropAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        upgradeContainerOBJ.SetActive(false);
        propContainerOBJ.SetActive(true);
        peijianContainerOBJ.SetActive(false);

        // UpdateArmyInfo runs with needShowArmyBtn left at true, which sets the navigation buttons
        // from the Camp list. ShowAllAnchor then sets them again from the same stored index and
        // count, and recomputes the indicators.
        Unit unit = CampData.GetInstance().GetUnitInfo(id);

        UpdateArmyInfo(unit);
        upgradeAnchor.SetActive(false);
        upgradeJieAnchor.SetActive(false);
        ConvertAnchor.SetActive(false);

        ShowAllAnchor();
        titleLabel.text = GameLangrage.GetCharactor("1169");
    }
    /// <summary>
    /// 点击升级按钮
    /// </summary>
    public void OpenUpgradeAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        upgradeContainerOBJ.SetActive(false);
        // Unlike the other sub-panels, the level-upgrade panel keeps the property container
        // visible behind it.
        propContainerOBJ.SetActive(true);
        peijianContainerOBJ.SetActive(false);
        foreArmyBtn.SetActive(false);
        nextArmyBtn.SetActive(false);
        upgradeAnchor.SetActive(true);
        Unit unit = CampData.GetInstance().GetUnitInfo2(ID);
        // ArmyUpgrade is refreshed with the unit looked up by the stored ID after upgradeAnchor
        // has been activated.
        upgradeAnchor.GetComponent<ArmyUpgrade>().Refresh(unit);

        upgradeJieAnchor.SetActive(false);
        ConvertAnchor.SetActive(false);
        titleLabel.text = GameLangrage.GetCharactor("67");
    }
    /// <summary>
    /// 打开同类进阶anchor
    /// </summary>
    public void OpenUpgradeJieAnchor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        upgradeContainerOBJ.SetActive(true);
        propContainerOBJ.SetActive(false);
        peijianContainerOBJ.SetActive(false);

        foreArmyBtn.SetActive(false);
        nextArmyBtn.SetActive(false);
        upgradeJieAnchor.SetActive(true);
        ConvertAnchor.SetActive(false);
        upgradeAnchor.SetActive(false);

        Unit unit = CampData.GetInstance().GetUnitInfo2(ID);
        // ArmyJinJie is refreshed first. UpdateUpgradeClaxContainer then colors the per-slot
        // requirement labels for the next claz.
        upgradeJieAnchor.GetComponent<ArmyJinJie>().Refresh(unit);

        UpdateUpgradeClaxContainer();
        titleLabel.text = GameLangrage.GetCharactor("135");
    }

    /// <summary>
    /// 点击还原按钮
    /// </summary>    
    public void OpenRestitutionAnchor()
    {
        // Three outcomes are checked in order. At level 1 or below, message "1284" is shown. A
        // unit whose UnitInfo is onLine gets message "1285". Any other unit opens the restitution
        // panel in mainScene. Because the level test comes first, a level-1 unit that is also
        // onLine gets the level message.
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        Unit unit = CampData.GetInstance().GetUnitInfo2(ID);
        UnitInfo unitInfo = CampBuildingData.GetInstance().GetUnitInfo(unit.tid);
        if (unit.level <= 1)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1284"));
        }
        else if (unitInfo.onLine)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1285"));
        }
        else
        {

            MainUI.GetInstance().mainScene.OpenRestitutionAnchor(unit);
        }
    }

    /// <summary>
    /// 刷新升级等级门槛显示
    /// </summary>
    private void UpdateUpgradeClaxContainer()
    {
        // A claz of 9 or more clears every requirement label. Otherwise the table row for claz + 1
        // is read, and its eqiupLevelList is parsed into one required level per slot.
        Unit unit = CampData.GetInstance().GetUnitInfo2(id);
        if (unit.claz >= 9)
        {
            for (int i = 0; i < upgradeLevelLabelList.Count; i++)
            {
                upgradeLevelLabelList[i].text = string.Empty;
            }
        }
        else
        {
            UnitClazCostData record = Table.GetUnitClazTableData(unit.tid, unit.claz + 1);
            List<int> Eqiuplist = Common.GetListIntData(record.eqiupLevelList);
            // Label i compares equitInfo[i].level with Eqiuplist[i]. With a requirement of 5, a
            // slot at level 6 gets GREEN_COLOR, the Common.GetLVString prefix and "5"; a slot at
            // level 4 gets the same text after RED_COLOR. The loop runs to
            // upgradeLevelLabelList.Count, so equitInfo and the parsed list need at least that
            // many entries.
            for (int i = 0; i < upgradeLevelLabelList.Count; i++)
            {
                if (unit.equitInfo[i].level >= Eqiuplist[i])
                {
                    upgradeLevelLabelList[i].text = GREEN_COLOR + Common.GetLVString() + Eqiuplist[i].ToString();
                }
                else
                {
                    upgradeLevelLabelList[i].text = RED_COLOR + Common.GetLVString() + Eqiuplist[i].ToString();
                }
            }
        }
    }

    /// <summary>
    /// 打开装备升级面板-火力
    /// </summary>
    public void OpenEquipLevelUpAchorFire()
    {
        // All six OpenEquipLevelUpAchor handlers follow the same steps. Each refreshes
        // EquipUpgrade with its fixed slot type, then broadcasts CAMP_UNIT_LEVELUP_EQUIP_OPEN_CMD
        // through ProtocolMessage. None of them changes selectArmyEquipType, which only Reset
        // sets.
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        Unit unit = CampData.GetInstance().GetUnitInfo2(id);
        ConvertAnchor.GetComponent<EquipUpgrade>().UpdateEquiUpdate(unit, Game.ARMYEQUIPTYPE_FIRE);

        // CMD is written on the shared Game.gameReflective object just before Notice. Listeners
        // for that command receive this same object.
        Game.GetInstance().gameReflective.CMD = (int)CampProtocol.CAMP_UNIT_LEVELUP_EQUIP_OPEN_CMD;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// 打开装备升级面板-防御
    /// </summary>
    public void OpenEquipLevelUpAchorDef()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        Unit unit = CampData.GetInstance().GetUnitInfo2(id);
        ConvertAnchor.GetComponent<EquipUpgrade>().UpdateEquiUpdate(unit, Game.ARMYEQUIPTYPE_DEF);

        Game.GetInstance().gameReflective.CMD = (int)CampProtocol.CAMP_UNIT_LEVELUP_EQUIP_OPEN_CMD;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// 打开装备升级面板-生命
    /// </summary>
    public void OpenEquipLevelUpAchorHp()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        Unit unit = CampData.GetInstance().GetUnitInfo2(id);
        ConvertAnchor.GetComponent<EquipUpgrade>().UpdateEquiUpdate(unit, Game.ARMYEQUIPTYPE_HP);

        Game.GetInstance().gameReflective.CMD = (int)CampProtocol.CAMP_UNIT_LEVELUP_EQUIP_OPEN_CMD;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// 打开装备升级面板-暴击
    /// </summary>
    public void OpenEquipLevelUpAchorCrit()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        Unit unit = CampData.GetInstance().GetUnitInfo2(id);
        ConvertAnchor.GetComponent<EquipUpgrade>().UpdateEquiUpdate(unit, Game.ARMYEQUIPTYPE_CRIT);

        Game.GetInstance().gameReflective.CMD = (int)CampProtocol.CAMP_UNIT_LEVELUP_EQUIP_OPEN_CMD;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// 打开装备升级面板-增伤
    /// </summary>
    public void OpenEquipLevelUpAchorAtkAddin()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        Unit unit = CampData.GetInstance().GetUnitInfo2(id);
        ConvertAnchor.GetComponent<EquipUpgrade>().UpdateEquiUpdate(unit, Game.ARMYEQUIPTYPE_HURTADD);

        Game.GetInstance().gameReflective.CMD = (int)CampProtocol.CAMP_UNIT_LEVELUP_EQUIP_OPEN_CMD;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// 打开装备升级面板-减伤
    /// </summary>
    public void OpenEquipLevelUpAchorAtkReduce()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        Unit unit = CampData.GetInstance().GetUnitInfo2(id);
        ConvertAnchor.GetComponent<EquipUpgrade>().UpdateEquiUpdate(unit, Game.ARMYEQUIPTYPE_HURTSUB);

        Game.GetInstance().gameReflective.CMD = (int)CampProtocol.CAMP_UNIT_LEVELUP_EQUIP_OPEN_CMD;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }

    /// <summary>
    /// Clears every equipment toggle, then selects the first one. This needs peijianToggleList to
    /// have at least one entry.
    /// </summary>
    private void Reset()
    {
        for (int i = 0; i < peijianToggleList.Count; i++)
        {
            peijianToggleList[i].CancelSelect();
        }
        peijianToggleList[0].value = true;
        selectArmyEquipType = Game.ARMYEQUIPTYPE_FIRE;
    }

    #endregion

    void Update()
    {

    }

    /// <summary>
    /// The language key is 1219 plus the armour type; for example, type 2 reads key "1221".
    /// </summary>
    public string GetArmourName(int type)
    {
        string armourName = GameLangrage.GetCharactor((1219 + type).ToString());
        return armourName;
    }

    /// <summary>
    ///  刷新部队信息
    /// </summary>
    public void UpdateArmyInfo(NatureItem natureItem)
    {
        // Shows a catalog entry. If the camp owns a unit with that SolderID, the method hands off
        // to UpdateArmyInfo(Unit, false) with the owned unit's data. Otherwise it fills the labels
        // from the entry's base values at level 1. The navigation buttons are hidden in both
        // cases, and the bottom-right panel is hidden afterwards.
        foreArmyBtn.SetActive(false);
        nextArmyBtn.SetActive(false);

        if (CampData.GetInstance().GetUnitByID(natureItem.SolderID))
        {
            Unit unit = CampData.GetInstance().GetUnitInfo(natureItem.SolderID.ToString());
            UpdateArmyInfo(unit, false);
            brAnthor.gameObject.SetActive(false);
        }
        else
        {
            // An unowned entry has no claz, so the claz sprite and label are cleared.
            jieSprite.enabled = false;
            jieLabel.text = string.Empty;
            levelText.text = "Lv 1";
            healthText.text = natureItem.HealthBasics.ToString("N0");
            attackText.text = natureItem.FireBasics.ToString("N0");
            defenseText.text = natureItem.DefeateBasics.ToString("N0");
            string armyType = Common.GetArmyTypeName(natureItem.ArmType);
            titleLabel.text = GameLangrage.GetCharactor("1169");
            armourLabel.text = GetArmourName(natureItem.armourType);
            armyTypeText.text = armyType;
            ShowArmyStars(natureItem.StarWr);
            UnitRes res = ResourceLoadManage.GetInstance().GetUnitRes(natureItem.SolderID);
            unitSprite.spriteName = res.IconID.ToString();
            // Rates are stored as fractions and multiplied by 100 for display, so a CirtHurtBasics
            // of 1.5 shows as "150%". "[-]" ends the NGUI color that opens the label text.
            baojiText.text = "[FFCC00]" + GameLangrage.GetCharactor("85") + "[-]" + natureItem.CirtHurtBasics * 100 + "%";

            // An unowned entry has no flat bonus, so a positive rate prints as "0  (x%)". A zero
            // or negative rate shows the text for key "280" instead. The increase and reduction
            // labels below follow the same rule.
            if (natureItem.CirtBasics > 0)
            {
                baojiRate.text = "[FFCC00]" + GameLangrage.GetCharactor("84") + "[-]0  (" + natureItem.CirtBasics * 100 + "%)";
            }
            else
            {
                baojiRate.text = "[FFCC00]" + GameLangrage.GetCharactor("84") + "[-]" + GameLangrage.GetCharactor("280");
            }

            if (natureItem.HurtUp > 0)
            {
                hitAdd.text = "[FFCC00]" + GameLangrage.GetCharactor("86") + "[-]0  (" + (natureItem.HurtUp * 100).ToString() + "%)";
            }
            else
            {
                hitAdd.text = "[FFCC00]" + GameLangrage.GetCharactor("86") + "[-]" + GameLangrage.GetCharactor("280");
            }

            if (natureItem.HurtLose > 0)
            {
                hitReduce.text = "[FFCC00]" + GameLangrage.GetCharactor("87") + "[-]0  (" + (natureItem.HurtLose * 100).ToString() + "%)";
            }
            else
            {
                hitReduce.text = "[FFCC00]" + GameLangrage.GetCharactor("87") + "[-]" + GameLangrage.GetCharactor("280");
            }

            // The distance is followed by the text for key "89", the same suffix used for the
            // radius below.
            attackDis.text = "[FFCC00]" + GameLangrage.GetCharactor("88") + "[-]" + natureItem.AttackDiatance.ToString() + GameLangrage.GetCharactor("89");

            if (natureItem.HurtRadius > 0)
            {
                attackRadius.text = "[FFCC00]" + GameLangrage.GetCharactor("90") + "[-]" + natureItem.HurtRadius.ToString() + GameLangrage.GetCharactor("89");
            }
            else
            {
                attackRadius.text = "[FFCC00]" + GameLangrage.GetCharactor("90") + "[-]" + GameLangrage.GetCharactor("280");
            }
            nameText.text = natureItem.SoliderName;
            brAnthor.gameObject.SetActive(false);
            // "N0" formats with group separators and no decimals for the current culture; for
            // example, 12345 becomes "12,345" under en-US.
            power.text = natureItem.fightValue.ToString("N0");
        }
    }


    /// <summary>
    /// Fills the panel for an owned unit. A unit whose id is "0" leaves every label untouched, and
    /// also leaves id and tid unchanged. Passing needShowArmyBtn as false leaves the fore/next
    /// buttons as they are; the sync handlers use this while a sub-panel is open.
    /// </summary>
    public void UpdateArmyInfo(Unit unit, bool needShowArmyBtn = true)
    {
        if (!unit.id.Equals("0"))
        {
            // The id and tid stored here are the state the panel openers, ShowHongDianAnchor and
            // ShowInfo read back later.
            id = unit.id;
            tid = unit.tid;
            if (unit.claz > 0)
            {
                jieSprite.enabled = true;
                jieLabel.text = unit.claz.ToString();
            }
            else
            {
                jieSprite.enabled = false;
                jieLabel.text = string.Empty;
            }
            ShowArmyStars(unit.star);
            brAnthor.gameObject.SetActive(true);
            titleLabel.text = GameLangrage.GetCharactor("1169");

            levelText.text = Common.GetLVString() + unit.level.ToString();

            // The hp, att, defence, crit, distance and r fields are held encrypted. Each is
            // decrypted with the Game key and IV before use. int.Parse throws if the decrypted
            // text is not an integer; for example, "25000" is displayed as "25,000".
            string health = Common.Decrypt(unit.hp, Game.GetInstance().key, Game.GetInstance().IV);
            healthText.text = int.Parse(health).ToString("N0");

            string att = Common.Decrypt(unit.att, Game.GetInstance().key, Game.GetInstance().IV);
            attackText.text = int.Parse(att).ToString("N0");

            string def = Common.Decrypt(unit.defence, Game.GetInstance().key, Game.GetInstance().IV);
            defenseText.text = int.Parse(def).ToString("N0");

            string armyType = Common.GetArmyTypeName(unit.type_detail);
            armyTypeText.text = armyType;
            UnitRes res = ResourceLoadManage.GetInstance().GetUnitRes(unit.tid);
            unitSprite.spriteName = res.IconID.ToString();
            armourLabel.text = GetArmourName(unit.defenceType);
            baojiText.text = "[FFCC00]" + GameLangrage.GetCharactor("85") + "[-]" + unit.crit_hurt * 100 + "%";//0暴击伤害
            // Critical rate has three cases. A positive decrypted crit shows critValue followed by
            // the percent; for example, critValue 120 with crit 0.25 shows "120  (25%)". With crit
            // at zero or below and a positive critValue, the label shows "120  (0%)". Otherwise it
            // shows the text for key "280".
            float crit = float.Parse(Common.Decrypt(unit.crit, Game.GetInstance().key, Game.GetInstance().IV));
            if (crit > 0)
            {
                baojiRate.text = "[FFCC00]" + GameLangrage.GetCharactor("84") + "[-]" + unit.critValue + "  (" + float.Parse(Common.Decrypt(unit.crit, Game.GetInstance().key, Game.GetInstance().IV)) * 100 + "%)"; //0暴击率
            }
            else if (unit.critValue > 0)
            {
                baojiRate.text = "[FFCC00]" + GameLangrage.GetCharactor("84") + "[-]" + unit.critValue + "  (0%)"; //0暴击率
            }
            else
            {
                baojiRate.text = "[FFCC00]" + GameLangrage.GetCharactor("84") + "[-]" + GameLangrage.GetCharactor("280"); //0暴击率
            }


            // The damage increase and reduction labels use the same three cases as the critical
            // rate, keyed on hurt_add / hurtAddinValue and hurt_sub / hurtReduceValue.
            if (unit.hurt_add > 0)
            {
                hitAdd.text = "[FFCC00]" + GameLangrage.GetCharactor("86") + "[-]" + unit.hurtAddinValue + "  (" + (unit.hurt_add * 100).ToString() + "%)";//0增伤
            }
            else if (unit.hurtAddinValue > 0)
            {
                hitAdd.text = "[FFCC00]" + GameLangrage.GetCharactor("86") + "[-]" + unit.hurtAddinValue + "  (0%)";//0增伤
            }
            else
            {
                hitAdd.text = "[FFCC00]" + GameLangrage.GetCharactor("86") + "[-]" + GameLangrage.GetCharactor("280");//0增伤
            }


            if (unit.hurt_sub > 0)
            {
                hitReduce.text = "[FFCC00]" + GameLangrage.GetCharactor("87") + "[-]" + unit.hurtReduceValue + "  (" + (unit.hurt_sub * 100).ToString() + "%)";//0减伤
            }
            else if (unit.hurtReduceValue > 0)
            {
                hitReduce.text = "[FFCC00]" + GameLangrage.GetCharactor("87") + "[-]" + unit.hurtReduceValue + "  (0%)";//0减伤
            }
            else
            {
                hitReduce.text = "[FFCC00]" + GameLangrage.GetCharactor("87") + "[-]" + GameLangrage.GetCharactor("280");//0减伤

            }
            // The decrypted distance is inserted as text without being parsed, so it is shown
            // exactly as stored.
            attackDis.text = "[FFCC00]" + GameLangrage.GetCharactor("88") + "[-]" + Common.Decrypt(unit.distance, Game.GetInstance().key, Game.GetInstance().IV) + GameLangrage.GetCharactor("89");

            // The radius is parsed as a float. A radius of zero or below shows the text for key
            // "280" instead of a number.
            float r = float.Parse(Common.Decrypt(unit.r, Game.GetInstance().key, Game.GetInstance().IV));
            if (r > 0)
            {
                attackRadius.text = "[FFCC00]" + GameLangrage.GetCharactor("90") + "[-]" + r + GameLangrage.GetCharactor("89");
            }
            else
            {
                attackRadius.text = "[FFCC00]" + GameLangrage.GetCharactor("90") + "[-]" + GameLangrage.GetCharactor("280");
            }

            power.text = unit.power.ToString("N0");


            //转盘
            armyListCount = campAnchor.GetComponent<Camp>().GetArmyListCount();
            // Both the list count and this index come from the Camp component. They drive the
            // button rules below and are kept for ShowAllAnchor, Fore and Next. For example, with
            // 4 units: index 3 shows only fore, index 0 shows only next, and index 1 shows both. A
            // list of one hides both buttons.
            selectArmyIndex = campAnchor.GetComponent<Camp>().GetArmyIndex(unit.tid.ToString());
            if (needShowArmyBtn)
            {
                if (armyListCount == 1)
                {
                    foreArmyBtn.SetActive(false);
                    nextArmyBtn.SetActive(false);
                }
                else if (selectArmyIndex >= armyListCount - 1)
                {
                    foreArmyBtn.SetActive(true);
                    nextArmyBtn.SetActive(false);
                }
                else if (selectArmyIndex == 0)
                {
                    foreArmyBtn.SetActive(false);
                    nextArmyBtn.SetActive(true);
                }
                else
                {
                    foreArmyBtn.SetActive(true);
                    nextArmyBtn.SetActive(true);
                }
            }

            if (unit.claz > 0)
            {
                // The displayed name is the text from Common.GetNation for the unit's nation,
                // followed by the unit name.
                nameText.text = Common.GetNation(unit.nation) + unit.name;//士兵名称
            }
            else
            {
                nameText.text = Common.GetNation(unit.nation) + unit.name;//士兵名称
            }
            if (campAnchor != null)
            {
                // Passes the shown tid to the Camp component on campAnchor.
                campAnchor.GetComponent<Camp>().UpdateActorArmyItem(unit.tid);
            }

            //升级开启等级
            for (int i = 0; i < unit.equitInfo.Count; i++)
            {
                // One level label is filled per equitInfo entry, so peijianLevelLabelList must be
                // at least as long as equitInfo.
                peijianLevelLabelList[i].text = Common.GetLVString() + unit.equitInfo[i].level;
            }

            // Ground units use name keys starting at 1177 and sprite names starting at "7"; other
            // units use keys from 1171 and sprites from "1". For example, slot 0 of a ground unit
            // reads key "1177" and sprite "7". The loop runs to peijianNameLabelList.Count, so the
            // two sprite lists and upgradeNameLabelList must be at least that long.
            if (unit.army_type == Game.ARMYTYPE_GROUND)
            {
                for (int i = 0; i < peijianNameLabelList.Count; i++)
                {
                    peijianNameLabelList[i].text = GameLangrage.GetCharactor((1177 + i).ToString());
                    peijianSpritelist[i].spriteName = (i + 7).ToString();
                    upgradeSpritelist[i].spriteName = (i + 7).ToString();
                    upgradeNameLabelList[i].text = GameLangrage.GetCharactor((1177 + i).ToString());
                }
            }
            else
            {
                for (int i = 0; i < peijianNameLabelList.Count; i++)
                {
                    peijianNameLabelList[i].text = GameLangrage.GetCharactor((1171 + i).ToString());
                    peijianSpritelist[i].spriteName = (i + 1).ToString();
                    upgradeSpritelist[i].spriteName = (i + 1).ToString();
                    upgradeNameLabelList[i].text = GameLangrage.GetCharactor((1171 + i).ToString());
                }
            }
            ShowHongDianAnchor();
        }
    }

    /// <summary>
    /// Recomputes the indicator objects for the tid stored by the last UpdateArmyInfo(Unit).
    /// </summary>
    public void ShowHongDianAnchor()
    {
        ShowHongDian(tid);
    }

    /// <summary>
    /// 红点提示
    /// </summary>
    private void ShowHongDian(int unitid)
    {
        // A tid of 0 means no unit has been shown. The else branch then hides every indicator,
        // including each slot indicator.
        if (unitid != 0)
        {
            Unit unit = CampData.GetInstance().GetUnitInfo(unitid.ToString());

            // The three top-level indicators are switched off first, so each check below can only
            // switch them on.
            upgradeHongDian.SetActive(false);
            clazHongDian.SetActive(false);
            peijianHongDian.SetActive(false);

            // The level indicator needs the unit to be below Game.MAXLEVEL and below the player's
            // level. It also needs enough gold, or enough diamonds, for the next-level cost from
            // the (tid, level, star) table row. For example, with nextGold 5000 and 3000 gold, the
            // indicator still appears if Diamond covers nextDiamond.
            if (unit.level < Game.MAXLEVEL && unit.level < GameData.GetInstance().Level)
            {
                NextLevelInfo levelInfo = Table.GetLevelInfo(unit.tid, unit.level, unit.star);
                if (GameData.GetInstance().Gold >= levelInfo.nextGold || GameData.GetInstance().Diamond >= levelInfo.nextDiamond)
                {
                    upgradeHongDian.SetActive(true);
                }
            }

            //装备配件
            for (int i = 0; i < unit.equitInfo.Count; i++)
            {
                // Each slot indicator starts hidden. A slot is skipped when it is at
                // EQUIPT_MAX_LEVEL or at or above the unit's own level; for example, a level-10
                // unit with a level-10 slot is skipped.
                peijianRedPointList[i].SetActive(false);//默认小红点隐藏

                if (unit.equitInfo[i].level >= Common.EQUIPT_MAX_LEVEL || unit.equitInfo[i].level >= unit.level)//升级配件等级开启有等级限制
                {
                    peijianRedPointList[i].SetActive(false);
                    continue;
                }

                // Table.GetEquipLevelUpInfo uses 1-based slot numbers, hence i + 1. A slot
                // qualifies when the required item is held with Count at least itemNumber, and
                // resCount is covered by Military for ground units or by Iron for others. Any
                // qualifying slot also switches on peijianHongDian.
                EquipLevelupInfo equipLevelupInfo = Table.GetEquipLevelUpInfo(unit, i + 1);
                Item item = ItemData.GetInstance().GetItem(equipLevelupInfo.itemID);

                // If the required item is not held at all, the slot indicator stays off.
                if (item != null)
                {
                    if (item.Count >= equipLevelupInfo.itemNumber)
                    {
                        if (unit.army_type == Common.ARMYTYPE_GROUND)
                        {
                            if (GameData.GetInstance().Military >= equipLevelupInfo.resCount)
                            {
                                peijianRedPointList[i].SetActive(true);//装备配件小红点
                                peijianHongDian.SetActive(true);//升级按钮小红点
                            }
                            else
                            {
                                peijianRedPointList[i].SetActive(false);
                            }
                        }
                        else
                        {
                            if (GameData.GetInstance().Iron >= equipLevelupInfo.resCount)
                            {
                                peijianRedPointList[i].SetActive(true);//装备配件小红点
                                peijianHongDian.SetActive(true);//升级按钮小红点
                            }
                            else
                            {
                                peijianRedPointList[i].SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        peijianRedPointList[i].SetActive(false);
                    }

                }
            }

            //升级阶级
            if (unit.claz < 9)
            {

                // The claz indicator uses the table row for claz + 1. It needs gold of at least
                // goldCost, the cost item held with Count of at least itemCost, and every slot at
                // or above its required level.
                UnitClazCostData record = Table.GetUnitClazTableData(unit.tid, unit.claz + 1);
                clazHongDian.SetActive(false);
                if (GameData.GetInstance().Gold >= record.goldCost)
                {
                    Item item = ItemData.GetInstance().GetItem(record.itemId);

                    if (item != null && item.Count >= record.itemCost)
                    {
                        List<int> Eqiuplist = Common.GetListIntData(record.eqiupLevelList);
                        bool equipReady = true;
                        for (int i = 0; i < Eqiuplist.Count; i++)
                        {
                            // The first slot below its requirement ends the check. For example,
                            // requirements [3, 3, 2] against slot levels [3, 4, 1] fail on the
                            // third slot.
                            if (unit.equitInfo[i].level < Eqiuplist[i])
                            {
                                equipReady = false;
                                break;
                            }

                        }

                        clazHongDian.SetActive(equipReady);
                    }

                }
            }
            else
            {
                clazHongDian.SetActive(false);
            }

        }
        else
        {
            // With no unit, every indicator is hidden, including the full slot indicator list.
            upgradeHongDian.SetActive(false);
            clazHongDian.SetActive(false);
            peijianHongDian.SetActive(false);

            for (int i = 0; i < peijianRedPointList.Count; i++)
            {
                peijianRedPointList[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// 打开前一个兵种信息
    /// </summary>
    public void Fore()
    {
        // The index is stepped down and the Camp entry at that index is fetched, then the labels
        // and preview are redrawn. UpdateArmyInfo then sets selectArmyIndex again from the Camp
        // lookup by tid. The visibility rules in UpdateArmyInfo and ShowAllAnchor hide foreArmyBtn
        // at index 0.
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        selectArmyIndex--;

        Unit unit = campAnchor.GetComponent<Camp>().GetArmy(selectArmyIndex);
        UpdateArmyInfo(unit);
        ShowArmy(unit);
    }

    /// <summary>
    /// 打开后一个兵种信息
    /// </summary>
    public void Next()
    {
        // Mirrors Fore, stepping up instead. The visibility rules hide nextArmyBtn at the last
        // index.
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);

        selectArmyIndex++;

        Unit unit = campAnchor.GetComponent<Camp>().GetArmy(selectArmyIndex);
        UpdateArmyInfo(unit);
        ShowArmy(unit);
    }

    /// <summary>
    /// 显示基地内的士兵
    /// </summary>
    public void ShowArmy(NatureItem natureItem)
    {
        // The preview root is found by name only when it was not assigned in the inspector.
        if (ArmyBornPositon == null)
        {
            ArmyBornPositon = GameObject.Find("ArmyBornPositon");
        }
        // Type 1 is treated as infantry. Because showArmyType starts at 2, the first infantry
        // preview lowers the root by 0.771; later infantry previews leave it where it is.
        if (natureItem.Type == 1)//人
        {
            UnitRes res = ResourceLoadManage.GetInstance().GetUnitRes(natureItem.SolderID);
            if (showArmyType != natureItem.Type)
            {
                ArmyBornPositon.transform.Translate(new Vector3(0f, -0.771f, 0f));
                showArmyType = natureItem.Type;
            }

            // A UnitRes whose UnitID is 0 draws nothing, and the previous preview stays in place.
            if (res.UnitID != 0)
            {
                // Every child except the "pos" markers is destroyed. Unity defers Destroy until
                // the end of the frame, so those children still count in childCount and GetChild
                // during the spawning loop below.
                for (int i = 0; i < ArmyBornPositon.transform.childCount; i++)
                {
                    if (!ArmyBornPositon.transform.GetChild(i).name.Contains("pos"))
                    {
                        GameObject.Destroy(ArmyBornPositon.transform.GetChild(i).gameObject);
                    }
                }
                for (int i = 0; i < natureItem.Count; i++)
                {
                    GameObject gameObj = ResourceLoadManage.GetInstance().CloneResource2(res.PrefabName, Vector3.zero, Quaternion.identity) as GameObject;

                    gameObj.transform.parent = ArmyBornPositon.transform;

                    // The first soldier sits at the root's origin. Soldier i takes the world
                    // position of the root's child at index i - 1, counting the children that
                    // existed before this loop.
                    if (i == 0)
                    {
                        gameObj.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        gameObj.transform.position = ArmyBornPositon.transform.GetChild(i - 1).transform.position;
                    }

                    // Each copy is scaled to 1.5, and its SteerForPathComponent is removed so path
                    // steering does not run on the preview.
                    gameObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    GameObject.Destroy(gameObj.GetComponent<SteerForPathComponent>());

                    RuntimeAnimatorController animatorController = null;
                    // ArmType 6 through 10 select the controllers declared at the top of the
                    // class. Any other value leaves the controller null.
                    if (natureItem.ArmType == 6)
                    {
                        animatorController = ResourceLoadManage.GetInstance().GetResource(BUQIANGBINGAT) as RuntimeAnimatorController;

                    }
                    else if (natureItem.ArmType == 7)
                    {
                        animatorController = ResourceLoadManage.GetInstance().GetResource(CHONGFENGQIANGAT) as RuntimeAnimatorController;
                    }
                    else if (natureItem.ArmType == 8)
                    {
                        animatorController = ResourceLoadManage.GetInstance().GetResource(QIQIANGAT) as RuntimeAnimatorController;
                    }
                    else if (natureItem.ArmType == 9)
                    {
                        animatorController = ResourceLoadManage.GetInstance().GetResource(HUOJIANTONG) as RuntimeAnimatorController;
                    }
                    else if (natureItem.ArmType == 10)
                    {
                        animatorController = ResourceLoadManage.GetInstance().GetResource(PENGHUOBING) as RuntimeAnimatorController;
                    }

                    Animator animator = gameObj.GetComponent<Animator>();
                    animator.runtimeAnimatorController = animatorController;
                    // Each soldier plays the state named by its index ("0", "1", ...), so the
                    // chosen controller needs a state for every soldier index.
                    animator.Play(i.ToString());
                }
            }
        }
        else
        {
            // Undoes the infantry drop: a non-infantry type after infantry raises the spawn root by
            // 0.771 back to the vehicle height.
            if (showArmyType == 1)
            {
                ArmyBornPositon.transform.Translate(new Vector3(0f, 0.771f, 0f));
                showArmyType = natureItem.Type;
            }
            //坦克
            UnitRes res = ResourceLoadManage.GetInstance().GetUnitRes(natureItem.SolderID);
            // The vehicle branch draws a single model instead of Count copies.
            if (res.UnitID != 0)
            {
                GameObject pre = ResourceLoadManage.GetInstance().CloneResource2(res.PrefabName, Vector3.zero, Quaternion.identity) as GameObject;
                if (pre != null)
                {
                    // Setting isKinematic keeps physics from moving the preview.
                    pre.GetComponent<Rigidbody>().isKinematic = true;
                    // Old children are cleared only after the clone succeeds, so a failed clone
                    // leaves the previous preview in place.
                    for (int i = 0; i < ArmyBornPositon.transform.childCount; i++)
                    {
                        if (!ArmyBornPositon.transform.GetChild(i).name.Contains("pos"))
                        {
                            GameObject.Destroy(ArmyBornPositon.transform.GetChild(i).gameObject);
                        }
                    }

                    pre.transform.parent = ArmyBornPositon.transform;

                    pre.transform.localPosition = Vector3.zero;

                    // The model is shifted so its "Shadow" child lands on base2Pos, raised by 0.15
                    // and pushed 0.68 along z. For a shadow at (138, 10, 115), the offset is
                    // (0.73, 0.30, 1.05), which puts the shadow at (138.73, 10.30, 116.05).
                    Transform shadow = Common.GetChild(pre.transform, "Shadow");
                    Vector3 offect = base2Pos - shadow.position;
                    offect.y += 0.15f;
                    offect.z += 0.68f;
                    pre.transform.position += offect;

                    // Removes behaviour, steering and obstacle components, stops the track
                    // animator and hides four named track children. Common.GetChild must find
                    // "Shadow", "track" and those four children for this to complete.
                    GameObject.Destroy(pre.GetComponent<CustemBehaviour>());
                    GameObject.Destroy(pre.GetComponent<SteerForPathComponent>());
                    GameObject.Destroy(pre.GetComponent<DynamicObstacle>());
                    Transform track = Common.GetChild(pre.transform, "track");
                    track.GetComponent<Animator>().enabled = false;
                    Transform left_tu = Common.GetChild(track, "lefttu");
                    left_tu.gameObject.SetActive(false);
                    Transform right_tu = Common.GetChild(track, "righttu");
                    right_tu.gameObject.SetActive(false);
                    Transform LeftTrack = Common.GetChild(track, "LeftTrack");
                    LeftTrack.gameObject.SetActive(false);
                    Transform RightTrack = Common.GetChild(track, "RightTrack");
                    RightTrack.gameObject.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// 显示基地内的士兵（通过当前士兵ID)
    /// </summary>
    public void ShowArmy(Unit unit)
    {
        // Same preview steps as ShowArmy(NatureItem). Here army_type, tid, army_Count and
        // type_detail take the place of Type, SolderID, Count and ArmType.
        if (ArmyBornPositon == null)
        {
            ArmyBornPositon = GameObject.Find("ArmyBornPositon");
        }
        if (unit.army_type == 1)//人
        {
            UnitRes res = ResourceLoadManage.GetInstance().GetUnitRes(unit.tid);
            // Uses the same shared showArmyType flag as the NatureItem overload, so the two
            // overloads can alternate without moving the root twice.
            if (showArmyType != unit.army_type)
            {
                ArmyBornPositon.transform.Translate(new Vector3(0f, -0.771f, 0f));
                showArmyType = unit.army_type;
            }

            if (res.UnitID != 0)
            {
                for (int i = 0; i < ArmyBornPositon.transform.childCount; i++)
                {
                    if (!ArmyBornPositon.transform.GetChild(i).name.Contains("pos"))
                    {
                        GameObject.Destroy(ArmyBornPositon.transform.GetChild(i).gameObject);
                    }
                }
                // army_Count sets how many infantry copies are spawned; a count of 0 clears the
                // preview and spawns nothing.
                for (int i = 0; i < unit.army_Count; i++)
                {
                    GameObject gameObj = ResourceLoadManage.GetInstance().CloneResource2(res.PrefabName, Vector3.zero, Quaternion.identity) as GameObject;

                    gameObj.transform.parent = ArmyBornPositon.transform;

                    if (i == 0)
                    {
                        gameObj.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        // As in the other overload, the destroyed children still occupy their
                        // indices until the frame ends, so GetChild(i - 1) counts them.
                        gameObj.transform.position = ArmyBornPositon.transform.GetChild(i - 1).transform.position;
                    }

                    gameObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    GameObject.Destroy(gameObj.GetComponent<SteerForPathComponent>());

                    RuntimeAnimatorController animatorController = null;
                    if (unit.type_detail == 6)
                    {
                        animatorController = ResourceLoadManage.GetInstance().GetResource(BUQIANGBINGAT) as RuntimeAnimatorController;

                    }
                    else if (unit.type_detail == 7)
                    {
                        animatorController = ResourceLoadManage.GetInstance().GetResource(CHONGFENGQIANGAT) as RuntimeAnimatorController;
                    }
                    else if (unit.type_detail == 8)
                    {
                        animatorController = ResourceLoadManage.GetInstance().GetResource(QIQIANGAT) as RuntimeAnimatorController;
                    }
                    else if (unit.type_detail == 9)
                    {
                        animatorController = ResourceLoadManage.GetInstance().GetResource(HUOJIANTONG) as RuntimeAnimatorController;
                    }
                    else if (unit.type_detail == 10)
                    {
                        animatorController = ResourceLoadManage.GetInstance().GetResource(PENGHUOBING) as RuntimeAnimatorController;
                    }

                    Animator animator = gameObj.GetComponent<Animator>();
                    animator.runtimeAnimatorController = animatorController;
                    animator.Play(i.ToString());
                }
            }
        }
        else
        {
            // Raises the root back by 0.771 only when the last preview was infantry.
            if (showArmyType == 1)
            {
                ArmyBornPositon.transform.Translate(new Vector3(0f, 0.771f, 0f));
                showArmyType = unit.army_type;
            }
            //坦克
            UnitRes res = ResourceLoadManage.GetInstance().GetUnitRes(unit.tid);
            if (res.UnitID != 0)
            {
                // The vehicle is cloned before anything is cleared; a null clone leaves the
                // current preview untouched.
                GameObject pre = ResourceLoadManage.GetInstance().CloneResource2(res.PrefabName, Vector3.zero, Quaternion.identity) as GameObject;
                if (pre != null)
                {
                    pre.GetComponent<Rigidbody>().isKinematic = true;
                    for (int i = 0; i < ArmyBornPositon.transform.childCount; i++)
                    {
                        if (!ArmyBornPositon.transform.GetChild(i).name.Contains("pos"))
                        {
                            GameObject.Destroy(ArmyBornPositon.transform.GetChild(i).gameObject);
                        }
                    }

                    pre.transform.parent = ArmyBornPositon.transform;

                    pre.transform.localPosition = Vector3.zero;

                    Transform shadow = Common.GetChild(pre.transform, "Shadow");
                    // Same shadow alignment to base2Pos with the fixed y and z nudge as in the
                    // NatureItem overload.
                    Vector3 offect = base2Pos - shadow.position;
                    offect.y += 0.15f;
                    offect.z += 0.68f;
                    pre.transform.position += offect;

                    GameObject.Destroy(pre.GetComponent<CustemBehaviour>());
                    GameObject.Destroy(pre.GetComponent<SteerForPathComponent>());
                    GameObject.Destroy(pre.GetComponent<DynamicObstacle>());
                    Transform track = Common.GetChild(pre.transform, "track");
                    track.GetComponent<Animator>().enabled = false;
                    Transform left_tu = Common.GetChild(track, "lefttu");
                    left_tu.gameObject.SetActive(false);
                    Transform right_tu = Common.GetChild(track, "righttu");
                    right_tu.gameObject.SetActive(false);
                    Transform LeftTrack = Common.GetChild(track, "LeftTrack");
                    LeftTrack.gameObject.SetActive(false);
                    Transform RightTrack = Common.GetChild(track, "RightTrack");
                    RightTrack.gameObject.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// Hides the navigation buttons and all three sub-panel anchors in one call.
    /// </summary>
    private void CloseAllAnchor()
    {
        foreArmyBtn.SetActive(false);
        nextArmyBtn.SetActive(false);
        upgradeAnchor.SetActive(false);
        upgradeJieAnchor.SetActive(false);
        ConvertAnchor.SetActive(false);
    }
    /// <summary>
    /// Returns to the property view. The unit is read again by the stored id and the panel is
    /// refilled with navigation buttons. The function toggles are reset to the first one, and the
    /// title goes back to key "1169".
    /// </summary>
    public void CloseAnchor()
    {
        upgradeContainerOBJ.SetActive(false);
        propContainerOBJ.SetActive(true);
        peijianContainerOBJ.SetActive(false);

        Unit unit = CampData.GetInstance().GetUnitInfo(id);
        UpdateArmyInfo(unit);
        upgradeAnchor.SetActive(false);
        upgradeJieAnchor.SetActive(false);
        ConvertAnchor.SetActive(false);
        ShowAllAnchor();

        for (int i = 0; i < funcToggleList.Count; i++)
        {
            funcToggleList[i].CancelSelect();
        }
        funcToggleList[0].value = true;
        titleLabel.text = GameLangrage.GetCharactor("1169");
    }

    /// <summary>
    /// 加载anchor
    /// </summary>
    public void ShowAllAnchor()
    {
        // Applies the same button rules as UpdateArmyInfo, using the stored count and index
        // without asking Camp again, then recomputes the indicators.
        if (armyListCount == 1)
        {
            foreArmyBtn.SetActive(false);
            nextArmyBtn.SetActive(false);
        }
        else if (selectArmyIndex >= armyListCount - 1)
        {
            foreArmyBtn.SetActive(true);
            nextArmyBtn.SetActive(false);
        }
        else if (selectArmyIndex == 0)
        {
            foreArmyBtn.SetActive(false);
            nextArmyBtn.SetActive(true);
        }
        else
        {
            foreArmyBtn.SetActive(true);
            nextArmyBtn.SetActive(true);
        }



        ShowHongDianAnchor();
    }


    /// <summary>
    /// 显示部队信息
    /// </summary>
    public void ShowInfo()
    {
        // Opens the NatureInfo view for the stored tid.
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        NatureInfo.GetInstance().ShowNature(tid);
    }

    /// <summary>
    /// 展示星星
    /// </summary>
    private void ShowArmyStars(int stars)
    {
        // Odd star counts use oddStarObj and reset its first five children; even counts use
        // evenStarObj and reset its first four. For example, 3 stars shows children 0 to 2 of the
        // odd row, and 0 stars shows the even row with every star hidden.
        if (stars % 2 == 1)
        {
            oddStarObj.SetActive(true);
            evenStarObj.SetActive(false);
            for (int i = 0; i < 5; i++)
            {
                oddStarObj.transform.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < stars; i++)
            {
                oddStarObj.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
        {
            oddStarObj.SetActive(false);
            evenStarObj.SetActive(true);

            for (int i = 0; i < 4; i++)
            {
                evenStarObj.transform.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < stars; i++)
            {
                evenStarObj.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    #region 协议
    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // Each case refreshes the screen after a server sync. Every case except CAMP_SYNC_INFO_CMD
        // reads the unit by the message's UnitId.
        switch (para.CMD)
        {
            case (int)CampProtocol.CAMP_UNIT_CLAZUP_SYN_CMD:
                {
                    Unit unit = CampData.GetInstance().GetUnitInfo2(((CampDataReflctive)para).UnitId);
                    // UpdateUpgradeClaxContainer reads the unit by the stored id, not by the
                    // message's UnitId. ArmyJinJie and the labels are then refreshed without
                    // touching the navigation buttons before the effect plays.
                    UpdateUpgradeClaxContainer();
                    upgradeJieAnchor.GetComponent<ArmyJinJie>().Refresh(unit);
                    UpdateArmyInfo(unit, false);
                    MainUI.GetInstance().mainScene.ShowJinjieEffect(unit);
                }
                break;
            case (int)CampProtocol.CAMP_UNIT_UP_SYN_CMD:
                {
                    Unit unit = CampData.GetInstance().GetUnitInfo2(((CampDataReflctive)para).UnitId);
                    // ArmyUpgrade is always refreshed when its anchor is visible. While it is
                    // hidden and UserGride.IsStart is set, only the first sync refreshes it and
                    // the counter grows on every sync. While it is hidden and IsStart is not set,
                    // every sync refreshes it.
                    if (!upgradeAnchor.activeSelf)
                    {
                        if (UserGride.GetInstance().IsStart)
                        {
                            if (openGradeAnchorNumber <= 0)
                            {
                                upgradeAnchor.GetComponent<ArmyUpgrade>().Refresh(unit);
                            }
                            openGradeAnchorNumber++;
                        }
                        else
                        {
                            upgradeAnchor.GetComponent<ArmyUpgrade>().Refresh(unit);
                        }
                    }
                    else
                    {
                        upgradeAnchor.GetComponent<ArmyUpgrade>().Refresh(unit);
                    }
                    UpdateArmyInfo(unit, false);
                    ShowHongDianAnchor();
                }
                break;
            case (int)CampProtocol.CAMP_UNIT_LEVELUP_EQUIP_SYN_CMD:
                {
                    // After an equipment level-up, the labels and indicators are refreshed while
                    // the navigation buttons stay as they are.
                    string unitId = ((CampDataReflctive)para).UnitId;
                    Unit unit = CampData.GetInstance().GetUnitInfo2(unitId);
                    UpdateArmyInfo(unit, false);
                    ShowHongDianAnchor();
                }
                break;
            //士兵战复
            case (int)CampProtocol.CAMP_UNIT_ZFLVL_SYN_CMD:
                {
                    // The labels are refreshed with navigation buttons, and the reward data is
                    // handed to mainScene. CloseAnchor then switches back to the property view,
                    // which reads the unit by the stored id and refreshes again.
                    Unit unit = CampData.GetInstance().GetUnitInfo2(((CampDataReflctive)para).UnitId);
                    UpdateArmyInfo(unit);
                    ShowHongDianAnchor();
                    MainUI.GetInstance().mainScene.SetRewardData(((CampDataReflctive)para).reclaimUnitResponse.rewardInfo);
                    CloseAnchor();
                }
                break;
            case (int)CampProtocol.CAMP_SYNC_INFO_CMD:
                {
                    // A general sync only re-applies the button rules and indicators from the
                    // stored count, index and tid.
                    ShowAllAnchor();
                }
                break;

        }
    }

    #endregion
}
