/*
 * Never keeps an item. Any item that triggers this area is sent to a point derived from
 * redirectPoint and attached wherever it lands, and the trigger always reports success.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ActionAreaRedirect : ActionArea
    {
        private enum Mode{ ToPoint, ChangeX, ChangeY}

        [SerializeField]
        private Transform redirectPoint;
        [SerializeField]
        private Mode mode;

        public override bool TriggerAction(ItemDraggable item, bool useTween, Vector2? desiredPosition)
        {
            item.TryToAttach(null, GetRederectPosition(item.transform.position), true);
            return true;
        }

        /// <summary>
        /// ToPoint uses redirectPoint as it is. ChangeX keeps the item's y and takes the rest from
        /// the point, and ChangeY does the reverse. Example: an item at (2, 7) with the point at
        /// (10, 0) and ChangeX gives (10, 7).
        /// </summary>
        private Vector3 GetRederectPosition(Vector3 currentPosition)
        {
            Vector3 targetPosition = redirectPoint.position;

            if(mode == Mode.ChangeX)
            {
                targetPosition.y = currentPosition.y;
            }
            else if(mode == Mode.ChangeY)
            {
                targetPosition.x = currentPosition.x;
            }
            
            return targetPosition;
        }
    }
}
