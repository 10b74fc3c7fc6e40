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
        FlashPlayer = 15
    }

    public enum NetworkReachability
    {
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ThreadPriority
    {
        Low = 0,
        Normal = 2,
        High = 4
    }

    public static class Application
    {
        internal static RuntimePlatform s_Platform = RuntimePlatform.Android;
        internal static string s_DataPath = "/data/app/game.apk";
        internal static string s_PersistentDataPath = "/data/data/game/files";
        internal static bool s_IsEditor;
        internal static bool s_IsWebPlayer;
        internal static int s_LoadedLevel = -1;

        public static RuntimePlatform platform { get { return s_Platform; } }
        public static string dataPath { get { return s_DataPath; } }
        public static string persistentDataPath { get { return s_PersistentDataPath; } }
        public static bool isEditor { get { return s_IsEditor; } }
        public static bool isWebPlayer { get { return s_IsWebPlayer; } }
        public static int loadedLevel { get { return s_LoadedLevel; } }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { set { } }
        /// <summary>
        /// Always reports a local-network connection in this stub, whereas Unity reports the
        /// device's actual reachability, including NotReachable when there is no connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Loads a level at the end of the current frame (at once outside a frame).</summary>
        public static void LoadLevel(int index) { Engine.RequestLoad(null, index); }

        public static void LoadLevel(string name) { Engine.RequestLoad(name, -1); }

        /// <summary>Adds what the level's builder makes, over the next frames; nothing when no builder is registered.</summary>
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Engine.LoadAdditiveAsync(levelName); }

        /// <summary>
        /// Only logs the address in this stub; Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        /// <summary>
        /// Only logs the function name and its arguments in this stub; in a web player Unity calls
        /// that function in the hosting page's script.
        /// </summary>
        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("Application.ExternalCall: " + functionName + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => "" + a)) + ")");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 960 by 640 in this stub, whereas Unity reports the current
        /// screen or window resolution.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
        public static bool showCursor { set { } }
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
        static bool s_InFixed;
        static int s_FrameCount;

        public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        /// <summary>
        /// Fixed at 0.02 and read-only in this stub; in Unity the game can set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float smoothDeltaTime { get { return s_SmoothDeltaTime; } }
        public static int frameCount { get { return s_FrameCount; } }

        /// <summary>Advances the clock by the real time since the last frame.</summary>
        internal static void BeginFrame()
        {
            float real = (float)s_Clock.Elapsed.TotalSeconds;
            float dt = s_FrameCount == 0 ? fixedDeltaTime : real - s_LastReal;
            s_LastReal = real;
            s_UnscaledDeltaTime = dt;
            dt = Mathf.Min(dt, 0.3333333f);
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
        public static void LogWarning(object message) { Write("Warning", message, null); }
        public static void LogError(object message) { Write("Error", message, null); }
        public static void LogException(Exception exception) { Write("Exception", exception, null); }
        public static void LogException(Exception exception, Object context) { Write("Exception", exception, context); }
    }

    public enum TouchPhase
    {
        Began = 0,
        Ended = 3
    }

    /// <summary>A touch as Input reports it; Input reports none here.</summary>
    public struct Touch
    {
        public Vector2 position { get { return Vector2.zero; } }
        public TouchPhase phase { get { return TouchPhase.Began; } }
    }

    /// <summary>No keys, mouse or touches reach the game here (the start program sends messages instead): nothing is ever down.</summary>
    public static class Input
    {
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static string inputString { get { return ""; } }

        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    public enum KeyCode
    {
        Escape = 27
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
        /// <summary>
        /// Writes the whole file on every SetString in this stub, whereas Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : ""; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Every SystemInfo value is a fixed constant in this stub, whereas Unity reports the
        /// values of the running device.
        /// </summary>
        public static string deviceModel { get { return "StandIn Phone"; } }
        public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
        public static string graphicsDeviceName { get { return "StandIn GPU"; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0"; } }
        public static int graphicsMemorySize { get { return 256; } }
        public static string operatingSystem { get { return "Android OS 4.2.2 / API-17"; } }
        public static int processorCount { get { return 4; } }
        public static string processorType { get { return "ARMv7 VFPv3 NEON"; } }
        public static int systemMemorySize { get { return 1024; } }
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput = 2
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs the path and returns true in this stub; Unity plays the movie full screen and
        /// waits until it ends.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path);
            return true;
        }
    }

    public static class Caching
    {
        /// <summary>
        /// Deletes nothing in this stub and still returns true, whereas Unity deletes the cached
        /// downloaded files.
        /// </summary>
        public static bool CleanCache() { return true; }
    }

    public static class AndroidJNIHelper
    {
        public static bool debug { set { } }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0
    }

    public class TouchScreenKeyboard
    {
        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get; internal set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            TouchScreenKeyboard k = new TouchScreenKeyboard();
            k.text = text ?? "";
            k.active = true;
            return k;
        }
    }

    /// <summary>A ping that completes at once (no ICMP here).</summary>
    public sealed class Ping
    {
        public Ping(string address) { }
        public bool isDone { get { return true; } }
    }
}
