/*
 * In single-link mode, animates the item to a point inside the linked area before handing it over,
 * instead of forwarding it at once. The target point comes from the inherited reposition settings
 * and is clamped onto the linked area's collider. The hand-off happens in the completion callback
 * of the move tween. In multi-linking mode, the base behaviour is used in full.
 */
using UnityEngine;

using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
    public class ActionAreaLinkDeepSea : ActionAreaLink
    {
        public override bool TriggerAction(ItemDraggable item, bool useTween = false, Vector2? desiredPosition = null)
        {
			bool success = false;
			if(!this.isMultiLinking)
			{
				this.repositionSettings.repositionMode = this.repositionMode;
				this.repositionSettings.repositionAlignment = this.repositionAlignment;
				Vector2? targetPosition = this.GetLinkTargetPosition(item.transform.position, this.repositionSettings);
				// Calling .Value requires that the reposition mode produced a position. The clamp
				// uses linkedArea's collider, so linkedArea must be set.
				targetPosition = this.GetClampPositionInLinkArea(this.linkedArea.AreaCollider, targetPosition.Value);
				this.SortInArea(item, targetPosition.Value);
                float moveTime = ItemTweener.GetMoveTime(item.Density, item.transform.position, targetPosition.Value);
                item.transform.DOMove(targetPosition.Value, moveTime).OnComplete(delegate
                {
                    this.DelayAttachArea(item, useTween, targetPosition);
                });
				// Success is reported at once, before the linked area has accepted the item. The
				// later TriggerActionOnArea result is discarded, and OnLinkTriggered is not raised
				// on this path.
				success = true;
			}
			else
			{
				success = base.TriggerAction(item, useTween, desiredPosition);
			}
			return success;
        }

        private void DelayAttachArea(ItemDraggable item, bool useTween = false, Vector2? targetPosition = null)
        {
            this.TriggerActionOnArea(this.linkedArea, item, useTween, targetPosition);
        }

		private Vector2 GetClampPositionInLinkArea(Collider2D area, Vector2 targetPosition)
		{
			// A point already inside the collider is returned unchanged; only points outside it
			// are snapped onto the shape.
			if(!area.OverlapPoint(targetPosition))
			{
				if(area is PolygonCollider2D)
				{
					targetPosition = StreetUtils.FindClosestToPolygonCollider2d(area as PolygonCollider2D, targetPosition);
				}
				else if(area is EdgeCollider2D)
				{
					targetPosition = StreetUtils.FindClosestToEdgeCollider2d(area as EdgeCollider2D, targetPosition);
				}
				else
				{
					targetPosition = area.bounds.ClosestPoint(targetPosition);
				}
			}
			return targetPosition;
		}
    }
}
