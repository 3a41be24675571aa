/*
 * Store screen view. Initialize collects the close, restore and reset buttons and the no-internet
 * indicator, builds an item pool from the item views already in the hierarchy, and settles the
 * layout once. Interaction is blocked and restored by toggling the listed GraphicRaycasters, with
 * a cancellable delayed re-enable after an IAP lock. Show turns off multi-touch and raises the
 * camera depth; Hide turns multi-touch back on only if Show had turned it off. Each frame, an
 * Escape press, which on Android includes the back button, clicks the close button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UnityStoreUI : MonoBehaviour, IStoreUI
    {
        /// <summary>
        /// Set on Show, so this camera renders after cameras with a lower depth and the store is
        /// drawn on top of them.
        /// </summary>
        private const int OnScreenCameraDepth = 95;

        [SerializeField] private float _enableInteractionDelay = 1.5f;
        [SerializeField] private Image _backgroundImage;
        [SerializeField] private Camera _camera;
        [SerializeField] private UnityUIItem _storeItemPrefab;
        [SerializeField] private Transform _scrollViewContentTransform;
        [SerializeField] protected RectTransform _contentTransform;
        [SerializeField] private LoadingCircle _loadingAnimation;
        [SerializeField] private GraphicRaycaster[] _togglableGraphicRaycasters;

        /// <summary>
        /// -1 means no delayed enable is pending; otherwise it holds the ID returned by
        /// DPIAPInvokeHelper.Invoke.
        /// </summary>
        private int _enableInteractionInvokeID = -1;

        private StoreUIController _controller;
        private NoInternetIndicator _noInternetIndicator;
        private UIItemInstantiator _itemInstantiator;

        /// <summary>
        /// Records that multi-touch was on when Show turned it off, so Hide restores only what Show
        /// changed.
        /// </summary>
        private bool multiTouchEnabled;

        public bool OnScreen
        {
            // Uses activeInHierarchy, so an inactive parent also makes this false.
            get { return gameObject.activeInHierarchy; }
        }

        public IUIButton CloseButton
        {
            private set;
            get;
        }

        public IUIButton RestoreButton
        {
            private set;
            get;
        }

        public IUIButton ResetPurchasesButton
        {
            private set;
            get;
        }

        public UIItemPool StoreItemsPool
        {
            private set;
            get;
        }

        public Color32 BackgroundColor
        {
            set { _backgroundImage.color = value.ConvertToOpaqueColor32(); }
        }

        public void Initialize()
        {
            CloseButton = GetComponentInChildren<CloseButton>();
            // The lookups passing true also find inactive objects; the close button lookup above
            // finds only active ones.
            RestoreButton = GetComponentInChildren<RestoreButton>(true);
            ResetPurchasesButton = GetComponentInChildren<ResetPurchasesButton>(true);
            _noInternetIndicator = GetComponentInChildren<NoInternetIndicator>(true);

            SetUpItemPools();
            
            // The safe-area scaler is applied once and the scroll view is sized from the result.
            // Canvases are then refreshed so layout values are current, and the scaler is
            // destroyed so it no longer adjusts the layout.
            var safeAreaScaler = GetComponent<DRATEREX.Base.DPSafeAreaScaler>();
            
            safeAreaScaler.ForceUpdate();
            AdjustScrollViewSize();
            Canvas.ForceUpdateCanvases();
            Destroy(safeAreaScaler);
        }

        public void EnableInteraction()
        {
            // Cancels any pending delayed enable so it cannot fire after this immediate one, then
            // clears the ID.
            DPIAPInvokeHelper.CancelInvoke(_enableInteractionInvokeID);
            _enableInteractionInvokeID = -1;
            ToggleGraphicRaycasters(true);
        }

        public void EnableInteractionAfterIAPLock()
        {
            DPIAPInvokeHelper.CancelInvoke(_enableInteractionInvokeID);
            // Each call restarts the delay: with the default 1.5 s, calls at t=0 and t=1 enable
            // interaction at t=2.5.
            _enableInteractionInvokeID = DPIAPInvokeHelper.Invoke(EnableInteraction, _enableInteractionDelay);
        }

        public void DisableInteraction()
        {
            // Leaves any pending delayed enable in place, so one scheduled earlier still turns the
            // raycasters back on when it fires.
            ToggleGraphicRaycasters(false);
        }

        private void ToggleGraphicRaycasters(bool enable)
        {
            foreach (var raycaster in _togglableGraphicRaycasters)
            {
                raycaster.enabled = enable;
            }
        }

        private void SetUpItemPools()
        {
            // Includes inactive children, so every item view already in the hierarchy is
            // initialized and seeded into the pool. The pool also gets the instantiator, which
            // clones the prefab under the scroll content.
            var itemsToPool = GetComponentsInChildren<IUIItem>(true);
            var items = new List<IUIItem>();

            foreach (var itemToPool in itemsToPool)
            {
                itemToPool.Initialize();
                items.Add(itemToPool);
            }

            _itemInstantiator = new UIItemInstantiator(_storeItemPrefab, _scrollViewContentTransform);
            StoreItemsPool = new UIItemPool(items.ToArray(), _itemInstantiator);
        }

        public void Show()
        {
            // Only a true value is recorded. If multi-touch was already off, Hide leaves it off. A
            // second Show keeps the flag from the first one, so Hide still restores it.
            if (Input.multiTouchEnabled)
            {
                multiTouchEnabled = true;
            }

            Input.multiTouchEnabled = false;

            gameObject.SetActive(true);
            // Forces a layout pass right after activation so sizes are current before the frame
            // renders.
            Canvas.ForceUpdateCanvases();
            _camera.depth = OnScreenCameraDepth;
        }
        /// <summary>
        /// Empty in this class; UnityStoreUILandscape overrides it to stretch the content. It is
        /// called from Initialize after the safe-area update.
        /// </summary>
        protected  virtual void AdjustScrollViewSize()
        {
            
        }

        public void Hide()
        {
            if (multiTouchEnabled)
            {
                Input.multiTouchEnabled = multiTouchEnabled;
                multiTouchEnabled = false;
            }
            
            gameObject.SetActive(false);
        }

        public void HandleBoughtItem(IUIItem unavailableItem)
        {
            // The cast requires the item to be a UnityUIItem; making it the last sibling moves it
            // to the end of its parent's layout order.
            var unityUIItem = (UnityUIItem)unavailableItem;
            unityUIItem.transform.SetAsLastSibling();
        }

        public void ShowNoInternetIndicator()
        {
            _noInternetIndicator.gameObject.SetActive(true);
        }

        public void HideNoInternetIndicator()
        {
            _noInternetIndicator.gameObject.SetActive(false);
        }

        public void ShowLoadingAnimation()
        {
            _loadingAnimation.Play();            
        }

        public void HideLoadingAnimation()
        {
            _loadingAnimation.Stop();
        }

        public void HideRestoreButton()
        {
            RestoreButton.Hide();
        }

        public void ShowResetPurchasesButton()
        {
            ResetPurchasesButton.Show();
        }

        public void PlayVideo(string videoURL)
        {
            // Opens the URL through Application.OpenURL instead of playing it inside the store.
            Application.OpenURL(videoURL);
        }

        private void Update()
        {
            HandleAndroidBackButton();
        }

        private void HandleAndroidBackButton()
        {
            // Update runs only while this behaviour is active, so Escape closes the store only
            // while it is shown.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CloseButton.Click();
            }
        }
    }
}
