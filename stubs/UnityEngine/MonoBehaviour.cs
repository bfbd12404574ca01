// Stand-in for the Unity engine (UnityEngine.MonoBehaviour with coroutines): plain, no drawing.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state kept by PlayerLoop: Awake done, OnEnable in force, Start queued or done.
        [NonSerialized] internal bool awoken, live, startQueued, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = PlayerLoop.Method(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, new object[m.GetParameters().Length], null);
            return Begin(r as IEnumerator, methodName);
        }

        Coroutine Begin(IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, method);
            Coroutine.running.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in Coroutine.running) if (c.owner == this && c.method == methodName) c.done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in Coroutine.running) if (c.owner == this) c.done = true; }

        public static void print(object message) => Debug.Log(message);
    }
}
