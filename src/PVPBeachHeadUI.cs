/*
 * Runs four-player matchmaking for beach-head mode. StartPiPei and EndPiPei only send requests;
 * every screen change happens in UpdateProtocol when the server answers. A match reply starts the
 * wait timer that Update shows each frame. A cancel reply resets the three opponent slots, closes
 * the battle socket and locks the match button for PipeiIntervaliTime seconds. A match-success
 * notice fills the opponent slots, opens the battle socket and confirms, and a battle-start notice
 * loads the loading scene. isPiPei tracks whether a match is pending so that Close can cancel it.
 */
using UnityEngine;

public class PVPBeachHeadUI : MonoBehaviour,ISystemInterfaceUI
{
    /// <summary>
    /// Seconds the match button stays disabled after a cancel reply, counted in Update through
    /// currPipeiIntervalTime.
    /// </summary>
    const float PipeiIntervaliTime = 5f;

    public UILabel timeLabel;
    public UILabel firstPlayerNameLabel;
    public UISprite firstPlayerProtrait;
    public UILabel secondPlayerNameLabel;
    public GameObject secondPlayerOBJ;
    public UISprite secondPlayerProtrait;
    public UILabel thirdPlayerNameLabel;
    public GameObject thirdPlayerOBJ;
    public UISprite thirdPlayerProtrait;
    public UILabel fouthPlayerNameLabel;
    public GameObject fouthPlayerOBJ;
    public UISprite fouthPlayerProtrait;
    public GameObject pipeiBtn;
    public GameObject cancelPipeiBtn;
    public UITexture BKTexture;
    /// <summary>
    /// While true, Update advances waitTime and refreshes timeLabel. The match reply sets it; the
    /// cancel reply and Close clear it.
    /// </summary>
    private bool startWaitTime = false;
    private float waitTime = 0;

    /// <summary>
    /// 开始匹配
    /// </summary>
    private bool isPiPei = false;

    string systemName;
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


    // Use this for initialization
	void Start () 
    {
        // Registered first, so server replies reach UpdateProtocol.
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
        Common.AdjustScreenAspect(transform);

        firstPlayerNameLabel.text = GameData.GetInstance().NickName;
        firstPlayerProtrait.spriteName = GameData.GetInstance().IconName;

        SetBKTextureAspect();

        systemName = GameLangrage.GetCharactor("734");
        // Cached because the cancel branch and the cooldown in Update both toggle its isEnabled.
        pipeiButton = pipeiBtn.GetComponent<UIButton>();
	}

    void SetBKTextureAspect()
    {
        float screenAspect = Common.GetScreenAspect();
        BKTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / screenAspect);
        BKTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
    }

   

    /// <summary>
    /// The difficulty comes from BeachHeadData, set by the PVPCrowdModelUI difficulty buttons.
    /// Nothing on screen changes until the MATCH_S_CODE reply arrives.
    /// </summary>
    public void StartPiPei()
    {

        Common.ShowConnectUI(true,false);

        int pvpType = PVPData.GetInstance().GetPVPType();
        GameServerNetProcess.GetInstance().SendMatchRequest(
            pvpType, BeachHeadData.GetInstance().Diff);
    }

    public void EndPiPei()
    {
        Common.ShowConnectUI(true,false);
        GameServerNetProcess.GetInstance().SendMatchCancelRequest();
    }
    private void Update()
    {
        // SetWaitTime runs before deltaTime is added, so the label shows the time as of the
        // previous frame.
        if (startWaitTime)
        {
            SetWaitTime();
            waitTime += Time.deltaTime;
        }

        // After a cancel reply, the button stays disabled until frame times add up to
        // PipeiIntervaliTime seconds; the counter then resets for the next cancel.
        if (!canEnablePiPei)
        {
            currPipeiIntervalTime += Time.deltaTime;
            if (currPipeiIntervalTime >= PipeiIntervaliTime)
            {
                pipeiButton.isEnabled = true;
                canEnablePiPei = true;
                currPipeiIntervalTime = 0f;
            }
        }
    }

    public void UpdateProtocol(IMessageReflectiveParaInterface para)
    {
        switch (para.CMD)
        {
            case ProtocolCode.MATCH_S_CODE:
                cancelPipeiBtn.SetActive(true);
                pipeiBtn.SetActive(false);
                startWaitTime = true;
                timeLabel.gameObject.SetActive(true);
                waitTime = 0;
                isPiPei = true;
                break;
            case ProtocolCode.MATCHCANCEL_S_CODE:
                timeLabel.gameObject.SetActive(false);
                startWaitTime = false;
                cancelPipeiBtn.SetActive(false);
                pipeiBtn.SetActive(true);
                isPiPei = false;
                secondPlayerNameLabel.text = "???";
                secondPlayerProtrait.spriteName = string.Empty;
                thirdPlayerNameLabel.text = "???";
                thirdPlayerProtrait.spriteName = string.Empty;
                fouthPlayerNameLabel.text = "???";
                fouthPlayerProtrait.spriteName = string.Empty;
                // Closed here because a match-success notice may already have opened the battle
                // socket.
                GameServerNetProcess.GetInstance().CloseBattleSocket();

                // Starts the cooldown counted in Update, so matching cannot be restarted at once.
                pipeiButton.isEnabled = false;
                canEnablePiPei = false;
                break;
            case ProtocolCode.MATCHSUCCESS_NOTIFY_CODE:
                secondPlayerOBJ.SetActive(true);
                thirdPlayerOBJ.SetActive(true);
                fouthPlayerOBJ.SetActive(true);
                // Other players fill the slots in list order, skipping the local Pid: the first
                // goes to slot two, the second to slot three, and any later one to slot four, so a
                // fifth would overwrite the fourth. Example: players [me, A, B, C] put A, B and C
                // into slots two to four.
                int index = 1;
                for(int i = 0; i < PVPData.GetInstance().matchSuccessNotify.playerInfos.Count; ++i)
                {
                    if (PVPData.GetInstance().matchSuccessNotify.playerInfos[i].pid != Game.GetInstance().Pid)
                    {
                        if (index == 1)
                        {
                            secondPlayerNameLabel.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                            secondPlayerProtrait.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;
                        }
                        else if (index == 2)
                        {
                            thirdPlayerNameLabel.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                            thirdPlayerProtrait.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;
                        }
                        else
                        {
                            fouthPlayerNameLabel.text = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                            fouthPlayerProtrait.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;
                        }
                        index += 1;
                    }
                }

                Common.ShowConnectUI(true,false);

                // The battle socket is opened with the notice's token, conv, ip and port before
                // the confirm request is sent.
                GameServerNetProcess.GetInstance().OpenBattleSocket(
                    PVPData.GetInstance().matchSuccessNotify.token,
                    (uint)PVPData.GetInstance().matchSuccessNotify.conv,
                    PVPData.GetInstance().matchSuccessNotify.ip,
                    (ushort)PVPData.GetInstance().matchSuccessNotify.port);

                GameServerNetProcess.GetInstance().SendMatchBattleConfirmRequest();
                break;
            // The target scene name is stored for the loading scene to read, and then the loading
            // scene is loaded.
            case ProtocolCode.MATCHBATTLESTART_NOTIFY_CODE:
                GoToPVPScene();
                break;
        }
    }

    void GoToPVPScene()
    {
        Game.GetInstance().nextSceneName = "PVP_dazuozhan";
        Application.LoadLevel("LoadingScene");
    }

    /// <summary>
    /// Acts only while a match is pending. The cancel request is sent and the screen is reset at
    /// once, without waiting for the reply, and the button cooldown is not started.
    /// </summary>
    public void Close()
    {
        if (isPiPei)
        {
            GameServerNetProcess.GetInstance().SendMatchCancelRequest();
            timeLabel.gameObject.SetActive(false);
            startWaitTime = false;
            cancelPipeiBtn.SetActive(false);
            pipeiBtn.SetActive(true);
            secondPlayerNameLabel.text = "???";
            secondPlayerProtrait.spriteName = string.Empty;
            thirdPlayerNameLabel.text = "???";
            thirdPlayerProtrait.spriteName = string.Empty;
            fouthPlayerNameLabel.text = "???";
            fouthPlayerProtrait.spriteName = string.Empty;
            isPiPei = false;
        }
    }

    /// <summary>
    /// Rounds waitTime up to whole seconds, splits it into minutes and seconds, and pads seconds
    /// below 10 with a zero. Example: 65.2 rounds to 66, so minute 1 and second "06" go into the
    /// format string.
    /// </summary>
    void SetWaitTime()
    {
        int time = Mathf.CeilToInt(waitTime);
        int minute = time / 60;
        int second = time - minute * 60;

        if (second < 10)
        {
            timeLabel.text = string.Format(GameLangrage.GetCharactor("631"), 
                minute, "0" + second.ToString());
        }
        else
        {
            timeLabel.text = string.Format(GameLangrage.GetCharactor("631"), 
                minute, second);
        }
    }

    /// <summary>
    /// Resets the screen to its idle layout each time the panel opens; isPiPei and the timer flag
    /// are left as they are.
    /// </summary>
    public void OpenUI()
    {
        timeLabel.gameObject.SetActive(false);
        cancelPipeiBtn.SetActive(false);
        pipeiBtn.SetActive(true);

        firstPlayerProtrait.spriteName = GameData.GetInstance().IconName;
        secondPlayerNameLabel.text = "???";
        secondPlayerProtrait.spriteName = string.Empty;
        thirdPlayerNameLabel.text = "???";
        thirdPlayerProtrait.spriteName = string.Empty;
        fouthPlayerNameLabel.text = "???";
        fouthPlayerProtrait.spriteName = string.Empty;
    }
    UIButton pipeiButton;

    /// <summary>
    /// 当前匹配的间隔时间
    /// </summary>
    float currPipeiIntervalTime = 0f;

    /// <summary>
    /// False from a cancel reply until the cooldown ends; while it is false, Update counts
    /// currPipeiIntervalTime up.
    /// </summary>
    bool canEnablePiPei = true;
}
