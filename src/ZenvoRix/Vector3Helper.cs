using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Small vector helpers used by the gestures.
    /// </summary>
    public static class Vector3Helper
    {
        /// <summary>
        /// Signed angle in degrees from <paramref name="from"/> to <paramref name="to"/>, both
        /// projected onto the plane with the given normal. Positive when the turn is clockwise
        /// seen from the side the normal points to. A zero (or, once projected, zero) vector
        /// gives 0.
        /// </summary>
        public static float GetAngleInPlane(Vector3 from, Vector3 to, Vector3 planeNormal)
        {
            Vector3 normal = planeNormal.normalized;
            Vector3 fromInPlane = Vector3.ProjectOnPlane(from, normal);
            Vector3 toInPlane = Vector3.ProjectOnPlane(to, normal);
            if (fromInPlane.sqrMagnitude < 1e-10f || toInPlane.sqrMagnitude < 1e-10f)
            {
                return 0.0f;
            }

            float angle = Vector3.Angle(fromInPlane, toInPlane);
            // The cross product points along the normal for one turning sense and against it for
            // the other.
            float side = Vector3.Dot(Vector3.Cross(fromInPlane, toInPlane), normal);
            return side < 0.0f ? -angle : angle;
        }
    }
}
