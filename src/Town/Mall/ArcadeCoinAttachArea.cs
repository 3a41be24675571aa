/*
 * Coin slot for an arcade machine. A dropped coin disables the slot and hides the coin notice,
 * then is tweened into place with an insert sound. Next it slides to moveEndPoint over 0.5
 * seconds. At the end the coin is released from this slot and pushed into the recycle area, and
 * OnCoinInside is raised; the mole machine listens to this to start a game. The slot stays
 * disabled until SetAreaEnable(true) is called again, which also restarts the notice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using SVGImporter;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class ArcadeCoinAttachArea : ActionAreaAttachSlot
    {
        [SerializeField] private ActionAreaAttach coinRecycleArea;

        [SerializeField] private Transform moveEndPoint;

        [SerializeField] private CoinNotice coinNotice;

        [HideInInspector] public UnityAction OnCoinInside;

        private IEnumerator coinNoticeInvoke;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                SetAreaEnable(true);
                isItemTransitionSmooth = true;
            }
        }
        
        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            SetAreaEnable(false);
            // The coin is hidden while the base handles it and is shown again in OnItemPositioned.
            itemDraggable.ToggleObject(ObjectState.InActive);
            if (coinNoticeInvoke != null)
            {
                InvokeHelper.CancelInvoke(coinNoticeInvoke);
            }
            if (coinNotice)
                coinNotice.ToggleActive(false);
            base.OnActionTriggered(itemDraggable);
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            LocalSceneManager.Instance.SoundPlayer.Play("Arcade_Coin_Insert", transform);
            // Tweening is forced regardless of what the caller passed.
            base.PositionItem(itemDraggable, true, desiredPosition);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            itemDraggable.ToggleObject(ObjectState.Active);

            itemDraggable.transform.DOMove(moveEndPoint.position, 0.5f).OnComplete(RecycleCoin);
        }

        private void RecycleCoin()
        {
            // The coin is taken as the first possessed object. Its action is interrupted here
            // before the recycle area is forced to take it.
            ItemDraggable _coin = possessedObjects[0] as ItemDraggable;
            InterruptAction(_coin);
            coinRecycleArea.ForceTriggerAction(_coin);
            if (OnCoinInside != null)
                OnCoinInside();
        }

        public void SetAreaEnable(bool isEnable)
        {
            ToggleArea(isEnable ? ObjectState.Active : ObjectState.InActiveAndHiding);
            if (isEnable && coinNotice)
            {
                coinNotice.ToggleActive(true);
            }
        }
    }
}
