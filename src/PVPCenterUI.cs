/*
 * Runs a PVP room lobby with three views that are shown one at a time: a filtered room list, a
 * full room list and the player's own room. PVPCenterUI switches between these views based on
 * whether PVPCenterData holds myRoom. Button handlers send requests through GameServerNetProcess,
 * and several of them share a ten-second cooldown pattern. The server's answers come back as
 * protocol commands to UpdateProtocol, which redraws or switches the view from the cached
 * PVPCenterData. PVPRoomItem rows bind lazily to a shared room list by parsing their GameObject
 * name as an index, and they pass password-protected rooms back to PVPCenterUI. PVPInviteHint
 * lists pending invitations, and RoomMember shows one player in a room with owner-change, kick and
 * invite actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CSProtoData;

/// <summary>
/// 排位赛大厅
/// </summary>
public class PVPCenterUI : MonoBehaviour, ISystemInterfaceUI {

    private const int MAXITEM = 5;

    /// <summary>
    /// Each view-switching method below calls ShowObject on all three panels, setting one to true
    /// and the other two to false.
    /// </summary>
    public HallMainRoom hallMainRoom;
    public HallMoreRoom hallMoreRoom;
    public HallInTheRoom hallInTheRoom;
    public UIPopupList popupList;
    public UILabel modeLabel;
    public UIInput pwdInput;
    public GameObject pwdBoxObject;

    /// <summary>
    /// pvp模式
    /// </summary>
    public enum PVP_MODE {
        /// <summary>
        /// These values are cast to int both for PVPCenterData lookups and for the create and
        /// quick-enter requests.
        /// </summary>
        TIANTI = 1,
        BEACHHEAD = 2,   
        SINGLECHALLENGE = 3,     
    };

    /// <summary>
    /// 房间类型
    /// </summary>
    public enum RoomType {
        MAINROON,
        MOREROOM,
        INROOM
    };

    /// <summary>
    /// 副本难度
    /// </summary>
    public enum PVP_Difficulty
    {
        EASY = 1,
        NORMAL=2,
        HARD=3
    };

    /// <summary>
    /// 房间类型
    /// </summary>
    public RoomType roomType { get { return _roomType; } }

    private List<PVPModeInfo> modeInfos;
    /// <summary>
    /// These start as SINGLECHALLENGE and EASY until SetRoomsMode or ChangePopupList changes them.
    /// Difficulty narrows the room filter only in BEACHHEAD mode, but it is always sent with create
    /// and quick-enter requests.
    /// </summary>
    private PVPCenterUI.PVP_MODE _mode = PVPCenterUI.PVP_MODE.SINGLECHALLENGE;
    private PVPCenterUI.PVP_Difficulty _difficulty = PVPCenterUI.PVP_Difficulty.EASY;

    /// <summary>
    /// This is set whenever a hall info request is sent from this class. RefreshRooms redraws only
    /// while it is true and then clears it, so a 1301 notification that arrives without a request
    /// does not force the main view.
    /// </summary>
    private bool isRefresh = false;
    private RoomType _roomType;

    private RoomInfo roomInfo;

    /// <summary>
    /// Each button has its own cooldown timestamp. Awake moves all three back by 10 seconds so the
    /// first press of each button passes the check.
    /// </summary>
    private float timer_Refresh = 0.0f;
    private float timer_QuickStart = 0.0f;
    private float timer_CreateTeam = 0.0f;

    /// <summary>
    /// Holds the time of the last automatic refresh in OnEnable. Awake sets it to the current time
    /// and runs before the first OnEnable, so the first enable does not send any request.
    /// </summary>
    private float timer;
    /// <summary>
    /// The first call to ChangePopupList only sets this flag and returns without changing the mode.
    /// </summary>
    private bool isInit = false;

    public string SystemName { get; set; }

	#region 初始化
	void Awake()
	{
        hallMainRoom.SetEvents(this);
        hallMoreRoom.SetEvents(this);
        hallInTheRoom.SetEvents();

        // For example, at Time.time 5 each timer becomes -5, so the elapsed time 5 - (-5) = 10 is
        // not below 10 and the first click is allowed.
        timer_Refresh = Time.time - 10;
        timer_QuickStart = Time.time - 10;
        timer_CreateTeam = Time.time - 10;

        this.timer = Time.time;

		// Registers UpdateProtocol as the handler for server notifications on this GameObject; the
		// switch in UpdateProtocol decides what each command does here.
		ProtocolMessage.GetInstance().Register(this.gameObject, this.UpdateProtocol);
	}
	
	void Start() {
        // Popup entries are the mode names in the order returned. ChangePopupList finds the mode
        // again by name with List.Find, which takes the first match, so duplicate names would
        // resolve to the earliest mode.
        modeInfos = PVPCenterData.GetInstance().GetModeInfos();
        foreach (PVPModeInfo info in modeInfos) {
            popupList.items.Add(info.name);
        }
    }

    void OnEnable()
    {
        // Asks for hall info and the player's own room again only if more than 30 seconds have
        // passed. Reopening after 31 seconds sends both requests; reopening after 20 seconds keeps
        // the cached data.
        if ((Time.time - this.timer) > 30.0f)
        {
            this.isRefresh = true;
            this.timer = Time.time;
            GameServerNetProcess.GetInstance().SendHallInfoRequest(0, 1);
            GameServerNetProcess.GetInstance().SendCheckMyRoomInfoRequest();
        }
    }
	#endregion

	void Update()
	{

	}
	
	#region 点击处理
	/// <summary>
	/// view 1
	/// </summary>
	public void OpenMoreRoom()
	{
        // If the player is already in a room, opening either list view redirects to the in-room
        // view instead.
        if (PVPCenterData.GetInstance().myRoom != null)
        {
            EnterRoom();
            return;
        }

        _roomType = RoomType.MOREROOM;
        List<RoomInfo> roomInfos = PVPCenterData.GetInstance().roomInfos;
        StartCoroutine(hallMoreRoom.UpdateMoreRooms(roomInfos));
        hallMainRoom.ShowObject(false);
        hallMoreRoom.ShowObject(true);
        hallInTheRoom.ShowObject(false);
	}

	/// <summary>
	/// view 0
	/// </summary>
	public void OpenMainRoom()
    {
        if (PVPCenterData.GetInstance().myRoom != null)
        {
            EnterRoom();
            return;
        }

        _roomType = RoomType.MAINROON;
        List<RoomInfo> roomInfos = null;
        // Only BEACHHEAD filters rooms by difficulty; every other mode lists all of its rooms.
        if(_mode == PVP_MODE.BEACHHEAD)
        {
            roomInfos = PVPCenterData.GetInstance().GetRoomsInfo((int)_mode, (int)_difficulty);
        }
        else
        {
            roomInfos = PVPCenterData.GetInstance().GetRoomsInfo((int)_mode);
        }
        
        StartCoroutine(hallMainRoom.UpdateMainRooms((int)_mode, roomInfos));
        // Each time the main view opens, hallMainRoom's custom input is reset with an empty value
        // and false.
        hallMainRoom.SetCustomInput(string.Empty, false);
        hallMainRoom.ShowObject(true);
        hallMoreRoom.ShowObject(false);
        hallInTheRoom.ShowObject(false);
     }
     

	/// <summary>
	/// view 2
	/// </summary>
	public void EnterRoom()
	{
        // When no room is cached, this shows a message and leaves the current view unchanged. The
        // 1304 case still closes the password box after calling this.
        if (PVPCenterData.GetInstance().myRoom == null)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1475"));
            return;
        }

        _roomType = RoomType.INROOM;
        // Passes whether the password option was ticked in the main hall to the in-room view.
        hallInTheRoom.SetData(hallMainRoom.pwdChecked);

        hallMainRoom.ShowObject(false);
        hallMoreRoom.ShowObject(false);
        hallInTheRoom.ShowObject(true);

	}

    /// <summary>
    /// 退出房间
    /// </summary>
    public void OnExitRoom()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        GameServerNetProcess.GetInstance().SendExitRoomRequest(PVPCenterData.GetInstance().myRoom.roomId);
    }

    public void UpdateMyRoom()
    {
        // With no room cached, this sets isRefresh before sending the hall request, so the 1301
        // reply draws the main list. With a room cached, only the in-room view is refreshed.
        if(PVPCenterData.GetInstance().myRoom == null)
        {
            isRefresh = true;
            hallMainRoom.SetCustomInput(string.Empty, false);
            GameServerNetProcess.GetInstance().SendHallInfoRequest(0, 1);
        }
        else
        {
            hallInTheRoom.UpdateRoom();
        }
    }

	public void SendMoreRoomMsg()
	{
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        OpenMoreRoom();
	}

    public void OnCreateRoom()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // Ten-second cooldown. A press 3.4 seconds after the last one shows 10 - (int)3.4 = 7
        // seconds remaining. The timestamp is updated before the password check, so a create
        // rejected for an empty password still starts the cooldown.
        if ((Time.time - timer_CreateTeam) < 10)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1476"), 10 - (int)(Time.time - timer_CreateTeam)));
            return;
        }
        timer_CreateTeam = Time.time;

        // When the password option is ticked, the typed password must contain at least one
        // character before a room can be created.
        if (hallMainRoom.pwdChecked && hallMainRoom.hallCustomInput.value.Length < 1)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1462"));
            return;
        }
        GameServerNetProcess.GetInstance().SendCreateRoomRequest((int)_mode,(int)_difficulty);
    }

    public void OnSetPassword()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // The typed text is sent to the server as the room password only when the password option
        // is ticked.
        if(!hallMainRoom.pwdChecked)
        {
            hallInTheRoom.SetRoomCustomInput(!hallMainRoom.pwdChecked);
        }
        else
        {
            string p = hallMainRoom.hallCustomInput.value;
            hallInTheRoom.SetRoomCustomInput(hallMainRoom.pwdChecked);
            GameServerNetProcess.GetInstance().SendSetRoomPasswordRequest(p);
        }
        
    }

    public void RefreshRooms()
    {
        // Ignores notifications that arrive while no refresh is pending.
        if (!isRefresh)
        {
            return;
        }

        _roomType = RoomType.MAINROON;
        List<RoomInfo> roomInfos = null;
        if (_mode == PVP_MODE.BEACHHEAD)
        {
            roomInfos = PVPCenterData.GetInstance().GetRoomsInfo((int)_mode, (int)_difficulty);
        }
        else
        {
            roomInfos = PVPCenterData.GetInstance().GetRoomsInfo((int)_mode);
        }
        StartCoroutine(hallMainRoom.UpdateMainRooms((int)_mode, roomInfos));
        hallMainRoom.ShowObject(true);
        hallMoreRoom.ShowObject(false);
        hallInTheRoom.ShowObject(false);
        isRefresh = false;
    }

    public void OnRefresh()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if ((Time.time - timer_Refresh) < 10)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1476"),
                10 - (int)(Time.time - timer_Refresh)));
            return;
        }
        // The timestamp is updated only after the cooldown check passes, so rejected presses do
        // not extend the wait.
        timer_Refresh = Time.time;

        isRefresh = true;
        GameServerNetProcess.GetInstance().SendHallInfoRequest(0, 1);
    }

    public void OnQuickEnterRoom()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if ((Time.time - timer_QuickStart) < 10)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("1476"),
                10 - (int)(Time.time - timer_QuickStart)));
            return;
        }

        timer_QuickStart = Time.time;

        GameServerNetProcess.GetInstance().SendQuickEnterRoomRequest((int)_mode,(int)_difficulty);
    }

    public void ShowPwdBox(RoomInfo info)
    {
        // Stores the room so SetPwdEnterRoom can compare the typed password against it and send
        // its id.
        roomInfo = info;
        pwdInput.value = string.Empty;
        pwdBoxObject.SetActive(true);
    }

    public void ClosePwdBox()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        pwdBoxObject.SetActive(false);
    }

    public void SetPwdEnterRoom()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if(pwdInput.value.Length < 1)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1462"));
            return;
        }
        // The typed text is compared with the password in the cached RoomInfo. The enter request
        // is sent only when they match, and it carries the stored password.
        if(pwdInput.value.Equals(roomInfo.password))
        {
            GameServerNetProcess.GetInstance().SendEnterRoomRequest(roomInfo.roomId, roomInfo.password);
        }
        else
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1463"));
        }
    }

    public void InviteRecommendMembers()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // If the recommendation list is already cached it is shown directly. Otherwise it is
        // requested, and the 1311 reply calls InviteMembers with the type carried in that message.
        if (PVPCenterData.GetInstance().invitedMembers != null && PVPCenterData.GetInstance().invitedMembers.ContainsKey((int)InvitedMemberType.RECOMMENDATION))
        {
            InviteMembers((int)InvitedMemberType.RECOMMENDATION);
        }
        else
        {
            GameServerNetProcess.GetInstance().SendRecommendationListRequest((int)InvitedMemberType.RECOMMENDATION);
        }
    }

    public void InviteGroupMembers()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (PVPCenterData.GetInstance().invitedMembers != null && PVPCenterData.GetInstance().invitedMembers.ContainsKey((int)InvitedMemberType.Ggroup))
        {
            InviteMembers((int)InvitedMemberType.Ggroup);
        }
        else
        {
            GameServerNetProcess.GetInstance().SendRecommendationListRequest((int)InvitedMemberType.Ggroup);
        }
    }

    public void InviteFriendMembers()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        if (PVPCenterData.GetInstance().invitedMembers != null && PVPCenterData.GetInstance().invitedMembers.ContainsKey((int)InvitedMemberType.FRIEND))
        {
            InviteMembers((int)InvitedMemberType.FRIEND);
        }
        else
        {
            GameServerNetProcess.GetInstance().SendRecommendationListRequest((int)InvitedMemberType.FRIEND);
        }
    }

    public void InviteMembers(int type)
    {
        // The dictionary indexer throws if no list is cached for this type. The three invite
        // handlers check ContainsKey first; the 1311 path relies on the list having arrived.
        List<MemberInfo> infos = PVPCenterData.GetInstance().invitedMembers[type];
        StartCoroutine(hallInTheRoom.UpdateMembers(infos,type));
    }

    public void CloseInviteBox()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        hallInTheRoom.SetInviteObject(false);
    }

    private void SetInvitedMember(string pid)
    {
        hallInTheRoom.SetMember(pid);
    }

    /// <summary>
    /// diff defaults to 1, which is EASY. The label shows the name that GetModeInfo returns for
    /// this pair.
    /// </summary>
    public void SetRoomsMode(int type,int diff=1)
    {
        _mode = (PVP_MODE)type;
        _difficulty = (PVP_Difficulty)diff;
        modeLabel.text = PVPCenterData.GetInstance().GetModeInfo(type,diff).name;
    }

    public void StartGame()
    {
        // A room needs at least two members before the battle request is sent.
        if(PVPCenterData.GetInstance().myRoom.members.Count < 2)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1474"));
            return;
        }
        GameServerNetProcess.GetInstance().SendMultiPlayerBattleRequest(null);
    }

    public void ChangePopupList()
    {
        // The first call is absorbed without changing the mode; every later selection is handled.
        if(!isInit)
        {
            isInit = true;
            return;
        }
        string name = UIPopupList.current.value;
        PVPModeInfo info = modeInfos.Find(
            delegate(PVPModeInfo a) {
                return a.name.Equals(name);
            });

        if(info != null)
        {
            // If the player's level is below the mode's level, the previous mode, difficulty and
            // label stay unchanged.
            if (GameData.GetInstance().Level < info.level)
            {
                Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), info.level));
                return;
            }
            _mode = (PVP_MODE)info.type;
            _difficulty = (PVP_Difficulty)info.diff;
            modeLabel.text = info.name;
            List<RoomInfo> roomInfos = null;
            if (_mode == PVP_MODE.BEACHHEAD)
            {
                roomInfos = PVPCenterData.GetInstance().GetRoomsInfo((int)_mode, (int)_difficulty);
            }
            else
            {
                roomInfos = PVPCenterData.GetInstance().GetRoomsInfo((int)_mode);
            }
            StartCoroutine(hallMainRoom.UpdateMainRooms((int)_mode, roomInfos));
        }

    }
	#endregion

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        // Dispatches server notifications by CMD number; numbers not listed here are ignored.
        switch (para.CMD)
        {
            case 1301:
                RefreshRooms();
                break;
            case 1302:
                // For 1302, a ticked password option leads to setting the password; otherwise the
                // in-room view opens.
                if(hallMainRoom.pwdChecked)
                {
                    OnSetPassword();
                }
                else
                {
                    EnterRoom();
                }
                break;
            case 1303:
                // For 1303, the in-room view opens only if it is not already showing.
                if(!hallInTheRoom.isShow)
                {
                    EnterRoom();
                }
                break;
            case 1304:
                EnterRoom();
                ClosePwdBox();
                break;
            case 1305:
                OpenMainRoom();
                break;
            case 1306:
                UpdateMyRoom();
                break;
            case 1307:
                UpdateMyRoom();
                break;
            case 1308:
                SetInvitedMember(((PVPCenterDataReflctive)para).Pid);
                break;
            case 1311:
                InviteMembers(((PVPCenterDataReflctive)para).MemberType);
                break;
            case 1312:
                UpdateMyRoom();
                break;
            case 1314:
                EnterRoom();
                break;
        }
    }
}




/// <summary>
/// 邀请弹窗
/// </summary>
public class PVPInviteHint : MonoBehaviour
{
    public UIGrid grid;
    public UIScrollView scrollView;

    private int x = 0;
    /// <summary>
    /// Item slots are the children already under the grid when Awake runs, and Show never creates
    /// new ones. With 3 children and 5 invitations, only the first 3 invitations appear.
    /// </summary>
    private List<InviteItem> hintList = new List<InviteItem>();

    void Awake()
    {
        Init();

        ProtocolMessage.GetInstance().Register(this.gameObject, this.UpdateProtocol);
    }

    public void Init()
    {
        foreach (Transform a in grid.transform)
        {
            InviteItem item = a.GetComponent<InviteItem>();
            hintList.Add(item);
        }
        grid.Reposition();
        scrollView.ResetPosition(true);
    }

    public void Show()
    {
        List<InviteMessage> list = PVPCenterData.GetInstance().GetInvitedMessageInfos();
        int c = list.Count;
        // Slots beyond the invitation count are hidden, so slots left over from an earlier, longer
        // list are cleared.
        for (int i = 0; i < hintList.Count;i++ )
        {
            if(i < c)
            {
                hintList[i].SetRoomId(list[i].roomId,list[i].member.name,list[i].modeName);
                hintList[i].Show();
            }
            else
            {
                hintList[i].Hide();
            }
        }
        gameObject.SetActive(true);
        grid.Reposition();
        scrollView.ResetPosition(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void UpdateItems()
    {
        // Once the player has a room, the invitation popup closes; otherwise the grid is only laid
        // out again.
        if(PVPCenterData.GetInstance().myRoom != null)
        {
            Close();
        }
        else
        {
            grid.Reposition();
        }
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            case 1310:
                UpdateItems();
                break;
        }
    }
}



public class PVPRoomItem : MonoBehaviour
{
    private const string ITEMPATH = "Art/UI/PVPCenter/PVPRoomItem1";

    public UILabel roomNameLabel;
    public UILabel roomLevelLabel;
    public UILabel roomNumberLabel;
    public UILabel roomModeLabel;
    public UILabel enterLabel;
  
    private List<RoomInfo> roomInfos;
    private RoomInfo roomInfo;

    private PVPCenterUI centerUI;
    /// <summary>
    /// Holds the GameObject name this row was last bound to. Init clears it so the next LateUpdate
    /// binds the row again.
    /// </summary>
    private string tname = string.Empty;

    void Start()
    {
        enterLabel.text = GameLangrage.GetCharactor("1421");
    }

    /// <summary>
    /// A row binds again whenever its GameObject name changes. The name is parsed as an index into
    /// roomInfos, so a row renamed "4" shows roomInfos[4]. A name that is not a number makes
    /// int.Parse throw.
    /// </summary>
    void LateUpdate()
    {
        if (roomInfos == null)
            return;
        if (tname.Equals(gameObject.name))
            return;
        tname = gameObject.name;
        roomInfo = roomInfos[int.Parse(tname)];
        SetData();
    }

    public static PVPRoomItem Clone(Transform parent)
    {
        GameObject a = ResourceLoadManage.GetInstance().CloneResource(ITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
        // After the clone is parented, its local position and scale are reset so it sits at the
        // parent's origin at unit size.
        a.transform.parent = parent;
        a.transform.localPosition = Vector3.zero;
        a.transform.localScale = Vector3.one;
        PVPRoomItem item = a.GetComponent<PVPRoomItem>();
        return item;
    }

    public void SetRoomInfo(List<RoomInfo> infos)
    {
        roomInfos = infos;
    }

    private void SetData()
    {
        PVPModeInfo info = PVPCenterData.GetInstance().GetModeInfo(roomInfo.type,roomInfo.diff);
        // The room title is built from the first member's name, so each room needs at least one
        // member.
        roomNameLabel.text = string.Format(GameLangrage.GetCharactor("1464"), roomInfo.members[0].name);
        roomLevelLabel.text = info.level.ToString();
        roomNumberLabel.text = roomInfo.members.Count.ToString();
        roomModeLabel.text = info.name;
    }

    public void Init()
    {
        tname = string.Empty;
    }

    public void SetCenterUI(PVPCenterUI centerUI)
    {
        this.centerUI = centerUI;
    }

    public RoomInfo GetRoomInfo()
    {
        return roomInfo;
    }

    public void OnApplyFor()
    {
        PVPModeInfo info = PVPCenterData.GetInstance().GetModeInfo(roomInfo.type,roomInfo.diff);
        if (GameData.GetInstance().Level < info.level)
        {
            Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), info.level));
            return;
        }
        // A room is full when its member count reaches the count for its mode and difficulty.
        if(roomInfo.members.Count >= info.count)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1466"));
            return;
        }


        // A null or empty password enters directly; any other password goes through PVPCenterUI's
        // password box first.
        if(roomInfo.password != null && !roomInfo.password.Equals(string.Empty))
        {
            centerUI.ShowPwdBox(roomInfo);
        }
        else
        {
            GameServerNetProcess.GetInstance().SendEnterRoomRequest(roomInfo.roomId, roomInfo.password);
        }
    }
}

public class RoomMember : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel powerLabel;       // 战力
    public UILabel vipLabel;
    public UISprite iconSprite;
    public GameObject iconObject;
    public GameObject ctrObject;

    private MemberInfo info;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetData(MemberInfo info)
    {
        this.info = info;
        nameLabel.text = info.name;
        levelLabel.text = GameLangrage.GetCharactor("69") + info.level;
        powerLabel.text = string.Format(GameLangrage.GetCharactor("718"), info.power);
        vipLabel.text = GameLangrage.GetCharactor("727") + info.vip;
        iconSprite.spriteName = info.icon;
    }

    public void Show()
    {
        // Show and Hide change the icon only when its state differs.
        if(!iconObject.activeSelf)
        {
            iconObject.SetActive(true);
        }
    }
    public void Hide()
    {
        if (iconObject.activeSelf)
        {
            iconObject.SetActive(false);
        }
    }

    public void ShowCtrObject(bool isShow)
    {
        ctrObject.SetActive(isShow);
    }

    public MemberInfo GetInfo()
    {
        return info;
    }

    public void OnChangeHost()
    {
        GameServerNetProcess.GetInstance().SendChangeRoomOwnerRequest(info.pid);
    }

    public void OnKick()
    {
        GameServerNetProcess.GetInstance().SendKickOutRoomRequest(info.pid);
    }

    public void OnInvite()
    {
        // If the recommendation list is cached, notification 1311 is raised locally through
        // PVPCenterData.Notice. PVPCenterUI answers 1311 by calling InviteMembers; otherwise the
        // list is requested from the server.
        if (PVPCenterData.GetInstance().invitedMembers != null && PVPCenterData.GetInstance().invitedMembers.ContainsKey((int)InvitedMemberType.RECOMMENDATION))
        {
            PVPCenterData.GetInstance().Notice(1311, 1, 1, 0, string.Empty, string.Empty);
        }
        else
        {
            GameServerNetProcess.GetInstance().SendRecommendationListRequest((int)InvitedMemberType.RECOMMENDATION);
        }
    }
}
