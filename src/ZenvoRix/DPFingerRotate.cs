/*
 * Recognizes a one-finger circular drag and reports it through three events. TouchDown claims the
 * first touch while the gesture is Ready. Each Touching call measures the signed turn between the
 * previous and the newest movement step and adds it to a running total. The gesture moves to Began
 * once the distance, angle and speed thresholds are all exceeded. While recognized, every move
 * refreshes one shared result object, and TouchUp fires the end event before moving the gesture to
 * FailedOrEnded. Reset clears the tracked touch and the angle totals for the next attempt.
 */
using System;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Raise event when the user perform a rotation by moving one finger in a circle.
    /// </summary>
    public class DPFingerRotate : DPGesture
    {
        /// <summary>
        /// All three events receive the same fingerRotateResult instance, so a handler that keeps
        /// it will see later values overwrite it.
        /// </summary>
        public event Action<DPFingerRotateResult> OnRotateStart;
        public event Action<DPFingerRotateResult> OnRotate;
        public event Action<DPFingerRotateResult> OnRotateEnd;

        /// <summary>
        /// Start thresholds: distance in centimetres from where the touch started, absolute
        /// accumulated angle, and accumulated angle per second of elapsed time. Each one must be
        /// strictly exceeded.
        /// </summary>
        private readonly float minDistance;
        private readonly float minAngle;
        private readonly float minVelocity;
        /// <summary>
        /// When set, turns in the other direction add zero to the total instead of being
        /// subtracted.
        /// </summary>
        private readonly RotateDirection? allowedDirection;

        /// <summary>
        /// The two most recent sampled positions. The turn is measured between the step from
        /// lastPosition to currentPosition and the step from currentPosition to the new position.
        /// </summary>
        private Vector2 lastPosition;
        private Vector2 currentPosition;
        /// <summary>
        /// Set when the touch goes down and set again when the gesture begins, so the reported
        /// velocity divides the whole accumulated angle by the time since recognition.
        /// </summary>
        private float startTime;
        private float accumulatedAngle;
        private float deltaAngle;
        private DPFingerRotateResult fingerRotateResult = new DPFingerRotateResult();

        public DPFingerRotate(
            float minimumFingerDistance = 1.0f,
            float minAngleToStart = 0.0f,
            float minVelocityToStart = 0.0f,
            RotateDirection? allowedRotateDirection = null)
        {
            minDistance = minimumFingerDistance;
            minAngle = minAngleToStart;
            minVelocity = minVelocityToStart;
            allowedDirection = allowedRotateDirection;
        }

        protected internal override void TouchDown(DPTouch touch)
        {
            // Only one finger is tracked; further touches are ignored until the gesture is reset.
            if (state == DPGestureState.Ready && trackedTouches.Count == 0)
            {
                trackedTouches.Add(touch);
                lastPosition = touch.touchPosition;
                currentPosition = lastPosition;
                startTime = Time.time;
                // With every threshold at zero the gesture begins on contact, without waiting for
                // movement.
                if (minDistance == 0 && minAngle == 0 && minVelocity == 0) SetState(DPGestureState.Began);
            }
        }

        protected internal override void Touching(DPTouch touch)
        {
            if (trackedTouches.Contains(touch))
            {
                // On the first move both stored positions still equal the down position, so the
                // first step vector is zero.
                deltaAngle = GetAngleBetweenVectors(currentPosition - lastPosition, touch.touchPosition - currentPosition);
                if (allowedDirection != null)
                {
                    // Mathf.Clamp with one bound equal to the value itself keeps only one sign.
                    // For Right, -5 becomes 0 and 5 stays 5; for Left, 5 becomes 0 and -5 stays
                    // -5.
                    if (allowedDirection == RotateDirection.Right) deltaAngle = Mathf.Clamp(deltaAngle, 0, deltaAngle);
                    else if (allowedDirection == RotateDirection.Left) deltaAngle = Mathf.Clamp(deltaAngle, deltaAngle, 0);
                }
                accumulatedAngle += deltaAngle;
                // Positions advance every frame so each delta measures the latest step.
                lastPosition = currentPosition;
                currentPosition = touch.touchPosition;
                // The velocity test uses the signed accumulated angle, so a negative total never
                // exceeds a positive minVelocity.
                if (
                     state == DPGestureState.Ready &&
                     DPGestureRecognizer.ScreenPixelsToCM(Vector2.Distance(touch.startPosition, touch.touchPosition)) > minDistance &&
                     Mathf.Abs(accumulatedAngle) > minAngle &&
                     accumulatedAngle / (Time.time - startTime) > minVelocity
                     )
                {
                    startTime = Time.time;
                    SetState(DPGestureState.Began);
                }

                if (state == DPGestureState.Began || state == DPGestureState.RecognizedAndStillRecognizing)
                {
                    // Captured before the state changes, so OnRotateStart fires on the first
                    // recognized move only.
                    bool justStarted = state == DPGestureState.Began;
                    SetState(DPGestureState.RecognizedAndStillRecognizing);
                    fingerRotateResult.deltaAngle = deltaAngle;
                    fingerRotateResult.accumulatedAngle = accumulatedAngle;
                    // A delta of exactly zero reports Left.
                    fingerRotateResult.rotateDirection = deltaAngle > 0 ? RotateDirection.Right : RotateDirection.Left;
                    fingerRotateResult.rotateValocity = accumulatedAngle / (Time.time - startTime);
                    if (justStarted && OnRotateStart != null) OnRotateStart(fingerRotateResult);
                }
            }
        }

        protected internal override void TouchUp(DPTouch touch)
        {
            if (trackedTouches.Contains(touch))
            {
                trackedTouches.Remove(touch);
                // Lifting the tracked finger always ends the gesture, whether or not it was ever
                // recognized; the end event follows only a started rotation.
                if (state == DPGestureState.RecognizedAndStillRecognizing && OnRotateEnd != null) OnRotateEnd(fingerRotateResult);
                SetState(DPGestureState.FailedOrEnded);
            }
        }

        private float GetAngleBetweenVectors(Vector2 lastToCurrent, Vector2 currentToTouch)
        {
            return Vector3Helper.GetAngleInPlane(lastToCurrent, currentToTouch, Vector3.back);
        }

        /// <summary>
        /// Refreshes the shared result from the latest delta and totals the same way the Touching
        /// path does, then raises OnRotate.
        /// </summary>
        protected override void TriggerEvent()
        {
            fingerRotateResult.deltaAngle = deltaAngle;
            fingerRotateResult.accumulatedAngle = accumulatedAngle;
            fingerRotateResult.rotateDirection = deltaAngle > 0 ? RotateDirection.Right : RotateDirection.Left;
            fingerRotateResult.rotateValocity = accumulatedAngle / (Time.time - startTime);

            if (OnRotate != null) OnRotate(fingerRotateResult);
        }

        /// <summary>
        /// Positions and startTime are left as they are; TouchDown sets them again before Touching
        /// can read them.
        /// </summary>
        protected override void Reset()
        {
            base.Reset();
            trackedTouches.Clear();
            accumulatedAngle = 0.0f;
            deltaAngle = 0.0f;
        }
    }
}
