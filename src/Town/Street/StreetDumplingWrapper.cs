/*
 * Dumpling wrapper food item with two mutually exclusive owned slots. An item in the wrapper slot
 * disables the combination holder and the reverse, and freeing one slot re-enables the other.
 * IsStacked becomes true on any attach to an owned area and false only once both slots are empty.
 * The look comes from food data: the combined SVG list when the combination holder holds an item,
 * otherwise the first SVG of its own food type. The collider is refitted to whichever SVG is
 * chosen.
 */
using UnityEngine;
using System;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetDumplingWrapper : ItemConsumable
    {
        [SerializeField]
        ActionAreaAttachSlot wrapperSlot;

        bool isForcedAddItem = false;

        public bool IsStacked { get; private set; }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            if (area == wrapperSlot)
            {
                combinationHolder.ToggleArea(ObjectState.InActive, true);
            }
            else if (area == combinationHolder)
            {
                wrapperSlot.ToggleArea(ObjectState.InActive, true);
            }

            IsStacked = true;
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);

            if (area == wrapperSlot)
            {
                combinationHolder.ToggleArea(ObjectState.Active, true);
            }
            else if (area == combinationHolder)
            {
                wrapperSlot.ToggleArea(ObjectState.Active, true);
            }

            if (!wrapperSlot.IsSlotTaken() && !combinationHolder.IsSlotTaken())
            {
                IsStacked = false;
            }
        }

        protected override void OnItemAdded(ItemConsumable item, bool forced = false)
        {
            // This is stored before the base call so that a later UpdateVisual knows whether the
            // add was forced.
            isForcedAddItem = forced;

            base.OnItemAdded(item, forced);
        }

        protected override void UpdateVisual()
        {
            SVGImporter.SVGAsset svgAsset = null;
            if (combinationHolder != null && combinationHolder.IsSlotTaken())
            {
                // Only the first possessed object selects the combination; the cast throws unless
                // it is a consumable.
                var i = (ItemConsumable)combinationHolder.PossessedObjects[0];
                var list = FoodManager.GetCombinedFoodSVGList(foodType, i.FoodType);
                if (list.Count > 0)
                {
                    // A forced add keeps the existing foodSVGIndex. Otherwise a random index in
                    // [0, Count) is drawn, for example 0, 1 or 2 for three variants.
                    if (!isForcedAddItem)
                    {
                        foodSVGIndex = UnityEngine.Random.Range(0, list.Count);
                    }

                    var data = list[foodSVGIndex];
                    
                    svgAsset = data.foodSVG;
                    FoodColor = data.foodColor;
                }
            }
            else
            {
                var combinedFoodInfo = FoodManager.GetFoodItemData(foodType);
                // The data is compared with its default value to detect that this food type has no
                // entry.
                if (!combinedFoodInfo.Equals(default(FoodManager.FoodItemData)))
                {
                    FoodColor = combinedFoodInfo.foodSVGs[0].foodColor;
                    if (combinedFoodInfo.foodSVGs != null)
                    {
                        svgAsset = combinedFoodInfo.foodSVGs[0].foodSVG;
                    }
                }
                else
                {
                    Debug.Log($"Cannot find data of {foodType}");
                }
            }

            // When no SVG was found, the visual and the colliders stay unchanged.
            if (svgAsset != null)
            {
                visual.vectorGraphics = svgAsset;
                UpdateColliders(svgAsset.bounds.size);
            }
        }
    }
}
