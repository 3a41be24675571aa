using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public static class ColorConverter
    {
        /// It forces alpha to be 255 so that it will not be semi transparent.
        /// The background colors provided does not have this information so I needed to force it.
        public static Color32 ConvertToOpaqueColor32(this Color32 color)
        {
            // Example: (10, 20, 30, 0) becomes (10, 20, 30, 255). The colour channels are kept.
            var opaqued = color;
            opaqued.a = 255;
            return opaqued;
        }
    }
}
