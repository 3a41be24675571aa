/*
 * Restricts a swap slot to unwrapped necklaces and places each one at the slot's attach point,
 * parented to the area. While attached, the necklace cannot be wrapped; interrupting the action
 * lets it be wrapped again.
 */
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ActionAreaPetNecklace : ActionAreaSwap
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            ItemPetNecklace itemPetNecklace = item as ItemPetNecklace;
            // Wrapped items and anything that is not a necklace are rejected before the base
            // checks run.
            if (item.EffectManager.IsWrapped || itemPetNecklace == null)
            {
                return false;
            }

            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        /// <summary>
        /// Items that are not necklaces are not positioned at all; CanItemTriggerArea keeps them
        /// out when it is consulted.
        /// </summary>
        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            ItemPetNecklace itemPetNecklace = itemDraggable as ItemPetNecklace;
            if (itemPetNecklace != null)
            {
                PositionItemNecklace(itemPetNecklace, useTween);
            }
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            itemDraggable.EffectManager.CanWrap = false;
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            itemDraggable.EffectManager.CanWrap = true;
        }

        private void PositionItemNecklace(ItemPetNecklace necklace, bool useTween)
        {
            var t = necklace.transform;
            t.parent = this.transform;
            // Zeroing local Z keeps the necklace on the area's depth plane. It is repeated after
            // the direct move because setting the world position can change it again.
            t.localPosition = t.localPosition.CopyChangeZ(0);

            // prepare target position
            Vector2 targetWorldPosition = slotAttachPoint.position;

            // The offset is converted from slot-local to world space. GetNecklaceAttachOffset
            // returns 0, so the target is the attach point itself.
            Vector2 offset = new Vector2(0, necklace.GetNecklaceAttachOffset());
            offset = slotAttachPoint.TransformVector(offset);
            targetWorldPosition -= offset;

            if (useTween)
            {
                // The tweened path is left to StartPositionItemSequence. The immediate path resets
                // scale and rotation and calls OnItemPositioned itself.
                StartPositionItemSequence(necklace, targetWorldPosition);
            }
            else
            {
                t.position = targetWorldPosition;
                t.localPosition = t.localPosition.CopyChangeZ(0);
                t.localScale = Vector3.one;
                t.localEulerAngles = Vector2.zero;
                OnItemPositioned(necklace);
            }
            // Sorting uses the target position in both cases, even while a tween is still moving
            // the necklace there.
            SortInArea(necklace, targetWorldPosition);
        }
    }
}
