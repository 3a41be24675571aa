using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UnityStoreUILandscape : UnityStoreUI
    {
        /// <summary>
        /// Landscape stretches the content horizontally to the parent's right edge by setting
        /// anchorMax.x to 1.
        /// </summary>
        protected override void AdjustScrollViewSize()
        {
            //set anchor to stretch
            Vector2 anchor = _contentTransform.anchorMax;
            anchor.x = 1;
            _contentTransform.anchorMax = anchor;

            //default the sizes to 0, 0 so that it will attach to the anchor
            _contentTransform.sizeDelta = Vector2.zero;
        }
    }
}
