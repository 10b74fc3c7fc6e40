// Stand-in for Unity's animation, audio, physics, particles, navigation, immediate GUI and text assets (plain data, no simulation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public sealed class AnimationCurve
    {
        internal Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { m_Keys = keys != null ? (Keyframe[])keys.Clone() : new Keyframe[0]; }

        public int length { get { return m_Keys.Length; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }

        public int AddKey(Keyframe key)
        {
            List<Keyframe> list = new List<Keyframe>(m_Keys);
            int i = 0;
            while (i < list.Count && list[i].time < key.time) i++;
            if (i < list.Count && list[i].time == key.time) return -1;
            list.Insert(i, key);
            m_Keys = list.ToArray();
            return i;
        }

        /// <summary>Hermite interpolation between the keys; clamped outside the key range.</summary>
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            Keyframe first = m_Keys[0], last = m_Keys[m_Keys.Length - 1];
            if (time <= first.time) return first.value;
            if (time >= last.time) return last.value;
            for (int i = 0; i < m_Keys.Length - 1; i++)
            {
                Keyframe a = m_Keys[i], b = m_Keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt;
                float t2 = t * t, t3 = t2 * t;
                float h00 = 2f * t3 - 3f * t2 + 1f, h10 = t3 - 2f * t2 + t, h01 = -2f * t3 + 3f * t2, h11 = t3 - t2;
                return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }

    public sealed class AnimationClip : Object
    {
        internal float m_Length;
        public WrapMode wrapMode = WrapMode.Default;

        public float length { get { return m_Length; } }

        /// <summary>Records the curve's duration as the clip length (the curve itself is not played).</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            if (curve != null && curve.length > 0) m_Length = Mathf.Max(m_Length, curve[curve.length - 1].time);
        }
    }

    public sealed class AnimationState
    {
        internal float m_StartTime;
        internal bool m_Playing;

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }

        public float time
        {
            // The time is worked out as the time since Play multiplied by the current speed, so
            // changing speed during play rescales all the time already elapsed. It cannot be set.
            // In Unity, time can be set and it advances each frame at the speed in use for that
            // frame.
            get { return m_Playing ? (Time.time - m_StartTime) * speed : 0f; }
        }

        internal bool IsRunning(WrapMode fallback)
        {
            if (!m_Playing) return false;
            WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : (clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : fallback);
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
            if (Mathf.Abs(time) < length) return true;
            m_Playing = false;
            return false;
        }
    }

    /// <summary>Keeps clips and play state in time; nothing moves.</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;
        [NonSerialized] readonly List<AnimationState> m_States = new List<AnimationState>();

        static AnimationState NewState(AnimationClip c, string name)
        {
            AnimationState s = new AnimationState();
            s.clip = c;
            s.name = name;
            return s;
        }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in m_States)
            {
                if (s.name == name) return s;
            }
            return null;
        }

        public AnimationState this[string name] { get { return Find(name); } }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.IsRunning(wrapMode)) return true;
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.IsRunning(wrapMode);
        }

        /// <summary>Plays the default clip; there is none here (nothing sets one).</summary>
        public bool Play() { return false; }

        public bool Play(string animation)
        {
            AnimationState s = Find(animation);
            if (s == null) return false;
            foreach (AnimationState other in m_States)
            {
                if (other != s && other.layer == s.layer) other.m_Playing = false;
            }
            s.m_Playing = true;
            s.m_StartTime = Time.time;
            return true;
        }

        /// <summary>
        /// The new clip starts at once and the others on its layer stop at once, with no blend.
        /// Unity's CrossFade fades the clip in over a fade length that defaults to 0.3 seconds.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }

        public void Stop()
        {
            foreach (AnimationState s in m_States) s.m_Playing = false;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState old = Find(newName);
            if (old != null) m_States.Remove(old);
            m_States.Add(NewState(clip, newName));
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = Find(name);
            return s != null ? s.clip : null;
        }

        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
    }

    public sealed class AudioClip : Object
    {
    }

    /// <summary>Plays nothing; keeps its settings.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;

        public void Play() { }
        public void Stop() { }
    }

    /// <summary>Keeps its settings; no particles are simulated.</summary>
    public sealed class ParticleSystem : Component
    {
        public bool loop = true;

        public void Play() { }
    }

    /// <summary>Keeps its settings; agents do not move.</summary>
    public sealed class NavMeshAgent : Behaviour
    {
        public float radius = 0.5f;
        public float speed = 3.5f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    /// <summary>A ray cast's hit: never filled in, as every cast misses.</summary>
    public struct RaycastHit
    {
        public Collider collider { get { return null; } }
        public Vector3 point { get { return Vector3.zero; } }
    }

    /// <summary>No physics world: every cast misses.</summary>
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
    }

    // --- immediate-mode GUI (OnGUI is never called; these return their inputs) -----------------

    public enum EventType
    {
        KeyDown = 4
    }

    public sealed class Event
    {
        public EventType type;
        public char character;

        /// <summary>The event being handled: null, as OnGUI is never called.</summary>
        public static Event current { get; }
    }

    [Serializable]
    public sealed class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    [Serializable]
    public sealed class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;

        public GUIStyle() { }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        /// <summary>
        /// The result is always false, so a button's click branch never runs, unlike Unity, which
        /// returns true on the frame the button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        public static string TextField(Rect position, string text) { return text; }
        public static string TextField(Rect position, string text, GUIStyle style) { return text; }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return text; }
        public static void SetNextControlName(string name) { }
        public static string GetNameOfFocusedControl() { return ""; }
    }

    // --- assets ---------------------------------------------------------------------------------

    /// <summary>Text or bytes from a resources folder or a bundle.</summary>
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes ?? new byte[0];
        }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public override string ToString() { return text; }
    }
}
