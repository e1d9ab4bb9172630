// Stand-in for the Unity engine (not Unity itself): scenes are built by code that the host
// registers by name; a load swaps the scene at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public class Scene
    {
        internal readonly List<GameObject> roots = new List<GameObject>();
        public string name { get; internal set; }
        public GameObject[] GetRootGameObjects() { return roots.ToArray(); }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;
        internal static Scene active, building;

        public static void AddScene(string name, Action build) { builders[name] = build; }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.ContainsKey(sceneName))
            {
                throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            }
            pending = sceneName;
        }

        // Called by the frame loop, and by the host once to open its first scene.
        public static void Apply()
        {
            if (pending == null)
            {
                return;
            }
            string name = pending;
            pending = null;
            if (active != null)
            {
                Engine.Unload(active);
            }
            building = new Scene { name = name };
            builders[name]();
            active = building;
            building = null;
            foreach (GameObject root in active.roots.ToArray())
            {
                Engine.Wake(root);
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
