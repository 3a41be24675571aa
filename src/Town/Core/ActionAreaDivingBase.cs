/*
 * Runs an attach area for water-like surfaces that accepts items whose density shares a flag with
 * canAttachDensityType. A Float item is kept at or below the sea surface, while a LowerThanWater
 * item is snapped to surface height. Once positioned, either kind gets a DiveBehaviour that bobs
 * it around its resting local position each frame. These behaviours are stored in a dictionary
 * keyed by item: an entry is removed when its action is interrupted, and all entries are reset
 * when the scene prepares to save. The optional linked area is toggled together with this one.
 */
using DG.Tweening;
using ZenvoRix;
using EasyEditor;
using System.Collections.Generic;

using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ActionAreaDivingBase : ActionAreaAttach
	{
		[Header("Float settings")]
		[SerializeField]
		protected Transform seaSurface;

		[SerializeField]
		protected bool forceTriggerAction;

		[SerializeField]
		private bool cleanMud;

		[SerializeField]
		private ActionAreaLinkDeepSea linkArea;

		[SerializeField, EnumFlag]
		private ItemDraggableDensity canAttachDensityType = ItemDraggableDensity.LowerThanWater | ItemDraggableDensity.Float;

		[SerializeField]
		private bool needChangeLayer = true;

		[SerializeField]
		private string floatSoundName = "DeepSea_WaterSurface_Splash";

		/// <summary>
		/// Each item may appear only once, because Dictionary.Add rejects an existing key. An entry
		/// must be removed through OnActionInterrupted before the same item is positioned here
		/// again.
		/// </summary>
		protected Dictionary<ItemDraggable, IFloatingBehaviour> diveBehaviourDIctionary = new Dictionary<ItemDraggable, IFloatingBehaviour>();

		private int minLayer;
		/// <summary>
		/// Sorting layer value of "Dock", which SetItemLayer gives to LowerThanWater items.
		/// </summary>
		private int maxLayer;

		#region Unity Functions

		public override void Initialize()
		{
			base.Initialize();
			LocalSceneManager.Instance.OnScenePreparingSave += OnScenePreparingSave;
			minLayer = SortingLayer.GetLayerValueFromName("Range_03");
			maxLayer = SortingLayer.GetLayerValueFromName("Dock");
		}

		protected override void OnDestroy()
		{
			// Unity's implicit bool is false for a destroyed object, so unsubscribing is skipped
			// once the manager is gone.
			if (LocalSceneManager.Instance)
			{
				LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePreparingSave;
			}

			base.OnDestroy();
		}

		private void OnScenePreparingSave()
		{
			// We have to remove the event listener here since many items' OnDestroy would be triggered 
			// right after this, further calling their respective functions in ActionAreaDivingBase
			LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePreparingSave;

			// Puts each item back at its resting local position, so the save captures positions
			// without any wave offset.
			foreach (var item in diveBehaviourDIctionary.Values)
			{
				item.Reset();
			}
		}

		public override void ToggleArea(ObjectState state, bool withChildren = true)
		{
			base.ToggleArea(state, withChildren);
			if (linkArea != null)
			{
				linkArea.ToggleArea(state, withChildren);
			}
		}

		public override void SortInArea(ISortingProxy sortingProxy, Vector2 position)
		{
			base.SortInArea(sortingProxy, position);
			if (needChangeLayer)
			{
				var item = sortingProxy as ItemDraggable;
				if (item != null)
				{
					SetItemLayer(item);
				}
			}
		}

		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			// A bitwise flag test. With the default LowerThanWater | Float, an item flagged Float
			// gives a nonzero result and is accepted, while an item with neither flag gives 0 and
			// is refused.
			return base.CanItemTriggerArea(item, ignoreActiveStatus) && (item.Density & canAttachDensityType) > 0;
		}

		protected override Vector2 GetItemTargetPosition(Vector2 itemPosition, Vector2? desiredPosition = null)
		{
			// Requires a position, because .Value throws InvalidOperationException when
			// desiredPosition is null.
			return desiredPosition.Value;
		}

		#endregion

		public override bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition)
		{
			var transform = item.transform;
			transform.parent = this.transform;
			transform.localPosition = transform.localPosition.CopyChangeZ(0);
			// Calls the base rule directly and skips this class's override, so a null desired
			// position is still resolved.
			desiredPosition = base.GetItemTargetPosition(transform.position, desiredPosition);

			// When forceTriggerAction is set, the computed target is replaced by a random point
			// inside the collider bounds.
			return base.ForceTriggerAction(item, !this.forceTriggerAction ? desiredPosition : GetDesiredPositionToInsideRandom());
		}

		protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition)
		{
			UpdateDesiredPosition(itemDraggable, ref desiredPosition);
			base.PositionItem(itemDraggable, useTween, desiredPosition);
		}

		protected override Sequence DoMoveSequence(ItemDraggable itemDraggable, Vector3 localTargetPosition)
		{
			// Move time depends on density and distance. It is doubled when the tween is built
			// below.
			float time = ItemTweener.GetMoveTime(itemDraggable.Density, itemDraggable.transform.localPosition, localTargetPosition);
			itemDraggable.transform.localScale = Vector3.one;

			if (needChangeLayer)
			{
				// The layer change is delayed by 0.1 s through InvokeHelper rather than applied at
				// once.
				InvokeHelper.Invoke(SetItemLayer, itemDraggable, 0.1f);
			}

			return ItemTweener.MoveItemDraggable(itemDraggable, localTargetPosition, isItemTransitionSmooth, OnItemPositioned, time * 2);
		}

		private void PlaySound(Transform position)
		{
			LocalSceneManager.Instance.SoundPlayer.Play(floatSoundName, position);
		}

		protected Vector2 GetDesiredPositionToInsideRandom()
		{
			Vector2 min = areaCollider.bounds.min;
			Vector2 max = areaCollider.bounds.max;

			// Picks a point from the axis-aligned bounds, which can lie outside the shape of a
			// non-rectangular collider.
			return new Vector2(Random.Range(min.x, max.x), Random.Range(min.y, max.y));
		}

		private void UpdateDesiredPosition(ItemDraggable itemDraggable, ref Vector2? desiredPosition)
		{
			// With no desired position, the item's current world position is used.
			if (!desiredPosition.HasValue)
			{
				desiredPosition = itemDraggable.transform.position;
			}

			// Equality checks, so only a single exact flag is adjusted. With a surface at y = 1, a
			// Float item dropped at y = 3 moves to y = 1, while one at y = -2 stays put. A
			// LowerThanWater item always moves to y = 1.
			if (itemDraggable.Density == ItemDraggableDensity.Float)
			{
				desiredPosition = new Vector2(desiredPosition.Value.x, Mathf.Min(desiredPosition.Value.y, seaSurface.position.y));
			}
			else if (itemDraggable.Density == ItemDraggableDensity.LowerThanWater)
			{
				desiredPosition = new Vector2(desiredPosition.Value.x, seaSurface.position.y);
			}
		}

		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);
			TryStartFloating(itemDraggable);

			if (cleanMud) CleanMud(itemDraggable);
		}
		private void CleanMud(ItemDraggable item)
		{
			if (item is IMudVisual mudVisual)
			{
				mudVisual.CleanItemMud();
			}
		}

		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			diveBehaviourDIctionary.Remove(itemDraggable);
			base.OnActionInterrupted(itemDraggable);
		}

		private void TryStartFloating(ItemDraggable item)
		{
			if (item.Density == ItemDraggableDensity.LowerThanWater ||
			    item.Density == ItemDraggableDensity.Float)
			{
				// SetTransform records the current local position as the resting point, so this
				// must run after positioning has finished.
				IFloatingBehaviour diveBehaviour = new DiveBehaviour();
				diveBehaviour.SetTransform(item.transform);

				diveBehaviourDIctionary.Add(item, diveBehaviour);

				PlaySound(item.transform);
			}
		}

		private void SetItemLayer(ItemDraggable item)
		{
			if (item.Density == ItemDraggableDensity.LowerThanWater)
			{
				// Random.Range with ints excludes the maximum, so the order falls between -201 and
				// -102.
				item.SetSortingLayerValueAndOrder(maxLayer, Random.Range(-201, -101));
			}
		}

		private void Update()
		{
			// In forced mode the items stay tracked but do not bob.
			if (forceTriggerAction)
			{
				return;
			}

			foreach (var item in diveBehaviourDIctionary)
			{
				item.Value.Update();
			}
		}
	}
}
