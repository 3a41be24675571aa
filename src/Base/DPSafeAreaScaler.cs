using UnityEngine;

namespace DRATEREX.Base
{
    /// <summary>
    /// Fits its RectTransform to the screen's safe area (the part no notch or rounded corner
    /// covers), by setting the anchors to the safe area's share of the screen.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class DPSafeAreaScaler : MonoBehaviour
    {
        private Rect appliedSafeArea;
        private Vector2Int appliedScreenSize;

        private void Awake()
        {
            ForceUpdate();
        }

        private void Update()
        {
            if (Screen.safeArea != appliedSafeArea || Screen.width != appliedScreenSize.x || Screen.height != appliedScreenSize.y)
            {
                ForceUpdate();
            }
        }

        /// <summary>
        /// Applies the current safe area at once.
        /// </summary>
        public void ForceUpdate()
        {
            var rectTransform = GetComponent<RectTransform>();
            if (rectTransform == null || Screen.width <= 0 || Screen.height <= 0)
            {
                return;
            }

            var safeArea = Screen.safeArea;
            var anchorMin = safeArea.position;
            var anchorMax = safeArea.position + safeArea.size;
            anchorMin.x /= Screen.width;
            anchorMin.y /= Screen.height;
            anchorMax.x /= Screen.width;
            anchorMax.y /= Screen.height;

            rectTransform.anchorMin = anchorMin;
            rectTransform.anchorMax = anchorMax;

            appliedSafeArea = safeArea;
            appliedScreenSize = new Vector2Int(Screen.width, Screen.height);
        }
    }
}
