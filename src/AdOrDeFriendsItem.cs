using UnityEngine;

/// <summary>
/// One row in the incoming-request list. The id it holds is set by Resfresh.
/// </summary>
public class AdOrDeFriendsItem : MonoBehaviour 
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

    void Start () 
    {
        
    }

    void Update () 
    {
    
    }

#endregion

#region Public Methods

    public void Resfresh(FriendsDateItem items)
    {
        friID                   = items.id;
        icon.spriteName         = items.icon.ToString();
        level.text              = string.Empty;
        // The level is folded into the name label, so the level label is cleared on purpose.
        name.text               = items.name + "   " + Common.GetLVString() + items.level.ToString();
        fight.text              =  GameLangrage.GetCharactor("98") + ": " + items.fireCont.ToString();
 
    }

    public void AggreAddFriends()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 

        // The cap is checked on the client before accepting. Refusing does not check it.
        if (FriendsData.GetInstance().myFriendsList.Count < 100)
        {
            GameObject parent = transform.gameObject;
            // This reads the same component it runs on, so it is equal to reading friID directly.
            string id = parent.GetComponent<AdOrDeFriendsItem>().friID;
            
            Common.ShowConnectUI(true, false);

            // The true flag accepts the request. RefuseAddFriends sends false for the same id.
            GameServerNetProcess.GetInstance().SendProcessFriendAddRequest(id, true);   
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("536"));
        }    
    } 
    
    public void RefuseAddFriends()
    {      
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 

        GameObject parent = transform.gameObject;
        string id = parent.GetComponent<AdOrDeFriendsItem>().friID;
        
        Common.ShowConnectUI(true, false);

        GameServerNetProcess.GetInstance().SendProcessFriendAddRequest(id, false);     
    }
    
    public void ShowPersonInfor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 
        // This sets the info-screen mode to 1 before the request, so the reply is shown in that
        // mode.
        MainUI.GetInstance().mainScene.PlayerInfoType = 1;    
        Common.ShowConnectUI(true, false);     
        GameServerNetProcess.GetInstance().SendShowPlayerRequest(friID); 
    }
    
#endregion
}
