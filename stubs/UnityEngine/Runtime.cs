// Stand-in for the Unity engine (Random, AnimationCurve, Application, Debug, Input, Touch, Screen, GUI): plain, no drawing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
        public static float Range(float min, float max) => min + (max - min) * value;
        /// <summary>An int in [min, max); min when they are equal.</summary>
        public static int Range(int min, int max) =>
            min < max ? min + rng.Next(max - min) : min > max ? min - rng.Next(min - max) : min;
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent, float outTangent)
        { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        /// <summary>Hermite curve through the keys with their tangents; held flat before the first and after the last.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            var k = (Keyframe[])keys.Clone();
            Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
            if (t <= k[0].time) return k[0].value;
            if (t >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 0;
            while (t > k[i + 1].time) i++;
            Keyframe a0 = k[i], a1 = k[i + 1];
            float dt = a1.time - a0.time, s = (t - a0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a0.value + (s3 - 2 * s2 + s) * dt * a0.outTangent
                 + (-2 * s3 + 3 * s2) * a1.value + (s3 - s2) * dt * a1.inTangent;
        }
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        /// <summary>The game's version as the build names it.</summary>
        public static string version => "1.0";

        static string dataPath;
        /// <summary>GAME_DATA_PATH, else ~/.config/unity3d/Game, unless the host set another folder; created on use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = dataPath ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Game");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static void SetPersistentDataPath(string path) => dataPath = path;

        public static bool QuitCalled;
        public static void Quit() => QuitCalled = true;

        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url) => OpenedUrls.Add(url);

        /// <summary>Full paths of the screenshots written, oldest first.</summary>
        public static readonly List<string> Screenshots = new List<string>();
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
        /// <summary>Writes a blank 1x1 PNG (no drawing); a relative name lands under persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename, int superSize = 0)
        {
            string path = Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, BlankPng);
            Screenshots.Add(path);
        }
    }

    public static class Debug
    {
        static bool Echo => Environment.GetEnvironmentVariable("GAME_LOG") == "1";
        static void Write(string s, string stack, LogType t)
        {
            if (Echo) Console.WriteLine((t == LogType.Log ? "" : t + ": ") + s);
            Application.RaiseLog(s, stack, t);
        }
        static string Str(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Write(Str(message), "", LogType.Log);
        public static void LogWarning(object message) => Write(Str(message), "", LogType.Warning);
        public static void LogError(object message) => Write(Str(message), "", LogType.Error);
        public static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);
    }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        /// <summary>Host: the touches the device reports from now on (none clears them).</summary>
        public static void SetTouches(params Touch[] touches) => current = (Touch[])touches.Clone();
        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
        /// <summary>The device tilt; the host sets it.</summary>
        public static Vector3 acceleration { get; set; }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class GUI
    {
        /// <summary>The text the last TextArea showed, for the host to read.</summary>
        public static string LastTextArea;
        public static string TextArea(Rect position, string text) => LastTextArea = text;
    }
}
