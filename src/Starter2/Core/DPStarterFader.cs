/*
 * Shows, hides or fades the alpha of one serialized UI Image. Each fade resets the alpha to its
 * start value, then crossfades to the other end and calls back after the same time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Starter2.Core
{
    public class DPStarterFader : MonoBehaviour
    {
        [SerializeField] private Image image;

        public void Show()
        {
            // Show and Hide switch the component on and off rather than changing alpha, so a fade
            // on a hidden image is not seen.
            image.enabled = true;
        }

        public void Hide()
        {
            image.enabled = false;
        }

        public void FadeIn(float time, System.Action callback)
        {
            Fade(true, time, callback);
        }

        public void FadeOut(float time, System.Action callback)
        {
            Fade(false, time, callback);
        }

        private void Fade(bool isFadeIn, float time, System.Action callback)
        {
            // Start fully transparent if FadeIn, fully opaque otherwise
            image.canvasRenderer.SetAlpha(isFadeIn ? 0.0f : 1.0f);
        
            // Crossfade to opposite opacity
            image.CrossFadeAlpha(isFadeIn ? 1.0f : 0.0f, time, false);

            // The crossfade (ignoreTimeScale false) and WaitForSeconds both use scaled time, so
            // the callback stays in step with the fade.
            StartCoroutine(DelayActionRoutine(callback, time));
        }

        private IEnumerator DelayActionRoutine(System.Action action, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            action?.Invoke();
        }
    }
}
