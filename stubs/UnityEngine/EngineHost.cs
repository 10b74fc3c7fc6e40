// Stand-in for the Unity player's host side: the entry point a start program uses to set up and run frames.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Sets up the stand-in engine and runs its frames; used by the start program.</summary>
    public static class EngineHost
    {
        /// <summary>Sets Application.dataPath and Application.persistentDataPath (PlayerPrefs live in the latter).</summary>
        public static void SetPaths(string dataPath, string persistentDataPath)
        {
            Application.s_DataPath = dataPath;
            Application.s_PersistentDataPath = persistentDataPath;
        }

        /// <summary>Sets the folder Resources.Load reads (see Loader.cs for the file formats); null for none.</summary>
        public static void SetResourcesFolder(string folder)
        {
            Resources.SetFolder(folder);
        }

        /// <summary>Sets Application.platform, isEditor, isWebPlayer and Debug.isDebugBuild.</summary>
        public static void SetPlatform(RuntimePlatform platform, bool isEditor, bool isWebPlayer, bool isDebugBuild)
        {
            Application.s_Platform = platform;
            Application.s_IsEditor = isEditor;
            Application.s_IsWebPlayer = isWebPlayer;
            Debug.s_IsDebugBuild = isDebugBuild;
        }

        /// <summary>
        /// Registers a scene for Application.LoadLevel(name | buildIndex) and LoadLevelAdditiveAsync(name). The
        /// builder makes the scene's objects; their Awake/OnEnable run after it returns, as in a loaded scene.
        /// </summary>
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            Engine.SceneEntry s = new Engine.SceneEntry();
            s.name = name;
            s.index = buildIndex;
            s.build = build;
            Engine.s_Scenes.RemoveAll(e => e.name == name);
            Engine.s_Scenes.Add(s);
        }

        /// <summary>Loads a registered scene by build index now.</summary>
        public static void LoadScene(int buildIndex) { Engine.RequestLoad(null, buildIndex); }

        /// <summary>
        /// Builds a view file (a prefab in the text format of Loader.cs) and places a copy in the scene under the
        /// view's own root name. Asset references in the view (&amp;name) resolve against the view file's folder.
        /// </summary>
        public static GameObject SpawnView(string viewFile)
        {
            GameObject prefab = LoadView(viewFile);
            if (prefab == null) return null;
            GameObject go = (GameObject)Object.Instantiate(prefab);
            go.name = prefab.name;
            return go;
        }

        /// <summary>
        /// Loads a view file as a prefab (an asset, not placed in the scene), as an inspector field holds one;
        /// null when the file is missing. Asset references (&amp;name) resolve against the view file's folder.
        /// </summary>
        public static GameObject LoadView(string viewFile)
        {
            AssetSource source = AssetSource.FromFolder(Path.GetDirectoryName(Path.GetFullPath(viewFile)));
            return source.Load(Path.GetFileNameWithoutExtension(viewFile), typeof(GameObject)) as GameObject;
        }

        /// <summary>
        /// Sends WWW requests for a host to another "host[:port]" (the phone's hosts file); e.g.
        /// MapHost("login.api.example", "127.0.0.1:8000").
        /// </summary>
        public static void MapHost(string host, string target) { WWW.s_HostMap[host] = target; }

        /// <summary>
        /// Runs one frame: Start for new scripts, FixedUpdate steps, Update and coroutines, LateUpdate,
        /// async operations, due destroys, then a level load that was asked for. The clock advances by
        /// real time since the last frame.
        /// </summary>
        public static void RunFrame()
        {
            Engine.RunFrame();
        }

        /// <summary>Sends OnApplicationQuit to every script.</summary>
        public static void Quit() { Engine.Quit(); }

        /// <summary>Every live game object (roots and children, active or not), in creation order.</summary>
        public static List<GameObject> LiveObjects() { return new List<GameObject>(Engine.LiveObjects()); }

        /// <summary>Types text on an open phone keyboard and presses Done (done true, active false).</summary>
        public static void SubmitKeyboard(TouchScreenKeyboard keyboard, string text)
        {
            keyboard.text = text;
            keyboard.done = true;
            keyboard.active = false;
        }
    }
}
