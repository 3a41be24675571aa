/*
 * Blocker shown over a locked scene. Each tap on its raycast receiver shakes the lock icon left
 * and right, with smaller swings each time, then returns it to rest.
 */
using DG.Tweening;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class IAPLockSceneBlocker : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        private Transform lockTransform;

        private Sequence lockTween;

        public void Initialize()
        {
            // Taps are heard only if a DPRaycastReceiver sits on the same object. Without one, the
            // blocker never reacts.
            DPRaycastReceiver receiver = GetComponent<DPRaycastReceiver>();
            if (receiver != null)
            {
                receiver.OnTouch += OnScreenPressed;
            }
        }

        private void OnDestroy()
        {
            if (lockTween != null)
            {
                lockTween.Kill();
            }
        }

        private void OnScreenPressed(DPRaycastHit hit)
        {
            // A tap during a running shake is ignored, because lockTween stays set until the
            // sequence finishes.
            if (lockTween == null)
            {
                lockTween = TweenButton();
            }
        }

        /// <summary>
        /// The step fractions add up to 1.0, so one shake lasts 0.75 s: 0.075 s to -25°, four 0.15
        /// s swings (25, -25, 15, -15), and 0.075 s back to 0°.
        /// </summary>
        private Sequence TweenButton()
        {
            const float TWEEN_TIME = 0.75f;
            Sequence sequence = DOTween.Sequence();
            sequence.Append(lockTransform.DORotate(new Vector3(0, 0, -25f), 0.1f * TWEEN_TIME).SetEase(Ease.InOutCirc));
            sequence.Append(lockTransform.DORotate(new Vector3(0, 0, 25f), 0.2f * TWEEN_TIME).SetEase(Ease.InOutCirc));
            sequence.Append(lockTransform.DORotate(new Vector3(0, 0, -25f), 0.2f * TWEEN_TIME).SetEase(Ease.InOutCirc));
            sequence.Append(lockTransform.DORotate(new Vector3(0, 0, 15f), 0.2f * TWEEN_TIME).SetEase(Ease.InOutCirc));
            sequence.Append(lockTransform.DORotate(new Vector3(0, 0, -15f), 0.2f * TWEEN_TIME).SetEase(Ease.InOutCirc));
            sequence.Append(lockTransform.DORotate(new Vector3(0, 0, 0f), 0.1f * TWEEN_TIME).SetEase(Ease.InOutCirc));
            sequence.OnComplete(OnTweenComplete);

            return sequence;
        }

        /// <summary>
        /// Clearing the reference lets the next tap start a new shake.
        /// </summary>
        private void OnTweenComplete()
        {
            lockTween = null;
        }
    }
}
