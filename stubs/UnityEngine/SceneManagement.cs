// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are builders registered by index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        // DontDestroyOnLoad objects live in their own scene (buildIndex -1), as in Unity.
        public GameObject[] GetRootGameObjects()
        {
            bool keep = buildIndex == -1;
            return PlayerLoop.roots.Select(t => t.gameObject).Where(g => g.keep == keep).ToArray();
        }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int active;
        internal static int? pending;

        public static void Register(int buildIndex, Action build) => scenes[buildIndex] = build;

        // Inside a frame the load waits for the end of that frame; from the host it happens at once.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (!scenes.ContainsKey(sceneBuildIndex)) throw new ArgumentException("Scene " + sceneBuildIndex + " is not registered");
            if (PlayerLoop.inFrame) pending = sceneBuildIndex;
            else PlayerLoop.Load(sceneBuildIndex);
        }

        internal static Scene Keep => new Scene { buildIndex = -1 };
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
    }
}
