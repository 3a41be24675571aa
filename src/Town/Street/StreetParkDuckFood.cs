/*
 * A static draggable that snaps to TargetRotation when a drag starts and back to OriginalRotation
 * when it ends, with no tween.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetParkDuckFood : ItemDraggableStatic
    {
        public Vector3 OriginalRotation;
        public Vector3 TargetRotation;
        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            // Both rotations are local Euler angles set on the public fields.
            this.transform.localEulerAngles = TargetRotation;
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            this.transform.localEulerAngles = OriginalRotation;
        }
    }
}
