/*
 * Rotates one limb every LateUpdate so that it trails the movement of a reference body. While the
 * limb is free, the body's frame-to-frame displacement gives a target angle pointing away from the
 * motion, clamped into configured limits; small or zero motion falls back to the default angle.
 * The local rotation then eases toward targetRotation. Pose locks from AnimalLimpManager set a
 * fixed target and the locked flag, which halts drag tracking; holding or reaching for an item
 * also suspends it. Initialize must run first to compute defaultRotation and to subscribe to the
 * attach slot's hover event.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
	public class AnimalLimpMovement : MonoBehaviour, IInitializeable
	{
		#region Serialized Variables
		[SerializeField] private Transform referenceBody;
		[SerializeField] private ActionAreaAttachSlot attachSlot;
		[SerializeField] private MovementLimits dragLimits;

		[SerializeField] private float moveSpeedFactor = 1f;
		[SerializeField] private float startDelay;

		/// <summary>
		/// -1 marks a pose angle as unset; the matching lock method then leaves the limb as it is.
		/// </summary>
		[SerializeField] private float lockedSitRotation = -1;
		[SerializeField] private float lockedSleepRotation = -1;
		[SerializeField] private float lockedReachItemRotation = -1;
		/// <summary>
		/// Minimum distance the reference body must move in one frame before the limb reacts to the
		/// motion.
		/// </summary>
		[SerializeField] private float moveSensitivity = .1f;

		[SerializeField] private float swimRotation = 1;
		#endregion

		#region Local Variables
		private Vector2 lastPos;

		private Quaternion targetRotation;
		private Quaternion defaultRotation;

		/// <summary>
		/// Fraction of the remaining rotation applied each frame, so a limb 100 degrees from its
		/// target moves about 20 degrees on the next frame.
		/// </summary>
		private float sensitivity = .2f;
		private bool reachingToItem;
		private bool holdingItem;
		private bool locked;
		private Tweener moveTweener;
		#endregion

		#region Initialization
		public void Initialize()
		{
			defaultRotation = Quaternion.Euler(0, 0, dragLimits.defaultAngle);

			if (attachSlot != null)
			{
				attachSlot.OnItemHoveringInArea += OnItemHoveredOver;
			}
		}
		#endregion

		#region Item Interaction Functions
		public void OnItemHoveredOver(ItemDraggable item)
		{
			ReachItem();
		}

		public void LockToNormal()
		{
			KillMoveTween();
			targetRotation = defaultRotation;
			locked = true;
		}

		public void LockToSleep()
		{
			if (lockedSleepRotation != -1)
			{
				KillMoveTween();
				targetRotation = Quaternion.Euler(0, 0, lockedSleepRotation);
				locked = true;
			}
		}

		public void LockToSit()
		{
			if (lockedSitRotation != -1)
			{
				KillMoveTween();
				targetRotation = Quaternion.Euler(0, 0, lockedSitRotation);
				locked = true;
			}
		}

		public void LockToStand()
		{
			KillMoveTween();
			targetRotation = Quaternion.Euler(0, 0, dragLimits.moveUpLimit);
			locked = true;
		}

		public void LockToSwim()
		{
			KillMoveTween();
			targetRotation = defaultRotation;
			// Swings the target between the default angle and swimRotation once per second
			// forever; Unlock or another pose lock kills this tween.
			moveTweener = DOTween.To(() => targetRotation, euler => targetRotation = euler, new Vector3(0, 0, swimRotation), 1f).SetDelay(startDelay).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
			locked = true;
		}

		public void LockToHold()
		{
			targetRotation = Quaternion.Euler(0, 0, lockedReachItemRotation);
			holdingItem = true;
		}

		public void LockToAngle(float targetAngle)
		{
			// Any angle of -1 or less keeps the current target, but the limb is still locked.
			if (targetAngle > -1)
			{
				KillMoveTween();
				targetRotation = Quaternion.Euler(0, 0, targetAngle);
			}
			locked = true;
		}

		public void LockToSwimRing()
		{
			if (swimRotation != -1)
			{
				KillMoveTween();
				targetRotation = Quaternion.Euler(0, 0, swimRotation);
				locked = true;
			}
		}

		/// <summary>
		/// Reaching starts only when the limb is free and not already reaching. The reach-item
		/// angle then stays as the target for 0.5 seconds, until StopReaching runs.
		/// </summary>
		private void ReachItem()
		{
			if (!locked && !reachingToItem)
			{
				if (lockedReachItemRotation != -1)
				{
					targetRotation = Quaternion.Euler(0, 0, lockedReachItemRotation);
					reachingToItem = true;

					// Cancelling first means repeated hovers restart the 0.5-second timer instead
					// of queuing extra callbacks.
					CancelInvoke("StopReaching");
					Invoke("StopReaching", .5f);
				}
			}
		}

		private void StopReaching()
		{
			// If a pose lock arrived during the reach, that lock is kept; the reaching flag is
			// cleared either way.
			if (!locked)
				Unlock();
			reachingToItem = false;
		}

		public void Lock()
		{
			locked = true;
		}

		public void Unlock()
		{
			locked = false;
			if (moveTweener != null)
			{
				moveTweener.Kill();
				moveTweener = null;
			}
		}

		public void UnlockHold()
		{
			holdingItem = false;
		}

		private void KillMoveTween()
		{
			if (moveTweener != null)
			{
				moveTweener.Kill();
				moveTweener = null;
			}
		}
		#endregion

		#region Drag Logic

		public void SetMoveSensitivity(float sensitivity)
		{
			this.moveSensitivity = sensitivity;
		}

		private void LateUpdate()
		{
			if (!locked && !holdingItem && !reachingToItem)
			{
				UpdateDragMovement();
			}

			LerpToTargetRotation();
		}

		private void UpdateDragMovement()
		{
			Vector2 deltaPos = (Vector2)referenceBody.transform.position - lastPos;
			// A displacement at or below moveSensitivity counts as standing still and resets the
			// target to the default angle.
			if (deltaPos != Vector2.zero && deltaPos.magnitude > moveSensitivity)
			{
				targetRotation = CalculateTargetRotation(deltaPos);
				// Blends from the current rotation toward the computed angle by displacement times
				// moveSpeedFactor. Quaternion.Lerp clamps this to 0..1, so a 0.5 displacement with
				// factor 1 moves the target halfway.
				targetRotation = Quaternion.Lerp(transform.localRotation, targetRotation, deltaPos.magnitude * moveSpeedFactor);
			}
			else
			{
				targetRotation = defaultRotation;
			}
		}

		private void LerpToTargetRotation()
		{
			transform.localRotation = Quaternion.Lerp(transform.localRotation, targetRotation, sensitivity);
			// The position is recorded after every easing step, so the next frame measures only
			// that frame's movement.
			lastPos = (Vector2)referenceBody.transform.position;
		}

		private Quaternion CalculateTargetRotation(Vector2 deltaPos)
		{
			// The direction is negated so the limb points away from the motion; moving right,
			// (1,0), gives atan2(0,-1), which is 180 degrees.
			var tans = Mathf.Atan2(deltaPos.normalized.y * -1, deltaPos.normalized.x * -1) * Mathf.Rad2Deg;
			// Shifts the angle into 0..360, so -90 becomes 270, to match the bound angles.
			tans = (tans + 360) % 360;

			tans = ClampAngle(tans, deltaPos);

			return Quaternion.Euler(0, 0, tans);
		}

		private float ClampAngle(float angle, Vector2 deltaPos)
		{
			// Angles within the bounds pass through unchanged. Otherwise the dominant axis picks a
			// limit: with bounds 200..340 and rightward motion at 180 degrees, x dominates and is
			// positive, so moveRightLimit is returned.
			if (angle >= dragLimits.lowerBoundAngle && angle <= dragLimits.upperBoundAngle)
			{
				return angle;
			}
			else
			{
				if (Mathf.Abs(deltaPos.x) > Mathf.Abs(deltaPos.y))
				{
					if (deltaPos.x < 0)
						return dragLimits.moveLeftLimit;
					else
						return dragLimits.moveRightLimit;
				}
				else
				{
					if (deltaPos.y < 0)
						return dragLimits.moveDownLimit;
					else
						return dragLimits.moveUpLimit;
				}
			}
		}

		#endregion

		#region Nested Classes
		[System.Serializable]
		public struct MovementLimits
		{
			public float upperBoundAngle;
			public float lowerBoundAngle;
			public float defaultAngle;
			public float moveLeftLimit;
			public float moveRightLimit;
			public float moveUpLimit;
			public float moveDownLimit;
		}
		#endregion
	}
}
