using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Suggested-players panel. Rows are pooled the same way as in AdOrDeFriends.
/// </summary>
public class ApplyFriends : MonoBehaviour, ISystemInterfaceUI
{

#region Private Fields

    private const string APPLYFRIENDPATH = "Art/UI/Firends/AddFirend";
    private string                  systemName;
    /// <summary>
    /// This holds the game time of the last refresh press, and 0 means no cooldown is running. The
    /// change button turns back on more than 3 time units later.
    /// </summary>
    private long                    delateTime;
    private List<GameObject>        applyList = new List<GameObject>();

#endregion

#region Public Fields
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
    public GameObject               haveObj;
    public UIButton                 changeObj;
    public UIScrollView             scrollView;
    public UIGrid                   grid;
    public UIPanel                  panel;
#endregion

#region MonoBehaviour Methods
    void Start () 
    {
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
        Common.AdjustScreenAspect(transform);
    }

    void Awake()
    {
        systemName = GameLangrage.GetCharactor("492");
    }

    void Update () 
    {
        //计时
        if (delateTime > 0 && Game.GetInstance().time - delateTime > 3)
        {
            delateTime = 0;
            changeObj.isEnabled = true;
        }        
    }

#endregion

#region Public Methods

    public void ShowApplyFriends()
    {
        if (applyList.Count > 0)
        {
            ResetOBJ();
        }
        else
        {
            CreateObj();
        }
        Refresh();
    }

    public void CreateObj()
    {
        List<FriendsDateItem> list = FriendsData.GetInstance().GetApplyFriendsList();
        for (int i = 0; i < list.Count; i++)
        {
            CreateitemObj(list[i]);
        }     
    }

    /// <summary>
    /// This only grows the pool. Surplus rows stay hidden after Refresh.
    /// </summary>
    public void ResetOBJ()
    {                
        List<FriendsDateItem> posts = FriendsData.GetInstance().GetApplyFriendsList();
        
        if (posts.Count > applyList.Count)
        {
            for (int i = applyList.Count; i < posts.Count; i++)
            {
                CreateitemObj(posts[i]);
            }
        }

    }

    public void CreateitemObj(FriendsDateItem firenditem)
    {       
        GameObject copy = ResourceLoadManage.GetInstance().CloneResource(APPLYFRIENDPATH, Vector3.zero, Quaternion.identity) as GameObject;
        if (copy != null)
        {          
            copy.transform.parent = grid.transform;

            Common.ObjectReSet(copy);

            applyList.Add(copy);        
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < applyList.Count; i++)
        {
            GameObject oldobj = applyList[i].gameObject;       
            oldobj.SetActive(false);           
            oldobj.transform.parent = null;
        }

        List<FriendsDateItem> list = FriendsData.GetInstance().GetApplyFriendsList();
        // No null check is made on the component, so every cloned prefab must carry
        // ApplyFriendItem.
        for (int i = 0; i < list.Count; i++)
        {
            ApplyFriendItem box = applyList[i].GetComponent<ApplyFriendItem>();
            applyList[i].name = list[i].id;
            box.Resfresh(list[i]);
            box.gameObject.transform.parent = grid.transform;
            box.gameObject.SetActive(true);
        }

        grid.Reposition();
        scrollView.ResetPosition(true);

        // Unlike AdOrDeFriends, the fill range here uses the data count rather than the pool size.
        Common.SetPanelFillRange(panel, grid, 1, list.Count, false); 
    }

    public void SendAllRequestFriends()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 

        // The cap is checked once, not per request. With 98 friends and 5 suggestions, all 5
        // requests are still sent.
        if (FriendsData.GetInstance().myFriendsList.Count < 100)
        {
            List<FriendsDateItem> list = FriendsData.GetInstance().GetApplyFriendsList();            
            for (int i = 0; i < list.Count; i++)
            {
                // The connect overlay is shown once per request sent in the loop.
                Common.ShowConnectUI(true, false);
                GameServerNetProcess.GetInstance().SendAddFriendRequest(list[i].id);
            }    
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("536"));
        }
    }

    public void ResetRcommandFriends()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 

        // The local list is cleared first, so an empty list makes Friends.SendRecommdFriends fetch
        // again instead of reusing stale data.
        FriendsData.GetInstance().recommendFriendsList.Clear();
        Common.ShowConnectUI(true, false);           
        GameServerNetProcess.GetInstance().SendRecommendFriendListRequest(Game.GetInstance().Pid);
        delateTime = Game.GetInstance().time;
        // The button stays disabled until Update sees that the cooldown has passed.
        changeObj.isEnabled = false;
    }

    public void CheckRedPoint(bool show)
    {
        haveObj.SetActive(show);
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            case 303:
            case 304:

                ShowApplyFriends();
                break;
            // Commands 308 and 10009 are ignored while this panel is hidden. Commands 303 and 304
            // always rebuild it.
            case 308:
                if (gameObject.activeSelf == true)
                {
                    ShowApplyFriends();
                }
                 
                break;
            case 10009:
                if (gameObject.activeSelf == true)
                {
                    bool show = ((FriendsDataReflctive)para).ShowRedPoint;
                    CheckRedPoint(show);
                }
                break;
        }
    }

#endregion
}
