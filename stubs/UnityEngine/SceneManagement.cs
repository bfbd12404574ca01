// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are builders registered by index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
        // DontDestroyOnLoad objects live in their own scene (buildIndex -1), as in Unity.
        public GameObject[] GetRootGameObjects()
        {
            bool keep = buildIndex == -1;
            return PlayerLoop.roots.Select(t => t.gameObject).Where(g => g.keep == keep).ToArray();
        }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, (Action build, string name)> scenes = new Dictionary<int, (Action, string)>();
        internal static int active;
        internal static int? pending;

        public static void Register(int buildIndex, Action build, string name = null) =>
            scenes[buildIndex] = (build, name ?? "Scene" + buildIndex);

        // Inside a frame the load waits for the end of that frame; from the host it happens at once.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (!scenes.ContainsKey(sceneBuildIndex)) throw new ArgumentException("Scene " + sceneBuildIndex + " is not registered");
            if (PlayerLoop.inFrame) pending = sceneBuildIndex;
            else PlayerLoop.Load(sceneBuildIndex);
        }

        internal static Scene Keep => new Scene { buildIndex = -1, name = "DontDestroyOnLoad" };
        public static Scene GetActiveScene() =>
            new Scene { buildIndex = active, name = scenes.TryGetValue(active, out var s) ? s.name : "" };
    }
}
