/*
 * Runs a shaver's shake, effect and sound, switched on either by holding it in a drag or by
 * tapping it. A drag longer than tapTriggerTime turns the shaver on while dragging and off when
 * released, while a shorter drag flips its state. ToggleAnimation holds the on and off state,
 * forcing it off while the item is wrapped. When the shaver is held by an animal it also starts
 * and stops with that animal's dock events, and it goes off when the object is disabled or shown
 * in any state other than Active.
 */
namespace DRATEREX.Town.Mall {
    using DG.Tweening;
    using DRATEREX.Town.Core;
    using SVGImporter;
    using UnityEngine;

    public class ShoppingMallHairSalonShaver : ItemHairCutter {
        [SerializeField] private Transform svg;
        [SerializeField] private EffectController effect;

        Tween shakeTween;
        bool isOn;

        /// <summary>
        /// Time.time at drag start, used to tell a tap from a held drag.
        /// </summary>
        float dragStartT;
        /// <summary>
        /// Seconds a drag may last and still count as a tap.
        /// </summary>
        float tapTriggerTime = 0.2f;
        const string soundName="Item_ElectricClipper";
        Animal parentAnimal;
        /// <summary>
        /// Id of the last sound started, used to stop it when the shaver turns off.
        /// </summary>
        int cachedSoundid = -1;

        private void OnDisable() {
            ToggleAnimation(false);
        }

        protected override void HandleOnDragStartSpecificActions() {
            base.HandleOnDragStartSpecificActions();
            dragStartT = Time.time;
        }

        protected override void HandleOnDraggingSpecificActions() {
            // Turns on once the drag has lasted longer than a tap, e.g. 0.3 seconds after starting
            // with the 0.2 limit.
            if (!isOn && Time.time - dragStartT > tapTriggerTime) {
                ToggleAnimation(true);
            }
            base.HandleOnDraggingSpecificActions();
        }

        protected override void HandleOnDragEndSpecificActions() {
            // A drag of 0.2 seconds or less counts as a tap and flips the state; a longer one
            // always ends with the shaver off.
            if (Time.time - dragStartT <= tapTriggerTime) {
                ToggleAnimation(!isOn);
            }
            else {
                ToggleAnimation(false);
            }
            dragStartT = 0;
            base.HandleOnDragEndSpecificActions();
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData) {
            base.OnWrapEffectToggled(wrapped, fromSaveData);
            if (wrapped) {
                ToggleAnimation(false);
            }
        }

        void ToggleAnimation(bool enabled) {
            if (IsWrapped()) {
                // A wrapped shaver is always treated as a request to turn off.
                enabled = false;
            }

            if (isOn == enabled) {
                // Returns when nothing changes, so tweens and sounds are never started twice.
                return;
            }
            isOn = enabled;

            if (!Application.isPlaying) {
                // Outside play mode only the flag is updated; no tweens, effects or sounds start.
                return;
            }

            if (shakeTween != null) {
                shakeTween.Kill();
            }

            if (isOn) {
                // Loops a one-second shake of the graphic back and forth until it is killed on the
                // next toggle.
                shakeTween = svg.transform.DOShakePosition(1f, 0.1f, 1000, 90, false, true).SetLoops(-1, LoopType.Yoyo);
                effect.Play();
                cachedSoundid = ItemSoundManager.Instance.PlayCustomItemSound(soundName, transform); 
            }
            else {
                effect.Stop();
                ItemSoundManager.Instance.StopCustomItemSound(cachedSoundid);
            }
        }

        protected override void HandleOnAttachedToAnimalHand(Animal animal) {
            base.HandleOnAttachedToAnimalHand(animal);
            parentAnimal = animal;
            // Removing the handlers before adding them keeps them from being registered twice for
            // the same animal.
            parentAnimal.OnAttachToDock -= StopPlaying;
            parentAnimal.OnDettachFromDock -= TryStartPlaying;
            parentAnimal.OnAttachToDock += StopPlaying;
            parentAnimal.OnDettachFromDock += TryStartPlaying;

            // A shaver held by an animal in a dock starts off; otherwise it turns on at once.
            if (!IsDocked()) {
                TryStartPlaying();
            }
            else {
                StopPlaying();
            }
        }

        protected override void HandleOnDetachedFromAnimalHand() {
            base.HandleOnDetachedFromAnimalHand();
            if (parentAnimal != null) {
                parentAnimal.OnAttachToDock -= StopPlaying;
                parentAnimal.OnDettachFromDock -= TryStartPlaying;
                parentAnimal.OnAnimalSleep -= StopPlaying;
                parentAnimal.OnAnimalWeekUp -= TryStartPlaying;
                parentAnimal = null;
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren) {
            base.ToggleObject(state, withChildren);
            // Keeps the shaver on only if it was on and the object is now Active; any other state
            // turns it off.
            ToggleAnimation(isOn && state == ObjectState.Active);
        }

        void TryStartPlaying() {
            // Does nothing without a holding animal or while wrapped.
            if (parentAnimal == null || effectManager.IsWrapped) {
                return;
            }
            ToggleAnimation(true);
        }

        void StopPlaying() {
            ToggleAnimation(false);
        }

        bool IsDocked() {
            // Docked means the holding animal's Parent is an AnimalDock.
            return parentAnimal != null && parentAnimal.Parent is AnimalDock;
        }
    }
}
