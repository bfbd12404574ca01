// Stand-in for the Unity engine (UnityEngine.GameObject): plain, no drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, keep;
        /// <summary>
        /// Any string is accepted here, unlike Unity, which rejects a tag not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer { get; set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = Array.Exists(components, c => typeof(RectTransform).IsAssignableFrom(c)) ? new RectTransform() : new Transform();
            Attach(t);
            PlayerLoop.roots.Add(t);
            foreach (Type c in components) if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public SceneManagement.Scene scene => transform.root.gameObject.keep ? SceneManagement.SceneManager.Keep : SceneManagement.SceneManager.GetActiveScene();
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && !destroyed && !dying && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // On a destroyed object this stub ignores the call, where Unity throws
            // MissingReferenceException.
            if (selfActive == value || destroyed) return;
            selfActive = value;
            PlayerLoop.Wake(this);
        }

        internal void Attach(Component c) { c.go = this; components.Add(c); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transform)) return transform;
                var rt = (Transform)Activator.CreateInstance(type, true);
                transform.ReplaceBy(rt);
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            PlayerLoop.Wake(this);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (Component c in components) if (c is T t) l.Add(t);
            return l.ToArray();
        }
        // Self and descendants, depth first; inactive objects are skipped unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(transform, l, includeInactive);
            return l.ToArray();
        }
        static void Collect<T>(Transform t, List<T> l, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.components) if (c is T x) l.Add(x);
            foreach (Transform ch in t.children) Collect(ch, l, includeInactive);
        }
        // Self and parents, active objects only.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components) if (c is T x) return x;
            return default;
        }

        // Calls the method on every script of this object; logs an error if none has it.
        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                found |= PlayerLoop.Call(b, methodName, value == null ? new object[0] : new[] { value });
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in PlayerLoop.ActiveObjects()) if (go.tag == tag) return go;
            return null;
        }
    }
}
