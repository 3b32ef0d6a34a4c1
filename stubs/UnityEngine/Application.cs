// Stand-in for the Unity engine (UnityEngine.Application, Debug, LogType, RuntimePlatform, SystemLanguage, NetworkReachability,
// SceneManagement.SceneManager, Events.UnityAction, UI namespace): paths under StandInPlayer.DataRoot, level loading by name,
// Quit ends the loop, OpenURL only logs, Debug writes plain lines to the console.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        static string Dir(string sub) { string p = Path.Combine(StandInPlayer.DataRoot, sub); Directory.CreateDirectory(p); return p; }
        public static string persistentDataPath => Dir("persistent");
        public static string streamingAssetsPath => Dir("streaming");
        public static string dataPath => Dir("data");
        public static string temporaryCachePath => Dir("cache");
        public static string version => StandInPlayer.Version;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage => SystemLanguage.ChineseSimplified;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void Quit() => StandInPlayer.RequestQuit();
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static string loadedLevelName => StandInPlayer.s_LoadedScene;
        public static void LoadLevel(string name) => StandInPlayer.RequestLoad(name);
        public static AsyncOperation LoadLevelAsync(string name) => StandInPlayer.RequestLoad(name);

        internal static void Raise(string msg, string trace, LogType type) => logMessageReceived?.Invoke(msg, trace, type);
    }

    public static class Debug
    {
        static readonly object s_Lock = new object();

        /// <summary>
        /// Only exceptions give logMessageReceived a stack trace here, unlike Unity, which also
        /// passes one for Log, Warning and Error.
        /// </summary>
        static void Write(LogType type, object message, string trace = "")
        {
            string text = message?.ToString() ?? "Null";
            lock (s_Lock)
            {
                if (type == LogType.Log) Console.Out.WriteLine(text);
                else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ") + text);
            }
            try { Application.Raise(text, trace, type); } catch { }
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e.ToString(), e.StackTrace ?? "");
        public static void LogException(Exception e, Object context) => LogException(e);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Application.LoadLevel(sceneName);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour { }
}
