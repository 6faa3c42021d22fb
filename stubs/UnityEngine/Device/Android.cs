// Stand-in for Unity's Java bridge and Handheld (no phone here): every call is logged and recorded, and answered as a plain device with no other apps would; vibrations are counted.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Every call made, "Class.member(args)", for a driver or test to read.
        public static readonly List<string> calls = new List<string>();
        // Objects every Android device has; any other object a call asks for is null (e.g. no launch intent: the app is not installed).
        static readonly Dictionary<string, string> deviceObjects = new Dictionary<string, string>
        {
            { "currentActivity", "com.unity3d.player.UnityPlayerActivity" },
            { "getPackageManager", "android.content.pm.PackageManager" },
            { "getApplicationContext", "android.content.Context" },
        };
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; Record("new", args); }
        internal AndroidJavaObject(string className, bool quiet) { this.className = className; }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return Answer<T>(methodName); }
        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return Answer<T>(methodName); }
        public T Get<T>(string fieldName) { Record(fieldName, null); return Answer<T>(fieldName); }
        public T GetStatic<T>(string fieldName) { Record(fieldName, null); return Answer<T>(fieldName); }
        public void Set<T>(string fieldName, T val) { Record(fieldName, new object[] { val }); }
        public void SetStatic<T>(string fieldName, T val) { Record(fieldName, new object[] { val }); }
        public void Dispose() { }

        void Record(string member, object[] args)
        {
            string call = className + "." + member + "(" + (args == null ? "" : string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString()))) + ")";
            calls.Add(call);
            Debug.Log("[no phone] " + call);
        }
        static T Answer<T>(string member)
        {
            string cls;
            if (typeof(T) == typeof(AndroidJavaObject) && deviceObjects.TryGetValue(member, out cls)) return (T)(object)new AndroidJavaObject(cls, true);
            return default(T);
        }
        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }

    public static class Handheld
    {
        // How many times the phone was told to vibrate, for a driver or test to read.
        public static int vibrations;
        public static void Vibrate() { vibrations++; Debug.Log("[no phone] Handheld.Vibrate()"); }
    }
}
