/*
 * Ice-block attach slot that holds an item frozen until the player breaks it. In play mode,
 * Initialize wires the idle and break animations and measures the area size. An item is scaled
 * down to fit that size when it is positioned. Positioning also shows the touch area and an idle
 * ice animation, which replays after a random 1 to 3 second gap each time it finishes. OnTouch
 * plays the break animation. The ice visual is hidden partway through, and on completion a held
 * wild animal is released and the area is made active again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Holiday
{
    public class HolidayMountainFrozenCube : ActionAreaAttachSlot
    {
        [SerializeField]
        StreetSVGAnimator idleAnimation;

        [SerializeField]
        StreetSVGAnimator breakAnimation;

        [SerializeField]
        GameObject TouchArea;

        /// <summary>
        /// Overwritten at runtime by the area collider's bounds in Initialize, so any inspector
        /// value only matters outside play mode.
        /// </summary>
        [SerializeField]
        Vector3 areaSize;

        /// <summary>
        /// Handle to the pending idle restart, kept so a touch can cancel it.
        /// </summary>
        IEnumerator currentInvoke;

        public override void Initialize()
        {
            base.Initialize();
            
            if (Application.isPlaying)
            {
                // Clearing before adding keeps repeated Initialize calls from stacking listeners,
                // but it also removes any listeners attached elsewhere.
                idleAnimation.OnComplete.RemoveAllListeners();
                idleAnimation.OnComplete.AddListener(this.OnIdleAnimationComplete);

                breakAnimation.OnFrameChange.RemoveAllListeners();
                breakAnimation.OnFrameChange.AddListener(this.OnBreakAnimationFrameChange);
                breakAnimation.OnComplete.RemoveAllListeners();
                breakAnimation.OnComplete.AddListener(this.OnBreakAnimationComplete);

                areaSize = this.areaCollider.bounds.size;
            }
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, System.Nullable<Vector2> desiredPosition = null)
        {
            if (itemDraggable.GetComponent<BoxCollider2D>() != null)
            {
                // Dividing by the x scale gives the collider size at unit scale, assuming the item
                // is scaled uniformly.
                Vector3 itemSize = itemDraggable.GetComponent<BoxCollider2D>().bounds.size / itemDraggable.transform.localScale.x;
                float scale = 1;
                // Example: an area of 2×2 and an item of 4×1 give scaleX 0.5 and scaleY 2, so the
                // scale is 0.5. An item that already fits gets scale 1.
                if (itemSize.x > areaSize.x || itemSize.y > areaSize.y)
                {
                    float scaleX = areaSize.x / itemSize.x;
                    float scaleY = areaSize.y / itemSize.y;

                    scale = Mathf.Min(scaleX, scaleY);
                }
                // The scale is applied to the attach point, not the item. Items without a
                // BoxCollider2D keep whatever scale the attach point had from before.
                slotAttachPoint.transform.localScale = new Vector3(scale, scale, 1);
            }

            base.PositionItem(itemDraggable, useTween, desiredPosition);
        }

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);
            ToggleArea(ObjectState.InActive, true);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            TouchArea.SetActive(true);
            idleAnimation.gameObject.SetActive(true);
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            // A ski container that already holds an animal cannot be frozen.
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && !IsAnimalContainerWithAnimal(item);
        }

        bool IsAnimalContainerWithAnimal(ItemDraggable item)
        {
            return item is ItemHolidayMountainRectangleSki && (item as ItemHolidayMountainRectangleSki).IsAnimalInside;
        }

        #region Animation Delegate
        public void OnTouch()
        {
            // Touches are ignored while the slot is empty or a break is already playing, so one
            // break runs at a time.
            if (PossessedObjects.Count == 0 || breakAnimation.isPlaying )
                return;

            // Cancelling the pending idle restart stops the idle ice from replaying over the break
            // animation.
            TryToKillInvoke();

            breakAnimation.Restart();

            TouchArea.SetActive(false);

            LocalSceneManager.Instance.SoundPlayer.Play("Mountains_Icebreak", transform);
        }

        void OnIdleAnimationComplete(StreetSVGAnimator animator)
        {
            currentInvoke = InvokeHelper.Invoke(animator.Restart, UnityEngine.Random.Range(1.0f, 3.0f));
        }

        void OnBreakAnimationFrameChange(StreetSVGAnimator animator, int index)
        {
            if (index == 5) //要求 第6帧后 隐藏冰块表现 （打开宝箱展示正确，宝箱显示在裂开的冰块下面）
            {
                idleAnimation.gameObject.SetActive(false);
            }
        }

        void OnBreakAnimationComplete(StreetSVGAnimator animator)
        {
            // The animal is released only if it is still in the slot when the break finishes.
            // Afterwards, the area becomes active so a new item can be frozen.
            if (IsSlotTaken() && PossessedObjects[0] is ItemWildAnimal)
            {
                (PossessedObjects[0] as ItemWildAnimal).ReleaseFromFrozenCube();
            }

            ToggleArea(ObjectState.Active, true);
        }
        #endregion

        void TryToKillInvoke()
        {
            if (currentInvoke != null)
            {
                InvokeHelper.CancelInvoke(currentInvoke);
                currentInvoke = null;
            }
        }
    }
} // namespace DRATEREX.Town.Holiday
