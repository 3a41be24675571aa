/*
 * Turns an unwrapped balloon placed in the magic hat slot into its special form. When a big
 * balloon triggers the slot its line is hidden, and once it is positioned a short delayed call
 * changes its level to Special and eases it up from below. When the action is interrupted the
 * balloon's current level is applied again.
 */
namespace DRATEREX.Town.Mall {
    using DRATEREX.Town.Core;
    using UnityEngine;
    using DG.Tweening;

    public class Floor4MagicHatArea : ActionAreaAttachSlot {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false) {
            // Wrapped items are refused on top of the base slot rules.
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && !item.IsWrapped();
        }

        protected override void OnActionTriggered(ItemDraggable itemDraggable) {
            base.OnActionTriggered(itemDraggable);
            MallFloor4BalloonItem balloon = itemDraggable as MallFloor4BalloonItem;
            if (balloon != null && balloon.CurrentBalloonLevel == BalloonLevelEnum.Big) {
                // Only big balloons lose their line here; other items and smaller balloons are
                // left alone.
                balloon.SetLineState(false);
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable) {
            base.OnActionInterrupted(itemDraggable);
            MallFloor4BalloonItem balloon = itemDraggable as MallFloor4BalloonItem;
            if (balloon != null) {
                // Re-applies the level the balloon has now, e.g. Special after a change, so its
                // look matches its level after leaving the hat.
                balloon.ChangeBalloonLevel(balloon.CurrentBalloonLevel, true);
            }
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable) {
            base.OnItemPositioned(itemDraggable);
            MallFloor4BalloonItem balloon = itemDraggable as MallFloor4BalloonItem;
            if (balloon != null && balloon.CurrentBalloonLevel == BalloonLevelEnum.Big) {
                // The change runs 0.1 seconds later rather than at once.
                InvokeHelper.Invoke<MallFloor4BalloonItem>(ChangeBalloon, balloon, 0.1f);
            }
        }

        void ChangeBalloon(MallFloor4BalloonItem item) {
            // Starts one unit below its resting spot so the tween below can lift it up into place.
            item.transform.localPosition = Vector3.down;
            item.ChangeBalloonLevel(BalloonLevelEnum.Special, true);
            item.transform.DOLocalMoveY(0f, 0.2f).SetEase(Ease.OutQuart);
        }
    }
}
