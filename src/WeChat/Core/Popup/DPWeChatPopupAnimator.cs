/*
 * Plays the show and hide animations shared by both popup types. It fades a blocker image with
 * CrossFadeAlpha and scales a panel with the DPScale tween, using the config constants. A lazily
 * created singleton serves all callers.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DRATEREX.Base.Tween;

namespace DRATEREX.WeChat.Core.Popup
{
    public class DPWeChatPopupAnimator : MonoBehaviour
    {
        #region Singleton
        private static DPWeChatPopupAnimator _instance;

        public static DPWeChatPopupAnimator Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Created on first access as a new GameObject carrying this component and kept
                    // across scene loads. No prefab or scene setup is needed.
                    _instance = new GameObject(typeof(DPWeChatPopupAnimator).Name).AddComponent<DPWeChatPopupAnimator>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        #endregion

        public void AnimateInPopup(Image popupBlockerImg, Transform popupTransform, UnityAction onComplete = null)
        {
            // The zero-duration fade snaps alpha to 0, and the next fades it to 1 over 0.4 s. The
            // blocker therefore always fades in from transparent.
            popupBlockerImg.CrossFadeAlpha(DPWeChatPopupAnimationConfig.PanelBlockerImgFadeInitializeAlpha, DPWeChatPopupAnimationConfig.PanelBlockerImgFadeInitializeDuration, false);
            popupBlockerImg.CrossFadeAlpha(DPWeChatPopupAnimationConfig.PanelBlockerImgFadeInAlpha, DPWeChatPopupAnimationConfig.PanelBlockerImgFadeInDuration, false);
            // The tween drives onComplete, not the fade. The 0.4 s fade ends before the 0.6 s
            // scale, so the callback fires after both.
            popupTransform.DPScale(Vector3.one, DPWeChatPopupAnimationConfig.PanelScaleUpDuration, DPWeChatPopupAnimationConfig.PanelScaleUpEaseType, onComplete);
        }

        public void AnimateOutPopup(Image popupBlockerImg, Transform popupTransform, UnityAction onComplete = null)
        {
            popupBlockerImg.CrossFadeAlpha(DPWeChatPopupAnimationConfig.PanelBlockerImgFadeOutAlpha, DPWeChatPopupAnimationConfig.PanelBlockerImgFadeOutDuration, false);
            // Hiding completes when the 0.5 s shrink to zero ends. The 0.4 s fade finishes first.
            popupTransform.DPScale(Vector3.zero, DPWeChatPopupAnimationConfig.PanelScaleDownDuration, DPWeChatPopupAnimationConfig.PanelScaleDownEaseType, onComplete);
        }
    }
}
