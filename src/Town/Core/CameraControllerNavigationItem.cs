/*
 * Tracks one draggable item's position relative to the screen edges for the camera.
 * UpdateDirection is fed the item's viewport position each frame and classifies it into an edge
 * direction. The class also keeps a static ItemQueue shared by every instance: the item that most
 * recently reached an edge is at the front. The camera steers by that front item and uses its
 * accumulated edge time to decide floor switches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class CameraControllerNavigationItem
	{
		/// <summary>
		/// Static and shared by every instance. Entries are added and removed only by SetDirection
		/// and by the camera's RemoveDynamicTarget.
		/// </summary>
		public static List<CameraControllerNavigationItem> ItemQueue = new List<CameraControllerNavigationItem>();
		private ItemDraggable item;
		private CameraControllerDirection itemDirection;
		private float itemTime;
		private Vector2 viewportPosition;
        public bool isAnimal;
		public CameraControllerNavigationItem(ItemDraggable item)
		{
			this.item = item;
			itemTime = 0f;
			itemDirection = CameraControllerDirection.None;
            // Only animals can trigger floor switches in the camera.
            isAnimal = this.item is Animal;
		}

		public ItemDraggable Item
		{
			get { return item; }
		}

		public CameraControllerDirection ItemDirection
		{
			get { return itemDirection; }
		}

		public float ItemTime
		{
			get { return itemTime; }
		}

		public Vector2 ViewportPosition
		{
			get { return viewportPosition; }
		}

		public void UpdateDirection(Vector2 viewportPosition)
		{
			this.viewportPosition = viewportPosition;
			// x is tested before y, so corners count as Left or Right.
			if (this.viewportPosition.x < 0.2f)
			{
				SetDirection(CameraControllerDirection.Left);
			}
			else if (this.viewportPosition.x > 0.8f)
			{
				SetDirection(CameraControllerDirection.Right);
			}
			else if (this.viewportPosition.y < 0.2f)
			{
				SetDirection(CameraControllerDirection.Down);
			}
			else if (this.viewportPosition.y > 0.8f)
			{
				SetDirection(CameraControllerDirection.Up);
			}
			else
			{
				SetDirection(CameraControllerDirection.None);
			}
		}

		private void SetDirection(CameraControllerDirection direction)
		{
			// The edge timer is reset only on an actual change of direction, so staying on one
			// edge keeps accumulating time.
			if (itemDirection == direction)
			{
				return;
			}

			itemDirection = direction;
			itemTime = 0f;

			if (direction == CameraControllerDirection.None)
			{
				// Entering the middle removes the item from the queue; entering an edge puts it in
				// front. Switching between two edges moves its single entry to the front.
				ItemQueue.Remove(this);
			}
			else
			{
				ItemQueue.Remove(this);
				ItemQueue.Insert(0, this);
			}
		}

		public float UpdateTime()
		{
			itemTime += Time.deltaTime;
			return itemTime;
		}

		public void ResetTime()
		{
			itemTime = 0f;
		}
	}
}
