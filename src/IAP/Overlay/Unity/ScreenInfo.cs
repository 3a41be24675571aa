/*
 * Tells the overlay whether the screen is covered, read from DPBase.IsOnScreen, and its
 * orientation, found by comparing screen width with height.
 */
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class ScreenInfo : IScreenInfo
    {
        public bool IsScreenCovered()
        {
            return DRATEREX.Base.DPBase.IsOnScreen;
        }

        public bool IsLandscape()
        {
            return UnityIAPUIHelper.IsLandscape();
        }
    }
}
