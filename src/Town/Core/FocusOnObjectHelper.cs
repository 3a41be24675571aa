/*
 * Highlights one object by fading in a mask renderer and lifting the object's sorting above it.
 * One mask object is loaded from Resources on the first Focus outside town loading and kept in a
 * static instance. The focused object's layer and order are saved, moved to the Dock layer just
 * above the mask, and restored on CancelFocus or when another object is focused. Fades are DOTween
 * tweens on the mask alpha, and each new fade kills the one before it.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
    public class FocusOnObjectHelper : MonoBehaviour
    {
        /// <summary>
        /// The mask sits at this order on the Dock layer and the focused object goes one above it,
        /// at 101.
        /// </summary>
        const int MASK_ORDER = 100;
        const float FADE_DURATION = 0.3f;

        private static FocusOnObjectHelper instance;

        private SVGImporter.SVGRenderer render;
        private DG.Tweening.Tweener tweener;

        private ISortingProxy focusObject;
        private int layerBackup;
        private int orderBackup;

        /// <summary>
        /// The mask's alpha as loaded, used as the fade-in target; the mask then starts at alpha 0.
        /// </summary>
        private float fadeOutAlpha;

        public static void Focus(ISortingProxy focusObject)
        {
            if (instance == null && !TownLoader.IsLoading())
            {
                GameObject maskPrefab = GameObject.Instantiate(Resources.Load<GameObject>("FocusOnObjectHelper"));
                maskPrefab.transform.position = Vector3.zero;
                instance = maskPrefab.GetComponent<FocusOnObjectHelper>();
                instance.Initialize();
            }

            if (instance != null)
            {
                instance.SetFocusParameters(focusObject);
                instance.FadeOutBackground();
            }
        }

        public static void CancelFocus()
        {
            if (instance != null)
            {
                instance.ResetFocusParameters();
                instance.FadeInBackground();
            }
        }

        void Initialize()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }

            render = GetComponentInChildren<SVGImporter.SVGRenderer>();
            render.sortingLayerName = "Dock";
            render.sortingOrder = MASK_ORDER;

            fadeOutAlpha = render.color.a;
            SetRenderAlpha(0.0f);
        }

        private void OnDestroy()
        {
            KillTween();

            if (instance == this)
            {
                instance = null;
            }
        }

        private void SetFocusParameters(ISortingProxy focusObject)
        {
            // The previous object is restored first so its saved sorting is not overwritten and
            // lost.
            if (this.focusObject != null)
            {
                ResetFocusParameters();
            }

            this.focusObject = focusObject;
            layerBackup = focusObject.GetSortingLayerValue();
            orderBackup = focusObject.GetOrderInLayer();

            focusObject.SetSortingLayerValueAndOrder(SortingLayer.GetLayerValueFromName("Dock"), MASK_ORDER + 1);
        }

        private void ResetFocusParameters()
        {
            if (focusObject != null)
            {
                focusObject.SetSortingLayerValueAndOrder(layerBackup, orderBackup);
                focusObject = null;
                layerBackup = 0;
                orderBackup = 0;
            }
        }

        private void KillTween()
        {
            // Only a tween that is still playing is killed.
            if (tweener != null && tweener.IsPlaying())
            {
                tweener.Kill();
            }
        }

        private void FadeInBackground()
        {
            KillTween();
            // Duration scales with the current alpha: fading from 0.6 to 0 takes 0.6 × 0.3 = 0.18
            // seconds.
            tweener = DOTween.To(SetRenderAlpha, render.color.a, 0.0f, render.color.a * FADE_DURATION);
        }

        private void FadeOutBackground()
        {
            KillTween();
            // Duration scales with the remaining gap: fading from 0 to a loaded alpha of 0.5 takes
            // 0.15 seconds.
            tweener = DOTween.To(SetRenderAlpha, render.color.a, fadeOutAlpha, (fadeOutAlpha - render.color.a) * FADE_DURATION);
        }

        private void SetRenderAlpha(float alpha)
        {
            Color color = render.color;
            color.a = alpha;
            render.color = color;
        }
    }
}
