// Stand-in for the Unity engine: Canvas, the root of a UI tree; nothing is drawn, its settings are kept.
using System;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1f;

        public bool isRootCanvas
        {
            get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; }
        }

        /// <summary>Lays out every canvas now; layouts are computed when read in the stand-in, so nothing to do.</summary>
        public static void ForceUpdateCanvases()
        {
        }
    }
}
