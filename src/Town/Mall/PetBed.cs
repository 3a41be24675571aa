/*
 * Pet bed that shows the sleeping particle of the pet in its first owned area only while the bed
 * is unwrapped.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class PetBed : ItemDraggable
    {
        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);

            // Assumes the first owned area is an attach slot and checks only its first possessed
            // object.
            if ((ownedAreas[0] as ActionAreaAttachSlot).PossessedObjects.Count > 0)
            {
                ItemPet pet = (ownedAreas[0] as ActionAreaAttachSlot).PossessedObjects[0] as ItemPet;
                if (pet != null)
                {
                    pet.PetVisual.ToggleParticle(!wrapped);
                }
            }

        }
    }
}
