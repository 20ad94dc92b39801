// Stand-in for the engine's player loop, which the engine hides: the host calls Engine.Step() for
// each frame and sets the input through Engine. Awake runs when a component joins an active
// object, Start before its first Update, then Update, coroutines and LateUpdate each frame, with
// OnGUI once a frame and destruction at the end of it. Also the engine's clock, input, log,
// application, screen and random services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 1f / 30f;
        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<Object> s_ToDestroy = new List<Object>();
        internal static List<KeyValuePair<Object, float>> s_TimedDestroy = new List<KeyValuePair<Object, float>>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        internal static bool s_BuildingPrefab;
        static readonly Dictionary<string, MethodInfo> s_MethodCache = new Dictionary<string, MethodInfo>();

        internal class PendingInvoke { public MonoBehaviour m_Target; public string m_Method; public float m_Time; }

        internal static float s_Time, s_DeltaTime;
        internal static int s_FrameCount;
        internal static bool s_Mouse, s_MousePrev;
        internal static Vector3 s_MousePosition;
        internal static Vector2[] s_Touches = new Vector2[0], s_TouchesPrev = new Vector2[0];
        internal static KeyCode s_KeyDown = KeyCode.None, s_KeyPending = KeyCode.None;
        internal static Vector2? s_GuiClick, s_GuiClickPending;
        /// <summary>The labels that OnGUI drew in the last frame.</summary>
        public static readonly List<string> GuiLabels = new List<string>();
        /// <summary>Errors and exceptions logged since the last Reset.</summary>
        public static int ErrorCount;

        public static string PersistentDataPath
        {
            get { return Application.s_PersistentDataPath; }
            set { Application.s_PersistentDataPath = value; }
        }
        public static void SetScreen(int width, int height, float dpi) { Screen.s_Width = width; Screen.s_Height = height; Screen.s_Dpi = dpi; }
        /// <summary>The device's memory in MB and its processor count, as SystemInfo reports them.</summary>
        public static void SetDevice(int memoryMB, int processors) { SystemInfo.s_SystemMemorySize = memoryMB; SystemInfo.s_ProcessorCount = processors; }
        public static void SetMouse(Vector3 position, bool pressed) { s_MousePosition = position; s_Mouse = pressed; }
        /// <summary>The fingers on the screen, in finger order, until set again; none lifts them all.</summary>
        public static void SetTouches(params Vector2[] positions) { s_Touches = (Vector2[])positions.Clone(); }
        public static void PressKey(KeyCode key) { s_KeyPending = key; }
        /// <summary>A click of the GUI at a point with its origin at the top left, for the next frame.</summary>
        public static void ClickGUI(Vector2 point) { s_GuiClickPending = point; }

        /// <summary>Destroys every object and starts the clock again, so a new scene can be built.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            s_Objects.Clear(); s_ToDestroy.Clear(); s_TimedDestroy.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
            s_Time = 0; s_DeltaTime = 0; s_FrameCount = 0; s_Mouse = s_MousePrev = false; ErrorCount = 0;
            s_Touches = s_TouchesPrev = new Vector2[0];
            s_KeyDown = s_KeyPending = KeyCode.None; s_GuiClick = s_GuiClickPending = null;
            Random.InitState(1);
            SetDevice(SystemInfo.NormalMemory, SystemInfo.NormalProcessors);
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            // Every frame lasts exactly 1/30 s of game time however long the host takes, where
            // Unity's deltaTime is the measured frame time.
            s_DeltaTime = FrameStep;
            s_Time += FrameStep;
            s_FrameCount++;
            s_KeyDown = s_KeyPending; s_KeyPending = KeyCode.None;
            s_GuiClick = s_GuiClickPending; s_GuiClickPending = null;

            RunStarts();
            foreach (PendingInvoke inv in s_Invokes.Where(i => i.m_Time <= s_Time).ToList())
            {
                if (!s_Invokes.Remove(inv) || inv.m_Target == null) continue;
                CallByName(inv.m_Target, inv.m_Method);
            }
            ForEachBehaviour("Update");
            RunStarts();
            foreach (Coroutine c in s_Coroutines.ToList()) if (!c.m_Done && c.m_Owner != null && c.m_Owner.gameObject.activeInHierarchy && c.Ready()) c.Advance();
            s_Coroutines.RemoveAll(c => c.m_Done || c.m_Owner == null);
            ForEachBehaviour("LateUpdate");
            GuiLabels.Clear();
            ForEachBehaviour("OnGUI");
            s_MousePrev = s_Mouse;
            s_TouchesPrev = s_Touches;
            foreach (KeyValuePair<Object, float> d in s_TimedDestroy.Where(d => d.Value <= s_Time).ToList()) { s_TimedDestroy.Remove(d); Object.Destroy(d.Key); }
            while (s_ToDestroy.Count > 0)
            {
                Object o = s_ToDestroy[0];
                s_ToDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (mb.m_Started || !mb.m_Awoken || !mb.m_Enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.m_Started = true;
                    any = true;
                    CallByName(mb, "Start");
                }
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return s_Objects.ToArray().SelectMany(g => g.m_Components.ToArray()).OfType<MonoBehaviour>();
        }

        static void ForEachBehaviour(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.m_Started && mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) CallByName(mb, method);
        }

        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            string key = type.FullName + ":" + name + ":" + paramCount;
            MethodInfo found;
            if (s_MethodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (paramCount < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == paramCount || (paramCount == 1 && m.GetParameters().Length == 0)));
                if (found != null) break;
            }
            s_MethodCache[key] = found;
            return found;
        }

        internal static void CallByName(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m != null) Call(mb, m, null);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallByName(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_Destroyed) CallByName(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) if (go.activeInHierarchy) Awaken(c);
            foreach (Transform child in go.transform.m_Children.ToArray()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.m_ActiveSelf) return;
            foreach (Transform child in go.transform.m_Children.ToArray()) Deactivate(child.gameObject);
            foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>().ToArray())
                if (mb.m_Awoken && mb.m_Enabled) CallByName(mb, "OnDisable");
            foreach (Coroutine c in s_Coroutines) if (c.m_Owner != null && c.m_Owner.gameObject == go) c.m_Done = true;
        }

        internal static void JoinScene(GameObject go)
        {
            go.m_InScene = true;
            s_Objects.Add(go);
            foreach (Transform child in go.transform.m_Children) JoinScene(child.gameObject);
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.m_Destroyed) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c, active);
                go.m_Destroyed = true;
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                s_Objects.Remove(go);
                return;
            }
            Component comp = o as Component;
            if (comp != null) { DestroyComponent(comp, comp.gameObject.activeInHierarchy); comp.gameObject.m_Components.Remove(comp); return; }
            o.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.m_Awoken)
            {
                if (active && mb.m_Enabled) CallByName(mb, "OnDisable");
                CallByName(mb, "OnDestroy");
            }
            s_Invokes.RemoveAll(i => ReferenceEquals(i.m_Target, c));
            foreach (Coroutine co in s_Coroutines) if (ReferenceEquals(co.m_Owner, c)) co.m_Done = true;
            c.m_Destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_Coroutines.Add(c);
            c.Advance();
            return c;
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        object m_Wait;
        float m_WaitUntil;

        internal bool Ready()
        {
            if (m_Wait is WaitForSeconds) return Time.time >= m_WaitUntil;
            if (m_Wait is WWW) return ((WWW)m_Wait).isDone;
            if (m_Wait is Coroutine) return ((Coroutine)m_Wait).m_Done;
            // Any other yielded value, a nested IEnumerator included, resumes the routine at the
            // next frame without running it, where Unity runs a yielded IEnumerator as a nested
            // coroutine and waits for it to end.
            return true;
        }

        internal void Advance()
        {
            bool more;
            try { more = m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || m_Done) { m_Done = true; return; }
            m_Wait = m_Routine.Current;
            if (m_Wait is WaitForSeconds) m_WaitUntil = Time.time + ((WaitForSeconds)m_Wait).m_Seconds;
        }
    }

    public static class Time
    {
        public static float time { get { return Engine.s_Time; } }
        public static float deltaTime { get { return Engine.s_DeltaTime; } }
        /// <summary>
        /// Tied to the frame clock: it grows by 1/30 s per Step, not by wall time as Unity's does.
        /// </summary>
        public static float realtimeSinceStartup { get { return Engine.s_Time; } }
        public static int frameCount { get { return Engine.s_FrameCount; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.s_MousePosition; } }
        /// <summary>
        /// Only button 0 is tracked; buttons 1 and 2 always give false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && Engine.s_Mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.s_Mouse && !Engine.s_MousePrev; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !Engine.s_Mouse && Engine.s_MousePrev; }
        public static int touchCount { get { return Engine.s_Touches.Length; } }
        /// <summary>A finger's position and its move since the last frame.</summary>
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
            Vector2 position = Engine.s_Touches[index];
            // The move pairs touches by array index. When the host drops an earlier finger from
            // the list, the next finger's move is measured from the dropped finger's old position,
            // where Unity follows each finger by its fingerId.
            return new Touch { position = position, deltaPosition = index < Engine.s_TouchesPrev.Length ? position - Engine.s_TouchesPrev[index] : Vector2.zero };
        }
        /// <summary>
        /// Only one key counts per frame: of several PressKey calls before a Step, only the last is
        /// seen, where Unity reports each key pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && Engine.s_KeyDown == key; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Engine.ErrorCount++; Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Engine.ErrorCount++; Console.WriteLine("Exception: " + e); }
    }

    public static class Application
    {
        internal static string s_PersistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? System.IO.Path.Combine(AppContext.BaseDirectory, "data");
        public static string persistentDataPath { get { return s_PersistentDataPath; } }
    }

    public static class Screen
    {
        internal static int s_Width = 1280, s_Height = 720;
        internal static float s_Dpi = 96f;
        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static float dpi { get { return s_Dpi; } }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, and Reset seeds it again, so every run draws the same numbers, where
        /// Unity starts from a different seed each run.
        /// </summary>
        static System.Random s_Random = new System.Random(1);
        public static void InitState(int seed) { s_Random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, where Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
    }
}
