/*
 * Hanger slot that rejects wrapped items and hangs wearables by their own hanger point.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ActionAreaClothesHanger : ActionAreaSwap
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            if(item.EffectManager.IsWrapped)
            {
                return false;
            }
            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition)
        {
            Transform itemTransform = itemDraggable.transform;
            // Parents the item to this area directly, ignoring itemParent, and clears its
            // rotation.
            itemTransform.parent = transform;
            itemTransform.localEulerAngles = Vector3.zero;
            Vector2 targetPosition = slotAttachPoint.position;
            ItemWearable itemWearable = itemDraggable.GetComponent<ItemWearable>();
            if (itemWearable != null)
            {
                // Subtracting the offset puts the wearable's hanger point, not its origin, on
                // slotAttachPoint: an offset of (0, 1) places the item one unit below the point.
                targetPosition -= (Vector2)itemWearable.HangerAttachOffset;
            }

            if (useTween)
                StartPositionItemSequence(itemDraggable, targetPosition);
            else
            {
                // The instant path sets only position; scale is left as it is.
                itemTransform.position = targetPosition;
                OnItemPositioned(itemDraggable);
            }
            SortInArea(itemDraggable, targetPosition);
        }
    }
}
