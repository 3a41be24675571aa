using UnityEngine;

// In the global namespace: the Town code that keeps drag planes (LocalSceneManager,
// MallPlayGroundJigsawItem, PetsResortFish) names DPPlane without importing ZenvoRix.
/// <summary>
/// A rectangle of <see cref="width"/> by <see cref="height"/> in the local XY plane of its
/// transform, centred on the transform's position. Dragged objects move on it and stay
/// inside it.
/// </summary>
public class DPPlane : MonoBehaviour
{
    /// <summary>
    /// Size of the rectangle along the local X axis, in local units.
    /// </summary>
    public float width = 10.0f;

    /// <summary>
    /// Size of the rectangle along the local Y axis, in local units.
    /// </summary>
    public float height = 10.0f;

    /// <summary>
    /// The infinite plane the rectangle lies in.
    /// </summary>
    public Plane GetPlane()
    {
        return new Plane(transform.forward, transform.position);
    }

    /// <summary>
    /// Where a ray meets the plane of the rectangle (inside the rectangle or not); false when
    /// the ray runs parallel to it or points away.
    /// </summary>
    public bool Raycast(Ray ray, out Vector3 point)
    {
        float enter;
        if (GetPlane().Raycast(ray, out enter))
        {
            point = ray.GetPoint(enter);
            return true;
        }
        point = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Moves the point, along the plane, to the nearest point inside the rectangle; its
    /// distance from the plane is kept.
    /// </summary>
    public Vector3 ClampPoint(Vector3 worldPoint)
    {
        Vector3 local = transform.InverseTransformPoint(worldPoint);
        local.x = Mathf.Clamp(local.x, -width * 0.5f, width * 0.5f);
        local.y = Mathf.Clamp(local.y, -height * 0.5f, height * 0.5f);
        return transform.TransformPoint(local);
    }
}
