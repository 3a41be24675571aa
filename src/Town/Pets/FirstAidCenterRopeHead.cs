using UnityEngine;
using System.Collections.Generic;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// First aid center rope head. It will control the behaviour of head when dragging the head.
    /// </summary>
    public class FirstAidCenterRopeHead : MonoBehaviour, IInitializeable
    {
        /// <summary>
        /// The root of the rope.
        /// </summary>
        [SerializeField]
        protected Transform root;

        /// <summary>
        /// The top limit point. The head can't reach above this point.
        /// </summary>
        [SerializeField]
        protected Transform topLimitPoint;

        /// <summary>
        /// The check points. When drag head, it will check the distance with this points. If the closed distance less than 0.5f, the distance between two points can't reach 0.5f either
        /// </summary>
        [SerializeField]
        protected List<Transform> checkPoints;

        /// <summary>
        /// The max distance the head can away from root.
        /// </summary>
        [SerializeField]
        protected float maxDistance;

        /// <summary>
        /// The draggable target. It won't appear on screen, we use it for dragging purpose.
        /// </summary>
        [SerializeField]
        protected FirstAidCenterDraggableTarget draggableTarget;

        /// <summary>
        /// The drag effect.
        /// </summary>
        [SerializeField]
        protected EffectController dragEffect;

        /// <summary>
        /// The current hit.
        /// </summary>
        DPRaycastHit currentHit;

        /// <summary>
        /// -1 means no finger holds the head. Only the finger that touched it can release it.
        /// </summary>
        private int fingerID = -1;

        /// <summary>
        /// The target position.
        /// </summary>
        protected Vector3 targetPosition;

        /// <summary>
        /// Init related funcitons.
        /// </summary>
        public virtual void Initialize()
        {
            // Subscribing only in play mode keeps edit-time initialization from wiring drag
            // events.
            if (Application.isPlaying)
            {
                // Removing the handler first keeps a repeated Initialize from subscribing
                // OnDragging twice.
                this.draggableTarget.OnItemDragging -= this.OnDragging;
                this.draggableTarget.OnItemDragging += this.OnDragging;

                // The head starts still, with its target at its current position, so the first
                // lerp moves nothing.
                this.targetPosition = this.transform.position;
            }
        }

        /// <summary>
        /// The behaviour when touch the rope head.
        /// </summary>
        /// <param name="hit">Hit.</param>
        public virtual void OnTouch(DPRaycastHit hit)
        {
            // A second touch during a drag is ignored, so fingerID and targetPosition stay with
            // the first finger.
            if (this.draggableTarget.IsDragging)
                return;

            this.currentHit = hit;
            this.fingerID = hit.touch.fingerId;
            this.targetPosition = hit.worldPosition;
            // The invisible draggable target jumps under the finger so the drag starts from the
            // touch point, not from the target's old position.
            this.draggableTarget.transform.position = hit.worldPosition;
            // The touch is forwarded to the first raycast receiver so the draggable target starts
            // its own drag. That list must not be empty.
            this.draggableTarget.Drag.Settings.raycastReceivers[0].OnReceiverTouch(hit);
            this.PlayTouchSound();
            this.ToggleDragEffect(true);
        }


        /// <summary>
        /// Plays the touch sound.
        /// </summary>
        protected virtual void PlayTouchSound()
        {
        }

        /// <summary>
        /// The behaviour when dragging the rope head.
        /// </summary>
        /// <param name="targetItem">Target item.</param>
        protected virtual void OnDragging(Transform targetItem)
        {
            // The target is updated before the head moves, so the head always eases toward the
            // latest accepted position.
            this.TryToUpdateTargetPosition(targetItem.position);
            this.UpdateHeadPosition();
        }

        /// <summary>
        /// The behaviour when released the rope head.
        /// </summary>
        /// <param name="touch">Touch.</param>
        public virtual void OnRelease(DPTouch touch)
        {
            // Releases from other fingers are ignored, so a second finger lifting does not end
            // this drag.
            if (touch.fingerId == this.fingerID)
            {
                this.fingerID = -1;
                this.PlayReleaseSound();
                this.ToggleDragEffect(false);

            }
        }


        /// <summary>
        /// Plays the release sound.
        /// </summary>
        protected virtual void PlayReleaseSound()
        {
        }

        /// <summary>
        /// Try to update target position.
        /// </summary>
        /// <param name="_targetPosition">Target position.</param>
        protected virtual void TryToUpdateTargetPosition(Vector3 _targetPosition)
        {
            // When the position is unchanged, every check is skipped and the assignment below
            // changes nothing.
            if (this.targetPosition != _targetPosition)
            {
                // A move is rejected when it is beyond maxDistance from the root in the XY plane,
                // or above the top limit. The head then keeps its last accepted target.
                if (Vector2.Distance(this.root.position, _targetPosition) > this.maxDistance ||
                    _targetPosition.y > this.topLimitPoint.position.y)
                    return;

                // A move is rejected when it comes within 0.5 units of a check point.
                for (int i = 0; i < this.checkPoints.Count - 1; i++)
                {
                    if (Vector2.Distance(this.checkPoints[i].position, _targetPosition) <= 0.5f)
                    {
                        return;
                    }
                }

                // A move is rejected when the step from the old target to the new one crosses a
                // segment between two neighbouring check points. This keeps the head from jumping
                // through the rope line.
                for (int i = 0; i < this.checkPoints.Count - 1; i++)
                {
                    if (IsIntersecting(this.targetPosition, _targetPosition, this.checkPoints[i].position, this.checkPoints[i + 1].position))
                    {
                        return;
                    }
                }
            }

            this.targetPosition = _targetPosition;
        }

        /// <summary>
        /// Updates the head position.
        /// </summary>
        private void UpdateHeadPosition()
        {
            // Each call covers 20% of the remaining gap. For example, at a distance of 10 the head
            // moves 2, then 1.6, so it eases in and never lands exactly.
            this.transform.position = Vector3.Lerp(this.transform.position, this.targetPosition, 0.2f);
        }

        /// <summary>
        /// Check whether two line is intersecting.
        /// </summary>
        /// <returns><c>true</c>, if intersecting was ised, <c>false</c> otherwise.</returns>
        /// <param name="l1_start">L1 start.</param>
        /// <param name="l1_end">L1 end.</param>
        /// <param name="l2_start">L2 start.</param>
        /// <param name="l2_end">L2 end.</param>
        private bool IsIntersecting(Vector2 l1_start, Vector2 l1_end, Vector2 l2_start, Vector2 l2_end)
        {
            // Both lines are written as a*x + b*y = c, using unit normals, and solved with
            // Cramer's rule.
            bool result = false;

            Vector2 l1 = (l1_end - l1_start).normalized;
            Vector2 l2 = (l2_end - l2_start).normalized;

            Vector2 normal_l1 = new Vector2(-l1.y, l1.x);
            Vector2 normal_l2 = new Vector2(-l2.y, l2.x);

            float a1 = normal_l1.x;
            float b1 = normal_l1.y;
            float a2 = normal_l2.x;
            float b2 = normal_l2.y;

            float c1 = a1 * l1_start.x + b1 * l1_start.y;
            float c2 = a2 * l2_start.x + b2 * l2_start.y;

            // Parallel lines have a zero determinant, so they return false before the division.
            if (IsParallel(normal_l1, normal_l2))
                return result;

            if (IsOrthogonal(l1_start - l2_start, normal_l1))
                return result;

            // The shared denominator is the determinant a1*b2 - b1*a2.
            float x = (b2 * c1 - b1 * c2) / (a1 * b2 - b1 * a2);
            float y = (-a2 * c1 + a1 * c2) / (a1 * b2 - b1 * a2);

            Vector2 intersectPoint = new Vector2(x, y);

            // The crossing point must lie on both finite segments, not only on the infinite lines.
            if (IsBetween(l1_start, l1_end, intersectPoint) && IsBetween(l2_start, l2_end, intersectPoint))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Check whether two vector are parallel.
        /// </summary>
        /// <returns><c>true</c>, if parallel was ised, <c>false</c> otherwise.</returns>
        /// <param name="v1">First vector.</param>
        /// <param name="v2">Second vector.</param>
        private bool IsParallel(Vector2 v1, Vector2 v2)
        {
            // This is an exact angle comparison, so nearly parallel lines still go on to the
            // division.
            if (Vector2.Angle(v1, v2) == 0 || Vector2.Angle(v1, v2) == 180)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check whether two vector are orthogonal.
        /// </summary>
        /// <returns><c>true</c>, if orthogonal was ised, <c>false</c> otherwise.</returns>
        /// <param name="v1">First vector.</param>
        /// <param name="v2">Second vector.</param>
        private bool IsOrthogonal(Vector2 v1, Vector2 v2)
        {
            // This treats a dot product below 1e-6 as zero, to allow for float error.
            return Mathf.Abs(Vector2.Dot(v1, v2)) < 0.000001f;
        }

        /// <summary>
        /// Determines whether c between a and b.
        /// </summary>
        /// <returns><c>true</c>, if between was ised, <c>false</c> otherwise.</returns>
        /// <param name="a">Segment start.</param>
        /// <param name="b">Segment end.</param>
        /// <param name="c">C.</param>
        private bool IsBetween(Vector2 a, Vector2 b, Vector2 c)
        {
            bool result = false;

            Vector2 ba = b - a;
            Vector2 ca = c - a;

            // A positive dot product means c lies on the same side of a as b. The length check
            // below then keeps c no further than b. A point equal to a returns false.
            if (Vector2.Dot(ba, ca) > 0.0f)
            {
                if (ba.sqrMagnitude >= ca.sqrMagnitude)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Toggles the drag effect.
        /// </summary>
        /// <param name="isEnable">If set to <c>true</c> is enable.</param>
        protected virtual void ToggleDragEffect(bool isEnable)
        {
        }
    }
}
