// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): key/value settings kept in StandInPlayer.DataRoot/playerprefs.json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;   // "s:", "i:" or "f:" + value
        static string FilePath => Path.Combine(StandInPlayer.DataRoot, "playerprefs.json");
        internal static void Clear() => s_Values = null;

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                try { s_Values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : null; }
                catch (System.Exception e) { Debug.LogWarning("PlayerPrefs file unreadable: " + e.Message); }
                return s_Values ??= new Dictionary<string, string>();
            }
        }
        /// <summary>
        /// Every change is written to the file at once. Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Set(string key, string v) { Values[key] = v; Save(); }
        static string Get(string key, char kind) => Values.TryGetValue(key, out var v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null;

        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, 's') ?? defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => int.TryParse(Get(key, 'i'), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => float.TryParse(Get(key, 'f'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(StandInPlayer.DataRoot);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
