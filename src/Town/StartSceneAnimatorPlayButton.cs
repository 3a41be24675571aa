/*
 * Scale-animates the start-scene play button and keeps one tween at a time in logoTween. AnimateIn
 * grows the button from 0 to 1.3 in 0.3 seconds, settles it to 0.9 in 0.45 seconds, and then hands
 * off to an endless idle pulse between 0.9 and 1.0. AnimateOut shrinks the button to zero and can
 * report when it finishes. Every public method kills the current tween first, so a new state
 * always replaces the old one.
 */
using System;
using UnityEngine;
using ZenvoRix;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town
{
    public class StartSceneAnimatorPlayButton : MonoBehaviour, IInitializeable
    {
        [SerializeField] Transform playButton;

        Tween logoTween;

        public void Initialize()
        {
            HideImmediately();
        }

        private void OnDestroy()
        {
            TryKillLogoTween();
        }
        public void AnimateIn()
        {
            TryKillLogoTween();
            // Starts from zero so the grow step always covers the full range, even if a previous
            // animation stopped partway.
            playButton.localScale = Vector3.zero;
            var sequence = DOTween.Sequence();
            var toBig = playButton.DOScale(1.3f * Vector3.one, 0.3f).SetEase(Ease.OutQuad);
            var toNormal = playButton.DOScale(0.9f * Vector3.one, 0.45f).SetEase(Ease.OutQuad);
            sequence.Append(toBig);
            sequence.Append(toNormal);
            // When the sequence completes, control passes to the idle pulse, which replaces the
            // sequence in logoTween.
            sequence.OnComplete(AnimateIdle);
            logoTween = sequence;
        }

        private void AnimateIdle()
        {
            TryKillLogoTween();
            // Sets 0.9 so the pulse starts from the same point whether it follows AnimateIn or
            // ShowImmediately.
            playButton.localScale = 0.9f * Vector3.one;
            logoTween = playButton.DOScale(Vector3.one, 0.8f);
            logoTween.SetEase(Ease.InOutSine);
            // -1 loops forever; Yoyo swings the scale back and forth between 0.9 and 1.0, 0.8
            // seconds each way.
            logoTween.SetLoops(-1, LoopType.Yoyo);
        }

        public void AnimateOut(Action OnAnimatedOut = null, float duration = 0.6f)
        {
            TryKillLogoTween();
            logoTween = playButton.DOScale(Vector3.zero, duration);
            logoTween.SetEase(Ease.InBack);
            // The callback runs only if the shrink completes; if another method kills this tween
            // first, it never fires.
            if(OnAnimatedOut != null)
            {
                logoTween.OnComplete(() =>
                {
                    OnAnimatedOut();
                });
            }
        }

        public void ShowImmediately()
        {
            // Showing starts the idle pulse at once instead of leaving the button at a fixed
            // scale.
            AnimateIdle();
        }

        public void HideImmediately()
        {
            TryKillLogoTween();
            playButton.localScale = Vector3.zero;
        }

        private void TryKillLogoTween()
        {
            if (logoTween != null)
                logoTween.Kill();
        }
    }
}
