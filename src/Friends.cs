using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Friends screen controller. It switches between the friends, suggested and request tabs and shows
/// the oil-gift counters. The friend cap is fixed at 100.
/// </summary>
public class Friends : MonoBehaviour, ISystemInterfaceUI
{

#region Private Fields

    private const string FRIENDSPATH = "Art/UI/Firends/FirendItem";
    /// <summary>
    /// Each pooled row's GameObject name is set to the friend id, and ReMoveItem and
    /// RefreshFriendOil find rows by that name.
    /// </summary>
    private List<GameObject>        friendsList;
    private bool                    openAchor = false;
    private Vector3                 initLocalPostion;
    private string                  systemName;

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
    public UILabel                  friendslabel;
    public UILabel                  canGetOil;

    public UIInput                  inputLabel;
    
    public UITexture                uiTexture;

    public GameObject               friendsOBj;
    public GameObject               applyObj;
    public GameObject               aOrDObj;
    public GameObject               hongdianObj;
    public GameObject               haveObj;

    public UIToggle                 myFriends;
    public UIToggle                 recommFriends;
    public UIToggle                 AppFriend;
    public UIButton                 SendOilAllBtn;

    public UIScrollView             friSCROLL;
    public UIGrid                   friendsGrid;
    public UIPanel                  panel;
#endregion


#region MonoBehaviour Methods
    void Start()
    {
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
        Common.AdjustScreenAspect(transform); 
        SetBKTextureAspect();
        initLocalPostion = panel.gameObject.transform.localPosition;
    }

    void Awake()
    {
        systemName = GameLangrage.GetCharactor("491");
        friendsList = new List<GameObject>();
    }

#endregion


#region Private Methods

    private void SetBKTextureAspect()
    {
        float screenAspect = Common.GetScreenAspect();

        // Both branches set the same size. Dividing a pixel size by Screen.height and then
        // multiplying by it again leaves 720 and 1280, so only the aspect value changes the
        // height. For example, with an aspect of 1.2 the height is 600 and the width is 1280.
        if ((float)Screen.width / Screen.height < 1.5f)
        {
            uiTexture.height = Mathf.CeilToInt((720f / Screen.height * Screen.height) / screenAspect );
            uiTexture.width = Mathf.CeilToInt((1280f / Screen.width * Screen.width));
        }
        else
        {
            uiTexture.height = Mathf.CeilToInt((720f / Screen.height * Screen.height) / screenAspect);
            uiTexture.width = Mathf.CeilToInt((1280f / Screen.width * Screen.width));

        }

    }

#endregion

#region Public Methods

    public void SendAddFriend()
    {
         AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 

        // Checks are done in order: the cap, already requested, already a friend, empty input,
        // then the player's own id. Each failure shows its own message.
        if (FriendsData.GetInstance().myFriendsList.Count < 100)
        {
            string n = inputLabel.value;
            // All spaces are removed, so an input of only spaces counts as empty.
            string input_friID = n.Replace(" ",string.Empty);
            if (!FriendsData.GetInstance().CheckApplyFriends(input_friID))
            {
                if (!FriendsData.GetInstance().CheckMyFriend(input_friID))
                {
                    if (input_friID != null)
                    {
                        if (!input_friID.Equals(string.Empty))
                        {
                            if (!input_friID.Equals(Game.GetInstance().Pid))
                            {
                                Common.ShowConnectUI(true, false);
                                GameServerNetProcess.GetInstance().SendAddFriendRequest(input_friID);
                            }
                            else
                            {
                                Message.ShowMessage(GameLangrage.GetCharactor("602"));
                            }
                        }
                        else
                        {
                            //需要输入ID
                            Message.ShowMessage(GameLangrage.GetCharactor("539"));
                        }
                    }
                    else
                    {
                        Message.ShowMessage(GameLangrage.GetCharactor("539"));
                    }
                }
                else
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("550"));
                }
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("601"));
            }     
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("536"));
        }

        // The input is cleared whether or not a request was sent.
        inputLabel.value = string.Empty;
    }

    public void ShowFriends()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 

        if (FriendsData.GetInstance().myFriendsList != null)
        {
            friendslabel.text = GameLangrage.GetCharactor("534") + ":" + FriendsData.GetInstance().myFriendsList.Count.ToString() + " / " + 100.ToString();
        }
        else
        {
            friendslabel.text = GameLangrage.GetCharactor("534") + "： 0 / " + 100.ToString();
        }

        //领取
        int canGet   = FriendsData.GetInstance().GetOilTimes();
        int maxOil   = FriendsData.GetInstance().MaxOilTimes - FriendsData.GetInstance().OilTimes;
        //完成领取最大数量
        if (canGet >= maxOil)
        {
            canGet = maxOil;
        }
        if (canGet >= FriendsData.GetInstance().MaxOilTimes)
        {
            canGetOil.text              = (6 * FriendsData.GetInstance().MaxOilTimes).ToString();
        }
        else
        {
            canGetOil.text              = (6 * canGet).ToString();
        }
        //红点
        if (FriendsData.GetInstance().aOrdFriendsList.Count > 0)
        {
            haveObj.SetActive(true);
        }
        else
        {
            haveObj.SetActive(false);
        }
        friendsOBj.SetActive(true);
        applyObj.SetActive(false);
        aOrDObj.SetActive(false);
        if (friendsList.Count <= 0)
        {
            CreateObjList();
        }
        else
        {
            ResetObj();
        }

        //全部赠送按钮
        bool enable = FriendsData.GetInstance().CheckSendOlilAll();
        SendOilAllBtn.isEnabled = enable;

        Refresh();
    }

    public void ShowApplyFriends()
    {
        friendsOBj.SetActive(false);
        applyObj.SetActive(true);
        aOrDObj.SetActive(false);

        ApplyFriends application = applyObj.GetComponent<ApplyFriends>();
        application.ShowApplyFriends();

    }

    public void ShowAODFirends()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 
        
        friendsOBj.SetActive(false);
        applyObj.SetActive(false);
        aOrDObj.SetActive(true);

        AdOrDeFriends application = aOrDObj.GetComponent<AdOrDeFriends>();
        application.ShowAOrDeFriends();
    }

    public void SendRecommdFriends()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 

        if (FriendsData.GetInstance().recommendFriendsList.Count <= 0)
        {
            Common.ShowConnectUI(true, false);          
            GameServerNetProcess.GetInstance().SendRecommendFriendListRequest(Game.GetInstance().Pid);
        }
        else
        {
            ShowApplyFriends();
        }   
    }

    public void SendAddFriends()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 

        // This checks the request list, so requests are fetched when none are cached.
        if (FriendsData.GetInstance().aOrdFriendsList.Count <= 0)
        {
            Common.ShowConnectUI(true, false);    
            GameServerNetProcess.GetInstance().SendFriendAddListRequest(Game.GetInstance().Pid);
        }
        else
        {
            ShowAODFirends();
        }
    }

    public void CreateObjList()
    {
        List<FriendsDateItem> list = FriendsData.GetInstance().GetFriendsList();
        for (int i = 0; i < list.Count; i++)
        {
            CreateitemObj(list[i]);
        }     
    }

    public void ResetObj()
    {
        List<FriendsDateItem> list = FriendsData.GetInstance().GetFriendsList();
        if (friendsList.Count < list.Count)
        {
            // Rows are only appended. Removal is done by ReMoveItem, which destroys them.
            for (int i = friendsList.Count; i < list.Count; i++)
            {
                CreateitemObj(list[i]);
            }
        }
    }

    private bool DestoryfriItem(GameObject Obj)
    {
        if (Obj == null)
        {
            return true;
        }
        return false;
    }

    public void CreateitemObj(FriendsDateItem itemFriend)
    {
        GameObject copy = ResourceLoadManage.GetInstance().CloneResource(FRIENDSPATH, Vector3.zero, Quaternion.identity) as GameObject;
        if (copy != null)
        {
            copy.transform.parent = friendsGrid.transform;
            copy.name = itemFriend.id;
            friendsList.Add(copy);
            Common.ObjectReSet(copy);
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < friendsList.Count; i++)
        {
            GameObject oldobj = friendsList[i].gameObject;
            oldobj.SetActive(false);
            oldobj.transform.parent = null;
        }
        List<FriendsDateItem> list = FriendsData.GetInstance().GetFriendsList();
        
        // Rows are bound after sorting, so row order and names follow the sorted order.
        Sort.SortFriends(list);
        
        for (int i = 0; i < list.Count; i++)
        {
            // This assumes the pool has at least list.Count rows, which ShowFriends ensures before
            // calling Refresh.
            FriendsItem box = friendsList[i].GetComponent<FriendsItem>();
            friendsList[i].name = list[i].id;
            box.Resfresh(list[i]);
            box.gameObject.transform.parent = friendsGrid.transform;
            box.gameObject.SetActive(true);
        }

        Common.SetPanelFillRange(panel, friendsGrid, 1, list.Count, false);  

        friendsGrid.Reposition();
        friSCROLL.ResetPosition(true);


    }

    public void ReMoveItem(string id)
    { 
        if (FriendsData.GetInstance().myFriendsList != null)
        {
            friendslabel.text = GameLangrage.GetCharactor("534") + ":" + FriendsData.GetInstance().myFriendsList.Count.ToString() + " / " + 100.ToString();
        }
        else
        {
            friendslabel.text = GameLangrage.GetCharactor("534") + "： 0 / " + 100.ToString();
        }
       
        if (id != null)
        {
            // Each pass removes the first row with a matching name. This removes any duplicates of
            // the id, and the extra passes do nothing.
            for (int i = 0; i < friendsList.Count; i++)
            {
                int index = friendsList.FindIndex(x => x.name.Equals(id));
                if (index >= 0)
                {
                    Destroy(friendsList[index]);
                    friendsList.RemoveAt(index);
                }
            }
            friendsGrid.Reposition();
            // repositionNow makes NGUI lay the grid out again on the next update, after Destroy
            // has actually removed the row.
            friendsGrid.repositionNow = true;
            friSCROLL.ResetPosition(true);

            Common.SetPanelFillRange(panel, friendsGrid, 1, friendsList.Count, false); 
          
        }
    }

    public void GetOilAll()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 
        
        if (FriendsData.GetInstance().OilTimes < FriendsData.GetInstance().MaxOilTimes)
        {
            AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 
            
            int oilTime = FriendsData.GetInstance().GetOilTimes();
            // A bulk claim is sent only when some gift is claimable.
            if (oilTime > 0)
            {
                Common.ShowConnectUI(true, false);
                // A null id with the flag set to true makes this an all-friends request. The
                // per-row version sends an id with false.
                GameServerNetProcess.GetInstance().SendGetOilFromFriendRequest(null, true); 
            }
            else
            {
                Message.ShowMessage(GameLangrage.GetCharactor("528"));
            }
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("528"));
        }
    }

    public void SendOilAll()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource); 

        if (FriendsData.GetInstance().myFriendsList.Count > 0)
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendGiveOilToFriendRequest(null, true);
        }
    }

    public void OpenAchor()
    {
        gameObject.SetActive(true);
        friendsGrid.Reposition();
        friSCROLL.ResetPosition(true);
        myFriends.value = true;
    }

    public void ShowRedPoint(bool show)
    {
        haveObj.SetActive(show);
    }

    public void RefreshFriendOil(string id)
    {
        FriendsDateItem item = FriendsData.GetInstance().GetFriendsDateItem(id);
        for (int i = 0; i < friendsList.Count; i++)
        {
            // This updates only the first row whose name matches the friend id.
            if (friendsList[i].name != null && friendsList[i].name.Equals(id))
            {
                FriendsItem friendsItem = friendsList[i].GetComponent<FriendsItem>();
                friendsItem.Resfresh(item);
                break;
            }
        }
    }
    
    public void RefreshGetOil()
    {  
        // This uses the same clamp and the same 6-per-claim display as ShowFriends.
        int count = FriendsData.GetInstance().GetOilTimes();

        int maxOil = FriendsData.GetInstance().MaxOilTimes - FriendsData.GetInstance().OilTimes;
        if (count >= maxOil)
        {
            count = maxOil;
        }
        if (count >= FriendsData.GetInstance().MaxOilTimes)
        {
            canGetOil.text = (6 * FriendsData.GetInstance().MaxOilTimes).ToString();
        }
        else
        {
            canGetOil.text = (6 * count).ToString();
        }
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            case 301:
                // Command 301 with GetAll set is a bulk claim and redraws the whole screen.
                // Otherwise only one row and the counter are updated.
                if ((para as FriendsDataReflctive).GetAll == true)
                {
                    ShowFriends();
                }
                else
                {
                    string id = (para as FriendsDataReflctive).FriendId;
                    RefreshFriendOil(id);
                    RefreshGetOil();
                }
                break;
            case 307:
            case 310:
                ShowFriends();
                break;
            case 303:
                ShowApplyFriends();
                break;
            // These refresh only while the friends tab is the one showing.
            case 306:
            case 308:
            case 311:
                if (friendsOBj.activeSelf == true)
                {
                    ShowFriends();
                }              
                break;
            case 302:
                {
                    bool sendAll = (para as FriendsDataReflctive).SendAll;
                    if (sendAll)
                    {
                        ShowFriends();
                    }
                    else
                    {
                        RefreshFriendOil((para as FriendsDataReflctive).FriendId);
                    }
                }
                break;          
            case 10009:
                {
                    bool show = (para as FriendsDataReflctive).ShowRedPoint;
                    ShowRedPoint(show);
                }
                break;

        }
    }

#endregion
}
