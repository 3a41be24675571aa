/*
 * Keeps one scene-wide instance that lifts dragged items above everything else: when a registered
 * item starts dragging, it is moved under a front-plan transform and given the "FrontPlan" sorting
 * layer. Its order in that layer comes from its place in the list of items being dragged, so an
 * item picked up later draws above those already held. When a drag ends, the item leaves that list
 * and the items still held are renumbered from zero. GetInstance returns null until Initialize has
 * run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class ItemDraggableFrontPlan : MonoBehaviour, IInitializeable
    {
        static ItemDraggableFrontPlan instance = null;

        [SerializeField]
        private Transform frontPlanTransform;

        int frontPlanLayerValue;
        /// <summary>
        /// Relative levels are spaced two apart, e.g. the third held item (index 2) gets level 4,
        /// then the layer order 4 * SortingOrderDistancePerLevel.
        /// </summary>
        const int frontPlanNonOverlappingLevelDistance = 2;
        const int frontPlanAvailableSortingOrderLevelCount = SortedRendererStaticValues.SortingOrderLevelCount;

        /// <summary>
        /// Every registered item; itemDraggablesInUse holds only those currently dragged, in
        /// pick-up order.
        /// </summary>
        List<ItemDraggable> itemDraggables = new List<ItemDraggable>();
        List<ItemDraggable> itemDraggablesInUse = new List<ItemDraggable>();

        public static ItemDraggableFrontPlan GetInstance()
        {
            return instance;
        }

        public void Initialize()
        {
            frontPlanLayerValue = SortingLayer.GetLayerValueFromName("FrontPlan");
            instance = this;
        }

        public void RegisterItemDraggable(ItemDraggable itemDraggable)
        {
            // Each handler is removed before it is added, so registering the same item twice never
            // subscribes it twice.
            itemDraggable.OnItemDragStart -= HandleOnItemDragStart;
            itemDraggable.OnItemDragStart += HandleOnItemDragStart;
            itemDraggable.OnItemDragEnd -= HandleOnItemDragEnd;
            itemDraggable.OnItemDragEnd += HandleOnItemDragEnd;

            if(itemDraggables.Contains(itemDraggable) == false)
            {
                itemDraggables.Add(itemDraggable);
            }
        }

        public void DeregisterItemDraggable(ItemDraggable itemDraggable)
        {
            itemDraggable.OnItemDragStart -= HandleOnItemDragStart;
            itemDraggable.OnItemDragEnd -= HandleOnItemDragEnd;
            // A deregistered item is treated as dropped, so it leaves the in-use list and the
            // remaining items are renumbered.
            HandleOnItemDragEnd(itemDraggable);

            if(itemDraggables.Contains(itemDraggable))
            {
                itemDraggables.Remove(itemDraggable);
            }
        }

        public void ReleaseAllDraggedItemDraggables()
        {
            // The loop ends only if each ReleaseImmidiately call makes the item's drag end reach
            // HandleOnItemDragEnd, which removes it from the list.
            while(itemDraggablesInUse.Count > 0)
            {
                itemDraggablesInUse[0].ReleaseImmidiately();
            }
        }

        void HandleOnItemDragStart(ItemDraggable itemDraggable)
        {
            // The count is read before the add, so the new item gets the next free level and draws
            // above every item already held.
            SetProperSortingAndLayer(itemDraggable, itemDraggablesInUse.Count);
            AttachToFrontPlan(itemDraggable);

            itemDraggablesInUse.Add(itemDraggable);
        }

        void HandleOnItemDragEnd(ItemDraggable itemDraggable)
        {
            // Entries that compare equal to null, such as destroyed objects, are dropped in the
            // same pass.
            itemDraggablesInUse.RemoveAll(@remove => @remove == itemDraggable || @remove == null);

            if(itemDraggablesInUse.Count > 0)
            {
                RefreshSortingOrder();
            }
        }

        private void RefreshSortingOrder()
        {
            // Levels are reassigned as 0, 1, 2… in list order, closing the gap left by the removed
            // item.
            int newLevelIndex = 0;
            for(int i = 0; i < itemDraggablesInUse.Count; i += 1)
            {
                SetProperSortingAndLayer(itemDraggablesInUse[i], newLevelIndex);
                newLevelIndex += 1;
            }
        }

        private int GetNonOverlappingOrderLevel(int relativeOrderLevel)
        {
            // The result stays between 0 and SortingOrderLevelCount, e.g. relative level 1 gives
            // 2, and very high levels all share the top value.
            return Mathf.Clamp(relativeOrderLevel * frontPlanNonOverlappingLevelDistance, 0, frontPlanAvailableSortingOrderLevelCount);
        }

        private void SetProperSortingAndLayer(ItemDraggable itemDraggable, int relativeOrderLevel)
        {
            int orderInLayer = GetNonOverlappingOrderLevel(relativeOrderLevel) * SortedRendererStaticValues.SortingOrderDistancePerLevel;

            itemDraggable.SetSortingLayerValueAndOrder(frontPlanLayerValue, orderInLayer);
        }

        void AttachToFrontPlan(ItemDraggable itemDraggable)
        {
            itemDraggable.transform.parent = frontPlanTransform;
        }
    }
}
