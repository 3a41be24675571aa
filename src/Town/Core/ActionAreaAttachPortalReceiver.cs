/*
 * Receiving end of a portal: forced attachments land at a random point inside the area collider's
 * bounding box, and the area refuses to be switched on.
 */
using UnityEngine;
namespace DRATEREX.Town.Core
{
	public class ActionAreaAttachPortalReceiver : ActionAreaAttach
	{


		public override bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition)
		{
			return base.ForceTriggerAction(item, GetDesiredPositionToInsideRandom());
		}

		protected Vector2 GetDesiredPositionToInsideRandom()
		{
			Vector2 min = (Vector2)areaCollider.bounds.min;
			Vector2 max = (Vector2)areaCollider.bounds.max;
			return new Vector2(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y));
		}

		public override void ToggleArea(ObjectState state, bool withChildren)
		{
			// Ignores both arguments and always deactivates this area alone.
			base.ToggleArea(ObjectState.InActive, false);
		}
	}
}
