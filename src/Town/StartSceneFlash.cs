/*
 * Fades the alpha of a child SVG renderer from 1 to 0 over one second with a cubic ease-in, then
 * disables the renderer. Flash finds the renderer on its first call and reuses it afterward.
 */
using SVGImporter;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town
{
    public class StartSceneFlash : MonoBehaviour
    {
        SVGRenderer flash;

        Color tempColor;
        Tweener flashTweener;
        private void OnDestroy()
        {
            if (flashTweener != null && flashTweener.IsPlaying())
            {
                flashTweener.Kill();
            }
        }

        public void Flash()
        {
            if (flash == null)
                flash = GetComponentInChildren<SVGRenderer>();
            flash.enabled = true;

            // DOTween.To passes each value from 1 down to 0 into SetAlpha.
            flashTweener = DOTween.To(x => SetAlpha(x), 1f, 0f, 1f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                flash.enabled = false;
            });
        }

        void SetAlpha(float alpha)
        {
            // Color is a struct, so it is copied, changed and assigned back; changing
            // flash.color.a directly would not compile.
            tempColor = flash.color;
            tempColor.a = alpha;
            flash.color = tempColor;
        }
    } 
}
