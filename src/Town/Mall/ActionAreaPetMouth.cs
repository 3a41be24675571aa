/*
 * Turns the pet's mouth into a drop slot that accepts toys to hold and anything that carries food
 * or drink, then feeds the pet. TriggerAction admits an item only while the pet is awake and the
 * item is either a toy or something ContainsConsumables finds food in. Once the base swap area has
 * placed it, OnItemPositioned walks the item tree with ConsumeConsumables: food shrinks through
 * tweens, drinks are drained, an emptied holder falls to floorPoint, and OnPetAte is raised. The
 * fall sequence and the food tweens are tracked so that OnSceneSaving can finish them before a
 * save.
 */
using DRATEREX.Town.Core;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ActionAreaPetMouth : ActionAreaSwap
    {
        /// <summary>
        /// Raised after the mouth has consumed something; ItemPet subscribes to it to schedule
        /// poop.
        /// </summary>
        public Action OnPetAte;

        private const string SOUNDNAME_EATING = "Eating";
        private const string SOUNDNAME_DRINKING = "Drinking";

        [SerializeField] private EffectController eatEffect;
        [SerializeField] private EffectController drinkEffect;
        [SerializeField] private PetVisual petVisual;
        [SerializeField] private Transform floorPoint; // The position object will be dropped on the floor.
        [SerializeField] private ItemPet parentPet;

        /// <summary>
        /// Food types that play the drinking sound instead of the eating sound in DoEatAction.
        /// </summary>
        private FoodItemTypes[] drinkItemTypes = { FoodItemTypes.Fruitjuice, FoodItemTypes.Sodacan, FoodItemTypes.Water, FoodItemTypes.Milk};

        /// <summary>
        /// Holds only the latest fall; each FallDownConsumableHolder call overwrites the reference.
        /// </summary>
        private Sequence fallDownSequence;
        /// <summary>
        /// Keyed by the food being eaten, so OnFoodScaledDown can drop the entry when its tween
        /// ends and OnSceneSaving can finish any tween still running.
        /// </summary>
        private Dictionary<ItemConsumable, Tween> eatingScaleDownTweens;   // scale down tweens on items

        public ItemPet ParentPet { get { return parentPet; } }

        public override void Initialize()
        {
            base.Initialize();
            eatingScaleDownTweens = new Dictionary<ItemConsumable, Tween>();
            // Removing before adding keeps a repeated Initialize from subscribing twice.
            LocalSceneManager.Instance.OnScenePreparingSave -= OnSceneSaving;
            LocalSceneManager.Instance.OnScenePreparingSave += OnSceneSaving;
        }

        private void OnSceneSaving()
        {
            // Unsubscribes on the first save notice, so Initialize must run again for the next
            // save to be handled.
            LocalSceneManager.Instance.OnScenePreparingSave -= OnSceneSaving;
            if (fallDownSequence != null)
            {
                // Kill(true) completes the sequence, so OnFallDownFinished still runs and the
                // holder is reactivated and reattached before the scene is saved.
                fallDownSequence.Kill(true);
            }

            if (eatingScaleDownTweens != null)
            {
                // Copied first because completing each tween runs OnFoodScaledDown, which removes
                // entries from the dictionary while it would otherwise still be enumerated.
                List<Tween> tweensToStop = new List<Tween>(eatingScaleDownTweens.Values);

                foreach (Tween itemToScale in tweensToStop)
                {
                    itemToScale.Kill(true);
                }
            }
        }

        /// <summary>
        /// Returns true when the pet visual reports it is not sleeping; TriggerAction accepts
        /// nothing unless this is true.
        /// </summary>
        private bool PetSleeping()
        {
            return !petVisual.IsSleeping;
        }

        /// <summary>
        /// Accepts an item only while the pet is awake and the item is either a toy to hold or
        /// contains unwrapped food or drink. Placement is then delegated to the base swap area, and
        /// a happy face is shown only if the base took the item. Otherwise it returns false and the
        /// item is not placed.
        /// </summary>
        public override bool TriggerAction(ItemDraggable item, bool useTween = false, Vector2? desiredPosition = null)
        {
            bool isItemInserted = false;
            if (PetSleeping())
            {
                bool canConsumeMoreItemInside = false;
                bool canItemHoldInMouth = CanItemHoldInMouth(item);

                if (ContainsConsumables(item))
                {
                    canConsumeMoreItemInside = true;
                }

                if (canConsumeMoreItemInside || canItemHoldInMouth)
                {
                    if (base.TriggerAction(item, useTween, desiredPosition))
                    {
                        isItemInserted = true;
                    }
                }
                if (isItemInserted)
                {
                    petVisual.SetFace(ItemPetFaceType.Happy, 0);
                }
            }

            return isItemInserted;
        }

        /// <summary>
        /// Plays the tinted drink effect, the drinking sound and the eat animation together, and
        /// does nothing while the drink effect is already playing so that repeated calls don't
        /// restart it.
        /// </summary>
        public void Drink(Color color)
        {
            if (drinkEffect != null && !drinkEffect.isPlaying())
            {
                drinkEffect.Play(color);
                ItemSoundManager.Instance.PlayCustomItemSound(SOUNDNAME_DRINKING, transform, true);
                petVisual.PlayEatAnimation();
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            petVisual.SetFace(ItemPetFaceType.Normal, 0.0f);
        }

        /// <summary>
        /// For toys, shifts the target by the toy's mouth attach offset, converted from the slot's
        /// local space to world space, so that point rather than the toy's pivot lands on the slot.
        /// </summary>
        protected override Vector2 GetAnimalTargetPositionOffset(ItemDraggable itemDraggable)
        {
            Vector2 offset = base.GetAnimalTargetPositionOffset(itemDraggable);

            ItemPetToy itemPetToy = itemDraggable as ItemPetToy;
            if (itemPetToy)
            {
                Vector2 mouthAttachOffset = itemPetToy.MouthAttachOffset();
                mouthAttachOffset = slotAttachPoint.TransformVector(mouthAttachOffset);
                offset -= mouthAttachOffset;
            }
            return offset;
        }

        private bool CanItemHoldInMouth(ItemDraggable item)
        {
            ItemPetToy itemPetToy = item as ItemPetToy;
            return itemPetToy != null;
        }

        /// <summary>
        /// Recursive search. An item counts if it is a consumable or a consumable, non-empty
        /// drinkable. Otherwise every draggable child in the item's saveable areas is searched in
        /// turn. A wrapped item hides everything inside it, so a wrapped container with food in it
        /// returns false.
        /// </summary>
        private bool ContainsConsumables(ItemDraggable parent)
        {
            if (!parent.IsWrapped())
            {
                ItemConsumable itemConsumable = parent as ItemConsumable;
                ItemDrinkable itemDrinkable = parent as ItemDrinkable;
                if (itemConsumable != null || (itemDrinkable != null && itemDrinkable.IsConsumable && !itemDrinkable.IsEmpty))
                {
                    return true;
                }

                var saveableAreas = parent.GetSaveableAreas();
                foreach (var area in saveableAreas)
                {
                    foreach (var obj in area.PossessedObjects)
                    {
                        var child = obj as ItemDraggable;
                        if (child && ContainsConsumables(child))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Mirrors ContainsConsumables but acts on what it finds. Food is deactivated, interrupted
        /// from the area holding it and eaten; a drinkable is consumed in place. Children are
        /// visited only when the item itself is neither, and each child is passed its own
        /// containing area as parentArea, so food is detached from the container that actually
        /// holds it.
        /// </summary>
        private void ConsumeConsumables(ItemDraggable consumable, ActionArea parentArea)
        {
            if (!consumable.IsWrapped())
            {
                ItemConsumable itemConsumable = consumable as ItemConsumable;
                ItemDrinkable itemDrinkable = consumable as ItemDrinkable;
                if (itemConsumable != null)
                {
                    itemConsumable.ToggleObject(ObjectState.InActive);
                    parentArea.InterruptAction(itemConsumable);
                    DoEatAction(itemConsumable);
                }
                else if (itemDrinkable != null && itemDrinkable.IsConsumable && !itemDrinkable.IsEmpty)
                {
                    itemDrinkable.Consume();
                    DoDrinkAction(itemDrinkable);
                }
                else
                {
                    var saveableAreas = consumable.GetSaveableAreas();
                    foreach (var area in saveableAreas)
                    {
                        foreach (var obj in area.PossessedObjects)
                        {
                            var child = obj as ItemDraggable;
                            if (child)
                            {
                                ConsumeConsumables(child, area);
                            }
                        }
                    }
                }
            }
        }

        protected override void OnItemPositioned(ItemDraggable item)
        {
            base.OnItemPositioned(item);

            if (ContainsConsumables(item))
            {
                // This area is passed as parent, so food dropped straight into the mouth is
                // interrupted from the mouth itself.
                ConsumeConsumables(item, this);
                bool isConsumable = (item is ItemConsumable);
                // A holder is emptied and dropped to the floor; a food item dropped directly is
                // left to its own scale-down tween.
                if (!isConsumable)
                {
                    FallDownConsumableHolder(item);
                }
                NotifyPetAte();
            }
        }

        private void FallDownConsumableHolder(ItemDraggable item)
        {
            if (item == null)
            {
                return;
            }

            // Interrupted, deactivated and unparented before tweening, so the holder moves in
            // world space and is no longer held by the mouth.
            InterruptAction(item);
            item.ToggleObject(ObjectState.InActive);
            item.transform.parent = null;
            fallDownSequence = DOTween.Sequence();
            fallDownSequence.Join(ItemTweener.ScaleDownItemDraggable(item));
            fallDownSequence.Join(GetFallDownTween(item));
            // Runs both when the fall ends normally and when OnSceneSaving completes the sequence
            // early.
            fallDownSequence.OnComplete(() => {
                OnFallDownFinished(item);
            });
        }

        private void OnFallDownFinished(ItemDraggable item)
        {
            item.ToggleObject(ObjectState.Active);
            // Reactivated before TryToAttach is called with ActionAreaSwap as the area type; the
            // scale is then restored to one because the sequence shrank the item.
            item.TryToAttach(new List<Type>() { typeof(ActionAreaSwap) });
            item.transform.localScale = Vector3.one;
        }

        protected virtual Tweener GetFallDownTween(ItemDraggable previousItemDraggable)
        {
            // Moves only Y, to the floor point's height, over half a second with an InBack ease,
            // which pulls slightly upward before dropping. Subclasses may override this.
            return previousItemDraggable.transform.DOMoveY(floorPoint.position.y,0.5f).SetEase(Ease.InBack);
        }

        private void DoEatAction(ItemConsumable item)
        {
            // Food shrinks to nothing over one second, and it is consumed only when that tween
            // finishes.
            Tween eatScale = item.transform.DOScale(Vector3.zero, 1);
            eatScale.OnComplete(()=>{
                OnFoodScaledDown(item);
            });

            eatingScaleDownTweens.Add(item, eatScale);

            petVisual.PlayEatAnimation();
            if (item.EffectManager != null)
            {
                item.EffectManager.StopDrippingEffect();
                item.EffectManager.StopSteamingEffect();          
                item.EffectManager.StopCookingEffect();
            }

            // Food types listed in drinkItemTypes play the drinking sound; all others play the
            // eating sound.
            bool isDrink = false;
            if (item != null)
            {
                isDrink = (Array.IndexOf(drinkItemTypes, item.FoodType) >= 0);
            }
            ItemSoundManager.Instance.PlayCustomItemSound((isDrink ? SOUNDNAME_DRINKING : SOUNDNAME_EATING), transform, true);

            if (eatEffect != null)
                eatEffect.Play(item.FoodColor);
        }

        /// <summary>
        /// Final step of eating: consumes the food and stops tracking its tween.
        /// </summary>
        private void OnFoodScaledDown(ItemConsumable itemConsumable)
        {
            itemConsumable.Consume();
            if (eatingScaleDownTweens.ContainsKey(itemConsumable))
            {
                eatingScaleDownTweens.Remove(itemConsumable);
            }
        }

        private void DoDrinkAction(ItemDrinkable item)
        {
            ItemSoundManager.Instance.PlayCustomItemSound(SOUNDNAME_DRINKING, transform, true);
            if (drinkEffect != null)
                drinkEffect.Play(item.LiquidColor);
        }

        private void NotifyPetAte()
        {
            if (OnPetAte != null)
                OnPetAte();
        }

        /// <summary>
        /// Called by ItemPet.ToggleSleep when the pet falls asleep. It releases only the first
        /// possessed object, interrupting it from this area and passing it to TryToAttach with
        /// ActionAreaPetMouth as the area type.
        /// </summary>
        public void ForceDropItemInMouth()
        {
            if (PossessedObjects.Count > 0)
            {
                ItemDraggable itemDraggable = PossessedObjects[0] as ItemDraggable;
                InterruptAction(itemDraggable);
                itemDraggable.TryToAttach(new List<Type>() { typeof(ActionAreaPetMouth) });
            }
        }
    }
}
