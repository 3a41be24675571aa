// Stand-in for the Unity engine: the UI hit test behind EventSystem and GraphicRaycaster.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Finds the raycast-target Graphics whose rectangles hold a screen point, under screen-space root
    /// Canvases that carry an enabled GraphicRaycaster, topmost first (higher canvas sorting order first,
    /// then later in the hierarchy first). World-space canvases are not hit.
    /// </summary>
    internal static class UIRaycast
    {
        internal static List<RaycastResult> All(Vector2 screenPosition)
        {
            List<KeyValuePair<long, RaycastResult>> hits = new List<KeyValuePair<long, RaycastResult>>();
            IEnumerable<Canvas> roots = Object.FindObjectsOfType<Canvas>().Where(c => c.isActiveAndEnabled && c.isRootCanvas && c.renderMode != RenderMode.WorldSpace);
            foreach (Canvas root in roots)
            {
                RectTransform rootRect = root.transform as RectTransform;
                if (rootRect == null) continue;
                float scale = root.scaleFactor <= 0f ? 1f : root.scaleFactor;
                // The point is mapped as for an overlay canvas, from the screen centre and the
                // scale factor, while Unity maps a Screen Space - Camera canvas through its
                // camera.
                Vector2 local = new Vector2((screenPosition.x - Screen.width * 0.5f) / scale, (screenPosition.y - Screen.height * 0.5f) / scale);
                local += rootRect.rect.center;
                int order = 0;
                List<Graphic> graphics = new List<Graphic>();
                Collect(root.transform, graphics);
                foreach (Graphic g in graphics)
                {
                    order++;
                    // Unity's raycast also asks each ICanvasRaycastFilter up the hierarchy, such
                    // as masks and an Image's alpha threshold; this stub tests only the rectangle
                    // and canvas groups.
                    if (!Hittable(g)) continue;
                    if (!Contains(rootRect, g.rectTransform, local)) continue;
                    Canvas own = g.canvas;
                    int sorting = own != null && own.overrideSorting ? own.sortingOrder : root.sortingOrder;
                    long key = (long)sorting * 1000000L + order;
                    hits.Add(new KeyValuePair<long, RaycastResult>(key, new RaycastResult
                    {
                        gameObject = g.gameObject,
                        depth = order,
                        sortingOrder = sorting,
                        screenPosition = screenPosition,
                        worldPosition = g.transform.position
                    }));
                }
            }
            return hits.OrderByDescending(h => h.Key).Select(h => h.Value).ToList();
        }

        private static void Collect(Transform t, List<Graphic> result)
        {
            if (!t.gameObject.activeInHierarchy) return;
            result.AddRange(t.GetComponents<Graphic>());
            foreach (Transform child in t.children.ToArray()) Collect(child, result);
        }

        private static bool Hittable(Graphic g)
        {
            if (g == null || !g.raycastTarget || !g.isActiveAndEnabled || g.rectTransform == null) return false;
            bool raycaster = false;
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled) continue;
                    if (!group.blocksRaycasts) return false;
                    if (group.ignoreParentGroups) goto groupsDone;
                }
            }
        groupsDone:
            for (Transform t = g.transform; t != null && !raycaster; t = t.parent)
            {
                foreach (GraphicRaycaster r in t.GetComponents<GraphicRaycaster>())
                {
                    if (r.enabled) raycaster = true;
                }
            }
            return raycaster;
        }

        private static bool Contains(RectTransform root, RectTransform rt, Vector2 point)
        {
            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            Vector2[] q = new Vector2[4];
            for (int i = 0; i < 4; i++)
            {
                Vector3 c = root.InverseTransformPoint(corners[i]);
                q[i] = new Vector2(c.x, c.y);
            }
            float sign = 0f;
            for (int i = 0; i < 4; i++)
            {
                Vector2 a = q[i];
                Vector2 b = q[(i + 1) % 4];
                float cross = (b.x - a.x) * (point.y - a.y) - (b.y - a.y) * (point.x - a.x);
                if (cross == 0f) continue;
                if (sign == 0f) sign = Mathf.Sign(cross);
                else if (Mathf.Sign(cross) != sign) return false;
            }
            return sign != 0f;
        }
    }
}
