/*
 * Slot area that, once an item settles in it, makes the item poop if it is an ItemPet; any other
 * item just attaches as the base slot handles it.
 */
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortLitterBoxArea : ActionAreaAttachSlot
    {
        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            ItemPet pet = itemDraggable as ItemPet;
            if (pet)
            {
                pet.Poop();
            }
        }
    }
}
