/*
 * Attach slot that accepts only consumable items whose food type is the snowman nose, on top of
 * whatever the base slot already requires.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using SVGImporter;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    public class ItemHolidayMountainSnowManNoseSlot : ActionAreaAttachSlot
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            // The base check runs first, so the food-type test is skipped whenever the base
            // rejects the item.
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && CheckIsSnowManNose(item);
        }

        private bool CheckIsSnowManNose(ItemDraggable item)
        {
            if (item is ItemConsumable && (item as ItemConsumable).FoodType == FoodItemTypes.SnowManNose)
            {
                return true;
            }
            return false;
        }
    }
}
