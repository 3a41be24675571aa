/*
 * Attach area that clamps the final item position into a separate redirectArea collider, and can
 * be set to refuse wrapped items both for dropping and for hover feedback.
 */
using UnityEngine;
namespace DRATEREX.Town.Core
{
    public class ActionAreaAttachRedirect : ActionAreaAttach
	{
        [SerializeField]
        private Collider2D redirectArea;
        [SerializeField]
        private bool allowWrappedItem = true;

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus)
        {
            return CheckWrappedItem(item) && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        public override bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return CheckWrappedItem(item) && base.CanItemTriggerHooverArea(item);
        }

        private bool CheckWrappedItem(ItemDraggable item)
        {
            // Wrapped items pass only when allowWrappedItem is set; unwrapped items always pass
            // this check.
            return allowWrappedItem || !item.IsWrapped();
        }

        protected override Vector2 GetItemTargetPosition(Vector2 itemPosition, Vector2? desiredPosition)
        {
            var targetPos = base.GetItemTargetPosition(itemPosition, desiredPosition);
            // The base target is computed first, then clamped so the item ends inside redirectArea
            // rather than this area.
            targetPos = GetClampPositionInArea(redirectArea, targetPos);
            return targetPos;
        }
    }
}
