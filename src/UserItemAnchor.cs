/*
 * Lists items the player received and, when a tank came with them, shows that tank when the panel
 * closes. ShowItem replaces the grid's rows with one cloned prefab per item and raises tankItem
 * from the unit's id. CloseUserGetAnchor either hides the panel or builds the army model from
 * Depot's unitItem and passes it to RecvArmy. Both close paths set the depot unit's id back to
 * "0".
 */
using UnityEngine;
using System.Collections.Generic;

public class UserItemAnchor : MonoBehaviour {

    const string USEITEMPATH = "Art/UI/Depot/UserItem";

    public GameObject tempObejet;

    public UIGrid grid;

  

    public GameObject UserGetAnthor;

    /// <summary>
    /// Set by the constructor, so GetInstance returns the most recently constructed component, or
    /// null before any.
    /// </summary>
    private static UserItemAnchor userItemAnchor;
    public bool tankItem = false;

    public bool Tankitem
    {
        set
        {
            tankItem = value;
        }
        get
        {
            return tankItem;
        }
    }


    private UserItemAnchor()
    {
        userItemAnchor = this;
    }
	void Awake () 
    {
       
        
	}

    public static UserItemAnchor GetInstance()
    {
        return userItemAnchor;
    }

    void Start () 
    {
      
	}

    public void ShowItem(List<CommonItem> tempItem, Unit unittemp)
    {
        if (grid.transform.childCount > 0)
        {
            for (int i = 0; i < grid.gameObject.transform.childCount; i++)
            {
                // Old rows are released through ResourceLoadManage with the same path they were
                // cloned from.
                ResourceLoadManage.GetInstance().DestoryObject(grid.gameObject.transform.GetChild(i).gameObject, USEITEMPATH);
            }
        }
        for (int i = 0; i < tempItem.Count; i++)
        {
            GameObject gameOBj = ResourceLoadManage.GetInstance().CloneResource(USEITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
            gameOBj.transform.parent = grid.gameObject.transform;
            gameOBj.transform.localScale = Vector3.one;
            gameOBj.transform.localPosition = Vector3.zero;
            // Rows are named "rese" followed by the item id.
            gameOBj.name = "rese" + tempItem[i].id;
            gameOBj.GetComponent<UserGetItem>().ItemRefresh(tempItem[i].count, tempItem[i].icon, tempItem[i].name);
        }
        // The grid is moved to tempObejet's local position before Reposition lays out the new
        // rows.
        grid.gameObject.transform.localPosition = tempObejet.transform.localPosition;
        grid.Reposition();

        // Any non-null unit id other than the consumed marker "0" marks that a tank was received.
        // Only this line sets tankItem, and the close path below clears it once the tank is shown.
        if (unittemp.id != null && unittemp.id != "0")
        {
            tankItem = true;
        }
    }

    public void CloseUserGetAnchor()
    {
        AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
        if (!tankItem)
        {
            UserGetAnthor.SetActive(false);
        }
        else
        {
            Unit unit = Depot.GetInstance().unitItem;
            // The unit's tid selects both its resource entry and its NatureItem, whose Type and
            // ArmType are passed to ShowArmy.
            UnitRes unittemp = ResourceLoadManage.GetInstance().GetUnitRes(unit.tid);

            NatureItem natureItem = new NatureItem();

            Table.GetNatureTableInfo(unit.tid, out natureItem);

            GameObject army = MainUI.GetInstance().mainScene.ShowArmy(unittemp.PrefabName, natureItem.Type,natureItem.ArmType);
            // The camera object is found by the name "UICamera" each time the panel closes.
            RecvArmy.GetInstance().ShowRecvArmy(GameObject.Find("UICamera"), unit.name, unittemp.IconID.ToString(), army);
            tankItem = false;

        }
        Depot.GetInstance().unitItem.id = "0";
    }


}
