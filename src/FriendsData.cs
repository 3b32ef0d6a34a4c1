/*
 * Keeps the client's friend state in one lazily created instance: a list of current friends, a
 * list of recommended players, a list of incoming requests waiting for approval, and the oil claim
 * counters. Each Set…Response or Set…Notify handler deserializes its protobuf message from the
 * stream. On success it rewrites those lists, and most handlers then set fields on the shared
 * FriendsDataReflctive object and pass it to ProtocolMessage.Notice tagged with the handler's cmd.
 * On failure the info code is turned into error text and shown in a close-only message box.
 * Handlers that change the pending list finish with CheckRedPoint, which sends a second notice.
 */
using System;
using System.Collections.Generic;


using UnityEngine;
using CSProtoData;
using System.IO;
using ProtoBuf;
using LitJson;

public class FriendsData
{
    public const int TopFriendNumber = 100;
    public const int CanGetOilOnce = 6;     //单次最多可以领取的数量

    private int oilTimes;  //领取精力的次数
    private int maxOilTimes;    //领取精力的最大次数
    /// <summary>
    /// Created on the first GetInstance call; the private constructor keeps any other code from
    /// making a second copy.
    /// </summary>
    private static FriendsData friendsData;
    /// <summary>
    /// Current friends, filled by AddFriendList with type 1; the oil flags on these items drive the
    /// get and give handlers.
    /// </summary>
    public List<FriendsDateItem> myFriendsList;
    /// <summary>
    /// Recommended players, filled with type 2. InProcessListAndRemove, RemoveFromApplyList and
    /// GetApplyFriendsList all work on this list.
    /// </summary>
    public List<FriendsDateItem> recommendFriendsList;
    /// <summary>
    /// Incoming friend requests waiting to be accepted or rejected, filled with type 3; a non-empty
    /// list turns the red point on.
    /// </summary>
    public List<FriendsDateItem> aOrdFriendsList;

    /// <summary>
    /// One payload object reused for every notice, so fields such as FriendId, GetAll or SendAll
    /// keep the values from an earlier handler unless the current one overwrites them.
    /// </summary>
    public FriendsDataReflctive friendDataReflctive;

    #region getter and setter
    public int MaxOilTimes
    {
        set { maxOilTimes = value; }
        get { return maxOilTimes; }
    }
    public int OilTimes
    {
        set
        {
            oilTimes = value;
        }
        get
        {
            return oilTimes;
        }
    }
    #endregion

    /// <summary>
    /// Lazy creation with no locking; the first call builds the lists, and later calls return the
    /// same object.
    /// </summary>
    public static FriendsData GetInstance()
    {
        if (friendsData == null)
        {
            friendsData = new FriendsData();
        }
        return friendsData;
    }

    /// <summary>
    /// All three lists and the payload are created here, so handlers can call Count, Clear and Add
    /// without null checks.
    /// </summary>
    private FriendsData()
    {
        myFriendsList = new List<FriendsDateItem>();
        aOrdFriendsList = new List<FriendsDateItem>();
        recommendFriendsList = new List<FriendsDateItem>();
        friendDataReflctive = new FriendsDataReflctive();
    }

    /// <summary>
    ///配置我的好友信息内容
    /// </summary>
    public void SetFriendsData(int cmd, MemoryStream stream)
    {
        FriendListResponse friendListRase = Serializer.Deserialize<FriendListResponse>(stream);

        // The whole response is logged as JSON before the success flag is looked at, so failed
        // responses are logged too.
        string json = JsonMapper.ToJson(friendListRase);
        Debug.Log(json);
        if (friendListRase.success)
        {
            // The max claim count is taken from the response even when the friends field is null.
            this.MaxOilTimes = friendListRase.maxOilTimes;
            if (friendListRase.friends != null)
            {
                if (myFriendsList.Count > 0)
                {
                    myFriendsList.Clear();
                }

                for (int i = 0; i < friendListRase.friends.Count; i++)
                {

                    // The list was emptied just above, so entries are appended without a
                    // CheckMyFriend duplicate check.
                    AddFriendList(friendListRase.friends[i], 1);
                }
            }
            else
            {
                // A successful response with no friends field is treated as an empty friend list.
                if (myFriendsList.Count > 0)
                {
                    myFriendsList.Clear();
                }
            }

        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(friendListRase.info);
            // This handler sends no notice in either branch; it only rebuilds myFriendsList and
            // MaxOilTimes.
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }
    }

    /// <summary>
    /// 添加好友请求返回
    /// </summary>
    public void SetAddFriendResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);

        AddFriendResponse addFriend = Serializer.Deserialize<AddFriendResponse>(stream);
        if (addFriend.success)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("485"));
            // The target is dropped from the recommended list. The notice goes out only when that
            // id was found there, so a request to a player not in that list updates no listener.
            bool temp = this.InProcessListAndRemove(addFriend.id, true); //查找即将处理
            if (temp)
            {
                friendDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(friendDataReflctive);
            }
        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(addFriend.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }

    }

    /// <summary>
    /// 建议好友推荐
    /// </summary>
    public void SetRecommendFriendList(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);

        RecommendFriendListResponse recommendResponse = Serializer.Deserialize<RecommendFriendListResponse>(stream);
        if (recommendResponse.success)
        {
            // The list is cleared before the null check, so a success response without friends
            // leaves it empty, and the notice is still sent.
            if (recommendFriendsList.Count > 0)
            {
                recommendFriendsList.Clear();
            }

            if (recommendResponse.friends != null)
            {
                for (int i = 0; i < recommendResponse.friends.Count; i++)
                {
                    AddFriendList(recommendResponse.friends[i], 2);
                }
            }
            friendDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(friendDataReflctive);
        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(recommendResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }
    }

    /// <summary>
    /// 待同意列表(好友申请列表)
    /// </summary>
    public void SetAddFriendsData(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);

        FriendAddListResponse friendAddListResponse = Serializer.Deserialize<FriendAddListResponse>(stream);
        if (friendAddListResponse.success)
        {
            // Replaces the whole pending list with the server's copy.
            if (aOrdFriendsList.Count > 0)
            {
                aOrdFriendsList.Clear();
            }

            if (friendAddListResponse.ps != null)
            {
                for (int i = 0; i < friendAddListResponse.ps.Count; i++)
                {
                    AddFriendList(friendAddListResponse.ps[i], 3);
                }
            }
            friendDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(friendDataReflctive);
            // Runs after the cmd notice, so listeners get two notices in order: this handler's
            // cmd, then the red point notice with CMD 10009.
            CheckRedPoint();
        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(friendAddListResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }
    }

    /// <summary>
    /// 从好友哪里获取精力返回
    /// </summary>
    public void SetGetOilFromFriendResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);

        GetOilFromFriendResponse getOilFromFriendResponse = Serializer.Deserialize<GetOilFromFriendResponse>(stream);
        if (getOilFromFriendResponse.success)
        {
            // The server sends the new total, so the gain is the difference from the local value.
            // For example, local 40 and oilRemain 46 show 6. This must run before the next lines
            // overwrite GameData's Oil.
            int tempOil = getOilFromFriendResponse.oilRemain - GameData.GetInstance().Oil;
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("605"), tempOil.ToString()));  //恭喜你获取x点体力
            GameData.GetInstance().Oil = getOilFromFriendResponse.oilRemain;

            if (getOilFromFriendResponse.all)
            {
                // Claiming from all marks canGetOil false on every friend. FriendId is not set in
                // this branch and keeps its previous value.
                for (int i = 0; i < myFriendsList.Count; i++)
                {
                    SetEnableFalse(myFriendsList[i].id, 1);
                }
                friendDataReflctive.GetAll = getOilFromFriendResponse.all;
            }
            else
            {
                this.SetEnableFalse(getOilFromFriendResponse.id, 1);
                friendDataReflctive.FriendId = getOilFromFriendResponse.id;
                friendDataReflctive.GetAll = getOilFromFriendResponse.all;
            }
            // Both counters come from the server rather than being incremented locally.
            this.OilTimes = getOilFromFriendResponse.oilTimes;
            this.MaxOilTimes = getOilFromFriendResponse.maxOilTimes;
            friendDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(friendDataReflctive);
        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(getOilFromFriendResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }

    }

    /// <summary>
    /// 赠与好友精力返回
    /// </summary>
    public void SetGiveOilToFriendResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);

        GiveOilToFriendResponse giveOilResponse = Serializer.Deserialize<GiveOilToFriendResponse>(stream);
        if (giveOilResponse.success)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("527"));    //赠送成功

            if (giveOilResponse.all)
            {
                // Giving to all marks canSendOil false on every friend.
                for (int i = 0; i < myFriendsList.Count; i++)
                {
                    SetEnableFalse(myFriendsList[i].id, 2);
                }
            }
            else
            {
                SetEnableFalse(giveOilResponse.id, 2);
            }
            // FriendId is copied from the response even when all is true.
            friendDataReflctive.SendAll = giveOilResponse.all;
            friendDataReflctive.CMD = cmd;
            friendDataReflctive.FriendId = giveOilResponse.id;
            ProtocolMessage.GetInstance().Notice(friendDataReflctive);
        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(giveOilResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }
    }

    public void SetDelFriendResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);

        DelFriendResponse delFriend = Serializer.Deserialize<DelFriendResponse>(stream);
        if (delFriend.success)
        {
            // Only the first entry with the matching id is removed. The notice is sent even if no
            // entry matched.
            for (int i = 0; i < myFriendsList.Count; i++)
            {
                if (myFriendsList[i].id.Equals(delFriend.id))
                {
                    myFriendsList.RemoveAt(i);
                    break;
                }
            }
            this.friendDataReflctive.FriendId = delFriend.id;
            friendDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(friendDataReflctive);
        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(delFriend.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }
    }

    public void SetProcessAllFriendAddResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);

        ProcessAllFriendAddResponse processAllFriendRequest = Serializer.Deserialize<ProcessAllFriendAddResponse>(stream);
        if (processAllFriendRequest.success)
        {
            // Each accepted id in fs is looked up in the pending list and copied into
            // myFriendsList unless it is already there. Then the whole pending list is emptied,
            // including ids missing from fs. For example, pending A, B, C with fs = [A, C] adds A
            // and C and drops B. When fs is null the pending list is left untouched.
            if (processAllFriendRequest.fs != null)
            {
                for (int i = 0; i < processAllFriendRequest.fs.Count; i++)
                {
                    for (int j = 0; j < aOrdFriendsList.Count; j++)
                    {
                        if (aOrdFriendsList[j].id.Equals(processAllFriendRequest.fs[i]))
                        {
                            if (!this.CheckMyFriend(processAllFriendRequest.fs[i]))
                            {
                                myFriendsList.Add(aOrdFriendsList[j]);
                            }
                        }
                    }
                }
                aOrdFriendsList.Clear();
            }
            friendDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(friendDataReflctive);
            CheckRedPoint();
        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(processAllFriendRequest.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }
    }

    public void SetProcessFriendAddResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ProcessFriendAddResponse processRequest = Serializer.Deserialize<ProcessFriendAddResponse>(stream);
        if (processRequest.success)
        {
            // Accepting moves the matching pending entry into myFriendsList, skipping it if that
            // id is already a friend. The same id is also removed from the recommended list. If no
            // pending entry matches, nothing moves but the notice is still sent.
            if (processRequest.pass == true)
            {
                for (int i = 0; i < aOrdFriendsList.Count; i++)
                {
                    if (aOrdFriendsList[i].id.Equals(processRequest.id))
                    {
                        if (!CheckMyFriend(processRequest.id))
                        {
                            myFriendsList.Add(aOrdFriendsList[i]);
                        }
                        aOrdFriendsList.RemoveAt(i);    //同意请求
                        RemoveFromApplyList(processRequest.id);     //申请列表移除(已申请的列表)
                        break;
                    }
                }
                friendDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(friendDataReflctive);
            }
            else
            {
                //拒绝
                Message.ShowMessage(GameLangrage.GetCharactor("486"));  //已拒绝
                // Rejecting only removes the first matching pending entry; the friend list is
                // unchanged.
                for (int i = 0; i < aOrdFriendsList.Count; i++)
                {
                    if (aOrdFriendsList[i].id.Equals(processRequest.id))
                    {
                        aOrdFriendsList.RemoveAt(i);    //拒绝请求

                        break;
                    }
                }
                friendDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(friendDataReflctive);
            }
            // Runs for both accept and reject, so the red point always follows the new pending
            // count.
            CheckRedPoint();
        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(processRequest.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }

    }

    public void SetNewFriendNotify(int cmd, MemoryStream stream)
    {
        NewFriendNotify newFriendsNotify = Serializer.Deserialize<NewFriendNotify>(stream);
        if (newFriendsNotify.success)
        {
            // The new friend is added only if that id is not already in myFriendsList. Then the id
            // is cleared from both the recommended and the pending lists.
            if (!CheckMyFriend(newFriendsNotify.friend.id))
            {
                AddFriendList(newFriendsNotify.friend, 1);
            }
            RemoveFromApplyList(newFriendsNotify.friend.id);       //申请列表移除
            RemoceFromAdoList(newFriendsNotify.friend.id);         //移除已通过的好友申请(待通过的列表)

            friendDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(friendDataReflctive);
        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(newFriendsNotify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }
    }

    public void SetFriendAddRequestNotify(int cmd, MemoryStream stream)
    {
        FriendAddRequestNotify friendRequestNotify = Serializer.Deserialize<FriendAddRequestNotify>(stream);
        if (friendRequestNotify.success)
        {
            // The toast is shown only while the main UI has a scene; the list update and notices
            // happen either way.
            if (MainUI.GetInstance().mainScene != null)
            {
                Message.ShowMessage(GameLangrage.GetCharactor("529"));    //您收到一个好友申请
            }
            if (friendRequestNotify.friend != null)
            {
                // There is no duplicate check, so a second notify for the same id adds a second
                // pending entry.
                AddFriendList(friendRequestNotify.friend, 3);
            }
            friendDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(friendDataReflctive);
            CheckRedPoint();
        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(friendRequestNotify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }
    }

    /// <summary>
    /// 别人赠送精力通知
    /// </summary>
    public void SetGiveOilNotify(int cmd, MemoryStream stream)
    {
        GiveOilNotify giveOilNotify = Serializer.Deserialize<GiveOilNotify>(stream);
        if (giveOilNotify.success)
        {
            // The sender's pid marks that friend's canGetOil true. If the pid is not a friend
            // nothing changes, but the notice is still sent.
            SetEnableTrue(giveOilNotify.pid, 1);
            friendDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(friendDataReflctive);
           
        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(giveOilNotify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }
    }

    /// <summary>
    /// 对方删除好友通知
    /// </summary>
    public void SetDeleteNotify(int cmd, MemoryStream stream)
    {
        FriendDelNotify delFirendNotify = Serializer.Deserialize<FriendDelNotify>(stream);
        if (delFirendNotify.success)
        {
            // The notice is sent only when the id was actually in myFriendsList.
            if (this.DeleteFriend(delFirendNotify.pid))
            {
                friendDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(friendDataReflctive);
            }
        }
        else
        {
            //界面提示弹框
            string str = Table.GetErrorCodeTableData(delFirendNotify.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, str, null);
        }
    }

    /// <summary>
    /// 获取改变按钮状态的FriendDate
    /// </summary>
    public FriendsDateItem GetFriendsDateItem(string id)
    {
        // Returns a separate copy, so changing it does not touch the stored item. If the id is not
        // found, the result is a new unfilled item rather than null.
        FriendsDateItem temp = new FriendsDateItem();
        for (int i = 0; i < myFriendsList.Count; i++)
        {
            if (myFriendsList[i].id.Equals(id))
            {
                temp.id = myFriendsList[i].id;
                temp.level = myFriendsList[i].level;
                temp.icon = myFriendsList[i].icon;
                temp.name = myFriendsList[i].name;
                temp.fireCont = myFriendsList[i].fireCont;
                temp.vip = myFriendsList[i].vip;
                temp.canGetOil = myFriendsList[i].canGetOil;
                temp.canSendOil = myFriendsList[i].canSendOil;
                break;
            }
        }
        return temp;
    }


    /// <summary>
    /// 被可以领取的体力设置false
    /// </summary>
    public void SetEnableFalse(string id, int type)
    {
        // Type 1 clears canGetOil and type 2 clears canSendOil. Any other type finds the friend
        // but changes nothing. Only the first matching id is touched.
        for (int i = 0; i < myFriendsList.Count; i++)
        {
            if (myFriendsList[i].id.Equals(id))
            {
                if (type == 1)
                {
                    myFriendsList[i].canGetOil = false;
                }
                else if (type == 2)
                {
                    myFriendsList[i].canSendOil = false;
                }

                break;
            }
        }
    }


    /// <summary>
    ///  别人赠送了好友的精力,设置为true
    /// </summary>
    public void SetEnableTrue(string id, int type)
    {
        // Mirror of SetEnableFalse: type 1 sets canGetOil and type 2 sets canSendOil.
        for (int i = 0; i < myFriendsList.Count; i++)
        {
            if (myFriendsList[i].id.Equals(id))
            {
                if (type == 1)
                {
                    myFriendsList[i].canGetOil = true;
                }
                else if (type == 2)
                {
                    myFriendsList[i].canSendOil = true;
                }

                break;
            }
        }
    }

    /// <summary>
    /// 加入好友列表数据
    /// </summary>
    private void AddFriendList(FriendInfo friends, int type)
    {
        // Maps protobuf fields onto the item: nickyName goes to name, power to fireCont, and
        // canGiveOil to canSendOil.
        FriendsDateItem friendsDate = new FriendsDateItem();
        friendsDate.id = friends.id;
        friendsDate.level = friends.level;
        friendsDate.icon = friends.icon;
        friendsDate.name = friends.nickyName;
        friendsDate.fireCont = friends.power;
        friendsDate.vip = friends.vip;
        friendsDate.canGetOil = friends.canGetOil;
        friendsDate.canSendOil = friends.canGiveOil;

        // Type picks the list: 1 friends, 2 recommended, 3 pending. Any other value builds the
        // item and discards it.
        if (type == 1)
        {
            myFriendsList.Add(friendsDate);
        }
        else if (type == 2)
        {
            recommendFriendsList.Add(friendsDate);
        }
        else if (type == 3)
        {
            aOrdFriendsList.Add(friendsDate);
        }
    }

    public void UpdateFriendItem(CSProtoData.FriendInfo friends)
    {
        bool haveOld = false;
        // Updates an existing friend in place, or appends a new one when no item has that id.
        for (int i = 0; i < myFriendsList.Count; i++)
        {
            if (myFriendsList[i].id.Equals(friends.id))
            {
                ResetItemDate(myFriendsList[i], friends);
                haveOld = true;
                break;
            }
        }
        if (!haveOld)
        {
            AddFriendList(friends, 1);
        }
    }

    /// <summary>
    /// 根据新的FriendInfo重置已有的FriendDate信息
    /// </summary>
    public void ResetItemDate(FriendsDateItem dateItem, CSProtoData.FriendInfo friends)
    {
        // Changes the item in place, so any code holding a reference to it sees the new values.
        dateItem.id = friends.id;
        dateItem.level = friends.level;
        dateItem.icon = friends.icon;
        dateItem.name = friends.nickyName;
        dateItem.fireCont = friends.power;
        dateItem.vip = friends.vip;
        dateItem.canGetOil = friends.canGetOil;
        dateItem.canSendOil = friends.canGiveOil;
    }

    /// <summary>
    /// 获取好友列表
    /// </summary>
    public List<FriendsDateItem> GetFriendsList()
    {
        // The newly allocated list is replaced at once; the caller gets the live myFriendsList, so
        // changes made through it change the stored state.
        List<FriendsDateItem> tempList = new List<FriendsDateItem>();
        tempList = myFriendsList;
        return tempList;
    }

    /// <summary>
    /// 获取好友申请列表
    /// </summary>
    public List<FriendsDateItem> GetApplyFriendsList()
    {
        // Returns the live recommended list, the one filled with type 2.
        List<FriendsDateItem> temList = new List<FriendsDateItem>();
        temList = recommendFriendsList;
        return temList;
    }

    /// <summary>
    /// 获取待处理列表
    /// </summary>
    public List<FriendsDateItem> GetAODFriendsList()
    {
        // Returns the live pending list.
        List<FriendsDateItem> temList = new List<FriendsDateItem>();
        temList = aOrdFriendsList;
        return temList;
    }

    #region p
    /// <summary>
    /// 从推荐列表中查找是否存在,存在删除
    /// </summary>
    public bool InProcessListAndRemove(string id, bool deleteItem = false)
    {
        // A true result only ever follows a removal. With deleteItem false it returns false even
        // when the id is present, so it cannot be used as a plain lookup.
        for (int i = 0; i < recommendFriendsList.Count; i++)
        {
            if (recommendFriendsList[i].id.Equals(id))
            {
                if (deleteItem == true)
                {
                    recommendFriendsList.RemoveAt(i);
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// 获取可以领取的精力次数
    /// </summary>
    public int GetOilTimes()
    {
        // Counts friends whose canGetOil is true; it does not read the OilTimes field.
        int time = 0;
        for (int i = 0; i < myFriendsList.Count; i++)
        {
            if (myFriendsList[i].canGetOil == true)
            {
                time++;
            }
        }
        return time;
    }

    /// <summary>
    /// 已经是好友
    /// </summary>
    public bool CheckMyFriend(string id)
    {
        for (int i = 0; i < myFriendsList.Count; i++)
        {
            if (myFriendsList[i].id.Equals(id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 移除已加入好友的
    /// </summary>
    public void RemoceFromAdoList(string id)
    {
        // Removes the first pending entry with this id, if any.
        for (int i = 0; i < aOrdFriendsList.Count; i++)
        {
            if (aOrdFriendsList[i].id.Equals(id))
            {
                aOrdFriendsList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Removes the first recommended entry with this id, if any.
    /// </summary>
    public void RemoveFromApplyList(string id)
    {
        for (int i = 0; i < recommendFriendsList.Count; i++)
        {
            if (recommendFriendsList[i].id.Equals(id))
            {
                recommendFriendsList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// 是否在申请列表中
    /// </summary>
    public bool CheckApplyFriends(string id)
    {
        // Searches the pending list, aOrdFriendsList, not the recommended list.
        for (int i = 0; i < aOrdFriendsList.Count; i++)
        {
            if (aOrdFriendsList[i].id.Equals(id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 删除好友
    /// </summary>
    public bool DeleteFriend(string id)
    {
        // Removes the first match and reports whether anything was removed; SetDeleteNotify sends
        // its notice based on this result.
        for (int i = 0; i < myFriendsList.Count; i++)
        {
            if (myFriendsList[i].id.Equals(id))
            {
                myFriendsList.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检查是否有赠送体力的
    /// </summary>
    public bool CheckSendOlilAll()
    {
        // True as soon as any friend still has canSendOil set; an empty friend list gives false.
        for (int i = 0; i < myFriendsList.Count; i++)
        {
            if (myFriendsList[i].canSendOil)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 红点提示
    /// </summary>
    public void CheckRedPoint()
    {
        bool showRedPoint = false;
        // The red point is on exactly when at least one pending request remains.
        if (aOrdFriendsList.Count > 0)
        {
            showRedPoint = true;
        }
        else
        {
            showRedPoint = false;
        }

        this.friendDataReflctive.ShowRedPoint = showRedPoint;
        // Overwrites CMD on the shared payload with the fixed command 10009, so after this call
        // CMD no longer holds the calling handler's cmd.
        this.friendDataReflctive.CMD = 10009;
        ProtocolMessage.GetInstance().Notice(this.friendDataReflctive);
    }
}
