// Stand-in for the Unity engine: RectTransform, the Transform of UI objects, with anchors, pivot and size.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A Transform with a rectangle: anchors in the parent's rectangle, a pivot and a size. The Transform's
    /// local position stays the source of truth; anchoredPosition is read from it against the anchors.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        /// <summary>
        /// Unity exposes this as a settable pivot property; here only FitRootCanvas changes it, and
        /// it always resets it to the centre.
        /// </summary>
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { Vector2 p = anchoredPosition; m_AnchorMin = value; anchoredPosition = p; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { Vector2 p = anchoredPosition; m_AnchorMax = value; anchoredPosition = p; }
        }

        public Vector2 sizeDelta
        {
            get { FitRootCanvas(); return m_SizeDelta; }
            set { m_SizeDelta = value; hasChanged = true; }
        }

        /// <summary>The pivot's position relative to the anchors' reference point.</summary>
        public Vector2 anchoredPosition
        {
            get
            {
                FitRootCanvas();
                Vector3 lp = localPosition;
                return new Vector2(lp.x, lp.y) - AnchorReference();
            }
            set
            {
                Vector2 r = AnchorReference() + value;
                localPosition = new Vector3(r.x, r.y, localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get { Vector2 p = anchoredPosition; return new Vector3(p.x, p.y, localPosition.z); }
            set { anchoredPosition = new Vector2(value.x, value.y); Vector3 lp = localPosition; localPosition = new Vector3(lp.x, lp.y, value.z); }
        }

        /// <summary>The rectangle in local space, around the pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>The lower left corner relative to the lower left anchor.</summary>
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        /// <summary>The upper right corner relative to the upper right anchor.</summary>
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        /// <summary>The four corners in world space: bottom left, top left, top right, bottom right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            // Throws in this stub, whereas Unity logs this message as an error and returns without
            // filling the array.
            if (fourCornersArray == null || fourCornersArray.Length < 4) throw new ArgumentException("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        private Vector2 Size()
        {
            Vector2 parentSize = ParentSize();
            Vector2 sd = sizeDelta;
            return new Vector2(parentSize.x * (m_AnchorMax.x - m_AnchorMin.x) + sd.x, parentSize.y * (m_AnchorMax.y - m_AnchorMin.y) + sd.y);
        }

        private Vector2 ParentSize()
        {
            RectTransform p = parent as RectTransform;
            return p == null ? Vector2.zero : p.rect.size;
        }

        private Vector2 AnchorReference()
        {
            RectTransform p = parent as RectTransform;
            if (p == null) return Vector2.zero;
            Rect pr = p.rect;
            Vector2 anchor = new Vector2(
                m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x,
                m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y);
            return new Vector2(pr.xMin + pr.width * anchor.x, pr.yMin + pr.height * anchor.y);
        }

        /// <summary>
        /// Makes the GameObject's transform a RectTransform, as the engine does when a UI component is added:
        /// local position, rotation, scale, parent and children carry over.
        /// </summary>
        internal static RectTransform Promote(GameObject go)
        {
            RectTransform existing = go.transform as RectTransform;
            if (existing != null) return existing;
            Transform old = go.transform;
            RectTransform rt = (RectTransform)Engine.CreateInstance(typeof(RectTransform));
            rt.AttachTo(go);
            int index = go.components.IndexOf(old);
            go.components.Insert(index < 0 ? 0 : index, rt);
            go.components.Remove(old);
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                int i = old.parentTransform.children.IndexOf(old);
                old.parentTransform.children[i] = rt;
            }
            foreach (Transform child in old.children)
            {
                child.parentTransform = rt;
                rt.children.Add(child);
            }
            old.children.Clear();
            old.parentTransform = null;
            old.destroyed = true;
            go.ReplaceTransform(rt);
            return rt;
        }

        internal static bool IsWanted(Type componentType)
        {
            if (typeof(RectTransform).IsAssignableFrom(componentType)) return true;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 == typeof(RectTransform) || req.m_Type1 == typeof(RectTransform) || req.m_Type2 == typeof(RectTransform)) return true;
            }
            return false;
        }

        /// <summary>A root canvas in screen space covers the screen, as the engine lays it out.</summary>
        private void FitRootCanvas()
        {
            // Runs on every read of sizeDelta or anchoredPosition and overwrites the stored size,
            // anchors and pivot. For ScreenSpaceCamera the position and scale are left unchanged
            // here, whereas Unity places a camera-space canvas at the camera's plane distance.
            if (parent != null || gameObject == null) return;
            Canvas canvas = gameObject.GetComponent<Canvas>();
            if (canvas == null || canvas.renderMode == RenderMode.WorldSpace) return;
            float scale = canvas.scaleFactor <= 0f ? 1f : canvas.scaleFactor;
            m_SizeDelta = new Vector2(Screen.width / scale, Screen.height / scale);
            m_AnchorMin = Vector2.zero;
            m_AnchorMax = Vector2.zero;
            m_Pivot = new Vector2(0.5f, 0.5f);
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                Vector3 centre = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
                if (localPosition != centre) localPosition = centre;
                if (localScale != new Vector3(scale, scale, scale)) localScale = new Vector3(scale, scale, scale);
            }
        }
    }
}
