/*
 * Lantern variant whose lit state drives a looping sound and a particle effect instead of swapping
 * SVGs. Lighting starts the sound once and plays the effect, and unlighting stops both. It
 * reapplies the stored lit state when the scene finishes initializing, goes dark when wrapped or
 * deactivated, and ignores light changes outside play mode.
 */
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetFirecrackersLantern : StreetLantern
    {
        [SerializeField]
        EffectController effect;

        int soundID = -1;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Removing the handler before adding it prevents a second registration if
                // Initialize runs again.
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
            }
        }

        void OnSceneInited()
        {
            ToggleLight(isLighten);
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);
            if (wrapped)
            {
                ToggleLight(false);
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);
            // Only a non-active state turns the light off here; activation never relights the
            // lantern.
            if (state == ObjectState.Active && IsWrapped())
            {
                return;
            }

            if (state != ObjectState.Active)
            {
                ToggleLight(false);
            }
        }

        /// <summary>
        /// This override is empty, so the base SVG swap and the pivot and collider refit never run
        /// for this lantern.
        /// </summary>
        protected override void UpdateVisual()
        {

        }

        protected override void ToggleLight(bool _isLighten)
        {
            // Outside play mode even the lit flag is left unchanged, so calls from the editor have
            // no effect.
            if (!Application.isPlaying)
            {
                return;
            }

            isLighten = _isLighten;

            if (isLighten)
            {
                //On
                if (soundID == -1)
                {
                    soundID = ItemSoundManager.Instance.PlayCustomItemSound(lightOnSound.name, transform, true);
                }
                if (!effect.isPlaying())
                {
                    effect.Play(0f);
                }
            }
            else
            {
                //off
                if (soundID != -1)
                {
                    ItemSoundManager.Instance.StopCustomItemSound(soundID);
                    // Setting it back to -1 lets the next lighting start a new loop.
                    soundID = -1;
                }
                if (effect.isPlaying())
                {
                    effect.Stop();
                }
            }
        }
    }
}
