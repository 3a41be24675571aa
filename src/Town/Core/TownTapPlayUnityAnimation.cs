/*
 * Plays a Unity Animation clip when the object is tapped and then returns it to an idle clip.
 * Initialize subscribes to the touch receiver, so taps do nothing until it has run. Each tap plays
 * the tap clip with a touch sound, schedules the idle clip, and starts an optional effect.
 */
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class TownTapPlayUnityAnimation : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        DPRaycastReceiver touchReceiver;
        [SerializeField]
        Animation animation;
        [SerializeField]
        string touchSoundName;
        [SerializeField]
        EffectController effect;

        [SerializeField]
        string idleName;
        [SerializeField]
        string tapName;

        public void Initialize()
        {
            touchReceiver.OnTouchAndRelease += HandleOnTouchAndRelease;
        }

        void HandleOnTouchAndRelease(ZenvoRix.DPRaycastHit touch)
        {
            PlayTapAnimation();
        }

        void PlayIdleAnimation()
        {
            if (animation != null)
            {
                animation.Play(idleName);
                this.PlayTouchSound();
            }
        }

        void PlayTapAnimation()
        {
            // A tap is ignored while the tap clip is still playing, so quick repeated taps do not
            // restart it. The idle clip is scheduled after exactly the tap clip's length.
            if (animation != null && !animation.IsPlaying(tapName))
            {
                animation.Play(tapName);
                this.PlayTouchSound();
                InvokeHelper.Invoke(PlayIdleAnimation, animation[tapName].length);
            }

            // The effect is handled separately from the animation. It can still start when no
            // Animation is assigned or the tap clip is already running.
            if(effect != null && !effect.isPlaying())
            {
                effect.Play(0);
            }
        }

        void PlayTouchSound()
        {
            LocalSceneManager.Instance.SoundPlayer.Play(touchSoundName, transform);
        }
    }
} // namespace DRATEREX.Town.Core
