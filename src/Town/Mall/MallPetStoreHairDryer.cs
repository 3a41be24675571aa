/*
 * Hair dryer that blows particles and plays a looping sound while dragged, or while held by an
 * animal that is awake and not docked. While held, it subscribes to that animal's dock and sleep
 * events: docking stops it, undocking or waking restarts it, and sleeping force-stops it. A
 * per-frame coroutine also stops it whenever it is on and the animal is docked. StopPlaying
 * ignores requests while an undocked animal holds the dryer; ForceStopPlaying does not.
 */
using UnityEngine;
using System.Collections;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
    public class MallPetStoreHairDryer : ItemDraggable
    {
        private const string soundName = "Item_HairDryer";

        [SerializeField]
        private EffectController particle;

        /// <summary>
        /// Set while the dryer is in an animal's hand and cleared by CleanAnimalEvent; IsDocked,
        /// IsAwake and StopPlaying all read it.
        /// </summary>
        private Animal parentAnimal;
        /// <summary>
        /// True between a successful TryStartPlaying and the next ForceStopPlaying.
        /// </summary>
        private bool isOn;

        /// <summary>
        /// -1 until a sound has been started.
        /// </summary>
        private int customSound = -1;

        #region MonoBehaviour
        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Starts the docking watch loop only while playing.
                StartCoroutine(this.ContinuousChecking());
            }
        }


        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            this.TryStartPlaying();
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            // Ends a plain drag; the stop is ignored while an undocked animal holds the dryer.
            this.StopPlaying();
        }
        

        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);

            ListenToAnimalEvent(animal);

            // Starts only if the animal is awake and not docked; the subscribed events handle
            // later changes.
            if(!this.IsDocked() && this.IsAwake())
            {
                this.TryStartPlaying();
            }
        }

        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();
            // Always stops on release, whatever the dock state.
            this.ForceStopPlaying();
            CleanAnimalEvent();
        }

        public override void Reset()
        {
            base.Reset();
            this.StopPlaying();
        }
        #endregion
        #region Helper

        private bool IsDocked()
        {
            // Docked means the holding animal's parent is an AnimalDock; with no animal it is
            // false.
            return this.parentAnimal != null && this.parentAnimal.Parent is AnimalDock;
        }

        private bool IsAwake()
        {
            // Treated as awake when there is no animal or no limp manager; only the Sleep pose
            // counts as asleep.
            return this.parentAnimal == null || this.parentAnimal.AnimalLimpManager == null || this.parentAnimal.AnimalLimpManager.CurrentPose != AnimalLimpManager.AnimalPose.Sleep;
        }


        private void ListenToAnimalEvent(Animal animal)
        {
            this.parentAnimal = animal;
            // Each handler is removed before it is added, so repeated attaches never subscribe
            // twice.
            this.parentAnimal.OnAttachToDock -= this.StopPlaying;
            this.parentAnimal.OnDettachFromDock -= this.TryStartPlaying;
            this.parentAnimal.OnAttachToDock += this.StopPlaying;
            this.parentAnimal.OnDettachFromDock += this.TryStartPlaying;
            this.parentAnimal.OnAnimalSleep -= this.ForceStopPlaying;
            this.parentAnimal.OnAnimalWeekUp -= this.TryStartPlaying;
            this.parentAnimal.OnAnimalSleep += this.ForceStopPlaying;
            this.parentAnimal.OnAnimalWeekUp += this.TryStartPlaying;
        }

        private void CleanAnimalEvent()
        {
            if (this.parentAnimal != null)
            {
                this.parentAnimal.OnAttachToDock -= this.StopPlaying;
                this.parentAnimal.OnDettachFromDock -= this.TryStartPlaying;
                this.parentAnimal.OnAnimalSleep -= this.ForceStopPlaying;
                this.parentAnimal.OnAnimalWeekUp -= this.TryStartPlaying;
                this.parentAnimal = null;
            }
        }


        /// <summary>
        /// After wrapping it stops and drops the animal link, so later animal events no longer
        /// reach it.
        /// </summary>
        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);
            this.ForceStopPlaying();
            this.CleanAnimalEvent();
        }

        void TryStartPlaying()
        {
            // Restarts particles that have stopped, even when isOn is already true and the method
            // returns next.
            if(!this.IsWrapped() && !this.particle.isPlaying())
            {
                this.particle.Play();
            }

            // Wrapped or already-on dryers do not start a second sound.
            if (this.IsWrapped() || this.isOn)
            {
                return;
            }

            isOn = true;
            particle.Play();
            this.customSound = ItemSoundManager.Instance.PlayCustomItemSound(soundName, this.transform, true);
        }

        IEnumerator ContinuousChecking()
        {
            // Checked once per frame for as long as the coroutine runs.
            while (true) {
                yield return null;
                if (isOn && this.IsDocked())
                {
                    this.StopPlaying();
                }
            }
        }

        void StopPlaying()
        {
            // Held by an undocked animal means keep running; a docked holder or no holder lets the
            // stop through.
            if(!this.IsDocked() && this.parentAnimal != null)
            {
                return;
            }

            this.ForceStopPlaying();
        }

        private void ForceStopPlaying()
        {
            isOn = false;
            if (this.customSound != -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(this.customSound);
            }
            particle.Stop();
        }
        #endregion
    }
}
