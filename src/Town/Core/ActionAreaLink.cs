/*
 * Forwards a dragged item dropped on this area to another area: either one linked area or, in
 * multi-linking mode, the first category whose size flags accept the item. Before forwarding,
 * TriggerAction computes a target position from the reposition mode and passes it to the receiving
 * area. That position is the edge of this area's collider, the nearest point inside it, or a
 * random point in its bounds. CanItemTriggerArea makes the same selection without moving anything,
 * and both methods turn to fallbackArea when no linked area accepts. OnLinkTriggered fires only
 * after some area has accepted the item.
 */
using System;
using UnityEngine;

using EasyEditor;
using System.Collections.Generic;
namespace DRATEREX.Town.Core
{
	public class ActionAreaLink : ActionArea
	{
		/// <summary>
		/// Invoked with no arguments after TriggerAction succeeds, whether the linked area, a
		/// category area or the fallback area took the item.
		/// </summary>
		public Action OnLinkTriggered;

		[Inspector(group = "Reposition Settings")]
		[SerializeField]
		protected ActionAreaLinkRepositionMode repositionMode;

		/// <summary>
		/// Shown in the inspector only while IsRepositionToEdge returns true, because the other
		/// reposition modes ignore the alignment.
		/// </summary>
		[Visibility("IsRepositionToEdge")]
		[SerializeField]
		protected ActionAreaLinkRepositionAlignment repositionAlignment;

		/// <summary>
		/// Copied from the two serialized fields in OnValidate and before each link is triggered.
		/// </summary>
		protected ActionAreaLinkRepositionSettings repositionSettings;

		[Inspector(group = "LinkingSettings")]
		[Message(text = "In multi linking reposition alignment is supported only in \"ToEdge\" mode.", id = "isMultiLinking", messageType = MessageType.Info, value = true)]
		[SerializeField]
		protected bool isMultiLinking;

		[Visibility("isMultiLinking", false)]
		[SerializeField]
		protected ActionArea linkedArea;

		[Visibility("isMultiLinking", true)]
		[SerializeField]
		protected List<ActionAreaLinkCategory> linkedAreaCategories;

		protected override void OnValidate()
		{
			base.OnValidate();
			//Linking does not support visible items for now.
			this.visibleAcceptedItems = false;
			// Kept in sync here so the struct matches the inspector while editing; TriggerAction
			// copies the values again at run time.
			this.repositionSettings.repositionMode = this.repositionMode;
			this.repositionSettings.repositionAlignment = this.repositionAlignment;
		}

		protected bool IsRepositionToEdge(){
			return this.repositionMode == ActionAreaLinkRepositionMode.ToEdge;
		}

		public override bool CanItemTriggerArea (ItemDraggable item, bool ignoreActiveStatus = false)
		{
			bool canTriggerArea = false;
			if(this.isMultiLinking)
			{
				ActionAreaLinkCategory linkCategory = null;
				// Categories are tried in list order and the first linked area that accepts wins,
				// so earlier entries take priority when size flags overlap. A category with a null
				// LinkedArea is skipped.
				for(int i = 0; i < this.linkedAreaCategories.Count; i++)
				{
					linkCategory = this.linkedAreaCategories[i];
					if(linkCategory.IsItemSizeInCategory(item.Size) && linkCategory.LinkedArea != null)
					{
						canTriggerArea = linkCategory.LinkedArea.CanItemTriggerArea(item, ignoreActiveStatus);
						if(canTriggerArea) break;
					}
				}
			}
			else
			{
				if(this.linkedArea != null)
					canTriggerArea = this.linkedArea.CanItemTriggerArea(item, ignoreActiveStatus);
			}
			// The fallback is asked only when nothing accepted, which includes an empty category
			// list or a null linkedArea.
			if(!canTriggerArea && this.fallbackArea != null)
				canTriggerArea = this.fallbackArea.CanItemTriggerArea(item, ignoreActiveStatus);
			return canTriggerArea;
		}

		public override bool TriggerAction(ItemDraggable item, bool useTween = false, Vector2? desiredPosition = null)
		{
			bool success = false;
			
			this.repositionSettings.repositionMode = this.repositionMode;
			this.repositionSettings.repositionAlignment = this.repositionAlignment;
			// This is the default position from the link's own settings. A category with
			// UseRepositionSettings replaces it with a position computed from that category's
			// settings.
			Vector2? linkTargetPosition = GetLinkTargetPosition(item.transform.position, this.repositionSettings);
			if(this.isMultiLinking)
			{
				ActionAreaLinkCategory linkCategory = null;
				for(int i = 0; i < this.linkedAreaCategories.Count; i++)
				{
					linkCategory = this.linkedAreaCategories[i];
					if(linkCategory.IsItemSizeInCategory(item.Size))
					{
						// The replaced value is kept for later categories and for the fallback
						// call.
						linkTargetPosition = linkCategory.UseRepositionSettings ? this.GetLinkTargetPosition(item.transform.position, linkCategory.RepositionSettings) : linkTargetPosition;
						// Unlike CanItemTriggerArea, a null LinkedArea is not skipped here;
						// TriggerActionOnArea returns false for it and the loop moves on.
						success = TriggerActionOnArea(linkCategory.LinkedArea, item, useTween, linkTargetPosition);
						if(success) break;
					}
				}
			}
			else
			{
				success = TriggerActionOnArea(this.linkedArea, item, useTween, linkTargetPosition);
			}
			if(!success && this.fallbackArea != null)
				success = this.fallbackArea.TriggerAction(item, useTween, linkTargetPosition);
			if(success && this.OnLinkTriggered != null)
				this.OnLinkTriggered();
			return success;
		}

		/// <summary>
		/// Overridable hook in which a null area counts as a failure instead of throwing.
		/// </summary>
		protected virtual bool TriggerActionOnArea(ActionArea area, ItemDraggable item, bool useTween = false, Vector2? desiredPosition = null)
		{
			return (area != null && area.TriggerAction(item, useTween, desiredPosition));
		}

		/// <summary>
		/// Returns null for any mode other than the three handled cases, and the receiving area
		/// then gets no desired position.
		/// </summary>
		protected virtual Vector2? GetLinkTargetPosition(Vector2 itemDraggablePosition, ActionAreaLinkRepositionSettings repositionSettings)
		{
			Vector2? linkTargetPosition = null;
			switch(repositionSettings.repositionMode)
			{
				case ActionAreaLinkRepositionMode.ToEdge:
					linkTargetPosition = this.GetDesiredPositionToEdge(itemDraggablePosition, repositionSettings.repositionAlignment);
					break;
				case ActionAreaLinkRepositionMode.ToInside:
					linkTargetPosition = this.GetDesiredPositionToInside(itemDraggablePosition);
					break;
				case ActionAreaLinkRepositionMode.ToInsideRandom:
					linkTargetPosition = this.GetDesiredPositionToInsideRandom();
					break;
			}
			return linkTargetPosition;
		}

		/// <summary>
		/// Moves the item's position onto one side of this area's collider bounds and keeps the
		/// other coordinate. Example: an item at (3, 5) with bounds y from 1 to 4 and Bottom
		/// alignment gives (3, 1). An alignment that is not listed returns the position unchanged.
		/// </summary>
		protected Vector2 GetDesiredPositionToEdge(Vector2 itemDraggablePosition, ActionAreaLinkRepositionAlignment repositionAlignment)
		{
			Vector2 desiredPosition = itemDraggablePosition;
			Bounds colliderBounds = this.areaCollider.bounds;
			
			switch(repositionAlignment)
			{
				case ActionAreaLinkRepositionAlignment.Bottom:
					desiredPosition.Set(desiredPosition.x, colliderBounds.min.y);
					break;
				case ActionAreaLinkRepositionAlignment.Top:
					desiredPosition.Set(desiredPosition.x, colliderBounds.max.y);
					break;
				case ActionAreaLinkRepositionAlignment.Left:
					desiredPosition.Set(colliderBounds.min.x, desiredPosition.y);
					break;
				case ActionAreaLinkRepositionAlignment.Right:
					desiredPosition.Set(colliderBounds.max.x, desiredPosition.y);
					break;
			}
			return desiredPosition;
		}

		/// <summary>
		/// Polygon and edge colliders use shape-aware helpers. Any other collider is approximated
		/// by the nearest point of its axis-aligned bounds, which returns the position itself if it
		/// is already inside.
		/// </summary>
		protected Vector2 GetDesiredPositionToInside(Vector2 itemDraggablePosition)
		{
			if(this.areaCollider is PolygonCollider2D)
			{
				return StreetUtils.FindClosestToPolygonCollider2d(this.areaCollider as PolygonCollider2D, itemDraggablePosition);
			}
			else if(this.areaCollider is EdgeCollider2D)
			{
				return StreetUtils.FindClosestToEdgeCollider2d(this.areaCollider as EdgeCollider2D, itemDraggablePosition);
			}
			return this.areaCollider.bounds.ClosestPoint(itemDraggablePosition);
		}

		/// <summary>
		/// Picks a uniformly random point in the collider's axis-aligned bounds; for a shape that
		/// is not rectangular, this point may lie outside the shape itself.
		/// </summary>
		protected Vector2 GetDesiredPositionToInsideRandom()
		{
			Vector2 desiredPosition;
			Bounds bounds = this.areaCollider.bounds;
			desiredPosition = bounds.min;
			
			Vector2 bottomRight = this.areaCollider.bounds.max;
			return new Vector2(UnityEngine.Random.Range(desiredPosition.x, bottomRight.x), UnityEngine.Random.Range(desiredPosition.y, bottomRight.y));
			
		}
	}

	/// <summary>
	/// Serialized entry used for multi-linking. It holds size flags, the area to forward to, and
	/// optional reposition settings of its own.
	/// </summary>
	[System.Serializable]
	public class ActionAreaLinkCategory
	{
		[EnumFlag]
		[SerializeField]
		private ItemDraggableSize itemCategory;

		[SerializeField]
		private ActionArea linkedArea;

		[SerializeField]
		private bool useRepositionSettings;
		[SerializeField]
		private ActionAreaLinkRepositionSettings repositionSettings;

		public ItemDraggableSize ItemCategory{ get{return this.itemCategory;}}
		public ActionArea LinkedArea{ get{return this.linkedArea;}}
		public bool UseRepositionSettings{ get{return this.useRepositionSettings;}}
		public ActionAreaLinkRepositionSettings RepositionSettings{ get{return this.repositionSettings;}}

		public bool IsItemSizeInCategory(ItemDraggableSize itemSize)
		{
			// True only when every flag in itemSize is also set in itemCategory. Example: a
			// category with flags A|B accepts A but not A|C. An itemSize of zero always passes.
			return (this.itemCategory & itemSize) == itemSize;
		}
	}
}
