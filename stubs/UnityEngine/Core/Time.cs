// Stand-in for UnityEngine.Time, Debug, Screen, Application and the like (the Unity engine is not
// available here): a simulated clock advanced by Engine.Frame, and the device facts a driver sets.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Advance moves the clock by one fixed frameStep per frame, with time and deltaTime scaled by
    /// timeScale. So every timer, realtimeSinceStartup included, reads simulated seconds instead of
    /// the wall clock that Unity's reads. fixedTime equals time, and fixedDeltaTime and
    /// maximumDeltaTime are stored but not used by the clock.
    /// </summary>
    public static class Time
    {
        public static float frameStep = 1f / 50f;   // simulated seconds a frame takes
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        internal static float levelLoadTime;
        public static float fixedTime { get { return time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime { get { return frameStep; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return Engine.frameCount; } }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; }
        internal static void Advance()
        {
            unscaledDeltaTime = frameStep; unscaledTime += frameStep;
            deltaTime = frameStep * timeScale; time += deltaTime;
        }
    }

    public static class Debug
    {
        public static readonly List<string> errors = new List<string>();
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { errors.Add("" + message); Engine.Log("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { errors.Add(exception.ToString()); Engine.Log("Exception: " + exception); }
        /// <summary>
        /// These draw nothing here, while Unity draws the lines in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        /// <summary>
        /// Does not pause, unlike Unity, which pauses the editor.
        /// </summary>
        public static void Break() { }
    }

    public class UnityException : Exception { public UnityException() { } public UnityException(string message) : base(message) { } }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 326f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = -2;
        public static bool fullScreen { get; set; } = true;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
        static string persistentPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
        /// <summary>
        /// Settable here, unlike Unity, where it is read-only. Setting it makes PlayerPrefs reread
        /// its file from the new folder.
        /// </summary>
        public static string persistentDataPath { get { Directory.CreateDirectory(persistentPath); return persistentPath; } set { persistentPath = value; PlayerPrefs.Reload(); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get; internal set; } = true;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.game.puzzle";
        public static string productName { get; set; } = "Puzzle";
        public static string companyName { get; set; } = "Studio";
        public static readonly List<string> openedUrls = new List<string>();
        public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
        public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }
        /// <summary>
        /// Nothing in this class raises it, and only the declaring class can raise an event. So,
        /// unlike Unity, no log message ever reaches its handlers.
        /// </summary>
        public static event Action<string, string, LogType> logMessageReceived;
        internal static void Reset() { openedUrls.Clear(); internetReachability = NetworkReachability.NotReachable; }
        /// <summary>
        /// Records the link instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("Application.OpenURL " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); Engine.SendToAll("OnApplicationQuit"); PlayerPrefs.Save(); Engine.quitRequested = true; }
        public static void Quit(int exitCode) { Quit(); }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
        public static AsyncOperation LoadLevelAsync(int index) { return SceneManager.LoadSceneAsync(index); }
        public static AsyncOperation LoadLevelAsync(string name) { return SceneManager.LoadSceneAsync(name); }
        // Driver's hooks for the messages the operating system causes.
        public static void Pause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }
        public static void Focus(bool focused) { isFocused = focused; Engine.SendToAll("OnApplicationFocus", focused); }
    }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class SystemInfo
    {
        public static int systemMemorySize { get; set; } = 4096;
        public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";
        public static string deviceModel { get; set; } = "Stand-in device";
        public static string deviceName { get; set; } = "Stand-in";
        public static string operatingSystem { get; set; } = "Android OS 12 / API-31";
    }

    public static class QualitySettings { public static int vSyncCount { get; set; } public static int antiAliasing { get; set; } }
}
