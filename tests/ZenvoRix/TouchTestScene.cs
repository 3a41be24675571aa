// Tests: a small touch scene for the ZenvoRix input tests (a main camera and helpers to touch world points).
using System.Reflection;
using UnityEngine;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// Builds the camera the touch tests look through and turns world points into screen points.
    /// </summary>
    public static class TouchTestScene
    {
        /// <summary>
        /// Empties the world and forgets the input object of the emptied world, which the engine
        /// never destroys in a game (it is kept across scene loads).
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
            typeof(DPInput).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            typeof(DPInput).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// An orthographic main camera at (0, 0, -10) looking along +z, 10 units high.
        /// </summary>
        public static Camera MakeCamera()
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0f, 0f, -10f);
            Camera cam = go.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 5f;
            return cam;
        }

        public static Vector2 ScreenPoint(Camera cam, float x, float y)
        {
            Vector3 p = cam.WorldToScreenPoint(new Vector3(x, y, 0f));
            return new Vector2(p.x, p.y);
        }
    }
}
