using System;

namespace ZenvoRix
{
    /// <summary>
    /// Holds the <see cref="DPPlane"/> a dragged object moves on. With none, the drag is free.
    /// </summary>
    [Serializable]
    public class DPDragAreaController
    {
        /// <summary>
        /// The plane the dragged object moves on.
        /// </summary>
        public DPPlane fallbackPlane;
    }
}
