/*
 * Responds to taps on a StreetSVGAnimator in one of two modes set in the inspector. In direction
 * mode, each tap flips the play direction and replays the animation, but only when it is not
 * already running. In playing mode, each tap starts or stops the animation. In that mode an
 * optional static renderer is swapped with the animator's own renderer, so the static image shows
 * while the animation is stopped. Sound follows the same toggle state through PlaySound.
 */
using UnityEngine;
using ZenvoRix;
using SVGImporter;

namespace DRATEREX.Town.Core
{
    public class TownTapToggleAnimation : MonoBehaviour, IInitializeable
    {
        enum AnimationType
        {
            ToggleDirection,
            TogglePlaying,
        }

        [SerializeField]
        DPRaycastReceiver touchReceiver;
        [SerializeField]
        StreetSVGAnimator animator;
        [SerializeField]
        SVGRenderer normalRender;
        [SerializeField]
        AnimationType animationType;
        [SerializeField]
        string soundName;

        [SerializeField]
        string inverseSoundName;

        /// <summary>
        /// Holds the last requested play direction. It starts false, so the first tap in direction
        /// mode plays with direction true.
        /// </summary>
        bool direction = false;
        SVGRenderer playRender;
        /// <summary>
        /// Holds the handle of the looping sound started in single-sound mode, so the next toggle
        /// can stop it. It is null while no such sound is playing.
        /// </summary>
        int? soundId = null;

        public void Initialize()
        {
            touchReceiver.OnTouchAndRelease += HandleOnTouchAndRelease;

            playRender = animator.GetComponent<SVGRenderer>();
            // Starts with the animator's renderer hidden, and the static renderer shown when one
            // is assigned.
            TogglePlayRender(false);
        }

        void HandleOnTouchAndRelease(DPRaycastHit touch)
        {
            if (animationType == AnimationType.ToggleDirection)
            {
                if (!animator.isPlaying)
                {
                    ToggleDirection();
                }
            }
            else
            {
                TogglePlaying();
            }
        }

        void ToggleDirection()
        {
            direction = !direction;
            PlaySound(direction);

            animator.direction = direction;
            // With direction true, playback starts from progress 0. With direction false, it
            // starts from the full Duration.
            animator.progress = (!direction) ? animator.Duration : 0f;
            animator.Play();
        }

        void TogglePlaying()
        {
            if (animator.isPlaying)
            {
                animator.Stop();

                TogglePlayRender(false);
                PlaySound(false);
            }
            else
            {
                animator.Restart();

                TogglePlayRender(true);
                PlaySound(true);
            }
        }

        void TogglePlayRender(bool on)
        {
            // Without a static renderer, the animator's renderer is left enabled in both states.
            if (normalRender != null)
            {
                playRender.enabled = on;
                normalRender.enabled = !on;
            }
        }

        void PlaySound(bool direction)
        {
            // With an inverse sound name set, every toggle plays a one-shot sound chosen by
            // direction. Otherwise one sound is started on true and stopped on false. The handle
            // checks stop two true toggles in a row from starting it twice.
            if(inverseSoundName != string.Empty)
            {
                LocalSceneManager.Instance.SoundPlayer.Play(direction ? soundName : inverseSoundName, transform);
            }
            else 
            {
                if ( direction && !soundId.HasValue )
                {
                    soundId = LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
                }
                if ( !direction && soundId.HasValue )
                {
                    LocalSceneManager.Instance.SoundPlayer.Stop(soundId.Value);
                    soundId = null;
                }
            }
        }
    }
} // namespace DRATEREX.Town.Core
