/*
 * Slot variant that picks its attach point by item size: the first entry in attachPointSettings
 * whose flags cover the item's size supplies the point, and slotAttachPoint is the fallback.
 * Placement otherwise follows the base slot, without the blot case.
 */
using DG.Tweening;
using ZenvoRix;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ActionAreaAttachSlotMultiPoint : ActionAreaAttachSlot
    {
        [EasyEditor.Inspector(group = "General Settings")]
        [SerializeField]
        private List<ActionAreaAttachSlotMultiPointSettings> attachPointSettings = new List<ActionAreaAttachSlotMultiPointSettings>();

        [System.Serializable]
        private class ActionAreaAttachSlotMultiPointSettings
        {
            [SerializeField]
            [EasyEditor.EnumFlag()]
            protected ItemDraggableSize acceptedItemSizes;

            [SerializeField]
            protected Transform slotAttachPoint;

            public Transform SlotAttachPoint
            {
                get { return slotAttachPoint; }
            }

            public bool IsItemSizeAccepted(ItemDraggableSize itemSize)
            {
                // Every flag in itemSize must be accepted. With accepted set to 1|2, size 2 gives
                // 2 == 2 and passes, while size 4 gives 0 and fails; a size of 0 always passes.
                return (acceptedItemSizes & itemSize) == itemSize;
            }
        }

        protected virtual Transform GetSlotAttachPoint(ItemDraggable item)
        {
            Transform attachPoint = null;
            foreach(var setting in attachPointSettings)
            {
                if(setting.IsItemSizeAccepted(item.Size))
                {
                    attachPoint = setting.SlotAttachPoint;
                    break;
                }
            }
            // A matching setting with no transform assigned also falls back to slotAttachPoint.
            attachPoint = attachPoint != null ? attachPoint : slotAttachPoint;
            return attachPoint;
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            Transform itemTransform = itemDraggable.transform;
            itemTransform.parent = itemParent != null ? itemParent : transform;
            itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0f);
            // desiredPosition is ignored, and blots are positioned like any other item here.
            Vector2 targetPosition = GetSlotAttachPoint(itemDraggable).position;
            targetPosition += GetAnimalTargetPositionOffset(itemDraggable);
            if (useTween)
                StartPositionItemSequence(itemDraggable, targetPosition);
            else
            {
                // Unlike the base slot, the instant path does not reset scale or re-zero local z
                // after moving.
                itemTransform.position = targetPosition;
                itemTransform.localEulerAngles = itemDraggable.GetRotationByType(itemRotationType);
                OnItemPositioned(itemDraggable);
            }
            SortInArea(itemDraggable, targetPosition);
        }
    }
}
