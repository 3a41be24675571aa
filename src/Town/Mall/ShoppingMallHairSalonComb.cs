/*
 * Plays a comb effect and sound while a dragged comb passes over a hair-change area, tinted with
 * that area's hair color. Each drag step raycasts at the comb's position; entering an area starts
 * the effect and leaving all areas stops it. IsDraggingOverAnimals makes sure start and stop run
 * only once each time an area is entered or left.
 */
namespace DRATEREX.Town.Mall {
    using DRATEREX.Town.Core;
    using System.Collections.Generic;
    using UnityEngine;

    public class ShoppingMallHairSalonComb : ItemDraggable {
        [SerializeField] private EffectController effect;
        /// <summary>
        /// True between Play and Stop; keeps each drag step from restarting a running effect.
        /// </summary>
        bool IsDraggingOverAnimals;
        /// <summary>
        /// Id of the running sound, or -1 when none has been started.
        /// </summary>
        private int soundID = -1;
        [SerializeField]
        private string itemUseSound = "Item_Sound";
        protected override void HandleOnDraggingSpecificActions() {
            base.HandleOnDraggingSpecificActions();
            if (IsWrapped()) {
                return;
            }
            List<ActionAreaChangeHair> hitAreas = new List<ActionAreaChangeHair>();
            bool hitInteraction = SortedRaycaster.RaycastForwardUnsorted<ActionAreaChangeHair>(transform.position, -1, out hitAreas);
            if (hitInteraction && hitAreas.Count > 0 && !IsDraggingOverAnimals) {
                // Uses the first area hit, whose color sets the effect tint.
                this.Play(hitAreas[0].GetHairColor());
              
            }
            if(hitAreas.Count<1 && IsDraggingOverAnimals)
            {
             
                // Stops only when no area is under the comb and an effect is running.
                this.Stop();
            }
           
        }

        protected override void HandleOnDragEndSpecificActions() {
            base.HandleOnDragEndSpecificActions();
            if (IsDraggingOverAnimals)
            {
                this.Stop();
            }
        }
        void Play(Color c)
        {
            effect.Play(c);
            IsDraggingOverAnimals = true;
            // The returned id is kept so Stop can end this sound.
            soundID= ItemSoundManager.Instance.PlayCustomItemSound(itemUseSound, transform);
        }
        void Stop()
        {
            effect.Stop();
            IsDraggingOverAnimals = false;
            if (soundID != -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundID);
            }
        }
        private void OnDisable()
        {
            // Stops effect and sound when the object is disabled, so neither keeps running.
            this.Stop();
        }
    }
}
