/*
 * Drives a draggable pottery colour pot. It tilts while pouring over a pot and tilts back once
 * pouring stops. Rotate starts a 70° tilt when none is running; when a tilt already exists, it
 * pushes back a delayed revert instead. Repeated calls every frame keep the pot tilted, and 0.1 s
 * without a call lets it revert. Hover detection uses the pot's own position and only pottery pot
 * checking areas.
 */
using System.Collections.Generic;
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class HolidayDesertPotteryColorPot : ItemDraggableStatic
	{
		[SerializeField] private int colorIndex;
		[SerializeField] private Transform rotatePivot;

		/// <summary>
		/// Null means the pot is upright with no tilt running. A finished revert resets it to null.
		/// </summary>
		private Tween rotateTween;
		private System.Collections.IEnumerator revertInvoke;

		public int ColorIndex => colorIndex;

		public override void Reset()
		{
			base.Reset();

			if (rotateTween != null)
			{
				// Kill(true) completes the tween, so reset leaves the pot at the tween's end
				// angle.
				rotateTween.Kill(true);
			}
		}

		protected override void TriggerHooverAreas()
		{
			List<HolidayDesertPotteryPotItemHoveringCheckingArea> areas;

			if (SortedRaycaster.RaycastForwardUnsorted(transform.position, raycastMask, out areas))
			{
				foreach (ActionArea area in areas)
				{
					if (!IsOwnSlot(area) && !IsParentOf(area.transform) && area.CanItemTriggerHooverArea(this))
					{
						area.OnItemHovering(this);
						if (!IsWrapped())
						{
							OnHoveringOverArea(area);
						}
					}
				}
			}
		}

        public override void OnOnItemPositioned(ActionArea area)
        {
			base.OnOnItemPositioned(area);

			// Landing in a position also schedules a revert 0.1 s out, replacing any pending one.
			InvokeHelper.CancelInvoke(revertInvoke);

			revertInvoke = InvokeHelper.Invoke(RevertRotate, 0.1f);
        }

		public void Rotate(TweenCallback callback)
		{
			if(rotateTween == null)
			{
				// The first call tilts to 70° over 0.25 s and runs the callback when done, once
				// per tilt.
				rotateTween = rotatePivot.DOLocalRotate(new Vector3(0, 0, 70f), 0.25f);
                rotateTween.OnComplete(callback);
			}
			else
			{
				// Later calls push the revert back by 0.1 s each time.
				InvokeHelper.CancelInvoke(revertInvoke);

				revertInvoke = InvokeHelper.Invoke(RevertRotate, 0.1f);
			}
		}

		private void RevertRotate()
		{
			// Reverts only when tilted. localEulerAngles.z is 0 at rest and 70 when tilted.
			if(rotatePivot.localEulerAngles.z > 0f)
			{
				rotateTween.Kill();
				rotateTween = rotatePivot.DOLocalRotate(Vector3.zero, 0.25f);
                rotateTween.OnComplete(() => rotateTween = null);
			}
		}
	}
}
