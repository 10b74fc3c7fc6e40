// Stand-in for Unity's platform classes: Application, Screen, Time, Debug, Input, PlayerPrefs, SystemInfo, Handheld and friends.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        XBOX360 = 10,
        PS3 = 9,
        Android = 11,
        NaCl = 12,
        LinuxPlayer = 13,
        FlashPlayer = 15
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    public static class Application
    {
        internal static RuntimePlatform s_Platform = RuntimePlatform.Android;
        internal static string s_DataPath = "/data/app/game.apk";
        internal static string s_PersistentDataPath = "/data/data/game/files";
        internal static bool s_IsEditor;
        internal static bool s_IsWebPlayer;
        internal static int s_LoadedLevel = -1;
        internal static string s_LoadedLevelName = "";

        public static RuntimePlatform platform { get { return s_Platform; } }
        public static string dataPath { get { return s_DataPath; } }
        public static string persistentDataPath { get { return s_PersistentDataPath; } }
        public static string streamingAssetsPath { get { return s_DataPath + (s_Platform == RuntimePlatform.Android ? "!/assets" : "/Raw"); } }
        public static string temporaryCachePath { get { return Path.Combine(s_PersistentDataPath, "cache"); } }
        public static bool isEditor { get { return s_IsEditor; } }
        public static bool isWebPlayer { get { return s_IsWebPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isLoadingLevel { get { return false; } }
        public static int loadedLevel { get { return s_LoadedLevel; } }
        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        public static int levelCount { get { return Engine.s_Scenes.Count; } }
        public static string unityVersion { get { return "4.2.0f4"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Chinese; } }

        /// <summary>Loads a level at the end of the current frame (at once outside a frame).</summary>
        public static void LoadLevel(int index) { Engine.RequestLoad(null, index); }

        public static void LoadLevel(string name) { Engine.RequestLoad(name, -1); }

        /// <summary>Adds what the level's builder makes, over the next frames; nothing when no builder is registered.</summary>
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Engine.LoadAdditiveAsync(levelName); }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("Application.ExternalCall: " + functionName + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => "" + a)) + ")");
        }

        public static void ExternalEval(string script) { Debug.Log("Application.ExternalEval: " + script); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.s_QuitRequested = true;
        }
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Unknown = 42
    }

    public static class Screen
    {
        internal static int s_Width = 960;
        internal static int s_Height = 640;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static float dpi { get { return 326f; } }
        public static bool showCursor { get; set; }
        public static bool lockCursor { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }
    }

    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static float s_Time;
        static float s_DeltaTime;
        static float s_UnscaledDeltaTime;
        static float s_FixedTime;
        static float s_SmoothDeltaTime;
        static float s_LastReal;
        static float s_LevelLoadTime;
        static bool s_InFixed;
        static int s_FrameCount;

        public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float fixedTime { get { return s_FixedTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float smoothDeltaTime { get { return s_SmoothDeltaTime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return s_FrameCount; } }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }

        internal static void LevelLoaded() { s_LevelLoadTime = s_Time; }

        /// <summary>Advances the clock: by the real time since the last frame, or by the given step when it is not negative.</summary>
        internal static void BeginFrame(float step)
        {
            float real = realtimeSinceStartup;
            float dt = step >= 0f ? step : (s_FrameCount == 0 ? fixedDeltaTime : real - s_LastReal);
            s_LastReal = real;
            s_UnscaledDeltaTime = dt;
            dt = Mathf.Min(dt, maximumDeltaTime) * timeScale;
            s_DeltaTime = dt;
            s_Time += dt;
            s_SmoothDeltaTime = s_FrameCount == 0 ? dt : s_SmoothDeltaTime + (dt - s_SmoothDeltaTime) * 0.2f;
            s_FrameCount++;
        }

        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime > 0f && s_FixedTime + fixedDeltaTime <= s_Time)
            {
                s_FixedTime += fixedDeltaTime;
                s_InFixed = true;
                return true;
            }
            s_InFixed = false;
            return false;
        }

        internal static void EndFixed() { s_InFixed = false; }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        internal static bool s_IsDebugBuild;
        static readonly object s_Lock = new object();

        public static bool isDebugBuild { get { return s_IsDebugBuild; } }

        static void Write(string level, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            if ((object)context != null) text += " [" + (context.m_Destroyed ? "destroyed" : context.name) + "]";
            lock (s_Lock)
            {
                Console.Error.WriteLine("[" + level + "] " + text);
            }
        }

        public static void Log(object message) { Write("Log", message, null); }
        public static void Log(object message, Object context) { Write("Log", message, context); }
        public static void LogWarning(object message) { Write("Warning", message, null); }
        public static void LogWarning(object message, Object context) { Write("Warning", message, context); }
        public static void LogError(object message) { Write("Error", message, null); }
        public static void LogError(object message, Object context) { Write("Error", message, context); }
        public static void LogException(Exception exception) { Write("Exception", exception, null); }
        public static void LogException(Exception exception, Object context) { Write("Exception", exception, context); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Break() { }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        internal int m_FingerId;
        internal Vector2 m_Position;
        internal Vector2 m_DeltaPosition;
        internal TouchPhase m_Phase;
        internal int m_TapCount;

        public int fingerId { get { return m_FingerId; } }
        public Vector2 position { get { return m_Position; } }
        public Vector2 deltaPosition { get { return m_DeltaPosition; } }
        public float deltaTime { get { return Time.deltaTime; } }
        public int tapCount { get { return m_TapCount; } }
        public TouchPhase phase { get { return m_Phase; } }
    }

    public static class Input
    {
        internal static Touch[] s_Touches = new Touch[0];
        internal static Vector3 s_MousePosition;
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_KeysBefore = new HashSet<KeyCode>();
        internal static string s_InputString = "";

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static string inputString { get { return s_InputString; } }
        public static string compositionString { get { return ""; } }
        public static bool imeIsSelected { get { return false; } }
        public static Vector2 compositionCursorPos { get; set; }
        public static bool anyKey { get { return s_Keys.Count > 0; } }
        public static bool anyKeyDown { get { foreach (KeyCode k in s_Keys) if (!s_KeysBefore.Contains(k)) return true; return false; } }

        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_KeysBefore.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_Keys.Contains(key) && s_KeysBefore.Contains(key); }
        public static bool GetKey(string name) { return GetKey(ParseKey(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(ParseKey(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(ParseKey(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }

        static KeyCode ParseKey(string name)
        {
            KeyCode k;
            return Enum.TryParse(name.Replace(" ", ""), true, out k) ? k : KeyCode.None;
        }

        internal static void EndFrame()
        {
            s_KeysBefore.Clear();
            s_KeysBefore.UnionWith(s_Keys);
            s_InputString = "";
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
    }

    /// <summary>Player preferences kept in "playerprefs.txt" under persistentDataPath (key TAB value per line, escaped).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                }
                return s_Values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values) lines.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
            File.WriteAllLines(FilePath, lines, new UTF8Encoding(false));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(GetString(key, null), out v) ? v : defaultValue; }
        public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return float.TryParse(GetString(key, null), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "StandIn Phone"; } }
        public static string deviceName { get { return "standin"; } }
        public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string graphicsDeviceName { get { return "StandIn GPU"; } }
        public static string graphicsDeviceVendor { get { return "StandIn"; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0"; } }
        public static int graphicsMemorySize { get { return 256; } }
        public static string operatingSystem { get { return "Android OS 4.2.2 / API-17"; } }
        public static int processorCount { get { return 4; } }
        public static string processorType { get { return "ARMv7 VFPv3 NEON"; } }
        public static int systemMemorySize { get { return 1024; } }
        public static bool supportsImageEffects { get { return false; } }
        public static bool supportsRenderTextures { get { return false; } }
        public static bool supportsAccelerometer { get { return true; } }
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public enum FullScreenMovieScalingMode
    {
        None = 0,
        AspectFit = 1,
        AspectFill = 2,
        Fill = 3
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path);
            return true;
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            return PlayFullScreenMovie(path, bgColor, controlMode);
        }

        public static void Vibrate() { }
    }

    public static class Caching
    {
        public static bool CleanCache() { return true; }
        public static bool enabled { get; set; } = true;
    }

    public static class AndroidJNIHelper
    {
        public static bool debug { get; set; }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
        ASCIICapable = 1,
        NumbersAndPunctuation = 2,
        URL = 3,
        NumberPad = 4,
        PhonePad = 5,
        NamePhonePad = 6,
        EmailAddress = 7
    }

    public class TouchScreenKeyboard
    {
        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get; internal set; }
        public bool wasCanceled { get; internal set; }
        public static bool hideInput { get; set; }
        public static bool isSupported { get { return true; } }

        public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default); }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            TouchScreenKeyboard k = new TouchScreenKeyboard();
            k.text = text ?? "";
            k.active = true;
            return k;
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
        {
            return Open(text, keyboardType);
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline)
        {
            return Open(text, keyboardType);
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
        {
            return Open(text, keyboardType);
        }
    }

    /// <summary>A ping that completes at once (no ICMP here): time is 1 ms for an address, -1 for an empty one.</summary>
    public sealed class Ping
    {
        public Ping(string address) { ip = address; }
        public bool isDone { get { return true; } }
        public int time { get { return string.IsNullOrEmpty(ip) ? -1 : 1; } }
        public string ip { get; private set; }
        public void DestroyPing() { }
    }
}
