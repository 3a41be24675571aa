/*
 * Holds shared layout sizes for store items and the orientation test used by ScreenInfo.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public static class UnityIAPUIHelper
    {
        public static readonly Vector2 GapBetweenItems = new Vector2(80f, 60f);

        public static readonly Vector2 LargeItemSizeLandscape = new Vector2(1160f, 1345f);
        public static readonly Vector2 SmallItemSizeLandscape = new Vector2(1160f, 630f);

        public static readonly Vector2 SmallItemSizePortrait = new Vector2(1550f, 756 );
        public static readonly float SmallItemScalePortrait = 0.88f;

        public static bool IsLandscape()
        {
            // Only a width strictly greater than the height counts as landscape: 1920x1080 is
            // landscape, while a square screen counts as portrait.
            return Screen.width > Screen.height;
        }
    }
}
