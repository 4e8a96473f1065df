// Stand-in for UnityEngine.Object (engine not available here): names, ids, "destroyed equals null", Destroy at the end of the frame, Instantiate as a deep copy of the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal int m_id = ++s_nextId;
        internal string m_name = "";
        internal bool m_destroyed;

        public Object() { }

        // A component's name is its GameObject's.
        public string name
        {
            // Reading or setting name works here even on a destroyed object, whereas Unity throws
            // when a destroyed object is accessed this way.
            get
            {
                if (this is Component c && (object)c.m_gameObject != null) return c.m_gameObject.m_name;
                return m_name;
            }
            set
            {
                if (this is Component c && (object)c.m_gameObject != null) c.m_gameObject.m_name = value;
                else m_name = value;
            }
        }

        public override string ToString() { return m_destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        public override int GetHashCode() { return m_id; }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return Compare(this, other as Object);
        }

        static bool Compare(Object a, Object b)
        {
            bool an = (object)a == null, bn = (object)b == null;
            if (an && bn) return true;
            if (bn) return a.m_destroyed;
            if (an) return b.m_destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) { return Compare(a, b); }
        public static bool operator !=(Object a, Object b) { return !Compare(a, b); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.m_destroyed; }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.m_destroyed) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if ((object)obj == null || obj.m_destroyed) return;
            EngineLoop.DestroyNow(obj);
        }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        static Object Clone(Object original, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if ((object)original == null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.m_gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if ((object)srcRoot == null)
            {
                // An asset (Material, Texture...): a shallow copy whose arrays/lists/serializable data are its own.
                Object copy = original.RawClone();
                copy.m_name = original.m_name + "(Clone)";
                map[original] = copy;
                Cloner.CopyFields(copy, map);
                return copy;
            }

            var srcObjects = new List<GameObject>();
            Collect(srcRoot, srcObjects);
            var newObjects = new List<GameObject>(srcObjects.Count);
            foreach (GameObject g in srcObjects)
            {
                GameObject n = GameObject.Shell(g.m_name, g.m_activeSelf);
                map[g] = n;
                newObjects.Add(n);
            }
            var newComps = new List<Component>();
            for (int i = 0; i < srcObjects.Count; i++)
            {
                GameObject g = srcObjects[i], n = newObjects[i];
                foreach (Component c in g.m_components)
                {
                    if (c.m_destroyed) continue;
                    var k = (Component)c.RawClone();
                    k.m_gameObject = n;
                    k.m_awoken = k.m_onEnabled = k.m_started = false;
                    map[c] = k;
                    n.m_components.Add(k);
                    if (c is Transform) n.m_transform = (Transform)k;
                    newComps.Add(k);
                }
            }
            // Hierarchy links inside the copy.
            for (int i = 0; i < srcObjects.Count; i++)
            {
                Transform st = srcObjects[i].m_transform, nt = newObjects[i].m_transform;
                nt.m_parent = i == 0 ? null : (Transform)map[st.m_parent];
                nt.m_children = new List<Transform>(st.m_children.Count);
                foreach (Transform ch in st.m_children)
                    if (map.TryGetValue(ch, out object mc)) nt.m_children.Add((Transform)mc);
            }
            foreach (Component k in newComps) Cloner.CopyFields(k, map);

            GameObject root = newObjects[0];
            root.m_name = srcRoot.m_name + "(Clone)";
            foreach (GameObject n in newObjects) EngineLoop.Register(n);
            foreach (Component k in newComps) EngineLoop.Register(k);

            // No pose given: the copy keeps the original's world pose (and scale).
            Transform rt = root.m_transform, st0 = srcRoot.m_transform;
            if (!hasPose)
            {
                pos = st0.position;
                rot = st0.rotation;
                rt.m_localScale = st0.lossyScale;
            }
            rt.position = pos;
            rt.rotation = rot;

            EngineLoop.RefreshTree(root);
            return (object)map[original] as Object;
        }

        static void Collect(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform ch in g.m_transform.m_children)
                if (!ch.m_destroyed) Collect(ch.m_gameObject, list);
        }

        internal Object RawClone()
        {
            // MemberwiseClone copies every field, including private and [NonSerialized] ones, and
            // runs no constructor or field initializer; Unity's Instantiate builds a new instance
            // and copies only its serialized fields.
            var o = (Object)MemberwiseClone();
            o.m_id = ++s_nextId;
            o.m_destroyed = false;
            return o;
        }
    }

    // The field-by-field part of Instantiate: references into the copied hierarchy point at the copies;
    // arrays, List<T> and [Serializable] data classes are copied so clones share none of them.
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_plans = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_needs = new Dictionary<Type, bool>();
        static readonly Func<object, object> s_memberwise = (Func<object, object>)Delegate.CreateDelegate(
            typeof(Func<object, object>), typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic));
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void CopyFields(object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Plan(target.GetType()))
            {
                object v = f.GetValue(target);
                object c = CopyValue(v, map);
                if (!ReferenceEquals(v, c) || f.FieldType.IsValueType) f.SetValue(target, c);
            }
        }

        // Fields (whole class chain, below the engine's own base classes) that may hold something to remap or copy.
        static FieldInfo[] Plan(Type t)
        {
            if (s_plans.TryGetValue(t, out FieldInfo[] plan)) return plan;
            var list = new List<FieldInfo>();
            for (Type k = t; k != null && k != typeof(object) && k != typeof(Object) && k != typeof(Component)
                 && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(Transform); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(Fields))
                    if (Needs(f.FieldType)) list.Add(f);
            plan = list.ToArray();
            s_plans[t] = plan;
            return plan;
        }

        static bool Needs(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsPointer || t == typeof(decimal)) return false;
            if (!t.IsValueType) return true;
            if (s_needs.TryGetValue(t, out bool n)) return n;
            s_needs[t] = false; // guards recursion
            n = false;
            if (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(Nullable<>))
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (Needs(f.FieldType)) { n = true; break; }
            s_needs[t] = n;
            return n;
        }

        static bool IsUserSerializable(Type t)
        {
            if ((t.Attributes & TypeAttributes.Serializable) == 0) return false;
            string ns = t.Namespace ?? "";
            return !(ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal) || ns.StartsWith("Microsoft", StringComparison.Ordinal));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out object m) ? m : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is MemberInfo) return v;
            if (t.IsValueType)
            {
                if (!Needs(t)) return v;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (Needs(f.FieldType)) f.SetValue(v, CopyValue(f.GetValue(v), map)); // v is a boxed copy
                return v;
            }
            if (map.TryGetValue(v, out object done)) return done;
            // Delegate fields are carried into the clone and rebound here, whereas Unity's
            // Instantiate does not copy delegates, since it copies only serialized fields.
            if (v is Delegate d) return Rebind(d, map);
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                map[v] = copy;
                Type et = t.GetElementType();
                if (a.Rank == 1 && (Needs(et) || et == typeof(object)))
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t == typeof(ArrayList))
            {
                var src = (IList)v;
                var dst = (IList)Activator.CreateInstance(t);
                map[v] = dst;
                foreach (object x in src) dst.Add(CopyValue(x, map));
                return dst;
            }
            if (IsUserSerializable(t))
            {
                object copy = s_memberwise(v);
                map[v] = copy;
                CopyFields(copy, map);
                return copy;
            }
            // Dictionaries, HashSets and any other class that is not an array, List, ArrayList or
            // user [Serializable] type come back unchanged, so the original and the clone share
            // one instance; Unity's Instantiate does not share such unserialized fields.
            return v;
        }

        // Listeners whose target is an Object inside the copied hierarchy are bound to its copy.
        static object Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            bool changed = false;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate p = part;
                if (part.Target is Object o && map.TryGetValue(o, out object nt))
                {
                    p = Delegate.CreateDelegate(part.GetType(), nt, part.Method);
                    changed = true;
                }
                result = Delegate.Combine(result, p);
            }
            return changed ? result : d;
        }
    }
}
