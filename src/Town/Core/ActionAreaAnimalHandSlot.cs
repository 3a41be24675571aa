/*
 * Holds a single item in an animal's hand. The item is parented under itemParent when one is set
 * (otherwise under this transform), then placed at the offset the item reports for handSide.
 * CanAttach accepts an item only while PossessedObjects is empty and the slot is Active. Item
 * triggering adds extra rejections on top of the base filter. The accepted sizes can be overridden
 * through the setter and restored to the value captured in Initialize.
 */
using DG.Tweening;
using ZenvoRix;
using DRATEREX.Town.Holiday;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ActionAreaAnimalHandSlot : ActionAreaSwap
    { 
        public Transform ItemParent
        {
            get { return itemParent; }
        }

        [SerializeField]
        private AnimalHandSide handSide;
        public AnimalHandSide HandSide
        {
            get { return handSide; }
        }

        private ItemDraggableSize originalSizeAccept;
        public ItemDraggableSize AcceptedItemSizes {
            set { acceptedItemSizes = value; }

        }

        //For now only the Mosquito with a spray can set this to false
        public bool CanBeForceAttachItem = true;

        public override void Initialize()
        {
            base.Initialize();
            // Taken after base.Initialize, so ResetAcceptedItemSize restores the serialized sizes;
            // calling that reset before Initialize would set the sizes to the field's default.
            originalSizeAccept = acceptedItemSizes;
        }

        public bool CanAttach()
        {            
            return PossessedObjects.Count == 0 && CurrentState == ObjectState.Active;
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition)
        {
            Transform itemTransform = itemDraggable.transform;

            if (itemParent == null)
            {
                itemTransform.parent = this.transform;
            }
            else
            {
                itemTransform.parent = this.itemParent;
            }
            itemDraggable.DOKill(false); // Kill any hooking/unhooking action

            itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0f);

            // Saved so the tween branch can put it back and let the tween rotate the item from
            // where it already is.
            Vector3 originalRotation = itemTransform.localEulerAngles; 
            // this must be done before calculating position
            itemTransform.localEulerAngles = itemDraggable.GetRotationByType(itemRotationType);

            // Both branches treat this as a world point: the snap assigns it to position, and the
            // base tween converts it through the parent's InverseTransformPoint.
            Vector3 targetPosition = itemDraggable.GetAnimalAttachOffset(handSide);

            if (useTween)
            {
                itemTransform.localEulerAngles = originalRotation; // The tween takes care of small rotation
                StartPositionItemSequence(itemDraggable, targetPosition);
            }
            else
            {
                itemTransform.position = targetPosition;
                // Writing a world position can leave a nonzero local z, so it is cleared again
                // here.
                itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0f);
                itemTransform.localScale = Vector3.one;
                OnItemPositioned(itemDraggable);                
            }
            SortInArea(itemDraggable, targetPosition);            
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            // All three checks must pass, so clearing CanBeForceAttachItem rejects every item,
            // even with ignoreActiveStatus set.
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && !IsAnimalContainerWithAnimal(item) && CanBeForceAttachItem;
        }

        private bool IsAnimalContainerWithAnimal(ItemDraggable item)
        {
            if (item is ItemHolidayMountainRectangleSki)
            {
                return (item as ItemHolidayMountainRectangleSki).IsAnimalInside;
            }
            else if (item is Pets.FirstAidCenterWheelChair)
            {
                return (item as Pets.FirstAidCenterWheelChair).IsAnimalInside;
            }

            return false;
        }

        public void ResetAcceptedItemSize()
        {
            acceptedItemSizes = originalSizeAccept;
        }

        public void SetFallbackArea(ActionArea area)
        {
            // TriggerAction passes an item this slot rejects on to this area.
            fallbackArea = area;
        }
    }
}
