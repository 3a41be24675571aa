/*
 * Starter overlay that shows the shop entrance button and an optional exclamation badge.
 * Initialize finds the OpenShopButton among the children and must run before Show or Hide. Showing
 * activates the object and slides the button in. Hiding slides the button out and deactivates the
 * object only when the exit callback fires. The three interaction methods have empty bodies.
 */
using UnityEngine;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    /// <summary>
    /// For initializing and changing the color of the shop button. Mostly used to notify user to use the button.
    /// </summary>
    public class UnityStarterUI : MonoBehaviour, IStarterUI
    {
        [SerializeField] private GameObject _exclamationPoint;
        private ShopEntranceUIController _controller;

        public IUIButton ShopButton
        {
            get;
            private set;
        }
        
        public void DisplayExclamationPoint()
        {
            _exclamationPoint.SetActive(true);
        }

        public void HideExclamationPoint()
        {
            _exclamationPoint.SetActive(false);
        }

        public void Initialize()
        {
            // Initialize assigns ShopButton from an OpenShopButton lookup, which is what lets Show
            // and Hide cast it back.
            ShopButton = GetComponentInChildren<OpenShopButton>();
            ShopButton.Initialize();
        }

        public void EnableInteraction()
        {
        }

        public void EnableInteractionAfterIAPLock()
        {
        }

        public void DisableInteraction()
        {
        }

        public void Show()
        {
            // The object is activated first, so it is visible while the button tweens in.
            gameObject.SetActive(true);
            ((OpenShopButton)ShopButton).Enter();
        }
        
        public void Hide()
        {
            ((OpenShopButton)ShopButton).Exit(HideUI);
        }

        /// <summary>
        /// Runs as the Exit callback. If the button was never entered, Exit returns early and this
        /// never runs, so the object stays active.
        /// </summary>
        private void HideUI()
        {
            gameObject.SetActive(false);
        }
    }
}
