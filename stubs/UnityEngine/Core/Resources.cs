// Stand-in for the Unity engine: Resources. Text assets come from Resources/<path>.txt beside
// the assembly; everything else is missing art and gets a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using Standin;

namespace UnityEngine
{
    public static class Resources
    {
        // Placeholder prefabs by path, until the engine is reset.
        internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

        /// <summary>The text asset when such a file exists, else a placeholder prefab.</summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(TextAsset))
            {
                return LoadText(path, name);
            }
            if (systemTypeInstance == typeof(Object))
            {
                return (Object)LoadText(path, name) ?? Prefab(path, name);
            }
            if (systemTypeInstance == typeof(Sprite))
            {
                return new Sprite(name);
            }
            if (systemTypeInstance == typeof(AudioClip))
            {
                return new AudioClip(name);
            }
            if (systemTypeInstance == typeof(GameObject))
            {
                return Prefab(path, name);
            }
            if (typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return Prefab(path, name).GetComponent(systemTypeInstance);
            }
            return null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        private static TextAsset LoadText(string path, string name)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(name, File.ReadAllText(file)) : null;
        }

        /// <summary>A blank placeholder prefab: an asset, not in the scene, one per path.</summary>
        private static GameObject Prefab(string path, string name)
        {
            GameObject prefab;
            if (!s_prefabs.TryGetValue(path, out prefab) || prefab == null)
            {
                prefab = Prefabs.Create(name, null, true);
                s_prefabs[path] = prefab;
            }
            return prefab;
        }
    }
}
