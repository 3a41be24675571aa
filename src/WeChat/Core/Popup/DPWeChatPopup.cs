/*
 * Shows a full-screen image popup that survives scene loads. The owner stores bytes with SetImage,
 * then AnimateIn builds a texture from them, activates the object and plays the show animation.
 * Buttons stay non-interactable until that animation completes. A blocker or close tap raises
 * OnCloseButtonTapped, an image tap raises OnOpenWeChatSubscriptionButtonTapped, and Escape raises
 * OnBackButtonTapped. These handlers only raise the event; hiding happens when a listener calls
 * AnimateOut, which disables the buttons and destroys the texture once the hide finishes.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Assertions;
using DRATEREX.WeChat.Analytics;
using DPParentsLock;

namespace DRATEREX.WeChat.Core.Popup
{
    public class DPWeChatPopup : MonoBehaviour
    {
        public event System.Action OnOpenWeChatSubscriptionButtonTapped;
        public event System.Action OnBackButtonTapped;
        public event System.Action OnCloseButtonTapped;

        [UsedImplicitly, SerializeField] private RawImage popupRawImage;
        [UsedImplicitly, SerializeField] private Button     btn_PopupRawImage;
        [UsedImplicitly, SerializeField] private Button     btn_Close;
        [UsedImplicitly, SerializeField] private Button     btn_Blocker;
        [UsedImplicitly, SerializeField] private Image      img_Blocker;

        [UsedImplicitly, SerializeField] private Transform popupTransform;

        private byte[] popupImageBytes;
        private Texture2D popupImage;

        public void Initialize()
        {
            DontDestroyOnLoad(gameObject);
            btn_Blocker.onClick.AddListener(() => { HidePopupAndHandleEvent(OnCloseButtonTapped); });
            btn_Close.onClick.AddListener(() => { HidePopupAndHandleEvent(OnCloseButtonTapped); });
            btn_PopupRawImage.onClick.AddListener(() => { HidePopupAndHandleEvent(OnOpenWeChatSubscriptionButtonTapped); });
            // Buttons start disabled so taps before the first show animation completes are
            // ignored.
            ToggleButtonsInput(false);
        }

        private void Update()
        {
            // Update runs only while the object is active, so this fires during a show or hide
            // animation too. It is skipped while the parents lock is active and visible.
            if (Input.GetKeyDown(KeyCode.Escape) && !DPParentsLockManager.IsActiveAndVisible)
            {
                OnBackButtonTapped?.Invoke();
            }
        }

        public bool HasImage()
        {
            // True once any bytes have been stored, even before they have been decoded into a
            // texture.
            return popupImageBytes != null;
        }

        public void AnimateIn()
        {
            // The texture is rebuilt from the stored bytes on every show.
            ApplyNewPopupImage();
            gameObject.SetActive(true);
            DPWeChatPopupAnimator.Instance.AnimateInPopup(img_Blocker, popupTransform, OnAnimateInComplete);
        }

        private void OnAnimateInComplete()
        {
            ToggleButtonsInput(true);
        }

        /// <summary>
        /// Clears out old image and creates the new one.
        /// </summary>
        public void ApplyNewPopupImage()
        {
            ClearPopupImage();
            // The previous texture is destroyed first. The new one starts at 0x0, and LoadImage
            // replaces its size from the encoded image data.
            popupImage = new Texture2D(0, 0, TextureFormat.ARGB32, false)
            {
                wrapMode = TextureWrapMode.Clamp
            };
            popupImage.Apply(true);
            popupImage.LoadImage(popupImageBytes);
            popupRawImage.texture = popupImage;
        }

        public void SetImage(byte[] imageBytes)
        {
            // Only stores the bytes. They become visible through ApplyNewPopupImage or the next
            // AnimateIn.
            popupImageBytes = imageBytes;
        }

        public void AnimateOut()
        {
            ToggleButtonsInput(false);
            DPWeChatPopupAnimator.Instance.AnimateOutPopup(img_Blocker, popupTransform, OnAnimateOutComplete);
        }

        private void OnAnimateOutComplete()
        {
            gameObject.SetActive(false);
            // The texture is freed after the hide completes, but the bytes are kept. HasImage
            // therefore stays true and the next AnimateIn rebuilds the image.
            ClearPopupImage();
        }

        private void HidePopupAndHandleEvent(System.Action clickEvent)
        {
            // A null delegate means no listeners, so nothing is raised.
            if (clickEvent == null) return;
            clickEvent();
        }

        private void ClearPopupImage()
        {
            if (popupImage != null)
            {
                // DestroyImmediate frees the texture at once. Unity's == null then treats the
                // field as null, so a second clear does nothing.
                DestroyImmediate(popupImage);
            }
        }

        private void ToggleButtonsInput(bool enable)
        {
            btn_PopupRawImage.interactable = enable;
            btn_Close.interactable = enable;
            btn_Blocker.interactable = enable;
        }
    }
}
