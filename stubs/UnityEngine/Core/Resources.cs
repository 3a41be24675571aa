// Stand-in for the Unity engine: Resources. Text assets are read from the Resources/ folder copied beside
// the build; prefabs and other assets are those the host registers by path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Registers an asset under a Resources path, as the project's Resources folder would hold it.</summary>
        public static void Register(string path, Object asset)
        {
            registered[path] = asset;
        }

        internal static void ResetRegistered()
        {
            registered.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            Object asset;
            if (registered.TryGetValue(path, out asset) && asset != null)
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
                foreach (string ext in new[] { ".json", ".txt", ".bytes", "" })
                {
                    string file = Path.Combine(dir, path + ext);
                    if (File.Exists(file))
                    {
                        TextAsset text = new TextAsset(File.ReadAllBytes(file));
                        text.name = Path.GetFileName(path);
                        return text;
                    }
                }
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            // The operation is already complete when it is returned, while Unity's runs
            // asynchronously and finishes in a later frame.
            op.Complete();
            return op;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text))
        {
        }

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(data); }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
