// Stand-in for the Unity engine: not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here, and LoadScene ignores its mode argument; Unity also offers
    /// Additive, which keeps the current scene's objects loaded.
    /// </summary>
    public enum LoadSceneMode { Single }

    internal sealed class SceneData
    {
        internal string name, path;
        internal int buildIndex;
        internal Action build;
    }

    public struct Scene
    {
        internal SceneData data;

        public string name => data?.name;
        public string path => data?.path;
        public int buildIndex => data?.buildIndex ?? -1;

        public GameObject[] GetRootGameObjects()
        {
            var scene = data;
            return EngineLoop.objects.Where(g => !g.destroyed && g.transform.parentRef is null && g.sceneData == scene).ToArray();
        }
    }

    /// <summary>Scenes are built by code registered with AddScene; build index = order of registration.</summary>
    public static class SceneManager
    {
        /// <summary>
        /// This list takes the place of Unity's build settings: AddScene, which Unity lacks, sets
        /// each scene's build index to its place in the list and its path under Assets/Scenes.
        /// </summary>
        private static readonly List<SceneData> registered = new List<SceneData>();
        internal static SceneData active = Untitled();
        private static SceneData pending;
        private static bool loading;

        private static SceneData Untitled() => new SceneData { name = "", path = "", buildIndex = -1 };

        /// <summary>Host-facing: registers a scene whose objects the build action creates.</summary>
        public static void AddScene(string name, Action build) => registered.Add(new SceneData
        {
            name = name, path = "Assets/Scenes/" + name + ".unity", buildIndex = registered.Count, build = build,
        });

        public static Scene GetActiveScene() => new Scene { data = active };

        public static void LoadScene(int sceneBuildIndex) =>
            Request(sceneBuildIndex >= 0 && sceneBuildIndex < registered.Count ? registered[sceneBuildIndex] : null, "#" + sceneBuildIndex);

        /// <summary>By name or path; applied at the end of the frame, or at the start of the next one outside a frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            Request(registered.FirstOrDefault(s => s.name == sceneName || s.path == sceneName), sceneName);

        private static void Request(SceneData scene, string asked)
        {
            if (scene == null)
            {
                Debug.LogError($"Scene '{asked}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = scene;
        }

        internal static void ApplyPending()
        {
            if (loading) return;
            loading = true;
            while (pending != null)
            {
                var definition = pending;
                pending = null;
                foreach (var g in EngineLoop.objects.ToArray())
                {
                    if (g.transform.parentRef is null) EngineLoop.DestroyNow(g);
                }
                EngineLoop.objects.RemoveAll(g => g.destroyed);
                active = new SceneData { name = definition.name, path = definition.path, buildIndex = definition.buildIndex };
                Time.LevelLoaded();
                try
                {
                    definition.build?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            loading = false;
        }

        internal static void Reset()
        {
            active = Untitled();
            pending = null;
            loading = false;
        }
    }
}
