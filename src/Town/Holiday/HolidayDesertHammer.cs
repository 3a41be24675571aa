/*
 * Animates a hammer that swings in an endless loop while dragged and unwrapped. At the peak of
 * each swing it raycasts from the first hit point and calls OnHit on the parent of the first
 * pottery-pot checking area found. Ending the drag or wrapping the item kills the loop and snaps
 * the pivot upright. The current sequence is shared between these paths.
 */
using System.Collections.Generic;
using DG.Tweening;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class HolidayDesertHammer : ItemDraggable
	{
		[SerializeField]
		private Transform hammerPivot;
        [SerializeField]
        private Transform[] hitPoints;
        [SerializeField]
        private float speed = 0.25f;

		private Sequence sequence;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Kills the looping sequence on destroy, since it would never end on its own.
            if(sequence != null)
            {
                sequence.Kill();
            }
        }

		protected override void HandleOnDragStartSpecificActions()
		{
			base.HandleOnDragStartSpecificActions();

			if (!IsWrapped())
			{
				StartHit();
			}
		}

        protected override void HandleOnDragEndSpecificActions()
        {
			base.HandleOnDragEndSpecificActions();

			ResetHammer();
        }

		protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
		{
			base.OnWrapEffectToggled(wrapped, bySaveData);

			if (wrapped)
			{
				ResetHammer();
			}
		}

		private void StartHit()
		{
            sequence = DOTween.Sequence();

            // Swings the pivot to 45° on Z. OnHammerHit fires when this half finishes, at the
            // moment of impact.
            sequence.Append(hammerPivot.DOLocalRotate(new Vector3(0f, 0f, 45f), speed).SetEase(Ease.Linear).OnComplete(OnHammerHit));
            sequence.Append(hammerPivot.DOLocalRotate(Vector3.zero, speed).SetEase(Ease.Linear));
            // −1 loops the swing forever, until ResetHammer or OnDestroy kills it.
            sequence.SetLoops(-1);
		}

		private void OnHammerHit()
		{
            // A wrapped hammer still swings if it was already running but hits nothing.
            if(IsWrapped())
            {
                return;
            }

	        var actionAreas = new List<ActionArea>();

	        // Only hitPoints[0] is used, so the array needs at least one entry.
	        SortedRaycaster.RaycastForwardSorted(hitPoints[0].position, raycastMask, out actionAreas, out var hits);

	        if (actionAreas != null)
	        {
		        foreach (var area in actionAreas)
		        {
			        if (area is HolidayDesertPotteryPotItemHoveringCheckingArea)
			        {
				        (area as HolidayDesertPotteryPotItemHoveringCheckingArea).Parent.OnHit();

				        // Stops after the first matching area, so one swing hits at most one pot.
				        break;
			        }

		        }
	        }
		}

		private void ResetHammer()
		{
			if(sequence != null)
            {
                sequence.Kill();
            }

			// Snaps the pivot back to 0° with no tween.
			hammerPivot.localEulerAngles = Vector3.zero;
		}
    }
}
