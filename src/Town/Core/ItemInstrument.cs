/*
 * Makes an item play while an animal holds it. When attached to an animal's hand, it subscribes to
 * the animal's dock and sleep events and starts playing if the animal is neither docked nor
 * asleep. When detached, it stops and unsubscribes. Starting runs the subclass hook, sets a happy
 * face on an awake animal and registers with InstrumentMusicPlayer; stopping does the reverse.
 * Wrapping the item also drops the animal subscription and, unless the change comes from save
 * data, stops playback. parentAnimal is the state these steps share: ListenToAnimalEvent sets it
 * and CleanAnimalEvent clears it.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemInstrument : ItemDraggable, IInstrument
    {
        [SerializeField] private InstrumentType instrumentType;

        private Animal parentAnimal;

        InstrumentType IInstrument.GetInstrumentType()
        {
            return instrumentType;
        }

        /// <summary>
        /// These public entry points reuse the hand attach and detach handlers, so playing with an
        /// animal follows the same start and stop rules.
        /// </summary>
        public void PlayInstrumentWithAnimal(Animal animal)
        {
            HandleOnAttachedToAnimalHand(animal);
        }

        public void StopInstrumentWithAnimal()
        {
            HandleOnDetachedFromAnimalHand();
        }

        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);

            ListenToAnimalEvent(animal);
            // A docked or sleeping animal only subscribes here; the dock-leave and wake events
            // start playback later.
            if (!IsDocked() && IsAwake())
            {
                TryStartPlaying();
            }
        }

        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();
            StopPlaying();
            CleanAnimalEvent();
        }

        private bool IsDocked()
        {
            return parentAnimal != null && parentAnimal.Parent is AnimalDock ;
        }

        private bool IsAwake()
        {
            return parentAnimal != null && parentAnimal.AnimalLimpManager != null && !(parentAnimal.AnimalLimpManager.CurrentPose == AnimalLimpManager.AnimalPose.Sleep);
        }

        private void ListenToAnimalEvent(Animal animal)
        {
            parentAnimal = animal;
            // Each handler is removed before it is added, so attaching again to the same animal
            // does not register it twice and fire it twice.
            parentAnimal.OnAttachToDock -= StopPlaying;
            parentAnimal.OnDettachFromDock -= TryStartPlaying;
            parentAnimal.OnAttachToDock += StopPlaying;
            parentAnimal.OnDettachFromDock += TryStartPlaying;


            parentAnimal.OnAnimalSleep -= StopPlaying;
            parentAnimal.OnAnimalWeekUp -= TryStartPlaying;
            parentAnimal.OnAnimalSleep += StopPlaying;
            parentAnimal.OnAnimalWeekUp += TryStartPlaying;
        }

        private void CleanAnimalEvent()
        {
            if (parentAnimal != null)
            {
                parentAnimal.OnAttachToDock -= StopPlaying;
                parentAnimal.OnDettachFromDock -= TryStartPlaying;
                parentAnimal.OnAnimalSleep -= StopPlaying;
                parentAnimal.OnAnimalWeekUp -= TryStartPlaying;
                parentAnimal = null;
            }
        }

        /// <summary>
        /// Wrapping or unwrapping drops the animal subscription, so dock and sleep events no longer
        /// restart playback until the item is attached again.
        /// </summary>
        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);
            if (!fromSaveData)
            {
                StopPlaying();
            }
            CleanAnimalEvent();
        }

        private void TryStartPlaying()
        {
            // No start happens without a holding animal or while the item is wrapped; this also
            // blocks event-driven restarts.
            if(parentAnimal == null || IsWrapped()) { return; }

            DoStartPlayingAction();
            SetAnimalHappy();
            InstrumentMusicPlayer.Instance.AddInstrument(this);
        }

        /// <summary>
        /// Stopping has no parentAnimal guard of its own; the face change is skipped through
        /// IsAwake, which checks for null.
        /// </summary>
        private void StopPlaying()
        {
            DoStopPlayingAction();
            SetAnimalNormal();
            InstrumentMusicPlayer.Instance.RemoveInstrument(this);
        }

        private void SetAnimalHappy()
        {
            if (IsAwake())
            {
                parentAnimal.AnimalVisual.SetFace(AnimalFaceType.Happy, 0f);
            }
        }

        private void SetAnimalNormal()
        {
            if (IsAwake())
            {
                parentAnimal.AnimalVisual.SetFace(AnimalFaceType.Happy, 0.5f);
            }
        }

        /// <summary>
        /// Empty hooks that subclasses override to add their own start and stop effects.
        /// </summary>
        protected virtual void DoStartPlayingAction() { }

        protected virtual void DoStopPlayingAction() { }
    }

}
