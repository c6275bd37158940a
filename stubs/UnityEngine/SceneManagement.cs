// A stand-in for the Unity engine, not Unity: scenes are builders the host registers by build
// index. A load asked for during a frame runs at its end; every object goes before the scene is
// built.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void RegisterScene(int buildIndex, Action build) => Engine.scenes[buildIndex] = build;

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };

        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}
