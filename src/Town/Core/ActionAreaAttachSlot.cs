/*
 * Single-occupant attach slot: an item is accepted only while the slot is empty, and is parented
 * to itemParent (or to the slot) and placed at slotAttachPoint, either instantly or with a
 * move-and-rotate tween. Blots bypass every acceptance check and are placed at the requested
 * position instead. It plays optional attach and detach sounds and a chair sound when an animal
 * sits, and it can eject items that become wrapped. The forceTrigger flag set by TriggerAction or
 * ForceTriggerAction is read later in OnItemPositioned.
 */
using UnityEngine;
using DG.Tweening;
using ZenvoRix;
using EasyEditor;

namespace DRATEREX.Town.Core
{
	public class ActionAreaAttachSlot : ActionAreaAttach
	{
        [Inspector(group = "General Settings")]
        [SerializeField]
        protected Transform slotAttachPoint;
        [SerializeField]
        protected Transform itemParent;
        [SerializeField]
        private string attachSound;
        [SerializeField]
        private string dettachSound;

        /// <summary>
        /// True while the latest placement came through ForceTriggerAction; it suppresses the chair
        /// sound in OnItemPositioned.
        /// </summary>
        private bool forceTrigger = false;

        [SerializeField]
        private bool allowWrappedItem = true;

        public override void Initialize()
        {
            base.Initialize();
            sortAbsoluteInside = false;
            // Without an assigned point, items snap to the slot's own position.
            if (slotAttachPoint == null)
                slotAttachPoint = transform;
        }

        public virtual bool IsSlotTaken()
        {
            return possessedObjects.Count > 0;
        }
		public override bool TriggerAction(ItemDraggable item, bool useTween = false, Vector2? desiredPosition = null)
		{
            forceTrigger = false;
            // The guard uses the base check, not this class's override. When it fails, the item is
            // handed to fallbackArea if one is set; otherwise false is returned.
            if (base.CanItemTriggerArea(item))
                return base.TriggerAction(item, useTween, desiredPosition);
            else if (fallbackArea != null)
                return fallbackArea.TriggerAction(item, useTween, desiredPosition);
            return false;
        }
        public override bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition = null)
        {
            forceTrigger = true;
            return base.ForceTriggerAction(item, desiredPosition);
        }

		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
            // Blots are always accepted, whatever their wrap state, the area's active status or
            // whether the slot is occupied.
            if (item is ItemBlot)
                return true;
            return (allowWrappedItem || !item.IsWrapped()) && base.CanItemTriggerArea(item, ignoreActiveStatus) && !IsSlotTaken();
        }
        
        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            Transform itemTransform = itemDraggable.transform;
            itemTransform.parent = itemParent != null ? itemParent : transform;
            itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0f);
            Vector2 targetPosition = Vector2.zero;
            // For blots, desiredPosition must have a value, since .Value is read without a check.
            if (itemDraggable is ItemBlot)
                targetPosition = desiredPosition.Value;
            else
                targetPosition = slotAttachPoint.position;
            targetPosition += GetAnimalTargetPositionOffset(itemDraggable);
            if (useTween)
                StartPositionItemSequence(itemDraggable, targetPosition);
            else
            {
                itemTransform.position = targetPosition;
                itemTransform.localPosition = new Vector3(itemTransform.localPosition.x, itemTransform.localPosition.y, 0);
                itemTransform.localEulerAngles = itemDraggable.GetRotationByType(itemRotationType);
                itemTransform.localScale = Vector3.one;
                OnItemPositioned(itemDraggable);
            }
            // Sorting uses the final target even while a tween is still moving the item there.
            SortInArea(itemDraggable, targetPosition);
        }

        protected override void StartPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetPosition)
        {
            // The tween moves local position, so the world target is converted into the space of
            // the parent set in PositionItem.
            Vector2 targetLocalPos = itemDraggable.transform.parent.InverseTransformPoint(targetPosition);
            StartLocalPositionItemSequence(itemDraggable, targetLocalPos);
        }

        protected void StartLocalPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetLocalPosition)
        {
            bool smoothTransition = isItemTransitionSmooth;
            bool playSound = true;

            // A sitting animal always moves smoothly and silently, whatever isItemTransitionSmooth
            // says.
            if (itemDraggable is Animal && animalPose == AnimalLimpManager.AnimalPose.Sit)
            {
                smoothTransition = true;
                playSound = false;
            }

            Sequence itemSequence = ItemTweener.MoveItemDraggable(itemDraggable, targetLocalPosition, smoothTransition, OnItemPositioned);

            // Rotation runs alongside the move and takes the sequence's full duration, so both
            // finish together.
            itemSequence.Join(itemDraggable.transform.DOLocalRotate(itemDraggable.GetRotationByType(itemRotationType), itemSequence.Duration()));

            itemDraggableSequences.Add(itemDraggable, itemSequence);

            if (playSound && attachSound.Length > 0)
            {
                LocalSceneManager.Instance.SoundPlayer.Play(attachSound, transform);
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            if (!string.IsNullOrEmpty(dettachSound))
            {
                LocalSceneManager.Instance.SoundPlayer.Play(dettachSound, transform);
            }
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            // The chair sound plays only for a normal, unforced placement of a sitting animal.
            if(!forceTrigger && itemDraggable is Animal && animalPose == AnimalLimpManager.AnimalPose.Sit)
            {
                ItemSoundManager.Instance.PlayCustomItemSound("ChairSound", transform, true);
            }
        }

        protected override void OnItemWrapped(ItemDraggable item, bool wrapped, bool fromSaveData)
        {
            if (!allowWrappedItem)
            {
                // Only the change to wrapped matters: the item is released and reattached
                // elsewhere, and unwrapping does nothing here.
                if (wrapped)
                {
                    this.InterruptAction(item);
                    item.TryToAttach(null, null, true);
                }
            }
            else
            {
                base.OnItemWrapped(item, wrapped, fromSaveData);
            }
        }
    }
}
