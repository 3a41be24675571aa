/*
 * Drives a 2D town camera that pans on one-finger drags and switches between stacked floor levels.
 * Touch handlers and dynamic edge targets only move an invisible cameraTarget transform, clamped
 * to bounds around the current floor and its neighbours. Update then eases the real camera toward
 * that target, unless a floor switch or a lock is in effect. Initialize must run before Update
 * does anything. It builds the target, snaps the camera to it and subscribes to DPInput once in
 * play mode. The target position and floor index are persisted through SaveData.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ZenvoRix;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.Town.Core
{
	public class CameraController : SaveableObjectStatic
	{
		/// <summary>
		/// Idle allows dragging and dynamic targets. MovingToFloorLevel only glides toward the
		/// target floor. Locked freezes the camera entirely.
		/// </summary>
		private enum CameraControllerState
		{
			Idle,
			MovingToFloorLevel,
			Locked
		}

		/// <summary>
		/// Seconds an animal must stay at the top or bottom screen edge before a floor switch is
		/// triggered.
		/// </summary>
		private const float FLOOR_LEVEL_TRIGGER_TIME = 1f;
		/// <summary>
		/// Fraction of the floor collider height a vertical drag must cover to switch floors.
		/// </summary>
		private const float FLOOR_LEVEL_MIN_DISTANCE_TO_MOVE = 0.2f;
		/// <summary>
		/// Remaining vertical gap, as a fraction of the target floor's height, at which a floor
		/// switch counts as finished.
		/// </summary>
		private const float FLOOR_LEVEL_COMPLETE_MOVE_DISTANCE = 0.05f;

		public Action OnTryingToMoveCameraFloor;
		public Action<int> OnMoveToFloorFInish;
		[SerializeField]
		protected CameraFloorLevel currentFloorLevel;
		private CameraFloorLevel targetFloorLevel;
		[SerializeField]
		private CameraFloorLevelContainer floorLevelContainer;
		public Camera MainCamera;
        [SerializeField]
        private bool onlyMoveAlongAxes = true;
        [SerializeField]
		private float CameraLerp = 9f;
		[SerializeField]
		private float CameraMaxSpeed = 12f;
		[SerializeField]
		private float RollOutSpeed = 10f;
		[SerializeField]
		private bool saveCameraPosition = true;
		protected Transform cameraTransform;
		private Transform cameraTarget;
		private List<CameraControllerNavigationItem> navigationItems = new List<CameraControllerNavigationItem>();
		private float totalTouchDistance;
		private Vector2 startTouchPosition;
		private Vector2 lastTouchPosition;
		private Vector2 currentTouchPosition;
		private Vector3 lastTouchWorldPosition;
		private Vector3 currentTouchWorldPosition;
		private int? currentTouchId;
		private Ray ray;
		private Vector3 cameraTargetDeltaPosition;
		/// <summary>
		/// Desired camera position. It is kept clamped and mirrored into cameraTarget by
		/// ClampCameraTargetPosition.
		/// </summary>
		private Vector3 cameraTargetPosition;
		/// <summary>
		/// Panning bounds, recomputed whenever the current floor changes.
		/// </summary>
		private Vector2 cameraTargetPositionMin;
		private Vector2 cameraTargetPositionMax;
		private Vector3 lastCameraPosition;
		private Vector3 currentCameraPosition;
		private Vector3 deltaCameraPosition;
		private bool isTouchVertical;
		private bool isTouchDistanceChecked;
		private CameraControllerDirection touchDirection;
		private Tweener cameraMovingTween;
		private CameraControllerState state;
		private bool initialized;

		public CameraFloorLevel CurrentFloorLevel
		{
			get { return currentFloorLevel; }
		}

		public CameraFloorLevelContainer FloorLevelContainer
		{
			get { return floorLevelContainer; }
		}

		public override void Initialize()
		{
			base.Initialize();
			cameraTransform = transform;
			InitializeCameraTarget();
			AlignCameraImmediately();
			floorLevelContainer.Initialize();
			// The container first turns every floor's edge linkers off, so only the current
			// floor's linkers end up enabled.
			EnableFloorEdgeLinker(currentFloorLevel);

			// The guard keeps repeated Initialize calls from subscribing the touch handlers more
			// than once.
			if (!initialized && Application.isPlaying)
			{
				ListenToTouchEvent();
				initialized = true;
			}
		}

		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);
			CameraSaveData cameraSaveData = data as CameraSaveData;

			if (saveCameraPosition)
			{
				// The target position is restored rather than the camera's own position, so the
				// camera starts exactly where it was aiming.
				SetCameraPosition(cameraSaveData.Position, cameraSaveData.FloorIndex);
			}
		}

		public override SaveData GetSaveData()
		{
			CameraSaveData cameraSaveData = new CameraSaveData(base.GetSaveData());

			if (saveCameraPosition)
			{
				cameraSaveData.Position = cameraTarget.position;
				// GetFloorIndex yields 0 when the floor is not in the container.
				cameraSaveData.FloorIndex = floorLevelContainer.GetFloorIndex(currentFloorLevel);
			}
			return cameraSaveData;
		}

		private void OnDestroy()
		{
			CleanTouchEvent();
			if (cameraMovingTween != null)
			{
				cameraMovingTween.Kill(false);
			}
		}

		private void ListenToTouchEvent()
		{
			DPInput.Instance.OnTouchDown += HandleOnTouchDown;
			DPInput.Instance.OnTouching += HandleOnTouching;
			DPInput.Instance.OnTouchUp += HandleOnTouchUp;
		}

		private void CleanTouchEvent()
		{
			if (Application.isPlaying)
			{
				DPInput.Instance.OnTouchDown -= HandleOnTouchDown;
				DPInput.Instance.OnTouching -= HandleOnTouching;
				DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
			}
		}

		private bool AssertCurrentTouch(DPTouch touch)
		{
			return currentTouchId != null && currentTouchId.Value == touch.fingerId;
		}

		/// <summary>
		/// Converts the screen point to world space and raycasts for any ICameraBlocker. A touch
		/// that starts on one does not begin a drag.
		/// </summary>
		private bool OnItem(Vector3 screenPosition)
		{
			var hit = false;
			List<ICameraBlocker> blockers;
			var position = MainCamera.ScreenToWorldPoint(screenPosition);
			if (SortedRaycaster.RaycastForwardUnsorted<ICameraBlocker>(position, -1, out blockers))
			{
				hit = true;
			}

			return hit;
		}

		private void HandleOnTouchDown(DPTouch touch)
		{
            // Only the first finger is tracked, and only while the purchase window is closed.
            // Per-drag state is reset here so the direction is decided anew for each drag.
            if (currentTouchId == null && !OnItem(touch.touchPosition) && !IAPManager.Instance.IsIAPWindowToggled)
            {
				totalTouchDistance = 0f;
				isTouchDistanceChecked = false;
				cameraTargetDeltaPosition = Vector3.zero;
				isTouchVertical = false;
				currentTouchId = touch.fingerId;
				startTouchPosition = touch.touchPosition;
				lastTouchPosition = touch.touchPosition;
			}
		}

		private void HandleOnTouching(DPTouch touch)
		{
			if (state != CameraControllerState.Idle)
			{
				return;
			}

			// Until the finger has travelled the minimum distance, isTouchVertical stays false.
			// With onlyMoveAlongAxes set, early movement is therefore horizontal.
			if (AssertCurrentTouch(touch) && touch.touchPhase == TouchPhase.Moved)
			{
				currentTouchPosition = touch.touchPosition;
				currentTouchWorldPosition = GetTouchWorldPosition(currentTouchPosition);
				totalTouchDistance += Vector2.Distance(currentTouchPosition, lastTouchPosition);
				lastTouchWorldPosition = GetTouchWorldPosition(lastTouchPosition);
				lastTouchPosition = currentTouchPosition;
				if (!isTouchDistanceChecked && CameraControllerTouchCalculator.AssertMinTouchDistance(totalTouchDistance))
				{
					isTouchDistanceChecked = true;
					touchDirection = CameraControllerTouchCalculator.GetTouchDirection(startTouchPosition, lastTouchPosition);
					// The direction is fixed once per drag. It counts as vertical if it shares any
					// flag with CameraControllerDirection.Vertical.
					isTouchVertical = !((touchDirection & CameraControllerDirection.Vertical) == 0);
				}
				// The world-space delta from last to current is applied inverted, so the scene
				// follows the finger.
				MoveCameraTarget(lastTouchWorldPosition, currentTouchWorldPosition, isTouchVertical);
			}
		}

		private void HandleOnTouchUp(DPTouch touch)
		{
			if (AssertCurrentTouch(touch))
			{
				if (onlyMoveAlongAxes && state == CameraControllerState.Idle && isTouchVertical)
				{
					// A vertical drag either starts a floor switch or snaps back to the floor's y.
					// The y delta is then zeroed so the roll-out below stays horizontal.
					TryMoveCameraVertically();
					cameraTargetDeltaPosition.y = 0;
				}

				currentTouchId = null;
				// Momentum: the last per-frame delta is multiplied by RollOutSpeed. For example, a
				// last delta of 0.1 in x with speed 10 carries the target 1 unit further before
				// clamping.
				cameraTargetPosition = cameraTarget.position + RollOutSpeed * cameraTargetDeltaPosition;
				ClampCameraTargetPosition();
			}
		}

		public void SetCameraPosition(Vector2 position, int? floorIndex = null)
		{
			// Without a floor index, the floor whose pivot is nearest in y is chosen. The camera's
			// y is then snapped to that floor, keeping only x from the argument.
			floorLevelContainer.TryGetFloor(floorIndex == null ? FloorLevelContainer.GetNearestLevelIndex(position) : floorIndex.Value, out currentFloorLevel);
			position.y = currentFloorLevel.transform.position.y;

            // SetCameraPosition can run from ApplySaveData before Initialize has cached the
            // transform.
            if (cameraTransform == null)
            {
                cameraTransform = transform;
            }

			cameraTransform.position = position;
			InitializeCameraTarget();
			AlignCameraImmediately();
			EnableFloorEdgeLinker(currentFloorLevel);
		}

		public Vector2 WorldToClosestFloorportPoint(Vector2 worldPosition)
		{
			return floorLevelContainer.WorldToClosestFloorportPoint(worldPosition);
		}

		public void AddDynamicTarget(ItemDraggable target)
		{
			// Each item is wrapped at most once.
			CameraControllerNavigationItem navigationItem = navigationItems.Find(trigger => trigger.Item == target);
			if (navigationItem == null)
			{
				navigationItem = new CameraControllerNavigationItem(target);
				navigationItems.Add(navigationItem);
			}
		}

		public void RemoveDynamicTarget(ItemDraggable target)
		{
			navigationItems.RemoveAll(trigger => trigger.Item == target);
			// The item is also purged from the shared static queue so it can no longer steer the
			// camera.
			CameraControllerNavigationItem.ItemQueue.RemoveAll(trigger => trigger.Item == target);
		}

		public void LockCameraMovement()
		{
			// Locking is ignored during a floor switch, and unlocking only leaves the Locked
			// state.
			if (state == CameraControllerState.Idle)
			{
				state = CameraControllerState.Locked;
			}
		}

		public void UnlockCameraMovement()
		{
			if (state == CameraControllerState.Locked)
			{
				state = CameraControllerState.Idle;
			}
		}

		public void CameraDownOrUp(bool isDown, float durationTime, TweenCallback callback)
		{
            float deviceY = DeviceCheckHelper.IsPhoneX() ? -5.5f : -3.8f;

			// This tweens the MainCamera transform's local y, not cameraTransform. The tween is
			// kept so OnDestroy can kill it.
			cameraMovingTween = MainCamera.transform.DOLocalMoveY(isDown ? deviceY : 0f, durationTime)
				.OnComplete(callback);
		}

		public void MoveToNextFloorLevel()
		{
			MoveToFloorLevel(true);
		}

		public void MoveToPreviousFloorLevel()
		{
			MoveToFloorLevel(false);
		}

		private bool GetNextFloorLevel(out CameraFloorLevel nextFloorLevel)
		{
			return floorLevelContainer.GetFloorLevelNeighbour(out nextFloorLevel, currentFloorLevel, true);
		}

		private bool GetPreviousFloorLevel(out CameraFloorLevel previousFloorLevel)
		{
			return floorLevelContainer.GetFloorLevelNeighbour(out previousFloorLevel, currentFloorLevel, false);
		}

		private void MoveToFloorLevel(bool moveToNext)
		{
			// The notification fires even when the move is refused below.
			if (OnTryingToMoveCameraFloor != null)
			{
				OnTryingToMoveCameraFloor();
			}

			// The move is refused unless Idle and a neighbour exists in the requested direction.
			// Any active drag is dropped and the target jumps straight to the neighbour's y,
			// unclamped. Update then glides the camera there.
			if (state == CameraControllerState.Idle && floorLevelContainer.GetFloorLevelNeighbour(out targetFloorLevel, currentFloorLevel, moveToNext))
			{
				state = CameraControllerState.MovingToFloorLevel;
				DisableFloorEdgeLinker(currentFloorLevel);
				currentTouchId = null;
				cameraTargetPosition.y = targetFloorLevel.transform.position.y;
				cameraTarget.position = cameraTargetPosition;
			}
		}

		private void TryToCompleteMoveToFloorLevel()
		{
			if (state == CameraControllerState.MovingToFloorLevel)
			{
				// Completion test. For example, with a target floor collider 10 units tall, the
				// switch finishes once the camera is within 0.5 units of the floor's y.
				float floorHeightMovedPercent = Mathf.Abs(targetFloorLevel.transform.position.y - lastCameraPosition.y) / targetFloorLevel.FloorCollider.size.y;

				if (floorHeightMovedPercent < FLOOR_LEVEL_COMPLETE_MOVE_DISTANCE)
				{
					currentFloorLevel = targetFloorLevel;
					targetFloorLevel = null;
					// Bounds must be rebuilt around the new floor before returning to Idle,
					// because they depend on its neighbours.
					CalculateCameraTargetPositionMinMax();
					state = CameraControllerState.Idle;
					EnableFloorEdgeLinker(currentFloorLevel);

					if (OnMoveToFloorFInish != null)
					{
						OnMoveToFloorFInish(floorLevelContainer.GetFloorIndex(currentFloorLevel));
					}
				}
			}
		}

		protected void EnableFloorEdgeLinker(CameraFloorLevel floorLevel)
		{
			floorLevel.ToggleEdgeLinkers(true);
		}

		private void DisableFloorEdgeLinker(CameraFloorLevel floorLevel)
		{
			floorLevel.ToggleEdgeLinkers(false);
		}

		protected void InitializeCameraTarget()
        {
            if (cameraTarget == null)
            {
                // The target is a separate scene object created on first use, so later calls only
                // realign it.
                cameraTarget = new GameObject("CameraTarget").GetComponent<Transform>();
            }
			cameraTarget.position = cameraTransform.position;
			cameraTarget.rotation = cameraTransform.rotation;
			cameraTargetPosition = cameraTarget.position;
			CalculateCameraTargetPositionMinMax();
		}

		private void CalculateCameraTargetPositionMinMax()
		{
			CameraFloorLevel neighbourFloorLevel;
			// Half the visible world extent: the viewport centre minus its bottom-left corner.
			Vector3 cameraSize = MainCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0)) - MainCamera.ViewportToWorldPoint(new Vector3(0, 0, 0));
			Vector3 previousFloorLevelPosition = GetPreviousFloorLevel(out neighbourFloorLevel) ? neighbourFloorLevel.transform.position : currentFloorLevel.transform.position;
			Vector3 nextFloorLevelPosition = GetNextFloorLevel(out neighbourFloorLevel) ? neighbourFloorLevel.transform.position : currentFloorLevel.transform.position;
			Vector3 floorColliderSizeHalfed = currentFloorLevel.FloorCollider.size / 2f;
			// Each half-size is raised to at least the camera's half-extent. When neighbours share
			// x, this keeps min no greater than max. For example, with a 20-wide collider, a 5
			// half-width view and a floor at x 0, the result is min.x -5 and max.x 5.
			floorColliderSizeHalfed.x = Mathf.Clamp(floorColliderSizeHalfed.x, cameraSize.x, float.MaxValue);
			floorColliderSizeHalfed.y = Mathf.Clamp(floorColliderSizeHalfed.y, cameraSize.y, float.MaxValue);
			Vector3 floorColliderOffset = currentFloorLevel.FloorCollider.offset;
			// The lower bound uses the previous floor and the upper bound the next floor, falling
			// back to the current floor at the ends. A drag can therefore reach into adjacent
			// floors vertically.
			Vector3 cameraMin = (previousFloorLevelPosition - floorColliderSizeHalfed + floorColliderOffset) + cameraSize;
			Vector3 cameraMax = (nextFloorLevelPosition + floorColliderSizeHalfed + floorColliderOffset) - cameraSize;
			cameraTargetPositionMin = cameraMin;
			cameraTargetPositionMax = cameraMax;
		}

		private void UpdateDynamicTargets()
		{
			foreach (CameraControllerNavigationItem item in navigationItems)
			{
				// Every registered item refreshes its edge direction, which also reorders the
				// shared queue.
				Vector2 viewportPosition = MainCamera.WorldToViewportPoint(item.Item.transform.position);
				item.UpdateDirection(viewportPosition);
			}
			if (CameraControllerNavigationItem.ItemQueue.Count > 0)
			{
				CameraControllerNavigationItem item = CameraControllerNavigationItem.ItemQueue[0];
				item.UpdateTime();
				Vector3 position = item.ViewportPosition - Vector2.one * 0.5f;
				// Only the queue's front item steers. Beyond 0.3 from the viewport centre, the
				// overshoot is multiplied by 5. For example, a viewport x of 0.9 gives (0.4 - 0.3)
				// * 5 = 0.5 units of push per frame.
				position.x = Mathf.Abs(position.x) > 0.3f ? (position.x - Mathf.Sign(position.x) * 0.3f) * 5f : 0;
				position.y = 0;
				// Vertical edges never pan. An animal held at the top or bottom edge for over a
				// second requests a floor switch instead, and the timer restarts so the request
				// repeats each second.
				if (item.isAnimal && item.ItemTime > FLOOR_LEVEL_TRIGGER_TIME)
				{
					if (item.ItemDirection == CameraControllerDirection.Up)
					{
						MoveToNextFloorLevel();
					}
					else if (item.ItemDirection == CameraControllerDirection.Down)
					{
						MoveToPreviousFloorLevel();
					}
					item.ResetTime();
				}
				cameraTargetPosition = cameraTarget.position + position;
				ClampCameraTargetPosition();
			}
		}

		protected void AlignCameraImmediately()
		{
			cameraTargetPosition = cameraTarget.position;
			ClampCameraTargetPosition();
			cameraTransform.position = cameraTargetPosition;
			// Resetting lastCameraPosition keeps the snap from being counted as movement in the
			// next MoveCamera.
			lastCameraPosition = cameraTransform.position;
		}

		private void ClampCameraTargetPosition()
		{
			cameraTargetPosition.x = Mathf.Clamp(cameraTargetPosition.x, cameraTargetPositionMin.x, cameraTargetPositionMax.x);
			cameraTargetPosition.y = Mathf.Clamp(cameraTargetPosition.y, cameraTargetPositionMin.y, cameraTargetPositionMax.y);
			cameraTarget.position = cameraTargetPosition;
		}

		private void TryMoveCameraVertically()
		{
			// Signed fraction of the floor height the target was dragged. For example, 2.5 units
			// above a 10-unit floor gives 0.25, which switches to the next level in the container.
			float floorHeightMovedPercent = (cameraTargetPosition.y - currentFloorLevel.transform.position.y) / currentFloorLevel.FloorCollider.size.y;

			if (Mathf.Abs(floorHeightMovedPercent) >= FLOOR_LEVEL_MIN_DISTANCE_TO_MOVE)
			{
				MoveToFloorLevel(floorHeightMovedPercent > 0);
			}
			else
			{
				cameraTargetPosition.y = currentFloorLevel.transform.position.y;
				cameraTarget.position = cameraTargetPosition;
			}
		}

		private Vector3 GetTouchWorldPosition(Vector2 touchPosition)
		{
			ray = MainCamera.ScreenPointToRay(touchPosition);
			// The ray's start point is placed on the current floor's z through CopyChangeZ, so
			// both touch samples share a plane.
			return ray.GetPoint(0).CopyChangeZ(currentFloorLevel.transform.position.z);
		}

		private void MoveCameraTarget(Vector3 lastTouchWorldPosition, Vector3 currentTouchWorldPosition, bool moveVertically)
		{
			cameraTargetDeltaPosition = lastTouchWorldPosition - currentTouchWorldPosition;

			if (onlyMoveAlongAxes)
			{
				if (moveVertically)
				{
					cameraTargetDeltaPosition.x = 0;
				}
				else
				{
					cameraTargetDeltaPosition.y = 0;
				}
			}

			cameraTargetPosition = cameraTarget.position + cameraTargetDeltaPosition;
			ClampCameraTargetPosition();
		}

		private void Update()
		{
			if (!initialized)
			{
				return;
			}

			// In Locked, neither the target nor the camera moves.
			switch (state)
			{
				case CameraControllerState.Idle:
					UpdateDynamicTargets();
					MoveCamera();
					break;
				case CameraControllerState.MovingToFloorLevel:
					MoveCamera();
					TryToCompleteMoveToFloorLevel();
					break;
				case CameraControllerState.Locked:
					break;
			}
		}

		private void MoveCamera()
		{
			// Exponential easing. At 60 fps the camera covers about 9/60 = 15% of the remaining
			// gap per frame. The step is then limited through CopyClampMagnitude with
			// CameraMaxSpeed.
			currentCameraPosition = Vector3.Lerp(cameraTransform.position, cameraTarget.position, Time.deltaTime * CameraLerp);
			deltaCameraPosition = currentCameraPosition - lastCameraPosition;
			deltaCameraPosition = deltaCameraPosition.CopyClampMagnitude(-CameraMaxSpeed, CameraMaxSpeed);
			cameraTransform.position += deltaCameraPosition;
			lastCameraPosition = cameraTransform.position;
		}

        public Transform GetCameraTarget()
        {
            return cameraTarget;
        }

        public float GetCameraCurrentPercent()
        {
            // Horizontal progress of the target within its bounds. For example, with min -5, max 5
            // and x 0, the result is 0.5.
            return (cameraTargetPosition.x - cameraTargetPositionMin.x) / (cameraTargetPositionMax.x - cameraTargetPositionMin.x);
        }
	}
}
