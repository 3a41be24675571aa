using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// First aid center shear. It will control the behaviour and the state of the shear.
    /// </summary>
    public class FirstAidCenterShear : ItemDraggable
    {
        /// <summary>
        /// The position and direction of the left side.
        /// </summary>
        [SerializeField]
        private Transform leftSide;


        /// <summary>
        /// The position and direction of the right side.
        /// </summary>
        [SerializeField]
        private Transform rightSide;

        /// <summary>
        /// Handles the on drag start specific actions.
        /// </summary>
        protected override void HandleOnDragStartSpecificActions()
        {
            // The shear adds nothing of its own. Every drag phase runs only the base behaviour.
            base.HandleOnDragStartSpecificActions();
        }

        /// <summary>
        /// Handles the on dragging specific actions.
        /// </summary>
        protected override void HandleOnDraggingSpecificActions()
        {
            base.HandleOnDraggingSpecificActions();
        }

        /// <summary>
        /// Handles the on drag end specific actions.
        /// </summary>
        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
        }
    }
}
