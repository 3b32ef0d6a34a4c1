/*
 * Keeps the client-side cache for the player's group (party) feature: the list of groups, the
 * current group's details and members, join applications, science entries, contribution options
 * and logs, and board messages. A single lazily created instance is shared. Each Set...Response
 * handler receives a command number and a stream, calls Common.ShowConnectUI(false, false),
 * deserializes a protobuf response and checks its success flag. On success it copies the server
 * fields into the cached lists, writes cmd into the shared armyGroupDataReflctive object and
 * passes that object to ProtocolMessage's Notice. On failure it shows the error-table text in a
 * close-only message box. Some handlers send follow-up requests through GameServerNetProcess, and
 * partyDetailInfo is only created by the detail or create responses, which many later handlers
 * rely on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using CSProtoData;
using ProtoBuf;

public class ArmyGroupData
{

    public delegate void ShowMessage();


    public ShowMessage showMesage;

    /// <summary>
    /// Cap on partyContriInfo.contriLogList used by SetPayPartyResponse: once the list holds this
    /// many entries, the oldest is dropped before a new log is added.
    /// </summary>
    public const int maxL = 20;
    public const int maxMessageList = 50;
    /// <summary>
    /// Career value counted by GetCmagerCount.
    /// </summary>
    public const int FMager = 2;
    /// <summary>
    /// Career value counted by GetMagerCount.
    /// </summary>
    public const int zMager = 3;

    /// <summary>
    /// Read once from table data in the constructor.
    /// </summary>
    public int GroupCost;
    /// <summary>
    /// Read once in the constructor from Table.GetFuncOpenTableData(7).
    /// </summary>
    public int Level;
    public bool openGroup;
    public long leveGroupTime;
    /// <summary>
    /// Backing field for GetInstance; it stays null until the first call.
    /// </summary>
    private static ArmyGroupData armyGroupData;
    /// <summary>
    /// One object is reused for every notification. Each handler overwrites CMD, and some also set
    /// ID, Career or NowCheck. None of these are reset between notices, so a listener can still see
    /// the ID left by an earlier handler, for example one from SetProcessApplyResponse, when a
    /// later list response is announced.
    /// </summary>
    public ArmyGroupDataReflctive armyGroupDataReflctive;
    public GroupInfo CreateGroupInfo;
    /// <summary>
    /// Stays null until a detail or create response arrives. SetMemberListResponse,
    /// SetGroupMemeList, the personnel, pay, modify, leave, destroy and check handlers, and most
    /// getters dereference it without a null check, so they assume one of those responses came
    /// first.
    /// </summary>
    public PartyDetailInfo partyDetailInfo;
    /// <summary>
    /// Replaced with a new object by every successful SetPartyContriResponse. A reference taken
    /// earlier keeps pointing at the old data.
    /// </summary>
    public PartyContriInfo partyContriInfo;
    /// <summary>
    /// Kept in server order by SetApplyList. Entries are removed by id in SetProcessApplyResponse.
    /// </summary>
    public List<ApplygroupInfo> applyGroupInfoList;
    /// <summary>
    /// Filled by SetGroupItemList from party list responses. Searched by id in GetGroupInfo and
    /// SetApplyGroupT.
    /// </summary>
    private List<GroupInfo> armyGroupList;
    /// <summary>
    /// Can be replaced outright by SetPartyBBSResponse, not only cleared. A list returned earlier
    /// by GetMessageItemList may therefore become detached from the cache.
    /// </summary>
    private List<MessageItem> messageList;
    private List<GroupScienceInfo> groupScieceList;
    bool isShowGroupMem;

    public bool IsShowGroupMem
    {
        get
        {
            return isShowGroupMem;
        }

        set
        {
            isShowGroupMem = value;
        }
    }


    /// <summary>
    /// The constructor is private because it has no modifier, so instances come only from
    /// GetInstance. Both table reads happen here, once, the first time the instance is requested.
    /// </summary>
    ArmyGroupData()
    {
        armyGroupDataReflctive = new ArmyGroupDataReflctive();
        CreateGroupInfo = new GroupInfo();
        armyGroupList = new List<GroupInfo>();
        applyGroupInfoList = new List<ApplygroupInfo>();
        messageList = new List<MessageItem>();
        groupScieceList = new List<GroupScienceInfo>();
        Level = Table.GetFuncOpenTableData(7);
        List<DataTableData> groupCostList = Table.GetDataTableData(13, 1);
        // This takes the Count of the first row and assumes Table.GetDataTableData(13, 1) returned
        // at least one row. An empty result would throw here and block the instance from being
        // created.
        GroupCost = groupCostList[0].Count;




    }

    /// <summary>
    /// Creates the instance on the first call and returns the same one after that. All handlers and
    /// getters share its state through this.
    /// </summary>
    public static ArmyGroupData GetInstance()
    {
        if (armyGroupData == null)
        {
            armyGroupData = new ArmyGroupData();
        }
        return armyGroupData;
    }

    /// <summary>
    /// On success this rebuilds or reconciles the member list and copies the group summary, then
    /// notifies listeners. On failure it only shows the error message, and the cache is left
    /// unchanged.
    /// </summary>
    public void SetPartyDetailResponse(int cmd, MemoryStream stream)
    {
        // Every handler first calls this with false, false before reading the response, which
        // closes the waiting-for-server display started when the request was sent.
        Common.ShowConnectUI(false, false);
        PartyDetailResponse partyDetailResponse = Serializer.Deserialize<PartyDetailResponse>(stream);
        if (partyDetailResponse.success)
        {
            // A non-null id means the player belongs to a group. The handler then marks the player
            // as joined and immediately asks for that group's applications, so
            // SetApplyListResponse will follow this response.
            if (partyDetailResponse.id != null)
            {
                ActivityData.GetInstance().JoinedGroup = true;
                GameServerNetProcess.GetInstance().SendApplyListRequest(partyDetailResponse.id);
            }

            // The first detail response builds the members from scratch. Later ones go through
            // SetGroupMemeList, which reuses the existing member objects.
            if (partyDetailInfo == null)
            {
                partyDetailInfo = new PartyDetailInfo();
                if (partyDetailResponse.members != null)
                {

                    for (int i = 0; i < partyDetailResponse.members.Count; i++)
                    {
                        GroupMemInfo groupMemInfo = new GroupMemInfo();
                        SetMemItem(partyDetailResponse.members[i], groupMemInfo);
                        partyDetailInfo.groupMemeber.Add(groupMemInfo);
                    }

                }
                else {
                    partyDetailInfo.groupMemeber.Clear();
                }
            }
            else
            {
                SetGroupMemeList(partyDetailResponse.members);

            }
            // Assigned even when the response id is null. The leave and destroy handlers also set
            // it to null, and SetProcessApplyResponse, SetTalkOnBBSResponse and other callers send
            // it back to the server as the current group id.
            partyDetailInfo.id = partyDetailResponse.id;
            if (partyDetailResponse.pi != null)
            {
                // The group summary is copied only when present. With pi null, infoGroup keeps the
                // values from the previous response.
                SetGroupItem(partyDetailResponse.pi, partyDetailInfo.infoGroup);
            }
            armyGroupDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            // The failure path used by every handler: the info code is turned into text through
            // the error table and shown in a close-only message box attached to the object named
            // "UICamera". No cached data is touched.
            string info = Table.GetErrorCodeTableData(partyDetailResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }

    }

    /// <summary>
    /// After a group is created, this refreshes resources and requests the full detail. It also
    /// fills the id and summary from the create reply right away, so the UI has data before the
    /// detail response arrives.
    /// </summary>
    public void SetCreatePartyResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        CreatePartyResponse createResponse = Serializer.Deserialize<CreatePartyResponse>(stream);
        if (createResponse.success)
        {
            ActivityData.GetInstance().JoinedGroup = true;
            //request resource

            GameServerNetProcess.GetInstance().SendResRequestMessage();

            // A null id is passed here. The detail response that comes back fills partyDetailInfo
            // through SetPartyDetailResponse, including its members.
            GameServerNetProcess.GetInstance().
                SendPartyDetailRequest(null);

            // Listeners are notified only inside this branch. A success reply without a party
            // object sends no notice from this handler, although the follow-up detail response
            // will send one.
            if (createResponse.party != null)
            {

                if (partyDetailInfo == null)
                {
                    partyDetailInfo = new PartyDetailInfo();
                }

                partyDetailInfo.id = createResponse.party.id;
                SetGroupItem(createResponse.party, partyDetailInfo.infoGroup);
                armyGroupDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
            }
            

            
            
        }
        else
        {
            string info = Table.GetErrorCodeTableData(createResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }


    }


    /// <summary>
    /// A null parties list is treated as an empty result and clears the cached list. Either way,
    /// listeners are notified.
    /// </summary>
    public void SetPartyListResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        PartyListResponse partyListResponse = Serializer.Deserialize<PartyListResponse>(stream);

        if (partyListResponse.success)
        {
            if (partyListResponse.parties != null)
            {
                SetGroupItemList(partyListResponse.parties);
            }

            else
            {

                armyGroupList.Clear();
            }

            armyGroupDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);

            

        }
        else
        {
            string info = Table.GetErrorCodeTableData(partyListResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }



    }

    /// <summary>
    /// Reconciles armyGroupList with the server list. Existing entries are overwritten in place,
    /// and the list is then trimmed or extended to match. For example, with 5 cached and 3
    /// incoming, the first 3 are overwritten and the last 2 removed; with 2 cached and 4 incoming,
    /// both are overwritten and 2 new ones appended. The argument must not be null, because its
    /// Count is read immediately.
    /// </summary>
    public void SetGroupItemList(List<PartyInfo> groupInfoList)
    {
        if (groupInfoList.Count < armyGroupList.Count)
        {
            for (int i = 0; i < groupInfoList.Count; i++)
            {
                SetGroupItem(groupInfoList[i], armyGroupList[i]);
            }

            // Removing from the end keeps the earlier, already updated entries at their positions.
            while (armyGroupList.Count > groupInfoList.Count)
            {
                armyGroupList.RemoveAt(armyGroupList.Count - 1);
            }



        }
        else
        {
            for (int i = 0; i < armyGroupList.Count; i++)
            {
                SetGroupItem(groupInfoList[i], armyGroupList[i]);
            }

            // Equal counts also take this branch. This loop then runs zero times.
            for (int i = armyGroupList.Count; i < groupInfoList.Count; i++)
            {
                GroupInfo groupInfo = new GroupInfo();
                SetGroupItem(groupInfoList[i], groupInfo);
                armyGroupList.Add(groupInfo);
            }


        }
    }

    /// <summary>
    /// Updates the current group's members and notifies listeners. A null members list leaves the
    /// cached members unchanged, unlike the other list handlers, which clear their lists.
    /// partyDetailInfo must already exist.
    /// </summary>
    public void SetMemberListResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        MemberListResponse memberListResponse = Serializer.Deserialize<MemberListResponse>(stream);
        if (memberListResponse.success)
        {
            if (memberListResponse.members != null)
            {

                if (partyDetailInfo.groupMemeber != null)
                {
                    SetGroupMemeList(memberListResponse.members);
                }
                else
                {
                    if (memberListResponse.members != null)
                    {

                        for (int i = 0; i < memberListResponse.members.Count; i++)
                        {
                            GroupMemInfo groupMemInfo = new GroupMemInfo();
                            SetMemItem(memberListResponse.members[i], groupMemInfo);
                            partyDetailInfo.groupMemeber.Add(groupMemInfo);
                        }
                    }
                }
            }

            armyGroupDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(memberListResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }




    }

    /// <summary>
    /// Reconciles partyDetailInfo.groupMemeber with the server members in the same way as
    /// SetGroupItemList: overwrite by position, then append or trim. For example, with 3 cached and
    /// 5 incoming, positions 0 to 2 are overwritten and 2 new objects are added; with 4 cached and
    /// 1 incoming, position 0 is overwritten and 3 are removed from the end. A null list clears all
    /// members.
    /// </summary>
    public void SetGroupMemeList(List<PartyMemberInfo> partyMemList)
    {
        if (partyMemList != null)
        {
            if (partyDetailInfo.groupMemeber.Count < partyMemList.Count)
            {

                for (int i = 0; i < partyDetailInfo.groupMemeber.Count; i++)
                {
                    SetMemItem(partyMemList[i], partyDetailInfo.groupMemeber[i]);
                }

                for (int i = partyDetailInfo.groupMemeber.Count; i < partyMemList.Count; i++)
                {
                    GroupMemInfo groupMemInfo = new GroupMemInfo();
                    SetMemItem(partyMemList[i], groupMemInfo);
                    partyDetailInfo.groupMemeber.Add(groupMemInfo);
                }


            }
            else
            {

                for (int i = 0; i < partyMemList.Count; i++)
                {
                    SetMemItem(partyMemList[i], partyDetailInfo.groupMemeber[i]);
                }


                while (partyDetailInfo.groupMemeber.Count > partyMemList.Count)
                {
                    partyDetailInfo.groupMemeber.RemoveAt(partyDetailInfo.groupMemeber.Count - 1);
                }

            }


        }
        else
        {
            partyDetailInfo.groupMemeber.Clear();
        }

    }

    /// <summary>
    /// A null applies list clears the cached applications. Otherwise SetApplyList brings them into
    /// line with the server order.
    /// </summary>
    public void SetApplyListResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ApplyListResponse applyList = Serializer.Deserialize<ApplyListResponse>(stream);
        if (applyList.success)
        {
            if (applyList.applies != null)
            {
                SetApplyList(applyList.applies);
            }
            else
            {
                applyGroupInfoList.Clear();
            }
            
            
            armyGroupDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(applyList.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }

    }


    /// <summary>
    /// A null sciences list clears the cache here, before SetScienceList is ever reached.
    /// </summary>
    public void SetPartyScienceListResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        PartyScienceListResponse scienceList = Serializer.Deserialize<PartyScienceListResponse>(stream);
        if (scienceList.success)
        {
            if (scienceList.sciences != null)
            {

                SetScienceList(scienceList.sciences);
            }
            else
            {
                groupScieceList.Clear();
            }

            armyGroupDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(scienceList.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }

    }


    /// <summary>
    /// Brings groupScieceList into line with the server list. Matching positions are overwritten in
    /// place, any extra cached entries are removed from the end, and any extra incoming entries are
    /// added as new objects. A null argument leaves the cache untouched.
    /// </summary>
    public void SetScienceList(List<PartyScienceInfo> scienceList)
    {

        if (scienceList != null)
        {
            if (scienceList.Count == groupScieceList.Count)
            {
                for (int i = 0; i < groupScieceList.Count; i++)
                {
                    SetScienceItem(scienceList[i], groupScieceList[i]);
                }
            }
            else if (scienceList.Count < groupScieceList.Count)
            {
                for (int i = 0; i < scienceList.Count; i++)
                {
                    SetScienceItem(scienceList[i], groupScieceList[i]);

                }

                while (groupScieceList.Count > scienceList.Count)
                {
                    groupScieceList.RemoveAt(groupScieceList.Count - 1);
                }
            }
            else
            {

                for (int i = 0; i < groupScieceList.Count; i++)
                {
                    SetScienceItem(scienceList[i], groupScieceList[i]);

                }

                for (int i = groupScieceList.Count; i < scienceList.Count; i++)
                {
                    GroupScienceInfo groupScienceInfo = new GroupScienceInfo();
                    SetScienceItem(scienceList[i], groupScienceInfo);
                    groupScieceList.Add(groupScienceInfo);
                }
            }


        }

    }

    /// <summary>
    /// A null source leaves the target unchanged. The name and description go through
    /// Table.GetLanguageText, so the cache holds display text rather than the raw keys in the
    /// response.
    /// </summary>
    public void SetScienceItem(PartyScienceInfo scienceInfo, GroupScienceInfo science)
    {
        if (scienceInfo != null)
        {
            science.id = scienceInfo.id;//科技ID
            science.open = scienceInfo.open;//科技开启
            science.name = Table.GetLanguageText(scienceInfo.name, false); //科技名称
            science.icon = scienceInfo.icon;//科技图标
            science.decs = Table.GetLanguageText(scienceInfo.desc, false); //描述
            science.hp_add = scienceInfo.hp_add;//增加HP
            science.att_add = scienceInfo.att_add;//增加攻击力
            science.def_add = scienceInfo.def_add;//增加防御
            science.crit = scienceInfo.crit;//暴击率
            science.crit_hurt = scienceInfo.crit_hurt;//暴击伤害
            science.hurt_add = scienceInfo.hurt_add;//士兵伤害提升
            science.hurt_sub = scienceInfo.hurt_sub;//士兵伤害降低
            science.speed = scienceInfo.speed;//移动速率 ms
            science.gold_main = scienceInfo.gold_main;//产出加成1/1000
            science.building_time = scienceInfo.building_time;//建造速率
            science.unit_time = scienceInfo.unit_time;//训练速率
            science.gold_resist = scienceInfo.gold_resist;//资源加成%
            science.supply_max = scienceInfo.supply_max;//后备兵上限
            science.iron_max = scienceInfo.iron_max;//仓库资源上限
            science.party_level = scienceInfo.party_level;//科技所需军团等级
            // The scope entries are replaced, not merged, so a science that loses scope values on
            // the server also loses them here.
            if (science.scope.Count > 0)
            {
                science.scope.Clear();
            }
            if (scienceInfo.scope != null)
            {
                for (int i = 0; i < scienceInfo.scope.Count; i++)
                {
                    science.scope.Add(scienceInfo.scope[i]);
                }
            }



        }
    }

    /// <summary>
    /// Same overwrite-then-trim-or-append reconciliation as the other list setters, with a separate
    /// branch for equal counts. The list argument must not be null; SetApplyListResponse checks
    /// this before calling.
    /// </summary>
    public void SetApplyList(List<CSProtoData.ApplyInfo> list)
    {

        if (applyGroupInfoList.Count > list.Count)
        {
            for (int i = 0; i < list.Count; i++)
            {
                SetApplyGroupInfo(list[i], applyGroupInfoList[i]);
            }
            while (applyGroupInfoList.Count > list.Count)
            {
                applyGroupInfoList.RemoveAt(applyGroupInfoList.Count - 1);
            }



        }

        else if (applyGroupInfoList.Count == list.Count)
        {
            for (int i = 0; i < list.Count; i++)
            {
                SetApplyGroupInfo(list[i], applyGroupInfoList[i]);
            }

        }
        else
        {
            for (int i = 0; i < applyGroupInfoList.Count; i++)
            {
                SetApplyGroupInfo(list[i], applyGroupInfoList[i]);
            }

            for (int i = applyGroupInfoList.Count; i < list.Count; i++)
            {
                ApplygroupInfo applygroupInfo = new ApplygroupInfo();
                SetApplyGroupInfo(list[i], applygroupInfo);
                applyGroupInfoList.Add(applygroupInfo);

            }

        }


    }


    /// <summary>
    /// Drops the handled application from the cached list by its id. If it was accepted, it also
    /// asks for the member list again so the new member shows up. The id is passed to listeners
    /// through ID.
    /// </summary>
    public void SetProcessApplyResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ProcessApplyResponse processApplyResponse = Serializer.Deserialize<ProcessApplyResponse>(stream);

        if (processApplyResponse.success)
        {

            for(int i = 0; i < applyGroupInfoList.Count;i++){
                if(applyGroupInfoList[i].id.Equals(processApplyResponse.id)){
                    applyGroupInfoList.RemoveAt(i);
                }
            }

            if (processApplyResponse.pass)
            {
                // This uses the current group's id, so partyDetailInfo must be set. The member
                // list response then updates groupMemeber through SetMemberListResponse.
                GameServerNetProcess.GetInstance().SendMemberListRequest(partyDetailInfo.id);
            }

            armyGroupDataReflctive.CMD = cmd;
            armyGroupDataReflctive.ID = processApplyResponse.id;
            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(processApplyResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }
    }


    /// <summary>
    /// Applies a role change to the cached members, unless the target pid is the local player, in
    /// which case the cache is left alone. Career 0 removes the member. Career 4 gives the target
    /// 4, sets the local player to 3, and takes the leaderName from the first member whose career
    /// is at least 4. Any other value is simply stored. Listeners always receive the career and
    /// pid.
    /// </summary>
    public void SetPersonnelResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        PersonnelResponse personnelResponse = Serializer.Deserialize<PersonnelResponse>(stream);


        if (personnelResponse.success)
        {
            if (!personnelResponse.pid.Equals(Game.GetInstance().Pid))
            {
                if (personnelResponse.career == 0)
                {
                    RemoveFromGroupMem(personnelResponse.pid);

                }
                else if (personnelResponse.career == 4)
                {
                    ResetCareer(personnelResponse.pid, personnelResponse.career);
                    ResetCareer(Game.GetInstance().Pid, 3);
                    // This runs after both ResetCareer calls, so the local player no longer counts
                    // as career 4 or higher here. If the target is not in the cached list,
                    // GetGroupMeger can return an empty GroupMemInfo and leaderName takes its
                    // nickName.
                    GroupMemInfo groupMemInfo = GetGroupMeger();
                    partyDetailInfo.infoGroup.leaderName = groupMemInfo.nickName;
                }
                else
                {
                    ResetCareer(personnelResponse.pid, personnelResponse.career);
                }
            }
            armyGroupDataReflctive.Career = personnelResponse.career;
            armyGroupDataReflctive.ID = personnelResponse.pid;
            armyGroupDataReflctive.CMD = cmd;

            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(personnelResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }

    }

    /// <summary>
    /// Builds a new contribution record on every success: the current and maximum contribution, the
    /// contribution options, and the log list through SetPayLog.
    /// </summary>
    public void SetPartyContriResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        PartyContriResponse partyContriResponse = Serializer.Deserialize<PartyContriResponse>(stream);


        if (partyContriResponse.success)
        {
            partyContriInfo = new PartyContriInfo();
            partyContriInfo.pid = partyContriResponse.pid;
            partyContriInfo.contr = partyContriResponse.cur;
            partyContriInfo.maxContr = partyContriResponse.max;
            // Options are copied only while the new object's contriInfo is empty. Each option's
            // name is translated through Table.GetLanguageText.
            if (partyContriResponse.contries != null && partyContriInfo.contriInfo.Count <= 0)
            {
                for (int i = 0; i < partyContriResponse.contries.Count; i++)
                {
                    ContribuInfo contribuInfo = new ContribuInfo();
                    contribuInfo.id = partyContriResponse.contries[i].id;
                    contribuInfo.type = partyContriResponse.contries[i].type;
                    contribuInfo.cost = partyContriResponse.contries[i].cost;
                    contribuInfo.name = Table.GetLanguageText(partyContriResponse.contries[i].name, false);
                    contribuInfo.exp_party = partyContriResponse.contries[i].exp_party;
                    contribuInfo.contri = partyContriResponse.contries[i].contri;
                    partyContriInfo.contriInfo.Add(contribuInfo);

                }

            }

            if (partyContriResponse.logs != null)
            {
                SetPayLog(partyContriResponse.logs);
            }


            armyGroupDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(partyContriResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }

    }

    /// <summary>
    /// Clears the existing logs and then rebuilds them from logList in server order. After the
    /// Clear, the first branch below is the one taken for any non-null logList. A null logList
    /// leaves the list empty.
    /// </summary>
    public void SetPayLog(List<CSProtoData.ContriLogInfo> logList)
    {
        if (partyContriInfo.contriLogList.Count > 0)
        {
            partyContriInfo.contriLogList.Clear();
        }

        if (logList != null)
        {
            if (partyContriInfo.contriLogList.Count <= 0)
            {
                for (int i = 0; i < logList.Count; i++)
                {
                    ContriLogInfo contriLogInfo = new ContriLogInfo();
                    contriLogInfo.pid = logList[i].pid;
                    contriLogInfo.nickNmae = logList[i].nickname;
                    contriLogInfo.contri = logList[i].contri;
                    contriLogInfo.time = logList[i].time;
                    partyContriInfo.contriLogList.Add(contriLogInfo);
                }
            }
            else if (logList.Count > partyContriInfo.contriLogList.Count)
            {
                for (int i = 0; i < partyContriInfo.contriLogList.Count; i++)
                {
                    partyContriInfo.contriLogList[i].pid = logList[i].pid;
                    partyContriInfo.contriLogList[i].nickNmae = logList[i].nickname;
                    partyContriInfo.contriLogList[i].contri = logList[i].contri;
                    partyContriInfo.contriLogList[i].time = logList[i].time;
                }

                for (int i = partyContriInfo.contriLogList.Count; i < logList.Count; i++)
                {
                    ContriLogInfo contriLogInfo = new ContriLogInfo();
                    contriLogInfo.pid = logList[i].pid;
                    contriLogInfo.nickNmae = logList[i].nickname;
                    contriLogInfo.contri = logList[i].contri;
                    contriLogInfo.time = logList[i].time;
                    partyContriInfo.contriLogList.Add(contriLogInfo);
                }

            }


        }

    }

    /// <summary>
    /// Marks the group the player applied to in the cached group list. The needConfire flag comes
    /// from GetGroupInfo, which returns a new, unlisted GroupInfo when the id is not cached, so for
    /// an unknown id the check uses that object's default value.
    /// </summary>
    public void SetApplyPartyResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ApplyPartyResponse applyPartyResponse = Serializer.Deserialize<ApplyPartyResponse>(stream);
        if (applyPartyResponse.success)
        {
            GroupInfo groupInfo = GetGroupInfo(applyPartyResponse.id);
            if (groupInfo.needConfire)
            {
                Message.ShowMessage(GameLangrage.GetCharactor("485"));
            }

            // Only groups with needConfire have passed set to true (see SetApplyGroupT). The
            // message shown above uses the same condition.
            SetApplyGroupT(applyPartyResponse.id, groupInfo.needConfire);
            armyGroupDataReflctive.ID = applyPartyResponse.id;
            armyGroupDataReflctive.CMD = cmd;

            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(applyPartyResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }



    }

    /// <summary>
    /// After a successful contribution, this shows a notice, applies any reward, refreshes
    /// resources, and updates the group experience and contribution totals. It then appends the new
    /// log and notifies listeners, but the notification happens only when a log is present.
    /// </summary>
    public void SetPayPartyResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        PayPartyResponse payPartyResponse = Serializer.Deserialize<PayPartyResponse>(stream);
        string str = LitJson.JsonMapper.ToJson(payPartyResponse);
        Debug.Log(str);
        if (payPartyResponse.success)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("620"));

            if (payPartyResponse.rewardInfo != null) {
                MainUI.GetInstance().mainScene.SetRewardData(payPartyResponse.rewardInfo);
            }
            
            //refresh sourceinfo
            GameServerNetProcess.GetInstance().SendResRequestMessage();

            // The log's contri value is used as a contribution option id to find the experience
            // that option adds. With no log, a default ContribuInfo is used.
            ContribuInfo contribuInfo = payPartyResponse.log != null ? GetContribuInfoByID(payPartyResponse.log.contri) : new ContribuInfo();

            // If the new experience would reach next_exp, the whole detail is fetched from the
            // server instead of updating locally. For example, exp 80 plus exp_party 30 against
            // next_exp 100 gives 110, so the detail is requested; with exp_party 10 the local exp
            // simply becomes 90.
            if (partyDetailInfo.infoGroup.exp + contribuInfo.exp_party >= partyDetailInfo.infoGroup.next_exp)
            {
                GameServerNetProcess.GetInstance().SendPartyDetailRequest(null);
            }
            else
            {

                partyDetailInfo.infoGroup.exp += contribuInfo.exp_party;
            }

            partyContriInfo.contr = payPartyResponse.cur;



            if (payPartyResponse.log != null)
            {
                ContriLogInfo contriLogInfo = new ContriLogInfo();
                contriLogInfo.pid = payPartyResponse.log.pid;

                contriLogInfo.contri = payPartyResponse.log.contri;
                contriLogInfo.nickNmae = payPartyResponse.log.nickname;
                contriLogInfo.time = payPartyResponse.log.time;
                partyContriInfo.contr = payPartyResponse.cur;


                // Keeps the log list at maxL entries. With 20 entries, the entry at index 0 is
                // removed and the new one goes at the end, so the count stays 20 and the newest
                // log is last.
                if (partyContriInfo.contriLogList.Count >= maxL)
                {
                    partyContriInfo.contriLogList.RemoveAt(0);
                    partyContriInfo.contriLogList.Add(contriLogInfo);
                }
                else
                {
                    partyContriInfo.contriLogList.Add(contriLogInfo);
                }

                armyGroupDataReflctive.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
            }

        }
        else
        {
            string info = Table.GetErrorCodeTableData(payPartyResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }




    }

    /// <summary>
    /// If wordsList is null, messageList is replaced with a new empty list rather than cleared.
    /// Lists returned earlier by GetMessageItemList still hold the old messages.
    /// </summary>
    public void SetPartyBBSResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        PartyBBSResponse partyBBSResponse = Serializer.Deserialize<PartyBBSResponse>(stream);
        if (partyBBSResponse.success)
        {
            if (partyBBSResponse.wordsList != null)
            {
                SetMessList(partyBBSResponse.wordsList);
            }
            else
            {
                messageList = new List<MessageItem>();
            }


            armyGroupDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(partyBBSResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }


    }

    /// <summary>
    /// A successful post does not notify listeners directly. It asks for the board again, and
    /// SetPartyBBSResponse sends the notification when that reply arrives.
    /// </summary>
    public void SetTalkOnBBSResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        TalkOnBBSResponse talkOnBBS = Serializer.Deserialize<TalkOnBBSResponse>(stream);
        if (talkOnBBS.success)
        {
            GameServerNetProcess.GetInstance().SendPartyBBSRequest(partyDetailInfo.id);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(talkOnBBS.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }


    }

    /// <summary>
    /// Writes the edited name, icon and note into the cached summary. The response's party field
    /// becomes partyDetailInfo.id.
    /// </summary>
    public void SetModifyPartyResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ModifyPartyResponse modifyPartyResponse = Serializer.Deserialize<ModifyPartyResponse>(stream);
        if (modifyPartyResponse.success)
        {
            partyDetailInfo.id = modifyPartyResponse.party;
            partyDetailInfo.infoGroup.name = modifyPartyResponse.name;
            partyDetailInfo.infoGroup.icon = modifyPartyResponse.icon;
            partyDetailInfo.infoGroup.note = modifyPartyResponse.note;
            armyGroupDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(modifyPartyResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }

    }

    /// <summary>
    /// Leaving only clears the group id. The members, summary and other cached lists keep their
    /// previous contents until later responses replace them.
    /// </summary>
    public void SetLeavePartyResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        LeavePartyResponse leavePartyResponse = Serializer.Deserialize<LeavePartyResponse>(stream);
        if (leavePartyResponse.success)
        {

            partyDetailInfo.id = null;
            armyGroupDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(leavePartyResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }
    }

    /// <summary>
    /// Handled the same way as leaving: the id becomes null and listeners are notified, and the
    /// rest of the cache is left as it was.
    /// </summary>
    public void SetDestroyPartyResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        DestroyPartyResponse destroyPartyResponse = Serializer.Deserialize<DestroyPartyResponse>(stream);
        if (destroyPartyResponse.success)
        {
            partyDetailInfo.id = null;
            armyGroupDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(destroyPartyResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }
    }

    /// <summary>
    /// Reconciles messageList with the board messages by position: overwrite, then trim or append.
    /// Equal counts go to the second branch, where nothing is appended. The argument must not be
    /// null.
    /// </summary>
    public void SetMessList(List<PartyWordsInfo> messList)
    {
        if (messageList.Count > messList.Count)
        {
            for (int i = 0; i < messList.Count; i++)
            {
                SetMessage(messList[i], messageList[i]);
            }

            while (messageList.Count > messList.Count)
            {
                messageList.RemoveAt(messageList.Count - 1);
            }


        }
        else
        {
            for (int i = 0; i < messageList.Count; i++)
            {
                SetMessage(messList[i], messageList[i]);
            }

            for (int i = messageList.Count; i < messList.Count; i++)
            {
                MessageItem messageItem = new MessageItem();
                SetMessage(messList[i], messageItem);
                messageList.Add(messageItem);

            }

        }

    }

    public void SetMessage(PartyWordsInfo wordin, MessageItem messItem)
    {
        messItem.id = wordin.id;
        messItem.pid = wordin.pid;
        messItem.level = wordin.level;
        messItem.vip = wordin.vip;
        messItem.name = wordin.nickname;
        messItem.content = wordin.message;
        messItem.time = wordin.time;
        messItem.icon = wordin.icon;

    }

    /// <summary>
    /// Returns the cached list itself. The newly allocated list is immediately discarded, so
    /// callers share and see later changes to armyGroupList.
    /// </summary>
    public List<GroupInfo> GetGroupList()
    {
        List<GroupInfo> list = new List<GroupInfo>();
        list = armyGroupList;
        return list;

    }

    /// <summary>
    /// Returns the first cached group whose id matches. If none matches, it returns a new GroupInfo
    /// that is not in the list, so changes made to it do not reach the cache.
    /// </summary>
    public GroupInfo GetGroupInfo(string id)
    {
        GroupInfo groupInfo = new GroupInfo();
        for (int i = 0; i < armyGroupList.Count; i++)
        {
            if (armyGroupList[i].id.Equals(id))
            {
                groupInfo = armyGroupList[i];
                return groupInfo;
            }
        }
        return groupInfo;

    }

    /// <summary>
    /// Searches the contribution options by id without stopping early, so if ids repeat the last
    /// match is returned. With no match, or no contribution data, a new default ContribuInfo is
    /// returned.
    /// </summary>
    public ContribuInfo GetContribuInfoByID(int congtriId)
    {
        ContribuInfo contribuInfo = new ContribuInfo();
        if (partyContriInfo != null && partyContriInfo.contriInfo != null)
        {
            for (int i = 0; i < partyContriInfo.contriInfo.Count; i++)
            {
                if (partyContriInfo.contriInfo[i].id.Equals(congtriId))
                {
                    contribuInfo = partyContriInfo.contriInfo[i];

                }
            }
        }
        return contribuInfo;

    }


    /// <summary>
    /// Uses type as a position in contriInfo, not as a match on each entry's type field. For
    /// example, type 2 returns the third option. A default object is returned only when
    /// partyContriInfo or its list is null.
    /// </summary>
    public ContribuInfo GetContribuInfo(int type)
    {

        ContribuInfo contribuInfo = new ContribuInfo();
        if (partyContriInfo != null && partyContriInfo.contriInfo != null)
        {


            contribuInfo = partyContriInfo.contriInfo[type];

        }
        return contribuInfo;
    }





    /// <summary>
    /// Stores the group's new needConfire setting in the cached summary and passes the same value
    /// to listeners through NowCheck. The response is also written to the debug log as JSON.
    /// </summary>
    public void SetChangeChekcResponse(int cmd, MemoryStream stream)
    {

        Common.ShowConnectUI(false, false);
        ChangerCheckResponse changerCheckResponse = Serializer.Deserialize<ChangerCheckResponse>(stream);
        string str = LitJson.JsonMapper.ToJson(changerCheckResponse);
        Debug.Log(str);

        if (changerCheckResponse.success)
        {

            partyDetailInfo.infoGroup.needConfire = changerCheckResponse.check;

            armyGroupDataReflctive.NowCheck = changerCheckResponse.check;
            armyGroupDataReflctive.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(armyGroupDataReflctive);
        }
        else
        {
            string info = Table.GetErrorCodeTableData(changerCheckResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"),
          string.Empty, null, info, null, string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }



    }

    /// <summary>
    /// Returns the live messageList, not a copy. After SetPartyBBSResponse replaces that list, an
    /// earlier returned reference no longer follows the cache.
    /// </summary>
    public List<MessageItem> GetMessageItemList()
    {
        List<MessageItem> messageItemlist = new List<MessageItem>();
        messageItemlist = messageList;
        return messageItemlist;
    }

    /// <summary>
    /// Changes the career of the first member whose id matches. An unknown pid changes nothing.
    /// </summary>
    public void ResetCareer(string pid, int career)
    {
        for (int i = 0; i < partyDetailInfo.groupMemeber.Count; i++)
        {
            if (partyDetailInfo.groupMemeber[i].id.Equals(pid))
            {
                partyDetailInfo.groupMemeber[i].career = career;
                break;
            }
        }
    }

    public void SetApplyGroupInfo(CSProtoData.ApplyInfo applyInfo, ApplygroupInfo applyinfo)
    {
        applyinfo.id = applyInfo.id;
        applyinfo.pid = applyInfo.pid;
        applyinfo.power = applyInfo.power;
        applyinfo.level = applyInfo.level;
        applyinfo.vip = applyInfo.vip;
        applyinfo.nickname = applyInfo.nickname;
        applyinfo.online = applyInfo.online;
        applyinfo.camp = applyInfo.camp;
        applyinfo.time = applyInfo.time;


    }

    /// <summary>
    /// Copies the server member fields onto a cached member, renaming nickname to nickName, contri
    /// to contrib and lastLoginTime to time.
    /// </summary>
    public void SetMemItem(PartyMemberInfo memberInfo, GroupMemInfo groupMemInfo)
    {
        groupMemInfo.id = memberInfo.id;
        groupMemInfo.level = memberInfo.level;
        groupMemInfo.icon = memberInfo.icon;
        groupMemInfo.vip = memberInfo.vip;
        groupMemInfo.career = memberInfo.career;
        groupMemInfo.nickName = memberInfo.nickname;
        groupMemInfo.contrib = memberInfo.contri;
        groupMemInfo.camp = memberInfo.camp;
        groupMemInfo.power = memberInfo.power;
        groupMemInfo.time = memberInfo.lastLoginTime;
        groupMemInfo.icon = memberInfo.icon;
    }

    /// <summary>
    /// Field mapping from the server party: shortName goes to contractionName, max to maxCount,
    /// applied to passed, and check to needConfire.
    /// </summary>
    public void SetGroupItem(PartyInfo partyInfo, GroupInfo groupInfo)
    {
        groupInfo.id = partyInfo.id;
        groupInfo.name = partyInfo.name;
        groupInfo.contractionName = partyInfo.shortName;
        groupInfo.icon = partyInfo.icon;
        groupInfo.note = partyInfo.note;
        groupInfo.level = partyInfo.level;
        groupInfo.exp = partyInfo.exp;
        groupInfo.next_exp = partyInfo.next_exp;
        groupInfo.count = partyInfo.count;
        groupInfo.maxCount = partyInfo.max;
        groupInfo.passed = partyInfo.applied;
        groupInfo.leaderName = partyInfo.leaderName;
        groupInfo.needConfire = partyInfo.check;


    }

    /// <summary>
    /// When needCheck is true, marks the first matching group as passed so the list shows the
    /// application as sent. When needCheck is false, nothing is changed.
    /// </summary>
    public void SetApplyGroupT(string id, bool needCheck)
    {
        if (needCheck)
        {
            for (int i = 0; i < armyGroupList.Count; i++)
            {
                if (armyGroupList[i].id.Equals(id))
                {
                    armyGroupList[i].passed = true;
                    break;
                }
            }
        }


    }

    /// <summary>
    /// Copies the member fields from the second argument into the first, including online and
    /// totalContri.
    /// </summary>
    public void SetMemToMen(GroupMemInfo groupMemInfo, GroupMemInfo groupMemInfo1)
    {
        groupMemInfo.id = groupMemInfo1.id;
        groupMemInfo.level = groupMemInfo1.level;
        groupMemInfo.vip = groupMemInfo1.vip;
        groupMemInfo.icon = groupMemInfo1.icon;
        groupMemInfo.career = groupMemInfo1.career;
        groupMemInfo.nickName = groupMemInfo1.nickName;
        groupMemInfo.online = groupMemInfo1.online;

        groupMemInfo.contrib = groupMemInfo1.contrib;
        groupMemInfo.totalContri = groupMemInfo1.totalContri;
        groupMemInfo.camp = groupMemInfo1.camp;
        groupMemInfo.time = groupMemInfo1.time;
        groupMemInfo.power = groupMemInfo1.power;


    }

    /// <summary>
    /// Returns a copy of the matching member built with SetMemToMen, so edits by the caller do not
    /// affect the cache. With no match, an empty GroupMemInfo is returned.
    /// </summary>
    public GroupMemInfo GetMenInfpartyDetailInfo(string id)
    {
        GroupMemInfo groupMemInfo = new GroupMemInfo();
        for (int i = 0; i < partyDetailInfo.groupMemeber.Count; i++)
        {
            if (partyDetailInfo.groupMemeber[i].id.Equals(id))
            {
                SetMemToMen(groupMemInfo, partyDetailInfo.groupMemeber[i]);
                return groupMemInfo;
            }
        }
        return groupMemInfo;
    }

    /// <summary>
    /// Returns the live log list and needs partyContriInfo to have been created by
    /// SetPartyContriResponse.
    /// </summary>
    public List<ContriLogInfo> GetContriLogInfo()
    {
        return partyContriInfo.contriLogList;
    }

    /// <summary>
    /// Returns the live member list of the current group, not a copy.
    /// </summary>
    public List<GroupMemInfo> GetGroupMemInfo()
    {
        List<GroupMemInfo> groupMemInfoList = new List<GroupMemInfo>();
        groupMemInfoList = partyDetailInfo.groupMemeber;

        return groupMemInfoList;
    }

    public List<ApplygroupInfo> GetApplygroupInfoList()
    {
        List<ApplygroupInfo> applygroupInfolist = new List<ApplygroupInfo>();
        applygroupInfolist = applyGroupInfoList;
        return applygroupInfolist;
    }

    /// <summary>
    /// Counts the cached members whose online flag is set. It needs partyDetailInfo to exist.
    /// </summary>
    public int GetOnLineMemberCount()
    {
        int count = 0;
        for (int i = 0; i < partyDetailInfo.groupMemeber.Count; i++)
        {
            if (partyDetailInfo.groupMemeber[i].online)
            {
                count += 1;
            }
        }

        return count;
    }

    /// <summary>
    /// Counts the members with career FMager and how many of them are online. For example, careers
    /// [2, 2, 3] with online [true, false, true] give count 2 and countOnline 1.
    /// </summary>
    public CountMember GetCmagerCount()
    {
        CountMember count;
        count = new CountMember();
        count.count = 0;
        count.countOnline = 0;
        for (int i = 0; i < partyDetailInfo.groupMemeber.Count; i++)
        {
            if (partyDetailInfo.groupMemeber[i].career == FMager)
            {
                count.count += 1;
                if (partyDetailInfo.groupMemeber[i].online)
                {
                    count.countOnline += 1;
                }
            }



        }

        return count;
    }

    /// <summary>
    /// Same counting as GetCmagerCount, but for career zMager. With careers [2, 2, 3] and online
    /// [true, false, true], the result is count 1 and countOnline 1.
    /// </summary>
    public CountMember GetMagerCount()
    {
        CountMember count;
        count = new CountMember();
        count.count = 0;
        count.countOnline = 0;
        for (int i = 0; i < partyDetailInfo.groupMemeber.Count; i++)
        {
            if (partyDetailInfo.groupMemeber[i].career == zMager)
            {
                count.count += 1;
                if (partyDetailInfo.groupMemeber[i].online)
                {
                    count.countOnline += 1;
                }
            }



        }

        return count;
    }


    /// <summary>
    /// Returns the live entry of the first member whose career is 4 or higher. If there is no
    /// detail or no such member, it returns an unlisted empty GroupMemInfo.
    /// </summary>
    public GroupMemInfo GetGroupMeger()
    {
        GroupMemInfo groupMemInfo = new GroupMemInfo();

        if (partyDetailInfo != null && partyDetailInfo.groupMemeber != null)
        {
            for (int i = 0; i < partyDetailInfo.groupMemeber.Count; i++)
            {
                if (partyDetailInfo.groupMemeber[i].career >= 4)
                {
                    groupMemInfo = partyDetailInfo.groupMemeber[i];
                    break;
                }

            }
        }

        return groupMemInfo;
    }

    /// <summary>
    /// Returns the live science list, not a copy.
    /// </summary>
    public List<GroupScienceInfo> GetSecienceList()
    {
        List<GroupScienceInfo> list = new List<GroupScienceInfo>();
        list = groupScieceList;
        return list;
    }

    /// <summary>
    /// Removes only the first member whose id matches. The null check covers the list but not
    /// partyDetailInfo itself.
    /// </summary>
    public void RemoveFromGroupMem(string id)
    {
        if (partyDetailInfo.groupMemeber != null)
        {
            for (int i = 0; i < partyDetailInfo.groupMemeber.Count; i++)
            {
                if (partyDetailInfo.groupMemeber[i].id.Equals(id))
                {
                    partyDetailInfo.groupMemeber.RemoveAt(i);
                    break;
                }
            }

        }
    }

    /// <summary>
    /// Id 0 is treated as no science and returns a new empty object. Otherwise it returns the
    /// cached entry with that id, or an empty object if none has it.
    /// </summary>
    public GroupScienceInfo GetGroupScienceInfo(int id)
    {
        GroupScienceInfo groupScienceInfo = new GroupScienceInfo();

        if (id != 0 && groupScieceList != null)
        {
            for (int i = 0; i < groupScieceList.Count; i++)
            {
                if (groupScieceList[i].id == id)
                {
                    groupScienceInfo = groupScieceList[i];
                    return groupScienceInfo;
                }
            }
        }

        return groupScienceInfo;
    }
}
