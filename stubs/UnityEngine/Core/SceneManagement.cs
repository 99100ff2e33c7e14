// Stand-in for UnityEngine.SceneManagement (engine not available here): scenes have no content; a single load renames the active scene, destroys what DontDestroyOnLoad does not keep and raises sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private readonly string sceneName;

        internal Scene(string name)
        {
            sceneName = name;
        }

        public string name { get { return sceneName; } }

        // The index in Host.Scenes (the build settings); an unknown name is appended.
        public int buildIndex { get { return SceneManager.BuildIndexOf(sceneName); } }
    }

    public static class SceneManager
    {
        private sealed class Pending
        {
            internal string name;
            internal LoadSceneMode mode;
            internal bool unload;
            internal int afterFrame;
            internal AsyncOperation operation;
        }

        private static readonly List<Pending> pending = new List<Pending>();
        private static string active = "Main";

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene(active);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.Scenes.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it is not in the build settings.");
                return;
            }
            LoadScene(Host.Scenes[sceneBuildIndex], LoadSceneMode.Single);
        }

        // During a frame the load happens at the end of it; from outside a frame, at once.
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (Host.inFrame)
            {
                pending.Add(new Pending { name = sceneName, mode = mode, afterFrame = Time.frameCount - 1 });
            }
            else
            {
                Load(sceneName, mode);
            }
        }

        // Completes on the next frame.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add(new Pending { name = sceneName, mode = mode, afterFrame = Time.frameCount, operation = op });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            pending.Add(new Pending { name = sceneName, unload = true, afterFrame = Time.frameCount, operation = op });
            return op;
        }

        internal static int BuildIndexOf(string sceneName)
        {
            int index = Host.Scenes.IndexOf(sceneName);
            if (index < 0)
            {
                Host.Scenes.Add(sceneName);
                index = Host.Scenes.Count - 1;
            }
            return index;
        }

        internal static void ProcessPending()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (p.afterFrame >= Time.frameCount)
                {
                    continue;
                }
                pending.Remove(p);
                // An unload only completes its operation, with no objects destroyed and no
                // sceneUnloaded event, where Unity destroys the scene's objects and raises
                // sceneUnloaded.
                if (!p.unload)
                {
                    Load(p.name, p.mode);
                }
                if (p.operation != null)
                {
                    p.operation.isDone = true;
                }
            }
        }

        internal static void ResetState()
        {
            pending.Clear();
            active = "Main";
            sceneLoaded = null;
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            // Any name loads: an unknown one is appended to Host.Scenes, where Unity logs an error
            // for a scene that is not in the build settings and loads nothing.
            BuildIndexOf(sceneName);
            if (mode == LoadSceneMode.Single)
            {
                active = sceneName;
                foreach (GameObject go in Host.objects.ToArray())
                {
                    if (!go.destroyed && go.transform.parentT is null && !go.kept)
                    {
                        Object.DestroyNow(go);
                    }
                }
            }
            UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null)
            {
                return;
            }
            foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(new Scene(sceneName), mode);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
