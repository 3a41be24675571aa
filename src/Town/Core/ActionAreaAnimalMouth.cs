/*
 * Turns an animal's mouth into a drop area that accepts only items which are, or hold, something
 * edible or drinkable. When such an item has moved into place, OnItemPositioned passes it to
 * ConsumeConsumables, which walks it and the items in its saveable areas. Food is eaten through a
 * one-second shrink tween, and drinks are drunk at once. Any item that is not food itself then
 * falls to a free hand slot or below the animal. Running tweens are kept in fallDownSequence and
 * eatingScaleDownTweens so that OnSceneSaving can complete them before a save. Initialize must run
 * first, because it creates the tween dictionary.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
	public class ActionAreaAnimalMouth : ActionArea 
	{
		[SerializeField] private Animal parentAnimal;
		/// <summary>
		/// Checked in order by GetFallDownTween; the first slot with no possessed object receives a
		/// falling item.
		/// </summary>
		[SerializeField] private ActionAreaAttach[] animalHandSlots;
		[SerializeField] private EffectController eatEffect;
		[SerializeField] private EffectController drinkEffect;
		[SerializeField] private EffectController toothBrushEffect;
		[SerializeField] private ItemDrinkableSpecialEffectPlayer drinkableEffect;

		[SerializeField] protected float fallDownDuration = 0.75f;

		private Coroutine eatCoroutine;
		/// <summary>
		/// Pending one-second auto-stop for the tooth-brush effect; it is stopped before a new one
		/// is scheduled and when the animal falls asleep.
		/// </summary>
		private IEnumerator toothpasteCoroutine;
        /// <summary>
        /// Holds only the most recent fall, which is the one OnSceneSaving completes.
        /// </summary>
        private Sequence fallDownSequence;

		/// <summary>
		/// Stays -1 until the first eating sound starts; its ID is kept so that foods eaten
		/// together do not stack sounds while one still plays.
		/// </summary>
		private int eatingSoundID = -1;
		private Dictionary<ItemConsumable, Tween> eatingScaleDownTweens;

		private const string SOUNDNAME_EATING = "Eating";
		private const string SOUNDNAME_DRINKING = "Drinking";

		/// <summary>
		/// Foods of these types play the drinking sound instead of the eating sound in DoEatAction.
		/// </summary>
		private FoodItemTypes[] drinkItemTypes = new FoodItemTypes[] { FoodItemTypes.Fruitjuice, FoodItemTypes.Sodacan, FoodItemTypes.Water, FoodItemTypes.Milk }; 

		public Animal ParentAnimal
		{
			get { return parentAnimal; }
		}

		public override void Initialize()
		{
			base.Initialize();

			eatingScaleDownTweens = new Dictionary<ItemConsumable, Tween>();

			// Removing before adding keeps a single subscription if Initialize runs more than
			// once.
			parentAnimal.AnimalVisual.OnFaceTypeChanged -= OnFaceTypeChanged;
			parentAnimal.AnimalVisual.OnFaceTypeChanged += OnFaceTypeChanged;

			LocalSceneManager.Instance.OnScenePreparingSave -= OnSceneSaving;
			LocalSceneManager.Instance.OnScenePreparingSave += OnSceneSaving;
		}

		/// <summary>
		/// Runs once per subscription, because it unsubscribes itself. Kill(true) completes each
		/// tween first, so its OnComplete runs: the fallen item is reactivated and attached, and
		/// each shrinking food is consumed before the scene is saved.
		/// </summary>
		void OnSceneSaving()
		{
			LocalSceneManager.Instance.OnScenePreparingSave -= OnSceneSaving;

			if(fallDownSequence != null)
            {
				fallDownSequence.Kill(true);
            }

			// OnFoodScaledDown removes entries while the tweens complete, so the values are
			// copied; enumerating the dictionary while it changes would throw.
			var copy = new List<Tween>(eatingScaleDownTweens.Values);

			foreach (var val in copy)
            {
				val.Kill(true);
            }
		}

		/// <summary>
		/// Refuses anything that neither is nor contains a consumable, even if the base area would
		/// accept it.
		/// </summary>
		public override bool TriggerAction(ItemDraggable item, bool useTween = false, Vector2? desiredPosition = null)
		{
			bool actionTriggered = false;

			if (ContainsConsumables(item))
			{
				if (base.TriggerAction(item, useTween, desiredPosition))
				{
					actionTriggered = true;
				}
			}

			return actionTriggered;
		}

		/// <summary>
		/// Does nothing while the drink effect is already playing, so repeated calls restart
		/// neither the effect nor the sound.
		/// </summary>
		public void Drink(Color color)
		{
			if (drinkEffect != null && !drinkEffect.isPlaying())
			{
				drinkEffect.Play(color, 0);
				parentAnimal.AnimalVisual.SetFace(AnimalFaceType.Happy, 1);

                ItemSoundManager.Instance.PlayCustomItemSound(SOUNDNAME_DRINKING, this.transform, true);
            }
        }

		/// <summary>
		/// Wrapped items never qualify, and their contents are not looked at. The search recurses
		/// through nested active areas to any depth.
		/// </summary>
		private bool ContainsConsumables(ItemDraggable parent)
		{
			if (!parent.IsWrapped())
			{
				var consumable = parent as ItemConsumable;
				var drink = parent as ItemGeneralDrinkable;
				if ((consumable != null && consumable.CanConsume()) || (drink != null && drink.IsConsumable && !drink.IsEmpty))
				{
					return true;
				}
				else
				{
					var saveableAreas = parent.GetSaveableAreas();
					foreach (var saveableArea in saveableAreas)
					{
						if (saveableArea.CurrentState == ObjectState.Active)
						{
							foreach (var item in saveableArea.PossessedObjects)
							{
								var itemDraggable = item as ItemDraggable;
								if (itemDraggable)
								{
									// Any draggable in an active area that has something
									// consumable qualifies the holder; otherwise siblings are checked.
									if (ContainsConsumables(itemDraggable))
									{
										return true;
									}
								}
							}
						}
					}

					return false;
				}
			}

			return false;
		}

		/// <summary>
		/// Food is inactivated, detached from parentArea and eaten. Any other unwrapped item is
		/// drunk if it is a non-empty consumable drink, and then each draggable in its saveable
		/// areas is consumed the same way, with that area as its parent. The root call passes this
		/// mouth.
		/// </summary>
		private void ConsumeConsumables(ItemDraggable consumable, ActionArea parentArea)
		{
			if (!consumable.IsWrapped())
			{
				var consumableItem = consumable as ItemConsumable;
				var drink = consumable as ItemGeneralDrinkable;

				if (consumableItem != null)
				{
					consumableItem.ToggleObject(ObjectState.InActive);

					parentArea.InterruptAction(consumableItem);

					DoEatAction(consumableItem);
				}
				else
				{
					if (drink != null && drink.IsConsumable && !drink.IsEmpty)
					{
						DoDrinkAction(drink);
						drink.Consume();
					}

					var saveableAreas = consumable.GetSaveableAreas();
					foreach (var saveableArea in saveableAreas)
					{
						// Copied because consuming a child calls InterruptAction on this area,
						// which removes that child from the list during the loop.
						var itemsToConsume = new List<SaveableObject>(saveableArea.PossessedObjects);
						foreach (var item in itemsToConsume)
						{
							var itemDraggable = item as ItemDraggable;
							if (itemDraggable)
							{
								ConsumeConsumables(itemDraggable, saveableArea);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Moves the dropped item to the zero position and calls OnItemPositioned when the move
		/// finishes; consumption starts there.
		/// </summary>
		protected override Sequence DoPlaceSequence(ItemDraggable itemDraggable)
		{
			return ItemTweener.MoveItemDraggable(itemDraggable, Vector2.zero, true, OnItemPositioned);
		}

		void OnFaceTypeChanged(AnimalFaceType type)
		{
			// Cancels the pending auto-stop and the effect; ToggleAnimalFace then leaves the
			// sleeping face alone.
			if (type == AnimalFaceType.Sleeping)
			{
				this.StopIEnumerator(toothpasteCoroutine);
				ToggleToothBrushEffect(false);
			}
		}

		/// <summary>
		/// Enabling while the effect already plays does nothing, so the auto-stop is not extended.
		/// Example: enabled at t=0 and again at t=0.5, it still stops at t=1.
		/// </summary>
		public void ToggleToothBrushEffect(bool enabled)
		{
			if (enabled && !toothBrushEffect.isPlaying())
			{
				toothBrushEffect.Play(0);
				ToggleAnimalFace(true);

				this.StopIEnumerator(toothpasteCoroutine);
				toothpasteCoroutine = this.Invoke(() => {
					ToggleToothBrushEffect(false);
				}, 1f);
			}
			else if (!enabled)
			{
				toothBrushEffect.Stop();
				ToggleAnimalFace(false);
			}
		}

		/// <summary>
		/// Skipped while the animal sleeps, so effects never replace the sleeping face.
		/// </summary>
		public void ToggleAnimalFace(bool isHappy, float time = 0f)
		{
			if (parentAnimal.AnimalVisual.GetAnimalFaceType() != AnimalFaceType.Sleeping)
			{
				parentAnimal.AnimalVisual.SetFace(isHappy ? AnimalFaceType.Happy : AnimalFaceType.Normal, time);
			}
		}

		/// <summary>
		/// A non-food item, such as a drink or a holder of food, falls away after its contents are
		/// consumed; food is left to its shrink tween.
		/// </summary>
		protected override void OnItemPositioned(ItemDraggable item)
		{
			base.OnItemPositioned(item);
		
			ConsumeConsumables(item, this);

			if (!(item is ItemConsumable))
			{
				FallDownConsumableHolder(item);
			}
		}

        void FallDownConsumableHolder(ItemDraggable item)
        {
            if (item == null) return;

            // The item is detached and unparented so the fall tween moves it in world space, free
            // of the mouth's transform.
            InterruptAction(item);

            // Need to inactivate item, because it's still a child
            item.ToggleObject(ObjectState.InActive, true);

            // An existing scale tween is killed so it cannot work against the scale-down joined
            // below.
            item.TryKillScaleSequence();
            item.transform.parent = null;

            fallDownSequence = DOTween.Sequence();
            fallDownSequence.Join(ItemTweener.ScaleDownItemDraggable(item, null));
            fallDownSequence.Join(GetFallDownTween(item));
            fallDownSequence.OnComplete(() => OnFallDownFinished(item));
        }

        /// <summary>
        /// Reactivates the item, lets TryToAttach place it, and undoes the shrink from the
        /// scale-down tween.
        /// </summary>
        void OnFallDownFinished(ItemDraggable item)
        {
            item.ToggleObject(ObjectState.Active, true);
            item.TryToAttach(null, null, true);
            item.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Aims for the first empty hand slot; if none is free, the item drops to 0.1 units below
        /// the animal's position.
        /// </summary>
        protected virtual Tweener GetFallDownTween(ItemDraggable previousItemDraggable)
        {
            if (!TownLoader.IsLoading())
            {
                foreach (var slot in animalHandSlots)
                {
                    if (slot.PossessedObjects.Count < 1)
                    {
                        return previousItemDraggable.transform.DOMove(slot.transform.position, fallDownDuration).SetEase(Ease.InBack);
                    }
                }
                return previousItemDraggable.transform.DOMoveY(parentAnimal.transform.position.y - 0.1f, fallDownDuration).SetEase(Ease.InBack);
            }

            // If the town is loading, keep the animation short to reduce loading time
            return previousItemDraggable.transform.DOMoveY(parentAnimal.transform.position.y - 0.1f, 0.1f).SetEase(Ease.InBack);
        }

		/// <summary>
		/// The item is consumed only when its one-second shrink completes. It must not already have
		/// a pending tween, since Dictionary.Add throws on a duplicate key.
		/// </summary>
		private void DoEatAction(ItemConsumable item)
		{
			PlayEatAnimation ();

			var tween = item.transform.DOScale (Vector3.zero, 1.0f);
			tween.OnComplete (() => OnFoodScaledDown (item));
			
			eatingScaleDownTweens.Add (item, tween);

			// Stop steaming/dripping effect
			if (item.EffectManager != null) 
			{
				item.EffectManager.StopDrippingEffect ();
				item.EffectManager.StopSteamingEffect ();
				item.EffectManager.StopCookingEffect ();
			}

			// Play eating sound
			bool isDrinkable = false;
			if (item != null) {
				isDrinkable = Array.IndexOf (drinkItemTypes, item.FoodType) >= 0;
			}

			// A new sound starts only when none has started yet or the last one has finished.
			if (eatingSoundID == -1 || !ItemSoundManager.Instance.IsSoundPlaying (eatingSoundID)) {
				eatingSoundID = ItemSoundManager.Instance.PlayCustomItemSound (!isDrinkable ? SOUNDNAME_EATING : SOUNDNAME_DRINKING, this.transform, true);
			}

			// Play Effect
			if (eatEffect != null && !eatEffect.isPlaying()) 
			{
				eatEffect.Play (item.FoodColor, 0);
			}	
		}

		/// <summary>
		/// Reached from the tween's completion, including Kill(true) during saving.
		/// </summary>
		private void OnFoodScaledDown(ItemConsumable itemConsumable)
		{
			itemConsumable.Consume();

			if (eatingScaleDownTweens.ContainsKey(itemConsumable))
            {
				eatingScaleDownTweens.Remove(itemConsumable);
            }
		}

		/// <summary>
		/// Unlike Drink, this replays the sound and effect even if they are already playing, and
		/// adds the drink's special effect chosen by EffectType.
		/// </summary>
		private void DoDrinkAction(ItemGeneralDrinkable item)
		{
			if (parentAnimal.AnimalVisual.GetAnimalFaceType () != AnimalFaceType.Sleeping) 
			{
				parentAnimal.AnimalVisual.SetFace (AnimalFaceType.Happy, 1);
			}

			ItemSoundManager.Instance.PlayCustomItemSound(SOUNDNAME_DRINKING, this.transform, true);

			if (drinkEffect != null) 
			{
				drinkEffect.Play (item.LiquidColor, 0);
			}

			if (drinkableEffect != null) 
			{
				Debug.Log ("play effect "+item.EffectType);
				drinkableEffect.PlayEffect (item.EffectType, item.LiquidColor);
			}
		}

		#region Eat animation

		/// <summary>
		/// Restarts rather than stacks: a running EatCoroutine is stopped before a new one begins.
		/// </summary>
		void PlayEatAnimation()
		{
			if (eatCoroutine != null) 
			{
				StopCoroutine (eatCoroutine);
			}
			eatCoroutine = StartCoroutine (EatCoroutine());
		}
			
		/// <summary>
		/// Sets the happy face twice, 0.5 s apart, spanning roughly the one-second shrink of the
		/// food.
		/// </summary>
		IEnumerator EatCoroutine()
		{
			int loop = 2;
			while (loop > 0)
			{
				loop--;

				parentAnimal.AnimalVisual.SetFace(AnimalFaceType.Happy, 0.25f);

				yield return new WaitForSeconds(0.5f);
			}

		}
		#endregion

	}
}
