// A stand-in for the Unity engine: scenes, whose objects Unity's part puts in as each one loads.
using System;
using UnityEngine.Networking;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode
    {
        Single
    }

    public class SceneManager
    {
        // The names of the build indexes, set by Unity's part
        public static string[] buildScenes = new string[0];
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        static Scene active;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(buildScenes[sceneBuildIndex]);
        }

        // Removes the current scene's objects, but those kept, and raises sceneLoaded
        public static void LoadScene(string sceneName)
        {
            Engine.Remove(g => !g.transform.root.gameObject.kept);
            active = new Scene { name = sceneName };
            NetworkServer.spawnCount = 0;
            if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            buildScenes = new string[0];
            sceneLoaded = null;
            active = new Scene();
        }
    }
}
