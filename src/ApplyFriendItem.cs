using UnityEngine;

/// <summary>
/// One row in the suggested-players list. The button sends a friend request to the row's id.
/// </summary>
public class ApplyFriendItem : MonoBehaviour 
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

#region Public Methods

    public void Resfresh(FriendsDateItem items)
    {
        friID                   = items.id;
        icon.spriteName         = items.icon.ToString();
        level.text              = string.Empty;
        // The level is shown inside the name label, so the separate level label is cleared.
        name.text               = items.name + "   " + Common.GetLVString() + items.level.ToString();
        fight.text              = GameLangrage.GetCharactor("98") + ": " + items.fireCont.ToString();
     
    }

    public void SendAddFriend()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 

        // Requests are blocked on the client once the player has 100 friends.
        if (FriendsData.GetInstance().myFriendsList.Count < 100)
        {
            GameObject parent = transform.gameObject;
            string id = parent.GetComponent<ApplyFriendItem>().friID;
            
            Common.ShowConnectUI(true, false);

            GameServerNetProcess.GetInstance().SendAddFriendRequest(id);  
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("536"));
        }      
    }

    public void ShowPersonInfor()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 
        // This sets the info-screen mode to 1 before asking the server for the player.
        MainUI.GetInstance().mainScene.PlayerInfoType = 1;    

        Common.ShowConnectUI(true, false); 
        GameServerNetProcess.GetInstance().SendShowPlayerRequest(friID);       
    }
#endregion
}
