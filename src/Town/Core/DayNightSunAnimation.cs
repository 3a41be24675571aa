/*
 * Plays two endless idle loops on the sun, both started by Initialize. The border spins two full
 * turns in 12 s and starts again after a random delay between minInterval and maxInterval. The
 * body animator gets a randomly chosen frame set from bodySVGList and restarts. When
 * OnBodyAnimationComplete is called, it schedules the next body animation after a similar random
 * delay.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using SVGImporter;

namespace DRATEREX.Town.Core
{
    public class DayNightSunAnimation : MonoBehaviour, IInitializeable
    {
        [SerializeField] private StreetSVGAnimator borderAnimation;
        [SerializeField] private StreetSVGAnimator bodyAnimation;
        [SerializeField] private float minInterval = 3f;
        [SerializeField] private float maxInterval = 6f;
        [SerializeField] private List<SVGArray> bodySVGList;

        private Tweener borderRotateTween;
        private System.Collections.IEnumerator borderRotateInvoke;
        private System.Collections.IEnumerator bodyAnimationInvoke;

        void OnDestroy()
        {
            if (borderRotateTween != null && borderRotateTween.IsActive())
            {
                borderRotateTween.Kill(false);
            }
        }

        public void Initialize()
        {
            PlayBorderRotateAniamtion();
            PlayRandomBodyAnimation();
        }

        #region Border Animation
        private void PlayBorderRotateAniamtion()
        {
            // With -720 degrees and FastBeyond360 the border makes two complete clockwise turns
            // instead of taking the shortest path to the angle.
            borderRotateTween = borderAnimation.transform.DOLocalRotate(new Vector3(0, 0, -720), 12f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            borderRotateTween.OnComplete(OnBorderRotateAnimationComplete);
        }

        private void OnBorderRotateAnimationComplete()
        {
            borderRotateInvoke = InvokeHelper.Invoke(PlayBorderRotateAniamtion, GetRandomDelayTime());
        }
        #endregion

        #region Body Animation
        private void PlayRandomBodyAnimation()
        {
            // bodySVGList must hold at least one entry. The integer range excludes Count, so every
            // index from 0 to Count - 1 can be picked.
            bodyAnimation.Frames = bodySVGList[Random.Range(0, bodySVGList.Count)].svgArray;
            bodyAnimation.Restart();
        }

        public void OnBodyAnimationComplete()
        {
            bodyAnimationInvoke = InvokeHelper.Invoke(PlayRandomBodyAnimation, GetRandomDelayTime());
        }
        #endregion

        private float GetRandomDelayTime()
        {
            // With the defaults this returns a delay from 3 to 6 seconds.
            return UnityEngine.Random.Range(minInterval, maxInterval);
        }

        /// <summary>
        /// Wraps each frame array so a list of arrays can be serialized, since Unity does not
        /// serialize nested arrays directly.
        /// </summary>
        [System.Serializable]
        public struct SVGArray
        {
            public SVGAsset[] svgArray;
        }
    }
}
