/*
 * Plays two endless idle loops on the moon, both started by Initialize. The blink animation
 * restarts 1 to 5 seconds after OnBlinkAnimationComplete is called. The rotation picks a swing, a
 * slow left spin or a fast right spin at random, then schedules the next pick 2 to 5 seconds after
 * it finishes. Only the current rotation sequence is killed in OnDestroy.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
    public class DayNightMoonAnimation : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        private Transform bottomPivot;
        [SerializeField]
        private Transform centerPivot;
        [SerializeField]
        private StreetSVGAnimator blinkAnimation;

        /// <summary>
        /// These hold the handles returned by InvokeHelper for the pending delayed calls.
        /// </summary>
        private System.Collections.IEnumerator rotateInvoke;
        private System.Collections.IEnumerator blinkInvoke;

        /// <summary>
        /// Each Play* builder assigns this field, and PlayRotateAnimation then attaches the
        /// completion callback to it.
        /// </summary>
        private Sequence sequence;

        void OnDestroy()
        {
            KillSequence();
        }

        private void KillSequence()
        {
            if (sequence != null && sequence.IsActive())
            {
                sequence.Kill(false);
            }
        }

        public void Initialize()
        {
            PlayBlinkAnimation();
            PlayRotateAnimation();
        }

        #region Blink
        private void PlayBlinkAnimation()
        {
            blinkAnimation.Restart();
        }

        public void OnBlinkAnimationComplete()
        {
            // The float Random.Range includes both ends, so the delay is anywhere from 1 to 5
            // seconds.
            blinkInvoke = InvokeHelper.Invoke(PlayBlinkAnimation, Random.Range(1f,5f));
        }
        #endregion

        #region RotateAnimation
        private void PlayRotateAnimation()
        {
            // Killing the sequence first means only one rotation sequence drives the pivots at a
            // time.
            KillSequence();

            // The integer Random.Range excludes its upper bound, so it yields 0, 1 or 2 and every
            // case is reachable.
            switch (Random.Range(0, 3))
            {
                case 0:
                    sequence = PlaySwingAnimation();
                    break;
                case 1:
                    sequence = PlayLeftRotateAnimation();
                    break;
                case 2:
                    sequence = PlayRightAnimation();
                    break;
            }

            sequence.OnComplete(OnRotateAnimationComplete);
        }

        private Sequence PlaySwingAnimation()
        {
            sequence = DOTween.Sequence();
            // Append returns the sequence, so SetEase applies to the whole sequence. The moon
            // tilts the bottom pivot to 172 degrees and back to 180, 1 s each, and SetLoops(2)
            // repeats this for 4 s in total.
            sequence.Append(bottomPivot.DOLocalRotate(new Vector3(0, 0, 172), 1f, RotateMode.Fast)).SetEase(Ease.Linear);
            sequence.Append(bottomPivot.DOLocalRotate(new Vector3(0, 0, 180), 1f, RotateMode.Fast)).SetEase(Ease.Linear);
            sequence.SetLoops(2);
            
            return sequence;
        }

        private Sequence PlayLeftRotateAnimation()
        {
            sequence = DOTween.Sequence();
            // Adds one full turn of +360 degrees around the center pivot over 8 s at a linear
            // pace.
            sequence.Append(centerPivot.DOLocalRotate(new Vector3(0, 0, 360), 8f, RotateMode.LocalAxisAdd)).SetEase(Ease.Linear);
            return sequence;
        }

        private Sequence PlayRightAnimation()
        {
            sequence = DOTween.Sequence();
            // Adds one full turn the opposite way in 2 s, slowing toward the end.
            sequence.Append(centerPivot.DOLocalRotate(new Vector3(0, 0, -360), 2f, RotateMode.LocalAxisAdd)).SetEase(Ease.OutQuad);
            return sequence;
        }

        private void OnRotateAnimationComplete()
        {
            // The field is cleared before the next rotation is scheduled, so the finished sequence
            // is no longer held.
            sequence = null;
            rotateInvoke = InvokeHelper.Invoke(PlayRotateAnimation, Random.Range(2f, 5f));
        }
        #endregion
    }
}
