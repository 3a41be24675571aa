/*
 * Slot on a food item that accepts only consumables forming a valid combination with parentItem's
 * food type, then hides the accepted item and raises OnItemCombined.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ActionAreaCombineFood : ActionAreaAttachSlot
    {
        [SerializeField]
        private ItemConsumable parentItem;

        /// <summary>
        /// The bool is false for a normal drop and true for a forced one.
        /// </summary>
        public System.Action<ItemConsumable, bool> OnItemCombined;

        public override bool TriggerAction(ItemDraggable item, bool useTween = false, Vector2? desiredPosition = default(Vector2?))
        {
            // The checks run in order, so the base slot is triggered only for a valid combination;
            // useTween and desiredPosition are not passed on, so the base defaults apply.
            bool triggered = item is ItemConsumable && FoodManager.IsFoodCombination(parentItem.FoodType, (item as ItemConsumable).FoodType) && base.TriggerAction(item);
            if (triggered)
            {
                item.gameObject.SetActive(false);
                if (OnItemCombined != null)
                {
                    OnItemCombined((ItemConsumable)item, false);
                }
            }
            return triggered;
        }

        public override bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition = null)
        {
            bool triggered = item is ItemConsumable && FoodManager.IsFoodCombination(parentItem.FoodType, (item as ItemConsumable).FoodType) && base.ForceTriggerAction(item, desiredPosition);
            if (triggered)
            {
                item.gameObject.SetActive(false);
                if (OnItemCombined != null)
                {
                    OnItemCombined((ItemConsumable)item, true);
                }
            }
            return triggered;
        }
    }
}
