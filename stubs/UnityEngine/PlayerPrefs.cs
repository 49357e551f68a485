// Stands in for UnityEngine.PlayerPrefs: typed key/values kept in a JSON file in persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values = new Dictionary<string, object>();

        static string FilePath => Path.Combine(EngineHost.s_persistentDataPath, "PlayerPrefs.json");

        /// <summary>Reads the file written by earlier runs (each entry is [type, invariant value]).</summary>
        internal static void Load()
        {
            s_values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (KeyValuePair<string, string[]> e in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
                s_values[e.Key] = e.Value[0] == "int" ? int.Parse(e.Value[1], CultureInfo.InvariantCulture)
                    : e.Value[0] == "float" ? float.Parse(e.Value[1], CultureInfo.InvariantCulture) : (object)e.Value[1];
        }

        public static void Save()
        {
            Dictionary<string, string[]> file = new Dictionary<string, string[]>();
            foreach (KeyValuePair<string, object> e in s_values)
                file[e.Key] = e.Value switch
                {
                    int i => new[] { "int", i.ToString(CultureInfo.InvariantCulture) },
                    float f => new[] { "float", f.ToString("R", CultureInfo.InvariantCulture) },
                    _ => new[] { "string", (string)e.Value },
                };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
        }

        /// <summary>
        /// Each SetInt, SetFloat or SetString, and also DeleteKey and DeleteAll, rewrites the whole
        /// file at once here, while Unity keeps changes in memory until Save is called or the
        /// application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            s_values[key] = value;
            Save();
        }

        public static bool HasKey(string key) => s_values.ContainsKey(key);
        public static void DeleteKey(string key) { s_values.Remove(key); Save(); }
        public static void DeleteAll() { s_values.Clear(); Save(); }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0) => s_values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => s_values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => s_values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    }
}
