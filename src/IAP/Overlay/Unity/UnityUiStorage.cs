/*
 * Holds the landscape and portrait variants of both the starter UI and the store UI, assigned in
 * the inspector. Each getter returns the landscape variant when the flag is true and the portrait
 * variant otherwise, so callers decide the orientation.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UnityUIStorage : MonoBehaviour
    {
        [SerializeField] private UnityStarterUI _starterLandscape;
        [SerializeField] private UnityStarterUI _starterPortrait;
        
        [SerializeField] private UnityStoreUI _storeLandscape;
        [SerializeField] private UnityStoreUI _storePortrait;

        public UI.IStarterUI GetStarterUI(bool isLandscape)
        {
            if (isLandscape)
            {
                return _starterLandscape;
            }
            return _starterPortrait;
        }

        public UI.IStoreUI GetStoreUI(bool isLandscape)
        {
            if (isLandscape)
            {
                return _storeLandscape;
            }

            return _storePortrait;
        }
    }
}
