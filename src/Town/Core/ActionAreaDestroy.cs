/*
 * Handles an area that destroys the items dropped into it. An accepted item is hidden, and it is
 * reported to the scene manager as an orphan along with every draggable nested in its saveable
 * areas. An interrupted action reports that same set as cancelled orphans instead. An item is
 * refused if it, or anything nested under it, cannot be destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ActionAreaDestroy : ActionAreaAttachSlot
	{
		protected void RecordDestroyingObject(ItemDraggable item)
		{
			// The list is rebuilt on each call, so only the tree of the current item is reported.
			destroyedItems = new List<ItemDraggable>();
			FindAllDestroyedItems(item);

			destroyedItems.ForEach(destroyed =>
			{
				LocalSceneManager.Instance.NotifyOrphanItem(destroyed, false);
			});
		}

		public override bool IsSlotTaken()
		{
			return false;
		}

		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			// The whole nested tree is checked before the base rules run, so one non-destroyable
			// child blocks its parent.
			return !ContainsNonDestroyables(item) &&
			       base.CanItemTriggerArea(item, ignoreActiveStatus);
		}

		public override bool TriggerAction(ItemDraggable item, bool useTween = false, Vector2? desiredPosition = null)
		{
			var result = base.TriggerAction(item, useTween, desiredPosition);
			if (result)
			{
				if (item is IAreaColliderBlocker blocker)
				{
					blocker.ForceToSetAreaColliderState(false);
				}
				// The item is hidden only after the base action succeeded, and before its tree is
				// reported as orphaned.
				item.ToggleObject(ObjectState.InActive);

				RecordDestroyingObject(item);
			}

			return result;
		}

		protected virtual bool ContainsNonDestroyables(ItemDraggable parent)
		{
			if (!parent.CanDestroy)
			{
				return true;
			}

			var resukt = false;

			// Depth-first walk that stops at the first item whose CanDestroy is false. For
			// example, a destroyable box holding a cup that holds a non-destroyable spoon returns
			// true from the spoon up through the cup to the box.
			foreach (ActionAreaAttach area in parent.GetSaveableAreas())
			{
				foreach (SaveableObject saveableObject in area.PossessedObjects)
				{
					if (saveableObject is ItemDraggable itemDraggable)
					{
						resukt = ContainsNonDestroyables(itemDraggable);
						if (resukt)
						{
							return true;
						}
					}
				}
			}

			// Only reached when every nested draggable could be destroyed, or there were none.
			return resukt;
		}

		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);
			itemDraggable.gameObject.SetActive(false);

			if (itemDraggable is ItemConsumable)
			{
				(itemDraggable as ItemConsumable).Consume();
			}
			else if (itemDraggable.EffectManager != null
			         && itemDraggable.EffectManager.IsDripping)
			{
				itemDraggable.EffectManager.StopDrippingEffect();
			}

			base.OnActionInterrupted(itemDraggable);
		}

		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted(itemDraggable);
			destroyedItems = new List<ItemDraggable>();
			FindAllDestroyedItems(itemDraggable);

			destroyedItems.ForEach(destroyed =>
			{
				LocalSceneManager.Instance.NotifyCancelledOrphanItem(destroyed);
			});
		}

		private void FindAllDestroyedItems(ItemDraggable item)
		{
			// The Contains check keeps an item reached twice from being reported twice. Each
			// parent is added before its children.
			if (!destroyedItems.Contains(item))
			{
				destroyedItems.Add(item);
			}

			foreach (ActionAreaAttach area in item.GetSaveableAreas())
			{
				foreach (SaveableObject saveableObject in area.PossessedObjects)
				{
					if (saveableObject is ItemDraggable)
					{
						FindAllDestroyedItems(saveableObject as ItemDraggable);
					}
				}
			}
		}

		/// <summary>
		/// Shared by RecordDestroyingObject and OnActionInterrupted, and filled fresh by each of
		/// them.
		/// </summary>
		private List<ItemDraggable> destroyedItems;
	}
}
