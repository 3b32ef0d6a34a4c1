/*
 * Displays another player's lineup. ShowOtherPlayerLineupInfo hides every slot's army item, fills
 * one item per occupied entry, adds each unit's power to the fight total, and selects the first
 * filled slot. Clicking an item calls SelectArmy, which finds the unit whose tid matches the
 * item's name and shows its name, hp, attack and defence. Start sets the localized system name and
 * sizes and tints the background texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherLineUp : MonoBehaviour, ISystemInterfaceUI
{
    private string systemName;
    public List<Transform> armySlotList;
    public UILabel armyName;
    public UILabel hpValue;
    public UILabel attackValue;
    public UILabel defenseValue;
    public GameObject armyInfo;
    public UITexture bkTexture;
    public UILabel fightPower;
    static public string ARMYRESPATH = "Art/UI/Army/Armyinfo2";

    private Transform selectArmyObj;

    private List<CSProtoData.TeamPlaceInfo> otherPlayerLineup;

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

    void Start()
    {
        SystemName = GameLangrage.GetCharactor("147");
        Common.AdjustScreenAspect(this.transform);
        bkTexture.mainTexture = MainScene.RT;
        SetBKTextureAspect();
        Common.AdjustTextureColor(bkTexture, 0.7f);
    }


    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();
        // Screen.height cancels out, so the height is 720 / aspect rounded up: an aspect of 1.5
        // gives 480. The width works out to 1280.
        bkTexture.height = Mathf.CeilToInt((float)720 / Screen.height * Screen.height / aspect);
        bkTexture.width = Mathf.CeilToInt((float)1280 / Screen.width * Screen.width);
    }

    public void ShowOtherPlayerLineupInfo(List<CSProtoData.TeamPlaceInfo> armyList)
    {
        // Clearing also resets selectArmyObj to null, so the first occupied entry found below
        // becomes the default selection.
        ClearArmySolts();
        otherPlayerLineup = armyList;
        int fight = 0;
        // Entry i of armyList pairs with armySlotList[i], whose child at index 1 is the army item,
        // so armySlotList needs at least as many slots as armyList has entries.
        for (int i = 0; i < armyList.Count; i++)
        {
            if (armyList[i].unitInfo != null)
            {
                GameObject armyItem = armySlotList[i].GetChild(1).gameObject;
                // Naming the item after the unit tid lets SelectArmy match a click back to its
                // data; if two units share a tid, the first one matches.
                armyItem.name = armyList[i].unitInfo.tid.ToString();
                armyItem.GetComponent<UIToggle>().startsActive = true;
                UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(armyList[i].unitInfo.tid);
                Common.SetArmyItem(unitRes.IconID.ToString(), armyList[i].unitInfo.name, armyList[i].unitInfo.level, armyList[i].unitInfo.star, armyItem.transform, armyList[i].unitInfo.nation, armyList[i].unitInfo.claz);
                // Every filled item routes its click to SelectArmy, which replaces the current
                // selection.
                UIEventListener.Get(armyItem).onClick = SelectArmy;
                fight += armyList[i].unitInfo.power;
                if (selectArmyObj == null)
                {
                    selectArmyObj = armyItem.transform;
                }
                armyItem.SetActive(true);
            }
        }
        fightPower.text = fight.ToString();
        SelectArmy(selectArmyObj.gameObject);
    }

    public void SelectArmy(GameObject army)
    {
        selectArmyObj = army.transform;
        // Linear scan over the stored lineup that stops at the first unit whose tid string equals
        // the clicked item's name.
        for (int i = 0; i < otherPlayerLineup.Count; i++)
        {
            if (otherPlayerLineup[i].unitInfo != null)
            {
                if (selectArmyObj.name.Equals(otherPlayerLineup[i].unitInfo.tid.ToString()))
                {
                    ShowArmyInfo(otherPlayerLineup[i].unitInfo.name, otherPlayerLineup[i].unitInfo.hp, otherPlayerLineup[i].unitInfo.att, otherPlayerLineup[i].unitInfo.defence);
                    break;
                }
            }
        }
    }

    private void ShowArmyInfo(string name, int hp, int attack, int defense)
    {
        armyName.text = name;
        hpValue.text = hp.ToString();
        attackValue.text = attack.ToString();
        defenseValue.text = defense.ToString();
    }

    private void ClearArmySolts()
    {
        for (int i = 0; i < armySlotList.Count; i++)
        {
            armySlotList[i].GetChild(1).gameObject.SetActive(false);
        }
        selectArmyObj = null;
    }

    void Update()
    {

    }
}
