/*
 * Base coordinator for the start-scene intro, which owns the logo and play-button animators.
 * isSkippable is true from StartAnimation until EndAnimation, a skip, or an immediate final show.
 * TrySkipAnimation uses that flag once and hands off to the virtual SkipAnimation, which does
 * nothing in this class. EndAnimation drops the logo in, and CloseDoor schedules the play button
 * 0.3 seconds later. AnimateInPlayButton then raises OnAnimationComplete.
 */
using System;
using UnityEngine;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town
{
    public class StartSceneGlobalAnimator : MonoBehaviour, IInitializeable
    {
        [SerializeField] StartSceneAnimatorLogo animatorLogo;
        [SerializeField] StartSceneAnimatorPlayButton animatorPlayButton;

        protected bool isSkippable = false;
        public event Action OnAnimationComplete;

        public virtual void Initialize()
        {
            animatorLogo.Initialize();
            animatorPlayButton.Initialize();
        }

        public bool TrySkipAnimation(Action OnAnimationSkippingInProgress, Action OnAnimationSkipped)
        {
            bool skipping = false;
            if (isSkippable)
            {
                skipping = true;
                // The flag is cleared before the skip runs, so a second call returns false.
                isSkippable = false;
                SkipAnimation(OnAnimationSkippingInProgress, OnAnimationSkipped);
                // Runs after SkipAnimation, so it also cancels any Invoke an override schedules
                // there, as well as a pending AnimateInPlayButton.
                CancelInvoke();
            }

            return skipping;
        }

        protected virtual void SkipAnimation(Action OnAnimationSkippingInProgress, Action OnAnimationSkipped)
        {

        }

        protected void HandleOnShutterAnimatedIn(Action OnShutterAnimatedIn)
        {
            // The final state is shown before the callback runs, so the callback sees the logo and
            // button in place.
            ShowFinalAnimationImmediately();
            if (OnShutterAnimatedIn != null)
                OnShutterAnimatedIn();
        }

        public virtual void ShowFinalAnimationImmediately()
        {
            isSkippable = false;
            // Cancels a pending AnimateInPlayButton so the button's grow animation does not
            // replace the idle pulse started below.
            CancelInvoke();
            animatorLogo.ShowImmediately();
            animatorPlayButton.ShowImmediately();
        }

        public virtual void AnimateOutPlayButton(Action OnAnimatedOut = null, float duration = 0.6f)
        {
            animatorPlayButton.AnimateOut(OnAnimatedOut,duration);
        }

        public virtual void StartAnimation()
        {
            isSkippable = true;
        }

        public virtual void EndAnimation()
        {
            isSkippable = false;
            animatorLogo.AnimateIn();
        }

        protected virtual void CloseDoor()
        {
            // Invoke finds the method by its string name, so renaming AnimateInPlayButton breaks
            // it silently.
            Invoke("AnimateInPlayButton", 0.3f);
        }

        protected void AnimateInPlayButton()
        {
            animatorPlayButton.AnimateIn();
            // Fires as soon as the button's grow animation starts, not when it finishes.
            if (OnAnimationComplete != null)
                OnAnimationComplete();
        }
    } 
}
