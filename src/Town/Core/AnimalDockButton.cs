/*
 * Passes its touches to AnimalDock through OnButtonTouch and swaps its icon between the open and
 * close art. It also draws attention with a looping vertical pulse that starts a delay after
 * ResetScaleTween. StopScale cancels both the pending start and the pulse and restores the scale.
 */
using System;
using System.Collections;
using DG.Tweening;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class AnimalDockButton : MonoBehaviour
    {
        [SerializeField]private SVGImporter.SVGRenderer svgRender;
        [SerializeField]private SVGImporter.SVGAsset svgOpen;
        [SerializeField]private SVGImporter.SVGAsset svgClose;
        [SerializeField]private AnimationCurve scaleCurve;

        public Action OnButtonTouch;
        private const float scaleDelayTime = 10f;
        private Tweener scaleTween;
        private IEnumerator scaleInvoke;

        public void Initialize()
        {
            SwitchSvg(false);
        }

        private void OnDestroy()
        {
            KillScaleTween();
        }

        public void OnTouch()
        {
            if (OnButtonTouch != null)
            {
                OnButtonTouch();
            }
        }

        public void ResetScaleTween()
        {
            KillScaleTween();
            // Cancelling first keeps a single pending pulse start, so each call restarts the full
            // delay.
            InvokeHelper.CancelInvoke(scaleInvoke);
            scaleInvoke = InvokeHelper.Invoke(ScaleDockButton, scaleDelayTime);
        }

        public void StopScale()
        {
            KillScaleTween();
            InvokeHelper.CancelInvoke(scaleInvoke);
            transform.localScale = Vector3.one;
        }

        public void SwitchSvg(bool isOpen)
        {
            // An open dock shows the close icon and a closed dock shows the open icon.
            svgRender.vectorGraphics = isOpen ? svgClose : svgOpen;
        }

        private void ScaleDockButton()
        {
            KillScaleTween();
            // Loops forever, yoyoing between the current y scale and 1.04, each way taking 2 and
            // shaped by scaleCurve.
            scaleTween = transform.DOScaleY(1.04f, 2f).SetEase(scaleCurve).SetLoops(-1, LoopType.Yoyo);
        }

        private void KillScaleTween()
        {
            if (scaleTween != null)
            {
                scaleTween.Kill();
            }
        }
    }
}
