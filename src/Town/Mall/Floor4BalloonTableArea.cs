/*
 * Lets only big, unwrapped balloons attach to a table area and slides each attached balloon into
 * place. When a balloon is positioned, it is moved so its hand-side attach point meets the area's
 * attach point, with a small random height change. When an attached balloon gets wrapped, the area
 * lets it go and asks it to attach elsewhere.
 */
namespace DRATEREX.Town.Mall {
    using UnityEngine;
    using DRATEREX.Town.Core;
    using DG.Tweening;

    class Floor4BalloonTableArea : ActionAreaAttach {
        [SerializeField] private Transform attachPoint;
        /// <summary>
        /// Chooses which of the balloon's hand attach points is matched to this area's attach
        /// point.
        /// </summary>
        [SerializeField] private bool isLeft;

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false) {
            MallFloor4BalloonItem balloon = item as MallFloor4BalloonItem;
            // The base check runs first; the balloon cast may be null for other items, and then
            // the item is refused.
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && !item.IsWrapped() && balloon != null && balloon.CurrentBalloonLevel == BalloonLevelEnum.Big;
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable) {
            base.OnItemPositioned(itemDraggable);

            MallFloor4BalloonItem balloon = (itemDraggable as MallFloor4BalloonItem);
            // Assumes the item is a balloon, which CanItemTriggerArea already required before it
            // could be placed here.
            Vector3 currentAttachPoints= balloon.GetAttachPoint(isLeft? AnimalHandSide.Left: AnimalHandSide.Right).attachPoint.position;
            // Offset from the balloon's hand point to the area's point, then shifted vertically by
            // a random amount between -0.5 and 0.1.
            Vector3 interval = attachPoint.position  - currentAttachPoints + Vector3.up*Random.Range(-0.5f,0.1f);
            itemDraggable.transform.DOLocalMove(interval, 0.75f);
        }

        protected override void OnItemWrapped(ItemDraggable item, bool wrapped, bool fromSaveData) {
            base.OnItemWrapped(item, wrapped, fromSaveData);
            if (wrapped) {
                // A wrapped item is released from this area and then tries to find another place
                // to attach.
                InterruptAction(item);
                item.TryToAttach();
            }
        }
    }
}
