using UnityEngine;

/// <summary>
/// Copies of a vector with one part changed, used throughout the Town for positions and angles.
/// Declared in the global namespace so every area sees it with just UnityEngine imported.
/// </summary>
public static class Vector3Extensions
{
    public static Vector3 CopyChangeX(this Vector3 vector, float x)
    {
        vector.x = x;
        return vector;
    }

    public static Vector3 CopyChangeY(this Vector3 vector, float y)
    {
        vector.y = y;
        return vector;
    }

    public static Vector3 CopyChangeZ(this Vector3 vector, float z)
    {
        vector.z = z;
        return vector;
    }

    /// <summary>
    /// Same direction, with the length kept between min and max. A zero vector stays zero.
    /// </summary>
    public static Vector3 CopyClampMagnitude(this Vector3 vector, float min, float max)
    {
        float magnitude = vector.magnitude;
        if (magnitude <= 0f)
        {
            return vector;
        }
        return vector * (Mathf.Clamp(magnitude, min, max) / magnitude);
    }
}
