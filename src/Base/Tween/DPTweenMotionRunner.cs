/*
 * Keeps a queue of motion records for each object and plays them one at a time from Update.
 * Enqueue starts a motion at once only when none is running. StartNextMotion dequeues the next
 * record and takes a snapshot of its start value. Update advances the elapsed time, and Apply
 * eases each axis from that snapshot and writes the result. ReadCurrent and Write must pick the
 * same property for a motion. Stopping only clears the running flag, so the object stays where the
 * last frame left it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Base.Tween
{
    /// <summary>
    /// Runs the DPTweenTransform motions of one object, one after another, on unscaled time so
    /// UI motions also run while the game is paused. Added to the object on its first motion.
    /// </summary>
    public class DPTweenMotionRunner : MonoBehaviour
    {
        #region Members

        private readonly Queue<DPTweenMotionParams> waitingMotions = new Queue<DPTweenMotionParams>();

        /// <summary>
        /// When false, Update does nothing and currentMotion is stale.
        /// </summary>
        private bool hasCurrentMotion;
        private DPTweenMotionParams currentMotion;
        private float elapsed;
        /// <summary>
        /// Read when the motion starts, not when it is queued, so a queued motion begins where the
        /// previous one left the object.
        /// </summary>
        private Vector3 startVector;

        #endregion

        #region Public Methods

        public static DPTweenMotionRunner Get(Transform target)
        {
            // Reuses a runner already on the object, so every motion given to one object shares
            // one queue.
            var runner = Find(target);
            if (runner == null)
            {
                runner = target.gameObject.AddComponent<DPTweenMotionRunner>();
            }
            return runner;
        }

        public static DPTweenMotionRunner Find(Transform target)
        {
            return target == null ? null : target.GetComponent<DPTweenMotionRunner>();
        }

        public void Enqueue(DPTweenMotionParams motion)
        {
            waitingMotions.Enqueue(motion);
            // While a motion runs, the new one only waits until that motion finishes or is
            // stopped.
            if (!hasCurrentMotion)
            {
                StartNextMotion();
            }
        }

        public void StopCurrent()
        {
            // Clearing the flag first lets StartNextMotion pass its guard. The object keeps its
            // current value instead of jumping to the target, and no callback runs.
            hasCurrentMotion = false;
            StartNextMotion();
        }

        public void StopAll()
        {
            waitingMotions.Clear();
            hasCurrentMotion = false;
        }

        #endregion

        #region Unity Callbacks

        private void Update()
        {
            if (!hasCurrentMotion)
            {
                return;
            }

            elapsed += Time.unscaledDeltaTime;
            // On the last frame the ease is evaluated at exactly duration, so a long frame cannot
            // push it past its end. A zero duration finishes on the first frame.
            var finished = elapsed >= currentMotion.duration;
            Apply(finished ? currentMotion.duration : elapsed);

            if (finished)
            {
                // Read before StartNextMotion overwrites currentMotion. The callback therefore
                // runs after the next queued motion has started, so a motion it enqueues waits
                // behind that one.
                var onMotionFinished = currentMotion.onMotionFinished;
                hasCurrentMotion = false;
                StartNextMotion();
                if (onMotionFinished != null)
                {
                    onMotionFinished();
                }
            }
        }

        #endregion

        #region Private Methods

        private void StartNextMotion()
        {
            if (hasCurrentMotion || waitingMotions.Count == 0)
            {
                return;
            }

            currentMotion = waitingMotions.Dequeue();
            hasCurrentMotion = true;
            elapsed = 0f;
            startVector = ReadCurrent(currentMotion);
        }

        private Vector3 ReadCurrent(DPTweenMotionParams motion)
        {
            // Null for a plain Transform, which then uses localPosition even for RECT motions.
            var rectTransform = transform as RectTransform;
            switch (motion.motionType)
            {
                case DPTweenMotionType.MOVE:
                case DPTweenMotionType.SHAKE:
                    if (motion.motionSpace == DPTweenMotionSpace.GLOBAL)
                    {
                        return transform.position;
                    }
                    if (motion.transformType == DPTweenMotionTransformType.RECT && rectTransform != null)
                    {
                        return rectTransform.anchoredPosition3D;
                    }
                    return transform.localPosition;
                case DPTweenMotionType.SCALE:
                    return transform.localScale;
                case DPTweenMotionType.ROTATE:
                    return transform.localEulerAngles;
                default:
                    return Vector3.zero;
            }
        }

        private void Write(DPTweenMotionParams motion, Vector3 value)
        {
            var rectTransform = transform as RectTransform;
            switch (motion.motionType)
            {
                case DPTweenMotionType.MOVE:
                case DPTweenMotionType.SHAKE:
                    if (motion.motionSpace == DPTweenMotionSpace.GLOBAL)
                    {
                        transform.position = value;
                    }
                    else if (motion.transformType == DPTweenMotionTransformType.RECT && rectTransform != null)
                    {
                        rectTransform.anchoredPosition3D = value;
                    }
                    else
                    {
                        transform.localPosition = value;
                    }
                    break;
                case DPTweenMotionType.SCALE:
                    transform.localScale = value;
                    break;
                case DPTweenMotionType.ROTATE:
                    transform.localEulerAngles = value;
                    break;
            }
        }

        private void Apply(float time)
        {
            var motion = currentMotion;
            var target = motion.targetVector;
            // Rect motions are given in two dimensions; their z stays where it was.
            if (motion.transformType == DPTweenMotionTransformType.RECT && motion.motionType != DPTweenMotionType.ROTATE)
            {
                target.z = startVector.z;
            }

            if (motion.motionType == DPTweenMotionType.SHAKE)
            {
                // fade falls from 1 to 0 along the ease. With a linear ease, duration 2 and time
                // 0.5 it is 1 − 0.25 = 0.75, so the offset is at most 0.75 × magnitude.
                var fade = 1f - DPTweenTransform.Evaluate(motion.easeType, time, 0f, 1f, motion.duration);
                // The sine argument is in radians, giving about 6.4 swings per second of unscaled
                // time whatever the duration.
                var offset = Mathf.Sin(time * 40f) * motion.magnitude * fade;
                var shaken = startVector;
                if (motion.axis == RectTransform.Axis.Horizontal)
                {
                    shaken.x += offset;
                }
                else
                {
                    shaken.y += offset;
                }
                // On the last frame the exact start value is written, so no offset is left.
                Write(motion, time >= motion.duration ? startVector : shaken);
                return;
            }

            // Each axis is eased on its own from the snapshot. With a linear ease, start x 0,
            // target x 10, duration 2 and time 0.5, x = 0 + 10 × 0.5 / 2 = 2.5.
            var value = new Vector3(
                DPTweenTransform.Evaluate(motion.easeType, time, startVector.x, target.x - startVector.x, motion.duration),
                DPTweenTransform.Evaluate(motion.easeType, time, startVector.y, target.y - startVector.y, motion.duration),
                DPTweenTransform.Evaluate(motion.easeType, time, startVector.z, target.z - startVector.z, motion.duration));
            Write(motion, value);
        }

        #endregion
    }
}
