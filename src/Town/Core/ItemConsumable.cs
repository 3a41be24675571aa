/*
 * A draggable food item whose look comes from FoodManager. Its food type and variant index pick an
 * image and color; when another food sits in its combine area, the combined image for the pair is
 * used instead. An unforced combination plays an effect and a sound and spawns a blot in the
 * food's color above it. Consuming the item hides it and every item nested in its saveable areas,
 * detaching each from its holder and reporting it as orphaned. The food type and variant index are
 * saved and restored.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

namespace DRATEREX.Town.Core
{
	public class OnItemConsumableInited : UnityEvent<ItemConsumable> { }

	public class ItemConsumable : ItemDraggable
	{
		[SerializeField]
		protected FoodItemTypes foodType;

		/// <summary>
		/// This is an index into the type's foodSVGs list and must stay within that list's range.
		/// </summary>
		[SerializeField, HideInInspector]
		protected int foodSVGIndex;

		[SerializeField]
		protected SVGImporter.SVGRenderer visual;

		/// <summary>
		/// Holds the first ActionAreaCombineFood among the owned areas, found during Initialize; it
		/// stays null if there is none.
		/// </summary>
		protected ActionAreaCombineFood combinationHolder;

		public OnItemConsumableInited OnInited = new OnItemConsumableInited();


		public FoodItemTypes FoodType { get { return foodType; } }
		public int FoodSVGIndex { get { return foodSVGIndex; } set { foodSVGIndex = value; } }

		/// <summary>
		/// UpdateVisual sets this value, and CreateBlot uses it to color the blot.
		/// </summary>
		public Color FoodColor { get; protected set; }

		public void OnValidate()
		{
			if (FoodManager.Instance != null) { UpdateVisual(); }
		}

		public override void Initialize()
		{
			base.Initialize();

			TryListenToCombineAction();
			if (Application.isPlaying)
			{
				// Removing the handler before adding it keeps a single subscription across
				// repeated Initialize calls.
				LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInit;
				LocalSceneManager.Instance.OnSceneInitialized += OnSceneInit;
			}
		}

		private void OnSceneInit()
		{
			// Once the scene is ready, the colliders are sized from the current SVG and then
			// OnInited listeners are notified.
			UpdateColliders(visual.vectorGraphics.bounds.size);
			if (OnInited != null) OnInited.Invoke(this);
		}

		/// <summary>
		/// This changes only the field; the visual and colliders keep the old type until
		/// UpdateVisual runs.
		/// </summary>
		public void SetFoodType(FoodItemTypes type)
		{
			this.foodType = type;
		}

		void TryListenToCombineAction()
		{
			foreach (ActionArea area in ownedAreas)
			{
				if (area is ActionAreaCombineFood)
				{
					combinationHolder = (ActionAreaCombineFood)area;
					break;
				}
			}

			if (combinationHolder != null)
			{
				combinationHolder.OnItemCombined -= OnItemAdded;
				combinationHolder.OnItemCombined += OnItemAdded;
			}
			else
			{ Debug.Log("This food item does not possess a ActionAreaCombineFood. Please add this if this item is able to be combined with other food."); }
		}

		#region Consume Progress
		public virtual bool CanConsume()
		{
			return true;
		}

		public void Consume()
		{
			DoConsumeAction(this, null);
		}

		void DoConsumeAction(ItemDraggable item, ActionAreaAttach attachedArea)
		{
			// The recursion goes depth first, so nested items are hidden before their holder. For
			// example, a topping is hidden, then the food holding it, then this item.
			foreach (ActionAreaAttach area in item.GetSaveableAreas())
			{
				foreach (SaveableObject obj in area.PossessedObjects)
				{
					ItemDraggable possessedItem = obj as ItemDraggable;
					if (possessedItem != null)
					{
						DoConsumeAction(possessedItem, area);
					}
				}
			}
			// The top-level call passes a null area, so the consumed item itself is not
			// interrupted from any holder.
			SetToOrphanItem(attachedArea, item);
		}
		#endregion

		void SetToOrphanItem(ActionAreaAttach area, ItemDraggable item)
		{
			if (area != null) { area.InterruptAction(item); }
			item.ToggleObject(ObjectState.InActiveAndHiding);
			// Unparenting keeps the hidden item from moving with its former parent.
			item.transform.parent = null;
			LocalSceneManager.Instance.NotifyOrphanItem(item, false);
		}

		#region Food Combination

		protected virtual void OnItemAdded(ItemConsumable item, bool forced = false)
		{
			// The visual is refreshed for both forced and unforced additions; only unforced ones
			// play effects and spawn a blot, and they assume EffectManager is an
			// ItemFoodVisualEffects.
			UpdateVisual();

			if (!forced)
			{
				Debug.Log("Added " + item.foodType + " to " + foodType);
				(EffectManager as ItemFoodVisualEffects).ShowCombineEffect();
				ItemSoundManager.Instance.PlayCustomItemSound("CreateFood", transform, true);

				CreateBlot();
			}
		}

		void CreateBlot()
		{
			Vector2 blotSpawnPos = transform.position;
			// The blot spawn point is the item's position raised by the SVG height, which puts it
			// at the top of the food; the food's own position is passed as well.
			blotSpawnPos.y += visual.vectorGraphics.bounds.size.y;//spawn above the food
			ItemBlotPoolManager.Instance.CreateBlot(blotSpawnPos, transform.position, FoodColor);
		}

		#endregion

		#region Visual Update

		protected virtual void UpdateVisual()
		{
			SVGImporter.SVGAsset svgAsset = null;
			// The combined look takes priority. The first possessed object is treated as an
			// ItemConsumable.
			if (combinationHolder != null && combinationHolder.IsSlotTaken())
			{
				ItemConsumable consumable = (ItemConsumable)combinationHolder.PossessedObjects[0];
				FoodManager.BaseFoodSVGData combinedSVGData = FoodManager.GetCombinedFoodSVG(foodType, consumable.foodType);
				// When no combination exists, svgAsset stays null and FoodColor is unchanged, so
				// the current picture remains.
				if (combinedSVGData.id != -1)
				{
					svgAsset = combinedSVGData.foodSVG;
					FoodColor = combinedSVGData.foodColor;
				}
			}
			else
			{
				FoodManager.FoodItemData data = FoodManager.GetFoodItemData(foodType);
				// A default struct here means FoodManager has no entry for this type.
				if (!data.Equals(default(FoodManager.FoodItemData)))
				{
					// The color and the SVG are both read from the variant at foodSVGIndex.
					FoodColor = data.foodSVGs[foodSVGIndex].foodColor;
					if (data.foodSVGs != null)
					{
						svgAsset = data.foodSVGs[foodSVGIndex].foodSVG;
					}
				}
				else { Debug.Log("Cannot find data of " + foodType); }
			}

			if (svgAsset != null)
			{
				visual.vectorGraphics = svgAsset;
				UpdateColliders(svgAsset.bounds.size);
			}
		}

		protected virtual void UpdateColliders(Vector2 svgSize)
		{
			foreach (ActionArea area in ownedAreas)
			{
				BoxCollider2D col = area.GetComponent<BoxCollider2D>();
				if (col != null)
				{
					col.size = svgSize;
					// Offsetting by half the height puts the collider's bottom at the pivot. For
					// example, a height of 3 gives an offset of 1.5.
					col.offset = new Vector2(0, svgSize.y / 2);
				}
			}

			BoxCollider2D itemCol = GetComponent<BoxCollider2D>();
			if (itemCol != null)
			{
				itemCol.size = svgSize;
				itemCol.offset = new Vector2(0, svgSize.y / 2);
			}
		}
		#endregion

		#region save and load
		public override void ApplySaveData(SaveData data)
		{
			// The cast requires data produced by a consumable's GetSaveData.
			ConsumeableSaveData consumeableData = (ConsumeableSaveData)data;

			this.foodType = consumeableData.foodType;
			this.foodSVGIndex = consumeableData.foodSVGIndex;

			// The fields are set and the visual refreshed before the base save data is applied.
			UpdateVisual();
			base.ApplySaveData(data);
		}

		public override SaveData GetSaveData()
		{
			ConsumeableSaveData data = new ConsumeableSaveData((ItemSaveData)base.GetSaveData());
			data.foodType = this.foodType;
			data.foodSVGIndex = this.foodSVGIndex;
			return data;
		}
		#endregion
	}
}
