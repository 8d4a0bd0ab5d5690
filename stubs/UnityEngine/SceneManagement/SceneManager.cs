// Stand-in for Unity's UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode): named empty scenes (headless engine for .NET; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene : IEquatable<Scene>
    {
        private readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public int handle { get { return m_Handle; } }
        public string name { get { return SceneManager.NameOf(m_Handle); } }
        public int buildIndex { get { return SceneManager.BuildIndexOf(name); } }
        public bool isLoaded { get { return SceneManager.IsLoaded(m_Handle); } }
        public bool IsValid() { return m_Handle != 0; }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (ReferenceEquals(go.transform.m_Parent, null) && go.scene.m_Handle == m_Handle)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
        public override bool Equals(object other) { return other is Scene && Equals((Scene)other); }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        private const string FirstSceneName = "Main";
        private static readonly Dictionary<int, string> s_Loaded = new Dictionary<int, string>();
        private static int s_NextHandle = 1;
        private static int s_Active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static readonly List<string> BuildScenes = new List<string> { FirstSceneName };

        internal static int ActiveHandle
        {
            get
            {
                if (s_Active == 0)
                {
                    s_Active = s_NextHandle++;
                    s_Loaded[s_Active] = FirstSceneName;
                }
                return s_Active;
            }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(ActiveHandle);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(NameOfIndex(sceneBuildIndex), LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Load(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(NameOfIndex(sceneBuildIndex), LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            SceneOperation op = new SceneOperation();
            EngineLoop.Post(() => op.Run(sceneName, mode));
            return op;
        }

        private sealed class SceneOperation : AsyncOperation
        {
            internal void Run(string sceneName, LoadSceneMode mode)
            {
                if (!allowSceneActivation)
                {
                    SetProgress(0.9f);
                    EngineLoop.Post(() => Run(sceneName, mode));
                    return;
                }
                Load(sceneName, mode);
                Complete();
            }
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (int handle in new List<int>(s_Loaded.Keys))
                {
                    Unload(handle);
                }
            }
            int created = s_NextHandle++;
            s_Loaded[created] = sceneName;
            Scene scene = new Scene(created);
            if (mode == LoadSceneMode.Single || s_Active == 0)
            {
                s_Active = created;
            }
            sceneLoaded?.Invoke(scene, mode);
        }

        private static void Unload(int handle)
        {
            if (!s_Loaded.ContainsKey(handle))
            {
                return;
            }
            foreach (GameObject go in new Scene(handle).GetRootGameObjects())
            {
                Object.DestroyImmediate(go);
            }
            s_Loaded.Remove(handle);
            if (s_Active == handle)
            {
                s_Active = 0;
                foreach (int other in s_Loaded.Keys)
                {
                    s_Active = other;
                    break;
                }
            }
        }

        internal static string NameOf(int handle)
        {
            if (handle == DontDestroyHandle)
            {
                return "DontDestroyOnLoad";
            }
            string name;
            return s_Loaded.TryGetValue(handle, out name) ? name : null;
        }

        internal static bool IsLoaded(int handle)
        {
            return handle == DontDestroyHandle || s_Loaded.ContainsKey(handle);
        }

        internal static int BuildIndexOf(string name)
        {
            return name == null ? -1 : BuildScenes.IndexOf(name);
        }

        private static string NameOfIndex(int index)
        {
            if (index < 0 || index >= BuildScenes.Count)
            {
                throw new ArgumentException("Scene index " + index + " is out of the build settings range");
            }
            return BuildScenes[index];
        }

        internal static void ResetState()
        {
            s_Loaded.Clear();
            s_Active = 0;
        }
    }
}
