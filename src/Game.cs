/*
 * Keeps one persistent Game object that sets up the session at launch and then drives per-frame
 * and timed work, alongside GameReflective, a small holder for a command number. Awake sets the
 * language, the login, order and download addresses, the version, a 30 fps target, the random
 * seed, a fresh 3DES key and IV and the certificate check. It also stores the instance that
 * GetInstance returns, which is null until then. Update refreshes a whole-second clock and ticks
 * four data singletons, and OnApplicationPause uses that clock to choose a reconnect path.
 * RegisterNewDayUpdate and NewDayUpdate reschedule each other at each midnight, while static flags
 * record which single panel should open next.
 */
using UnityEngine;
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

public class GameReflective : IMessageReflectiveParaInterface
{
    /// <summary>
    /// Stays -1 until a caller assigns CMD.
    /// </summary>
    private int cmd = -1;
    public int CMD
    {
        get
        {
            return cmd;
        }
        set
        {
            cmd = value;
        }
    }
}

public class Game : MonoBehaviour
{
    private static Game game;

    [HideInInspector] public string loginInIP;

    public string testLoginInIP;
    public string dns;
    public int port;
    public int ServerID;

    /// <summary>
    /// Whole seconds taken from DateTime.Now.Ticks (100 ns units divided by 10,000,000), refreshed
    /// each frame and on resume.
    /// </summary>
    public long time;

    public string UserName;
    public string PassWord;
    public string Pid;//平台

    public string sceneName;
    public string nextSceneName;

    public GameVersion gameVersion;

    public string loginID;

    public long serverTime = 0;

    public long closeTime = 0;

    public int fightLevelID = 0;
    public UnityEngine.Random gameRandom = null;

    public string tianTiServerUrl;


    public string gvgDNS;
    public int gvgPort;
    public string gvgToken;

    public string Gid;
    public string orderUrl;
    public string downUrl;

    public byte[] key;
    public byte[] IV;

    /// <summary>
    /// Holds the value of time when the app was paused; 0 means it has never been paused.
    /// </summary>
    public long pauseGameTime = 0; //游戏暂停的时间

    public static int GAMEID = 1;
    public static int GAME_CHANNELID = 3;
    public static int BANSHU_ID = 5;

    public static int TAIWANIOS = 6;

    public static int JUNXU = 1;
    public static int IRON = 2;
    public static int DIAMOND = 3;
    public static int GOLD = 4;
    public static int OIL = 5;
    public static int WISPE = 6;
    public static int GOUPAI = 9;
    public static int SCIENCEPOINT = 10;
    public static int XIANGYAN = 11;
    public static int GROUPMONEY = 12;//集团资金


    public static int SECTION = 12;//大章

    public static int MAXLEVEL = 60;//当前最高等级
    public static int MAXGROUPLEVEL = 10;//当前最高等级

    public static int EXP = 0;
    public static int ESCROW_TYPE_NORMAL = 1, ESCROW_TYPE_HARD = 2;//普通/精英副本
    public static int ARMYEQUIPTYPE_FIRE = 1, ARMYEQUIPTYPE_DEF = 2, ARMYEQUIPTYPE_HP = 3, ARMYEQUIPTYPE_CRIT = 4, ARMYEQUIPTYPE_HURTADD = 5, ARMYEQUIPTYPE_HURTSUB = 6;//配件槽
    public static int ARMYTYPE_GROUND = 1;

    public enum AreaID
    {
        TAINWAN=1,
    }

    public static AreaID Area = AreaID.TAINWAN;

    public static bool OpenArmyUpgradePanel;
    public static bool OpenLevelPanel;
    public static bool OpenPaTaPanel;
    public static bool OpenStadiumPanel;
    public static bool OpenPVPChangePanel;
    public static bool OpenTransformPanel;
    public static bool OpenCrowdCooperationPanel;
    public static bool OpenBeachHeadPanel;
    public static bool OpenZhouChangPanel;
    public GameReflective gameReflective;

    public enum OpenPanelType
    {
        ArmyUpdatePanel = 1,
        LevelPanel = 2,
        PataPanel = 3,
        StadiumPanel = 4,
        PVPPanel = 5,
        TransformPanel = 6,
        CrowdCooperation = 7,
        BeachHead = 8,
        ZhouChang = 9,


        /// <summary>
        /// Has no case in SetOpenPanel, so passing it only clears every flag.
        /// </summary>
        NullOpenPanel = 10,

    }

    //录屏分享
    public static ReplayKitBridge replayKitBridge = null;		 

    /// <summary>
    /// Static so every Awake reuses one delegate instead of creating a new one.
    /// </summary>
    private static RemoteCertificateValidationCallback certificateValidationCallback;

    private void Awake()
    {
        sceneName = "Loading";
        nextSceneName = "Landing";

        if (GameSetting.GetInstance() != null)
        {
            string language = GameSetting.GetInstance().GetUserData1("Language");
            if (language != string.Empty)
            {
                GameLangrage.SetLanguageType(language);
            }
        }

        // Overwrites the initial value of 3 whenever Awake runs.
        GAME_CHANNELID = 1;
        loginInIP = ("https://login.game.example");
        orderUrl = ("https://login.game.example/order/");

        downUrl = "http://files.download.example/doh/";
        // "-loginhost=<url>" on the command line (or the LOGINHOST environment variable) points the
        // login, order and download addresses at another host, e.g. the local stand-in server.
        string loginHost = Array.Find(Environment.GetCommandLineArgs(), a => a.StartsWith("-loginhost="));
        // The command-line argument wins; the environment variable is read only when no such
        // argument exists.
        loginHost = loginHost != null ? loginHost.Substring("-loginhost=".Length) : Environment.GetEnvironmentVariable("LOGINHOST");
        if (!string.IsNullOrEmpty(loginHost))
        {
            // Trimming avoids a double slash, so "-loginhost=X/" gives loginInIP X and orderUrl
            // X/order/.
            loginInIP = loginHost.TrimEnd('/');
            orderUrl = loginInIP + "/order/";
            downUrl = loginInIP + "/doh/";
        }

        // Keeps this object, and the static instance, alive across scene loads.
        DontDestroyOnLoad(gameObject);
        SetGameVersion("0.0.0.1");




        UserName = string.Empty;

        PassWord = string.Empty;

        game = this;
        GameLangrage.InitDictory();

        SetApplicationFrameRate(30);
        
        time = DateTime.Now.Ticks / 10000000;

        // The seed is in whole seconds, so two launches within the same second get the same random
        // sequence.
        UnityEngine.Random.seed = (int)time;

        GenerateKey();
        if (certificateValidationCallback == null)
        {
            certificateValidationCallback = delegate(object s, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain,
            System.Net.Security.SslPolicyErrors errors)
                        {
                            // Accepts a server certificate only when there are no SSL policy
                            // errors; the assignment below applies this to every
                            // ServicePointManager request in the process.
                            return errors == System.Net.Security.SslPolicyErrors.None;
                        };
        }
        System.Net.ServicePointManager.ServerCertificateValidationCallback = certificateValidationCallback;
        /***                                将参数传到反射器                                      ***/
        gameReflective = new GameReflective();
        /***                                将参数传到反射器                                      ***/
		
		//录屏分享类
		replayKitBridge = ReplayKitBridge.Instance;
	}

    private void GenerateKey()
    {
        // Each call makes a new random TripleDES key (24 bytes by default) and 8-byte IV, so they
        // differ on every launch.
        TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider();
        provider.GenerateKey();
        provider.GenerateIV();
        this.key = provider.Key;
        this.IV = provider.IV;
    }

    // Use this for initialization
    void Start()
    {
        // Stops the screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }


    public void RegisterNewDayUpdate()
    {
        // Server time in milliseconds from the epoch; adding a day and cutting to the date gives
        // the next midnight on that clock, with no time-zone shift.
        double time = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
        DateTime dt = new DateTime(1970, 1, 1);
        dt = dt.AddMilliseconds(time);

        dt = dt.AddDays(1);
        DateTime newDayDt = new DateTime(dt.Year, dt.Month, dt.Day);

        System.TimeSpan diff = newDayDt.Subtract(new DateTime(1970, 1, 1));

        // For example, at 23:00:00.000 the gap is 3,600,000 ms, giving 3600 + 2 = 3602 seconds;
        // the extra 2 seconds land the clock just past midnight.
        long second = (long)(diff.TotalMilliseconds - time) / 1000 + 2;
        // The clock is registered under the name "NewDayUpdate", which NewDayUpdate later uses to
        // remove it.
        ClockTimerManager.GetInstance().CreateClock2(second, new ClockItem2.changeData(NewDayUpdate), "NewDayUpdate");
    }

    public static void SetOpenPanel(OpenPanelType type)
    {
        OpenArmyUpgradePanel = false;
        OpenLevelPanel = false;
        OpenPaTaPanel = false;
        OpenStadiumPanel = false;
        OpenPVPChangePanel = false;
        OpenTransformPanel = false;
        OpenCrowdCooperationPanel = false;
        OpenBeachHeadPanel = false;
        OpenZhouChangPanel = false;

        // All flags are cleared first, so at most one is true afterwards.
        switch (type)
        {
            case OpenPanelType.ArmyUpdatePanel:
                OpenArmyUpgradePanel = true;
                break;
            case OpenPanelType.LevelPanel:
                OpenLevelPanel = true;
                break;
            case OpenPanelType.PataPanel:
                OpenPaTaPanel = true;
                break;
            case OpenPanelType.StadiumPanel:
                OpenStadiumPanel = true;
                break;
            case OpenPanelType.PVPPanel:
                OpenPVPChangePanel = true;
                break;
            case OpenPanelType.TransformPanel:
                OpenTransformPanel = true;
                break;
            case OpenPanelType.CrowdCooperation:
                OpenCrowdCooperationPanel = true;
                break;
            case OpenPanelType.BeachHead:
                OpenBeachHeadPanel = true;
                break;
            case OpenPanelType.ZhouChang:
                OpenZhouChangPanel = true;
                break;

        }
    }

    public static void ResetOpenPanel()
    {
        OpenArmyUpgradePanel = false;
        OpenLevelPanel = false;
        OpenPaTaPanel = false;
        OpenStadiumPanel = false;
        OpenPVPChangePanel = false;
        OpenTransformPanel = false;
        OpenCrowdCooperationPanel = false;
        OpenBeachHeadPanel = false;
        OpenZhouChangPanel = false;
    }



    // Update is called once per frame
    void Update()
    {
        time = DateTime.Now.Ticks / 10000000;

        // These singletons are ticked in this fixed order on every frame.
        RankData.GetInstance().Update();

        LevelUpUI.GetInstance().Update();

        LogisticBaseData.GetInstance().Update();

        GroupFightData.GetInstance().Update();
    }

    public static Game GetInstance()
    {
        return game;
    }

    public void SetGameVersion(string version)
    {
        string v1 = version.Substring(0, version.IndexOf('.'));
        version = version.Substring(version.IndexOf('.') + 1, version.Length - version.IndexOf('.') - 1);
        string v2 = version.Substring(0, version.IndexOf('.'));
        version = version.Substring(version.IndexOf('.') + 1, version.Length - version.IndexOf('.') - 1);
        string v3 = version.Substring(0, version.IndexOf('.'));
        version = version.Substring(version.IndexOf('.') + 1, version.Length - version.IndexOf('.') - 1);
        string v4 = version;
        gameVersion.v1 = System.Int32.Parse(v1);
        gameVersion.v2 = System.Int32.Parse(v2);
        gameVersion.v3 = System.Int32.Parse(v3);
        gameVersion.v4 = System.Int32.Parse(v4);
    }

    public GameVersion GetGameVersion()
    {
        return gameVersion;
    }

    public static void SetApplicationFrameRate(int frames)
    {
        UnityEngine.Application.targetFrameRate = frames;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            //pause
            pauseGameTime = time;
        }
        else
        {
            //resume
            if (pauseGameTime == 0.0f)
            {
                return;
            }

            // Update does not run while paused, so the clock is recomputed before measuring the
            // gap.
            time = DateTime.Now.Ticks / 10000000;

            long deltaTime = time - pauseGameTime;

            // A pause of more than 600 seconds ends reconnection, a pause from 60 up to under 600
            // seconds requests a reconnect, and a pause under 60 seconds changes nothing; for
            // example, 300 seconds leads to SetReconnect.
            if (deltaTime > 600.0f)
            {
                GameServerNetProcess.GetInstance().CanNotReconnectGame();
            }
            else if (deltaTime >= 60.0f && deltaTime < 600.0f)
            {
                GameServerNetProcess.GetInstance().SetReconnect();
            }
        }
    }

    /*进入游戏刷新*/
    public void NewDayUpdate(string name)
    {
        // Removing the fired clock by name first lets RegisterNewDayUpdate add the next day's
        // clock under that same name.
        ClockTimerManager.GetInstance().RemoveClock2(name);
        StartCoroutine(GameServerNetProcess.GetInstance().SendNewDayRequest());

        RegisterNewDayUpdate();
    }
}
