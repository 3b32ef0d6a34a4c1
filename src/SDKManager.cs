using UnityEngine;
using PlatformSdk;

/// <summary>
/// The game's side of the platform SDK: platform sign-in handed on to the Landing screen, logout,
/// store purchases handed on to the game server as recharge receipts, the platform's user center,
/// customer service and share pages, event reports, and the device information sent with the login.
/// Diamonds are never added here: only the server's recharge reply credits them.
/// </summary>
public class SDKManager
{
    private static SDKManager sdkManager;
    private Landing landing;

    public static string Uid = string.Empty;
    /// <summary>
    /// The signed-in platform account is a bound one, so logging out keeps the player.
    /// </summary>
    public static bool IsBind;
    /// <summary>
    /// Logged out of the platform: the Landing screen offers the free-login button.
    /// </summary>
    public static bool IsLogout;
    public static bool IsKick;
    /// <summary>
    /// Set by the first successful login; from then on a new server version asks for a restart.
    /// </summary>
    public static bool CanUpdate;
    public static int DIDRegTime;
    public static int UIDRegTime;

    /// <summary>
    /// Device information from the platform, sent with the platform login.
    /// </summary>
    public static string DeviceId { get { return Platform.DeviceId; } }
    public static string DeviceName { get { return Platform.DeviceName; } }
    public static string OsVersion { get { return Platform.OsVersion; } }
    public static string CountryIso { get { return Platform.CountryIso; } }
    public static string PackageName { get { return Platform.PackageName; } }
    public static string SimOperator { get { return Platform.SimOperator; } }
    public static string MacAddress { get { return Platform.MacAddress; } }
    public static string GAID { get { return Platform.AdvertisingId; } }
    public static string AndroidId { get { return Platform.AndroidId; } }
    public static string IMEI { get { return Platform.Imei; } }

    public static SDKManager GetInstance()
    {
        if (sdkManager == null)
        {
            sdkManager = new SDKManager();
        }
        return sdkManager;
    }

    /// <summary>
    /// The Landing screen the sign-in result goes to.
    /// </summary>
    public void SetLandingUI(Landing landingUI)
    {
        landing = landingUI;
    }

    public void ClearUserInfo()
    {
        Uid = string.Empty;
        IsBind = false;
    }

    /// <summary>
    /// Platform sign-in; the user id and token it hands back go to the login server's verify
    /// request through Landing.SDKLogin.
    /// </summary>
    public void FreeLogin()
    {
        Platform.SignIn(OnSignedIn);
    }

    private void OnSignedIn(string uid, string token)
    {
        if (string.IsNullOrEmpty(uid))
        {
            IsLogout = true;
            if (landing != null)
            {
                landing.ShowFreeLandBtn();
            }
            return;
        }
        Uid = uid;
        IsBind = true;
        IsLogout = false;
        if (landing != null)
        {
            landing.SDKLogin(uid, token);
        }
    }

    /// <summary>
    /// In the main city the logout ends the session (MainScene.SendWaitForLogoutMsg); on the
    /// Landing screen it only brings back the free-login button.
    /// </summary>
    public void Logout()
    {
        Platform.SignOut(OnSignedOut);
    }

    private void OnSignedOut()
    {
        MainScene mainScene = MainUI.GetInstance().mainScene;
        if (mainScene != null)
        {
            mainScene.SendWaitForLogoutMsg();
        }
        else
        {
            IsLogout = true;
            if (landing != null)
            {
                landing.ShowFreeLandBtn();
            }
        }
    }

    /// <summary>
    /// Buys the store product orderID (recharge table row productId). A paid purchase sends its
    /// receipt to the game server, whose recharge reply credits the diamonds; an unpaid one ends
    /// here. Either way the connecting overlay the caller opened is closed.
    /// </summary>
    public void Pay(string orderID, int productId)
    {
        Platform.Purchase(orderID, productId.ToString(), OnPurchased);
    }

    private void OnPurchased(bool paid, string receipt)
    {
        Common.ShowConnectUI(false, false);
        if (paid)
        {
            GameServerNetProcess.GetInstance().SendRecharge(receipt, Game.GAME_CHANNELID);
        }
    }

    public void EnterUserCenter()
    {
        Platform.OpenUserCenter();
    }

    public void EnterCustomerService()
    {
        Platform.OpenCustomerService();
    }

    public void FacebookShare()
    {
        Platform.Share();
    }

    /// <summary>
    /// Reports the role to the platform at creation and at each level-up.
    /// </summary>
    public void UpdateRoleInfo(bool isCreate)
    {
        Platform.ReportEvent(isCreate ? "role_create" : "role_update", Game.GetInstance().Pid + " level " + GameData.GetInstance().Level);
    }

    public static void SendEventGuide(string step)
    {
        Platform.ReportEvent("guide", step);
    }

    public static void StartLevel(string levelID)
    {
        Platform.ReportEvent("level_start", levelID);
    }
}
