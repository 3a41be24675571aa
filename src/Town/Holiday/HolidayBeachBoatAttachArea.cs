/*
 * Beach attach slot that can take more than one item at once and lets a connected vehicle be
 * dragged only while an item sits in it. IsSlotTaken always reports free. PositionItem uses the
 * first attach point while at most one object is held, and otherwise the point farther from the
 * first occupant. Between an action triggering and its item being positioned, the isFallingDown
 * flag makes the area refuse other items. Drag colliders are enabled when an item lands and
 * disabled at start and when the action is interrupted.
 */
using System;
using UnityEngine;
using DG.Tweening;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    public class HolidayBeachBoatAttachArea : ActionAreaAttachSlot
    {
        [SerializeField]
        Transform attachPoint1;

        [SerializeField]
        Transform attachPoint2;

        [SerializeField]
        EdgeCollider2D edgeCollider2d;

        [SerializeField]
        Collider2D[] dragColliders;

        [SerializeField]
        DPDrag drag;

        /// <summary>
        /// True from the moment an action triggers until the item is positioned or the action is
        /// interrupted.
        /// </summary>
        bool isFallingDown = false;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Stops tweens on the parent, so none keeps running on an object that is being torn
            // down.
            if (this.transform.parent != null)
                this.transform.parent.DOKill();
        }

        public override void Initialize()
        {
            base.Initialize();

            SetCarDrag(false);

            LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePrepareSave;
            LocalSceneManager.Instance.OnScenePreparingSave += OnScenePrepareSave;
        }

        /// <summary>
        /// Removes itself on the first save preparation, so this handler runs at most once per
        /// subscription.
        /// </summary>
        void OnScenePrepareSave()
        {
            LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePrepareSave;
        }

        public override bool IsSlotTaken()
        {
            return false;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            if (isFallingDown)
                return false;

            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            // The item is made inactive before the base runs, and OnItemPositioned makes it active
            // again.
            itemDraggable.ToggleObject(ObjectState.InActive, true);
            isFallingDown = true;

            base.OnActionTriggered(itemDraggable);
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, System.Nullable<Vector2> desiredPosition)
        {
            // Example: with the first occupant at (4,0), attachPoint1 at (1,0) and attachPoint2 at
            // (3,0), the distances are 3 and 1. Since 3 > 1, the item goes to attachPoint1. With
            // the occupant at (0,0), the distances are 1 and 3, so it stays on attachPoint2.
            if (possessedObjects.Count <= 1)
            {
                slotAttachPoint = attachPoint1;
            }
            else
            {
                slotAttachPoint = attachPoint2;

                Vector3 possessedPosition = possessedObjects[0].transform.position;
                if ((possessedPosition - attachPoint1.position).magnitude > (possessedPosition - attachPoint2.position).magnitude)
                {
                    slotAttachPoint = attachPoint1;
                }
            }

            base.PositionItem(itemDraggable, useTween, desiredPosition);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            isFallingDown = false;
            itemDraggable.ToggleObject(ObjectState.Active, true);
            SetCarDrag(true);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            SetCarDrag(false);
            isFallingDown = false;
        }
        
        private void SetCarDrag(bool enableCollider)
        {
            foreach (Collider2D col in dragColliders)
            {
                col.enabled = enableCollider;
            }

            // Disabling also stops any drag already in progress, so the vehicle does not stay held
            // after its colliders are turned off.
            if (!enableCollider && drag != null)
            {
                drag.ForceStopDragging();
            }
        }
    }
} // namespace DRATEREX.Town.Holiday
