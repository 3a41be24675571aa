/*
 * Restricts a swap area to unwrapped ItemGlasses and seats each accepted pair so that its glass
 * centre, not its pivot, lands on the slot's attach point. Placement either snaps the glasses
 * there or hands the computed target to the positioning tween. Once seated, the glasses cannot be
 * wrapped, and wrapping is allowed again if the action is interrupted.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Mall
{
    public class ActionAreaPetGlasses : ActionAreaSwap
    {
        /// <summary>
        /// Rejects anything that is not ItemGlasses, and anything already wrapped, before the base
        /// swap checks run.
        /// </summary>
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            ItemGlasses glasses = item as ItemGlasses;
            // `!glasses` uses Unity's object truth test, so a failed cast counts as false.
            if(item.EffectManager.IsWrapped || !glasses)
            {
                return false;
            }

            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        /// <summary>
        /// Only ItemGlasses are moved; the target point is computed from the slot rather than taken
        /// from the caller.
        /// </summary>
        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = default(Vector2?))
        {
            ItemGlasses glasses = itemDraggable as ItemGlasses;
            if (glasses != null)
            {
                this.PositionItemGlasses(glasses, useTween);
            }
        }

        /// <summary>
        /// Blocks wrapping while the glasses sit in the area; OnActionInterrupted re-enables it.
        /// </summary>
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

        /// <summary>
        /// Reparents the glasses to the area, then computes the target from the slot and the glass
        /// centre height.
        /// </summary>
        private void PositionItemGlasses(ItemGlasses glasses, bool useTween)
        {
            Transform itemTransform = glasses.transform;
            itemTransform.parent = this.transform;
            // Zeroes local z so the glasses sit on the area's depth plane after reparenting.
            itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0);

            Vector2 desiredPosition = this.slotAttachPoint.position;
            Vector2 addPosition = new Vector2(0, glasses.GetGlassCenterPoint());
            // The offset goes through the slot's transform so rotation and scale apply; with slot
            // (2,3), identity transform and centre 0.5, the target becomes (2,2.5).
            addPosition = this.slotAttachPoint.TransformVector(addPosition);
            desiredPosition -= addPosition;

            if (useTween)
            {
                StartPositionItemSequence(glasses, desiredPosition);
            }
            else
            {
                itemTransform.position = desiredPosition;
                // Assigning a Vector2 world position also changes z, so local z is zeroed again.
                itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0);
                itemTransform.localScale = Vector3.one;
                itemTransform.localEulerAngles = Vector2.zero;
                this.OnItemPositioned(glasses);
            }

            // Sorting uses the final target even when the tween has not yet reached it.
            SortInArea(glasses, desiredPosition);
        }
    }
}
