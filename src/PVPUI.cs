/*
 * Runs one-on-one PVP matchmaking with the same request-and-reply flow as the beach-head
 * matchmaking screen. It has a single opponent slot, sends difficulty 0 in the match request,
 * shows levels beside names and shows points for the local player. StartPiPei and EndPiPei only
 * send requests, UpdateProtocol changes the screen on each server reply, and Update drives the
 * wait timer. A battle-start notice loads the loading scene with this mode's scene name.
 */
using UnityEngine;
public class PVPUI : MonoBehaviour,ISystemInterfaceUI
{
    const float PipeiIntervaliTime = 5f;
    public UILabel timeLabel;
    public UILabel firstPlayerNameLabel;
    public UISprite firstPlayerProtrait;
    public UILabel firstPlayerPoints;
    public UILabel secondPlayerNameLabel;
    public GameObject secondPlayerOBJ;
	public GameObject ShadowObj;
    public UISprite secondPlayerProtrait;
    public GameObject pipeiBtn;
    public GameObject cancelPipeiBtn;
    public UITexture BKTexture;
    private bool startWaitTime = false;
    private float waitTime = 0;

    /// <summary>
    /// 开始匹配
    /// </summary>
    private bool isPiPei = false;

    UIButton pipeiButton;

    string systemName;

    bool canEnablePiPei = true;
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
        ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
        Common.AdjustScreenAspect(transform);

        // The local player's label is entry 1146 formatted with the level, then a space and the
        // nickname.
        firstPlayerNameLabel.text = string.Format(GameLangrage.GetCharactor("1146"),
            GameData.GetInstance().Level) + " "+ GameData.GetInstance().NickName;
        firstPlayerProtrait.spriteName = GameData.GetInstance().IconName;
        firstPlayerPoints.text = string.Format(GameLangrage.GetCharactor("675"), GameData.GetInstance().TianTiPoint);

        SetBKTextureAspect();

        systemName = "PVP";
        pipeiButton = pipeiBtn.GetComponent<UIButton>();
	}

    void SetBKTextureAspect()
    {
        float screenAspect = Common.GetScreenAspect();
        BKTexture.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / screenAspect);
        BKTexture.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
    }

  

    public void StartPiPei()
    {
        Common.ShowConnectUI(true,false);

        int pvpType = PVPData.GetInstance().GetPVPType();
        // The difficulty is fixed at 0 for this mode.
        GameServerNetProcess.GetInstance().SendMatchRequest(pvpType,0);
    }

    public void EndPiPei()
    {
        Common.ShowConnectUI(true,false);
        GameServerNetProcess.GetInstance().SendMatchCancelRequest();
    }
    /// <summary>
    /// Only the wait timer is driven here. SetWaitTime runs before deltaTime is added, so the label
    /// lags by one frame.
    /// </summary>
    private void Update()
    {
        if (startWaitTime)
        {
            SetWaitTime();
            waitTime += Time.deltaTime;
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
                // Closed because a match-success notice may already have opened the battle socket.
                GameServerNetProcess.GetInstance().CloseBattleSocket();
                break;
            case ProtocolCode.MATCHSUCCESS_NOTIFY_CODE:
                secondPlayerOBJ.SetActive(true);
				// The shadow placeholder is hidden once an opponent is known.
				ShadowObj.SetActive(false);
                // Every player whose pid differs from the local Pid is written into the single
                // opponent slot. With more than one other player, the last one in the list is the
                // one shown.
                for (int i = 0; i < PVPData.GetInstance().matchSuccessNotify.playerInfos.Count; ++i)
                {
                    if (PVPData.GetInstance().matchSuccessNotify.playerInfos[i].pid != Game.GetInstance().Pid)
                    {
                        secondPlayerNameLabel.text = string.Format(GameLangrage.GetCharactor("1146"),
                            PVPData.GetInstance().matchSuccessNotify.playerInfos[i].level) 
                            + " "+ PVPData.GetInstance().matchSuccessNotify.playerInfos[i].name;
                        secondPlayerProtrait.spriteName = PVPData.GetInstance().matchSuccessNotify.playerInfos[i].icon;
                    }
                }

                Common.ShowConnectUI(true,false);

                // The socket is opened with the notice's connection data before the confirm
                // request is sent.
                GameServerNetProcess.GetInstance().OpenBattleSocket(
                    PVPData.GetInstance().matchSuccessNotify.token,
                    (uint)PVPData.GetInstance().matchSuccessNotify.conv,
                    PVPData.GetInstance().matchSuccessNotify.ip,
                    (ushort)PVPData.GetInstance().matchSuccessNotify.port);

                GameServerNetProcess.GetInstance().SendMatchBattleConfirmRequest();
                break;
            case ProtocolCode.MATCHBATTLESTART_NOTIFY_CODE:
                GoToPVPScene();
                break;
        }
    }

    void GoToPVPScene()
    {
        Game.GetInstance().nextSceneName = "duoqi01";
        Application.LoadLevel("LoadingScene");
    }

    /// <summary>
    /// Acts only while a match is pending. The cancel request is sent and the screen is reset
    /// without waiting for the reply.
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
            isPiPei = false;
        }
    }

    /// <summary>
    /// Rounds waitTime up and pads both minutes and seconds to two digits. Example: 65.2 rounds to
    /// 66 seconds, shown as 01:06. Minutes are not capped, so 6000 seconds shows as 100:00.
    /// </summary>
    void SetWaitTime()
    {
        int time = Mathf.CeilToInt(waitTime);
        int minute = time / 60;
        int second = time - minute * 60;

		string SecondStr = string.Empty;
		string MinuteStr = string.Empty;
        if (second < 10)
        {
			SecondStr = "0" + second;
        }
        else
        {
            SecondStr = second.ToString();
        }

		if(minute<10)
		{
			MinuteStr = "0"+minute;
		}
		else
		{
			MinuteStr = minute.ToString();
		}

		timeLabel.text = MinuteStr + ":" + SecondStr;
    }

    /// <summary>
    /// Resets the idle layout on each opening; isPiPei and the timer flag are left as they are.
    /// </summary>
    public void OpenUI()
    {
        timeLabel.gameObject.SetActive(false);
        cancelPipeiBtn.SetActive(false);
        pipeiBtn.SetActive(true);

        firstPlayerProtrait.spriteName = GameData.GetInstance().IconName;
        secondPlayerNameLabel.text = "???";
        secondPlayerProtrait.spriteName = string.Empty;
    }
}
