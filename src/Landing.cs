/*
 * Runs the login screen. Start restores saved credentials to choose the first panel, and the
 * handlers switch panels through currentAnchor and foreAnchor. Account, guest, registration, SDK
 * and server-list forms are posted to Game.loginInIP from WWW coroutines. Any successful login
 * sets canRequestGetServerListInfo, after which Update requests the server list about once a
 * second; each reply refills serverInfoList, shows the server entry panel and refreshes the status
 * sprites. Choosing a server writes its dns, port and ServerID into Game and the saved settings,
 * and ConnectGameServer reads them back to open the game connection through GameServerNetProcess.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class Landing : MonoBehaviour
{
    /// <summary>
    /// Seconds between server-list requests once polling is on. Update counts
    /// currUpdateServerStatusTime down by Time.deltaTime and resets it to this value after each
    /// request.
    /// </summary>
    private const float UpdateServerStatusTime = 1f;

    /// <summary>
    /// Minimum length for user names and passwords, checked in Siging, Land and Mail. A value of 6
    /// rejects "abc12" (5 characters) and accepts "abc123". As a public static field, other code
    /// can change it at run time.
    /// </summary>
    public static int MIN_CHARACTER_LENGTH = 6;

    /// <summary>
    /// Cleared and refilled on every successful SendServerListMsg reply. Items are looked up by
    /// serverid, and the list order decides both the order of the built items and the fallback
    /// server in SetForeServerInfo.
    /// </summary>
    List<ServerInfo> serverInfoList = new List<ServerInfo>();

    /// <summary>
    /// Set in SelectServer by parsing the clicked button's name.
    /// </summary>
    private int selectServerIndex = -1;
    public GameObject EnterAnchor;
    public GameObject LandAnchor;
    public GameObject SignAnchor;
    public GameObject ServerEnterAnchor;
    public GameObject ServerList;
    public GameObject Enter2Anchor;
    public GameObject ForgetPwdAnchor;
    public GameObject FreeLandBtn;

    public UIGrid grid;
    public UIScrollView scrollView;
    public UIPanel panel;

    /// <summary>
    /// Panel that Back returns to. Null makes Back fall back to LandAnchor.
    /// </summary>
    private GameObject foreAnchor;
    /// <summary>
    /// The one panel meant to be visible. Every switch deactivates it before activating the next
    /// panel, so it must never be null when a switch runs; Start always assigns it.
    /// </summary>
    private GameObject currentAnchor;
    /// <summary>
    /// Input that held focus on the previous frame. Update uses it to fire that input's submit
    /// handler when focus leaves it.
    /// </summary>
    private GameObject currentSelectInput;

    public UIInput signUserName;
    public UIInput signPwd;
    public UIInput verSignPwd;
    public UIInput landUserName;
    public UIInput landPwd;
    public UIInput mailUserName;
    public UIInput mailAddress;
    public UIGrid serverListRoot;
    public UIAtlas serverStatusAtlas;

    public UILabel ForeServerName;
    public UISprite ForeServerStatusSprite;
    public GameObject ForeServer;
    public UILabel UserNameLabel;
    public UILabel errorLabel;
    public UILabel loadingLabel;
    public AudioSource audioEffectSource;
    public UILabel gameHealthNoticeLable;

    /// <summary>
    /// userName and pwd come from the saved settings in Start or from a guest sign-up in
    /// TroustSign. Land2, registration and SendLastServerID send them back to the server.
    /// </summary>
    private string userName;
    private string pwd;
    private string token = string.Empty;
    /// <summary>
    /// 1 marks a guest account, as written by TroustSign. Start, SignGame, SendUserRgisterMsg and
    /// Land2's save all branch on it.
    /// </summary>
    private int isTouristAccount;
    public GameObject touristLabelOBJ;
    public GameObject bindSignOBJ;
    public GameObject SignOBJ;
    public UILabel versionLabel;
    private bool testProj;


    bool canClickConnectBtn;
    /// <summary>
    /// Gates the polling in Update. It is set true after a successful login, registration or guest
    /// sign-up, and set false by ShowLandAnthor.
    /// </summary>
    bool canRequestGetServerListInfo;
    /// <summary>
    /// When nonzero, SetForeServerInfo prefers it over the saved ServerID. InitForeServer shows
    /// ForeServer only when it is positive.
    /// </summary>
    int lastLoginSID;

    /// <summary>
    /// Polling countdown. It starts at 0, so the first request goes out on the first frame after
    /// canRequestGetServerListInfo turns true.
    /// </summary>
    float currUpdateServerStatusTime;

    void Start()
    {
        // Clears per-session data held by singletons so that nothing from an earlier session
        // carries into a new login. The SDK is then told to report back to this UI.
        GameTimerManager.GetInstance().Clear();
        LogisticBaseData.GetInstance().Clear();
        GameData.GetInstance().ClearTimesupNotifyList();
        SkillData.GetInstance().Clear();
        GroupFightData.GetInstance().Clear();
        CampBuildingData.Reset();
        LevelData.GetInstance().ClearLevelInfo();
        SDKManager.GetInstance().ClearUserInfo();
        SDKManager.GetInstance().SetLandingUI(this);

        userName = GameSetting.GetInstance().GetUserData1("UserName");
        pwd = GameSetting.GetInstance().GetUserData1("Pwd");
        isTouristAccount = GameSetting.GetInstance().GetUserData2("Tourist");
        versionLabel.text = Application.version;
        
        // A stored user name means a previous login was saved, so the quick-enter panel is shown.
        // With no stored name, the manual login panel is shown instead.
        if (!userName.Equals(string.Empty))
        {
            currentAnchor = EnterAnchor;
            currentAnchor.SetActive(true);
            // Guests get the bind option instead of sign-up, and their label shows the stored
            // TourstNumber rather than the generated user code.
            if (isTouristAccount == 1)
            {
                bindSignOBJ.SetActive(true);
                SignOBJ.SetActive(false);
                UserNameLabel.text = GameSetting.GetInstance().GetUserData1("TourstNumber");
            }
            else
            {
                bindSignOBJ.SetActive(false);
                SignOBJ.SetActive(true);
                UserNameLabel.text = userName;
            }
        }
        else
        {
            currentAnchor = LandAnchor;
            currentAnchor.SetActive(true);
        }

        MessageBox.GetInstance().SetAudioSource(audioEffectSource);
        GameData.GetInstance().Init = false;
        Common.AdjustScreenAspect(ServerList.transform);
        // The health notice is shown only on the BANSHU_ID channel and hidden on every other
        // channel.
        if (Game.GAME_CHANNELID == Game.BANSHU_ID)
        {
            gameHealthNoticeLable.gameObject.SetActive(true);
        }
        else
        {
            gameHealthNoticeLable.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns to manual login and stops server-list polling, so Update sends no further list
    /// requests until another login succeeds.
    /// </summary>
    public void ShowLandAnthor()
    {
        currentAnchor.SetActive(false);
        currentAnchor = LandAnchor;
        currentAnchor.SetActive(true);
        canRequestGetServerListInfo = false;
    }
    /// <summary>
    /// Errors go to the Message popup rather than errorLabel. HideError only hides errorLabel.
    /// </summary>
    public void ShowError(string error)
    {
        Message.ShowMessage(error);
    }

    public void HideError()
    {
        errorLabel.gameObject.SetActive(false);
    }

    void Update()
    {
        // While an input has focus, the first focused object is only recorded. When focus moves to
        // a differently named object, the previous input receives its submit message so its
        // CheckInput validation runs on leaving. Mail-type inputs get OnSubmit2 and all others get
        // OnSubmit.
        if (UICamera.inputHasFocus)
        {
            if (!currentSelectInput)
            {
                currentSelectInput = UICamera.selectedObject;
            }
            else if (!currentSelectInput.gameObject.name.Equals(UICamera.selectedObject.name))
            {
                CheckInput input = currentSelectInput.GetComponent<CheckInput>();
                if (input != null)
                {
                    if (input.GetInputType().Equals(CheckInput.InputType.Mail))
                    {
                        currentSelectInput.SendMessage("OnSubmit2");
                    }
                    else
                    {
                        Debug.Log(currentSelectInput.name);
                        currentSelectInput.SendMessage("OnSubmit");
                    }
                }
                // Tracking moves to the newly focused object, so each input is validated once per
                // time it loses focus.
                currentSelectInput = UICamera.selectedObject;
            }
        }
        else if (currentSelectInput)
        {
            CheckInput input = currentSelectInput.GetComponent<CheckInput>();
            if (input != null)
            {
                if (input.GetInputType().Equals(CheckInput.InputType.Mail))
                {
                    currentSelectInput.SendMessage("OnSubmit2");
                }
                else
                {
                    currentSelectInput.SendMessage("OnSubmit");
                }
            }
            currentSelectInput = null;
        }

        // Once the countdown reaches zero it stays there until polling is enabled. After that it
        // reloads to 1 second, so at 60 fps a request starts roughly every 60 frames.
        if (currUpdateServerStatusTime <= 0)
        {
            if (canRequestGetServerListInfo)
            {
                StartCoroutine(SendServerListMsg());
                currUpdateServerStatusTime = UpdateServerStatusTime;
            }
        }
        else
        {
            currUpdateServerStatusTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Guest sign-up posts only the channel id to the login endpoint. It polls the request every
    /// 0.1 s for about 5 s, roughly 50 checks. On success it stores the returned loginId, generated
    /// user code and password, marks the account as a guest, persists all of it with the
    /// TourstNumber label and enables server-list polling.
    /// </summary>
    public IEnumerator TroustSign()
    {
        WWWForm form = new WWWForm();
        string url = string.Empty;
        form.AddField("channelid", Game.GAME_CHANNELID);
        float elapseTime = 0;
        bool isDone = false;

        url = Game.GetInstance().loginInIP + "/ocean/login.pf";
        WWW www = new WWW(url, form);
        Common.ShowConnectUI(true, false);
        while (!isDone && elapseTime < 5)
        {
            yield return new WaitForSeconds(0.1f);
            elapseTime += 0.1f;

            if (www.isDone)
            {
                Common.ShowConnectUI(false, false);
                isDone = true;

                // A transport error ends the wait at once with the error text. A reply without the
                // expected keys would make the casts fail.
                if (www.error != null)
                {
                    ShowError(www.error);
                }
                else
                {
                    string recvMsg = System.Text.Encoding.UTF8.GetString(www.bytes);
                    JsonData recvData = JsonMapper.ToObject(recvMsg);

                    Game.GetInstance().loginID = (string)recvData["loginId"];
                    userName = (string)recvData["usercode_v"];
                    pwd = (string)recvData["password_v"];
                    isTouristAccount = 1;
                    GameSetting.GetInstance().WriteUserLandingInfo(userName, pwd, isTouristAccount);
                    GameSetting.GetInstance().WriteUserData("TourstNumber", "游客" + (string)recvData["number_v"], "string");
                    canRequestGetServerListInfo = true;
                }
            }
        }

        // Reached only if no response arrived within the limit. The box is given "Land" and this
        // object as its target.
        if (elapseTime >= 5 && !isDone)
        {
            Common.ShowConnectUI(false, false);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "Land", gameObject, GameLangrage.GetCharactor("220"), null);
        }
    }


    /// <summary>
    /// Always moves from LandAnchor to Enter2Anchor and records LandAnchor as the way back.
    /// </summary>
    public void Enter()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        currentAnchor = Enter2Anchor;
        foreAnchor = LandAnchor;
        foreAnchor.SetActive(false);
        currentAnchor.SetActive(true);
    }

    /// <summary>
    /// Unlike Enter, the way back is whatever panel is currently showing.
    /// </summary>
    public void ChangeAccount()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        foreAnchor = currentAnchor;
        currentAnchor = Enter2Anchor;
        foreAnchor.SetActive(false);
        currentAnchor.SetActive(true);
    }

    /// <summary>
    /// The tourist label is shown only for guest accounts, matching the guest credentials that
    /// SendUserRgisterMsg adds to the form.
    /// </summary>
    public void SignGame()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        foreAnchor = currentAnchor;
        currentAnchor = SignAnchor;
        if (isTouristAccount == 1)
        {
            touristLabelOBJ.SetActive(true);
        }
        else
        {
            touristLabelOBJ.SetActive(false);
        }
        foreAnchor.SetActive(false);
        currentAnchor.SetActive(true);
    }

    /// <summary>
    /// Keeps only one step of history. After Back, foreAnchor is null, so a second Back without new
    /// navigation always lands on LandAnchor.
    /// </summary>
    public void Back()
    {
        currentAnchor.SetActive(false);
        if (foreAnchor != null)
        {
            foreAnchor.SetActive(true);
        }
        else
        {
            foreAnchor = LandAnchor;
            foreAnchor.SetActive(true);
        }
        currentAnchor = foreAnchor;
        foreAnchor = null;
    }



    /// <summary>
    /// Assumes Enter2Anchor is the panel being left. It is hidden and becomes the way back whatever
    /// currentAnchor was.
    /// </summary>
    public void ForgetPwd()
    {
        currentAnchor = ForgetPwdAnchor;
        foreAnchor = Enter2Anchor;
        foreAnchor.SetActive(false);
        currentAnchor.SetActive(true);
    }

    /// <summary>
    /// Checks run in order: name length, then password length, then confirmation match. The first
    /// failure shows its message and stops. Only when all three pass does the registration request
    /// start.
    /// </summary>
    public void Siging()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        if (signUserName.value.Length < MIN_CHARACTER_LENGTH)
        {
            ShowError(GameLangrage.GetCharactor("8"));
            return;
        }
        else if (signPwd.value.Length < MIN_CHARACTER_LENGTH)
        {
            ShowError(GameLangrage.GetCharactor("835"));
            return;
        }
        else if (!signPwd.value.Equals(verSignPwd.value))
        {
            ShowError(GameLangrage.GetCharactor("9"));
            return;
        }

        StartCoroutine(SendUserRgisterMsg(signUserName.value, signPwd.value));
    }

    public void TroustLand()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        StartCoroutine(TroustSign());
    }

    /// <summary>
    /// Type 1 marks credentials typed into the form, which are saved as a non-guest account after a
    /// successful login.
    /// </summary>
    public void Land()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        if (landUserName.value.Length < MIN_CHARACTER_LENGTH ||
            landPwd.value.Length < MIN_CHARACTER_LENGTH)
        {
            ShowError(GameLangrage.GetCharactor("8"));
            return;
        }

        StartCoroutine(SendLoginMsg(landUserName.value, landPwd.value, 1));
    }

    /// <summary>
    /// Resends the stored credentials as type 2, so the saved guest flag is kept on success and a
    /// failure names "Land2" in the retry box.
    /// </summary>
    public void Land2()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        StartCoroutine(SendLoginMsg(userName, pwd, 2));
    }

    /// <summary>
    /// Starts the SDK free login after the short delay in FreeLogin.
    /// </summary>
    public void Land3()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        StartCoroutine(FreeLogin());
    }

    /// <summary>
    /// Only the user name is validated here. The address check is delegated to mailAddress's
    /// CheckInput.OnSubmit2, so that component must be present.
    /// </summary>
    public void Mail()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        if (mailUserName.value.Length < MIN_CHARACTER_LENGTH)
        {
            ShowError(GameLangrage.GetCharactor("8"));
            return;
        }

        mailAddress.GetComponent<CheckInput>().OnSubmit2();
    }

    /// <summary>
    /// Hides the server entry panel, sets it as the way back, builds the item list if needed and
    /// refreshes the last-login shortcut.
    /// </summary>
    public void OpenServerList()
    {
        currentAnchor = ServerList;
        foreAnchor = ServerEnterAnchor;
        foreAnchor.SetActive(false);
        currentAnchor.SetActive(true);
        InitServerList();
        InitForeServer();
    }


    /// <summary>
    /// Each item's GameObject name is its serverid as text, and child 1 holds its status sprite,
    /// matching how InitServerList builds the items. Only statuses are refreshed here; names and
    /// item count stay as first built.
    /// </summary>
    void UpdateServerList()
    {
        for (int i = 0; i < serverListRoot.gameObject.transform.childCount; ++i)
        {
            Transform serverItem = serverListRoot.gameObject.transform.GetChild(i);
            UISprite serverStatus = serverItem.GetChild(1).GetComponent<UISprite>();
            ServerInfo serverinfo = serverInfoList.Find(x => x.serverid == int.Parse(serverItem.name));
            if (serverStatus != null)
            {
                SetServerStatus(serverStatus, serverinfo.status);
            }
        }
    }

    /// <summary>
    /// Switches panels only when neither server panel is showing, so periodic polls do not pull the
    /// user out of the list. Clearing foreAnchor makes Back from the entry panel go to LandAnchor.
    /// The current server's name and status are refreshed either way.
    /// </summary>
    public void ShowEnterAnchor()
    {
        if (currentAnchor != ServerEnterAnchor && currentAnchor != ServerList)
        {
            foreAnchor = currentAnchor;
            currentAnchor = ServerEnterAnchor;
            foreAnchor.SetActive(false);
            currentAnchor.SetActive(true);
            foreAnchor = null;
        }
        SetForeServerInfo(ForeServerName, ForeServerStatusSprite);
    }

    /// <summary>
    /// The button's name is parsed as a serverid. The chosen server's address, port and id go into
    /// Game and the saved settings, connecting is re-enabled, and Back returns to the panel
    /// recorded when the list opened.
    /// </summary>
    public void SelectServer(GameObject serverInfoBtn)
    {
        selectServerIndex = int.Parse(serverInfoBtn.name);
        ServerInfo serverinfo = serverInfoList.Find(x => x.serverid == int.Parse(serverInfoBtn.name));
        ForeServerName.text = serverinfo.servername;
        SetServerStatus(ForeServerStatusSprite, serverinfo.status);
        GameSetting.GetInstance().WriteServerID(serverinfo.serverid);
        Game.GetInstance().dns = serverinfo.dns;
        Game.GetInstance().port = serverinfo.port;
        Game.GetInstance().ServerID = serverinfo.serverid;
        GameServerNetProcess.GetInstance().CanClickConnect = true;
        Back();
    }

    /// <summary>
    /// Maps status values -1 to 5 to sprite names for the two language types. Any other language or
    /// status value leaves the sprite unchanged. For CHANESEJFAN the sprite is also forced to 45 by
    /// 24. Statuses 2, 4 and 5 use the same sprite names in both languages.
    /// </summary>
    void SetServerStatus(UISprite sprite, int serverStatus)
    {
        if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN))
        {
            switch (serverStatus)
            {
                case -1:
                    sprite.spriteName = "weihuzhong";
                    break;
                case 0:
                    sprite.spriteName = "zhunbeizhong";
                    break;
                case 1:
                    sprite.spriteName = "changtong";
                    break;
                case 2:
                    sprite.spriteName = "huobao";
                    break;
                case 3:
                    sprite.spriteName = "yongji";
                    break;
                case 4:
                    sprite.spriteName = "tuijian";
                    break;
                case 5:
                    sprite.spriteName = "xinfu";
                    break;
            }
        }
        else if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJFAN))
        {
            switch (serverStatus)
            {
                case -1:
                    sprite.spriteName = "weihuzhong(fan)";
                    break;
                case 0:
                    sprite.spriteName = "zhunbeizhong(fan)";
                    break;
                case 1:
                    sprite.spriteName = "changtong(fan)";
                    break;
                case 2:
                    sprite.spriteName = "huobao";
                    break;
                case 3:
                    sprite.spriteName = "yongji(fan)";
                    break;
                case 4:
                    sprite.spriteName = "tuijian";
                    break;
                case 5:
                    sprite.spriteName = "xinfu";
                    break;
            }
            sprite.width = 45;
            sprite.height = 24;
        }
    }

    /// <summary>
    /// Items are created only when the grid has no children, so a later call reuses them. The loop
    /// runs backwards, making the last entry of serverInfoList the first child. Each clone is named
    /// by serverid and wired to SelectServer.
    /// </summary>
    void InitServerList()
    {
        if (serverListRoot.gameObject.transform.childCount <= 0)
        {
            for (int i = serverInfoList.Count - 1; i >= 0; i--)
            {
                GameObject itemGroup = ResourceLoadManage.GetInstance().CloneResource("Art/UI/Landing/Server", Vector3.zero, Quaternion.identity) as GameObject;
                itemGroup.transform.parent = serverListRoot.gameObject.transform;
                itemGroup.transform.localScale = Vector3.one;
                itemGroup.name = serverInfoList[i].serverid.ToString();
                UILabel serverName = itemGroup.transform.GetChild(0).GetComponent<UILabel>();
                if (serverName != null)
                {
                    serverName.text = serverInfoList[i].servername;
                }
                UISprite serverStatus = itemGroup.transform.GetChild(1).GetComponent<UISprite>();
                if (serverStatus != null)
                {
                    SetServerStatus(serverStatus, serverInfoList[i].status);

                }
                UIEventListener.Get(itemGroup).onClick = SelectServer;
            }
            serverListRoot.Reposition();
        }
        // Half the server count plus one is passed as the fill length, rounded down by integer
        // division: 7 servers give 4 and 8 servers give 5.
        int length = (serverInfoList.Count / 2) + 1;
        Common.SetPanelFillRange(panel, serverListRoot, length, 1);
    }

    /// <summary>
    /// Chooses the server to show. It tries Game.ServerID first, then lastLoginSID, then the saved
    /// ServerID, and a zero at each step means unset. If no list entry matches, it falls back to
    /// the last entry. The chosen server's dns, port and id are written into Game. It returns the
    /// list index, or -1 when the list is empty. Example: ids [10, 11, 12] with saved id 12 return
    /// 2, and saved id 99 also returns 2 through the fallback.
    /// </summary>
    int SetForeServerInfo(UILabel serverName, UISprite serverStatus = null)
    {
        int sid = Game.GetInstance().ServerID;
        if (sid == 0)
        {
            sid = lastLoginSID != 0 ? lastLoginSID : GameSetting.GetInstance().GetUserData2("ServerID");
        }

        serverName.text = string.Empty;
        ServerInfo serverinfo = new ServerInfo();
        int serverIndex = -1;
        bool isFind = false;
        if (sid != 0)
        {
            for (int i = 0; i < serverInfoList.Count; i++)
            {
                ServerInfo item = serverInfoList[i];
                if (sid.Equals(item.serverid))
                {
                    serverName.text = serverInfoList[i].servername;
                    serverinfo = serverInfoList[i];
                    Game.GetInstance().dns = serverinfo.dns;
                    Game.GetInstance().ServerID = serverinfo.serverid;
                    Game.GetInstance().port = serverinfo.port;
                    serverIndex = i;
                    isFind = true;
                    break;
                }
            }
        }

        if (!isFind)
        {
            if (serverInfoList.Count > 0)
            {
                int index = serverInfoList.Count - 1;
                serverName.text = serverInfoList[index].servername;
                serverinfo = serverInfoList[index];
                serverIndex = serverInfoList.Count - 1;
                Game.GetInstance().dns = serverinfo.dns;
                Game.GetInstance().ServerID = serverinfo.serverid;
                Game.GetInstance().port = serverinfo.port;
            }
        }

        // With an empty list, the freshly constructed ServerInfo's status is what gets passed
        // here.
        if (serverStatus != null)
        {
            SetServerStatus(serverStatus, serverinfo.status);
        }

        return serverIndex;
    }

    /// <summary>
    /// The shortcut is named by its list index rather than a serverid before being wired to
    /// SelectServer.
    /// </summary>
    void InitForeServer()
    {
        if (ForeServer != null)
        {
            if (lastLoginSID > 0)
            {
                int serverIndex = SetForeServerInfo(ForeServer.transform.GetChild(0).GetComponent<UILabel>(), ForeServer.transform.GetChild(1).GetComponent<UISprite>());
                ForeServer.name = serverIndex.ToString();
                UIEventListener.Get(ForeServer).onClick = SelectServer;
                ForeServer.SetActive(true);
            }
            else
            {
                ForeServer.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Logs in with a user code and password, waiting up to 20 s in 0.1 s steps. type selects the
    /// target name given to the error box ("Land" or "Land2") and how the guest flag is saved. On
    /// success it stores loginId, enables polling and also requests the server list at once instead
    /// of waiting for Update.
    /// </summary>
    IEnumerator SendLoginMsg(string userName, string pwd, int type)
    {
        WWWForm form = new WWWForm();
        form.AddField("usercode", userName);
        form.AddField("password", pwd);
        form.AddField("channelid", Game.GAME_CHANNELID);
        string url = string.Empty;

        url = Game.GetInstance().loginInIP + "/ocean/login.pf";
        WWW www = new WWW(url, form);

        bool isDone = false;
        float elapseTime = 0;
        Common.ShowConnectUI(true, false);
        while (!isDone && elapseTime < 20)
        {
            yield return new WaitForSeconds(0.1f);
            elapseTime += 0.1f;

            if (www.isDone)
            {
                Common.ShowConnectUI(false, false);
                isDone = true;

                if (www.error != null)
                {
                    if (type == 1)
                    {
                        MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "Land", gameObject, GameLangrage.GetCharactor("220"), null);
                    }
                    else if (type == 2)
                    {
                        MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "Land2", gameObject, GameLangrage.GetCharactor("220"), null);
                    }
                }
                else
                {
                    string recvMsg = System.Text.Encoding.UTF8.GetString(www.bytes);
                    JsonData recvData = JsonMapper.ToObject(recvMsg);

                    // The reply must carry a boolean successFlag. On failure its message text is
                    // shown.
                    bool success = (bool)recvData["successFlag"];
                    if (success)
                    {
                        Game.GetInstance().loginID = (string)recvData["loginId"];
                        if (type == 1)
                        {
                            GameSetting.GetInstance().WriteUserLandingInfo(userName, pwd, 0);
                        }
                        else
                        {
                            GameSetting.GetInstance().WriteUserLandingInfo(userName, pwd, isTouristAccount);
                        }
                        canRequestGetServerListInfo = true;
                        StartCoroutine(SendServerListMsg());
                    }
                    else
                    {
                        ShowError((string)recvData["message"]);
                    }
                }
            }
        }

        // A timeout always names "Land2" as the box target, whatever the type.
        if (elapseTime > 20f && !isDone)
        {
            Common.ShowConnectUI(false, false);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "Land2", gameObject, GameLangrage.GetCharactor("220"), null);
        }
    }

    /// <summary>
    /// Registers the typed credentials. For a guest, the stored guest usercode_v and password_v are
    /// sent alongside them; both branches use the same endpoint. Success saves the new credentials
    /// as a non-guest account and enables polling, but does not change panels.
    /// </summary>
    IEnumerator SendUserRgisterMsg(string sUserName, string sPwd)
    {
        WWWForm form = new WWWForm();
        float elapseTime = 0;
        bool isDone = false;
        string url = string.Empty;
        if (isTouristAccount == 1)
        {
            form.AddField("usercode_v", userName);
            form.AddField("password_v", pwd);
            url = Game.GetInstance().loginInIP + "/ocean/userregister.pf";
        }
        else
        {
            url = Game.GetInstance().loginInIP + "/ocean/userregister.pf";
        }
        Debug.Log(url);
        form.AddField("usercode", sUserName);
        form.AddField("password", sPwd);
        form.AddField("channelid", Game.GAME_CHANNELID);
        WWW www = new WWW(url, form);
        Common.ShowConnectUI(true, false);
        while (!isDone && elapseTime < 20)
        {
            yield return new WaitForSeconds(0.1f);
            elapseTime += 0.1f;

            if (www.isDone)
            {
                Common.ShowConnectUI(false, false);
                isDone = true;

                if (www.error != null)
                {
                    ShowError(www.error);
                }
                else
                {
                    string recvMsg = System.Text.Encoding.UTF8.GetString(www.bytes);
                    JsonData recvData = JsonMapper.ToObject(recvMsg);
                    bool success = (bool)recvData["successFlag"];
                    if (success)
                    {
                        Game.GetInstance().loginID = (string)recvData["loginId"];
                        GameSetting.GetInstance().WriteUserLandingInfo(sUserName, sPwd, 0);
                        Debug.Log("success");
                        canRequestGetServerListInfo = true;
                    }
                    else
                    {
                        Message.ShowMessage((string)recvData["message"]);
                    }
                }
            }
        }

        if (elapseTime > 20f && !isDone)
        {
            Common.ShowConnectUI(false, false);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "Land", gameObject, GameLangrage.GetCharactor("220"), null);
        }
    }

    /// <summary>
    /// Property names match the JSON keys of the server-list reply, which JsonMapper maps by name
    /// into Servers.
    /// </summary>
    public class GameServerInfo
    {
        public string address { get; set; }
        public string name { get; set; }
        public int status { get; set; }
        public int serverId { get; set; }
        public string ladderSiteUrl { get; set; }
        public string version { get; set; }
    }

    /// <summary>
    /// Top-level shape of the server-list reply. SendServerListMsg reads successFlag and totalList.
    /// </summary>
    public class Servers
    {
        public List<GameServerInfo> totalList { get; set; }
        public Dictionary<int, System.DateTime> loginSid { get; set; }
        public bool successFlag { get; set; }
    }

    /// <summary>
    /// Requests the server list with the game and channel ids and waits for the reply with no
    /// timeout. Each entry's address is split at its first colon, so "host:9001" gives dns "host"
    /// and port 9001. An address without a colon makes IndexOf return -1 and Substring throw.
    /// </summary>
    IEnumerator SendServerListMsg()
    {
        WWWForm form = new WWWForm();
        form.AddField("gameid", Game.GAMEID);
        form.AddField("channelid", Game.GAME_CHANNELID);
        string url = string.Empty;
        url = Game.GetInstance().loginInIP + "/ocean/serverlist.pf";
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error != null)
        {
            ShowError(www.error);
        }
        else
        {
            string recvMsg = System.Text.Encoding.UTF8.GetString(www.bytes);
            var recvData = JsonMapper.ToObject<Servers>(recvMsg);

            bool success = recvData.successFlag;
            Debug.Log(recvMsg);
            if (success)
            {
                serverInfoList.Clear();
                for (int i = 0; i < recvData.totalList.Count; i++)
                {
                    ServerInfo serverinfo = new ServerInfo();
                    string address = recvData.totalList[i].address;
                    serverinfo.dns = address.Substring(0, address.IndexOf(":"));
                    serverinfo.port = int.Parse(address.Substring(address.IndexOf(":") + 1, address.Length - address.IndexOf(":") - 1));
                    serverinfo.serverid = recvData.totalList[i].serverId;
                    serverinfo.servername = recvData.totalList[i].name;
                    serverinfo.status = recvData.totalList[i].status;
                    serverinfo.url = recvData.totalList[i].ladderSiteUrl;
                    serverInfoList.Add(serverinfo);
                }
                // The list is replaced before these calls, so both see the new data.
                // UpdateServerList then refreshes the status sprites of items that were already
                // built.
                ShowEnterAnchor();
                UpdateServerList();
            }
            else
            {
                ShowError("Error");
            }
        }
    }

    /// <summary>
    /// Reports the chosen server with the stored credentials. The reply is awaited but ignored.
    /// </summary>
    IEnumerator SendLastServerID(ServerInfo serverInfo)
    {
        WWWForm form = new WWWForm();
        form.AddField("sid", serverInfo.serverid);
        form.AddField("channelid", Game.GAME_CHANNELID);
        form.AddField("uid", userName);
        form.AddField("password", pwd);
        string url = string.Empty;
        url = Game.GetInstance().loginInIP + "/ocean/sid";
        WWW www = new WWW(url, form);
        yield return www;
    }

    /// <summary>
    /// Acts only while CanClickConnect is true. Status 0 and -1 stop the connection with their
    /// messages. CanClickConnect is cleared before InitNetWork so further taps do nothing until
    /// SelectServer or an SDK login sets it again.
    /// </summary>
    public void ConnectGameServer()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        if (GameServerNetProcess.GetInstance().CanClickConnect)
        {
            GameSetting.GetInstance().WriteServerID(Game.GetInstance().ServerID);
            ServerInfo serverinfo = serverInfoList.Find(x => x.serverid == Game.GetInstance().ServerID);
            // Needs an entry in serverInfoList whose serverid equals Game.ServerID, as set by
            // SelectServer or SetForeServerInfo.
            if (serverinfo.status == 0)
            {
                Message.ShowMessage(GameLangrage.GetCharactor("562"));
                return;
            }
            else if (serverinfo.status == -1)
            {
                Message.ShowMessage(GameLangrage.GetCharactor("561"));
                return;
            }
            GameServerNetProcess.GetInstance().CanClickConnect = false;
            Game.GetInstance().tianTiServerUrl = serverinfo.url;
            StartCoroutine(SendLastServerID(serverinfo));
            GameServerNetProcess.GetInstance().InitNetWork(Game.GetInstance().dns, Game.GetInstance().port);
        }
    }
    /// <summary>
    /// Opens a fixed external page with Application.OpenURL.
    /// </summary>
    public void GoToFaceBook()
    {
        Application.OpenURL("https://www.facebook.com/example-game-page/");
    }

    /// <summary>
    /// SDK logins always send from = 1.
    /// </summary>
    public void SDKLogin(string uid, string token)
    {
        int from = 1;
        StartCoroutine(SendSDKLoginMsg(uid, token, from));
    }

    /// <summary>
    /// Sends the SDK uid and token with device, locale, screen and memory details, then waits up to
    /// 20 s. vNetwork is 1 on a local network, 0 on carrier data, and omitted when the device
    /// reports no connection. The reply carries loginId, registration times and a single server,
    /// which is then connected to directly without the server list.
    /// </summary>
    IEnumerator SendSDKLoginMsg(string uid, string token, int from)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("token", token);
        form.AddField("channelid",Game.GAME_CHANNELID);
        form.AddField("from", from);
        form.AddField("vDID", SDKManager.DeviceId);
        form.AddField("vRegOS", 1);
        form.AddField("vRegCountry", SDKManager.CountryIso);
        form.AddField("vRegPackageName", SDKManager.PackageName);
        form.AddField("vLang", Application.systemLanguage.ToString());
        form.AddField("vCountry", SDKManager.CountryIso);
        form.AddField("vClientVersion", Application.version);
        form.AddField("vPackageName", SDKManager.PackageName);
        form.AddField("vOS", 1);
        form.AddField("vMAC", SDKManager.MacAddress);
        form.AddField("vGAID", SDKManager.GAID);
        form.AddField("vAndroidID", SDKManager.AndroidId);
        form.AddField("vIMEI", SDKManager.IMEI);
        form.AddField("vDeviceName", SDKManager.DeviceName);
        form.AddField("vOsVersion", SDKManager.OsVersion);
        form.AddField("vTelecomOper", SDKManager.SimOperator);
        form.AddField("iScreenWidth", Screen.width);
        form.AddField("iScreenHight", Screen.height);
        form.AddField("iMemory", SystemInfo.systemMemorySize);
        form.AddField("iType", 1);
        if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)//直接wifi宽带
        {
            form.AddField("vNetwork", "1");
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)//3G数据流量
        {
            form.AddField("vNetwork", "0");
        }
        string url = string.Empty;
        url = Game.GetInstance().loginInIP + "/ocean/verify/";
        WWW www = new WWW(url, form);

        bool isDone = false;
        float elapseTime = 0;
        Common.ShowConnectUI(true,true);
        while (!isDone && elapseTime < 20)
        {
            yield return new WaitForSeconds(0.1f);
            elapseTime += 0.1f;

            if (www.isDone)
            {
                Common.ShowConnectUI(false, false);
                // The loading label appears as soon as any response arrives, error or not.
                loadingLabel.gameObject.SetActive(true);
                isDone = true;
                if (www.error != null)
                {
                    Debug.LogError(www.error);
                    MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTER, GameObject.Find("UICamera"), "Land3", gameObject, GameLangrage.GetCharactor("220"), null);
                }
                else
                {
                    string recvMsg = System.Text.Encoding.UTF8.GetString(www.bytes);
                    JsonData recvData = JsonMapper.ToObject(recvMsg);

                    bool success = (bool)recvData["successFlag"];
                    if (success)
                    {
                        Game.GetInstance().loginID = (string)recvData["loginId"];
                        SDKManager.DIDRegTime = (int)recvData["iDIDRegTime"];
                        SDKManager.UIDRegTime = (int)recvData["iUIDRegTime"];

                        // The nested server object is serialised back to text and parsed again
                        // before its fields are read.
                        var serverInfoData = recvData["server"].ToJson();

                        JsonData serverData = JsonMapper.ToObject(serverInfoData);
                       
                        ServerInfo serverInfo = new ServerInfo();
                        string[] address = ((string)serverData["address"]).Split(':');
                        serverInfo.dns = address[0];
                        serverInfo.port = int.Parse(address[1]);
                        serverInfo.servername = (string)serverData["name"];
                        serverInfo.serverid = (int)serverData["serverId"];
                        serverInfo.status = (int)serverData["status"];
                        serverInfo.url = (string)serverData["ladderSiteUrl"];
                        serverInfo.version = (string)serverData["version"];

                        // While CanUpdate is true, a server version different from the saved one
                        // offers only the QuitGame box. When CanUpdate is false the check is
                        // skipped, and the received version becomes the saved one.
                        if(SDKManager.CanUpdate && !(serverInfo.version.Equals(GameSetting.GetInstance().ReadVersion()))){
                            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTER, GameObject.Find("UICamera"), "QuitGame", gameObject, GameLangrage.GetCharactor("1165"), null);
                        }
                        else{
                            SDKManager.IsKick = false;
                            SDKManager.CanUpdate = true;
                            GameSetting.GetInstance().WriteVersion(serverInfo.version);
                            Game.GetInstance().dns = serverInfo.dns;
                            Game.GetInstance().port = serverInfo.port;                    
                            Game.GetInstance().ServerID = serverInfo.serverid;
                            GameServerNetProcess.GetInstance().CanClickConnect = true;
                            GameSetting.GetInstance().WriteServerID(Game.GetInstance().ServerID);
                            // Same status gates as ConnectGameServer, except that CanClickConnect
                            // has already been set true, so a blocked server can still be
                            // connected later from the button.
                            if (serverInfo.status == 0)
                            {
                                Message.ShowMessage(GameLangrage.GetCharactor("562"));
                                yield break;
                            }
                            else if (serverInfo.status == -1)
                            {
                                Message.ShowMessage(GameLangrage.GetCharactor("561"));
                                yield break;
                            }
                            GameServerNetProcess.GetInstance().CanClickConnect = false;
                            Game.GetInstance().tianTiServerUrl = serverInfo.url;
                            StartCoroutine(SendLastServerID(serverInfo.serverid, SDKManager.Uid, Game.GAME_CHANNELID));
                            GameServerNetProcess.GetInstance().InitNetWork(Game.GetInstance().dns, Game.GetInstance().port);
                        }
                    }
                    else
                    {
                        ShowError((string)recvData["message"]);
                    }                   
                }
            }
        }

        // Timeout uses an ENTER box that names "Land3", the same target as the transport-error
        // case.
        if (elapseTime >= 20f && !isDone)
        {
            Common.ShowConnectUI(false, false);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTER, GameObject.Find("UICamera"), "Land3", gameObject, GameLangrage.GetCharactor("220"), null);
        }
    }

    /// <summary>
    /// The 0.05 s wait defers the SDK call by one short delay after the button press.
    /// </summary>
    IEnumerator FreeLogin()
    {
        yield return new WaitForSeconds(0.05f);
        SDKManager.GetInstance().FreeLogin();
    }

    /// <summary>
    /// SDK variant of the server report, sending uid and channel id instead of the stored password.
    /// The reply is ignored.
    /// </summary>
    IEnumerator SendLastServerID(int serverid, string uid, int channelid)
    {
        WWWForm form = new WWWForm();
        form.AddField("sid", serverid);
        form.AddField("uid", uid);
        form.AddField("channelid",channelid);
        string url = string.Empty;
        url = Game.GetInstance().loginInIP + "/ocean/sid";
        WWW www = new WWW(url, form);
        yield return www;
    }

    /// <summary>
    /// The free-login button appears only while the SDK reports a logout.
    /// </summary>
    public void ShowFreeLandBtn()
    {
        if (SDKManager.IsLogout)
        {
            FreeLandBtn.SetActive(true);
        }
        else
        {
            FreeLandBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Calls the SDK directly, without the delay Land3 uses.
    /// </summary>
    public void FreeLand()
    {
        SDKManager.GetInstance().FreeLogin();
    }

    /// <summary>
    /// Target of the "QuitGame" box shown on a version mismatch.
    /// </summary>
    public void QuitGame()
    {
        Application.Quit();
    }
}
