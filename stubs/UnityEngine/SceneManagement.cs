// A stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by code that the start registers.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
        static Scene active;
        static string pending;

        public static void Register(string sceneName, System.Action build) => builders[sceneName] = build;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            foreach (var obj in GameObject.scene.ToArray())
                obj.Kill();
            active.name = pending;
            pending = null;
            // An unregistered name throws KeyNotFoundException here; Unity instead logs an error
            // and loads nothing.
            builders[active.name]();
        }
    }
}
