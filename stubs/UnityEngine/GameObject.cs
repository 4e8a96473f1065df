// Stand-in for UnityEngine.GameObject (engine not available here): components, activation, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The public constructors register the object and its Transform with EngineLoop, and Attach
    /// puts the Transform at the front of m_components, so in-order lookups see it first. Destroyed
    /// components stay in the list with m_destroyed set, and every lookup and SendMessage skips
    /// them. Adding a RectTransform swaps in a new one that takes over the old pose, parent slot
    /// and child list, and marks the old one destroyed. Find walks EngineLoop.s_objects and matches
    /// a path from its last part up through parents; a leading slash also needs the match to have
    /// no parent. SendMessage finds receivers by reflection on each component's own type chain,
    /// stopping before Component.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            m_name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            EngineLoop.Register(this);
            Attach(rect ? new RectTransform() : new Transform());
            if (components != null)
                foreach (Type t in components)
                    if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        struct ShellTag { }
        GameObject(ShellTag tag) { }

        // An empty object (no Transform, not registered) for Instantiate to fill.
        internal static GameObject Shell(string name, bool activeSelf)
        {
            return new GameObject(default(ShellTag)) { m_name = name, m_activeSelf = activeSelf };
        }

        void Attach(Transform t)
        {
            t.m_gameObject = this;
            m_transform = t;
            m_components.Insert(0, t);
            EngineLoop.Register(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; (object)t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            EngineLoop.RefreshTree(this);
        }

        // ---- components ----
        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
            {
                if (c.m_destroyed) continue;
                for (Type k = c.GetType(); k != null && k != typeof(Object); k = k.BaseType)
                    if (k.Name == type || k.FullName == type) return c;
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(this, list, includeInactive, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(this, list, includeInactive, false);
            return list.ToArray();
        }

        static bool CollectInChildren<T>(GameObject g, List<T> list, bool includeInactive, bool first)
        {
            if (!includeInactive && !g.activeInHierarchy) return false;
            foreach (Component c in g.m_components)
                if (!c.m_destroyed && c is T t) { list.Add(t); if (first) return true; }
            foreach (Transform ch in g.m_transform.m_children.ToArray())
                if (!ch.m_destroyed && CollectInChildren(ch.m_gameObject, list, includeInactive, first)) return true;
            return false;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform)) return MakeRectTransform();
            if (typeof(Transform).IsAssignableFrom(componentType)) return m_transform;
            var c = (Component)Activator.CreateInstance(componentType);
            c.m_gameObject = this;
            m_components.Add(c);
            EngineLoop.Register(c);
            EngineLoop.Refresh(c);
            return c;
        }

        // AddComponent<RectTransform>() replaces the plain Transform, keeping pose, parent and children.
        RectTransform MakeRectTransform()
        {
            if (m_transform is RectTransform r) return r;
            Transform old = m_transform;
            var rt = new RectTransform();
            rt.m_gameObject = this;
            rt.m_localPosition = old.m_localPosition;
            rt.m_localRotation = old.m_localRotation;
            rt.m_localScale = old.m_localScale;
            rt.m_parent = old.m_parent;
            rt.m_children = old.m_children;
            foreach (Transform ch in rt.m_children) ch.m_parent = rt;
            if ((object)old.m_parent != null)
            {
                int i = old.m_parent.m_children.IndexOf(old);
                if (i >= 0) old.m_parent.m_children[i] = rt;
            }
            m_components[m_components.IndexOf(old)] = rt;
            m_transform = rt;
            old.m_destroyed = true;
            EngineLoop.Register(rt);
            return rt;
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c.m_destroyed) continue;
                MethodInfo m = FindMessage(c.GetType(), methodName, value);
                if (m == null) continue;
                found = true;
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
                try { m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null); }
                catch (Exception ex) { Debug.LogException(ex, c); }
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        static MethodInfo FindMessage(Type t, string name, object value)
        {
            const BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(bf))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) return m;
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                }
            return null;
        }

        // ---- Find: an active object by name, or by a "a/b/c" path ("/a/b" from a root) ----
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name[0] == '/';
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in EngineLoop.s_objects)
            {
                if (g.m_destroyed || !g.activeInHierarchy) continue;
                Transform t = g.m_transform;
                bool ok = true;
                for (int i = parts.Length - 1; i >= 0 && ok; i--)
                {
                    if ((object)t == null || t.m_gameObject.m_name != parts[i]) ok = false;
                    else t = t.m_parent;
                }
                if (ok && (!rooted || (object)t == null)) return g;
            }
            return null;
        }
    }
}
