/*
 * Sparkler variant that tap and head touch can only light, not turn off; tapping a wrapped
 * firework instead unwraps it and plays the wrapping sound. Lighting plays the effect and starts a
 * looping sound only if the effect is not already playing.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetFireworks : StreetSparkler
    {
        public override void OnHeadTouch()
        {
            ToggleLight(true);
        }

        protected override void OnItemTap()
        {
            if (IsWrapped())
            {
                effectManager.UnWrapItem(false);
                ItemSoundManager.Instance.PlayGeneralWrapping(transform);
            }
            else
            {
                ToggleLight(true);
            }
        }

        /// <summary>
        /// Unlike the base method, this skips the play-mode and inactive-object checks and never
        /// changes isLighted.
        /// </summary>
        protected override void ToggleLight(bool _isLighted)
        {
            if (_isLighted)
            {
                if (!effect.isPlaying())
                {
                    effect.Play(0f);
                    soundID = ItemSoundManager.Instance.PlayCustomItemSound(sound.name, transform, true);
                }
            }
            else
            {
                effect.Stop();
                if (soundID != -1)
                {
                    ItemSoundManager.Instance.StopCustomItemSound(soundID);
                }
            }
        }
    }
}
