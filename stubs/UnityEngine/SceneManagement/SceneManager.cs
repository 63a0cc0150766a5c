// Stand-in for the Unity engine's scene management: a plain replacement written from what the game's scripts
// call, so the game's logic can run without the engine. A scene is a builder registered by the host through
// EngineLoop.RegisterScene; LoadScene queues it and the next frame builds it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>
    /// Carries only a name, unlike Unity's Scene, which also has a build index, path and load
    /// state.
    /// </summary>
    public struct Scene
    {
        private readonly string sceneName;

        internal Scene(string name)
        {
            sceneName = name;
        }

        public string name => sceneName;

        public override string ToString() => sceneName;
    }

    public static class SceneManager
    {
        private static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        private static readonly List<KeyValuePair<string, LoadSceneMode>> pending =
            new List<KeyValuePair<string, LoadSceneMode>>();

        /// <summary>Raised after a loaded scene's objects have had Awake and OnEnable.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Queues the scene; it is built at the start of the next frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
        }

        internal static void Register(string name, Action builder)
        {
            builders.RemoveAll(b => b.Key == name);
            builders.Add(new KeyValuePair<string, Action>(name, builder));
        }

        internal static void ProcessPendingLoads()
        {
            if (pending.Count == 0)
            {
                return;
            }
            KeyValuePair<string, LoadSceneMode>[] loads = pending.ToArray();
            pending.Clear();
            foreach (KeyValuePair<string, LoadSceneMode> load in loads)
            {
                Load(load.Key, load.Value);
            }
        }

        internal static void ResetState()
        {
            builders.Clear();
            pending.Clear();
            sceneLoaded = null;
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            int index = builders.FindIndex(b => b.Key == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in EngineState.gameObjects.ToArray())
                {
                    if (!go.isDestroyed && go.transform.parent == null && !go.dontDestroyOnLoad)
                    {
                        EngineState.DestroyNow(go);
                    }
                }
            }
            var scene = new Scene(sceneName);
            EngineLoop.BeginBuild();
            try
            {
                builders[index].Value();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EngineLoop.EndBuild();
            }
            UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers != null)
            {
                foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
                {
                    try
                    {
                        handler(scene, mode);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            // Passes the scene's place in the registration list as the level, where Unity passes
            // its build index; re-registering a name moves it to the end of that list.
            EngineState.Broadcast("OnLevelWasLoaded", index, typeof(int));
        }
    }
}
