// Stand-in for the Unity engine: UnityEngine.SceneManagement. A scene is its name (there are no scene
// files): loading one alone destroys the objects that DontDestroyOnLoad did not keep.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public struct Scene
    {
        readonly string m_name;

        internal Scene(string name)
        {
            m_name = name;
        }

        public string name { get { return m_name; } }
        public bool isLoaded { get { return SceneManager.s_loaded.Contains(m_name); } }
    }

    public static class SceneManager
    {
        internal static readonly List<string> s_loaded = new List<string>();

        public static Scene GetActiveScene()
        {
            return new Scene(EngineHost.s_activeScene);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadSceneAsync(sceneName, mode);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // In this stub the build index is only turned into its decimal digits and used as a
            // scene name, unlike Unity, which looks the index up in the build settings.
            LoadScene(sceneBuildIndex.ToString(), mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return new AsyncOperation(() =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in EngineHost.LiveObjects())
                    {
                        if (go.transform.parent is null && !go.m_dontDestroy)
                        {
                            EngineHost.DestroyNow(go);
                        }
                    }
                    s_loaded.Clear();
                    EngineHost.s_activeScene = sceneName;
                }
                s_loaded.Add(sceneName);
                return true;
            });
        }

        public static bool UnloadScene(string sceneName)
        {
            if (!s_loaded.Remove(sceneName))
            {
                return false;
            }
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                if (go.transform.parent is null && go.m_scene == sceneName && !go.m_dontDestroy)
                {
                    EngineHost.DestroyNow(go);
                }
            }
            if (EngineHost.s_activeScene == sceneName)
            {
                EngineHost.s_activeScene = s_loaded.Count > 0 ? s_loaded[0] : "";
            }
            return true;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return new AsyncOperation(() =>
            {
                UnloadScene(sceneName);
                return true;
            });
        }
    }
}

