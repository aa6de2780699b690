// Stand-in for UnityEngine.SceneManagement.SceneManager (engine): loads scenes by name. There are no
// scene files: the start program (or a test) registers, for each scene name, the code that builds the
// scene's objects:
//     SceneManager.RegisterScene("Bootstrap", () => { var go = new GameObject("Boot"); ... });
// A load happens as in the engine, not at once but at the start of the next frame (LoadSceneAsync's
// operation is done then too): a single-mode load first destroys every object in the scene that is not
// kept by DontDestroyOnLoad, then runs the builder and makes the new scene the active one; an additive
// load runs the builder and keeps everything. Objects made by a builder belong to that scene; objects
// made later belong to the active scene. An unregistered name is an error in the log, as the engine
// reports a scene missing from the build.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        private static readonly Dictionary<string, KeyValuePair<string, Action>> s_Builders = new Dictionary<string, KeyValuePair<string, Action>>(StringComparer.OrdinalIgnoreCase);
        private static int s_NextHandle = 1;
        private static Scene s_Active = NewScene("");

        static SceneManager()
        {
            EngineLoop.Resetting += Reset;
        }

        /// <summary>An AsyncOperation that runs one scene load on the frame after it was asked for.</summary>
        private sealed class LoadOperation : AsyncOperation
        {
            private readonly string m_Name;
            private readonly LoadSceneMode m_Mode;
            private readonly Action m_Build;

            internal LoadOperation(string name, LoadSceneMode mode, Action build)
            {
                m_Name = name;
                m_Mode = mode;
                m_Build = build;
            }

            protected internal override void Tick()
            {
                if (!allowSceneActivation)
                {
                    SetProgress(0.9f);
                    return;
                }
                Load(m_Name, m_Mode, m_Build);
                Complete();
            }
        }

        // ---- stand-in API for the start program ----

        /// <summary>Stand-in's own: the code that builds the scene of this name (names match case-insensitively).</summary>
        public static void RegisterScene(string sceneName, Action build)
        {
            if (sceneName == null) throw new ArgumentNullException(nameof(sceneName));
            s_Builders[sceneName] = new KeyValuePair<string, Action>(sceneName, build ?? throw new ArgumentNullException(nameof(build)));
        }

        /// <summary>Stand-in's own: forgets the registered builders and goes back to the empty scene the program
        /// starts in (also done by EngineLoop.Reset).</summary>
        public static void Reset()
        {
            s_Builders.Clear();
            s_Active = NewScene("");
            EngineLoop.ActiveSceneTag = s_Active;
        }

        // ---- engine API ----

        public static Scene GetActiveScene() => s_Active;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (FindBuilder(sceneName, out string name, out Action build)) new LoadOperation(name, mode, build);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return FindBuilder(sceneName, out string name, out Action build) ? new LoadOperation(name, mode, build) : null;
        }

        // ---- the stand-in's work ----

        private static Scene NewScene(string name) => new Scene(s_NextHandle++, name);

        private static bool FindBuilder(string sceneName, out string name, out Action build)
        {
            if (sceneName != null && s_Builders.TryGetValue(sceneName, out KeyValuePair<string, Action> entry))
            {
                name = entry.Key;
                build = entry.Value;
                return true;
            }
            name = null;
            build = null;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
            return false;
        }

        private static void Load(string name, LoadSceneMode mode, Action build)
        {
            Scene scene = NewScene(name);
            if (mode == LoadSceneMode.Single)
            {
                EngineLoop.DestroySceneObjects();
                s_Active = scene;
            }
            EngineLoop.ActiveSceneTag = scene;
            // As when a scene file loads, Awake and OnEnable come once the whole scene is built.
            EngineLoop.BeginDeferredAwake();
            try
            {
                build();
            }
            finally
            {
                EngineLoop.ActiveSceneTag = s_Active;
                EngineLoop.EndDeferredAwake();
            }
        }
    }
}
