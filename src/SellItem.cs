/*
 * One cell of a sell list: Refresh fills its count, sets its icon from the item found by server ID
 * and can start it toggled on, and selecting sends "UpdateSellItem" with the server ID to the
 * SellAnthor object.
 */
using UnityEngine;

public class SellItem : MonoBehaviour {

    public UILabel itemCount;

    public UISprite itemIcon;

    GameObject sellAnthor;

    int itemID;

    public GameObject SellAnthor 
    {
        set
        {
            sellAnthor = value;
        }
    }

    public int ItemID
    {
        set
        {
            itemID = value;
        }
    }


    string SerID;

    public string ServerID
    {
        get
        {
            return SerID;
        }
        set
        {
            SerID = value;
        }
    }

    bool canUpdate;

    public bool CanUpdate
    {
        get
        {
            return canUpdate;
        }
        set
        {
            canUpdate = value;
        }
    }

    long pressTime;

	// Use this for initialization
	void Start () 
    {
        
	}

    public void Refresh(string name, string count, int itemID,string ServerId,bool startSel=false)
    {

        // "3" shows as "x3".
        itemCount.text = "x" + count.ToString();
        CanUpdate = startSel;
        ItemID = itemID;
        ServerID = ServerId;
        itemIcon.spriteName = ItemData.GetInstance().GetItem(ServerId).itemInfo.Icon.ToString();

        if (startSel)
        {
            // Only ever sets startsActive to true; a false startSel leaves it as it was.
            gameObject.GetComponent<UIToggle>().startsActive = true;
        }
    }

    public void SelectItem()
    {
        if (sellAnthor != null)
        {
            // Nothing is sent until SellAnthor is set, and DontRequireReceiver keeps a missing
            // handler from raising an error.
            sellAnthor.SendMessage("UpdateSellItem", SerID, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OnReleaseItemTime()
    {
        Collider collis = gameObject.GetComponent<Collider>();
        // The ID sent becomes the collider object's name, not the one Refresh stored.
        SerID = collis.name;
        SelectItem();
    }
}
