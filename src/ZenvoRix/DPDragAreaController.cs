using System;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Picks the <see cref="DPPlane"/> a dragged object moves on: the first drag area under the
    /// finger, or else the <see cref="fallbackPlane"/>. With neither, the drag is free.
    /// </summary>
    [Serializable]
    public class DPDragAreaController
    {
        /// <summary>
        /// Areas tried first, in order.
        /// </summary>
        public DPPlane[] dragAreas = new DPPlane[0];

        /// <summary>
        /// The plane used when the finger is over none of the drag areas.
        /// </summary>
        public DPPlane fallbackPlane;

        /// <summary>
        /// The plane for a point under the finger, or null when there is none.
        /// </summary>
        public DPPlane GetPlane(Vector3 worldPoint)
        {
            if (dragAreas != null)
            {
                foreach (DPPlane area in dragAreas)
                {
                    if (area != null && area.isActiveAndEnabled && area.Contains(worldPoint)) return area;
                }
            }
            return fallbackPlane;
        }
    }
}
