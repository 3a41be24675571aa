// Stand-in for the Unity engine: GL and Gizmos. Nothing is drawn; the calls are accepted.
namespace UnityEngine
{
    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
        }
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
