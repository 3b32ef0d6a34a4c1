using UnityEngine;

/// <summary>
/// One row in the friends list. It shows the send and claim buttons, enabled from the item's flags.
/// </summary>
public class FriendsItem : MonoBehaviour
{

#region Private Fields

    private bool                    isChange = false;
    private string                  friid;

#endregion

#region Public Fields
    public UISprite                 icon;
    public UILabel                  level;
    public UILabel                  name;
    public UILabel                  fight;
    public UIButton                 get;
    public UIButton                 send;

    public string friID
    {
        set
        {
            friid = value;
        }
        get
        {
            return friid;
        }
    }

    public bool ISChange
    {
        set
        {
            isChange = value;
        }
        get
        {
            return isChange;
        }
    }
#endregion

#region MonoBehaviour Methods
    void Start()
    {

    }

    void Update()
    {

    }
#endregion

#region Public Methods

    public void Resfresh(FriendsDateItem items)
    {
        friID               = items.id;
        icon.spriteName     = items.icon.ToString();
        level.text          = string.Empty;
        // The level is shown inside the name label, so the separate level label is cleared.
        name.text           = items.name + "    " + Common.GetLVString() + items.level.ToString();
        fight.text          = GameLangrage.GetCharactor("98") +": " + items.fireCont.ToString();
        // The buttons mirror the server flags, so a gift already sent or claimed cannot be
        // requested twice from this row.
        if (items.canGetOil)
        {
            get.isEnabled       = true;
        }
        else
        {
            get.isEnabled       = false;
        }
        if (items.canSendOil)
        {
            send.isEnabled      = true;
        }
        else
        {
            send.isEnabled      = false;
        }
    }

    public void SendOil()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 
        
        GameObject parent = transform.gameObject;
        string id = parent.GetComponent<FriendsItem>().friID;
        Common.ShowConnectUI(true, false);
        // The false flag with an id targets one friend. Friends.SendOilAll uses a null id with
        // true.
        GameServerNetProcess.GetInstance().SendGiveOilToFriendRequest(id, false);
    }

    public void GetOil()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 
        
        GameObject parent = transform.gameObject;
        string id = parent.GetComponent<FriendsItem>().friID;
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendGetOilFromFriendRequest(id, false);
    }
    public void ShowPersonInfor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        MainUI.GetInstance().mainScene.PlayerInfoType = 1;
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendShowPlayerRequest(friID);
    }	
#endregion
}
