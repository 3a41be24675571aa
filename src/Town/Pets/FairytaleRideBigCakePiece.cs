/*
 * A consumable cake piece that raises a static event on drag start with true and on drag end with
 * false; the event is shared by every piece.
 */
using System;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideBigCakePiece : ItemConsumable
    {
        /// <summary>
        /// This event is separate from the cake's event of the same name and fires regardless of
        /// wrap state.
        /// </summary>
        public static Action<bool> OnDragStateChange;

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            if(OnDragStateChange != null)
            {
                OnDragStateChange(true);
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            if(OnDragStateChange != null)
            {
                OnDragStateChange(false);
            }
        }
    }
}
