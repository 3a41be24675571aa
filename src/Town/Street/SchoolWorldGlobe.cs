/*
 * Restarts a globe's animation and plays its tap sound when the globe is touched while unwrapped
 * and Active. The touch handler is subscribed in Initialize and removed in OnDestroy. A touch
 * during a running animation is ignored, so the animation and sound cannot restart mid-run.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    using Core;
    using ZenvoRix;

    public class SchoolWorldGlobe : ItemDraggable
    {
        [SerializeField]
        private StreetSVGAnimator mAnimator;

        [SerializeField]
        private DPRaycastReceiver mReceiver;

        [SerializeField]
        private string tapSound;
        private int soundID = -1;

        public override void Initialize()
        {
            base.Initialize();
            mReceiver.OnTouch += PlayAnimation;
        }

        private void OnDestroy()
        {
            mReceiver.OnTouch -= PlayAnimation;
        }

        void PlayAnimation(DPRaycastHit touch)
        {
            if (IsWrapped() || CurrentState != ObjectState.Active)
                return;

            if (mAnimator.isPlaying)
                return;
            mAnimator.Restart();
            PlaySound();
        }

        void PlaySound()
        {
            ItemSoundManager.Instance.PlayCustomItemSound(tapSound, transform, true);
        }
    }
}
