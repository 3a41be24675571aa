/*
 * Slot that holds an organ model and rejects any item that contains a pet. After the scene has
 * initialized, and while the town isn't loading, placing or interrupting an item pops the cover
 * open, and the cover then closes by itself. The open and close steps take 0.5 s each. While an
 * item sits in an active slot, the item is set inactive with its input collider on, an idle effect
 * shows and wrapping is disabled. Interruption reverses these changes.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;
using ZenvoRix;
using DRATEREX.Town.Pets;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterOrganModelSlot : ActionAreaAttachSlot
    {
        [SerializeField] private Transform cover;
        [SerializeField] private Transform openedPoint;
        [SerializeField] private EffectController idleEffect;
        [SerializeField] private EffectController openEffect;

        /// <summary>
        /// Set by the scene initialized event. Until then, cover animations are skipped for
        /// placements.
        /// </summary>
        private bool isInited;
        private bool isOpened;
        private Vector3 closedPosition;
        /// <summary>
        /// Local cover positions captured in Initialize from the cover's starting spot and from
        /// openedPoint.
        /// </summary>
        private Vector3 openedPosition;
        private Sequence sequence;
        public override void Initialize()
        {
            base.Initialize();
            sortAbsoluteInside = true;
            if (Application.isPlaying)
            {
                closedPosition = cover.localPosition;
                openedPosition = openedPoint.localPosition;
                // Removing the handler before adding it keeps repeated Initialize calls from
                // subscribing twice.
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized+= OnSceneInited;
            }
        }

        private void OnSceneInited()
        {
            isInited = true;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            var result = base.CanItemTriggerArea(item, ignoreActiveStatus);
            // GetComponentInChildren also checks the item itself, so an item that is itself a pet
            // is refused too.
            var itemPet = item.GetComponentInChildren<ItemPet>();
            if(itemPet!=null)
            {
                result = false;
            }
            return result;
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            base.PositionItem(itemDraggable, useTween, desiredPosition);
            if (isInited && !TownLoader.IsLoading())
            {
                ToggleCover(true);
            }
            itemDraggable.EffectManager.CanWrap = false;
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            // This applies only to an active slot; otherwise the item keeps its state and no idle
            // effect shows.
            if(currentState == ObjectState.Active)
            {
                idleEffect.gameObject.SetActive(true);
                itemDraggable.ToggleObject(ObjectState.InActive, true);
                // The input collider is switched on after the item is set inactive, so the item
                // keeps its collider while inactive.
                itemDraggable.ToggleInputCollider(true);
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            if (isInited && !TownLoader.IsLoading())
            {
                ToggleCover(true);
            }
            idleEffect.gameObject.SetActive(false);
            itemDraggable.EffectManager.CanWrap = true;
            itemDraggable.ToggleObject(ObjectState.Active, true);
        }

        public override void ToggleArea(ObjectState state, bool withChildren = true)
        {
            base.ToggleArea(state, withChildren);
            // Reactivating a slot that holds an item brings the idle effect back; any non-active
            // state hides it.
            if(state==ObjectState.Active && IsSlotTaken())
            {
                idleEffect.gameObject.SetActive(true);
            }
            else if(state!=ObjectState.Active)
            {
                idleEffect.gameObject.SetActive(false);
            }
        }

        private void ToggleCover(bool isOpen)
        {
            // Requests that arrive while the cover is moving are dropped, so an interruption
            // mid-animation doesn't redirect it.
            if (sequence != null && sequence.IsActive())
            {
                return;
            }

            if (isOpened == isOpen)
            {
                return;
            }

            sequence = DOTween.Sequence();
            sequence.Append(cover.DOLocalMove(isOpen ? openedPosition : closedPosition, 0.5f));
            sequence.Join(cover.DOLocalRotate(new Vector3(0, 0, isOpen ? -30 : 0), 0.5f));
            sequence.OnComplete(OnSequenceComplete);
            // isOpened changes when the animation starts, not when it ends.
            isOpened = isOpen;
            if (isOpen)
            {
                openEffect.Play();
            }
        }

        private void OnSequenceComplete()
        {
            // When an open step finishes, the sequence is killed and cleared before closing, so
            // the close request passes the active-sequence check. One trigger therefore plays open
            // and then close, 1 s in total.
            if (isOpened)
            {
                sequence.Kill();
                sequence = null;
                ToggleCover(false);
            }
        }
    }
}
