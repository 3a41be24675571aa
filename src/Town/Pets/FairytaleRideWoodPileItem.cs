/*
 * Packable item that runs a looping animation and a looping custom sound while unpacked, unwrapped
 * and not held by an animal. Each lifecycle hook decides whether to stop the sound or start it
 * again: reset, disable, wrap change, visibility change, animal attach or detach, and visual
 * update. The inAnimalHand flag overrides them all by blocking playback and visual changes.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideWoodPileItem : ItemPackable
    {
        [SerializeField] private StreetSVGAnimator toyAnimation;
        [SerializeField] private DPTapChecker tapChecker;
        /// <summary>
        /// True while an animal holds the item; PlaySound and UpdateVisual return early while it is
        /// set.
        /// </summary>
        private bool inAnimalHand;

        /// <summary>
        /// Handle of the looping sound; -1 means none has been started.
        /// </summary>
        private int soundId = -1;

        public override void Reset()
        {
            base.Reset();
            StopSound();
        }

        private void OnDisable()
        {
            StopSound();
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);

            if (wrapped)
            {
                StopSound();
            }
            else
            {
                if (!packed)
                {
                    PlaySound();
                }
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);

            if (state == ObjectState.InActiveAndHiding || state == ObjectState.InActive)
            {
                StopSound();
            }
            else if (!packed)
            {
                PlaySound();
            }
        }

        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);

            inAnimalHand = true;
            toyAnimation.Stop();
            // Freezes the animation on its first frame while the item is held.
            toyAnimation.UpdateFrame(0);

            StopSound();
        }

        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();

            inAnimalHand = false;
            // Re-running the visual update restarts the animation and the sound if the item is
            // unpacked and unwrapped.
            UpdateVisual();
        }

        protected override void UpdateVisual()
        {
            base.UpdateVisual();

            if (inAnimalHand)
            {
                return;
            }

            if (!IsWrapped())
            {
                if (packed)
                {
                    toyAnimation.Stop();
                    StopSound();
                }
                else
                {
                    toyAnimation.Restart();
                    PlaySound();
                }
            }
        }
        private void StopSound()
        {
            if (soundId >= 0)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundId);
            }
        }

        private void PlaySound()
        {
            if (inAnimalHand)
            {
                return;
            }
            // Stopping first means a repeated call replaces the running loop instead of starting a
            // second one.
            StopSound();
            soundId = ItemSoundManager.Instance.PlayCustomItemSound("Clock", transform, true);
        }
    }
}
