// Stand-in for Unity's scene loading (UnityEngine.SceneManagement), not Unity itself: the host
// registers a builder per build index that makes the scene's objects in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Dictionary<int, Action> builders = new Dictionary<int, Action>();
        public static int current;
        static int? pending;

        // Every object is destroyed, the builder runs, then the new objects wake.
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject g in GameObject.all)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            GameObject.all.Clear();
            current = sceneBuildIndex;
            Engine.building = true;
            builders[sceneBuildIndex]();
            Engine.building = false;
            Engine.Wake();
        }

        // Loads at the end of the frame.
        public static void LoadSceneAsync(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending is int index)
            {
                pending = null;
                LoadScene(index);
            }
        }
    }
}
