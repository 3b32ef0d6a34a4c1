using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Panel for incoming friend requests. Rows are pooled clones of one prefab and are reused across
/// refreshes, never destroyed here.
/// </summary>
public class AdOrDeFriends : MonoBehaviour, ISystemInterfaceUI
{
#region Private Fields

    private const string ADORDEFRIENDPATH = "Art/UI/Firends/FirendAppDe";
    private string                  systemName;
    private List<GameObject>        aODList = new List<GameObject>();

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
    public UIScrollView             scrollView;
    public UIGrid                   grid;
    public UIPanel                  panel;
#endregion

#region Private Fields
    private Vector3                 intiLocation;
#endregion

#region MonoBehaviour Methods

    void Start () 
    {
        // Registration happens in Start, so protocol notices sent before this object's first frame
        // are not received.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
        Common.AdjustScreenAspect(transform);    
        // The panel position is captured once, after the aspect adjustment has already moved the
        // transform.
        intiLocation = panel.gameObject.transform.localPosition;   
    }

    void Awake()
    {
        systemName = GameLangrage.GetCharactor("493");
    }

#endregion

#region Public Methods

    /// <summary>
    /// A non-empty pool only grows to match the list and is never rebuilt. Refresh then rebinds
    /// every row to the current data.
    /// </summary>
    public void ShowAOrDeFriends()
    {
        if( aODList.Count > 0 )
        {
            ResetOBJ(aODList);
        }
        else
        {
            CreateObj();
        }
        Refresh();
    }

    public void CreateObj()
    {
        List<FriendsDateItem> list = FriendsData.GetInstance().GetAODFriendsList();
        for (int i = 0; i < list.Count; i++)
        {
            CreateitemObj(list[i]);
        }
    }

    /// <summary>
    /// This only adds rows. If the list shrinks, the extra pooled rows stay detached and hidden
    /// after Refresh. For example, 5 rows and 3 requests leaves 2 rows hidden.
    /// </summary>
    public void ResetOBJ(List<GameObject> gameObjList)
    {
        List<FriendsDateItem> list = FriendsData.GetInstance().GetAODFriendsList();

        if (list.Count > aODList.Count)
        {
            for (int i = aODList.Count; i < list.Count; i++)
            {
                CreateitemObj(list[i]);
            }
        }

    }

    /// <summary>
    /// The item argument is not used. Binding happens later in Refresh by index.
    /// </summary>
    public void CreateitemObj(FriendsDateItem firenditem)
    {
        GameObject copy = ResourceLoadManage.GetInstance().CloneResource(ADORDEFRIENDPATH, Vector3.zero, Quaternion.identity) as GameObject;
        if (copy != null)
        {
            copy.transform.parent = grid.transform;

            Common.ObjectReSet(copy);

            aODList.Add(copy);
        }
    }

    public void Refresh()
    {
        // Every row is detached first, so rows beyond the list length stay out of the grid and
        // Reposition ignores them.
        for (int i = 0; i < aODList.Count; i++)
        {
            GameObject oldobj = aODList[i].gameObject;
            oldobj.transform.parent = null;
            oldobj.SetActive(false);
        }

        List<FriendsDateItem> list = FriendsData.GetInstance().GetAODFriendsList();
        // This assumes the pool holds at least list.Count rows. That holds because
        // ShowAOrDeFriends always grows the pool before Refresh.
        for (int i = 0; i < list.Count; i++)
        {
            AdOrDeFriendsItem box = aODList[i].GetComponent<AdOrDeFriendsItem>();
            if (box != null)
            {
                box.Resfresh(list[i]);
                box.gameObject.name = list[i].id;
                box.gameObject.transform.parent = grid.transform;
                box.gameObject.SetActive(true);
            }
        }

        grid.Reposition();
        scrollView.ResetPosition(true);

        // The fill range is sized from the pool count, which can be larger than the number of
        // visible requests.
        Common.SetPanelFillRange(panel, grid, 1, aODList.Count, false);     
    }

    public void ShowRedPoibt(bool show)
    {
        haveObj.SetActive(show);
    }

    public void AgreeAll()
    {
        int total = FriendsData.GetInstance().GetAODFriendsList().Count;
        int firendcout = FriendsData.GetInstance().GetFriendsList().Count;

        // Accepting all has to fit the 100-friend cap. For example, with 95 friends, 6 pending
        // requests are rejected but 5 are accepted.
        if (total > 100 - firendcout)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("536"));
            return;
        }
        if (total > 0)
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendProcessAllFriendAddRequest();
        } 
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            // Commands 306, 309 and 312 all rebuild the request list. Command 10009 only toggles
            // the red-dot marker.
            case 306:
            case 309:
                ShowAOrDeFriends();
                break;
            case 10009:
                {
                    bool show = ((FriendsDataReflctive)para).ShowRedPoint;
                    ShowRedPoibt(show);
                }
                break;
            case 312:
                ShowAOrDeFriends();
                break;
        }
    }

#endregion
}
