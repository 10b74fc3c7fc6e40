// Stand-in for the Unity player on the phone: builds the start scenes, runs the frames and takes the screen's touches and typing as commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace PlayerHost
{
    /// <summary>
    /// One run of the game: Start(settings) sets up the engine stand-in and loads the boot scene
    /// (build index 0, Intro), which goes on to "lh_InitScene". RunFrame/RunFor run frames in real
    /// time; Execute takes a command (click, type, show, wait, quit) and returns its output text.
    /// The engine is process-wide, so one Player runs at a time.
    /// </summary>
    public sealed class Player
    {
        PlayerSettings mSettings;
        readonly Stopwatch mClock = new Stopwatch();
        double mNextFrame;
        bool mQuit;

        /// <summary>True after "quit".</summary>
        public bool Quitting
        {
            get { return mQuit; }
        }

        public PlayerSettings Settings
        {
            get { return mSettings; }
        }

        public void Start(PlayerSettings settings)
        {
            mSettings = settings;
            if (string.IsNullOrEmpty(settings.PersistentFolder))
            {
                settings.PersistentFolder = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
            }
            Directory.CreateDirectory(settings.PersistentFolder);

            EngineHost.SetPaths(settings.GameFolder, settings.PersistentFolder);
            EngineHost.SetResourcesFolder(Path.Combine(settings.GameFolder, "Resources"));
            EngineHost.SetPlatform(RuntimePlatform.Android, false, false, false);
            foreach (KeyValuePair<string, string> host in settings.Hosts)
            {
                EngineHost.MapHost(host.Key, host.Value);
            }

            EngineHost.RegisterScene("lh_BootScene", 0, BuildBootScene);
            EngineHost.RegisterScene("lh_InitScene", 1, BuildInitScene);
            mClock.Start();
            EngineHost.LoadScene(0);
        }

        // --- scenes -------------------------------------------------------------------------------

        /// <summary>Build index 0: the logo scene, whose Intro loads lh_InitScene after 2.5 s.</summary>
        void BuildBootScene()
        {
            new GameObject("Intro").AddComponent<Intro>();
        }

        /// <summary>
        /// lh_InitScene: the UI camera, InitGame with its inspector fields, the "NoDestory" managers,
        /// "MouseItem", the roots "DefaultRoot" (names), "RoleRoot" (actors) and "NpcMarkRoot" (NPC
        /// marks), which GameClient's and NpcMarkManager's constructors find before any map loads,
        /// and the loading screen "MobLoadingRoot".
        /// </summary>
        void BuildInitScene()
        {
            GameObject cameraObj = new GameObject("UICamera");
            Camera camera = cameraObj.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 1f;
            cameraObj.AddComponent<UICamera>();

            GameObject mouseObj = new GameObject("MouseItem");
            mouseObj.transform.parent = cameraObj.transform;
            MouseItem mouse = mouseObj.AddComponent<MouseItem>();
            mouse.mUiCamera = camera;
            mouse.mSprite = Child(mouseObj, "Sprite").AddComponent<UISprite>();
            mouse.mBackground = Child(mouseObj, "Background").AddComponent<UISlicedSprite>();
            mouse.mLabel = Child(mouseObj, "Label").AddComponent<UILabel>();

            new GameObject("DefaultRoot");
            new GameObject("RoleRoot");
            new GameObject("NpcMarkRoot");

            GameObject managers = new GameObject("NoDestory");
            managers.AddComponent<NoDestory>();
            managers.AddComponent<UpdateGame>();

            EngineHost.SpawnView(Prefab("MobLoadingRoot"));

            InitGame init = new GameObject("InitGame").AddComponent<InitGame>();
            init.mUICamera = camera;
            init.MobStartGamePrefab = EngineHost.LoadView(Prefab("MobStartGame"));
            init.MobLoadingBarPrefab = EngineHost.LoadView(Prefab("MobLoadingBar"));
            init.MobLoaclLoginPrefab = EngineHost.LoadView(Prefab("LocalLoginUI"));
            init.mCursorPrefab = EngineHost.LoadView(Prefab("Cursor"));
            init.accountType = mSettings.AccountType;
            init.mstrServerListUrl = mSettings.ServerListUrl;
            init.mstrServerListBackupIP = mSettings.ServerListBackupIp;
            init.mstrIpAddress = mSettings.GameServerIp;
            init.mnPort = mSettings.GameServerPort;
            init.webAPIUrl = mSettings.WebApiUrl;
            init.updateUrl = mSettings.UpdateUrl;
            init.downloadUpdateUrl = mSettings.DownloadUpdateUrl;
            init.mstrResSIp = mSettings.ResourceUrl;
        }

        string Prefab(string name)
        {
            return Path.Combine(mSettings.GameFolder, "prefabs", name + ".view");
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        // --- frames -------------------------------------------------------------------------------

        /// <summary>Frame interval: the game's target frame rate, kept within 30..60 fps.</summary>
        static double FrameSeconds
        {
            get
            {
                int fps = Application.targetFrameRate;
                return 1.0 / Math.Min(60, Math.Max(30, fps));
            }
        }

        /// <summary>Runs one frame, first waiting for its turn so frames keep the frame rate.</summary>
        public void RunFrame()
        {
            double now = mClock.Elapsed.TotalSeconds;
            if (mNextFrame > now)
            {
                Thread.Sleep(TimeSpan.FromSeconds(mNextFrame - now));
            }
            EngineHost.RunFrame();
            mNextFrame = Math.Max(mNextFrame, now) + FrameSeconds;
        }

        /// <summary>Runs frames for the given real time.</summary>
        public void RunFor(double seconds)
        {
            double end = mClock.Elapsed.TotalSeconds + seconds;
            while (mClock.Elapsed.TotalSeconds < end && !Quitting)
            {
                RunFrame();
            }
        }

        /// <summary>Ends the run: OnApplicationQuit to every script.</summary>
        public void Quit()
        {
            if (mQuit)
            {
                return;
            }
            mQuit = true;
            EngineHost.Quit();
        }

        // --- commands -----------------------------------------------------------------------------

        /// <summary>
        /// click PATH | drag PATH PATH | type PATH TEXT | show | wait SECONDS | quit. Returns the output: "ok", the
        /// tree for show, or an "error: ..." line.
        /// </summary>
        public string Execute(string command)
        {
            string line = command.Trim();
            string verb = Word(ref line);
            switch (verb)
            {
                case "click":
                    return Click(line);
                case "drag":
                    return Drag(line);
                case "type":
                    return Type(line);
                case "show":
                    return Show();
                case "wait":
                    double seconds;
                    if (!double.TryParse(line, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    {
                        return "error: wait takes seconds";
                    }
                    RunFor(seconds);
                    return "ok";
                case "quit":
                    Quit();
                    return "ok";
                case "":
                    return "";
                default:
                    return "error: unknown command " + verb + " (click PATH | drag PATH PATH | type PATH TEXT | show | wait SECONDS | quit)";
            }
        }

        static string Word(ref string line)
        {
            int space = line.IndexOf(' ');
            string word = space < 0 ? line : line.Substring(0, space);
            line = space < 0 ? "" : line.Substring(space + 1).Trim();
            return word;
        }

        /// <summary>
        /// A tap as NGUI's UICamera delivers it: OnPress(true), a frame later OnPress(false) and
        /// OnClick; on a scene object (a TouchHandler) OnMouseDown and OnMouseUp instead. Only an
        /// object with an enabled collider takes touches.
        /// </summary>
        string Click(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                return "error: no object at " + path;
            }
            Collider collider = go.GetComponent<Collider>();
            if (collider == null || !collider.enabled)
            {
                return "error: " + path + " has no enabled collider, so it takes no touch";
            }
            if (go.GetComponent<TouchHandler>() != null)
            {
                // A scene object: the touch reaches it as TouchHandler's hit on its collider does.
                if (ObneTra.UIManager.Instance.m_bSceneWhirl)
                {
                    go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
                    RunFrame();
                    go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                    RunFrame();
                }
                return "ok";
            }
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            RunFrame();
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            RunFrame();
            return "ok";
        }

        /// <summary>
        /// A drag as NGUI's UICamera delivers it: OnPress(true) and OnDrag to the first object, then
        /// at the release over the second OnPress(false) to the first and OnDrop(first) to the second.
        /// </summary>
        string Drag(string args)
        {
            string path = Word(ref args);
            GameObject from = GameObject.Find(path);
            GameObject to = GameObject.Find(args);
            if (from == null || to == null)
            {
                return "error: no object at " + (from == null ? path : args);
            }
            foreach (GameObject go in new[] { from, to })
            {
                Collider collider = go.GetComponent<Collider>();
                if (collider == null || !collider.enabled)
                {
                    return "error: " + go.name + " has no enabled collider, so it takes no touch";
                }
            }
            from.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            RunFrame();
            from.SendMessage("OnDrag", Vector2.zero, SendMessageOptions.DontRequireReceiver);
            RunFrame();
            from.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            to.SendMessage("OnDrop", from, SendMessageOptions.DontRequireReceiver);
            RunFrame();
            return "ok";
        }

        /// <summary>
        /// Typing: into a UIInput as NGUI delivers keys (OnSelect(true), OnInput(text), then
        /// OnSelect(false) as the next touch elsewhere does); on any other object the object is
        /// tapped and the text goes into the phone keyboard that tap opened, ended with Done.
        /// </summary>
        string Type(string args)
        {
            string path = Word(ref args);
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                return "error: no object at " + path;
            }
            if (go.GetComponent<UIInput>() != null)
            {
                go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnInput", args, SendMessageOptions.DontRequireReceiver);
                RunFrame();
                go.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
                RunFrame();
                return "ok";
            }
            string clicked = Click(path);
            if (clicked != "ok")
            {
                return clicked;
            }
            TouchScreenKeyboard keyboard = OpenKeyboard(go.transform.root.gameObject);
            if (keyboard == null)
            {
                return "error: " + path + " has no UIInput and opened no keyboard";
            }
            EngineHost.SubmitKeyboard(keyboard, args);
            RunFrame();
            return "ok";
        }

        /// <summary>A keyboard that a script under root holds open (TouchScreenKeyboard.Open's result kept in a field).</summary>
        static TouchScreenKeyboard OpenKeyboard(GameObject root)
        {
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>())
            {
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.FieldType != typeof(TouchScreenKeyboard))
                        {
                            continue;
                        }
                        TouchScreenKeyboard k = f.GetValue(mb) as TouchScreenKeyboard;
                        if (k != null && k.active && !k.done)
                        {
                            return k;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>The objects active in the hierarchy, one per line by path, with label texts and sprite names.</summary>
        string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    ShowTree(go.transform, go.name, 0, sb);
                }
            }
            return sb.ToString().TrimEnd('\n');
        }

        static void ShowTree(Transform t, string path, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(path);
            foreach (UILabel label in t.GetComponents<UILabel>())
            {
                if (label.enabled)
                {
                    sb.Append("  label \"").Append((label.text ?? "").Replace("\r", "").Replace("\n", "\\n")).Append('"');
                }
            }
            foreach (UISprite sprite in t.GetComponents<UISprite>())
            {
                if (sprite.enabled)
                {
                    sb.Append("  sprite ").Append(sprite.spriteName);
                }
            }
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.gameObject.activeInHierarchy)
                {
                    ShowTree(child, path + "/" + child.name, depth + 1, sb);
                }
            }
        }
    }
}
