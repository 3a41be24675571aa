/*
 * Drives an analog clock face. Initialize sets the hands from the device clock, optionally shifted
 * to a fixed UTC offset, and subscribes to touches. A touch starts a spin that sweeps the minute
 * hand forward to twelve and the hour hand one hour on, with a sound. While the finger stays down,
 * each finished spin starts another. On release the sound stops after the current spin. isMoving
 * blocks overlapping spins, and isTouching tracks the touch-up subscription.
 */
using System;
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class TownClock : MonoBehaviour, IInitializeable
    {
        #region Serialize Fields
        [SerializeField]
        bool autoSetup;

        [SerializeField]
        protected Transform hourHand;

        [SerializeField]
        protected Transform minuteHand;

        [SerializeField]
        private DPRaycastReceiver touchReceiver;

        [SerializeField]
        private bool useTimeZoneOffset;

        [SerializeField]
        private int timeZoneOffset;
        #endregion

        #region Private Fields
        private bool initialized = false;
        private bool isMoving = false;
        private bool isTouching = false;
        private int soundID;

        private Tweener minuteTween;
        private Tweener hourTween;

        #endregion

        #region Unity Callbacks
        void Start()
        {
            if (autoSetup)
            {
                Initialize();
            }
        }

        void OnDestroy()
        {
            if(minuteTween != null)
            {
                minuteTween.Kill();
            }
            if (hourTween != null)
            {
                hourTween.Kill();
            }

            if (isTouching)
            {
                // The touch-up handler is only registered while a touch is held, so it is removed
                // only in that case.
                DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
            }
        }
        #endregion

        #region Public Methods
        public virtual void Initialize()
        {
            if (initialized)
            {
                // Repeated calls, such as autoSetup plus an explicit call, do not subscribe twice.
                return;
            }
            int current_hour = DateTime.Now.Hour;
            int current_min = DateTime.Now.Minute;
            if (useTimeZoneOffset)
            {
                TimeZone zone = TimeZone.CurrentTimeZone;
                int current_offset = zone.GetUtcOffset(DateTime.Now).Hours;
                // Converts local hours to the configured zone: at 10:00 local time with UTC+8 and
                // timeZoneOffset 0, the hour becomes 2.
                current_hour = current_hour - current_offset + timeZoneOffset;
            }
            // Hands turn by negative z, which is clockwise when seen from the front; hour 15 gives
            // 3 and an angle of 360 - 90 = 270.
            hourHand.localRotation = Quaternion.Euler(new Vector3(0, 0, 360 - 360 * (current_hour % 12) / 12));
            // Integer arithmetic: minute 30 gives 180, and minute 0 gives 360, the same as 0.
            minuteHand.localRotation = Quaternion.Euler(new Vector3(0, 0, 360 - 360 * current_min / 60));
            if (touchReceiver != null)
            {
                touchReceiver.OnTouch += HandleOnTouch;
            }
            initialized = true;
        }

        void HandleOnTouch (DPRaycastHit touch)
        {
            // A tap during a spin is ignored, so the sound and touch-up subscription are not
            // started twice.
            if (isMoving)
            {
                return;
            }
            isTouching = true;
            soundID = LocalSceneManager.Instance.SoundPlayer.Play("Clock", this.transform);
            MoveArrow();
            // Subscribed after the spin starts; HandleOnTouchUp removes itself, so each touch adds
            // one subscription.
            DPInput.Instance.OnTouchUp += HandleOnTouchUp;
        }

        void HandleOnTouchUp (DPTouch touch)
        {
            DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
            isTouching = false;
        }

        private const float AUTO_MOVE_DURATION = 1.5f;
        public void MoveArrow()
        {
            if (isMoving)
                return;
            isMoving = true;
            // Distance left to twelve o'clock; a hand already at 0 gets a full 360-degree turn
            // instead of none.
            float rotateAngle =( minuteHand.localRotation.eulerAngles.z == 0 ? 360 : minuteHand.localRotation.eulerAngles.z);
            // The duration scales with the angle: 180 degrees takes 0.75 s, and a full turn takes
            // 1.5 s.
            float duration = AUTO_MOVE_DURATION * rotateAngle / 360f;
            minuteTween = minuteHand.DOLocalRotate(new Vector3(0, 0,
                                                      minuteHand.localRotation.eulerAngles.z - rotateAngle), 
                                                  duration, RotateMode.FastBeyond360).SetEase(Ease.Linear);

            // The hour hand moves one twelfth of the dial (30 degrees) in the same time, and its
            // completion ends the spin.
            hourTween = hourHand.DOLocalRotate(new Vector3(0, 0,
                                              hourHand.localRotation.eulerAngles.z - 30), 
                                          duration).SetEase(Ease.Linear).
                                        OnComplete(OnMoveArrowFinish);
        }

        void OnMoveArrowFinish()
        {
            // Snapping the minute hand to exactly 0 makes the next spin a full turn lasting the
            // whole AUTO_MOVE_DURATION.
            minuteHand.localRotation = Quaternion.Euler(Vector3.zero);
            isMoving = false;
            // Holding the finger down chains spins one hour at a time; after release, the looping
            // clock sound is stopped.
            if (isTouching)
            {
                MoveArrow();
            }
            else
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
            }
        }
        #endregion
    }
}
