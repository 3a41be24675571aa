/*
 * Plays feedback when its object is tapped and released: it restarts an SVG animator and plays a
 * Unity Animation, each with a sound, and starts an effect. Initialize must be called to
 * subscribe. The AnimationMode decides whether a clip that is still running is restarted or left
 * alone.
 */
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Core
{
    public class TownTapPlayAnimation : MonoBehaviour, IInitializeable
    {
        enum AnimationMode
        {
            PlayOnlyWhenIdle,
            AlwayReplay
        }

        [SerializeField]
        private ZenvoRix.DPRaycastReceiver touchReceiver;

        [SerializeField]
        private StreetSVGAnimator animator;

        [SerializeField]
        private Animation animation;

        [SerializeField]
        private AnimationMode animationMode;

        [SerializeField]
        private string touchSoundName;

        [SerializeField]
        private EffectController effect;

        public void Initialize()
        {
            touchReceiver.OnTouchAndRelease += HandleOnTouchAndRelease;
        }


        void HandleOnTouchAndRelease (ZenvoRix.DPRaycastHit touch)
        {
            // In PlayOnlyWhenIdle mode a running clip is left alone; AlwayReplay restarts it on
            // every tap.
            if (animator != null && (!animator.isPlaying || animationMode == AnimationMode.AlwayReplay))
            {
                animator.Restart();
                PlayTouchSound();
            }

            if (animation != null && (!animation.isPlaying || animationMode == AnimationMode.AlwayReplay))
            {
                animation.Play();
                // When both an animator and an Animation start on one tap, the touch sound plays
                // once for each.
                PlayTouchSound();
            }

            // The effect ignores the mode and only starts when it is not already playing.
            if (effect != null && !effect.isPlaying())
            {
                effect.Play();
            }
        }

        void PlayTouchSound()
        {
            LocalSceneManager.Instance.SoundPlayer.Play(touchSoundName, transform);
        }
    }
}
