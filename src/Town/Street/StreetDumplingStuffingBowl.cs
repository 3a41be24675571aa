/*
 * A draggable bowl that stores stuffing items in stuffingArea and shows a stuffing graphic scaled
 * by how many it holds. Attached items are deactivated, then hidden once they are in position, and
 * the scale is recomputed on each insert, each removal and after scene initialization. Tapping the
 * visible stuffing pulls the first stored item back out at the tap point and hands the touch to
 * it. Wrapping disables the tap collider.
 */
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class StreetDumplingStuffingBowl : ItemDraggable
	{

		

		[SerializeField]
		private Transform stuffingSVG;

		[SerializeField]
		private int totalStuffing;

		[SerializeField]
		private ActionAreaAttach stuffingArea;
		
		[SerializeField]
		private Collider2D tapCollider;

		/// <summary>
		/// Removing the handler before adding it keeps repeated Initialize calls from subscribing
		/// more than once.
		/// </summary>
		public override void Initialize ()
		{
			base.Initialize ();
			
			if(Application.isPlaying)
			{
				LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited ;
				LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
			}
		}
		
		private void OnSceneInited()
		{
			UpdateStuffingScale();
		}

		protected override void OnItemAttachedToOwnedArea (ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemAttachedToOwnedArea (area, item);

			item.ToggleObject (ObjectState.InActive, true);
		}

		protected override void OnItemInPositionInOwnedArea (ActionAreaAttach area, ItemDraggable item)
		{
			// Calls the in-position handler of the base.
			base.OnItemInPositionInOwnedArea (area, item);
			
			item.ToggleObject (ObjectState.InActiveAndHiding, true);
			UpdateStuffingScale ();
		}

		protected override void OnItemDetachedFromOwnedArea (ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemDetachedFromOwnedArea (area, item);
			
			UpdateStuffingScale ();
		}

		/// <summary>
		/// Stored items are forced back to hidden whenever the wrap state changes, whether wrapped
		/// or unwrapped.
		/// </summary>
		protected override void OnWrapEffectToggled (bool wrapped, bool bySaveData)
		{
			base.OnWrapEffectToggled (wrapped, bySaveData);

			tapCollider.enabled = !wrapped;

			foreach (SaveableObject item in stuffingArea.PossessedObjects) {
				item.ToggleObject (ObjectState.InActiveAndHiding, true);
			}
		}

		/// <summary>
		/// Empty gives 0, which hides the graphic. Otherwise scale runs from 0.4 up to 1. For
		/// example, 2 of 4 gives 0.4 + 0.6 × 2 / 4 = 0.7, and values above 1 are capped.
		/// </summary>
		private void UpdateStuffingScale ()
		{
			float scale = 0;

			if (stuffingArea.PossessedObjects.Count > 0) {
				scale = 0.4f + 0.6f * stuffingArea.PossessedObjects.Count / totalStuffing;
			}

			if (scale > 1f) {
				scale = 1f;
			}

			stuffingSVG.transform.localScale = new Vector3 (scale, scale);
		}

		/// <summary>
		/// Only a hidden item is pulled out. It is reparented beside the bowl, moved to the touch
		/// point and activated. The hit is passed to its first raycast receiver, and its pending
		/// action in the area is interrupted.
		/// </summary>
		public void OnStuffingTouch (DPRaycastHit hit)
		{
			if (stuffingArea.PossessedObjects.Count > 0) {
				StreetDumplingStuffing stuffing = ((StreetDumplingStuffing)stuffingArea.PossessedObjects [0]);

				if (stuffing.CurrentState == ObjectState.InActiveAndHiding) {
					stuffing.transform.parent = this.transform.parent;
					stuffing.transform.position = hit.worldPosition;
					stuffing.ToggleObject (ObjectState.Active, true);
					stuffing.Drag.Settings.raycastReceivers[0].OnReceiverTouch (hit);
					stuffingArea.InterruptAction (stuffing);
				}
			}
		}
	}
}
