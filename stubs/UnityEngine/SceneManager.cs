// Stand-in for the Unity engine: scene loading. Scenes are built by code that the host registers by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Action pending;

        /// <summary>Host-side: registers the code that builds a scene.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        // Accepts a scene name or a scene path; the load happens at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            string key = scenes.ContainsKey(sceneName) ? sceneName : Path.GetFileNameWithoutExtension(sceneName ?? "");
            if (!scenes.TryGetValue(key, out pending))
                Debug.Log($"Scene '{sceneName}' couldn't be loaded because it has not been added.");
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            Action build = pending;
            pending = null;
            foreach (GameObject g in Engine.scene.ToList()) Object.Destroy(g);
            Engine.FlushDestroys();
            build();
        }

        internal static void Reset()
        {
            scenes.Clear();
            pending = null;
        }
    }
}
