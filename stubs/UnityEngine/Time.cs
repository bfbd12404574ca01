// Stand-in for the Unity engine (UnityEngine.Time): game time advanced by PlayerLoop, one fixed step a frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)PlayerLoop.time;
        public static float deltaTime { get; internal set; } = PlayerLoop.FixedStep;
        public static float fixedDeltaTime => PlayerLoop.FixedStep;
        public static float realtimeSinceStartup => (float)PlayerLoop.unscaled;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
