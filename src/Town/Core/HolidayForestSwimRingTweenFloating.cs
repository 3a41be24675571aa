/*
 * Makes this object bob up and down forever by tweening its local Y down by distance and back over
 * duration with InOutQuad easing; with distance 0.2 it swings between y and y - 0.2.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
    public class HolidayForestSwimRingTweenFloating : MonoBehaviour
    {
        [SerializeField]
        private float distance;
        [SerializeField]
        private float duration;

        private void Start()
        {
            if (Application.isPlaying)
            {
                // Kills any tweens already on this transform first, so a second Start does not
                // stack a competing loop on the same axis.
                transform.DOKill();
                transform.DOLocalMoveY(transform.localPosition.y - distance, duration).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            }
        }
    }
}
