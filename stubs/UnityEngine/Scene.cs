// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement): scenes of the build
// list, built by the host's code, loaded Single or Additive at the start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal SceneData data;

        public int buildIndex => data?.buildIndex ?? -1;
        public string name => data?.name;

        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            foreach (var go in World.objects)
            {
                if (go.scene == data && go.transform.parent is null)
                    roots.Add(go);
            }
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        public static int sceneCount => World.loaded.Count;

        public static Scene GetActiveScene()
        {
            return new Scene { data = World.SceneForNewObject() };
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= World.buildList.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
                return;
            }
            World.pending.Add(Tuple.Create(sceneBuildIndex, mode));
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // Only exact names match here; Unity also accepts a scene path.
            int index = World.buildList.FindIndex(s => s.Item1 == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build list");
                return;
            }
            LoadScene(index, mode);
        }
    }
}

namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal string name;
        internal int buildIndex = -1;
    }
}
