/*
 * Plays a grooming effect and a looping sound while the tool is dragged over an unwrapped pet,
 * calling Brush on that pet when contact starts. Each drag step raycasts for pets.
 * IsDraggingOverPet makes start and stop happen once per contact, and drag end, wrapping, losing
 * the pet and disabling all go through TryStop.
 */
using UnityEngine;
using System.Collections.Generic;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class ItemPetStoreTools : ItemDraggable
    {
        [SerializeField]
        private EffectController effect;
        [SerializeField]
        private string itemUseSound = "Item_Sound";

        /// <summary>
        /// Null means no use sound is playing; otherwise it holds the id needed to stop it.
        /// </summary>
        private int? soundID;

        /// <summary>
        /// True from the first brushed frame until TryStop, which keeps Brush and StartState from
        /// repeating every frame.
        /// </summary>
        private bool IsDraggingOverPet;

        private void StartState()
        {
            // The guard stops a second looping sound from starting while one is tracked.
            if (!soundID.HasValue)
            {
                soundID = ItemSoundManager.Instance.PlayCustomItemSound(itemUseSound, this.transform, true);
            }
            effect.Play();
        }

        private void StopState()
        {
            if (soundID.HasValue)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundID.Value);
                soundID = null;
            }
            effect.Stop();
        }

        protected override void HandleOnDraggingSpecificActions()
        {
            base.HandleOnDraggingSpecificActions();
            CheckBehaviour();
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            TryStop();
        }

        void CheckBehaviour()
        {
            if (IsWrapped())
            {
                TryStop();
                return;
            }

            List<ItemPet> pets;
            // Mask -1 hits every layer, and only the first pet returned is considered.
            if(SortedRaycaster.RaycastForwardUnsorted<ItemPet>(this.transform.position, -1, out pets))
            {
                // Staying over a pet after contact has started does nothing more; the raycast must
                // miss before brushing can start again.
                if(!IsDraggingOverPet && pets.Count > 0)
                {
                    // A wrapped pet is neither brushed nor starts the effect.
                    if (!pets[0].IsWrapped())
                    {
                        pets[0].Brush();
                        IsDraggingOverPet = true;
                        StartState();
                    }
                }
            }
            else
            {
                TryStop();
            }
        }


        private void TryStop()
        {
            if (IsDraggingOverPet)
            {
                IsDraggingOverPet = false;
                StopState();
            }
        }

        /// <summary>
        /// Stops the sound and effect when the object is disabled in the middle of contact.
        /// </summary>
        private void OnDisable()
        {
            this.TryStop();
        }
    }
}
