// Stand-in for Unity's native runtime: live objects, script lifecycle, messages, coroutines, destroy, instantiate, levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        /// <summary>Above zero while the loader builds asset objects (prefabs): they are not live.</summary>
        internal static int s_BuildingAsset;

        /// <summary>Above zero while Awake/OnEnable are held back (Instantiate, scene building).</summary>
        static int s_Suspend;
        static readonly List<GameObject> s_Deferred = new List<GameObject>();

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();

        internal static bool s_InFrame;
        static SceneEntry s_PendingLevel;
        internal static readonly List<SceneEntry> s_Scenes = new List<SceneEntry>();

        struct PendingDestroy
        {
            public Object target;
            public float time;
        }

        internal class SceneEntry
        {
            public string name;
            public int index;
            public Action build;
        }

        // --- registry ---------------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            if (!go.m_IsAsset) s_Objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed) yield return go;
            }
        }

        /// <summary>Live objects of the type on active game objects (components, or the game objects themselves).</summary>
        internal static List<Object> FindObjects(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go))
                {
                    list.Add(go);
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
                }
            }
            return list;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in LiveObjects())
                {
                    if (go.name == name && go.activeInHierarchy) return go;
                }
                return null;
            }
            bool rootOnly = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (GameObject go in LiveObjects())
            {
                if (go.name != first || (rootOnly && go.m_Transform.m_Parent != null)) continue;
                Transform t = rest.Length == 0 ? go.m_Transform : go.m_Transform.Find(rest);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        static readonly Dictionary<string, Type> s_TypeByName = new Dictionary<string, Type>();

        /// <summary>A Component subclass by simple name from any loaded assembly (global namespace first).</summary>
        internal static Type FindComponentType(string name)
        {
            Type found;
            if (s_TypeByName.TryGetValue(name, out found)) return found;
            if (!s_ReferencesLoaded)
            {
                s_ReferencesLoaded = true;
                LoadReferences(Assembly.GetEntryAssembly());
            }
            Type best = null;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t == null || t.Name != name || t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) continue;
                    if (best == null || (best.Namespace != null && t.Namespace == null)) best = t;
                }
            }
            s_TypeByName[name] = best;
            return best;
        }

        static bool s_ReferencesLoaded;

        /// <summary>Loads the start program's referenced assemblies, so views can name scripts not yet touched.</summary>
        static void LoadReferences(Assembly entry)
        {
            if (entry == null) return;
            foreach (AssemblyName name in entry.GetReferencedAssemblies())
            {
                try
                {
                    Assembly.Load(name);
                }
                catch (Exception)
                {
                }
            }
        }

        // --- components and lifecycle -----------------------------------------------------------

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null) return null;
            if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: " + (type == null ? "null" : type.Name) + " is not a component type");
                return null;
            }
            if (type == typeof(Transform)) return go.m_Transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type t = req.m_Type0;
                if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            }
            Component c = CreateComponent(go, type);
            if (!go.m_IsAsset) SyncTree(go);
            return c;
        }

        /// <summary>A component for a view being built: no RequireComponent additions, no lifecycle.</summary>
        internal static Component CreateViewComponent(GameObject go, Type type)
        {
            return CreateComponent(go, type);
        }

        static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !go.m_IsAsset) s_Behaviours.Add(mb);
            return c;
        }

        /// <summary>Brings every script below root in line with its object's state: Awake, OnEnable, OnDisable.</summary>
        internal static void SyncTree(GameObject root)
        {
            if (root == null || root.m_IsAsset || root.m_Destroyed) return;
            if (s_Suspend > 0)
            {
                s_Deferred.Add(root);
                return;
            }
            List<GameObject> nodes = new List<GameObject>();
            CollectTree(root.m_Transform, nodes);
            foreach (GameObject go in nodes)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) SyncScript(mb);
                }
            }
        }

        internal static void SyncBehaviour(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || b.m_GameObject.m_IsAsset) return;
            if (s_Suspend > 0)
            {
                s_Deferred.Add(b.m_GameObject);
                return;
            }
            SyncScript(mb);
        }

        static void SyncScript(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.m_GameObject == null || mb.m_GameObject.m_Destroyed) return;
            if (!mb.m_Awoken && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
                if (mb.m_Destroyed) return;
            }
            bool active = mb.m_GameObject.activeInHierarchy;
            bool on = active && mb.enabled && mb.m_Awoken;
            if (on && !mb.m_IsOn)
            {
                mb.m_IsOn = true;
                CallMessage(mb, "OnEnable");
            }
            else if (!on && mb.m_IsOn)
            {
                mb.m_IsOn = false;
                CallMessage(mb, "OnDisable");
            }
            if (!active) StopCoroutines(mb);
        }

        static void BeginSuspend()
        {
            s_Suspend++;
        }

        static void EndSuspend()
        {
            if (--s_Suspend > 0) return;
            while (s_Deferred.Count > 0)
            {
                GameObject[] list = s_Deferred.ToArray();
                s_Deferred.Clear();
                foreach (GameObject go in list) SyncTree(go);
            }
        }

        static void CollectTree(Transform t, List<GameObject> list)
        {
            list.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children) CollectTree(child, list);
        }

        // --- reflection calls -------------------------------------------------------------------

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        /// <summary>Methods of the name with 0 or 1 parameters, most derived first (public or not, inherited too).</summary>
        static MethodInfo[] FindMethods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_Methods[type] = byName;
            }
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
                    bool overridden = false;
                    foreach (MethodInfo known in list)
                    {
                        if (known.GetBaseDefinition() == m.GetBaseDefinition() && m.IsVirtual) overridden = true;
                    }
                    if (!overridden) list.Add(m);
                }
            }
            found = list.ToArray();
            byName[name] = found;
            return found;
        }

        static MethodInfo PickMethod(MethodInfo[] methods, object value, bool hasValue)
        {
            MethodInfo noArg = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    if (noArg == null) noArg = m;
                }
                else if (hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    return m;
                }
            }
            return noArg;
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                object arg = value;
                if (arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
                args = new object[] { arg };
            }
            try
            {
                object result = m.Invoke(mb, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && m.ReturnType == typeof(IEnumerator)) return routine;
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, mb);
                return null;
            }
        }

        /// <summary>Calls a lifecycle message without arguments; a coroutine result is started.</summary>
        internal static void CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo[] methods = FindMethods(mb.GetType(), name);
            if (methods.Length == 0) return;
            MethodInfo m = PickMethod(methods, null, false);
            if (m == null) return;
            IEnumerator routine = Call(mb, m, null) as IEnumerator;
            if (routine != null) StartCoroutine(mb, routine);
        }

        static void CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = PickMethod(FindMethods(mb.GetType(), name), value, true);
            if (m == null) return;
            IEnumerator routine = Call(mb, m, value) as IEnumerator;
            if (routine != null) StartCoroutine(mb, routine);
        }

        /// <summary>SendMessage to one game object: every script with the method, if the object is active.</summary>
        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            if (go == null || go.m_Destroyed || go.m_IsAsset || !go.activeInHierarchy) return false;
            bool taken = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = PickMethod(FindMethods(mb.GetType(), name), value, true);
                if (m == null) continue;
                taken = true;
                IEnumerator routine = Call(mb, m, value) as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine);
            }
            return taken;
        }

        // --- coroutines -------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (mb.m_Destroyed || mb.m_GameObject == null || mb.m_GameObject.m_IsAsset || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = mb;
            co.m_Routine = routine;
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_SteppedFrame = Time.frameCount;
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e, co.m_Owner);
                more = false;
            }
            if (!more || co.m_Stopped)
            {
                Finish(co);
                return;
            }
            object current = co.m_Routine.Current;
            WaitForSeconds wait = current as WaitForSeconds;
            if (wait != null) co.m_ResumeTime = Time.time + wait.m_Seconds;
            co.m_Current = current;
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            foreach (Coroutine waiting in s_Coroutines.ToArray())
            {
                if (waiting.m_Current == co && !waiting.m_Done && !waiting.m_Stopped) Step(waiting);
            }
        }

        static bool Ready(Coroutine co)
        {
            object cur = co.m_Current;
            if (cur == null) return true;
            if (cur is WaitForSeconds) return Time.time >= co.m_ResumeTime;
            if (cur is Coroutine) return ((Coroutine)cur).m_Done;
            if (cur is WWW) return ((WWW)cur).isDone;
            if (cur is AsyncOperation) return ((AsyncOperation)cur).isDone;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                MonoBehaviour mb = co.m_Owner;
                if (co.m_Stopped || mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy)
                {
                    co.m_Stopped = true;
                    co.m_Done = true;
                    continue;
                }
                if (co.m_SteppedFrame == Time.frameCount) continue;
                if (Ready(co)) Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Owner != (object)mb || co.m_Done) continue;
                co.m_Stopped = true;
                co.m_Done = true;
            }
        }

        // --- destroy ----------------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float t)
        {
            PendingDestroy p;
            p.target = obj;
            p.time = Time.time + t;
            s_Destroys.Add(p);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null) DestroyGameObject(go);
            else if (c != null) DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> nodes = new List<GameObject>();
            CollectTree(root.m_Transform, nodes);
            foreach (GameObject go in nodes)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_IsOn && !mb.m_Destroyed)
                    {
                        mb.m_IsOn = false;
                        CallMessage(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject go in nodes)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
                    {
                        mb.m_Awoken = false;
                        CallMessage(mb, "OnDestroy");
                    }
                }
            }
            Transform parent = root.m_Transform.m_Parent;
            if (parent != null) parent.m_Children.RemoveAll(x => ReferenceEquals(x, root.m_Transform));
            foreach (GameObject go in nodes)
            {
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) StopCoroutines(mb);
                }
                go.m_Destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_IsOn)
                {
                    mb.m_IsOn = false;
                    CallMessage(mb, "OnDisable");
                }
                if (mb.m_Awoken)
                {
                    mb.m_Awoken = false;
                    CallMessage(mb, "OnDestroy");
                }
                StopCoroutines(mb);
            }
            c.m_Destroyed = true;
            if (c.m_GameObject != null) c.m_GameObject.m_Components.RemoveAll(x => ReferenceEquals(x, c));
        }

        static void RunDestroys()
        {
            List<PendingDestroy> due = new List<PendingDestroy>();
            for (int i = s_Destroys.Count - 1; i >= 0; i--)
            {
                if (s_Destroys[i].time <= Time.time)
                {
                    due.Insert(0, s_Destroys[i]);
                    s_Destroys.RemoveAt(i);
                }
            }
            foreach (PendingDestroy p in due) DestroyNow(p.target);
        }

        // --- instantiate ------------------------------------------------------------------------

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component) srcGo = ((Component)original).m_GameObject;
            if (srcGo == null) return original.CloneAsset();

            int building = s_BuildingAsset;
            s_BuildingAsset = 0;
            BeginSuspend();
            GameObject clone;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            try
            {
                List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
                clone = CloneTree(srcGo, null, map, pairs);
                s_Deferred.Add(clone);
                foreach (KeyValuePair<Component, Component> pair in pairs) Serializer.CopyFields(pair.Key, pair.Value, map);
                clone.name = srcGo.name + "(Clone)";
                Transform st = srcGo.m_Transform, ct = clone.m_Transform;
                ct.localPosition = position ?? st.position;
                ct.localRotation = rotation ?? st.rotation;
                ct.localScale = st.localScale;
            }
            finally
            {
                s_BuildingAsset = building;
                EndSuspend();
            }
            if (original is Component)
            {
                Object c;
                return map.TryGetValue(original, out c) ? c : null;
            }
            return clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.m_Layer = src.m_Layer;
            dst.m_Tag = src.m_Tag;
            map[src] = dst;
            if (parent != null)
            {
                dst.m_Transform.m_Parent = parent;
                parent.m_Children.Add(dst.m_Transform);
            }
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component copy = c is Transform ? dst.m_Transform : CreateComponent(dst, c.GetType());
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (!child.m_Destroyed) CloneTree(child.m_GameObject, dst.m_Transform, map, pairs);
            }
            return dst;
        }

        // --- levels -----------------------------------------------------------------------------

        internal static SceneEntry FindScene(string name, int index)
        {
            foreach (SceneEntry s in s_Scenes)
            {
                if (name != null ? s.name == name : s.index == index) return s;
            }
            return null;
        }

        internal static void RequestLoad(string name, int index)
        {
            SceneEntry scene = FindScene(name, index);
            if (scene == null)
            {
                Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (s_InFrame) s_PendingLevel = scene;
            else LoadNow(scene);
        }

        internal static void LoadNow(SceneEntry scene)
        {
            bool inFrame = s_InFrame;
            s_InFrame = true;
            try
            {
                LoadScene(scene);
            }
            finally
            {
                s_InFrame = inFrame;
            }
        }

        static void LoadScene(SceneEntry scene)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
            }
            Compact();
            Application.s_LoadedLevel = scene.index;
            Build(scene);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_IsOn) CallMessage(mb, "OnLevelWasLoaded", scene.index);
            }
        }

        static void Build(SceneEntry scene)
        {
            if (scene == null || scene.build == null) return;
            BeginSuspend();
            try
            {
                scene.build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EndSuspend();
            }
        }

        internal static AsyncOperation LoadAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            SceneEntry scene = FindScene(name, -1);
            // The operation always takes a fixed two frames in this stub, whereas Unity's timing
            // depends on how long the level takes to load. The first RunOperations call brings
            // progress to 0.45, and the second decrements the count to zero, runs the builder and
            // marks the operation done.
            op.m_FramesLeft = 2;
            // When no scene has the name, scene is null and Build returns without doing anything,
            // so the operation still completes. Unity instead logs an error for a level that is
            // not in the build settings.
            op.m_Complete = delegate { Build(scene); };
            s_Operations.Add(op);
            return op;
        }

        static void RunOperations()
        {
            foreach (AsyncOperation op in s_Operations.ToArray())
            {
                op.m_FramesLeft--;
                op.m_Progress = Mathf.Min(0.9f, op.m_Progress + 0.45f);
                if (op.m_FramesLeft > 0) continue;
                s_Operations.Remove(op);
                if (op.m_Complete != null) op.m_Complete();
                op.m_IsDone = true;
            }
        }

        // --- frame ------------------------------------------------------------------------------

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || mb.m_Started || !mb.m_IsOn) continue;
                mb.m_Started = true;
                CallMessage(mb, "Start");
            }
        }

        static void RunUpdate(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_IsOn || !mb.m_Started) continue;
                CallMessage(mb, message);
            }
        }

        internal static void RunFrame()
        {
            s_InFrame = true;
            try
            {
                Time.BeginFrame();
                RunStarts();
                while (Time.NextFixedStep()) RunUpdate("FixedUpdate");
                Time.EndFixed();
                RunStarts();
                RunUpdate("Update");
                RunCoroutines();
                RunUpdate("LateUpdate");
                RunOperations();
                RunDestroys();
                Compact();
            }
            finally
            {
                s_InFrame = false;
            }
            if (s_PendingLevel != null)
            {
                SceneEntry scene = s_PendingLevel;
                s_PendingLevel = null;
                LoadNow(scene);
            }
        }

        static void Compact()
        {
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken) CallMessage(mb, "OnApplicationQuit");
            }
        }
    }
}
