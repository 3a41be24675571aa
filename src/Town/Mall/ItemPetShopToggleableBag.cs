/*
 * Attach area that plays a packing sound whenever an item is attached to it.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;

namespace DRATEREX.Town.Mall
{
    public class ItemPetShopToggleableBag : ActionAreaAttach
    {
        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);

            // Kept silent while the town is loading, so items restored from saved state make no
            // sound.
            if(!TownLoader.IsLoading())
            {
                ItemSoundManager.Instance.PlayCustomItemSound("Item_Bag_Pack", this.transform, true);
            }
        }
    }
}
