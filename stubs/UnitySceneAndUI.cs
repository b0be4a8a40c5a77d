// Stand-in for the Unity engine's UI text and scene loading (see Unity.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        // The host registers the method that builds each scene.
        public static readonly Dictionary<string, Action> builders = new();
        static Scene active;

        public static Scene GetActiveScene() => active;

        // Destroys every live object and builds the named scene again.
        public static void LoadScene(string name)
        {
            Object.live.ToList().ForEach(g => g.Kill());
            active.name = name;
            builders[name]();
        }
    }
}
