/*
 * Sky variant of the diving area that accepts only unwrapped balloons at the Big level. When
 * canDestory is set, the positioned balloon is reported to the scene manager as an orphan. A
 * balloon that becomes wrapped has its action interrupted and is detached.
 */
using DRATEREX.Town.Mall;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ActionAreaFloatInSky : ActionAreaDiving
	{
		[SerializeField]
		private Transform destoryPoint;

		[SerializeField]
		private bool canDestory;

		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			MallFloor4BalloonItem balloon = item as MallFloor4BalloonItem;
			return base.CanItemTriggerArea(item, ignoreActiveStatus) && !item.IsWrapped() && balloon != null && balloon.CurrentBalloonLevel == BalloonLevelEnum.Big;
		}

		protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition)
		{
			if (canDestory)
			{
				// Moves the shared surface transform itself, so the inherited clamp uses
				// destoryPoint's height for this and every later placement.
				seaSurface.position = destoryPoint.position;
			}

			base.PositionItem(itemDraggable, useTween, desiredPosition);
		}

		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);

			if (canDestory)
			{
				LocalSceneManager.Instance.NotifyOrphanItem(itemDraggable, false);
			}
		}
		protected override void OnItemWrapped(ItemDraggable item, bool wrapped, bool fromSaveData)
		{
			base.OnItemWrapped(item, wrapped, fromSaveData);

			if (wrapped)
			{
				InterruptAction(item);
				// Detaching with null runs after the interrupt, so the balloon leaves the area
				// with its action already cleared.
				item.TryToAttach(null);
			}
		}
	}
}
