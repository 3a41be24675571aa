/*
 * Plays a spray effect and two custom sounds while a water gun is held in an animal's hand. It
 * pauses when the animal docks or sleeps and resumes when the animal leaves the dock or wakes.
 * Attaching stores the animal and subscribes to its events; detaching or a wrap toggle stops
 * everything and unsubscribes. The two sound handles make each sound start at most once and let
 * each be stopped separately. In a right hand the gun is flipped 180 degrees on Y unless wrapped.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    using Core;
    using ZenvoRix;

    public class ItemWaterGun : ItemDraggable
    {
        [SerializeField]
        private EffectController effect;

        private Animal parentAnimal;

        /// <summary>
        /// Handle of the watering sound, null when it is not playing. TryPlayEffect starts the
        /// sound only while this is null and StopEffect clears it, so repeated wake or undock
        /// events never stack a second copy.
        /// </summary>
        private int? soundId;

        /// <summary>
        /// Handle of the gun sound, managed the same way as soundId.
        /// </summary>
        private int? gunSoundId;

        public override Vector3 GetRotationByType(ItemRotationType itemRotationType)
        {
            var rot =  base.GetRotationByType(itemRotationType);
            // A right hand gets a 180 degree Y rotation so the gun points the other way in that
            // hand.
            if (!IsWrapped() && itemRotationType == ItemRotationType.RightHand)
            {
                rot.y = 180;
            }
            return rot;
        }

        public override void OnItemTriggeredArea(ActionArea area)
        {
            base.OnItemTriggeredArea(area);
            if (!IsWrapped() && area is ActionAreaAnimalHandSlot)
            {
                if ((area as ActionAreaAnimalHandSlot).HandSide == AnimalHandSide.Right)
                {
                    // Applies the same flip directly when the item enters a right hand slot.
                    transform.localEulerAngles = transform.localEulerAngles.CopyChangeY(180);
                }
            }
        }

        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);
            // Sets parentAnimal before the check below, because IsDocked, IsAwake and
            // TryPlayEffect all read it.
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
            // the gun counts as not docked.
            if (parentAnimal == null || !(parentAnimal.Parent is AnimalDock))
                return false;

            return true;
        }

        private bool IsAwake()
        {
            // Only a known Sleep pose counts as asleep; a missing animal or limp manager is
            // treated as awake.
            if (parentAnimal == null || parentAnimal.AnimalLimpManager == null || parentAnimal.AnimalLimpManager.CurrentPose != AnimalLimpManager.AnimalPose.Sleep)
                return true;

            return false;
        }

        #region AnimalEvent

        private void ListenToAnimalEvent(Animal animal)
        {
            parentAnimal = animal;

            // Removing before adding keeps one subscription per handler when the gun is attached
            // to the same animal again.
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
            // Resets the right-hand flip, because the rotation and slot checks skip the flip while
            // the item is wrapped.
            transform.localEulerAngles = transform.localEulerAngles.CopyChangeY(0);
            StopEffect();
            CleanAnimalEvent();
        }

        private void TryPlayEffect()
        {
            // An unheld or wrapped gun never starts the effect or either sound.
            if (parentAnimal == null || IsWrapped())
                return;

            effect.Play();
            //直接不管先播放出水效果
            if (!gunSoundId.HasValue)
            {
                gunSoundId = ItemSoundManager.Instance.PlayCustomItemSound("WaterGun", transform, true);
            }
            
            if(!soundId.HasValue)
            {
                //撒水的声音正常音频播放就行了
                soundId = ItemSoundManager.Instance.PlayCustomItemSound("WateringCan", transform, true);
            }
        }

        private void StopEffect()
        {
            effect.Stop();
            // Each handle is stopped and cleared on its own, so with nothing playing this only
            // stops the effect.
            if (soundId.HasValue)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundId.Value);
                soundId = null;
            }
            if (gunSoundId.HasValue)
            {
                ItemSoundManager.Instance.StopCustomItemSound(gunSoundId.Value);
                gunSoundId = null;
            }
        }
    }
}
