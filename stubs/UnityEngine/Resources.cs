// Stand-in for UnityEngine.Resources: prefabs and assets the host side registers by path, text files read
// from the Resources/ folder beside the program (any extension, as Unity strips it), and blank placeholders
// for art (textures, sounds, materials) asked for by type.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (EngineHost.Assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset)) return asset;
            string key = systemTypeInstance.Name + ":" + path;
            if (loaded.TryGetValue(key, out asset)) return asset;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                if (file != null) asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            else if (!typeof(Component).IsAssignableFrom(systemTypeInstance) && systemTypeInstance != typeof(GameObject) && !systemTypeInstance.IsAbstract)
            {
                // For these types, an unknown path gives a new blank asset instead of null, which
                // differs from Unity.
                asset = (Object)Activator.CreateInstance(systemTypeInstance);
                asset.name = Path.GetFileName(path);
            }
            if (asset != null) loaded[key] = asset;
            return asset;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full)) return file;
            return null;
        }

        /// <summary>
        /// This does nothing and returns nothing. Unity frees unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text) { content = text; }

        public string text { get { return content; } }

        public override string ToString() { return content; }
    }
}
