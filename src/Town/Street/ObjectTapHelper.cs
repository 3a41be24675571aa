/*
 * Turns raycast touches on receivers into inspector events: touch start, a one-time drag once a
 * finger moves past dragDistance, a tap when released within time and movement limits, and the
 * finger's global touch-up. Only one finger is tracked at a time; int.MaxValue in touchID means
 * none. Receivers are the override list or, if that is empty, the first one found in children.
 */
using DRATEREX.Town;
using DRATEREX.Town.Core;
using UnityEngine;
using ZenvoRix;
using UnityEngine.Events;

namespace DRATEREX.Town.Street {
	public class ObjectTapHelper : MonoBehaviour, IInitializeable {
		public DPRaycastReceiver[] overrideReceivers;
		public DPRaycastHitEvent TouchPlay;
		public DPRaycastHitEvent TouchDragPlay;
		public DPRaycastHitEvent TouchAndReleasePlay;
		public DPTouchEvent TouchUpPlay;
		public float releaseMoveLimit;
		public float releaseTimeLimit;

		/// <summary>
		/// A negative value turns off drag detection.
		/// </summary>
		public float dragDistance = -1;

		private float touchTime;
		private int touchPlayIndex;
		private int touchAndReleasePlayIndex;
		private int touchID = int.MaxValue;
		private int touchUpID = int.MaxValue;

		private Vector2 touchPosition;
		private bool initialized;
		private bool dragTriggered;
		
		private void OnDestroy() {
			if(DPInput.Instance != null) {
				DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
			}

			for(int i = 0; i < overrideReceivers.Length; i++) {
				RemoveReceiver(overrideReceivers[i]);
			}
		}

		/// <summary>
		/// Logs an error on every call; subscription happens only on the first.
		/// </summary>
		public void Initialize() {
            Debug.LogError(name + " is using DEPRICATED script ObjectTapHelper!", this);
			if(initialized) {
				return;
			}
			initialized = true;

			if(overrideReceivers.Length == 0) {
				ListenToReceiver(GetComponentInChildren<DPRaycastReceiver>());
			} else {
				for(int i = 0; i < overrideReceivers.Length; i++) {
					ListenToReceiver(overrideReceivers[i]);
				}
			}
		}

		private void ListenToReceiver(DPRaycastReceiver receiver) {
			if(receiver != null) {
				receiver.OnTouchAndRelease += HandleOnTouchAndRelease;
				receiver.OnTouching += HandleOnTouching;
				receiver.OnTouch += HandleOnTouch;
			}
		}

		private void RemoveReceiver(DPRaycastReceiver receiver) {
			if(receiver != null) {
				receiver.OnTouchAndRelease -= HandleOnTouchAndRelease;
				receiver.OnTouching -= HandleOnTouching;
				receiver.OnTouch -= HandleOnTouch;
			}
		}

		private void HandleOnTouching(DPRaycastHit touch) {
			// Skips the distance check when no listener is wired to the drag event in the
			// inspector.
			if(TouchDragPlay.GetPersistentEventCount() == 0) {
				return;
			}

			if(dragDistance < 0 || touch.touch.fingerId != touchID || dragTriggered) {
				return;
			}
			if(Vector3.Distance(touch.touch.touchPosition, touchPosition) > dragDistance) {
				dragTriggered = true;
				TouchDragPlay.Invoke(touch);
			}
		}

		private void HandleOnTouch(DPRaycastHit touch) {
			if(touchID != int.MaxValue) {
				return;
			}

			// Subscribes to the global touch-up only for the tracked touch; HandleOnTouchUp
			// unsubscribes when that finger lifts.
			DPInput.Instance.OnTouchUp += HandleOnTouchUp;

			touchID = touch.touch.fingerId;
			touchUpID = touch.touch.fingerId;
			dragTriggered = false;

			touchPosition = touch.touch.touchPosition;
			touchTime = Time.time;
			TouchPlay.Invoke(touch);
		}

		private void HandleOnTouchAndRelease(DPRaycastHit touch) {
			if(touch.touch.fingerId != touchID) {
				return;
			}
			dragTriggered = false;
			touchID = int.MaxValue;

			// A zero limit disables that check; the tracked touch is already released above either
			// way.
			if(releaseTimeLimit != 0) {
				if(Time.time - touchTime > releaseTimeLimit) {
					return;
				}
			}

			if(releaseMoveLimit != 0) {
				Vector2 distance = touch.touch.touchPosition - touchPosition;
				// Compares squared distance, so a limit of 25 lets the finger move up to 5 units.
				if(distance.sqrMagnitude > releaseMoveLimit) {
					return;
				}
			}

			TouchAndReleasePlay.Invoke(touch);
		}

		/// <summary>
		/// touchUpID outlives touchID, which release clears, so the touch-up still matches after a
		/// tap.
		/// </summary>
		private void HandleOnTouchUp(DPTouch touch) {
			if(touchUpID != touch.fingerId) {
				return;
			}

			DPInput.Instance.OnTouchUp -= HandleOnTouchUp;

			dragTriggered = false;
			touchID = int.MaxValue;
			touchUpID = int.MaxValue;

			TouchUpPlay.Invoke(touch);
		}
	}
}
