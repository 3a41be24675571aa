/*
 * Attach area for the violin box that refuses wrapped items, snaps a placed violin to a fixed
 * pose, and lets go of an item once it gets wrapped.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor4VionlinBoxArea : ActionAreaAttach
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return !(item.IsWrapped()) && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            if(itemDraggable is Street.StreetRestaurantViolin)
            {
                // Local pose (-1.4, 0.28) turned 270 degrees about z, taken from the fields below.
                itemDraggable.transform.localPosition = violinPosition;
                itemDraggable.transform.localRotation = violinRotation;

            }
        }

        protected override void OnItemWrapped(ItemDraggable item, bool wrapped, bool fromSaveData)
        {
            base.OnItemWrapped(item, wrapped, fromSaveData);

            if(wrapped)
            {
                // The running action is interrupted and the item asked to attach again, since
                // CanItemTriggerArea here refuses it while wrapped.
                InterruptAction(item);
                item.TryToAttach();
            }
        }
        

        #region Variables
        private ItemDraggable cacheItem;

        private Vector2    violinPosition     = new Vector2(-1.4f, 0.28f);
        private Quaternion violinRotation     = Quaternion.Euler(0, 0, 270);

        #endregion
    }
}
