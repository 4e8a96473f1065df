// Stand-in for the Unity player loop (engine not available here): object registry, life-cycle calls by reflection, the frame Step, scene begin, deferred Destroy; the host's hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Component> s_scripts = new List<Component>(); // components declaring a life-cycle method
        static readonly List<KeyValuePair<Object, double>> s_pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Type, Hooks> s_hooks = new Dictionary<Type, Hooks>();
        static bool s_dirty;

        // While true, new objects and AddComponent do not get Awake/OnEnable until BeginScene().
        public static bool Loading;
        // Set by Application.Quit(); the host's loop ends.
        public static bool QuitRequested;

        // The live GameObjects (roots and children) in creation order.
        public static List<GameObject> AllObjects
        {
            get
            {
                var l = new List<GameObject>(s_objects.Count);
                foreach (GameObject g in s_objects) if (!g.m_destroyed) l.Add(g);
                return l;
            }
        }

        public static List<GameObject> Roots
        {
            get
            {
                var l = new List<GameObject>();
                foreach (GameObject g in s_objects) if (!g.m_destroyed && (object)g.m_transform.m_parent == null) l.Add(g);
                return l;
            }
        }

        // Drops every object (no callbacks), clears time, input and recorded state.
        public static void Reset()
        {
            // A Unity scene unload calls OnDisable and OnDestroy; this drops the objects without
            // either.
            foreach (GameObject g in s_objects)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components) c.m_destroyed = true;
            }
            s_objects.Clear();
            s_scripts.Clear();
            s_pendingDestroy.Clear();
            Coroutines.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            Debug.Reset();
            Loading = false;
            QuitRequested = false;
        }

        // Scene load: Awake on every active object's scripts (creation order), then OnEnable; Start comes with the first Step.
        public static void BeginScene()
        {
            Loading = false;
            Time.MarkLevelLoad();
            // Here every Awake runs before any OnEnable, whereas Unity calls each script's
            // OnEnable right after its own Awake.
            foreach (Component c in s_scripts.ToArray())
            {
                if (c.m_destroyed || c.m_awoken || !c.m_gameObject.activeInHierarchy) continue;
                c.m_awoken = true;
                Call(c, c.hooks.Awake);
            }
            foreach (Component c in s_scripts.ToArray()) Refresh(c);
        }

        // One frame of dt seconds (unscaled).
        public static void Step(float dt)
        {
            if (Loading) BeginScene();
            ProcessDestroys();   // destroyed between frames (by the host's input): gone before this frame starts anything
            Time.BeginFrame(dt);
            foreach (Component c in s_scripts.ToArray())
                if (Runnable(c) && !c.m_started) { c.m_started = true; Call(c, c.hooks.Start); }
            while (Time.NextFixedStep())
            {
                try { Phase(h => h.FixedUpdate); }
                finally { Time.EndFixedStep(); }
            }
            Phase(h => h.Update);
            Coroutines.RunFrame();
            Phase(h => h.LateUpdate);
            try { GUI.BeginFrame(); } catch (Exception ex) { Debug.LogException(ex); }
            Phase(h => h.OnGUI);
            Coroutines.RunEndOfFrame();
            ProcessDestroys();
            Input.EndFrame();
            Compact();
        }

        static bool Runnable(Component c) { return !c.m_destroyed && c.m_onEnabled && !Loading; }

        static void Phase(Func<Hooks, MethodInfo> pick)
        {
            foreach (Component c in s_scripts.ToArray())
            {
                MethodInfo m = pick(c.hooks);
                if (m == null || !Runnable(c)) continue;
                if (!c.m_started)
                {
                    c.m_started = true;
                    Call(c, c.hooks.Start);
                    if (!Runnable(c)) continue;
                }
                Call(c, m);
            }
        }

        // ---- registry ----
        internal static void Register(GameObject g) { s_objects.Add(g); }
        internal static void Register(Component c) { if (c.hooks.Any) s_scripts.Add(c); }

        // ---- life cycle ----
        internal sealed class Hooks
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnGUI, OnDisable, OnDestroy;
            public bool Any;
        }

        internal static Hooks HooksFor(Type t)
        {
            if (s_hooks.TryGetValue(t, out Hooks h)) return h;
            h = new Hooks
            {
                Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"),
                Update = Find(t, "Update"), LateUpdate = Find(t, "LateUpdate"), FixedUpdate = Find(t, "FixedUpdate"),
                OnGUI = Find(t, "OnGUI"), OnDisable = Find(t, "OnDisable"), OnDestroy = Find(t, "OnDestroy"),
            };
            h.Any = h.Awake != null || h.OnEnable != null || h.Start != null || h.Update != null || h.LateUpdate != null
                || h.FixedUpdate != null || h.OnGUI != null || h.OnDisable != null || h.OnDestroy != null;
            s_hooks[t] = h;
            return h;
        }

        static MethodInfo Find(Type t, string name)
        {
            const BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, bf, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        // Calls one life-cycle method; an exception is logged and the frame goes on.
        static void Call(Component c, MethodInfo m)
        {
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception ex) { Debug.LogException(ex, c); }
        }

        // Brings one component's Awake/OnEnable/OnDisable up to date with its object's state.
        internal static void Refresh(Component c)
        {
            if (Loading || c.m_destroyed || (object)c.m_gameObject == null) return;
            bool active = c.m_gameObject.activeInHierarchy;
            if (active && !c.m_awoken)
            {
                c.m_awoken = true;
                Call(c, c.hooks.Awake);
                if (c.m_destroyed) return;
                active = c.m_gameObject.activeInHierarchy;
            }
            bool want = active && (!(c is Behaviour b) || b.m_enabled);
            if (want && !c.m_onEnabled) { c.m_onEnabled = true; Call(c, c.hooks.OnEnable); }
            else if (!want && c.m_onEnabled) { c.m_onEnabled = false; Call(c, c.hooks.OnDisable); }
            if (!active && c is MonoBehaviour mb) Coroutines.StopAll(mb);
        }

        internal static void RefreshTree(GameObject g)
        {
            if (Loading || g.m_destroyed) return;
            foreach (Component c in g.m_components.ToArray()) Refresh(c);
            foreach (Transform ch in g.m_transform.m_children.ToArray())
                if (!ch.m_destroyed) RefreshTree(ch.m_gameObject);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object o, float t)
        {
            s_pendingDestroy.Add(new KeyValuePair<Object, double>(o, Time.s_time + Math.Max(0f, t)));
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 16 && s_pendingDestroy.Count > 0; guard++)
            {
                var due = new List<Object>();
                s_pendingDestroy.RemoveAll(p => { if (p.Value <= Time.s_time + 1e-9) { due.Add(p.Key); return true; } return false; });
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            s_dirty = true;
            if (o is GameObject g) { DestroyObject(g); return; }
            if (o is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                }
                if (c.m_onEnabled) { c.m_onEnabled = false; Call(c, c.hooks.OnDisable); }
                if (c.m_awoken) Call(c, c.hooks.OnDestroy);
                c.m_destroyed = true;
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                c.m_gameObject?.m_components.Remove(c);
                return;
            }
            o.m_destroyed = true;
        }

        // The object and all its children: OnDisable, then OnDestroy (for those that woke), then gone.
        static void DestroyObject(GameObject root)
        {
            var all = new List<GameObject>();
            CollectTree(root, all);
            foreach (GameObject g in all)
                foreach (Component c in g.m_components.ToArray())
                    if (c.m_onEnabled && !c.m_destroyed) { c.m_onEnabled = false; Call(c, c.hooks.OnDisable); }
            foreach (GameObject g in all)
                foreach (Component c in g.m_components.ToArray())
                    if (c.m_awoken && !c.m_destroyed) Call(c, c.hooks.OnDestroy);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_components)
                {
                    c.m_destroyed = true;
                    if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
                g.m_destroyed = true;
            }
            Transform p = root.m_transform.m_parent;
            if ((object)p != null) p.m_children.Remove(root.m_transform);
        }

        static void CollectTree(GameObject g, List<GameObject> list)
        {
            if (g.m_destroyed) return;
            list.Add(g);
            foreach (Transform ch in g.m_transform.m_children.ToArray()) CollectTree(ch.m_gameObject, list);
        }

        static void Compact()
        {
            if (!s_dirty) return;
            s_dirty = false;
            s_objects.RemoveAll(g => g.m_destroyed);
            s_scripts.RemoveAll(c => c.m_destroyed);
        }
    }
}
