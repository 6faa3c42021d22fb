// Stand-in for UnityEngine.Resources, TextAsset and ScriptableObject (the Unity engine is not
// available here): text files and ScriptableObjects (fields from a JSON file) from the game's
// Resources folder next to the program; prefabs the driver registers, as the editor would build them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Load looks first among the assets the driver registered. It then tries to build a
    /// ScriptableObject from the JSON file at that path, and then a TextAsset from the first text
    /// extension found. LoadAll searches only the registered assets, unlike Unity, which also
    /// returns the files in the folder.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { string s = System.Text.Encoding.UTF8.GetString(data); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Send(so, "Awake"); Messages.Send(so, "OnEnable");
            return so;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };

        internal static void Reset() { registered.Clear(); }
        // The driver's part: what the editor would have put in a Resources folder (prefabs, sprites...).
        public static void Register(string path, Object asset) { registered[path] = asset is GameObject go ? Engine.Prefab(go) : asset; }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset)) return asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject))
            {
                string file = Path.Combine(folder, path + ".json");
                if (!File.Exists(file)) return null;
                var so = ScriptableObject.CreateInstance(type);
                so.name = Path.GetFileName(path);
                Fill(so, JsonDocument.Parse(File.ReadAllText(file)).RootElement);
                return so;
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (string ext in textExtensions)
                {
                    string file = Path.Combine(folder, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return registered.Where(p => p.Key == path || p.Key.StartsWith(path + "/")).Select(p => p.Value).OfType<T>().ToArray();
        }
        /// <summary>
        /// Completes at once here, while Unity's runs over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        /// <summary>
        /// Does nothing here, unlike Unity, which frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }

        // Public and [SerializeField] fields of a ScriptableObject from a JSON object.
        static void Fill(object target, JsonElement json)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                FieldInfo f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null) continue;
                f.SetValue(target, JsonSerializer.Deserialize(p.Value.GetRawText(), f.FieldType, new JsonSerializerOptions { IncludeFields = true }));
            }
        }
    }
}
