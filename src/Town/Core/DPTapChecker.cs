/*
 * Detects taps on an object by listening to a raycast receiver's touch and release events and to
 * the global touch-up event. The first finger that touches is tracked with its world position and
 * time. When that same finger is released over the receiver within the distance and time limits,
 * OnTap fires with its finger id. Setup wires the handlers once, and Start calls it when
 * setupOnStart is set.
 */
using UnityEngine;
using ZenvoRix;
using System;

namespace DRATEREX.Town.Core
{
    public class DPTapChecker : MonoBehaviour
    {
        public float CheckTapDistance { get { return checkTapDistance; } }

        [SerializeField]
        private DPRaycastReceiver receiver;
        [SerializeField]
        private bool setupOnStart = true;

        [SerializeField]
        private float checkTapDistance = 0.3f;
        [SerializeField]
        private float checkTapTime = 0.3f;

        public System.Action<TapInfo> OnTap;

        private bool initialized;

        /// <summary>
        /// Null while no finger is tracked; only the first finger to touch is kept until it is
        /// released or cleared.
        /// </summary>
        private int? fingerId;
        private Vector2 startPosition;

        private float startTouchTime;
        /// <summary>
        /// Set when the tracked finger lifts anywhere on screen, so the next touch on the receiver
        /// clears the old tracking even if HandleOnRelease never ran for it.
        /// </summary>
        private bool released;

        private void Start()
        {
            if (setupOnStart)
            {
                Setup();
            }
        }

        private void OnDestroy()
        {
            DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
        }

        public void Setup()
        {
            // initialized is set even when no receiver is found, so the error is logged once and
            // Setup is not retried.
            if (!initialized)
            {
                if(receiver == null)
                {
                    receiver = GetComponentInChildren<DPRaycastReceiver>();
                }

                if(receiver != null)
                {
                    receiver.OnTouch += HandleOnTouch;
                    receiver.OnRelease += HandleOnRelease;
                    DPInput.Instance.OnTouchUp += HandleOnTouchUp;
                }
                else
                {
                    Debug.LogError("DPTapChecker: no DPRaycastReceiver found under " + gameObject.name);
                }
                
                initialized = true;
            }
        }

        private void HandleOnTouch(DPRaycastHit touch)
        {
            if (released)
            {
                fingerId = null;
                released = false;
            }

            // Touches from other fingers are ignored while one is tracked, so the start point and
            // time belong to the first finger.
            if (!fingerId.HasValue)
            {
                fingerId = touch.touch.fingerId;
                startPosition = touch.worldPosition;
                startTouchTime = Time.time;
            }
        }

        private void HandleOnRelease(DPRaycastHit touch)
        {
            if (fingerId.HasValue && fingerId.Value == touch.touch.fingerId)
            {
                if (IsTap(touch.worldPosition))
                {
                    SendTapEvent();
                }

                fingerId = null;
            }
        }

        private void HandleOnTouchUp(DPTouch touch)
        {
            if (fingerId.HasValue && fingerId.Value == touch.fingerId)
            {
                released = true;
            }
        }

        private bool IsTap(Vector2 releasePosition)
        {
            // Compares squared lengths to avoid a square root: with the default 0.3, a release
            // 0.25 units away gives 0.0625 < 0.09 and passes; the press must also last under
            // checkTapTime seconds.
            return (releasePosition - startPosition).sqrMagnitude < checkTapDistance * checkTapDistance && Time.time - startTouchTime < checkTapTime;
        }

        private void SendTapEvent()
        {
            if(OnTap != null)
            {
                // Runs before HandleOnRelease clears fingerId, so Value is the releasing finger.
                OnTap(new TapInfo(fingerId.Value));
            }
        }
    }
}
