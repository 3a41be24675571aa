/*
 * Lets a wearable item be dropped onto an animal to swap outfits. TriggerAction accepts only
 * unwrapped ItemWearable items and goes straight to OnItemPositioned, which plays the change
 * effect, stops the item's drip and steam effects and exchanges costumes: the animal takes the
 * item's costume and the item takes the animal's previous one. The same item, now showing the old
 * outfit, is then handed to a free hand area or attached from fallDownPosition, unless
 * AutoRedirectOldCloth was set to false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public class ActionAreaWear : ActionArea
    {
        private const string SOUNDNAME_CHANGE_CLOTHES = "SwitchingCostume";
        [SerializeField]
        private Animal parentAnimal;
        [SerializeField]
        private EffectController changeClothEffect;
        [SerializeField]
        private Transform fallDownPosition;
        /// <summary>
        /// Set only through AutoRedirectOldCloth; when false, TryPlaceOldOutfit is skipped and the
        /// swapped item is not moved on.
        /// </summary>
        private bool autoRedirectOldCloth = true;

        public bool AutoRedirectOldCloth
        {
            set
            {
                autoRedirectOldCloth = value;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // The effect is tied to the animal's SortedRendererController only at play time, so it
            // sorts together with the animal.
            if (Application.isPlaying)
            {
                changeClothEffect.SetSortingRendererController(parentAnimal.GetComponent<SortedRendererController>());
            }
        }

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            // useTween and desiredPosition are not used here; an accepted item is positioned
            // through OnItemPositioned at once.
            if (item.IsWrapped()) return false;

            if (item is ItemWearable)
            {
                OnItemPositioned(item);
                return true;
            }

            return false;
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            changeClothEffect.Play(0f);
            if (itemDraggable.EffectManager != null)
            {
                itemDraggable.EffectManager.StopDrippingEffect();
                itemDraggable.EffectManager.StopSteamingEffect();
            }
            ItemWearable newOutfit = (ItemWearable)itemDraggable;
            ChangeOutfit(newOutfit);

            if (autoRedirectOldCloth)
            {
                TryPlaceOldOutfit(newOutfit);
            }
        }

        private void ChangeOutfit(ItemWearable newOutfit)
        {
            AnimalCostumeType lastCostume = parentAnimal.AnimalVisual.GetAnimalCostumeType();
            parentAnimal.AnimalVisual.SetCostumeType(newOutfit.CostumeType, false);
            // The old costume is read before the new one is set, which lets the same item object
            // carry the old outfit away.
            newOutfit.SetCostumeType(lastCostume);
            ItemSoundManager.Instance.PlayCustomItemSound(SOUNDNAME_CHANGE_CLOTHES, transform, true);
        }

        private void TryPlaceOldOutfit(ItemWearable oldOutfit)
        {
            // The left hand is tried before the right; if neither can attach, TryToAttach is
            // called with the area-type filter and fallDownPosition as the position.
            if (parentAnimal.LeftHandArea.CanAttach())
            {
                parentAnimal.LeftHandArea.TriggerAction(oldOutfit, false);
            }
            else if (parentAnimal.RightHandArea.CanAttach())
            {
                parentAnimal.RightHandArea.TriggerAction(oldOutfit, false);
            }
            else
            {
                List<System.Type> filter = new List<System.Type> { typeof(ActionAreaSwap), typeof(ActionAreaHat), typeof(ActionAreaGlasses), typeof(ActionAreaAnimalHandSlot), typeof(ActionAreaWear) };
                oldOutfit.TryToAttach(filter, (Vector2)fallDownPosition.position, true);
            }
        }
    }
}
