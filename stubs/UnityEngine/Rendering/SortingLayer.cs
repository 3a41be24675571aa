// Stand-in for the Unity engine: SortingLayer, the project's list of sorting layers (a project setting).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A sorting layer of the project settings; value is its place in the list (Default first).</summary>
    public struct SortingLayer
    {
        private static readonly List<KeyValuePair<int, string>> defined = new List<KeyValuePair<int, string>>();
        private static SortingLayer[] cache;

        private readonly int layerId;
        private readonly string layerName;

        static SortingLayer()
        {
            SetLayers("Default", "Background", "Range_00", "Range_01", "Range_02", "Range_03", "Dock", "FrontPlan", "UI");
        }

        private SortingLayer(int id, string name)
        {
            layerId = id;
            layerName = name;
        }

        /// <summary>Sets the project's sorting layers, in order (a project setting; the host may change it).</summary>
        public static void SetLayers(params string[] names)
        {
            defined.Clear();
            for (int i = 0; i < names.Length; i++)
            {
                // Default keeps id 0 as in the engine; the others get ids that follow from their names alone.
                int id = names[i] == "Default" ? 0 : StableId(names[i]);
                defined.Add(new KeyValuePair<int, string>(id, names[i]));
            }
            cache = null;
        }

        private static int StableId(string text)
        {
            uint h = 2166136261u;
            foreach (char c in text) h = (h ^ c) * 16777619u;
            return (int)(h & 0x7fffffff) | 1;
        }

        public int id { get { return layerId; } }

        public string name { get { return layerName; } }

        public static SortingLayer[] layers
        {
            get
            {
                if (cache == null)
                {
                    cache = new SortingLayer[defined.Count];
                    for (int i = 0; i < defined.Count; i++) cache[i] = new SortingLayer(defined[i].Key, defined[i].Value);
                }
                return (SortingLayer[])cache.Clone();
            }
        }

        public static int GetLayerValueFromID(int id)
        {
            for (int i = 0; i < defined.Count; i++)
            {
                if (defined[i].Key == id) return i;
            }
            return 0;
        }

        public static int GetLayerValueFromName(string name)
        {
            for (int i = 0; i < defined.Count; i++)
            {
                if (defined[i].Value == name) return i;
            }
            return 0;
        }

        public static int NameToID(string name)
        {
            foreach (KeyValuePair<int, string> p in defined)
            {
                if (p.Value == name) return p.Key;
            }
            return 0;
        }

        public static string IDToName(int id)
        {
            foreach (KeyValuePair<int, string> p in defined)
            {
                if (p.Key == id) return p.Value;
            }
            return null;
        }
    }
}
