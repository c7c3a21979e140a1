// Stand-in for Unity's PlayerPrefs: typed values kept in memory for one run.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) => prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();
    }
}
