// Stand-in for the Unity engine (the player loop): the host steps frames; scripts get their messages in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FixedStep = 0.02f;
        /// <summary>Exceptions thrown by scripts (also logged through Debug.LogException, and the game carries on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static int hold;
        internal static double time, unscaled;
        internal static bool inFrame;
        static double fixedDue;
        static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();

        /// <summary>Runs one frame per fixed step for that many seconds (at least one frame); game time advances by the step times Time.timeScale.</summary>
        public static void Step(float seconds)
        {
            // Each frame here is a fixed 0.02 s of game time, not a measured interval as in Unity,
            // so a span of seconds becomes a count of frames: 0.05 s gives ceil(2.5) = 3 frames.
            // The small bias stops float rounding from turning 0.04 s into 3 frames instead of 2.
            int n = Math.Max(1, (int)Math.Ceiling(seconds / FixedStep - 1e-4));
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            if (inFrame) throw new InvalidOperationException("PlayerLoop.Frame called inside a frame");
            inFrame = true;
            try
            {
                // Frame time does not follow the clock, unlike Unity. With timeScale 1 the fixed
                // loop below runs exactly once a frame, with 2 it runs twice, and with 0 it never
                // runs while Update still gets deltaTime 0.
                double dt = FixedStep * Time.timeScale;
                Time.frameCount++;
                // unscaled feeds Time.realtimeSinceStartup, which grows by the fixed step each
                // frame instead of following the wall clock as in Unity.
                time += dt; unscaled += FixedStep;
                fixedDue += dt;
                MonoBehaviour[] s = starts.ToArray();
                starts.Clear();
                foreach (MonoBehaviour b in s)
                {
                    b.startQueued = false;
                    if (!b.live || b.started) continue;
                    b.started = true;
                    Call(b, "Start");
                }
                while (fixedDue >= FixedStep - 1e-7)
                {
                    fixedDue -= FixedStep;
                    Time.deltaTime = FixedStep;
                    Send("FixedUpdate");
                    Physics.Step(FixedStep);
                    Coroutine.Run(Coroutine.Wait.Fixed);
                }
                Time.deltaTime = (float)dt;
                Send("Update");
                Coroutine.Run(Coroutine.Wait.Frame);
                Send("LateUpdate");
                // OnGUI is sent once per frame with no GUI event behind it, whereas Unity calls it
                // once for each GUI event, layout and repaint at least.
                Send("OnGUI");
                Coroutine.Run(Coroutine.Wait.EndOfFrame);
                FlushDestroys();
                if (SceneManager.pending is int scene) { SceneManager.pending = null; Load(scene); }
            }
            finally { inFrame = false; }
        }

        /// <summary>Destroys every object, DontDestroyOnLoad ones too, without running scripts; time back to 0.</summary>
        public static void Reset()
        {
            foreach (Transform t in roots.ToArray()) MarkDestroyed(t);
            roots.Clear(); starts.Clear(); destroys.Clear(); Errors.Clear();
            Coroutine.running.Clear();
            Physics.contacts.Clear();
            hold = 0;
            time = unscaled = fixedDue = 0;
            Time.frameCount = 0; Time.timeScale = 1f; Time.deltaTime = FixedStep;
            SceneManager.pending = null; SceneManager.active = 0;
        }

        /// <summary>Calls the method, where it exists, on every MonoBehaviour of every active GameObject.</summary>
        public static void SendToAll(string method, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours(false)) if (b.awoken && !b.destroyed) Call(b, method, args);
        }
        public static void SetFocus(bool focus) => SendToAll("OnApplicationFocus", focus);
        public static void SetPause(bool pause) => SendToAll("OnApplicationPause", pause);

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), (MethodInfo, int)> methods = new Dictionary<(Type, string, int), (MethodInfo, int)>();

        // A method of that name declared by the script or a base class below MonoBehaviour, any access:
        // one taking argc arguments, else one taking none, else one taking object[].
        internal static MethodInfo Method(Type type, string name, int argc) => Lookup(type, name, argc).m;

        static (MethodInfo m, int n) Lookup(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var hit)) return hit;
            MethodInfo found = null, none = null, array = null;
            for (Type c = type; c != null && c != typeof(MonoBehaviour) && found == null; c = c.BaseType)
                foreach (MethodInfo m in c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length == argc) { found = m; break; }
                    if (p.Length == 0) none ??= m;
                    else if (p.Length == 1 && p[0].ParameterType == typeof(object[])) array ??= m;
                }
            found ??= none ?? array;
            return methods[(type, name, argc)] = (found, found == null ? 0 : found.GetParameters().Length);
        }

        internal static bool Call(MonoBehaviour b, string name, params object[] args)
        {
            var (m, n) = Lookup(b.GetType(), name, args.Length);
            if (m == null) return false;
            object[] a = n == args.Length ? args : n == 0 ? Array.Empty<object>() : new object[] { args };
            try
            {
                if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, a, null) is IEnumerator e && b && b.go.activeInHierarchy)
                    b.StartCoroutine(e);
            }
            catch (Exception ex) { Report(ex); }
            return true;
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Behaviours(true))
                if (b.live && b.started && Method(b.GetType(), message, 0) != null) Call(b, message);
        }

        // Behaviours of active scene objects in hierarchy order (only those with OnEnable in force if liveOnly).
        internal static List<MonoBehaviour> Behaviours(bool liveOnly)
        {
            var l = new List<MonoBehaviour>();
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b && (!liveOnly || b.live)) l.Add(b);
            return l;
        }

        internal static List<GameObject> ActiveObjects()
        {
            var l = new List<GameObject>();
            void Walk(Transform t)
            {
                GameObject go = t.gameObject;
                if (!go.selfActive || go.destroyed) return;
                l.Add(go);
                foreach (Transform c in t.children) Walk(c);
            }
            foreach (Transform t in roots) Walk(t);
            return l;
        }

        // ---- lifecycle ----
        static bool Active(MonoBehaviour b) => !b.destroyed && b.go != null && !b.dying && b.go.activeInHierarchy;

        // After an activation change under go: Awake for every newly active script, then OnEnable/OnDisable.
        internal static void Wake(GameObject go)
        {
            if (hold == 0) Apply(go.GetComponentsInChildren<MonoBehaviour>(true));
        }

        static void Apply(IList<MonoBehaviour> list)
        {
            foreach (MonoBehaviour b in list)
                if (!b.awoken && Active(b)) { b.awoken = true; Call(b, "Awake"); }
            foreach (MonoBehaviour b in list) Sync(b);
        }

        internal static void Sync(MonoBehaviour b)
        {
            if (hold > 0 || !b.awoken) return;
            bool active = Active(b), on = active && b.m_Enabled;
            if (!active) b.StopAllCoroutines();
            if (on == b.live) return;
            b.live = on;
            if (on && !b.started && !b.startQueued) { b.startQueued = true; starts.Add(b); }
            Call(b, on ? "OnEnable" : "OnDisable");
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float delay)
        {
            if (!obj) return;
            destroys.Add((obj, time + delay));
            if (delay <= 0 && !inFrame && hold == 0) FlushDestroys();
        }

        static void FlushDestroys()
        {
            for (int i = 0; i < destroys.Count;)
                if (destroys[i].at <= time + 1e-7) { Object o = destroys[i].obj; destroys.RemoveAt(i); DestroyNow(o); }
                else i++;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj || obj.dying) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            if (obj is GameObject go)
            {
                GameObject[] tree = go.GetComponentsInChildren<Transform>(true).Select(x => x.gameObject).ToArray();
                foreach (GameObject g in tree) g.dying = true;
                TearDown(go.GetComponentsInChildren<MonoBehaviour>(true));
                Transform t = go.transform;
                (t._parent == null ? roots : t._parent.children).Remove(t);
                MarkDestroyed(t);
            }
            else if (obj is Component c)
            {
                c.dying = true;
                if (c is MonoBehaviour b) TearDown(new[] { b });
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // OnDisable for every script still enabled, then its coroutines stop and OnDestroy for every awoken one.
        static void TearDown(MonoBehaviour[] all)
        {
            foreach (MonoBehaviour b in all) if (b.live) { b.live = false; Call(b, "OnDisable"); }
            foreach (MonoBehaviour b in all) { b.StopAllCoroutines(); if (b.awoken) Call(b, "OnDestroy"); }
        }

        static void MarkDestroyed(Transform t)
        {
            foreach (Transform c in t.children) MarkDestroyed(c);
            foreach (Component c in t.gameObject.components) c.destroyed = true;
            t.gameObject.destroyed = true;
        }

        // ---- scenes ----
        internal static void Load(int index)
        {
            bool was = inFrame;
            inFrame = true;
            try
            {
                foreach (Transform t in roots.ToArray())
                    if (!t.gameObject.keep) DestroyNow(t.gameObject);
                SceneManager.active = index;
                hold++;
                try { SceneManager.scenes[index](); }
                finally { hold--; }
                var all = new List<MonoBehaviour>();
                foreach (Transform t in roots.ToArray())
                    all.AddRange(t.gameObject.GetComponentsInChildren<MonoBehaviour>(true));
                Apply(all);
                FlushDestroys();
            }
            finally { inFrame = was; }
        }
    }
}
