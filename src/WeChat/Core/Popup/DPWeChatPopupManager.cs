/*
 * Owns the single DPWeChatPopup, instantiated from Resources, and tracks it with two flags.
 * _isShowing is set while the popup is shown; _isWaitingToShow is set when a show was requested
 * before an image existed. TryAnimateInPopup and TryAnimateOutPopup drive the popup, and its
 * button events become analytics calls plus OnPopupTapped and OnPopupClosed. Initialize must run
 * before any other member, since all of them use _popup.
 */
using DRATEREX.WeChat.Analytics;
using UnityEngine;

namespace DRATEREX.WeChat.Core.Popup
{
    public class DPWeChatPopupManager
    {
        public event System.Action OnPopupTapped;
        public event System.Action OnPopupClosed;

        /// <summary>
        /// Nothing here shows the popup when an image arrives. Callers read IsWaitingToShow and
        /// call TryAnimateInPopup themselves.
        /// </summary>
        private bool _isWaitingToShow;
        private bool _isShowing;

        private DPWeChatPopup _popup;

        public bool IsWaitingToShow
        {
            get { return _isWaitingToShow; }
        }

        /// <summary>
        /// Create instance of popup.
        /// </summary>
        public void Initialize()
        {
            // Loads the prefab whose resource name equals the DPWeChatPopup class name.
            _popup = Object.Instantiate(Resources.Load<GameObject>(typeof(DPWeChatPopup).Name)).GetComponent<DPWeChatPopup>();
            _popup.OnOpenWeChatSubscriptionButtonTapped += Popup_OnOpenWeChatSubscriptionButtonTapped;
            _popup.OnCloseButtonTapped += Popup_OnCloseButtonTapped;
            _popup.OnBackButtonTapped += OnBackButtonTapped;
            _popup.Initialize();
        }

        private void OnBackButtonTapped()
        {
            // Back closes the popup only while shown. During a hide animation _isShowing is
            // already false, so the key is ignored.
            if (_isShowing)
            {
                Popup_OnCloseButtonTapped();
            }
        }

        /// <summary>
        /// What to do when the close button is tapped.
        /// </summary>
        private void Popup_OnCloseButtonTapped()
        {
            // Shared by the close button, the blocker and back: hide first, then send the cancel
            // event, then notify listeners.
            TryAnimateOutPopup();
            DPWeChatAnalyticsHelper.SendPopupCancelEvent();
            if (OnPopupClosed == null) return;
            OnPopupClosed();
        }

        /// <summary>
        /// What to do when the popup image is tapped.
        /// </summary>
        private void Popup_OnOpenWeChatSubscriptionButtonTapped()
        {
            // An image tap does not hide the popup. It only sends analytics and raises
            // OnPopupTapped.
            DPWeChatAnalyticsHelper.SendPopupTapEvent();
            if (OnPopupTapped == null) return;
            OnPopupTapped();
        }

        public void UpdatePopupImage(byte[] imageBytes)
        {
            _popup.SetImage(imageBytes);
            // New bytes are shown at once only while showing. Otherwise they are used on the next
            // AnimateIn.
            if (!_isShowing) return;
            _popup.ApplyNewPopupImage();
        }

        public bool TryAnimateInPopup()
        {
            // Returns true only when this call started the show. If already showing it returns
            // false with the flags unchanged; without an image it returns false and marks the
            // popup as waiting.
            var popupDone = false;
            if (!_isShowing)
            {
                if (_popup.HasImage())
                {
                    popupDone = true;
                    _isWaitingToShow = false;
                    _isShowing = true;
                    _popup.AnimateIn();
                    DPWeChatAnalyticsHelper.SendPopupShownEvent();
                }
                else
                {
                    _isWaitingToShow = true;
                }
            }
            return popupDone;
        }

        public bool TryAnimateOutPopup()
        {
            var popupDone = false;
            // Clears the waiting flag even when nothing is shown, cancelling a pending show.
            _isWaitingToShow = false;
            if (_isShowing)
            {
                _isShowing = false;
                _popup.AnimateOut();
                popupDone = true;
            }
            return popupDone;
        }

        public void SetPopupWaitingToShow()
        {
            // Marks a show as pending without checking for an image.
            _isWaitingToShow = true;
        }

        public void ParentsLockSuccess()
        {
            DPWeChatAnalyticsHelper.SendParentsLockSuccessEvent();
        }
    }
}
