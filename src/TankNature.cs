/*
 * Fills a stat panel from one NatureItem: base stats as plain numbers, ratio stats as percentages
 * with a coloured caption, damage bonus and reduction lists per army type, and a star row chosen
 * by the parity of the star count. UpdataSceneSolider does all the work; Start and Awake are
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class TankNature : MonoBehaviour
{
    public UILabel Health;
    public UILabel Fire;
    public UILabel Defeate;
    public UILabel CritRate;
    public UILabel CritHurt;
    public UILabel HurtUp;
    public UILabel HurtLose;
    public UILabel AttackDistance;
    public UILabel HurtRadius;
    public UILabel AttackOffset;
    public UILabel Mobility;
    public UILabel ArmFactory;
    public UILabel ArmyTypeLabel;
    public UILabel DamageAddDescLabel;
    public UILabel DamageDecreaseDescLabel;
    public GameObject evenOBJ;
    public GameObject oddOBJ;

    void Start()
    {

    }

    void Awake()
    {

    }

    public void UpdataSceneSolider(NatureItem item)
    {
        Health.text = item.HealthBasics.ToString();
        Fire.text = item.FireBasics.ToString();
        Defeate.text = item.DefeateBasics.ToString();
        // Ratios are stored as fractions and scaled by 100, so a crit rate of 0.25 shows as "25%"
        // after a caption inside an NGUI colour tag.
        CritRate.text = string.Format("[FFD900]{0}[-]{1}", GameLangrage.GetCharactor("84"), (item.CirtBasics * 100f).ToString() + "%"); // 暴击率.
        CritHurt.text = string.Format("[FFD900]{0}[-]{1}", GameLangrage.GetCharactor("86"), (item.CirtHurtBasics * 100f).ToString() + "%");
        HurtUp.text = string.Format("[FFD900]{0}[-]{1}", GameLangrage.GetCharactor("86"), (item.HurtUp * 100f).ToString() + "%");
        HurtLose.text = string.Format("[FFD900]{0}[-]{1}", GameLangrage.GetCharactor("87"), (item.HurtLose * 100f).ToString() + "%");
        AttackDistance.text = string.Format("[FFD900]{0}[-]{1}", GameLangrage.GetCharactor("88"), item.AttackDiatance.ToString());
        HurtRadius.text = string.Format("[FFD900]{0}[-]{1}", GameLangrage.GetCharactor("90"), item.HurtRadius.ToString());
        AttackOffset.text = string.Format("[FFD900]{0}[-]{1}", GameLangrage.GetCharactor("91"), item.AttackOffset.ToString());
        Mobility.text = string.Format("[FFD900]{0}[-]{1}", GameLangrage.GetCharactor("92"), item.Mobility.ToString());
        ArmFactory.text = item.Desc;

        // 兵种类型.
        ArmyTypeLabel.text = Common.GetArmyTypeName(item.ArmType);
        // 伤害加成兵种.
        List<NatureFoe> damageAddinList = Table.GetDamageAddinList(item.ArmType);
        // 伤害减免兵种
        List<NatureFoe> damageDecrease = Table.GetDamageDecreaseList(item.ArmType);

        // Both labels are cleared first because the loops append to them; entries are joined with
        // "、" only between items, so three entries get two separators and an empty list leaves the
        // label empty.
        DamageAddDescLabel.text = string.Empty;
        DamageDecreaseDescLabel.text = string.Empty;
        for (int i = 0; i < damageAddinList.Count; i++)
        {
            DamageAddDescLabel.text += string.Format(GameLangrage.GetCharactor("764"), Common.GetArmyTypeName(damageAddinList[i].armyType), "+", (damageAddinList[i].value * 100f).ToString() + "%");
            if (i < (damageAddinList.Count - 1))
            {
                DamageAddDescLabel.text += "、";
            }
        }
        for (int i = 0; i < damageDecrease.Count; i++)
        {
            DamageDecreaseDescLabel.text += string.Format(GameLangrage.GetCharactor("765"), Common.GetArmyTypeName(damageDecrease[i].armyType), "-", (damageDecrease[i].value * 100f).ToString() + "%");
            if (i < (damageDecrease.Count - 1))
            {
                DamageDecreaseDescLabel.text += "、";
            }
        }

        // All unit-specific visuals sit under the ArmyInfo child; if it is missing they are
        // skipped, while the labels above are still updated.
        Transform army = Common.GetChild(this.transform, "ArmyInfo", false);
        if (army != null)
        {
            // 获取战车资源结构.
            UnitRes tankRes = ResourceLoadManage.GetInstance().GetUnitRes(item.SolderID);

            UILabel armyName = Common.GetChild(army, "ArmyName", false).gameObject.GetComponent<UILabel>();
            if (armyName != null)
            {
                armyName.text = item.SoliderName;
            }
            UISprite armyBK = Common.GetChild(army, "BKSprite", false).gameObject.GetComponent<UISprite>();
		    // The background sprite name is the unit's icon ID turned into text.
		    armyBK.spriteName = tankRes.IconID.ToString();

			// An odd star count uses oddOBJ and an even one uses evenOBJ, with the other row
			// hidden; e.g. 3 stars show the odd row with children 0 to 2 on, 4 stars the even row
			// with children 0 to 3 on, and 0 stars an even row with every star off.
			if (item.StarWr % 2 == 1)            
			{
				oddOBJ.SetActive(true);
				evenOBJ.SetActive(false);
				// The first StarWr stars are switched on and the rest of the row is switched off.
				for (int i=0; i<item.StarWr; i++)
				{
					oddOBJ.transform.GetChild(i).gameObject.SetActive(true);
				}
				for (int i=item.StarWr; i<oddOBJ.transform.childCount; i++)
				{
					oddOBJ.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
			else
			{
				evenOBJ.SetActive(true);
				oddOBJ.SetActive(false);
				for (int i=0; i<item.StarWr; i++)
				{
					evenOBJ.transform.GetChild(i).gameObject.SetActive(true);
				}
				for (int i=item.StarWr; i<evenOBJ.transform.childCount; i++)
				{
					evenOBJ.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
        }
    }
}
