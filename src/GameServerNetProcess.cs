/*
 * Runs the client's three game connections from one MonoBehaviour: the main game socket (usocket),
 * a separate group-fight socket (ugSocket) and a BattleSocket for real-time battles. Incoming
 * messages are pushed as command and MemoryStream pairs into one of three locked queues by
 * PutMessage, PutPVPMessage and PutGroupFightMessage. Update drains them on the main thread,
 * negating each command and switching it to a deserializer in this class or to a data singleton
 * elsewhere. Update also runs the connection state machine: a connect timeout with up to three
 * retries, a periodic ping, an inactivity check against receiveMessageTime that leads to reconnect
 * or a return-to-login prompt, and reconnects requested through needReConnect or netHasError.
 * Login runs Connected, AuthRequestCtoS, AuthStoC, optionally CreatePlayerResponse, then
 * SendResRequestMessage, while the many Send methods each fill one protobuf request and send it
 * over one of the three channels.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ProtoBuf;
using CSProtoData;
using cocosocket4unity;
using BehaviorDesigner.Runtime;
using BattleClient;


public class GameServerNetProcess : MonoBehaviour {
    const string ip = "203.0.113.10";

	/// <summary>
	/// Measured in seconds of accumulated Time.deltaTime while isConnecting. Update closes an
	/// attempt whose counter reaches this value and then retries, so each attempt gets about 20
	/// seconds of frame time whatever the frame rate.
	/// </summary>
	const float CONNECT_SERVER_TIME = 20f;
	/// <summary>
	/// Seconds of accumulated Time.deltaTime between heartbeats. Once sendMessagetTime passes this
	/// value, Update sends a ping and resets the counter; at 30 frames per second that is roughly
	/// every 300 frames.
	/// </summary>
	const float HEART_TIME = 10f;
    //超时后不能重连
    public const float CANT_CONNECT_TIME = 600f;
    //需要重连
    public const float NEED_RECONNECT_TIME = 60f;
    //需要同步
    public const float NEED_SYNC_TIME = 30f;
    /// <summary>
    /// Interprets CheatResponse.type in GMCommandResponse. ADDRES leads to a resource refresh and
    /// ADDITEM to a package refresh; any other value is ignored.
    /// </summary>
    enum CheatType:int{
        ADDRES   =  1,
        ADDITEM  =  2, 
    }
    /// <summary>
    /// Seconds of frame time spent on the current connect attempt. Update advances it only while
    /// isConnecting, and CloseConnect and ReConnect set it back to 0.
    /// </summary>
    float currentConnectTime = 0;     //连接计时
    /// <summary>
    /// Reset only after Update's heartbeat ping, so it counts seconds since the last ping. Other
    /// sends through SendNetMessage do not touch it.
    /// </summary>
    float sendMessagetTime = 0;       //发送消息时间
    /// <summary>
    /// Stamped with Game.time by SetRecvTime and by most main-queue handlers. Update compares
    /// Game.time against it for the reconnect and give-up limits, and skips that check while it is
    /// 0 or below.
    /// </summary>
    long receiveMessageTime = 0;    //接受消息时间
    /// <summary>
    /// Set by Connected and cleared by CloseConnect, ClearSocket and ReConnect. Queue draining,
    /// heartbeats and the inactivity check in Update all run only while it is true, so received
    /// messages wait in their queues while disconnected.
    /// </summary>
    bool isConnected = false;       //是否已连接
    /// <summary>
    /// Set by InitNetWork and cleared by Connected, CloseConnect, ClearSocket and ReConnect. While
    /// it is true, Update runs the CONNECT_SERVER_TIME countdown.
    /// </summary>
    bool isConnecting = false;      //正在连接
    /// <summary>
    /// Last text passed to Error, which compares it against the two messages it treats as a
    /// deliberate close.
    /// </summary>
    string socketError = string.Empty;   //socket回报的错误信息
    /// <summary>
    /// Keeps ConnectGameServer from starting a second login while one is in flight. It is cleared
    /// when a connect starts and set again by Error, by a failed InitNetWork and by
    /// ReturnSignScene; CanClickConnect exposes it.
    /// </summary>
    bool canClickConnectBtn = true;
    /// <summary>
    /// The main connection's listener, framing protocol and socket are replaced by fresh instances
    /// on every InitNetWork call. SendNetMessage goes through listner and usocket, so no
    /// main-connection send can work before the first InitNetWork.
    /// </summary>
    cocosocket4unity.SocketListner listner = null;
    cocosocket4unity.USocket usocket = null;
    cocosocket4unity.Protocal protocal = null;

    /// <summary>
    /// Main-connection messages. PutMessage adds to it under lock, and Update drains one message
    /// per frame through DealWithMessageList while holding the same lock.
    /// </summary>
    private Queue<NetMsg> netMessageList = new Queue<NetMsg>();  //收到的消息列表
    /// <summary>
    /// Messages from the BattleSocket callback, queued by PutPVPMessage except for the battle pong,
    /// which is handled on arrival. DealWithPVPMessageList empties the whole queue in one call.
    /// </summary>
    private Queue<NetMsg> netPVPMessageList = new Queue<NetMsg>();  //PVP收到的消息列表
    /// <summary>
    /// Group-fight messages queued by PutGroupFightMessage and drained one per frame.
    /// InitGroupFightNetWork empties it whenever it builds a new group-fight socket.
    /// </summary>
    private Queue<NetMsg> netGroupFightMessageList = new Queue<NetMsg>();  //旗帜战收到的消息列表
    /// <summary>
    /// Created once in Start with OnReceiveBattleData as its receive handler. OpenBattleSocket and
    /// CloseBattleSocket reuse this single object across battles.
    /// </summary>
    private BattleSocket battleSocket;

    // gvg相关
    private cocosocket4unity.USocket ugSocket = null;
    /// <summary>
    /// Second connection used for group fight, built by InitGroupFightNetWork together with
    /// ugListner. IsGroupFightIsConnect, SendPingMessage and SendGroupFightNetMessage test whether
    /// ugSocket is non-null, and CloseGroupConnect sets it back to null.
    /// </summary>
    private cocosocket4unity.Protocal ugProtocal = null;
    private cocosocket4unity.SocketListner ugListner = null;

    //延迟时间
    public long pvpDelayTime = 0;

    /// <summary>
    /// Set by ReConnect. When the resource response arrives with this flag set, a ping is sent and
    /// serverTime is zeroed; Pong then resets the clock list and clears the flag.
    /// </summary>
    bool isReConnect = false;  //是否是断线重连
    /// <summary>
    /// Static instance returned by GetInstance. It is assigned in Start, so it is null until this
    /// component's Start has run, and a second instance's Start would replace it.
    /// </summary>
    private static GameServerNetProcess gnp;
    /// <summary>
    /// Raised by Error and SetNeedReconnect. Update acts on it only while isConnected, turning it
    /// into SetReconnect unless needReutrnSign is set.
    /// </summary>
    bool netHasError = false;
    bool isHost = false;
    int sendMsgCount = 0;

    public bool IsHost
    {
        get { return isHost; }
        set { isHost = value; }
    }

	/// <summary>
	/// Start, not Awake, publishes gnp and creates the BattleSocket. Scripts calling GetInstance
	/// from their own Awake before this Start get null, and battle sends made before it find
	/// battleSocket null.
	/// </summary>
	void Start () {
        gnp = this;
        battleSocket = new BattleSocket(OnReceiveBattleData, 40960, 10);
	}

    public static GameServerNetProcess GetInstance()
    {
        return gnp;
    }

    /// <summary>
    /// Copies the length bytes that begin at offset into an array of its own, so the queued
    /// MemoryStream no longer refers to the array the socket passed in. For example, offset 4 and
    /// length 10 copy source bytes 4 to 13 into positions 0 to 9. The stream then goes through
    /// PutPVPMessage, which handles it at once if it is the battle pong.
    /// </summary>
    public void OnReceiveBattleData(BattleSocket socket, short cmd, byte[] data, int offset, int length)
    {
        byte[] newData = new byte[length];
        Array.Copy(data, offset, newData, 0, length);

        MemoryStream stream = new MemoryStream(newData, 0, length);
        PutPVPMessage(cmd, stream);
    }

    /// <summary>
    /// Unlike SendNetMessage, this passes the object to BattleSocket.Send without serializing it
    /// here, with the payload first and the command second. It needs Start to have created
    /// battleSocket.
    /// </summary>
    public void SendBattleNetMessage<T>(short cmd, T data)
    {
        battleSocket.Send(data, cmd);
    }

    /// <summary>
    /// Closes the battle connection but keeps the BattleSocket object, so OpenBattleSocket can
    /// reuse it. Does nothing before Start has run.
    /// </summary>
    public void CloseBattleSocket()
    {
        if (battleSocket != null)
            battleSocket.Close();
    }
    /// <summary>
    /// Reopens the single BattleSocket created in Start with this battle's token, conv, host and
    /// port. Does nothing if Start has not run yet.
    /// </summary>
    public void OpenBattleSocket(string token, uint conv, string host, ushort port)
    {
        if (battleSocket != null)
            battleSocket.Open(token, conv, host, port);
    }

	/// <summary>
	/// Unlike SetReconnect, this only raises netHasError. Update acts on that flag only while
	/// isConnected, and not after CanNotReconnectGame has set needReutrnSign.
	/// </summary>
	public void SetNeedReconnect()
	{
        netHasError = true;
	}
    /// <summary>
    /// Counts the timed-out attempts that Update has already retried. After three retries, the
    /// fourth timeout shows a message box instead of retrying; Connected resets the count to 0.
    /// </summary>
    int connectTime = 0;
    /// <summary>
    /// Set by SetReconnect. Update checks it before any connection state, so it takes effect on the
    /// next frame even when the client is not connected.
    /// </summary>
    bool needReConnect = false;
	/// <summary>
	/// Each frame runs, in order: a pending reconnect, which ends the frame; the connect countdown;
	/// and, while connected, error handling, the inactivity check, the heartbeat and the three
	/// queues. The error and inactivity branches return early, so queued messages wait at least one
	/// more frame when either fires.
	/// </summary>
	void Update () {
        // Both the main and the group-fight connections are closed before ReConnect builds a new
        // main socket. The group-fight socket is not rebuilt here; Connected asks for GVG info
        // again if the group-fight scene is open, and SetGVGInfo can then reopen it.
        if (needReConnect)
        {
            Common.ShowConnectUI(true, false);
            Debug.Log("needReConnect");
            needReConnect = false;
            CloseConnect();
            CloseGroupConnect();            //关闭旗帜战连接
            ReConnect();
            return;
        }
        if (isConnecting)
        {
            if (currentConnectTime >= CONNECT_SERVER_TIME)
            {
                CloseConnect();
                Common.ShowConnectUI(false, false);
                currentConnectTime = 0;
                // connectTime counts retries. Timeouts with connectTime 0, 1 and 2 call ReConnect
                // and raise it to 1, 2 and 3; the fourth timeout finds 3 and shows the failure
                // box. An unreachable server therefore takes about four times CONNECT_SERVER_TIME,
                // roughly 80 seconds, before the player is told.
                if (connectTime < 3)
                {
                    isConnecting = false;
                    // ReConnect sets isReConnect, so a first login that only succeeds on a retry
                    // follows the reconnect path in the resource response and in Pong.
                    ReConnect();
                    connectTime++;
                }
                else
                {
                    // After the last retry isConnecting is cleared, so the countdown stops.
                    // Nothing further happens until some caller starts a new connect.
                    MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, GameLangrage.GetCharactor("113"), null,
                            string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
                    isConnecting = false;
                }
            }
            // This also runs in a frame where the attempt has just timed out and been restarted,
            // so the new countdown begins at one frame's deltaTime instead of 0.
            currentConnectTime += Time.deltaTime;
        }
        if (isConnected)
        {
            // The flag is cleared first so each error is handled once. After CanNotReconnectGame
            // has set needReutrnSign, errors no longer start a reconnect, which leaves the
            // return-to-login box in charge.
            if (netHasError)
            {
                netHasError = false;
                Common.ShowConnectUI(false, false);
                if (!needReutrnSign)
                {
                    SetReconnect();
                }
                return;
            }
            // Without a Game instance the frame ends before the inactivity check and the queue
            // draining, so messages stay queued until a Game exists.
            if (Game.GetInstance() == null)
                return;

            // With NEED_RECONNECT_TIME at 60 and CANT_CONNECT_TIME at 600, in the units of
            // Game.time: a last stamp of 1000 and a time of 1059 does nothing. A time of 1070
            // gives a difference of 70 and a reconnect, and 1700 gives 700 and the give-up path.
            // The upper bound on the first test keeps the two branches apart.
            if (receiveMessageTime > 0)
            {
                if (Game.GetInstance().time - receiveMessageTime >= NEED_RECONNECT_TIME && Game.GetInstance().time - receiveMessageTime < CANT_CONNECT_TIME)
                {
                    SetReconnect();
                    return;
                }
                else if(Game.GetInstance().time - receiveMessageTime >= CANT_CONNECT_TIME)
                {
                    CanNotReconnectGame();
                    return;
                }
            }
            // sendMessagetTime grows by deltaTime at the end of each connected frame.
            // SendPingMessage also pings the group-fight socket when one exists.
            if (sendMessagetTime > HEART_TIME)
            {
                SendPingMessage();
                sendMessagetTime = 0;
            }
            if (netMessageList.Count > 0)
            {
                // The lock is held for the whole handler, so a PutMessage from another thread
                // waits until the handler returns. The Count test above is made without the lock
                // and only decides whether to try.
                lock (netMessageList)
                {
                    DealWithMessageList();
                }
            }
            //pvp消息
            if(netPVPMessageList.Count > 0)
            {
                // Every battle handler runs inside this queue's lock. Battle messages are also
                // processed only while the main connection is up.
                lock (netPVPMessageList)
                {
                    DealWithPVPMessageList();
                }
            }
            if(netGroupFightMessageList.Count > 0)
            {
                // Group-fight messages are held back whenever the main connection is down, even if
                // ugSocket is still open.
                lock (netGroupFightMessageList) 
                {
                    DealWithGroupFightMessageList();
                }
            }

            sendMessagetTime += Time.deltaTime;
           
        }
	}
    bool needReutrnSign = false;
    /// <summary>
    /// Shows a box that is given the name ReturnSignScene and this gameObject, then closes both
    /// connections. needReutrnSign stays set until ReturnSignScene runs, and it keeps Update from
    /// turning later errors into reconnects.
    /// </summary>
    public void CanNotReconnectGame()
    {
        needReutrnSign = true;
        MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTER, GameObject.Find("UICamera"), "ReturnSignScene", gameObject, GameLangrage.GetCharactor("113"), null,
                                                    string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        ClearSocket();
        ClearGroupFightSocket();
    }
    /// <summary>
    /// 回到登录场景
    /// </summary>
    public void ReturnSignScene()
    {
        //清消消息队列数据
        ProtocolMessage.GetInstance().Reset();
        // Reached from the boxes that CanNotReconnectGame and KickOutNotify create with this
        // method's name, and directly from ClearPlayerResponse. Timers are cleared before the
        // Landing scene is loaded.
        ClockTimerManager.GetInstance().ClearClockList();
        // S2CGETRESRESPONSE reads a Camp of -1 as a fresh login. The next resource response then
        // requests guide info and sends the player through the loading scene again.
        GameData.GetInstance().Camp = -1;    //设置到登录界面
        Application.LoadLevel("Landing");
        // Clearing needReutrnSign re-enables automatic reconnect on errors, and canClickConnectBtn
        // lets ConnectGameServer start a new login.
        needReutrnSign = false;
        canClickConnectBtn = true;
        
    }
    /// <summary>
    /// 关闭Socket
    /// </summary>
    public void ClearSocket()
    { 
        // The flags below are cleared even when usocket was never created; CloseConnect alone
        // would do nothing in that case.
        CloseConnect();
        isConnecting = false;
        isConnected = false;
    }

    public void ClearGroupFightSocket() 
    {
        CloseGroupConnect();
    }

    /// <summary>
    /// 同步数据
    /// </summary>
    public void SyncGameInfo()
    {
        // Shows the connecting indicator; the S2CGETRESRESPONSE branch hides it again once the
        // resource data arrives.
        Common.ShowConnectUI(true, false);
        
        SendResRequestMessage();
    }

	#region 处理收到消息
	/// <summary>
	/// 处理PVP队列的包
	/// </summary>
	public void DealWithPVPMessageList()
	{
		// Empties the whole queue in one call, unlike the main and group-fight queues, which give
		// up one message per call. Update holds the queue's lock around this call.
		while(netPVPMessageList.Count > 0)
		{
			NetMsg netMsg = netPVPMessageList.Dequeue();
			int cmd = netMsg.cmd;
			// Commands are queued negated; multiplying by -1 restores the value the enum constants
			// use, so a queued -42 is matched as 42.
			cmd *= -1;
			MemoryStream stream = netMsg.stream;
			
            // Cases come from two enums, PVPMessageCmd and MessageCmdConstant, both compared as
            // int. A command that matches neither is dropped.
            switch (cmd)
			{
                case (int)PVPMessageCmd.ON_B2C_UPDATE_FLAGSTATUS:
                     PVPSystem.GetInstance().DealB2CUpdateFlagStatus(cmd, stream);
                    break;
                case (int)PVPMessageCmd.ON_B2C_CAPTURE_FLAG:
                     PVPSystem.GetInstance().DealB2CCaptureFlag(cmd, stream);
                    break;
                case (int)PVPMessageCmd.ON_B2C_DAMAGE:
                     PVPSystem.GetInstance().DealB2CDamage(cmd,stream);
                    break;
                case (int)PVPMessageCmd.ON_B2C_SETSCORE:
                     PVPSystem.GetInstance().DealB2CSetSocre(cmd, stream );
                    break;
                case (int)PVPMessageCmd.ON_B2C_CREATEARMY:
                     PVPSystem.GetInstance().DealB2CCreateArmy(cmd,stream);
                    break;
                case (int)PVPMessageCmd.ON_USESKILL:
                     PVPSystem.GetInstance().DealUseSkill(cmd, stream);
                    break;
                case (int)PVPMessageCmd.ON_B2C_BATTLE_FIELD_DATA:
                     PVPSystem.GetInstance().DealBattleFieldData(cmd, stream);
                    break;
                case (int)PVPMessageCmd.ON_B2C_PUSH_ALL_BATTLE_DATA:
                     PVPSystem.GetInstance().DealB2CPullAllBattleData(cmd,stream);
                    break;
                case (int)PVPMessageCmd.ON_B2C_KICK:
                     PVPSystem.GetInstance().DealB2CKick(cmd, stream);
                    break;
                case (int)MessageCmdConstant.B2C_BATTLE_STATE:
                     PVPSystem.GetInstance().SetBattleStateResponse(cmd, stream);
                    break;
                case (int)MessageCmdConstant.B2C_MULTI_DEFENCE_ENEMY_WAVE_NOTIFY:
                     PVPSystem.GetInstance().SetMultiDefenceEnemyWaveNotify(cmd, stream);
                    break;
                case (int)MessageCmdConstant.B2C_MULTI_DEFENCE_ENEMY_CREATED_NOTIFY:
                     PVPSystem.GetInstance().SetMultiDefenceEnemyCreatedNotify(cmd, stream);
                    break;
                case (int)MessageCmdConstant.B2C_MULTI_DEFENCE_BUY_CREATE_POINT:
                     PVPSystem.GetInstance().DealB2CBuyPoint(cmd, stream);
                    break;
                case (int)MessageCmdConstant.B2C_MULTI_DEFENCE_SCORE_CHANGE_NOTIFY:
                     PVPSystem.GetInstance().SetMultiDefenceScoreChangeNotify(cmd, stream);
                    break;
                // This is the only battle-queue case that refreshes receiveMessageTime.
                case (int)PVPMessageCmd.ON_MATCH_CANCEL:
                     PVPData.GetInstance().SetMatchCancelResponse(cmd, stream);
                     receiveMessageTime = Game.GetInstance().time;
                    break;
                case (int)PVPMessageCmd.ON_MATCH_BATTLE_CONFIRM:
                     PVPData.GetInstance().SetMatchBattleConfirmResponse(cmd, stream);
                    break;
                case (int)PVPMessageCmd.ON_MATCH_START_LOADING_NOTIFY:
                     PVPData.GetInstance().SetMatchStartLoadingNotify(cmd, stream);
                    break;
                case (int)PVPMessageCmd.ON_MATCH_BATTLE_LOADING:
                     // Only the loading message checks that PVPSystem exists; the other PVPSystem
                     // cases call it directly.
                     if (PVPSystem.GetInstance() != null)
                         PVPSystem.GetInstance().DealLoadingMsg(cmd, stream);
                    break;
                case (int)PVPMessageCmd.ON_BATTLE_ACTION:
                     PVPSystem.GetInstance().SetBattleActionRequest(cmd, stream);
                    break;
                case (int)PVPMessageCmd.ON_BATTLE_HOST:
                     PVPData.GetInstance().SetBattleHostNotify(cmd, stream);
                    break;
                case (int)PVPMessageCmd.ON_BATTLE_START_NOTIFY:
                     PVPSystem.GetInstance().SetBattleStartNotify(cmd, stream);
                    break;
            }
		}
	}
	/// <summary>
	/// 新的每条指令要在这里添加处理逻辑
	/// </summary>
    public void DealWithMessageList()
    {
        // Takes exactly one message per call, so with Update calling it once a frame a backlog of
        // N messages takes N frames. Queue.Dequeue throws on an empty queue, which Update avoids
        // by checking Count first.
        NetMsg netMsg = netMessageList.Dequeue();
        int cmd = netMsg.cmd;
        cmd *= -1;
        MemoryStream stream = netMsg.stream;
        switch (cmd)
        {
            // Every case stamps receiveMessageTime after its handler except S2CBATTLEENDNOTIFY and
            // the three multi-defence cases further down, so almost any reply holds off the
            // inactivity check in Update. A command not listed here is dropped without a stamp.
            case (int)MessageCmdConstant.S2CPONG:
                Pong(stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CAUTH:
                AuthStoC(stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CCREATEPLAYER:
                CreatePlayerResponse(stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CGETRESRESPONSE:
                {
                    // Hides the indicator shown by SyncGameInfo or by the reconnect branch at the
                    // top of Update.
                    Common.ShowConnectUI(false, false);
                    //是否是重新登陆的主城
                    bool isNewLogin = false;
                    // Camp is read before SetRes runs, so the fresh-login test reflects the -1
                    // left by ReturnSignScene rather than anything this response writes.
                    if (GameData.GetInstance().Camp == -1)
                    {
                        isNewLogin = true;
                    }
                    GameData.GetInstance().SetRes(cmd, stream);
                    // On a reconnect, the server time is zeroed and a ping is sent so that the
                    // next Pong takes its first-time path, which resets the clock list and clears
                    // isReConnect.
                    if (isReConnect)
                    {
                        SendPingMessage();
                        Game.GetInstance().serverTime = 0;  //销毁服务器时间
                    }

                    // For a fresh login the guide info request follows. GuideInfoResponse
                    // overwrites nextSceneName when it succeeds, so the NewBigMap value set here
                    // is replaced in that case.
                    if (isNewLogin)
                    {
                        SendGuideInfoRequest();
                        Game.GetInstance().nextSceneName = "NewBigMap";
                    }
                    
                    receiveMessageTime = Game.GetInstance().time;

                    break;
                }
            case (int)MessageCmdConstant.S2CNICKNAME:

                // A null Pid means no player exists yet, so the nickname goes to CampSelect on the
                // Main Camera. Otherwise it goes to the character panel only when that anchor
                // exists, and is dropped if not.
                if (Game.GetInstance().Pid == null)
                {
                    GameObject.Find("Main Camera").GetComponent<CampSelect>().SetNickNameResponse(stream);
                }
                else
                {
                    if (MainUI.GetInstance().mainScene.charactorAnchor != null)
                    {
                        MainUI.GetInstance().mainScene.charactorAnchor.GetComponent<CharactorInfo>().SetNickName(stream);
                    }
                }
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CTECISRESPONSE:
                ScienceData.GetInstance().SetScienceItemData(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CSCIENCEDEVRESPONSE:
                ScienceData.GetInstance().SetScienceDevResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CSCIENCESPDUPRESPONSE:
                Common.ShowConnectUI(false, false);
                ScienceData.GetInstance().SetScienceSpdUpResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2C_BUY_SCIENCE_NUMB_RESPONSE:
                ScienceData.GetInstance().SetBuyScienceNumbResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CCAMPRESPONSE:
                CampData.GetInstance().SetUnitInfo(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CRENAMERESPONSE:
                GameData.GetInstance().RenameAndIconResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            
            case (int)MessageCmdConstant.S2CCAMPUNITTINGRESPOSE:
                CampData.GetInstance().UpdateBuildUnitRespose(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CCAMPUNITSPDUPRESPONSE:
                CampData.GetInstance().UpdateBuildUnitSpdUpResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CSETCURRENTTEAMRESPONSE:
                ArmyListData.GetInstance().SetCurrentTeamResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CEXCHANGERESPONSE:
                Common.ShowConnectUI(false, false);
                GameData.GetInstance().SetExchangeResResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CBUYRESPONSE:
                GameData.GetInstance().SetBuyResResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CPURCHASEINFO:
                GameData.GetInstance().SetPurchaseInfo(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CTEAMINFORESPONSE:
                ArmyListData.GetInstance().SetArmyList(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CTEAMSETTINGRESPONSE:
                ArmyListData.GetInstance().ArmyListSettingResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CSKILLSINFORESPONSE:
                SkillData.GetInstance().SetSkillInfo(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CSKILLUPGRESPONSE:
                SkillData.GetInstance().UpgradeSkillResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CSKILLCARRYRESPONSE:
                SkillData.GetInstance().SetCarrySkill(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            case (int)MessageCmdConstant.S2CLEVELUPUNITRESPONSE:
                CampData.GetInstance().SetLevelupUnitResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;

                break;
            
            case (int)MessageCmdConstant.S2CPKGRESPONSE:
                ItemData.GetInstance().SetData(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CSELLITEMRESPONSE:
                ItemData.GetInstance().SetSellResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CMERGEITEMRESPONSE:
                ItemData.GetInstance().SetCombineItemResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CUSEITEMRESPONSE:
                ItemData.GetInstance().SetUseItemResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            // Only refreshes the activity stamp; the payload is not read.
            case (int)MessageCmdConstant.S2CCFREATEOPTREEQUIP:
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CCLAZUPRESPONSE:
                CampData.GetInstance().UpdateUnitClzaupResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CEQUIMENTLEVEUPRESPONSE:
                CampData.GetInstance().UpdateLevelupEquipResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CSECTIONINFORESPONSE:
                LevelData.GetInstance().SetSectionInfo(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CFBINFORESPONSE:
                LevelData.GetInstance().SetFBInfo(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CFBMONSTERINFORESPONSE:
                LevelData.GetInstance().SetFBMonsterInfoList(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CFBFIGHTRESPONSE:
                LevelData.GetInstance().Fighting(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CFBWISPINFORESPONSE:
                LevelData.GetInstance().SetFBWispInfo(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CFBRESETRESPONSE:
                LevelData.GetInstance().SetFBResetResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CBATTLEINFORESPONSE:
                MainUI.GetInstance().fightUI.ShowFightResult(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case(int)MessageCmdConstant.S2CMAILLISTRESPONSE:
                MailData.GetInstance().SetMailDataInfo(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case(int)MessageCmdConstant.S2CREADMAILRESPONSE:
                MailData.GetInstance().UpdateData(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case(int)MessageCmdConstant.S2CTAKEATTACHMENTRESPONSE:
                MailData.GetInstance().SetTakeAttachmentResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case(int)MessageCmdConstant.S2CDELETEMAILRESPONSE:
                MailData.GetInstance().SetDeleteMailResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case(int)MessageCmdConstant.S2CSENDMAILRESPONSE:
                MailData.GetInstance().SetSendMailResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case(int)MessageCmdConstant.S2CCOLLECTMAILRESPONSE:
                MailData.GetInstance().SetCollectMailResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CCANCELCOLLECTRESPONSE:
                MailData.GetInstance().SetCancelCollectResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case(int)MessageCmdConstant.S2CCHATRESPONSE:
                ChatData.GetInstance().SetData(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case(int)MessageCmdConstant.S2CRESISTINFORESPONSE:
                // Called through GetInstance rather than directly; with the usual single instance
                // that is this object.
                GameServerNetProcess.GetInstance().ResistInfoReponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case((int)MessageCmdConstant.S2CSTARTRESISTRESPONSE):
                LevelData.GetInstance().SetStartResistResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case((int)MessageCmdConstant.S2CRESISTFIGHTRESULTRESPONSE):
                LevelData.GetInstance().SetPataRoundResult(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case((int)MessageCmdConstant.S2CRESISTSWEEPRESPONSE):
                LevelData.GetInstance().SetResistSweepResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case((int)MessageCmdConstant.S2CFBGETSTARREWARDRESPONSE):
                LevelData.GetInstance().SetFBGetStarRewardResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case((int)MessageCmdConstant.S2CNOTICENOTIFY):
                BroadcastData.GetInstance().SetNoticeNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case((int)MessageCmdConstant.S2CRESISTRESETRESPONSE):
                LevelData.GetInstance().SetResistResetResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case((int)MessageCmdConstant.S2CRESISTBOXESRESPONSE):
                LevelData.GetInstance().SetRecvResistBoxResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CITEMRANDOMRESPONSE:
                GameData.GetInstance().SetItemRandomInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CNEWMAILNOTIFY:
                MailData.GetInstance().SetNewMailNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CPLAYERATTRIBUTECHANGENOTIFY:
                GameData.GetInstance().PlayerLevelup(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CGUIDEINFORESPONSE:
                GuideInfoResponse(stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CGUIDEFONERESPONSE:
                GuideDoneReponse(stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CGETINDUSTRYINFORESPONSE:
                LogisticBaseData.GetInstance().SetIndustryInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CSTARTBUILDRESPONSE:
                LogisticBaseData.GetInstance().SetStartBuildResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CCANCELBUILDRESPONSE:
                LogisticBaseData.GetInstance().SetCancelBuildRequest(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CBUILDSPDUPRESPONSE:
                LogisticBaseData.GetInstance().SetBuildSpdUpResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CBUYWORKERRESPONSE:
                LogisticBaseData.GetInstance().BuyWorkerResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CALLOTWORKERRESPONSE:
                LogisticBaseData.GetInstance().SetAllotWorkerResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CREFRESHTIMERRESPONSE:
                GameData.GetInstance().SetTimesUpNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CQUESTINFORESPONSE:
                TaskData.GetInstance().SetTaskInfo(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CQUESTPRORESPONSE:
                TaskData.GetInstance().TaskProcessChange(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CQUESTSUBMITRESPONSE:
                TaskData.GetInstance().SetQuestSubmitResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CQUESTACCEPTRESPONSE:
                TaskData.GetInstance().SetAcceptTask(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CITEMNUMCHANGERESPONSE:
                ItemData.GetInstance().SetItemAmount(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CQUESTPOINTREWARDRESPONSE:
                TaskData.GetInstance().SetQuestPointRewardResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CRECVFACTORYRESRESPONSE:
                LogisticBaseData.GetInstance().SetRecvFactoryResResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CRESETWORKERRESPONSE:
                LogisticBaseData.GetInstance().SetResetWorkerResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CMATCHRESPONSE:
                PVPData.GetInstance().SetMatchResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CMATCHCANCELRESPONSE:
                PVPData.GetInstance().SetMatchCancelResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CMATCHSUCCESSNOTIFY:
                PVPData.GetInstance().SetMatchSuccessNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CBATTLEHOSTNOTIFY:
                PVPData.GetInstance().SetBattleHostNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            // This case does not stamp receiveMessageTime, and neither do the three multi-defence
            // cases further down.
            case (int)MessageCmdConstant.S2CBATTLEENDNOTIFY:
                PVPData.GetInstance().SetBattleEndNotify(cmd, stream);
                break;

            case (int)MessageCmdConstant.S2CINFOFORMALLRESPONSE:
                ShopData.GetInstance().SetDate(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CBUYITEMRESPONSE:
                ShopData.GetInstance().SetBuyItemResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CUNLOCKUNITRESPONSE:
                CampData.GetInstance().UnlockUnitResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CMALLSHOPREFRESHRESPONSE:
                ShopData.GetInstance().SetMallShopRefreshResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.SKICKOUTNOTIFY:
                KickOutNotify(stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CBUYGRABFLAGCHALLENGETIMESRESPONSE:
                DuoQiData.GetInstance().SetBuyGrabFlagChallengeTimes(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CGRABFLAGADVERSARIESRESPONSE:
                DuoQiData.GetInstance().SetGrabFlagAdversariesResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CGRABFLAGBATTLECHALLENGEOVERRESPONSE:
                DuoQiData.GetInstance().SetGrabFlagBattleChallengeOverResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CGRABFLAGBATTLECHALLENGERESPONSE:
                DuoQiData.GetInstance().SetGrabFlagBattleChallengeResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CGRABFLAGBATTLEHISTORYRESPONSE:
                DuoQiData.GetInstance().SetGrabFlagBattleHistoryResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CGETGRABFLAGSCOREREPONSE:
                DuoQiData.GetInstance().SetGrabFlagScroe(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CRECEIVEGRABFLAGSCOREREWARDRESPONSE:
                DuoQiData.GetInstance().SetReceiveGrabFlagScoreRewardResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CGETGRABFLAGRANKREWARDRESPONSE:
                DuoQiData.GetInstance().SetGrabFlagRankRewardResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CGETTEAMINFORESPONSE:
                MainUI.GetInstance().mainScene.GetOtherPlayerLineupInfo(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CRANKINGLISTRESPONSE:
                RankData.GetInstance().SetRankingListResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            // The main scene takes precedence over the group-fight scene. If neither is open, the
            // payload is dropped, but the activity stamp is still refreshed.
            case (int)MessageCmdConstant.S2CSHOWPLAYER:
                if (MainUI.GetInstance().mainScene != null)
                {
                    MainUI.GetInstance().mainScene.ShowPlayerInfoAnchor(stream);
                }
                else if (MainUI.GetInstance().groupFightSceneUI != null)
                {
                    GroupFightData.GetInstance().ShowPlayerInfoAnchor(cmd, stream);
                }
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CFLAGCDRESETRESPONSE:
                DuoQiData.GetInstance().SetFlagCDResetResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2CFRIENDLISTRESPONSE:
                FriendsData.GetInstance().SetFriendsData(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CGETOILFROMFRIENDRESPONSE:
                FriendsData.GetInstance().SetGetOilFromFriendResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CGIVEOILTOFRIENDRESPONSE:
                FriendsData.GetInstance().SetGiveOilToFriendResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CRECOMMENDFRIENDLISTRESPONSE:
                FriendsData.GetInstance().SetRecommendFriendList(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CADDFRIENDRESPONSE:
                FriendsData.GetInstance().SetAddFriendResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CFRIENDADDLISTRESPONSE:
                FriendsData.GetInstance().SetAddFriendsData(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CPROCESSFRIENDADDRESPONSE:
                FriendsData.GetInstance().SetProcessFriendAddResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CDELFRIENDRESPONSE:
                FriendsData.GetInstance().SetDelFriendResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CNEWFRIENDNOTIFY:
                FriendsData.GetInstance().SetNewFriendNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CFRIENDADDREQUESTNOTIFY:
                FriendsData.GetInstance().SetFriendAddRequestNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CGIVEOILNOTIFY:
                FriendsData.GetInstance().SetGiveOilNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            // The delete notify reuses the handler of the delete response.
            case (int)MessageCmdConstant.S2CDELFRIENDNOTIFY:
                FriendsData.GetInstance().SetDelFriendResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
			case (int)MessageCmdConstant.S2CPROCESSALLFRIENDADDRESPONSE:
				FriendsData.GetInstance().SetProcessAllFriendAddResponse(cmd,stream);
				receiveMessageTime = Game.GetInstance().time;
				break;
            case(int)MessageCmdConstant.S2CMAINLINERESPONSE:
                MainGuideData.GetInstance().SetMainlineResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case(int)MessageCmdConstant.S2CMAINLINEPROGRESSCHANGENOTIFY:
                MainGuideData.GetInstance().SetMainlineProgressChangeNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case(int)MessageCmdConstant.S2CMAINLINESUBMITRESPONSE:
                MainGuideData.GetInstance().SetMainlineSubmitResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_CREATE_PARTY_RESPONSE:
                ArmyGroupData.GetInstance().SetCreatePartyResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_APPLY_PARTY_RESPONSE:
                ArmyGroupData.GetInstance().SetApplyPartyResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_PARTY_LIST_RESPONSE:
                ArmyGroupData.GetInstance().SetPartyListResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_MEMBER_LIST_RESPONSE:
                ArmyGroupData.GetInstance().SetMemberListResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_APPLY_LIST_RESPONSE:
                ArmyGroupData.GetInstance().SetApplyListResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_PROCESS_APPLY_RESPONSE:
                ArmyGroupData.GetInstance().SetProcessApplyResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CPERSONNELRESPONSE:
                ArmyGroupData.GetInstance().SetPersonnelResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_PARTY_CONTRI_RESPONSE:
                ArmyGroupData.GetInstance().SetPartyContriResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_PAY_PARTY_RESPONSE:
                ArmyGroupData.GetInstance().SetPayPartyResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_PARTY_DETAIL_RESPONSE:
                ArmyGroupData.GetInstance().SetPartyDetailResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_LEAVE_PARTY_RESPONSE:
                ArmyGroupData.GetInstance().SetLeavePartyResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_PARTY_BBS_RESPONSE:
                ArmyGroupData.GetInstance().SetPartyBBSResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_TALK_ON_BBS_RESPONSE:
                ArmyGroupData.GetInstance().SetTalkOnBBSResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_MODIFY_PARTY_RESPONSE:
                ArmyGroupData.GetInstance().SetModifyPartyResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_DESTROY_PARTY_RESPONSE:
                ArmyGroupData.GetInstance().SetDestroyPartyResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_PARTY_SCIENCE_LIST_RESPONSE:
                ArmyGroupData.GetInstance().SetPartyScienceListResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_SEND_MASS_MAIL_RESPONSE:
                MailData.GetInstance().SetSendMassMailResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_CHANGE_CHECK_RESPONSE:
                ArmyGroupData.GetInstance().SetChangeChekcResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2ACTIVITYLISTRESPONSE:
                ActivityData.GetInstance().SetActivityData(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2ACTIVITYINFORESPONSE:
                ActivityData.GetInstance().SetActivityInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2ACTIVITYRECEIVEREWARDRESPONSE:
                ActivityData.GetInstance().SetReceiveActivityRewardResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2ACTIVITYBUYCZRESPONSE:
                ActivityData.GetInstance().SetActivityBuyCZResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2ACTIVITYALLINFORESPONSE:
                ActivityData.GetInstance().SetActivityAllInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2LIMITGIFTRESPONSE:
                ShopData.GetInstance().SetLimitGiftResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            // Both this case and S2C_RECEIVE_REWARD_RESPONSE further down go to
            // RechargeData.SetReceiveRewardResponse.
            case (int)MessageCmdConstant.S2C_BUY_GIFT_RESPONSE:
                RechargeData.GetInstance().SetReceiveRewardResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CCONSUMDIMON:
                ActivityData.GetInstance().SetConsumDimon(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CNEWPROCESSNOTIFY:
                ActivityData.GetInstance().SetNewProcessNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CRECHARGEINFORESPONSE:
                ChongZhiData.GetInstance().SetChongZhiData(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CGETONLINEREWARDINFORESPONSE:
                OnLineRewardData.GetInstance().SetGetOnlineRewardInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CRECVONLINEREWARDRESPONSE:
                OnLineRewardData.GetInstance().SetRecvOnlineRewardResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CQIRIINFORESPONSE:
                ActivityData.GetInstance().SetQiRiInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CRECEIVEWALFARERESPONSE:
                ActivityData.GetInstance().SetReceiveWalfareResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CAIMREWARDRESPONSE:
                ActivityData.GetInstance().SetReceiveAimRewardResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CREMAINTIMENOTIFY:
                ActivityData.GetInstance().SetRemainTimeNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CMAXPOWERCHANGENOTIFY:
                ActivityData.GetInstance().SetMaxPowerChangeNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_COLLECTCHANGENOTIFY:
                ActivityData.GetInstance().SetCollectChangeNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_HALL_INFO_RESPONSE:
                PVPCenterData.GetInstance().SetHallInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2C_CREATE_ROOM_RESPONSE:
                PVPCenterData.GetInstance().SetCreateRoomResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2C_ROOM_PASSWORD_RESPONSE:
                PVPCenterData.GetInstance().SetRoomPasswordResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2C_ENTER_ROOM_RESPONSE:
                PVPCenterData.GetInstance().SetEnterRoomResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2C_EXIT_ROOM_RESPONSE:
                PVPCenterData.GetInstance().SetExitRoomResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2C_KICK_OUT_ROOM_RESPONSE:
                PVPCenterData.GetInstance().SetKickOutRoomResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2C_CHANGE_ROOM_OWNER_RESPONSE:
                PVPCenterData.GetInstance().SetChangeRoomOwnerResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2C_INVITE_MEMBER_RESPONSE:
                PVPCenterData.GetInstance().SetInviteMemberResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2C_INVITE_MEMBER_NOTIFY:
                PVPCenterData.GetInstance().SetInviteMemberNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2C_REPLY_INVITATION_RESPONSE:
                PVPCenterData.GetInstance().SetReplyInvitationResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2C_RECOMMENDATION_LIST_RESPONSE:
                PVPCenterData.GetInstance().SetRecommendationListResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;

            case (int)MessageCmdConstant.S2C_ROOM_MEMBER_CHANGE_NOTIFY:
                PVPCenterData.GetInstance().SetRoomMemberChangeNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_MULTI_PLAYER_BATTLE_RESPONSE:
                PVPCenterData.GetInstance().SetMultiPlayerBattleResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_QUICK_ENTER_ROOM_RESPONSE:
                PVPCenterData.GetInstance().SetQuickEnterRoomResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_CHECK_MYROOM_INFO_RESPONSE:
                PVPCenterData.GetInstance().SetCheckMyRoomInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CREQUESTCHARGE:
                ActivityData.GetInstance().SetChongZhiDate2(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CCHEATRESPONSE:
                GMCommandResponse(stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CGETPATTERNINFORESPONSE:
                SetGetPatternInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CGETRESCUEFRIENDSRESPONSE:
                CrowdCooperationData.GetInstance().SetGetRescueFriendsResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CSTARTRESCUERESPONSE:
                CrowdCooperationData.GetInstance().SetStartRescueResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CENDRESCUERESPONSE:
                CrowdCooperationFight.GetInstance().SetEndRescueResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CBUYRESCUERESPONSE:
                CrowdCooperationData.GetInstance().SetBuyRescueResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CSWEEPRESCUERESPONSE:
                CrowdCooperationData.GetInstance().SetSweepRescueResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_RECLAIM_UNIT_RESPONSE:
                CampData.GetInstance().SetReclaimUnitResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CVIPINFORESPONSE:
                VIPData.GetInstance().SetVipInfo(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CGETVIPGIFTRESPONSE:
                VIPData.GetInstance().GetVIPGift(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CVIPINFOCHANGENOTIFY:
                VIPData.GetInstance().SetVipInfoChanged(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_GET_LADDER_INFO_RESPONSE:
                GameData.GetInstance().SetGetLadderInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_LADDER_BATTLE_OVER_NOTIFY:
                PVPData.GetInstance().SetLadderBattleOverNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_GET_LADDER_HISTORY_RESPONSE:
                PVPData.GetInstance().SetGetLadderHistoryResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_PVP_NOTIFY:
                PVPData.GetInstance().SetPVPNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_GET_TRANSPORT_INFO_RESPONSE:
                TransportData.GetInstance().SetGetTransportInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_START_TRANSPORT_RESPONSE:
                TransportData.GetInstance().SetStartTransportResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_END_TRANSPORT_RESPONSE:
                TransportData.GetInstance().SetEndTransportResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_SWEEP_TRANSPORT_RESPONSE:
                TransportData.GetInstance().SetSweepTransportResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_MULTI_DEFENCE_BATTLE_OVER_NOTIFY:
                PVPData.GetInstance().SetMultiDefenceBattleOverNotify(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GET_MULTI_DEFENCE_INFO_RESPONSE:
                BeachHeadData.GetInstance().SetGetMultiDefenceInfoResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_MULTI_DEFENCE_ACTIVATE_UNIT_RESPONSE:
                BeachHeadData.GetInstance().SetMultiDefenceActivateUnitResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_INFO_RESPONSE:
                // Handled in this class; SetGVGInfo may open the group-fight connection.
                SetGVGInfo(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_GVG_ENROLL_RESPONSE:
                SetGVGEnrollResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CREBATEINFORESPONSE:
                ShopData.GetInstance().SetRebateInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_GET_LOTTERY_INFO_RESPONSE:
                DrawData.GetInstance().SetGetLotteryInfoResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_LOTTERY_RESPONSE:
                DrawData.GetInstance().SetLotteryResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2CREBATENOTIFY:
                ShopData.GetInstance().SetRebateNotify(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_GET_WEEK_INFO_RESPONSE:
                ZhouChangData.GetInstance().SetQuestPointRewardResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_WEEK_BATTLE_START_RESPONSE:
                ZhouChangData.GetInstance().SetWeekBattleStartResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_WEEK_BATTLE_END_RESPONSE:
                ZhouChangData.GetInstance().SetWeekBattleEndResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_RECV_WEEK_BOX_RESPONSE:
                ZhouChangData.GetInstance().SetRecvWeekBoxResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_RECHARGE_ALL_RESPONSE:
                RechargeData.GetInstance().SetRechargeData(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_RECEIVE_REWARD_RESPONSE:
                Debug.Log(cmd);
                RechargeData.GetInstance().SetReceiveRewardResponse(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            // Handled in this class; on success it goes back to login and closes both connections.
            case (int)MessageCmdConstant.S2C_CLEAR_PLAYER_RESPONSE:
                ClearPlayerResponse(stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
            case (int)MessageCmdConstant.S2C_BULLETIN_RESPONSE:
                NoticeData.GetInstance().SetNoticeData(cmd, stream);
                receiveMessageTime = Game.GetInstance().time;
                break;
        }
    }

    public void DealWithGroupFightMessageList()
	{
		// Takes one message per call, like DealWithMessageList. No case here refreshes
		// receiveMessageTime, so group-fight traffic alone does not hold off the main inactivity
		// check.
		NetMsg netMsg = netGroupFightMessageList.Dequeue();
		int cmd = netMsg.cmd;
		cmd *= -1;
		MemoryStream stream = netMsg.stream;
			
        // Every case goes to GroupFightData with the restored positive command; commands not
        // listed are dropped.
        switch (cmd)
		{
            case (int)MessageCmdConstant.S2C_GVG_MAP_RESPONSE:
                GroupFightData.GetInstance().SetGVGMapResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_FIGHT_RESPONSE:
                GroupFightData.GetInstance().SetGVGFightResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_GARRISON_RESPONSE:
                GroupFightData.GetInstance().SetGVGGarrisonResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_DONATE_RESPONSE:
                GroupFightData.GetInstance().SetGVGDonateResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_SPEEDUP_RESPONSE:
                GroupFightData.GetInstance().SetGVGSpeedUpResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_ARMY_CHANGE_NOTIFY:
                GroupFightData.GetInstance().SetGVGArmyChangeNotify(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_GUILD_CHANGE_NOTIFY:
                GroupFightData.GetInstance().SetGVGGuildChangeNotify(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_MONSTER_POINT_NOTIFY:
                GroupFightData.GetInstance().SetGVGMonsterPointNotify(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_SET_TEAM_RESPONSE:
                GroupFightData.GetInstance().SetGVGSetTeamResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_LOGIN_RESPONSE:
                GroupFightData.GetInstance().SetGVGLoginResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_QUERY_ARMIES_BY_POINT_RESPONSE:
                GroupFightData.GetInstance().SetQueryArmiesByPointResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GUILD_DETAIL_RESPONSE:
                GroupFightData.GetInstance().SetGuildDetailResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_ARMY_DETAIL_RESPONSE:
                GroupFightData.GetInstance().SetArmyDetailResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_PLAYER_DETAIL_RESPONSE:
                GroupFightData.GetInstance().SetPlayerDetailResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_SEND_GUILD_MESSAGE_RESPONSE:                
                GroupFightData.GetInstance().SetSendGuildMessageResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GUILD_MESSAGE_NOTIFY:    
                GroupFightData.GetInstance().SetGuildMessageNotify(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GUILD_MESSAGE_RESPONSE:  
                GroupFightData.GetInstance().SetGuildMessageResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_RES_POINT_RESPONSE:      
                GroupFightData.GetInstance().SetResPointResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GET_MY_GUILD_DETAIL_INFO_RESPONSE: 
                GroupFightData.GetInstance().SetGetMyGuildDetailInfoResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_BATTLE_HISTORIES_RESPONSE:
                GroupFightData.GetInstance().SetGVGBattleHistoriesResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_BATTLE_HISTORY_FULL_INFO_RESPONSE:
                GroupFightData.GetInstance().SetGVGBattleHistoyFullInfoResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_GUILD_MEMBERS_RESPONSE:
                GroupFightData.GetInstance().SetGVGGuildMembersResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_REST_RESPONSE:
                GroupFightData.GetInstance().SetGVGRestResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GUILD_BUILDING_INFO_RESPONSE:
                GroupFightData.GetInstance().SetGuildBuildingInfoResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_BATTLE_OVER_NOTIFY:
                GroupFightData.GetInstance().SetGVGBattleOverNotify(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_ARMY_BACK_RESPONSE:
                GroupFightData.GetInstance().SetArmyBackResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GUILD_RANK_RESPONSE:
                GroupFightData.GetInstance().SetGuildRankResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GUILD_CITY_FIX_RESPONSE:
                GroupFightData.GetInstance().SetGuildCityFixResponse(cmd, stream);
                break;
            case (int)MessageCmdConstant.S2C_GVG_REST_FINISH_RESPONSE:
                GroupFightData.GetInstance().SetGVGRestFinishResponse(cmd, stream);
                break;
        }
	}
    #endregion
    #region 活动奖励
    public void SetGVGEnrollResponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        GVGEnrollResponse proto = ProtoBuf.Serializer.Deserialize<GVGEnrollResponse>(stream);
        // On success the command is stored on the shared gameReflective and published through
        // ProtocolMessage.Notice. On failure the info code is looked up in the error table and
        // shown in a close-only box, the same failure pattern the other handlers in this class
        // use.
        if (proto.success)
        {
            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string errorString = Table.GetErrorCodeTableData(proto.info);

            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, errorString, null,
                        string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }
    }

    public void SetGVGInfo(int cmd, MemoryStream stream)
    {
        // Connection details are stored on Game before any state check, so SendGVGLoginRequest can
        // later read gvgToken and InitGroupFightNetWork receives gvgDNS and gvgPort.
        GVGInfoResponse proto = ProtoBuf.Serializer.Deserialize<GVGInfoResponse>(stream);

        if (proto.success)
        {
            Game.GetInstance().gvgPort = proto.port;
            Game.GetInstance().gvgToken = proto.token;
            Game.GetInstance().gvgDNS = proto.ip;

            GroupFightData.GetInstance().startTime = proto.startTime;
            GroupFightData.GetInstance().endTime = proto.endTime;
            GroupFightData.GetInstance().signStartTime = proto.enrollStartTime;
            GroupFightData.GetInstance().signEndTime = proto.enrollEndTime;

            // Any existing group-fight socket is closed, but the reference is kept.
            // IsGroupFightIsConnect therefore still reports true until InitGroupFightNetWork
            // replaces the socket or CloseGroupConnect clears it.
            if (ugSocket != null)
            {
                ugSocket.Close(false);
            }

            // Only three states are handled; any other state does nothing beyond storing the data
            // above.
            if (proto.state == (int)GroupFightState.Signup)                //未报名
            {
                GroupMemInfo mInfo = ArmyGroupData.GetInstance().GetMenInfpartyDetailInfo(Game.GetInstance().Pid);

                // If no member info is found for this Pid, nothing is shown.
                if (mInfo != null)
                {
                    if (mInfo.career == 4)                                 //军长才能报名
                    {
                        // Checks run from the latest deadline down. With an enroll window of 100
                        // to 200 and an end of 500: a time of 600 gives the ended message, 300 the
                        // enroll-closed message, 50 the not-yet-open message, and 150 notifies
                        // listeners. The zero-start test is reached only when the earlier tests
                        // pass, for example with start 0, enroll end 200 and time 150.
                        long currentTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
                        if (currentTime > proto.endTime)
                        {
                            Message.ShowMessage(GameLangrage.GetCharactor("1098"));
                        }
                        else if (currentTime > proto.enrollEndTime)
                        {
                            Message.ShowMessage(GameLangrage.GetCharactor("1093"));
                        }
                        else if (currentTime < proto.enrollStartTime)
                        {
                            Message.ShowMessage(GameLangrage.GetCharactor("1094"));
                        }
                        else if (proto.enrollStartTime == 0)
                        {
                            Message.ShowMessage(GameLangrage.GetCharactor("1096"));
                        }
                        else
                        {
                            Game.GetInstance().gameReflective.CMD = cmd;
                            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
                        }
                    }
                    else
                    {
                        Message.ShowMessage(GameLangrage.GetCharactor("1095"));
                    }
                }
            }
            else if (proto.state == (int)GroupFightState.Sign)         //已报名
            {
                Message.ShowMessage(GameLangrage.GetCharactor("1092"));
            }
            else if (proto.state == (int)GroupFightState.Join)          //已开启
            {
                // In the running state the only check is the overall end time; before it, the
                // group-fight socket is opened with the address just stored.
                long currentTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
                if (currentTime > proto.endTime)
                {
                    Message.ShowMessage(GameLangrage.GetCharactor("1098"));
                }
                else
                {
                    InitGroupFightNetWork(Game.GetInstance().gvgDNS, Game.GetInstance().gvgPort);
                }
            }
        }
        else
        {
            string errorString = Table.GetErrorCodeTableData(proto.info);

            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, errorString, null,
                        string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);

        }
    }

    public void GMCommandResponse(MemoryStream stream)
    {
        CheatResponse gmResponse = ProtoBuf.Serializer.Deserialize<CheatResponse>(stream);
        Debug.Log("gm command");
    	if (gmResponse.success)
		{            
            // Each cheat type triggers the refresh request for the data it changed. Unknown types
            // are ignored, and no listener is notified.
            switch ((CheatType)gmResponse.type)
            {
                case CheatType.ADDRES:
                    {
                        SendResRequestMessage();
                        break;
                    }
                case CheatType.ADDITEM:
                    {
                        SendPGInfoRequest(Game.GetInstance().Pid);
                        break;
                    }
            }
		}
		else
		{
            string errorString = Table.GetErrorCodeTableData(gmResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, errorString, null,
                        string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
		}
    }

    #region 回包给自己玩家
    /// <summary>
    /// 被踢
    /// </summary>
    /// <param name="stream"></param>
    public void KickOutNotify(MemoryStream stream)
    {
        // The box is given ReturnSignScene as its target, and both connections are closed right
        // after it appears. ClearSocket drops isConnected to false, so Update no longer turns
        // socket errors into a reconnect.
        KickOutNotify proto = ProtoBuf.Serializer.Deserialize<KickOutNotify>(stream);
        if (proto.success)
        {
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "ReturnSignScene", gameObject, GameLangrage.GetCharactor("484"), null,
                             string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
            SDKManager.IsKick = true;
            ClearSocket();
            ClearGroupFightSocket();
        }
        else
        {
            string errorString = Table.GetErrorCodeTableData(proto.info);

            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, errorString, null,
                        string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

    #endregion
    public void GuideInfoResponse(MemoryStream stream)
    {
        GuideInfoResponse guideInfo = ProtoBuf.Serializer.Deserialize<GuideInfoResponse>(stream);
        if (guideInfo.success)
        {
            // Both branches set the same scene and load LoadingScene, so the progress value
            // matters only through what it sets on UserGride.
            UserGride.GetInstance().GuideProgress = guideInfo.guide;
            if (UserGride.GetInstance().GuideProgress > 0)
            {
                Game.GetInstance().nextSceneName = "MainScene2";
                Application.LoadLevel("LoadingScene");
            }
            else
            {
                Game.GetInstance().nextSceneName = "MainScene2";
                Application.LoadLevel("LoadingScene");
            }
            
        }
        else
        {
            string errorString = Table.GetErrorCodeTableData(guideInfo.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, errorString, null,
                    string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }

    }

    public void GuideDoneReponse(MemoryStream stream)
    {
        GuideDoneResponse guideDone = ProtoBuf.Serializer.Deserialize<GuideDoneResponse>(stream);
        string log = LitJson.JsonMapper.ToJson(guideDone);
        if (guideDone.success)
        {
        	
            // Progress is taken from gindex, a float sent out by SendGuideDoneRequest; only an
            // exact value of 1 ends the new-player section.
            UserGride.GetInstance().GuideProgress = guideDone.gindex;
            if (UserGride.GetInstance().GuideProgress == 1)
            {
                NewPlayerSectionUI.GetInstance().SectionOver();
            }
        }
        else
        {
            string errorString = Table.GetErrorCodeTableData(guideDone.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, errorString, null,
                    string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }

    }

    
    public void ResistInfoReponse(int cmd, MemoryStream stream)
    {
        Common.ShowConnectUI(false, false);
        ResistInfoResponse resistInfo = ProtoBuf.Serializer.Deserialize<ResistInfoResponse>(stream);
        string log = LitJson.JsonMapper.ToJson(resistInfo);
        if (resistInfo.success)
        {
            // Uses MainUI's mainScene without a null check, so that scene must be open. The panel
            // is opened before listeners are notified.
            MainUI.GetInstance().mainScene.OpenZhanChangAnchor(resistInfo.best, resistInfo.current, resistInfo.resetNumb, resistInfo.recvBoxes);

            Game.GetInstance().gameReflective.CMD = cmd;
            ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        }
        else
        {
            string errorString = Table.GetErrorCodeTableData(resistInfo.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, errorString, null,
                    string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }

	/// <summary>
	/// 返回pong命令
	/// </summary>
	/// <param name="stream"></param>
	public void Pong(MemoryStream stream)
	{
		Pong pong = ProtoBuf.Serializer.Deserialize<Pong>(stream);
		
		if (pong.success)
		{
            // The previous serverTime is saved before it is overwritten. A value of 0 there marks
            // the first pong after login, or after the resource response zeroed it on a reconnect.
            long serverTimer = Game.GetInstance().serverTime;
            Game.GetInstance().serverTime = pong.time;
            // pong.time goes unchanged to the Mili update and is divided by 1000 with integer
            // truncation for the other calls; 1234567 gives 1234.
            ClockTimerManager.GetInstance().UpdateInterViewTime(pong.time / 1000);
            ClockTimerManager.GetInstance().UpdateInterViewMiliTime(pong.time);
            if (serverTimer == 0)
            {
                ClockTimerManager.GetInstance().ServerTime = pong.time / 1000;
                // On the first pong after a reconnect, timers are reset and isReConnect is
                // cleared. After a fresh login the oil clock is created instead, so it is built
                // once per login rather than on every reconnect.
                if (isReConnect)
                {
                    ClockTimerManager.GetInstance().ResetClockList();
                	CampUpdateTeX.GetInstance().IsShow = false;
                    isReConnect = false;
                }
                else
                {
                    GameData.GetInstance().CreateOilClock();
                }
            }
		}
		else
		{
            string errorString = Table.GetErrorCodeTableData(pong.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, errorString, null,
                        string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
		}
	}

    #region 处理服务器发送的socket数据
    /// <summary>
    /// 返回验证消息，验证成功后可进行下一步操作
	/// </summary>
	/// <param name="stream"></param>
	public void AuthStoC(MemoryStream stream)
	{
        Common.ShowConnectUI(false, false);
        AuthResponse response = ProtoBuf.Serializer.Deserialize<AuthResponse>(stream);
		
        if (response.success)//验证成功
        {
            // A null pid means the account has no player yet, so creation is requested and
            // CreatePlayerResponse continues with SendResRequestMessage. Otherwise resources are
            // requested at once.
            Game.GetInstance().Pid = response.pid;
            if (Game.GetInstance().Pid == null)
            {
                GetInstance().SendCreatePlayerMessage();    //请求一个ID
            }
            else
            {
                SendResRequestMessage();   //读取玩家信息,并登陆主城
            }
        }
        else
        {
            string errorString = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, errorString, null,
				    string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
	}

	/// <summary>
	/// 新玩家请求创建
	/// </summary>
	public void CreatePlayerResponse(MemoryStream stream)
	{
		CreatePlayerResponse proto = ProtoBuf.Serializer.Deserialize<CreatePlayerResponse>(stream);
		if (proto.success)
		{
			// Pid must be stored before SendResRequestMessage, which copies it into the request.
			Game.GetInstance().Pid = proto.pid;
            SDKManager.GetInstance().UpdateRoleInfo(true);

            string linkPid = proto.pid;
            int index = linkPid.IndexOf('f');
            string pidFront = linkPid.Substring(index + 1);

            GetInstance().SendResRequestMessage();   //读取玩家信息,并登陆主城
        }
        else
        {
            string errorString = Table.GetErrorCodeTableData(proto.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, errorString, null,
				    string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
	}


    public void ClearPlayerResponse(MemoryStream stream)
    {
        ClearPlayerResponse proto = ProtoBuf.Serializer.Deserialize<ClearPlayerResponse>(stream);
        Common.ShowConnectUI(false, false);
        if (proto.success)
        {
            // ReturnSignScene runs before both sockets are closed.
            SDKManager.IsLogout = true;
            ReturnSignScene();
            ClearSocket();               //关闭连接
            ClearGroupFightSocket();
        }
        else
        {
            string errorString = Table.GetErrorCodeTableData(proto.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, errorString, null,
                    string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    #endregion

    /// <summary>
    /// 连接成功
    /// </summary>
    public void Connected()
    {
        // Flags and receiveMessageTime are set first so that Update's checks start from this
        // moment. connectTime is reset, restoring the full retry budget, and the ping goes out
        // before the auth request on the same socket.
        Debug.Log("connected");
        isConnecting = false;
        isConnected = true;
        netHasError = false;
        SetRecvTime();
        connectTime = 0;
        SendPingMessage();
        Debug.Log("auth request");

        AuthRequestCtoS();
        // The current group-fight selection is cleared on every main connection. When the
        // group-fight scene is open, GVG info is requested again so that SetGVGInfo can reopen the
        // group-fight socket.
        GroupFightData.GetInstance().CurrSelectID = string.Empty;

        if (MainUI.GetInstance().groupFightSceneUI != null)
        {
            SendGVGInfoRequest();       //断线重连
        }
    }

    public void GvGConnected()
    {
        Debug.Log("GVG connected");
        // In the main scene this clears the fetching flag and allows entry to the group-fight
        // scene. Inside that scene it lets GroupFightData recover its state, and with neither open
        // it does nothing.
        if (MainUI.GetInstance().mainScene != null)
        {
            MainUI.GetInstance().mainScene.IsGettingGVGInfo = false;
            MainUI.GetInstance().mainScene.CanGoGroupFightScene = true;
        } 
        else if (MainUI.GetInstance().groupFightSceneUI != null)
        {
            GroupFightData.GetInstance().DealWithReconnect();
        }
    }

	/// <summary>
	/// 是否连接成功
	/// </summary>
	/// <returns></returns>
	public bool IsConnected()
	{
		return isConnected;
	}

	#endregion

	#region socket处理
    public bool CanClickConnect
    {
        get { return canClickConnectBtn; }
        set { canClickConnectBtn = value; }
    }

	/// <summary>
	/// 连接服务器
	/// </summary>
	public void ConnectGameServer()
	{
        // canClickConnectBtn stays false until Error, a failed InitNetWork or ReturnSignScene sets
        // it back, so a second press during a login does nothing. The confirm sound needs MainUI's
        // mainScene.
        if (canClickConnectBtn)
        {
            canClickConnectBtn = false;
            AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
            InitNetWork(Game.GetInstance().dns, Game.GetInstance().port);
        }
	}

    public bool InitGroupFightNetWork(string dns, int port) 
    {
        try
        {

            // Each call builds a fresh listener, protocol and socket. The old ugSocket is not
            // closed here; SetGVGInfo closes it before calling.
            ugListner = new GameListner(this, 2);
            ugProtocal = new cocosocket4unity.Varint32HeaderProtocol();
            ugSocket = new cocosocket4unity.USocket(ugListner, ugProtocal);
            // The first resolved address decides whether Connect is asked to use IPv6. A failed
            // lookup or an empty result throws, and the catch below handles it.
            IPAddress[] validA = Dns.GetHostAddresses(dns);
            if (validA[0].AddressFamily == AddressFamily.InterNetworkV6)
            {
                ugSocket.Connect(dns, port, true);
            }
            else
            {
                ugSocket.Connect(dns, port, false);
            }

            ugSocket.SetAsyc(false);

            //清空数据
            netGroupFightMessageList.Clear();
        }
        catch (Exception e)
        {
            // On failure only the main scene's fetching flag is reset, which needs mainScene to
            // exist; true is returned either way.
            MainUI.GetInstance().mainScene.IsGettingGVGInfo = false;
            Debug.Log(e.Message);
        }
        return true;
    }

    public bool IsGroupFightIsConnect()
    {
        // Reports whether a group-fight socket object exists, not whether it is connected; the
        // close in SetGVGInfo leaves this true.
        return ugSocket != null ? true : false;
    }

    public void CloseGroupConnect()
    {
        // Unlike CloseConnect, this also drops the reference, so IsGroupFightIsConnect turns false
        // and group-fight sends are skipped.
        if (ugSocket != null)
        {
            ugSocket.Close(false);
            ugSocket = null;
        }
    }

	/// <summary>
	/// 开始连接服务器
	/// </summary>
	public bool InitNetWork(string dns, int port)
	{
		try
		{
			
			// A fresh listener, protocol and socket are built on every call. The previous main
			// socket is closed by the caller; Update does that before calling ReConnect.
			listner = new GameListner(this, 1);
			protocal = new cocosocket4unity.Varint32HeaderProtocol();
			usocket = new cocosocket4unity.USocket(listner, protocal);
            // The lookup runs before the flags are set, so a failed lookup leaves isConnecting as
            // it was and no timed retry follows. A failure inside Connect happens after
            // isConnecting is set, so Update's countdown still retries it.
            IPAddress[] validA = Dns.GetHostAddresses(dns);
            //清空数据
            netMessageList.Clear();
			// The queue is cleared and the flags are set before Connect: the socket thread may call
			// Connected before Connect returns (at once on a local server), and setting them after
			// would undo it. isConnecting starts the CONNECT_SERVER_TIME countdown in Update.
			isConnecting = true;
			isConnected = false;
            // Same IPv6 choice as InitGroupFightNetWork, based on the first resolved address.
            if (validA[0].AddressFamily == AddressFamily.InterNetworkV6)
            {
                usocket.Connect(dns, port, true);
            }
            else
            {
                usocket.Connect(dns, port, false);
            }

			usocket.SetAsyc(false);

            Debug.Log("connecting");
		}
		catch (Exception e)
		{
			// A failure re-enables the connect button, hides the indicator and shows the
			// connection-failed box. True is returned either way, so callers cannot tell success
			// from the return value.
			Debug.Log(e.Message);
			canClickConnectBtn = true;
			Common.ShowConnectUI(false, false);
			MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, GameLangrage.GetCharactor("113"), null,
                    string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
		}
		return true;
	}
	/// <summary>
	/// 关闭连接
	/// </summary>
	public void CloseConnect()
	{
		// Does nothing when no socket was ever made. It keeps the usocket reference, unlike
		// CloseGroupConnect, and InitNetWork replaces it on the next connect.
		if (usocket != null)
		{
            Debug.Log("close socket");
			isConnecting = false;
			isConnected = false;
			usocket.Close(false);
			currentConnectTime = 0;
		}
	}

    /// <summary>
    /// 重连
    /// </summary>
    public void ReConnect()
    {
        // Every call marks the connection as a reconnect, including the retries after a
        // first-login timeout. It does not close the old socket itself; Update calls CloseConnect
        // before it.
        currentConnectTime = 0;
        isConnecting = false;
        isConnected = false;
        isReConnect = true;
        Debug.Log("ReConnect");
        InitNetWork(Game.GetInstance().dns, Game.GetInstance().port);
    }
	/// <summary>
	/// 连接服务器
	/// </summary>
	public void ConnectGameServer(string ip, int port)
	{
		// The ip parameter hides the class constant of the same name inside this method. Unlike
		// the parameterless overload, this one skips the click guard and the confirm sound.
		InitNetWork(ip, port);
	}
    /// <summary>
    /// 将处理的数据存入队列
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void PutMessage(int cmd, MemoryStream stream)
    {
        // The stream is queued as it is and read later on the main thread. The Deal methods
        // multiply the command by -1 when they read it back.
        NetMsg netMsg = new NetMsg();
        netMsg.cmd = cmd;
        netMsg.stream = stream;
        lock (netMessageList)
        {
            netMessageList.Enqueue(netMsg);
        }
    }

    /// <summary>
    /// PVP消息存储队列
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="stream"></param>
    public void PutPVPMessage(int cmd, MemoryStream stream)
    {
        NetMsg netMsg = new NetMsg();
        netMsg.cmd = cmd;
        netMsg.stream = stream;
        // The battle pong is handled at once on whichever thread delivers it rather than queued,
        // so the delay it measures does not include time spent waiting in the queue. The command
        // is compared in the same negated form the queues use.
        if (cmd == -507)
        {
            DealPong(cmd, stream);
        }
        else 
        {
            lock (netPVPMessageList)
            {
                netPVPMessageList.Enqueue(netMsg);
            }
        }
        
    }

    public void PutGroupFightMessage(int cmd, MemoryStream stream)
    {
        NetMsg netMsg = new NetMsg();
        netMsg.cmd = cmd;
        netMsg.stream = stream;
        
        // Same locking as PutMessage; Update reads this queue under the same lock.
        lock (netGroupFightMessageList)
        {
            netGroupFightMessageList.Enqueue(netMsg);
        }

    }

	/// <summary>
	/// 发送客户端认证
	/// </summary>
	public void AuthRequestCtoS()
	{
		// Identifies the account by the loginID and ServerID held on Game. Connected sends it
		// right after the ping.
		AuthRequest request = new AuthRequest();
		request.loginid = Game.GetInstance().loginID;
		request.serverid = Game.GetInstance().ServerID;
		
		SendNetMessage<AuthRequest>((short)MessageCmdConstant.CAUTH, request);
        Debug.Log(request.loginid);
        Debug.Log(request.serverid);
	}
	#endregion
	#region 接受socket消息处理和打印
	public void ShowLog(string log)
	{
        Debug.Log("log : " + log);
	}

	public void Error(string error)
	{
		Debug.Log(error);
		// canClickConnectBtn is re-enabled on every error, including the ones ignored below. The
		// interrupted text and the disposed-object text are both treated as a deliberate close and
		// do not raise netHasError. Any other error leads Update to reconnect, but only while
		// isConnected is still true.
		socketError = error;
        canClickConnectBtn = true;
		//返回interrupted表示自己正常主动关闭socket
        if (socketError.Equals("interrupted") || socketError.Equals("The object was used after being disposed."))
        {
            return;
        }
		Debug.Log(error);
        netHasError = true;
	}

    #endregion

    #region pvp消息处理
    public void DealPong(int cmd, MemoryStream stream)
    {
        B2CPong pong = ProtoBuf.Serializer.Deserialize<B2CPong>(stream);
        //计算延时
        long retutrTime = PVPSystem.GetInstance().GetCurrentPVPServerTime() - pong.sendTime;
        // Delay is the current PVP server time minus the sendTime carried in the pong; 5030 minus
        // 5000 gives 30, in that clock's units. PVPSystem records the receive moment before the
        // delay is stored in pvpDelayTime.
        PVPSystem.GetInstance().SetCurrSendMsgTime();
        pvpDelayTime = retutrTime;
    }
    #endregion
    public void SetGetPatternInfoResponse(int cmd, MemoryStream stream)
    {
        // Init is set before parsing, so it is true even when the response fails. Only entries
        // with type 0 update the rescue counters, and with several such entries the last one wins.
        // Listeners are notified only when infos is present.
        Common.ShowConnectUI(false, false);
        GameData.GetInstance().Init = true;
        GetPatternInfoResponse getPatternInfoResponse = ProtoBuf.Serializer.Deserialize<GetPatternInfoResponse>(stream);
        if (getPatternInfoResponse.success)
        {
            if (getPatternInfoResponse.infos != null)
            {
                for (int i = 0; i < getPatternInfoResponse.infos.Count; i++)
                {
                    if (getPatternInfoResponse.infos[i].type == 0)
                    {
                        CrowdCooperationData.GetInstance().RestTime = getPatternInfoResponse.infos[i].remainTimes;
                        CrowdCooperationData.GetInstance().AllTime = getPatternInfoResponse.infos[i].totalTimes;
                    }
                }
                Game.GetInstance().gameReflective.CMD = cmd;
                ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
            }
        }
        else
        {
            string errorString = Table.GetErrorCodeTableData(getPatternInfoResponse.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, errorString, null,
                                            string.Empty, string.Empty, string.Empty, SpeckalMessageBoxType.NULL);
        }
    }
    #region 消息发送
    /// <summary>
    /// 断线重连
    /// </summary>
    public void SetReconnect()
    {
    	
        Debug.Log("SetRetconnect");
        // Acted on at the start of the next Update whatever the connection state, unlike
        // SetNeedReconnect.
        needReConnect = true;
    }

    /// <summary>
    /// 主动关闭socket
    /// </summary>
    public void CloseSocket()
    {
        Debug.Log("close");
        // Only records Game.time as closeTime; no socket is closed here.
        Game.GetInstance().closeTime = Game.GetInstance().time;
    }

    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="data"></param>
    public void SendNetMessage<T>(short cmd, T data)
    {
        // Serializes with protobuf-net into a new stream and passes a copy of its bytes to the
        // listener together with the main socket. listner is null until the first InitNetWork, so
        // a send before then throws.
        MemoryStream stream = new MemoryStream();
        ProtoBuf.Serializer.Serialize(stream, data);
        listner.SendMessage(cmd, stream.ToArray(), usocket);
    }

    public void SendGroupFightNetMessage<T>(short cmd, T data)
    {
        MemoryStream stream = new MemoryStream();
        ProtoBuf.Serializer.Serialize(stream, data);
        // Skipped silently when there is no group-fight socket; the message is still serialized
        // first.
        if (ugSocket != null)
            ugListner.SendMessage(cmd, stream.ToArray(), ugSocket);
    }

	private byte[] GetByteFromString(string s)
	{
		// Copies the raw UTF-16 code units, two bytes each in the machine's byte order, with no
		// length prefix or terminator; a 3-character string gives 6 bytes.
		byte[] bytes = new byte[s.Length * 2];
		Buffer.BlockCopy(s.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}
    /// <summary>
    /// 发送ping消息
    /// </summary>
    public void SendPingMessage()
    {
        CSProtoData.Ping ping = new CSProtoData.Ping();
        // time is left at 0; Pong reads the server's time from the reply. The same ping also goes
        // over the group-fight socket when one exists, so the heartbeat covers both connections.
        ping.time = 0;
		short cmd = (short)MessageCmdConstant.CPING;
		
        SendNetMessage<CSProtoData.Ping>(cmd, ping);
        if (ugSocket != null)
            SendGroupFightNetMessage<CSProtoData.Ping>(cmd, ping);
    }
    /// <summary>
    /// 主点请求数据,登陆主城
    /// </summary>
    public void SendResRequestMessage()
    {
        ResRequest resRequest = new ResRequest();
        // Pid must already be set by AuthStoC or CreatePlayerResponse. SyncGameInfo and
        // GMCommandResponse also call this to refresh resources.
        resRequest.pid = Game.GetInstance().Pid;
		short cmd = (short)MessageCmdConstant.C2SGETRESREQUEST;
        SendNetMessage<ResRequest>(cmd, resRequest);
    }

    /// <summary>
    /// 新创建: 请求一个ID
    /// </summary>
    public void SendCreatePlayerMessage()
    {
        // Sent by AuthStoC when the server returns no pid. CreatePlayerResponse stores the new pid
        // and continues with the resource request.
        CreatePlayerRequest proto = new CreatePlayerRequest();
        proto.loginid = Game.GetInstance().loginID;
        short cmd = (short)MessageCmdConstant.CCREATEPLAYER;
        SendNetMessage<CreatePlayerRequest>(cmd, proto);
    }

    /// <summary>
    /// 随机获取昵称
    /// </summary>
    /// <param name="sex"></param>
    public void SendGetNickNameMessage(int sex)
    {
        RandomNickyNameRequest proto = new RandomNickyNameRequest();
        proto.sex = sex;
        short cmd = (short)MessageCmdConstant.C2SNICKNAME;
        SendNetMessage<RandomNickyNameRequest>(cmd, proto);
    }

    /// <summary>
    /// 物资生产
    /// </summary>
    /// <param name="id"></param>
    public void SendGetScienceInfoMessage(int id)
    {
        ScienceInfoRequest proto = new ScienceInfoRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2SSCIENCEREQUEST;
        SendNetMessage<ScienceInfoRequest>(cmd, proto);
    }

    /// <summary>
    /// 升级物资
    /// </summary>
    /// <param name="id"></param>
    public void SendSetScienceMessage(int id, bool buy, bool isCancel)
    {
        ScienceDevRequest proto = new ScienceDevRequest();
        proto.id = id;
        proto.buy = buy;
        proto.cancel = isCancel;
        short cmd = (short)MessageCmdConstant.C2SSCIENCEDEVREQUEST;
        SendNetMessage<ScienceDevRequest>(cmd, proto);
    }
    /// <summary>
    /// 研发加速
    /// </summary>
    /// <param name="id"></param>
    /// <param name="itemId"></param>
    public void SendSetScienceSpdUpRequest(int id, int itemId)
    {
        // Same command as SendScienceSpdUpRequest further down, but this variant leaves itemCnt
        // unset.
        ScienceSpdUpRequest proto = new ScienceSpdUpRequest();
        proto.id = id;
        proto.itemId = itemId;
        short cmd = (short)MessageCmdConstant.C2SSCIENCESPDUPREQUEST;
        SendNetMessage<ScienceSpdUpRequest>(cmd, proto);
    }

    /// <summary>
    /// 单位信息
    /// </summary>
    public void SendCampInfoMessage()
    {
        // Like most requests in this class, it copies Game.Pid, so it needs a player that is
        // already logged in.
        UnitListRequest proto = new UnitListRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SCAMPREQUEST;
        SendNetMessage<UnitListRequest>(cmd, proto);
    }

    /// <summary>
    /// 建造单位
    /// </summary>
    public void SendCampUnittingInfoMessage()
    {
        FactoryRequest proto = new FactoryRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SFACTORYREQUEST;
        SendNetMessage<FactoryRequest>(cmd, proto);
    }

    public void SetRecvTime()
    {
        // Casts Game.time to long, dropping any fraction, so 12.9 becomes 12. Connected calls this
        // so that each new connection starts with a fresh inactivity stamp.
        receiveMessageTime = (long)Game.GetInstance().time;
    }

	/// <summary>
	/// 发送改变自己昵称和头像请求
    /// </summary>
	/// <param name="icon"></param>
	/// <param name="nickName"></param>
	public void SendRenameAndIconMessage(string icon, string nickName)
    {
		RenameAndIconRequest proto = new RenameAndIconRequest();
		proto.icon = icon;
		proto.nickyName = nickName;
		short cmd = (short)MessageCmdConstant.C2SRENAMEREQUEST;
		SendNetMessage<RenameAndIconRequest>(cmd, proto);
    }

	/// <summary>
	/// 造兵
	/// </summary>
	/// <param name="id"></param>
	public void SendBuildMessage(string id)
	{
        BuildUnitRequest proto = new BuildUnitRequest();
		proto.id = id;
        // Always requests normal, non-immediate building; this method has no parameter for the
        // immediate case.
        proto.immediately = false;
		short cmd = (short)MessageCmdConstant.C2SCAMPUNITTINGREQUST;
        SendNetMessage<BuildUnitRequest>(cmd, proto);
	}
    /// <summary>
	/// 造兵加速
    /// </summary>
	/// <param name="unitSID"></param>
	/// <param name="itemID"></param>
	/// <param name="count"></param>
    public void SendBuildUnitSpdUpRequest(string unitSID, int itemID, int count = 1)
    {
        // itemCnt defaults to 1 when the caller gives no count.
        BuildUnitSpdUpRequest proto = new BuildUnitSpdUpRequest();
        proto.unitId = unitSID;
        proto.itemId = itemID;
        proto.itemCnt = count;
        short cmd = (short)MessageCmdConstant.C2SCAMPUNITSPDUPREQUEST;

        SendNetMessage<BuildUnitSpdUpRequest>(cmd, proto);
    }

    /// <summary>
    /// 设置当前出战的队伍
    /// </summary>
    /// <param name="tid"></param>
    public void SetCurrentTeamRequest(string tid, int type)
    {
        SetCurrentTeamRequest proto = new SetCurrentTeamRequest();
        proto.tid = tid;
        proto.type = type;   //出战编制
        short cmd = (short)MessageCmdConstant.C2SSETCURRENTTEAMREQUEST;
        SendNetMessage<SetCurrentTeamRequest>(cmd, proto);
    }
    
	/// <summary>
	/// 买物资
	/// </summary>
	/// <param name="type"></param>
    public void SendBuyResRequest(int type)
    {
        BuyResRequest proto = new BuyResRequest();
        proto.type = type;
        short cmd = (short)MessageCmdConstant.C2SBUYREQUEST;
        SendNetMessage<BuyResRequest>(cmd, proto);
    }

    public void SendResPruchaseInfoRequest()
    {
        ResPurchaseInfoRequest proto = new ResPurchaseInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SPURCHASEINFO;
        SendNetMessage<ResPurchaseInfoRequest>(cmd, proto);
    }

    /// <summary>
    /// A coroutine, so it runs only when started with StartCoroutine. isConnected is checked once
    /// at the start and not again between steps, and ten waits of 0.05 seconds spread the requests
    /// over at least half a second.
    /// </summary>
    public IEnumerator SendNewDayRequest()
    {
        if (isConnected)
        {
            SendResPruchaseInfoRequest();

            yield return new WaitForSeconds(0.05f);

            SendGrabFlagRankRewardRequest();

            yield return new WaitForSeconds(0.05f);

            // Industry info is requested here and again as the last step.
            SendGetIndustryInfoRequest(Game.GetInstance().Pid);

            yield return new WaitForSeconds(0.05f);
            SendGetLotteryInfoRequest();
            yield return new WaitForSeconds(0.05f);
            ActivityData.GetInstance().SendNewdayRequest();

            yield return new WaitForSeconds(0.05f);
            GetInstance().SendQuestInfoRequest();

            yield return new WaitForSeconds(0.05f);
            
            GetInstance().SendWeekInfoRequest();

            yield return new WaitForSeconds(0.05f);

            // Clears the level refresh flags before every hard-mode section is requested again.
            LevelData.GetInstance().NeedRefreshLevelPanel = false;
            LevelData.GetInstance().FightNewLevel = false;
            int maxHardID = LevelData.GetInstance().GetMaxSection(2);
            
            // Sections are numbered from 1: a maximum of 3 sends sections 1, 2 and 3 with type 2,
            // and a maximum of 0 or less sends none.
            for (int i = 1; i <= maxHardID; i++)
            {
                SendFBInfoRequest(i, 2);
            }

            yield return new WaitForSeconds(0.05f);
			
            SendGetPatternInfoRequest();

            yield return new WaitForSeconds(0.05f);
            SendGetTransportInfoRequest();
            yield return new WaitForSeconds(0.05f);
            SendGetIndustryInfoRequest(Game.GetInstance().Pid);
        }
        
    }

    public void SendVIPChangeRequest()
    {
        // Sends most of the new-day requests at once, with no waits and no connection check.
        LevelData.GetInstance().NeedRefreshLevelPanel = false;
        LevelData.GetInstance().FightNewLevel = false;
        int maxHardID = LevelData.GetInstance().GetMaxSection(2);

        for (int i = 1; i <= maxHardID; i++)
        {
            GetInstance().SendFBInfoRequest(i, 2);
        }
        SendGetPatternInfoRequest();
        SendGetTransportInfoRequest();

        SendResPruchaseInfoRequest();

        SendGetIndustryInfoRequest(Game.GetInstance().Pid);
    }

    /// <summary>
    /// 请求Army列表
    /// </summary>
    public void SendTeamRequest()
    {
        TeamRequest proto = new TeamRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2STEAMREQUEST;
        SendNetMessage<TeamRequest>(cmd, proto);
    }

    /// <summary>
    /// 修改编制
    /// </summary>
    public void SendTeamSettingRequest(TeamInfo info, int type)
    {
        // The TeamInfo object is sent as given; its contents are not checked here.
        TeamSettingRequest proto = new TeamSettingRequest();
        proto.team = info;
        proto.type = type;
        short cmd = (short)MessageCmdConstant.C2STEAMSETTINGREQUEST;
        SendNetMessage<TeamSettingRequest>(cmd, proto);
    }
    /// <summary>
	/// 请求技能树信息
    /// </summary>
    public void SendSkillInfoRequest()
    {
        SkillsInfoRequest proto = new SkillsInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SSKILLSINFOREQUEST;
        SendNetMessage<SkillsInfoRequest>(cmd, proto);
    }
    
    /// <summary>
    /// 升级技能
    /// </summary>
    public void SendUpgradeSkillRequest(int id)
    {
        SkillLevelUpRequest proto = new SkillLevelUpRequest();
        proto.sid = id;
        short cmd = (short)MessageCmdConstant.C2SSKILLUPGREQUEST;
        SendNetMessage<SkillLevelUpRequest>(cmd, proto);
    }

    /// <summary>
	/// 携带技能
    /// </summary>
    public void SendCarrySkillRequest(int id,bool carry,int type)
    {
        CarrySkillRequest proto = new CarrySkillRequest();
        proto.sid = id;
        proto.carry = carry;
        short cmd = (short)MessageCmdConstant.C2SSKILLCARRYREQUEST;
        SendNetMessage<CarrySkillRequest>(cmd, proto);
    }

    /// <summary>
    /// 请求背包中的道具
    /// </summary>
    public void SendPGInfoRequest(string id)
    {
        // Takes the pid explicitly; GMCommandResponse passes Game.Pid after an item cheat.
        PkgInfoRequest proto = new PkgInfoRequest();
        proto.pid = id;
        short cmd = (short)MessageCmdConstant.C2SPKGREQUEST;
        SendNetMessage<PkgInfoRequest>(cmd, proto);
    }

    /// <summary>
    /// 出售物品
    /// </summary>
    /// <param name="id"></param>
    /// <param name="Count"></param>
    public void SendSellItemRequest(string id, int Count)
    {
        SellItemRequest proto = new SellItemRequest();
        proto.id = id;
        proto.count = Count;
        short cmd = (short)MessageCmdConstant.C2SSELLITEMREQUEST;
        SendNetMessage<SellItemRequest>(cmd, proto);
    }

    /// <summary>
    /// 高级物品合成
    /// </summary>
    /// <param name="id">物品id</param>
	/// <param name="allItem">是否合成该物品id的所有物品</param>
    public void SendMergeItemRequest(string id, bool allItem)
    {
        MergeItemRequest proto = new MergeItemRequest();
		proto.id = id;
		proto.all = allItem;
        short cmd = (short)MessageCmdConstant.C2SMERGEITEMREQUEST;
        SendNetMessage<MergeItemRequest>(cmd, proto);
    }

    /// <summary>
    /// 使用物品请求
    /// </summary>
    /// <param name="id"></param>
    public void SendUseItemRequest(string id, int count = 1)
    {
        UseItemRequest proto2 = new UseItemRequest();
        proto2.id = id;
        proto2.cnt = count;
        short cmd = (short)MessageCmdConstant.C2SUSEITEMREQUEST;
        SendNetMessage<UseItemRequest>(cmd, proto2);
     
    }

    /// <summary>
    /// 单位升级
    /// </summary>
    /// <param name="id"></param>
    public void SendLevelupUnitRequest(string id, int type)
    {
        LevelupUnitRequest proto = new LevelupUnitRequest();
        proto.id = id;
        proto.type = type;
        short cmd = (short)MessageCmdConstant.C2SLEVELUPUNITREQUEST;
        SendNetMessage<LevelupUnitRequest>(cmd, proto);
    }

    /// <summary>
    /// 请求单位信息
    /// </summary>
    public void SendUnitInfoRequest(string id, int level, int claz)
    {
        UnitInfoRequest proto = new UnitInfoRequest();
        proto.id = id;
        proto.level = level;
        proto.claz =  claz;
        short cmd = (short)MessageCmdConstant.C2SUNITINFOREQUEST;
        SendNetMessage<UnitInfoRequest>(cmd, proto);
    }

    public void SendUnitClazupRequest(string id, bool useSuccItem)
    {
        ClazupUnitRequest proto = new ClazupUnitRequest();
        proto.id = id;
		proto.useItem = useSuccItem;
		short cmd = (short)MessageCmdConstant.C2SCLAZUPREQUEST;
        SendNetMessage<ClazupUnitRequest>(cmd, proto);
    }

    public void SendLevelupEquipRequest(string unitSID, string id, bool multy)
    {
        LevelupEquipRequest proto = new LevelupEquipRequest();
        proto.unitid = unitSID;
        proto.id = id;
        proto.multy = multy;
        short cmd = (short)MessageCmdConstant.C2SEQUIPMENTLEVELREQUEST;
        SendNetMessage<LevelupEquipRequest>(cmd, proto);
    }

    /// <summary>
    /// 请求关卡信息
    /// </summary>
    public void SendSectionInfoRequest()
    {
        SectionInfoRequest proto = new SectionInfoRequest();
        proto.id = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SSECTIONINFOREQUEST;
        SendNetMessage<SectionInfoRequest>(cmd, proto);
    }
    /// <summary>
    ///请求副本信息
    /// </summary>
    public void SendFBInfoRequest(int sectionID, int levelType)
    {

        FBInfoRequest proto = new FBInfoRequest();
        proto.id = Game.GetInstance().Pid;
        proto.section = sectionID;
        proto.type = levelType;
        short cmd = (short)MessageCmdConstant.C2SFBINFOREQUEST;
        SendNetMessage<FBInfoRequest>(cmd, proto);

    }

    public void SendFBMonsterInfoRequest(string id)
    {
        FBMonsterInfoRequest proto = new FBMonsterInfoRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2SFBMONSTERINFOREQUEST;
        SendNetMessage<FBMonsterInfoRequest>(cmd, proto);
    }
    
    /// <summary>
    /// 请求关卡战斗信息
    /// </summary>
    public void SendFBFightRequest(string id)
    {
        FBFightRequest proto = new FBFightRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2SFBFIGHTREQUEST;
        SendNetMessage<FBFightRequest>(cmd, proto);
    }

	/// <summary>
    /// 关卡扫荡
	/// </summary>
	/// <param name="id"></param>
	/// <param name="count"></param>
    public void SendFBWipeRequest(string id, int count)
    {
        FBWipeRequest proto = new FBWipeRequest();
        proto.id = id;
        proto.count = count;
        short cmd = (short)MessageCmdConstant.C2SFBWIPEREQUEST;
        SendNetMessage<FBWipeRequest>(cmd, proto);
    }
    /// <summary>
    /// 关卡战斗结果
    /// </summary>
    public void SendFBFightResultRequest(string id, bool win, List<string> unitSIDList, List<bool> isDeadList)
    {
        FBFightResultRequest proto = new FBFightResultRequest();
        proto.id = id;
        proto.win = win;
        proto.units = new List<FightUnitInfo>();
        // unitSIDList and isDeadList are read at the same index, so isDeadList must be at least as
        // long. Empty IDs are skipped: IDs a, empty, b with dead flags false, true, false send two
        // entries, a and b, both alive. Each kept ID must resolve through GetUnitInfo, whose
        // fightCount is read without a null check.
        for (int j = 0; j < unitSIDList.Count; j++)
        {
			if (unitSIDList[j] != string.Empty)
			{
	            FightUnitInfo unitInfo = new FightUnitInfo();
	            unitInfo.unitId = unitSIDList[j];
	            unitInfo.dead = isDeadList[j];
				UnitInfo info = CampBuildingData.GetInstance().GetUnitInfo(unitSIDList[j]);
				unitInfo.remainNumber = info.fightCount;
	            proto.units.Add(unitInfo);
			}
        }
        short cmd = (short)MessageCmdConstant.C2SFBFIGHTRESULTREQUEST;
        SendNetMessage<FBFightResultRequest>(cmd, proto);
    }

	/// <summary>
	/// 重置
	/// </summary>
	/// <param name="fid"></param>
	public void SendFBResetRequest(string fid)
	{
		FBResetRequest proto = new FBResetRequest();
		proto.fid = fid;
		short cmd = (short)MessageCmdConstant.C2SFBRESETREQUEST;
		SendNetMessage<FBResetRequest>(cmd, proto);
	}
	/// <summary>
	/// 请求邮件信息
	/// </summary>
	public void SendMailListRequest(string id)
	{
		MailListRequest proto = new MailListRequest();
		proto.id = id;
		short cmd = (short)MessageCmdConstant.C2SMAILLISTREQUEST;
		SendNetMessage<MailListRequest>(cmd, proto);
	}

    /// <summary>
    /// 读取邮件
    /// </summary>
    /// <param name="id"></param>
    public void SendReadMailRequest(string id)
    {
        ReadMailRequest proto = new ReadMailRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2SREADMAILREQUEST;
        SendNetMessage<ReadMailRequest>(cmd, proto);
    }

    /// <summary>
    /// 提取附件
    /// </summary>
	/// <param name="isall">是否为全部提取</param>
	/// <param name="id">单个提取ID</param>
    public void SendtakeAttachmomentRequest(bool isall, string id)
    {
        TakeAttachmentRequest proto = new TakeAttachmentRequest();
		proto.allTake = isall;
		proto.id = id;
        short cmd = (short)MessageCmdConstant.C2STAKEATTACHMENTREQUEST;
        SendNetMessage<TakeAttachmentRequest>(cmd, proto);
    }

    /// <summary>
    /// 删除邮件
    /// </summary>
    /// <param name="mailList"></param>
    public void SendDeleteMailRequest(List<string> mailList)
    {
        DeleteMailRequest proto = new DeleteMailRequest();
        // The caller's list is assigned without copying, but it is serialized before this method
        // returns, so later changes to it do not alter what was sent.
        proto.mids = mailList;
        short cmd = (short)MessageCmdConstant.C2SDELETEMAILREQUEST;
        SendNetMessage<DeleteMailRequest>(cmd, proto);
    }

    /// <summary>
    /// 发送邮件
    /// </summary>
    /// <param name="recName"></param>
    public void SendSendMailRequest(string recName, string content, string title)
    {
        SendMailRequest proto = new SendMailRequest();
		proto.recvName = recName;
		proto.content = content;
		proto.title = title;
        short cmd = (short)MessageCmdConstant.C2SSENDMAILREQUEST;
        SendNetMessage<SendMailRequest>(cmd, proto);
    }

    /// <summary>
    /// 收藏邮件
    /// </summary>
    /// <param name="id"></param>
    public void SendCollectMailRequest(string id)
    {
        CollectMailRequest proto = new CollectMailRequest();
		proto.id = id;
        short cmd = (short)MessageCmdConstant.C2SCOLLECTMAILREQUEST;
        SendNetMessage<CollectMailRequest>(cmd, proto);
    }

    /// <summary>
    /// 取消收藏邮件请求
    /// </summary>
    /// <param name="id"></param>
    public void SendCancelCollectRequest(string id)
    {
        CancelCollectRequest proto = new CancelCollectRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2SCANCELCOLLECTREQUEST;
        SendNetMessage<CancelCollectRequest>(cmd, proto);
    }

    public void SendMassMailRequest(string recName, string content, string title)
    {
        MassMailRequest proto = new MassMailRequest();
        proto.id = recName;
        proto.content = content;
        proto.title = title;
        short cmd = (short)MessageCmdConstant.C2S_SEND_MASS_MAIL_REQUEST;
        SendNetMessage<MassMailRequest>(cmd, proto);

    }

    /// <summary>
	/// 发送聊天消息
	/// </summary>
	/// <param name="id">要发送的玩家（可以是频道ID）</param>
	/// <param name="type">频道类型</param>
    public void SendChatRequest(string id, int type, string text, byte[] voice)
    {
        ChatRequest proto = new ChatRequest();
        proto.to = id;
        proto.type = type;
        proto.text = text;
        proto.voice = voice;
        short cmd = (short)MessageCmdConstant.C2SCHATREQUEST;
        SendNetMessage<ChatRequest>(cmd, proto);
    }

    /// <summary>
    /// 发送战场信息Request
    /// </summary>
    public void SendResistInfoRequest()
    {
        ResistInfoRequest proto = new ResistInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SRESISTINFOREQUEST;
        SendNetMessage<ResistInfoRequest>(cmd, proto);
    }

    /// <summary>
    /// 发送开始挑战消息
    /// </summary>
    public void SendStartResistResponse()
    {
        StartResistRequest proto = new StartResistRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SSTARTRESISTREQUEST;
        SendNetMessage<StartResistRequest>(cmd, proto);
    }

    /// <summary>
    /// 发送战斗结果
    /// </summary>
    public void SendResistFightResultRequest(int boID, bool win)
    {
        ResistFightResultRequest proto = new ResistFightResultRequest();
        proto.wid = boID;
        proto.win = win;
        short cmd = (short)MessageCmdConstant.C2SRESISTFIGHTRESULTREQUEST;
        SendNetMessage<ResistFightResultRequest>(cmd, proto);
    }
    public void SendGuideInfoRequest()
    {
        GuideInfoRequest proto = new GuideInfoRequest();
        proto.id = Game.GetInstance().Pid;
        
        short cmd = (short)MessageCmdConstant.C2SGUIDEINFOREQUEST;
        SendNetMessage<GuideInfoRequest>(cmd, proto);
    }

    public void SendGuideDoneRequest(float index)
    {
        GuideDoneRequest proto = new GuideDoneRequest();
        // index is a float; GuideDoneReponse later compares the returned gindex with 1.
        proto.gindex = index;
        short cmd = (short)MessageCmdConstant.C2SGUIDEFONEREQUEST;
        SendNetMessage<GuideDoneRequest>(cmd, proto);
    }
    /// <summary>
    /// 兵厂信息
    /// </summary>
    /// <param name="pid"></param>
    public void SendGetIndustryInfoRequest(string pid)
    {
        // Takes pid as a parameter; the callers in this class pass Game.Pid.
        GetIndustryInfoRequest proto = new GetIndustryInfoRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2SGETINDUSTRYINFOREQUEST;
        SendNetMessage<GetIndustryInfoRequest>(cmd, proto);
    }

    /// <summary>
    /// 开始或缩短建造时间
    /// </summary>
    /// <param name="type"></param>
    /// <param name="immFinish"></param>
    public void SendStartBuildRequest(int type, bool immFinish)
    {
        StartBuildRequest proto = new StartBuildRequest();
        proto.type = type;
        proto.immediately = immFinish;
        short cmd = (short)MessageCmdConstant.C2SSTARTBUILDREQUEST;
        SendNetMessage<StartBuildRequest>(cmd, proto);
    }

    /// <summary>
    /// 取消建造
    /// </summary>
    /// <param name="type"></param>
    public void SendCancelBuildRequest(int type)
    {
        CancelBuildRequest proto = new CancelBuildRequest();
        proto.type = type;
        short cmd = (short)MessageCmdConstant.C2SCANCELBUILDREQUEST;
        SendNetMessage<CancelBuildRequest>(cmd, proto);
    }

	/// <summary>
	/// 加速兵厂刷新时间
	/// </summary>
	/// <param name="type"></param>
	/// <param name="itemID"></param>
	/// <param name="count"></param>
    public void SendRefreshFactoryRequest(int type, int itemID, int count = 1)
    {
        BuildSpdUpRequest proto = new BuildSpdUpRequest();
        proto.itemId = itemID;
        proto.type = type;
        proto.itemCnt = count;
        short cmd = (short)MessageCmdConstant.C2SBUILDSPDUPREQUEST;
        SendNetMessage<BuildSpdUpRequest>(cmd, proto);
    }
    /// <summary>
    /// 购买兵位
    /// </summary>
    public void SendBuyWorkerRequest(string pid)
    {
        BuyWorkerRequest proto = new BuyWorkerRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2SBUYWORKERREQUEST;
        SendNetMessage<BuyWorkerRequest>(cmd, proto);
    }

    /// <summary>
    /// 分派兵力
    /// </summary>
    /// <param name="type"></param>
    /// <param name="workerCnt"></param>
    public void SendAllotWorkerRequest(int type, int workerCnt)
    {
        AllotWorkerRequest proto = new AllotWorkerRequest();
        proto.type = type;
        proto.workerCnt = workerCnt;
        short cmd = (short)MessageCmdConstant.C2SALLOTWORKERREQUEST;
        SendNetMessage<AllotWorkerRequest>(cmd, proto);
    }

    /// <summary>
    /// 获取任务信息
    /// </summary>
    public void SendQuestInfoRequest()
    {
        QuestInfoRequest proto = new QuestInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SQUESTINFOREQUEST;
        SendNetMessage<QuestInfoRequest>(cmd, proto);
    }

    /// <summary>
    /// 提交任务
    /// </summary>
    /// <param name="id"></param>
    public void SendQuestSubmitRequest(string id, int type)
    {
        QuestSubmitRequest proto = new QuestSubmitRequest();
        proto.id = id;
        proto.questType = type;
        short cmd = (short)MessageCmdConstant.C2SQUESTSUBMITREQUEST;
        SendNetMessage<QuestSubmitRequest>(cmd, proto);
    }

    public void SendMallInfoRequest()
    {
        MallInfoRequest proto = new MallInfoRequest();
        // Sends the request with id set to null.
        proto.id = null;
        short cmd = (short)MessageCmdConstant.C2SINFOFORMALLREQUEST;
        SendNetMessage<MallInfoRequest>(cmd, proto);
    }

    public void SendBuyItemRequest(int id, int type)
    {
        BuyItemRequest proto = new BuyItemRequest();
        proto.id = id;
        proto.type = type;
        short cmd = (short)MessageCmdConstant.C2SBUYITEMREQUEST;
        SendNetMessage<BuyItemRequest>(cmd, proto);
    }

	/// <summary>
	/// 商城刷新
	/// </summary>
	/// <param name="type">刷新类型(0自动刷新，1手动刷新)</param>
    public void SendMallShopRefreshRequestRequest(int type)
    {
        MallShopRefreshRequest proto = new MallShopRefreshRequest();
        proto.pid = Game.GetInstance().Pid;
        proto.type = type;
        short cmd = (short)MessageCmdConstant.C2SMALLSHOPREFRESHREQUEST;
        SendNetMessage<MallShopRefreshRequest>(cmd, proto);
    }
   
    /// <summary>
    /// 解锁单位
    /// </summary>
    /// <param name="ID"></param>
    public void SendUnlockUnit(int ID)
    {
        UnlockUnitRequest proto = new UnlockUnitRequest();
        proto.unitId = ID;
        short cmd = (short)MessageCmdConstant.C2SUNLOCKUNITREQUEST;
        SendNetMessage<UnlockUnitRequest>(cmd, proto);
    }

    public void SendBuyGrabFlagChallengeTimesRequest()
    {
        BuyGrabFlagChallengeTimesRequest proto = new BuyGrabFlagChallengeTimesRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SBUYGRABFLAGCHALLENGETIMESREQUEST;
        SendNetMessage<BuyGrabFlagChallengeTimesRequest>(cmd, proto);
    }

    public void SendGrabFlagAdversariesRequest()
    {
        GrabFlagAdversariesRequest proto = new GrabFlagAdversariesRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SGRABFLAGADVERSARIESREQUEST;
        SendNetMessage<GrabFlagAdversariesRequest>(cmd, proto);
    }

    public void SendGrabFlagBattleChallengeRequest(string pid)
    {
        GrabFlagBattleChallengeRequest proto = new GrabFlagBattleChallengeRequest();
        proto.adversaryPid = pid;
        short cmd = (short)MessageCmdConstant.C2SGRABFLAGBATTLECHALLENGEREQUEST;
        SendNetMessage<GrabFlagBattleChallengeRequest>(cmd, proto);
    }

    public void SendGrabFlagScoreRequest()
    {
        GrabFlagScoreRequest proto = new GrabFlagScoreRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SGETGRABFLAGSCOREREQUEST;
        SendNetMessage<GrabFlagScoreRequest>(cmd, proto);
    }

    public void SendReceiveGrabFlagScoreRewardRequest(int id)
    {
        ReceiveGrabFlagScoreRewardRequest proto = new ReceiveGrabFlagScoreRewardRequest();
        proto.rewardId = id;
        short cmd = (short)MessageCmdConstant.C2SRECEIVEGRABFLAGSCOREREWARDREQUEST;
        SendNetMessage<ReceiveGrabFlagScoreRewardRequest>(cmd, proto);
    }

    public void SendGrabFlagRankRewardRequest()
    {
        GrabFlagRankRewardRequest proto = new GrabFlagRankRewardRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SGETGRABFLAGRANKREWARDREQUEST;
        SendNetMessage<GrabFlagRankRewardRequest>(cmd, proto);
    }

    public void SendGetTeamInfoRequest(string pid)
    {
        GetTeamInfoRequest proto = new GetTeamInfoRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2SGETTEAMINFOREQUEST;
        SendNetMessage<GetTeamInfoRequest>(cmd, proto); 
    }

	/// <summary>
	/// 好友列表
	/// </summary>
	/// <param name="pid">请求者的id</param>
    public void SendFriendListRequest(string pid)
    {
        FriendListRequest proto = new FriendListRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2S_FRIEND_LIST_REQUEST;
        SendNetMessage<FriendListRequest>(cmd, proto);
    }

	/// <summary>
	/// 取好友物资
	/// </summary>
	/// <param name="id">被请求者的id</param>
    public void SendGetOilFromFriendRequest(string id, bool isAll)
    {
        GetOilFromFriendRequest proto = new GetOilFromFriendRequest();
		proto.id = id;
        proto.all = isAll;
        short cmd = (short)MessageCmdConstant.C2S_GET_OIL_FROM_FRIEND_REQUEST;
        SendNetMessage<GetOilFromFriendRequest>(cmd, proto);
    }

	/// <summary>
	/// 送物资给好友
	/// </summary>
	/// <param name="id">被请求者的id</param>
	/// <param name="isFalse">是否全部赠送</param>
    public void SendGiveOilToFriendRequest(string id, bool isFalse = false)
    {
        GiveOilToFriendRequest proto = new GiveOilToFriendRequest();
        proto.id = id;
        proto.all = isFalse;
        short cmd = (short)MessageCmdConstant.C2S_GIVE_OIL_TO_FRIEND_REQUEST;
        SendNetMessage<GiveOilToFriendRequest>(cmd, proto);
    }

	/// <summary>
    /// 推荐朋友列表
	/// </summary>
	/// <param name="pid">请求者的id</param>
    public void SendRecommendFriendListRequest(string pid)
    {
        RecommendFriendListRequest proto = new RecommendFriendListRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2S_RECOMMEND_FRIEND_LIST_REQUEST;
        SendNetMessage<RecommendFriendListRequest>(cmd, proto);
    }

    /// <summary>
    /// 加好友
    /// </summary>
    public void SendAddFriendRequest(string id)
    {
        AddFriendRequest proto = new AddFriendRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2S_ADD_FRIEND_REQURST;
        SendNetMessage<AddFriendRequest>(cmd, proto);
    }

	/// <summary>
    /// 请求好友申请列表
	/// </summary>
	/// <param name="pid">请求者的id</param>
    public void SendFriendAddListRequest(string pid)
    {
        FriendAddListRequest proto = new FriendAddListRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2S_FRIEND_ADD_LIST_REQUEST;
        SendNetMessage<FriendAddListRequest>(cmd, proto);
    }

    /// <summary>
    /// 请求处理好友添加请求
    /// </summary>
    public void SendProcessFriendAddRequest(string id, bool pass = false)
    {
        ProcessFriendAddRequest proto = new ProcessFriendAddRequest();

        proto.id = id;
        proto.pass = pass;
        short cmd = (short)MessageCmdConstant.C2S_PROCESS_FRIEND_ADD_REQUEST;
        SendNetMessage<ProcessFriendAddRequest>(cmd, proto);
    }

    /// <summary>
    /// 删除好友请求
    /// </summary>
    /// <param name="id">对方的id</param>
    public void SendDelFriendRequest(string id)
    {
        DelFriendRequest proto = new DelFriendRequest();

        proto.id = id;

        short cmd = (short)MessageCmdConstant.C2S_DEL_FRIEND_REQUEST;
        SendNetMessage<DelFriendRequest>(cmd, proto);
    }

    /// <summary>
    /// 排行榜列表
    /// </summary>
	/// <param name="type">1，军团，2，玩家个人</param>
    public void SendGetRankingListRequest(int type)
    {
        GetRankingListRequest proto = new GetRankingListRequest();
        proto.type = type;
        short cmd = (short)MessageCmdConstant.C2SGETRANKINGLISTREQUEST;
        SendNetMessage<GetRankingListRequest>(cmd, proto);
    }

    public void SendPaTaRankingListRequest()
    {
        // Clears RankData.IsShow, then asks for ranking list type 2.
        RankData.GetInstance().IsShow = false;
        GetInstance().SendGetRankingListRequest(2);//pagoda
    }
    /// <summary>
    /// 显示君主信息,战斗失败查询玩家信息
    /// </summary>
    public void SendShowPlayerRequest(string pid)
    {
        ShowPlayerRequest proto = new ShowPlayerRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2SSHOWPLAYERREQUEST;
        SendNetMessage<ShowPlayerRequest>(cmd, proto);
    }

    /// <summary>
    /// 请求本周历史战斗
    /// </summary>
    public void SendGrabFlagBattleHistoryRequest()
    {
        GrabFlagBattleHistoryRequest proto = new GrabFlagBattleHistoryRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SGRABFLAGBATTLEHISTORYREQUEST;
        SendNetMessage<GrabFlagBattleHistoryRequest>(cmd, proto);
    }

    /// <summary>
    /// 创建军团
    /// </summary>
    /// <param name="name"></param>
    /// <param name="icon"></param>
    /// <param name="content"></param>
    /// <param name="shortName"></param>
    /// <param name="needCheck"></param>
    public void SendCreatePartyRequest(string name, string icon, string content, string shortName, bool needCheck)
    {
        CreatePartyRequest proto = new CreatePartyRequest();
        proto.name = name;
        proto.icon = icon;
        proto.note = content;
        proto.shortName = shortName;
        proto.check = needCheck;
        short cmd =(short)MessageCmdConstant.C2S_CREATE_PARTY_REQUEST;
        SendNetMessage<CreatePartyRequest>(cmd, proto);
    }

    /// <summary>
    /// 申请加入军团
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    public void SendApplyPartyRequest(string id, string name)
    {
        ApplyPartyRequest proto = new ApplyPartyRequest();
        proto.id = id;
        proto.name = name;
        short cmd = (short)MessageCmdConstant.C2S_APPLY_PARTY_REQUEST;
        SendNetMessage<ApplyPartyRequest>(cmd, proto);
    }

    /// <summary>
    /// 军团列表请求
    /// </summary>
    /// <param name="pid"></param>
    public void SendPartyListRequest(string pid)
    {
        PartyListRequest proto = new PartyListRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2S_PARTY_LIST_REQUEST;
        SendNetMessage<PartyListRequest>(cmd, proto);
    }

    /// <summary>
    /// 军团成员列表
    /// </summary>
    /// <param name="id"></param>
    public void SendMemberListRequest(string id)
    {
        MemberListRequest proto = new MemberListRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2S_MEMBER_LIST_REQUEST;
        SendNetMessage<MemberListRequest>(cmd, proto);
    }

    /// <summary>
    /// 申请列表
    /// </summary>
    /// <param name="id"></param>
    public void SendApplyListRequest(string id)
    {
        ApplyListRequest proto = new ApplyListRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2S_APPLY_LIST_REQUEST;
        SendNetMessage<ApplyListRequest>(cmd, proto);
    }

    /// <summary>
    /// 处理申请
    /// </summary>
    /// <param name="id"></param>
    /// <param name="pass"></param>
    public void SendProcessApplyRequest(string id, bool pass)
    {
        ProcessApplyRequest proto = new ProcessApplyRequest();
        proto.id = id;
        proto.pass = pass;
        short cmd = (short)MessageCmdConstant.C2S_PROCESS_APPLY_REQUEST;
        SendNetMessage<ProcessApplyRequest>(cmd, proto);
    }

    /// <summary>
    /// 官衔管理
    /// </summary>
    /// <param name="pid"></param>
    /// <param name="career">0-开除 1-升为副军长 2-升为师团长</param>

    public void SendPersonnelRequest(string pid, int career)
    {
        PersonnelRequest proto = new PersonnelRequest();
        proto.pid = pid;
        // The career argument is sent in the action field.
        proto.action = career;
        short cmd = (short)MessageCmdConstant.C2S_PERSONNEL_REQUEST;
        SendNetMessage<PersonnelRequest>(cmd, proto);
    }

    /// <summary>
    /// 捐赠物资
    /// </summary>
    /// <param name="pid"></param>
    public void SendPartyContriRequest(string pid)
    {
        PartyContriRequest proto = new PartyContriRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2S_PARTY_CONTRI_REQUEST;
        SendNetMessage<PartyContriRequest>(cmd, proto);
    }

    /// <summary>
    /// 修改物资
    /// </summary>
    /// <param name="contri"></param>
    public void SendPayPartyRequest(int contri)
    {
        PayPartyRequest proto = new PayPartyRequest();
        proto.contri = contri;
        short cmd = (short)MessageCmdConstant.C2S_PAY_PARTY_REQUEST;
        SendNetMessage<PayPartyRequest>(cmd, proto);
    }

    /// <summary>
    /// 军团详情请求
    /// </summary>
    /// <param name="pid"></param>
    public void SendPartyDetailRequest(string pid)
    {
        PartyDetailRequest proto = new PartyDetailRequest();
        proto.id = pid;
        short cmd = (short)MessageCmdConstant.C2S_PARTY_DETAIL_REQUEST;
        SendNetMessage<PartyDetailRequest>(cmd, proto);
    }

    /// <summary>
    /// 退出，解散军团
    /// </summary>
    /// <param name="pid"></param>
    public void SendLeavePartyRequest(string pid)
    {
        LeavePartyRequest proto = new LeavePartyRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2S_LEAVE_PARTY_REQUEST;
        SendNetMessage<LeavePartyRequest>(cmd, proto);
    }

    /// <summary>
    /// 军团公告板请求 部分
    /// </summary>
    /// <param name="partyid"></param>
    public void SendPartyBBSRequest(string partyid)
    {
        PartyBBSRequest proto = new PartyBBSRequest();
        proto.party = partyid;
        short cmd = (short)MessageCmdConstant.C2S_PARTY_BBS_REQUEST;
        SendNetMessage<PartyBBSRequest>(cmd, proto);
    }

    /// <summary>
    /// 发表公告
    /// </summary>
    /// <param name="message"></param>
    public void SendTalkOnBBSRequest(string message)
    {
        TalkOnBBSRequest proto = new TalkOnBBSRequest();
        proto.message = message;
        short cmd = (short)MessageCmdConstant.C2S_TALK_ON_BBS_REQUEST;
        SendNetMessage<TalkOnBBSRequest>(cmd, proto);
    }

    /// <summary>
    /// 军团信息更改
    /// </summary>
    /// <param name="party"></param>
    /// <param name="name"></param>
    /// <param name="icon"></param>
    /// <param name="note"></param>
    public void SendModifyPartyRequest(string party,string name,string icon,string note )
    {
        ModifyPartyRequest proto = new ModifyPartyRequest();
        proto.party = party;
        proto.name = name;
        proto.icon = icon;
        proto.note = note;
        short cmd = (short)MessageCmdConstant.C2S_MODIFY_PARTY_REQUEST;
        SendNetMessage<ModifyPartyRequest>(cmd, proto);
    }

    /// <summary>
    /// 军团解散
    /// </summary>
    /// <param name="Pid"></param>
    public void SendDestroyPartyRequest(string Pid)
    {
        DestroyPartyRequest proto = new DestroyPartyRequest();
        proto.pid = Pid;
        short cmd = (short)MessageCmdConstant.C2S_DESTROY_PARTY_REQUEST;
        SendNetMessage<DestroyPartyRequest>(cmd, proto);
    }

    /// <summary>
    /// 军团科技列表
    /// </summary>

    public void SendPartyScienceListRequest(string id)
    {
        PartyScienceListRequest proto = new PartyScienceListRequest();
        proto.party = id;
        short cmd = (short)MessageCmdConstant.C2S_PARTY_SCIENCE_LIST_REQUEST;
        SendNetMessage<PartyScienceListRequest>(cmd, proto);
    }

    /// <summary>
    /// 战斗结果
    /// </summary>
    public void SendGrabFlagBattleChallengeOverRequest(bool win, List<string> unitSIDList, List<bool> isDeadList)
    {
        GrabFlagBattleChallengeOverRequest proto = new GrabFlagBattleChallengeOverRequest();
        // battleId comes from the stored challenge response, so that response must have arrived
        // first. Unlike the FB, rescue and week variants, empty IDs are not skipped and no
        // remaining count is sent.
        proto.battleId = DuoQiData.GetInstance().grabFlagBattleChallengeResponse.battleId;
        proto.win = win;
        proto.units = new List<FightUnitInfo>();
        for (int j = 0; j < unitSIDList.Count; j++)
        {
            FightUnitInfo unitInfo = new FightUnitInfo();
            unitInfo.unitId = unitSIDList[j];
            unitInfo.dead = isDeadList[j];
            proto.units.Add(unitInfo);
        }
        short cmd = (short)MessageCmdConstant.C2SGRABFLAGBATTLECHALLENGEOVERREQUEST;
        SendNetMessage<GrabFlagBattleChallengeOverRequest>(cmd, proto);
    }

	/// <summary>
	/// 副本中领取星级奖励
	/// </summary>
	/// <param name="section"></param>
	/// <param name="type"></param>
	/// <param name="reward"></param>
	public void SendFBGetStarRewardRequest(int section, int type, int reward)
	{
		FBGetStarRewardRequest proto = new FBGetStarRewardRequest();
		proto.section = section;
		proto.type = type;
		proto.reward = reward;
		short cmd = (short)MessageCmdConstant.C2SFBGETSTARREWARDREQUEST;
		SendNetMessage<FBGetStarRewardRequest>(cmd, proto);
	}

    /// <summary>
    /// 请求主线
    /// </summary>
    public void SendMainlineRequest()
    {
        MainlineRequest proto = new MainlineRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SMAINLINEREQUEST;
        SendNetMessage<MainlineRequest>(cmd, proto);
    }

    /// <summary>
    /// 提交主线
    /// </summary>
    public void SendMainlineSubmitRequest(int id)
    {
        MainlineSubmitRequest proto = new MainlineSubmitRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2SMAINLINESUBMITREQUEST;
        SendNetMessage<MainlineSubmitRequest>(cmd, proto);
    }

    /// <summary>
    /// 匹配
    /// </summary>
    public void SendMatchRequest(int type, int diff)
    {
        MatchRequest proto = new MatchRequest();
        proto.type = type;
        proto.difficult = diff;
        short cmd = (short)MessageCmdConstant.C2S_MATCH_REQUEST;
        SendNetMessage<MatchRequest>(cmd, proto);
    }

    /// <summary>
    /// 取消匹配
    /// </summary>
    public void SendMatchCancelRequest()
    {
        MatchCancelRequest proto = new MatchCancelRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_MATCH_CANCEL_REQUEST;
        SendNetMessage<MatchCancelRequest>(cmd, proto);
    }
    /// <summary>
    /// 匹配成功
    /// </summary>
    public void SendMatchBattleConfirmRequest()
    {
        MatchBattleConfirmRequest proto = new MatchBattleConfirmRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_MATCH_BATTLE_CONFIRM;
        // Goes over the battle socket, unlike SendMatchRequest and SendMatchCancelRequest, which
        // use the main connection.
        SendBattleNetMessage<MatchBattleConfirmRequest>(cmd, proto);
    }
    /// <summary>
    /// 进度报告
    /// </summary>
    /// <param name="progress"></param>
    public void SendMatchBattleLoadingRequest(int progress)
    {
        MatchBattleLoadingRequest proto = new MatchBattleLoadingRequest();
        proto.progress = progress;
        short cmd = (short)MessageCmdConstant.C2S_MATCH_BATTLE_LOADING;
        SendBattleNetMessage<MatchBattleLoadingRequest>(cmd, proto);
    }
    /// <summary>
    /// 战斗过程中
    /// </summary>
    public void SendBattleActionRequest(CSProtoData.ArmyOperate armyOperate)
    {
        BattleActionRequest proto = new BattleActionRequest();
        proto.armyOperate = armyOperate;
        proto.pid = Game.GetInstance().Pid;
        // sendMsgCount counts only actions whose armyID starts with the prefix tested here; every
        // action is sent whatever the outcome.
        if(armyOperate.armyID.StartsWith("10000f8"))
        {
        	sendMsgCount++;
        }
        short cmd = (short)MessageCmdConstant.C2S_BATTLE_ACTION;
        SendBattleNetMessage<BattleActionRequest>(cmd, proto);

    }
    /// <summary>
    /// PVP	进入区域
    /// </summary>
    public void SendC2BEnterFlagArea(string ID, int flagID)
    {
        C2BEnterFlagArea proto = new C2BEnterFlagArea();
        proto.flagId = flagID;
        proto.goId = ID;

        short cmd = (short)PVPMessageCmd.ON_C2B_ENTER_FLAGAREA;
        SendBattleNetMessage<C2BEnterFlagArea>(cmd, proto);
    }
    /// <summary>
    ///PVP	离开区域
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="flagID"></param>
    public void SendC2BExitFlagArea(string ID, int flagID)
    {
        C2BExitFlagArea proto = new C2BExitFlagArea();
        proto.flagId = flagID;
        proto.goId = ID;

        short cmd = (short)PVPMessageCmd.ON_C2B_EXIT_FLAGAREA;
        SendBattleNetMessage<C2BExitFlagArea>(cmd, proto);
    }
    /// <summary>
    /// PVP	伤害
    /// </summary>
    public void SendC2BDamage(int skillID, string attackID,  int hurtType,string hurtID, int damage, bool isBaoji, int fireTime)
    {
        // Parameters are mapped by name, not position: the attacker ID is the second argument and
        // the skill ID the first.
        C2BDamage proto = new C2BDamage();
        proto.attackGoId = attackID;
        proto.skillId = skillID;
        proto.hurtType = hurtType;
        proto.hurtGoId = hurtID;
        proto.damage = damage;
        proto.isBaoji = isBaoji;
        //攻击次数id
        proto.index = fireTime;
        short cmd = (short)PVPMessageCmd.ON_C2B_DAMAGE;
        SendBattleNetMessage<C2BDamage>(cmd, proto);
    }
    /// <summary>
    /// PVP	获取分数
    /// </summary>
    public void SendC2BGetSocre()
    {
        C2BGetSocre proto = new C2BGetSocre();
        short cmd = (short)PVPMessageCmd.ON_C2B_GET_SOCRE;
        SendBattleNetMessage<C2BGetSocre>(cmd, proto);
    }
    /// <summary>
    /// PVP 创建军队
    /// </summary>
    /// <param name="serverID"></param>
    /// <param name="index"></param>
    public void SendC2BCreateArmy(string serverID, int index)
    {
        C2BCreateArmy proto = new C2BCreateArmy();
        proto.bornPlace = index;
        proto.uid = serverID;
        short cmd = (short)PVPMessageCmd.ON_C2B_CREATE_ARMY;
        SendBattleNetMessage<C2BCreateArmy>(cmd, proto);
    }
    /// <summary>
    /// PVP使用技能
    /// </summary>
    public void SendC2BUseSkill(int skillID, Vector3 pos)
    {
        C2BUseSkill proto = new C2BUseSkill();
        proto.skillId = skillID;
        // The Unity Vector3 is copied component by component into the protocol's V3 type.
        proto.position = new V3();
        proto.position.x = pos.x;
        proto.position.y = pos.y;
        proto.position.z = pos.z;
        short cmd = (short)PVPMessageCmd.ON_C2B_USE_SKILL;
        SendBattleNetMessage<C2BUseSkill>(cmd, proto);
    }
    /// <summary>
    /// 获取战斗场上除军队外的所有物体信息
    /// </summary>
    public void SendC2BBattleFieldData()
    {
        C2BGetBattleFieldData proto = new C2BGetBattleFieldData();
        short cmd = (short)PVPMessageCmd.ON_C2B_GET_BATTLEFIELDDATA;
        SendBattleNetMessage<C2BGetBattleFieldData>(cmd, proto);
    }
    public void SendC2BPing(long time)
    {
        // DealPong measures delay as the current PVP server time minus B2CPong.sendTime, so a time
        // taken from GetCurrentPVPServerTime keeps both sides on one clock.
        C2BPing proto = new C2BPing();
        proto.sendTime = time;
        short cmd = (short)PVPMessageCmd.ON_C2B_PING;
        SendBattleNetMessage<C2BPing>(cmd, proto);
    }

    /// <summary>
    /// 发送battleKey
    /// </summary>
    /// <param name="battleKey"></param>
    public void SendC2BPushAllBattleData(string battleKey, List<PVPPlayerInfo> playerinfos, List<BattleMonsterInfo> monsterinfos)
    {
        C2BPushAllBattleData proto = new C2BPushAllBattleData();
        proto.key = battleKey;
        // playerinfos is copied into a new list and must not be null. Monsters are added only when
        // given; otherwise that field is left as the new proto object has it.
        proto.playerInfos = new List<PVPPlayerInfo>();
        proto.playerInfos.AddRange(playerinfos);
        if (monsterinfos != null)
        {
            proto.monsters = new List<BattleMonsterInfo>();
            proto.monsters.AddRange(monsterinfos);
        }
        
        short cmd = (short)PVPMessageCmd.ON_C2B_PUSH_ALL_BATTLE_DATA;
        SendBattleNetMessage<C2BPushAllBattleData>(cmd, proto);

    }

    public void SendGetLadderInfoRequest()
    {
        GetLadderInfoRequest proto = new GetLadderInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_GET_LADDER_INFO_REQUEST;
        SendNetMessage<GetLadderInfoRequest>(cmd, proto);
    }

    public void SendGetLadderHistoryRequest()
    {
        GetLadderHistoryRequest proto = new GetLadderHistoryRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_GET_LADDER_HISTORY_REQUEST;
        SendNetMessage<GetLadderHistoryRequest>(cmd, proto);
    }

    public void SendGetTransportInfoRequest()
    {
        GetTransportInfoRequest proto = new GetTransportInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_GET_TRANSPORT_INFO_REQUEST;
        SendNetMessage<GetTransportInfoRequest>(cmd, proto);
    }

    public void SendStartTransportRequest(int type, int diff)
    {
        StartTransportRequest proto = new StartTransportRequest();
        proto.difficultDegree = diff;
        short cmd = (short)MessageCmdConstant.C2S_START_TRANSPORT_REQUEST;
        SendNetMessage<StartTransportRequest>(cmd, proto);
    }

    public void SendEndTransportRequest(bool win, List<string> unitSIDList, List<bool> isDeadList, List<int> hpList = null)
    {
        EndTransportRequest proto = new EndTransportRequest();
        // battleToken comes from the stored start response. A win needs an hpList with at least
        // three entries, one per remainTruckHP value sent; a loss sends three zeros. For example,
        // a win with hp 50, 0, 80 sends those values, while the default null hpList works only for
        // a loss.
        proto.battleToken = TransportData.GetInstance().startTransportResponse.battleToken;
        proto.remainTruckHP = new List<int>();
        if (win)
        {
            proto.remainTruckHP.Add(hpList[0]);
            proto.remainTruckHP.Add(hpList[1]);
            proto.remainTruckHP.Add(hpList[2]);
        }
        else
        {
            proto.remainTruckHP.Add(0);
            proto.remainTruckHP.Add(0);
            proto.remainTruckHP.Add(0);
        }
        proto.units = new List<FightUnitInfo>();
        for (int j = 0; j < unitSIDList.Count; j++)
        {
            FightUnitInfo unitInfo = new FightUnitInfo();
            unitInfo.unitId = unitSIDList[j];
            unitInfo.dead = isDeadList[j];
            proto.units.Add(unitInfo);
        }
        proto.win = win;
        short cmd = (short)MessageCmdConstant.C2S_END_TRANSPORT_REQUEST;
        SendNetMessage<EndTransportRequest>(cmd, proto);
    }

    public void SendBuyTransportTimesRequest()
    {
        BuyTransportTimesRequest proto = new BuyTransportTimesRequest();
        short cmd = (short)MessageCmdConstant.C2S_BUY_TRANSPORT_TIMES_REQUEST;
        SendNetMessage<BuyTransportTimesRequest>(cmd, proto);
    }

    public void SendVIPInfoRequest()
    {
        VIPInfoRequest proto = new VIPInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SVIPINFOREQUEST;
        SendNetMessage<VIPInfoRequest>(cmd, proto);
    }

    public void SendGetVIPGiftRequest(int vipLevel)
    {
        GetVIPGiftRequest proto = new GetVIPGiftRequest();
        proto.vip = vipLevel;
        short cmd = (short)MessageCmdConstant.C2SGETVIPGIFTREQUEST;
        SendNetMessage<GetVIPGiftRequest>(cmd, proto);
    }

    public void SendGetPatternInfoRequest()
    {
        GetPatternInfoRequest proto = new GetPatternInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SGETPATTERNINFOREQUEST;
        SendNetMessage<GetPatternInfoRequest>(cmd, proto);
    }

    public void SendGetRescueFriendsRequest()
    {
        GetRescueFriendsRequest proto = new GetRescueFriendsRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SGETRESCUEFRIENDSREQUEST;
        SendNetMessage<GetRescueFriendsRequest>(cmd, proto);
    }

    public void SendStartRescueRequest()
    {
        // Difficulty and the chosen friend are read from CrowdCooperationData rather than passed
        // in.
        StartRescueRequest proto = new StartRescueRequest();
        proto.difficulty = CrowdCooperationData.GetInstance().Diff;        //困难模式
        proto.friendId = CrowdCooperationData.GetInstance().SelectFriendPid;    //好友id

        short cmd = (short)MessageCmdConstant.C2SSTARTRESCUEREQUEST;
        SendNetMessage<StartRescueRequest>(cmd, proto);
    }

    public void SendEndRescueRequest(bool win, List<string> unitSIDList, List<bool> isDeadList)
    {
        EndRescueRequest proto = new EndRescueRequest();
        Debug.Log(win);
        // Same filtering as SendFBFightResultRequest. battleId comes from the stored start
        // response, and usedSkills is always sent as an empty list.
        proto.battleId = CrowdCooperationData.GetInstance().startRescueResponse.battleId;
        proto.win = win;
        proto.units = new List<FightUnitInfo>();
        for (int j = 0; j < unitSIDList.Count; j++)
        {
            if (unitSIDList[j] != string.Empty)
            {
                FightUnitInfo unitInfo = new FightUnitInfo();
                unitInfo.unitId = unitSIDList[j];
                unitInfo.dead = isDeadList[j];
                UnitInfo info = CampBuildingData.GetInstance().GetUnitInfo(unitSIDList[j]);
                unitInfo.remainNumber = info.fightCount;
                proto.units.Add(unitInfo);
            }
        }
        proto.usedSkills = new List<string>();
        short cmd = (short)MessageCmdConstant.C2SENDRESCUEREQUEST;
        SendNetMessage<EndRescueRequest>(cmd, proto);
    }

    public void SendBuyRescueRequest()
    {
        BuyRescueRequest proto = new BuyRescueRequest();
        proto.pid = Game.GetInstance().Pid;        
        short cmd = (short)MessageCmdConstant.C2SBUYRESCUEREQUEST;
        SendNetMessage<BuyRescueRequest>(cmd, proto);
    }
    public void SendSweepRescueRequest()
    {
        SweepRescueRequest proto = new SweepRescueRequest();
        proto.difficulty = CrowdCooperationData.GetInstance().Diff;        
        short cmd = (short)MessageCmdConstant.C2SSWEEPRESCUEREQUEST;
        SendNetMessage<SweepRescueRequest>(cmd, proto);
    }
    
    public void SendSweepTransportRequest()
    {
        SweepTransportRequest proto = new SweepTransportRequest();
        // Difficulty is read from TransportData.
        proto.difficultDegree = TransportData.GetInstance().diff;
        short cmd = (short)MessageCmdConstant.C2S_SWEEP_TRANSPORT_REQUEST;
        SendNetMessage<SweepTransportRequest>(cmd, proto);
    }

    /// <summary>
    /// 战场购买可造兵点数
    /// </summary>
    public void SendC2BMultiDefenceBuyCreatePointRequest()
    {
        MultiDefenceBuyCreatePointRequest proto = new MultiDefenceBuyCreatePointRequest();
        // Always asks for the fixed amount 10; callers cannot choose another.
        proto.buyPoint = 10;
        short cmd = (short)MessageCmdConstant.C2S_MULTI_DEFENCE_BUY_CREATE_POINT;
        SendBattleNetMessage<MultiDefenceBuyCreatePointRequest>(cmd, proto);
    }

    /// <summary>
    /// 请求防守信息
    /// </summary>
    public void SendGetMultiDefenceInfoRequest()
    {
        GetMultiDefenceInfoRequest proto = new GetMultiDefenceInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_GET_MULTI_DEFENCE_INFO_REQUEST;
        SendNetMessage<GetMultiDefenceInfoRequest>(cmd, proto);
    }

    /// <summary>
    /// 激活单位
    /// </summary>
    /// <param name="unitID"></param>
    public void SendMultiDefenceActivateUnitRequest(int unitID)
    {
        MultiDefenceActivateUnitRequest proto = new MultiDefenceActivateUnitRequest();
        proto.unitId = unitID;
        short cmd = (short)MessageCmdConstant.C2S_MULTI_DEFENCE_ACTIVATE_UNIT_REQUEST;
        SendNetMessage<MultiDefenceActivateUnitRequest>(cmd, proto);
    }

    /// <summary>
    /// 准备完毕
    /// </summary>
    public void SendMultiDefenceReadyRequest()
    {
        // Goes over the battle socket.
        MultiDefenceReadyRequest proto = new MultiDefenceReadyRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_MULTI_DEFENCE_READY_REQUEST;
        SendBattleNetMessage<MultiDefenceReadyRequest>(cmd, proto);
    }
    
    /// <summary>
    /// 请求战斗状态
    /// </summary>
    public void SendBattleStateRequest()
    {
        // Goes over the battle socket.
        BattleStateRequest proto = new BattleStateRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_BATTLE_STATE_REQUEST;
        SendBattleNetMessage<BattleStateRequest>(cmd, proto);
    }

    /// <summary>
    /// 请求活动
    /// </summary>
    public void SendActivityListRequest()
    {
        ActivityListRequest proto = new ActivityListRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SACTIVITYLISTREQUEST;
        SendNetMessage<ActivityListRequest>(cmd, proto);
    }


    /// <summary>
    /// 请求活动信息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="tag"></param>
    public void SendActivityInfoRequest(int type, int tag)
    {
        ActivityInfoRequest proto = new ActivityInfoRequest();
        proto.type = type;
        proto.tag = tag;
        short cmd = (short)MessageCmdConstant.C2SACTIVITYINFOREQUEST;
        SendNetMessage<ActivityInfoRequest>(cmd, proto);
    }

    public void SendReceiveActivityRewardRequest(int type, int id, int tag)
    {
        ReceiveActivityRewardRequest proto = new ReceiveActivityRewardRequest();
        proto.type = type;
        proto.id = id;
        proto.tag = tag;
        short cmd = (short)MessageCmdConstant.C2SACTIVITYRECEIVEREWARDREQUEST;
        SendNetMessage<ReceiveActivityRewardRequest>(cmd, proto);
    }

    public void SendActivityBuyCZRequest(int tag)
    {
        ActivityBuyCZRequest proto = new ActivityBuyCZRequest();
        proto.tag = tag;
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SACTIVITYBUYCZREQUEST;
        SendNetMessage<ActivityBuyCZRequest>(cmd, proto);
    }

    public void SendActivityAllInfoRequest()
    {
        ActivityAllInfoRequest proto = new ActivityAllInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SACTIVITYALLINFOREQUEST;
        SendNetMessage<ActivityAllInfoRequest>(cmd, proto);
    }

    public void SendRechargeInfoRequest()
    {
        RechargeInfoRequest proto = new RechargeInfoRequest();
        // The area number is sent as a string in the id field.
        proto.id = Game.Area.ToString();
        short cmd = (short)MessageCmdConstant.C2S_BUY_GIFT_INFO_REQUEST;
        SendNetMessage<RechargeInfoRequest>(cmd, proto);
    }

    public void SendGetOnlineRewardInfoRequest()
    {
        GetOnlineRewardInfoRequest proto = new GetOnlineRewardInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_GET_ONLINE_REWARD_INFO_REQUEST;
        SendNetMessage<GetOnlineRewardInfoRequest>(cmd, proto);
    }
    public void SendRecvOnlineRewardRequest()
    {
        RecvOnlineRewardRequest proto = new RecvOnlineRewardRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_RECV_ONLINE_REWARD_REQUEST;
        SendNetMessage<RecvOnlineRewardRequest>(cmd, proto);
    }
    public void SendRecharge(string code, int way)
    {
        Recharge proto = new Recharge();
        proto.code = code;
        proto.pid = Game.GetInstance().Pid;
        proto.way = way;
        short cmd = (short)MessageCmdConstant.C2SREQUESTCHARGE;
        SendNetMessage<Recharge>(cmd, proto);
    }

    /// <summary>
    /// 兑换物资
    /// </summary>
    /// <param name="resType"></param>
    /// <param name="itemID"></param>
    /// <param name="count"></param>
    public void SendExchangeResRequest(int resType, int itemID, int count)
    {
        ExchangeResRequest proto = new ExchangeResRequest();
        proto.type = resType;
        proto.itemId = itemID;
        proto.itemCnt = count;
        short cmd = (short)MessageCmdConstant.C2SEXCHANGEREQUEST;
        SendNetMessage<ExchangeResRequest>(cmd, proto);
    }

    /// <summary>
    /// 研发加速
    /// </summary>
    /// <param name="id"></param>
    /// <param name="itemID"></param>
    /// <param name="count"></param>
    public void SendScienceSpdUpRequest(int id, int itemID, int count = 1)
    {
        // Sets itemCnt, default 1, which SendSetScienceSpdUpRequest leaves unset for the same
        // command.
        ScienceSpdUpRequest proto = new ScienceSpdUpRequest();
        proto.id = id;
        proto.itemId = itemID;
        proto.itemCnt = count;
        short cmd = (short)MessageCmdConstant.C2SSCIENCESPDUPREQUEST;
        SendNetMessage<ScienceSpdUpRequest>(cmd, proto);
    }

    /// <summary>
    /// 主动刷新计时器
    /// </summary>
    public void SendRefreshTimerRequest(int type)
    {
        RefreshTimerRequest proto = new RefreshTimerRequest();
        proto.type = type;
        short cmd = (short)MessageCmdConstant.C2S_REFRESH_TIMER_REQUEST;
        Debug.Log(cmd);
        SendNetMessage<RefreshTimerRequest>(cmd, proto);
    }

    /// <summary>
    /// 随机内容物品信息
    /// </summary>
    /// <param name="tid"></param>
    public void SendItemRandomInfoRequest(int tid)
    {
        ItemRandomInfoRequest proto = new ItemRandomInfoRequest();
        proto.id = tid;
        short cmd = (short)MessageCmdConstant.C2SITEMRANDOMREQUEST;
        SendNetMessage<ItemRandomInfoRequest>(cmd, proto);
    }

    /// <summary>
    /// 购买研究次数
    /// </summary>
    public void SendBuyScienceNumbRequest()
    {
        BuyScienceNumbRequest proto = new BuyScienceNumbRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_BUY_SCIENCE_NUMB_REQUEST;
        SendNetMessage<BuyScienceNumbRequest>(cmd, proto); 
    }
    #endregion
    #region 群雄争霸

    /// <summary>
    /// 地图信息
    /// </summary>
    public void SendGVGMapRequest()
    {
        GVGMapRequest proto = new GVGMapRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_GVG_MAP_REQUEST;
        // Uses the group-fight channel, so it is dropped when no group-fight socket exists.
        SendGroupFightNetMessage(cmd, proto);
    }

    /// <summary>
    /// 战斗主界面信息
    /// </summary>
    public void SendGVGInfoRequest()
    {
        GVGInfoRequest proto = new GVGInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_GVG_INFO_REQUEST;
        // Goes over the main connection, so it works before any group-fight socket exists;
        // Connected calls it to resume group fight after a reconnect.
        SendNetMessage<GVGInfoRequest>(cmd, proto);
    }

    public void SendGVGFightRequest(string targetID)
    {
        GVGFightRequest proto = new GVGFightRequest();
        proto.destPositionId = targetID;
        // speedUp is always false here; SendGVGSpeedUpRequest is a separate request.
        proto.speedUp = false;//是否加速
        short cmd = (short)MessageCmdConstant.C2S_GVG_FIGHT_REQUEST;
        SendGroupFightNetMessage<GVGFightRequest>(cmd, proto);
    }

    public void SendGVGGarrisonRequest()
    {
        GVGGarrisonRequest proto = new GVGGarrisonRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_GVG_GARRISON_REQUEST;
        SendGroupFightNetMessage<GVGGarrisonRequest>(cmd, proto);
    }

    public void SendGVGDonateRequest(int type, bool useDiamond)
    {
        GVGDonateRequest proto = new GVGDonateRequest();
        proto.type = type;
        proto.useDiamond = useDiamond;
        short cmd = (short)MessageCmdConstant.C2S_GVG_DONATE_REQUEST;
        
        SendGroupFightNetMessage<GVGDonateRequest>(cmd, proto);
    }

    public void SendGVGSpeedUpRequest()
    {
        GVGSpeedUpRequest proto = new GVGSpeedUpRequest();
        proto.id = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_GVG_SPEEDUP_REQUEST;
        
        SendGroupFightNetMessage(cmd, proto);
    }

    public void SendGVGSetTeamRequest(string uid)
    {
        GVGSetTeamRequest proto = new GVGSetTeamRequest();
        proto.uid = uid;
        short cmd = (short)MessageCmdConstant.C2S_GVG_SET_TEAM_REQUEST;
        SendGroupFightNetMessage<GVGSetTeamRequest>(cmd, proto);
    }

    public void SendGVGLoginRequest()
    {
        GVGLoginRequest proto = new GVGLoginRequest();
        proto.pid = Game.GetInstance().Pid;
        // gvgToken is the one SetGVGInfo stored from the info response.
        proto.token = Game.GetInstance().gvgToken;
        short cmd = (short)MessageCmdConstant.C2S_GVG_LOGIN_REQUEST;
        SendGroupFightNetMessage<GVGLoginRequest>(cmd, proto);
    }

    public void SendQueryArmiesByPointRequest(string posID)
    {
        QueryArmiesByPointRequest proto = new QueryArmiesByPointRequest();
        proto.pointId = posID;
        short cmd = (short)MessageCmdConstant.C2S_QUERY_ARMIES_BY_POINT_REQUEST;
        SendGroupFightNetMessage(cmd, proto);
    }

    public void SendGuildDetailRequest(string gid)
    {
        // Shows the connecting indicator before the request goes out on the group-fight channel;
        // if there is no group-fight socket the request is skipped while the indicator stays
        // shown.
        Common.ShowConnectUI(true, false);   //显示连接
        GuildDetailRequest proto = new GuildDetailRequest();
        proto.gid = gid;
        short cmd = (short)MessageCmdConstant.C2S_GUILD_DETAIL_REQUEST;
        SendGroupFightNetMessage(cmd, proto);
    }

    public void SendArmyDetailRequest(string id)
    {
        Common.ShowConnectUI(true, false);   //显示连接
        ArmyDetailRequest proto = new ArmyDetailRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2S_ARMY_DETAIL_REQUEST;
        SendGroupFightNetMessage(cmd, proto);
    }

    public void SendPlayerDetailRequest()
    {
        Common.ShowConnectUI(true, false);   //显示连接
        PlayerDetailRequest proto = new PlayerDetailRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_PLAYER_DETAIL_REQUEST;
        SendGroupFightNetMessage(cmd, proto);
    }

    public void SendSendGuildMessageRequest(string gid, string msg)
    {
        Common.ShowConnectUI(true, false);   //显示连接
        SendGuildMessageRequest proto = new SendGuildMessageRequest();
        proto.gid = gid;
        proto.msg = msg;

        short cmd = (short)MessageCmdConstant.C2S_SEND_GUILD_MESSAGE_REQUEST;
        SendGroupFightNetMessage(cmd, proto);
    }

    public void SendGuildMessageRequest(string gid)
    {
        GuildMessageRequest proto = new GuildMessageRequest();
        proto.gid = gid;
        short cmd = (short)MessageCmdConstant.C2S_GUILD_MESSAGE_REQUEST;
        SendGroupFightNetMessage<GuildMessageRequest>(cmd, proto);
    }

    public void SendResPointRequest(string id)
    {
        ResPointRequest proto = new ResPointRequest();
        proto.pointId = id;
        short cmd = (short)MessageCmdConstant.C2S_RES_POINT_REQUEST;
        SendGroupFightNetMessage<ResPointRequest>(cmd, proto);
    }

    public void SendGetMyGuildDetailInfoRequest(string gid)
    {
        GetGuildDetailInfoRequest proto = new GetGuildDetailInfoRequest();
        proto.gid = gid;
        short cmd = (short)MessageCmdConstant.C2S_GET_MY_GUILD_DETAIL_INFO_REQUEST;
        SendGroupFightNetMessage<GetGuildDetailInfoRequest>(cmd, proto);
    }

    public void SendGVGBattleHistoriesRequest(string gid)
    {
        GVGBattleHistoriesRequest proto = new GVGBattleHistoriesRequest();
        proto.gid = gid;
        short cmd = (short)MessageCmdConstant.C2S_GVG_BATTLE_HISTORIES_REQUEST;
        SendGroupFightNetMessage<GVGBattleHistoriesRequest>(cmd, proto);
    }

    public void SendGVGBattleHistoyFullInfoRequest(string battleID)
    {
        GVGBattleHistoyFullInfoRequest proto = new GVGBattleHistoyFullInfoRequest();
        proto.battleId = battleID;
        short cmd = (short)MessageCmdConstant.C2S_GVG_BATTLE_HISTORY_FULL_INFO_REQUEST;
        SendGroupFightNetMessage<GVGBattleHistoyFullInfoRequest>(cmd, proto);
    }

    public void SendGVGGuildMembersRequest(string gid)
    {
        GVGGuildMembersRequest proto = new GVGGuildMembersRequest();
        proto.gid = gid;
        short cmd = (short)MessageCmdConstant.C2S_GVG_GUILD_MEMBERS_REQUEST;
        SendGroupFightNetMessage<GVGGuildMembersRequest>(cmd, proto);
    }

    public void SendGVGRestRequest(string uid)
    {
        GVGRestRequest proto = new GVGRestRequest();
        proto.unitId = uid;
        short cmd = (short)MessageCmdConstant.C2S_GVG_REST_REQUEST;
        SendGroupFightNetMessage<GVGRestRequest>(cmd, proto);
    }

    public void SendGuildBuildingInfoRequest(string gid)
    {
        GuildBuildingInfoRequest proto = new GuildBuildingInfoRequest();
        proto.gid = gid;
        short cmd = (short)MessageCmdConstant.C2S_GUILD_BUILDING_INFO_REQUEST;
        SendGroupFightNetMessage<GuildBuildingInfoRequest>(cmd, proto);
    }
    public void SendArmyBackRequest()
    {
        ArmyBackRequest proto = new ArmyBackRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_ARMY_BACK_REQUEST;
        SendGroupFightNetMessage<ArmyBackRequest>(cmd, proto);
    }

    public void SendGuildRankRequest()
    {
        GuildRankRequest proto = new GuildRankRequest();
        proto.nothing = string.Empty;
        short cmd = (short)MessageCmdConstant.C2S_GUILD_RANK_REQUEST;
        SendGroupFightNetMessage<GuildRankRequest>(cmd, proto);
    }

    public void SendGuildCityFixRequest(bool useDiamond)
    {
        GuildCityFixRequest proto = new GuildCityFixRequest();
        proto.useDiamond = useDiamond;
        short cmd = (short)MessageCmdConstant.C2S_GUILD_CITY_FIX_REQUEST;
        SendGroupFightNetMessage<GuildCityFixRequest>(cmd, proto);
    }

    public void SendGVGRestFinishRequest(string unitID)
    {
        GVGRestFinishRequest proto = new GVGRestFinishRequest();
        proto.unitId = unitID;
        short cmd = (short)MessageCmdConstant.C2S_GVG_REST_FINISH_REQUEST;
        SendGroupFightNetMessage<GVGRestFinishRequest>(cmd, proto);
    }
    #endregion
    #region 群雄争霸报名
    public void SendGVGEnrollRequest()
    {
        GVGEnrollRequest proto = new GVGEnrollRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_GVG_ENROLL_REQUEST;
        // Goes over the main connection, not the group-fight one.
        SendNetMessage<GVGEnrollRequest>(cmd, proto);
    }
    #endregion
    #region 新手冲级礼包
    public void SendLimitGiftRequest()
    {

        LimitGiftRequest proto = new LimitGiftRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SLIMITGIFTREQUEST;
        SendNetMessage<LimitGiftRequest>(cmd, proto);
    }
    /// <summary>
    /// 购买新手冲级礼包
    /// </summary>
    public void SendBuyGiftRequest(string itemId)
    {
        BuyGiftRequest proto = new BuyGiftRequest();
        // The item ID is sent as product_id.
        proto.product_id = itemId;
        short cmd = (short)MessageCmdConstant.C2S_BUY_GIFT_REQUEST;
        SendNetMessage<BuyGiftRequest>(cmd, proto);
    }
    #endregion
    #region 返现活动
    public void RebateInfoRequest()
    {
        RebateInfoRequest proto = new RebateInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SREBATEINFOREQUEST;
        SendNetMessage<RebateInfoRequest>(cmd, proto);
    }

    public void SendQuestPointRewardRequest(int id)
    {
        QuestPointRewardRequest proto = new QuestPointRewardRequest();
        proto.rewardid = id;
        short cmd = (short)MessageCmdConstant.C2SQUESTPOINTREWARDREQUEST;
        SendNetMessage<QuestPointRewardRequest>(cmd, proto);
    }
    #endregion
    #region 七日礼包
    /// <summary>
    /// 七日相关
    /// </summary>
    public void SendQiRiInfoRequest()
    {
        QiRiInfoRequest proto = new QiRiInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SQIRIINFOREQUEST;
        SendNetMessage<QiRiInfoRequest>(cmd, proto);
    }
    /// <summary>
    /// 领取相关
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
    public void SendReceiveWalfareRequest(int type, int id)
    {
        ReceiveWalfareRequest proto = new ReceiveWalfareRequest();
        proto.type = type;
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2SRECEIVEWALFAREREQUEST;
        SendNetMessage<ReceiveWalfareRequest>(cmd, proto);
    }
    /// <summary>
    /// 领取aim相关
    /// </summary>
    /// <param name="id"></param>
    public void SendReceiveAimRewardRequest(int id)
    {
        ReceiveAimRewardRequest proto = new ReceiveAimRewardRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2SAIMREWARDREQUEST;
        SendNetMessage<ReceiveAimRewardRequest>(cmd, proto);
    }
    #endregion
    #region 抽奖
    public void SendGetLotteryInfoRequest()
    {
        GetLotteryInfoRequest proto = new GetLotteryInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_GET_LOTTERY_INFO_REQUEST;
        SendNetMessage<GetLotteryInfoRequest>(cmd, proto);
    }
    public void SendLotteryRequest(int mode, int method)
    {
        LotteryRequest proto = new LotteryRequest();
        proto.mode = mode;
        proto.method = method;
        short cmd = (short)MessageCmdConstant.C2S_LOTTERY_REQUEST;
        SendNetMessage<LotteryRequest>(cmd, proto);
    }
    #endregion
    #region 爬塔
    public void SendResistSweepRequest(int mode)
    {
        ResistSweepRequest proto = new ResistSweepRequest();
        proto.mode = mode;
        short cmd = (short)MessageCmdConstant.C2SRESISTSWEEPREQUEST;
        SendNetMessage<ResistSweepRequest>(cmd, proto);
    }

    public void SendResistResetRequest()
    {
        ResistResetRequest proto = new ResistResetRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SRESISTRESETREQUEST;
        SendNetMessage<ResistResetRequest>(cmd, proto);
    }

    public void SendRecvResistBoxRequest(int id)
    {
        RecvResistBoxRequest proto = new RecvResistBoxRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2SRESISTBOXESREQUEST;
        SendNetMessage<RecvResistBoxRequest>(cmd, proto);
    }
    #endregion
    #region
    public void SendFlagCDResetRequest()
    {
        FlagCDResetRequest proto = new FlagCDResetRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2SFLAGCDRESETREQUEST;
        SendNetMessage<FlagCDResetRequest>(cmd, proto);
    }
    
    //即时生产,type为 0
    public void SendRecvFactoryResRequest(int type)
    {
        // The type is sent unchanged; the comment above gives 0 for immediate production.
        RecvFactoryResRequest proto = new RecvFactoryResRequest();
        proto.type = type;
        short cmd = (short)MessageCmdConstant.C2SRECVFACTORYRESREQUEST;
        SendNetMessage<RecvFactoryResRequest>(cmd, proto);
    }

    public void SendRecvFactoryResRequest()
    {
        // This overload takes no type and sends a ResetWorkerRequest under the reset-worker
        // command.
        ResetWorkerRequest proto = new ResetWorkerRequest();
        short cmd = (short)MessageCmdConstant.C2SRESETWORKERREQUEST;
        SendNetMessage<ResetWorkerRequest>(cmd, proto);
    }
    #endregion

    #region pvp免费机械师
    /// <summary>
    /// 回收单位
    /// </summary>
    public void SendReclaimUnitRequest(string id)
    {
        ReclaimUnitRequest proto = new ReclaimUnitRequest();
        proto.id = id;
        // sure is always true.
        proto.sure = true;
        short cmd = (short)MessageCmdConstant.C2S_RECLAIM_UNIT_REQUEST;
        SendNetMessage<ReclaimUnitRequest>(cmd, proto);
    }
    #endregion

    #region 周常
    /// <summary>
    /// 周常相关
    /// </summary>
    public void SendWeekInfoRequest()
    {
        GetWeekInfoRequest proto = new GetWeekInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_GET_WEEK_INFO_REQUEST;
        SendNetMessage<GetWeekInfoRequest>(cmd, proto);
    }
    /// <summary>
    /// 请求周常战斗
    /// </summary>
    public void SendWeekBattleStartRequest()
    {
        WeekBattleStartRequest proto = new WeekBattleStartRequest();
        proto.pid = Game.GetInstance().Pid;
        // Difficulty is read from ZhouChangData.
        proto.diff = ZhouChangData.GetInstance().Difficult;
        short cmd = (short)MessageCmdConstant.C2S_WEEK_BATTLE_START_REQUEST;
        SendNetMessage<WeekBattleStartRequest>(cmd, proto);
    }
    /// <summary>
    /// 周常战斗结果
    /// </summary>
    public void SendWeekBattleEndRequest(bool win, List<string> unitSIDList, List<bool> isDeadList, string token)
    {
        WeekBattleEndRequest proto = new WeekBattleEndRequest();
        proto.token = token;
        proto.win = win;
        proto.units = new List<FightUnitInfo>();
        // Same filtering as SendFBFightResultRequest, with the token supplied by the caller.
        for (int j = 0; j < unitSIDList.Count; j++)
        {
			if (unitSIDList[j] != string.Empty)
			{
	            FightUnitInfo unitInfo = new FightUnitInfo();
	            unitInfo.unitId = unitSIDList[j];
	            unitInfo.dead = isDeadList[j];
				UnitInfo info = CampBuildingData.GetInstance().GetUnitInfo(unitSIDList[j]);
				unitInfo.remainNumber = info.fightCount;
	            proto.units.Add(unitInfo);
			}
        }
        short cmd = (short)MessageCmdConstant.C2S_WEEK_BATTLE_END_REQUEST;
        SendNetMessage<WeekBattleEndRequest>(cmd, proto);
    }
    /// <summary>
    /// 领取宝箱
    /// </summary>
    public void SendRecvWeekBoxRequest(int id)
    {
        RecvWeekBoxRequest proto = new RecvWeekBoxRequest();
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2S_RECV_WEEK_BOX_REQUEST;
        SendNetMessage<RecvWeekBoxRequest>(cmd, proto);
    }
    #endregion
    #region 每日充值
    public void SendRechargeAllRequest()
    {
        RechargeAllRequest proto = new RechargeAllRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_RECHARGE_ALL_REQUEST;
        SendNetMessage<RechargeAllRequest>(cmd, proto);
    }
    #endregion
    #region

    /// <summary>
    /// 请求处理全部好友添加请求
    /// </summary>
    public void SendProcessAllFriendAddRequest()
    {
        ProcessAllFriendAddRequest proto = new ProcessAllFriendAddRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_PROCESS_ALL_FRIEND_ADD_REQUEST;
        SendNetMessage<ProcessAllFriendAddRequest>(cmd, proto);
    }
    #endregion


    /// <summary>
    /// 领取奖励的请求
    /// </summary>
    public void SendReceiveRewardRequest(int type,int tag, int id)
    {
        ReceiveRewardRequest proto = new ReceiveRewardRequest();
        proto.type = type;
        proto.tag = tag;
        proto.id = id;
        short cmd = (short)MessageCmdConstant.C2S_RECEIVE_REWARD_REQUEST;
        SendNetMessage<ReceiveRewardRequest>(cmd, proto);
    }

    public void SendVIPChangeMsgList()
    {
        // Only the industry info is requested, unlike SendVIPChangeRequest.
        SendGetIndustryInfoRequest(Game.GetInstance().Pid);
    }

    public void ClearPlayerRequest()
    {
        ClearPlayerRequest proto = new ClearPlayerRequest();
        // ClearPlayerResponse handles the S2C_CLEAR_PLAYER_RESPONSE case in DealWithMessageList,
        // returning to login and closing both connections on success.
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_CLEAR_PLAYER_REQUEST;
        SendNetMessage<ClearPlayerRequest>(cmd, proto);
    }

    /// <summary>
    /// 上报引导记录
    /// </summary>
    /// <param name="id"></param>
    /// <param name="text"></param>
    public void SendLogGuideRequest(float id, string text)
    {
        LogGuideRequest proto = new LogGuideRequest();
        Debug.Log(id);
        // The float is scaled by 1000 and rounded rather than truncated, which absorbs float
        // error: 1.005f times 1000 is about 1004.99995 and is sent as 1005 instead of 1004.
        proto.id = (int)Mathf.RoundToInt(id * 1000);
        proto.gname = text;
        short cmd = (short)MessageCmdConstant.CLOGGUIDEREQUEST;
        SendNetMessage<LogGuideRequest>(cmd, proto);
    }

    /// <summary>
    /// 广播数据
    /// </summary>
    public void SendBulletinRequest()
    {
        BulletinRequest proto = new BulletinRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_BULLETIN_REQUEST;
        SendNetMessage<BulletinRequest>(cmd, proto);
    }

    /// <summary>
    /// 审核匹配
    /// </summary>
    public void SendChangeCheckRequest(bool isCheck)
    {
        ChangeCheckRequest proto = new ChangeCheckRequest();
        proto.check = isCheck;
        short cmd = (short)MessageCmdConstant.C2S_CHANGE_CHECK_REQUEST;
        SendNetMessage<ChangeCheckRequest>(cmd, proto);
    }

    /// <summary>
    /// 获取开放的联机房间信息
    /// </summary>
    /// <param name="type"></param>
    public void SendHallInfoRequest(int type,int diff = 1)
    {
        // diff defaults to 1 when the caller leaves it out.
        HallInfoRequest proto = new HallInfoRequest();
        proto.type = type;//1-攻防者 2-攻占者 3-协作
        proto.diff = diff;
        short cmd = (short)MessageCmdConstant.C2S_HALL_INFO_REQUEST;
        SendNetMessage<HallInfoRequest>(cmd, proto);
    }

    /// <summary>
    /// 创建房间
    /// </summary>
    /// <param name="type">1-创建攻防者房间 2-创建攻占者房间</param>
    public void SendCreateRoomRequest(int type,int diff  = 1)
    {
        CreateRoomRequest proto = new CreateRoomRequest();
        proto.type = type;
        proto.diff = diff;
        short cmd = (short)MessageCmdConstant.C2S_CREATE_ROOM_REQUEST;
        SendNetMessage<CreateRoomRequest>(cmd, proto);
    }

    /// <summary>
    /// 设置密码
    /// </summary>
    /// <param name="pwd"></param>
    public void SendSetRoomPasswordRequest(string pwd)
    {
        SetRoomPasswordRequest proto = new SetRoomPasswordRequest();
        proto.password = pwd;
        short cmd = (short)MessageCmdConstant.C2S_ROOM_PASSWORD_REQUEST;
        SendNetMessage<SetRoomPasswordRequest>(cmd, proto);
    }

    /// <summary>
    /// 进入房间请求
    /// </summary>
    /// <param name="rooid"></param>
    public void SendEnterRoomRequest(string rooid,string pwd = null)
    {
        EnterRoomRequest proto = new EnterRoomRequest();
        proto.roomId = rooid;
        // The password defaults to null for rooms without one.
        proto.password = pwd;
        short cmd = (short)MessageCmdConstant.C2S_ENTER_ROOM_REQUEST;
        SendNetMessage<EnterRoomRequest>(cmd, proto);
    }

    /// <summary>
    /// 离开房间
    /// </summary>
    /// <param name="roomId"></param>
    public void SendExitRoomRequest(string roomId)
    {
        ExitRoomRequest proto = new ExitRoomRequest();
        proto.roomId = roomId;
        short cmd = (short)MessageCmdConstant.C2S_EXIT_ROOM_REQUEST;
        SendNetMessage<ExitRoomRequest>(cmd, proto);
    }

    /// <summary>
    /// 踢出房间
    /// </summary>
    /// <param name="pid"></param>
    public void SendKickOutRoomRequest(string pid)
    {
        KickOutRoomRequest proto = new KickOutRoomRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2S_KICK_OUT_ROOM_REQUEST;
        SendNetMessage<KickOutRoomRequest>(cmd, proto);
    }

    /// <summary>
    /// 修改房主
    /// </summary>
    /// <param name="pid"></param>
    public void SendChangeRoomOwnerRequest(string pid)
    {
        ChangeRoomOwnerRequest proto = new ChangeRoomOwnerRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2S_CHANGE_ROOM_OWNER_REQUEST;
        SendNetMessage<ChangeRoomOwnerRequest>(cmd, proto);
    }

    /// <summary>
    /// 邀请玩家
    /// </summary>
    /// <param name="pid"></param>
    public void SendInviteMemberRequest(string pid)
    {
        InviteMemberRequest proto = new InviteMemberRequest();
        proto.pid = pid;
        short cmd = (short)MessageCmdConstant.C2S_INVITE_MEMBER_REQUEST;
        SendNetMessage<InviteMemberRequest>(cmd, proto);
    }

    /// <summary>
    /// 回复邀请
    /// </summary>
    /// <param name="roomId"></param>
    /// <param name="op">0-拒绝 1-同意</param>
    public void SendReplyInvitationRequest(string roomId,int op)
    {
        ReplyInvitationRequest proto = new ReplyInvitationRequest();
        proto.roomId = roomId;
        proto.op = op;
        short cmd = (short)MessageCmdConstant.C2S_REPLY_INVITATION_REQUEST;
        SendNetMessage<ReplyInvitationRequest>(cmd, proto);
    }

    /// <summary>
    /// 请求推荐的房间列表
    /// </summary>
    /// <param name="type">1-攻防者房间 2-攻占者房间</param>
    public void SendRecommendationListRequest(int type)
    {
        RecommendationListRequest proto = new RecommendationListRequest();
        proto.type = type;
        short cmd = (short)MessageCmdConstant.C2S_RECOMMENDATION_LIST_REQUEST;
        SendNetMessage<RecommendationListRequest>(cmd, proto);
    }

    /// <summary>
    /// 房间进入战斗
    /// </summary>
    /// <param name="nothing"></param>
    public void SendMultiPlayerBattleRequest(string nothing = null)
    {
        MultiPlayerBattleRequest proto = new MultiPlayerBattleRequest();
        proto.nothing = nothing;
        short cmd = (short)MessageCmdConstant.C2S_MULTI_PLAYER_BATTLE_REQUEST;
        SendNetMessage<MultiPlayerBattleRequest>(cmd, proto);
    }

    /// <summary>
    /// 自动加入房间
    /// </summary>
    public void SendQuickEnterRoomRequest(int type,int diff)
    {
        QuickEnterRoomRequest proto = new QuickEnterRoomRequest();
        // A type of 3 is sent as 1, while other values pass through unchanged, so 2 stays 2.
        if (type == 3)
        {
            proto.type = 1;
        } else
        {
            proto.type = type;
        }
        proto.diff = diff;
        short cmd = (short)MessageCmdConstant.C2S_QUICK_ENTER_ROOM_REQUEST;
        SendNetMessage<QuickEnterRoomRequest>(cmd, proto);
    }

    /// <summary>
    /// 查询自己是否处于房间
    /// </summary>
    public void SendCheckMyRoomInfoRequest()
    {
        // Copies Game.Pid, like the other room requests that identify the caller.
        CheckMyRoomInfoRequest proto = new CheckMyRoomInfoRequest();
        proto.pid = Game.GetInstance().Pid;
        short cmd = (short)MessageCmdConstant.C2S_CHECK_MYROOM_INFO_REQUEST;
        SendNetMessage<CheckMyRoomInfoRequest>(cmd, proto);
    }
}
