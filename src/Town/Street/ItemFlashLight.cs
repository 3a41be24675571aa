/*
 * Turns on a light effect and an on sound while the item is held in an animal's hand. It turns
 * them off when the animal docks or sleeps, or when the item is detached or wrapped. Attaching
 * stores the animal and subscribes to its dock and sleep events, so from then on those events
 * drive TryPlayEffect and StopEffect. Detaching or toggling the wrap removes the subscriptions and
 * clears the stored animal. TryPlayEffect does nothing while no animal is stored or the item is
 * wrapped.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    using Core;

    public class ItemFlashLight : ItemDraggable
    {
        [SerializeField]
        private EffectController effect;

        /// <summary>
        /// Animal whose hand holds the item. ListenToAnimalEvent sets it and CleanAnimalEvent
        /// clears it; null means the item is not held.
        /// </summary>
        private Animal parentAnimal;

        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);
            // Must run before the check below, because IsDocked, IsAwake and TryPlayEffect all
            // read parentAnimal and would see null otherwise.
            ListenToAnimalEvent(animal);
            if (!IsDocked() && IsAwake())
            {
                TryPlayEffect();
            }
        }

        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();
            StopEffect();
            CleanAnimalEvent();
        }

        private bool IsDocked()
        {
            // Docked means the holding animal's Parent is an AnimalDock; with no animal stored,
            // the item counts as not docked.
            if (parentAnimal == null || !(parentAnimal.Parent is AnimalDock))
            {
                return false;
            }
            return true;
        }

        private bool IsAwake()
        {
            // Only a known Sleep pose counts as asleep, so a missing animal or a missing limp
            // manager is treated as awake.
            if (parentAnimal == null || parentAnimal.AnimalLimpManager == null || parentAnimal.AnimalLimpManager.CurrentPose != AnimalLimpManager.AnimalPose.Sleep)
            {
                return true;
            }
            return false;
        }

        #region AnimalEvent

        private void ListenToAnimalEvent(Animal animal)
        {
            parentAnimal = animal;

            // Removing each handler before adding it keeps exactly one subscription, even when the
            // item is attached to the same animal again.
            parentAnimal.OnAttachToDock -= StopEffect;
            parentAnimal.OnDettachFromDock -= TryPlayEffect;
            parentAnimal.OnAttachToDock += StopEffect;
            parentAnimal.OnDettachFromDock += TryPlayEffect;

            parentAnimal.OnAnimalSleep -= StopEffect;
            parentAnimal.OnAnimalWeekUp -= TryPlayEffect;
            parentAnimal.OnAnimalSleep += StopEffect;
            parentAnimal.OnAnimalWeekUp += TryPlayEffect;
        }

        private void CleanAnimalEvent()
        {
            if (parentAnimal != null)
            {
                parentAnimal.OnAttachToDock -= StopEffect;
                parentAnimal.OnDettachFromDock -= TryPlayEffect;

                parentAnimal.OnAnimalSleep -= StopEffect;
                parentAnimal.OnAnimalWeekUp -= TryPlayEffect;
                parentAnimal = null;
            }
        }

        #endregion

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);
            StopEffect();
            CleanAnimalEvent();
        }

        private void TryPlayEffect()
        {
            if (parentAnimal == null || IsWrapped())
                return;
            effect.Play();

            ItemSoundManager.Instance.PlayCustomItemSound("SFX_Flashlight_On", transform, true);
        }

        private void StopEffect()
        {
            effect.Stop();

            ItemSoundManager.Instance.PlayCustomItemSound("SFX_Flashlight_Off", transform, true);
        }
    }
}
