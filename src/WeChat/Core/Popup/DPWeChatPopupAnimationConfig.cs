/*
 * Holds the timings and easings used by the popup animator. The panel scales up over 0.6 s with a
 * back-out overshoot and down over 0.5 s with back-in. The blocker fades 0→1 on show and back to 0
 * on hide, each over 0.4 s.
 */
using DRATEREX.Base.Tween;

namespace DRATEREX.WeChat.Core.Popup
{
    public class DPWeChatPopupAnimationConfig
    {
        #region POPUP
        public const float PanelScaleUpDuration = 0.6f;
        public const DPTweenEaseType PanelScaleUpEaseType = DPTweenEaseType.BackOut;

        public const float PanelScaleDownDuration = 0.5f;
        public const DPTweenEaseType PanelScaleDownEaseType = DPTweenEaseType.BackIn;
        #endregion

        #region BLOCKER
        /// <summary>
        /// A zero duration snaps the blocker to transparent right before the fade-in starts.
        /// </summary>
        public const float PanelBlockerImgFadeInitializeAlpha = 0f;
        public const float PanelBlockerImgFadeInitializeDuration = 0f;

        public const float PanelBlockerImgFadeInAlpha = 1f;
        public const float PanelBlockerImgFadeInDuration = 0.4f;

        public const float PanelBlockerImgFadeOutAlpha = 0f;
        public const float PanelBlockerImgFadeOutDuration = 0.4f;
        #endregion
    }
}
