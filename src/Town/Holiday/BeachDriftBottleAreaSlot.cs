/*
 * Attach slot on the beach that drift-bottle items can be dropped into, with an external switch
 * that can block all triggering. A map item that is already open is rejected. Other items are
 * shrunk to 0.45 scale over one second when their action triggers or when they are positioned
 * while still large. They are restored to full scale if the action is interrupted. Map items keep
 * their scale throughout.
 */
using UnityEngine;
using ZenvoRix;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Holiday
{
    public class BeachDriftBottleAreaSlot : ActionAreaAttachSlot
    {
        private bool _canItemTriggeState = true;
        public bool CanItemTriggeState
        {
            get
            {
                return _canItemTriggeState;
            }
            set
            {
                _canItemTriggeState = value;
            }
        }

        /// <summary>
        /// The external switch is checked first. While it is false, every item is refused, whatever
        /// the base rules and ignoreActiveStatus say.
        /// </summary>
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            if (!_canItemTriggeState)
            {
                return false;
            }

            BeachDriftBottleMap map = item as BeachDriftBottleMap;
            if (map != null && map.IsOpen) //如果是已经展开的宝藏图则不允许触发贴图区域
            {
                return false;
            }

            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            BeachDriftBottleMap map = itemDraggable as BeachDriftBottleMap;
            if (map == null)
            {
                // Only items still larger than 0.5 on y are shrunk, so an item already shrunk by
                // the triggered action is not tweened again.
                if (itemDraggable.transform.localScale.y > 0.5f)
                {
                    itemDraggable.transform.DOScale(0.45f, 1);
                }
            }
        }

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);
            BeachDriftBottleMap map = itemDraggable as BeachDriftBottleMap;
            if (map == null)
            {
                itemDraggable.transform.DOScale(0.45f, 1);
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            BeachDriftBottleMap map = itemDraggable as BeachDriftBottleMap;
            if (map == null)
            {
                // Restores a uniform scale of 1, which assumes these items started at unit scale.
                itemDraggable.transform.DOScale(1, 1);
            }
        }
    }
} // namespace DRATEREX.Town.Holiday
