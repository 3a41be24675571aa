/*
 * Drives a pottery paint brush. Its colour comes from the holder pot it is dropped into, and it
 * paints pot areas it hovers over. Drag start flips the brush head 180° and plays a brush sound;
 * drag end flips it back. On drag end a raycast looks for a holder pot under the pivot and, if one
 * is found, makes it the parent area before the base drag-end runs. Hover checks start at the
 * brush tip and consider only pot checking areas.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class HolidayDesertPotteryBrush : ItemDraggableStatic
	{
		/// <summary>
		/// Sprites per colour, read 1-based through ColorIndex.
		/// </summary>
		[SerializeField] private List<SVGAsset> svgList;
		[SerializeField] private SVGRenderer svgRender;
		[SerializeField] private Transform rotatePivot;
		[SerializeField] private Transform brushPoint;

		private int colorIndex;
		private System.Collections.IEnumerator currentInvoke;
		private Tweener rotateTween;

		public int ColorIndex
		{
			get
			{
				return colorIndex;
			}
			set
			{
				colorIndex = value;
				// Value 1 shows svgList[0] and value n shows svgList[n−1].
				svgRender.vectorGraphics = svgList[colorIndex - 1];

			}
		}

        protected override void OnDestroy()
        {
			base.OnDestroy();
			if(rotateTween != null)
			{
				rotateTween.Kill();
			}
        }

		protected override void HandleOnDragStartSpecificActions()
		{
			base.HandleOnDragStartSpecificActions();

			Rotate(true);
            ItemSoundManager.Instance.PlayCustomItemSound("Desert_Pot_Brush", transform, false);
		}

		protected override void HandleOnDragEndSpecificActions()
		{
			Rotate(false);

			// The raycast fills this list, so the new list is replaced rather than used.
			var actionAreas = new List<ActionArea>();

		    SortedRaycaster.RaycastForwardSorted(rotatePivot.position, raycastMask, out actionAreas, out var hits);

		    if (actionAreas != null)
		    {
		        foreach (var area in actionAreas)
		        {
		            if (area is HolidayDesertPotteryBrushHolderPot)
		            {
		                // A holder pot under the pivot becomes parentArea, so the brush can be
		                // returned to a different holder than it came from.
		                parentArea = area;

		                break;
		            }
		        }
		    }

			// Called last, after parentArea is updated, so the base drag-end sees the new parent.
			base.HandleOnDragEndSpecificActions();
		}

		protected override void TriggerHooverAreas()
		{
			List<HolidayDesertPotteryPotItemHoveringCheckingArea> areas;

			// Casts from brushPoint rather than the item centre, so only the tip triggers pots.
			if (SortedRaycaster.RaycastForwardUnsorted(brushPoint.position, raycastMask, out areas))
			{
				foreach (ActionArea area in areas)
				{
					// Skips the item's own slot and any area under its own transform.
					if (!IsOwnSlot(area) && !IsParentOf(area.transform) && area.CanItemTriggerHooverArea(this))
					{
						area.OnItemHovering(this);
						// A wrapped brush still notifies the area but runs no hovering reaction of
						// its own.
						if (!IsWrapped())
						{
							OnHoveringOverArea(area);
						}
					}
				}
			}
		}

		private void Rotate(bool isRotate)
		{
			// Kills any flip in progress, so a fast drag start and end never run two tweens on the
			// pivot.
			if (rotateTween != null)
			{
				rotateTween.Kill();
			}

			rotateTween = rotatePivot.DOLocalRotate(new Vector3(0, 0, isRotate ? 180f : 0f), 0.25f);
			// Clearing the field on completion leaves it null while the brush is at rest.
			rotateTween.OnComplete(() => rotateTween = null);
		}

		public override void Reset()
		{
			base.Reset();

			if (rotateTween != null)
			{
				rotateTween.Kill();
			}
		}
	}
}
