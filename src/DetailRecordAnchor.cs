/*
 * Fills one battle report from GroupFightData.gvgBattleHistoyFullInfoResponse: attacker, defender,
 * outcome, rewards, loot and item grants for the player and for the group. A defender id that
 * matches no group is treated as a resource point and named from the resource-point table. Close
 * and the attacker link report back through CMD 20009 and 20008 notices, which the enclosing
 * record panel handles; the link first points the scene at the attacker's stored position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 详细战报界面
/// </summary>
public class DetailRecordAnchor : MonoBehaviour {

    // 模型
    private const string ArmyItem = "Art/UI/Army/ArmyInfo10";

     // 胜利或者失败
    public GameObject winOBJ;
    public GameObject failOBJ;

    // 战斗时间
    public UILabel fightTimeLabel;

    // 进攻方
    public UILabel attackLabel;

    // 防守方
    public UILabel defenceLabel;

    // 金币
    public UILabel goldValueLabel;

    // 军功
    public UILabel jungongLabel;

    // 合金
    public UILabel metalLabel;

    // 荣耀
    public UILabel gloryLabel;

    // 战利品
    public UISprite resSprite;
    public UILabel resCount;

    public UILabel groupResLabel;

    // 我方物品
    public List<UISprite> ownItemSprites;
    public List<UILabel> ownNumberLabels;
    public List<GameObject> ownItems;

    // 敌方物品
    public List<UISprite> itemSprites;
    public List<UILabel> numberLabels;
    public List<GameObject> items;

    // 资源点
    public UILabel fightResPointlabel; 

    // 模型容器
    public UIScrollView scrollView;
    public UIGrid grid;
    public UIPanel panel;

    // 进攻方位置
    private Vector2 attackPos = Vector2.zero;

    // 模型列表
    private List<GameObject> armyList;

    void Awake()
    {
        armyList = new List<GameObject>();
    }

    void Start () {
    }
	
	void Update () {
	}

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData()
    {
        CSProtoData.GVGBattleHistoyFullInfoResponse response = GroupFightData.GetInstance().gvgBattleHistoyFullInfoResponse;

        // 删除模型
        for (int i = 0; i < armyList.Count; i++)
        {
            ResourceLoadManage.GetInstance().DestoryObject(armyList[i], string.Empty);
        }
        armyList.Clear();

        // 进攻方
        GroupBaseInfo groupInfo = GroupFightData.GetInstance().GetGroupBaseinfo(response.attackerGid);
        // The attacker's group must be known to GroupFightData, since its pos and contraction name
        // are read directly; pos is kept in attackPos for TypeAttackTarget.
        attackPos = groupInfo.pos;
        // Coordinates are rounded up for display only, e.g. (12.3, 4.0) shows as (13,4); attackPos
        // keeps the exact values.
        string positionStr = string.Format("[52A9FF]({0},{1})", Mathf.CeilToInt(groupInfo.pos.x), Mathf.CeilToInt(groupInfo.pos.y));
        attackLabel.text = string.Format("[C8C8C8]{0}: [{1}] [7Ad993]{2} {3}", GameLangrage.GetCharactor("1043"), groupInfo.contractionName, response.attackerName, positionStr);

        // 防守方
        GroupBaseInfo atkGroupInfo = GroupFightData.GetInstance().GetGroupBaseinfo(response.defenderId);


        fightTimeLabel.text = Common.GetAgoTimebefore(response.time);
        // No group for the defender id means a resource point: its name comes from the
        // resource-point table by the same id, the resource-point line is shown and both win and
        // fail markers are hidden.
        if (atkGroupInfo == null)
        {
            ResPointTableRecord resPointLable = Table.GetResPointTableData(response.defenderId);
            defenceLabel.text = string.Format("[C8C8C8]{0}: [C74929]{1}", GameLangrage.GetCharactor("1044"), resPointLable.name);
            fightResPointlabel.gameObject.SetActive(true);
            fightResPointlabel.text = string.Format("{0}{1}", GameLangrage.GetCharactor("159"), resPointLable.name);
            winOBJ.SetActive(false);
            failOBJ.SetActive(false);
        }
        else
        {
            defenceLabel.text = string.Format("[C8C8C8]{0}: [C74929][{1}] {2}", GameLangrage.GetCharactor("1044"), atkGroupInfo.contractionName, atkGroupInfo.name);
            // Against a group, response.win picks the win or fail marker and the matching
            // group-result text.
            if (response.win)
            {
                winOBJ.SetActive(true);
                failOBJ.SetActive(false);
                groupResLabel.text = GameLangrage.GetCharactor("963");
            }
            else
            {
                winOBJ.SetActive(false);
                failOBJ.SetActive(true);
                groupResLabel.text = GameLangrage.GetCharactor("1099");
            }
            fightResPointlabel.gameObject.SetActive(false);
        }

        // 收益
        goldValueLabel.text = response.gold.ToString("N0");
        jungongLabel.text = response.feat.ToString("N0");
        metalLabel.text =response.metal.ToString("N0");
        gloryLabel.text = response.glory.ToString("N0");
        // Supply takes precedence over iron. If both are zero, the sprite is cleared and the
        // count shows zero.
        if (response.supply > 0)
        {
            // Supply is checked first, so a battle with both supply and iron shows only supply.
            resSprite.spriteName = "junxu";
            resCount.text = response.supply.ToString("N0");
        }
        else if(response.iron > 0)
        {
            resSprite.spriteName = "gangtie" ;
            resCount.text = response.iron.ToString("N0");
        }
        else
        {
            resSprite.spriteName = string.Empty;
            resCount.text = 0.ToString("N0");
        }

        // Every slot is hidden before refilling; the loop runs to items.Count, so ownItems must
        // have at least as many entries.
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetActive(false);
            ownItems[i].SetActive(false);

        }

        // 道具
        if(response.itemsPersonal != null)
        {
            // Entries fill slots from index 0 in order, so each slot list must be at least as long
            // as its entry list; each shown slot is renamed to the item ID and registered with
            // Tips under that name.
            for (int i = 0; i < response.itemsPersonal.Count; i++)
            {
                ownItems[i].SetActive(true);
                ItemInfo itemInfo = new ItemInfo();
                // The ItemInfo created above is replaced by the out argument; its Icon value
                // becomes the sprite name.
                Table.GetItemInfo(response.itemsPersonal[i].id, out itemInfo);
                ownItemSprites[i].spriteName = itemInfo.Icon.ToString();
                ownNumberLabels[i].text = "x"+response.itemsPersonal[i].cnt.ToString();
                ownItems[i].name = itemInfo.ID.ToString();
                Tips.GetInstance().Register(ownItems[i].name);
            }
        }

        // Group rewards fill the second set of slots the same way.
        if(response.itemsGuild != null)
        {

            for (int i = 0; i < response.itemsGuild.Count; i++)
            {
                items[i].SetActive(true);
                ItemInfo itemInfo = new ItemInfo();
                Table.GetItemInfo(response.itemsGuild[i].id, out itemInfo);
                itemSprites[i].spriteName = itemInfo.Icon.ToString();
                numberLabels[i].text = "x" + response.itemsGuild[i].cnt.ToString();
                items[i].name = itemInfo.ID.ToString();
                Tips.GetInstance().Register(items[i].name);
            }
        }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().groupFightSceneUI.audioEffectSource);
        Game.GetInstance().gameReflective.CMD = 20009;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        // Deactivates itself after the notice; the record panel's handler for 20009 then shows the
        // list again.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击进攻方目标
    /// </summary>
    public void TypeAttackTarget()
    {
        // The camera target is set now, and the record view is closed one frame later by the
        // coroutine.
        GroupFightScene.GetInstance().LookTargetPos(attackPos);
        StartCoroutine(GoToAttackPos());
    }

    private IEnumerator GoToAttackPos()
    {
        // Yielding a non-null value makes Unity wait one frame before the notice is sent.
        yield return 1;
        Game.GetInstance().gameReflective.CMD = 20008;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
    }
}
