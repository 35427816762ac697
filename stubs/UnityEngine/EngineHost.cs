// Stand-in for the Unity engine: the part of the Unity player that a host program drives, the frame
// loop (Start, Update, coroutines, Invoke, LateUpdate, destroys) and the lifecycle calls of the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal sealed class PendingInvoke
        {
            internal MonoBehaviour m_owner;
            internal string m_method;
            internal float m_at;
            internal float m_rate;
        }

        internal static int s_building;
        internal static string s_activeScene = "";
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> s_invokes = new List<PendingInvoke>();
        internal static readonly List<AsyncOperation> s_operations = new List<AsyncOperation>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static string s_dataFolder;

        public static string DataFolder
        {
            get
            {
                if (s_dataFolder == null)
                {
                    DataFolder = Path.Combine(Path.GetTempPath(), "UnityEngineData");
                }
                return s_dataFolder;
            }
            set
            {
                s_dataFolder = Path.GetFullPath(value);
                Directory.CreateDirectory(Path.Combine(s_dataFolder, "persistent"));
                Directory.CreateDirectory(Path.Combine(s_dataFolder, "cache"));
                PlayerPrefs.ClearCache();
            }
        }

        public static string ResourcesFolder { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
        public static string StreamingAssetsFolder { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Each RunFrame hands Time.Advance this fixed step, so time in the host moves by frames
        /// and not by the wall clock that Unity's player measures.
        /// </summary>
        public static float FrameTime { get; set; } = 1f / 30f;
        public static bool QuitRequested { get; internal set; }
        public static event Action FrameStarted;

        public static void RunFrame()
        {
            if (FrameStarted != null)
            {
                FrameStarted();
            }
            Time.Advance(FrameTime);
            DestroyDue();
            foreach (AsyncOperation op in s_operations.ToArray())
            {
                op.Advance();
            }
            s_operations.RemoveAll(op => op.isDone);
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_on && !mb.m_started && !mb.m_destroyed)
                {
                    mb.m_started = true;
                    Call(mb, "Start", null, false);
                }
            }
            while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.s_inFixedStep = true;
                Time.s_fixedTime += Time.fixedDeltaTime;
                SendToAll("FixedUpdate");
                Time.s_inFixedStep = false;
            }
            SendToAll("Update");
            foreach (PendingInvoke inv in s_invokes.ToArray())
            {
                if (inv.m_owner.m_destroyed)
                {
                    s_invokes.Remove(inv);
                }
                else if (Time.time >= inv.m_at && s_invokes.Contains(inv))
                {
                    if (inv.m_rate > 0)
                    {
                        inv.m_at += inv.m_rate;
                    }
                    else
                    {
                        s_invokes.Remove(inv);
                    }
                    Call(inv.m_owner, inv.m_method, null, false);
                }
            }
            ResumeCoroutines(false);
            SendToAll("LateUpdate");
            ResumeCoroutines(true);
            DestroyDue();
        }

        public static void Reset()
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.m_parent is null)
                {
                    DestroyNow(go);
                }
            }
            s_objects.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_operations.Clear();
            s_destroys.Clear();
            s_activeScene = "";
            SceneManagement.SceneManager.s_loaded.Clear();
            PlayerPrefs.ClearCache();
            Resources.s_cache.Clear();
            AndroidJavaObject.CallLog.Clear();
            Time.Advance(-1);
            QuitRequested = false;
        }

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static GameObject[] LiveObjects()
        {
            return s_objects.FindAll(go => !go.m_destroyed).ToArray();
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects)
            {
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour)
                    {
                        list.Add((MonoBehaviour)c);
                    }
                }
            }
            return list;
        }

        static void SendToAll(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_on && mb.m_started && !mb.m_destroyed)
                {
                    Call(mb, method, null, false);
                }
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.m_done && (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy))
                {
                    c.m_done = true;
                }
                if (c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (c.m_owner == (object)owner)
                {
                    c.m_done = true;
                }
            }
        }

        // The lifecycle: Awake, OnEnable and OnDisable of the scripts of an object (and its children)
        // whose active state or enabled flag changed.
        internal static void Refresh(GameObject go, bool children = true)
        {
            if (go is null || go.m_destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb is null || mb.m_destroyed)
                {
                    continue;
                }
                if (active && !mb.m_awoken)
                {
                    mb.m_awoken = true;
                    Call(mb, "Awake", null, false);
                }
                bool on = mb.m_awoken && mb.m_enabled && !mb.m_destroyed && go.activeInHierarchy;
                if (on && !mb.m_on)
                {
                    mb.m_on = true;
                    Call(mb, "OnEnable", null, false);
                }
                else if (!on && mb.m_on)
                {
                    mb.m_on = false;
                    Call(mb, "OnDisable", null, false);
                }
                if (!go.activeInHierarchy)
                {
                    StopCoroutines(mb);
                }
            }
            if (children)
            {
                foreach (Transform child in go.transform.m_children.ToArray())
                {
                    Refresh(child.gameObject);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            (Type, string, bool) key = (type, name, withArg);
            MethodInfo m;
            if (!s_methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int n = mi.GetParameters().Length;
                        if (mi.Name == name && !mi.IsGenericMethodDefinition && n <= 1 && (m == null || (n == 1) == withArg))
                        {
                            m = mi;
                        }
                    }
                }
                s_methods[key] = m;
            }
            return m;
        }

        // Calls a script's method by name (the messages of the engine, SendMessage and Invoke); an
        // exception is logged as Unity does, and a method returning IEnumerator runs as a coroutine.
        internal static bool Call(Component target, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, withArg);
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try
            {
                IEnumerator routine = m.Invoke(target, args) as IEnumerator;
                if (routine != null && target is MonoBehaviour)
                {
                    ((MonoBehaviour)target).StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!(obj is null))
            {
                s_destroys.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : float.MinValue));
            }
        }

        static void DestroyDue()
        {
            foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    s_destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (!(go is null))
            {
                Transform parent = go.transform.m_parent;
                DestroyTree(go);
                if (!(parent is null))
                {
                    parent.m_children.Remove(go.transform);
                }
            }
            else if (comp is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (!(comp is null))
            {
                DestroyComponent(comp);
                comp.m_gameObject.m_components.Remove(comp);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!(mb is null) && mb.m_on)
                {
                    mb.m_on = false;
                    Call(mb, "OnDisable", null, false);
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.m_components.ToArray())
            {
                DestroyComponent(c);
            }
            go.m_destroyed = true;
            s_objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (!(mb is null))
            {
                if (mb.m_on)
                {
                    mb.m_on = false;
                    Call(mb, "OnDisable", null, false);
                }
                if (mb.m_awoken)
                {
                    Call(mb, "OnDestroy", null, false);
                }
                StopCoroutines(mb);
                s_invokes.RemoveAll(i => i.m_owner == (object)mb);
            }
            c.m_destroyed = true;
        }
    }
}
