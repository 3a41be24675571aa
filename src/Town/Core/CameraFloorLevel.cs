/*
 * Describes one camera floor band: its collider, its cached bounds and its edge links. The
 * container uses the vertical-bounds test and the normalised floorport mapping to find which floor
 * a world point belongs to. The sorting methods expose the linked renderer's layer and order for
 * raycast sorting. The camera toggles the edge linkers when the floor becomes current or stops
 * being current.
 */
using DRATEREX.Town.Core;
using ZenvoRix;
using DRATEREX;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class CameraFloorLevel : MonoBehaviour, IDPRaycastReceiverSortingProxy
    {
		public ActionAreaAttach floorActionAreaAttach;

		[SerializeField]
		private Renderer floorRelativeRenderer;
		[SerializeField]
		private BoxCollider2D floorCollider;
		[HideInInspector, SerializeField]
		private Bounds floorBounds;
		[SerializeField]
		private ActionAreaLink[] edgeLinkers;
        private Vector3 modifiedWorldPosition = Vector3.zero;
		private Vector2 floorportPoint = Vector2.zero;

		public BoxCollider2D FloorCollider
		{
			get { return floorCollider; }
		}

        public void OnValidate()
        {
			if (floorCollider != null)
			{
				floorBounds = floorCollider.bounds;
			}
			else
			{
				floorBounds = new Bounds();
			}
        }

        public int GetSortingLayerValue()
        {
			return SortingLayer.GetLayerValueFromID(floorRelativeRenderer.sortingLayerID);
        }

        public int GetOrderInLayer()
        {
			return floorRelativeRenderer.sortingOrder;
        }

		public bool IsWorldPositionInVerticalFloorBounds(Vector2 worldPosition, out float sqrDistanceToFloor)
		{
			sqrDistanceToFloor = 0f;
			// Only y is tested: x and z are replaced by the bounds centre. When outside, the out
			// value is the squared vertical distance to the band.
			modifiedWorldPosition = new Vector3(floorBounds.center.x, worldPosition.y, floorBounds.center.z);
			if (!floorBounds.Contains(modifiedWorldPosition))
			{
				sqrDistanceToFloor = floorBounds.SqrDistance(modifiedWorldPosition);
				return false;
			}

			return true;
		}

		public Vector2 WorldToFloorportPoint(Vector2 worldPosition)
		{
			floorportPoint = Vector2.zero;
			// Normalised against the cached bounds. For example, with min (0,0) and size (20,10),
			// the point (5,5) maps to (0.25, 0.5). Points outside the bounds give values below 0
			// or above 1.
			floorportPoint = worldPosition - (Vector2)floorBounds.min;
			floorportPoint.x = floorportPoint.x / floorBounds.size.x;
			floorportPoint.y = floorportPoint.y / floorBounds.size.y;

			return floorportPoint;
		}

		public void ToggleEdgeLinkers(bool on)
		{
			// Edge links are left untouched in edit mode.
			if (Application.isPlaying && edgeLinkers != null)
			{
				ObjectState state = on ? ObjectState.Activated : ObjectState.Deactivated;
				for (int i = 0; i < edgeLinkers.Length; i++)
				{
					edgeLinkers[i].ToggleArea(state, true);
				}
			}
		}
	}
}
