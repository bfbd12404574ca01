// Stand-in for the Unity engine (UnityEngine.Object: names, null rules, Destroy, Instantiate as a deep copy): plain, no drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] readonly int id = ++nextId;
        [NonSerialized] internal bool destroyed, dying;
        [NonSerialized] string _name = "";

        public virtual string name { get => _name; set => _name = value; }
        public int GetInstanceID() => id;
        public override int GetHashCode() => id;
        public override bool Equals(object o) => o is Object x ? this == x : o == null && !this;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // A destroyed object compares equal to null and is false, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f) => PlayerLoop.QueueDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => PlayerLoop.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its whole root hierarchy as kept here, while Unity only warns
            // that DontDestroyOnLoad works for root GameObjects and leaves the child in the scene.
            if (go) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            // Only scene GameObjects and their components are searched, so assets such as a
            // Texture2D or AudioClip are never found, while Unity searches every loaded object of
            // the type.
            foreach (GameObject go in PlayerLoop.ActiveObjects())
            {
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, position, rotation);

        static T Clone<T>(T original, Vector3? pos, Quaternion? rot) where T : Object
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Unity's Instantiate also copies other objects, such as a ScriptableObject or a
            // texture, but here anything that is not a GameObject or component throws.
            if (src == null) throw new ArgumentException("Only GameObjects and components can be instantiated here.");
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            PlayerLoop.hold++;
            try
            {
                copy = CopyTree(src, map);
                copy.name = src.name + "(Clone)";
                copy.transform.position = pos ?? src.transform.position;
                copy.transform.rotation = rot ?? src.transform.rotation;
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            }
            finally { PlayerLoop.hold--; }
            PlayerLoop.Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            Transform st = src.transform;
            var go = new GameObject(src.name, st is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = src.tag; go.layer = src.layer; go.selfActive = src.selfActive;
            map[src] = go;
            Transform t = go.transform;
            map[st] = t;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            if (st is RectTransform sr) CopyFields(sr, t, map, 0);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in st.children) CopyTree(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static readonly Type[] core = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
        static readonly object Skip = new object();

        // Serialized fields: in the game's scripts the public and [SerializeField] ones; in the stand-ins every
        // field not marked [NonSerialized]. Never statics or delegates.
        static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (Type c = type; c != null && c != typeof(object) && Array.IndexOf(core, c) < 0; c = c.BaseType)
                foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool stub = c.Assembly == typeof(Object).Assembly;
                    if (stub || (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly) list.Add(f);
                }
            return fieldCache[type] = list;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object v = CopyValue(f.GetValue(from), map, depth);
                if (v != Skip) f.SetValue(to, v);
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            // Every struct value is kept as it is, even one whose type lacks [Serializable], which
            // Unity's clone does not copy. Object references inside a struct are not mapped onto
            // the clone as Unity maps them.
            if (t.IsValueType || v is string) return v;
            if (v is Delegate || depth > 10) return Skip;
            if (t.IsArray)
            {
                var a = (Array)v;
                if (typeof(Delegate).IsAssignableFrom(t.GetElementType())) return Skip;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, depth + 1); if (e != Skip) n.SetValue(e, i); }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0])) return Skip;
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object c = CopyValue(e, map, depth + 1); n.Add(c == Skip ? null : c); }
                return n;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract)
            {
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return Skip;
        }
    }
}
