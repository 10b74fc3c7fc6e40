// Stand-in for UnityEngine.GameObject and Component: the scene graph's nodes, their components and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] internal bool m_DontDestroyOnLoad;
        [NonSerialized] internal int m_Layer;
        [NonSerialized] internal string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_IsAsset = Engine.s_BuildingAsset > 0;
            m_Transform = new Transform();
            Attach(m_Transform);
            Engine.Register(this);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        /// <summary>
        /// This stub has only a setter and takes any string as the tag, with null becoming
        /// "Untagged". Unity also lets the tag be read, and it rejects a tag that is not defined in
        /// the tag manager.
        /// </summary>
        public string tag { set { m_Tag = value ?? "Untagged"; } }
        /// <summary>
        /// This is a plain string comparison, so an undefined tag here simply gives false. Unity
        /// reports an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        /// <summary>Unity 3.5 flag: reads activeInHierarchy, writes SetActive.</summary>
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.SyncTree(this);
        }

        /// <summary>Sets the own active flag of this object and of every descendant.</summary>
        public void SetActiveRecursively(bool state)
        {
            SetFlagRecursively(m_Transform, state);
            Engine.SyncTree(this);
        }

        static void SetFlagRecursively(Transform t, bool state)
        {
            t.m_GameObject.m_ActiveSelf = state;
            foreach (Transform child in t.m_Children) SetFlagRecursively(child, state);
        }

        public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
        public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
        public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }

        // --- components -------------------------------------------------------------------------

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component by its class name (any loaded assembly, any namespace).</summary>
        public Component AddComponent(string className)
        {
            Type t = Engine.FindComponentType(className);
            if (t == null)
            {
                Debug.LogError("AddComponent: script '" + className + "' not found");
                return null;
            }
            return AddComponent(t);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c.GetType().Name == type) return c;
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<Component> list = new List<Component>();
            Collect(typeof(T), list, false, false);
            return ToArray<T>(list);
        }

        /// <summary>First component of the type on this object or a descendant, active objects only.</summary>
        public Component GetComponentInChildren(Type type)
        {
            return FindInChildren(m_Transform, type);
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return (T)GetComponentInChildren(typeof(T));
        }

        static Component FindInChildren(Transform t, Type type)
        {
            if (!t.m_GameObject.activeInHierarchy) return null;
            Component c = t.m_GameObject.GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in t.m_Children)
            {
                c = FindInChildren(child, type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<Component> list = new List<Component>();
            Collect(typeof(T), list, true, includeInactive);
            return ToArray<T>(list);
        }

        internal void Collect(Type type, List<Component> list, bool recurse, bool includeInactive)
        {
            if (!includeInactive && recurse && !activeInHierarchy) return;
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            if (!recurse) return;
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.Collect(type, list, true, includeInactive);
            }
        }

        static T[] ToArray<T>(List<Component> list)
        {
            Array arr = Array.CreateInstance(typeof(T), list.Count);
            for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
            return (T[])arr;
        }

        // --- messages ---------------------------------------------------------------------------

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Calls the method on every script of this object (active objects only).</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool taken = Engine.SendMessageTo(this, methodName, value);
            if (!taken && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>Calls the method on every script of this object and its ancestors.</summary>
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            List<GameObject> targets = new List<GameObject>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent) targets.Add(t.m_GameObject);
            bool taken = false;
            foreach (GameObject go in targets)
            {
                if (Engine.SendMessageTo(go, methodName, value)) taken = true;
            }
            if (!taken && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
            }
        }

        // --- finding ----------------------------------------------------------------------------

        /// <summary>An active live object by name, or by path "a/b/c" ("/a/b" starts at a root).</summary>
        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                // A tag that is not defined gives null in this stub, unlike Unity, which throws a
                // UnityException. Here the result is the first matching active object in creation
                // order.
                if (go.m_Tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }

        public bool CompareTag(string tag) { return m_GameObject != null && m_GameObject.CompareTag(tag); }

        public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponents<T>() where T : Component { return m_GameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, value, options); }
    }
}
