// Stand-in for UnityEngine.PlayerPrefs (the Unity engine is not available here): a real store kept
// in a file under Application.persistentDataPath, so what one run saves the next run reads.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each value as a type-tagged string in a dictionary that is read from the JSON file on
    /// first access. Setters only mark it dirty, and only Save, DeleteAll or FlushIfDirty write it
    /// back. Reload drops the cache, so the next access rereads the file.
    /// </summary>
    public static class PlayerPrefs
    {
        // each value is kept with its type, as Unity keeps them: "i:5", "f:0.5", "s:text"
        static Dictionary<string, string> values;
        static bool dirty;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? values;
                }
                return values;
            }
        }
        internal static void Reload() { values = null; dirty = false; }
        static void Put(string key, string typed) { Values[key] = typed; dirty = true; }
        static string Get(string key, char type) { return Values.TryGetValue(key, out string v) && v.Length > 1 && v[0] == type ? v.Substring(2) : null; }

        public static void SetInt(string key, int value) { Put(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Put(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Put(key, "s:" + (value ?? "")); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) dirty = true; }
        public static void DeleteAll() { Values.Clear(); dirty = true; Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
            dirty = false;
        }
        internal static void FlushIfDirty() { if (dirty) Save(); }
    }
}
