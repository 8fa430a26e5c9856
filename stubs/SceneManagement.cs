// Stand-in for Unity's scene loading (UnityEngine.SceneManagement). There are no scene files: the
// host builds each scene's objects in code through sceneBuilder, and the load replaces the scene at
// the end of the frame (Engine.Step).
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Set by the host: creates the objects of the scene of that name.</summary>
        public static Action<string> sceneBuilder;
        internal static string pending;

        public static void LoadScene(string sceneName) { pending = sceneName; }
    }
}
