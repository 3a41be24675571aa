/*
 * Restricts a swap area to unwrapped ItemHat items and places each hat with its pivot exactly on
 * the slot's attach point. The hat is either snapped there and reported as positioned, or sent
 * along the positioning tween, and is sorted into the area in both cases.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Mall
{
    public class ActionAreaPetHat : ActionAreaSwap
    {
        /// <summary>
        /// Only ItemHat instances are placed; the slot, not the caller, decides the target.
        /// </summary>
        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = default(Vector2?))
        {
            ItemHat hat = itemDraggable as ItemHat;
            if (hat != null)
            {
                this.PositionItemHat(hat, useTween);
            }
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            ItemHat hat = item as ItemHat;
            // Wrapped items and non-hats fail before the base checks are consulted.
            if (item.EffectManager.IsWrapped || !hat)
            {
                return false;
            }

            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        private void PositionItemHat(ItemHat hat, bool useTween)
        {
            Transform itemTransform = hat.transform;
            itemTransform.parent = this.transform;
            itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0);

            // There is no vertical offset, so the hat's own pivot meets the attach point.
            Vector2 desiredPosition = this.slotAttachPoint.position;

            if (useTween)
            {
                StartPositionItemSequence(hat, desiredPosition);
            }
            else
            {
                itemTransform.position = desiredPosition;
                // Setting a Vector2 world position disturbs z, so local z is reset.
                itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0);
                itemTransform.localScale = Vector3.one;
                itemTransform.localEulerAngles = Vector2.zero;
                // Only the snap path reports positioning here; the tween path is left to report
                // its own completion.
                this.OnItemPositioned(hat);
            }

            SortInArea(hat, desiredPosition);
        }
    }
}
