// Stand-in for the Unity engine (UnityEngine.Application, Debug, LogType, RuntimePlatform, SystemLanguage, NetworkReachability,
// SceneManagement.SceneManager/Scene, Events.UnityAction, UI namespace): paths under StandInPlayer.DataRoot, level loading by name,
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
        public static string bundleIdentifier => "com.standin.player";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage => SystemLanguage.ChineseSimplified;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void Quit() => StandInPlayer.RequestQuit();
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static string loadedLevelName => StandInPlayer.s_LoadedScene;
        public static int loadedLevel => StandInPlayer.s_LoadedIndex;
        public static int levelCount => StandInPlayer.SceneCount;
        public static void LoadLevel(string name) => StandInPlayer.RequestLoad(name);
        public static void LoadLevel(int index) => StandInPlayer.RequestLoad(StandInPlayer.SceneName(index) ?? "#" + index);
        public static AsyncOperation LoadLevelAsync(string name) => StandInPlayer.RequestLoad(name);
        public static AsyncOperation LoadLevelAsync(int index) => StandInPlayer.RequestLoad(StandInPlayer.SceneName(index) ?? "#" + index);

        internal static void Raise(string msg, string trace, LogType type) => logMessageReceived?.Invoke(msg, trace, type);
    }

    public static class Debug
    {
        static readonly object s_Lock = new object();
        public static bool isDebugBuild => true;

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
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
        public static void LogException(Exception e, Object context) => LogException(e);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Application.LoadLevel(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Application.LoadLevelAsync(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Application.loadedLevelName, buildIndex = Application.loadedLevel };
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
