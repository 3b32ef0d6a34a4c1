// Stand-in for the platform SDK (account sign-in, store billing, user center, customer service, share, event reports and
// device information). The platform is a service outside the project and is not rebuilt: sign-in hands back the account it
// is given, billing answers unpaid, the other services only log, and no hardware identifier is read.
using System;
using UnityEngine;

namespace PlatformSdk
{
    public static class Platform
    {
        static string s_AccountId, s_AccountToken;
        static bool s_PayNext;

        /// <summary>The platform account signed in on this device (what a player would pick in the platform's own login).</summary>
        public static void SetDeviceAccount(string userId, string token)
        {
            s_AccountId = userId;
            s_AccountToken = token;
        }

        /// <summary>Calls back with the device account's user id and token as given; both null (sign-in cancelled) when none is set.</summary>
        public static void SignIn(Action<string, string> onSignedIn)
        {
            Debug.Log("platform: sign-in " + (s_AccountId ?? "cancelled, no account on this device"));
            onSignedIn(s_AccountId, s_AccountId == null ? null : s_AccountToken);
        }

        /// <summary>The device account stays set, as a platform keeps the accounts known on the device.</summary>
        public static void SignOut(Action onSignedOut)
        {
            Debug.Log("platform: sign-out");
            onSignedOut();
        }

        /// <summary>
        /// Store purchase of sku. Answers unpaid (false, null) unless a test called PayNextPurchaseForTest; a paid answer
        /// carries the receipt "sku|payload".
        /// </summary>
        public static void Purchase(string sku, string payload, Action<bool, string> onResult)
        {
            bool paid = s_PayNext;
            s_PayNext = false;
            Debug.Log("platform: purchase " + sku + (paid ? " paid" : " not paid"));
            onResult(paid, paid ? sku + "|" + payload : null);
        }

        /// <summary>For tests only: the next purchase is answered paid.</summary>
        public static void PayNextPurchaseForTest()
        {
            s_PayNext = true;
        }

        public static void OpenUserCenter() => Debug.Log("platform: user center (not in the stand-in)");
        public static void OpenCustomerService() => Debug.Log("platform: customer service (not in the stand-in)");
        public static void Share() => Debug.Log("platform: share (not in the stand-in)");
        public static void ReportEvent(string name, string value) => Debug.Log("platform: event " + name + " " + value);

        /// <summary>A random id made once per installation and kept in PlayerPrefs.</summary>
        public static string DeviceId
        {
            get
            {
                string id = PlayerPrefs.GetString("PlatformDeviceId");
                if (id.Length == 0)
                {
                    id = Guid.NewGuid().ToString("N");
                    PlayerPrefs.SetString("PlatformDeviceId", id);
                }
                return id;
            }
        }
        public static string DeviceName => "stand-in";
        public static string OsVersion => "stand-in";
        public static string CountryIso => string.Empty;
        public static string PackageName => string.Empty;
        public static string SimOperator => string.Empty;
        public static string MacAddress => string.Empty;
        public static string AdvertisingId => string.Empty;
        public static string AndroidId => string.Empty;
        public static string Imei => string.Empty;
    }
}
